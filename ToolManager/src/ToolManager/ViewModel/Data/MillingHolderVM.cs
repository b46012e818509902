/*
 * Wraps a MillingHolder as a list row whose diameter is its shaft diameter, refreshed whenever the
 * holder raises a property change.
 */
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Data
{
    public class MillingHolderVM : HolderVM
    {
        public MillingHolderVM(MillingHolder holder) : base(holder)
        {
            this.MillingHolder = holder;
            this.MillingHolder.PropertyChanged += Item_PropertyChanged;
        }
        public MillingHolder MillingHolder { get; set; }
        public override Holder Holder => MillingHolder;

        /// <summary>
        /// Read straight through Get with 0 as the fallback value, without the Has check that the
        /// mill uses.
        /// </summary>
        public override double RawDiameter => Item.Parameters.Get<ShaftDiameter>(0);
        public override ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false)
            => new MillingHolderEdit(this, partOfAssemblyEdit);
    }
}
