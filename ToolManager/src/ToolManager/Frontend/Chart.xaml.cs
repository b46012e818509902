/*
 * Sets up a chart page for one tool. The constructor registers stored column layouts for the
 * step-value grids and colours the curve power buttons. It binds the control's curve flags to
 * those buttons, picks a start chart mode and ties the Start, SuperPos and Filter buttons to
 * whether the tool is reading. It counts synchronized chart data structures, then uses the tool
 * type to choose which grids, columns, legends and units are visible. If chart data is already
 * synchronized and no read is running, it starts loading by calling Button_Click, and finally
 * hooks the chart's tooltip event.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Media;
using System.Windows.Media.Animation;
using toolmanager.Frontend.CustomControls;
using toolmanager.Parameter;
using toolmanager.Threads;

namespace toolmanager.Frontend {
    public partial class Chart : UserControl {
        private List<KeyValuePair<int, int>> valueList;

        /// <summary>
        /// The device this page shows; the constructor reads its toolType, parameters,
        /// dataStructsHash and toolReadActive, and nothing here changes it after that.
        /// </summary>
        public Tool tool { get; set; }
        /// <summary>
        /// Created empty in the constructor before any automatic load starts; as an
        /// ObservableCollection it raises change notifications when entries are added or removed.
        /// </summary>
        public ObservableCollection<ChartStepValuesWrapper> chartsList { get; set; }

        public int startScrew { get; set; }
        /// <summary>
        /// Number of CHART or GRAPH structures, plus GRAPH_PRIV structures with a nonzero
        /// OPT_PROG_NUMBER, that are in SYNCRONIZED state when the page is built. It is only
        /// incremented from its default of 0, and a value above 0 triggers the automatic load at
        /// the end of the constructor.
        /// </summary>
        public int count { get; set; }
        private Random random;
        /// <summary>
        /// Filled from ALL_SCREWS: the DIAGNOSIS structure for most tool types, and GRAPH_PRIV:0
        /// for NIET2 and RENRILOR. If GRAPH_PRIV:0 is missing it keeps its default of 0.
        /// </summary>
        public int absNumber { get; set; }


#region Properties

        /// <summary>
        /// Holds a resource key rather than display text; the constructor sets it to
        /// "Chart_Label_0".
        /// </summary>
        public String pageLabel {
            get { return (String)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }

        // 0: Torque
        // 1: Angle
        public int chartMode {
            // The constructor binds ChartModeComboBox.SelectedIndex to this property. Choosing an
            // entry in the combo box writes its index back here, and setting this property moves
            // the selection.
            get { return (int)GetValue(chartModeProperty); }
            set { SetValue(chartModeProperty, value); }
        }

        public Boolean torqueOn {
            // Follows TorquePowerButton.PowerIsOn through the binding made in the constructor.
            // Switching the torque button off in a tool-type branch therefore also makes this
            // false.
            get { return (Boolean)GetValue(torqueOnProperty); }
            set { SetValue(torqueOnProperty, value); }
        }

        public Boolean angleOn {
            // Bound to AnglePowerButton.PowerIsOn in the constructor.
            get { return (Boolean)GetValue(angleOnProperty); }
            set { SetValue(angleOnProperty, value); }
        }

        public Boolean speedOn {
            // Bound to SpeedPowerButton.PowerIsOn. NIET2 and RENRILOR switch that button off, so
            // this starts as false for them.
            get { return (Boolean)GetValue(speedOnProperty); }
            set { SetValue(speedOnProperty, value); }
        }

        public Boolean currentOn {
            // Bound to CurrentPowerButton.PowerIsOn. The second current curve has its own
            // property, bound to CurrentPowerButton2.
            get { return (Boolean)GetValue(currentOnProperty); }
            set { SetValue(currentOnProperty, value); }
        }

        public Boolean voltageOn {
            // Bound to VoltagePowerButton.PowerIsOn, which starts off for NIET2 and RENRILOR.
            get { return (Boolean)GetValue(voltageOnProperty); }
            set { SetValue(voltageOnProperty, value); }
        }
        public Boolean superPosOn {
            // This is the only curve flag bound TwoWay, so setting it in code also switches
            // SuperPosPowerButton.
            get { return (Boolean)GetValue(superPosOnProperty); }
            set { SetValue(superPosOnProperty, value); }
        }
        public Boolean showLables {
            // Follows ShowLabelsCheckBox.IsChecked through a binding made in the constructor.
            get { return (Boolean)GetValue(showLablesProperty); }
            set { SetValue(showLablesProperty, value); }
        }

#endregion Properties

        public THREAD_STATE readThreadState { get; set; }

        public SUPERPOS_METHOD superPosMethod { get; set; }

        public int superPosStep { get; set; }

        public Chart(Tool tool) {
            // Must run first because it creates every named grid, button and text block that the
            // rest of the constructor uses.
            this.InitializeComponent();
            this.random = new Random();

            // All four TorqBee and IxleLin grids share one stored column order and width, so
            // reordering a column in one grid changes the others too. Only the RenriLor grid keeps
            // its own settings.
            dataGridProg3StepValues.initColumns(() => App.configuration.chartColumnOrder, (value) => App.configuration.chartColumnOrder = value,
                                                () => App.configuration.chartColumnWidth, (value) => App.configuration.chartColumnWidth = value);
            // Gets the same getter and setter pair as dataGridProg3StepValues. Changing one of
            // these grids writes the same configuration values the others read.
            dataGridProg3CurrentStepValues.initColumns(() => App.configuration.chartColumnOrder, (value) => App.configuration.chartColumnOrder = value,
                                                () => App.configuration.chartColumnWidth, (value) => App.configuration.chartColumnWidth = value);
            dataGridIxleLinStepValues.initColumns(() => App.configuration.chartColumnOrder, (value) => App.configuration.chartColumnOrder = value,
                                                () => App.configuration.chartColumnWidth, (value) => App.configuration.chartColumnWidth = value);
            dataGridIxleLinCurrentStepValues.initColumns(() => App.configuration.chartColumnOrder, (value) => App.configuration.chartColumnOrder = value,
                                                () => App.configuration.chartColumnWidth, (value) => App.configuration.chartColumnWidth = value);
            dataGridRenriLorStepValues.initColumns(() => App.configuration.chartPRIVColumnOrder, (value) => App.configuration.chartPRIVColumnOrder = value,
                                                () => App.configuration.chartPRIVColumnWidth, (value) => App.configuration.chartPRIVColumnWidth = value);

            // Created before the automatic load at the end of the constructor, so a started load
            // has a collection to work with.
            this.chartsList = new ObservableCollection<ChartStepValuesWrapper>();

            this.tool = tool;
            pageLabel = "Chart_Label_0";
            this.valueList = new List<KeyValuePair<int, int>>();

            // Each curve gets its own colour. The "2" buttons are second curves and start
            // collapsed; in the constructor only CurrentPowerButton2 can be shown again, and only
            // for current-sourced TorqBee-family or IxleLin tools.
            TorquePowerButton.powerIsOkColor = Colors.Red;
            TorquePowerButton2.powerIsOkColor = Colors.Crimson;
            TorquePowerButton2.Visibility = Visibility.Collapsed;
            AnglePowerButton.powerIsOkColor = Colors.Blue;
            AnglePowerButton2.powerIsOkColor = Colors.DodgerBlue;
            AnglePowerButton2.Visibility = Visibility.Collapsed;
            SpeedPowerButton.powerIsOkColor = Colors.Black;
            CurrentPowerButton.powerIsOkColor = Colors.Green;
            CurrentPowerButton2.powerIsOkColor = Colors.YellowGreen;
            CurrentPowerButton2.Visibility = Visibility.Collapsed;
            VoltagePowerButton.powerIsOkColor = Colors.Olive;
            MDIPowerButton.powerIsOkColor = Color.FromArgb(0xFF, 0x85, 0x30, 0x00);

            // All curve buttons start on before the bindings are made, so every bound flag starts
            // true. The tool-type branches below then switch individual buttons off.
            // SuperPosPowerButton is not switched on here.
            TorquePowerButton.PowerIsOn = true;
            TorquePowerButton2.PowerIsOn = true;
            AnglePowerButton.PowerIsOn = true;
            AnglePowerButton2.PowerIsOn = true;
            SpeedPowerButton.PowerIsOn = true;
            CurrentPowerButton.PowerIsOn = true;
            CurrentPowerButton2.PowerIsOn = true;
            VoltagePowerButton.PowerIsOn = true;
            MDIPowerButton.PowerIsOn = true;

            // Each property gets a new Binding object, because a Binding cannot be changed once it
            // is in use.
            Binding binding = new Binding("PowerIsOn");
            binding.Source = TorquePowerButton;
            this.SetBinding(torqueOnProperty, binding);

            // Second torque curve flag, separate from torqueOn.
            binding = new Binding("PowerIsOn");
            binding.Source = TorquePowerButton2;
            this.SetBinding(torqueOnProperty2, binding);

            binding = new Binding("PowerIsOn");
            binding.Source = AnglePowerButton;
            this.SetBinding(angleOnProperty, binding);

            binding = new Binding("PowerIsOn");
            binding.Source = AnglePowerButton2;
            this.SetBinding(angleOnProperty2, binding);

            binding = new Binding("PowerIsOn");
            binding.Source = SpeedPowerButton;
            this.SetBinding(speedOnProperty, binding);

            binding = new Binding("PowerIsOn");
            binding.Source = CurrentPowerButton;
            this.SetBinding(currentOnProperty, binding);

            binding = new Binding("PowerIsOn");
            binding.Source = CurrentPowerButton2;
            this.SetBinding(currentOnProperty2, binding);

            binding = new Binding("PowerIsOn");
            binding.Source = VoltagePowerButton;
            this.SetBinding(voltageOnProperty, binding);

            // MDI flag, whose panel is collapsed further down.
            binding = new Binding("PowerIsOn");
            binding.Source = MDIPowerButton;
            this.SetBinding(MDIOnProperty, binding);

            binding = new Binding("PowerIsOn");
            binding.Source = SuperPosPowerButton;
            // Two-way only here, so code can switch the superposition button through superPosOn.
            binding.Mode = BindingMode.TwoWay;
            this.SetBinding(superPosOnProperty, binding);

            binding = new Binding("IsChecked");
            binding.Source = ShowLabelsCheckBox;
            this.SetBinding(showLablesProperty, binding);

            // Only TorqBee starts in mode 0 (torque); every other type starts in mode 1 (angle).
            // IXLELIN, NIET2 and RENRILOR then set mode 0 again inside the switch.
            if (tool.toolType == TOOL_TYPE.TORQBEE) {
                chartMode = 0;
            } else {
                chartMode = 1;
            }

            // The binding is made after chartMode has its first value, so the combo box opens on
            // that index. Later writes to chartMode in the IXLELIN, NIET2 and RENRILOR branches
            // move the selection through this binding.
            binding = new Binding("chartMode");
			binding.Source = this;
            ChartModeComboBox.SetBinding(ComboBox.SelectedIndexProperty, binding);

            // The inverse converter turns toolReadActive true into IsEnabled false. Start,
            // SuperPos and Filter are therefore usable only while the tool is not reading.
            binding = new Binding("toolReadActive");
            binding.Source = tool;
            binding.Converter = new InverseBooleanConverter();
            StartButton.SetBinding(Button.IsEnabledProperty, binding);
            SuperPosPowerButton.SetBinding(Button.IsEnabledProperty, binding);
            FilterButton.SetBinding(Button.IsEnabledProperty, binding);

            // Abort starts hidden and the MDI panel starts collapsed; nothing else in the
            // constructor shows them.
            AbortButton.Visibility = Visibility.Collapsed;
            SuperPosPowerButton.IsEnabled = false;
            MDIStackPanel.Visibility = Visibility.Collapsed;

            // RENRILOR always exports to Excel no matter which export format is configured; CSV
            // appears only for other types when the format is not 0.
            if (App.configuration.exportFormat == 0 || tool.toolType==TOOL_TYPE.RENRILOR) {
                ExcelButton.Visibility = Visibility.Visible;
                CSVButton.Visibility = Visibility.Collapsed;
            } else {
                CSVButton.Visibility = Visibility.Visible;
                ExcelButton.Visibility = Visibility.Collapsed;
            }

            // Holds the table's SyncRoot while enumerating, so other code that locks the same root
            // cannot change the table during the loop.
            lock (tool.dataStructsHash.SyncRoot) {
                foreach (System.Collections.DictionaryEntry thatObjEntry in tool.dataStructsHash) {
                    DataStruct thatChart = (DataStruct)thatObjEntry.Value;
                    // The && order means OPT_PROG_NUMBER is looked up only for GRAPH_PRIV entries.
                    // For example, two synchronized CHART entries and one GRAPH_PRIV entry with
                    // program number 0 give a count of 2.
                    if (thatChart.dataStructName == "CHART" || thatChart.dataStructName == "GRAPH" ||
                        (thatChart.dataStructName == "GRAPH_PRIV" && thatChart.getGuiParameter("OPT_PROG_NUMBER").numberValue!=0)) {
                        if (thatChart.state == STATE.SYNCRONIZED) {
                            ++this.count;
                        }
                    }
                }
            }
            startScrew = 0;
            
                // Chooses the grids, columns, legends and units for the tool type. Every branch
                // hides the grids of the other families, so exactly one family's step-value area
                // stays visible. Types not listed reach the default case and throw.
                switch (tool.toolType) {
                    case TOOL_TYPE.PROG3:
                    case TOOL_TYPE.TORQBEE:
                    case TOOL_TYPE.ACCUTOOL:
                    case TOOL_TYPE.PROG5:
                    case TOOL_TYPE.TORQUEFOX2:
                    case TOOL_TYPE.OPTIBLIND:
                    case TOOL_TYPE.PANASONIC:
                        this.absNumber = this.tool.getParameter("DIAGNOSIS", "ALL_SCREWS").numberValue;
                        IxleLinTorqBeeValuesStackPanel.Visibility = Visibility.Visible;

                        // A current wrench shows current instead of torque. The current columns
                        // and the current variant of the Prog3 grid are shown, and the torque
                        // legend is relabelled with the current resource keys. Torque is switched
                        // off and hidden, so torqueOn becomes false through its binding while the
                        // second current curve is offered.
                        if (this.tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH) {
                            // Current Column Visibility
                            TorqBeeCurrent1Column.Visibility = Visibility.Visible;
                            TorqBeeCurrent2Column.Visibility = Visibility.Visible;
                            TorqBeeTorque1Column.Visibility = Visibility.Collapsed;
                            TorqBeeTorque2Column.Visibility = Visibility.Collapsed;

                            dataGridProg3StepValues.Visibility = Visibility.Collapsed;
                            dataGridProg3CurrentStepValues.Visibility = Visibility.Visible;

                            TorqueTextBlock.SetResourceReference(TextBlock.TextProperty, "Chart_Legend_3");
                            TorqueUnitTextBlock.SetResourceReference(TextBlock.TextProperty, "Current_Unit");
                            CurrentPowerButton2.Visibility = Visibility.Visible;
                            TorqueStackPanel.Visibility = Visibility.Collapsed;
                            TorquePowerButton.PowerIsOn = false;
                        }
                        else {
                            // Current Column Visibility
                            TorqBeeCurrent1Column.Visibility = Visibility.Collapsed;
                            TorqBeeCurrent2Column.Visibility = Visibility.Collapsed;
                            TorqBeeTorque1Column.Visibility = Visibility.Visible;
                            TorqBeeTorque2Column.Visibility = Visibility.Visible;

                            dataGridProg3StepValues.Visibility = Visibility.Visible;
                            dataGridProg3CurrentStepValues.Visibility = Visibility.Collapsed;


                            // For a torque source the second current curve is hidden and switched
                            // off, so its flag is false.
                            CurrentPowerButton2.Visibility = Visibility.Collapsed;
                            CurrentPowerButton2.PowerIsOn = false;
                        }

                        // The TorqBee setup grid is shown for every type in this branch. The
                        // IxleLin and RenriLor grids and panels are hidden.
                        dataGridConfigTorqBeeSetup.Visibility = Visibility.Visible;

                        dataGridIxleLinStepValues.Visibility = Visibility.Collapsed;
                        dataGridIxleLinCurrentStepValues.Visibility = Visibility.Collapsed;

                        dataGridConfigIxleLinSetup.Visibility = Visibility.Collapsed;

                        RenriLorValuesStackPanel.Visibility = Visibility.Collapsed;
                        dataGridRenriLorStepValues.Visibility = Visibility.Collapsed;
                        dataGridRenriLorSetupConfig.Visibility = Visibility.Collapsed;

                        // Only PROG3 tools whose firmware compares below Tool.storeVersion take
                        // this path. The setup panel and setup grid stay visible but cannot be
                        // edited.
                        if (this.tool.toolType == TOOL_TYPE.PROG3 && this.tool.compareFWVersion(Parameter.Tool.storeVersion) < 0) {
                            this.SetupStackPanel.IsEnabled = false;
                            this.dataGridConfigTorqBeeSetup.IsEnabled = false;
                        }
                        break;
                    case TOOL_TYPE.IXLELIN:
                        int c;
                        // c is 0 when TORQUE_SOURCE is 1, and 1 for any other value; a nonzero c
                        // selects the current view. For example, TORQUE_SOURCE 2 gives c = 1,
                        // which shows the current columns and the current grid.
                        if (this.tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == 1) {
                            c = 0;
                        } else {
                            c = 1;
                        }
                        // Replaces the mode 1 set before the switch; the combo box follows through
                        // its binding.
                        chartMode = 0;
                        if (c != 0) {
                            // Current Column Visibility
                            IxleLinCurrent1Column.Visibility = Visibility.Visible;
                            IxleLinForce1Column.Visibility = Visibility.Collapsed;
                            IxleLinCurrent2Column.Visibility = Visibility.Visible;
                            IxleLinForce2Column.Visibility = Visibility.Collapsed;

                            dataGridIxleLinStepValues.Visibility = Visibility.Collapsed;
                            dataGridIxleLinCurrentStepValues.Visibility = Visibility.Visible;

                            // Same relabelling to current as in the TorqBee current-wrench case.
                            TorqueTextBlock.SetResourceReference(TextBlock.TextProperty, "Chart_Legend_3");
                            TorqueUnitTextBlock.SetResourceReference(TextBlock.TextProperty, "Current_Unit");
                            CurrentPowerButton2.Visibility = Visibility.Visible;
                            TorqueStackPanel.Visibility = Visibility.Collapsed;
                            TorquePowerButton.PowerIsOn = false;
                        }
                        else {
                            // Current Column Visibility
                            IxleLinCurrent1Column.Visibility = Visibility.Collapsed;
                            IxleLinForce1Column.Visibility = Visibility.Visible;
                            IxleLinCurrent2Column.Visibility = Visibility.Collapsed;
                            IxleLinForce2Column.Visibility = Visibility.Visible;

                            dataGridIxleLinStepValues.Visibility = Visibility.Visible;
                            dataGridIxleLinCurrentStepValues.Visibility = Visibility.Collapsed;

                            // For a force source, the torque slot is relabelled as force in the
                            // force unit, and the second current curve is switched off.
                            TorqueTextBlock.SetResourceReference(TextBlock.TextProperty, "Chart_Legend_0a");
                            TorqueUnitTextBlock.SetResourceReference(TextBlock.TextProperty, "kForce_Unit");
                            CurrentPowerButton2.Visibility = Visibility.Collapsed;
                            CurrentPowerButton2.PowerIsOn = false;
                        }

                        this.absNumber = this.tool.getParameter("DIAGNOSIS", "ALL_SCREWS").numberValue;
                        IxleLinTorqBeeValuesStackPanel.Visibility = Visibility.Visible;

                        // The TorqBee grids, the TorqBee setup and the RenriLor area are hidden.
                        // The IxleLin step grid chosen above stays visible.
                        dataGridProg3StepValues.Visibility = Visibility.Collapsed;
                        dataGridProg3CurrentStepValues.Visibility = Visibility.Collapsed;

                        dataGridConfigTorqBeeSetup.Visibility = Visibility.Collapsed;

                        RenriLorValuesStackPanel.Visibility = Visibility.Collapsed;
                        dataGridRenriLorStepValues.Visibility = Visibility.Collapsed;
                        dataGridRenriLorSetupConfig.Visibility = Visibility.Collapsed;

                        // IXLELIN reuses the angle and speed slots for length and speed, so those
                        // legends and units are relabelled.
                        AngleTextBlock.SetResourceReference(TextBlock.TextProperty, "Chart_Legend_1a");
                        SpeedTextBlock.SetResourceReference(TextBlock.TextProperty, "Chart_Legend_2a");
                        AngleUnitTextBlock.SetResourceReference(TextBlock.TextProperty, "Length_Unit");
                        SpeedUnitTextBlock.SetResourceReference(TextBlock.TextProperty, "Speed_Unit");
                        ListItemAngleTextBlock.SetResourceReference(TextBlock.TextProperty, "Chart_Label_4c");
                        break;
                    case TOOL_TYPE.NIET2:
                    case TOOL_TYPE.RENRILOR:
                        // These types start with the speed and voltage curves off, so speedOn and
                        // voltageOn are false from the start.
                        SpeedPowerButton.PowerIsOn = false;
                        VoltagePowerButton.PowerIsOn = false;
                        chartMode = 0;

                        // The torque, angle and speed slots are relabelled as force, length and
                        // speed, with matching units.
                        TorqueTextBlock.SetResourceReference(TextBlock.TextProperty, "Chart_Legend_0a");
                        AngleTextBlock.SetResourceReference(TextBlock.TextProperty, "Chart_Legend_1a");
                        SpeedTextBlock.SetResourceReference(TextBlock.TextProperty, "Chart_Legend_2a");
                        TorqueUnitTextBlock.SetResourceReference(TextBlock.TextProperty, "kForce_Unit");
                        AngleUnitTextBlock.SetResourceReference(TextBlock.TextProperty, "Length_Unit");
                        SpeedUnitTextBlock.SetResourceReference(TextBlock.TextProperty, "Speed_Unit");

                        ListItemAngleTextBlock.SetResourceReference(TextBlock.TextProperty, "Chart_Label_4c");
                        // The Hashtable indexer gives null for a missing key, so without
                        // GRAPH_PRIV:0 the parameter is not read and absNumber stays 0.
                        if (this.tool.dataStructsHash["GRAPH_PRIV:0"] != null)
                            this.absNumber = this.tool.getParameter("GRAPH_PRIV:0", "ALL_SCREWS").numberValue;

                        // The RenriLor setup grid, step grid and value panel are shown; all
                        // TorqBee and IxleLin grids and panels are hidden.
                        dataGridProg3StepValues.Visibility = Visibility.Collapsed;
                        dataGridProg3CurrentStepValues.Visibility = Visibility.Collapsed;

                        dataGridRenriLorSetupConfig.Visibility = Visibility.Visible;
                        dataGridRenriLorStepValues.Visibility = Visibility.Visible;
                        RenriLorValuesStackPanel.Visibility = Visibility.Visible;

                        dataGridConfigTorqBeeSetup.Visibility = Visibility.Collapsed;
                        IxleLinTorqBeeValuesStackPanel.Visibility = Visibility.Collapsed;

                        dataGridIxleLinCurrentStepValues.Visibility = Visibility.Collapsed;
                        dataGridIxleLinStepValues.Visibility = Visibility.Collapsed;

                        // With DMS on, the grids show force columns; for any other DMS value they
                        // show current columns in the same positions.
                        if (this.tool.getParameter("TOOLDATAB_PRIV", "DMS").numberValue == (int)DMS.ON) {
                            // Column Visibility
                            ForceValueColumn.Visibility = Visibility.Visible;
                            CurrentValueColumn.Visibility = Visibility.Collapsed;
                            Force1Column.Visibility = Visibility.Visible;
                            Force2Column.Visibility = Visibility.Visible;
                            Current1Column.Visibility = Visibility.Collapsed;
                            Current2Column.Visibility = Visibility.Collapsed;
                        }
                        else {
                            ForceValueColumn.Visibility = Visibility.Collapsed;
                            CurrentValueColumn.Visibility = Visibility.Visible;
                            Force1Column.Visibility = Visibility.Collapsed;
                            Force2Column.Visibility = Visibility.Collapsed;
                            Current1Column.Visibility = Visibility.Visible;
                            Current2Column.Visibility = Visibility.Visible;
                        }

                        // RENRILOR and NIET2 never show the second current curve, whatever their
                        // sensor setting.
                        CurrentPowerButton2.Visibility = Visibility.Collapsed;
                        CurrentPowerButton2.PowerIsOn = false;
                        break;
                    default:
                        // Reached only for tool types not listed above. Everything before the
                        // switch has already run, but the tooltip hook and the automatic load
                        // below are skipped.
                        throw new Exception("Unbekanntes Werkzeug in Chart(...)");
                }
            
            // Loads automatically only if synchronized chart data exists and no read is running.
            // Button_Click gets a null sender because no button raised the event.
            if (this.count > 0 && !tool.toolReadActive) {
                this.Button_Click(null, new RoutedEventArgs());
            }

            // The handler is attached on the WinForms chart inside ChartControl each time a page
            // is built, so the chart asks this page for tooltip text when the mouse hovers over
            // one of its elements.
            ChartControl.mainChart.GetToolTipText += new EventHandler<System.Windows.Forms.DataVisualization.Charting.ToolTipEventArgs>(Chart1_GetToolTipText);
        }

        private void Chart1_GetToolTipText(object sender, System.Windows.Forms.DataVisualization.Charting.ToolTipEventArgs e) {
            var hit = e.HitTestResult;
            if (hit.ChartElementType == System.Windows.Forms.DataVisualization.Charting.ChartElementType.DataPoint) {
                int i = hit.PointIndex;
                var dp = hit.Series.Points[i];
            }
        }
    }
}
