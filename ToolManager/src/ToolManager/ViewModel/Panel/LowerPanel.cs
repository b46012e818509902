/*
 * Drives the lower panel, which lists libraries, as opposed to the upper panel, which holds the
 * current document. It reads and changes shared state held by Main.Instance: the LowerLibraries
 * collection, the focused panel, the upper panel and the library mappings. Its commands do the
 * following: copy or replace items between the two panels, reorder libraries by swapping their
 * ListOrderChar letters and saving both files, and create library files through the modal stack on
 * Base.Instance. Selecting a library loads its contents on demand, and the panel always re-selects
 * the first library when its selection becomes empty.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using ToolManager.Commands;
using ToolManager.Helpers;
using ToolManager.Model;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Data;
using ToolManager.ViewModel.Modal;
using Component = ToolManager.Model.LibraryItems.Component;

namespace ToolManager.ViewModel.Panel
{
    public class LowerPanel : Panel
    {
        public ICommand RenameLibraryCommand
        {
            get;
        }
        public ICommand DeleteLibraryCommand
        {
            get;
        }
        public override ICommand AddCommand
        {
            get;
        }
        public ICommand MoveLibraryUpCommand
        {
            get;
        }
        public ICommand MoveLibraryDownCommand
        {
            get;
        }
        public ICommand CopyCommand
        {
            get;
        }
        public ICommand ReplaceCommand
        {
            get;
        }
        public LowerPanel()
        {
            // Keeps a library selected and keeps EmptyLibraryList current while libraries are
            // added or removed.
            Main.Instance.LowerLibraries.CollectionChanged += Libraries_CollectionChanged;

            AddCommand = new CallbackCommand(_ => true, _ =>
            {
                // Focuses this panel before the modal opens. The new item is registered with
                // whichever panel is focused when the modal calls back.
                Main.Instance.FocusedPanelViewModel = this;

                CreateItem createItemMenuModal = new(itemVm =>
                {
                    Main.Instance.FocusedPanelViewModel.RegisterNewItemCreated(itemVm.OriginalItemVM);
                });
                Base.Instance.Push(createItemMenuModal, _ => { });
            });

            // Forwards to Main's command. If that command is null, the null-conditional makes
            // CanExecute return false, so Execute is never reached.
            DeleteLibraryCommand = new CallbackCommand(obj => Main.Instance.DeleteLibraryCommand?.CanExecute(obj) ?? false, obj =>
            {
                Main.Instance.DeleteLibraryCommand.Execute(obj);
            });

            RenameLibraryCommand = new CallbackCommand(obj => Main.Instance.RenameLibraryCommand?.CanExecute(obj) ?? false, obj =>
            {
                Main.Instance.RenameLibraryCommand.Execute(obj);
            });

            GotFocusCommand = new CallbackCommand(obj => true, obj =>
            {
                Main.Instance.FocusedPanelViewModel = this;
            });

            MoveLibraryUpCommand = new CallbackCommand(_ => CanMoveLibrary(-1), _ => MoveLibrary(-1));
            MoveLibraryDownCommand = new CallbackCommand(_ => CanMoveLibrary(1), _ => MoveLibrary(1));

            // Copying needs a library here and at least one selected item in the focused panel,
            // whichever panel that is.
            CopyCommand = new CallbackCommand(_ => SelectedLibrary != null && Main.Instance.FocusedPanelViewModel.SelectedItems.Any(), _ => CopySelectedItems());
            // Replace is only offered when both selected items have the same runtime type, because
            // the upper item absorbs the lower one's state.
            ReplaceCommand = new CallbackCommand(_ => SelectedItem != null && Main.Instance.UpperPanelViewModel.SelectedItem?.Item.GetType() == SelectedItem.Item.GetType(), _ => ReplaceSelectedItem());
        }
        /// <summary>
        /// Copies the focused panel's selected items into the other panel's library: from the
        /// selected library into the current document when this panel is focused, otherwise the
        /// reverse.
        /// </summary>
        private void CopySelectedItems()
        {
            // The target is always the panel that is not focused. Items flow lower→upper when this
            // panel has focus and upper→lower otherwise.
            Panel target = Main.Instance.FocusedPanelViewModel == this ? Main.Instance.UpperPanelViewModel : this;
            LibraryItemVM copyVm = null;
            // ToList takes a snapshot of the selection before copies are added to libraries.
            foreach (LibraryItemVM itemVm in Main.Instance.FocusedPanelViewModel.SelectedItems.ToList())
            {
                copyVm = CopyItem(itemVm.Item, target.SelectedLibrary);
            }
            // Only the last copy is registered with the target. CanExecute guarantees at least one
            // item, so copyVm is not null here.
            target.RegisterNewItemCreated(copyVm);
        }
        /// <summary>
        /// The item selected in the current document takes the state of the item selected in this
        /// panel's library; it keeps its ItemGuid.
        /// </summary>
        private void ReplaceSelectedItem()
        {
            LibraryItemVM replacedVm = Main.Instance.UpperPanelViewModel.SelectedItem;
            // The copy is a temporary carrier. It is given the replaced item's ItemGuid, absorbed,
            // and then removed, so the document keeps one item under the old GUID. If the source
            // is an assembly, the component copies that CopyItem adds to UpperLibrary stay there.
            LibraryItemVM replacementVm = CopyItem(SelectedItem.Item, Main.Instance.UpperLibrary);
            replacementVm.Item.Parameters.Set<ItemGuid>(replacedVm.Item.Parameters.Get<ItemGuid>(Guid.Empty));
            replacedVm.Item.AbsorbAsBase(replacementVm.Item);
            Main.Instance.UpperLibrary.Remove(replacementVm);
            // The item object changed in place, so the view, filters and preview are refreshed
            // explicitly.
            replacedVm.ForceUpdate();
            Main.Instance.UpperPanelViewModel.UpdateFilters();
            Main.Instance.UpdatePreview();
        }
        /// <summary>
        /// Adds a clone of the item with a new ItemGuid to the library; an assembly's components
        /// are copied into the library with it.
        /// </summary>
        private static LibraryItemVM CopyItem(LibraryItem item, LibraryVM library)
        {
            // Works recursively. Each non-null component of an assembly is cloned, given its own
            // new ItemGuid and added to the library before the assembly itself, and the node is
            // pointed at the copy instead of the original.
            LibraryItem copy = item.CloneAsBase();
            copy.Parameters.Set<ItemGuid>(Guid.NewGuid());
            if (copy is Assembly assembly)
            {
                foreach (Assembly.ComponentNode node in assembly.NodesFlattened.Where(n => n.Component != null))
                {
                    node.Component = (Component)CopyItem(node.Component, library).Item;
                }
            }
            LibraryItemVM copyVm = copy.AsViewModel();
            library.Add(copyVm);
            return copyVm;
        }
        private bool CanMoveLibrary(int direction)
        {
            int newIndex = Main.Instance.LowerLibraries.IndexOf(SelectedLibrary) + direction;
            // Checks both the list index and the letter range. 65 is 'A', so with three libraries
            // the letters must stay within 'A'..'C'. For example, moving 'B' at index 1 up gives
            // index 0 and letter 'A', which is allowed; moving 'A' up fails both checks.
            return newIndex >= 0 && newIndex < Main.Instance.LowerLibraries.Count &&
                   SelectedLibrary.Library.ListOrderChar + direction >= 65 && SelectedLibrary.Library.ListOrderChar + direction <= 65 + Main.Instance.LowerLibraries.Count - 1;
        }
        private void MoveLibrary(int direction)
        {
            int currentIndex = Main.Instance.LowerLibraries.IndexOf(SelectedLibrary);
            int newIndex = currentIndex + direction;
            LibraryVM libraryToMove = Main.Instance.LowerLibraries[currentIndex];
            LibraryVM libraryToSwap = Main.Instance.LowerLibraries[newIndex];

            // Swaps the two libraries' letters: the moved library goes by direction and its
            // neighbour goes the opposite way, so the letters stay a contiguous run.
            libraryToMove.Library.ListOrderChar = (char)(libraryToMove.Library.ListOrderChar + direction);
            libraryToSwap.Library.ListOrderChar = (char)(libraryToSwap.Library.ListOrderChar - direction);
            // The neighbour is loaded before it is saved, so that the save below writes its
            // contents and not just the new letter.
            if (!libraryToSwap.Library.ContentsLoaded)
            {
                libraryToSwap = Main.Instance.DeserializeAndPopulateLibrary(libraryToSwap);
            }
            Main.Instance.LowerLibraries.Move(currentIndex, newIndex);
            // Reports the moved library at its new index after the collection move.
            Main.Instance.LibrayOrderChangedCommand.Execute(Main.Instance.LowerLibraries[newIndex]);

            SaveLibraryChanges(libraryToMove);
            SaveLibraryChanges(libraryToSwap);
        }
        protected override void SaveLibraryChanges(LibraryVM libraryVM)
        {
            PersistentDataManager dataManager = new();
            dataManager.SaveLibraryWithFullPath(libraryVM.Library, libraryVM.Library.Path);
        }
        protected override void OnParentPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only a focus change matters here. It alters the copy tooltip direction,
            // IsLowerPanelFocused and visibility.
            if (e.PropertyName == nameof(Main.FocusedPanelViewModel))
            {
                UpdateToolTips();
                OnPropertyChanged(nameof(IsLowerPanelFocused));
                UpdateVisibility();
            }
        }
        public override void CreateLibrary()
        {
            // The upper library's name is included so that a new library cannot share a name with
            // the current document.
            string[] existingLibraryNames = Main.Instance.LowerLibraries.Select(l => l.Name).Concat(new List<string>{Main.Instance.UpperLibrary.Name}).ToArray();
            AddLibrary addLibraryModal = new(Main.Instance.LowerLibraryMappings.Keys.ToArray(),existingLibraryNames);

            Base.Instance.Push(addLibraryModal, result =>
            {
                if (result)
                {
                    PersistentDataManager dataManager = new();

                    Library newLibrary = new Library {Name = addLibraryModal.LibraryName};
                    // The new library takes the letter after the last one in the list. For
                    // example, with 'A'..'C' present it gets 'D', and the first library ever
                    // created gets 'A'.
                    char allocatedChar = Main.Instance.LowerLibraries.Any()
                        ? Convert.ToChar(Main.Instance.LowerLibraries.Last().Library.ListOrderChar + 1)
                        : 'A';
                    newLibrary.ListOrderChar = allocatedChar;
                    string fileName = $"{newLibrary.Name}.tmlib";
                    newLibrary.Path = System.IO.Path.Combine(addLibraryModal.SelectedPath, fileName);
                    string saveFolder = addLibraryModal.SelectedPath;
                    LibraryVM newLibraryVm = newLibrary.AsViewModel();

                    // If saving fails, a message is shown and nothing is registered, so the panel
                    // never lists a library without a file.
                    if (!dataManager.SaveLibrary(newLibrary, saveFolder))
                    {
                        Message couldNotCreateLibraryModal = new(Resources.CouldNotCreateLibrary, string.Format(Resources.CouldNotCreateLibraryWithNameX, newLibrary.Name));
                        Base.Instance.Push(couldNotCreateLibraryModal, _ => { });
                        return;
                    }

                    // Registers the library in both directions: it is appended to the folder's
                    // entry, and a library→folder entry is added. The indexer expects saveFolder
                    // to be one of the folder keys offered to the modal.
                    Main.Instance.LowerLibraryMappings[saveFolder].Add(newLibrary);
                    Main.Instance.LowerLibraryMappings.Add(newLibrary, saveFolder);
                    Main.Instance.LowerLibraries.Add(newLibraryVm);
                }
            });
        }
        public override LibraryVM SelectedLibrary
        {
            get => libraryVm;
            set
            {
                // Returns early when the same library is assigned again, which avoids clearing the
                // selections and reloading.
                if (value == libraryVm)
                {
                    return;
                }
                if (value != null && !value.Library.ContentsLoaded)
                {
                    libraryVm = value;
                    // Loading returns the view model to use, which replaces the one that was
                    // assigned.
                    libraryVm = Main.Instance.DeserializeAndPopulateLibrary(libraryVm);
                }
                else
                {
                    libraryVm = value;
                }

                OnPropertyChanged(nameof(Header));
                // Item selections belong to the previous library, so they are dropped on every
                // change.
                ClearSelections();
                UpdateToolTips();
                OnPropertyChanged(nameof(SelectedLibrary));

                if (libraryVm != null)
                {
                    UpdateFilters();
                }

                // Assigning null while libraries exist immediately re-enters this setter with the
                // first library.
                EnsureSelectedLibrary();
                UpdateVisibility();
            }
        }
        private void ClearSelections()
        {
            SelectedAssemblies.Clear();
            SelectedCutters.Clear();
            SelectedHolders.Clear();
            SelectedItems.Clear();
        }
        private void Libraries_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            EnsureSelectedLibrary();
            OnPropertyChanged(nameof(EmptyLibraryList));
        }
        public void EnsureSelectedLibrary()
        {
            if (SelectedLibrary == null && Main.Instance.LowerLibraries.Any())
            {
                SelectedLibrary = Main.Instance.LowerLibraries.First();
            }
        }
        public bool IsLowerPanelFocused => Main.Instance.FocusedPanelViewModel == this;
        public override string Header => Resources.Libraries + (SelectedLibrary?.Name != null ? " > " + SelectedLibrary.Name : "");
        private void UpdateToolTips()
        {
            // Update all tooltips that could change with new focused panel or new selected library
            OnPropertyChanged(nameof(AddButtonToolTip));
            OnPropertyChanged(nameof(CopyToolTip));
            OnPropertyChanged(nameof(ReplaceToolTip));
        }
        /// <summary>
        /// When no library is selected, the add button creates a library instead of an item.
        /// </summary>
        public override string AddButtonToolTip
        {
            get
            {
                if (SelectedLibrary != null)
                {
                    return string.Format(Resources.CreateLibraryOrAddItemToX, SelectedLibrary.Name);
                }
                else
                {
                    return Resources.CreateLibrary;
                }
            }
        }
        public string CopyToolTip
        {
            get
            {
                // The wording follows CopySelectedItems: with this panel focused the copy goes
                // from the library to the current document, otherwise the other way. Without a
                // library the tooltip is empty.
                if (Main.Instance.FocusedPanelViewModel == this)
                {
                    if (SelectedLibrary != null)
                    {
                        return string.Format(Resources.CopyItemFromXtoY, SelectedLibrary.Name, Resources.CurrentDocument);
                    }
                    else
                    {
                        return "";
                    }
                }
                else
                {
                    if (SelectedLibrary != null)
                    {
                        return string.Format(Resources.CopyItemFromXtoY, Resources.CurrentDocument, SelectedLibrary.Name);
                    }
                    else
                    {
                        return "";
                    }
                }
            }
        }
        public string ReplaceToolTip
        {
            get
            {
                if (SelectedLibrary != null)
                {
                    return string.Format(Resources.ReplaceItemInXWithItemInY, Resources.CurrentDocument, SelectedLibrary.Name);
                }
                else
                {
                    return "";
                }
            }
        }
        public bool EmptyLibraryList => !Main.Instance.LowerLibraries.Any();
    }
}
