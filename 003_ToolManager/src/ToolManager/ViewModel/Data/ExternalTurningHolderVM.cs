using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Data
{
    public class ExternalTurningHolderVM : HolderVM
    {
        public ExternalTurningHolderVM(ExternalTurningHolder holder) : base(holder)
        {
            this.ExternalTurningHolder = holder;
            this.ExternalTurningHolder.PropertyChanged += Item_PropertyChanged;
        }
        public ExternalTurningHolder ExternalTurningHolder { get; set; }
        public override Holder Holder => ExternalTurningHolder;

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

        public override double RawDiameter => Item.Parameters.Get<ShankWidth>(0);
        public override ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false)
            => new ParameterizedHolderEdit(this, partOfAssemblyEdit);
    }
}
