/*
 * Keeps the state of the main library view in a singleton that is created on first use: the upper
 * library, the lower libraries grouped by folder, the two panels, which panel has focus, and the
 * preview. Initialize fills this instance, and the panels it builds subscribe to the instance's
 * PropertyChanged. Library view models are shared. GetLibraryVM returns the lower list's view
 * model when the library is listed there, and otherwise one cached view model per library. The
 * delete and rename commands keep the lower list, the folder mapping, the cache and the library
 * file in step. Focus, selection and preview-visibility changes all end in UpdatePreview, which
 * draws only while the preview is shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ToolManager.Commands;
using ToolManager.Helpers;
using ToolManager.Model;
using ToolManager.Model.LibraryItems;
using ToolManager.ViewModel.Data;
using ToolManager.ViewModel.Modal;
using ToolManager.ViewModel.Panel;
using ToolManager.ViewModel.Rendering;

namespace ToolManager.ViewModel
{
    /// <summary>
    /// The main view: the current document's library (upper panel), the libraries of the library
    /// folders (lower panel), and the preview of the selected item.
    /// </summary>
    public class Main : ISubWindow, INotifyPropertyChanged
    {
        /// <summary>
        /// Stays null until Instance is first read, or until ResetInstance sets it.
        /// </summary>
        private static Main instance;

        public static Main Instance => instance ??= new Main();

        /// <summary>
        /// Gives a fresh, empty instance that re-reads the preview settings. Panels built earlier
        /// stay subscribed to the old instance, because Panel subscribes to Main.Instance at the
        /// moment it is constructed. Initialize must therefore run again after this call.
        /// </summary>
        public static void ResetInstance() => instance = new Main();

        /// <summary>
        /// Takes the current document's library and the libraries of each folder (not yet read
        /// where their contents are not loaded) and builds the panels over them.
        /// </summary>
        public static void Initialize(Library primaryLibrary, Dictionary<string, List<Library>> secondaryLibraries)
        {
            var main = Instance;
            // The cache is emptied before the upper view model is chosen. GetLibraryVM then makes
            // and populates a new one, unless the primary library is still in the lower list from
            // an earlier call, in which case that lower view model is reused.
            main.libraryVms.Clear();
            main.UpperLibrary = main.GetLibraryVM(primaryLibrary);
            main.LowerLibraryMappings.Clear();
            main.LowerLibraries.Clear();
            foreach (var folder in secondaryLibraries)
            {
                // Each folder maps to its list, and each library is mapped back to its folder. The
                // delete command relies on this to find the list to remove the library from.
                main.LowerLibraryMappings.Add(folder.Key, folder.Value);
                foreach (var library in folder.Value)
                {
                    main.LowerLibraryMappings.Add(library, folder.Key);
                    // Lower libraries get their own view models here and do not go through the
                    // cache. From then on, GetLibraryVM hands these out for them.
                    var libraryVm = new LibraryVM(library);
                    main.LowerLibraries.Add(libraryVm);
                    libraryVm.Populate();
                }
            }
            // The panels are created only after both library sets are in place, since their
            // constructors hook into this instance.
            main.UpperPanelViewModel = new UpperPanel { SelectedLibrary = main.UpperLibrary };
            main.LowerPanelViewModel = new Panel.LowerPanel();
            main.LowerPanelViewModel.EnsureSelectedLibrary();
            // The setter raises the change and redraws the preview only if the focus actually
            // moves.
            main.FocusedPanelViewModel = main.UpperPanelViewModel;
        }

        private readonly Dictionary<Library, LibraryVM> libraryVms = new Dictionary<Library, LibraryVM>();
        private Panel.Panel focusedPanelViewModel;
        /// <summary>
        /// The preview starts hidden when the saved size is zero or less.
        /// </summary>
        private bool previewVisible = Properties.Settings.Default.PreviewSize > 0;
        private bool lowerLibrariesVisible = true;
        private bool libraryListVisible = true;
        /// <summary>
        /// The size is at least one star. For example, a saved 0 gives a weight of 1*, so the row
        /// still has room when the preview is turned on again.
        /// </summary>
        private GridLength previewSize = new GridLength(Math.Max(Properties.Settings.Default.PreviewSize, 1), GridUnitType.Star);

        private Main()
        {
            // The callback reads SelectedItem at every update, so this one renderer follows the
            // focused panel's selection. It is not interactive and draws rulers through the
            // preview ruler generator.
            Preview = new ItemRender(() => SelectedItem, false, (lookUp, distance) => new Ruler.PreviewRulerGenerator(lookUp, distance));

            DeleteLibraryCommand = new CallbackCommand(obj => obj is LibraryVM, obj =>
            {
                var libraryVm = (LibraryVM)obj;
                // Only lower libraries have a folder entry. The library is removed from its
                // folder's list and the reverse entry is dropped.
                if (LowerLibraryMappings.TryGetValue(libraryVm.Library, out string folder))
                {
                    LowerLibraryMappings[folder].Remove(libraryVm.Library);
                    LowerLibraryMappings.Remove(libraryVm.Library);
                }
                LowerLibraries.Remove(libraryVm);
                libraryVms.Remove(libraryVm.Library);
                // The file is deleted after the in-memory removal, and only when a path is set and
                // the file exists.
                if (libraryVm.Library.Path != null && System.IO.File.Exists(libraryVm.Library.Path))
                    System.IO.File.Delete(libraryVm.Library.Path);
            });

            RenameLibraryCommand = new CallbackCommand(obj => obj is LibraryVM, obj =>
            {
                var libraryVm = (LibraryVM)obj;
                // RenameLibrary removes the current name from this list, so keeping the old name
                // stays allowed.
                var rename = new RenameLibrary(libraryVm.Name, GetAllLibraries().Select(l => l.Name).ToArray());
                Base.Instance.Push(rename, result =>
                {
                    // A false result is a cancel; an unchanged name leaves everything as it is.
                    if (!result || rename.LibraryName == libraryVm.Name)
                        return;
                    var oldPath = libraryVm.Library.Path;
                    libraryVm.Name = rename.LibraryName;
                    // A library without a file only changes its name.
                    if (oldPath == null)
                        return;
                    // The new file goes in the same folder under the new name. For example, a file
                    // named Old with the library extension becomes New with that extension. The
                    // new file is saved before the old one is deleted, so a failed save leaves the
                    // old file in place.
                    var newPath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(oldPath), rename.LibraryName + PersistentDataManager.LibraryExtension);
                    new PersistentDataManager().SaveLibraryWithFullPath(libraryVm.Library, newPath);
                    if (System.IO.File.Exists(oldPath))
                        System.IO.File.Delete(oldPath);
                });
            });

            // The lower libraries are saved in their list order, which the host reads back.
            LibrayOrderChangedCommand = new CallbackCommand(obj => true, obj => OnPropertyChanged(nameof(LowerLibraries)));
        }

        #region Libraries

        public LibraryVM UpperLibrary { get; private set; }

        public ObservableCollection<LibraryVM> LowerLibraries { get; } = new ObservableCollection<LibraryVM>();

        /// <summary>Folder to its libraries, and each library back to its folder.</summary>
        public TwoWayDictionary<string, List<Library>, Library, string> LowerLibraryMappings { get; } =
            new TwoWayDictionary<string, List<Library>, Library, string>();

        public UpperPanel UpperPanelViewModel { get; private set; }

        public Panel.LowerPanel LowerPanelViewModel { get; private set; }

        /// <summary>
        /// Reassigning the same panel raises nothing and does not redraw.
        /// </summary>
        public Panel.Panel FocusedPanelViewModel
        {
            get => focusedPanelViewModel;
            set
            {
                if (focusedPanelViewModel == value)
                    return;
                focusedPanelViewModel = value;
                OnPropertyChanged(nameof(FocusedPanelViewModel));
                UpdatePreview();
            }
        }

        /// <summary>
        /// The view model of the library (one per library, made on first request); null for no
        /// library.
        /// </summary>
        public LibraryVM GetLibraryVM(Library library)
        {
            if (library == null)
                return null;
            // Libraries are matched by reference, and the lower list is searched before the cache.
            var lower = LowerLibraries.FirstOrDefault(l => l.Library == library);
            if (lower != null)
                return lower;
            if (!libraryVms.TryGetValue(library, out var vm))
            {
                vm = new LibraryVM(library);
                libraryVms[library] = vm;
                vm.Populate();
            }
            return vm;
        }

        /// <summary>
        /// Order is the upper library (left out when there is none) followed by the lower ones in
        /// list order. A library in both places appears twice.
        /// </summary>
        public IList<Library> GetAllLibraries() =>
            new[] { UpperLibrary?.Library }.Where(l => l != null)
                .Concat(LowerLibraries.Select(vm => vm.Library)).ToList();

        /// <summary>
        /// Reads the contents of a library whose file was only listed so far and returns its view
        /// model, which replaces the given one in LowerLibraries.
        /// </summary>
        public LibraryVM DeserializeAndPopulateLibrary(LibraryVM libraryVm)
        {
            var library = libraryVm.Library;
            // A library that is already loaded, or a file that cannot be read, returns the view
            // model unchanged. In the unreadable case ContentsLoaded stays false, so a later call
            // tries again.
            if (library.ContentsLoaded)
                return libraryVm;
            var dataManager = new PersistentDataManager();
            var loaded = dataManager.LoadLibrary(library.Path);
            if (loaded == null)
                return libraryVm;
            Util.MigrateLibrary(loaded);
            // Items are moved into the existing Library object rather than swapping the object, so
            // the mappings and view models that reference it stay valid. ToList takes a copy
            // because the loop removes from the collection it reads.
            foreach (var item in loaded.ToList())
            {
                loaded.Remove(item);
                library.Add(item);
            }
            library.ContentsLoaded = true;
            libraryVm.Populate();
            return libraryVm;
        }

        public ICommand DeleteLibraryCommand { get; }

        public ICommand RenameLibraryCommand { get; }

        public ICommand LibrayOrderChangedCommand { get; }

        #endregion

        #region View state

        public ItemRender Preview { get; }

        /// <summary>The item shown in the preview: the first selected item of the focused panel.</summary>
        public LibraryItem SelectedItem => FocusedPanelViewModel?.SelectedItems?.FirstOrDefault()?.Item;

        public void UpdatePreview()
        {
            // Nothing is drawn while hidden; setting PreviewVisible to true redraws.
            if (PreviewVisible)
                Preview.Update();
        }

        public bool PreviewVisible
        {
            get => previewVisible;
            set
            {
                if (previewVisible == value)
                    return;
                previewVisible = value;
                OnPropertyChanged(nameof(PreviewVisible));
                UpdatePreview();
            }
        }

        /// <summary>
        /// Unlike the other properties, this raises the change even when the value is unchanged.
        /// </summary>
        public GridLength PreviewSize
        {
            get => previewSize;
            set
            {
                previewSize = value;
                OnPropertyChanged(nameof(PreviewSize));
            }
        }

        public bool LowerLibrariesVisible
        {
            get => lowerLibrariesVisible;
            set
            {
                if (lowerLibrariesVisible == value)
                    return;
                lowerLibrariesVisible = value;
                OnPropertyChanged(nameof(LowerLibrariesVisible));
            }
        }

        public bool LibraryListVisible
        {
            get => libraryListVisible;
            set
            {
                if (libraryListVisible == value)
                    return;
                libraryListVisible = value;
                OnPropertyChanged(nameof(LibraryListVisible));
            }
        }

        #endregion

        #region ISubWindow

        /// <summary>
        /// The main view never warns and has no pending decision.
        /// </summary>
        public bool HasWarning => false;

        public IDecision Decision => null;

        public string ViewTitle => Resources.Libraries;

        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
