/*
 * Builds a WPF page for editing one program of a tool by binding its controls to named parameters
 * held in the program, measure and window data structures and in the tool itself. The
 * four-argument constructor does all the wiring in order: it creates the step controls, picks
 * force or current panels from the DMS setting, binds the fields and options, and then mirrors
 * four measurement bits into dependency properties. One shared callback on those properties greys
 * out and disables the matching limit panels. A hidden event log shows each structure's raw
 * parameter list in data grids, and runlevel and device settings hide parts of the page outside
 * the manufacturer runlevel. fillCombo adds 100 program entries to a given combo box, with
 * visibility and enabled state driven by the tool's program records.
 */
using System;
using System.IO.Ports;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Documents;
using toolmanager;
using toolmanager.Parameter;
using toolmanager.Frontend.RENRILOR.CustomControls;
using toolmanager.Frontend.CustomControls;
using UIStep = toolmanager.Frontend.RENRILOR.CustomControls.UIStep;
using System.Windows.Media;

namespace toolmanager.Frontend.RENRILOR
{
    public partial class ProgramPage : UserControl
    {
        /// <summary>
        /// Program, measure and window structures are set only by the four-argument constructor, so
        /// a page built with the parameterless constructor leaves them null.
        /// </summary>
        private DataStruct program;
        private DataStruct measure;
        private DataStruct windowB;

        /// <summary>
        /// Backing fields for the dependency properties; all are registered once in the static
        /// constructor below.
        /// </summary>
        public static readonly DependencyProperty elementNumberProperty;
        public static readonly DependencyProperty pageLabelProperty;
        public static readonly DependencyProperty TgesamtMinTriggerStateProperty;
        public static readonly DependencyProperty TgesmatMaxTriggerStateProperty;
        public static readonly DependencyProperty CurrentMinTriggerStateProperty;
        public static readonly DependencyProperty CurrentMaxTriggerStateProperty;

        /// <summary>
        /// Tool that owns every structure looked up here, both by getParameter(struct, name) and
        /// through dataStructsHash keys built from the program number.
        /// </summary>
        public Tool tool;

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
        /// Reads OPT_PROG_NUMBER from the program structure on every get and casts it to ushort.
        /// The empty setter discards assignments, and the getter throws if the program structure
        /// was never set.
        /// </summary>
        public ushort programNumber
        {
            get { return (ushort)program.getGuiParameter("OPT_PROG_NUMBER").numberValue; }
            set { }
        }

        #region state live coding

        #region DEPENCENITY PROPERTIES
        /// <summary>
        /// The four trigger-state properties below receive measurement enable bits through bindings
        /// set in the constructor. Only the value 1 counts as on in TriggerChangedCallback; 0 or
        /// any other value counts as off.
        /// </summary>
        public int TgesamtMinTriggerState
        {
            set { SetValue(TgesamtMinTriggerStateProperty, value); }
            get { return (int)GetValue(TgesamtMinTriggerStateProperty); }
        }

        public int TgesamtMaxTriggerState
        {
            set { SetValue(TgesmatMaxTriggerStateProperty, value); }
            get { return (int)GetValue(TgesmatMaxTriggerStateProperty); }
        }

        public int CurrentMinTriggerState
        {
            set { SetValue(CurrentMinTriggerStateProperty, value); }
            get { return (int)GetValue(CurrentMinTriggerStateProperty); }
        }
        public int CurrentMaxTriggerState
        {
            set { SetValue(CurrentMaxTriggerStateProperty, value); }
            get { return (int)GetValue(CurrentMaxTriggerStateProperty); }
        }



        /// <summary>
        /// Registers every dependency property. elementNumber defaults to 0 and pageLabel to "???"
        /// until the constructor assigns them. All four trigger properties share
        /// TriggerChangedCallback, so a change to any one of them reruns the full panel update.
        /// </summary>
        static ProgramPage()
        {
            elementNumberProperty = DependencyProperty.Register("elementNumber", typeof(int), typeof(ProgramPage), new UIPropertyMetadata(0));
            pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(string), typeof(ProgramPage), new UIPropertyMetadata("???"));

