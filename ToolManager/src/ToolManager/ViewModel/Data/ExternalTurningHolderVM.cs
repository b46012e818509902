/*
 * An external turning holder in the item lists: it keeps the typed holder, follows its property
 * changes and opens the parameterized holder editor.
 */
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
        /// No diameter parameter is read here: the shank width is what this holder reports as its
        /// diameter.
        /// </summary>
        public override double RawDiameter => Item.Parameters.Get<ShankWidth>(0);
        public override ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false)
            => new ParameterizedHolderEdit(this, partOfAssemblyEdit);
    }
}
