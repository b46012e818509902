/*
 * A grooving insert in the item lists: it accepts only a GroovingInsert, follows its property
 * changes and opens the cutter editor.
 */
using System;
using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Cutters.GroovingInserts;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Data
{
    public class GroovingInsertVM : CutterVM
    {
        public GroovingInsertVM(Cutter cutter) : base(cutter)
        {
            // Any other cutter, and also null (since null is not a GroovingInsert), ends in an
            // ArgumentException.
            if (cutter is not GroovingInsert) { throw new ArgumentException("Cutter is not instance of GroovingInsert"); }
            this.Insert = cutter as GroovingInsert;
            this.Insert.PropertyChanged += Item_PropertyChanged;
        }
        public GroovingInsert Insert { get; set; }
        public override Cutter Cutter => Insert;
        /// <summary>
        /// A missing CornerRadius parameter gives 0; Has is checked before Get is called.
        /// </summary>
        public override double RawCornerRadius => Item.Parameters.Has<CornerRadius>() ? Item.Parameters.Get<CornerRadius>(0) : 0;
        /// <summary>Reports 0 when the item has no CuttingWidth parameter.</summary>
        public override double RawDiameter => Item.Parameters.Has<CuttingWidth>() ? Item.Parameters.Get<CuttingWidth>(0) : 0;
        public override ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false)
            => new CutterEdit(this, partOfAssemblyEdit);
    }
}
