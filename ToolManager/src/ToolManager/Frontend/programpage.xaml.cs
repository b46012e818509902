/*
 * Builds the editor page for a single screwing program of a tool and keeps it synchronized with
 * the tool's parameter store. The constructor wires the page's text boxes, check boxes and combo
 * boxes to GUI parameters of the program's DataStruct and to the tool's TOOLSETUP standard-program
 * value. It then shows, hides or disables sections depending on firmware version, tool type,
 * tool-type code, run level and torque source. Changing the program number through the bound text
 * box runs the programNumber setter. That setter moves the program's PROGFLOW entry and PROGSTEP
 * entries in tool.dataStructsHash to the new number, swapping them with an existing program if the
 * user confirms. It also updates tool.program_record and the standard-program setting.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Shapes;
using System.Windows.Controls.Primitives;
using toolmanager.Frontend.CustomControls;
using toolmanager.Parameter;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for ProgramPage.xaml
    /// </summary>
    public partial class ProgramPage : UserControl
    {
        /// <summary>
        /// The program being edited and the tool that owns it. Both are set only by the
        /// two-argument constructor, and every binding and the renumbering logic read through them.
        /// </summary>
        public DataStruct program;
        public Tool tool;

        /// <summary>
        /// Bound in the constructor to the program's OPT_PROG_NUMBER parameter, so it follows the
        /// program number, including after renumbering.
        /// </summary>
        public int elementNumber
        {
            get { return (int)GetValue(elementNumberProperty); }
            set { SetValue(elementNumberProperty, value); }
        }

        /// <summary>
        /// Set by the constructor to the string "Program_Nav_Element_Label"; the registered default
        /// is "???".
        /// </summary>
        public string pageLabel
        {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }



        public static readonly DependencyProperty elementNumberProperty = DependencyProperty.Register("elementNumber", typeof(int), typeof(ProgramPage), new UIPropertyMetadata(0));
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(string), typeof(ProgramPage), new UIPropertyMetadata("???"));

        /// <summary>
        /// Reads and writes the program number held in OPT_PROG_NUMBER. Writing it relocates the
        /// program and its steps in the tool's data store rather than only changing the number.
        /// </summary>
        public ushort programNumber
        {
            
            get 
            {
            
                // The stored numberValue is cast directly to ushort, so the getter returns
                // whatever that parameter holds, truncated to 16 bits.
                return (ushort)program.getGuiParameter("OPT_PROG_NUMBER").numberValue;
            }
            set 
            {
                

                // temp is the current number and newValue the requested one. All hash keys are
                // built from these two numbers, for example "PROGFLOW:5" and "PROGSTEP:5:0"
                // through "PROGSTEP:5:5".
                ushort temp = (ushort)program.getGuiParameter("OPT_PROG_NUMBER").numberValue;
                ushort newValue = value;
                // Looked up under the current number before anything is moved. This is the object
                // that ends up registered under the new number.
                DataStruct tempProgram = (DataStruct)tool.dataStructsHash["PROGFLOW:" + temp.ToString()];
                DataStruct otherProgram=null;

                // Captured before any key is moved, because the standard-program check box decides
                // at the end whether STANDARD_PROGRAM must follow this program to its new number.
                bool UnscrewWasStandard=false;

                // Setting the same number again is a no-op, so rebinding or re-entering the
                // current value does not touch the store.
                if (newValue == temp)
                    return;

                // Numbers 0 and 1 cannot be chosen as a target: a message dialog is shown and
                // nothing is changed.
                if ((newValue == 1) || (newValue == 0))
                {
                    Dialog reservedDialog = new Dialog(DIALOGTYPE.OK, (string)App.mainWindow.FindResource("Dialog_Titel_1"), (string)App.mainWindow.FindResource("Dialog_Message_27"));
                    reservedDialog.Show();
                    return;
                }

                //Zukünftige Programm im Programmspeicher vorhanden?
                if (tool.program_record[newValue].numberValue==1)
                {
                    // A program_record value of 1 marks the target number as occupied. Only if the
                    // user answers OK is that program fetched as otherProgram, which turns the
                    // move into a swap. Any other answer leaves everything unchanged.
                    Dialog tempDialog=new Dialog(DIALOGTYPE.OK_ABBR, (string)App.mainWindow.FindResource("Dialog_Titel_1"),(string)App.mainWindow.FindResource("Dialog_Message_17"));
                    tempDialog.Show();
                    if (tempDialog.Result == DIALOGRESULT.OK)
                    //overwrite programm
                    {
                        otherProgram = (DataStruct)tool.dataStructsHash["PROGFLOW:" + newValue.ToString()];
                    }
                    else
                        return;
                }
                //Buffer programSteps
                UnscrewWasStandard=StandardProgramCheckBox.IsChecked.Value;


                    // Six step slots (0 to 5) per program, the same count the constructor creates
                    // UIStep controls for. For each index, this program's step is renumbered to
                    // newValue. In a swap, the other program's step is renumbered to temp.
                    for (int i = 0; i < 6; i++)
                    {
                        DataStruct tempStep = (DataStruct)tool.dataStructsHash["PROGSTEP:" + temp.ToString() + ":" + i.ToString()];
                        DataStruct otherStep = (DataStruct)tool.dataStructsHash["PROGSTEP:" + newValue.ToString() + ":" + i.ToString()];
                        if (tempStep != null)
                        {
                            tempStep.getGuiParameter("OPT_PROG_NUMBER").numberValue = newValue;
                            // The old key is removed before the other program's step is added
                            // under it, so the two entries never share the key "PROGSTEP:temp:i".
                            tool.dataStructsHash.Remove("PROGSTEP:"+temp.ToString()+":"+i.ToString());
                        }
                        // Steps of the target number are moved only when the user confirmed a
                        // swap. Without a swap, otherProgram is null and they are left in place.
                        if (otherStep != null&&otherProgram!=null)
                        {
                            otherStep.getGuiParameter("OPT_PROG_NUMBER").numberValue = temp;
                            tool.dataStructsHash.Remove("PROGSTEP:" + newValue.ToString() + ":" + i.ToString());
                            // Example: moving program 5 to 7 with a swap re-keys step i of program
                            // 7 as "PROGSTEP:5:i" and step i of program 5 as "PROGSTEP:7:i".
                            tool.dataStructsHash.Add("PROGSTEP:" + temp.ToString() + ":" + i.ToString(), otherStep);

                        }
                        // Added last, after the other program's step has been removed from
                        // "PROGSTEP:newValue:i".
                        if (tempStep!=null)
                            tool.dataStructsHash.Add("PROGSTEP:" + newValue.ToString() + ":" + i.ToString(), tempStep);

                    }

                    // The program header's own number parameter is updated here. Its hash key is
                    // changed further below.
                    tempProgram.getGuiParameter("OPT_PROG_NUMBER").numberValue = newValue;

                    // In a swap, the other program takes over the old number. Its key under
                    // newValue is removed now so the Add further below can register this program
                    // there.
                    if (otherProgram != null)
                    {
                        otherProgram.getGuiParameter("OPT_PROG_NUMBER").numberValue = temp;
                        tool.dataStructsHash.Remove("PROGFLOW:" + newValue.ToString());
                    }
                    else
                    {
                        //Platz im Programmspeicher jetzt frei
                        tool.program_record[temp].numberValue = 0;
                    }

                        
                   


                    // The target number is always marked as used. In a swap, the old number's
                    // record is left at 1 because the other program now occupies it.
                    tool.program_record[newValue].numberValue = 1;

                    

                    // Re-keys the program header from the old number to the new one. In a swap,
                    // the other program is then registered under the old number.
                    tool.dataStructsHash.Remove("PROGFLOW:" + temp.ToString());
                    tool.dataStructsHash.Add("PROGFLOW:" + newValue.ToString(), tempProgram);

                    if (otherProgram != null)
                    {
                        tool.dataStructsHash.Add("PROGFLOW:" + temp.ToString(), otherProgram);
                    }
                   

                // In a swap, if the displaced program was the tool's standard program, the
                // standard moves with it to its new number temp.
                if (otherProgram != null && tool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").numberValue == newValue)
                    tool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").numberValue = temp;
                if (UnscrewWasStandard)
                {

                    // If this program was the standard, the standard follows it. Example: program
                    // 5 is the standard and is moved to 7, so STANDARD_PROGRAM becomes 7. This
                    // check runs after the swap check, so it wins when both apply.
                    tool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").numberValue = tempProgram.getGuiParameter("OPT_PROG_NUMBER").numberValue;
                    
                }
                    
            }
        }

        /// <summary>
        /// Parameterless constructor that only loads the XAML. The two-argument constructor chains
        /// to it before doing any wiring.
        /// </summary>
        public ProgramPage()
        {
            InitializeComponent();

        }

        /// <summary>
        /// Wires the page to one program of a tool. The program's OPT_PROG_NUMBER must already be
        /// set, since programNumber is read repeatedly while bindings are chosen.
        /// </summary>
        public ProgramPage(Tool tool, DataStruct program)
            : this()
        {
            Binding SelectedProgramStepBinding;


            this.program = program;
            this.tool = tool;


            // True when the tool's TORQUE_SOURCE is GAS_SPRING. This decides, at the end of the
            // constructor, which of the paired force or current panels is shown.
            bool modeGasFactor = tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (uint)TORQUE_SOURCE.GAS_SPRING ? true : false;
            DeveloperTabItem.Visibility = Visibility.Collapsed;

            // Bindings created without an explicit source resolve against the program's
            // parameterDemo collection.
            DataContext = program.parameterDemo;



            //Create stepOverview
            for (byte u = 0; u < 6; u++)
                this.wrapPanel.Children.Add(new UIStep(tool, program, u));

            // Program 0 on firmware older than releaseProgramsVersion is shown as a fixed program.
            // Its name comes from a resource, and the editable groups and option tab are hidden,
            // so none of the parameter bindings in the else branch are created for it.
            if ((programNumber == 0) && (tool.compareFWVersion(tool.releaseProgramsVersion) < 0))
            {

                this.ProgramName.Text = (string)App.mainFrame.FindResource("Program0_Name");
                this.ProgramName.IsReadOnly = true;
                ProgramNumber.IsReadOnly = true;
                BehaviourGroupenBox.Visibility = Visibility.Collapsed;
                RatingGroupenBox.Visibility = Visibility.Collapsed;
                OptionTabItem.Visibility = Visibility.Collapsed;
                StandardProgramCheckBox.Visibility = Visibility.Collapsed;
                UnsrewProgramCheckBox.Visibility = Visibility.Collapsed;


            }
            else
            {
                // Programs 0 and 1 can be viewed but not renumbered. The setter also rejects 0 and
                // 1 as targets.
                if ((programNumber == 1) || (programNumber == 0))
                {
                    ProgramNumber.IsReadOnly = true;
                }
                ProgramName.SetBinding(TextBox.TextProperty, program.getGuiParameter("PROGRAM_NAME").getBindigTextValue());
                ProgramTimeOverallMax.SetBinding(TextBox.TextProperty, program.getGuiParameter("TIME_ALL_MAX").getBindigTextValue());
                // FORCE_CORRECTION and FORCE_CORRECTION_GEAR are each bound to two text boxes.
                // Only one of each pair is visible, chosen by the torque-source check at the end
                // of the constructor.
                MDCorFactorTextBox.SetBinding(TextBox.TextProperty, program.getGuiParameter("FORCE_CORRECTION").getBindigTextValue());
                MDCorFactorTextBox1.SetBinding(TextBox.TextProperty, program.getGuiParameter("FORCE_CORRECTION_GEAR").getBindigTextValue());
                MDCorCurrentFactorTextBox.SetBinding(TextBox.TextProperty, program.getGuiParameter("FORCE_CORRECTION").getBindigTextValue());
                MDCorCurrentFactorTextBox1.SetBinding(TextBox.TextProperty, program.getGuiParameter("FORCE_CORRECTION_GEAR").getBindigTextValue());

                ScrewSetCount.SetBinding(TextBox.TextProperty, program.getGuiParameter("SCREW_SET_COUNT").getBindingNumberValue());

                ModeUnscrewComboBox.SetBinding(ComboBox.SelectedIndexProperty, program.getGuiParameter("MODE_UNSCREW").getBindingNumberValue());

                // The PROGRAM_ACTIVE value drives the standard-program check box's visibility
                // through the VisibilityToNumber converter. The binding is one-way, so the check
                // box never writes back to that parameter.
                Binding tempBinding = program.getGuiParameter("PROGRAM_ACTIVE").getBindingNumberValue();
                tempBinding.Converter = new VisibilityToNumber();
                tempBinding.Mode = BindingMode.OneWay;

                StandardProgramCheckBox.SetBinding(CheckBox.VisibilityProperty, tempBinding);

                // MAX_FAIL_SCREW is not an index itself. It is translated to the combo box's
                // SelectedIndex by ScrewMaxFailToIndex.
                Binding maxFailBinding = program.getGuiParameter("MAX_FAIL_SCREW").getBindingNumberValue();
                maxFailBinding.Converter = new ScrewMaxFailToIndex();

                ScrewMaxFailsComboBox.SetBinding(ComboBox.SelectedIndexProperty, maxFailBinding);

                TimeAllCountModeComboBox.SetBinding(ComboBox.SelectedIndexProperty, program.getGuiParameter("T_ALL_ENABLE_TRIG").getBindingNumberValue());

                Binding TActiveBinding = program.getGuiParameter("TIME_ALL_ACTIVE").getBindingNumberValue();
                TActiveBinding.Mode = BindingMode.TwoWay;
                TGesamtPowerButton.SetBinding(PowerButton.PowerIsOnProperty, TActiveBinding);

                IO_Confirm_Checkbox.SetBinding(CheckBox.IsCheckedProperty, this.program.getGuiParameter("IO_CONFIRM").getBindingNumberValue());
                IO_ConfirmTimeTextBox.SetBinding(TextBox.TextProperty, this.program.getGuiParameter("IO_CONFIRM_TIME").getBindigTextValue());
                NioAllNioCheckBox.SetBinding(CheckBox.IsCheckedProperty, this.program.getGuiParameter("NIO_GES_NIO").getBindingNumberValue());
                NioAbortCheckBox.SetBinding(CheckBox.IsCheckedProperty, this.program.getGuiParameter("1x_NIO_CANCEL").getBindingNumberValue());

                Binding tempBind2 = this.program.getGuiParameter("IO_CONFIRM").getBindingNumberValue();
                tempBind2.Converter = new VisibilityToNumber();
                IO_Confirm_TimeStackPanel.SetBinding(StackPanel.VisibilityProperty, tempBind2);

                DiagramStartForceTextBox.SetBinding(TextBox.TextProperty, this.program.getGuiParameter("START_FORCE_DIAGRAM").getBindigTextValue());
                DiagramStartCurrentTextBox.SetBinding(TextBox.TextProperty, this.program.getGuiParameter("START_FORCE_DIAGRAM").getBindigTextValue());


                // UNSREW_PROGRAM is used directly as the selected index of
                // ProgramSelectionComboBox, whose items are created in number order by fillCombo.
                // Separate Binding objects are built from the same parameter so each can carry its
                // own converter.
                Binding unscrewProgramBinding = this.program.getGuiParameter("UNSREW_PROGRAM").getBindingNumberValue();
                ProgramSelectionComboBox.SetBinding(ComboBox.SelectedIndexProperty, unscrewProgramBinding);
                Binding unscrewProgramVisibilityBinding = this.program.getGuiParameter("UNSREW_PROGRAM").getBindingNumberValue();
                unscrewProgramVisibilityBinding.Converter = new UnscrewProgramToVisibility();
                UnscrewProgramStackPanel.SetBinding(StackPanel.VisibilityProperty, unscrewProgramVisibilityBinding);
                FreeTillPanel.SetBinding(StackPanel.VisibilityProperty, unscrewProgramVisibilityBinding);
                BehaviourGroupenBox.SetBinding(GroupBox.VisibilityProperty, unscrewProgramVisibilityBinding);
                RatingGroupenBox.SetBinding(GroupBox.VisibilityProperty, unscrewProgramVisibilityBinding);
                StandardProgramCheckBox.SetBinding(CheckBox.VisibilityProperty, unscrewProgramVisibilityBinding);
                Separator0.SetBinding(Separator.VisibilityProperty, unscrewProgramVisibilityBinding);

                // The double-hit tab uses a different converter,
                // UnscrewProgramToVisibilityCollapsed, from the panels above.
                Binding doubleHitTabVisibilityBinding = this.program.getGuiParameter("UNSREW_PROGRAM").getBindingNumberValue();
                doubleHitTabVisibilityBinding.Converter = new UnscrewProgramToVisibilityCollapsed();
                DoubleHitTabItem.SetBinding(TabItem.VisibilityProperty, doubleHitTabVisibilityBinding);


                Binding unscrewProgramCheckedBinding = this.program.getGuiParameter("UNSREW_PROGRAM").getBindingNumberValue();
                unscrewProgramCheckedBinding.Converter = new UnscrewProgramToChecked();

                this.UnsrewProgramCheckBox.SetBinding(CheckBox.IsCheckedProperty, unscrewProgramCheckedBinding);

                // Program 0 always has UNSREW_PROGRAM forced to -1. Program 1 is moved from -1 to
                // 0 if needed. For both, the unscrew check box is disabled and cannot receive
                // clicks or focus.
                if ((programNumber == 0) || (programNumber == 1))
                {
                    if (programNumber == 0)
                        this.program.getGuiParameter("UNSREW_PROGRAM").numberValue = -1;
                    if ((programNumber == 1) && (this.program.getGuiParameter("UNSREW_PROGRAM").numberValue == -1))
                        this.program.getGuiParameter("UNSREW_PROGRAM").numberValue = 0;
                    UnsrewProgramCheckBox.IsEnabled = false;
                    UnsrewProgramCheckBox.IsHitTestVisible = false;
                    UnsrewProgramCheckBox.Focusable = false;
                }


                // The expander state is set once from TIME_ALL_ACTIVE at construction and is not
                // bound, so later changes to that value do not expand or collapse it.
                if (this.program.getGuiParameter("TIME_ALL_ACTIVE").numberValue == 1)
                    TAllExpander.IsExpanded = true;
                else
                    TAllExpander.IsExpanded = false;

            }

            #region test
            // Binds the number text box to programNumber on this page, so a committed edit runs
            // the renumbering setter. With ValidatesOnExceptions, text that cannot be converted to
            // a ushort, or an exception from the setter, is shown as a validation error on the box
            // instead of propagating.
            Binding programNumberBinding = new Binding();
            programNumberBinding.Source = this;
            programNumberBinding.Path = new PropertyPath("programNumber");
            programNumberBinding.ValidatesOnExceptions = true;
            ProgramNumber.SetBinding(TextBox.TextProperty, programNumberBinding);
            

            // Any exception while binding the grid is caught and ignored, leaving the grid without
            // items.
            try
            {
                Binding dataGridProgramBinding = new Binding();
                dataGridProgramBinding.Source = program;
                dataGridProgramBinding.Path = new PropertyPath("parameterDemo");
                dataGridProgram.SetBinding(ItemsControl.ItemsSourceProperty, dataGridProgramBinding);
            }
            catch { }
            #endregion

            // The standard-program check box reflects TOOLSETUP STANDARD_PROGRAM, compared against
            // this program's OPT_PROG_NUMBER parameter by the converter. The renumbering setter
            // reads this check box's state.
            SelectedProgramStepBinding = this.tool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").getBindingNumberValue();

            SelectedProgramStepBinding.Converter = new StandardProgramNumberToBoolean(this.program.getGuiParameter("OPT_PROG_NUMBER"));
            SelectedProgramStepBinding.ValidatesOnExceptions = false;

            this.StandardProgramCheckBox.SetBinding(CheckBox.IsCheckedProperty, SelectedProgramStepBinding);

            // On firmware older than releaseProgramsVersion, the unscrew, diagram start, I/O
            // confirmation, free-till and gear correction panels stay visible but disabled. This
            // applies to every program number.
            if (tool.compareFWVersion(tool.releaseProgramsVersion) < 0)
            {
                UnsrewProgramCheckBox.IsEnabled = false;
                UnscrewProgramStackPanel.IsEnabled = false;
                DiagramStrartForceStackPanel.IsEnabled = false;
                IOQuitPanel.IsEnabled = false;
                FreeTillPanel.IsEnabled = false;
                MDCorFractor1StackPanel.IsEnabled = false;
            }
            // These bindings are made for every program, including the fixed program 0 branch
            // above.
            FreeTillIoCheckBox.SetBinding(CheckBox.IsCheckedProperty, this.program.getGuiParameter("MODE_DOUBLE_HIT").getBindingNumberValue());

            // The check box shows the opposite of POWER_LIMITATION through the inverseBoolean
            // converter.
            Binding inverseBinding = this.program.getGuiParameter("POWER_LIMITATION").getBindingNumberValue();
            inverseBinding.Converter = new inverseBoolean();
            LimitMotorPowerCheckBox.SetBinding(CheckBox.IsCheckedProperty, inverseBinding);

            ShowFrictionValueCheckBox.SetBinding(CheckBox.IsCheckedProperty, this.program.getGuiParameter("RESERVE_003_15").getBindingNumberValue());


            // Fills ProgramSelectionComboBox with its items. The SelectedIndex binding was already
            // set above.
            fillCombo(ref ProgramSelectionComboBox);
            pageLabel = "Program_Nav_Element_Label";

            // Keeps elementNumber equal to the program number.
            this.SetBinding(elementNumberProperty, this.program.getGuiParameter("OPT_PROG_NUMBER").getBindingNumberValue());


            // Stays empty if the tool-type text cannot be read or classified, because the
            // exception is swallowed. In that case neither the "L" nor the "SO" rule below
            // applies.
            string toolTypeTorque = "";
            try
            {
                toolTypeTorque = ToolInfo.calcType(tool.getParameter("TOOLCONFIG", "TOOL_TYPE").textValue);
            }
            catch { }
            // For TORQBEE and PANASONIC tools with type code "L", users below MANUFACTURER run
            // level do not see the rating and behaviour groups or the option tab. Hidden keeps the
            // groups' layout space, while the tab is collapsed.
            if (this.tool.toolType == TOOL_TYPE.TORQBEE || this.tool.toolType == TOOL_TYPE.PANASONIC)
            {
                if (toolTypeTorque == "L" && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
                {
                    this.RatingGroupenBox.Visibility = Visibility.Hidden;
                    this.BehaviourGroupenBox.Visibility = Visibility.Hidden;
                    this.OptionTabItem.Visibility = Visibility.Collapsed;
                }
            }

            // Type code "SO" on these tools hides the diagram start-force panel below MANUFACTURER
            // run level. The torque-source branch at the end applies this same rule again.
            if (this.tool.toolType == TOOL_TYPE.TORQBEE || this.tool.toolType == TOOL_TYPE.PANASONIC)
            {
                if ((toolTypeTorque == "SO") && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
                {
                    this.DiagramStrartForceStackPanel.Visibility = Visibility.Hidden;
                }
            }
            // Firmware older than storeVersion has no double-hit settings, so the tab is
            // collapsed. PROG3 tools on such firmware also lose the NIO and friction-display
            // options.
            if (tool.compareFWVersion(Tool.storeVersion) < 0)
            {
                DoubleHitTabItem.Visibility = Visibility.Collapsed;
                if (this.tool.toolType == TOOL_TYPE.PROG3)
                {
                    NIOStackPanel.IsEnabled = false;
                    ShowFrictionValueCheckBox.IsEnabled = false;
                }
            }
            else
            {
                DoubleHitActiveCheckBox.SetBinding(CheckBox.IsCheckedProperty, this.program.getGuiParameter("DOUBLE_HIT").getBindingNumberValue());


                // The double-hit angle box is bound to the TIME_ALL_MIN parameter.
                DoubleHitAngleTextBox.SetBinding(TextBox.TextProperty, this.program.getGuiParameter("TIME_ALL_MIN").getBindingNumberValue());
                DoubleHitNIOCheckBox.SetBinding(CheckBox.IsCheckedProperty, this.program.getGuiParameter("DOUBLE_HIT_NIO").getBindingNumberValue());

                Binding tempDoubleHitNioB = this.program.getGuiParameter("DOUBLE_HIT").getBindingNumberValue();
                tempDoubleHitNioB.Converter = new NumberToVisibility(false);
                DoubleHitSubStackPanel.SetBinding(StackPanel.VisibilityProperty, tempDoubleHitNioB);

            }



            // Gas-spring tools show the current-based variants of the torque factor, gear
            // correction and diagram start panels. Other tools show the force-based variants. One
            // panel of each pair is always collapsed.
            if (modeGasFactor == true)
            {
                this.TargetTorqueFactorStackPanel.Visibility = Visibility.Collapsed;
                CurrentTorqueFactorStackPanel.Visibility = Visibility.Visible;
                MDCorFractor1StackPanel.Visibility = Visibility.Collapsed;
                MDCorFractor1CurrentStackPanel.Visibility = Visibility.Visible;
                DiagramStrartForceStackPanel.Visibility = Visibility.Collapsed;
                DiagramStrartCurrentStackPanel.Visibility = Visibility.Visible;
            }
            else
            {
                this.TargetTorqueFactorStackPanel.Visibility = Visibility.Visible;
                CurrentTorqueFactorStackPanel.Visibility = Visibility.Collapsed;
                MDCorFractor1StackPanel.Visibility = Visibility.Visible;
                MDCorFractor1CurrentStackPanel.Visibility = Visibility.Collapsed;
                // Repeats the TORQBEE/PANASONIC "SO" rule. Because this assignment runs last, it
                // is the one that decides the panel's visibility for non-gas-spring tools.
                DiagramStrartForceStackPanel.Visibility = ((this.tool.toolType == TOOL_TYPE.TORQBEE || this.tool.toolType == TOOL_TYPE.PANASONIC) && toolTypeTorque == "SO" && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER) ? Visibility.Hidden : Visibility.Visible;
                DiagramStrartCurrentStackPanel.Visibility = Visibility.Collapsed;
            }
            
        }

        /// <summary>
        /// Adds one item per program number 0 to 99, so an item's index equals the program number
        /// it stands for. tool.program_record must therefore hold at least 100 entries.
        /// </summary>
        public void fillCombo(ref ComboBox combo)
        {
            // Each item shows the localized label from resource "Program_Element_Label_0" followed
            // by the number, for example "<label> 12" for index 12.
            for (int i = 0; i < 100; i++)
            {
                var content = new StackPanel();
                content.Orientation = Orientation.Horizontal;

                var labelB = new TextBlock();
                labelB.SetResourceReference(TextBlock.TextProperty, "Program_Element_Label_0");


                content.Children.Add(labelB);
                content.Children.Add(new TextBlock(new Run(" " + i.ToString())));


                ComboBoxItem cbi = new ComboBoxItem();
                cbi.Content = content;

                // Visibility and enabled state of each item are computed one-way from that
                // number's program_record value. The index is passed as converter parameter, and
                // the tool and this page are passed to the converters. Collapsing an item does not
                // change the other items' indices.
                Binding tempBin = tool.program_record[i].getBindingNumberValue();
                tempBin.Mode = BindingMode.OneWay;
                tempBin.ConverterParameter = i;
                tempBin.Converter = new valueToVisibilityUnscrewProgram(tool, this); ;
                cbi.SetBinding(ComboBoxItem.VisibilityProperty, tempBin);

                Binding tempBin2 = tool.program_record[i].getBindingNumberValue();
                tempBin2.Mode = BindingMode.OneWay;
                tempBin2.ConverterParameter = i;
                tempBin2.Converter = new valueToEnableUnsrewProgram(tool, this);
                cbi.SetBinding(ComboBoxItem.IsEnabledProperty, tempBin2);

                combo.Items.Add(cbi);
            }
        }

        /// <summary>
        /// Clears the standard-program check box if it was checked, then raises a numberValue
        /// change on this program's record. This makes every binding on that record, including the
        /// combo items' converters that receive this page, evaluate again.
        /// </summary>
        private void UnscrewProgramCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if ((StandardProgramCheckBox.IsChecked == true))
            {
                StandardProgramCheckBox.IsChecked = false;
            }
            tool.program_record[programNumber].OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("numberValue"));



        }

        /// <summary>
        /// Raises the same change notification on this program's record, so bindings built on that
        /// record are re-evaluated after the selection changes.
        /// </summary>
        private void ProgramSelectionComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            tool.program_record[programNumber].OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("numberValue"));
        }
    }
}
