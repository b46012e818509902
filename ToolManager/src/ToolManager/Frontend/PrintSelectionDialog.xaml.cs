/*
 * Builds and runs a blocking in-window dialog that lets the user choose between printing the
 * current view and printing selected parts of a tool's setup: settings groups, tool info, power
 * switch, and individual programs, barcodes and chains. The constructor reads the tool's type,
 * firmware parameters and the application runlevel to decide which checkboxes exist and are
 * visible, and may zero entries in the tool's program, barcode and chain records. It then creates
 * one checkbox per record entry whose numberValue is 1, and ties groups of boxes to their "all"
 * boxes through MultiBindings. Show pushes a nested dispatcher frame that the OK and abort
 * handlers end. On OK, the choices go into App.printSetupElements, and the record entries of
 * unticked boxes are set to 0.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Markup;
using toolmanager.Parameter;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaktionslogik für PrintSelectionDialog.xaml
    /// </summary>

    public partial class PrintSelectionDialog : UserControl, IComponentConnector
    {
        /// <summary>
        /// Property DialogResult
        /// </summary>
        public DIALOGRESULT Result { get; set; }

        /// <summary>
        /// False when the current view is to be printed; set true by the OK handler only when the
        /// current-view box is not ticked.
        /// </summary>
        public bool PrintAll { get; set; }

        /// <summary>
        /// The tool whose records this dialog reads, and whose program, barcode and chain entries
        /// it zeroes both while it is built and on OK.
        /// </summary>
        private Parameter.Tool tool;
        /// <summary>
        /// Per-program checkboxes in ascending record index order; the OK handler walks this list
        /// to find unticked programs.
        /// </summary>
        private List<CheckBox> programCheckBoxList;
        private List<CheckBox> barcodeCheckBoxList;
        private List<CheckBox> chainCheckBoxList;

        /// <summary>
        /// Created by Show and ended by the OK and abort handlers through Continue = false; those
        /// handlers need Show to have run first.
        /// </summary>
        private DispatcherFrame frame;


        public PrintSelectionDialog()
        {
            this.InitializeComponent();
        }



        /// <summary>
        /// contructor 
        /// </summary>
        /// <param name="tool">reference to an tool</param>
        public PrintSelectionDialog(ref Parameter.Tool tool):this()
        {
            // The record lists must be allocated before the build loops below add checkboxes to
            // them.
            this.tool = tool;
            programCheckBoxList = new List<CheckBox>();
            barcodeCheckBoxList = new List<CheckBox>();
            chainCheckBoxList = new List<CheckBox>();


            // Restores the last page-layout choice by simulating a click on the matching canvas;
            // the handler uses only the sender, so null event args are fine. For 3 or any other
            // value, no handler runs and the highlight rectangles stay as the markup sets them.
            switch (App.configuration.printElementsOnPage)
            {
                case 1: Canvas_MouseDown(Canvas1_1, null); break;
                case 2: Canvas_MouseDown(Canvas2_1, null); break;
                case 4: Canvas_MouseDown(Canvas4_1, null); break;
                case 8: Canvas_MouseDown(Canvas8_1, null); break;
                case 3: break;
                default: break;
            }


            //////////////////////////   display elements visibility and bindings



            //Common
            MultiBinding allSettingsBind = new MultiBinding();
            // Each MultiBinding gathers the IsChecked of one group of boxes and later drives the
            // matching "all" checkbox; bindings are added as boxes are created, and each converter
            // gets its count only at the end.
            MultiBinding allProgramsBind = new MultiBinding();
            MultiBinding allBarcodesBind = new MultiBinding();
            MultiBinding allChainsBind = new MultiBinding();
            MultiBinding toolSetupBind = new MultiBinding();


            // Common settings
            Binding commonBind = new Binding("IsChecked");
            commonBind.Source = CommonCheckBox;
            allSettingsBind.Bindings.Add(commonBind);
            Binding adjustBind = new Binding("IsChecked");
            adjustBind.Source = ManagmentCheckBox;
            allSettingsBind.Bindings.Add(adjustBind);
            Binding monitorBind = new Binding("IsChecked");
            monitorBind.Source = DisplayCheckBox;
            allSettingsBind.Bindings.Add(monitorBind);


            // At these runlevels the current-view box cannot be clicked and the setup panel is
            // hidden; since the constructor ends by ticking the current view, only the current
            // view can be printed.
            if (App.mainFrame.runlevel == RUNLEVEL.TOOLMANAGER ||
                App.mainFrame.runlevel == RUNLEVEL.GAUGING ||
                App.mainFrame.runlevel == RUNLEVEL.NET_ADMINISTRATOR ||
                App.mainFrame.runlevel == RUNLEVEL.SERVICE)
            {
                this.actualView.IsHitTestVisible = false;
                this.ToolSetupStackPanel.Visibility = Visibility.Collapsed;
            }

            // Type specific stuff
            switch (tool.toolType)
            {
                case TOOL_TYPE.PROG3:
                case TOOL_TYPE.TORQBEE:
                case TOOL_TYPE.ACCUTOOL:
                case TOOL_TYPE.PROG5:
                case TOOL_TYPE.IXLELIN:
                case TOOL_TYPE.TORQUEFOX2:
                case TOOL_TYPE.OPTIBLIND:
                case TOOL_TYPE.PANASONIC:

                    // The text of TOOLCONFIG/TOOL_TYPE is passed through ToolInfo.calcType; if
                    // that throws, tcs stays empty and the "L" branch below is not taken.
                    string tcs = "";
                    try
                    {
                        tcs = ToolInfo.calcType(this.tool.getParameter("TOOLCONFIG", "TOOL_TYPE").textValue);
                    }
                    catch { }

                    //hide comminication and diagram for Torqbee small and Panasonic small
                    if ((this.tool.toolType == TOOL_TYPE.TORQBEE || this.tool.toolType == TOOL_TYPE.PANASONIC) &&
                        tcs == "L" && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
                    {
                        //hide programs
                        if (tool.program_record.Count == 100)
                        {
                            // Keeps program records 0 and 1 and sets numberValue to 0 for indices
                            // 2 to 99, so the checkbox loop further down creates boxes for at most
                            // those two programs. This changes the tool's own records, not a copy
                            // of them.
                            for (int i = 0; i < 100; i++)
                            {
                                if (i >= 2)
                                {
                                    tool.program_record[i].numberValue = 0;
                                }
                            }
                        }
                        //hide barcodes
                        if (tool.barcode_record.Count == 100)
                        {
                            // Zeroes every barcode entry, so no barcode box is created and the
                            // barcodes panel is collapsed later because its list stays empty.
                            for (int i = 0; i < 100; i++)
                            {
                                tool.barcode_record[i].numberValue = 0;
                            }
                        }
                        //hide chains
                        if (tool.chain_record.Count == 10)
                        {
                            for (int i = 0; i < 10; i++)
                            {
                                tool.chain_record[i].numberValue = 0;
                            }
                        }
                        // For this reduced case, communication and diagram boxes are hidden and
                        // not added to the all-settings binding.
                        CommCheckBox.Visibility = Visibility.Collapsed;
                        DiagramCheckBox.Visibility = Visibility.Collapsed;
                    }
                    else if (App.mainFrame.runlevel == RUNLEVEL.ADMINISTRATOR || App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER )
                    {
                        // Administrator and manufacturer runlevels get communication and diagram
                        // boxes counted in the all-settings group; a manufacturer always reaches
                        // this branch, because the branch above excludes that runlevel.
                        Binding commuBind = new Binding("IsChecked");
                        commuBind.Source = CommCheckBox;
                        allSettingsBind.Bindings.Add(commuBind);
                        Binding diagrBind = new Binding("IsChecked");
                        diagrBind.Source = DiagramCheckBox;
                        allSettingsBind.Bindings.Add(diagrBind);
                    }
                    else
                    {
                        CommCheckBox.Visibility = Visibility.Collapsed;
                        DiagramCheckBox.Visibility = Visibility.Collapsed;
                    }
                    if (App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER)
                    {

                        // Manufacturer settings
                        Binding adjBind = new Binding("IsChecked");
                        // Four manufacturer-only setting boxes join the group here, so the
                        // all-settings converter count is larger for manufacturers; for example, a
                        // full-size tool at MANUFACTURER gives 3 + 2 + 4 = 9 sources.
                        adjBind.Source = AdjustCheckBox;
                        allSettingsBind.Bindings.Add(adjBind);
                        Binding monBind = new Binding("IsChecked");
                        monBind.Source = MonitorCheckBox;
                        allSettingsBind.Bindings.Add(monBind);
                        Binding basicBind = new Binding("IsChecked");
                        basicBind.Source = BasicCheckBox;
                        allSettingsBind.Bindings.Add(basicBind);
                        Binding specialBind = new Binding("IsChecked");
                        specialBind.Source = SpecialTypeCheckBox;
                        allSettingsBind.Bindings.Add(specialBind);
                        // The power switch panel is shown only when CUR_TAB_PRESENT is nonzero;
                        // the OK handler counts the power switch box only while this panel is
                        // visible.
                        if (this.tool.getParameter("TOOLCONFIG", "CUR_TAB_PRESENT").numberValue != 0)
                        {
                            PowerSwitchPanel.Visibility = Visibility.Visible; 
                        }
                        else
                        {
                            PowerSwitchPanel.Visibility = Visibility.Collapsed;
                        }
                    }
                    else
                    {
                        // Outside the manufacturer runlevel the restore section and the power
                        // switch panel are hidden for these types.
                        RestoreStackPanel.Visibility = Visibility.Collapsed;
                        PowerSwitchPanel.Visibility = Visibility.Collapsed;
                    }
                    // PID & spindle not part of P3 tools for now
                    SpindleCheckBox.Visibility = Visibility.Collapsed;
                    // Spindle and PID boxes are hidden for this group of types and never join the
                    // all-settings binding here.
                    PIDCheckBox.Visibility = Visibility.Collapsed;
                    break;

                case TOOL_TYPE.NIET2:
                case TOOL_TYPE.RENRILOR:
                    // If firmware is old, hide programs and barcodes for riv tools
                    int firmware = tool.getParameter("TOOLDATAE_PRIV", "CURRENT_SWITCH_F").numberValue;

                    // Worked cases: firmware 30 matches because 30 % 3 is 0, 16 matches
                    // explicitly, and 17 matches neither test, so the normal branch runs. A
                    // manufacturer never takes the reduced branch.
                    if ((firmware % 3 == 0 || firmware == 16 || firmware == 46 || firmware == 76) && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
                    {
                        //hide programs
                        if (tool.program_record.Count == 100)
                        {
                            for (int i = 0; i < 100; i++)
                            {
                                // Unlike the group above, only program record 0 survives here;
                                // indices 1 to 99 are zeroed.
                                if (i >= 1)
                                {
                                    tool.program_record[i].numberValue = 0;
                                }
                            }
                        }
                        //hide barcodes
                        if (tool.barcode_record.Count == 100)
                        {
                            for (int i = 0; i < 100; i++)
                            {
                                tool.barcode_record[i].numberValue = 0;
                            }
                        }
                        //hide chains
                        if (tool.chain_record.Count == 10)
                        {
                            for (int i = 0; i < 10; i++)
                            {
                                tool.chain_record[i].numberValue = 0;
                            }
                        }
                        CommCheckBox.Visibility = Visibility.Collapsed;
                        DiagramCheckBox.Visibility = Visibility.Collapsed;
                    }
                    else
                    {
                        // In this group the communication and diagram boxes join the all-settings
                        // binding at any runlevel once the firmware test fails, not only for
                        // administrators.
                        Binding commuBind = new Binding("IsChecked");
                        commuBind.Source = CommCheckBox;
                        allSettingsBind.Bindings.Add(commuBind);
                        Binding diagrBind = new Binding("IsChecked");
                        diagrBind.Source = DiagramCheckBox;
                        allSettingsBind.Bindings.Add(diagrBind);
                    }
                    if (App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER)
                    {
                        // Manufacturer settings
                        Binding adjBind = new Binding("IsChecked");
                        // Manufacturer settings for this group include PID and spindle, so the
                        // count is 3 + 2 + 5 = 10 when communication and diagram are also bound.
                        adjBind.Source = AdjustCheckBox;
                        allSettingsBind.Bindings.Add(adjBind);
                        Binding monBind = new Binding("IsChecked");
                        monBind.Source = MonitorCheckBox;
                        allSettingsBind.Bindings.Add(monBind);
                        Binding basicBind = new Binding("IsChecked");
                        basicBind.Source = BasicCheckBox;
                        allSettingsBind.Bindings.Add(basicBind);
                        Binding pidBind = new Binding("IsChecked");
                        pidBind.Source = PIDCheckBox;
                        allSettingsBind.Bindings.Add(pidBind);
                        Binding spindleBind = new Binding("IsChecked");
                        spindleBind.Source = SpindleCheckBox;
                        allSettingsBind.Bindings.Add(spindleBind);
                    }
                    else
                    {
                        // Only the restore section is hidden here; PowerSwitchPanel keeps the
                        // visibility the markup gives it for these types.
                        RestoreStackPanel.Visibility = Visibility.Collapsed;
                    }
                    // Special Type not part of riv tool
                    SpecialTypeCheckBox.Visibility = Visibility.Collapsed;
                    // The special type box is hidden for this group at every runlevel and is never
                    // bound into the all-settings group.
                    break;

                case TOOL_TYPE.TCB:
                case TOOL_TYPE.MV3:
                case TOOL_TYPE.SHORTY:
                case TOOL_TYPE.TC_SMALL:
                    // These types get the same restriction as the limited runlevels: only the
                    // current view can be printed.
                    this.actualView.IsHitTestVisible = false;
                    this.ToolSetupStackPanel.Visibility = Visibility.Collapsed;
                    break;
                default:
                    break;
            }

            //PROGRAMMS

            // Do something for every program
            if (tool.program_record.Count == 100)
            {
                for (int i = 0; i < 100; i++)
                {

                    if (tool.program_record[i].numberValue == 1)
                    {
                        StackPanel sp = new StackPanel();
                        sp.Orientation = Orientation.Horizontal;

                        //Make Checkbox for program i visible
                        CheckBox cb = new CheckBox();
                        cb.Width = 150;
                        // The record index after the underscore is what the OK handler parses
                        // back, e.g. "programCheckBox_12" maps to program_record[12].
                        cb.Name = "programCheckBox_" + i;
                        cb.Click += new RoutedEventHandler(CheckBox_Click);

                        //Name program i
                        TextBlock tb = new TextBlock();
                        switch (tool.toolType)
                        {
                            case TOOL_TYPE.PROG3:
                            case TOOL_TYPE.TORQBEE:
                            case TOOL_TYPE.ACCUTOOL:
                            case TOOL_TYPE.PROG5:
                            case TOOL_TYPE.IXLELIN:
                            case TOOL_TYPE.TORQUEFOX2:
                            case TOOL_TYPE.OPTIBLIND:
                            case TOOL_TYPE.PANASONIC:
                                // These types label programs from 0, while NIET2 and RENRILOR
                                // label from i + 1. In both cases the record index and checkbox
                                // name use i.
                                cb.Content = (string)(App.mainWindow.FindResource("Program_Element_Label_0")) + " " + i + ":";
                                // When program 0 exists and compareFWVersion against
                                // releaseProgramsVersion is negative, its name comes from a fixed
                                // resource rather than from the PROGFLOW data struct.
                                if (i == 0 && tool.compareFWVersion(tool.releaseProgramsVersion) < 0)
                                {
                                    tb.Text = (string)(App.mainWindow.FindResource("Program0_Name"));
                                }
                                else
                                {
                                    tb.Text = ((DataStruct)(tool.dataStructsHash["PROGFLOW:" + i])).
                                                getGuiParameter("PROGRAM_NAME").textValue;
                                }
                                // The IXLELIN program 0 checkbox is hidden but stays in the list
                                // and in the binding, so it still counts toward all programs.
                                if (tool.toolType == TOOL_TYPE.IXLELIN && i == 0)
                                {
                                    cb.Visibility = Visibility.Collapsed;
                                }
                                break;
                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                                // This group shows one-based numbers, so record 0 is labelled 1;
                                // the checkbox name still carries the zero-based index.
                                cb.Content = (string)(App.mainWindow.FindResource("Program_Element_Label_0")) + " " + (i + 1) + ":";
                                tb.Text = ((DataStruct)(tool.dataStructsHash["PROGRAM_SELECT_PRIV:" + i])).
                                                getGuiParameter("PROGRAM_DESCRIPTION").textValue;
                                break;
                            default:
                                break;
                        }

                        //Insert into Gui, bind checkbox to all progs checkbox
                        sp.Children.Add(cb);
                        sp.Children.Add(tb);
                        // Every created box, including a collapsed one, is added to the
                        // all-programs group and to the list, so the converter count equals the
                        // list size.
                        Binding bind = new Binding("IsChecked");
                        bind.Source = cb;
                        allProgramsBind.Bindings.Add(bind);
                        this.ProgramsStackPanel.Children.Add(sp);


                        //List for Binding all to all Programs CheckBox
                        programCheckBoxList.Add(cb);
                    }
                }


                // With programs 0 and 1 both present, they are the first two list entries, since
                // boxes are added in index order. For this firmware case the program 0 box then
                // copies program 1's checked state through a binding.
                if (tool.program_record[0].numberValue == 1 && tool.program_record[1].numberValue == 1 && tool.compareFWVersion(tool.releaseProgramsVersion) < 0)
                {
                    Binding bind = new Binding("IsChecked");
                    bind.Source = programCheckBoxList[1];
                    programCheckBoxList[0].SetBinding(CheckBox.IsCheckedProperty, bind);
                }
            }


            //CHECK BOXES

            // Do something for every Barcode
            if (tool.barcode_record.Count == 100)
            {
                // Barcode rows mirror the program rows, but their text block stays empty; only
                // numberValue 1 entries get a box.
                for (int i = 0; i < 100; i++)
                {
                    if (tool.barcode_record[i].numberValue == 1)
                    {
                        StackPanel sp = new StackPanel();
                        sp.Orientation = Orientation.Horizontal;

                        //Make Checkbox for Barcode i visible
                        CheckBox cb = new CheckBox();
                        cb.Width = 150;
                        switch (tool.toolType)
                        {
                            case TOOL_TYPE.PROG3:
                            case TOOL_TYPE.TORQBEE:
                            case TOOL_TYPE.ACCUTOOL:
                            case TOOL_TYPE.PROG5:
                            case TOOL_TYPE.IXLELIN:
                            case TOOL_TYPE.TORQUEFOX2:
                            case TOOL_TYPE.OPTIBLIND:
                            case TOOL_TYPE.PANASONIC:
                                cb.Content = (string)(App.mainWindow.FindResource("Barcode_Element_Label_1")) + " " + i;
                                break;
                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                                // This group numbers barcodes from 1 in the label, while the name
                                // keeps the zero-based index.
                                cb.Content = (string)(App.mainWindow.FindResource("Barcode_Element_Label_1")) + " " + (i+1);
                                break;
                            default:
                                break;
                        }
                        // Name suffix is the record index, which the OK handler parses back.
                        cb.Name = "barcodeCheckBox_" + i;
                        cb.Click += new RoutedEventHandler(CheckBox_Click);

                        //Name barcode i
                        TextBlock tb = new TextBlock();
                        tb.Text = "";

                        //Insert into Gui, add one to the count, bind checkbox to all barcodes checkbox
                        sp.Children.Add(cb);
                        sp.Children.Add(tb);
                        Binding bind = new Binding("IsChecked");
                        bind.Source = cb;
                        allBarcodesBind.Bindings.Add(bind);

                        // The list of barcode boxes decides later whether the barcode section is
                        // shown at all.
                        this.BarcodesStackPanel.Children.Add(sp);

                        //List for Binding all to all Barcodes CheckBox
                        barcodeCheckBoxList.Add(cb);
                    }
                }
            }

            //CHAINS
            if (tool.chain_record.Count == 10)
            {
                // Chains are built only when the record list has exactly 10 entries.
                for (int i = 0; i < 10; i++)
                {
                    if (tool.chain_record[i].numberValue == 1)
                    {
                        StackPanel sp = new StackPanel();
                        sp.Orientation = Orientation.Horizontal;

                        //Make Checkbox for Chain i visible
                        CheckBox cb = new CheckBox();
                        cb.Width = 150;
                        switch (tool.toolType)
                        {
                            case TOOL_TYPE.PROG3:
                            case TOOL_TYPE.TORQBEE:
                            case TOOL_TYPE.ACCUTOOL:
                            case TOOL_TYPE.PROG5:
                            case TOOL_TYPE.IXLELIN:
                            case TOOL_TYPE.TORQUEFOX2:
                            case TOOL_TYPE.OPTIBLIND:
                            case TOOL_TYPE.PANASONIC:
                                cb.Content = (string)(App.mainWindow.FindResource("Chain_Element_Label_0")) + " " + i;
                                break;
                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                                // For this group the chain label carries no number, so several
                                // present chains would show the same text.
                                cb.Content = (string)(App.mainWindow.FindResource("Chain_Element_Label_0"));
                                break;
                            default:
                                break;
                        }
                        // Name suffix is the record index, which the OK handler parses back.
                        cb.Name = "chainCheckBox_" + i;
                        cb.Click += new RoutedEventHandler(CheckBox_Click);

                        //Chain i
                        TextBlock tb = new TextBlock();
                        tb.Text = "";

                        //Insert into Gui, add one to the count, bind checkbox to all chains checkbox
                        sp.Children.Add(cb);
                        sp.Children.Add(tb);
                        Binding bind = new Binding("IsChecked");
                        bind.Source = cb;
                        allChainsBind.Bindings.Add(bind);

                        this.ChainsStackPanel.Children.Add(sp);

                        //List for Binding all to all Chains CheckBox
                        chainCheckBoxList.Add(cb);
                    }
                }
            }

            //Set bindings
            allSettingsBind.Converter = new progsToAllProgs(allSettingsBind.Bindings.Count);
            this.AllSettingsCheckBox.SetBinding(CheckBox.IsCheckedProperty, allSettingsBind);

            // Unlike barcodes and chains, the programs group is bound even when no program box
            // exists, and its section stays visible.
            allProgramsBind.Converter = new progsToAllProgs(programCheckBoxList.Count);
            this.AllProgramsCheckBox.SetBinding(CheckBox.IsCheckedProperty, allProgramsBind);

            // A section with no boxes is collapsed and its "all" box gets no binding.
            if (barcodeCheckBoxList.Count != 0)
            {
                allBarcodesBind.Converter = new progsToAllProgs(barcodeCheckBoxList.Count);
                this.AllBarcodesCheckBox.SetBinding(CheckBox.IsCheckedProperty, allBarcodesBind);
            }
            else
            {
                this.BarcodesBigStackPanel.Visibility = Visibility.Collapsed;
            }

            if (chainCheckBoxList.Count != 0)
            {
                allChainsBind.Converter = new progsToAllProgs(chainCheckBoxList.Count);
                this.AllChainsCheckBox.SetBinding(CheckBox.IsCheckedProperty, allChainsBind);
            }
            else
            {
                this.ChainsBigStackPanel.Visibility = Visibility.Collapsed;
            }

            //Possibility to select only settings
            Binding toolSetupInfoBind = new Binding("IsChecked");
            toolSetupInfoBind.Source = this.ToolInfoCheckBox;
            toolSetupBind.Bindings.Add(toolSetupInfoBind);
            Binding toolSetupSettingsBind = new Binding("IsChecked");
            toolSetupSettingsBind.Source = this.AllSettingsCheckBox;
            toolSetupBind.Bindings.Add(toolSetupSettingsBind);
            Binding toolSetupProgramsBind = new Binding("IsChecked");
            toolSetupProgramsBind.Source = this.AllProgramsCheckBox;
            toolSetupBind.Bindings.Add(toolSetupProgramsBind);
            Binding toolSetupBarcodesBind = new Binding("IsChecked");
            toolSetupBarcodesBind.Source = this.AllBarcodesCheckBox;
            toolSetupBind.Bindings.Add(toolSetupBarcodesBind);
            Binding toolSetupChainsBind = new Binding("IsChecked");
            toolSetupChainsBind.Source = this.AllChainsCheckBox;
            toolSetupBind.Bindings.Add(toolSetupChainsBind);

            Binding toolSetupPowerSwitchBind = new Binding("IsChecked");
            toolSetupPowerSwitchBind.Source = this.PowerSwitchCheckBox;
            toolSetupBind.Bindings.Add(toolSetupPowerSwitchBind);


            // The count is 6 in every case, since exactly six bindings are added above.
            toolSetupBind.Converter = new progsToAllProgs(toolSetupBind.Bindings.Count);
            this.ToolAllCheckBox.SetBinding(CheckBox.IsCheckedProperty, toolSetupBind);


            // Starts in current-view mode; the OK handler then leaves records and
            // printSetupElements untouched unless the user unticks it.
            this.PrintAll = false;
            this.actualView.IsChecked = true;
        }


        /// <summary>
        /// Shows the Window and blocks until user press OK or Cancel
        /// </summary>t
        public void Show()
        {
            // The frame must exist before the control becomes visible, because the OK and abort
            // handlers end it.
            this.frame = new DispatcherFrame();
            App.mainWindow.MainGrid.Children.Add(this);
            bool tmp = App.mainFrame.backGroundView;
            // The previous background-view flag is kept and restored after the frame ends.
            App.mainFrame.backGroundView = true;
            // PushFrame blocks until the frame is disabled
            Dispatcher.PushFrame(this.frame);
            // Runs only after a button handler sets frame.Continue to false; the control is then
            // hidden and removed from the main grid.
            this.Visibility = Visibility.Collapsed;
            App.mainWindow.MainGrid.Children.Remove(this);
            App.mainFrame.backGroundView = tmp;
        }
        
        /// <summary>
        /// pressOkButton()
        /// </summary>
        public void pressOkButton()
        {
            // Lets code outside the dialog confirm it; the handler ignores its arguments, so nulls
            // are fine, but Show must already have created the frame.
            this.Ok_Button_Click(null, null);
        }



        private void Ok_Button_Click(object sender, RoutedEventArgs e)
        {
            // In current-view mode only PrintAll is set to false; the records and
            // App.printSetupElements are not written.
            if (this.actualView.IsChecked == true)
            {
                this.PrintAll = false;
            }
            else
            {
                // print all other
                this.PrintAll = true;

                try
                {
                    // A fresh 14-slot array replaces any earlier selection, so every slot starts
                    // false and only ticked boxes set theirs.
                    App.printSetupElements = new bool[14];

                    if (this.CommonCheckBox.IsChecked == true)
                    {
                        App.printSetupElements[0] = true;
                    }
                    if (this.ManagmentCheckBox.IsChecked == true)
                    {
                        App.printSetupElements[1] = true;
                    }
                    if (this.DisplayCheckBox.IsChecked == true)
                    {
                        App.printSetupElements[2] = true;
                    }
                    if (this.CommCheckBox.IsChecked == true)
                    {
                        App.printSetupElements[3] = true;
                    }
                    if (this.DiagramCheckBox.IsChecked == true)
                    {
                        App.printSetupElements[4] = true;
                    }


                    // Manufacturer-only slots are set only at that runlevel, so a box left ticked
                    // from the markup has no effect at lower runlevels.
                    if (this.AdjustCheckBox.IsChecked == true && App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER)
                    {
                        App.printSetupElements[5] = true;
                    }

                    if (this.MonitorCheckBox.IsChecked == true && App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER)
                    {
                        App.printSetupElements[6] = true;
                    }
                    if (this.BasicCheckBox.IsChecked == true && App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER)
                    {
                        App.printSetupElements[7] = true;
                    }

                    if (this.ToolInfoCheckBox.IsChecked == true)
                    {
                        App.printSetupElements[9] = true;
                    }

                    if (this.SpecialTypeCheckBox.IsChecked == true && App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER)
                    {
                        App.printSetupElements[10] = true;
                    }
                    if (this.PIDCheckBox.IsChecked == true&& App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER)
                    {
                        App.printSetupElements[11] = true;
                    }
                    if (this.SpindleCheckBox.IsChecked == true && App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER)
                    {
                        App.printSetupElements[12] = true;
                    }
                    

                    // The power switch counts only while its panel is visible, which the
                    // constructor allows only for the first type group with CUR_TAB_PRESENT
                    // nonzero, or as the markup sets it.
                    if (this.PowerSwitchCheckBox.IsChecked == true && this.PowerSwitchPanel.Visibility == Visibility.Visible)
                    {
                        App.printSetupElements[13] = true;
                    }

                    //remove all not checked programs

                    foreach (CheckBox cb in programCheckBoxList)
                    {
                        // Splitting "barcodeCheckBox_7" on '_' gives the index 7 as the second
                        // part, since the prefixes hold no underscore.
                        string[] cb_name_array = cb.Name.Split('_');
                        // Only an explicit false zeroes the record; a null (indeterminate) box
                        // keeps its entry.
                        if (cb.IsChecked == false)
                        {
                            int progNr = int.Parse(cb_name_array[1]);
                            tool.program_record[progNr].numberValue = 0;
                        }
                    }

                    //remove all not checked barcodes
                    foreach (CheckBox cb in barcodeCheckBoxList)
                    {
                        string[] cb_name_array = cb.Name.Split('_');
                        if (cb.IsChecked == false)
                        {
                            int barcodeNr = int.Parse(cb_name_array[1]);
                            tool.barcode_record[barcodeNr].numberValue = 0;
                        }
                    }

                    //remove all not checked chains
                    foreach (CheckBox cb in chainCheckBoxList)
                    {
                        string[] cb_name_array = cb.Name.Split('_');
                        if (cb.IsChecked == false)
                        {
                            int chainNr = int.Parse(cb_name_array[1]);
                            tool.chain_record[chainNr].numberValue = 0;
                        }
                    }
                }
                catch
                {
                    // An exception at any point ends the selection early: slots and records
                    // already written stay, and the dialog still closes with OK.
                    Trace.WriteLine("Fehler Druck-Auswahl");
                }

            }

            // Exit Dialog
            this.Result = DIALOGRESULT.OK;

            // Ending the frame makes PushFrame in Show return, which removes the dialog.
            this.frame.Continue = false;
        }




        private void Abort_Button_Click(object sender, RoutedEventArgs e)
        {
            // Abort leaves PrintAll, App.printSetupElements and the tool records as they were, and
            // ends the frame.
            this.Result = DIALOGRESULT.OK_ABBR;
            this.frame.Continue = false;
        }


        /*Click an den Bereich einer Dropdownliste*/
        private void Canvas_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //Name des Sender Canvas, um zu erfahren auf welcher Dropdownliste geklickt wurde
            Canvas canvasSenderName = (Canvas)sender;

            // All four highlights are cleared first, so exactly one is shown for a known canvas
            // name; an unknown name leaves all hidden and the configuration unchanged.
            this.Rect1_1.Visibility = Visibility.Collapsed;
            this.Rect2_1.Visibility = Visibility.Collapsed;
            this.Rect4_1.Visibility = Visibility.Collapsed;
            this.Rect8_1.Visibility = Visibility.Collapsed;

            //Welche Dropdownliste ist gemeint
            switch (canvasSenderName.Name.ToString())
            {
                case "Canvas1_1":
                    this.Rect1_1.Visibility = Visibility.Visible;
                    // Writes the page-layout choice back to the configuration, which the
                    // constructor reads to restore the highlight next time.
                    App.configuration.printElementsOnPage = 1;
                    break;
                case "Canvas2_1":
                    this.Rect2_1.Visibility = Visibility.Visible;
                    App.configuration.printElementsOnPage = 2;
                    break;
                case "Canvas4_1":
                    this.Rect4_1.Visibility = Visibility.Visible;
                    App.configuration.printElementsOnPage = 4;
                    break;
                case "Canvas8_1":
                    this.Rect8_1.Visibility = Visibility.Visible;
                    App.configuration.printElementsOnPage = 8;
                    break;
                default:
                    break;
            }
        }




        /// <summary>
        /// Actual View event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ActualView_Click(object sender, RoutedEventArgs e)
        {
            // Ticking the current view clears the top-level setup box; because IsChecked binds
            // two-way by default, this value is pushed back through that box's MultiBinding
            // converter.
            if (this.actualView.IsChecked == true)
            {
                this.ToolAllCheckBox.IsChecked = false;
            }
        }


        /// <summary>
        /// checkbox event handler
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // Ticking any program, barcode or chain box clears the current-view box, which
            // switches the OK handler to the selected-parts path; unticking one changes nothing.
            CheckBox cb = (CheckBox)sender;
            if (cb.IsChecked == true)
            {
                this.actualView.IsChecked = false;
            }
        }
    }
}
