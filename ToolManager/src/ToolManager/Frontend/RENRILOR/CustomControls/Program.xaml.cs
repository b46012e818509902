/*
 * Shows one numbered program slot of a tool as a tile in a shared WrapPanel, either as an existing
 * program or as an empty slot with an add button. A slot counts as occupied when
 * tool.program_record at its index holds 1, and the tile then reaches the slot's data structs in
 * tool.dataStructsHash through keys made of a prefix and the slot number, such as
 * PROGRAM_SELECT_PRIV:3 or PROGRAM_STEP_PRIV:3:4. Adding a program creates those structs and sets
 * the record to 1, while deleting removes them and sets it to 0; both paths may append another
 * empty tile to the panel. The main button opens the program page only when all twelve structs of
 * the slot have an accepted state, and two nested converters turn a DateTime into display text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using toolmanager.Frontend.CustomControls;
using toolmanager.Parameter;

namespace toolmanager.Frontend.RENRILOR.CustomControls
{
    /// <summary>
    /// Interaction logic for Program.xaml
    /// </summary>
    public partial class UIProgram : UserControl
    {
        /// <summary>
        /// Panel that holds this tile and its sibling tiles; the delete handler removes this tile
        /// from it, and the delete and add handlers append new tiles to it.
        /// </summary>
        public WrapPanel wrapPanel { get; set; }
        private Tool tool;
        /// <summary>
        /// Index of the slot this tile shows, used to build the hash keys and to index
        /// tool.program_record.
        /// </summary>
        public byte tempNumber { get; set; }
        /// <summary>
        /// Backing field for ProgramIsPresent; the setter also switches the buttons, so assign the
        /// property rather than this field.
        /// </summary>
        private bool _present;

        /// <summary>
        /// Program selection struct of the slot; ProgramIsPresent reads its OPT_PROG_NUMBER, so it
        /// must be assigned before that property is set to true.
        /// </summary>
        private DataStruct program;
        private DataStruct measure;

        public static readonly DependencyProperty ProgramIsStandardProperty;
        public static readonly DependencyProperty standardProgramProperty;

        /// <summary>
        /// Registered in the static constructor; the other two fields above are never given a value
        /// in the code shown.
        /// </summary>
        public static readonly DependencyProperty timeStampProperty;
        
        /// <summary>
        /// Switches the tile between its occupied and empty looks by changing the buttons' state;
        /// reading returns only the stored flag.
        /// </summary>
        public bool ProgramIsPresent
        {
            get { return _present; }
            set
            {
                _present = value;
                if (value == true)
                {
                    // Program number 0 keeps its close button visible but disabled, so that slot's
                    // program cannot be deleted from the tile, while every other number gets an
                    // enabled close button.
                    if (program.getGuiParameter("OPT_PROG_NUMBER").numberValue == 0)
                    {
                        mainButton.IsEnabled = true;
                        closeButton.Visibility = Visibility.Visible;
                        closeButton.IsEnabled = false;
                        addButton.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        mainButton.IsEnabled = true;
                        closeButton.Visibility = Visibility.Visible;
                        addButton.Visibility = Visibility.Hidden;
                    }
                }
                else
                {
                    // Empty slot: the main button is disabled and the add button takes the place
                    // of the close button.
                    mainButton.IsEnabled = false;
                    closeButton.Visibility = Visibility.Hidden;
                    addButton.Visibility = Visibility.Visible;
                }
            }

        }

        /// <summary>
        /// Dependency property wrapper, so the value can be bound and falls back to the default
        /// registered in the static constructor.
        /// </summary>
        public DateTime timeStamp
        {
            get { return (DateTime)GetValue(timeStampProperty); }
            set { SetValue(timeStampProperty, value); }
        }

        public UIProgram()
        {
            this.InitializeComponent();
            // Hides the force-factor image on every tile, whichever constructor is used.
            this.CustomForceFactorImage.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Sets only the panel; tool and slot number stay unset, so the button handlers, which
        /// depend on them, are not ready after this constructor.
        /// </summary>
        public UIProgram(WrapPanel wrapPanel) : this()
        {
            this.wrapPanel = wrapPanel;
        }

        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged with the given arguments; the null check skips the call when
        /// nobody has subscribed.
        /// </summary>
        public virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, e);
        }
        #endregion

        static UIProgram()
        {
            // Registers timeStamp with a fixed DateTime default, so reading the property before
            // any assignment returns that default rather than failing the unboxing cast.
            timeStampProperty =
                DependencyProperty.Register(
                    "timeStamp", typeof(DateTime),
                    typeof(UIProgram),
                    new PropertyMetadata(new DateTime(2013, 01, 01, 0, 0, 0))
                );
        }

        

        /// <summary>
        /// Builds the tile for slot number, using the record flag to pick the occupied or empty
        /// look; in the occupied case it first makes sure every struct the buttons later look up
        /// exists in the hash.
        /// </summary>
        public UIProgram(Tool tool, WrapPanel wrapPanel, byte number) : this()
        {
            this.wrapPanel = wrapPanel;
            this.tool = tool;
            tempNumber = number;
            if (this.tool.program_record[number].numberValue == 1)
            {
                // The lookups and adds are done under the hash's SyncRoot so that another thread
                // cannot add the same key between the null check and Add, which would make Add
                // throw on the duplicate.
                lock (tool.dataStructsHash.SyncRoot)
                {
                    // A missing key reads as null here, so a struct is created only when none is
                    // stored yet; an existing struct is reused and keeps its contents.
                    if (this.tool.dataStructsHash["PROGRAM_SELECT_PRIV:" + number] != null)
                    {
                        program = (DataStruct)this.tool.dataStructsHash["PROGRAM_SELECT_PRIV:" + number];
                    }
                    else
                    {
                        program = new DataStruct("PROGRAM_SELECT_PRIV:" + number, null);
                        tool.dataStructsHash.Add("PROGRAM_SELECT_PRIV:" + number, program);
                    }

                    if (this.tool.dataStructsHash["MEASURE_DATA_PRIV:" + number] != null)
                    {
                        measure = (DataStruct)this.tool.dataStructsHash["MEASURE_DATA_PRIV:" + number];
                    }
                    else
                    {
                        measure = new DataStruct("MEASURE_DATA_PRIV:" + number, null);
                        tool.dataStructsHash.Add("MEASURE_DATA_PRIV:" + number, measure);
                    }
                    // Creates placeholders for window A structs 0 to 3 and step structs 0 to 3 in
                    // one loop; step 4 and window B are handled separately below, giving the same
                    // twelve keys that mainButton_Click reads.
                    for (int i = 0; i < 4; i++)
                    {
                        if (this.tool.dataStructsHash["WINDOWA_PRIV:" + number + ":" + i] == null)
                        {
                            this.tool.dataStructsHash.Add("WINDOWA_PRIV:" + number + ":" + i, new DataStruct("WINDOWA_PRIV:" + number + ":" + i, null));
                        }
                        if (this.tool.dataStructsHash["PROGRAM_STEP_PRIV:" + number + ":" + i] == null)
                        {
                            this.tool.dataStructsHash.Add("PROGRAM_STEP_PRIV:" + number + ":" + i, new DataStruct("PROGRAM_STEP_PRIV:" + number + ":" + i, null));
                        }
                    }
                    if (this.tool.dataStructsHash["WINDOWB_PRIV:" + number] == null)
                    {
                        this.tool.dataStructsHash.Add("WINDOWB_PRIV:" + number, new DataStruct("WINDOWB_PRIV:" + number, null));
                    }
                    if (this.tool.dataStructsHash["PROGRAM_STEP_PRIV:" + number + ":4"] == null)
                    {
                        this.tool.dataStructsHash.Add("PROGRAM_STEP_PRIV:" + number + ":4", new DataStruct("PROGRAM_STEP_PRIV:" + number + ":4", null));
                    }
                }
                // Set only after program is assigned, because the setter reads OPT_PROG_NUMBER
                // from it.
                ProgramIsPresent = true;
                var numberbinding = program.getGuiParameter("OPT_PROG_NUMBER").getBindingNumberValue();
                // The number field shows the stored OPT_PROG_NUMBER through Int32plusOneConverter,
                // whereas the empty branch below writes tempNumber + 1 directly, so slot 3 shows
                // 4.
                numberbinding.Converter = new Int32plusOneConverter();
                ElementNumberField.SetBinding(TextBlock.TextProperty, numberbinding);

                DescriptField.SetBinding(TextBlock.TextProperty, program.getGuiParameter("PROGRAM_DESCRIPTION").getBindigTextValue());

                // Combines SWITCH_END of steps 0 to 3 into a single step count; step 4 is not part
                // of this count.
                MultiBinding stepsInfoBinding = new MultiBinding();
                stepsInfoBinding.Bindings.Add(tool.getParameter("PROGRAM_STEP_PRIV:" + number + ":0", "SWITCH_END").getBindingNumberValue());
                stepsInfoBinding.Bindings.Add(tool.getParameter("PROGRAM_STEP_PRIV:" + number + ":1", "SWITCH_END").getBindingNumberValue());
                stepsInfoBinding.Bindings.Add(tool.getParameter("PROGRAM_STEP_PRIV:" + number + ":2", "SWITCH_END").getBindingNumberValue());
                stepsInfoBinding.Bindings.Add(tool.getParameter("PROGRAM_STEP_PRIV:" + number + ":3", "SWITCH_END").getBindingNumberValue());

                stepsInfoBinding.Converter = new stepsToStepsCountConveter();
                StepCount.SetBinding(TextBlock.TextProperty, stepsInfoBinding);

                Binding personalProgramBinding = ((DataStruct)tool.dataStructsHash["JOB_PRIV"]).getGuiParameter("PROG_EXE").getBindingNumberValue();
                // The converter gets the slot shifted by two, so slot 3 compares PROG_EXE against
                // 5, and that result sets the favourite button's visibility.
                personalProgramBinding.ConverterParameter = tempNumber + 2;//number of in progstruct
                personalProgramBinding.Converter = new standardProgramToVisibility();
                FavoriteButton.SetBinding(Grid.VisibilityProperty, personalProgramBinding);
            }

            else
            {
                // Empty slot: fixed texts replace the bindings, and no structs are looked up or
                // created.
                ProgramIsPresent = false;
                ElementNumberField.Text = (tempNumber + 1).ToString();
                StepCount.Text = "0";
                DescriptField.Text = "***";
            }
            var timeBinding = new Binding("timeStamp");
            timeBinding.Converter = new dateTimeToTextTimeConverter();
            timeBinding.Mode = BindingMode.OneWay;
            var dateBinding = new Binding("timeStamp");
            dateBinding.Converter = new dateTimeToTextDateConverter();
            dateBinding.Mode = BindingMode.OneWay;
        }



        
        /// <summary>
        /// One-way converter from a DateTime to time text; the converter parameter, when it is
        /// given, must be a string holding a format.
        /// </summary>
        public class dateTimeToTextTimeConverter : IValueConverter
        {
            public object Convert(object value, Type targetType,
                              object parameter, CultureInfo culture)
            {
                // Without a parameter the "t" pattern is used, which gives the short time of the
                // thread's current culture, not of the culture argument.
                if ((string)parameter == null)
                {
                    return ((DateTime)value).ToString("t");
                }
                try
                {
                    // A format string that DateTime rejects raises a FormatException, which the
                    // catch turns into an empty text instead of breaking the binding.
                    return ((DateTime)value).ToString((string)parameter);
                }
                catch
                {
                    return "";
                }
                
            }

            public object ConvertBack(object value, Type targetType,
                                      object parameter, CultureInfo culture)
            {
                // Only one-way use is supported; a two-way binding that writes back would hit this
                // exception.
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// One-way converter from a DateTime to the short date pattern "d" of the thread's current
        /// culture; the parameter and the culture argument are ignored.
        /// </summary>
        public class dateTimeToTextDateConverter : IValueConverter
        {
            public object Convert(object value, Type targetType,
                              object parameter, CultureInfo culture)
            {
                return ((DateTime)value).ToString("d");
            }

            public object ConvertBack(object value, Type targetType,
                                      object parameter, CultureInfo culture)
            {
                throw new NotImplementedException();
            }
        }
        
        /// <summary>
        /// Opens the program page for this slot only when the program, measure, four window A,
        /// window B and five step structs all have state CHANGED or SYNCRONIZED; if any of them has
        /// another state, the click does nothing.
        /// </summary>
        private void mainButton_Click(object sender, RoutedEventArgs e)
        {
            // Keys are built from tempNumber; a key that is not in the hash yields null, and the
            // first state read on it throws inside the try below.
            DataStruct windowA0Struct = (DataStruct)tool.dataStructsHash["WINDOWA_PRIV:" + tempNumber + ":0"];
            DataStruct windowA1Struct = (DataStruct)tool.dataStructsHash["WINDOWA_PRIV:" + tempNumber + ":1"];
            DataStruct windowA2Struct = (DataStruct)tool.dataStructsHash["WINDOWA_PRIV:" + tempNumber + ":2"];
            DataStruct windowA3Struct = (DataStruct)tool.dataStructsHash["WINDOWA_PRIV:" + tempNumber + ":3"];
            DataStruct windowBStruct = (DataStruct)tool.dataStructsHash["WINDOWB_PRIV:" + tempNumber];

            DataStruct Pr00 = (DataStruct)tool.dataStructsHash["PROGRAM_STEP_PRIV:" + tempNumber + ":0"];
            DataStruct Pr01 = (DataStruct)tool.dataStructsHash["PROGRAM_STEP_PRIV:" + tempNumber + ":1"];
            DataStruct Pr02 = (DataStruct)tool.dataStructsHash["PROGRAM_STEP_PRIV:" + tempNumber + ":2"];
            DataStruct Pr03 = (DataStruct)tool.dataStructsHash["PROGRAM_STEP_PRIV:" + tempNumber + ":3"];
            DataStruct Pr04 = (DataStruct)tool.dataStructsHash["PROGRAM_STEP_PRIV:" + tempNumber + ":4"];
            try
            {
                // The nested checks stop at the first struct whose state fails, so the page is
                // built only when all twelve pass.
                if (program.state == STATE.CHANGED || program.state == STATE.SYNCRONIZED)
                {
                    if (measure.state == STATE.CHANGED || measure.state == STATE.SYNCRONIZED)
                    {
                        if (windowA0Struct.state == STATE.CHANGED || windowA0Struct.state == STATE.SYNCRONIZED)
                        {
                            if (windowA1Struct.state == STATE.CHANGED || windowA1Struct.state == STATE.SYNCRONIZED)
                            {
                                if (windowA2Struct.state == STATE.CHANGED || windowA2Struct.state == STATE.SYNCRONIZED)
                                {
                                    if (windowA3Struct.state == STATE.CHANGED || windowA3Struct.state == STATE.SYNCRONIZED)
                                    {

                                        if (windowBStruct.state == STATE.CHANGED || windowBStruct.state == STATE.SYNCRONIZED)
                                        {
                                            if (Pr00.state == STATE.CHANGED || Pr00.state == STATE.SYNCRONIZED)
                                            {
                                                if (Pr01.state == STATE.CHANGED || Pr01.state == STATE.SYNCRONIZED)
                                                {
                                                    if (Pr02.state == STATE.CHANGED || Pr02.state == STATE.SYNCRONIZED)
                                                    {
                                                        if (Pr03.state == STATE.CHANGED || Pr03.state == STATE.SYNCRONIZED)
                                                        {
                                                            if (Pr04.state == STATE.CHANGED || Pr04.state == STATE.SYNCRONIZED)
                                                            {
                                                                // The page gets the program, measure and window B
                                                                // structs directly; the window A and step structs
                                                                // are used only for the state checks.
                                                                new NavigationElement(new ProgramPage(tool, program, measure, windowBStruct));
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Any exception from the checks or from building the page ends up here and is only
                // written to the trace output, so the user sees no error.
                Trace.WriteLine("Ups! Etwas fehlt beim Programm.");
                
            }
        }

        /// <summary>
        /// Deletes the slot's program after the user confirms the dialog and, when that makes room,
        /// adds a new empty tile for the first free one of the first ten slots.
        /// </summary>
        private void closeButton_Click(object sender, RoutedEventArgs e)
        {
            Dialog dg = new Dialog(DIALOGTYPE.OK_ABBR, (string)App.mainWindow.FindResource("Dialog_Titel_1"), (string)App.mainWindow.FindResource("Dialog_Message_20"));
            dg.Show();
            // If the dialog ends without OK, nothing is removed and the method returns below.
            if (dg.Result == DIALOGRESULT.OK)
            {
                // The keys use the OPT_PROG_NUMBER stored in program rather than tempNumber, so
                // the structs removed are those of the number held in that struct.
                int personellNumber = program.getGuiParameter("OPT_PROG_NUMBER").numberValue;
                // Removing a key that is not in the hash does nothing, so a partly built slot can
                // still be deleted.
                tool.dataStructsHash.Remove("WINDOWA_PRIV:" + personellNumber + ":0");
                tool.dataStructsHash.Remove("WINDOWA_PRIV:" + personellNumber + ":1");
                tool.dataStructsHash.Remove("WINDOWA_PRIV:" + personellNumber + ":2");
                tool.dataStructsHash.Remove("WINDOWA_PRIV:" + personellNumber + ":3");
                tool.dataStructsHash.Remove("WINDOWB_PRIV:" + personellNumber);
                tool.dataStructsHash.Remove("PROGRAM_STEP_PRIV:" + personellNumber + ":0");
                tool.dataStructsHash.Remove("PROGRAM_STEP_PRIV:" + personellNumber + ":1");
                tool.dataStructsHash.Remove("PROGRAM_STEP_PRIV:" + personellNumber + ":2");
                tool.dataStructsHash.Remove("PROGRAM_STEP_PRIV:" + personellNumber + ":3");
                tool.dataStructsHash.Remove("PROGRAM_STEP_PRIV:" + personellNumber + ":4");
                tool.dataStructsHash.Remove("PROGRAM_SELECT_PRIV:" + personellNumber);
                tool.dataStructsHash.Remove("MEASURE_DATA_PRIV:" + personellNumber);
                wrapPanel.Children.Remove(this);
                e.Handled = true;
                // Resetting the record to 0 marks the slot as free for the counting below and for
                // the free-slot search in addButton_Click.
                tool.program_record[personellNumber].numberValue = 0;
            }

            // Counts the occupied slots among the first ten. This runs only after the dialog
            // was confirmed.
            if (dg.Result != DIALOGRESULT.OK)
                return;
            byte anzahl = 0;
            for (int i = 0; i < 10; i++)
            {
                if (tool.program_record[i].numberValue == 1)
                    anzahl++;
            }
            // Exactly nine occupied slots after the delete: with slots 0 to 9 all occupied and
            // slot 4 deleted, the count is 9, the search below stops at 4, and a new empty tile
            // for slot 4 is appended; with fewer than nine occupied, no tile is added.
            if (anzahl == 9)
            {
                byte freeSlot = 0;
                for (freeSlot = 0; freeSlot < 10; freeSlot++)
                {
                    if (tool.program_record[freeSlot].numberValue == 0)
                        break;
                }
                if (anzahl == 9)
                {
                    UIProgram program = new UIProgram(tool, wrapPanel, freeSlot);
                    wrapPanel.Children.Add(program);
                }
            }
        }

        /// <summary>
        /// Turns this empty slot into a program: creates all twelve structs from the PROGRECORD
        /// struct, marks the slot as occupied, binds the tile, and then appends an empty tile for
        /// the next free slot.
        /// </summary>
        private void addButton_Click(object sender, RoutedEventArgs e)
        {
            tool.addNewStruct("PROGRAM_SELECT_PRIV:" + tempNumber, (DataStruct)tool.dataStructsHash["PROGRECORD"]);
            program = (DataStruct)tool.dataStructsHash["PROGRAM_SELECT_PRIV:" + tempNumber];
            // Marked CHANGED so that mainButton_Click accepts the new struct, and given the
            // version of the slot 0 counterpart, which therefore must already be in the hash.
            program.state = STATE.CHANGED;
            program.version = ((DataStruct)tool.dataStructsHash["PROGRAM_SELECT_PRIV:0"]).version;
            tool.addNewStruct("MEASURE_DATA_PRIV:" + tempNumber, (DataStruct)tool.dataStructsHash["PROGRECORD"]);
            measure = (DataStruct)tool.dataStructsHash["MEASURE_DATA_PRIV:" + tempNumber];
            measure.state = STATE.CHANGED;
            measure.version = ((DataStruct)tool.dataStructsHash["MEASURE_DATA_PRIV:0"]).version;
            for (int i = 0; i < 4; i++)
            {
                tool.addNewStruct("WINDOWA_PRIV:" + tempNumber + ":" + i, (DataStruct)tool.dataStructsHash["PROGRECORD"]);
                DataStruct windowAStruct = (DataStruct)tool.dataStructsHash["WINDOWA_PRIV:" + tempNumber + ":" + i];
                windowAStruct.state = STATE.CHANGED;
                // Every window A struct takes the version of WINDOWA_PRIV:0:0, whatever its own
                // index.
                windowAStruct.version = ((DataStruct)tool.dataStructsHash["WINDOWA_PRIV:0:0"]).version;
            }
            tool.addNewStruct("WINDOWB_PRIV:" + tempNumber, (DataStruct)tool.dataStructsHash["PROGRECORD"]);
            DataStruct windowB = (DataStruct)tool.dataStructsHash["WINDOWB_PRIV:" + tempNumber];
            windowB.state = STATE.CHANGED;
            windowB.version = ((DataStruct)tool.dataStructsHash["WINDOWB_PRIV:0"]).version;
            // Creates five step structs, indexes 0 to 4, each taking the version of
            // PROGRAM_STEP_PRIV:0:0.
            for (int i = 0; i < 5; i++)
            {
                tool.addNewStruct("PROGRAM_STEP_PRIV:" + tempNumber + ":" + i, (DataStruct)tool.dataStructsHash["PROGRECORD"]);
                DataStruct progStepx = (DataStruct)tool.dataStructsHash["PROGRAM_STEP_PRIV:" + tempNumber + ":" + i];
                progStepx.state = STATE.CHANGED;
                progStepx.version = ((DataStruct)tool.dataStructsHash["PROGRAM_STEP_PRIV:0:0"]).version;
                if (i == 4)
                {
                    // Only step 4 gets DIRECTION set to 1; steps 0 to 3 keep whatever the new
                    // struct was created with.
                    progStepx.getGuiParameter("DIRECTION").numberValue = 1;
                }
            }

            // Marking the record before the free-slot search below keeps that search from
            // returning this same slot.
            tool.program_record[tempNumber].numberValue = 1;

            // Set after program has been reassigned above, since the setter reads OPT_PROG_NUMBER
            // from the new struct; the bindings that follow repeat those made in the occupied
            // branch of the constructor.
            ProgramIsPresent = true;
            var numberbinding = program.getGuiParameter("OPT_PROG_NUMBER").getBindingNumberValue();
            numberbinding.Converter = new Int32plusOneConverter();
            ElementNumberField.SetBinding(TextBlock.TextProperty, numberbinding);

            DescriptField.SetBinding(TextBlock.TextProperty, program.getGuiParameter("PROGRAM_DESCRIPTION").getBindigTextValue());

            MultiBinding stepsInfoBinding = new MultiBinding();
            stepsInfoBinding.Bindings.Add(tool.getParameter("PROGRAM_STEP_PRIV:" + tempNumber + ":0", "SWITCH_END").getBindingNumberValue());
            stepsInfoBinding.Bindings.Add(tool.getParameter("PROGRAM_STEP_PRIV:" + tempNumber + ":1", "SWITCH_END").getBindingNumberValue());
            stepsInfoBinding.Bindings.Add(tool.getParameter("PROGRAM_STEP_PRIV:" + tempNumber + ":2", "SWITCH_END").getBindingNumberValue());
            stepsInfoBinding.Bindings.Add(tool.getParameter("PROGRAM_STEP_PRIV:" + tempNumber + ":3", "SWITCH_END").getBindingNumberValue());

            stepsInfoBinding.Converter = new stepsToStepsCountConveter();
            StepCount.SetBinding(TextBlock.TextProperty, stepsInfoBinding);

            Binding personalProgramBinding = ((DataStruct)tool.dataStructsHash["JOB_PRIV"]).getGuiParameter("PROG_EXE").getBindingNumberValue();
            personalProgramBinding.ConverterParameter = tempNumber + 2;//number of in progstruct
            personalProgramBinding.Converter = new standardProgramToVisibility();
            FavoriteButton.SetBinding(Grid.VisibilityProperty, personalProgramBinding);

            //show next program that is not registed yet
            byte uiSlot;
            // Finds the lowest slot whose record is 0; with slots 0 to 2 occupied and this tile
            // being slot 3, the search now stops at 4 and a tile for slot 4 is added.
            for (uiSlot = 0; uiSlot < 100; uiSlot++)
            {
                if (tool.program_record[uiSlot].numberValue == 0)
                    break;
            }
            // If none of slots 0 to 99 is free, the loop ends with uiSlot at 100 and no new tile
            // is added.
            if (uiSlot != 100)
            {
                UIProgram program = new UIProgram(tool, wrapPanel, uiSlot);
                wrapPanel.Children.Add(program);
            }
        }
    }
}
