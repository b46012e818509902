using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.LibraryItems.Holders.DrillLatheHolders;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Data
{
    public class DrillLatheHolderVM : HolderVM
    {
        public DrillLatheHolderVM(DrillLatheHolder holder) : base(holder)
        {
            this.DrillLatheHolder = holder;
            this.DrillLatheHolder.PropertyChanged += Item_PropertyChanged;
        }
        public DrillLatheHolder DrillLatheHolder { get; set; }
        public override Holder Holder => DrillLatheHolder;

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

        public override double RawDiameter => Item.Parameters.Get<ShankDiameter>(0);
        public override ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false)
            => new ParameterizedHolderEdit(this, partOfAssemblyEdit);
    }
}
