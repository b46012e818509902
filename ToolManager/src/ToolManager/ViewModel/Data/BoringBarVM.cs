/*
 * A boring bar in the item lists: it keeps the typed holder, follows its property changes, reports
 * its shank diameter as its diameter and opens the parameterized holder editor.
 */
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.LibraryItems.Holders.BoringBars;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Data
{
    public class BoringBarVM : HolderVM
    {
        public BoringBarVM(BoringBar holder) : base(holder)
        {
            this.BoringBar = holder;
            this.BoringBar.PropertyChanged += Item_PropertyChanged;
        }
        public BoringBar BoringBar { get; set; }
        public override Holder Holder => BoringBar;

        /// <summary>
        /// The 0 passed to Get is the argument used for the shank diameter lookup.
        /// </summary>
        public override double RawDiameter => Item.Parameters.Get<ShankDiameter>(0);
        public override ComponentEdit AsEditViewModel(bool partOfAssemblyEdit = false)
            => new ParameterizedHolderEdit(this, partOfAssemblyEdit);
    }
}
