/*
 * Code-behind for the lower library panel. It hands its view model the filtered collection view
 * sources declared in XAML and plays the open or close animation when the main view model's
 * LibraryListVisible changes. The three Filter handlers pass per-item filtering to
 * LibraryItemFilter with the item type and accept every item when no view model is set. Ctrl+Up
 * and Ctrl+Down reorder libraries through view model commands. The library context menu is closed
 * before rename or delete runs.
 */
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using ToolManager.ViewModel.Panel;
using LowerPanelVM = ToolManager.ViewModel.Panel.LowerPanel;

namespace ToolManager.View.Panel
{
    public partial class LowerPanel : UserControl 
    {
        Storyboard
            closeLibraryListAnimation,
            openLibraryListAnimation;
        public LowerPanel()
        {
            InitializeComponent();
            // Both storyboards must exist as resources, because FindResource throws when a key is
            // missing.
            openLibraryListAnimation = this.FindResource("OpenLibraryListAnimation") as Storyboard;
            closeLibraryListAnimation = this.FindResource("CloseLibraryListAnimation") as Storyboard;
            this.DataContextChanged += (sender, e) =>
            {
                if (e.NewValue is LowerPanelVM vm)
                {
                    // The view model receives the XAML CollectionViewSources whose Filter events
                    // are handled by the Filter methods below.
                    vm.CutterCollectionViewSource = this.Resources["FilteredCutters"] as CollectionViewSource;
                    vm.HolderCollectionViewSource = this.Resources["FilteredHolders"] as CollectionViewSource;
                    vm.AssemblyCollectionViewSource = this.Resources["FilteredAssemblies"] as CollectionViewSource;

                    // Listens on the shared Main instance rather than this panel's view model,
                    // because LibraryListVisible is defined there.
                    ViewModel.Main.Instance.PropertyChanged += this.OnPropertyChanged;
                }
            };
        }

        /// <summary>
        /// Handles the keyboard shortcut for library swapping
        /// </summary>
        private void ListBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            var vm = this.DataContext as LowerPanelVM;

            if (Keyboard.Modifiers == ModifierKeys.Control)
            {
                if (e.Key == Key.Up)
                {
                    if (vm.MoveLibraryUpCommand.CanExecute(null))
                        vm.MoveLibraryUpCommand.Execute(null);
                    // Marked handled even when the command cannot run, so Ctrl+Up or Ctrl+Down
                    // never falls through to the ListBox's own selection movement.
                    e.Handled = true;
                }
                else if (e.Key == Key.Down)
                {
                    if (vm.MoveLibraryDownCommand.CanExecute(null))
                        vm.MoveLibraryDownCommand.Execute(null);
                    e.Handled = true;
                }
            }
        }

        private void OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ViewModel.Main.LibraryListVisible))
            {
                // No animation plays while the DataContext is not a LowerPanel view model.
                if (this.DataContext is not LowerPanelVM _) return;
                if (ViewModel.Main.Instance.LibraryListVisible)
                    openLibraryListAnimation.Begin();
                else
                    closeLibraryListAnimation.Begin();
            }
        }

        public void FilterCutters(object sender, FilterEventArgs e)
        {
            // With no view model the item is accepted, so the list shows unfiltered.
            e.Accepted = (this.DataContext as LowerPanelVM)
                ?.LibraryItemFilter(e.Item, Model.Enums.ELibraryItemType.Cutter) ?? true;
        }
        public void FilterHolders(object sender, FilterEventArgs e)
        {
            e.Accepted = (this.DataContext as LowerPanelVM)
                ?.LibraryItemFilter(e.Item, Model.Enums.ELibraryItemType.Holder) ?? true;
        }

        public void FilterAssemblies(object sender, FilterEventArgs e)
        {
            e.Accepted = (this.DataContext as LowerPanelVM)
                ?.LibraryItemFilter(e.Item, Model.Enums.ELibraryItemType.Assembly) ?? true;
        }

        private void RenameLibrary_Click(object sender, RoutedEventArgs e)
        {
            // Closes the library menu first, then passes the selected library to the command.
            this.Libraries_CM.IsOpen = false;
            (this.DataContext as LowerPanelVM)
                .RenameLibraryCommand.Execute(this.Libraries.SelectedItem);
        }
        private void DeleteLibrary_Click(object sender, RoutedEventArgs e)
        {
            this.Libraries_CM.IsOpen = false;
            (this.DataContext as LowerPanelVM)
                .DeleteLibraryCommand.Execute(this.Libraries.SelectedItem);
        }
    }
}
