/*
 * Builds the editor page for one program step of a tool. It reads the tool configuration to choose
 * between current and torque mode, creates page-local percent and threshold parameters, and scans
 * the program's six step slots to set up previous/next navigation and the jump-target choices. It
 * then binds the step's GUI parameters to the page's controls and dependency properties, and turns
 * absolute force, angle and current limits into percent values. Last, it resets or hides features
 * based on firmware version, tool type and model, and run level. Every named control is touched
 * only after the parameterless constructor has run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using toolmanager.Frontend.CustomControls;
using toolmanager.Parameter;

namespace toolmanager.Frontend.IXLELIN
{
    /// <summary>
    /// Interaction logic for StepPage.xaml
    /// </summary>
    public partial class StepPage : System.Windows.Controls.UserControl
    {
        

        /// <summary>
        /// Takes the tool, the step's DataStruct and the index of the tab to open. The chained
        /// parameterless constructor runs before any line here, and all the named controls below
        /// are used after it returns.
        /// </summary>
        public StepPage(Tool tool, DataStruct step, int activeTab) : this()
        {
            this.tool = tool;
            this.step = step;

            // This flag starts cleared on every newly built page.
            percentCallBackInvolved = false;
            // This is true only when the tool's TORQUE_SOURCE number equals the CURRENT_WRENCH
            // enum value. It decides which unit labels are used, which threshold parameters join
            // the tool's auxiliary list, whether IO and IA are zeroed, and how the M panels and
            // labels are handled near the end.
            currentInsteadOfTorque = (this.tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH);

            // The percent parameters are built here with a null first argument and the full int
            // range, so they are not taken from the step. They hold derived percent values that
            // are computed further down and shown in the percent text boxes.
            forceMaxLimitPercentParameter = new ToolNumberParameter(null, "FORCE_MAX_LIMIT_PERCENT", int.MinValue.ToString(), int.MaxValue.ToString(), "", "1", "0", "index");
            forceMinLimitPercentParameter = new ToolNumberParameter(null, "FORCE_MIN_LIMIT_PERCENT", int.MinValue.ToString(), int.MaxValue.ToString(), "", "1", "0", "index");
            

            // The tool's auxiliary list is emptied before this page adds its own threshold
            // parameters. Without this, each page built for the same tool would add another set.
            this.tool.auxiliaryParameter.Clear();

            // The second stop threshold parameter is added to the auxiliary list in both modes,
            // before the branch below.
            controlThresholdAbsoluteParameter2 = new ToolNumberParameter(null, "STOP_THRESHOLD_ABSOLUTE2", int.MinValue.ToString(), int.MaxValue.ToString(), "", "2", "0", "Way");
            this.tool.auxiliaryParameter.Add(controlThresholdAbsoluteParameter2);

 
            // In current mode, both threshold parameters get "Index" as their last argument and
            // are not added to the auxiliary list. Only the torque branch adds them, with
            // "akForce".
            if (currentInsteadOfTorque)
            {
                controlThresholdAbsoluteParameter = new ToolNumberParameter(null, "CONTROL_THRESHOLD_ABSOLUTE", int.MinValue.ToString(), int.MaxValue.ToString(), "", "2", "0", "Index");

                stopThresholdAbsoluteParameter    = new ToolNumberParameter(null, "STOP_THRESHOLD_ABSOLUTE", int.MinValue.ToString(), int.MaxValue.ToString(), "", "2", "0", "Index");

                // SetResourceReference keeps the label tied to the resource key, so the text
                // follows whatever resource dictionary is loaded, not a fixed string.
                StopThresholdAbsoluteUnitsTextBlock.SetResourceReference(TextBlock.TextProperty, "Current_Unit");
                ControlThrasholdAbsoluteUnitsTextBlock.SetResourceReference(TextBlock.TextProperty, "Current_Unit");
            }
            else
            {
                controlThresholdAbsoluteParameter = new ToolNumberParameter(null, "CONTROL_THRESHOLD_ABSOLUTE", int.MinValue.ToString(), int.MaxValue.ToString(), "", "2", "0", "akForce");
                stopThresholdAbsoluteParameter    = new ToolNumberParameter(null, "STOP_THRESHOLD_ABSOLUTE", int.MinValue.ToString(), int.MaxValue.ToString(), "", "2", "0", "akForce");

                this.tool.auxiliaryParameter.Add(controlThresholdAbsoluteParameter);
                this.tool.auxiliaryParameter.Add(stopThresholdAbsoluteParameter);
            }           
            
            angleMaxLimitPercentParameter = new ToolNumberParameter(null, "ANGLE_MAX_LIMIT_PERCENT", int.MinValue.ToString(), int.MaxValue.ToString(), "", "1", "0", "index");
            angleMinLimitPercentParameter = new ToolNumberParameter(null, "ANGLE_MIN_LIMIT_PERCENT", int.MinValue.ToString(), int.MaxValue.ToString(), "", "1", "0", "index");
            currentMaxLimitPercentParameter = new ToolNumberParameter(null, "CURRENT_MAX_LIMIT_PERCENT", int.MinValue.ToString(), int.MaxValue.ToString(), "", "1", "0", "index");
            currentMinLimitPercentParameter = new ToolNumberParameter(null, "CURRENT_MIN_LIMIT_PERCENT", int.MinValue.ToString(), int.MaxValue.ToString(), "", "1", "0", "index");


            // The M-switch panel starts hidden and its trigger state starts as Disable. The
            // M-switch power button further down reads this state.
            MSwitchPanel.Visibility = Visibility.Hidden;
            MSwitchTriggerState = Disable;
            // In current mode, the step's IO and IA flags are forced to 0 before any binding is
            // attached, so the matching power buttons and trigger-state properties first see the
            // cleared values.
            if (currentInsteadOfTorque)
            {
                this.step.getGuiParameter("IO").numberValue = 0;
                this.step.getGuiParameter("IA").numberValue = 0;
            }

            // The page opens on the caller's tab. The developer tab is hidden, and the step's
            // parameterDemo becomes the data context for bindings that have no explicit source.
            StepPageTab.SelectedIndex = activeTab;
            DeveloperTabItem.Visibility = Visibility.Hidden;
            this.DataContext = this.step.parameterDemo;

            // This is the current slot number within the program. prevStep starts at -1 and
            // nextStepIndex at 6; both are sentinels one step outside the valid slots 0 to 5, and
            // mean that no neighbour was found.
            byte index = (byte) this.step.getGuiParameter("OPT_STEP_NUMBER").numberValue;
            short programNumber = (short) this.step.getGuiParameter("OPT_PROG_NUMBER").numberValue;
            short prevStep = -1;
            short nextStepIndex = 6;

            // The loop walks the six step slots of this program. Combo box items 1 to 6 match
            // slots 0 to 5, and item 0 is never touched. Each slot's items are hidden first and
            // shown again only when the slot is active. The loop also keeps the nearest active
            // slot below and above the current one. For example, with index 2 and active slots 0,
            // 1, 3 and 5, prevStep ends at 1 and nextStepIndex at 3.
            for (short i = 0; i < 6; i++)
            {
                ((ComboBoxItem) IOBehaviorComboBox.Items[i + 1]).Visibility = Visibility.Hidden;
                ((ComboBoxItem) NIOBehaviorComboBox.Items[i + 1]).Visibility = Visibility.Hidden;
                // The key has the form "PROGSTEP:<program>:<slot>". The null test comes first, so
                // the && operator skips reading STEP_ACTIVE for slots that do not exist. A slot
                // counts as active only when STEP_ACTIVE is exactly 1.
                if (tool.dataStructsHash["PROGSTEP:" + this.step.getGuiParameter("OPT_PROG_NUMBER").numberValue + ":" + i] != null && tool.getParameter("PROGSTEP:" + this.step.getGuiParameter("OPT_PROG_NUMBER").numberValue + ":" + i, "STEP_ACTIVE").numberValue == 1)
                {
                    if (i < index && i > prevStep)
                    {
                        prevStep = i;
                    }
                    if (i > index && i < nextStepIndex)
                    {
                        nextStepIndex = i;
                    }
                    ((ComboBoxItem)IOBehaviorComboBox.Items[i + 1]).Visibility = Visibility.Visible;
                    ((ComboBoxItem)NIOBehaviorComboBox.Items[i + 1]).Visibility = Visibility.Visible;
                }

            }
            // When no neighbour was found, the sentinel -1 or 6 goes into the key. The buttons
            // below are enabled by comparing against the sentinels, not by checking these lookups.
            previousStep = (DataStruct) tool.dataStructsHash["PROGSTEP:" + this.step.getGuiParameter("OPT_PROG_NUMBER").numberValue + ":" + prevStep];
            this.nextStep = (DataStruct) tool.dataStructsHash["PROGSTEP:" + this.step.getGuiParameter("OPT_PROG_NUMBER").numberValue + ":" + nextStepIndex];


            // The previous button is enabled only if an active slot exists below the current one,
            // and the next button only if one exists above it.
            if (prevStep != -1)
            {
                previousButton.IsEnabled = true;
            } else
            {
                previousButton.IsEnabled = false;
            }
            if (nextStepIndex != 6)
            {
                this.nextButton.IsEnabled = true;
            } else
            {
                this.nextButton.IsEnabled = false;
            }

            // Text boxes use the text-value binding of a parameter, while combo boxes and numeric
            // properties use the number-value binding.
            StepNameTextBox.SetBinding (TextBox.TextProperty, this.step.getGuiParameter("STEP_NAME").getBindigTextValue());
            TurnSpeed.SetBinding (TextBox.TextProperty, this.step.getGuiParameter("END_SPEED").getBindingNumberValue());
            TurnSpeedMin.SetBinding (TextBox.TextProperty, this.step.getGuiParameter("END_SPEED_MIN").getBindingNumberValue());
            ControlThrasholdValue.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("CONTROL_THRESHOLD").getBindingNumberValue());
            TurnDirectionComboBox.SetBinding (Selector.SelectedIndexProperty, this.step.getGuiParameter("DIRECTION").getBindingNumberValue());
            // The end-speed box background is driven by the parameter's OK state through
            // CheckOkToBackground. The box's background at this moment is handed to the converter
            // as its parameter.
            Binding endSpeedBinding = this.step.getGuiParameter("END_SPEED").getBindingOK();
            endSpeedBinding.Converter = new CheckOkToBackground();
            endSpeedBinding.ConverterParameter = TurnSpeed.Background;
            TurnSpeed.SetBinding(Control.BackgroundProperty, endSpeedBinding);
            Binding endSpeedMinBinding = this.step.getGuiParameter("END_SPEED_MIN").getBindingOK();
            endSpeedMinBinding.Converter = new CheckOkToBackground();
            endSpeedMinBinding.ConverterParameter = TurnSpeed.Background;
            TurnSpeedMin.SetBinding(Control.BackgroundProperty, endSpeedMinBinding);


            // The apply-current-table checkbox stores its state in RESERVE_000_15. That same
            // parameter also feeds the two threshold-panel visibility bindings further down.
            this.ApplyCurTabValueCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("RESERVE_000_15").getBindingNumberValue());
            // The panel's visibility depends on both the tool's CUR_TAB_PRESENT and this program's
            // UNSREW_PROGRAM. If there is no PROGFLOW entry for the program, the cast gives null
            // and the method call throws. The empty catch then leaves the panel at its default
            // visibility, and construction goes on.
            try
            {
                MultiBinding applyCurTabVisibilityBinding = new MultiBinding();
                applyCurTabVisibilityBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "CUR_TAB_PRESENT").getBindingNumberValue());
                applyCurTabVisibilityBinding.Bindings.Add(((DataStruct)tool.dataStructsHash["PROGFLOW:" + step.getGuiParameter("OPT_PROG_NUMBER").numberValue]).getGuiParameter("UNSREW_PROGRAM").getBindingNumberValue());
                applyCurTabVisibilityBinding.Converter = new applyCurTabToVisibility();
                ApplyCurTabValueStackPanel.SetBinding(StackPanel.VisibilityProperty, applyCurTabVisibilityBinding);
            }
            catch { }

            // The stop-method combo shows one index built from both STOP_MODE and RESERVE07.
            // Because the binding is TwoWay, choosing an item writes back through the converter
            // into both parameters.
            MultiBinding stopModeMultiBinding = new MultiBinding();
            stopModeMultiBinding.Mode = BindingMode.TwoWay;
            stopModeMultiBinding.Bindings.Add(this.step.getGuiParameter("STOP_MODE").getBindingNumberValue());
            stopModeMultiBinding.Bindings.Add(this.step.getGuiParameter("RESERVE07").getBindingNumberValue());
            // The six listed tool types use StopModeToIndex. Every other tool type uses
            // StopModeToIndexMaxon, so the same stored values can map to different combo indexes
            // depending on the tool.
            if (this.tool.toolType == TOOL_TYPE.PROG3 || this.tool.toolType == TOOL_TYPE.TORQBEE || this.tool.toolType == TOOL_TYPE.IXLELIN || this.tool.toolType == TOOL_TYPE.TORQUEFOX2 || this.tool.toolType == TOOL_TYPE.OPTIBLIND || this.tool.toolType == TOOL_TYPE.PANASONIC)
            {
                stopModeMultiBinding.Converter = new StopModeToIndex();
            }
            else
            {
                stopModeMultiBinding.Converter = new StopModeToIndexMaxon();
            }
            StopMethodComboBox.SetBinding(Selector.SelectedIndexProperty, stopModeMultiBinding);
            // The stop-ramp panel is shown or hidden from STOP_MODE alone. Its text boxes are
            // bound near the friction section.
            Binding stopRampBinding = this.step.getGuiParameter("STOP_MODE").getBindingNumberValue();
            stopRampBinding.Converter = new StopModeToStopRampVisibility();
            StopRampStackPanel.SetBinding(StackPanel.VisibilityProperty, stopRampBinding);

            Binding controlModeValueBinding = this.step.getGuiParameter("CONTROL_MODE").getBindingNumberValue();
            ControlMethodComboBox.SetBinding(Selector.SelectedIndexProperty, controlModeValueBinding);

            // One converted binding drives the visibility of both the minimum-rpm panel and the
            // control-threshold panel further down, so the two panels always show or hide
            // together.
            Binding controlModeVisibility = this.step.getGuiParameter("CONTROL_MODE").getBindingNumberValue();
            controlModeVisibility.Converter = new ControlModeToVisibility();
            //which Visiblities           
            MultiBinding ControlThrasholdAbsoluteValueStackPanel1VisibilityBinding = new MultiBinding();
            // Both absolute-threshold panels feed the same two inputs to ControlModeToVisibility2.
            // They differ only in the converter parameter, 2 for the first panel and 3 for the
            // second, and the converter decides which combination shows each panel.
            ControlThrasholdAbsoluteValueStackPanel1VisibilityBinding.Bindings.Add(this.step.getGuiParameter("RESERVE_000_15").getBindingNumberValue());
            ControlThrasholdAbsoluteValueStackPanel1VisibilityBinding.Bindings.Add(this.step.getGuiParameter("CONTROL_MODE").getBindingNumberValue());
            ControlThrasholdAbsoluteValueStackPanel1VisibilityBinding.Converter = new ControlModeToVisibility2();
            ControlThrasholdAbsoluteValueStackPanel1VisibilityBinding.ConverterParameter = 2;
            ControlThrasholdAbsoluteValueStackPanel1.SetBinding(StackPanel.VisibilityProperty, ControlThrasholdAbsoluteValueStackPanel1VisibilityBinding);
            
            MultiBinding ControlThrasholdAbsoluteValueStackPanel2VisibilityBinding = new MultiBinding();
            ControlThrasholdAbsoluteValueStackPanel2VisibilityBinding.Bindings.Add(this.step.getGuiParameter("RESERVE_000_15").getBindingNumberValue());
            ControlThrasholdAbsoluteValueStackPanel2VisibilityBinding.Bindings.Add(this.step.getGuiParameter("CONTROL_MODE").getBindingNumberValue());
            ControlThrasholdAbsoluteValueStackPanel2VisibilityBinding.Converter = new ControlModeToVisibility2();
            ControlThrasholdAbsoluteValueStackPanel2VisibilityBinding.ConverterParameter = 3;
            ControlThrasholdAbsoluteValueStackPanel2.SetBinding(StackPanel.VisibilityProperty, ControlThrasholdAbsoluteValueStackPanel2VisibilityBinding);

            
            MinRpmPanel.SetBinding(StackPanel.VisibilityProperty, controlModeVisibility);
            ControlThrasholdPanel.SetBinding(StackPanel.VisibilityProperty, controlModeVisibility);

            // Each limit helper is first given the parameter's present number and then bound to
            // it, so later edits to that parameter flow into the helper.
            this.MLimitHelper = this.step.getGuiParameter("VALUE_M_MAX_IXLELIN").numberValue;
            this.WLimitHelper = this.step.getGuiParameter("VALUE_W_MAX_IXLELIN").numberValue;
            this.TLimitHelper = this.step.getGuiParameter("VALUE_T_MAX").numberValue;
            this.ILimitHelper = this.step.getGuiParameter("VALUE_I_MAX").numberValue;

            this.SetBinding(MLimitHelperProperty, this.step.getGuiParameter("VALUE_M_MAX_IXLELIN").getBindingNumberValue());
            this.SetBinding(WLimitHelperProperty, this.step.getGuiParameter("VALUE_W_MAX_IXLELIN").getBindingNumberValue());
            this.SetBinding(TLimitHelperProperty, this.step.getGuiParameter("VALUE_T_MAX").getBindingNumberValue());
            this.SetBinding(ILimitHelperProperty, this.step.getGuiParameter("VALUE_I_MAX").getBindingNumberValue());

            // The IO jump combo joins LAST_STEP and NEXT_STEP_IO. The result of the firmware
            // comparison against JumpIOJumpNIO is worked out once, here, and handed to the
            // converter as its parameter.
            MultiBinding nextStepIOBehaviorBinding = new MultiBinding();
            nextStepIOBehaviorBinding.Bindings.Add(this.step.getGuiParameter("LAST_STEP").getBindingNumberValue());
            nextStepIOBehaviorBinding.Bindings.Add(this.step.getGuiParameter("NEXT_STEP_IO").getBindingNumberValue());
            nextStepIOBehaviorBinding.ConverterParameter = this.tool.compareFWVersion(this.tool.JumpIOJumpNIO);
            nextStepIOBehaviorBinding.Converter = new NextStepIOValueToIndex();
            IOBehaviorComboBox.SetBinding(Selector.SelectedIndexProperty, nextStepIOBehaviorBinding);

            // The NIO jump combo joins NIO_STATE and NEXT_STEP_NIO into one index. Unlike the IO
            // combo, it passes no firmware-dependent parameter.
            MultiBinding nextStepNIOBehaviorBinding = new MultiBinding();
            nextStepNIOBehaviorBinding.Bindings.Add(this.step.getGuiParameter("NIO_STATE").getBindingNumberValue());
            nextStepNIOBehaviorBinding.Bindings.Add(this.step.getGuiParameter("NEXT_STEP_NIO").getBindingNumberValue());
            nextStepNIOBehaviorBinding.Converter = new NextStepNIOValueToIndex();
            NIOBehaviorComboBox.SetBinding(Selector.SelectedIndexProperty, nextStepNIOBehaviorBinding);

            AngleCorrectFactorTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("ANGLE_CORR_FACTOR").getBindigTextValue());
            // The current-ignore-time box stores its value in RESERVE04. Its panel is hidden
            // further down on firmware older than openLoopVersion.
            CurrentIgnoreTimeTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("RESERVE04").getBindigTextValue());
            Binding sampleRateBinding = this.step.getGuiParameter("FIND_CYCLES_COUNT").getBindingNumberValue();
            sampleRateBinding.Converter = new SampleRateToSelectedIndex_1();
            SampleRateComboBox.SetBinding(Selector.SelectedIndexProperty, sampleRateBinding);
            // Three start-abort parameters are turned into one combo index by StartAbortToIndex.
            MultiBinding startAbortMultiBinding = new MultiBinding();
            startAbortMultiBinding.Converter = new StartAbortToIndex();
            startAbortMultiBinding.Bindings.Add(this.step.getGuiParameter("START_ABORT_ALLOWED").getBindingNumberValue());
            startAbortMultiBinding.Bindings.Add(this.step.getGuiParameter("START_ABORT_STEP").getBindingNumberValue());
            startAbortMultiBinding.Bindings.Add(this.step.getGuiParameter("START_ABORT_EVALUATE").getBindingNumberValue());
            StartAbortComboBox.SetBinding(Selector.SelectedIndexProperty, startAbortMultiBinding);


            ScrewMethodTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("DIA_NAME").getBindigTextValue());


            // The step number is shown counting from one, so slot 0 shows "1". It is set once here
            // and is not bound, so it does not update if OPT_STEP_NUMBER changes.
            StepNumberTextBox.Text = ((this.step.getGuiParameter("OPT_STEP_NUMBER").numberValue) + 1).ToString();
    
            // The data grid lists the step's parameterDemo collection through a binding whose
            // source is set explicitly to the step.
            Binding parameterBinding = new Binding("parameterDemo");
            parameterBinding.Source = this.step;

            dataGridStep.SetBinding(ItemsControl.ItemsSourceProperty, parameterBinding);
            MSwitchComboBox.SetBinding(Selector.SelectedIndexProperty, step.getGuiParameter("FIRST_OR_SECOND_EDGE").getBindigTextValue());

            ScrewMethodTextBlock.SetBinding(TextBlock.TextProperty, this.step.getGuiParameter("DIA_NAME").getBindigTextValue());

            // Each of these values appears in several boxes on different tabs and in the picture
            // view. All the copies are bound to the same parameter.
            MsTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MS_IXLELIN").getBindigTextValue());
            MsTextBox1.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MS_IXLELIN").getBindigTextValue());
            MsTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MS_IXLELIN").getBindigTextValue());
            MpTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MA_IXLELIN").getBindigTextValue());
            MpTextBox1.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MA_IXLELIN").getBindigTextValue());
            MpTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MA_IXLELIN").getBindigTextValue());
            MzTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MO_IXLELIN").getBindigTextValue());
            MzTextBox1.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MO_IXLELIN").getBindigTextValue());
            MzTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MO_IXLELIN").getBindigTextValue());
            MuzTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MU_IXLELIN").getBindigTextValue());
            MuzTextBox1.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MU_IXLELIN").getBindigTextValue());
            MuzTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MU_IXLELIN").getBindigTextValue());

            WpTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_WA_IXLELIN").getBindigTextValue());
            WpTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_WA_IXLELIN").getBindigTextValue());
            WzTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_WO_IXLELIN").getBindigTextValue());
            WzTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_WO_IXLELIN").getBindigTextValue());
            WmaxTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_W_MAX_IXLELIN").getBindigTextValue());
            WminTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_W_MIN_IXLELIN").getBindigTextValue());

            GpTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_GDP").getBindigTextValue());
            IpTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_IA").getBindigTextValue());
            IpTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_IA").getBindigTextValue());
            IzTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_IO").getBindigTextValue());
            IzTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_IO").getBindigTextValue());
            TzTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_TO").getBindigTextValue());
            TzTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_TO").getBindigTextValue());
            TpTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_TA").getBindigTextValue());
            TpTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_TA").getBindigTextValue());
            TmaxTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_T_MAX").getBindigTextValue());
            TmaxTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_T_MAX").getBindigTextValue());
            TminTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_T_MIN").getBindigTextValue());
            TminTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_T_MIN").getBindigTextValue());

            MmaxTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_M_MAX_IXLELIN").getBindigTextValue());
            MminTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_M_MIN_IXLELIN").getBindigTextValue());

            ImaxTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_I_MAX").getBindigTextValue());
            IminTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_I_MIN").getBindigTextValue());

            // M_MIN Limit
            int currentTorqueMin = this.step.getGuiParameter("VALUE_MA_IXLELIN").numberValue;
            int minTorqueMin = this.step.getGuiParameter("VALUE_M_MIN_IXLELIN").numberValue;
            // This is the lower force limit as tenths of a percent below the set force, with the
            // sign flipped so it shows as positive. For example, with set force 200 and minimum
            // 180: -(180 - 200) * 1000 / 200 = 100. When the set force is 0, the percent is left
            // at its current value.
            if (currentTorqueMin != 0)
            {
                // The cast to double happens before the subtraction, so the difference and the
                // scaling by 1000 are done in floating point. Math.Round uses round-half-to-even
                // by default, so an exact x.5 goes to the nearest even number.
                this.forceMinLimitPercentParameter.numberValue = -(int)Math.Round(((double)minTorqueMin - currentTorqueMin) * 1000d / currentTorqueMin);
            }
            // M_MAX Limit
            int maxTorqueMax = this.step.getGuiParameter("VALUE_M_MAX_IXLELIN").numberValue;
            if (currentTorqueMin != 0)
            {
                // The upper limit uses the same set force but keeps its sign. For example, with
                // set force 200 and maximum 230: (230 - 200) * 1000 / 200 = 150, which means 15.0
                // percent above the set force.
                this.forceMaxLimitPercentParameter.numberValue = (int)Math.Round(((double)maxTorqueMax - currentTorqueMin) * 1000d / currentTorqueMin);
            }


            // The control and stop threshold percent properties follow CONTROL_THRESHOLD and
            // HALT_FORCE_PERCENT directly. They are bound before the counter block below.
            this.SetBinding(controlThresHoldPercentProperty, this.step.getGuiParameter("CONTROL_THRESHOLD").getBindingNumberValue());
            this.SetBinding(stopThresHoldPercentProperty, this.step.getGuiParameter("HALT_FORCE_PERCENT").getBindingNumberValue());


            // Attaching a binding writes the source value into the dependency property at once.
            // Any change handler on these properties therefore runs inside this block while the
            // counter is raised. The percent values were computed above, so they are already in
            // place when those handlers run.
            echoPropertyChange++;
            this.SetBinding(forceLimitMinPercentProperty, this.forceMinLimitPercentParameter.getBindingNumberValue());
            this.SetBinding(forceLimitMaxPercentProperty, this.forceMaxLimitPercentParameter.getBindingNumberValue());
            this.SetBinding(controlThresHoldAbsoluteProperty, this.controlThresholdAbsoluteParameter.getBindingNumberValue());
            this.SetBinding(stopThresHoldAbsoluteProperty, this.stopThresholdAbsoluteParameter.getBindingNumberValue());
            this.SetBinding(forceLimitMinAbsoluteProperty, this.step.getGuiParameter("VALUE_M_MIN_IXLELIN").getBindingNumberValue());
            this.SetBinding(forceLimitMaxAbsoluteProperty, this.step.getGuiParameter("VALUE_M_MAX_IXLELIN").getBindingNumberValue());
            this.SetBinding(forceSetProperty, this.step.getGuiParameter("VALUE_MA_IXLELIN").getBindingNumberValue());

            MminPercentTextBox.SetBinding(TextBox.TextProperty, this.forceMinLimitPercentParameter.getBindigTextValue());
            MmaxPercentTextBox.SetBinding(TextBox.TextProperty, this.forceMaxLimitPercentParameter.getBindigTextValue());
            MminPercentTextBox1.SetBinding(TextBox.TextProperty, this.forceMinLimitPercentParameter.getBindigTextValue());
            MmaxPercentTextBox1.SetBinding(TextBox.TextProperty, this.forceMaxLimitPercentParameter.getBindigTextValue());
            MmaxTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_M_MAX_IXLELIN").getBindigTextValue());
            MminTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_M_MIN_IXLELIN").getBindigTextValue());
            MmaxTextBox1.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_M_MAX_IXLELIN").getBindigTextValue());
            MminTextBox1.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_M_MIN_IXLELIN").getBindigTextValue());

            ControlThrasholdAbsoluteValueTextBlock.SetBinding(TextBlock.TextProperty, controlThresholdAbsoluteParameter.getBindigTextValue());
            StopThresholdAbsoluteValueTextBlock.SetBinding(TextBlock.TextProperty, stopThresholdAbsoluteParameter.getBindigTextValue());
            
            // The counter goes back to its earlier value. Each raise in this constructor is paired
            // with one lowering, so the counter never stays raised after setup.
            echoPropertyChange--;


            // W_MIN Limit
            int currentAngleMin = this.step.getGuiParameter("VALUE_WA_IXLELIN").numberValue;
            // W_MAX is read here as well, because both angle percents are measured from the set
            // angle in VALUE_WA_IXLELIN.
            int minAngleMin = this.step.getGuiParameter("VALUE_W_MIN_IXLELIN").numberValue;
            int maxAngleMin = this.step.getGuiParameter("VALUE_W_MAX_IXLELIN").numberValue;
            // This uses the same rounded tenths-of-a-percent scheme as force. With a set angle of
            // 0, the percent is left at its current value.
            if (currentAngleMin != 0)
            {
                // For example, with set angle 90 and minimum 80: -(80 - 90) * 1000 / 90 = 111.1,
                // which rounds to 111.
                this.angleMinLimitPercentParameter.numberValue = -(int)Math.Round(((double)minAngleMin - currentAngleMin) * 1000d / currentAngleMin);
            }
            // W_MAX Limit
            if (currentAngleMin != 0)
            {
                // For example, with set angle 90 and maximum 100: (100 - 90) * 1000 / 90 = 111.1,
                // which rounds to 111.
                this.angleMaxLimitPercentParameter.numberValue = (int)Math.Round(((double)maxAngleMin - currentAngleMin) * 1000d / currentAngleMin);
            }
            // The angle bindings are attached under the same raised counter as the force bindings.
            // The second absolute control threshold is bound inside this block too.
            echoPropertyChange++;
            this.SetBinding(angleLimitMinPercentProperty, this.angleMinLimitPercentParameter.getBindingNumberValue());
            this.SetBinding(angleLimitMaxPercentProperty, this.angleMaxLimitPercentParameter.getBindingNumberValue());
            this.SetBinding(angleLimitMinAbsoluteProperty, this.step.getGuiParameter("VALUE_W_MIN_IXLELIN").getBindingNumberValue());
            this.SetBinding(angleLimitMaxAbsoluteProperty, this.step.getGuiParameter("VALUE_W_MAX_IXLELIN").getBindingNumberValue());
            this.SetBinding(angleSetProperty, this.step.getGuiParameter("VALUE_WA_IXLELIN").getBindingNumberValue());
            this.SetBinding(controlThresHoldAbsoluteProperty2, this.controlThresholdAbsoluteParameter2.getBindingNumberValue());
            
            WminPercentTextBox.SetBinding(TextBox.TextProperty, this.angleMinLimitPercentParameter.getBindigTextValue());
            WmaxPercentTextBox.SetBinding(TextBox.TextProperty, this.angleMaxLimitPercentParameter.getBindigTextValue());
            WmaxTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_W_MAX_IXLELIN").getBindigTextValue());
            WminTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_W_MIN_IXLELIN").getBindigTextValue());
            
            ControlThrasholdAbsoluteValueTextBlock2.SetBinding(TextBlock.TextProperty, controlThresholdAbsoluteParameter2.getBindigTextValue());
            
            echoPropertyChange--;
            
            // I_MIN Limit
            int currentCurrentMin = this.step.getGuiParameter("VALUE_IA").numberValue;
            // Both current limits are measured from the set current in VALUE_IA.
            int minCurrentMin = this.step.getGuiParameter("VALUE_I_MIN").numberValue;
            int maxCurrentMin = this.step.getGuiParameter("VALUE_I_MAX").numberValue;
            // This uses the same tenths-of-a-percent scheme as force. With a set current of 0, the
            // percent is left at its current value.
            if (currentCurrentMin != 0)
            {
                // For example, with set current 50 and minimum 45: -(45 - 50) * 1000 / 50 = 100.
                this.currentMinLimitPercentParameter.numberValue = -(int)Math.Round(((double)minCurrentMin - currentCurrentMin) * 1000d / currentCurrentMin);
            }
            // I_MAX Limit
            if (currentCurrentMin != 0)
            {
                // For example, with set current 50 and maximum 60: (60 - 50) * 1000 / 50 = 200.
                this.currentMaxLimitPercentParameter.numberValue = (int)Math.Round(((double)maxCurrentMin - currentCurrentMin) * 1000d / currentCurrentMin);
            }
            // The current-limit bindings are attached under a raised counter, like the force and
            // angle bindings.
            echoPropertyChange++;
            this.SetBinding(currentLimitMinPercentProperty, this.currentMinLimitPercentParameter.getBindingNumberValue());
            this.SetBinding(currentLimitMaxPercentProperty, this.currentMaxLimitPercentParameter.getBindingNumberValue());
            this.SetBinding(currentLimitMinAbsoluteProperty, this.step.getGuiParameter("VALUE_I_MIN").getBindingNumberValue());
            this.SetBinding(currentLimitMaxAbsoluteProperty, this.step.getGuiParameter("VALUE_I_MAX").getBindingNumberValue());
            this.SetBinding(currentSetProperty, this.step.getGuiParameter("VALUE_IA").getBindingNumberValue());

            IminPercentTextBox.SetBinding(TextBox.TextProperty, this.currentMinLimitPercentParameter.getBindigTextValue());
            ImaxPercentTextBox.SetBinding(TextBox.TextProperty, this.currentMaxLimitPercentParameter.getBindigTextValue());
            ImaxTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_I_MAX").getBindigTextValue());
            IminTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_I_MIN").getBindigTextValue());
            IminPercentTextBox.SetBinding(TextBox.TextProperty, this.currentMinLimitPercentParameter.getBindigTextValue());
            ImaxPercentTextBox.SetBinding(TextBox.TextProperty, this.currentMaxLimitPercentParameter.getBindigTextValue());

            echoPropertyChange--;

            // These are plain text bindings with no percent conversion. The gradient-average box
            // stores its value in RESERVE06, and the waiting time in HALT_TIME.
            GmaxTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_G_MAX").getBindigTextValue());
            GminTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_G_MIN").getBindigTextValue());
            TorqueAverageTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_FD").getBindigTextValue());
            ChordAngleTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_SH").getBindigTextValue());
            GradientAverageTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("RESERVE06").getBindigTextValue());
            WaitingTimeTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("HALT_TIME").getBindigTextValue());

            // Each percent-mode property on the page follows the PowerIsOn state of its own
            // percent button. The source is the button itself, not a step parameter.
            Binding percentActiveBinding = new Binding("PowerIsOn");
            percentActiveBinding.Source = PercentButton;
            this.SetBinding(percentActiveProperty, percentActiveBinding);
            Binding percentActiveBinding1 = new Binding("PowerIsOn");
            percentActiveBinding1.Source = PercentButton1;
            this.SetBinding(percentActiveProperty1, percentActiveBinding1);
            Binding percentAngleActiveBinding = new Binding("PowerIsOn");
            percentAngleActiveBinding.Source = PercentAngleButton;
            this.SetBinding(percentAngleActiveProperty, percentAngleActiveBinding);
            Binding percentCurrentActiveBinding = new Binding("PowerIsOn");
            percentCurrentActiveBinding.Source = PercentCurrentButton;
            this.SetBinding(percentCurrentActiveProperty, percentCurrentActiveBinding);

            // This reads the trigger state set to Disable near the top, so the M-switch button is
            // on only if that state equals Triggered.
            MSwitchPowerButton.PowerIsOn = (MSwitchTriggerState == Triggered) ? true : false;




            // These power-button bindings are TwoWay, so switching a button writes its state back
            // into the step flag. Where two buttons share one binding object, both follow the same
            // parameter.
            Binding maBinding = this.step.getGuiParameter("MA").getBindingNumberValue();
            maBinding.Mode = BindingMode.TwoWay;
            MpPowerButton.SetBinding(PowerButton.PowerIsOnProperty, maBinding);
            MpPowerButton1.SetBinding(PowerButton.PowerIsOnProperty, maBinding);
            Binding msBinding = this.step.getGuiParameter("MS").getBindingNumberValue();
            msBinding.Mode = BindingMode.TwoWay;
            MsPowerButton.SetBinding(PowerButton.PowerIsOnProperty, msBinding);
            MsPowerButton1.SetBinding(PowerButton.PowerIsOnProperty, msBinding);
            Binding moBinding = this.step.getGuiParameter("MO").getBindingNumberValue();
            moBinding.Mode = BindingMode.TwoWay;
            MzPowerButton.SetBinding(PowerButton.PowerIsOnProperty, moBinding);
            MzPowerButton1.SetBinding(PowerButton.PowerIsOnProperty, moBinding);
            Binding muBinding = this.step.getGuiParameter("MU").getBindingNumberValue();
            muBinding.Mode = BindingMode.TwoWay;
            MuzPowerButton.SetBinding(PowerButton.PowerIsOnProperty, muBinding);
            MuzPowerButton1.SetBinding(PowerButton.PowerIsOnProperty, muBinding);

            Binding waBinding = this.step.getGuiParameter("WA").getBindingNumberValue();
            waBinding.Mode = BindingMode.TwoWay;
            WpPowerButton.SetBinding(PowerButton.PowerIsOnProperty, waBinding);

            Binding woBinding = this.step.getGuiParameter("WO").getBindingNumberValue();
            woBinding.Mode = BindingMode.TwoWay;
            WzPowerButton.SetBinding(PowerButton.PowerIsOnProperty, woBinding);

            Binding iaBinding = this.step.getGuiParameter("IA").getBindingNumberValue();
            iaBinding.Mode = BindingMode.TwoWay;
            IpPowerButton.SetBinding(PowerButton.PowerIsOnProperty, iaBinding);

            Binding ioBinding = this.step.getGuiParameter("IO").getBindingNumberValue();
            ioBinding.Mode = BindingMode.TwoWay;
            IzPowerButton.SetBinding(PowerButton.PowerIsOnProperty, ioBinding);

            Binding gaBinding = this.step.getGuiParameter("GA").getBindingNumberValue();
            gaBinding.Mode = BindingMode.TwoWay;
            GpPowerButton.SetBinding(PowerButton.PowerIsOnProperty, gaBinding);

            Binding toBinding = this.step.getGuiParameter("TO").getBindingNumberValue();
            toBinding.Mode = BindingMode.TwoWay;
            TzPowerButton.SetBinding(PowerButton.PowerIsOnProperty, toBinding);

            Binding taBinding = this.step.getGuiParameter("TA").getBindingNumberValue();
            taBinding.Mode = BindingMode.TwoWay;
            TpPowerButton.SetBinding(PowerButton.PowerIsOnProperty, taBinding);

            Binding msgBinding = this.step.getGuiParameter("MSG").getBindingNumberValue();
            msgBinding.Mode = BindingMode.TwoWay;
            ContactPowerButton.SetBinding(PowerButton.PowerIsOnProperty, msgBinding);

            Binding mmaxBinding = this.step.getGuiParameter("M_MAX").getBindingNumberValue();
            mmaxBinding.Mode = BindingMode.TwoWay;
            MisPowerButton.SetBinding(PowerButton.PowerIsOnProperty, mmaxBinding);
            MisPowerButton1.SetBinding(PowerButton.PowerIsOnProperty, mmaxBinding);

            Binding wmaxBinding = this.step.getGuiParameter("W_MAX").getBindingNumberValue();
            wmaxBinding.Mode = BindingMode.TwoWay;
            WisPowerButton.SetBinding(PowerButton.PowerIsOnProperty, wmaxBinding);

            Binding imaxBinding = this.step.getGuiParameter("I_MAX").getBindingNumberValue();
            imaxBinding.Mode = BindingMode.TwoWay;
            IisPowerButton.SetBinding(PowerButton.PowerIsOnProperty, imaxBinding);

            Binding gmaxBinding = this.step.getGuiParameter("G_MAX").getBindingNumberValue();
            gmaxBinding.Mode = BindingMode.TwoWay;
            GisPowerButton.SetBinding(PowerButton.PowerIsOnProperty, gmaxBinding);

            Binding tmaxBinding = this.step.getGuiParameter("T_MAX").getBindingNumberValue();
            tmaxBinding.Mode = BindingMode.TwoWay;
            TisPowerButton.SetBinding(PowerButton.PowerIsOnProperty, tmaxBinding);

            // The four method buttons share one TwoWay binding on RESERVE_085_12 through
            // valueToInvertValue, so each button's state is the inverse of the stored value.
            Binding methodBinding = this.step.getGuiParameter("RESERVE_085_12").getBindingNumberValue();
            methodBinding.Mode = BindingMode.TwoWay;
            methodBinding.Converter = new valueToInvertValue();
            MethodButton.SetBinding(MethodButton.PowerIsOnProperty, methodBinding);
            MethodButton1.SetBinding(MethodButton.PowerIsOnProperty, methodBinding);
            MethodButton2.SetBinding(MethodButton.PowerIsOnProperty, methodBinding);
            MethodButton3.SetBinding(MethodButton.PowerIsOnProperty, methodBinding);


            // This adds up the MA, WA, IA, GA and TA flags, plus 1 when TOOL_SHAPE_BITS is 3. For
            // example, MA = 1 and WA = 1 give 2, which is greater than 1, so the button is
            // switched on.
            if (this.step.getGuiParameter("MA").numberValue + this.step.getGuiParameter("WA").numberValue + this.step.getGuiParameter("IA").numberValue + this.step.getGuiParameter("GA").numberValue + this.step.getGuiParameter("TA").numberValue +
                ((this.tool.getParameter("TOOLCONFIG", "TOOL_SHAPE_BITS").numberValue == 3) ? 1 : 0) > 1)
            {
                AndButton.PowerIsOn = true;
            }
            else
            {
                AndButton.PowerIsOn = false;
            }
            // After the branch above, the button is set on and hidden. The multipleTriggers
            // binding below therefore starts from true whatever the sum was.
            AndButton.PowerIsOn = true;
            AndButton.Visibility = Visibility.Hidden;
            Binding multipleTriggers = new Binding("PowerIsOn");
            multipleTriggers.Source = AndButton;
            this.SetBinding(multipleTriggersProperty, multipleTriggers);

            // The unscrew-mode state is built from the MA and MS flags together with their two
            // values.
            MultiBinding bindMode = new MultiBinding();
            bindMode.Bindings.Add(this.step.getGuiParameter("MA").getBindingNumberValue());
            bindMode.Bindings.Add(this.step.getGuiParameter("MS").getBindingNumberValue());
            bindMode.Bindings.Add(this.step.getGuiParameter("VALUE_MA_IXLELIN").getBindingNumberValue());
            bindMode.Bindings.Add(this.step.getGuiParameter("VALUE_MS_IXLELIN").getBindingNumberValue());
            bindMode.Converter = new ValuesToUnscrewMode();
            this.SetBinding(UnscrewModeStateProperty, bindMode);
            // Each trigger, rate and enable flag of the step is mirrored into a page dependency
            // property. Attaching these bindings pushes the current values in, so their change
            // handlers run during construction.
            this.SetBinding(MSwitchEdgeStateProperty, this.step.getGuiParameter("FIRST_OR_SECOND_EDGE").getBindingNumberValue());
            this.SetBinding(MATriggerStateProperty, this.step.getGuiParameter("MA").getBindingNumberValue());
            this.SetBinding(MOTriggerStateProperty, this.step.getGuiParameter("MO").getBindingNumberValue());
            this.SetBinding(MUTriggerStateProperty, this.step.getGuiParameter("MU").getBindingNumberValue());
            this.SetBinding(IOTriggerStateProperty, this.step.getGuiParameter("IO").getBindingNumberValue());
            this.SetBinding(IATriggerStateProperty, this.step.getGuiParameter("IA").getBindingNumberValue());
            this.SetBinding(TOTriggerStateProperty, this.step.getGuiParameter("TO").getBindingNumberValue());
            this.SetBinding(TATriggerStateProperty, this.step.getGuiParameter("TA").getBindingNumberValue());
            this.SetBinding(WATriggerStateProperty, this.step.getGuiParameter("WA").getBindingNumberValue());
            this.SetBinding(WOTriggerStateProperty, this.step.getGuiParameter("WO").getBindingNumberValue());
            this.SetBinding(GATriggerStateProperty, this.step.getGuiParameter("GA").getBindingNumberValue());
            this.SetBinding(ContactSwitchTriggerStateProperty, this.step.getGuiParameter("MSG").getBindingNumberValue());
            this.SetBinding(MisRateStateProperty, this.step.getGuiParameter("M_MAX").getBindingNumberValue());
            this.SetBinding(WisRateStateProperty, this.step.getGuiParameter("W_MAX").getBindingNumberValue());
            this.SetBinding(IisRateStateProperty, this.step.getGuiParameter("I_MAX").getBindingNumberValue());
            this.SetBinding(GisRateStateProperty, this.step.getGuiParameter("G_MAX").getBindingNumberValue());
            this.SetBinding(TisRateStateProperty, this.step.getGuiParameter("T_MAX").getBindingNumberValue());
            this.SetBinding(MSTriggerStateProperty, this.step.getGuiParameter("MS").getBindingNumberValue());
            this.SetBinding(StopModeProperty, this.step.getGuiParameter("STOP_MODE").getBindingNumberValue());
            this.SetBinding(Enable_W1_Property, this.step.getGuiParameter("ENABLE_W1").getBindingNumberValue());
            this.SetBinding(Enable_W2_Property, this.step.getGuiParameter("ENABLE_W2").getBindingNumberValue());
            this.SetBinding(Enable_Upper_W3_Property, this.step.getGuiParameter("ENABLE_UPPER_W3").getBindingNumberValue());
            this.SetBinding(Enable_Lower_W3_Property, this.step.getGuiParameter("ENABLE_LOWER_W3").getBindingNumberValue());
            this.SetBinding(MmaxMisRateProperty, this.step.getGuiParameter("RESERVE_085_12").getBindingNumberValue());
            SetBinding(deltaRateStateProperty, step.getGuiParameter("HALT_ACTIVE").getBindingNumberValue());
            DeltaRateCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("HALT_ACTIVE").getBindingNumberValue());

            // The force-speed control-mode item's visibility comes from MA through
            // NumberToVisibility, and its IsEnabled is bound to MA with no converter. The
            // angle-speed item below is handled the same way from WA.
            Binding forceBinding = this.step.getGuiParameter("MA").getBindingNumberValue();
            forceBinding.Converter = new NumberToVisibility(false);
            this.ControlModeItemForceSpeed.SetBinding(ComboBoxItem.VisibilityProperty, forceBinding);
            Binding forceEnabledBinding = this.step.getGuiParameter("MA").getBindingNumberValue();
            this.ControlModeItemForceSpeed.SetBinding(ComboBoxItem.IsEnabledProperty, forceEnabledBinding);


            Binding angleBinding = this.step.getGuiParameter("WA").getBindingNumberValue();
            angleBinding.Converter = new NumberToVisibility(false);
            this.ControlModeItemAngleSpeed.SetBinding(ComboBoxItem.VisibilityProperty, angleBinding);
            Binding angleEnabledBinding = this.step.getGuiParameter("WA").getBindingNumberValue();
            this.ControlModeItemAngleSpeed.SetBinding(ComboBoxItem.IsEnabledProperty, angleEnabledBinding);

            MDI_Checkbox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("MTP").getBindingNumberValue());
            MDPForce.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MDP").getBindigTextValue());
            MTPForce.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MTP").getBindigTextValue());

            // The MTP parameter panel is shown or hidden from the MTP flag, the same flag that the
            // MDI checkbox edits.
            Binding MTPParameterStackPanelBinding = this.step.getGuiParameter("MTP").getBindingNumberValue();
            MTPParameterStackPanelBinding.Converter = new valueToVisibility();
            MTPParameterStackPanel.SetBinding(StackPanel.VisibilityProperty, MTPParameterStackPanelBinding);

            StartRamp.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("START_RAMP").getBindigTextValue());
            StopRamp.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("STOP_RAMP").getBindigTextValue());
            StopRampForce.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("HALT_FORCE_PERCENT").getBindigTextValue());

            // The friction options are used only when compareFWVersion against frictionVersion
            // gives 0 or more. If both measuring and applying friction are set, both flags are
            // cleared before the checkboxes are bound, so the page never starts with the two on
            // together.
            if (this.tool.compareFWVersion(this.tool.frictionVersion) >= 0)
            {
                if (this.step.getGuiParameter("MEAS_FRICTION").numberValue == 1 && this.step.getGuiParameter("APPLY_FRICTION").numberValue == 1)
                {
                    this.step.getGuiParameter("MEAS_FRICTION").numberValue = 0;
                    this.step.getGuiParameter("APPLY_FRICTION").numberValue = 0;
                }
                FrictionValueCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("MEAS_FRICTION").getBindingNumberValue());
                this.AddFrictionValueCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("APPLY_FRICTION").getBindingNumberValue());
                this.FrictionSelectionComboBox.SetBinding(Selector.SelectedIndexProperty, this.step.getGuiParameter("MEAS_FRICTION_METHOD").getBindingNumberValue());

                Binding applyFrictionBinding = this.step.getGuiParameter("APPLY_FRICTION").getBindingNumberValue();
                applyFrictionBinding.Converter = new valueToVisibility();
                applyFrictionBinding.ConverterParameter = false;
                // Each friction checkbox's visibility is driven by the other checkbox's flag, with
                // converter parameter false. Turning one on therefore changes whether the other is
                // shown.
                this.FrictionValueCheckBox.SetBinding(CheckBox.VisibilityProperty, applyFrictionBinding);

                // This branch runs for every step except slot 0. For slot 0, APPLY_FRICTION is
                // forced to 0, and both its checkbox and the display-mode panel are hidden.
                if (index != 0x00)
                {
                    Binding measFrictionBinding = this.step.getGuiParameter("MEAS_FRICTION").getBindingNumberValue();
                    measFrictionBinding.Converter = new valueToVisibility();
                    measFrictionBinding.ConverterParameter = false;
                    AddFrictionValueCheckBox.SetBinding(CheckBox.VisibilityProperty, measFrictionBinding);

                    Binding frictionViewModeSelectionStackPanelBinding = this.step.getGuiParameter("APPLY_FRICTION").getBindingNumberValue();
                    frictionViewModeSelectionStackPanelBinding.Converter = new valueToVisibility();
                    frictionViewModeSelectionStackPanelBinding.ConverterParameter = true;
                    this.FrictionViewModeSelectionStackPanel.SetBinding(StackPanel.VisibilityProperty, frictionViewModeSelectionStackPanelBinding);
                    FrictionViewModeSelectionComboBox.SetBinding(Selector.SelectedIndexProperty, this.step.getGuiParameter("FRICTION_DISPLAY_MODE").getBindingNumberValue());
                }
                else
                {
                    this.step.getGuiParameter("APPLY_FRICTION").numberValue = 0;
                    AddFrictionValueCheckBox.Visibility = Visibility.Hidden;
                    this.FrictionViewModeSelectionStackPanel.Visibility = Visibility.Hidden;
                }

                Binding frictionSelectionStackPanelBinding = this.step.getGuiParameter("MEAS_FRICTION").getBindingNumberValue();
                frictionSelectionStackPanelBinding.Converter = new valueToVisibility();
                frictionSelectionStackPanelBinding.ConverterParameter = true;
                FrictionSelectionStackPanel.SetBinding(StackPanel.VisibilityProperty, frictionSelectionStackPanelBinding);
            }

            else
            {
                // On firmware older than frictionVersion, all four friction fields of the step are
                // set to 0, the checkboxes are disabled, and both friction panels are collapsed.
                this.step.getGuiParameter("MEAS_FRICTION").numberValue = 0;
                this.step.getGuiParameter("APPLY_FRICTION").numberValue = 0;
                this.step.getGuiParameter("MEAS_FRICTION_METHOD").numberValue = 0;
                this.step.getGuiParameter("FRICTION_DISPLAY_MODE").numberValue = 0;
                FrictionValueCheckBox.IsEnabled = false;
                AddFrictionValueCheckBox.IsEnabled = false;
                FrictionSelectionStackPanel.Visibility = Visibility.Collapsed;
                this.FrictionViewModeSelectionStackPanel.Visibility = Visibility.Collapsed;
            }

            this.stopAtEndCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("STEP_WITH_BREAK").getBindingNumberValue());
            this.ignoreStepCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("IGNORE_STEP").getBindingNumberValue());

            this.pageLabel = "Step_Nav_Element_Label";
            Binding elementNumberBinding = this.step.getGuiParameter("OPT_STEP_NUMBER").getBindingNumberValue();
            elementNumberBinding.Converter = new stepNumberTostepNumberConv();
            this.SetBinding(elementNumberProperty, elementNumberBinding);

            // On firmware older than releaseProgramsVersion, the MDI checkbox is disabled and the
            // MTP panel is hidden. This overrides the MTP visibility binding attached above.
            if (this.tool.compareFWVersion(this.tool.releaseProgramsVersion) < 0)
            {
                this.MDI_Checkbox.IsEnabled = false;
                this.MTPParameterStackPanel.Visibility = Visibility.Hidden;
            }

            if (this.tool.compareFWVersion(this.tool.openLoopVersion) < 0)
            {
                this.ControlModeItemOpenLoop.IsEnabled = false;
                this.ControlModeItemOpenLoop.Visibility = Visibility.Hidden;
                this.CurrentIgnoreTimeStackPanel.IsEnabled = false;
                this.CurrentIgnoreTimeStackPanel.Visibility = Visibility.Hidden;
            }

            // The model is the part after the first '-' in the TOOL_TYPE text, in upper case. For
            // example, "A-sop" gives "SOP". If there is no '-', indexing throws, the catch
            // swallows it, and the model stays empty, so none of the model checks below match.
            string toolModel = "";
            try
            {
                toolModel = this.tool.getParameter("TOOLCONFIG", "TOOL_TYPE").textValue.Split('-')[1].ToUpper();
            }
            catch { }
            // The three model checks apply only to these two tool types and only below the
            // MANUFACTURER run level. The match is exact, so "SOP" does not also hit "SO". Only
            // "L" hides the unscrew panel. "SOP" hides the MDI panel instead of collapsing it and
            // leaves the friction panel alone.
            if (this.tool.toolType == TOOL_TYPE.TORQBEE || this.tool.toolType == TOOL_TYPE.PANASONIC)
            {
                if (toolModel == "L" && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
                {
                    //Unscrew-Stuff weg
                    this.Behaviour2StackPanel.Visibility = Visibility.Hidden;
                    //G weg
                    GExpander.Visibility = Visibility.Hidden;
                    GrateExpander.Visibility = Visibility.Hidden;
                    MDIStackPanel.Visibility = Visibility.Collapsed;
                    FrictionStackPanel.Visibility = Visibility.Collapsed;
                    GradientOptionsStackPanel.Visibility = Visibility.Hidden;
                }
            }
            if (this.tool.toolType == TOOL_TYPE.TORQBEE || this.tool.toolType == TOOL_TYPE.PANASONIC)
            {
                if (toolModel == "SO" && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
                {
                    //G weg
                    GExpander.Visibility = Visibility.Hidden;
                    GrateExpander.Visibility = Visibility.Hidden;
                    MDIStackPanel.Visibility = Visibility.Collapsed;
                    FrictionStackPanel.Visibility = Visibility.Collapsed;
                    GradientOptionsStackPanel.Visibility = Visibility.Hidden;

                }
            }
            if (this.tool.toolType == TOOL_TYPE.TORQBEE || this.tool.toolType == TOOL_TYPE.PANASONIC)
            {
                if (toolModel == "SOP" && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
                {
                    //G weg
                    GExpander.Visibility = Visibility.Hidden;
                    GrateExpander.Visibility = Visibility.Hidden;
                    MDIStackPanel.Visibility = Visibility.Hidden;
                    GradientOptionsStackPanel.Visibility = Visibility.Hidden;
                }
            }


            // The potentiometer option is offered only when the tool has one and elementNumber is
            // 1. elementNumber comes from the binding attached a few lines above, so that binding
            // has to exist before this test. The selection handler is called once with null
            // arguments to apply the current control mode. Otherwise POTI_CTRL is forced to 0.
            if (this.tool.getParameter("TOOLCONFIG", "POTENTIOMETER").numberValue == 1 && this.elementNumber == 1)
            {
                this.PotentiometerStackPanel.Visibility = Visibility.Visible;
                this.PotentiometerCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("POTI_CTRL").getBindingNumberValue());
                this.ControlMethodComboBox_SelectionChanged(null, null);
            }
            else
            {
                this.PotentiometerStackPanel.Visibility = Visibility.Hidden;
                this.step.getGuiParameter("POTI_CTRL").numberValue = 0;
            }

            // The Window0 tab hosts a new measure-window page built on the same tool and step
            // objects.
            Window0TabItem.Content = new MeasureWindowPage(tool, step);

            // In current mode, the force-related labels are switched to current resource keys. If
            // TOOL_SHAPE_BITS is 3, every M trigger and limit flag of the step is zeroed and the M
            // panels are hidden. Otherwise only the M expander is hidden.
            if (currentInsteadOfTorque)
            {
                ControlModeItemForceSpeed.SetResourceReference(ComboBoxItem.ContentProperty, "Step_Label_PRIV_12e");
                FrictionValueCheckBox.SetResourceReference(CheckBox.ContentProperty, "Step_Label_Current_75");
                AddFrictionValueCheckBox.SetResourceReference(CheckBox.ContentProperty, "Step_Label_Current_81");

                MlimitPicLabel.SetResourceReference(TextBlock.TextProperty, "Step_Label_6662");
                MuzPicLabel.SetResourceReference(TextBlock.TextProperty, "Step_Label_6662");
                MmaxPicLabel.SetResourceReference(TextBlock.TextProperty, "Step_Label_6662");
                MminPicLabel.SetResourceReference(TextBlock.TextProperty, "Step_Label_6662");
                MpPicLabel.SetResourceReference(TextBlock.TextProperty, "Step_Label_6662");
                MsPicLabel.SetResourceReference(TextBlock.TextProperty, "Step_Label_6662");

                if (this.tool.getParameter("TOOLCONFIG", "TOOL_SHAPE_BITS").numberValue != 0x03)
                {
                    MExpander.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.step.getGuiParameter("MA").numberValue = 0;
                    this.step.getGuiParameter("MS").numberValue = 0;
                    this.step.getGuiParameter("MO").numberValue = 0;
                    this.step.getGuiParameter("MU").numberValue = 0;
                    this.step.getGuiParameter("M_MAX").numberValue = 0;
                    this.step.getGuiParameter("M_MIN").numberValue = 0;

                    MpPanel.Visibility = Visibility.Hidden;
                    MsPanel.Visibility = Visibility.Hidden;
                    MzPanel.Visibility = Visibility.Hidden;
                    MuzPanel.Visibility = Visibility.Hidden;
                    MExpander.Visibility = Visibility.Hidden;

                }
               
                // After hiding these panels, the six M value parameters are retyped to "Float",
                // and each has its text rebuilt so the boxes already bound to them show the new
                // format.
                ICommonStackPanel.Visibility = Visibility.Hidden;
                MrateExpander.Visibility = Visibility.Hidden;
                IisWholePanel.Visibility = Visibility.Hidden;
                ((ToolNumberParameter)this.step.getGuiParameter("VALUE_M_MAX_IXLELIN")).type = "Float";
                ((ToolNumberParameter)this.step.getGuiParameter("VALUE_M_MIN_IXLELIN")).type = "Float";
                ((ToolNumberParameter)this.step.getGuiParameter("VALUE_MS_IXLELIN")).type = "Float";
                ((ToolNumberParameter)this.step.getGuiParameter("VALUE_MA_IXLELIN")).type = "Float";
                ((ToolNumberParameter)this.step.getGuiParameter("VALUE_MO_IXLELIN")).type = "Float";
                ((ToolNumberParameter)this.step.getGuiParameter("VALUE_MU_IXLELIN")).type = "Float"; 
                ((ToolNumberParameter)this.step.getGuiParameter("VALUE_M_MAX_IXLELIN")).updateTextBoxString();
                ((ToolNumberParameter)this.step.getGuiParameter("VALUE_M_MIN_IXLELIN")).updateTextBoxString();
                ((ToolNumberParameter)this.step.getGuiParameter("VALUE_MS_IXLELIN")).updateTextBoxString();
                ((ToolNumberParameter)this.step.getGuiParameter("VALUE_MA_IXLELIN")).updateTextBoxString();
                ((ToolNumberParameter)this.step.getGuiParameter("VALUE_MO_IXLELIN")).updateTextBoxString();
                ((ToolNumberParameter)this.step.getGuiParameter("VALUE_MU_IXLELIN")).updateTextBoxString();

            }
            else
            {
                // In torque mode, the first copies of the M panel and the M rate panel are hidden
                // instead.
                MWholePanel1.Visibility = Visibility.Hidden;
                MisWholePanel1.Visibility = Visibility.Hidden;
            }

            // The page's tool-type property follows the TOOL_TYPE text of the tool configuration.
            this.SetBinding(toolTypeProperty, this.tool.getParameter("TOOLCONFIG", "TOOL_TYPE").getBindigTextValue());

            // The end power button is switched on, and the layout update runs last, after every
            // binding and visibility above has been set.
            this.EndPowerButton.PowerIsOn = true;
            updateLayout(this);
        }
    }
}
