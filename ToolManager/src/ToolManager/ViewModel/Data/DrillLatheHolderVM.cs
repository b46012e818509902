/*
 * A drill lathe holder in the item lists: it keeps the typed holder, follows its property changes,
 * gives its shank diameter as its diameter and opens the parameterized holder editor, like the
 * other holders.
 */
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

        public override double RawDiameter => Item.Parameters.Get<ShankDiameter>(0);
        public override ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false)
            => new ParameterizedHolderEdit(this, partOfAssemblyEdit);
    }
}
