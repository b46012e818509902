using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.LibraryItems.Holders.ThreadingHolders;
using ToolManager.Model.LibraryItems.Mounts;
using ToolManager.ViewModel.Data;

namespace ToolManager.Model.LibraryItems
{
    public abstract partial class LibraryItem
    {
        /// <summary>
        /// The item as a row of the item lists, in the view model of its library. Items without
        /// an override of their own (milling holders, threading holders, mounts) get theirs here.
        /// </summary>
        public virtual LibraryItemVM AsViewModel()
        {
            LibraryItemVM vm = this switch
            {
                MillingHolder holder => new MillingHolderVM(holder),
                ThreadingHolder holder => new ThreadingHolderVM(holder),
                Mount mount => new MountVM(mount),
                _ => null
            };
            if (vm != null)
                vm.LibraryVM = ViewModel.Main.Instance.GetLibraryVM(Library);
            return vm;
        }
    }
}
