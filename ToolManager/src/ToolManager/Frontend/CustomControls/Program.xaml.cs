/*
 * Displays one program slot of a tool as a tile inside a WrapPanel and keeps the tile in step with
 * the tool's program data. The three-argument constructor checks tool.program_record[number]. If
 * the slot is in use, it finds or creates the "PROGFLOW:n" DataStruct in tool.dataStructsHash and
 * binds the tile's texts, icons and power button to that struct's GUI parameters. Otherwise it
 * shows an empty placeholder with an add button. The add, close and duplicate handlers create,
 * delete and copy programs and their "PROGSTEP:n:j" structs, keeping program_record,
 * dataStructsHash and the panel's tiles in step. The field program must be assigned before
 * ProgramIsPresent is set to true, because that setter reads it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using toolmanager.Parameter;
namespace toolmanager.Frontend.CustomControls
{
    public partial class UIProgram : UserControl
    {

        /// <summary>
        /// Owning tool, holding the program records and data structs. Only the three-argument
        /// constructor sets it, so the handlers and the property callback need a tile built that
        /// way.
        /// </summary>
        private Tool tool;
        
        /// <summary>
        /// Panel holding all program tiles. Closing removes this tile from it, and adding or
        /// duplicating appends new tiles to it.
        /// </summary>
        public WrapPanel wrapPanel { get; set; }
        private bool _present = false;
        /// <summary>
        /// Slot index this tile was built for. It names the key of the program that addButton_Click
        /// creates and indexes program_record when duplicating.
        /// </summary>
        public byte tempNumber { get; set; }

        /// <summary>
        /// PROGFLOW data struct shown by this tile. It stays null on an empty slot until
        /// addButton_Click creates one.
        /// </summary>
        private DataStruct program;

        public static readonly DependencyProperty ProgramIsStandardProperty;

        #region DependencyProperty ProgramIsActive

        /// <summary>
        /// CLR wrapper for the property registered as "ProgramIsActive". Both constructors bind it
        /// to the program's PROGRAM_ACTIVE parameter.
        /// </summary>
        public bool ElementState
        {
            get { return (bool)GetValue(ProgramIsActiveProperty); }
            set { SetValue(ProgramIsActiveProperty, value); }
        }

        public static readonly DependencyProperty ProgramIsActiveProperty =
            DependencyProperty.Register("ProgramIsActive", typeof(bool), typeof(UIProgram), new PropertyMetadata(false, new PropertyChangedCallback(PropertyChangedCallback)));


        /// <summary>
        /// Shared change callback for ProgramIsActive and standardProgram, told apart by the
        /// registered property name.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UIProgram o = (UIProgram)obj;

            if (e.Property.Name == "ProgramIsActive")
            {
                bool isActive = (bool)e.NewValue;
                // Every change of the active flag stamps this control's timeStamp with the current
                // time.
                o.timeStamp = DateTime.Now;
                if (isActive)
                {
                    // Alpha 255 shows the text fully opaque. The inactive branch uses alpha 95,
                    // which dims it to about 37 percent.
                    o.TextGrid.OpacityMask = new SolidColorBrush(Color.FromArgb(255,0,0,0));
                }
                else
                {
                    o.TextGrid.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                    // Deactivating the program that is currently the standard one makes program 1
                    // the standard. For example, switching off program 4 while STANDARD_PROGRAM is
                    // 4 sets it to 1.
                    if (o.tool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").numberValue == o.program.getGuiParameter("OPT_PROG_NUMBER").numberValue)
                    {
                        o.tool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").numberValue = 1;
                    }
                }
            }
            // The favourite button shows only on the tile whose program number equals the new
            // standard. With standard 3, tile 3 shows it and every other tile hides it, keeping
            // its layout space.
            if (e.Property.Name == "standardProgram")
            {
                if ((int)e.NewValue == o.program.getGuiParameter("OPT_PROG_NUMBER").numberValue)
                {
                    o.FavoriteButton.Visibility = Visibility.Visible;
                }
                else
                {
                    o.FavoriteButton.Visibility = Visibility.Hidden;
                }
            }
        }
        #endregion

        #region program_is_present
        /// <summary>
        /// Switches the tile's buttons between an empty slot and an existing program. When set to
        /// true it reads program, so program must already be assigned.
        /// </summary>
        public bool ProgramIsPresent
        {
            get { return _present; }
            set
            {
                _present = value;

                if (value)
                {
                    // Programs 0 and 1 get no close button and a disabled power button, so they
                    // cannot be removed or toggled from the tile.
                    if (program.getGuiParameter("OPT_PROG_NUMBER").numberValue == 0 || program.getGuiParameter("OPT_PROG_NUMBER").numberValue == 1) 
                    {
                        mainButton.IsEnabled = true;
                        closeButton.Visibility = Visibility.Hidden;
                        addButton.Visibility = Visibility.Hidden;
                        powerButton.Visibility = Visibility.Visible;
                        powerButton.IsEnabled = false; 
                    }
                    else
                    {
                        // Other existing programs can be opened, closed and switched on or off.
                        mainButton.IsEnabled = true;
                        closeButton.Visibility = Visibility.Visible;
                        addButton.Visibility = Visibility.Hidden;
                        powerButton.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    // An empty slot can only be added. It cannot be opened, closed or powered.
                    mainButton.IsEnabled = false;
                    closeButton.Visibility = Visibility.Hidden;
                    addButton.Visibility = Visibility.Visible;
                    powerButton.Visibility = Visibility.Hidden; 

                }
            }
        }
        #endregion

        #region DepProp timeStamp
        // time stamp is updated every time the program is switched on or off
        public DateTime timeStamp
        {
            get { return (DateTime)GetValue(timeStampProperty); }
            set { SetValue(timeStampProperty, value); }
        }

        public static readonly DependencyProperty timeStampProperty =
            DependencyProperty.Register("timeStamp", typeof(DateTime), typeof(UIProgram), new PropertyMetadata(new DateTime(2013, 1, 1, 0, 0, 0)));

        #endregion DepProp timeStamp

        #region DepProp standardProgram

        /// <summary>
        /// Bound by the constructors to TOOLSETUP STANDARD_PROGRAM. It shares
        /// PropertyChangedCallback, which drives the favourite button.
        /// </summary>
        public static readonly DependencyProperty standardProgramProperty =
            DependencyProperty.Register("standardProgram", typeof(int), typeof(UIProgram), new PropertyMetadata(0, new PropertyChangedCallback(PropertyChangedCallback)));

        #endregion DepProp standardProgram

        /// <summary>
        /// Leaves tool and program null. The force factor image stays hidden until a binding takes
        /// over its visibility.
        /// </summary>
        public UIProgram()
        {
            this.InitializeComponent();
            this.CustomForceFactorImage.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Sets only the panel. tool and program remain null.
        /// </summary>
        public UIProgram(WrapPanel wrapPanel): this()
        {
            this.wrapPanel = wrapPanel;
        }


        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The null check skips raising when nobody has subscribed.
            if (PropertyChanged != null)
            {               
                PropertyChanged(this, e);
            }
        }


        /// <summary>
        /// Builds the tile for slot number. The add and duplicate scans only produce numbers from 0
        /// to 99.
        /// </summary>
        public UIProgram(Tool tool, WrapPanel wrapPanel, byte number): this()
        {
            this.wrapPanel = wrapPanel;
            this.tool = tool;
            tempNumber = number;
            //Prüfe ob L Tool, kein Duplizieren möglich
            try
            {
                // TOOL_TYPE text is split on '-', and its second part is upper-cased, so "X-l"
                // gives "L". Text without '-' throws IndexOutOfRangeException. That exception,
                // like one from a missing parameter, is swallowed below and leaves the context
                // menu visible.
                string cfg = this.tool.getParameter("TOOLCONFIG", "TOOL_TYPE").textValue.Split('-')[1].ToUpper();
                // && binds tighter than ||, so this reads as (TORQBEE and L) or (PANASONIC and L).
                if (this.tool.toolType == TOOL_TYPE.TORQBEE && cfg == "L" || this.tool.toolType == TOOL_TYPE.PANASONIC && cfg == "L")
                   {
                       this.ContextMenu.Visibility = Visibility.Hidden;
                   }
            }catch{}
            // A record value of 1 marks the slot as holding a program.
            if (this.tool.program_record[number].numberValue == 1)
            {
                // Locking SyncRoot makes the lookup and the insert one step for all code that
                // locks the same root, so two tiles cannot both add the same key.
                lock (this.tool.dataStructsHash.SyncRoot)
                {
                    // The Hashtable indexer returns null for a missing key, so this tests whether
                    // the program already exists.
                    if (this.tool.dataStructsHash["PROGFLOW:" + number.ToString()] != null)
                    {
                        this.program = (DataStruct)this.tool.dataStructsHash["PROGFLOW:" + number.ToString()];
                    }
                    else
                    {
                        // The new struct is registered so that later tiles for the same slot reuse
                        // this instance.
                        this.program = new DataStruct("PROGFLOW:" + number.ToString(), null);
                        this.tool.dataStructsHash.Add("PROGFLOW:" + number.ToString(), program);
                    }
                }
                //setup default program of older firmware versions
                if (number == 1 && this.tool.compareFWVersion(this.tool.releaseProgramsVersion) < 0)
                {
                    // On firmware older than releaseProgramsVersion, program 1 takes program 0's
                    // GUI parameters, except its own program and step numbers.
                    foreach (DictionaryEntry curParameter in ((DataStruct)this.tool.dataStructsHash["PROGFLOW:0"]).GuiParameterHash)
                    {
                        if (((ToolParameter)curParameter.Value).name != "OPT_PROG_NUMBER" && ((ToolParameter)curParameter.Value).name != "OPT_STEP_NUMBER")
                        program.GuiParameterHash[((ToolParameter)curParameter.Value).name] = (ToolParameter)curParameter.Value;
                    }
                    DataStruct defaultProg = (DataStruct)this.tool.dataStructsHash["PROGFLOW:0"];
                    // parameterDemo is copied index by index, so program needs at least as many
                    // entries as the default program.
                    for (int i = 0; i < defaultProg.parameterDemo.Count; i++)
                    {
                        if (defaultProg.parameterDemo[i].name != "OPT_PROG_NUMBER" && defaultProg.parameterDemo[i].name != "OPT_STEP_NUMBER")
                            program.parameterDemo[i] = defaultProg.parameterDemo[i];
                    }
                }

                // program is assigned by now, which the ProgramIsPresent setter needs.
                ProgramIsPresent = true;
                this.SetBinding(ProgramIsActiveProperty, program.getGuiParameter("PROGRAM_ACTIVE").getBindingNumberValue());
                this.ElementNumberField.SetBinding(TextBlock.TextProperty, program.getGuiParameter("OPT_PROG_NUMBER").getBindingNumberValue());


                // TwoWay mode makes toggling the power button write PROGRAM_ACTIVE back. That
                // write in turn updates ElementState through its binding.
                Binding powerButton_Binding = program.getGuiParameter("PROGRAM_ACTIVE").getBindingNumberValue();
                powerButton_Binding.Mode = BindingMode.TwoWay;
                this.powerButton.SetBinding(PowerButton.PowerIsOnProperty, powerButton_Binding);

                // On older firmware, program 0 shows STEPS_COUNT1 and a fixed resource name
                // instead of STEPS_COUNT and PROGRAM_NAME.
                if (number == 0 && this.tool.compareFWVersion(this.tool.releaseProgramsVersion) < 0)
                {
                    this.StepCount.SetBinding(TextBlock.TextProperty, program.getGuiParameter("STEPS_COUNT1").getBindingNumberValue());
                    this.DescriptField.Text = (string)App.mainWindow.FindResource("Program0_Name");
                }
                else
                {
                    this.DescriptField.SetBinding(TextBlock.TextProperty, program.getGuiParameter("PROGRAM_NAME").getBindigTextValue());
                    this.StepCount.SetBinding(TextBlock.TextProperty, program.getGuiParameter("STEPS_COUNT").getBindingNumberValue());
                }

                // The change callback fires when the bound value differs from the default 0, which
                // sets the favourite button for this tile.
                this.SetBinding(standardProgramProperty, this.tool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").getBindingNumberValue());

                Binding uscrewIconBinding = program.getGuiParameter("UNSREW_PROGRAM").getBindingNumberValue();
                // The converter turns the numeric UNSREW_PROGRAM value into a Visibility for the
                // unscrew symbol.
                uscrewIconBinding.Converter = new UnsrewProgramToVisibility();
                this.UscrewSymbol.SetBinding(Grid.VisibilityProperty,uscrewIconBinding);

                Binding customForceBinding = program.getGuiParameter("FORCE_CORRECTION_GEAR").getBindingNumberValue();
                customForceBinding.Converter = new customFactorToVisibility();
                this.CustomForceFactorImage.SetBinding(Image.VisibilityProperty, customForceBinding);

            }
            else
            {
                // An empty slot gets static placeholder texts and no bindings, showing its slot
                // number and zero steps.
                this.ProgramIsPresent = false;
                this.ElementNumberField.Text = tempNumber.ToString();
                this.StepCount.Text = "0";
                this.DescriptField.Text = "***";
            }

            // Both bindings read the path "timeStamp" from the source chosen below. They are
            // OneWay because the converters cannot convert back.
            Binding showTimeBinding = new Binding("timeStamp");
            showTimeBinding.Converter = new dateTimeToTextTimeConverter();
            showTimeBinding.Mode = BindingMode.OneWay;

            Binding showDateBinding = new Binding("timeStamp");
            showDateBinding.Converter = new dateTimeToTextDateConverter();
            showDateBinding.Mode = BindingMode.OneWay;

            
            // On older firmware, program 1 shows program 0's time stamp, matching the parameter
            // takeover above. On an empty slot program is null, so the source is null.
            if (number == 1 && this.tool.compareFWVersion(this.tool.releaseProgramsVersion) < 0)
            {
                showTimeBinding.Source = (DataStruct)this.tool.dataStructsHash["PROGFLOW:0"];
                showDateBinding.Source = (DataStruct)this.tool.dataStructsHash["PROGFLOW:0"];
            }
            else
            {
                showTimeBinding.Source = program;
                showDateBinding.Source = program;
            }
            TimeTextBlock.SetBinding(TextBlock.TextProperty, showTimeBinding);
            DateTextBlock.SetBinding(TextBlock.TextProperty, showDateBinding);
        }


        /// <summary>
        /// Opens the program editor page inside a new NavigationElement. Programs in any other
        /// state ignore the click.
        /// </summary>
        private void mainButton_Click(object sender, RoutedEventArgs e)
        {


            // Opens the editor only for programs in state CHANGED or SYNCRONIZED. IXLELIN tools use
            // their own page.
            if ((program.state == STATE.CHANGED) || (program.state == STATE.SYNCRONIZED))
            {
                if (tool.toolType != TOOL_TYPE.IXLELIN)
                {
                    NavigationElement element = new NavigationElement(new ProgramPage(tool, program));
                }
                else 
                {
                    NavigationElement element = new NavigationElement(new toolmanager.Frontend.IXLELIN.ProgramPage(tool, program));
                }
            }


        }

        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            // Asks for confirmation. Result is read right after Show returns, and only OK deletes.
            Dialog dialog = new Dialog(DIALOGTYPE.OK_ABBR, (string)App.mainWindow.FindResource("Dialog_Titel_1"), (string)App.mainWindow.FindResource("Dialog_Message_20"));

            dialog.Show();
            if (dialog.Result == DIALOGRESULT.OK)
            {
                            
                // Step structs 0 to 5 of this program are removed. Hashtable.Remove does nothing
                // for keys that are absent.
                for (int i = 0; i < 6; i++)
                {
                    tool.dataStructsHash.Remove("PROGSTEP:" + program.getGuiParameter("OPT_PROG_NUMBER").numberValue.ToString() + ":" + i.ToString());
                }
                // if the standard program is removed change standard_program to prog1
                if (tool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").numberValue == program.getGuiParameter("OPT_PROG_NUMBER").numberValue)
                {
                    tool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").numberValue = 1;
                }


                // The tile leaves the panel before the program struct is removed and its record is
                // set to 0. The record 0 lets the add and duplicate scans reuse the slot.
                wrapPanel.Children.Remove(this);
                e.Handled = true;
                tool.dataStructsHash.Remove("PROGFLOW:" + program.getGuiParameter("OPT_PROG_NUMBER").numberValue.ToString());
                tool.program_record[program.getGuiParameter("OPT_PROG_NUMBER").numberValue].numberValue = 0;
            }
        }

        /// <summary>
        /// Turns this empty tile into a new program in slot tempNumber. It then appends a fresh
        /// empty tile for the next free slot.
        /// </summary>
        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            DataStruct tempProgram = new DataStruct("PROGFLOW:" + tempNumber.ToString(), null);
            tempProgram.state = STATE.CHANGED;
            // The new program hangs under PROGRECORD and takes its version from program 0.
            tempProgram.parent = (DataStruct)tool.dataStructsHash["PROGRECORD"];
            tempProgram.version = ((DataStruct)tool.dataStructsHash["PROGFLOW:0"]).version;
            tool.dataStructsHash.Add("PROGFLOW:" + tempNumber.ToString(), tempProgram);
            this.program = tempProgram;
            // The slot is marked as used before the free-slot scan below, so the scan skips it.
            tool.program_record[tempNumber].numberValue = 1;
            ProgramIsPresent = true;
            // Same bindings as the constructor's existing-program branch, without the
            // older-firmware cases.
            this.SetBinding(ProgramIsActiveProperty, program.getGuiParameter("PROGRAM_ACTIVE").getBindingNumberValue());
            this.ElementNumberField.SetBinding(TextBlock.TextProperty, program.getGuiParameter("OPT_PROG_NUMBER").getBindingNumberValue());
            this.DescriptField.SetBinding(TextBlock.TextProperty, program.getGuiParameter("PROGRAM_NAME").getBindigTextValue());
            this.StepCount.SetBinding(TextBlock.TextProperty, program.getGuiParameter("STEPS_COUNT").getBindingNumberValue());

            this.SetBinding(standardProgramProperty, tool.getParameter("TOOLSETUP", "STANDARD_PROGRAM").getBindingNumberValue());
            
            Binding uscrewIconBinding = program.getGuiParameter("UNSREW_PROGRAM").getBindingNumberValue();
            uscrewIconBinding.Converter = new UnsrewProgramToVisibility();
            this.UscrewSymbol.SetBinding(Grid.VisibilityProperty, uscrewIconBinding);

            Binding customForceBinding = program.getGuiParameter("FORCE_CORRECTION_GEAR").getBindingNumberValue();
            customForceBinding.Converter = new customFactorToVisibility();
            this.CustomForceFactorImage.SetBinding(Image.VisibilityProperty, customForceBinding);

            Binding powerButton_Binding = program.getGuiParameter("PROGRAM_ACTIVE").getBindingNumberValue();
            powerButton_Binding.Mode = BindingMode.TwoWay;
            this.powerButton.SetBinding(PowerButton.PowerIsOnProperty, powerButton_Binding);

            Binding showTimeBinding = new Binding("timeStamp");
            showTimeBinding.Converter = new dateTimeToTextTimeConverter();
            showTimeBinding.Mode = BindingMode.OneWay;
            Binding showDateBinding = new Binding("timeStamp");
            showDateBinding.Converter = new dateTimeToTextDateConverter();
            showDateBinding.Mode = BindingMode.OneWay;

            showTimeBinding.Source = program;
            showDateBinding.Source = program;
            TimeTextBlock.SetBinding(TextBlock.TextProperty, showTimeBinding);
            DateTextBlock.SetBinding(TextBlock.TextProperty, showDateBinding);

            // Finds the first record from 0 to 99 that is 0. For example, with slots 0 to 2 used
            // and 3 free, i becomes 3. If every slot is used, i ends at 100 and no empty tile is
            // added.
            byte i =0;
            for (i = 0; i < 100; i++)
            {
                if (tool.program_record[i].numberValue == 0)
                {
                    break;
                }
            }
            if (i != 100)
            {
                UIProgram newProgram = new UIProgram(tool, wrapPanel, i);
                wrapPanel.Children.Add(newProgram);
            }
        }

        /// <summary>
        /// Copies this program and its steps into the first free slot.
        /// </summary>
        private void DuplicateProgramMenuItem_Click(object sender, RoutedEventArgs e)
        {
            // An empty slot tile has no program to copy.
            if (program == null)
            {
                return;
            }
            //Prüfe ob L Tool, kein Duplizieren möglich
            try
            {
                string cfg = this.tool.getParameter("TOOLCONFIG", "TOOL_TYPE").textValue.Split('-')[1].ToUpper();
                if (this.tool.toolType == TOOL_TYPE.TORQBEE && cfg == "L" || this.tool.toolType == TOOL_TYPE.PANASONIC && cfg == "L")
                {
                    return;
                }
            }
            catch { }

            //suche nach freiem prgramm
            foreach (UIProgram item in wrapPanel.Children)
            {
                if (tool.program_record[item.tempNumber].numberValue == 0)
                {
                    wrapPanel.Children.Remove(item);
                    break;
                }
            }

            byte i;
            
            for (i = 0; i < 100; i++)
            {
                if (tool.program_record[i].numberValue == 0)
                {
                    break;
                }
            }
            // If no slot is free, nothing is duplicated.
            if (i != 100)
            {
                UIProgram newProgram = new UIProgram(tool, wrapPanel, i);
                wrapPanel.Children.Add(newProgram);
                // Calling the add handler directly creates the new program struct and appends
                // another empty tile after it.
                newProgram.addButton_Click(null, null);
                //kopiere die werte des orginalprgramms
                int originalPrgr = program.getGuiParameter("OPT_PROG_NUMBER").numberValue;

                newProgram.program.version = program.version;

                foreach (DictionaryEntry curParameter in program.GuiParameterHash)
                {
                    ToolParameter originalParameter = (ToolParameter)curParameter.Value;
                    // Every GUI parameter except the program number is copied as invariant-culture
                    // text. The new program must have a parameter of each copied name.
                    if (originalParameter.name != "OPT_PROG_NUMBER")
                    {
                        newProgram.program.getGuiParameter(originalParameter.name).InvariantCultureTextValue = originalParameter.InvariantCultureTextValue;
                    }
                    if (originalParameter.name == "PROGRAM_NAME")
                    {
                        // The copy's name is a resource prefix plus the original number.
                        // Substring(0, 20) throws when the name is shorter, and the catch keeps it
                        // whole, so names are capped at 20 characters. A 12-character prefix plus
                        // "7" stays as 13 characters.
                        string programName = (string)App.mainWindow.FindResource("Program_Element_Duplicate") + originalPrgr.ToString();
                        //Name auf 20 Zeichen kürzen
                        try
                        {                          
                            programName = programName.Substring(0, 20);
                        }
                        catch { };
                        newProgram.program.getGuiParameter(originalParameter.name).InvariantCultureTextValue = programName; 
                    }
                }


                // Up to six existing steps are cloned, marked CHANGED and renumbered to the new
                // program and step. Missing steps are skipped, and Hashtable.Add throws if the
                // target key already exists.
                for (int j = 0; j < 6; j++)
                {
                    DataStruct curStep = (DataStruct)tool.dataStructsHash["PROGSTEP:" + originalPrgr.ToString() + ":" + j.ToString()];
                    if (curStep != null)
                    {
                        DataStruct tempStep = (DataStruct)curStep.Clone();
                        tempStep.state = STATE.CHANGED;
                        tempStep.getGuiParameter("OPT_PROG_NUMBER").numberValue = i;
                        tempStep.getGuiParameter("OPT_STEP_NUMBER").numberValue = j;
                        tool.dataStructsHash.Add("PROGSTEP:" + i.ToString() + ":" + j.ToString(), tempStep);
                    }
                }
                // Copying program 0 takes STEPS_CONFIG from STEPS_CONFIG1, in line with program
                // 0's separate step fields on older firmware.
                if (originalPrgr == 0)
                {
                    newProgram.program.getGuiParameter("STEPS_CONFIG").numberValue = newProgram.program.getGuiParameter("STEPS_CONFIG1").numberValue ; 
                }
            }

        }

        #region converter
        /// <summary>
        /// Formats a DateTime as time text. With no parameter it uses the "t" short time pattern.
        /// An invalid format string in parameter yields an empty string instead of an exception.
        /// </summary>
        public class dateTimeToTextTimeConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // 1. Parameter = null => if not used -> use default. 
                // 2. If convert not possible write ""
                if (((string)parameter) == null)
                {
                    return (((DateTime)value).ToString("t"));
                }
                else
                {
                    try
                    {
                        // DateTime.ToString(string) uses the current culture, not the culture
                        // argument passed to Convert.
                        return (((DateTime)value).ToString((string)parameter));
                    }
                    catch
                    {
                        return (string.Empty);
                    }
                }
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                #region ungültige Verwendung
                throw new NotSupportedException();
                #endregion
            }
        }

        /// <summary>
        /// Formats a DateTime with the "d" short date pattern of the current culture. ConvertBack
        /// throws, so it suits only one-way bindings.
        /// </summary>
        public class dateTimeToTextDateConverter : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return (((DateTime)value).ToString("d"));
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                #region ungültige Verwendung
                throw new NotSupportedException();
                #endregion
            }
        } 
        #endregion 
    }
}
