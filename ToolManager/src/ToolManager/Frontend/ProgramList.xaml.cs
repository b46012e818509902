/*
 * Builds a tool's program page from the tool's record lists and data structs. The tool constructor
 * first loads the XAML through the parameterless constructor, then adds one control per occupied
 * program, barcode and chain slot, plus one blank control for the first free slot of each. It
 * hides tabs by tool type, firmware, sub-type and run level, and binds timestamp text to the
 * record structs. It also builds a 100-row current-switch table from ten CURTAB structs, which the
 * grid shows and which clipboard paste writes into by row index. For IXLELIN tools a dependency
 * property bound to the TOOL_TYPE text re-runs tab hiding on every sub-type change.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Collections.ObjectModel;


namespace toolmanager.Frontend
{
    /// <summary>
    /// Lógica de interacción para ProgramList.xaml
    /// </summary>
    public partial class ProgramList : UserControl
    {
        #region constructors
        public ProgramList()
        {
            // Creates the named XAML elements (wrap panels, tab items, grid, labels); the tool
            // constructor chains here first, because every line of it uses those elements.
            this.InitializeComponent();
        }

        #endregion

        #region DependencyProperties

        /// <summary>
        /// The "???" default stays visible until the tool constructor assigns the navigation label
        /// resource key.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty =
            DependencyProperty.Register("pageLabel", typeof(string), typeof(toolmanager.Frontend.ProgramList),
            new UIPropertyMetadata("???"));

        public string pageLabel
        {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }

        #endregion
        /// <summary>
        /// Builds the whole page for one tool in a fixed order: slot controls, blank slots, tab
        /// visibility, timestamp bindings, the current-switch table, column and label setup, and
        /// finally the IXLELIN sub-type binding. The sub-type binding comes last because its
        /// callback removes program controls and hides tabs that the earlier steps created or
        /// showed.
        /// </summary>
        public ProgramList(toolmanager.Parameter.Tool tool)
            : this()
        {
            this.tool = tool;     
            // isForce holds when the torque source is the current wrench; it later sets the torque
            // column type to "Float" and relabels the current-switch and force-target labels with
            // the current unit.
            bool isForce = this.tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)Parameter.TORQUE_SOURCE.CURRENT_WRENCH;

            // With an offset of 0, dg_LoadingRow numbers the grid rows from 1.
            offsetForPowerSwitch = 0;

            // If calcType throws, toolSubType stays "", so none of the later "L" checks hide
            // anything.
            string toolSubType = "";
            try
            {
                if (tool.toolType == Parameter.TOOL_TYPE.IXLELIN)
                {
                    // IXLELIN uses its own sub-type decoding. If decoding fails, toolSubType stays
                    // "" and the failure is only logged.
                    toolSubType = IXLELIN.ToolInfo.calcType(tool.getParameter("TOOLCONFIG", "TOOL_TYPE").textValue);
                }
                else
                {
                    toolSubType = ToolInfo.calcType(tool.getParameter("TOOLCONFIG", "TOOL_TYPE").textValue);
                }
            }
            catch
            {
                App.mainFrame.threadingHelper.addLog("Unbekannter Werkzeug-SubTyp: ProgramListException");
            }

            // Slot controls are built only when the list holds exactly 100 records; with any other
            // count the program panel stays empty. A record whose numberValue is 1 marks an
            // occupied slot, and the slot index is passed to the control.
            if (this.tool.program_record.Count == 100)
            {
                for (byte i = 0; i < 100; i++)
                {
                    if (this.tool.program_record[i].numberValue == 1)
                    {
                        // On IXLELIN, program slot 0 is never shown.
                        if ((this.tool.toolType != Parameter.TOOL_TYPE.IXLELIN) || (i != 0))
                        {
                            CustomControls.UIProgram current_tool = new CustomControls.UIProgram(this.tool,
                                this.wrapPanel, i);
                            this.wrapPanel.Children.Add(current_tool);

                            // For sub-type "L", the context menu is removed from every program
                            // button created here.
                            if (toolSubType == "L")
                            {
                                current_tool.mainButton.ContextMenu = null;
                            }                   
                        }
                    }
                }
            }

            // The barcode loop starts at 1, so barcode slot 0 is never shown. When
            // compareFWVersion returns zero or more against barcodeEnhancedVersion, the enhanced
            // control is used; otherwise the plain Barcode control is used.
            if (this.tool.barcode_record.Count == 100)
            {
                for (byte i = 1; i < 100; i++)
                {
                    if (this.tool.barcode_record[i].numberValue == 1)
                    {
                        if (tool.compareFWVersion(tool.barcodeEnhancedVersion) >= 0)
                        {
                            barcodeWrapPanel.Children.Add(new CustomControls.BarcodeEnhanced(this.tool, this.barcodeWrapPanel, i));
                        }
                        else
                        {
                            barcodeWrapPanel.Children.Add(new CustomControls.Barcode(this.tool, this.barcodeWrapPanel, i));
                        }
                    }
                }
            }

            // Chains use exactly 10 records, and slot 0 is included in the display loop.
            if (this.tool.chain_record.Count == 10)
            {
                for (byte i = 0; i < 10; i++)
                {
                    if (this.tool.chain_record[i].numberValue == 1)
                    {
                        CustomControls.Chain current_chain = new CustomControls.Chain(this.tool,
                            this.programChainWrapPanel, i);
                        this.programChainWrapPanel.Children.Add(current_chain);
                    }

                }
            }

            // pageLabel holds a resource key, not display text.
            pageLabel = "ProgramList_Nav_Element_Label";

            // zeigt diese spezielle Liste im Konfigurator im mehrreihig immer einen zusätzlichen  leeren Programmplatz an 
            if ((!(this.tool.toolType == Parameter.TOOL_TYPE.TORQBEE || this.tool.toolType == Parameter.TOOL_TYPE.PANASONIC)) || (toolSubType != "L"))
            {
                // This block and the two after it run unless the tool is TORQBEE or PANASONIC with
                // sub-type "L". In that one case no blank slot is offered for programs, barcodes
                // or chains.
                if (this.tool.program_record.Count == 100)
                {
                    byte next;

                    // The search for the first free program slot starts at 0 and includes slot 0,
                    // even on IXLELIN.
                    for (next = 0; next < 100; next++)
                    {
                        // The loop stops at the first record with numberValue 0. For example, if
                        // slots 0 and 1 are used and slot 2 is free, next is 2. If all 100 are
                        // used, next reaches 100 and no blank control is added.
                        if (this.tool.program_record[next].numberValue == 0)
                        {
                            break;
                        }
                    }

                    if (next != 100)
                    { 
                        CustomControls.UIProgram current_tool = new CustomControls.UIProgram(this.tool,
                            this.wrapPanel, next);
                        this.wrapPanel.Children.Add(current_tool);
                    }
                }

                if (this.tool.barcode_record.Count == 100)
                {
                    byte next;

                    // The free-slot search starts at 1, matching the barcode display loop, so slot
                    // 0 is never offered as a blank barcode.
                    for (next = 1; next < 100; next++)
                    {
                        if (this.tool.barcode_record[next].numberValue == 0)
                        {
                            break;
                        }
                    }

                    if (next != 100)
                    {
                        UserControl barcode_control;
                        // The same firmware comparison as in the display loop picks the control
                        // type, so the blank slot matches the existing barcode controls.
                        if (tool.compareFWVersion(tool.barcodeEnhancedVersion) >= 0)
                        {
                            barcode_control = new CustomControls.BarcodeEnhanced(this.tool, this.barcodeWrapPanel, next);
                        }
                        else
                        {
                            barcode_control = new CustomControls.Barcode(this.tool, this.barcodeWrapPanel, next);
                        }

                        this.barcodeWrapPanel.Children.Add(barcode_control);
                    }
                }

                if (this.tool.chain_record.Count == 10)
                {
                    byte next;

                    // The chain search starts at 1, although the display loop starts at 0, so a
                    // free chain slot 0 is never offered as the blank chain.
                    for (next = 1; next < 10; next++)
                    {
                        if (this.tool.chain_record[next].numberValue == 0)
                        {
                            break;
                        }
                    }

                    if (next != 10)
                    {
                        CustomControls.Chain current_chain = new CustomControls.Chain(this.tool,
                            this.programChainWrapPanel, next);
                        programChainWrapPanel.Children.Add(current_chain);
                    }
                }
            }

            // ACCUTOOL always hides the chain and barcode tabs. Other tools check firmware only
            // when a connection exists, so without a connection both tabs stay visible here.
            if(this.tool.toolType == Parameter.TOOL_TYPE.ACCUTOOL)
            {
                this.ProgramChainTabItem.Visibility = System.Windows.Visibility.Collapsed;
                this.BarcodesTabItem.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                if (this.tool.connection != null)
                {
                    // The barcodes tab is hidden when compareFWVersion returns less than zero
                    // against scannerFWVersion, or when the SCANNER config value is 0.
                    if (this.tool.compareFWVersion(tool.scannerFWVersion) < 0 || this.tool.getParameter("TOOLCONFIG", "SCANNER").numberValue == 0)
                    {
                        this.BarcodesTabItem.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }

                if (this.tool.connection != null)
                {                    
                    if (this.tool.compareFWVersion(tool.programChains) < 0)
                    {
                        this.ProgramChainTabItem.Visibility = System.Windows.Visibility.Collapsed;
                    }
                }
            }

            // Each record struct gets two one-way bindings on its timeStamp: one with the time
            // converter and parameter "T", and one with the date converter. These read-only text
            // blocks update as the struct's timestamp changes.
            Binding timeProgramm = new Binding("timeStamp");
            timeProgramm.ConverterParameter = "T";
            timeProgramm.Converter = new toolmanager.Frontend.CustomControls.UIProgram.dateTimeToTextTimeConverter();
            timeProgramm.Mode = BindingMode.OneWay;

            Binding dateProgramm = new Binding("timeStamp");
            dateProgramm.Converter = new toolmanager.Frontend.CustomControls.UIProgram.dateTimeToTextDateConverter();
            dateProgramm.Mode = BindingMode.OneWay;

            // Program timestamps come from the PROGRECORD struct; barcodes and chains below use
            // SCANRECORD and CHAINRECORD in the same way.
            timeProgramm.Source = this.tool.dataStructsHash["PROGRECORD"];
            dateProgramm.Source = this.tool.dataStructsHash["PROGRECORD"];

            this.TimeStampProgrammsTextBlock.SetBinding(TextBlock.TextProperty, timeProgramm);
            this.DateStampProgrammsTextBlock.SetBinding(TextBlock.TextProperty, dateProgramm);

            Binding timeBarcode = new Binding("timeStamp");
            timeBarcode.ConverterParameter = "T";
            timeBarcode.Converter = new toolmanager.Frontend.CustomControls.UIProgram.dateTimeToTextTimeConverter();
            timeBarcode.Mode = BindingMode.OneWay;

            Binding dateBarcode = new Binding("timeStamp");
            dateBarcode.Converter = new toolmanager.Frontend.CustomControls.UIProgram.dateTimeToTextDateConverter();
            dateBarcode.Mode = BindingMode.OneWay;

            timeBarcode.Source = this.tool.dataStructsHash["SCANRECORD"];
            dateBarcode.Source = this.tool.dataStructsHash["SCANRECORD"];

            this.TimeStampBarcodesTextBlock.SetBinding(TextBlock.TextProperty, timeBarcode);
            this.DateStampBarcodesTextBlock.SetBinding(TextBlock.TextProperty, dateBarcode);

            Binding timeChain = new Binding("timeStamp");
            timeChain.ConverterParameter = "T";
            timeChain.Converter = new toolmanager.Frontend.CustomControls.UIProgram.dateTimeToTextTimeConverter();
            timeChain.Mode = BindingMode.OneWay;

            Binding dateChain = new Binding("timeStamp");
            dateChain.Converter = new toolmanager.Frontend.CustomControls.UIProgram.dateTimeToTextDateConverter();
            dateChain.Mode = BindingMode.OneWay;

            timeChain.Source = this.tool.dataStructsHash["CHAINRECORD"];
            dateChain.Source = this.tool.dataStructsHash["CHAINRECORD"];

            this.TimeStampChainsTextBlock.SetBinding(TextBlock.TextProperty, timeChain);
            this.DateStampChainsTextBlock.SetBinding(TextBlock.TextProperty, dateChain);

            // This check runs after the firmware checks, so for TORQBEE or PANASONIC with sub-type
            // "L" below manufacturer level it hides both tabs whatever the firmware allows.
            if (tool.toolType == Parameter.TOOL_TYPE.TORQBEE || tool.toolType == Parameter.TOOL_TYPE.PANASONIC)
            {
                if (toolSubType == "L" && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
                {
                    this.BarcodesTabItem.Visibility = System.Windows.Visibility.Collapsed;
                    this.ProgramChainTabItem.Visibility = System.Windows.Visibility.Collapsed;
                }
            }

            // The table holds 10 CURTAB structs of 10 entries each, giving 100 rows in the order
            // i*10+j. Paste and the selected-row text box address rows by this index.
            currentSwitchValueStructs = new ObservableCollection<RENRILOR.ProgramList.CurrentSwitchWrapper>();

            for (byte i = 0; i < 10; i++)
            {
                Parameter.DataStruct tabStruct = (Parameter.DataStruct)this.tool.dataStructsHash["CURTAB:" + i.ToString()];
                for (byte j = 0; j < 10; j++)
                {
                    // The seven value parameters for entry j share the suffix j inside CURTAB
                    // struct i.
                    Parameter.ToolParameter startRampGuiParam = tabStruct.getGuiParameter("HEX_START_RAMP_" + j.ToString());
                    Parameter.ToolParameter endGuiParam = tabStruct.getGuiParameter("HEX_END_SPEED_" + j.ToString());
                    Parameter.ToolParameter minGuiParam = tabStruct.getGuiParameter("HEX_MIN_SPEED_" + j.ToString());
                    Parameter.ToolParameter forceOrAngleGuiParam = tabStruct.getGuiParameter("HEX_VALUE_SA_" + j.ToString());
                    Parameter.ToolParameter WayGuiParam = tabStruct.getGuiParameter("HEX_VALUE_WA_" + j.ToString());
                    Parameter.ToolParameter TorqueGuiParam = tabStruct.getGuiParameter("HEX_VALUE_MA_" + j.ToString());
                    Parameter.ToolParameter CurrentGuiParam = tabStruct.getGuiParameter("HEX_VALUE_IA_" + j.ToString());


                    // The text names are stored 25 per struct, so for row n = i*10+j the struct is
                    // n/25 and the element is n%25. For example, i=3 and j=7 give n=37, which
                    // reads CURTAB_TEXT:1 with TEXTA_12 and TEXTB_12.
                    Parameter.DataStruct textTabStructA = (Parameter.DataStruct)this.tool.dataStructsHash["CURTAB_TEXT:" + ((((i * 10) + j) / 25)).ToString()];

                    Parameter.ToolParameter guiNameElemA = textTabStructA.getGuiParameter("TEXTA_" + (((i * 10) + j) % 25).ToString());
                    Parameter.ToolParameter guiNameElemB = textTabStructA.getGuiParameter("TEXTB_" + (((i * 10) + j) % 25).ToString());


                    // The torque parameter's type is set from the torque source and tool type:
                    // "Float" for current-wrench tools, "Torque" for other non-IXLELIN tools, and
                    // "kForce" for IXLELIN. updateTextBoxString then refreshes the shown text so
                    // it matches the new type.
                    if (isForce)
                    {
                        ((Parameter.ToolNumberParameter)TorqueGuiParam).type = "Float";
                    }
                    else if (this.tool.toolType != Parameter.TOOL_TYPE.IXLELIN)
                    {
                        ((Parameter.ToolNumberParameter)TorqueGuiParam).type = "Torque";
                    }
                    else
                    {
                        ((Parameter.ToolNumberParameter)TorqueGuiParam).type = "kForce";
                    }
                    ((Parameter.ToolNumberParameter)TorqueGuiParam).updateTextBoxString();

                    // The wrapper gets the 1-based row number (1 to 100) and the parameters in
                    // this order; the paste handler writes their text through parameter0 to
                    // parameter8.
                    this.currentSwitchValueStructs.Add(new RENRILOR.ProgramList.CurrentSwitchWrapper(i * 10 + j + 1, startRampGuiParam,
                        endGuiParam, minGuiParam, forceOrAngleGuiParam, WayGuiParam, TorqueGuiParam, CurrentGuiParam, guiNameElemA, guiNameElemB));
                }
            }


            // The grid binds to the default collection view of the list, so it tracks the wrappers
            // in the order they were added.
            this.CurrentSwitchDataGrid.ItemsSource = CollectionViewSource.GetDefaultView(currentSwitchValueStructs);

            if (this.tool.toolType != Parameter.TOOL_TYPE.IXLELIN)
            {
                // Only one of the two columns bound to parameter5 is visible at a time. Non-IXLELIN
                // tools show torque and angle, and IXLELIN shows force and way.
                this.ForceSwitchValue.Visibility = System.Windows.Visibility.Collapsed;
                this.ForceSwitchValueTorq.Visibility = System.Windows.Visibility.Visible;
                this.WayColumn.Visibility = System.Windows.Visibility.Collapsed;
                this.AngleColumn.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                this.ForceSwitchValue.Visibility = System.Windows.Visibility.Visible;
                this.ForceSwitchValueTorq.Visibility = System.Windows.Visibility.Collapsed;
                this.WayColumn.Visibility = System.Windows.Visibility.Visible;
                this.AngleColumn.Visibility = System.Windows.Visibility.Collapsed;
                // IXLELIN relabels the speed labels and switches their unit to percent.
                this.RPMminLabel1.SetResourceReference(TextBlock.TextProperty, "ProgramList_Label_PRIV_11");
                this.RPMminLabel2.SetResourceReference(TextBlock.TextProperty, "ProgramList_Label_PRIV_11a");
                this.RPMminLabel3.SetResourceReference(TextBlock.TextProperty, "Percent_Unit");
                this.RPMTargetLabel1.SetResourceReference(TextBlock.TextProperty, "ProgramList_Label_PRIV_11");
                this.RPMTargetLabel2.SetResourceReference(TextBlock.TextProperty, "ProgramList_Label_PRIV_11b");
                this.RPMTargetLabel3.SetResourceReference(TextBlock.TextProperty, "Percent_Unit");

            }

            // Current-wrench tools relabel the switch column and the target value with the current
            // unit.
            if (isForce)
            {
                this.CurrenSwitchLabel.SetResourceReference(TextBlock.TextProperty, "ProgramList_Label_PRIV_9a");
                this.ForceTargetLabel1.SetResourceReference(TextBlock.TextProperty, "ProgramList_Label_PRIV_9");
                this.ForceTargetLabel2.SetResourceReference(TextBlock.TextProperty, "Current_Unit");
            }

            // The row text box and the change-over check box are bound straight to tool
            // parameters. Editing the text box also scrolls the grid through
            // SelectedRowTextBox_TextChanged.
            this.SelectedRowTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSETUP", "PARAM_56").getBindingNumberValue());
            this.ChangeOverDisplayAllowedCheckBox.SetBinding(CheckBox.IsCheckedProperty, this.tool.getParameter("TOOLCONFIG", "BIT13_RESERVE").getBindingNumberValue());

            // When CUR_TAB_PRESENT is 1 the tab is shown. Below manufacturer level the grid is set
            // to Hidden, which keeps its layout space but shows no rows.
            if (this.tool.getParameter("TOOLCONFIG", "CUR_TAB_PRESENT").numberValue == 1)
            {
                this.CurrentSwitchTabItem.Visibility = System.Windows.Visibility.Visible;
                if (App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
                {
                    this.CurrentSwitchDataGrid.Visibility = System.Windows.Visibility.Hidden;
                }

                // The grid's selected index is bound to the same PARAM_56 value as the row text
                // box, through valueToRealMinusOneValue. The text box handler reads that value as
                // a 1-based row number.
                Binding bindingForSelectedIndex = this.tool.getParameter("TOOLSETUP", "PARAM_56").getBindingNumberValue();

                bindingForSelectedIndex.Converter = new valueToRealMinusOneValue();

                this.CurrentSwitchDataGrid.SetBinding(DataGrid.SelectedIndexProperty, bindingForSelectedIndex);
            }
            else
            {
                this.CurrentSwitchTabItem.Visibility = System.Windows.Visibility.Hidden;
            }

            if (this.tool.toolType == Parameter.TOOL_TYPE.IXLELIN)
            {
                // Binding the TOOL_TYPE text raises toolTypeChangedCallback now and again on every
                // later change. Tabs are therefore re-hidden whenever the IXLELIN sub-type changes
                // after the page is built.
                this.SetBinding(ProgramList.toolTypeProperty, this.tool.getParameter("TOOLCONFIG", "TOOL_TYPE").getBindigTextValue());
            }
        }

        /// <summary>
        /// Gives each row a header of its index + 1 + offsetForPowerSwitch; with an offset of 0,
        /// row 0 shows "1" and row 99 shows "100".
        /// </summary>
        private void dg_LoadingRow(object sender, DataGridRowEventArgs e)
        {
            e.Row.Header = (e.Row.GetIndex() + 1 + offsetForPowerSwitch).ToString();
        }

        /// <summary>
        /// Pastes tab-separated clipboard rows into the current-switch table. It runs on Ctrl+V, or
        /// when both arguments are null, which is how Paste_Click calls it; the null check comes
        /// first, so e.Key is not read in that case.
        /// </summary>
        private void dataGrid1_KeyDown(object sender, KeyEventArgs e)
        {
            if ((sender == null && e == null) || (e.Key == Key.V && ((System.Windows.Input.Keyboard.Modifiers & ModifierKeys.Control) == (ModifierKeys.Control))))
            {
                try
                {
                    // Pasting starts at the selected row, or at row 0 when nothing is selected.
                    int index = CurrentSwitchDataGrid.SelectedIndex == -1 ? 0 : CurrentSwitchDataGrid.SelectedIndex;
                    String clipBoardText = Clipboard.GetText();
                    // Splitting on both CR and LF with empty entries removed gives one entry per
                    // text row, whether lines end in CRLF or LF.
                    String[] lines = clipBoardText.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
                    for (int i = 0; i < lines.Length; i++)
                    {
                        String[] items = lines[i].Split(new char[] { '\t' });
                        // Each line must have exactly 8 tab-separated fields. The first line that
                        // does not ends the paste, and rows written before it keep their new
                        // values.
                        if (items.Length != 8)
                        {
                            return;
                        }
                        // Rows go to index + i. For example, pasting three lines with row 98
                        // selected writes rows 98 and 99; the third line throws for index 100, the
                        // empty catch swallows it, and the first two rows keep their pasted
                        // values.
                        currentSwitchValueStructs[i + index].parameter0.textValue = items[0];
                        currentSwitchValueStructs[i + index].parameter1.textValue = items[1];
                        currentSwitchValueStructs[i + index].parameter2.textValue = items[2];
                        // The fourth field goes to the angle value on non-IXLELIN tools and to the
                        // way value on IXLELIN. This matches which of the two columns is visible,
                        // so a copied row pastes back into the same column.
                        if (this.tool.toolType != Parameter.TOOL_TYPE.IXLELIN)
                        {
                            currentSwitchValueStructs[i + index].parameter4.textValue = items[3];
                        }
                        else
                        {
                            currentSwitchValueStructs[i + index].parameter3.textValue = items[3];
                        }

                        // The last four fields go to parameter5 to parameter8.
                        currentSwitchValueStructs[i + index].parameter5.textValue = items[4];
                        currentSwitchValueStructs[i + index].parameter6.textValue = items[5];
                        currentSwitchValueStructs[i + index].parameter7.textValue = items[6];
                        currentSwitchValueStructs[i + index].parameter8.textValue = items[7];
                    }
                }
                catch
                { }
            }
        }

        /// <summary>
        /// Passes null for both arguments so that dataGrid1_KeyDown skips its key check and pastes
        /// at once.
        /// </summary>
        private void Paste_Click(object sender, RoutedEventArgs e)
        {
            this.dataGrid1_KeyDown(null, null);
        }

        /// <summary>
        /// Copies the current selection with headers included; it behaves the same as
        /// CopySelectedElementsHeader_Click.
        /// </summary>
        private void CopyElements_Click(object sender, RoutedEventArgs e)
        {
            DataGrid dataGridSource = null;
            dataGridSource = CurrentSwitchDataGrid;
            if (dataGridSource != null)
            {
                dataGridSource.ClipboardCopyMode =
                System.Windows.Controls.DataGridClipboardCopyMode.IncludeHeader;
                ApplicationCommands.Copy.Execute(null, dataGridSource);
            }
        }

        /// <summary>
        /// Selects every row, copies without headers, then unselects all, so any earlier selection
        /// is lost afterwards.
        /// </summary>
        private void CopyAllElements_Click(object sender, RoutedEventArgs e)
        {
            DataGrid dataGridSource = null;
            dataGridSource = CurrentSwitchDataGrid;
            if (dataGridSource != null)
            {
                dataGridSource.SelectAll();
                dataGridSource.ClipboardCopyMode =
                System.Windows.Controls.DataGridClipboardCopyMode.ExcludeHeader;
                ApplicationCommands.Copy.Execute(null, dataGridSource);
                dataGridSource.UnselectAll();
            }
        }

        /// <summary>
        /// Copies only the selected rows, without headers.
        /// </summary>
        private void CopySelectedElements_Click(object sender, RoutedEventArgs e)
        {
            DataGrid dataGridSource = CurrentSwitchDataGrid;
            if (dataGridSource != null)
            {
                dataGridSource.ClipboardCopyMode =
                System.Windows.Controls.DataGridClipboardCopyMode.ExcludeHeader;
                ApplicationCommands.Copy.Execute(null, dataGridSource);
            }
        }

        /// <summary>
        /// Same as CopyAllElements_Click but with headers included; the previous selection is
        /// cleared afterwards as well.
        /// </summary>
        private void CopyAllElementsHeader_Click(object sender, RoutedEventArgs e)
        {
            DataGrid dataGridSource = CurrentSwitchDataGrid;
            if (dataGridSource != null)
            {
                dataGridSource.SelectAll();
                dataGridSource.ClipboardCopyMode =
                System.Windows.Controls.DataGridClipboardCopyMode.IncludeHeader;
                ApplicationCommands.Copy.Execute(null, dataGridSource);
                dataGridSource.UnselectAll();
            }
        }

        /// <summary>
        /// Copies the selected rows with headers and leaves the selection unchanged.
        /// </summary>
        private void CopySelectedElementsHeader_Click(object sender, RoutedEventArgs e)
        {
            DataGrid dataGridSource = CurrentSwitchDataGrid;
            if (dataGridSource != null)
            {
                dataGridSource.ClipboardCopyMode =
                System.Windows.Controls.DataGridClipboardCopyMode.IncludeHeader;
                ApplicationCommands.Copy.Execute(null, dataGridSource);
            }
        }

        /// <summary>
        /// Reads the text as a 1-based row number and scrolls to that item; for example, "12"
        /// scrolls to Items[11]. UpdateLayout runs first so the grid has laid out its rows before
        /// the scroll. Text that is not a number, or is outside 1 to 100, throws, and the catch
        /// ignores it.
        /// </summary>
        private void SelectedRowTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            try
            {
                CurrentSwitchDataGrid.UpdateLayout();
                CurrentSwitchDataGrid.ScrollIntoView(CurrentSwitchDataGrid.Items[int.Parse(((TextBox)sender).Text) - 1]);
            }
            catch
            { }
        }
        /// <summary>
        /// The tool whose record lists and data structs this page reads and binds; it is set once
        /// in the constructor.
        /// </summary>
        public Parameter.Tool tool;

        /// <summary>
        /// The 100 row wrappers built in the constructor; paste writes into them by row index.
        /// </summary>
        public ObservableCollection<RENRILOR.ProgramList.CurrentSwitchWrapper> currentSwitchValueStructs
        {
            get;
            set;
        }

        /// <summary>
        /// Added to every row header number; this page only ever sets it to 0.
        /// </summary>
        public int offsetForPowerSwitch
        {
            get;
            set;
        }

        /// <summary>
        /// This property has no default value; the IXLELIN binding in the constructor sets it to
        /// the TOOL_TYPE text, and each change runs toolTypeChangedCallback.
        /// </summary>
        public static readonly DependencyProperty toolTypeProperty =
            DependencyProperty.Register("toolType", typeof(String), typeof(ProgramList),
            new PropertyMetadata(new PropertyChangedCallback(toolTypeChangedCallback)));

        /// <summary>
        /// Manufacturer level returns at once, so it never sees these restrictions. The new
        /// TOOL_TYPE text is decoded with the IXLELIN rules, and only sub-types L, P, PF, PS, LF
        /// and LS lead to any change. If decoding throws, the sub-type stays "" and nothing
        /// changes. Nothing in this callback makes a tab visible again, so a tab hidden for one
        /// sub-type stays hidden after a later change.
        /// </summary>
        private static void toolTypeChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ProgramList This = ((ProgramList)obj);

            if (App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER)
            {
                return;
            }

            String toolSubType = "";
            try
            {
                toolSubType = IXLELIN.ToolInfo.calcType((string)e.NewValue);
            }
            catch
            { }
            if (toolSubType != null)
            {
                if (toolSubType == "L" || toolSubType == "P" || toolSubType == "PF" || toolSubType == "PS" || toolSubType == "LF" || toolSubType == "LS")
                {
                    try
                    {
                        switch (App.mainFrame.runlevel)
                        {
                            default:
                                break;
                            case RUNLEVEL.EVALUATOR:
                            case RUNLEVEL.PROGRAMMER:
                            case RUNLEVEL.ADMINISTRATOR:
                            case RUNLEVEL.GAUGING:
                                // For "L", context menus are cleared, and every program control
                                // after the first is removed, so only one program remains. With an
                                // empty panel RemoveRange gets a count of -1 and throws, which the
                                // catch swallows before the tabs are hidden.
                                if (toolSubType == "L")
                                {
                                    foreach (CustomControls.UIProgram ctrl in This.wrapPanel.Children)
                                    {
                                        ctrl.mainButton.ContextMenu = null;
                                    }
                                    This.wrapPanel.Children.RemoveRange(1, This.wrapPanel.Children.Count - 1);
                                    This.BarcodesTabItem.Visibility = System.Windows.Visibility.Collapsed;
                                    This.ProgramChainTabItem.Visibility = System.Windows.Visibility.Collapsed;
                                    This.CurrentSwitchTabItem.Visibility = System.Windows.Visibility.Collapsed;
                                }
                                // "LF" and "LS" make the current-switch tab the only working tab:
                                // it is selected, and the program list, barcode and chain tabs are
                                // hidden.
                                if (toolSubType == "LF" || toolSubType == "LS")
                                {
                                    This.CurrentSwitchTabItem.IsSelected = true;
                                    This.programListTabItem.Visibility = System.Windows.Visibility.Collapsed;
                                    This.BarcodesTabItem.Visibility = System.Windows.Visibility.Collapsed;
                                    This.ProgramChainTabItem.Visibility = System.Windows.Visibility.Collapsed;
                                }
                                // The "P" sub-types keep programs, barcodes and chains but hide
                                // the current-switch table.
                                if (toolSubType == "P" || toolSubType == "PF" || toolSubType == "PS")
                                {
                                    This.CurrentSwitchTabItem.Visibility = System.Windows.Visibility.Collapsed;
                                }
                                break;
                            // At these run levels a tool with one of these sub-types hides the
                            // whole page, not single tabs.
                            case RUNLEVEL.NET_ADMINISTRATOR:
                            case RUNLEVEL.SERVICE:
                            case RUNLEVEL.MANUFACTURER:
                                This.Visibility = System.Windows.Visibility.Collapsed;
                                break;
                        }
                    }
                    catch
                    { }
                }
            }
        }
    }
}