            TgesamtMinTriggerStateProperty = DependencyProperty.Register("TgesmatMinTriggerState", typeof(int),
                typeof(ProgramPage), new PropertyMetadata(TriggerChangedCallback));

            TgesmatMaxTriggerStateProperty = DependencyProperty.Register("TgesmatMaxTriggerState", typeof(int),
                typeof(ProgramPage), new PropertyMetadata(TriggerChangedCallback));

            CurrentMinTriggerStateProperty = DependencyProperty.Register("CurrentMinTriggerState", typeof(int),
                typeof(ProgramPage), new PropertyMetadata(TriggerChangedCallback));

            CurrentMaxTriggerStateProperty = DependencyProperty.Register("CurrentMaxTriggerState", typeof(int),
                typeof(ProgramPage), new PropertyMetadata(TriggerChangedCallback));

        }
        #endregion

        /// <summary>
        /// Ignores which property changed and re-evaluates all four trigger states. This lets the
        /// constructor call it once with empty event args to set the initial panel state. An on
        /// state gives a panel a fully opaque black mask (alpha 255) and enables it; an off state
        /// gives an alpha of 95, about 37 percent, and disables it.
        /// </summary>
        static void TriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ProgramPage gui = (ProgramPage)obj;
           
            #region TGESAMT MIN
            
            if (gui.TgesamtMinTriggerState == 1)
            {
                gui.TGesamtMinStackPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                gui.TGesamtMinStackPanel.IsEnabled = true; 
            } else 
            {
                gui.TGesamtMinStackPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                gui.TGesamtMinStackPanel.IsEnabled = false;
            }

            #endregion
            #region TGESAMT MAX

            if (gui.TgesamtMaxTriggerState == 1)
            {
                gui.TGesamtMaxStackPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                gui.TGesamtMaxStackPanel.IsEnabled = true;
            }
            else
            {
                gui.TGesamtMaxStackPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                gui.TGesamtMaxStackPanel.IsEnabled = false;
            }

            #endregion
            #region CURRENT MIN

            // The current-min bit drives both the current panel and the force panel, because the
            // constructor binds the same CUR_MIN_BIT to both power buttons and only one of the two
            // panels is visible at a time.
            if (gui.CurrentMinTriggerState == 1)
            {
                gui.CurrentMinStackPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                gui.CurrentMinStackPanel.IsEnabled = true;

                gui.ForceMinStackPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                gui.ForceMinStackPanel.IsEnabled = true;
            }
            else
            {
                gui.CurrentMinStackPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                gui.CurrentMinStackPanel.IsEnabled = false;

                gui.ForceMinStackPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                gui.ForceMinStackPanel.IsEnabled = false;
            }

            #endregion
            #region CURRENT MAX

