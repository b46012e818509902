/*
 * Presents a parting holder to the view layer. Its property changes are forwarded to the inherited
 * change handler, and its overall width stands in as the raw diameter. Its total length is
 * formatted for display in the item's own unit system. Editing goes through the parameterized
 * holder editor.
 */
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.LibraryItems.Holders.PartingHolders;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Data
{
    public class PartingHolderVM : HolderVM
    {
        public PartingHolderVM(PartingHolder PartingHolder) : base(PartingHolder)
        {
            this.PartingHolder = PartingHolder;
            this.PartingHolder.PropertyChanged += Item_PropertyChanged;
        }
        public PartingHolder PartingHolder { get; set; }
        public override Holder Holder { get => PartingHolder; }

        public override string TotalLength
        {
            get
            {
                // A missing TotalLength reads as 0 and a missing ItemUnitSystem as metric, so a
                // holder without either parameter still formats a length.
                var rawLength = Item.Parameters.Get<TotalLength>(0);
                var unitSystem = Item.Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric);
                var context = new ItemEditorContext(() => unitSystem);
                return UnitHelper.FormatDisplayValue(EMeasurement.Length, rawLength, context);
            }
        }

        public override double RawDiameter
        {
            get => Item.Parameters.Get<OverallWidth>(0);
        }
        public override ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false)
        {
            return new ParameterizedHolderEdit(this, partOfAssemblyEdit);
        }
    }
}
