/*
 * Edits a single program step of a tool in a WPF page. The constructor binds the page's controls
 * and several of its own dependency properties to the step's GUI parameters. It then adjusts what
 * is shown for step indices 0 and 4, for the tool's DMS setting and for the runlevel, and looks up
 * the neighbouring steps once. Edits flow back into the step's parameters through the bindings.
 * The trigger-state dependency properties read the same bits as the power buttons and share one
 * callback that dims and disables the value panels of inactive triggers. The Previous and Next
 * buttons replace the navigation bar's last entry with a page for the neighbouring step, opened on
 * the same tab.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows;
using System.Windows.Controls.Primitives;



using toolmanager.Frontend.CustomControls;
using toolmanager.Parameter;

namespace toolmanager.Frontend.RENRILOR
{
    /// <summary>
    /// Interaktionslogik für StepPage.xaml
    /// </summary>
    public partial class StepPage : UserControl
    {

        #region assignment
        /// <summary>
        /// The tool whose dataStructsHash is searched for the sibling steps of the same program.
        /// </summary>
        private Tool tool;
        /// <summary>
        /// The step being edited; every binding made in the constructor reads from and writes to
        /// this step's GUI parameters.
        /// </summary>
        private DataStruct step;

        /// <summary>
        /// Targets of the Previous and Next buttons, looked up once in the constructor from the
        /// indices found by the neighbour scan.
        /// </summary>
        private DataStruct previousStep;
        private DataStruct nextStep;

        public static readonly DependencyProperty ratingWindowsProperty;
        public static readonly DependencyProperty showAngleAxisProperty;
        public static readonly DependencyProperty multipleTriggersProperty;
        public static readonly DependencyProperty noTriggersProperty;
        public static readonly DependencyProperty MATriggerStateProperty;
        public static readonly DependencyProperty MSTriggerStateProperty;
        public static readonly DependencyProperty MOTriggerStateProperty;
        public static readonly DependencyProperty MUTriggerStateProperty;
        public static readonly DependencyProperty TOTriggerStateProperty;
        public static readonly DependencyProperty TATriggerStateProperty;
        public static readonly DependencyProperty WATriggerStateProperty;
        public static readonly DependencyProperty WOTriggerStateProperty;
        public static readonly DependencyProperty UnscrewModeStateProperty;
        public static readonly DependencyProperty MisRateStateProperty;
        public static readonly DependencyProperty WisRateStateProperty;
        public static readonly DependencyProperty TisRateStateProperty;

        public string pageLabel
        {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }

        /// <summary>
        /// The default "???" is shown until the constructor assigns the label.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(string), typeof(StepPage), new UIPropertyMetadata("???"));

        public bool multipleTriggers
        {
            get { return (bool)GetValue(multipleTriggersProperty); }
            set { SetValue(multipleTriggersProperty, value); }
        }

        public bool noTriggers
        {
            get { return (bool)GetValue(noTriggersProperty); }
            set { SetValue(noTriggersProperty, value); }
        }

        public static readonly DependencyProperty StopModeProperty;

        /// <summary>
        /// Holds the one-based step number shown for the page; the constructor binds it to
        /// OPT_STEP_NUMBER through stepNumberTostepNumberConv.
        /// </summary>
        public static readonly DependencyProperty elementNumberProperty = DependencyProperty.Register("elementNumber", typeof(int), typeof(StepPage), new UIPropertyMetadata(0));

        public int elementNumber
        {
            get { return (int)GetValue(elementNumberProperty); }
            set { SetValue(elementNumberProperty, value); }
        }

        public static readonly DependencyProperty percentActiveProperty;
        public static readonly DependencyProperty percentAngleActiveProperty;

        public static readonly DependencyProperty forceSetProperty;
        public static readonly DependencyProperty forceLimitMaxAbsoluteProperty;
        public static readonly DependencyProperty forceLimitMaxPercentProperty;
        public static readonly DependencyProperty forceLimitMinAbsoluteProperty;
        public static readonly DependencyProperty forceLimitMinPercentProperty;

        public static readonly DependencyProperty angleSetProperty;
        public static readonly DependencyProperty angleLimitMaxAbsoluteProperty;
        public static readonly DependencyProperty angleLimitMaxPercentProperty;
        public static readonly DependencyProperty angleLimitMinAbsoluteProperty;
        public static readonly DependencyProperty angleLimitMinPercentProperty;

        public static readonly DependencyProperty MLimitHelperProperty;
        public static readonly DependencyProperty WLimitHelperProperty;
        public static readonly DependencyProperty TLimitHelperProperty;

        public int MATriggerState
        {
            get { return (int)GetValue(MATriggerStateProperty); }
            set { SetValue(MATriggerStateProperty, value); }
        }

        public int MSTriggerState
        {
            get { return (int)GetValue(MSTriggerStateProperty); }
            set { SetValue(MSTriggerStateProperty, value); }
        }

        public bool UnscrewModeState
        {
            get { return (bool)GetValue(UnscrewModeStateProperty); }
            set { SetValue(UnscrewModeStateProperty, value); }

        }
        
        public int MOTriggerState
        {
            get { return (int)GetValue(MOTriggerStateProperty); }
            set { SetValue(MOTriggerStateProperty, value); }
        }

        public int MUTriggerState
        {
            get { return (int)GetValue(MUTriggerStateProperty); }
            set { SetValue(MUTriggerStateProperty, value); }
        }

        public int TOTriggerState
        {
            get { return (int)GetValue(TOTriggerStateProperty); }
            set { SetValue(TOTriggerStateProperty, value); }
        }

        public int TATriggerState
        {
            get { return (int)GetValue(TATriggerStateProperty); }
            set { SetValue(TATriggerStateProperty, value); }
        }

        public int WATriggerState
        {
            get { return (int)GetValue(WATriggerStateProperty); }
            set { SetValue(WATriggerStateProperty, value); }
        }

        public int WOTriggerState
        {
            get { return (int)GetValue(WOTriggerStateProperty); }
            set { SetValue(WOTriggerStateProperty, value); }
        }

        public int TimeTriggerState
        {
            get { return (int)GetValue(TimeTriggerStateProperty); }
            set { SetValue(TimeTriggerStateProperty, value); }
        }

        public int WayTriggerState
        {
            get { return (int)GetValue(WayTriggerStateProperty); }
            set { SetValue(WayTriggerStateProperty, value); }
        }

        public int ForceGreaterTriggerState
        {
            get { return (int)GetValue(ForceGreaterTriggerStateProperty); }
            set { SetValue(ForceGreaterTriggerStateProperty, value); }
        }

        public int ForceLesserTriggerState
        {
            get { return (int)GetValue(ForceLesserTriggerStateProperty); }
            set { SetValue(ForceLesserTriggerStateProperty, value); }
        }

        public int MomentTriggerState
        {
            get { return (int)GetValue(MomentTriggerStateProperty); }
            set { SetValue(MomentTriggerStateProperty, value); }
        }

        public int ContactSwitchTriggerState
        {
            get { return (int)GetValue(ContactSwitchTriggerStateProperty); }
            set { SetValue(ContactSwitchTriggerStateProperty, value); }
        }

        public static readonly DependencyProperty TimeTriggerStateProperty;
        public static readonly DependencyProperty WayTriggerStateProperty;
        public static readonly DependencyProperty ForceGreaterTriggerStateProperty;
        public static readonly DependencyProperty ForceLesserTriggerStateProperty;
        public static readonly DependencyProperty MomentTriggerStateProperty;
        public static readonly DependencyProperty ContactSwitchTriggerStateProperty;
        #endregion


        #region constructor
        /// <summary>
        /// Registers five trigger-state properties that all share TriggerChangedCallback, so a
        /// change to any one of them re-evaluates every panel group. The metadata gives no default,
        /// so each starts at int's 0.
        /// </summary>
        static StepPage()
        {
            TimeTriggerStateProperty = DependencyProperty.Register("TimeTriggerState", typeof(int), typeof(StepPage), new PropertyMetadata(new PropertyChangedCallback(TriggerChangedCallback)));
            WayTriggerStateProperty = DependencyProperty.Register("WayTriggerState", typeof(int), typeof(StepPage), new PropertyMetadata(new PropertyChangedCallback(TriggerChangedCallback)));
            ForceGreaterTriggerStateProperty = DependencyProperty.Register("ForceGreaterTriggerState", typeof(int), typeof(StepPage), new PropertyMetadata(new PropertyChangedCallback(TriggerChangedCallback)));
            MomentTriggerStateProperty = DependencyProperty.Register("MomentTriggerState", typeof(int), typeof(StepPage), new PropertyMetadata(new PropertyChangedCallback(TriggerChangedCallback)));
            ContactSwitchTriggerStateProperty = DependencyProperty.Register("ContactSwitchTriggerState", typeof(int), typeof(StepPage), new PropertyMetadata(new PropertyChangedCallback(TriggerChangedCallback)));

        }

        /// <summary>
        /// Builds the XAML controls; the main constructor chains here so the named controls exist
        /// before any binding is set on them.
        /// </summary>
        public StepPage()
        {

            InitializeComponent();
            echoPropertyChange = 0;
        }

        /// <summary>
        /// activeTab selects the tab that opens first; the navigation handlers pass the current tab
        /// so switching steps keeps the user on the same tab.
        /// </summary>
        public StepPage(Tool tool, DataStruct step, int activeTab) : this()
        {
            this.tool = tool;
            this.step = step;

            // The data grid lists the step's "parameterDemo" collection.
            Binding bind_dataGridStep = new Binding("parameterDemo");
            bind_dataGridStep.Source = this.step;
            dataGridStep.SetBinding(ItemsControl.ItemsSourceProperty, bind_dataGridStep);

            // SWITCH_END is the same flag that, on the other steps, decides in the scan below
            // whether they can be reached with Previous and Next.
            measEndCheckbox.SetBinding(ToggleButton.IsCheckedProperty, step.getGuiParameter("SWITCH_END").getBindingNumberValue());

            TurnDirectionComboBox.SetBinding(Selector.SelectedIndexProperty, step.getGuiParameter("DIRECTION").getBindingNumberValue());

            // The text boxes are bound by parameter key, not by control name: TurnSpeed edits
            // RAMP_END and MinTurnSpeed edits FORCE.
            StartRamp.SetBinding(TextBox.TextProperty, step.getGuiParameter("RAMP_TIME").getBindigTextValue());
            TurnSpeed.SetBinding(TextBox.TextProperty, step.getGuiParameter("RAMP_END").getBindigTextValue());
            MinTurnSpeed.SetBinding(TextBox.TextProperty, step.getGuiParameter("FORCE").getBindigTextValue());

            IgnoreTimeTextBox.SetBinding(TextBox.TextProperty, step.getGuiParameter("START_REJECT").getBindigTextValue());
            
            // Zero-based index of this step; the loop below only searches indices 1 to 4, and -1
            // and 6 serve as "no neighbour found" markers.
            byte stepIndex = (byte)step.getGuiParameter("OPT_STEP_NUMBER").numberValue;
            short prevStepIndex;
            DataStruct dsHelper;
            prevStepIndex = -1;
            short nextStepIndex = 6;

            // Step index 4 gets fixed values: DIRECTION is forced to 1 with its selector locked,
            // and CLUTCH_BIT is forced to 1 with the moment checkbox disabled.
            if (stepIndex == 4)
            {// syncro programm
                step.getGuiParameter("DIRECTION").numberValue = 1;
                TurnDirectionComboBox.IsEnabled = false;

                MinTurnSpeedStackPanel.Visibility = Visibility.Collapsed;

                MomentCheckbox.IsEnabled = false;
                step.getGuiParameter("CLUTCH_BIT").numberValue = 1;

                // Outside the manufacturer runlevel the contact-switch panel stays hidden for this
                // step.
                if (App.mainFrame.runlevel!= RUNLEVEL.MANUFACTURER)
                {
                    ContactSwitchPanel.Visibility = Visibility.Collapsed;
                }
            }
            else
			{
                // For every other step, the contact-switch panel is shown or hidden from
                // CLUTCH_BIT through valueToVisibility.
                Binding bind_ClutchBit_v2b_visibility = step.getGuiParameter("CLUTCH_BIT").getBindingNumberValue();
                bind_ClutchBit_v2b_visibility.Converter = new valueToVisibility();
                ContactSwitchPanel.SetBinding(UIElement.VisibilityProperty, bind_ClutchBit_v2b_visibility);
			}

            // Looks up each sibling step of the same program by the key
            // "PROGRAM_STEP_PRIV:<program>:<i-1>". Where that entry has SWITCH_END 0, the loop
            // counter i is taken as the nearest candidate below or above stepIndex. Example: for
            // stepIndex 2 with SWITCH_END 0 on the entries keyed 0 and 2, i=1 gives prevStepIndex
            // 1 and i=3 gives nextStepIndex 3.
            for (short i = 1; i < 5; i++)
            {
                dsHelper = (DataStruct)tool.dataStructsHash["PROGRAM_STEP_PRIV" + ":" + step.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" + ((i - 1).ToString())];
                if (dsHelper != null)
                {
                    if(dsHelper.getGuiParameter("SWITCH_END").numberValue == 0)
                    {
                        if (i < stepIndex && i > prevStepIndex)
                        {
                            prevStepIndex = i;
                        }
                        if (i > stepIndex && i < nextStepIndex)
                        {
                            nextStepIndex = i;
                        }

                    }
                }
            }

            // Fallbacks: any step other than 4 with no candidate above links to step 4, and any
            // step other than 0 with no candidate below links to step 0. As a result, only step 0
            // ends with prevStepIndex -1 and only step 4 ends with nextStepIndex 6.
            if (stepIndex != 4 && nextStepIndex == 6)
            {
                nextStepIndex = 4;
            }
            if (stepIndex != 0 && prevStepIndex == -1)
            {
                prevStepIndex = 0;
            }

            // These lookups build the program part of the key from numberValue, while the scan
            // above used textValue.
            previousStep = (DataStruct)tool.dataStructsHash["PROGRAM_STEP_PRIV" + ":" + step.getGuiParameter("OPT_PROG_NUMBER").numberValue.ToString() + ":" + prevStepIndex.ToString()];
            nextStep = (DataStruct)tool.dataStructsHash["PROGRAM_STEP_PRIV" + ":" + step.getGuiParameter("OPT_PROG_NUMBER").numberValue.ToString() + ":" + nextStepIndex.ToString()];

            // Previous is disabled only for step 0 and Next only for step 4; every other step has
            // both buttons enabled after the fallbacks.
            if(prevStepIndex != -1)
            {
                previousButton.IsEnabled = true;
            }
            else
            {
                previousButton.IsEnabled = false;
            }
            if(nextStepIndex != 6)
            {
                nextButton.IsEnabled = true;
            }
            else
            {
                nextButton.IsEnabled = false;
            }

            // The ignore-time panel appears only while CURRENT_BIT is set, as converted by
            // valueToVisibility.
            Binding bind_currentBit_v2b_visibility = step.getGuiParameter("CURRENT_BIT").getBindingNumberValue();
            bind_currentBit_v2b_visibility.Converter = new valueToVisibility();

            IgnoreTimeStackPanel.SetBinding(UIElement.VisibilityProperty, bind_currentBit_v2b_visibility);
            

            // With DMS on, the force panel is shown; otherwise the current panel is shown. Both
            // text boxes and both power buttons are bound to the same CURRENT and CURRENT_BIT
            // parameters, so the two panels are alternative views of one setting.
            if(this.tool.getParameter("TOOLDATAB_PRIV", "DMS").numberValue == (int)DMS.ON)
            {
                ForceGreaterThenPanel.Visibility = Visibility.Visible;
                CurrentGreaterThenPanel.Visibility = Visibility.Collapsed;
            }
            else
            {
                ForceGreaterThenPanel.Visibility = Visibility.Collapsed;
                CurrentGreaterThenPanel.Visibility = Visibility.Visible;
            }

            // The visibility of each control-method item is computed from three inputs together:
            // the tool's DMS flag, CURRENT_BIT and TICKS_BIT. Any change to one of them re-runs
            // the converter.
            MultiBinding bind_currentBit_v2b_visibility_StrokeSpeed = new MultiBinding();
            bind_currentBit_v2b_visibility_StrokeSpeed.Bindings.Add(this.tool.getParameter("TOOLDATAB_PRIV", "DMS").getBindingNumberValue());
            bind_currentBit_v2b_visibility_StrokeSpeed.Bindings.Add(step.getGuiParameter("CURRENT_BIT").getBindingNumberValue());             
            bind_currentBit_v2b_visibility_StrokeSpeed.Bindings.Add(step.getGuiParameter("TICKS_BIT").getBindingNumberValue());
            bind_currentBit_v2b_visibility_StrokeSpeed.Converter = new showContorolModeStrokeSpeed();

            StrokeSpeedContolMethodComboBoxItem.SetBinding(UIElement.VisibilityProperty, bind_currentBit_v2b_visibility_StrokeSpeed);

            MultiBinding bind_currentBit_v2b_visibility_ForceSpeed = new MultiBinding();
            bind_currentBit_v2b_visibility_ForceSpeed.Bindings.Add(this.tool.getParameter("TOOLDATAB_PRIV", "DMS").getBindingNumberValue());
            bind_currentBit_v2b_visibility_ForceSpeed.Bindings.Add(step.getGuiParameter("CURRENT_BIT").getBindingNumberValue());
            bind_currentBit_v2b_visibility_ForceSpeed.Bindings.Add(step.getGuiParameter("TICKS_BIT").getBindingNumberValue());
            bind_currentBit_v2b_visibility_ForceSpeed.Converter = new showContorolModeForceSpeed();

            ForceSpeedContolMethodComboBoxItem.SetBinding(UIElement.VisibilityProperty, bind_currentBit_v2b_visibility_ForceSpeed);

            TimeTextBox.SetBinding(TextBox.TextProperty, step.getGuiParameter("TIME").getBindigTextValue());
            WayTextBox.SetBinding(TextBox.TextProperty, step.getGuiParameter("TICKS").getBindigTextValue());
            ForceGreaterThenTextBox.SetBinding(TextBox.TextProperty, step.getGuiParameter("CURRENT").getBindigTextValue());
            CurrentGreaterThenTextBox.SetBinding(TextBox.TextProperty, step.getGuiParameter("CURRENT").getBindigTextValue());

            // CONTROL_METHOD drives both the selected item and, through
            // ControlMethodToVisibilityConverter, whether the minimum-speed panel is visible.
            ControlMethodComboBox.SetBinding(Selector.SelectedIndexProperty, step.getGuiParameter("CONTROL_METHOD").getBindingNumberValue());
            Binding bindingControlmethodVisibility = step.getGuiParameter("CONTROL_METHOD").getBindingNumberValue();
            bindingControlmethodVisibility.Converter = new ControlMethodToVisibilityConverter();
            MinTurnSpeedStackPanel.SetBinding(UIElement.VisibilityProperty, bindingControlmethodVisibility);

            // TwoWay lets a toggle of the power button write TIME_BIT back. The second binding to
            // the same bit feeds TimeTriggerState so that TriggerChangedCallback restyles the
            // panels.
            Binding bindingTimeTrigger = step.getGuiParameter("TIME_BIT").getBindingNumberValue();
            bindingTimeTrigger.Mode = BindingMode.TwoWay;
            TimePowerButton.SetBinding(PowerButton.PowerIsOnProperty, bindingTimeTrigger);
            SetBinding(TimeTriggerStateProperty, step.getGuiParameter("TIME_BIT").getBindingNumberValue());

            Binding bindingWayTrigger = step.getGuiParameter("TICKS_BIT").getBindingNumberValue();
            bindingWayTrigger.Mode = BindingMode.TwoWay;
            WayPowerButton.SetBinding(PowerButton.PowerIsOnProperty, bindingWayTrigger);
            SetBinding(WayTriggerStateProperty, step.getGuiParameter("TICKS_BIT").getBindingNumberValue());
            
            Binding bindingCurrentTrigger = step.getGuiParameter("CURRENT_BIT").getBindingNumberValue();
            bindingCurrentTrigger.Mode = BindingMode.TwoWay;
            // One binding object serves both power buttons, so either button toggles the same
            // CURRENT_BIT.
            ForceGreaterThenPowerButton.SetBinding(PowerButton.PowerIsOnProperty, bindingCurrentTrigger);
            CurrentGreaterThenPowerButton.SetBinding(PowerButton.PowerIsOnProperty, bindingCurrentTrigger);
            // The force and current panels share the CURRENT_BIT trigger, so
            // ForceGreaterTriggerState covers both.
            SetBinding(ForceGreaterTriggerStateProperty, step.getGuiParameter("CURRENT_BIT").getBindingNumberValue());

            Binding bindingContactSwitchTrigger = step.getGuiParameter("CONTACT_SWITCH").getBindingNumberValue();
            bindingContactSwitchTrigger.Mode = BindingMode.TwoWay;
            ContactSwitchPowerButton.SetBinding(PowerButton.PowerIsOnProperty, bindingContactSwitchTrigger);
            SetBinding(ContactSwitchTriggerStateProperty, step.getGuiParameter("CONTACT_SWITCH").getBindingNumberValue());

            // OneWay, because the symbol is only displayed; ForceSymbolButton_Click changes the
            // underlying value directly.
            Binding bind_smaller_as_current = step.getGuiParameter("SMALER_AS_CURRENT").getBindingNumberValue();
            bind_smaller_as_current.Mode = BindingMode.OneWay;
            bind_smaller_as_current.Converter = new ValueToForceSymbol();
            ForceSymbolText.SetBinding(TextBlock.TextProperty, bind_smaller_as_current);
            CurrentSymbolText.SetBinding(TextBlock.TextProperty, bind_smaller_as_current);

            MomentCheckbox.SetBinding(ToggleButton.IsCheckedProperty, step.getGuiParameter("CLUTCH_BIT").getBindingNumberValue());

            // Steps 0 and 4 have the always-forward and reset-stroke flags cleared and the related
            // options hidden. Other steps bind them, and step repetition uses RESERVE_01 for the
            // selected step and RESERVE_02 for the text.
            if (stepIndex == 0 || stepIndex == 4)
            {
                step.getGuiParameter("ALLWAYS_FORWARD_SWITCH").numberValue = 0;
                step.getGuiParameter("RESET_STROKE_COUNTER").numberValue = 0;
                
                AllwayForwardStackPanel.Visibility = Visibility.Collapsed;
                RestStrokeStackPanel.Visibility = Visibility.Collapsed;
                StepRepetitionStackPanel.Visibility = Visibility.Collapsed;
                OptionsTabItem.Visibility = Visibility.Collapsed;
            }
            else
            {
                AllwaysForwardCheckbox.SetBinding(ToggleButton.IsCheckedProperty, step.getGuiParameter("ALLWAYS_FORWARD_SWITCH").getBindingNumberValue());
                ResetStrockeCheckbox.SetBinding(ToggleButton.IsCheckedProperty, step.getGuiParameter("RESET_STROKE_COUNTER").getBindingNumberValue());

                StepRepetitionStepComboBox.SetBinding(Selector.SelectedIndexProperty, step.getGuiParameter("RESERVE_01").getBindingNumberValue());
                StepRepetitionTextBox.SetBinding(TextBox.TextProperty, step.getGuiParameter("RESERVE_02").getBindingNumberValue());
            }

            // The developer tab is hidden for every step page.
            DeveloperTabItem.Visibility = Visibility.Collapsed;
            StepPageTab.SelectedIndex = activeTab;

            // Replaces the "???" default label.
            pageLabel = "Step_Nav_Element_Label";

            // OPT_STEP_NUMBER is zero-based; the converter adds one, so index 0 is shown as
            // element 1.
            Binding bindingElementNumber = step.getGuiParameter("OPT_STEP_NUMBER").getBindingNumberValue();
            bindingElementNumber.Converter = new stepNumberTostepNumberConv();
            SetBinding(elementNumberProperty, bindingElementNumber);
        }
    
    
        #endregion

        #region event handling
        /// <summary>
        /// Removes the last entry of the main frame's navigation bar, then creates a navigation
        /// element holding a new page for previousStep. The currently selected tab index is passed
        /// along.
        /// </summary>
        private void Button_Previous(object sender, RoutedEventArgs e)
		{

    		App.mainFrame.NavigationBar.Children.RemoveAt(App.mainFrame.NavigationBar.Children.Count - 1);
            new NavigationElement(new StepPage(tool, previousStep, StepPageTab.SelectedIndex));
		}

        /// <summary>
        /// Same as Button_Previous, but for nextStep.
        /// </summary>
        private void Button_Next(object sender, RoutedEventArgs e)
		{
            App.mainFrame.NavigationBar.Children.RemoveAt(App.mainFrame.NavigationBar.Children.Count - 1);
            new NavigationElement(new StepPage(tool, nextStep, StepPageTab.SelectedIndex));
		}

        #endregion

        #region dependency_properties
        /// <summary>
        /// Runs after any of the registered trigger states changes, and re-evaluates the time, way
        /// and force/current groups from their current values rather than only the one that
        /// changed. Value 1 means active: full opacity mask (alpha 255) and an enabled value panel.
        /// Any other value applies alpha 95, about 37% opaque, and disables the panel. The callback
        /// fires only on an actual change, so a bit that stays at the default 0 leaves the XAML
        /// styling untouched.
        /// </summary>
        private static void TriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage sp = (StepPage)obj;

            if (sp.TimeTriggerState == 1)
            {
                sp.TimePanel.OpacityMask= new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                sp.TimeValuePanel.IsEnabled = true;
            }
            else
            {
                sp.TimePanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                sp.TimeValuePanel.IsEnabled = false;
            }

            if (sp.WayTriggerState== 1)
            {
                sp.WayPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                sp.WayValuePanel.IsEnabled = true;
            }
            else
            {
                sp.WayPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                sp.WayValuePanel.IsEnabled = false;
            }

            if (sp.ForceGreaterTriggerState == 1)
            {
                sp.ForceGreaterThenPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                sp.ForceGreaterThenValuePanel.IsEnabled = true;

                sp.CurrentGreaterThenPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                sp.CurrentGreaterThenValuePanel.IsEnabled = true;
            }
            else
            {
                sp.ForceGreaterThenPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                sp.ForceGreaterThenValuePanel.IsEnabled = false;

                sp.CurrentGreaterThenPanel.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                sp.CurrentGreaterThenValuePanel.IsEnabled = false;
            }
        }

        private static void WayTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage sp = (StepPage)obj;


        }

        private static void TimeTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage sp = (StepPage)obj;
                

        }
        private static void ForceGreaterTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage sp = (StepPage)obj;
    
        }

        private static void ForceLesserriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage sp = (StepPage)obj;
                
        }

        private static void MomentTriggerChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            StepPage sp = (StepPage)obj;

        }

        private static int echoPropertyChange { get; set; }

        private bool percentCallBackInvolved { get; set; }
        #endregion

        /// <summary>
        /// Only the manufacturer runlevel can flip the comparison direction. Value 0 becomes 1, and
        /// any other value becomes 0. The OneWay bindings then update both symbol text blocks.
        /// </summary>
        private void ForceSymbolButton_Click(object sender, RoutedEventArgs e)
        {
            if (App.mainFrame.runlevel!= RUNLEVEL.MANUFACTURER)
            {
                return;
            }

            if (this.step.getGuiParameter("SMALER_AS_CURRENT").numberValue == 0)
            {
                this.step.getGuiParameter("SMALER_AS_CURRENT").numberValue = 1;
            }
            else
            {
                this.step.getGuiParameter("SMALER_AS_CURRENT").numberValue = 0;
            }
        }

        /// <summary>
        /// Converts between the zero-based OPT_STEP_NUMBER and the one-based number shown on the
        /// page: 0 converts to 1, and ConvertBack turns 1 into 0.
        /// </summary>
        public class stepNumberTostepNumberConv : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return (int)value + 1;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return (int)value - 1;
            }
        }
    }
}
