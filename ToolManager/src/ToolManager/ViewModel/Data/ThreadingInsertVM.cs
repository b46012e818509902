/*
 * Presents a threading insert to the view layer. The constructor rejects any other cutter type and
 * forwards the insert's property changes to the inherited handler. Corner radius and inscribed
 * circle diameter come from the item's parameters, and the insert is edited with the cutter
 * editor.
 */
using System;

using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Cutters.ThreadingInserts;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Data
{
    public class ThreadingInsertVM : CutterVM
    {
        public ThreadingInsertVM(Cutter insert) : base(insert)
        {
            if (insert is not ThreadingInsert) { throw new ArgumentException("Cutter is not instance of ThreadingInsert"); }
            this.Insert = insert as ThreadingInsert;
            this.Insert.PropertyChanged += Item_PropertyChanged;
        }
        public ThreadingInsert Insert { get; set; }
        public override Cutter Cutter => Insert;
        public override double RawCornerRadius
        {
            get
            {
                // A threading insert with no CornerRadius parameter reports a radius of 0.
                if (!Item.Parameters.Has<CornerRadius>()) { return 0; };
                return Item.Parameters.Get<CornerRadius>(0);
            }
        }
        public override double RawDiameter
        {
            get
            {
                // Likewise, a missing InscribedCircleDiameter gives a raw diameter of 0.
                if (!Item.Parameters.Has<InscribedCircleDiameter>()) { return 0; };
                return Item.Parameters.Get<InscribedCircleDiameter>(0);
            }
        }
        public override ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false)
            => new CutterEdit(this, partOfAssemblyEdit);
    }
}
