/*
 * Code-behind for the main view that keeps the preview column's width in step with the view model
 * and the saved user setting, and keeps the preview renderer sized to its host element. The grid
 * splitter produces a star ratio that is saved. After layout, a window resize resets a collapsed
 * preview column to a default ratio. The open and close animations set PreviewVisible and change
 * the column's minimum width. Two toggle buttons are bound in code to view model flags when they
 * load.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using ToolManager.Helpers;

namespace ToolManager.View
{
    public partial class Main : UserControl
    {
        public Main()
        {
            InitializeComponent();

            // Only a visible preview is resized; a hidden one keeps its last dimensions.
            Visualize.SizeChanged += (_, __) =>
            {
                if (this.DataContext is ViewModel.Main vm && vm.PreviewVisible)
                    vm.Preview.SetDimensions(Visualize.ActualWidth, Visualize.ActualHeight);
            };

            this.Loaded += (o, e) =>
            {
                // ensure correct columns size
                // workaround to the limitation of wpf grid
                Window.GetWindow(this).SizeChanged += (s, ee) =>
                {
                    // Deferred through the dispatcher so the check reads ActualWidth after layout
                    // has applied the new window size.
                    this.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        // A column at or below its MinWidth counts as squeezed out by the resize,
                        // so a visible preview is reset to 1.6 star, the value is saved, and the
                        // renderer is resized.
                        if (CollapsablePreviewColumn.ActualWidth <= CollapsablePreviewColumn.MinWidth)
                        {
                            if (this.DataContext is ViewModel.Main vm && vm.PreviewVisible)
                            {
                                double newValue = 1.6;
                                
                                vm.PreviewSize = new GridLength(newValue, GridUnitType.Star);
                                // Removes the column's local width value so it no longer overrides
                                // the column's other width source.
                                CollapsablePreviewColumn.ClearValue(ColumnDefinition.WidthProperty);
                                
                                Properties.Settings.Default.PreviewSize = newValue;
                                Properties.Settings.Default.Save();

                                vm.Preview.SetDimensions(Visualize.ActualWidth, Visualize.ActualHeight);
                            }
                        }
                    }));
                };
            };
        }

        /// <summary>
        /// Runs when the open animation ends; PreviewToggle_PreviewMouseDown drops MinWidth to 0
        /// before a close, so the value 250 is put back here.
        /// </summary>
        private void OpenPreview_Completed(object sender, EventArgs e)
        {
            if (this.DataContext is ViewModel.Main vm)
            {
                vm.PreviewVisible = true;

                // make sure thats the minwidth is restored
                CollapsablePreviewColumn.MinWidth = 250;
            }
        }

        private void ClosePreview_Completed(object sender, EventArgs e)
        {
            if (this.DataContext is ViewModel.Main vm)
                vm.PreviewVisible = false;
        }

        private void Panel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Any mouse down on the panel reveals hidden lower libraries but never hides them.
            if (this.DataContext is ViewModel.Main vm && !vm.LowerLibrariesVisible)
                vm.LowerLibrariesVisible = true;
        }

        private void GridSplitter_DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            if (this.DataContext is ViewModel.Main vm)
            {
                // Turns the splitter result into a star ratio relative to a tool column fixed at 4
                // star. Example: a preview Width.Value of 2 and a tool Width.Value of 4 give 2 * 4
                // / 4 = 2, so the columns become 2* and 4*. Math.Max keeps the divisor at least 1
                // when the tool column's value is 0.
                const int RelativeSize = 4;
                double ratio = CollapsablePreviewColumn.Width.Value * RelativeSize / Math.Max(ToolGridColumn.Width.Value, 1);

                vm.PreviewSize = new GridLength(ratio, GridUnitType.Star);
                CollapsablePreviewColumn.ClearValue(ColumnDefinition.WidthProperty);
                ToolGridColumn.Width = new GridLength(RelativeSize, GridUnitType.Star);

                Properties.Settings.Default.PreviewSize = ratio;
                Properties.Settings.Default.Save();
            }
        }

        private void PreviewToggle_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Clicking the toggle while the preview is shown lets the column shrink below its 250
            // minimum, so the close animation can collapse it.
            if (this.DataContext is ViewModel.Main vm)
                if (vm.PreviewVisible)
                    CollapsablePreviewColumn.MinWidth = 0;

        }

        private void LowerPanelToggle_Loaded(object sender, RoutedEventArgs e)
        {
            // Source is the DataContext present when the toggle loads, and the binding does not
            // follow a later DataContext change. TwoWay with PropertyChanged writes each toggle
            // click straight to LowerLibrariesVisible.
            Binding binding = new Binding()
            {
                Source = this.DataContext,
                Path = new PropertyPath(nameof(ViewModel.Main.LowerLibrariesVisible)),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };

            (sender as System.Windows.Controls.Primitives.ToggleButton).SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, binding);
        }

        private void LibraryListToggle_Loaded(object sender, RoutedEventArgs e)
        {
            // Same pattern as the lower panel toggle, bound to LibraryListVisible.
            Binding binding = new Binding()
            {
                Source = this.DataContext,
                Path = new PropertyPath(nameof(ViewModel.Main.LibraryListVisible)),
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            };

            (sender as System.Windows.Controls.Primitives.ToggleButton).SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, binding);
        }

        private void MenuButton_Click(object sender, RoutedEventArgs e)
        {
            Button btn = sender as Button;
            if (btn != null)
            {
                // A left click does not open a ContextMenu by itself, so the menu is anchored to
                // the button and opened here.
                btn.ContextMenu.PlacementTarget = btn;
                btn.ContextMenu.IsOpen = true;
            }
        }

        private void MenuButtonCM_Click(object sender, RoutedEventArgs e)
        {
            this.MenuButton.ContextMenu.IsOpen = false;
        }
    }
}
