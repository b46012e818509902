/*
 * Code-behind for a setup page that shows one tool's settings, live readings, diagnostic outputs
 * and parameter tables, and lets the user write them back. The tool constructor registers a fixed
 * set of data structs in the tool's shared dataStructsHash under its SyncRoot lock. It then binds
 * grids, textboxes and checkboxes to those structs and to row wrappers built from them. Tab
 * selection sets flags on tool.environment and queues background updaters on the thread pool; the
 * finalizer clears those flags unless a newer page for the same tool is still alive. Button
 * handlers mark structs CHANGED and leave the write to App.mainFrame, and the chart button queues
 * ReadChart, which waits for the new graph struct and then touches the chart through the
 * dispatcher.
 */
using System;
using System.Windows;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Controls;
using System.Windows.Data;
using toolmanager.Parameter;
using System.Threading;
using System.Data;
using toolmanager.Frontend;
using System.Diagnostics;
using System.Collections.ObjectModel;
using System.Windows.Threading;
using toolmanager.Threads;

namespace toolmanager.Frontend.MV3
{
    /// <summary>
    /// Interaction logic for SetupPage.xaml
    /// </summary>
    
    public partial class Setup : System.Windows.Controls.UserControl
    {

        /// <summary>
        /// Registered without a default value, so toolType starts as null. The constructor's
        /// assignment of a single space therefore counts as a change and runs
        /// toolTypeChangedCallback once for each tool page. The callback ignores the value itself
        /// and only reads the run level.
        /// </summary>
        public static readonly DependencyProperty toolTypeProperty = DependencyProperty.Register(
            "toolType",
            typeof(string),
            typeof(Setup),
            new PropertyMetadata(new PropertyChangedCallback(toolTypeChangedCallback)));

        /// <summary>
        /// Holds "???" until the tool constructor assigns the label; a page built without a tool,
        /// or with the parameterless constructor, keeps this default.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register(
          "pageLabel",
          typeof(string),
          typeof(Setup),
          new UIPropertyMetadata("???"));

        /// <summary>
        /// CLR wrapper over pageLabelProperty. XAML bindings and styles go to the dependency
        /// property directly, so any logic added to this setter would not run for them.
        /// </summary>
        public string pageLabel
        {
            set
            {
                this.SetValue(pageLabelProperty, value);
            }
            get
            {
                return (string)this.GetValue(pageLabelProperty);
            }
        }


        /// <summary>
        /// The tool whose tables this page shows. Only the tool constructor sets it, so it stays
        /// null on a page made with the parameterless constructor. The finalizer and
        /// SetupTabControl_SelectionChanged test it for null before use.
        /// </summary>
        private toolmanager.Parameter.Tool tool { get; set; }
        private bool basicSettingsAdvanced { get; set; }

        // Newest page built for each tool, held weakly so it does not keep the page alive.
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<toolmanager.Parameter.Tool, WeakReference> latestPages =
            new System.Runtime.CompilerServices.ConditionalWeakTable<toolmanager.Parameter.Tool, WeakReference>();

        /// <summary>
        /// Row sources for six table grids. Each is created once in the tool constructor and filled
        /// with ValueWrapper20 rows that take an index plus twenty parameter slots; tables with
        /// fewer columns fill the remaining slots with null. The grids receive the collections'
        /// default views rather than bindings to these properties.
        /// </summary>
        public ObservableCollection<ValueWrapper20> boschAccuValueStructs { get; set; }
        public ObservableCollection<ValueWrapper20> makitaAccuLIIONValueStructs { get; set; }
        public ObservableCollection<ValueWrapper20> makitaAccuNIMHValueStructs { get; set; }
        public ObservableCollection<ValueWrapper20> makitaNimhThresholdValueStructs { get; set; }
        public ObservableCollection<ValueWrapper20> makitaLiionThresholdValueStructs { get; set; }
        public ObservableCollection<ValueWrapper20> podValueStructs { get; set; }

        /// <summary>
        /// CLR wrapper for toolTypeProperty. Setting a different value runs
        /// toolTypeChangedCallback; setting the value it already holds does not.
        /// </summary>
        public string toolType
        {
            get { return (string)(GetValue(toolTypeProperty)); }
            set { SetValue(toolTypeProperty, value); }
        }

