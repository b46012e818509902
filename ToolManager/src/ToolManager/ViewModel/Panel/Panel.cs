using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using ToolManager.Commands;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Data;
using ToolManager.ViewModel.Edit;

namespace ToolManager.ViewModel.Panel
{
    /// <summary>
    /// One of the two item panels: the library it shows, its tabs (assemblies, cutters, holders),
    /// the selection, the filter, and the commands on the selected items.
    /// </summary>
    public abstract class Panel : INotifyPropertyChanged
    {
        protected LibraryVM libraryVm;
        private int selectedTab;
        private string filterText = "";
        private List<LibraryItemVM> selectedItems = new List<LibraryItemVM>();

        protected Panel()
        {
            Main.Instance.PropertyChanged += OnParentPropertyChanged;

            EditCommand = new CallbackCommand(obj => obj is LibraryItemVM, obj => Edit((LibraryItemVM)obj));
            CreateLibraryCommand = new CallbackCommand(_ => true, _ => CreateLibrary());
        }

        public abstract LibraryVM SelectedLibrary { get; set; }

        public abstract ICommand AddCommand { get; }

        public abstract string Header { get; }

        public abstract string AddButtonToolTip { get; }

        public ICommand GotFocusCommand { get; protected set; }

        public ICommand EditCommand { get; }

        public ICommand CreateLibraryCommand { get; }

        /// <summary>Raised after a command of a row's context menu has run.</summary>
        public event EventHandler ContextCommandExecuted;

        /// <summary>0: assemblies, 1: cutters, 2: holders (as DataTypeHandler.GetPanelViewModels).</summary>
        public int SelectedTab
        {
            get => selectedTab;
            set
            {
                selectedTab = value;
                OnPropertyChanged(nameof(SelectedTab));
                UpdateColumnVisibility();
            }
        }

        public List<LibraryItemVM> SelectedItems
        {
            get => selectedItems;
            set
            {
                selectedItems = value ?? new List<LibraryItemVM>();
                // Selecting in a panel focuses it, so the preview shows that selection.
                if (selectedItems.Count > 0)
                    Main.Instance.FocusedPanelViewModel = this;
                OnPropertyChanged(nameof(SelectedItems));
                OnPropertyChanged(nameof(SelectedItem));
                Main.Instance.UpdatePreview();
            }
        }

        /// <summary>The row last selected in a list (the first of SelectedItems).</summary>
        public LibraryItemVM SelectedItem
        {
            get => SelectedItems.FirstOrDefault();
            set => SelectedItems = value == null ? new List<LibraryItemVM>() : new List<LibraryItemVM> { value };
        }

        /// <summary>The panel library's items of each kind that pass the filter.</summary>
        public IList<LibraryItemVM> Assemblies => Filtered(ELibraryItemType.Assembly);
        public IList<LibraryItemVM> Cutters => Filtered(ELibraryItemType.Cutter);
        public IList<LibraryItemVM> Holders => Filtered(ELibraryItemType.Holder);

        private IList<LibraryItemVM> Filtered(ELibraryItemType type) =>
            SelectedLibrary?.Where(vm => LibraryItemFilter(vm, type)).ToList() ?? new List<LibraryItemVM>();

        public List<CutterVM> SelectedCutters { get; set; } = new List<CutterVM>();
        public List<HolderVM> SelectedHolders { get; set; } = new List<HolderVM>();
        public List<AssemblyVM> SelectedAssemblies { get; set; } = new List<AssemblyVM>();

        public CollectionViewSource CutterCollectionViewSource { get; set; }
        public CollectionViewSource HolderCollectionViewSource { get; set; }
        public CollectionViewSource AssemblyCollectionViewSource { get; set; }

        /// <summary>Items whose description, id, number or type contain the text are listed.</summary>
        public string FilterText
        {
            get => filterText;
            set
            {
                filterText = value ?? "";
                OnPropertyChanged(nameof(FilterText));
                UpdateFilters();
            }
        }

        public bool IsFocused => Main.Instance.FocusedPanelViewModel == this;

        public Visibility Visibility => SelectedLibrary != null ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>Whether the item is of the list's kind and passes the filter text.</summary>
        public bool LibraryItemFilter(object item, ELibraryItemType type)
        {
            if (item is not LibraryItemVM vm)
                return false;
            bool kind = type switch
            {
                ELibraryItemType.Assembly => vm is AssemblyVM,
                ELibraryItemType.Cutter => vm is CutterVM,
                ELibraryItemType.Holder => vm is HolderVM,
                _ => false
            };
            if (!kind)
                return false;
            if (filterText == "")
                return true;
            return new[] { vm.Description, vm.ItemId, vm.ItemNumber.ToString(), vm.Type }
                .Any(s => s != null && s.IndexOf(filterText, StringComparison.CurrentCultureIgnoreCase) >= 0);
        }

        public void UpdateFilters()
        {
            foreach (var source in new[] { CutterCollectionViewSource, HolderCollectionViewSource, AssemblyCollectionViewSource })
            {
                if (source == null)
                    continue;
                source.Source = SelectedLibrary;
                source.View?.Refresh();
            }
            OnPropertyChanged(nameof(Assemblies));
            OnPropertyChanged(nameof(Cutters));
            OnPropertyChanged(nameof(Holders));
        }

        public void UpdateVisibility()
        {
            OnPropertyChanged(nameof(IsFocused));
            OnPropertyChanged(nameof(Visibility));
        }

        public void UpdateColumnVisibility()
        {
            OnPropertyChanged(nameof(SelectedTab));
        }

        /// <summary>Asks for a new library (only the lower panel has libraries to add).</summary>
        public virtual void CreateLibrary()
        {
        }

        /// <summary>Puts a new assembly into the panel's library and opens it for editing.</summary>
        public void CreateAssembly(Assembly assembly)
        {
            var vm = (AssemblyVM)assembly.AsViewModel();
            var edit = new AssemblyEdit(vm);
            Base.Instance.Push(edit, saved =>
            {
                if (saved && vm.LibraryVM != null)
                    RegisterNewItemCreated(vm);
            });
        }

        /// <summary>Gives the assembly the next free assembly number of the panel's library.</summary>
        public void SetItemNumberOfAssembly(Assembly assembly)
        {
            if (SelectedLibrary != null)
                assembly.Parameters.Set<ItemNumber>(SelectedLibrary.Library.GetNextItemNumber(assembly));
        }

        /// <summary>Shows the tab of a newly created item and selects it.</summary>
        public void RegisterNewItemCreated(LibraryItemVM itemVm)
        {
            if (itemVm == null)
                return;
            SelectedTab = itemVm is AssemblyVM ? 0 : itemVm is CutterVM ? 1 : 2;
            UpdateFilters();
            SelectedItems = new List<LibraryItemVM> { itemVm };
            SaveLibraryChanges(itemVm.LibraryVM);
        }

        /// <summary>Writes the library to its file (only the lower panel's libraries have one).</summary>
        protected virtual void SaveLibraryChanges(LibraryVM libraryVM)
        {
        }

        private void Edit(LibraryItemVM vm)
        {
            LibraryItemEdit edit = vm switch
            {
                ComponentVM component => component.AsEditViewModel(),
                AssemblyVM assembly => new AssemblyEdit(assembly),
                _ => null
            };
            if (edit == null)
                return;
            Base.Instance.Push(edit, saved =>
            {
                vm.ForceUpdate();
                Main.Instance.UpdatePreview();
                if (saved)
                    SaveLibraryChanges(vm.LibraryVM);
            });
        }

        protected abstract void OnParentPropertyChanged(object sender, PropertyChangedEventArgs e);

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
