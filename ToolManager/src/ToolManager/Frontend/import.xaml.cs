/*
 * Builds and runs a WPF selection panel that copies chosen parameter groups, programs, barcodes,
 * chains and power-switch tables from a loaded Tool into App.ccurrentTool. The constructor reads
 * the loaded tool's type and its program, barcode and chain record flags. It hides or clears what
 * may not be offered, creates one checkbox per flagged record and feeds their IsChecked values
 * through MultiBindings into the aggregate "all" checkboxes. Show places the control on the main
 * grid and, for IMPORT and EXTENDED_IMPORT, holds a nested dispatcher frame until Ok or Abort sets
 * its Continue to false. Ok_Button_Click then walks the ticked checkboxes for each tool family,
 * copying groups with importGroup and moving whole DataStruct objects into the current tool's
 * dataStructsHash under the current tool's version numbers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Diagnostics;
using System.Windows.Threading;
using toolmanager.Parameter;

namespace toolmanager.Frontend
{
	/// <summary>
	/// Interaktionslogik für Import.xaml
	/// </summary>

	public partial class Import : UserControl
	{
		/// <summary>
		/// Set to DIALOGRESULT.OK by Ok_Button_Click and to DIALOGRESULT.OK_ABBR by
		/// Abort_Button_Click; a caller reads it after Show returns to learn which button ended the
		/// dialog.
		/// </summary>
		public DIALOGRESULT Result { get; set; }

        /// <summary>
        /// The loaded tool whose data is offered; every copy goes from it into App.ccurrentTool.
        /// The constructor may write to its record flags, and Ok_Button_Click hands its DataStruct
        /// objects to the current tool by reference, so afterwards both tools hold the same
        /// instances.
        /// </summary>
        private Tool tool;
        /// <summary>
        /// Filled in ascending record index by the constructor, one entry per flagged program. Each
        /// name ends in an underscore plus the record index, which Ok_Button_Click parses back, so
        /// list position and record index differ whenever a record is unflagged.
        /// </summary>
        private List<CheckBox> programCheckBoxList;
        /// <summary>
        /// Barcode checkboxes in ascending record index, named barcodeCheckBox_ plus the index;
        /// when the list stays empty the barcode panel is hidden and AllBarcodesCheckBox gets no
        /// binding of its own.
        /// </summary>
        private List<CheckBox> barcodeCheckBoxList;
        /// <summary>
        /// Chain checkboxes for at most ten chain records, named chainCheckBox_ plus the index; an
        /// empty list hides the chain panel in the same way as for barcodes.
        /// </summary>
        private List<CheckBox> chainCheckBoxList;
        /// <summary>
        /// Decides which panels and bindings the constructor sets up, whether Show waits for the
        /// user, whether existing entries need confirmation and whether record flags of the
        /// connected tool are cleared before the copy.
        /// </summary>
        private IMPORTDIALOGTYPE type;
        /// <summary>
        /// Created by Show and released by either button through Continue = false. It is null until
        /// Show has run, so the OK path needs Show to have been called first.
        /// </summary>
        private DispatcherFrame frame;

		/// <summary>
		/// Only loads the XAML-defined controls; tool, type and the three checkbox lists stay
		/// unset, so this form alone cannot run the import. The two-argument constructor chains to
		/// it so that the named controls exist before it touches them.
		/// </summary>
		public Import()
		{
			this.InitializeComponent();
		}

        #region Material
        /// <summary>
        /// Constructor
        /// </summary>
        public Import(Tool tool, IMPORTDIALOGTYPE type)
			: this() // calls the costructor above
		{
            // The lists must exist before the record loops below, which add to them, and before
            // the aggregate converters, which take their counts.
            this.tool = tool;
            programCheckBoxList = new List<CheckBox>();
            barcodeCheckBoxList = new List<CheckBox>();
            chainCheckBoxList = new List<CheckBox>();
            this.type = type;

            // Declarations

            MultiBinding allSettingsBinding = new MultiBinding();
            // Five aggregates: settings, programs, barcodes and chains each collect the IsChecked
            // values of their child checkboxes, and allToolsBinding later collects the four "all"
            // checkboxes plus PowerSwitchCheckBox. Children are only added while the dialog is
            // assembled; converters are attached at the end, once each count is final.
            MultiBinding allProgramsBinding = new MultiBinding();
            MultiBinding allBarcodesBinding = new MultiBinding();
            MultiBinding allChainsBinding = new MultiBinding();
            MultiBinding allToolsBinding = new MultiBinding();

            // Bindungen aufsetzen

            // COMMON
            Binding common = new Binding("IsChecked");
            // COMMON and DISPLAY join the settings aggregate for every tool type, including TCB
            // and MV3 where the switch below hides one or both of these checkboxes; the aggregate
            // counts them all the same.
            common.Source = this.CommonCheckBox;
            allSettingsBinding.Bindings.Add(common);

            // DISPLAY
            Binding display = new Binding("IsChecked");
            display.Source = this.DisplayCheckBox;
            allSettingsBinding.Bindings.Add(display);
            // Chooses, by the loaded tool's type, which setting checkboxes are shown and bound,
            // and may clear record flags of the loaded tool before the record loops below turn
            // flags into checkboxes. A type not listed here keeps only COMMON and DISPLAY in the
            // aggregate.
            switch (tool.toolType)
            {
                case TOOL_TYPE.PROG3:
                case TOOL_TYPE.TORQBEE:
                case TOOL_TYPE.ACCUTOOL:
                case TOOL_TYPE.PROG5:
                case TOOL_TYPE.IXLELIN:
                case TOOL_TYPE.TORQUEFOX2:
                case TOOL_TYPE.OPTIBLIND:
                case TOOL_TYPE.LORVOLIN:
                    // CONST
                    Binding _const = new Binding("IsChecked");
                    _const.Source = this.ConstCheckBox;
                    allSettingsBinding.Bindings.Add(_const);
                    // Both values start empty; each lookup below sits in an empty catch, so a
                    // failing TOOLCONFIG/TOOL_TYPE lookup leaves its value empty instead of ending
                    // the constructor.
                    string opSyorth = "";
                    string powerApplicationType = "";
                    try
                    {
                        // Taken from the connected tool, App.ccurrentTool, whereas
                        // powerApplicationType below comes from the loaded tool; the two are
                        // compared after the COMM/DIAGRAM decision.
                        opSyorth = ToolInfo.calcType(App.ccurrentTool.getParameter("TOOLCONFIG", "TOOL_TYPE").textValue);
                    }
                    catch
                    {
                    }
                    try
                    {
                        powerApplicationType = ToolInfo.calcType(this.tool.getParameter("TOOLCONFIG", "TOOL_TYPE").textValue);
                    }
                    catch
                    {
                    }
                    // For a loaded TORQBEE, when the connected tool's type code is "L" and the
                    // user is not MANUFACTURER, the loaded tool's program flags from index 2
                    // upward and all its barcode and chain flags are cleared, so at most programs
                    // 0 and 1 appear as checkboxes. COMM and DIAGRAM are hidden and never join the
                    // settings aggregate.
                    if ((this.tool.toolType == TOOL_TYPE.TORQBEE || this.tool.toolType == TOOL_TYPE.TORQBEE) &&
                        opSyorth == "L" &&
                        App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
                    {
                        // Each clearing loop runs only when the record list has exactly 100
                        // entries, or 10 for chains; any other length leaves the flags alone,
                        // matching the length tests in the checkbox loops further down.
                        if (tool.program_record.Count == 100)
                        {
                            for (int i = 0; i < 100; ++i)
                            {
                                if (i >= 2)
                                {
                                    tool.program_record[i].numberValue = 0;
                                }
                            }
                        }
                        if (tool.barcode_record.Count == 100)
                        {
                            for (int i = 0; i < 100; ++i)
                            {
                                tool.barcode_record[i].numberValue = 0;
                            }
                        }
                        if (tool.chain_record.Count == 10)
                        {
                            for (int i = 0; i < 10; ++i)
                            {
                                tool.chain_record[i].numberValue = 0;
                            }
                        }
                        this.CommCheckBox.Visibility = Visibility.Collapsed;
                        this.DiagramCheckBox.Visibility = Visibility.Collapsed;
                    }
                    else if ((this.tool.toolType == TOOL_TYPE.TORQBEE || this.tool.toolType == TOOL_TYPE.LORVOLIN) &&
                        opSyorth == "L" && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
                    {
                        // TORQBEE is already taken by the branch above, so this branch only
                        // applies to LORVOLIN. COMM and DIAGRAM are hidden and unbound, and the
                        // record flags are left as they are.
                        this.CommCheckBox.Visibility = Visibility.Collapsed;
                        this.DiagramCheckBox.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        // COMM
                        Binding comm = new Binding("IsChecked");
                        // In every other case COMM and DIAGRAM stay visible and are counted by the
                        // settings aggregate.
                        comm.Source = this.CommCheckBox;
                        allSettingsBinding.Bindings.Add(comm);
                        // DIAGRAM
                        Binding diagram = new Binding("IsChecked");
                        diagram.Source = this.DiagramCheckBox;
                        allSettingsBinding.Bindings.Add(diagram);
                    }

                    // Clears all 100 program flags of the loaded tool when the type codes of the
                    // connected and loaded tools differ and the loaded serial is not "99999999",
                    // so no program checkbox is built. Example: connected code "L" against loaded
                    // code "" from a failed lookup differ and clear the list; if both lookups
                    // failed, both are "" and nothing is cleared.
                    if ((this.tool.toolType == TOOL_TYPE.TORQBEE || this.tool.toolType == TOOL_TYPE.IXLELIN || this.tool.toolType == TOOL_TYPE.LORVOLIN) &&
                        opSyorth != powerApplicationType &&
                        this.tool.getParameter("TOOLCONFIG", "HEADER_TOOL_SN").InvariantCultureTextValue != "99999999" &&
                        tool.program_record.Count == 100)
                    {
                        for (int i = 0; i < 100; ++i)
                        {
                            tool.program_record[i].numberValue = 0;
                        }
                    }
                    // The power-switch panel is shown only to MANUFACTURER and ADMINISTRATOR, but
                    // PowerSwitchCheckBox is still added to allToolsBinding for every user;
                    // Ok_Button_Click tests the runlevel again, or accepts any RESTORE, before
                    // copying those tables.
                    if (App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER || App.mainFrame.runlevel == RUNLEVEL.ADMINISTRATOR)
                    {
                        this.PowerSwitchBigStackPanel.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        this.PowerSwitchBigStackPanel.Visibility = Visibility.Collapsed;
                    }
                    break;

                case TOOL_TYPE.NIET2:
                case TOOL_TYPE.RENRILOR:
                    // COMM
                    int wlanType = App.ccurrentTool.getParameter("TOOLDATAE_PRIV", "CURRENT_SWITCH_F").numberValue;
                    if ((wlanType % 3 == 0 || wlanType == 16 || wlanType == 46 || wlanType == 76) &&
                        App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
                    {
                        // When the value matches and the user is not MANUFACTURER, only program 0
                        // keeps its flag, because clearing starts at index 1 here and not at 2 as
                        // in the TORQBEE case; all barcode and chain flags are cleared and COMM
                        // and DIAGRAM are hidden.
                        if (tool.program_record.Count == 100)
                        {
                            for (int i = 0; i < 100; ++i)
                            {
                                if (i >= 1)
                                {
                                    tool.program_record[i].numberValue = 0;
                                }
                            }
                        }
                        if (tool.barcode_record.Count == 100)
                        {
                            for (int i = 0; i < 100; ++i)
                            {
                                tool.barcode_record[i].numberValue = 0;
                            }
                        }
                        if (tool.chain_record.Count == 10)
                        {
                            for (int i = 0; i < 10; ++i)
                            {
                                tool.chain_record[i].numberValue = 0;
                            }
                        }
                        this.CommCheckBox.Visibility = Visibility.Collapsed;
                        this.DiagramCheckBox.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        // COMM
                        Binding comm = new Binding("IsChecked");
                        comm.Source = this.CommCheckBox;
                        allSettingsBinding.Bindings.Add(comm);
                        // DIAGRAM
                        Binding diagram = new Binding("IsChecked");
                        diagram.Source = this.DiagramCheckBox;
                        allSettingsBinding.Bindings.Add(diagram);
                    }
                    // CONST is hidden for this family and never joins the settings aggregate,
                    // although Ok_Button_Click still reads ConstCheckBox for NIET2 and RENRILOR.
                    this.ConstCheckBox.Visibility = Visibility.Collapsed;
                    break;

                case TOOL_TYPE.TCB:
                    // TCB shows none of the individual setting checkboxes, yet COMMON and DISPLAY
                    // stay in the settings aggregate; Ok_Button_Click imports TCB data only
                    // through AllSettingsCheckBox.
                    this.CommonCheckBox.Visibility = Visibility.Collapsed;
                    this.ConstCheckBox.Visibility = Visibility.Collapsed;
                    this.DisplayCheckBox.Visibility = Visibility.Collapsed;
                    this.CommCheckBox.Visibility = Visibility.Collapsed;
                    this.DiagramCheckBox.Visibility = Visibility.Collapsed;
                    this.BasicCheckBox.Visibility = Visibility.Collapsed;
                    this.RestoreStackPanel.Visibility = Visibility.Collapsed;
                    this.ProgrammingStackPanel.Visibility = Visibility.Collapsed;
                    break;

                case TOOL_TYPE.MV3:
                    // MV3 keeps CommonCheckBox as its only visible setting checkbox, and
                    // Ok_Button_Click uses it as the trigger for the TOOL_VALUES_MV3 copy.
                    this.ConstCheckBox.Visibility = Visibility.Collapsed;
                    this.DisplayCheckBox.Visibility = Visibility.Collapsed;
                    this.MonitorCheckBox.Visibility = Visibility.Collapsed;
                    this.AdjustCheckBox.Visibility = Visibility.Collapsed;
                    this.CommCheckBox.Visibility = Visibility.Collapsed;
                    this.DiagramCheckBox.Visibility = Visibility.Collapsed;
                    this.BasicCheckBox.Visibility = Visibility.Collapsed;
                    this.RestoreStackPanel.Visibility = Visibility.Collapsed;
                    this.ProgrammingStackPanel.Visibility = Visibility.Collapsed;
                    break;

                case TOOL_TYPE.SHORTY:
                    // SHORTY likewise relies on CommonCheckBox, which Ok_Button_Click maps to the
                    // BUMBLE_VALUE structs.
                    this.ConstCheckBox.Visibility = Visibility.Collapsed;
                    this.DisplayCheckBox.Visibility = Visibility.Collapsed;
                    this.CommCheckBox.Visibility = Visibility.Collapsed;
                    this.DiagramCheckBox.Visibility = Visibility.Collapsed;
                    this.BasicCheckBox.Visibility = Visibility.Collapsed;
                    this.RestoreStackPanel.Visibility = Visibility.Collapsed;
                    this.ProgrammingStackPanel.Visibility = Visibility.Collapsed;
                    break;
            }

            // RESTORE-TYPE
            switch (type)
            {
                // Runs after the tool-type switch, so for RESTORE and EXTENDED_IMPORT
                // RestoreStackPanel is made visible even where that switch collapsed it, and
                // ADJUST, MONITOR and BASIC join the settings aggregate.
                case IMPORTDIALOGTYPE.RESTORE:
                case IMPORTDIALOGTYPE.EXTENDED_IMPORT:

                    this.RestoreTextBlock.Visibility = Visibility.Visible;
                    this.ImportTextBlock.Visibility = Visibility.Collapsed;

                    // ADJUSTMENT
                    this.RestoreStackPanel.Visibility = Visibility.Visible;

                    Binding adjust = new Binding("IsChecked");
                    adjust.Source = this.AdjustCheckBox;
                    allSettingsBinding.Bindings.Add(adjust);

                    // MONITOR
                    Binding monitor = new Binding("IsChecked");
                    monitor.Source = this.MonitorCheckBox;
                    allSettingsBinding.Bindings.Add(monitor);

                    // BASIC
                    Binding basic = new Binding("IsChecked");
                    basic.Source = this.BasicCheckBox;
                    allSettingsBinding.Bindings.Add(basic);
                    break;

                // Plain IMPORT hides the restore panel and leaves ADJUST, MONITOR and BASIC out of
                // the aggregate, so it counts only the settings an import offers. A type value
                // matching no case changes neither text block.
                case IMPORTDIALOGTYPE.IMPORT:

                    this.RestoreTextBlock.Visibility = Visibility.Collapsed;
                    this.ImportTextBlock.Visibility = Visibility.Visible;
                    this.RestoreStackPanel.Visibility = Visibility.Collapsed;
                    break;
            }

            // PROGRAMS
            if (tool.program_record.Count == 100)
            {
                // One row per flagged program, in index order. A record list of any length other
                // than 100 produces no program rows, and the programs converter below is then
                // built with a count of 0.
                for (int i = 0; i < 100; ++i)
                {
                    if (tool.program_record[i].numberValue == 1)
                    {
                        StackPanel stackPanel = new StackPanel();
                        stackPanel.Orientation = Orientation.Horizontal;
                        CheckBox checkBox = new CheckBox();
                        checkBox.Width = 150f;
                        // The name carries the raw record index for Ok_Button_Click:
                        // programCheckBox_7 splits on the underscore into "programCheckBox" and
                        // "7". None of the three prefixes contains an underscore, so the index is
                        // always element 1.
                        checkBox.Name = "programCheckBox_" + i.ToString();
                        checkBox.Click += new RoutedEventHandler(CheckBox_Click);
                        TextBlock textBlock = new TextBlock();
                        switch (tool.toolType)
                        {
                            case TOOL_TYPE.PROG3:
                            case TOOL_TYPE.TORQBEE:
                            case TOOL_TYPE.ACCUTOOL:
                            case TOOL_TYPE.PROG5:
                            case TOOL_TYPE.IXLELIN:
                            case TOOL_TYPE.TORQUEFOX2:
                            case TOOL_TYPE.OPTIBLIND:
                            case TOOL_TYPE.LORVOLIN:
                                // This family shows the zero-based index, so record 7 is labelled
                                // with " 7:", while NIET2 and RENRILOR below add one and show "
                                // 8:". The confirmation text in Ok_Button_Click follows the same
                                // numbering for each family.
                                checkBox.Content = (string)App.mainWindow.FindResource("Program_Element_Label_0") +
                                    " " + i.ToString() + ":";
                                // On a version older than releaseProgramsVersion, where
                                // compareFWVersion is negative, program 0 gets a fixed resource
                                // name instead of the PROGRAM_NAME stored in PROGFLOW:0; every
                                // other program reads PROGRAM_NAME from its own PROGFLOW struct.
                                if (i == 0 && tool.compareFWVersion(tool.releaseProgramsVersion) < 0)
                                {
                                    textBlock.Text = (string)App.mainWindow.FindResource("Program0_Name");
                                }
                                else
                                {
                                    textBlock.Text = ((DataStruct)tool.dataStructsHash["PROGFLOW:" + i.ToString()]).getGuiParameter("PROGRAM_NAME").textValue;
                                }
                                // For IXLELIN, program 0 keeps its row, its place in
                                // programCheckBoxList and its child binding in the aggregate; only
                                // its checkbox is collapsed.
                                if (tool.toolType == TOOL_TYPE.IXLELIN && i == 0)
                                {
                                    checkBox.Visibility = Visibility.Collapsed;
                                }
                                break;

                            // A tool type outside both groups still gets a row, but with no label
                            // on the checkbox and an empty text block.
                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                                checkBox.Content = (string)App.mainWindow.FindResource("Program_Element_Label_0") +
                                    " " + (i + 1).ToString() + ":";
                                textBlock.Text = ((DataStruct)tool.dataStructsHash
                                    ["PROGRAM_SELECT_PRIV:" + i.ToString()]).getGuiParameter("PROGRAM_DESCRIPTION").textValue;
                                break;
                        }
                        stackPanel.Children.Add(checkBox);
                        stackPanel.Children.Add(textBlock);
                        // Each row's IsChecked becomes one child of allProgramsBinding, so the
                        // child order follows programCheckBoxList.
                        Binding programBinding = new Binding("IsChecked");
                        programBinding.Source = checkBox;
                        allProgramsBinding.Bindings.Add(programBinding);
                        this.ProgramsStackPanel.Children.Add(stackPanel);
                        this.programCheckBoxList.Add(checkBox);
                    }
                }
                // programCheckBoxList[0] and [1] are programs 0 and 1 here, because both flags are
                // 1 and rows are added in index order. On a version older than
                // releaseProgramsVersion the program 0 checkbox is bound to the program 1
                // checkbox; IsChecked binds two-way by default, so the two follow each other.
                if (tool.program_record[0].numberValue == 1 &&
                    tool.program_record[1].numberValue == 1 &&
                    tool.compareFWVersion(tool.releaseProgramsVersion) < 0)
                {
                    Binding AbsWertOk = new Binding("IsChecked");
                    AbsWertOk.Source = programCheckBoxList[1];
                    programCheckBoxList[0].SetBinding(CheckBox.IsCheckedProperty, AbsWertOk);
                }
            }

            // BARCODE
            if (tool.barcode_record.Count == 100)
            {
                // Barcode rows mirror the program rows but have no name text; NIET2 and RENRILOR
                // again show the index plus one, so record 0 is labelled 1 there and 0 elsewhere.
                for (int i = 0; i < 100; ++i)
                {
                    if (tool.barcode_record[i].numberValue == 1)
                    {
                        StackPanel stackPanel = new StackPanel();
                        stackPanel.Orientation = Orientation.Horizontal;
                        CheckBox checkBox = new CheckBox();
                        checkBox.Width = 150f;
                        checkBox.Name = "barcodeCheckBox_" + i.ToString();
                        checkBox.Click += new RoutedEventHandler(CheckBox_Click);
                        switch (tool.toolType)
                        {
                            case TOOL_TYPE.PROG3:
                            case TOOL_TYPE.TORQBEE:
                            case TOOL_TYPE.ACCUTOOL:
                            case TOOL_TYPE.PROG5:
                            case TOOL_TYPE.IXLELIN:
                            case TOOL_TYPE.TORQUEFOX2:
                            case TOOL_TYPE.OPTIBLIND:
                            case TOOL_TYPE.LORVOLIN:
                                checkBox.Content = (string)App.mainWindow.FindResource("Barcode_Element_Label_1") + " " + i.ToString();
                                break;

                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                                checkBox.Content = (string)App.mainWindow.FindResource("Barcode_Element_Label_1") + " " + (i + 1).ToString();
                                break;
                        }
                        TextBlock textBlock = new TextBlock();
                        textBlock.Text = "";
                        stackPanel.Children.Add(checkBox);
                        stackPanel.Children.Add(textBlock);
                        Binding barcodeBinding = new Binding("IsChecked");
                        barcodeBinding.Source = checkBox;
                        allBarcodesBinding.Bindings.Add(barcodeBinding);
                        this.BarcodesStackPanel.Children.Add(stackPanel);
                        this.barcodeCheckBoxList.Add(checkBox);
                    }
                }
            }

            // CHAIN
            if (tool.chain_record.Count == 10)
            {
                // At most ten chain rows. For NIET2 and RENRILOR every chain row carries the same
                // label without a number.
                for (int i = 0; i < 10; ++i)
                {
                    if (tool.chain_record[i].numberValue == 1)
                    {
                        StackPanel stackPanel = new StackPanel();
                        stackPanel.Orientation = Orientation.Horizontal;
                        CheckBox checkBox = new CheckBox();
                        checkBox.Width = 150f;
                        checkBox.Name = "chainCheckBox_" + i.ToString();
                        checkBox.Click += new RoutedEventHandler(CheckBox_Click);
                        switch (tool.toolType)
                        {
                            case TOOL_TYPE.PROG3:
                            case TOOL_TYPE.TORQBEE:
                            case TOOL_TYPE.ACCUTOOL:
                            case TOOL_TYPE.PROG5:
                            case TOOL_TYPE.IXLELIN:
                            case TOOL_TYPE.TORQUEFOX2:
                            case TOOL_TYPE.OPTIBLIND:
                            case TOOL_TYPE.LORVOLIN:
                                checkBox.Content = (string)App.mainWindow.FindResource("Chain_Element_Label_0") + " " + i.ToString();
                                break;

                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                                checkBox.Content = (string)App.mainWindow.FindResource("Chain_Element_Label_0");
                                break;
                        }
                        TextBlock textBlock = new TextBlock();
                        textBlock.Text = "";
                        stackPanel.Children.Add(checkBox);
                        stackPanel.Children.Add(textBlock);
                        Binding chainBinding = new Binding("IsChecked");
                        chainBinding.Source = checkBox;
                        allChainsBinding.Bindings.Add(chainBinding);
                        this.ChainsStackPanel.Children.Add(stackPanel);
                        this.chainCheckBoxList.Add(checkBox);
                    }
                }
            }

            // COMMON -> ALL_SETTINGS
            allSettingsBinding.Converter = new progsToAllProgs(allSettingsBinding.Bindings.Count);
            // The settings converter receives the final number of child bindings, which depends on
            // tool and dialog type: COMMON, DISPLAY, CONST, COMM and DIAGRAM plus ADJUST, MONITOR
            // and BASIC make 8 for a PROG3 restore, while COMMON and DISPLAY alone make 2 for a
            // TCB import.
            this.AllSettingsCheckBox.SetBinding(CheckBox.IsCheckedProperty, allSettingsBinding);

            // PROGRAMS -> ALL_PROGRAMS
            allProgramsBinding.Converter = new progsToAllProgs(this.programCheckBoxList.Count);
            // The programs aggregate is bound even when programCheckBoxList is empty, with a count
            // of 0; barcodes and chains below hide their panel in that case instead.
            this.AllProgramsCheckBox.SetBinding(CheckBox.IsCheckedProperty, allProgramsBinding);

            // BARCODES -> ALL_BARCODES
            if (this.barcodeCheckBoxList.Count != 0)
            {
                allBarcodesBinding.Converter = new progsToAllProgs(this.barcodeCheckBoxList.Count);
                this.AllBarcodesCheckBox.SetBinding(CheckBox.IsCheckedProperty, allBarcodesBinding);
            }
            else
            {
                // With no barcode rows, AllBarcodesCheckBox keeps no binding of its own, though it
                // is still one of the children of allToolsBinding below.
                this.BacodesBigStackPanel.Visibility = Visibility.Collapsed;
            }

            // CHAINS -> ALL_CHAINS
            if (this.chainCheckBoxList.Count != 0)
            {
                allChainsBinding.Converter = new progsToAllProgs(this.chainCheckBoxList.Count);
                this.AllChainsCheckBox.SetBinding(CheckBox.IsCheckedProperty, allChainsBinding);
            }
            else
            {
                this.ChainsBigStackPanel.Visibility = Visibility.Collapsed;
            }

            // ALL_SETTINGS -> ALL_TOOLS
            Binding allSettingsToolsBinding = new Binding("IsChecked");
            // allToolsBinding always has five children, the four aggregate checkboxes and
            // PowerSwitchCheckBox, whether or not their panels are visible.
            allSettingsToolsBinding.Source = this.AllSettingsCheckBox;
            allToolsBinding.Bindings.Add(allSettingsToolsBinding);
            Binding allProgramsToolsBinding = new Binding("IsChecked");
            allProgramsToolsBinding.Source = this.AllProgramsCheckBox;
            allToolsBinding.Bindings.Add(allProgramsToolsBinding);
            Binding allBarcodesToolsBinding = new Binding("IsChecked");
            allBarcodesToolsBinding.Source = this.AllBarcodesCheckBox;
            allToolsBinding.Bindings.Add(allBarcodesToolsBinding);
            Binding allChainsToolsBinding = new Binding("IsChecked");
            allChainsToolsBinding.Source = this.AllChainsCheckBox;
            allToolsBinding.Bindings.Add(allChainsToolsBinding);
            Binding powerSwitchToolsBinding = new Binding("IsChecked");
            powerSwitchToolsBinding.Source = this.PowerSwitchCheckBox;
            allToolsBinding.Bindings.Add(powerSwitchToolsBinding);
            // Its converter is built for exactly those five children.
            allToolsBinding.Converter = new progsToAllProgs(allToolsBinding.Bindings.Count);
            this.ToolAllCheckBox.SetBinding(CheckBox.IsCheckedProperty, allToolsBinding);
            // Written after every binding is attached, so ToolAllCheckBox already carries
            // allToolsBinding when the initial ticked value is set.
            this.ToolAllCheckBox.IsChecked = true;
        }

        public void Show()
        {
            // The frame is created before anything else, then the control is placed on the main
            // grid with backGroundView forced to true. For IMPORT and EXTENDED_IMPORT,
            // Dispatcher.PushFrame runs a nested message loop here until a button sets
            // frame.Continue to false. For RESTORE nothing waits, so the control is hidden and
            // removed at once, and only a call to pressOkButton can then start the copy.
            this.frame = new DispatcherFrame();
            App.mainWindow.MainGrid.Children.Add(this);
            bool backGroundView = App.mainFrame.backGroundView;
            // The previous backGroundView value is held in a local and written back after the
            // frame ends, so an outer view that had it set keeps its value.
            App.mainFrame.backGroundView = true;
            if (this.type == IMPORTDIALOGTYPE.IMPORT || this.type == IMPORTDIALOGTYPE.EXTENDED_IMPORT)
            {
                Dispatcher.PushFrame(this.frame);
            }
            this.Visibility = Visibility.Collapsed;
            App.mainFrame.backGroundView = backGroundView;
            // Removing the control leaves its fields in place; frame stays set, which
            // pressOkButton relies on after a RESTORE Show.
            App.mainWindow.MainGrid.Children.Remove(this);
        }

        private void importGroup(string dataStructName, PARAMETER_GROUP group)
        {
            // Copies every parameter of the given group from the loaded tool's struct to the
            // struct of the same name in App.ccurrentTool, matching parameters by name and writing
            // their InvariantCultureTextValue. If either tool lacks the struct nothing happens,
            // which lets Ok_Button_Click list structs that only some tools carry. The target is
            // marked CHANGED whenever both structs exist, even when no parameter belongs to the
            // group or every value was already equal.
            DataStruct dataStructSource = (DataStruct)this.tool.dataStructsHash[dataStructName];
            DataStruct dataStructTarget = (DataStruct)App.ccurrentTool.dataStructsHash[dataStructName];
            if (dataStructSource != null && dataStructTarget != null)
            {
                foreach (DictionaryEntry dictionaryEntry in dataStructSource.GuiParameterHash)
                {
                    ToolParameter toolParameter = (ToolParameter)dictionaryEntry.Value;
                    if (toolParameter.group == group)
                    {
                        ((ToolParameter)dataStructTarget.GuiParameterHash[toolParameter.name]).InvariantCultureTextValue
                            = toolParameter.InvariantCultureTextValue;
                    }
                }
                dataStructTarget.state = STATE.CHANGED;
            }
        }

        public static void importGroup(Tool sourceTool, Tool targetTool, string dataStructName, PARAMETER_GROUP group)
        {
            // Same copy between any two tools, but a parameter is written only when its text
            // differs, and the target is marked CHANGED only after such a write. Example: three
            // parameters of the group with one differing value give one write and a CHANGED state;
            // if all three are equal the state is left as it was.
            DataStruct dataStructSource = (DataStruct)sourceTool.dataStructsHash[dataStructName];
            DataStruct dataStructTarget = (DataStruct)targetTool.dataStructsHash[dataStructName];
            if (dataStructSource != null && dataStructTarget != null)
            {
                foreach (DictionaryEntry dictionaryEntry in dataStructSource.GuiParameterHash)
                {
                    ToolParameter toolParameter = (ToolParameter)dictionaryEntry.Value;
                    if (toolParameter.group == group &&
                        ((ToolParameter)dataStructTarget.GuiParameterHash[toolParameter.name]).InvariantCultureTextValue
                        != toolParameter.InvariantCultureTextValue)
                    {
                        ((ToolParameter)dataStructTarget.GuiParameterHash[toolParameter.name]).InvariantCultureTextValue
                            = toolParameter.InvariantCultureTextValue;
                        dataStructTarget.state = STATE.CHANGED;
                    }
                }
            }
        }

        public void pressOkButton()
        {
            // Runs the OK path without a click; sender and event args are not used. Show must have
            // run first: the OK path sets frame.Continue, and with frame still null the catch ends
            // the import before anything is copied, with Result already set to OK.
            this.Ok_Button_Click(null, null);
        }
        #endregion

		private void Ok_Button_Click(object sender, RoutedEventArgs e)
		{
            try
            {
                // Result is set and the nested frame released before any copying, so the dialog
                // has already reported OK even if a later step throws.
                this.Result = DIALOGRESULT.OK;
                this.frame.Continue = false;
                // Dispatches on the loaded tool's type, since each family names its structs
                // differently. Any exception inside is caught at the end, which stops the import
                // at that step and keeps every change already made in App.ccurrentTool.
                switch (tool.toolType)
                {
                    case TOOL_TYPE.PROG3:
                    case TOOL_TYPE.TORQBEE:
                    case TOOL_TYPE.ACCUTOOL:
                    case TOOL_TYPE.PROG5:
                    case TOOL_TYPE.IXLELIN:
                    case TOOL_TYPE.TORQUEFOX2:
                    case TOOL_TYPE.OPTIBLIND:
                    case TOOL_TYPE.LORVOLIN:
                        // Each ticked setting checkbox copies its group from both TOOLCONFIG and
                        // TOOLSETUP, plus LEDSETUP for DISPLAY and WLANSETUP and RF868SETUP for
                        // COMM; importGroup skips any struct that either tool lacks.
                        if (this.CommonCheckBox.IsChecked == true)
                        {
                            this.importGroup("TOOLCONFIG", PARAMETER_GROUP.ID);
                            this.importGroup("TOOLSETUP", PARAMETER_GROUP.ID);
                        }
                        if (this.DisplayCheckBox.IsChecked == true)
                        {
                            this.importGroup("TOOLSETUP", PARAMETER_GROUP.DISPLAY);
                            this.importGroup("LEDSETUP", PARAMETER_GROUP.DISPLAY);
                        }
                        if (this.CommCheckBox.IsChecked == true)
                        {
                            this.importGroup("TOOLCONFIG", PARAMETER_GROUP.COMM);
                            this.importGroup("TOOLSETUP", PARAMETER_GROUP.COMM);
                            this.importGroup("WLANSETUP", PARAMETER_GROUP.COMM);
                            this.importGroup("RF868SETUP", PARAMETER_GROUP.COMM);
                            // This applies only when the connected tool is at or above
                            // wlanExperimental and the loaded configuration is below it. It comes
                            // after the COMM import so these fixed values replace what was just
                            // copied.
                            if (App.ccurrentTool.compareFWVersion(Tool.wlanExperimental) >= 0 &&
                                tool.compareFWVersion(Tool.wlanExperimental) < 0)
                            {
                                App.ccurrentTool.getParameter("WLANSETUP", "SSID_BC_ACTIVE").numberValue = 0;
                                App.ccurrentTool.getParameter("WLANSETUP", "SERVER_UDP_A").numberValue = 500;
                                App.ccurrentTool.getParameter("WLANSETUP", "SERVER_UDP_B").numberValue = 500;
                                App.ccurrentTool.getParameter("WLANSETUP", "SERVER_UDP_C").numberValue = 5;
                                App.ccurrentTool.getParameter("WLANSETUP", "SERVER_UDP_D").numberValue = 5;
                                App.ccurrentTool.getParameter("WLANSETUP", "DEFAULT_DSN_A").numberValue = 150;
                                App.ccurrentTool.getParameter("WLANSETUP", "DEFAULT_DSN_B").numberValue = 55;
                                App.ccurrentTool.getParameter("WLANSETUP", "DEFAULT_DSN_C").numberValue = 70;
                            }
                            // Same pattern for LIVE_TIMER: it is set to 0 only when the connected
                            // tool is at or above V2_2_5_18 and the loaded configuration is below
                            // it, and it also follows the COMM copy.
                            if (App.ccurrentTool.compareFWVersion(Tool.V2_2_5_18) >= 0 &&
                                tool.compareFWVersion(Tool.V2_2_5_18) < 0)
                            {
                                App.ccurrentTool.getParameter("WLANSETUP", "LIVE_TIMER").numberValue = 0;
                            }
                        }
                        if (this.DiagramCheckBox.IsChecked == true)
                        {
                            this.importGroup("TOOLCONFIG", PARAMETER_GROUP.MOVE);
                            this.importGroup("TOOLSETUP", PARAMETER_GROUP.MOVE);
                        }
                        if (this.AdjustCheckBox.IsChecked == true)
                        {
                            this.importGroup("TOOLCONFIG", PARAMETER_GROUP.ADJUST);
                            this.importGroup("TOOLSETUP", PARAMETER_GROUP.ADJUST);
                        }
                        if (this.MonitorCheckBox.IsChecked == true)
                        {
                            this.importGroup("TOOLCONFIG", PARAMETER_GROUP.MONITOR);
                            this.importGroup("TOOLSETUP", PARAMETER_GROUP.MONITOR);
                        }
                        if (this.BasicCheckBox.IsChecked == true)
                        {
                            this.importGroup("TOOLCONFIG", PARAMETER_GROUP.BASIC);
                            this.importGroup("TOOLSETUP", PARAMETER_GROUP.BASIC);
                            // These version adjustments apply only to a loaded TORQBEE or LORVOLIN
                            // and run after the BASIC copy, so they act on the values that copy
                            // left in the connected tool.
                            if (tool.toolType == TOOL_TYPE.TORQBEE || tool.toolType == TOOL_TYPE.LORVOLIN)
                            {
                                //<-- v3.5.0
                                if (App.ccurrentTool.compareFWVersion(Tool.storeVersion) >= 0 &&
                                    tool.compareFWVersion(Tool.storeVersion) < 0 &&
                                    tool.getParameter("TOOLCONFIG", "SMALL_TG_SENSOR").numberValue == 1)
                                {
                                    // SENSOR_PRESENT becomes 1 only when the connected tool is at
                                    // or above storeVersion, the loaded one below it, and the
                                    // loaded SMALL_TG_SENSOR is 1.
                                    App.ccurrentTool.getParameter("TOOLCONFIG", "SENSOR_PRESENT").numberValue = 1;
                                }
                                if (App.ccurrentTool.compareFWVersion(Tool.piezoBit) > 0 &&
                                    tool.compareFWVersion(Tool.piezoBit) <= 0)
                                {
                                    // With the connected tool strictly above piezoBit and the
                                    // loaded tool at or below it, SD_CARD_EXT_PART is flipped: 0
                                    // becomes 1, and any other value, such as 1 or 5, becomes 0.
                                    App.ccurrentTool.getParameter("TOOLCONFIG", "SD_CARD_EXT_PART").numberValue =
                                        App.ccurrentTool.getParameter("TOOLCONFIG", "SD_CARD_EXT_PART").numberValue == 0 ? 1 : 0;
                                }
                                //-->
                            }
                        }
                        if (this.ConstCheckBox.IsChecked == true)
                        {
                            this.importGroup("TOOLCONFIG", PARAMETER_GROUP.CONST);
                            this.importGroup("TOOLSETUP", PARAMETER_GROUP.CONST);
                        }
                        // In RESTORE every program flag of the connected tool is cleared before
                        // the ticked programs are written, then programs 0 and 1 are set again, so
                        // afterwards programs 0, 1 and the ticked ones are flagged. IMPORT and
                        // EXTENDED_IMPORT keep the existing flags and only add to them.
                        if (this.type == IMPORTDIALOGTYPE.RESTORE)
                        {
                            foreach (ToolBitParameter toolBitParameter in App.ccurrentTool.program_record)
                            {
                                toolBitParameter.numberValue = 0;
                            }
                            App.ccurrentTool.program_record[0].numberValue = 1;
                            App.ccurrentTool.program_record[1].numberValue = 1;
                        }
                        // Versions are read from the connected tool's entry 0 before any
                        // replacement, and every moved struct is stamped with them, so imported
                        // programs carry the connected tool's struct versions instead of those of
                        // the loaded file.
                        ushort progflowVersion = ((DataStruct)App.ccurrentTool.dataStructsHash["PROGFLOW:0"]).version;
                        ushort progstepVersion = ((DataStruct)App.ccurrentTool.dataStructsHash["PROGSTEP:0:0"]).version;
                        foreach (CheckBox checkBox in this.programCheckBoxList)
                        {
                            string[] progL = checkBox.Name.Split('_');
                            if (checkBox.IsChecked == true)
                            {
                                // Example: the name programCheckBox_12 yields 12, the record index
                                // used in every key below, from PROGFLOW:12 to PROGSTEP:12:0
                                // through PROGSTEP:12:5.
                                int selectedProg = int.Parse(progL[1]);
                                bool replace = true;
                                // Only plain IMPORT asks before overwriting a program the
                                // connected tool already has; RESTORE and EXTENDED_IMPORT replace
                                // it without asking. The panel is disabled while the question is
                                // open and enabled again once Show returns, and any result other
                                // than OK skips this program alone.
                                if (this.type == IMPORTDIALOGTYPE.IMPORT &&
                                    App.ccurrentTool.dataStructsHash["PROGFLOW:" + selectedProg.ToString()] != null)
                                {
                                    Dialog dialog = new Dialog(DIALOGTYPE.OK_ABBR, (string)App.mainWindow.FindResource("Dialog_Titel_1"),
                                        (string)App.mainWindow.FindResource("Program_Element_Label_0") + " " + selectedProg.ToString() +
                                        " " + (string)App.mainWindow.FindResource("Dialog_Message_26"));
                                    this.MainGrid.IsEnabled = false;
                                    dialog.Show();
                                    this.MainGrid.IsEnabled = true;
                                    if (dialog.Result != DIALOGRESULT.OK)
                                    {
                                        replace = false;
                                    }
                                }
                                if (replace == true)
                                {
                                    // The loaded tool's PROGFLOW object itself goes into the
                                    // connected tool's hash, reparented under the connected tool's
                                    // PROGRECORD and marked CHANGED. The old entry is removed
                                    // first so that Add does not meet an existing key.
                                    DataStruct progflow = ((DataStruct)tool.dataStructsHash["PROGFLOW:" + selectedProg.ToString()]);
                                    progflow.parent = (DataStruct)App.ccurrentTool.dataStructsHash["PROGRECORD"];
                                    progflow.state = STATE.CHANGED;
                                    if (App.ccurrentTool.dataStructsHash["PROGFLOW:" + selectedProg.ToString()] != null)
                                    {
                                        App.ccurrentTool.dataStructsHash.Remove("PROGFLOW:" + selectedProg.ToString());
                                    }
                                    App.ccurrentTool.dataStructsHash.Add("PROGFLOW:" + selectedProg.ToString(), progflow);
                                    progflow.version = progflowVersion;
                                    // Example: STANDARD_PROGRAM is 4 and program 4 is imported
                                    // with UNSREW_PROGRAM -1, so STANDARD_PROGRAM becomes 1;
                                    // importing program 5 instead leaves it at 4.
                                    if (selectedProg == App.ccurrentTool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").numberValue &&
                                        progflow.getGuiParameter("UNSREW_PROGRAM").numberValue == -1)
                                    {
                                        // standard program not in unscrew mode
                                        App.ccurrentTool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").numberValue = 1;
                                    }
                                    // Six step structs per program, indexes 0 to 5. The connected
                                    // tool's step is removed even when the loaded tool has none
                                    // for that index, so a program imported with fewer steps ends
                                    // with no entry for the others. The progflow variable is
                                    // reused here to hold each step struct.
                                    for (int i = 0; i < 6; ++i)
                                    {
                                        progflow = (DataStruct)tool.dataStructsHash["PROGSTEP:" + selectedProg.ToString() + ":" + i.ToString()];
                                        if ((DataStruct)App.ccurrentTool.dataStructsHash["PROGSTEP:" + selectedProg.ToString() + ":" + i.ToString()] != null)
                                        {
                                            App.ccurrentTool.dataStructsHash.Remove("PROGSTEP:" + selectedProg.ToString() + ":" + i.ToString());
                                        }
                                        if (progflow != null)
                                        {
                                            progflow.parent = (DataStruct)App.ccurrentTool.dataStructsHash["PROGRECORD"];
                                            progflow.state = STATE.CHANGED;
                                            App.ccurrentTool.dataStructsHash.Add("PROGSTEP:" + selectedProg.ToString() + ":" + i.ToString(), progflow);
                                            progflow.version = progstepVersion;
                                        }
                                    }
                                    // The flag is set only after the struct and its steps are in
                                    // place; a program declined at the prompt keeps its previous
                                    // flag.
                                    App.ccurrentTool.program_record[selectedProg].numberValue = 1;
                                }
                            }
                        }

                        // new standard bug fix
                        if (this.type == IMPORTDIALOGTYPE.RESTORE)
                        {
                            // STANDARD_PROGRAM holds a program index below 100 and otherwise a
                            // chain index offset by 100: 7 checks program_record[7], 103 checks
                            // chain_record[3]. If the referenced record is no longer flagged, it
                            // falls back to 1. This runs before the chain flags are cleared and
                            // rewritten below.
                            int std = App.ccurrentTool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").numberValue;
                            if (std < 100)
                            {
                                if (App.ccurrentTool.program_record[std].numberValue == 0)
                                {
                                    App.ccurrentTool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").numberValue = 1;
                                }
                            }
                            else
                            {
                                if (App.ccurrentTool.chain_record[std - 100].numberValue == 0)
                                {
                                    App.ccurrentTool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").numberValue = 1;
                                }
                            }
                        }

                        // RESTORE clears every barcode flag, so afterwards only the barcodes
                        // ticked here are flagged.
                        if (this.type == IMPORTDIALOGTYPE.RESTORE)
                        {
                            foreach (ToolBitParameter toolBitParameter in App.ccurrentTool.barcode_record)
                            {
                                toolBitParameter.numberValue = 0;
                            }
                        }
                        // Same move pattern as programs: the loaded BARCODE struct is reparented
                        // under SCANRECORD, stamped with the version of the connected tool's
                        // BARCODE:0 and flagged in barcode_record; a barcode has no step structs.
                        ushort barcodeVersion = ((DataStruct)App.ccurrentTool.dataStructsHash["BARCODE:0"]).version;
                        foreach (CheckBox checkBox in this.barcodeCheckBoxList)
                        {
                            string[] barL = checkBox.Name.Split('_');
                            if (checkBox.IsChecked == true)
                            {
                                int selectedBarcode = int.Parse(barL[1]);
                                bool replace = true;
                                if (this.type == IMPORTDIALOGTYPE.IMPORT &&
                                    App.ccurrentTool.dataStructsHash["BARCODE:" + selectedBarcode.ToString()] != null)
                                {
                                    Dialog dialog = new Dialog(DIALOGTYPE.OK_ABBR, (string)App.mainWindow.FindResource("Dialog_Titel_1"),
                                        (string)App.mainWindow.FindResource("Barcode_Element_Label_1") + " " + selectedBarcode.ToString() +
                                        " " + (string)App.mainWindow.FindResource("Dialog_Message_26"));
                                    this.MainGrid.IsEnabled = false;
                                    dialog.Show();
                                    this.MainGrid.IsEnabled = true;
                                    if (dialog.Result != DIALOGRESULT.OK)
                                    {
                                        replace = false;
                                    }
                                }
                                if (replace == true)
                                {
                                    DataStruct barcode = (DataStruct)tool.dataStructsHash["BARCODE:" + selectedBarcode.ToString()];
                                    barcode.parent = (DataStruct)App.ccurrentTool.dataStructsHash["SCANRECORD"];
                                    barcode.state = STATE.CHANGED;
                                    if (App.ccurrentTool.dataStructsHash["BARCODE:" + selectedBarcode.ToString()] != null)
                                    {
                                        App.ccurrentTool.dataStructsHash.Remove("BARCODE:" + selectedBarcode.ToString());
                                    }
                                    App.ccurrentTool.dataStructsHash.Add("BARCODE:" + selectedBarcode.ToString(), barcode);
                                    barcode.version = barcodeVersion;
                                    App.ccurrentTool.barcode_record[selectedBarcode].numberValue = 1;
                                }
                            }
                        }

                        if (this.type == IMPORTDIALOGTYPE.RESTORE)
                        {
                            foreach (ToolBitParameter toolBitParameter in App.ccurrentTool.chain_record)
                            {
                                toolBitParameter.numberValue = 0;
                            }
                        }
                        // Chains follow the same pattern under CHAINRECORD, with the version taken
                        // from CHAIN:0, and RESTORE has cleared all chain flags just before.
                        ushort chainVersion = ((DataStruct)App.ccurrentTool.dataStructsHash["CHAIN:0"]).version;
                        foreach (CheckBox checkBox in this.chainCheckBoxList)
                        {
                            string[] chainL = checkBox.Name.Split('_');
                            if (checkBox.IsChecked == true)
                            {
                                int selectedChain = int.Parse(chainL[1]);
                                bool replace = true;
                                if (this.type == IMPORTDIALOGTYPE.IMPORT &&
                                    App.ccurrentTool.dataStructsHash["CHAIN:" + selectedChain.ToString()] != null)
                                {
                                    Dialog dialog = new Dialog(DIALOGTYPE.OK_ABBR, (string)App.mainWindow.FindResource("Dialog_Titel_1"),
                                        (string)App.mainWindow.FindResource("Chain_Element_Label_0") + " " + (selectedChain + 1).ToString() +
                                        " " + (string)App.mainWindow.FindResource("Dialog_Message_26"));
                                    this.MainGrid.IsEnabled = false;
                                    dialog.Show();
                                    this.MainGrid.IsEnabled = true;
                                    if (dialog.Result != DIALOGRESULT.OK)
                                    {
                                        replace = false;
                                    }
                                }
                                if (replace == true)
                                {
                                    DataStruct chain = (DataStruct)tool.dataStructsHash["CHAIN:" + selectedChain.ToString()];
                                    chain.parent = (DataStruct)App.ccurrentTool.dataStructsHash["CHAINRECORD"];
                                    chain.state = STATE.CHANGED;
                                    if (App.ccurrentTool.dataStructsHash["CHAIN:" + selectedChain.ToString()] != null)
                                    {
                                        App.ccurrentTool.dataStructsHash.Remove("CHAIN:" + selectedChain.ToString());
                                    }
                                    App.ccurrentTool.dataStructsHash.Add("CHAIN:" + selectedChain.ToString(), chain);
                                    chain.version = chainVersion;
                                    App.ccurrentTool.chain_record[selectedChain].numberValue = 1;
                                }
                            }
                        }


                        // Power-switch tables are copied only for MANUFACTURER or ADMINISTRATOR,
                        // or in any RESTORE. All ten CURTAB and four CURTAB_TEXT structs are
                        // replaced as a block without confirmation, each stamped with the version
                        // of the connected tool's entry 0.
                        if (this.PowerSwitchCheckBox.IsChecked == true)
                        {
                            if (App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER ||
                                App.mainFrame.runlevel == RUNLEVEL.ADMINISTRATOR ||
                                this.type == IMPORTDIALOGTYPE.RESTORE)
                            {
                                ushort curtabVersion = ((DataStruct)App.ccurrentTool.dataStructsHash["CURTAB:0"]).version;
                                for (int i = 0; i < 10; ++i)
                                {
                                    // Unlike the program, barcode and chain structs, these keep
                                    // their existing parent; only their state and version are
                                    // changed.
                                    DataStruct curtab = (DataStruct)tool.dataStructsHash["CURTAB:" + i.ToString()];
                                    curtab.state = STATE.CHANGED;
                                    if (App.ccurrentTool.dataStructsHash["CURTAB:" + i.ToString()] != null)
                                    {
                                        App.ccurrentTool.dataStructsHash.Remove("CURTAB:" + i.ToString());
                                    }
                                    App.ccurrentTool.dataStructsHash.Add("CURTAB:" + i.ToString(), curtab);
                                    curtab.version = curtabVersion;
                                }
                                ushort curtabTextVersion = ((DataStruct)App.ccurrentTool.dataStructsHash["CURTAB_TEXT:0"]).version;
                                for (int i = 0; i < 4; ++i)
                                {
                                    DataStruct curtabText = (DataStruct)tool.dataStructsHash["CURTAB_TEXT:" + i.ToString()];
                                    curtabText.state = STATE.CHANGED;
                                    if (App.ccurrentTool.dataStructsHash["CURTAB_TEXT:" + i.ToString()] != null)
                                    {
                                        App.ccurrentTool.dataStructsHash.Remove("CURTAB_TEXT:" + i.ToString());
                                    }
                                    App.ccurrentTool.dataStructsHash.Add("CURTAB_TEXT:" + i.ToString(), curtabText);
                                    curtabText.version = curtabTextVersion;
                                }
                            }
                        }

                        // Service counters are carried over only in RESTORE and only when both
                        // tools have a TOOLSTORE struct. The branch follows the connected tool's
                        // type: IXLELIN takes three TOOLSTORE counters plus PARAM_47 and PARAM_58
                        // from TOOLSETUP, TORQBEE, TORQUEFOX2 and LORVOLIN take only
                        // SERVICE_1_INTERVAL, and other types copy nothing.
                        if (this.type == IMPORTDIALOGTYPE.RESTORE &&
                            App.ccurrentTool.dataStructsHash["TOOLSTORE"] != null &&
                            tool.dataStructsHash["TOOLSTORE"] != null)
                        {
                            if (App.ccurrentTool.toolType == TOOL_TYPE.IXLELIN)
                            {
                                App.ccurrentTool.getParameter("TOOLSTORE", "COUNT_MAX_CLEAN_CHUCK").numberValue =
                                    tool.getParameter("TOOLSTORE", "COUNT_MAX_CLEAN_CHUCK").numberValue;
                                App.ccurrentTool.getParameter("TOOLSTORE", "COUNT_MAX_SERVICE").numberValue =
                                    tool.getParameter("TOOLSTORE", "COUNT_MAX_SERVICE").numberValue;
                                App.ccurrentTool.getParameter("TOOLSTORE", "COUNT_MAX_SERVICE_BLOCK").numberValue =
                                    tool.getParameter("TOOLSTORE", "COUNT_MAX_SERVICE_BLOCK").numberValue;
                                App.ccurrentTool.getParameter("TOOLSETUP", "PARAM_47").numberValue =
                                    tool.getParameter("TOOLSETUP", "PARAM_47").numberValue;
                                App.ccurrentTool.getParameter("TOOLSETUP", "PARAM_58").numberValue =
                                    tool.getParameter("TOOLSETUP", "PARAM_58").numberValue;
                            }
                            else if (App.ccurrentTool.toolType == TOOL_TYPE.TORQBEE ||
                                App.ccurrentTool.toolType == TOOL_TYPE.TORQUEFOX2 ||
                                App.ccurrentTool.toolType == TOOL_TYPE.LORVOLIN)
                            {
                                App.ccurrentTool.getParameter("TOOLSTORE", "SERVICE_1_INTERVAL").numberValue =
                                    tool.getParameter("TOOLSTORE", "SERVICE_1_INTERVAL").numberValue;
                            }
                        }
                        break;

                    case TOOL_TYPE.NIET2:
                    case TOOL_TYPE.RENRILOR:
                        // This family uses its own private structs, and importGroup leaves out any
                        // listed struct that either tool lacks. COMM copies from eleven structs:
                        // TOOLDATAB, TOOLDATAC and TOOLDATAE plus the eight structs WLANA to
                        // WLANH.
                        if (this.CommCheckBox.IsChecked == true)
                        {
                            this.importGroup("TOOLDATAB_PRIV", PARAMETER_GROUP.COMM);
                            this.importGroup("TOOLDATAC_PRIV", PARAMETER_GROUP.COMM);
                            this.importGroup("TOOLDATAE_PRIV", PARAMETER_GROUP.COMM);
                            this.importGroup("WLANA_PRIV", PARAMETER_GROUP.COMM);
                            this.importGroup("WLANB_PRIV", PARAMETER_GROUP.COMM);
                            this.importGroup("WLANC_PRIV", PARAMETER_GROUP.COMM);
                            this.importGroup("WLAND_PRIV", PARAMETER_GROUP.COMM);
                            this.importGroup("WLANE_PRIV", PARAMETER_GROUP.COMM);
                            this.importGroup("WLANF_PRIV", PARAMETER_GROUP.COMM);
                            this.importGroup("WLANG_PRIV", PARAMETER_GROUP.COMM);
                            this.importGroup("WLANH_PRIV", PARAMETER_GROUP.COMM);
                        }
                        if (this.DisplayCheckBox.IsChecked == true)
                        {
                            this.importGroup("TOOLDATAE_PRIV", PARAMETER_GROUP.DISPLAY);
                            this.importGroup("TOOLDATAB_PRIV", PARAMETER_GROUP.DISPLAY);
                            this.importGroup("TOOLDATAD_PRIV", PARAMETER_GROUP.DISPLAY);
                        }
                        if (this.CommonCheckBox.IsChecked == true)
                        {
                            this.importGroup("TOOLDATAE_PRIV", PARAMETER_GROUP.ID);
                            this.importGroup("TOOLDATAB_PRIV", PARAMETER_GROUP.ID);
                            this.importGroup("TOOLSETUP", PARAMETER_GROUP.ID);
                        }
                        if (this.DiagramCheckBox.IsChecked == true)
                        {
                            this.importGroup("TOOLDATAB_PRIV", PARAMETER_GROUP.MOVE);
                        }
                        if (this.AdjustCheckBox.IsChecked == true)
                        {
                            this.importGroup("VOLTAGEB_DATA_PRIV", PARAMETER_GROUP.ADJUST);
                        }
                        if (this.MonitorCheckBox.IsChecked == true)
                        {
                            this.importGroup("VOLTAGEA_DATA_PRIV", PARAMETER_GROUP.MONITOR);
                            this.importGroup("VOLTAGEB_DATA_PRIV", PARAMETER_GROUP.MONITOR);
                        }
                        if (this.BasicCheckBox.IsChecked == true)
                        {
                            this.importGroup("CONTROLA_DATA_PRIV", PARAMETER_GROUP.BASIC);
                            this.importGroup("CONTROLB_DATA_PRIV", PARAMETER_GROUP.BASIC);
                            this.importGroup("CONTROLC_DATA_PRIV", PARAMETER_GROUP.BASIC);
                            this.importGroup("CONTROLD_DATA_PRIV", PARAMETER_GROUP.BASIC);
                            this.importGroup("CONTROLE_DATA_PRIV", PARAMETER_GROUP.BASIC);
                            this.importGroup("CONTROLF_DATA_PRIV", PARAMETER_GROUP.BASIC);
                            // BASIC also copies the CURRENT group of all 25 CURRENT_DATA_PRIV
                            // structs, indexes 0 to 24, besides the BASIC group of the control and
                            // tool data structs.
                            for (int i = 0; i < 25; ++i)
                            {
                                this.importGroup("CURRENT_DATA_PRIV:" + i.ToString(), PARAMETER_GROUP.CURRENT);
                            }
                            this.importGroup("TOOLDATAB_PRIV", PARAMETER_GROUP.CURRENT);
                            this.importGroup("TOOLDATAC_PRIV", PARAMETER_GROUP.CURRENT);
                            this.importGroup("TOOLDATAA_PRIV", PARAMETER_GROUP.BASIC);
                            this.importGroup("TOOLDATAB_PRIV", PARAMETER_GROUP.BASIC);
                            this.importGroup("TOOLDATAC_PRIV", PARAMETER_GROUP.BASIC);
                            this.importGroup("TOOLDATAD_PRIV", PARAMETER_GROUP.BASIC);
                            this.importGroup("TOOLDATAE_PRIV", PARAMETER_GROUP.BASIC);
                        }
                        if (this.ConstCheckBox.IsChecked == true)
                        {
                            this.importGroup("TOOLDATAA_PRIV", PARAMETER_GROUP.CONST);
                        }
                        // RESTORE clears every program flag and sets only program 0 again, whereas
                        // the PROG3 family sets programs 0 and 1.
                        if (this.type == IMPORTDIALOGTYPE.RESTORE)
                        {
                            foreach (ToolBitParameter toolBitParameter in App.ccurrentTool.program_record)
                            {
                                toolBitParameter.numberValue = 0;
                            }
                            App.ccurrentTool.program_record[0].numberValue = 1;
                        }
                        // All five versions are read from index 0 of the connected tool before any
                        // struct is replaced, so every moved struct takes the connected tool's
                        // version.
                        ushort programSelectVersion = ((DataStruct)App.ccurrentTool.dataStructsHash["PROGRAM_SELECT_PRIV:0"]).version;
                        ushort measureDataVersion = ((DataStruct)App.ccurrentTool.dataStructsHash["MEASURE_DATA_PRIV:0"]).version;
                        ushort programStepVersion = ((DataStruct)App.ccurrentTool.dataStructsHash["PROGRAM_STEP_PRIV:0:0"]).version;
                        ushort windowAVersion = ((DataStruct)App.ccurrentTool.dataStructsHash["WINDOWA_PRIV:0:0"]).version;
                        ushort windowBVersion = ((DataStruct)App.ccurrentTool.dataStructsHash["WINDOWB_PRIV:0"]).version;
                        foreach (CheckBox checkBox in this.programCheckBoxList)
                        {
                            string[] progL = checkBox.Name.Split('_');
                            if (checkBox.IsChecked == true)
                            {
                                int selectedProg = int.Parse(progL[1]);
                                bool replace = true;
                                // The confirmation is keyed on PROGRAM_SELECT_PRIV and shows the
                                // number plus one, matching this family's checkbox label.
                                if (this.type == IMPORTDIALOGTYPE.IMPORT &&
                                    App.ccurrentTool.dataStructsHash["PROGRAM_SELECT_PRIV:" + selectedProg.ToString()] != null)
                                {
                                    Dialog dialog = new Dialog(DIALOGTYPE.OK_ABBR, (string)App.mainWindow.FindResource("Dialog_Titel_1"),
                                        (string)App.mainWindow.FindResource("Program_Element_Label_0") + " " + (selectedProg + 1).ToString() +
                                        " " + (string)App.mainWindow.FindResource("Dialog_Message_26"));
                                    this.MainGrid.IsEnabled = false;
                                    dialog.Show();
                                    this.MainGrid.IsEnabled = true;
                                    if (dialog.Result != DIALOGRESULT.OK)
                                    {
                                        replace = false;
                                    }
                                }
                                if (replace == true)
                                {
                                    // Each ticked program moves twelve structs, all reparented
                                    // under PROGRECORD. For program 2 the keys are
                                    // PROGRAM_SELECT_PRIV:2, MEASURE_DATA_PRIV:2, WINDOWA_PRIV:2:0
                                    // to WINDOWA_PRIV:2:3, WINDOWB_PRIV:2 and
                                    // PROGRAM_STEP_PRIV:2:0 to PROGRAM_STEP_PRIV:2:4.
                                    DataStruct programSelect =
                                        (DataStruct)tool.dataStructsHash["PROGRAM_SELECT_PRIV:" + selectedProg.ToString()];
                                    programSelect.parent = (DataStruct)App.ccurrentTool.dataStructsHash["PROGRECORD"];
                                    programSelect.state = STATE.CHANGED;
                                    if (App.ccurrentTool.dataStructsHash["PROGRAM_SELECT_PRIV:" + selectedProg.ToString()] != null)
                                    {
                                        App.ccurrentTool.dataStructsHash.Remove("PROGRAM_SELECT_PRIV:" + selectedProg.ToString());
                                    }
                                    App.ccurrentTool.dataStructsHash.Add("PROGRAM_SELECT_PRIV:" + selectedProg.ToString(), programSelect);
                                    programSelect.version = programSelectVersion;
                                    DataStruct measureData =
                                        (DataStruct)tool.dataStructsHash["MEASURE_DATA_PRIV:" + selectedProg.ToString()];
                                    measureData.parent = (DataStruct)App.ccurrentTool.dataStructsHash["PROGRECORD"];
                                    measureData.state = STATE.CHANGED;
                                    if (App.ccurrentTool.dataStructsHash["MEASURE_DATA_PRIV:" + selectedProg.ToString()] != null)
                                    {
                                        App.ccurrentTool.dataStructsHash.Remove("MEASURE_DATA_PRIV:" + selectedProg.ToString());
                                    }
                                    App.ccurrentTool.dataStructsHash.Add("MEASURE_DATA_PRIV:" + selectedProg.ToString(), measureData);
                                    measureData.version = measureDataVersion;
                                    // j serves both the window loop and the step loop, and each
                                    // loop resets it to 0.
                                    int j;
                                    for (j = 0; j < 4; ++j)
                                    {
                                        DataStruct windowA =
                                            (DataStruct)tool.dataStructsHash["WINDOWA_PRIV:" + selectedProg.ToString() + ":" + j.ToString()];
                                        windowA.parent = (DataStruct)App.ccurrentTool.dataStructsHash["PROGRECORD"];
                                        windowA.state = STATE.CHANGED;
                                        if (App.ccurrentTool.dataStructsHash["WINDOWA_PRIV:" + selectedProg.ToString() + ":" + j.ToString()] != null)
                                        {
                                            App.ccurrentTool.dataStructsHash.Remove("WINDOWA_PRIV:" + selectedProg.ToString() + ":" + j.ToString());
                                        }
                                        App.ccurrentTool.dataStructsHash.Add("WINDOWA_PRIV:" + selectedProg.ToString() + ":" + j.ToString(), windowA);
                                        windowA.version = windowAVersion;
                                    }
                                    DataStruct windowB =
                                        (DataStruct)tool.dataStructsHash["WINDOWB_PRIV:" + selectedProg.ToString()];
                                    windowB.parent = (DataStruct)App.ccurrentTool.dataStructsHash["PROGRECORD"];
                                    windowB.state = STATE.CHANGED;
                                    if (App.ccurrentTool.dataStructsHash["WINDOWB_PRIV:" + selectedProg.ToString()] != null)
                                    {
                                        App.ccurrentTool.dataStructsHash.Remove("WINDOWB_PRIV:" + selectedProg.ToString());
                                    }
                                    App.ccurrentTool.dataStructsHash.Add("WINDOWB_PRIV:" + selectedProg.ToString(), windowB);
                                    windowB.version = windowBVersion;
                                    for (j = 0; j < 5; ++j)
                                    {
                                        DataStruct programStep =
                                            (DataStruct)tool.dataStructsHash["PROGRAM_STEP_PRIV:" + selectedProg.ToString() + ":" + j.ToString()];
                                        programStep.parent = (DataStruct)App.ccurrentTool.dataStructsHash["PROGRECORD"];
                                        programStep.state = STATE.CHANGED;
                                        if (App.ccurrentTool.dataStructsHash["PROGRAM_STEP_PRIV:" + selectedProg.ToString() + ":" + j.ToString()] != null)
                                        {
                                            App.ccurrentTool.dataStructsHash.Remove("PROGRAM_STEP_PRIV:" + selectedProg.ToString() + ":" + j.ToString());
                                        }
                                        App.ccurrentTool.dataStructsHash.Add("PROGRAM_STEP_PRIV:" + selectedProg.ToString() + ":" + j.ToString(), programStep);
                                        programStep.version = programStepVersion;
                                    }
                                    // The flag is set last, as in the PROG3 family, so a program
                                    // declined at the prompt keeps its previous flag.
                                    App.ccurrentTool.program_record[selectedProg].numberValue = 1;
                                }
                            }
                        }
                        if (this.type == IMPORTDIALOGTYPE.RESTORE)
                        {
                            // PROG_EXE is checked the way STANDARD_PROGRAM is checked above: if it
                            // points at a program left unflagged, it falls back to 1. Example:
                            // PROG_EXE 5 with program 5 not restored becomes 1.
                            int prg = App.ccurrentTool.getParameter("JOB_PRIV", "PROG_EXE").numberValue;
                            if (App.ccurrentTool.program_record[prg].numberValue == 0)
                            {
                                App.ccurrentTool.getParameter("JOB_PRIV", "PROG_EXE").numberValue = 1;
                            }
                        }

                        // Barcodes of this family are moved without a new parent, stamped with the
                        // version of BARCODE_PRIV:0 and flagged in barcode_record.
                        ushort barcodePrivVersion = ((DataStruct)App.ccurrentTool.dataStructsHash["BARCODE_PRIV:0"]).version;
                        foreach (CheckBox checkBox in this.barcodeCheckBoxList)
                        {
                            string[] barL = checkBox.Name.Split('_');
                            if (checkBox.IsChecked == true)
                            {
                                int selectedBarcode = int.Parse(barL[1]);
                                bool replace = true;
                                if (this.type == IMPORTDIALOGTYPE.IMPORT &&
                                    App.ccurrentTool.dataStructsHash["BARCODE_PRIV:" + selectedBarcode.ToString()] != null)
                                {
                                    Dialog dialog = new Dialog(DIALOGTYPE.OK_ABBR, (string)App.mainWindow.FindResource("Dialog_Titel_1"),
                                        (string)App.mainWindow.FindResource("Barcode_Element_Label_1") + " " + selectedBarcode.ToString() +
                                        " " + (string)App.mainWindow.FindResource("Dialog_Message_26"));
                                    this.MainGrid.IsEnabled = false;
                                    dialog.Show();
                                    this.MainGrid.IsEnabled = true;
                                    if (dialog.Result != DIALOGRESULT.OK)
                                    {
                                        replace = false;
                                    }
                                }
                                if (replace == true)
                                {
                                    DataStruct barcode = (DataStruct)tool.dataStructsHash["BARCODE_PRIV:" + selectedBarcode.ToString()];
                                    barcode.state = STATE.CHANGED;
                                    if (App.ccurrentTool.dataStructsHash["BARCODE_PRIV:" + selectedBarcode.ToString()] != null)
                                    {
                                        App.ccurrentTool.dataStructsHash.Remove("BARCODE_PRIV:" + selectedBarcode.ToString());
                                    }
                                    App.ccurrentTool.dataStructsHash.Add("BARCODE_PRIV:" + selectedBarcode.ToString(), barcode);
                                    barcode.version = barcodePrivVersion;
                                    App.ccurrentTool.barcode_record[selectedBarcode].numberValue = 1;
                                }
                            }
                        }

                        // Every ticked chain replaces the single JOB_PRIV struct as a whole, and
                        // the chain index only decides which chain_record flag is set, so several
                        // ticked chains move the same struct more than once.
                        ushort jobVersion = ((DataStruct)App.ccurrentTool.dataStructsHash["JOB_PRIV"]).version;
                        foreach (CheckBox checkBox in this.chainCheckBoxList)
                        {
                            string[] chainL = checkBox.Name.Split('_');
                            if (checkBox.IsChecked == true)
                            {
                                int selectedChain = int.Parse(chainL[1]);
                                bool replace = true;
                                if (this.type == IMPORTDIALOGTYPE.IMPORT &&
                                    App.ccurrentTool.dataStructsHash["JOB_PRIV:" + selectedChain.ToString()] != null)
                                {
                                    Dialog dialog = new Dialog(DIALOGTYPE.OK_ABBR, (string)App.mainWindow.FindResource("Dialog_Titel_1"),
                                        (string)App.mainWindow.FindResource("Chain_Element_Label_0") + " " + 
										(string)App.mainWindow.FindResource("Dialog_Message_26"));
                                    this.MainGrid.IsEnabled = false;
                                    dialog.Show();
                                    this.MainGrid.IsEnabled = true;
                                    if (dialog.Result != DIALOGRESULT.OK)
                                    {
                                        replace = false;
                                    }
                                }
                                if (replace == true)
                                {
                                    DataStruct chain = (DataStruct)tool.dataStructsHash["JOB_PRIV"];
                                    chain.state = STATE.CHANGED;
                                    if (App.ccurrentTool.dataStructsHash["JOB_PRIV"] != null)
                                    {
                                        App.ccurrentTool.dataStructsHash.Remove("JOB_PRIV");
                                    }
                                    App.ccurrentTool.dataStructsHash.Add("JOB_PRIV", chain);
                                    chain.version = jobVersion;
                                    App.ccurrentTool.chain_record[selectedChain].numberValue = 1;
                                }
                            }
                        }

                        // For this family the power-switch copy has no runlevel or restore test:
                        // all 25 CURRENT_DATA_PRIV structs are replaced and stamped with the
                        // version of entry 0, after the BASIC copy above may already have written
                        // their CURRENT group.
                        if (this.PowerSwitchCheckBox.IsChecked == true)
                        {
                            ushort toolDialogDataVersion = ((DataStruct)App.ccurrentTool.dataStructsHash["CURRENT_DATA_PRIV:0"]).version;
                            for (int i = 0; i < 25; ++i)
                            {
                                DataStruct toolDialogData = (DataStruct)tool.dataStructsHash["CURRENT_DATA_PRIV:" + i.ToString()];
                                toolDialogData.state = STATE.CHANGED;
                                if (App.ccurrentTool.dataStructsHash["CURRENT_DATA_PRIV:" + i.ToString()] != null)
                                {
                                    App.ccurrentTool.dataStructsHash.Remove("CURRENT_DATA_PRIV:" + i.ToString());
                                }
                                App.ccurrentTool.dataStructsHash.Add("CURRENT_DATA_PRIV:" + i.ToString(), toolDialogData);
                                toolDialogData.version = toolDialogDataVersion;
                            }
                        }
                        break;

                    case TOOL_TYPE.MV3:
                        // MV3 imports only through CommonCheckBox: its ADJUST values every time,
                        // and TOOL_TEXT_VALUES_MV3 only during RESTORE.
                        if (this.CommonCheckBox.IsChecked == true)
                        {
                            this.importGroup("TOOL_VALUES_MV3", PARAMETER_GROUP.ADJUST);
                            if (this.type == IMPORTDIALOGTYPE.RESTORE)
                            {
                                this.importGroup("TOOL_TEXT_VALUES_MV3", PARAMETER_GROUP.ADJUST);
                            }
                        }
                        break;

                    case TOOL_TYPE.SHORTY:
                        // SHORTY copies the ID group of the three BUMBLE_VALUE structs; RESTORE
                        // adds their ADJUST group and the BASIC group of BUMBLE_TEXT.
                        if (this.CommonCheckBox.IsChecked == true)
                        {
                            this.importGroup("BUMBLE_VALUE_0", PARAMETER_GROUP.ID);
                            this.importGroup("BUMBLE_VALUE_1", PARAMETER_GROUP.ID);
                            this.importGroup("BUMBLE_VALUE_2", PARAMETER_GROUP.ID);
                            if (this.type == IMPORTDIALOGTYPE.RESTORE)
                            {
                                this.importGroup("BUMBLE_VALUE_0", PARAMETER_GROUP.ADJUST);
                                this.importGroup("BUMBLE_VALUE_1", PARAMETER_GROUP.ADJUST);
                                this.importGroup("BUMBLE_VALUE_2", PARAMETER_GROUP.ADJUST);
                                this.importGroup("BUMBLE_TEXT", PARAMETER_GROUP.BASIC);
                            }
                        }
                        break;
                    case TOOL_TYPE.TCB:
                        // TCB reads the aggregate AllSettingsCheckBox, which the constructor binds
                        // to COMMON and DISPLAY, because its individual setting checkboxes are
                        // hidden.
                        if (this.AllSettingsCheckBox.IsChecked == true)
                        {
                            this.importGroup("RF868SETUP", PARAMETER_GROUP.COMM);
                            this.importGroup("WLANSETUP", PARAMETER_GROUP.COMM);
                        }
                        break;
                    default:
                        // A tool type outside every case copies nothing and only writes a trace
                        // line.
                        Trace.WriteLine("Fehler beim Importieren, Werkzeugtyp unbekannt");
                        break;
                }
            }
            catch
            {
                // Any exception from a lookup, cast or parse ends the whole import here with only
                // a trace line; earlier steps stay applied and Result remains OK.
                Trace.WriteLine("Fehler beim Importieren");
            }
		}

		private void Abort_Button_Click(object sender, RoutedEventArgs e)
		{
			// Abort only reports OK_ABBR and releases the frame. Any record flags the constructor
			// cleared on the loaded tool stay cleared.
			this.Result = DIALOGRESULT.OK_ABBR;
            this.frame.Continue = false;
		}

		private void CheckBox_Click(object sender, RoutedEventArgs e)
		{
			string cbName = ((CheckBox)sender).Name;
		}
	}
}
