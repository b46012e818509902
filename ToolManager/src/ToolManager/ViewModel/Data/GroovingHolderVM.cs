/*
 * A grooving holder in the item lists: it keeps the typed holder, follows its property changes and
 * opens the parameterized holder editor.
 */
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.LibraryItems.Holders.GroovingHolders;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Data
{
    public class GroovingHolderVM : HolderVM
    {
        public GroovingHolderVM(GroovingHolder holder) : base(holder)
        {
            this.GroovingHolder = holder;
            this.GroovingHolder.PropertyChanged += Item_PropertyChanged;
        }
        public GroovingHolder GroovingHolder { get; set; }
        public override Holder Holder => GroovingHolder;

        /// <summary>
        /// The functional width stands in as this holder's diameter.
        /// </summary>
        public override double RawDiameter => Item.Parameters.Get<FunctionalWidth>(0);
        public override ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false)
            => new ParameterizedHolderEdit(this, partOfAssemblyEdit);
    }
}
