/*
 * Wraps a Mill cutter as a list row: any other cutter is rejected at construction, property
 * changes of the mill refresh the whole row, and corner radius and diameter are read from the
 * mill's parameters with 0 when absent. Editing goes through CutterEdit.
 */
using System;
using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Cutters.Mill;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Data
{
    public class MillVM : CutterVM
    {
        public MillVM(Cutter cutter) : base(cutter)
        {
            // Only a Mill passes, so Insert holds the wrapped mill from construction on.
            if (cutter is not Mill) { throw new ArgumentException("Cutter is not instance of Mill"); }
            this.Insert = cutter as Mill;
            this.Insert.PropertyChanged += Item_PropertyChanged;
        }
        public Mill Insert { get; set; }
        public override Cutter Cutter => Insert;
        /// <summary>
        /// A cutter with no CornerRadius parameter reports 0.
        /// </summary>
        public override double RawCornerRadius => Item.Parameters.Has<CornerRadius>() ? Item.Parameters.Get<CornerRadius>(0) : 0;
        /// <summary>Reports 0 when the item has no FluteDiameter parameter.</summary>
        public override double RawDiameter => Item.Parameters.Has<FluteDiameter>() ? Item.Parameters.Get<FluteDiameter>(0) : 0;
        public override ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false)
            => new CutterEdit(this, partOfAssemblyEdit);
    }
}
