/*
 * A WPF user control builds a settings page for one tool. The Tool constructor binds three data
 * grids and many text boxes to parameters, looked up in the tool's data structures by a group key
 * and a parameter key. It also binds a dependency property to one parameter, and that property's
 * change callback shows or hides four tabs according to the application's runlevel. The click
 * handlers set fields in the "DIAG_SETUP_MV3" group, mark the group CHANGED and call the main
 * frame's Button_ToolWrite. Another handler waits for the "DATE" group to be synchronized before
 * marking it changed. The parameterless constructor only loads the XAML, so a working page needs
 * the Tool constructor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using toolmanager.Parameter;
using System.Threading;
using toolmanager.Threads;

namespace toolmanager.Frontend.BUMBLE
{
    /// <summary>
    /// Interaktionslogik für SetupPage.xaml
    /// </summary>
    public partial class Setup : UserControl
    {
        #region Property
        /// <summary>
        /// Set only by the Tool constructor; it stays null when only the parameterless constructor
        /// runs, a case the finalizer checks for.
        /// </summary>
        private Tool tool { get; set; }
        private bool basicSettingsAdvanced { get; set; }

        /// <summary>
        /// The default "???" shows until the Tool constructor replaces it.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register
          ("pageLabel",
          typeof(string),
          typeof(toolmanager.Frontend.BUMBLE.Setup),
          new UIPropertyMetadata("???")
          );

        /// <summary>
        /// No default is given, so the property starts at int's default of 0, and only a bound
        /// value other than 0 raises toolTypeChangedCallback.
        /// </summary>
        public static readonly DependencyProperty toolTypeProperty = DependencyProperty.Register
            ("toolType",
            typeof(int),
            typeof(toolmanager.Frontend.BUMBLE.Setup),
            new PropertyMetadata(toolTypeChangedCallback)
            );

        public string pageLabel
        {
            set { this.SetValue(pageLabelProperty, value); }
            get { return (string)this.GetValue(pageLabelProperty); }
        }

        private static void PropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Setup setup = (Setup)obj;
        }

        /// <summary>
        /// Collapses all four tabs, then shows some again by runlevel: PROGRAMMER and ADMINISTRATOR
        /// get only the common tab, MANUFACTURER gets all four, and every other runlevel leaves all
        /// four collapsed. Neither the new value nor e is read, so each call gives the same result
        /// for the same runlevel. Any exception, such as App.mainFrame being null, is swallowed and
        /// leaves the tabs collapsed.
        /// </summary>
        private static void toolTypeChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Setup setup = (Setup)obj;
            setup.AdjustmentTabItem.Visibility = System.Windows.Visibility.Collapsed;
            setup.MonitoringTabItem.Visibility = System.Windows.Visibility.Collapsed;
            setup.CommonTabItem.Visibility = System.Windows.Visibility.Collapsed;
            setup.ParameterTab.Visibility = System.Windows.Visibility.Collapsed;
            try
            {
                switch (App.mainFrame.runlevel)
                {
                    case RUNLEVEL.PROGRAMMER:
                        setup.CommonTabItem.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case RUNLEVEL.ADMINISTRATOR:
                        setup.CommonTabItem.Visibility = System.Windows.Visibility.Visible;
                        break;
                    case RUNLEVEL.MANUFACTURER:
                        setup.AdjustmentTabItem.Visibility = System.Windows.Visibility.Visible;
                        setup.MonitoringTabItem.Visibility = System.Windows.Visibility.Visible;
                        setup.CommonTabItem.Visibility = System.Windows.Visibility.Visible;
                        setup.ParameterTab.Visibility = System.Windows.Visibility.Visible;
                        break;
                }
            }
            catch
            {
            }
        }

        #endregion Property

        #region Constructors
        public Setup()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A finalizer runs on the garbage collector's finalizer thread at an unpredictable time,
        /// so the two environment flags are cleared only when the control is collected, not when
        /// the page closes.
        /// </summary>
        ~Setup()
        {
            if (tool != null)
            {
                tool.environment.adjustionIsActive = false;
                tool.environment.readDateIsActive = false;
            }
        }

        public Setup(Tool tool)
            : this()
        {
            this.tool = tool;
            // The update page gets the same tool instance, and its format button is disabled.
            UpdateTabItem.Content = new UpdatePage(tool);
            ((UpdatePage)UpdateTabItem.Content).FormatButton.IsEnabled = false;

            // Every branch is empty, so the runlevel changes nothing here; tab visibility comes
            // from toolTypeChangedCallback.
            switch (App.mainFrame.runlevel)
            {
                case RUNLEVEL.EVALUATOR:
                    break;

                case RUNLEVEL.PROGRAMMER:
                    break;

                case RUNLEVEL.ADMINISTRATOR:
                    break;

                case RUNLEVEL.NET_ADMINISTRATOR:
                    break;

                case RUNLEVEL.GAUGING:
                    break;

                case RUNLEVEL.SERVICE:
                    break;

                case RUNLEVEL.MANUFACTURER:
                    break;
            }

            if (this.tool != null)
            {
                // The lock is taken and released at once, with nothing read or written while it is
                // held.
                lock(this.tool.dataStructsHash.SyncRoot)
                {
                }
            }
            else
            {
                // With no tool, construction stops after the message, so no bindings are set and
                // the controls keep their XAML state.
                MessageBox.Show("Einstellung, kein Werkzeug!");
                return;
            }

            Binding standbyTimeBinding;

            //  Werte
            try
            {
                // Each grid binds to the "parameterDemo" member of one DataStruct from the hash.
                // Exceptions are swallowed per block, so a failing group leaves only its own grid
                // empty and the next blocks still run.
                Binding myBinding = new Binding("parameterDemo");
                myBinding.Source = (DataStruct)tool.dataStructsHash["BUMBLE_VALUE_0"];
                dataGridValues0.SetBinding(ItemsControl.ItemsSourceProperty, myBinding);
            }
            catch
            {
            }

            try
            {
                Binding myBinding = new Binding("parameterDemo");
                myBinding.Source = (DataStruct)tool.dataStructsHash["BUMBLE_VALUE_1"];
                dataGridValues1.SetBinding(ItemsControl.ItemsSourceProperty, myBinding);
            }
            catch
            {
            }

            try
            {
                Binding myBinding = new Binding("parameterDemo");
                myBinding.Source = (DataStruct)tool.dataStructsHash["BUMBLE_VALUE_2"];
                dataGridValues2.SetBinding(ItemsControl.ItemsSourceProperty, myBinding);
            }
            catch
            {
            }

            // Replaces the "???" default of pageLabel.
            pageLabel = "Setup_Label_00";

            // Unlike the grids above, these calls are not guarded; an unknown parameter key
            // throws here and the page is not built.
            OverCurrentTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_0", "PARAM_03").getBindigTextValue());
            UnderVoltage1TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_1", "PARAM_03").getBindigTextValue());
            UnderVoltage2TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_1", "PARAM_04").getBindigTextValue());
            UnderVoltage3TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_1", "PARAM_05").getBindigTextValue());
            UnderVoltage4TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_1", "PARAM_09").getBindigTextValue());
            UnderVoltage5TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_1", "PARAM_06").getBindigTextValue());
            UnderVoltage6TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_2", "PARAM_02").getBindigTextValue());
            TempFetOnTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_1", "PARAM_08").getBindigTextValue());
            TempFetOffTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_1", "PARAM_02").getBindigTextValue());

            PotiFactorTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_0", "PARAM_08").getBindigTextValue());
            PotiOffsetTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_0", "PARAM_07").getBindigTextValue());
            AccuValueTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_0", "PARAM_05").getBindigTextValue());
            AccuOffsetTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_0", "PARAM_04").getBindigTextValue());
            CurrentFactorTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_0", "PARAM_02").getBindigTextValue());
            CurrentOffsetTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_0", "PARAM_01").getBindigTextValue());
            TempFetFactorTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_1", "PARAM_01").getBindigTextValue());
            TempFetOffsetTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_1", "PARAM_00").getBindigTextValue());

            // PARAM_07 is bound twice: as raw text here, and through the number binding with a
            // SecondsToTime converter for StandbyTimeText.
            StandbyTimeTextblock.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_1", "PARAM_07").getBindigTextValue());
            standbyTimeBinding = this.tool.getParameter("BUMBLE_VALUE_1", "PARAM_07").getBindingNumberValue();
            standbyTimeBinding.Converter = new SecondsToTime();
            StandbyTimeText.SetBinding(TextBlock.TextProperty, standbyTimeBinding);
            TopSpeedTextblock.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_VALUE_2", "PARAM_00").getBindigTextValue());
            // The numeric value of PARAM_01 in BUMBLE_VALUE_2 drives the check box's IsChecked.
            UsePotiCheckBox.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, this.tool.getParameter("BUMBLE_VALUE_2", "PARAM_01").getBindingNumberValue());

            // Binding toolType to PARAM_00 of BUMBLE_VALUE_0 makes later changes to that value
            // re-run the tab visibility rules.
            this.SetBinding(toolTypeProperty, this.tool.getParameter("BUMBLE_VALUE_0", "PARAM_00").getBindingNumberValue());
            // A bound value equal to the default raises no change, so the rules are applied here as well.
            toolTypeChangedCallback(this, default(DependencyPropertyChangedEventArgs));

            // When compareFWVersion against Tool.V2_6_0_15 returns zero or more, the tool name is
            // bound from BUMBLE_TEXT. Otherwise the text block is disabled and left unbound.
            if (this.tool.compareFWVersion(Tool.V2_6_0_15) >= 0)
            {
                ToolTypTextBlock.SetBinding(TextBox.TextProperty, this.tool.getParameter("BUMBLE_TEXT", "TOOL_NAME").getBindigTextValue());
            }
            else
            {
                ToolTypTextBlock.IsEnabled = false;
            }
        }
        #endregion Constructors

        #region ButtonEvents

        private void SetupTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Pushes the box's current text into its bound parameter when focus leaves. Boxes with no
        /// text binding give a null expression and are skipped.
        /// </summary>
        private void TextBoxLostFocusBitParam(object sender, RoutedEventArgs e)
        {
            BindingExpression be = ((TextBox)sender).GetBindingExpression(TextBox.TextProperty);

            if (be != null)
                be.UpdateSource();
        }

        private void AccuVoltageComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void GraphicMaxFileTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
        }
        #endregion ButtonEvents

        /// <summary>
        /// Acts only while the communication thread state is RUN or SINGLE_SHOT. It polls the DATE
        /// group up to 10 times, sleeping 100 ms each time, which can block the UI thread for about
        /// one second.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            DataStruct dataStructTemp;

            dataStructTemp = (DataStruct)this.tool.dataStructsHash["DATE"];

            if ((this.tool.comThreadActive == THREAD_STATE.RUN) || (this.tool.comThreadActive == THREAD_STATE.SINGLE_SHOT))
            {
                int i = 10;
                // Trace: if the group is already SYNCRONIZED, i stays 10 and the write happens.
                // After ten sleeps i is 0, so the write is skipped even if the state became
                // SYNCRONIZED during the last sleep.
                while ((dataStructTemp.state != Parameter.STATE.SYNCRONIZED) && (i != 0))
                {
                    Thread.Sleep(100);
                    i--;
                }

                if (i != 0)
                {
                    // The new timestamp and CHANGED state mark the group for the shadow write that
                    // follows.
                    dataStructTemp.timeStamp = DateTime.Now;
                    dataStructTemp.state = Parameter.STATE.CHANGED;

                    App.mainFrame.Shadow_ToolWrite();
                }
            }
        }

        /// <summary>
        /// Marks the whole DIAG_SETUP_MV3 group CHANGED before the write call, so every field the
        /// other handlers set just before is part of the write. The event arguments are passed as
        /// null.
        /// </summary>
        private void Set_Button_Click(object sender, RoutedEventArgs e)
        {
            ((DataStruct)this.tool.dataStructsHash["DIAG_SETUP_MV3"]).state = Parameter.STATE.CHANGED;
            App.mainFrame.Button_ToolWrite(null, null);
        }

        /// <summary>
        /// Sets every listed state to 1 except DISCHARGE_STATE, which is 0, then writes the group.
        /// </summary>
        private void StartCharge_Click(object sender, RoutedEventArgs e)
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

            this.Set_Button_Click(null, null);
        }

        /// <summary>
        /// Clears every listed state and PARAM_15 to 0, but keeps SETUP_STATE at 1, then writes the
        /// group.
        /// </summary>
        private void EndCharge_Click(object sender, RoutedEventArgs e)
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

            this.Set_Button_Click(null, null);
        }

        /// <summary>
        /// Each click writes the diagnostic group with whatever values it holds at that moment.
        /// </summary>
        private void DiagnoseCheckBox_Click(object sender, RoutedEventArgs e)
        {
            this.Set_Button_Click(null, null);
        }

        private void VoltageOutTarget_TextBox_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Only Enter writes the group; other keys are ignored here.
            if (e.Key == System.Windows.Input.Key.Enter)
            {
                this.Set_Button_Click(null, null);
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Passes the current tool to the calibration export.
            ExcelFunctions.MV3_CalibrationToExcel(tool);
        }
    }
}
