/*
 * DataGrid that passes its column order and widths to callbacks given through initColumns. A
 * width-change handler is attached to each column on Loaded and removed on Unloaded, and it only
 * raises the inWidthChange flag. The next left mouse-button release then sends all widths in a
 * single call, and each column reorder sends all display indexes. Until initColumns has run the
 * setter delegates are null, and the exception this causes is swallowed by the surrounding catch
 * blocks.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace toolmanager.Frontend.CustomControls
{
    class EnhancedDataGrid : DataGrid
    {
        /// <summary>
        /// Any column's Width change sets this, and the next left-button-up preview clears it.
        /// </summary>
        bool inWidthChange = false;
        System.Action<int[]> setColumnOrder;
        System.Func<int[]> getColumnOrder;
        System.Action<int[]> setColumnWidth;
        System.Func<int[]> getColumnWidth;
        protected override void OnInitialized(System.EventArgs e)
        {
            // The same delegate instance is kept so that RemoveValueChanged on Unloaded detaches
            // what Loaded attached. Only columns present at Loaded are watched.
            System.EventHandler widthPropertyChangedHandler = delegate (object sender, System.EventArgs x) { inWidthChange = true; };

            var widthPropertyDescriptor = DependencyPropertyDescriptor.FromProperty(DataGridColumn.WidthProperty, typeof(DataGridColumn));

            this.Loaded += delegate (object sender, RoutedEventArgs x)
            {
                foreach (var column in this.Columns)
                {
                    widthPropertyDescriptor.AddValueChanged(column, widthPropertyChangedHandler);
                }
            };

            this.Unloaded += delegate (object sender, RoutedEventArgs x)
            {
                foreach (var column in this.Columns)
                {
                    widthPropertyDescriptor.RemoveValueChanged(column, widthPropertyChangedHandler);
                }
            };
            base.OnInitialized(e);
        }
        /// <summary>
        /// Entry i of each array belongs to column i, and a width of -1 means Auto: widths {120,
        /// -1} give column 0 a 120 px width and column 1 Auto. If an array is shorter than Columns,
        /// that column's exception is caught and the loop moves on to the next column.
        /// </summary>
        public void initColumns(System.Func<int[]> getColumnOrder, System.Action<int[]> setColumnOrder, System.Func<int[]> getColumnWidth, System.Action<int[]> setColumnWidth)
        {
            this.setColumnOrder = setColumnOrder;
            this.getColumnOrder = getColumnOrder;

            this.setColumnWidth = setColumnWidth;
            this.getColumnWidth = getColumnWidth;

            int[] order = getColumnOrder.Invoke();
            int[] widths = getColumnWidth.Invoke();

            for (int i = 0; i < this.Columns.Count; i++)
            {


                //prevent crush
                try
                {
                    this.Columns[i].DisplayIndex = order[i];
                    this.Columns[i].MinWidth = 5;

                    if (widths[i] != -1)
                        this.Columns[i].Width = new DataGridLength(widths[i], DataGridLengthUnitType.Pixel);
                    else
                        this.Columns[i].Width = new DataGridLength(0, DataGridLengthUnitType.Auto);

                }
                catch { }

            }
        }
        protected override void OnColumnReordered(DataGridColumnEventArgs e)
        {


            // Indexed by position in Columns and holding each display index, which is the format
            // initColumns reads back.
            int[] order = new int[this.Columns.Count];
            for (int i = 0; i < this.Columns.Count; i++)
            {
                order[i] = this.Columns[i].DisplayIndex;
            }

            //prevent crush
            try
            {
                this.setColumnOrder.Invoke(order);
            }
            catch { }



            base.OnColumnReordered(e);
        }
        protected override void OnPreviewMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            if (this.inWidthChange)
            {
                this.inWidthChange = false;

                int[] newWidths = new int[this.Columns.Count];
                for (int i = 0; i < this.Columns.Count; i++)
                {
                    // Pixel widths are stored as their value, other non-Auto widths as
                    // ActualWidth, and Auto as -1. The cast truncates, so 150.7 px is stored as
                    // 150.
                    if (this.Columns[i].Width.UnitType != DataGridLengthUnitType.Auto)
                        newWidths[i] = (int)(this.Columns[i].Width.UnitType == DataGridLengthUnitType.Pixel ? this.Columns[i].Width.Value : this.Columns[i].ActualWidth);
                    else
                        newWidths[i] = -1;
                }

                //prevent crush
                try
                {
                    this.setColumnWidth.Invoke(newWidths);
                }
                catch { }
            }

            base.OnPreviewMouseLeftButtonUp(e);
        }

    }
}
