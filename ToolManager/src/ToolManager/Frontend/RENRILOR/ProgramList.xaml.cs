/*
 * Code-behind for a user control that builds a tool's program, barcode, chain and current-switch
 * views from the tool's parameters and data structs. The Tool constructor fills the wrap panels
 * with program and barcode controls and builds 100 CurrentSwitchWrapper rows from 25
 * CURRENT_DATA_PRIV structs. It then binds the grid and text boxes to tool parameters and shows or
 * hides tabs by runlevel and the CURRENT_SWITCH_F value. The grid handlers copy rows to the
 * clipboard with or without headers, and they paste tab-separated clipboard text back into the row
 * parameters, starting at the selected row.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Timers;
using toolmanager.Frontend.RENRILOR.CustomControls;
using toolmanager.Frontend.CustomControls;
using toolmanager.Parameter;
using Barcode = toolmanager.Frontend.RENRILOR.CustomControls.Barcode;

namespace toolmanager.Frontend.RENRILOR
{
    public partial class ProgramList : UserControl
    {
        /// <summary>
        /// Assigned only by the Tool constructor, so the parameterless constructor leaves it null.
        /// </summary>
        public Tool tool;
        /// <summary>
        /// Added to every grid row header number in dg_LoadingRow, and the Tool constructor sets it
        /// to 0, so headers run from 1 to 100.
        /// </summary>
        public int offsetForPowerSwitch
        {
            get;
            set;
        }
        /// <summary>
        /// Loads only the XAML, and the Tool constructor chains here first so that the named panels
        /// and grids exist before it fills them.
        /// </summary>
        public ProgramList()
        {
            this.InitializeComponent();

        }

        public string pageLabel
        {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }

        /// <summary>
        /// Default "???" is shown until the Tool constructor assigns the label.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty =
            DependencyProperty.Register("pageLabel", typeof(String), typeof(ProgramList), new UIPropertyMetadata("???"));

        /// <summary>
        /// One row of the current-switch grid. The constructors fill parameter0 to parameter6 or
        /// parameter0 to parameter8 and refresh each one's display text.
        /// </summary>
        public class CurrentSwitchWrapper
        {
            public ToolParameter parameter0 { get; set; }
            public ToolParameter parameter1 { get; set; }
            public ToolParameter parameter2 { get; set; }
            public ToolParameter parameter3 { get; set; }
            public ToolParameter parameter4 { get; set; }
            public ToolParameter parameter5 { get; set; }
            public ToolParameter parameter6 { get; set; }
            public ToolParameter parameter7 { get; set; }
            public ToolParameter parameter8 { get; set; }
            public ToolParameter parameter9 { get; set; }

            public CurrentSwitchWrapper()
            {
            }

            /// <summary>
            /// Form used for every row in this file: parameter6 is a new ToolNumberParameter
            /// holding the row number, and parameter0 to parameter5 are cast to
            /// ToolNumberParameter, so any other parameter type throws InvalidCastException.
            /// </summary>
            public CurrentSwitchWrapper(
                int number,
                ToolParameter parameter0,
                ToolParameter parameter1,
                ToolParameter parameter2,
                ToolParameter parameter3,
                ToolParameter parameter4,
                ToolParameter parameter5
                )
                : this()
            {
                this.parameter0 = parameter0;
                this.parameter1 = parameter1;
                this.parameter2 = parameter2;
                this.parameter3 = parameter3;
                this.parameter4 = parameter4;
                this.parameter5 = parameter5;
                this.parameter6 = new ToolNumberParameter("","0","100","","0","0");
                // Row number as built by the caller, e.g. struct i = 2 with suffix _01 gives 2 * 4
                // + 2 = 10.
                this.parameter6.numberValue = number;
                ((ToolNumberParameter)parameter0).updateTextBoxString();
                ((ToolNumberParameter)parameter1).updateTextBoxString();
                ((ToolNumberParameter)parameter2).updateTextBoxString();
                ((ToolNumberParameter)parameter3).updateTextBoxString();
                ((ToolNumberParameter)parameter4).updateTextBoxString();
                ((ToolNumberParameter)parameter5).updateTextBoxString();

            }

            /// <summary>
            /// Takes parameter6 from the caller instead of creating a row-number parameter, and all
            /// seven parameters must be ToolNumberParameter.
            /// </summary>
            public CurrentSwitchWrapper(
                int number,
                ToolParameter parameter0,
                ToolParameter parameter1,
                ToolParameter parameter2,
                ToolParameter parameter3,
                ToolParameter parameter4,
                ToolParameter parameter5,
                ToolParameter parameter6
                )
                : this()
            {
                this.parameter0 = parameter0;
                this.parameter1 = parameter1;
                this.parameter2 = parameter2;
                this.parameter3 = parameter3;
                this.parameter4 = parameter4;
                this.parameter5 = parameter5;
                this.parameter6 = parameter6;
                ((ToolNumberParameter)parameter0).updateTextBoxString();
                ((ToolNumberParameter)parameter1).updateTextBoxString();
                ((ToolNumberParameter)parameter2).updateTextBoxString();
                ((ToolNumberParameter)parameter3).updateTextBoxString();
                ((ToolNumberParameter)parameter4).updateTextBoxString();
                ((ToolNumberParameter)parameter5).updateTextBoxString();
                ((ToolNumberParameter)parameter6).updateTextBoxString();

            }

            public CurrentSwitchWrapper(
                int number,
                ToolParameter parameter0,
                ToolParameter parameter1,
                ToolParameter parameter2,
                ToolParameter parameter3,
                ToolParameter parameter4,
                ToolParameter parameter5,
                ToolParameter parameter6,
                ToolParameter parameter7,
                ToolParameter parameter8
                )
                : this()
            {
                this.parameter0 = parameter0;
                this.parameter1 = parameter1;
                this.parameter2 = parameter2;
                this.parameter3 = parameter3;
                this.parameter4 = parameter4;
                this.parameter5 = parameter5;
                this.parameter6 = parameter6;
                this.parameter7 = parameter7;
                this.parameter8 = parameter8;
                ((ToolNumberParameter)parameter0).updateTextBoxString();
                ((ToolNumberParameter)parameter1).updateTextBoxString();
                ((ToolNumberParameter)parameter2).updateTextBoxString();
                ((ToolNumberParameter)parameter3).updateTextBoxString();
                ((ToolNumberParameter)parameter4).updateTextBoxString();
                ((ToolNumberParameter)parameter5).updateTextBoxString();
                ((ToolNumberParameter)parameter6).updateTextBoxString();
                // parameter7 and parameter8 are refreshed through ToolParameter without a cast, so
                // only parameter0 to parameter6 need to be ToolNumberParameter.
                parameter7.updateTextBoxString();
                parameter8.updateTextBoxString();
            }

            /// <summary>
            /// Refreshes the display text of each assigned parameter and skips nulls, so it works
            /// on rows built by any constructor; non-null parameter0 to parameter6 must still be
            /// ToolNumberParameter.
            /// </summary>
            public void updateTextStrings()
            {
                if (parameter0 != null)
                    ((ToolNumberParameter)parameter0).updateTextBoxString();
                if (parameter1 != null)
                    ((ToolNumberParameter)parameter1).updateTextBoxString();
                if (parameter2 != null)
                    ((ToolNumberParameter)parameter2).updateTextBoxString();
                if (parameter3 != null)
                    ((ToolNumberParameter)parameter3).updateTextBoxString();
                if (parameter4 != null)
                    ((ToolNumberParameter)parameter4).updateTextBoxString();
                if (parameter5 != null)
                    ((ToolNumberParameter)parameter5).updateTextBoxString();
                if (parameter6 != null)
                    ((ToolNumberParameter)parameter6).updateTextBoxString();
                if (parameter7 != null)
                    parameter7.updateTextBoxString();
                if (parameter8 != null)
                    parameter8.updateTextBoxString();

            }
        }

        /// <summary>
        /// Backing list for CurrentSwitchDataGrid, with four rows per struct in row-number order,
        /// so a row's list index equals its row number minus 1.
        /// </summary>
        public ObservableCollection<CurrentSwitchWrapper> currentSwitchValueStructs { get; set; }
        public ProgramList(Tool tool)
            : this()
        {
            
            this.tool = tool;
            offsetForPowerSwitch = 0;
            
            // Program controls are built only when program_record holds exactly 100 entries, and
            // only slots whose numberValue is 1 get a UIProgram, in slot order.
            if (this.tool.program_record.Count == 100)
            {
                for (byte i = 0; i < 100; i++)
                {
                    if (this.tool.program_record[i].numberValue == 1)
                    {
                        this.wrapPanel.Children.Add(new toolmanager.Frontend.RENRILOR.CustomControls.UIProgram(this.tool, this.wrapPanel, i));
                    }
                }
            }
            // Finds the lowest slot with numberValue 0 and appends one extra UIProgram for it
            // after the active ones. E.g. slots 0 to 2 at 1 and slot 3 at 0 give controls for 0,
            // 1, 2, then 3. If no slot is 0, the loop stops at 100 and nothing is added.
            if (this.tool.program_record.Count == 100)
            {
                byte firstInactiveProgrammSlot = 0;
                for (; firstInactiveProgrammSlot < 100; firstInactiveProgrammSlot++)
                {
                    if (this.tool.program_record[firstInactiveProgrammSlot].numberValue == 0)
                    {
                        break;
                    }
                }
                if (firstInactiveProgrammSlot != 100)
                {
                    toolmanager.Frontend.RENRILOR.CustomControls.UIProgram customProgramm = new toolmanager.Frontend.RENRILOR.CustomControls.UIProgram(this.tool, this.wrapPanel, firstInactiveProgrammSlot);
                    this.wrapPanel.Children.Add(customProgramm);
                }
            }
            // A negative result from compareFWVersion(barcodeVersion) selects Barcode, and zero or
            // positive selects Barcode64; either way ten controls with indices 0 to 9 are added.
            if (tool.compareFWVersion(tool.barcodeVersion) < 0)
            {
                for (byte j = 0; j < 10; j++)
                {
                    this.barcodeWrapPanel.Children.Add(new Barcode(this.tool, this.barcodeWrapPanel, j));
                }
            }
            else
            {
                for (byte j = 0; j < 10; j++)
                {
                    this.barcodeWrapPanel.Children.Add(new Barcode64(this.tool, this.barcodeWrapPanel, j));
                }
            }
            //programm chain elements
            this.wrapPanel.Children.Add(new toolmanager.Frontend.RENRILOR.CustomControls.Chain(this.tool, this.programChainWrapPanel));
            //programm current switch elements
            if (this.tool.getParameter("TOOLDATAB_PRIV", "DMS").numberValue == (int)DMS.ON)
            {
                // With DMS on, the force view replaces the current view; Hidden keeps the layout
                // space, unlike Collapsed.
                this.CurrentSwitchValue.Visibility = Visibility.Hidden;
                this.ForceSwitchValue.Visibility = Visibility.Visible;
            }
            else
            {
                this.CurrentSwitchValue.Visibility = Visibility.Visible;
                this.ForceSwitchValue.Visibility = Visibility.Hidden;
            }
            this.currentSwitchValueStructs = new ObservableCollection<CurrentSwitchWrapper>();
            // One RADIO_NET parameter object is shared as parameter5 of all 100 rows, and it also
            // drives SelectedRowTextBox and the grid's SelectedIndex binding.
            ToolParameter readonlyTorque = this.tool.getParameter("TOOLDATAC_PRIV", "RADIO_NET");
            // 25 structs times 4 rows gives 100 rows numbered i * 4 + 1 to i * 4 + 4, so struct 24
            // yields rows 97 to 100.
            for (byte i = 0; i < 25; i++)
            {
                DataStruct currentData = (DataStruct)this.tool.dataStructsHash["CURRENT_DATA_PRIV:" + i.ToString()];
                // addNewStruct does not assign currentData, so a missing struct is added and then
                // read back from the hash.
                if (currentData == null)
                {
                    this.tool.addNewStruct("CURRENT_DATA_PRIV:" + i.ToString(), null);
                    currentData = (DataStruct)this.tool.dataStructsHash["CURRENT_DATA_PRIV:" + i.ToString()];
                }
                // Per row: parameter0 is start-up time, 1 speed, 2 ticks, 3 current and 4 end
                // speed, and suffixes _00 to _03 select the struct's four sets.
                currentSwitchValueStructs.Add(new CurrentSwitchWrapper(i * 4 + 1, currentData.getGuiParameter("START_UP_TIME_00"), currentData.getGuiParameter("SPEED_00"), currentData.getGuiParameter("TICKS_VALUE_00"), currentData.getGuiParameter("CURRENT_VALUE_00"), currentData.getGuiParameter("END_SPEED_00"), readonlyTorque));
                currentSwitchValueStructs.Add(new CurrentSwitchWrapper(i * 4 + 2, currentData.getGuiParameter("START_UP_TIME_01"), currentData.getGuiParameter("SPEED_01"), currentData.getGuiParameter("TICKS_VALUE_01"), currentData.getGuiParameter("CURRENT_VALUE_01"), currentData.getGuiParameter("END_SPEED_01"), readonlyTorque));
                currentSwitchValueStructs.Add(new CurrentSwitchWrapper(i * 4 + 3, currentData.getGuiParameter("START_UP_TIME_02"), currentData.getGuiParameter("SPEED_02"), currentData.getGuiParameter("TICKS_VALUE_02"), currentData.getGuiParameter("CURRENT_VALUE_02"), currentData.getGuiParameter("END_SPEED_02"), readonlyTorque));
                currentSwitchValueStructs.Add(new CurrentSwitchWrapper(i * 4 + 4, currentData.getGuiParameter("START_UP_TIME_03"), currentData.getGuiParameter("SPEED_03"), currentData.getGuiParameter("TICKS_VALUE_03"), currentData.getGuiParameter("CURRENT_VALUE_03"), currentData.getGuiParameter("END_SPEED_03"), readonlyTorque));
            }
            this.CurrentSwitchDataGrid.ItemsSource = System.Windows.Data.CollectionViewSource.GetDefaultView(this.currentSwitchValueStructs);
            // This box shows RADIO_NET's number, and its TextChanged handler scrolls the grid to
            // that row.
            this.SelectedRowTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLDATAC_PRIV", "RADIO_NET").getBindingNumberValue());
            this.ChangeOverDisplayAllowedCheckBox.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("TOOLDATAB_PRIV", "POWER_SWITCH").getBindingNumberValue());

            //current programm label
            Binding timeStampBindingT = new Binding("timeStamp");
            // Both bindings read timeStamp from the PROGRECORD struct one way; only the time
            // converter gets the "T" parameter.
            timeStampBindingT.ConverterParameter = "T";
            timeStampBindingT.Converter = new toolmanager.Frontend.CustomControls.UIProgram.dateTimeToTextTimeConverter();
            timeStampBindingT.Mode = BindingMode.OneWay;
            Binding timeStampBindingD = new Binding("timeStamp");
            timeStampBindingD.Converter = new toolmanager.Frontend.CustomControls.UIProgram.dateTimeToTextDateConverter();
            timeStampBindingD.Mode = BindingMode.OneWay;
            timeStampBindingT.Source = this.tool.dataStructsHash["PROGRECORD"];
            timeStampBindingD.Source = this.tool.dataStructsHash["PROGRECORD"];
            this.TimeStampProgrammsTextBlock.SetBinding(TextBlock.TextProperty, timeStampBindingT);
            this.DateStampProgrammsTextBlock.SetBinding(TextBlock.TextProperty, timeStampBindingD);
            this.pageLabel = "ProgramList_Nav_Element_Label";

            int currentSwitchF = this.tool.getParameter("TOOLDATAE_PRIV", "CURRENT_SWITCH_F").numberValue;
            // At manufacturer runlevel this block is skipped, so the tabs and the grid keep their
            // XAML visibility.
            if (App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
            {
                CurrentSwitchTabItem.Visibility = System.Windows.Visibility.Visible;
                // Outside manufacturer runlevel the tab is shown but the grid is collapsed.
                CurrentSwitchDataGrid.Visibility = System.Windows.Visibility.Collapsed;
                // Ties grid selection to the same RADIO_NET value that SelectedRowTextBox shows.
                Binding calibaratedTorqueBinding = this.tool.getParameter("TOOLDATAC_PRIV", "RADIO_NET").getBindingNumberValue();
                calibaratedTorqueBinding.Converter = new valueToMinusOneValue();
                CurrentSwitchDataGrid.SetBinding(DataGrid.SelectedIndexProperty, calibaratedTorqueBinding);
                // Current-switch-only mode when CURRENT_SWITCH_F is a multiple of 3 or is 16, 22,
                // 46 or 76. E.g. 9 and 46 match, 17 does not, and 0 matches because 0 % 3 is 0.
                if ((currentSwitchF % 3 == 0 || currentSwitchF == 16 || currentSwitchF == 22 || currentSwitchF == 46 || currentSwitchF == 76 || currentSwitchF == 18 || currentSwitchF == 48 || currentSwitchF == 78))
                {
                    CurrentSwitchTabItem.IsSelected = true;
                    BarcodesTabItem.Visibility = System.Windows.Visibility.Hidden;
                    ProgrammTabItem.Visibility = System.Windows.Visibility.Hidden;
                    // Keeps only wrapPanel's first child. The chain control is always added, so
                    // Count is at least 1 and the range length is never negative.
                    wrapPanel.Children.RemoveRange(1, wrapPanel.Children.Count - 1);
                }
                else if (this.tool.getParameter("TOOLDATAB_PRIV", "HANDMODE").numberValue == 0)
                {
                    // Otherwise, with HANDMODE at 0, only the current-switch tab is hidden.
                    CurrentSwitchTabItem.Visibility = System.Windows.Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Header = index + 1 + offsetForPowerSwitch. With offset 0, index 0 shows "1", matching
        /// the row number held in parameter6.
        /// </summary>
        private void dg_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = (e.Row.GetIndex() + 1 + this.offsetForPowerSwitch).ToString();
        }


        /// <summary>
        /// Paste_Click calls this with both arguments null to paste unconditionally; from the
        /// keyboard, only Ctrl+V pastes.
        /// </summary>
        private void dataGrid1_KeyDown(object sender, KeyEventArgs e)
        {
            // The null check must come first because the other branch reads e.Key.
            if (sender == null && e == null)
            {
                try
                {
                    // Paste starts at the selected row, or at row 0 when nothing is selected.
                    int i = this.CurrentSwitchDataGrid.SelectedIndex == -1 ? 0 : this.CurrentSwitchDataGrid.SelectedIndex;
                    // Splitting on both CR and LF with RemoveEmptyEntries treats CRLF, LF and CR
                    // alike and drops blank lines, so each entry is one grid row.
                    string[] clippboardText = Clipboard.GetText().Split(new Char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int j = 0; j < clippboardText.Length; j++)
                    {
                        // Cells map in grid column order: 0 start-up time, 1 speed, 2 end speed
                        // into parameter4, 3 ticks into parameter2, 4 current into parameter3, and
                        // later cells are ignored. E.g. "10\t200\t50\t300\t1.5" sets end speed 50
                        // and ticks 300.
                        string[] rowText = clippboardText[j].Split(new Char[] { '\t' });
                        currentSwitchValueStructs[i + j].parameter0.textValue = rowText[0];
                        currentSwitchValueStructs[i + j].parameter1.textValue = rowText[1];
                        currentSwitchValueStructs[i + j].parameter4.textValue = rowText[2];
                        currentSwitchValueStructs[i + j].parameter2.textValue = rowText[3];
                        currentSwitchValueStructs[i + j].parameter3.textValue = rowText[4];
                    }
                    return;
                }
                catch
                {
                    // Fewer than five cells in a line, or a line past row 100, throws and ends the
                    // paste, and rows already written keep their new values.
                    return;
                }
            }
            else if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                // Same paste as the branch above, with the same column mapping and failure
                // behaviour.
                try
                {
                    int i = this.CurrentSwitchDataGrid.SelectedIndex == -1 ? 0 : this.CurrentSwitchDataGrid.SelectedIndex;
                    string[] clippboardText = Clipboard.GetText().Split(new Char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int j = 0; j < clippboardText.Length; j++)
                    {
                        string[] rowText = clippboardText[j].Split(new Char[] { '\t' });
                        currentSwitchValueStructs[i + j].parameter0.textValue = rowText[0];
                        currentSwitchValueStructs[i + j].parameter1.textValue = rowText[1];
                        currentSwitchValueStructs[i + j].parameter4.textValue = rowText[2];
                        currentSwitchValueStructs[i + j].parameter2.textValue = rowText[3];
                        currentSwitchValueStructs[i + j].parameter3.textValue = rowText[4];
                    }
                    return;
                }
                catch
                {
                    return;
                }
            }

        }

        /// <summary>
        /// Passing null twice selects the unconditional paste branch without a key event.
        /// </summary>
        private void Paste_Click(object sender, RoutedEventArgs e)
        {
            dataGrid1_KeyDown(null, null);
        }


        /// <summary>
        /// Copies the selection with headers; the grid keeps IncludeHeader afterwards, so a later
        /// Ctrl+C also includes headers.
        /// </summary>
        private void CopyElements_Click(object sender, RoutedEventArgs e)
        {
            DataGrid dataGrid = null;
            dataGrid = this.CurrentSwitchDataGrid;
            if (dataGrid != null)
            {
                dataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
                ApplicationCommands.Copy.Execute(null, dataGrid);
            }
        }


        /// <summary>
        /// SelectAll before the copy and UnselectAll after it mean the previous selection is
        /// cleared, not restored.
        /// </summary>
        private void CopyAllElements_Click(object sender, RoutedEventArgs e)
        {
            DataGrid dataGrid = null;

            dataGrid = this.CurrentSwitchDataGrid;

            if (dataGrid != null)
            {
                dataGrid.SelectAll();
                dataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.ExcludeHeader;
                ApplicationCommands.Copy.Execute(null, dataGrid);
                dataGrid.UnselectAll();
            }

        }

        /// <summary>
        /// Copies only the current selection, without headers.
        /// </summary>
        private void CopySelectedElements_Click(object sender, RoutedEventArgs e)
        {
            DataGrid dataGrid = this.CurrentSwitchDataGrid;
            if (dataGrid != null)
            {
                dataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.ExcludeHeader;
                ApplicationCommands.Copy.Execute(null, dataGrid);
            }
        }

        /// <summary>
        /// Same as copying all rows, but with headers; the selection is cleared afterwards.
        /// </summary>
        private void CopyAllElementsHeader_Click(object sender, RoutedEventArgs e)
        {
            DataGrid dataGrid = this.CurrentSwitchDataGrid;
            if (dataGrid != null)
            {
                dataGrid.SelectAll();
                dataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
                ApplicationCommands.Copy.Execute(null, dataGrid);
                dataGrid.UnselectAll();
            }
        }

        /// <summary>
        /// Copies the current selection with headers and leaves the selection unchanged.
        /// </summary>
        private void CopySelectedElementsHeader_Click(object sender, RoutedEventArgs e)
        {
            DataGrid dataGrid = this.CurrentSwitchDataGrid;
            if (dataGrid != null)
            {
                dataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
                ApplicationCommands.Copy.Execute(null, dataGrid);
            }
        }

        /// <summary>
        /// Typing row number n scrolls to item n - 1 after UpdateLayout. E.g. "1" scrolls to the
        /// first row, while empty, non-numeric, 0 or over-100 text throws and is ignored.
        /// </summary>
        private void SelectedRowTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                this.CurrentSwitchDataGrid.UpdateLayout();
                this.CurrentSwitchDataGrid.ScrollIntoView(this.CurrentSwitchDataGrid.Items[Int32.Parse(((TextBox)sender).Text) - 1]);
            }
            catch
            {
            }

        }
    }
}
