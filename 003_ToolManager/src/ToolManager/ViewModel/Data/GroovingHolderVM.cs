using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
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
        /// The stored total length in the item's own unit system (metric and 0 where absent).
        /// </summary>
        public override string TotalLength
        {
            get
            {
                var rawLength = Item.Parameters.Get<TotalLength>(0);
                var unitSystem = Item.Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric);
                var context = new ItemEditorContext(() => unitSystem);
                return UnitHelper.FormatDisplayValue(EMeasurement.Length, rawLength, context);
            }
        }

        public override double RawDiameter => Item.Parameters.Get<FunctionalWidth>(0);
        public override ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false)
            => new ParameterizedHolderEdit(this, partOfAssemblyEdit);
    }
}