            // Same pairing as the minimum case, driven by CUR_MAX_BIT.
            if (gui.CurrentMaxTriggerState == 1)
            {
                gui.CurrentMaxStackPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                gui.CurrentMaxStackPanel.IsEnabled = true;

                gui.ForceMaxStackPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                gui.ForceMaxStackPanel.IsEnabled = true;
            }
            else
            {
                gui.CurrentMaxStackPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                gui.CurrentMaxStackPanel.IsEnabled = false;

                gui.ForceMaxStackPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                gui.ForceMaxStackPanel.IsEnabled = false;
            }
            #endregion

      
        }
        #endregion

        /// <summary>
        /// Only loads the XAML. None of the data bindings exist until the four-argument constructor
        /// runs.
        /// </summary>
        public ProgramPage()
        {
            InitializeComponent(); 
        }

        /// <summary>
        /// Wires the page to one program. The order matters: the structures are stored first,
        /// because every later binding reads them. Bindings are created before
        /// TriggerChangedCallback is called so that the callback sees the bound bit values. The
        /// runlevel block runs last, because it may return early.
        /// </summary>
        public ProgramPage(Tool tool, DataStruct program, DataStruct measure, DataStruct windowB) 
            : this()
        {
            this.program = program;
            this.measure = measure;
            this.windowB = windowB;
            this.tool = tool;
            int programNumber = this.program.getGuiParameter("OPT_PROG_NUMBER").numberValue;
           

            // The developer tab starts collapsed; nothing else in this class makes it visible
            // again.
            DeveloperTabItem.Visibility = Visibility.Collapsed;

            DataContext = program.parameterDemo;

            #region CREATE HUNDERTWASSERRIV GUI ELEMENTS DEPENDING ON STEP COUNT
            // Adds five UIStep controls for steps 0 to 4. Just before step 4, an extra UIStep with
            // Hidden visibility is inserted. Hidden, unlike Collapsed, still takes layout space,
            // so the wrap panel pushes step 4 into the slot after the filler. Child order: step0,
            // step1, step2, step3, filler, step4.
            for (byte i = 0; i < 5; i++)
            {
                //look, i needed pagination but with this amount of most useless hack code, thtere is none....
                if (i == 4)
                {
                    UIStep stepInvisibleFiller = new UIStep();
                    stepInvisibleFiller.Visibility = Visibility.Hidden;
                    wrapPanel.Children.Add(stepInvisibleFiller);
                }
                //end of this shit
                wrapPanel.Children.Add(new UIStep(tool, program, i));
            }
            #endregion
            #region VISIBILITY AND ENABLE FROM ANYTHING
            // With DMS on, the force min/max and force 10 percent panels are shown and the current
            // panels collapsed; any other DMS value shows the current panels instead.
            if (tool.getParameter("TOOLDATAB_PRIV", "DMS").numberValue == (int)DMS.ON)
            {
                CurrentMinMaxStackPanel.Visibility = Visibility.Collapsed;
                ForceMinMaxStackPanel.Visibility = Visibility.Visible;
                Percent10DetectStackPanel.Visibility = Visibility.Visible;
                Percent10CurrentDetectStackPanel.Visibility = Visibility.Collapsed;
            }
            else
            {
                CurrentMinMaxStackPanel.Visibility = Visibility.Visible;
                ForceMinMaxStackPanel.Visibility = Visibility.Collapsed;
                Percent10DetectStackPanel.Visibility = Visibility.Collapsed;
                Percent10CurrentDetectStackPanel.Visibility = Visibility.Visible;
            }
            #endregion

            #region PARAMETER BINDING
            this.ProgramName.SetBinding(TextBox.TextProperty, program.getGuiParameter("PROGRAM_DESCRIPTION").getBindigTextValue());
            // The same binding object is reused at the end of the constructor for
            // elementNumberProperty, so the page number and the displayed number both pass through
            // Int32plusOneConverter.
            Binding elementNumberBinding = program.getGuiParameter("OPT_PROG_NUMBER").getBindingNumberValue();
            elementNumberBinding.Converter = new Int32plusOneConverter();

            this.ProgramNumber.SetBinding(TextBlock.TextProperty, elementNumberBinding);
            this.ScrewSetCount.SetBinding(TextBox.TextProperty, measure.getGuiParameter("COUNT_SCREWS").getBindingNumberValue());
            
            // Clears EXECUTE_PROGRAM each time the page is built.
            this.program.getGuiParameter("EXECUTE_PROGRAM").numberValue = 0;

            this.ProgramTimeOverallMin.SetBinding(TextBox.TextProperty, measure.getGuiParameter("TIME_TOTAL_MIN").getBindigTextValue());
            this.ProgramTimeOverallMax.SetBinding(TextBox.TextProperty, measure.getGuiParameter("TIME_TOTAL_MAX").getBindigTextValue());
            // Force and current text boxes are bound to the same CW_CURRENT_MIN and CW_CURRENT_MAX
            // parameters. Only one pair is visible, chosen by the DMS block above.
            this.ProgramForceMin.SetBinding(TextBox.TextProperty, measure.getGuiParameter("CW_CURRENT_MIN").getBindigTextValue());
            this.ProgramForceMax.SetBinding(TextBox.TextProperty, measure.getGuiParameter("CW_CURRENT_MAX").getBindigTextValue());
            this.ProgramCurrentMin.SetBinding(TextBox.TextProperty, measure.getGuiParameter("CW_CURRENT_MIN").getBindigTextValue());
            this.ProgramCurrentMax.SetBinding(TextBox.TextProperty, measure.getGuiParameter("CW_CURRENT_MAX").getBindigTextValue());

            this.TimeAllCountModeComboBox.SetBinding(Selector.SelectedIndexProperty, measure.getGuiParameter("MEAS_START_TOTAL_TIME_SOURCE_BIT").getBindingNumberValue());

            this.MeasEverAllNioCheckBox.SetBinding(ToggleButton.IsCheckedProperty, measure.getGuiParameter("MEAS_EVER_ALL_NIO_BIT").getBindingNumberValue());
            this.MeasScrewFailCancelCheckBox.SetBinding(ToggleButton.IsCheckedProperty, measure.getGuiParameter("MEAS_SCREW_FAIL_CANCEL").getBindingNumberValue());
            this.MeasNeverAllNioCheckBox.SetBinding(ToggleButton.IsCheckedProperty, measure.getGuiParameter("MEAS_NEVER_ALL_NIO").getBindingNumberValue());

            this.MeasActiveCheckBox.SetBinding(ToggleButton.IsCheckedProperty, measure.getGuiParameter("MEASURE_ENABLE_BIT").getBindingNumberValue());
            // A second binding on MEASURE_ENABLE_BIT, separate from the checkbox binding, is
            // needed because it carries the VisibilityToNumber converter that shows or hides the
            // IO/NIO panel.
            Binding measeActiveToVisibilityBinding = measure.getGuiParameter("MEASURE_ENABLE_BIT").getBindingNumberValue();
            measeActiveToVisibilityBinding.Converter = new VisibilityToNumber();
            this.IO_NIO_StackPanel.SetBinding(UIElement.VisibilityProperty, measeActiveToVisibilityBinding);

            // The first window tab gets its own page, built from the tool and this program's
            // number.
            this.Window0TabItem.Content = new WindowPage1(this.tool, programNumber);
            
            // Binds the standard-program checkbox to the tool-wide PROG_EXE value. The converter
            // parameter is offset by two from the program number; program 3, for example, passes
            // 5. ValidatesOnExceptions is off, so converter exceptions are not reported as
            // validation errors on this binding.
            Binding quickstarterBinding = this.tool.getParameter("JOB_PRIV", "PROG_EXE").getBindingNumberValue();
            quickstarterBinding.Converter = new StandardChainNumberToBoolean();
            quickstarterBinding.ConverterParameter = programNumber + 2;
            quickstarterBinding.ValidatesOnExceptions = false;
            this.StandardProgramCheckBox.SetBinding(ToggleButton.IsCheckedProperty, quickstarterBinding);

            #endregion
            #region OPTION TAB
            this.DiagramStartForceTextBox.SetBinding(TextBox.TextProperty, this.windowB.getGuiParameter("GRAPH_START_FORCE").getBindigTextValue());
            // The current start text box is bound to GRAPH_START_FORCE, the same parameter as the
            // force start box; only one of the two panels is visible.
            this.DiagramStartCurrentTextBox.SetBinding(TextBox.TextProperty, this.windowB.getGuiParameter("GRAPH_START_FORCE").getBindigTextValue());

            // The tolerance comes from the RESERVE parameter of the program's fourth window
            // structure. For program 7 the key is "WINDOWA_PRIV:7:3".
            this.DiagramStartToleranceForceTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WINDOWA_PRIV:" + programNumber.ToString() + ":3", "RESERVE").getBindigTextValue());
            this.DiagramStartCurrentToleranceTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WINDOWA_PRIV:" + programNumber.ToString() + ":3", "RESERVE").getBindigTextValue());

            this.AfterProccessTimeTextBox.SetBinding(TextBox.TextProperty, program.getGuiParameter("RESERVE_00").getBindigTextValue());

            // Two bindings on the DMS value with opposite NumberToVisibility arguments keep the
            // force and current diagram panels mutually exclusive, and they follow later DMS
            // changes, unlike the one-time check above.
            Binding fDMSToVisibility = this.tool.getParameter("TOOLDATAB_PRIV", "DMS").getBindingNumberValue();
            fDMSToVisibility.Converter = new NumberToVisibility(false);
            this.DiagramStrartForceStackPanel.SetBinding(UIElement.VisibilityProperty, fDMSToVisibility);

            Binding cDMSToVisibility = this.tool.getParameter("TOOLDATAB_PRIV", "DMS").getBindingNumberValue();
            cDMSToVisibility.Converter = new NumberToVisibility(true);
            this.DiagramStrarCurrentStackPanel.SetBinding(UIElement.VisibilityProperty, cDMSToVisibility);

            //0 - UNSCREW
            //1 - RIVET
            //2 - BLIND NUTS
            if (tool.getParameter("TOOLDATAB_PRIV", "RIVET_OR_NUT_DEVICE").numberValue == 1 
                && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER )
            {
                QuickRivCheckBox.Visibility = Visibility.Collapsed;
                PressureDetectCheckBox.Visibility = Visibility.Collapsed;
            }

            QuickRivCheckBox.SetBinding(ToggleButton.IsCheckedProperty, program.getGuiParameter("QUICKRIV").getBindingNumberValue());
            PushPullSwitch.SetBinding(ToggleButton.IsCheckedProperty, program.getGuiParameter("PUSHPULL").getBindingNumberValue());
            PressureDetectCheckBox.SetBinding(ToggleButton.IsCheckedProperty, program.getGuiParameter("CONTACT_SW").getBindingNumberValue());
            
            this.Percent10DetectCheckBox.SetBinding(ToggleButton.IsCheckedProperty, measure.getGuiParameter("FORCE_WHITHIN_10_PER").getBindingNumberValue());
            // Both 10 percent force checkboxes share FORCE_WHITHIN_10_PER, and the DMS block shows
            // only one of them.
            this.Percent10CurrentDetectCheckBox.SetBinding(ToggleButton.IsCheckedProperty, measure.getGuiParameter("FORCE_WHITHIN_10_PER").getBindingNumberValue());
            this.Percent10aDetectCheckBox.SetBinding(ToggleButton.IsCheckedProperty, measure.getGuiParameter("STROKE_WHITHIN_10_PER").getBindingNumberValue());

            #endregion

            #region TOGGLE BUTTONS 
            // Each limit bit is bound twice. A two-way binding lets the power button write the
            // bit, and a separate binding feeds this page's trigger property, which drives
            // TriggerChangedCallback. Toggling a button therefore updates the bit, and the new bit
            // value then greys or enables its panel.
            Binding tgesamtMinBinding = measure.getGuiParameter("TIME_ALL_MIN_BIT").getBindingNumberValue();
            tgesamtMinBinding.Mode = BindingMode.TwoWay;
            TGesamtMinPowerButton.SetBinding(PowerButton.PowerIsOnProperty, tgesamtMinBinding);
            this.SetBinding(TgesamtMinTriggerStateProperty, measure.getGuiParameter("TIME_ALL_MIN_BIT").getBindingNumberValue());

            Binding tgesamtMaxBinding = measure.getGuiParameter("TIME_ALL_MAX_BIT").getBindingNumberValue();
            tgesamtMaxBinding.Mode = BindingMode.TwoWay;
            TGesamtMaxPowerButton.SetBinding(PowerButton.PowerIsOnProperty, tgesamtMaxBinding);
            this.SetBinding(TgesmatMaxTriggerStateProperty, measure.getGuiParameter("TIME_ALL_MAX_BIT").getBindingNumberValue());

            // One binding object is applied to both the force and the current power button, so
            // either button edits CUR_MIN_BIT.
            Binding forceMinBinding = measure.getGuiParameter("CUR_MIN_BIT").getBindingNumberValue();
            forceMinBinding.Mode = BindingMode.TwoWay;
            ForceMinPowerButton.SetBinding(PowerButton.PowerIsOnProperty, forceMinBinding);
            CurrentMinPowerButton.SetBinding(PowerButton.PowerIsOnProperty, forceMinBinding);
            this.SetBinding(CurrentMinTriggerStateProperty, measure.getGuiParameter("CUR_MIN_BIT").getBindingNumberValue());

            Binding forceMaxBinding = measure.getGuiParameter("CUR_MAX_BIT").getBindingNumberValue();
            forceMaxBinding.Mode = BindingMode.TwoWay;
            ForceMaxPowerButton.SetBinding(PowerButton.PowerIsOnProperty, forceMaxBinding);
            CurrentMaxPowerButton.SetBinding(PowerButton.PowerIsOnProperty, forceMaxBinding);
            this.SetBinding(CurrentMaxTriggerStateProperty, measure.getGuiParameter("CUR_MAX_BIT").getBindingNumberValue());


            // Runs the callback once directly, so the panels match the bound bits right away
            // rather than only after the first property change.
            TriggerChangedCallback(this, new DependencyPropertyChangedEventArgs());
            #endregion

            #region HIDDEN EVENTLOG

            #region PROGRAMM
            // Everything up to the empty catch runs as one unit. If any lookup or cast throws, the
            // rest of the block is skipped silently: later grids stay unbound, and later
            // METHOD_BIT writes are not made.
            try
            {
                //PROGRAM
                Binding eventsDataGridProgramListBinding = new Binding("parameterDemo")
                {
                    Source = this.program,
                };
                dataGridProgram.SetBinding(DataGrid.ItemsSourceProperty, eventsDataGridProgramListBinding);
                #endregion
                #region MESSUNG

                Binding eventsDataGridMeausureListBinding = new Binding("parameterDemo")
                {
                    Source = this.measure,
                };
                dataGridMeausure.SetBinding(DataGrid.ItemsSourceProperty, eventsDataGridMeausureListBinding);
                #endregion


                #region WINDOW

                // The four window structures are found by key "WINDOWA_PRIV:" + program number +
                // ":" + index 0 to 3. Program 2's first window, for example, is
                // "WINDOWA_PRIV:2:0". The as cast gives a null binding source when the entry is
                // not a DataStruct.
                Binding eventsDataGridWindow0ListBinding;
                eventsDataGridWindow0ListBinding = new Binding("parameterDemo")
                {
                    Source = this.tool.dataStructsHash["WINDOWA_PRIV:" + programNumber.ToString() + ":0"] as DataStruct,
                };
                dataGridWindow0.SetBinding(DataGrid.ItemsSourceProperty, eventsDataGridWindow0ListBinding);

                Binding eventsDataGridWindow1ListBinding;
                eventsDataGridWindow1ListBinding = new Binding("parameterDemo")
                {
                    Source = this.tool.dataStructsHash["WINDOWA_PRIV:" + programNumber.ToString() + ":1"] as DataStruct,
                };
                dataGridWindow1.SetBinding(DataGrid.ItemsSourceProperty, eventsDataGridWindow1ListBinding);

                Binding eventsDataGridWindow2ListBinding;
                eventsDataGridWindow2ListBinding = new Binding("parameterDemo")
                {
                    Source = this.tool.dataStructsHash["WINDOWA_PRIV:" + programNumber.ToString() + ":2"] as DataStruct,
                };
                dataGridWindow2.SetBinding(DataGrid.ItemsSourceProperty, eventsDataGridWindow2ListBinding);


                Binding eventsDataGridWindow3ListBinding;
                eventsDataGridWindow3ListBinding = new Binding("parameterDemo")
                {
                    Source = this.tool.dataStructsHash["WINDOWA_PRIV:" + programNumber.ToString() + ":3"] as DataStruct,
                };
                dataGridWindow3.SetBinding(DataGrid.ItemsSourceProperty, eventsDataGridWindow3ListBinding);



                //this runs hard corded and single time because its a sensationelless overall match for the x values on screen

                ((tool.dataStructsHash["WINDOWA_PRIV:" + programNumber.ToString() + ":0"] as DataStruct).getGuiParameter("METHOD_BIT")).numberValue = 2;
                ((tool.dataStructsHash["WINDOWA_PRIV:" + programNumber.ToString() + ":1"] as DataStruct).getGuiParameter("METHOD_BIT")).numberValue = 2;
                ((tool.dataStructsHash["WINDOWA_PRIV:" + programNumber.ToString() + ":2"] as DataStruct).getGuiParameter("METHOD_BIT")).numberValue = 2;
                ((tool.dataStructsHash["WINDOWA_PRIV:" + programNumber.ToString() + ":3"] as DataStruct).getGuiParameter("METHOD_BIT")).numberValue = 2;
            }
            catch { }
            #endregion

            #endregion

            // Replaces the "???" default label with a fixed string.
            this.pageLabel = "Program_Nav_Element_Label";
            // Binds elementNumber to OPT_PROG_NUMBER through the plus-one converter attached to
            // elementNumberBinding earlier.
            this.SetBinding(elementNumberProperty, elementNumberBinding);


            #region

            // The CURRENT_SWITCH_F value decides which sections users outside the manufacturer
            // runlevel can see. In the manufacturer runlevel, nothing in this block is hidden.
            int programmTyp = this.tool.getParameter("TOOLDATAE_PRIV", "CURRENT_SWITCH_F").numberValue;
            if (App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
            {
                // Values that are multiples of three, or exactly 16, 22, 46 or 76, hide the
                // standard-program checkbox, the count function, the first window tab and the
                // options tab. The constructor then returns. For example, 9 and 16 hide all four,
                // while 10 falls through to the next test.
                if (programmTyp % 3 == 0 || programmTyp == 16 || programmTyp == 22 || programmTyp == 46 || programmTyp == 76)
                {
                        StandardProgramCheckBox.Visibility = Visibility.Collapsed;
                        CountFunction.Visibility = Visibility.Collapsed;
                        Window0TabItem.Visibility = Visibility.Collapsed;
                        OptionsTabItem.Visibility = Visibility.Collapsed;
                        return;
                }
                // This test is reached only when the value is not a multiple of three, so here it
                // always hides both 10 percent checkboxes.
                if (programmTyp % 3 != 0)
                {
                    Percent10DetectCheckBox.Visibility = Visibility.Collapsed;
                    Percent10aDetectCheckBox.Visibility = Visibility.Collapsed;
                }
            }
            #endregion

        }
        #region FILL METHODEN
        /// <summary>
        /// Appends 100 items numbered 0 to 99 and never clears the combo, so calling it twice gives
        /// 200 items. tool.program_record must hold at least 100 entries, and dataStructsHash must
        /// have a PROGFLOW entry for each index.
        /// </summary>
        public void fillCombo(ref ComboBox combo)
        {
            for (int i = 0; i < 100; i++)
            {
                StackPanel stackLabel = new StackPanel();
                stackLabel.Orientation = Orientation.Horizontal;

                TextBlock label0 = new TextBlock();
                // A resource reference keeps the label text in step with the current resource
                // dictionary; the item number is appended as a separate text run.
                label0.SetResourceReference(TextBlock.TextProperty, "Program_Element_Label_0");

                stackLabel.Children.Add(label0);
                stackLabel.Children.Add(new TextBlock(new Run(" " + i.ToString())));

                ComboBoxItem newProgram = new ComboBoxItem();
                newProgram.Content = stackLabel;
                DataStruct program = (DataStruct)this.tool.dataStructsHash["PROGFLOW:" + i.ToString()];

                // Two separate bindings on the same program record are needed because each carries
                // its own converter. One maps the record to the item's visibility, the other to
                // its enabled state. Both get the item index as converter parameter, plus the tool
                // and this page.
                Binding enabledBindingProg = tool.program_record[i].getBindingNumberValue();
                enabledBindingProg.Mode = BindingMode.OneWay;
                enabledBindingProg.ConverterParameter = i;
                enabledBindingProg.Converter = new valueToVisibilityUnscrewProgram(this.tool, this);
                newProgram.SetBinding(ComboBoxItem.VisibilityProperty, enabledBindingProg);

                Binding enabledInnerBindingProg = (tool.program_record)[i].getBindingNumberValue();
                enabledInnerBindingProg.Mode = BindingMode.OneWay;
                enabledInnerBindingProg.ConverterParameter = i;
                enabledInnerBindingProg.Converter = new valueToEnableUnsrewProgram(this.tool, this);
                newProgram.SetBinding(ComboBoxItem.IsEnabledProperty, enabledInnerBindingProg);
                combo.Items.Add(newProgram);

            }
        }
        #endregion
    }
}
