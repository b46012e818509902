/*
 * View model of a modal that picks one item. The rows are fixed at construction from the
 * libraries' shared view models and keep only items that are an instance of one of the given
 * types. Select is enabled only once a row is selected and pops with true; the caller then reads
 * SelectedItem.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ToolManager.Commands;
using ToolManager.Model;
using ToolManager.Model.LibraryItems;
using ToolManager.ViewModel.Data;

namespace ToolManager.ViewModel.Modal
{
    /// <summary>Lists the items of the libraries that are of the given types; one is picked.</summary>
    public class SelectComponent : IModal
    {
        public SelectComponent(IEnumerable<Library> libraries, CompatibilityDictionary<LibraryItem> types)
        {
            // GetLibraryVM supplies the shared view model of each library, whose rows are
            // enumerated here.
            Items = libraries.SelectMany(l => Main.Instance.GetLibraryVM(l))
                .Where(vm => types.Keys.Any(t => t.IsInstanceOfType(vm.Item))).ToList();
            SelectCommand = new CallbackCommand(_ => SelectedItem != null, _ => Base.Instance.Pop(true));
            CancelCommand = new CallbackCommand(_ => true, _ => Base.Instance.Pop(false));
        }

        public IList<LibraryItemVM> Items { get; }
        public LibraryItemVM SelectedItem { get; set; }
        public string HeaderTitle => Resources.Cutter;
        public int Width => 700;
        public int Height => 440;
        public ICommand SelectCommand { get; }
        public ICommand CancelCommand { get; }
    }
}
