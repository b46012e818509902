/*
 * Presents a parting insert to the view layer. The constructor rejects any other cutter type and
 * forwards the insert's property changes to the inherited handler. Corner radius and inscribed
 * circle diameter are read from the item's parameters, and the insert is edited with the cutter
 * editor.
 */
using System;

using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Cutters.PartingInserts;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Data
{
    public class PartingInsertVM : CutterVM
    {
        public PartingInsertVM(Cutter insert) : base(insert)
        {
            if (insert is not PartingInsert) { throw new ArgumentException("Cutter is not instance of PartingInsert"); }
            this.Insert = insert as PartingInsert;
            this.Insert.PropertyChanged += Item_PropertyChanged;
        }
        public PartingInsert Insert { get; set; }
        public override Cutter Cutter => Insert;
        public override double RawCornerRadius
        {
            get
            {
                // An insert without a CornerRadius parameter reports 0 here instead of an error.
                if (!Item.Parameters.Has<CornerRadius>()) { return 0; };
                return Item.Parameters.Get<CornerRadius>(0);
            }
        }
        public override double RawDiameter
        {
            get
            {
                // The same fallback applies: with no InscribedCircleDiameter, the raw diameter is
                // 0.
                if (!Item.Parameters.Has<InscribedCircleDiameter>()) { return 0; };
                return Item.Parameters.Get<InscribedCircleDiameter>(0);
            }
        }
        public override ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false)
            => new CutterEdit(this, partOfAssemblyEdit);
    }
}
