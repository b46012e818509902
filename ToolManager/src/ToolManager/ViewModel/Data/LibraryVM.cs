using System.Collections.ObjectModel;
using System.Linq;
using ToolManager.Model;

namespace ToolManager.ViewModel.Data
{
    /// <summary>
    /// A library and the view models of its items (made by Populate, once Main knows this view
    /// model, since each item asks Main for its library's view model). Adding or removing here also
    /// adds to or removes from the library.
    /// </summary>
    public class LibraryVM : ObservableCollection<LibraryItemVM>
    {
        public LibraryVM(Library library)
        {
            Library = library;
        }

        public Library Library { get; }

        public string Name
        {
            get => Library.Name;
            set
            {
                Library.Name = value;
                OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs(nameof(Name)));
            }
        }

        /// <summary>Rebuilds the item view models from the library's items.</summary>
        public void Populate()
        {
            ClearItems();
            foreach (var item in Library.ToList())
            {
                var vm = item.AsViewModel();
                vm.LibraryVM = this;
                base.InsertItem(Count, vm);
            }
        }

        protected override void InsertItem(int index, LibraryItemVM vm)
        {
            if (!Library.Contains(vm.Item))
            {
                vm.Item.Library = Library;
                Library.Add(vm.Item);
            }
            vm.LibraryVM = this;
            base.InsertItem(index, vm);
        }

        protected override void RemoveItem(int index)
        {
            Library.Remove(this[index].Item);
            base.RemoveItem(index);
        }

        /// <summary>Refreshes the error state shown for every item.</summary>
        public void Validate()
        {
            foreach (var vm in this)
                vm.ForceUpdate();
        }
    }
}

namespace ToolManager.ViewModel.Data
{
    public static class LibraryViewModelExtension
    {
        /// <summary>The library's view model, as Main keeps it.</summary>
        public static LibraryVM AsViewModel(this Library library) => Main.Instance.GetLibraryVM(library);
    }
}