        private static void PropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Setup userControl = (Setup)obj;
        }

        /// <summary>
        /// The finalizer clears the three activity flags on the shared tool environment so that
        /// background updaters started from this page see them as off. It leaves them alone while
        /// a newer page on the same tool is still alive.
        /// </summary>
        ~Setup()
        {
            // A page made with the parameterless constructor never registered in latestPages and
            // never started an updater, so it has nothing to clear.
            if (this.tool == null)
                return;
            WeakReference latest;
            // When this page is itself the newest one, its short weak reference is cleared before
            // the finalizer runs, so Target is null and the flags are cleared. A non-null Target
            // means a newer page replaced the entry and still relies on the flags, so clearing
            // them here would switch them off for that page.
            if (latestPages.TryGetValue(this.tool, out latest) && latest.Target != null)
                return;
            // These writes come from the finalizer thread, not the UI thread, and happen at an
            // unpredictable time after the page becomes unreachable.
            this.tool.environment.adjustionIsActive = false;
            this.tool.environment.readDateIsActive = false;
            this.tool.environment.chartUpdaterIsActive = false;
        }

        public Setup()
        {
            // InitializeComponent must run first. It creates the named elements, such as
            // ChartControl and the tab items, that the next line and the tool constructor use.
            this.InitializeComponent();
            // the series ReadChart adds the read curve to
            ChartControl.mainChart.Series.Add("VoltageOut");
        }

        /// <summary>
        /// Builds the whole page around one tool. The sub-pages, the table registrations and all
        /// bindings share that instance. If tool is null, a message box is shown and the page
        /// stays without bindings.
        /// </summary>
        public Setup(toolmanager.Parameter.Tool tool)
            : this()
        {
            // The field is set before the sub-pages are built, so every part of the page shares
            // the same instance, even when it is null.
            this.tool = tool;
            if (this.tool != null)
            {
                // ConditionalWeakTable.Add throws if the key is already present, so the previous
                // page's entry is removed first. The table then points at this page, which is how
                // an older page's finalizer learns that it has been replaced.
                latestPages.Remove(this.tool);
                latestPages.Add(this.tool, new WeakReference(this));
            }
            // Changing toolType from its null default to a space runs toolTypeChangedCallback,
            // which hides tabs and panels by run level. This happens before the null check below,
            // so the visibility rules also apply to a page without a tool.
            this.toolType = " ";

            // The five sub-pages receive the same tool reference. They are created whether or not
            // tool is null, and they are in place before the null branch shows its message.
            UpdateTabItem.Content = new UpdatePage(this.tool);
            MeasureToolsTabItem.Content = new MeausreTools(this.tool);
            ChartTabItem.Content = new ChartMV3(this.tool);
            CabilbrateTabItem.Content = new Calibration(this.tool);
            // the automatic calibration (relay card and meters, HTML report)
            AutoCalibrationTabItem.Content = new SimpleCalibration(this.tool);

            if (this.tool != null)
            {
                // All registrations happen under the table's SyncRoot, so the lookup for a key and
                // the Add that follows cannot interleave with another user of the lock adding the
                // same key. A key is added only when its lookup yields null, so existing structs
                // and their data survive when a second page opens for the same tool.
                lock (this.tool.dataStructsHash.SyncRoot)
                {
                    if (this.tool.dataStructsHash["TOOL_VALUES_MV3"] == null)
                        this.tool.dataStructsHash.Add("TOOL_VALUES_MV3", new DataStruct("TOOL_VALUES_MV3"));
                    if (this.tool.dataStructsHash["TOOL_IS_VALUES_MV3"] == null)
                        this.tool.dataStructsHash.Add("TOOL_IS_VALUES_MV3", new DataStruct("TOOL_IS_VALUES_MV3"));
                    if (this.tool.dataStructsHash["DIAG_SETUP_MV3"] == null)
                        this.tool.dataStructsHash.Add("DIAG_SETUP_MV3", new DataStruct("DIAG_SETUP_MV3"));
                    if (this.tool.dataStructsHash["DIAG_SETUP_MV3a"] == null)
                        this.tool.dataStructsHash.Add("DIAG_SETUP_MV3a", new DataStruct("DIAG_SETUP_MV3a"));
                    if (this.tool.dataStructsHash["TOOL_TEXT_VALUES_MV3"] == null)
                        this.tool.dataStructsHash.Add("TOOL_TEXT_VALUES_MV3", new DataStruct("TOOL_TEXT_VALUES_MV3"));
                    if (this.tool.dataStructsHash["LUT68_VALUES_MV3"] == null)
                        this.tool.dataStructsHash.Add("LUT68_VALUES_MV3", new DataStruct("LUT68_VALUES_MV3"));
                    if (this.tool.dataStructsHash["LUT24_VALUES_MV3"] == null)
                        this.tool.dataStructsHash.Add("LUT24_VALUES_MV3", new DataStruct("LUT24_VALUES_MV3"));
                    if (this.tool.dataStructsHash["LUT10_VALUES_MV3"] == null)
                        this.tool.dataStructsHash.Add("LUT10_VALUES_MV3", new DataStruct("LUT10_VALUES_MV3"));
                    if (this.tool.dataStructsHash["LUTTEMP_VALUES_MV3"] == null)
                        this.tool.dataStructsHash.Add("LUTTEMP_VALUES_MV3", new DataStruct("LUTTEMP_VALUES_MV3"));
                    if (this.tool.dataStructsHash["LUTCUR_VALUES_MV3"] == null)
                        this.tool.dataStructsHash.Add("LUTCUR_VALUES_MV3", new DataStruct("LUTCUR_VALUES_MV3"));
                    if (this.tool.dataStructsHash["LUTVOLT_VALUES_MV3:0"] == null)
                        this.tool.dataStructsHash.Add("LUTVOLT_VALUES_MV3:0", new DataStruct("LUTVOLT_VALUES_MV3:0"));
                    if (this.tool.dataStructsHash["LUTVOLT_VALUES_MV3:1"] == null)
                        this.tool.dataStructsHash.Add("LUTVOLT_VALUES_MV3:1", new DataStruct("LUTVOLT_VALUES_MV3:1"));
                    if (this.tool.dataStructsHash["MAKITA_LIION_MV3"] == null)
                        this.tool.dataStructsHash.Add("MAKITA_LIION_MV3", new DataStruct("MAKITA_LIION_MV3"));
                    if (this.tool.dataStructsHash["MAKITA_NIMH_MV3"] == null)
                        this.tool.dataStructsHash.Add("MAKITA_NIMH_MV3", new DataStruct("MAKITA_NIMH_MV3"));
                    if (this.tool.dataStructsHash["BOSCH_MV3"] == null)
                        this.tool.dataStructsHash.Add("BOSCH_MV3", new DataStruct("BOSCH_MV3"));
                    // VERSION is the only struct marked SYNCRONIZED on creation, and only when it
                    // is new here; an existing VERSION struct keeps whatever state it has.
                    if (this.tool.dataStructsHash["VERSION"] == null)
                    {
                        this.tool.dataStructsHash.Add("VERSION", new DataStruct("VERSION"));
                        ((DataStruct)this.tool.dataStructsHash["VERSION"]).state = STATE.SYNCRONIZED;
                    }
                    // Keys use the plain decimal index without padding, so this loop registers
                    // POD_TAB_MV3:0 through POD_TAB_MV3:23, which is 24 structs. Together with the
                    // 16 named keys above and the 34 threshold keys below, a fresh tool gets 74
                    // structs from this block.
                    for (int i = 0; i < 24; i++)
                    {
                        if (this.tool.dataStructsHash["POD_TAB_MV3:" + i.ToString()] == null)
                            this.tool.dataStructsHash.Add("POD_TAB_MV3:" + i.ToString(), new DataStruct("POD_TAB_MV3:" + i.ToString()));
                    }
                    // Two structs per index, one under TABLI_MV3:0: and one under TABLI_MV3:1:,
                    // for indices 0 to 16. The threshold grids further down read them back with
                    // the same unpadded keys.
                    for (int i = 0; i < 17; i++)
                    {
                        if (this.tool.dataStructsHash["TABLI_MV3:0:" + i.ToString()] == null)
                            this.tool.dataStructsHash.Add("TABLI_MV3:0:" + i.ToString(), new DataStruct("TABLI_MV3:0:" + i.ToString()));
                        if (this.tool.dataStructsHash["TABLI_MV3:1:" + i.ToString()] == null)
                            this.tool.dataStructsHash.Add("TABLI_MV3:1:" + i.ToString(), new DataStruct("TABLI_MV3:1:" + i.ToString()));
                    }
                }
            }
            else
            {
                // After the message the constructor returns, leaving grids, textboxes and date
                // fields unbound and pageLabel at its default. The sub-pages and the toolType
                // effects set above remain.
                MessageBox.Show("Einstellung, kein Werkzeug!");
                return;
            }


            // Each grid binding sits in its own try block, so a failure for one struct does not
            // keep the others from being bound. Every grid shows the parameterDemo property of its
            // struct.
            try
            {
                Binding paramsBind = new Binding("parameterDemo");
                paramsBind.Source = this.tool.dataStructsHash["DIAG_SETUP_MV3"];
                dataGridDiagnose_1.SetBinding(DataGrid.ItemsSourceProperty, paramsBind);
            }
            catch { }
            try
            {
                Binding paramsBind = new Binding("parameterDemo");
                paramsBind.Source = this.tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                dataGridToolIsValues.SetBinding(DataGrid.ItemsSourceProperty, paramsBind);
            }
            catch { }
            try
            {
                Binding paramsBind = new Binding("parameterDemo");
                paramsBind.Source = this.tool.dataStructsHash["TOOL_VALUES_MV3"];
                dataGridToolValues.SetBinding(DataGrid.ItemsSourceProperty, paramsBind);
            }
            catch { }
            try
            {
                Binding paramsBind = new Binding("parameterDemo");
                paramsBind.Source = this.tool.dataStructsHash["TOOL_TEXT_VALUES_MV3"];
                dataGridToolTextValues.SetBinding(DataGrid.ItemsSourceProperty, paramsBind);
            }
            catch { }
            try
            {
                Binding paramsBind = new Binding("parameterDemo");
                paramsBind.Source = this.tool.dataStructsHash["LUT68_VALUES_MV3"];
                dataGridLUT68Values.SetBinding(DataGrid.ItemsSourceProperty, paramsBind);
            }
            catch { }
            try
            {
                Binding paramsBind = new Binding("parameterDemo");
                paramsBind.Source = this.tool.dataStructsHash["LUT24_VALUES_MV3"];
                dataGridLUT24Values.SetBinding(DataGrid.ItemsSourceProperty, paramsBind);
            }
            catch { }
            try
            {
                Binding paramsBind = new Binding("parameterDemo");
                paramsBind.Source = this.tool.dataStructsHash["LUT10_VALUES_MV3"];
                dataGridLUT10Values.SetBinding(DataGrid.ItemsSourceProperty, paramsBind);
            }
            catch { }
            try
            {
                Binding paramsBind = new Binding("parameterDemo");
                paramsBind.Source = this.tool.dataStructsHash["LUTCUR_VALUES_MV3"];
                dataGridLUTCURValues.SetBinding(DataGrid.ItemsSourceProperty, paramsBind);
            }
            catch { }
            try
            {
                Binding paramsBind = new Binding("parameterDemo");
                paramsBind.Source = this.tool.dataStructsHash["LUTTEMP_VALUES_MV3"];
                dataGridLUTTEMPValues.SetBinding(DataGrid.ItemsSourceProperty, paramsBind);
            }
            catch { }
            try
            {
                Binding paramsBind = new Binding("parameterDemo");
                paramsBind.Source = this.tool.dataStructsHash["LUTVOLT_VALUES_MV3:0"];
                dataGridLUTVoltValues.SetBinding(DataGrid.ItemsSourceProperty, paramsBind);
            }
            catch { }
            try
            {
                Binding paramsBind = new Binding("parameterDemo");
                paramsBind.Source = this.tool.dataStructsHash["LUTVOLT_VALUES_MV3:1"];
                dataGridLUTVoltValues1.SetBinding(DataGrid.ItemsSourceProperty, paramsBind);
            }
            catch { }
            // DIAG_SETUP_MV3_USIG is not among the keys registered above, so this grid shows data
            // only if the table already holds that struct when the page is built.
            try
            {
                Binding paramsBind = new Binding("parameterDemo");
                paramsBind.Source = this.tool.dataStructsHash["DIAG_SETUP_MV3_USIG"];
                dataGridUserSignaturTabItemValues.SetBinding(DataGrid.ItemsSourceProperty, paramsBind);
            }
            catch { }

            // Set only on the tool path, after every grid binding has been attempted.
            pageLabel = "Setup_Label_00";

            // From here on, each control binds to one parameter fetched by struct key and
            // parameter name. The Binding objects come from the parameter itself, so these lines
            // rely on each named parameter existing in its struct.
            FirmwareVersionTextBlock.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOL_TEXT_VALUES_MV3", "FW_VERSION").getBindigTextValue());
            FirmwareDateTextBlock.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOL_TEXT_VALUES_MV3", "FW_DATE").getBindigTextValue());
            CalibrationDateTextBlock.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOL_TEXT_VALUES_MV3", "SN_ITEM_1").getBindigTextValue());

            // RESERVE_47 is bound twice: as editable text in StandbyTimeTextblock, and as a number
            // passed through SecondsToTime into the display-only StandbyTimeText. Both therefore
            // reflect the same stored value.
            StandbyTimeTextblock.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "RESERVE_47").getBindigTextValue());
            Binding standbyTimeBinding = tool.getParameter("TOOL_VALUES_MV3", "RESERVE_47").getBindingNumberValue();
            standbyTimeBinding.Converter = new SecondsToTime();
            StandbyTimeText.SetBinding(TextBlock.TextProperty, standbyTimeBinding);

            // Adjustment 1
            Voltage_3_3_OffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_3_3_OFFSET").getBindigTextValue());
            // Every measured quantity in this section uses four boxes: offset and factor from
            // TOOL_VALUES_MV3, and a digital and an analog reading from TOOL_IS_VALUES_MV3.
            Voltage_3_3_FactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_3_3_FACTOR").getBindigTextValue());
            Voltage_3_3_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_3_3V_MID_DIG").getBindigTextValue());
            Voltage_3_3_IsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "I16_3_3V_ANA").getBindigTextValue());
            Voltage_15_OffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_15_OFFSET").getBindigTextValue());
            Voltage_15_FactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_15_FACTOR").getBindigTextValue());
            Voltage_15_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_15V_MID_DIG").getBindigTextValue());
            Voltage_15_IsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "I16_15V_ANA").getBindigTextValue());
            Voltage_Bat_OffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_BAT_OFFSET").getBindigTextValue());
            Voltage_Bat_FactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_BAT_FACTOR").getBindigTextValue());
            Voltage_Bat_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_UB_MID_DIG").getBindigTextValue());
            Voltage_Bat_IsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "I16_UB_ANA").getBindigTextValue());
            Voltage_Out_OffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_OUT_OFFSET").getBindigTextValue());
            Voltage_Out_FactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_OUT_FACTOR").getBindigTextValue());
            Voltage_Out_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_OUT_VOLT_MID_DIG").getBindigTextValue());
            Voltage_Out_IsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "I16_OUT_VOLT_ANA").getBindigTextValue());
            // A second box shows the same output-voltage reading, so both display one shared
            // parameter.
            Voltage_Out_IsTextBox1.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "I16_OUT_VOLT_ANA").getBindigTextValue());
            Current_Out_OffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "CURRENT_OUT_OFFSET").getBindigTextValue());
            Current_Out_FactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "CURRENT_OUT_FACTOR").getBindigTextValue());
            Current_Out_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_OUT_CUR_MID_DIG").getBindigTextValue());
            Current_Out_IsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "I16_OUT_CUR_ANA").getBindigTextValue());
            // The set-point rows have no dedicated parameter names. Their factor and offset live
            // in reserve slots of TOOL_VALUES_MV3: 01 and 00 for current, 04 and 02 for voltage.
            // The matching PWM readings come from DIAG_SETUP_MV3a.
            Current_Out_Set_FactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "RESERVE_01").getBindigTextValue());
            Current_Out_Set_OffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "RESERVE_00").getBindigTextValue());
            Voltage_Out_Set_FactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "RESERVE_04").getBindigTextValue());
            Voltage_Out_Set_OffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "RESERVE_02").getBindigTextValue());
            Voltage_Set_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAG_SETUP_MV3a", "VOLTAGE_PWM").getBindigTextValue());
            Current_Set_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAG_SETUP_MV3a", "CURRENT_PWM").getBindigTextValue());
            Current_Fan_OffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "CURRENT_FAN_OFFSET").getBindigTextValue());
            Current_Fan_FactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "CURRENT_FAN_FACTOR").getBindigTextValue());
            Current_Fan_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_VENT_CUR_MID_DIG").getBindigTextValue());
            Current_Fan_IsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "I16_VENT_CUR_ANA").getBindigTextValue());
            Temp_Charge_OffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "TEMP_CHARGE_OFFSET").getBindigTextValue());
            Temp_Charge_FactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "TEMP_CHARGE_FACTOR").getBindigTextValue());
            Temp_Charge_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_TEMP_CHARGE_MID_DIG").getBindigTextValue());
            Temp_Charge_IsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "I16_TEMP_CHARGE_ANA").getBindigTextValue());
            Temp_Discharge_OffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "TEMP_DISCHARGE_OFFSET").getBindigTextValue());
            Temp_Discharge_FactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "TEMP_DISCHARGE_FACTOR").getBindigTextValue());
            Temp_Discharge_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_TEMP_DIS_CHARGE_MID_DIG").getBindigTextValue());
            Temp_Discharge_IsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "I16_TEMP_DIS_CHARGE_ANA").getBindigTextValue());

            // Adjustment 2
            Voltage_Port_1_OffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "PORT_1_OFFSET").getBindigTextValue());
            // Ports 1 to 8 follow one pattern: PORT_n_OFFSET and PORT_n_FACTOR in TOOL_VALUES_MV3,
            // and the readings U16_PORT_n_DIG and I16_PORT_n_ANA in TOOL_IS_VALUES_MV3.
            Voltage_Port_1_FactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "PORT_1_FACTOR").getBindigTextValue());
            Voltage_Port_1_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_1_DIG").getBindigTextValue());
            Voltage_Port_1_IsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_1_ANA").getBindigTextValue());
            Voltage_Port_2_OffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "PORT_2_OFFSET").getBindigTextValue());
            Voltage_Port_2_FactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "PORT_2_FACTOR").getBindigTextValue());
            Voltage_Port_2_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_2_DIG").getBindigTextValue());
            Voltage_Port_2_IsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_2_ANA").getBindigTextValue());
            Voltage_Port_3_OffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "PORT_3_OFFSET").getBindigTextValue());
            Voltage_Port_3_FactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "PORT_3_FACTOR").getBindigTextValue());
            Voltage_Port_3_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_3_DIG").getBindigTextValue());
            Voltage_Port_3_IsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_3_ANA").getBindigTextValue());
            Voltage_Port_4_OffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "PORT_4_OFFSET").getBindigTextValue());
            Voltage_Port_4_FactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "PORT_4_FACTOR").getBindigTextValue());
            Voltage_Port_4_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_4_DIG").getBindigTextValue());
            Voltage_Port_4_IsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_4_ANA").getBindigTextValue());
            Voltage_Port_5_OffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "PORT_5_OFFSET").getBindigTextValue());
            Voltage_Port_5_FactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "PORT_5_FACTOR").getBindigTextValue());
            Voltage_Port_5_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_5_DIG").getBindigTextValue());
            Voltage_Port_5_IsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_5_ANA").getBindigTextValue());
            Voltage_Port_6_OffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "PORT_6_OFFSET").getBindigTextValue());
            Voltage_Port_6_FactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "PORT_6_FACTOR").getBindigTextValue());
            Voltage_Port_6_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_6_DIG").getBindigTextValue());
            Voltage_Port_6_IsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_6_ANA").getBindigTextValue());
            Voltage_Port_7_OffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "PORT_7_OFFSET").getBindigTextValue());
            Voltage_Port_7_FactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "PORT_7_FACTOR").getBindigTextValue());
            Voltage_Port_7_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_7_DIG").getBindigTextValue());
            Voltage_Port_7_IsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_7_ANA").getBindigTextValue());
            Voltage_Port_8_OffsetTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "PORT_8_OFFSET").getBindigTextValue());
            Voltage_Port_8_FactorTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "PORT_8_FACTOR").getBindigTextValue());
            Voltage_Port_8_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_8_DIG").getBindigTextValue());
            Voltage_Port_8_IsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_8_ANA").getBindigTextValue());

            // A MultiBinding needs a converter to produce one value. port78Converter receives the
            // two digital readings in the order they are added, port 7 first and port 8 second, so
            // swapping the Adds changes its input order. The box refreshes when either reading
            // changes.
            MultiBinding port78Binding = new MultiBinding();
            port78Binding.Bindings.Add(tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_7_DIG").getBindingNumberValue());
            port78Binding.Bindings.Add(tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_8_DIG").getBindingNumberValue());
            port78Binding.Converter = new port78Converter();
            Voltage_Port_78_DigIsTextBox.SetBinding(TextBox.TextProperty, port78Binding);

            // Adjustment 3
            AverageVoltage_Port_1_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_1_MID_DIG").getBindigTextValue());
            // These boxes show the MID_DIG readings of the eight ports, a separate set of
            // parameters from the DIG values in the section above.
            AverageVoltage_Port_2_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_2_MID_DIG").getBindigTextValue());
            AverageVoltage_Port_3_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_3_MID_DIG").getBindigTextValue());
            AverageVoltage_Port_4_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_4_MID_DIG").getBindigTextValue());
            AverageVoltage_Port_5_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_5_MID_DIG").getBindigTextValue());
            AverageVoltage_Port_6_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_6_MID_DIG").getBindigTextValue());
            AverageVoltage_Port_7_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_7_MID_DIG").getBindigTextValue());
            AverageVoltage_Port_8_DigIsTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_8_MID_DIG").getBindigTextValue());

            // Diagnose
            VoltageOutTarget_TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").getBindigTextValue());
            // Target voltage and target current each appear in two boxes bound to the same
            // DIAG_SETUP_MV3 parameter.
            CurrenOutTarget_TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").getBindigTextValue());
            VoltageOutTarget1_TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").getBindigTextValue());
            CurrenOutTarget1_TextBox.SetBinding(TextBox.TextProperty, tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").getBindigTextValue());
            // The state checkboxes bind IsChecked directly to the number bindings of
            // DIAG_SETUP_MV3 parameters. StartCharge_Click and EndCharge_Click write these same
            // parameters in code.
            GREEN_LED_STATE.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("DIAG_SETUP_MV3", "GREEN_LED_STATE").getBindingNumberValue());
            BLUE_LED_STATE.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("DIAG_SETUP_MV3", "BLUE_LED_STATE").getBindingNumberValue());
            RED_LED_STATE.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("DIAG_SETUP_MV3", "RED_LED_STATE").getBindingNumberValue());
            LT_STATE.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("DIAG_SETUP_MV3", "LT_STATE").getBindingNumberValue());
            CHARGE_STATE.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("DIAG_SETUP_MV3", "CHARGE_STATE").getBindingNumberValue());
            DISCHARGE_STATE.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("DIAG_SETUP_MV3", "DISCHARGE_STATE").getBindingNumberValue());
            SETUP_STATE.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("DIAG_SETUP_MV3", "SETUP_STATE").getBindingNumberValue());
            TRIGGER_STATE.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("DIAG_SETUP_MV3", "TRIGGER_STATE").getBindingNumberValue());
            OPTO_5V_STATE.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("DIAG_SETUP_MV3", "OPTO_5V_STATE").getBindingNumberValue());
            DC_OK_STATE.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("DIAG_SETUP_MV3", "DC_OK_STATE").getBindingNumberValue());
            ADC_CS_STATE.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("DIAG_SETUP_MV3", "ADC_CS_STATE").getBindingNumberValue());
            PSU_STATE.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("DIAG_SETUP_MV3", "PSU_STATE").getBindingNumberValue());
            FAN_STATE.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("DIAG_SETUP_MV3", "FAN_STATE").getBindingNumberValue());
            // The 100 mA checkbox maps to the generic PARAM_15. EndCharge_Click clears it and
            // StartCharge_Click leaves it unchanged.
            CHARGE_100mA_STATE.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("DIAG_SETUP_MV3", "PARAM_15").getBindingNumberValue());
            // PARAM_16 is the only checkbox binding that gets a converter, CheckboxToValue,
            // between IsChecked and the number value.
            Binding soundBinding = tool.getParameter("DIAG_SETUP_MV3", "PARAM_16").getBindingNumberValue();
            soundBinding.Converter = new CheckboxToValue();
            SOUND_STATE.SetBinding(CheckBox.IsCheckedProperty, soundBinding);

            // Four more reserve slots, RESERVE_43 to RESERVE_46, back the FET and motor off/on
            // temperature boxes.
            TempFetOffTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "RESERVE_43").getBindigTextValue());
            TempFetOnTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "RESERVE_44").getBindigTextValue());
            TempMotorOffTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "RESERVE_45").getBindigTextValue());
            TempMotorOnTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("TOOL_VALUES_MV3", "RESERVE_46").getBindigTextValue());

            // The collections are created only on the tool path, so a page without a tool leaves
            // these properties null.
            boschAccuValueStructs = new ObservableCollection<ValueWrapper20>();
            makitaAccuLIIONValueStructs = new ObservableCollection<ValueWrapper20>();
            makitaAccuNIMHValueStructs = new ObservableCollection<ValueWrapper20>();
            makitaLiionThresholdValueStructs = new ObservableCollection<ValueWrapper20>();
            makitaNimhThresholdValueStructs = new ObservableCollection<ValueWrapper20>();
            podValueStructs = new ObservableCollection<ValueWrapper20>();

            // Fifteen rows, indices 0 to 14. Column names carry the index padded to two digits, so
            // row 7 reads NOM_VOLTAGE_07, CAPACITY_07 and so on. This differs from the unpadded
            // struct keys used for the POD and TABLI tables.
            for (byte i = 0; i < 15; i++)
            {
                DataStruct boschDataStruct = (DataStruct)this.tool.dataStructsHash["BOSCH_MV3"];
                if (boschDataStruct == null)
                    tool.addNewStruct("BOSCH_MV3", null);
                string index = string.Format("{0:00}", i);
                // Six columns are filled and the remaining fourteen of the twenty slots are null.
                // The loop index i becomes the row's own number.
                boschAccuValueStructs.Add(new ValueWrapper20(i,
                    boschDataStruct.getGuiParameter("NOM_VOLTAGE_" + index),
                    boschDataStruct.getGuiParameter("CAPACITY_" + index),
                    boschDataStruct.getGuiParameter("1_RESISTOR_" + index),
                    boschDataStruct.getGuiParameter("2_RESISTOR_" + index),
                    boschDataStruct.getGuiParameter("DELTA_" + index),
                    boschDataStruct.getGuiParameter("NTC_FACTOR_" + index),
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null));
            }
            // GetDefaultView returns the collection's shared default view, so sorting or filtering
            // applied through it affects every control that uses that default view.
            BoschAccuDataGrid.ItemsSource = CollectionViewSource.GetDefaultView(boschAccuValueStructs);

            // Fifteen rows of type and voltage with two-digit indices, for example TYPE_03 and
            // VOLTAGE_03; the other eighteen slots are null.
            for (byte i = 0; i < 15; i++)
            {
                DataStruct makitaLiionDataStruct = (DataStruct)this.tool.dataStructsHash["MAKITA_LIION_MV3"];
                if (makitaLiionDataStruct == null)
                    tool.addNewStruct("MAKITA_LIION_MV3", null);
                string index = string.Format("{0:00}", i);
                makitaAccuLIIONValueStructs.Add(new ValueWrapper20(i,
                    makitaLiionDataStruct.getGuiParameter("TYPE_" + index),
                    makitaLiionDataStruct.getGuiParameter("VOLTAGE_" + index),
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
            }
            dataGridMakitaLIIOValues.ItemsSource = CollectionViewSource.GetDefaultView(makitaAccuLIIONValueStructs);

            // Same layout as the table above but only ten rows, indices 00 to 09.
            for (byte i = 0; i < 10; i++)
            {
                DataStruct makitaNimhDataStruct = (DataStruct)this.tool.dataStructsHash["MAKITA_NIMH_MV3"];
                if (makitaNimhDataStruct == null)
                    tool.addNewStruct("MAKITA_NIMH_MV3", null);
                string index = string.Format("{0:00}", i);
                makitaAccuNIMHValueStructs.Add(new ValueWrapper20(i,
                    makitaNimhDataStruct.getGuiParameter("TYPE_" + index),
                    makitaNimhDataStruct.getGuiParameter("VOLTAGE_" + index),
                    null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null));
            }
            dataGridMakitaNIMHValues.ItemsSource = CollectionViewSource.GetDefaultView(makitaAccuNIMHValueStructs);

            // One row per index 0 to 16 for each of the two threshold tables. Row i of the first
            // grid comes from TABLI_MV3:0:i and row i of the second from TABLI_MV3:1:i. Both are
            // expanded by CreateThresholdWrapper into the same twenty columns.
            for (byte i = 0; i < 17; i++)
            {
                DataStruct liionData = (DataStruct)this.tool.dataStructsHash["TABLI_MV3:0:" + i.ToString()];
                DataStruct nimhData = (DataStruct)this.tool.dataStructsHash["TABLI_MV3:1:" + i.ToString()];
                if (liionData == null)
                    tool.addNewStruct("TABLI_MV3:0:" + i.ToString(), null);
                if (nimhData == null)
                    tool.addNewStruct("TABLI_MV3:1:" + i.ToString(), null);
                makitaLiionThresholdValueStructs.Add(CreateThresholdWrapper(i, liionData));
                makitaNimhThresholdValueStructs.Add(CreateThresholdWrapper(i, nimhData));
            }
            dataGridMakitaLiIonThresholdValues.ItemsSource = CollectionViewSource.GetDefaultView(makitaLiionThresholdValueStructs);
            dataGridMakitaNiMhThresholdValues.ItemsSource = CollectionViewSource.GetDefaultView(makitaNimhThresholdValueStructs);

            // Twenty-four rows, one per POD_TAB_MV3:i struct, each filling all twenty slots. The
            // field names carry no index because every row has its own struct.
            for (byte i = 0; i < 24; i++)
            {
                DataStruct podData = (DataStruct)this.tool.dataStructsHash["POD_TAB_MV3:" + i.ToString()];
                if (podData == null)
                    tool.addNewStruct("POD_TAB_MV3:" + i.ToString(), null);
                podValueStructs.Add(new ValueWrapper20(i,
                    podData.getGuiParameter("RESISTOR"),
                    podData.getGuiParameter("DIFFERENCE"),
                    podData.getGuiParameter("SENS_MIN"),
                    podData.getGuiParameter("NTC_MAX"),
                    podData.getGuiParameter("NTC_R_MAX_OFF"),
                    podData.getGuiParameter("NTC_R_MIN_TEMP"),
                    podData.getGuiParameter("NTC_R_MAX_TEMP"),
                    podData.getGuiParameter("NTC_R_MIN_OFF"),
                    podData.getGuiParameter("TEMP_ON"),
                    podData.getGuiParameter("ACCU_VOLTAGE_BITS"),
                    podData.getGuiParameter("DELTA_T_PERCENT"),
                    podData.getGuiParameter("DELTA_T_START"),
                    podData.getGuiParameter("NTC_ACCU_FULL"),
                    podData.getGuiParameter("RESERVE_00"),
                    podData.getGuiParameter("RESERVE_01"),
                    podData.getGuiParameter("RESERVE_02"),
                    podData.getGuiParameter("RESERVE_03"),
                    podData.getGuiParameter("RESERVE_04"),
                    podData.getGuiParameter("RESERVE_05"),
                    podData.getGuiParameter("RESERVE_06")));
            }
            dataGridPodValues.ItemsSource = CollectionViewSource.GetDefaultView(podValueStructs);

            // SyncTimeButton is enabled only while tool.toolReadActive is false, through
            // InverseBooleanConverter. Any exception while building this binding is swallowed.
            try
            {
                Binding binding = new Binding("toolReadActive");
                binding.Source = this.tool;
                binding.Converter = new InverseBooleanConverter();

                this.SyncTimeButton.SetBinding(UIElement.IsEnabledProperty, binding);

                
            }
            catch { }

            // Time and date are two OneWay bindings to the same timeStamp of the DATE struct, each
            // with its own formatting converter, so the page only displays the value.
            // Button_Click_1 is the code here that writes a new timeStamp.
            Binding binding000 = new Binding("timeStamp");
            binding000.Converter = new dateTimeToTextTimeConverterFull();
            binding000.Mode = BindingMode.OneWay;
            Binding binding001 = new Binding("timeStamp");
            binding001.Converter = new dateTimeToTextDateConverterFull();
            binding001.Mode = BindingMode.OneWay;
            binding000.Source = this.tool.dataStructsHash["DATE"];
            binding001.Source = this.tool.dataStructsHash["DATE"];
            TimeTextBlock.SetBinding(TextBlock.TextProperty, binding000);
            DateTextBlock.SetBinding(TextBlock.TextProperty, binding001);
        }

        /// <summary>
        /// Maps the twenty fixed field names of one threshold struct onto the twenty slots of a
        /// row. Both threshold tables use this one order, so a change here changes both grids. The
        /// index is passed through as the row number.
        /// </summary>
        private static ValueWrapper20 CreateThresholdWrapper(byte index, DataStruct data)
        {
            return new ValueWrapper20(index,
                data.getGuiParameter("NOM_VOLTAGE"),
                data.getGuiParameter("CELLS_COUNT"),
                data.getGuiParameter("START_TRESHOLD_MIN"),
                data.getGuiParameter("START_TRESHOLD_MAX"),
                data.getGuiParameter("START_TRESHOLD_PULS"),
                data.getGuiParameter("TARGET_TRESHOLD_1"),
                data.getGuiParameter("TARGET_TRESHOLD_2"),
                data.getGuiParameter("TARGET_TRESHOLD_3"),
                data.getGuiParameter("VOLTAGE_MAX"),
                data.getGuiParameter("DELTA_U"),
                data.getGuiParameter("CHARGE_CURRENT_SLOW"),
                data.getGuiParameter("CHARGE_CURRENT_TRICKLE"),
                data.getGuiParameter("PULSE_CURRENT_1"),
                data.getGuiParameter("PULSE_CURRENT_2"),
                data.getGuiParameter("PULSE_CURRENT_3"),
                data.getGuiParameter("PULSE_CURRENT_4"),
                data.getGuiParameter("FILL_CURRENT"),
                data.getGuiParameter("VALID_VOLTAGE"),
                data.getGuiParameter("SET_VOLTAGE"),
                data.getGuiParameter("RESERVE_00"));
        }

        #region Page-Events:

        /// <summary>
        /// SelectionChanged is a routed event that bubbles, so this handler also runs when a nested
        /// TabControl, ComboBox or DataGrid inside the page changes selection. Calls raised by those
        /// inner controls are ignored.
        /// </summary>
        private void SetupTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (!ReferenceEquals(e.OriginalSource, sender)) return;
            // The three adjustment tabs share one flag. Moving between them keeps the single
            // AdjustUpdater already queued instead of starting a second one, and only leaving all
            // three clears the flag.
            if (AdjustmentTabItem.IsSelected || AdjustmentTabItem1.IsSelected || AdjustmentTabItem2.IsSelected)
            {
                if (tool != null && !tool.environment.adjustionIsActive)
                {
                    tool.environment.adjustionIsActive = true;
                    // AdjustUpdater runs on a pool thread with the tool as its argument. This page
                    // is published through App.userControlHelper before the work item is queued.
                    App.userControlHelper = this;
                    System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(Tool.AdjustUpdater), tool);
                }
            }
            else
            {
                if (tool != null)
                    tool.environment.adjustionIsActive = false;
            }

            // The date flag is independent of the adjustment flag, so switching from the date tab
            // to an adjustment tab clears one and sets the other in the same call.
            if (DateTabItem.IsSelected)
            {
                if (tool != null)
                {
                    tool.environment.readDateIsActive = true;
                    System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(Tool.DateUpdater), tool);
                }
            }
            else
            {
                if (tool != null)
                    tool.environment.readDateIsActive = false;
            }
        }

        #endregion

        #region NumberControls:

        /// <summary>
        /// Forces the TextBox's Text binding to write its value to the source when focus leaves. A
        /// box without a Text binding is left alone.
        /// </summary>
        private void TextBoxLostFocusBitParam(object sender, RoutedEventArgs e)
        {
            BindingExpression binding = ((TextBox)sender).GetBindingExpression(TextBox.TextProperty);
            if (binding != null)
                binding.UpdateSource();
        }

        #endregion

        private void AccuVoltageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        private void GraphicMaxFileTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {

        }

        #region Page Actions:

        /// <summary>
        /// Writes the PC's current time to the tool. It runs only while the communication thread is
        /// RUN or IDLE, and first waits for the DATE struct to reach SYNCRONIZED: at most 10 polls
        /// of 100 ms, about one second, on the UI thread. If time reaches 0 first, nothing is
        /// written.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            DataStruct tempDataStruct = ((DataStruct)tool.dataStructsHash["DATE"]);
            if (this.tool.comThreadActive == THREAD_STATE.RUN || this.tool.comThreadActive == THREAD_STATE.IDLE)
            {
                int time = 10;

                while (tempDataStruct.state != STATE.SYNCRONIZED && time != 0)
                {
                    Thread.Sleep(100);
                    time--;
                }

                if (time != 0)
                {
                    // The timestamp is set before the state, so by the time the struct is marked
                    // CHANGED it already carries the new time for the write that follows.
                    tempDataStruct.timeStamp = DateTime.Now;
                    tempDataStruct.state = STATE.CHANGED;
                    App.mainFrame.Shadow_ToolWrite();
                }
            }
        }

        /// <summary>
        /// Marks the whole DIAG_SETUP_MV3 struct as CHANGED and asks App.mainFrame to write. Sender
        /// and event arguments are null because Button_ToolWrite is called directly, not from a
        /// click. The other diagnose handlers all route into this method.
        /// </summary>
        private void Set_Button_Click(object sender, RoutedEventArgs e)
        {
            ((DataStruct)this.tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
            App.mainFrame.Button_ToolWrite(null, null);
        }

        /// <summary>
        /// Sets the diagnose outputs for charging: every listed state goes to 1 except
        /// DISCHARGE_STATE, which is forced to 0. The struct is then written through
        /// Set_Button_Click. PARAM_15 is not touched, so the 100 mA checkbox keeps its value.
        /// </summary>
        private void StartCharge_Click(Object sender, RoutedEventArgs e)
        {
            this.tool.getParameter("DIAG_SETUP_MV3", "LT_STATE").numberValue = 1;
            this.tool.getParameter("DIAG_SETUP_MV3", "CHARGE_STATE").numberValue = 1;
            this.tool.getParameter("DIAG_SETUP_MV3", "DISCHARGE_STATE").numberValue = 0;
            this.tool.getParameter("DIAG_SETUP_MV3", "SETUP_STATE").numberValue = 1;
            this.tool.getParameter("DIAG_SETUP_MV3", "OPTO_5V_STATE").numberValue = 1;
            this.tool.getParameter("DIAG_SETUP_MV3", "ADC_CS_STATE").numberValue = 1;
            this.tool.getParameter("DIAG_SETUP_MV3", "PSU_STATE").numberValue = 1;
            this.tool.getParameter("DIAG_SETUP_MV3", "FAN_STATE").numberValue = 1;
            this.tool.getParameter("DIAG_SETUP_MV3", "GREEN_LED_STATE").numberValue = 1;
            this.tool.getParameter("DIAG_SETUP_MV3", "RED_LED_STATE").numberValue = 1;
            this.tool.getParameter("DIAG_SETUP_MV3", "BLUE_LED_STATE").numberValue = 1;
            this.tool.getParameter("DIAG_SETUP_MV3", "TRIGGER_STATE").numberValue = 1;
            
            Set_Button_Click(null, null);
                }

        /// <summary>
        /// Returns the outputs to idle: all listed states and PARAM_15 go to 0 while SETUP_STATE
        /// stays 1. The struct is then written through Set_Button_Click.
        /// </summary>
        private void EndCharge_Click(Object sender, RoutedEventArgs e)
        {
            this.tool.getParameter("DIAG_SETUP_MV3", "LT_STATE").numberValue = 0;
            this.tool.getParameter("DIAG_SETUP_MV3", "CHARGE_STATE").numberValue = 0;
            this.tool.getParameter("DIAG_SETUP_MV3", "DISCHARGE_STATE").numberValue = 0;
            this.tool.getParameter("DIAG_SETUP_MV3", "SETUP_STATE").numberValue = 1;
            this.tool.getParameter("DIAG_SETUP_MV3", "OPTO_5V_STATE").numberValue = 0;
            this.tool.getParameter("DIAG_SETUP_MV3", "ADC_CS_STATE").numberValue = 0;
            this.tool.getParameter("DIAG_SETUP_MV3", "PSU_STATE").numberValue = 0;
            this.tool.getParameter("DIAG_SETUP_MV3", "FAN_STATE").numberValue = 0;
            this.tool.getParameter("DIAG_SETUP_MV3", "GREEN_LED_STATE").numberValue = 0;
            this.tool.getParameter("DIAG_SETUP_MV3", "RED_LED_STATE").numberValue = 0;
            this.tool.getParameter("DIAG_SETUP_MV3", "BLUE_LED_STATE").numberValue = 0;
            this.tool.getParameter("DIAG_SETUP_MV3", "TRIGGER_STATE").numberValue = 0;
            this.tool.getParameter("DIAG_SETUP_MV3", "PARAM_15").numberValue = 0;
            
            Set_Button_Click(null, null);
        }

        /// <summary>
        /// Every click on a diagnose checkbox writes the entire DIAG_SETUP_MV3 struct, not only the
        /// flag that changed.
        /// </summary>
        private void DiagnoseCheckBox_Click(object sender, RoutedEventArgs e)
        {
            Set_Button_Click(null, null);
        }

        /// <summary>
        /// Only Return triggers a write of the diagnose struct; other keys only edit the box.
        /// </summary>
        private void VoltageOutTarget_TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                Set_Button_Click(null, null);
            }
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            ExcelFunctions.MV3_CalibrationToExcel(this.tool);
        }

        /// <summary>
        /// Row numbers in the header are one-based, so the row at index 0 shows "1". Because the
        /// grid can reuse rows while scrolling, the header is set again each time a row loads.
        /// </summary>
        private void dg_LoadingRow(object sender, System.Windows.Controls.DataGridRowEventArgs e)
        {
                e.Row.Header = (e.Row.GetIndex() + 1).ToString();
        }

        #endregion

        /// <summary>
        /// Runs whenever toolType changes and ignores the new value; visibility depends only on
        /// App.mainFrame.runlevel. ParameterTab is hidden first for every run level, and
        /// MANUFACTURER returns right after, keeping all other tabs. Hidden, unlike Collapsed,
        /// keeps the element's space in the layout.
        /// </summary>
        private static void toolTypeChangedCallback(DependencyObject obj,
     DependencyPropertyChangedEventArgs e)
        {
            Setup setup = (Setup)obj;
            setup.ParameterTab.Visibility = Visibility.Hidden;

            if (App.mainFrame.runlevel == toolmanager.Frontend.RUNLEVEL.MANUFACTURER)
                return;

            try
            {
                // Any run level not named in the switch ends up with only ParameterTab hidden.
                switch (App.mainFrame.runlevel)
                {
                    // EVALUATOR through SERVICE share one branch that hides
                    // CommonAdvancedStackPanel and the adjustment, diagnose, measure, calibrate
                    // and update tabs. AdjustmentTabItem2, DateTabItem, ChartTabItem and
                    // AutoCalibrationTabItem are not changed here.
                    case toolmanager.Frontend.RUNLEVEL.EVALUATOR:
                    case toolmanager.Frontend.RUNLEVEL.PROGRAMMER:
                    case toolmanager.Frontend.RUNLEVEL.NET_ADMINISTRATOR:
                    case toolmanager.Frontend.RUNLEVEL.GAUGING:
                    case toolmanager.Frontend.RUNLEVEL.SERVICE:
                        setup.CommonAdvancedStackPanel.Visibility = Visibility.Hidden;
                        setup.AdjustmentTabItem.Visibility = Visibility.Hidden;
                        setup.AdjustmentTabItem1.Visibility = Visibility.Hidden;
                        setup.DiagnoseTabItem.Visibility = Visibility.Hidden;
                        setup.MeasureToolsTabItem.Visibility = Visibility.Hidden;
                        setup.CabilbrateTabItem.Visibility = Visibility.Hidden;
                        setup.UpdateTabItem.Visibility = Visibility.Hidden;
                        setup.ParameterTab.Visibility = Visibility.Hidden;

                        break;
                    // ADMINISTRATOR keeps UpdateTabItem and CommonAdvancedStackPanel visible. It
                    // hides CommonAdvanced1StackPanel along with the same adjustment, diagnose,
                    // measure and calibrate tabs.
                    case toolmanager.Frontend.RUNLEVEL.ADMINISTRATOR:
                        setup.CommonAdvanced1StackPanel.Visibility = Visibility.Hidden;
                        setup.AdjustmentTabItem.Visibility = Visibility.Hidden;
                        setup.AdjustmentTabItem1.Visibility = Visibility.Hidden;
                        setup.DiagnoseTabItem.Visibility = Visibility.Hidden;
                        setup.MeasureToolsTabItem.Visibility = Visibility.Hidden;
                        setup.CabilbrateTabItem.Visibility = Visibility.Hidden;
                        setup.ParameterTab.Visibility = Visibility.Hidden;

                        break;
                    case toolmanager.Frontend.RUNLEVEL.MANUFACTURER:
                        break;
                }
            }
            catch { }
        }


        
        #region CHART STUFF

        /// <summary>
        /// Creates a fresh graph struct named after the number typed in DiagrammNumberTextBlock;
        /// for example, "3" gives GRAPH_MV3:3. The indexer assignment stores it whether or not that
        /// key already exists. estimateStructs is raised by one before ReadChart is queued on the
        /// thread pool with this page.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            string temp = DiagrammNumberTextBlock.Text;
            DataStruct mv3Graph = new DataStruct("GRAPH_MV3:" + temp);
            lock (this.tool.dataStructsHash.SyncRoot)
                this.tool.dataStructsHash["GRAPH_MV3:" + temp] = mv3Graph;
            this.tool.environment.estimateStructs++;
            System.Threading.ThreadPool.QueueUserWorkItem(new WaitCallback(ReadChart), this);

        }

        /// <summary>
        /// Polls every 100 ms until no struct in the table whose dataStructName is "GRAPH_MV3" is
        /// still waiting to be read (UNKNOWN, the state a new struct starts in). The sleep happens while the lock is held, so other users of the
        /// table wait for that time too. param is expected to be a Setup.
        /// </summary>
        public static void ReadChart(Object param)
        {
            Setup chart = null;
            Tool tool = null;
            if (param.GetType() == typeof(Setup))
            {
                chart = (Setup)param;
            }
            tool = chart.tool;
            bool dataExistent = false;

            // Each pass starts by assuming all graph data has arrived and drops that assumption
            // for any GRAPH_MV3 struct still UNKNOWN. With two graph structs, one still UNKNOWN,
            // the pass sleeps and repeats; the loop ends only on a pass that finds none.
            while (!dataExistent)
            {
                lock (tool.dataStructsHash.SyncRoot)
                {
                    dataExistent = true;
                    foreach (System.Collections.DictionaryEntry item in tool.dataStructsHash)
                    {
                        DataStruct tempStruct = (DataStruct)item.Value;
                        if (tempStruct.dataStructName == "GRAPH_MV3" && tempStruct.state == STATE.UNKNOWN)
                        {
                            dataExistent = false;
                        }
                    }
                    Thread.Sleep(100);
                }
            }
            Trace.WriteLine("Grafik eingelesen");

            // The chart belongs to the UI thread, so the series is updated through the dispatcher
            // of App.mainFrame. Invoke blocks this pool thread until the delegate has run at
            // DataBind priority.
            App.mainFrame.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate()
            {               
                // The series is looked up by the name added in the parameterless constructor, so
                // renaming it there requires renaming it here too.
                chart.ChartControl.mainChart.Series["VoltageOut"].Points.Add(new double[] { });
            }));
           

        }

        #endregion

    }
}
