/*
 * Edits one program of a tool in a WPF control. Its fields are bound to the GUI parameters of one
 * program DataStruct and to tool-wide parameters, and it holds six UIStep controls for that
 * program's steps. The constructor sets up the bindings, then hides or disables panels based on
 * the program number, the firmware version comparison, the tool type text, the torque source and
 * the runlevel. Renumbering through the programNumber setter moves the program and its steps
 * between "PROGFLOW:n" and "PROGSTEP:n:i" keys in tool.dataStructsHash and keeps the
 * tool.program_record occupancy flags in step. The unscrew-program combo items read program_record
 * through converters, and the checkbox and combo handlers raise change notifications on the
 * current program's record entry.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Media.Animation;
using toolmanager;
using toolmanager.Parameter;
using toolmanager.Frontend.CustomControls;

namespace toolmanager.Frontend.IXLELIN
{
    /// <summary>
    /// Interaction logic for ProgramPage.xaml
    /// </summary>
    public partial class ProgramPage : UserControl
    {
        /// <summary>
        /// Defaults to 0. The constructor binds it to OPT_PROG_NUMBER, so it always shows the
        /// current program number, including after a renumbering.
        /// </summary>
        public static readonly DependencyProperty elementNumberProperty = DependencyProperty.Register(
                "elementNumber", typeof(int), typeof(ProgramPage), new UIPropertyMetadata(0)
        );

        /// <summary>
        /// Defaults to "???". The constructor replaces it with a resource key string.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register(
              "pageLabel", typeof(string), typeof(ProgramPage), new UIPropertyMetadata("???")
        );

        /// <summary>
        /// Only a change callback is registered here. The constructor binds this property to the
        /// TOOLCONFIG/TOOL_TYPE text as its last step, so toolTypeChangedCallback runs after all
        /// other layout adjustments.
        /// </summary>
        public static readonly DependencyProperty toolTypeProperty = DependencyProperty.Register(
            "toolType", typeof(string), typeof(ProgramPage), new PropertyMetadata(toolTypeChangedCallback)
        );

        /// <summary>
        /// program and tool are assigned only by the two-argument constructor. With the
        /// parameterless constructor they stay null, and programNumber would then throw.
        /// </summary>
        public DataStruct program = null;
        public Tool tool = null;

        public int elementNumber
        {
            get { return (int)GetValue(elementNumberProperty); }
            set { SetValue(elementNumberProperty, value); }
        }

        public string pageLabel
        {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }

        /// <summary>
        /// The getter reads OPT_PROG_NUMBER. The setter is reached through the ProgramNumber text
        /// box binding and moves this program to the new number, swapping with an existing program
        /// if the user confirms.
        /// </summary>
        public ushort programNumber
        {
            get { return (ushort)(program.getGuiParameter("OPT_PROG_NUMBER").numberValue); }
            set
            {
                // Both positions are truncated to ushort, and they also serve as indexes into
                // tool.program_record.
                ushort oldPos = (ushort)(program.getGuiParameter("OPT_PROG_NUMBER").numberValue);
                ushort newPos = value;

                //keine Veränderung
                if (newPos == oldPos)
                    return;

                //prüfen, dass nur in Bereiche geschoben wird uind dort nur, wenn Plätze frei oder zu überschreiben
                DataStruct swap = (DataStruct)tool.dataStructsHash["PROGFLOW:" + oldPos];
                // overriden stays null unless overwriting an occupied slot is confirmed. A
                // non-null value switches every later branch from a plain move to a swap of two
                // programs.
                DataStruct overriden = null;
                // Set from StandardProgramCheckBox. When true, the moved program becomes the
                // tool's STANDARD_PROGRAM at the end.
                bool unscrewProgram = false;

                if (newPos == 1 || newPos == 0) //bereits belegt, unverschiebbar
                {
                    // Targets 0 and 1 are refused with an OK dialog and the method returns before
                    // any hash entry or record flag is touched.
                    Dialog d = new Dialog(
                            DIALOGTYPE.OK,
                            (string)(App.mainWindow.FindResource("Dialog_Titel_1")),
                            (string)(App.mainWindow.FindResource("Dialog_Message_27"))
                        );
                    d.Show();
                    return;
                }
                else if (tool.program_record[newPos].numberValue == 1) //bereits belegt mit zu überschreibendem programm
                {
                    // program_record[newPos] equal to 1 means the slot is occupied. Only an OK
                    // result continues, with overriden set to the occupant; any other result
                    // returns without changes.
                    Dialog d = new Dialog(
                            DIALOGTYPE.OK_ABBR,
                            (string)(App.mainWindow.FindResource("Dialog_Titel_1")),
                            (string)(App.mainWindow.FindResource("Dialog_Message_17"))
                        );
                    d.Show();

                    if (d.Result == DIALOGRESULT.OK) //Überschreiben wird bestätigt
                    {
                        overriden = (DataStruct)tool.dataStructsHash["PROGFLOW:" + newPos];
                    }
                    else //Für überschreiben nicht bestätigt || nicht abgebrochen
                    {
                        return;
                    }
                }

                //welches Programm ist Standardprogram
                unscrewProgram = StandardProgramCheckBox.IsChecked.Value;

                //schleife über  die Steps und ersetzen
                for (int i = 0; i < 6; ++i)
                {
                    // A null result marks a missing step slot, and the null checks below skip that
                    // slot.
                    DataStruct swStep = (DataStruct)(tool.dataStructsHash["PROGSTEP:" + oldPos + ":" + i]);
                    DataStruct ovStep = (DataStruct)(tool.dataStructsHash["PROGSTEP:" + newPos + ":" + i]);

                    // The order matters. The old step key is removed first, the overwritten step
                    // is then re-added under that freed key, and the moved step is added under the
                    // new key last. Example, moving 3 to 5 with overwrite, i = 0: remove
                    // PROGSTEP:3:0; move PROGSTEP:5:0 to PROGSTEP:3:0; add the old 3:0 step as
                    // PROGSTEP:5:0.
                    if (swStep != null)
                    {
                        swStep.getGuiParameter("OPT_PROG_NUMBER").numberValue = newPos;
                        tool.dataStructsHash.Remove("PROGSTEP:" + oldPos + ":" + i);
                    }

                    // Target steps are relocated only when overwriting was confirmed. Otherwise
                    // the target slot was flagged free.
                    if (ovStep != null && overriden != null)
                    {
                        ovStep.getGuiParameter("OPT_PROG_NUMBER").numberValue = oldPos;
                        tool.dataStructsHash.Remove("PROGSTEP:" + newPos + ":" + i);
                        tool.dataStructsHash.Add("PROGSTEP:" + oldPos + ":" + i, ovStep);
                    }

                    if (swStep != null)
                    {
                        tool.dataStructsHash.Add("PROGSTEP:" + newPos + ":" + i, swStep);
                    }
                }

                //Programname
                swap.getGuiParameter("OPT_PROG_NUMBER").numberValue = newPos;

                //bei Überschreiben
                if (overriden != null)
                {
                    // The overwritten program takes the old number. Its flow key is removed so the
                    // moved program can be added under newPos.
                    overriden.getGuiParameter("OPT_PROG_NUMBER").numberValue = oldPos;
                    tool.dataStructsHash.Remove("PROGFLOW:" + newPos);
                }
                else
                {
                    // In a plain move the old slot becomes free. In a swap it stays occupied by
                    // the overwritten program.
                    tool.program_record[oldPos].numberValue = 0;
                }

                // The target slot is marked occupied in both cases.
                tool.program_record[newPos].numberValue = 1;

                //Programhash umsortieren
                tool.dataStructsHash.Remove("PROGFLOW:" + oldPos);
                // Adding under newPos works because that key was removed at the overwrite step or
                // was flagged free. The overwritten program is added under oldPos only after that
                // key was removed just above.
                tool.dataStructsHash.Add("PROGFLOW:" + newPos, swap);

                if (overriden != null)
                {
                    tool.dataStructsHash.Add("PROGFLOW:" + oldPos, overriden);
                }


                if (unscrewProgram)
                {
                    // Uses the number just written, which equals newPos, so the standard program
                    // follows the moved program.
                    tool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").numberValue = swap.getGuiParameter("OPT_PROG_NUMBER").numberValue;
                }
            }
        }

       

        /// <summary>
        /// Only loads the XAML. The two-argument constructor chains to it before wiring the data.
        /// </summary>
        public ProgramPage()
        {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Konstruktor / magic
        /// </summary>
        /// <param name="tool">Toolreferenz</param>
        /// <param name="program">DataStruct mit den Parametern für das anzuzeigende Programm als Ref</param>
        public ProgramPage(Tool tool, DataStruct program) : this()
        {
            
            //kopien
            this.program = program;
            // Both references are kept, not copied, so edits in the bound controls write straight
            // into the tool's DataStructs.
            this.tool = tool;

            //Entwickler-Tab immer verstecken
            DeveloperTabItem.Visibility = Visibility.Hidden;
           

            // XAML bindings without an explicit source resolve against the program's parameterDemo
            // collection.
            this.DataContext = this.program.parameterDemo;

            // Die Steps
            for (byte i = 0; i < 6; ++i)
            {
                // One UIStep for each step index 0 to 5, matching the six PROGSTEP slots the
                // programNumber setter moves.
                wrapPanel.Children.Add(new UIStep(this.tool, this.program, i));
            }


            //databindings / magic
            if (programNumber == 0 && tool.compareFWVersion(tool.releaseProgramsVersion) < 0)
            {
                // Program 0 on firmware older than releaseProgramsVersion (compareFWVersion
                // negative) gets a fixed name from resources and read-only fields, and its option
                // groups are hidden. None of the parameter bindings in the other branch are made
                // for it.
                ProgramName.Text = (string)App.mainFrame.FindResource("Program0_Name");
                ProgramName.IsReadOnly = true;
                ProgramNumber.IsReadOnly = true;
                BehaviourGroupenBox.Visibility = Visibility.Hidden;
                RatingGroupenBox.Visibility = Visibility.Hidden;
                OptionTabItem.Visibility = Visibility.Hidden;
                StandardProgramCheckBox.Visibility = Visibility.Hidden;
                UnsrewProgramCheckBox.Visibility = Visibility.Hidden;
            }
            else
            {

                // Programs 0 and 1 cannot be renumbered from the text box, matching the setter's
                // refusal of those targets.
                if (programNumber == 1 || programNumber == 0)
                    ProgramNumber.IsReadOnly = true;

                //Program-Tab
                ProgramName.SetBinding(
                  TextBox.TextProperty,
                  this.program.getGuiParameter("PROGRAM_NAME").getBindigTextValue()
                );

                ProgramTimeOverallMax.SetBinding(
                    TextBox.TextProperty,
                    this.program.getGuiParameter("TIME_ALL_MAX").getBindigTextValue()
                );

                MDCorFactorTextBox.SetBinding(
                    TextBox.TextProperty,
                    this.program.getGuiParameter("FORCE_CORRECTION").getBindigTextValue()
                );

                                 MDCorFactorTextBox1.SetBinding(
                    TextBox.TextProperty,
                    this.program.getGuiParameter("FORCE_CORRECTION_GEAR").getBindigTextValue()
                );

                ScrewSetCount.SetBinding(
                    TextBox.TextProperty,
                    this.program.getGuiParameter("SCREW_SET_COUNT").getBindingNumberValue()
                );


                ModeUnscrewComboBox.SetBinding(
                    Selector.SelectedIndexProperty,
                    this.program.getGuiParameter("MODE_UNSCREW").getBindingNumberValue()
                );

                // One-way, so PROGRAM_ACTIVE only drives the checkbox's visibility through
                // VisibilityToNumber and is never written back.
                Binding b3 = this.program.getGuiParameter("PROGRAM_ACTIVE").getBindingNumberValue();
                b3.Converter = new VisibilityToNumber();
                b3.Mode = BindingMode.OneWay;
                StandardProgramCheckBox.SetBinding(CheckBox.VisibilityProperty, b3);
                
                //falsche rückmeldung auf MAX_FAIL_SCREW_PARAMTER im Quick-Riv Mode 
                if (this.tool.toolType != TOOL_TYPE.IXLELIN)
                {
                    // Non-IXLELIN tools pick the fail count from the combo through an index
                    // converter. IXLELIN tools enter this parameter as text in the Quick-Riv field
                    // instead.
                    Binding b2 = this.program.getGuiParameter("MAX_FAIL_SCREW").getBindingNumberValue();
                    b2.Converter = new ScrewMaxFailToIndex();
                    ScrewMaxFailsComboBox.SetBinding(Selector.SelectedIndexProperty,b2);
                }
                else
                {
                    this.program.getGuiParameter("MAX_FAIL_SCREW").getBindingNumberValue().Converter = new valueToFloatConverter();
                    QuickRivParameterTextBox.SetBinding(
                        TextBox.TextProperty,
                        this.program.getGuiParameter("MAX_FAIL_SCREW").getBindigTextValue()
                    );

                }


                    


                TimeAllCountModeComboBox.SetBinding(
                    Selector.SelectedIndexProperty,
                    this.program.getGuiParameter("T_ALL_ENABLE_TRIG").getBindingNumberValue()
                );

                // TwoWay, so switching the PowerButton writes TIME_ALL_ACTIVE back to the program.
                Binding TALLActiveBinding = this.program.getGuiParameter("TIME_ALL_ACTIVE").getBindingNumberValue();
                TALLActiveBinding.Mode = BindingMode.TwoWay;

                TGesamtPowerButton.SetBinding(
                    PowerButton.PowerIsOnProperty,
                    TALLActiveBinding
                );

                IO_Confirm_Checkbox.SetBinding(
                  ToggleButton.IsCheckedProperty,
                  this.program.getGuiParameter("IO_CONFIRM").getBindingNumberValue()
                );

                IO_ConfirmTimeTextBox.SetBinding(
                  TextBox.TextProperty,
                        this.program.getGuiParameter("IO_CONFIRM_TIME").getBindigTextValue()
                );

                NioAbortCheckBox.SetBinding(
                  ToggleButton.IsCheckedProperty,
                  this.program.getGuiParameter("1x_NIO_CANCEL").getBindingNumberValue()
                );

                // The confirm-time panel is shown or hidden as IO_CONFIRM changes, through
                // VisibilityToNumber.
                Binding b = this.program.getGuiParameter("IO_CONFIRM").getBindingNumberValue();
                b.Converter = new VisibilityToNumber();
                IO_Confirm_TimeStackPanel.SetBinding(StackPanel.VisibilityProperty, b);

                DiagramStartForceTextBox.SetBinding(
                  TextBox.TextProperty,
                        this.program.getGuiParameter("START_FORCE_DIAGRAM").getBindigTextValue()
                );
                // The force and current boxes share START_FORCE_DIAGRAM. Only one of their panels
                // is shown, chosen by TORQUE_SOURCE further down, where the parameter's type is
                // also switched between "kForce" and "Index".
                DiagramStartCurrentTextBox.SetBinding(
                  TextBox.TextProperty,
                        this.program.getGuiParameter("START_FORCE_DIAGRAM").getBindigTextValue()
                );


                FminTextBox.SetBinding(
                  TextBox.TextProperty,
                        this.program.getGuiParameter("TIME_ALL_MIN_IXLELIN").getBindigTextValue()
                );
                 // Fmin and Imin share TIME_ALL_MIN_IXLELIN in the same way as the diagram start
                 // boxes above.
                 IminTextBox.SetBinding(
                  TextBox.TextProperty,
                        this.program.getGuiParameter("TIME_ALL_MIN_IXLELIN").getBindigTextValue()
                );
    
                // SelectedIndex equals the UNSREW_PROGRAM value directly, because fillCombo adds
                // items for programs 0 to 99 in index order.
                Binding bUnscrewProgramBinding = this.program.getGuiParameter("UNSREW_PROGRAM").getBindingNumberValue();
                ProgramSelectionComboBox.SetBinding(
                    Selector.SelectedIndexProperty,
                    bUnscrewProgramBinding
                );

                Binding bUnscrewProgramBinding2 = this.program.getGuiParameter("UNSREW_PROGRAM").getBindingNumberValue();
                // The same parameter drives the checkbox, with UnscrewProgramToChecked deriving
                // its checked state.
                bUnscrewProgramBinding2.Converter = new UnscrewProgramToChecked();
                UnsrewProgramCheckBox.SetBinding(
                    ToggleButton.IsCheckedProperty,
                    bUnscrewProgramBinding2
                );

                

                //0 ist Referenz und immer selbst (hoffe das Funkt ioReset ist geradegezogen worden)

                if (programNumber == 0 || programNumber == 1)
                {
                    // Program 0 gets -1, which in WPF means no combo selection. Program 1 with -1
                    // is reset to 0. For both, the checkbox is then locked against clicks and
                    // focus.
                    if (programNumber == 0)
                        this.program.getGuiParameter("UNSREW_PROGRAM").numberValue = -1;

                    if (programNumber == 1 && this.program.getGuiParameter("UNSREW_PROGRAM").numberValue == -1)
                        this.program.getGuiParameter("UNSREW_PROGRAM").numberValue = 0;

                    UnsrewProgramCheckBox.IsEnabled = false;
                    UnsrewProgramCheckBox.IsHitTestVisible = false;
                    UnsrewProgramCheckBox.Focusable = false;
                }

                // The expander state is taken once from TIME_ALL_ACTIVE and is not bound, so later
                // changes do not open or close it.
                if (this.program.getGuiParameter("TIME_ALL_ACTIVE").numberValue == 1)
                    TAllExpander.IsExpanded = true;
                else
                    TAllExpander.IsExpanded = false;
            }

            //databindings Program-Tab
            Binding bp = new Binding("programNumber");
            bp.Source = this;
            // With ValidatesOnExceptions set, an exception from the programNumber setter, such as
            // an out-of-range program_record index, is shown as a validation error on the text box
            // instead of propagating.
            bp.ValidatesOnExceptions = true;
            ProgramNumber.SetBinding(
              TextBox.TextProperty,
              bp
            );

            //Step-Tab-Collectioun
            try
            {
                // Any failure while binding the grid is swallowed and leaves the grid unbound.
                Binding bs = new Binding("parameterDemo");
                bs.Source = this.program;
                dataGridProgram.SetBinding(
                    DataGrid.ItemsSourceProperty,
                    bs
                );
            }
            catch { };


            #region V 1.21

            // Programm Standard fals Tool-Standard
            Binding stBind = this.tool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").getBindingNumberValue();

            // The converter compares STANDARD_PROGRAM with this program's OPT_PROG_NUMBER, so the
            // checkbox is checked only on the page of the standard program.
            StandardProgramNumberToBoolean conv = new StandardProgramNumberToBoolean(this.program.getGuiParameter("OPT_PROG_NUMBER"));
            stBind.Converter = conv;
            stBind.ValidatesOnExceptions = false;

            StandardProgramCheckBox.SetBinding(ToggleButton.IsCheckedProperty, stBind);

            #endregion

            // Older firmware disables these panels for every program, not only program 0.
            if (tool.compareFWVersion(tool.releaseProgramsVersion) < 0)
            {
                UnsrewProgramCheckBox.IsEnabled = false;
                UnscrewProgramStackPanel.IsEnabled = false;
                DiagramStrartForceStackPanel.IsEnabled = false;
                IOQuitPanel.IsEnabled = false;
                FreeTillPanel.IsEnabled = false;
                MDCorFractor1StackPanel.IsEnabled = false;
            }

            Binding bInvBind = this.program.getGuiParameter("POWER_LIMITATION").getBindingNumberValue();
            // inverseBoolean makes the checkbox checked when POWER_LIMITATION is off, and the
            // reverse.
            bInvBind.Converter = new inverseBoolean();
            LimitMotorPowerCheckBox.SetBinding(ToggleButton.IsCheckedProperty, bInvBind);

            FreeTillIoCheckBox.SetBinding(
                    ToggleButton.IsCheckedProperty,
                    this.program.getGuiParameter("MODE_DOUBLE_HIT").getBindingNumberValue()
            );

            //Combobox initialisieren
            fillCombo(ref ProgramSelectionComboBox);
            

            #region V 1.22


            //Programlstabeintraglabel
            pageLabel = "Program_Nav_Element_Label";
            // Binding elementNumber to OPT_PROG_NUMBER keeps the navigation label number in step
            // with renumbering.
            this.SetBinding(
                    elementNumberProperty,
                    this.program.getGuiParameter("OPT_PROG_NUMBER").getBindingNumberValue()
                );

            string aktType = "";
            try
            {
                 // Takes the second '-'-separated part of the TOOL_TYPE text, upper-cased. For
                 // example, "A-so" gives "SO". Text without a '-' throws, and the catch leaves
                 // aktType empty, so neither branch below applies.
                 aktType = this.tool.getParameter("TOOLCONFIG", "TOOL_TYPE").textValue.Split('-')[1].ToUpper();
            }
            catch { }

            //das ToolType bestimmt den Anzulegenden Inhalt
            if (this.tool.toolType == TOOL_TYPE.TORQBEE || this.tool.toolType == TOOL_TYPE.PANASONIC)
            {
                // For TORQBEE and PANASONIC tools of type L outside the manufacturer runlevel, the
                // rating and behaviour groups are shown even if the program-0 branch hid them, and
                // the option tab is hidden.
                if (aktType == "L" && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
                {
                    RatingGroupenBox.Visibility = Visibility.Visible;
                    BehaviourGroupenBox.Visibility = Visibility.Visible;
                    OptionTabItem.Visibility = Visibility.Hidden;
                }
            }

            if (this.tool.toolType == TOOL_TYPE.TORQBEE || this.tool.toolType == TOOL_TYPE.PANASONIC)
            {
                if (aktType == "SO" && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
                {
                    DiagramStrartForceStackPanel.Visibility = Visibility.Visible;
                }
            }

            // ContactSwitchPanel

            ContactSwitchPanelCheckBox.SetBinding(
                    ToggleButton.IsCheckedProperty,
                    this.program.getGuiParameter("CONTACT_CONTROL").getBindingNumberValue()
                );



            //Quick-Riv
            QuickRivCheckBox.SetBinding(
                    ToggleButton.IsCheckedProperty,
                    this.program.getGuiParameter("RESERVE_003_15").getBindingNumberValue()
                );

            //Unsichtbar wenn Drills
            Binding bQR1 = this.tool.getParameter("TOOLSETUP", "TOOL_SHAPE").getBindingNumberValue();
            // QuickRivCheckBox visibility follows TOOL_SHAPE through NumberToVisibility
            // constructed with true.
            bQR1.Converter = new NumberToVisibility(true);
            QuickRivCheckBox.SetBinding(
               CheckBox.VisibilityProperty,
                bQR1
            );

            int IndexUnit;
            // IndexUnit is 0 when TORQUE_SOURCE is 1, the force labels below, and 1 for any other
            // value, the current labels.
            if (this.tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == 1)
                IndexUnit = 0;
            else
                IndexUnit = 1;

            // Initial visibility of the Quick-Riv fields is set here by hand. Afterwards the
            // Checked and Unchecked handlers keep it in step with the checkbox.
            if (this.QuickRivCheckBox.IsChecked == true)
            {
                QuickRivParameterTextBlock.Visibility = Visibility.Visible;
                QuickRivParameterTextBox.Visibility = Visibility.Visible;
                QuickRivParameterUnitTextBlock.Visibility = Visibility.Visible; 
            }
            else
            {
                QuickRivParameterTextBlock.Visibility = Visibility.Hidden;
                QuickRivParameterTextBox.Visibility = Visibility.Hidden;
                QuickRivParameterUnitTextBlock.Visibility = Visibility.Hidden;
            }
            if (IndexUnit != 0)
            {
                // For a current source the Quick-Riv field keeps MAX_FAIL_SCREW's existing type
                // and formatting. Only the labels change.
                QuickRivParameterTextBlock.Text = (String)(App.mainWindow.FindResource("Program_Label_PRIV_29e"));
                QuickRivParameterUnitTextBlock.Text = (String)(App.mainWindow.FindResource("Current_Unit"));
            }else
            {
                QuickRivParameterTextBlock.Text = (String)(App.mainWindow.FindResource("Program_Label_PRIV_29f"));
                QuickRivParameterUnitTextBlock.Text = (String)(App.mainWindow.FindResource("kForce_Unit"));
                // For kilonewton and kilopound-force display units, MAX_FAIL_SCREW is reformatted
                // as kForce with two decimals. Its text is then rebuilt and a realValue change is
                // raised so bound text boxes re-read it. Other units leave the parameter as it
                // was.
                if (Display.kforceUnits == KFORCE.KILONEWTON)
                {

                    ((ToolNumberParameter)this.program.getGuiParameter("MAX_FAIL_SCREW")).decPointPosition = 2;
                    ((ToolNumberParameter)this.program.getGuiParameter("MAX_FAIL_SCREW")).type = "kForce";

                    ((ToolNumberParameter)this.program.getGuiParameter("MAX_FAIL_SCREW")).updateTextBoxString();

                    ((ToolNumberParameter)this.program.getGuiParameter("MAX_FAIL_SCREW")).OnPropertyChanged(new PropertyChangedEventArgs("realValue"));

                    QuickRivParameterUnitTextBlock.Text = (String)(App.mainWindow.FindResource("kForce_Unit"));
                }
                else if (Display.kforceUnits == KFORCE.KILOPOUND_FORCE)
                {

                    ((ToolNumberParameter)this.program.getGuiParameter("MAX_FAIL_SCREW")).decPointPosition = 2;
                    ((ToolNumberParameter)this.program.getGuiParameter("MAX_FAIL_SCREW")).type = "kForce";

                    ((ToolNumberParameter)this.program.getGuiParameter("MAX_FAIL_SCREW")).updateTextBoxString();

                    ((ToolNumberParameter)this.program.getGuiParameter("MAX_FAIL_SCREW")).OnPropertyChanged(new PropertyChangedEventArgs("realValue"));

                    // This unit label is a literal string, not a resource.
                    QuickRivParameterUnitTextBlock.Text = "[lbf]";
                }
            }    

            // A TORQUE_SOURCE other than 1 shows the current variants and types both parameters as
            // "Index". A value of 1 shows the force variants and "kForce". Both text strings are
            // rebuilt after the branch so the new type takes effect.
            if (this.tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue != 1)
            {
                FminStackPanel.Visibility = Visibility.Hidden;
                
                IminStackPanel.Visibility = Visibility.Visible;
                
                 DiagramStrartForceStackPanel.Visibility = Visibility.Hidden;
                 
                 DiagramStrartCurrentStackPanel.Visibility = Visibility.Visible;
                 
                ((ToolNumberParameter)this.program.getGuiParameter("START_FORCE_DIAGRAM")).type = "Index";
                ((ToolNumberParameter)this.program.getGuiParameter("TIME_ALL_MIN_IXLELIN")).type = "Index";
            }
            else
            {
                FminStackPanel.Visibility = Visibility.Visible;

                IminStackPanel.Visibility = Visibility.Hidden;
                
                DiagramStrartForceStackPanel.Visibility = Visibility.Visible;
                
                DiagramStrartCurrentStackPanel.Visibility = Visibility.Hidden;
                
                ((ToolNumberParameter)this.program.getGuiParameter("START_FORCE_DIAGRAM")).type = "kForce";
                ((ToolNumberParameter)this.program.getGuiParameter("TIME_ALL_MIN_IXLELIN")).type = "kForce";
            }
            
            ((ToolNumberParameter)this.program.getGuiParameter("START_FORCE_DIAGRAM")).updateTextBoxString();
            ((ToolNumberParameter)this.program.getGuiParameter("TIME_ALL_MIN_IXLELIN")).updateTextBoxString();
            #endregion


            // This binding is made last, so the type callback can override visibility set anywhere
            // above.
            this.SetBinding(ProgramPage.toolTypeProperty, this.tool.getParameter("TOOLCONFIG", "TOOL_TYPE").getBindigTextValue());
        }

        /// <summary>
        /// Adds 100 items, each labelled with the Program_Element_Label_0 resource followed by "
        /// i". tool.program_record must hold at least 100 entries or the indexing below throws.
        /// </summary>
        public void fillCombo(ref ComboBox combo)
        {
            for (int i = 0; i < 100; ++i)
            {
                StackPanel comboItemStack = new StackPanel();
                comboItemStack.Orientation = Orientation.Horizontal;
                TextBlock programLabel1 = new TextBlock();

                programLabel1.SetResourceReference(TextBlock.TextProperty, "Program_Element_Label_0");

                comboItemStack.Children.Add(programLabel1);
                comboItemStack.Children.Add(new TextBlock(new Run(" " + i)));

                ComboBoxItem newComboItem = new ComboBoxItem();
                newComboItem.Content = comboItemStack;

                DataStruct pr = (DataStruct)(tool.dataStructsHash["PROGFLOW:" + i]);


                //sichtbar, wenn auf diesem Programm noch kein Step gelegt
                Binding bind = tool.program_record[i].getBindingNumberValue();
                // One-way, with the item index as converter parameter. The converter gets the tool
                // and this page, so each item's visibility is computed from program_record[i] and
                // the current page's state.
                bind.Mode = BindingMode.OneWay;
                bind.ConverterParameter = i;
                bind.Converter = new valueToVisibilityUnscrewProgram(tool,this);


                newComboItem.SetBinding(ComboBoxItem.VisibilityProperty, bind);


                //disabled, wenn in diesem aktuellen Programm kein Step gelnget
                Binding bind2 = tool.program_record[i].getBindingNumberValue();
                bind2.Mode = BindingMode.OneWay;
                bind2.ConverterParameter = i;
                // The enabled state is derived the same way through a second converter, so an item
                // can be visible yet disabled.
                bind2.Converter = new valueToEnableUnsrewProgram(tool,this);


                newComboItem.SetBinding(ComboBoxItem.IsEnabledProperty, bind2);

                combo.Items.Add(newComboItem);
            }
        }

        /// <summary>
        /// Checking an unscrew program clears the standard-program checkbox. The numberValue
        /// notification on this program's record entry makes the combo items' converters
        /// re-evaluate.
        /// </summary>
        private void UnscrewProgramCheckBox_Click(object sender, RoutedEventArgs e)
        {
            if(StandardProgramCheckBox.IsChecked == true) 
            {
                StandardProgramCheckBox.IsChecked = false;
            }

            tool.program_record[this.programNumber].OnPropertyChanged(new PropertyChangedEventArgs("numberValue"));
        }

        private void ProgramSelectionComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Raises the same notification as the checkbox handler, so item visibility and enabled
            // state follow the new selection.
            tool.program_record[this.programNumber].OnPropertyChanged(new PropertyChangedEventArgs("numberValue"));
        }


        /// <summary>
        /// Returns at once in the manufacturer runlevel. Otherwise the type is derived from the new
        /// TOOL_TYPE text by ToolInfo.calcType, and an exception there leaves it empty, which
        /// matches no case below.
        /// </summary>
        private static void toolTypeChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            // Render UI
            ProgramPage ctrl = (ProgramPage)obj;

            if (App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER)
            {
                return;
            }

            string aktType = "";

            try
            {
                 aktType = ToolInfo.calcType((string)e.NewValue);
            }
            catch{}

            if (aktType != null)
            {
                if (aktType == "L" ||
                    aktType == "P" ||
                    aktType == "PF" ||
                    aktType == "PS" ||
                    aktType == "LF" ||
                    aktType == "LS")
                {
                    try
                    {
                        switch (App.mainFrame.runlevel)
                        {
                            #region Operator Evaluator

                            case RUNLEVEL.EVALUATOR: //Stage III Evaluator
                            case RUNLEVEL.PROGRAMMER: //Stage III Programmer
                            case RUNLEVEL.ADMINISTRATOR:
                            case RUNLEVEL.GAUGING:

                                // Type L hides seven panels. LF and LS hide only the behaviour and
                                // rating groups. P, PF and PS match the outer test but change
                                // nothing here.
                                if (aktType == "L")
                                {

                                    ctrl.BehaviourGroupenBox.Visibility = Visibility.Hidden;
                                    ctrl.FminStackPanel.Visibility = Visibility.Hidden;
                                    ctrl.IOQuitPanel.Visibility = Visibility.Hidden;
                                    ctrl.DiagramStrartForceStackPanel.Visibility = Visibility.Hidden;
                                    ctrl.DiagramStrartCurrentStackPanel.Visibility = Visibility.Hidden;
                                    ctrl.NioAbortStackPanel.Visibility = Visibility.Hidden;
                                    ctrl.RatingGroupenBox.Visibility = Visibility.Hidden;
                                   
                                }
                                if (aktType == "LF" ||
                                    aktType == "LS")
                                {
                                    ctrl.BehaviourGroupenBox.Visibility = Visibility.Hidden;

                                    ctrl.RatingGroupenBox.Visibility = Visibility.Hidden;
                                }


                                break;

                            #endregion

                            #region Operator Service
                            // The service runlevel keeps the layout built by the constructor.
                            case RUNLEVEL.SERVICE:
                                
                                break;
                            #endregion

                            #region Operator Hersteller
                            case RUNLEVEL.MANUFACTURER:
                                
                                break;
                            #endregion
                        }
                    }
                    catch { };
                }
            }
            
        }


        /// <summary>
        /// Shows the Quick-Riv label, box and unit when the checkbox becomes checked.
        /// </summary>
        private void QuickRivCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            QuickRivParameterTextBlock.Visibility = Visibility.Visible;
            QuickRivParameterTextBox.Visibility = Visibility.Visible;
            QuickRivParameterUnitTextBlock.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Hides the same three elements when the checkbox becomes unchecked.
        /// </summary>
        private void QuickRivCheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
            QuickRivParameterTextBlock.Visibility = Visibility.Hidden;
            QuickRivParameterTextBox.Visibility = Visibility.Hidden;
            QuickRivParameterUnitTextBlock.Visibility = Visibility.Hidden;
        }


    }
}
