using ToolManager.Model.LibraryItems.Holders;

namespace ToolManager.ViewModel.Data
{
    public abstract class HolderVM : ComponentVM
    {
        protected HolderVM(Holder holder) : base(holder)
        {
        }

        public abstract Holder Holder { get; }

        /// <summary>The total length as shown in the list, in the item's own units.</summary>
        public abstract string TotalLength { get; }
    }
}
