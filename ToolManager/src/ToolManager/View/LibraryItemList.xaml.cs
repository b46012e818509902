/*
 * Code-behind for a DataGrid of library items that passes mouse and keyboard gestures to the Panel
 * view model in its DataContext. ExtractClickedItem maps a click to its row's data item by walking
 * up the visual tree, and both the double click and the error icon handlers use it. The selected
 * row's context menu is closed when the Panel view model raises ContextCommandExecuted or when
 * Return is pressed in a text box. Item number text boxes reject non-numeric input and select all
 * their text when they get focus.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using ToolManager.Helpers;
using ToolManager.ViewModel.Panel;

namespace ToolManager.View
{
    public partial class LibraryItemList : DataGrid
    {
        /// <summary>
        /// Type of items in this list
        /// </summary>
        public Model.Enums.ELibraryItemType LibraryItemType { get; set; }
        
        /// <summary>
        /// Looked up through Util.GetParentElement on each access rather than cached.
        /// </summary>
        public Main ToolManager => Util.GetParentElement<Main>(this);

        /// <summary>
        /// Initialize a library item list with given DataTemplate columns;
        /// </summary>
        public LibraryItemList()
        {
            InitializeComponent();
            // Wired on every DataContext change, so whichever Panel becomes the DataContext has
            // its ContextCommandExecuted close the open row menu.
            DataContextChanged += (o, e) =>
            {
                if (DataContext is ViewModel.Panel.Panel panel)
                {
                    panel.ContextCommandExecuted += (_, __) =>
                    {
                        CloseContextMenu();
                    };
                }
            };
        }

        /// <summary>
        /// Edit the selected item on double click
        /// </summary>
        private void ThisGrid_MouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            if (this.DataContext is ViewModel.Panel.Panel vm)
            {
                // A click inside a Button, or outside any row, yields default instead of a row
                // item.
                var SelectedItem = ExtractClickedItem(e.OriginalSource as DependencyObject);
                // Edits only when the clicked row is part of the selection, and passes
                // ThisGrid.SelectedItem, which is the primary selection and can differ from the
                // clicked row when several rows are selected.
                if (this.ThisGrid.SelectedItems.Contains(SelectedItem))
                    vm.EditCommand.Execute(this.ThisGrid.SelectedItem);
            }
        }

        /// <summary>
        /// Select the row when clicking in the error icon.
        /// </summary>
        private void ErrorIcon_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (this.DataContext is ViewModel.Panel.Panel)
                FocusDataGridRow(e.OriginalSource as DependencyObject);
        }

        /// <summary>
        /// If row is not selected, select it. This should be called
        /// whenever the invoker does not deal with selection event.
        /// </summary>
        private void FocusDataGridRow(DependencyObject dep)
        {
            var SelectedItem = ExtractClickedItem(dep);
            // An existing multi-selection that already holds the clicked row stays untouched;
            // otherwise the selection is replaced by that single row.
            if (!this.ThisGrid.SelectedItems.Contains(SelectedItem))
                this.ThisGrid.SelectedItem = SelectedItem;
        }

        /// <summary>
        /// Walk up the visual tree to find the owner of the clicked element.
        /// </summary>
        public object ExtractClickedItem(DependencyObject dep)
        {
            // Climbs to the first cell or row ancestor. Meeting a Button first returns default, so
            // clicks on buttons inside a row never count as row clicks. Reaching the root ends the
            // loop with dep null, which falls through to return default.
            while (dep is not null
                && dep is not DataGridCell
                && dep is not DataGridRow)
            {
                if (dep is Button) return default;
                dep = VisualTreeHelper.GetParent(dep);
            }

            if (dep is DataGridCell ddd)
            {
                // The cell gets keyboard focus, then the walk goes on up to its row, whose
                // DataContext is the bound item.
                ddd.Focus();
                while (dep is not null
                    && dep is not DataGridRow)
                {
                    dep = VisualTreeHelper.GetParent(dep);
                }
                return (dep as DataGridRow).DataContext;
            }
            else if (dep is DataGridRow data)
            {
                data.Focus();
                return data.DataContext;
            }
            return default;
        }

        /// <summary>
        /// Close context menu if it is already opened.
        /// </summary>
        private void CloseContextMenu()
        {
            // An index of -1 means nothing is selected, so no row menu can be open.
            int SelectedIndex = this.ThisGrid.SelectedIndex;
            if (SelectedIndex == -1)
                return;
            // ContainerFromIndex returns null when no container has been generated for the row,
            // and the pattern match then skips closing.
            if (this.ThisGrid.ItemContainerGenerator.ContainerFromIndex(SelectedIndex) is DataGridRow selectedRow
                && selectedRow?.ContextMenu != null)
                selectedRow.ContextMenu.IsOpen = false;
        }

        /// <summary>
        /// Refreshes column visibility and revalidates the selected library, if there is one,
        /// whenever a row menu closes.
        /// </summary>
        private void DataGridRow_ContextMenuClosing(object sender, ContextMenuEventArgs e)
        {
            if (this.DataContext is ViewModel.Panel.Panel vm)
            {
                vm.UpdateColumnVisibility();
                vm.SelectedLibrary?.Validate();
            }
        }

        private void ItemNumber_TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Each typed chunk must parse as a uint: "7" passes, while "-" or "a" is marked
            // handled and never reaches the TextBox.
            if (!uint.TryParse(e.Text, out uint _))
                e.Handled = true;
        }

        /// <summary>
        /// Selecting everything on mouse capture and on keyboard focus lets typed input replace the
        /// old value without clearing it first.
        /// </summary>
        private void TextBox_GotMouseCapture(object sender, MouseEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }
        private void TextBox_GotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            (sender as TextBox).SelectAll();
        }

        /// <summary>
        /// Return closes the selected row's context menu, the same way an executed context command
        /// does.
        /// </summary>
        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key is Key.Return)
                this.CloseContextMenu();
        }
    }
}
