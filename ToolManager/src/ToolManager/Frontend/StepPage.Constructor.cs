/*
 * Builds the editing page for one program step of a tool. It stores the tool and step, creates
 * helper number parameters for percent and absolute limits, and finds the neighbouring active
 * steps for navigation. It then binds most controls to the step's GUI parameters through WPF
 * bindings and converters. Afterwards it shows, hides or disables controls according to the torque
 * source, tool type, compareFWVersion results, runlevel and tool configuration. Some step
 * parameters are written directly, and the tool's auxiliaryParameter list is cleared and refilled.
 * Several blocks read values set earlier, so their order matters.
 */
namespace toolmanager.Frontend
{
	using System;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Data;
	using toolmanager.Frontend.CustomControls;
	using toolmanager.Parameter;

	public partial class StepPage : UserControl
	{
		/// <summary>
		/// Takes the tool, the step data structure to edit and the index of the tab to open. Chains
		/// to the parameterless constructor first. Then tool and step are stored before anything
		/// else, because almost every later block reads them.
		/// </summary>
		public StepPage(toolmanager.Parameter.Tool tool, toolmanager.Parameter.DataStruct step, int activeTab)
			: this()
		{
			this.tool = tool;
			this.step = step;

			// Reset here, before any binding is attached.
			percentCallBackInvolved = false;

			// True when the TOOLCONFIG parameter TORQUE_SOURCE equals the CURRENT_WRENCH member of
			// TORQUE_SOURCE. noTorqSource gets the same value, and the two flags decide which
			// panels, labels, units and number types are used further down.
			currentInsteadOfTorque = (this.tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH);
			noTorqSource = currentInsteadOfTorque;

			// Collapsed up front so that the panel stays hidden if attaching its visibility
			// binding in the try block further down throws. Only a successful multi-binding can
			// show it again.
			ApplyCurTabValueStackPanel.Visibility = Visibility.Collapsed;


			// Helper parameters that do not belong to the step. They hold the lower and upper
			// force limits relative to VALUE_MA, computed further down, and are bound to the
			// percent text boxes.
			this.forceMaxLimitPercentParameter = new toolmanager.Parameter.ToolNumberParameter(null, "FORCE_MAX_LIMIT_PERCENT", int.MinValue.ToString(), int.MaxValue.ToString(), string.Empty, "1", "0", "index");
			this.forceMinLimitPercentParameter = new toolmanager.Parameter.ToolNumberParameter(null, "FORCE_MIN_LIMIT_PERCENT", int.MinValue.ToString(), int.MaxValue.ToString(), string.Empty, "1", "0", "index");

			// The auxiliary list is emptied before the new helpers are added, so it only holds
			// this page's entries. STOP_THRESHOLD_ABSOLUTE2 is added in every case; the two
			// threshold helpers below are added only when torque is the source.
			this.tool.auxiliaryParameter.Clear();
			this.controlThresholdAbsoluteParameter2 = new toolmanager.Parameter.ToolNumberParameter(null, "STOP_THRESHOLD_ABSOLUTE2", int.MinValue.ToString(), int.MaxValue.ToString(), string.Empty, "0", "0", "Index");
			this.tool.auxiliaryParameter.Add(controlThresholdAbsoluteParameter2);

			if (currentInsteadOfTorque)
			{
				// With current as the source, both absolute threshold helpers are created with
				// "Index" as the last argument, show the current unit text and are not put into
				// the auxiliary list.
				this.controlThresholdAbsoluteParameter = new toolmanager.Parameter.ToolNumberParameter(null, "CONTROL_THRESHOLD_ABSOLUTE", int.MinValue.ToString(), int.MaxValue.ToString(), string.Empty, "2", "0", "Index");
				this.stopThresholdAbsoluteParameter = new toolmanager.Parameter.ToolNumberParameter(null, "STOP_THRESHOLD_ABSOLUTE", int.MinValue.ToString(), int.MaxValue.ToString(), string.Empty, "2", "0", "Index");
				StopThresholdAbsoluteUnitsTextBlock.SetResourceReference(TextBlock.TextProperty, "Current_Unit");
				ControlThrasholdAbsoluteUnitsTextBlock.SetResourceReference(TextBlock.TextProperty, "Current_Unit");
			}
			else
			{
				// With torque as the source, both helpers are created with "Torque" as the last
				// argument and are appended after STOP_THRESHOLD_ABSOLUTE2, so the auxiliary list
				// ends with three entries.
				this.controlThresholdAbsoluteParameter = new toolmanager.Parameter.ToolNumberParameter(null, "CONTROL_THRESHOLD_ABSOLUTE", int.MinValue.ToString(), int.MaxValue.ToString(), string.Empty, "2", "0", "Torque");
				this.stopThresholdAbsoluteParameter = new toolmanager.Parameter.ToolNumberParameter(null, "STOP_THRESHOLD_ABSOLUTE", int.MinValue.ToString(), int.MaxValue.ToString(), string.Empty, "2", "0", "Torque");
				this.tool.auxiliaryParameter.Add(controlThresholdAbsoluteParameter);
				this.tool.auxiliaryParameter.Add(stopThresholdAbsoluteParameter);
			}

			// Angle and current helpers are created the same way as the force ones. Their values
			// are derived from the step limits further down.
			this.angleMaxLimitPercentParameter = new toolmanager.Parameter.ToolNumberParameter(null, "ANGLE_MAX_LIMIT_PERCENT", int.MinValue.ToString(), int.MaxValue.ToString(), string.Empty, "1", "0", "index");
			this.angleMinLimitPercentParameter = new toolmanager.Parameter.ToolNumberParameter(null, "ANGLE_MIN_LIMIT_PERCENT", int.MinValue.ToString(), int.MaxValue.ToString(), string.Empty, "1", "0", "index");
			this.currentMaxLimitPercentParameter = new toolmanager.Parameter.ToolNumberParameter(null, "CURRENT_MAX_LIMIT_PERCENT", int.MinValue.ToString(), int.MaxValue.ToString(), string.Empty, "1", "0", "index");
			this.currentMinLimitPercentParameter = new toolmanager.Parameter.ToolNumberParameter(null, "CURRENT_MIN_LIMIT_PERCENT", int.MinValue.ToString(), int.MaxValue.ToString(), string.Empty, "1", "0", "index");

			// The switch panel is only offered when TOOL_SHAPE_BITS equals 3; otherwise it is
			// collapsed and MSwitchTriggerState is 0. The state chosen here later sets the switch
			// power button, and a value of 3 also counts as an extra trigger in the AndButton sum.
			if (this.tool.getParameter("TOOLCONFIG", "TOOL_SHAPE_BITS").numberValue != 3)
			{
				this.MSwitchPanel.Visibility = Visibility.Collapsed;
				this.MSwitchTriggerState = 0;
			}
			else
			{
				this.MSwitchPanel.IsEnabled = true;
				// A fully opaque black mask (alpha 255) leaves the panel fully visible.
				this.MSwitchPanel.OpacityMask = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 0, 0, 0));
				this.MSwitchPowerButton.PowerIsOK = true;
				this.MSwitchTriggerState = 1;
			}

			// Trace output only: it reads MA but changes no state. The same line is repeated at
			// several points below.
			System.Diagnostics.Trace.WriteLine("MA: " + this.step.getGuiParameter("MA").numberValue);

			// When the torque source is current, the Mp, Ms, Mz and Muz panels and MrateExpander
			// are collapsed here. The current-source block near the end hides further controls.
			if (noTorqSource)
			{
				MpPanel.Visibility = Visibility.Collapsed;
				MsPanel.Visibility = Visibility.Collapsed;
				MzPanel.Visibility = Visibility.Collapsed;
				MuzPanel.Visibility = Visibility.Collapsed;
				MrateExpander.Visibility = Visibility.Collapsed;
			}

			// Opens the tab the caller asked for. The developer tab is always collapsed, though
			// its data grid is still fed below.
			StepPageTab.SelectedIndex = activeTab;
			DeveloperTabItem.Visibility = Visibility.Collapsed;

			// need this for the table in development tab page (read-only)
			DataContext = step.parameterDemo;

			// The step number is narrowed to byte for the neighbour search here and for the step 0
			// checks in the friction and break blocks.
			byte currentStepNumber = (byte)(this.step.getGuiParameter("OPT_STEP_NUMBER").numberValue);
			byte currentProgNumber = (byte)(this.step.getGuiParameter("OPT_PROG_NUMBER").numberValue);
			// Sentinels for the neighbour search: -1 means no active step before this one, and 6
			// means none after it. The loop covers step indexes 0 to 5.
			short lastClickableStep = -1;
			short nextClickableStep = 6;
			// Each of the six step entries (combo items 1 to 6; item 0 is left alone) is hidden
			// first. It is shown only if a PROGSTEP structure exists for this program and index
			// and its STEP_ACTIVE is 1. The loop also keeps the highest active index below the
			// current step and the lowest above it. Example: current step 2 with steps 0, 1, 2 and
			// 4 active gives lastClickableStep 1 and nextClickableStep 4, with items 1, 2, 3 and 5
			// visible.
			for (short i = 0; i < 6; i++)
			{
				((ComboBoxItem)IOBehaviorComboBox.Items[i + 1]).Visibility = Visibility.Collapsed;
				((ComboBoxItem)NIOBehaviorComboBox.Items[i + 1]).Visibility = Visibility.Collapsed;

                // Keys have the form PROGSTEP:program:index. The existence test comes first
                // because STEP_ACTIVE is then read through getParameter with the same key.
                if (tool.dataStructsHash["PROGSTEP:" + this.step.getGuiParameter("OPT_PROG_NUMBER").numberValue + ":" + i] != null)
				{
					if (tool.getParameter("PROGSTEP:" + this.step.getGuiParameter("OPT_PROG_NUMBER").numberValue + ":" + i, "STEP_ACTIVE").numberValue == 1)
					{
						// The current step itself meets neither condition, so it can appear as a
						// jump target in the combo boxes but is never a navigation neighbour.
						if (i < currentStepNumber && i > lastClickableStep)
						{
							lastClickableStep = i;
						}

						if (i > currentStepNumber && i < nextClickableStep)
						{
							nextClickableStep = i;
						}

						((ComboBoxItem)IOBehaviorComboBox.Items[i + 1]).Visibility = Visibility.Visible;
						((ComboBoxItem)NIOBehaviorComboBox.Items[i + 1]).Visibility = Visibility.Visible;
					}
				}
			}

			// Neighbour structures are looked up with the indexes found. When a sentinel is still
			// in place, the key ends in -1 or 6. The button states below test those sentinels
			// directly.
			this.previousStep = (toolmanager.Parameter.DataStruct)tool.dataStructsHash["PROGSTEP:" + this.step.getGuiParameter("OPT_PROG_NUMBER").numberValue + ":" + lastClickableStep];

			this.nextStep = (toolmanager.Parameter.DataStruct)tool.dataStructsHash["PROGSTEP:" + this.step.getGuiParameter("OPT_PROG_NUMBER").numberValue + ":" + nextClickableStep];

			// The previous button is enabled only when an active step with a lower index was
			// found.
			if (lastClickableStep != -1)
			{
				this.previousButton.IsEnabled = true;
			}
			else
			{
				this.previousButton.IsEnabled = false;
			}

			// The next button is enabled only when an active step with a higher index below 6 was
			// found.
			if (nextClickableStep != 6)
			{
				this.nextButton.IsEnabled = true;
			}
			else
			{
				this.nextButton.IsEnabled = false;
			}
			short newPointNumber;
			// When compareFWVersion against V2_2_5_27 returns zero or more, CalcDecPointPosition's
			// result is written to tempdecPointPosition of END_SPEED and END_SPEED_MIN.
			// updateTextBoxString then regenerates their text before the speed text boxes are
			// bound right after.
			if (this.tool.compareFWVersion(Parameter.Tool.V2_2_5_27) >= 0)
			{
				newPointNumber = (short)CalcDecPointPosition(tool);
				// test gui speeds and patch them if necessary
				((toolmanager.Parameter.ToolNumberParameter)(this.step.getGuiParameter("END_SPEED"))).tempdecPointPosition = newPointNumber;
				((toolmanager.Parameter.ToolNumberParameter)(this.step.getGuiParameter("END_SPEED_MIN"))).tempdecPointPosition = newPointNumber;
				((toolmanager.Parameter.ToolNumberParameter)(this.step.getGuiParameter("END_SPEED"))).updateTextBoxString();
				((toolmanager.Parameter.ToolNumberParameter)(this.step.getGuiParameter("END_SPEED_MIN"))).updateTextBoxString();
			}

			// legacy design
			this.StepNameTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("STEP_NAME").getBindigTextValue());
			// Text boxes use getBindigTextValue. Combo box indexes and check states use
			// getBindingNumberValue.
			this.TurnSpeed.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("END_SPEED").getBindigTextValue());
			this.TurnSpeedMin.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("END_SPEED_MIN").getBindigTextValue());
			this.ControlThrasholdValue.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("CONTROL_THRESHOLD").getBindingNumberValue());
			this.TurnDirectionComboBox.SetBinding(Selector.SelectedIndexProperty, this.step.getGuiParameter("DIRECTION").getBindingNumberValue());
			// The OK binding of END_SPEED becomes a background brush through CheckOkToBackground,
			// which gets the text box's current background as its parameter. The cast to Binding
			// is what allows the converter to be set on the BindingBase that getBindingOK returns.
			BindingBase bindingSpeedOK = this.step.getGuiParameter("END_SPEED").getBindingOK();
			((Binding)bindingSpeedOK).Converter = new toolmanager.Frontend.IXLELIN.CheckOkToBackground();
			((Binding)bindingSpeedOK).ConverterParameter = TurnSpeed.Background;
			TurnSpeed.SetBinding(Control.BackgroundProperty, bindingSpeedOK);
			// END_SPEED_MIN gets its own OK binding and converter instance, with TurnSpeed's
			// background as the parameter.
			BindingBase bindingSpeedMinOK = this.step.getGuiParameter("END_SPEED_MIN").getBindingOK();
			((Binding)bindingSpeedMinOK).Converter = new toolmanager.Frontend.IXLELIN.CheckOkToBackground();
			((Binding)bindingSpeedMinOK).ConverterParameter = TurnSpeed.Background;
			this.TurnSpeedMin.SetBinding(Control.BackgroundProperty, bindingSpeedMinOK);
			// This check box writes RESERVE_000_15, which also feeds the visibility of the two
			// absolute threshold panels below.
			this.ApplyCurTabValueCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("RESERVE_000_15").getBindingNumberValue());

			// The apply panel's visibility depends on the tool's CUR_TAB_PRESENT and on
			// UNSREW_PROGRAM of this program's PROGFLOW structure, combined by
			// applyCurTabToVisibility. Any exception, for example from a missing PROGFLOW entry,
			// is swallowed, and the panel keeps the Collapsed state set at the top.
			try
			{
				MultiBinding multiApplyCurTabValueBinding = new MultiBinding();
				multiApplyCurTabValueBinding.Bindings.Add(this.tool.getParameter("TOOLCONFIG", "CUR_TAB_PRESENT").getBindingNumberValue());
				multiApplyCurTabValueBinding.Bindings.Add(((toolmanager.Parameter.DataStruct)tool.dataStructsHash["PROGFLOW:" + this.step.getGuiParameter("OPT_PROG_NUMBER").numberValue]).getGuiParameter("UNSREW_PROGRAM").getBindingNumberValue());
				multiApplyCurTabValueBinding.Converter = new toolmanager.Frontend.CustomControls.applyCurTabToVisibility();
				this.ApplyCurTabValueStackPanel.SetBinding(UIElement.VisibilityProperty, multiApplyCurTabValueBinding);
			}
			catch
			{
			}

			// STOP_MODE and RESERVE07 together map to one combo box index in both directions.
			// PROG3, TORQBEE, IXLELIN, TORQUEFOX2, OPTIBLIND and PANASONIC tools use
			// StopModeToIndex; every other tool type uses StopModeToIndexMaxon.
			MultiBinding multiStopModeBinding = new MultiBinding();
			multiStopModeBinding.Mode = BindingMode.TwoWay;
			multiStopModeBinding.Bindings.Add(this.step.getGuiParameter("STOP_MODE").getBindingNumberValue());
			multiStopModeBinding.Bindings.Add(this.step.getGuiParameter("RESERVE07").getBindingNumberValue());
			if (this.tool.toolType == Parameter.TOOL_TYPE.PROG3
				|| this.tool.toolType == Parameter.TOOL_TYPE.TORQBEE
				||   this.tool.toolType == Parameter.TOOL_TYPE.IXLELIN
					|| this.tool.toolType == Parameter.TOOL_TYPE.TORQUEFOX2
                    || this.tool.toolType == Parameter.TOOL_TYPE.OPTIBLIND
					|| this.tool.toolType == Parameter.TOOL_TYPE.PANASONIC)
			{
				multiStopModeBinding.Converter = new StopModeToIndex();
			}
			else
			{
				multiStopModeBinding.Converter = new StopModeToIndexMaxon();
			}
			this.StopMethodComboBox.SetBinding(Selector.SelectedIndexProperty, multiStopModeBinding);

			// The two bits RESERVE_085_14 and RESERVE_085_15 are combined into one index for the
			// points combo box by OptiBlindCalcPointBitsToIndex.
			MultiBinding multiOptiBlindPointsBinding = new MultiBinding();
			multiOptiBlindPointsBinding.Bindings.Add(this.step.getGuiParameter("RESERVE_085_14").getBindingNumberValue());
			multiOptiBlindPointsBinding.Bindings.Add(this.step.getGuiParameter("RESERVE_085_15").getBindingNumberValue());
			multiOptiBlindPointsBinding.Converter = new OptiBlindCalcPointBitsToIndex();
			this.OptiBlindPointsComboBox.SetBinding(Selector.SelectedIndexProperty, multiOptiBlindPointsBinding);

			// legacy design
			if (this.tool.toolType == Parameter.TOOL_TYPE.OPTIBLIND)
			{
                // Only OPTIBLIND tools see the second optional tab, and only for them are the
                // sensor selection and quick riveting controls bound.
                this.Optional2TabItem.Visibility = Visibility.Visible;
				this.SensorSelectionComboBox.SetBinding(Selector.SelectedIndexProperty, this.step.getGuiParameter("SENSOR_SELECT").getBindingNumberValue());
				this.QuickRivCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("QUICK_RIV_ACTIVE").getBindingNumberValue());
			}
			else
			{
				this.Optional2TabItem.Visibility = Visibility.Collapsed;
			}

			// STOP_MODE drives the stop ramp panel here. It is bound again further down for
			// StopModeProperty and, at or above storeVersion, for the stop-at-end and wait-time
			// controls.
			Binding brStopMode = this.step.getGuiParameter("STOP_MODE").getBindingNumberValue();
			brStopMode.Converter = new StopModeToStopRampVisibility();
			this.StopRampStackPanel.SetBinding(UIElement.VisibilityProperty, brStopMode);

			// CONTROL_MODE is bound twice. Once it is bound plainly as the combo box index. The
			// second time it goes through ControlModeToVisibility, and that binding is shared by
			// the minimum speed and control threshold panels.
			Binding brControlMode = this.step.getGuiParameter("CONTROL_MODE").getBindingNumberValue();
			this.ControlMethodComboBox.SetBinding(Selector.SelectedIndexProperty, brControlMode);
			Binding brControlMode2 = this.step.getGuiParameter("CONTROL_MODE").getBindingNumberValue();
			brControlMode2.Converter = new ControlModeToVisibility();
			this.MinRpmPanel.SetBinding(UIElement.VisibilityProperty, brControlMode2);
			this.ControlThrasholdPanel.SetBinding(UIElement.VisibilityProperty, brControlMode2);
			// Each absolute threshold panel combines RESERVE_000_15 and CONTROL_MODE through
			// ControlModeToVisibility2. The converter parameter, 2 or 3, is the only thing that
			// tells the two panels apart.
			MultiBinding multiAbsoluteCtrOneLevelMulti = new MultiBinding();
			multiAbsoluteCtrOneLevelMulti.Bindings.Add(this.step.getGuiParameter("RESERVE_000_15").getBindingNumberValue());
			multiAbsoluteCtrOneLevelMulti.Bindings.Add(this.step.getGuiParameter("CONTROL_MODE").getBindingNumberValue());
			multiAbsoluteCtrOneLevelMulti.Converter = new ControlModeToVisibility2();
			multiAbsoluteCtrOneLevelMulti.ConverterParameter = 2;
			this.ControlThrasholdAbsoluteValueStackPanel1.SetBinding(UIElement.VisibilityProperty, multiAbsoluteCtrOneLevelMulti);
			MultiBinding multiAbsoluteCtrTwoLevelMulti = new MultiBinding();
			multiAbsoluteCtrTwoLevelMulti.Bindings.Add(this.step.getGuiParameter("RESERVE_000_15").getBindingNumberValue());
			multiAbsoluteCtrTwoLevelMulti.Bindings.Add(this.step.getGuiParameter("CONTROL_MODE").getBindingNumberValue());
			multiAbsoluteCtrTwoLevelMulti.Converter = new ControlModeToVisibility2();
			multiAbsoluteCtrTwoLevelMulti.ConverterParameter = 3;
			this.ControlThrasholdAbsoluteValueStackPanel2.SetBinding(UIElement.VisibilityProperty, multiAbsoluteCtrTwoLevelMulti);

			System.Diagnostics.Trace.WriteLine("MA: " + this.step.getGuiParameter("MA").numberValue);

			// legacy design

			this.MLimitHelper = this.step.getGuiParameter("VALUE_M_MAX").numberValue;
			// Together with the line above, the limit helpers get the current values here. The
			// bindings below then keep them following later changes of the four VALUE_..._MAX
			// parameters.
			this.WLimitHelper = this.step.getGuiParameter("VALUE_W_MAX").numberValue;
			this.TLimitHelper = this.step.getGuiParameter("VALUE_T_MAX").numberValue;
			this.ILimitHelper = this.step.getGuiParameter("VALUE_I_MAX").numberValue;

			this.SetBinding(MLimitHelperProperty, this.step.getGuiParameter("VALUE_M_MAX").getBindingNumberValue());
			this.SetBinding(WLimitHelperProperty, this.step.getGuiParameter("VALUE_W_MAX").getBindingNumberValue());
			this.SetBinding(TLimitHelperProperty, this.step.getGuiParameter("VALUE_T_MAX").getBindingNumberValue());
			this.SetBinding(ILimitHelperProperty, this.step.getGuiParameter("VALUE_I_MAX").getBindingNumberValue());


			// The IO behaviour index comes from LAST_STEP and NEXT_STEP_IO through
			// NextStepIOValueToIndex. The int result of comparing the tool version with
			// JumpIOJumpNIO is passed as the converter parameter.
			MultiBinding multiIOBinding = new MultiBinding();
			multiIOBinding.Bindings.Add(this.step.getGuiParameter("LAST_STEP").getBindingNumberValue());
			multiIOBinding.Bindings.Add(this.step.getGuiParameter("NEXT_STEP_IO").getBindingNumberValue());
			// 0z060- changed to support 6 steps
			multiIOBinding.ConverterParameter = this.tool.compareFWVersion(this.tool.JumpIOJumpNIO);
			multiIOBinding.Converter = new IXLELIN.NextStepIOValueToIndex();
			this.IOBehaviorComboBox.SetBinding(Selector.SelectedIndexProperty, multiIOBinding);

			// The NIO index is built from NIO_STATE and NEXT_STEP_NIO, without a version
			// parameter.
			MultiBinding multiNIOBinding = new MultiBinding();
			multiNIOBinding.Bindings.Add(this.step.getGuiParameter("NIO_STATE").getBindingNumberValue());
			multiNIOBinding.Bindings.Add(this.step.getGuiParameter("NEXT_STEP_NIO").getBindingNumberValue());
			multiNIOBinding.Converter = new IXLELIN.NextStepNIOValueToIndex();
			this.NIOBehaviorComboBox.SetBinding(Selector.SelectedIndexProperty, multiNIOBinding);

			this.AngleCorrectFactorTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("ANGLE_CORR_FACTOR").getBindigTextValue());

			this.CurrentIgnoreTimeTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("RESERVE04").getBindigTextValue());
			this.AngleCorrectTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("RESERVE08").getBindigTextValue());

			// START_ABORT_ALLOWED, START_ABORT_STEP and START_ABORT_EVALUATE map to a single combo
			// box index through StartAbortToIndex.
			MultiBinding multiStartAbortBinding = new MultiBinding();
			multiStartAbortBinding.Converter = new StartAbortToIndex();
			multiStartAbortBinding.Bindings.Add(this.step.getGuiParameter("START_ABORT_ALLOWED").getBindingNumberValue());
			multiStartAbortBinding.Bindings.Add(this.step.getGuiParameter("START_ABORT_STEP").getBindingNumberValue());
			multiStartAbortBinding.Bindings.Add(this.step.getGuiParameter("START_ABORT_EVALUATE").getBindingNumberValue());
			this.StartAbortComboBox.SetBinding(Selector.SelectedIndexProperty, multiStartAbortBinding);

			this.ScrewMethodTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("DIA_NAME").getBindigTextValue());
            // Shown one-based and set once, not bound: a stored OPT_STEP_NUMBER of 0 displays as
            // 1.
            this.StepNumberTextBox.Text = (this.step.getGuiParameter("OPT_STEP_NUMBER").numberValue + 1).ToString();
			// The grid gets step.parameterDemo through a path binding with the step as source, in
			// addition to the DataContext set earlier.
			Binding dummyDemoDataGridSource = new Binding("parameterDemo");
			dummyDemoDataGridSource.Source = this.step;
			this.dataGridStep.SetBinding(ItemsControl.ItemsSourceProperty, dummyDemoDataGridSource);

			// legacy design
			MultiBinding multiMsSource = new MultiBinding();
			// FIRST_OR_SECOND_EDGE and RESERVE form the switch combo index. RESERVE alone also
			// drives the clutch suppression check box.
			multiMsSource.Converter = new MSwitchToIndex();
			multiMsSource.Bindings.Add(this.step.getGuiParameter("FIRST_OR_SECOND_EDGE").getBindingNumberValue());
			multiMsSource.Bindings.Add(this.step.getGuiParameter("RESERVE").getBindingNumberValue());
			this.MSwitchComboBox.SetBinding(Selector.SelectedIndexProperty, multiMsSource);
			this.SupressClutchCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("RESERVE").getBindingNumberValue());

            // A missing PROGFLOW entry falls back to 0, so UNSREW_PROGRAM is only read when the
            // structure exists.
            toolmanager.Parameter.DataStruct progFlow = (toolmanager.Parameter.DataStruct)(tool.dataStructsHash["PROGFLOW:" + this.step.getGuiParameter("OPT_PROG_NUMBER").numberValue]);
            int unsrewProgram = (progFlow != null) ? progFlow.getGuiParameter("UNSREW_PROGRAM").numberValue : 0;
			// At the manufacturer runlevel, the switch combo box replaces the clutch text and
			// check box. At other runlevels the clutch text is shown, and the check box only when
			// UNSREW_PROGRAM is -1; a missing PROGFLOW entry (0) keeps it hidden.
			if (App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER)
			{
				this.MSwitchComboBox.Visibility = Visibility.Visible;
				this.ClutchTextBlock.Visibility = Visibility.Collapsed;
				this.SupressClutchCheckBox.Visibility = Visibility.Collapsed;
			}
			else
			{
				if (unsrewProgram == -1)
				{
					this.SupressClutchCheckBox.Visibility = Visibility.Visible;
				}
				else
				{
					this.SupressClutchCheckBox.Visibility = Visibility.Collapsed;
				}

				this.ClutchTextBlock.Visibility = Visibility.Visible;
				this.MSwitchComboBox.Visibility = Visibility.Collapsed;
			}

			// legacy design
			this.ScrewMethodTextBlock.SetBinding(TextBlock.TextProperty, this.step.getGuiParameter("DIA_NAME").getBindigTextValue());
			// VALUE_MS, VALUE_MA, VALUE_MO and VALUE_MU each feed three text boxes: a plain one, a
			// second one and a picture one. Each SetBinding gets its binding from a separate
			// getBindigTextValue call.
			this.MsTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MS").getBindigTextValue());
			this.MsTextBox1.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MS").getBindigTextValue());
			this.MsTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MS").getBindigTextValue());

			this.MpTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MA").getBindigTextValue());
			this.MpTextBox1.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MA").getBindigTextValue());
			this.MpTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MA").getBindigTextValue());

			this.MzTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MO").getBindigTextValue());
			this.MzTextBox1.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MO").getBindigTextValue());
			this.MzTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MO").getBindigTextValue());

			this.MuzTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MU").getBindigTextValue());
			this.MuzTextBox1.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MU").getBindigTextValue());
			this.MuzTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MU").getBindigTextValue());

			this.WpTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_WA").getBindigTextValue());
			this.WpTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_WA").getBindigTextValue());

			this.WzTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_WO").getBindigTextValue());
			this.WzTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_WO").getBindigTextValue());

			this.WmaxTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_W_MAX").getBindigTextValue());
			this.WminTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_W_MIN").getBindigTextValue());

			this.GpTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_GDP").getBindigTextValue());

			this.IpTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_IA").getBindigTextValue());
			this.IpTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_IA").getBindigTextValue());

			this.IzTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_IO").getBindigTextValue());
			this.IzTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_IO").getBindigTextValue());

			this.TzTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_TO").getBindigTextValue());
			this.TzTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_TO").getBindigTextValue());

			this.TpTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_TA").getBindigTextValue());
			this.TpTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_TA").getBindigTextValue());

			this.TmaxTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_T_MAX").getBindigTextValue());
			this.TmaxTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_T_MAX").getBindigTextValue());
			this.TminTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_T_MIN").getBindigTextValue());
			this.TminTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_T_MIN").getBindigTextValue());

			this.MmaxTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_M_MAX").getBindigTextValue());
			this.MminTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_M_MIN").getBindigTextValue());

			this.ImaxTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_I_MAX").getBindigTextValue());
			this.IminTextBoxPic.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_I_MIN").getBindigTextValue());

			// Percent limits are derived from the set value: the limit's deviation from VALUE_MA,
			// times 1000, divided by VALUE_MA and rounded, with the sign flipped for the minimum.
			// Example: VALUE_MA 200, VALUE_M_MIN 180 and VALUE_M_MAX 230 give 100 and 150. When
			// VALUE_MA is 0 the division is skipped, and both helpers keep the values they were
			// constructed with.
			int MASoll = this.step.getGuiParameter("VALUE_MA").numberValue;
			int MMin = this.step.getGuiParameter("VALUE_M_MIN").numberValue;
			int MMax = this.step.getGuiParameter("VALUE_M_MAX").numberValue;
			if (MASoll != 0)
			{
				forceMinLimitPercentParameter.numberValue = -(int)Math.Round((MMin - MASoll) * 1000.0 / MASoll);
			}
			if (MASoll != 0)
			{
				forceMaxLimitPercentParameter.numberValue = (int)Math.Round((MMax - MASoll) * 1000.0 / MASoll);
			}

			// The percent thresholds come straight from CONTROL_THRESHOLD and HALT_FORCE_PERCENT;
			// only the limits need the derived helpers.
			this.SetBinding(controlThresHoldPercentProperty, this.step.getGuiParameter("CONTROL_THRESHOLD").getBindingNumberValue());
			this.SetBinding(stopThresHoldPercentProperty, this.step.getGuiParameter("HALT_FORCE_PERCENT").getBindingNumberValue());

            // echoPropertyChange is raised before this block of percent and absolute bindings and
            // lowered after it, so it is nonzero exactly while they are attached. The angle and
            // current blocks are wrapped the same way, and every increment must keep its matching
            // decrement.
            echoPropertyChange++;
			this.SetBinding(forceLimitMinPercentProperty, this.forceMinLimitPercentParameter.getBindingNumberValue());
			this.SetBinding(forceLimitMaxPercentProperty, this.forceMaxLimitPercentParameter.getBindingNumberValue());
			this.SetBinding(controlThresHoldAbsoluteProperty, controlThresholdAbsoluteParameter.getBindingNumberValue());
			this.SetBinding(stopThresHoldAbsoluteProperty, stopThresholdAbsoluteParameter.getBindingNumberValue());
			this.SetBinding(forceLimitMinAbsoluteProperty, this.step.getGuiParameter("VALUE_M_MIN").getBindingNumberValue());
			this.SetBinding(forceLimitMaxAbsoluteProperty, this.step.getGuiParameter("VALUE_M_MAX").getBindingNumberValue());
			this.SetBinding(forceSetProperty, this.step.getGuiParameter("VALUE_MA").getBindingNumberValue());

            // The percent text boxes show the helper parameters, so typing into them changes the
            // helpers through these bindings rather than the step's limit values.
            this.MminPercentTextBox.SetBinding(TextBox.TextProperty, forceMinLimitPercentParameter.getBindigTextValue());
            this.MmaxPercentTextBox.SetBinding(TextBox.TextProperty, forceMaxLimitPercentParameter.getBindigTextValue());
            this.MminPercentTextBox1.SetBinding(TextBox.TextProperty, forceMinLimitPercentParameter.getBindigTextValue());
            this.MmaxPercentTextBox1.SetBinding(TextBox.TextProperty, forceMaxLimitPercentParameter.getBindigTextValue());

			this.MmaxTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_M_MAX").getBindigTextValue());
			this.MminTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_M_MIN").getBindigTextValue());
			this.MmaxTextBox1.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_M_MAX").getBindigTextValue());
			this.MminTextBox1.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_M_MIN").getBindigTextValue());

			// The absolute threshold texts are text blocks bound to the helpers created at the
			// top, whose last constructor argument depends on the torque source.
			ControlThrasholdAbsoluteValueTextBlock.SetBinding(TextBlock.TextProperty, controlThresholdAbsoluteParameter.getBindigTextValue());
			StopThresholdAbsoluteValueTextBlock.SetBinding(TextBlock.TextProperty, stopThresholdAbsoluteParameter.getBindigTextValue());

            echoPropertyChange--;

			// Angle percentages use the same formula with VALUE_WA, VALUE_W_MIN and VALUE_W_MAX. A
			// zero VALUE_WA leaves both helpers unchanged.
			int WASoll = this.step.getGuiParameter("VALUE_WA").numberValue;
			int WMin = this.step.getGuiParameter("VALUE_W_MIN").numberValue;
			int WMax = this.step.getGuiParameter("VALUE_W_MAX").numberValue;
			if (WASoll != 0)
			{
				angleMinLimitPercentParameter.numberValue = -(int)Math.Round((WMin - WASoll) * 1000.0 / WASoll);
			}
			if (WASoll != 0)
			{
				angleMaxLimitPercentParameter.numberValue = (int)Math.Round((WMax - WASoll) * 1000.0 / WASoll);
			}

            echoPropertyChange++;

			this.SetBinding(angleLimitMinPercentProperty, this.angleMinLimitPercentParameter.getBindingNumberValue());
			this.SetBinding(angleLimitMaxPercentProperty, this.angleMaxLimitPercentParameter.getBindingNumberValue());
			this.SetBinding(angleLimitMinAbsoluteProperty, this.step.getGuiParameter("VALUE_W_MIN").getBindingNumberValue());
			this.SetBinding(angleLimitMaxAbsoluteProperty, this.step.getGuiParameter("VALUE_W_MAX").getBindingNumberValue());
			this.SetBinding(angleSetProperty, this.step.getGuiParameter("VALUE_WA").getBindingNumberValue());
			// The second control threshold helper is bound inside this angle block, and so is its
			// text block below.
			this.SetBinding(controlThresHoldAbsoluteProperty2, controlThresholdAbsoluteParameter2.getBindingNumberValue());

            this.WminPercentTextBox.SetBinding(TextBox.TextProperty, angleMinLimitPercentParameter.getBindigTextValue());
			this.WmaxPercentTextBox.SetBinding(TextBox.TextProperty, angleMaxLimitPercentParameter.getBindigTextValue());

			this.WmaxTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_W_MAX").getBindigTextValue());
			this.WminTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_W_MIN").getBindigTextValue());

			ControlThrasholdAbsoluteValueTextBlock2.SetBinding(TextBlock.TextProperty, controlThresholdAbsoluteParameter2.getBindigTextValue());



			echoPropertyChange--;


			// Current percentages use VALUE_IA as the base. Example: VALUE_IA 50, VALUE_I_MIN 45
			// and VALUE_I_MAX 55 give 100 for both helpers.
			int CISoll = this.step.getGuiParameter("VALUE_IA").numberValue;
			int IMin = this.step.getGuiParameter("VALUE_I_MIN").numberValue;
			int IMax = this.step.getGuiParameter("VALUE_I_MAX").numberValue;
			if (CISoll != 0)
			{
				currentMinLimitPercentParameter.numberValue = -(int)Math.Round((IMin - CISoll) * 1000.0 / CISoll);
			}
			if (CISoll != 0)
			{
				currentMaxLimitPercentParameter.numberValue = (int)Math.Round((IMax - CISoll) * 1000.0 / CISoll);
			}

            echoPropertyChange++;
			this.SetBinding(currentLimitMinPercentProperty, this.currentMinLimitPercentParameter.getBindingNumberValue());
			this.SetBinding(currentLimitMaxPercentProperty, this.currentMaxLimitPercentParameter.getBindingNumberValue());
			this.SetBinding(currentLimitMinAbsoluteProperty, this.step.getGuiParameter("VALUE_I_MIN").getBindingNumberValue());
			this.SetBinding(currentLimitMaxAbsoluteProperty, this.step.getGuiParameter("VALUE_I_MAX").getBindingNumberValue());
			this.SetBinding(currentSetProperty, this.step.getGuiParameter("VALUE_IA").getBindingNumberValue());


			this.IminPercentTextBox.SetBinding(TextBox.TextProperty, this.currentMinLimitPercentParameter.getBindigTextValue());
			this.ImaxPercentTextBox.SetBinding(TextBox.TextProperty, this.currentMaxLimitPercentParameter.getBindigTextValue());

			this.ImaxTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_I_MAX").getBindigTextValue());
			this.IminTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_I_MIN").getBindigTextValue());

			this.IminPercentTextBox.SetBinding(TextBox.TextProperty, this.currentMinLimitPercentParameter.getBindigTextValue());
			this.ImaxPercentTextBox.SetBinding(TextBox.TextProperty, this.currentMaxLimitPercentParameter.getBindigTextValue());

            echoPropertyChange--;

			// legacy design
			this.GmaxTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_G_MAX").getBindigTextValue());
			// Gradient limits, averaging values, chord angle and gyro control are plain text or
			// check bindings without converters.
			this.GminTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_G_MIN").getBindigTextValue());
			this.TorqueAverageTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_FD").getBindigTextValue());
			this.ChordAngleTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_SH").getBindigTextValue());
			this.GradientAverageTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("RESERVE06").getBindigTextValue());
			this.GyroActiveCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("GYRO_CTRL").getBindingNumberValue());

			this.WaitingTimeTextBox.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("HALT_TIME").getBindigTextValue());


			// start of percent stuff

			Binding brPercentActive = new Binding("PowerIsOn");
			// Each percent-active property is bound one way from a percent button's PowerIsOn; the
			// source is the button, not a step parameter.
			brPercentActive.Source = PercentButton;
			this.SetBinding(percentActiveProperty, brPercentActive);
			Binding brPercentActive1 = new Binding("PowerIsOn");
			brPercentActive1.Source = PercentButton1;
			this.SetBinding(percentActiveProperty1, brPercentActive1);
			Binding brPercentAngleActive = new Binding("PowerIsOn");
			brPercentAngleActive.Source = PercentAngleButton;
			this.SetBinding(percentAngleActiveProperty, brPercentAngleActive);
			Binding brPercentCurrentActive = new Binding("PowerIsOn");
			brPercentCurrentActive.Source = PercentCurrentButton;
			this.SetBinding(percentCurrentActiveProperty, brPercentCurrentActive);

			// end of percent stuff



			this.MSwitchPowerButton.PowerIsOn = (this.MSwitchTriggerState == 1 ? true : false);

			// legacy
			Binding brMA = this.step.getGuiParameter("MA").getBindingNumberValue();
			// Trigger flags are bound two way, so toggling a power button writes the step
			// parameter. One binding instance serves both buttons of a pair.
			brMA.Mode = BindingMode.TwoWay;
			this.MpPowerButton.SetBinding(PowerButton.PowerIsOnProperty, brMA);
			this.MpPowerButton1.SetBinding(PowerButton.PowerIsOnProperty, brMA);

			Binding brMS = this.step.getGuiParameter("MS").getBindingNumberValue();
			brMS.Mode = BindingMode.TwoWay;
			this.MsPowerButton.SetBinding(PowerButton.PowerIsOnProperty, brMS);
			this.MsPowerButton1.SetBinding(PowerButton.PowerIsOnProperty, brMS);

			Binding brMO = this.step.getGuiParameter("MO").getBindingNumberValue();
			brMO.Mode = BindingMode.TwoWay;
			this.MzPowerButton.SetBinding(PowerButton.PowerIsOnProperty, brMO);
			this.MzPowerButton1.SetBinding(PowerButton.PowerIsOnProperty, brMO);

			Binding brMU = this.step.getGuiParameter("MU").getBindingNumberValue();
			brMU.Mode = BindingMode.TwoWay;
			this.MuzPowerButton.SetBinding(PowerButton.PowerIsOnProperty, brMU);
			this.MuzPowerButton1.SetBinding(PowerButton.PowerIsOnProperty, brMU);

			Binding brWA = this.step.getGuiParameter("WA").getBindingNumberValue();
			brWA.Mode = BindingMode.TwoWay;
			this.WpPowerButton.SetBinding(PowerButton.PowerIsOnProperty, brWA);

			Binding brWO = this.step.getGuiParameter("WO").getBindingNumberValue();
			brWO.Mode = BindingMode.TwoWay;
			this.WzPowerButton.SetBinding(PowerButton.PowerIsOnProperty, brWO);

			Binding brIA = this.step.getGuiParameter("IA").getBindingNumberValue();
			brIA.Mode = BindingMode.TwoWay;
			this.IpPowerButton.SetBinding(PowerButton.PowerIsOnProperty, brIA);

			Binding brIO = this.step.getGuiParameter("IO").getBindingNumberValue();
			brIO.Mode = BindingMode.TwoWay;
			this.IzPowerButton.SetBinding(PowerButton.PowerIsOnProperty, brIO);

			Binding brGA = this.step.getGuiParameter("GA").getBindingNumberValue();
			brGA.Mode = BindingMode.TwoWay;
			this.GpPowerButton.SetBinding(PowerButton.PowerIsOnProperty, brGA);

			Binding brTO = this.step.getGuiParameter("TO").getBindingNumberValue();
			brTO.Mode = BindingMode.TwoWay;
			this.TzPowerButton.SetBinding(PowerButton.PowerIsOnProperty, brTO);

			Binding brTA = this.step.getGuiParameter("TA").getBindingNumberValue();
			brTA.Mode = BindingMode.TwoWay;
			this.TpPowerButton.SetBinding(PowerButton.PowerIsOnProperty, brTA);

			// The M_MAX, W_MAX, I_MAX, G_MAX and T_MAX flags drive their power buttons two way in
			// the same manner.
			Binding brMIS = this.step.getGuiParameter("M_MAX").getBindingNumberValue();
			brMIS.Mode = BindingMode.TwoWay;
			this.MisPowerButton.SetBinding(PowerButton.PowerIsOnProperty, brMIS);
			this.MisPowerButton1.SetBinding(PowerButton.PowerIsOnProperty, brMIS);

			Binding brWIS = this.step.getGuiParameter("W_MAX").getBindingNumberValue();
			brWIS.Mode = BindingMode.TwoWay;
			this.WisPowerButton.SetBinding(PowerButton.PowerIsOnProperty, brWIS);

			Binding brIIS = this.step.getGuiParameter("I_MAX").getBindingNumberValue();
			brIIS.Mode = BindingMode.TwoWay;
			this.IisPowerButton.SetBinding(PowerButton.PowerIsOnProperty, brIIS);

			Binding brGIS = this.step.getGuiParameter("G_MAX").getBindingNumberValue();
			brGIS.Mode = BindingMode.TwoWay;
			this.GisPowerButton.SetBinding(PowerButton.PowerIsOnProperty, brGIS);

			Binding brTIS = this.step.getGuiParameter("T_MAX").getBindingNumberValue();
			brTIS.Mode = BindingMode.TwoWay;
			this.TisPowerButton.SetBinding(PowerButton.PowerIsOnProperty, brTIS);


			// RESERVE_085_12 is shared two way by four method buttons.
			Binding brMethod = this.step.getGuiParameter("RESERVE_085_12").getBindingNumberValue();
			brMethod.Mode = BindingMode.TwoWay;
			this.MethodButton.SetBinding(MethodButton.PowerIsOnProperty, brMethod);
			this.MethodButton1.SetBinding(MethodButton.PowerIsOnProperty, brMethod);
			this.MethodButton2.SetBinding(MethodButton.PowerIsOnProperty, brMethod);
			this.MethodButton3.SetBinding(MethodButton.PowerIsOnProperty, brMethod);

			System.Diagnostics.Trace.WriteLine("MA: " + this.step.getGuiParameter("MA").numberValue);

			// The AndButton starts on when more than one trigger is active. The MA, WA, IA, GA and
			// TA flags are summed, plus 1 when TOOL_SHAPE_BITS is 3. Example: MA 1 and WA 1 give
			// 2, so it is on; MA 1 alone on a tool with other shape bits gives 1, so it is off.
			// The result is set once, and multipleTriggers then follows the button, not the flags.
			if (this.step.getGuiParameter("MA").numberValue + this.step.getGuiParameter("WA").numberValue + this.step.getGuiParameter("IA").numberValue + this.step.getGuiParameter("GA").numberValue + this.step.getGuiParameter("TA").numberValue + (this.tool.getParameter("TOOLCONFIG", "TOOL_SHAPE_BITS").numberValue == 3 ? 1 : 0) > 1)
			{
				this.AndButton.PowerIsOn = true;
			}
			else
			{
				this.AndButton.PowerIsOn = false;
			}

			Binding brAnd = new Binding("PowerIsOn");
			brAnd.Source = this.AndButton;
			this.SetBinding(multipleTriggersProperty, brAnd);

			// UnscrewModeState combines the MA and MS flags with VALUE_MA and VALUE_MS through
			// ValuesToUnscrewMode.
			MultiBinding multiUnscrewModeState = new MultiBinding();
			multiUnscrewModeState.Bindings.Add(this.step.getGuiParameter("MA").getBindingNumberValue());
			multiUnscrewModeState.Bindings.Add(this.step.getGuiParameter("MS").getBindingNumberValue());
			multiUnscrewModeState.Bindings.Add(this.step.getGuiParameter("VALUE_MA").getBindingNumberValue());
			multiUnscrewModeState.Bindings.Add(this.step.getGuiParameter("VALUE_MS").getBindingNumberValue());
			multiUnscrewModeState.Converter = new IXLELIN.ValuesToUnscrewMode();
			this.SetBinding(UnscrewModeStateProperty, multiUnscrewModeState);

			// The following bindings copy step flags into the page's own dependency properties,
			// one property per parameter, with no converter.
			Binding brMsEdgeLogic = this.step.getGuiParameter("FIRST_OR_SECOND_EDGE").getBindingNumberValue();
			this.SetBinding(MSwitchEdgeStateProperty, brMsEdgeLogic);

			Binding brMsIgnLogic = this.step.getGuiParameter("RESERVE").getBindingNumberValue();
			this.SetBinding(MSwitchIgnoreStateProperty, brMsIgnLogic);

			Binding brMATrigger = this.step.getGuiParameter("MA").getBindingNumberValue();
			this.SetBinding(MATriggerStateProperty, brMATrigger);
			Binding brMOTrigger = this.step.getGuiParameter("MO").getBindingNumberValue();
			this.SetBinding(MOTriggerStateProperty, brMOTrigger);
			Binding brMUTrigger = this.step.getGuiParameter("MU").getBindingNumberValue();
			this.SetBinding(MUTriggerStateProperty, brMUTrigger);
			Binding brIOTrigger = this.step.getGuiParameter("IO").getBindingNumberValue();
			this.SetBinding(IOTriggerStateProperty, brIOTrigger);
			Binding brIATrigger = this.step.getGuiParameter("IA").getBindingNumberValue();
			this.SetBinding(IATriggerStateProperty, brIATrigger);
			Binding brTOTrigger = this.step.getGuiParameter("TO").getBindingNumberValue();
			this.SetBinding(TOTriggerStateProperty, brTOTrigger);
			Binding brTATrigger = this.step.getGuiParameter("TA").getBindingNumberValue();
			this.SetBinding(TATriggerStateProperty, brTATrigger);
			Binding brWATrigger = this.step.getGuiParameter("WA").getBindingNumberValue();
			this.SetBinding(WATriggerStateProperty, brWATrigger);
			Binding brWOTrigger = this.step.getGuiParameter("WO").getBindingNumberValue();
			this.SetBinding(WOTriggerStateProperty, brWOTrigger);
			Binding brGATrigger = this.step.getGuiParameter("GA").getBindingNumberValue();
			this.SetBinding(GATriggerStateProperty, brGATrigger);

			System.Diagnostics.Trace.WriteLine("MA: " + this.step.getGuiParameter("MA").numberValue);

			Binding brMIsMax = this.step.getGuiParameter("M_MAX").getBindingNumberValue();
			this.SetBinding(MisRateStateProperty, brMIsMax);
			Binding brWIsMax = this.step.getGuiParameter("W_MAX").getBindingNumberValue();
			this.SetBinding(WisRateStateProperty, brWIsMax);
			Binding brIIsMax = this.step.getGuiParameter("I_MAX").getBindingNumberValue();
			this.SetBinding(IisRateStateProperty, brIIsMax);
			Binding brGIsMax = this.step.getGuiParameter("G_MAX").getBindingNumberValue();
			this.SetBinding(GisRateStateProperty, brGIsMax);
			Binding brTIsMax = this.step.getGuiParameter("T_MAX").getBindingNumberValue();
			this.SetBinding(TisRateStateProperty, brTIsMax);
			Binding brMSTrigger = this.step.getGuiParameter("MS").getBindingNumberValue();
			this.SetBinding(MSTriggerStateProperty, brMSTrigger);

			Binding brStopMode2 = this.step.getGuiParameter("STOP_MODE").getBindingNumberValue();
			this.SetBinding(StopModeProperty, brStopMode2);

			Binding brEnableW1 = this.step.getGuiParameter("ENABLE_W1").getBindingNumberValue();
			this.SetBinding(Enable_W1_Property, brEnableW1);

			Binding brEnableW2 = this.step.getGuiParameter("ENABLE_W2").getBindingNumberValue();
			this.SetBinding(Enable_W2_Property, brEnableW2);

			Binding brEnableUpperW3 = this.step.getGuiParameter("ENABLE_UPPER_W3").getBindingNumberValue();
			this.SetBinding(Enable_Upper_W3_Property, brEnableUpperW3);

			Binding brEnableLowerW3 = this.step.getGuiParameter("ENABLE_LOWER_W3").getBindingNumberValue();
			this.SetBinding(Enable_Lower_W3_Property, brEnableLowerW3);

			// The force speed item's visibility follows MA through NumberToVisibility(false). A
			// separate binding ties its enabled state to MA without a converter. The angle speed
			// item does the same with WA.
			Binding brForceSpeedVis = this.step.getGuiParameter("MA").getBindingNumberValue();
			brForceSpeedVis.Converter = new NumberToVisibility(false);
			this.ControlModeItemForceSpeed.SetBinding(UIElement.VisibilityProperty, brForceSpeedVis);

			Binding brForceSpeedEnable = this.step.getGuiParameter("MA").getBindingNumberValue();
			this.ControlModeItemForceSpeed.SetBinding(UIElement.IsEnabledProperty, brForceSpeedEnable);

			Binding brAngleSpeedVis = this.step.getGuiParameter("WA").getBindingNumberValue();
			brAngleSpeedVis.Converter = new NumberToVisibility(false);
			this.ControlModeItemAngleSpeed.SetBinding(UIElement.VisibilityProperty, brAngleSpeedVis);

			Binding brAngleSpeedEnable = this.step.getGuiParameter("WA").getBindingNumberValue();
			this.ControlModeItemAngleSpeed.SetBinding(UIElement.IsEnabledProperty, brAngleSpeedEnable);

			// Both MTP check boxes and both pairs of MDP and MTP text boxes bind the same
			// parameters. The tool type block further down decides which variant of each pair is
			// visible.
			this.MDI_Checkbox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("MTP").getBindingNumberValue());
			this.MDI_CheckboxMDI.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("MTP").getBindingNumberValue());

			this.MDPForce.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MDP").getBindigTextValue());
			this.MTPForce.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MTP").getBindigTextValue());

			this.MDPForceMDI.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MDP").getBindigTextValue());
			this.MTPForceMDI.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("VALUE_MTP").getBindigTextValue());

			// MTPParameterStackPanel's visibility follows MTP through valueToVisibility. Below
			// releaseProgramsVersion, assigning Visibility directly further down replaces this
			// binding.
			Binding brMTPIsActive = this.step.getGuiParameter("MTP").getBindingNumberValue();
			brMTPIsActive.Converter = new toolmanager.Frontend.CustomControls.valueToVisibility();
			this.MTPParameterStackPanel.SetBinding(UIElement.VisibilityProperty, brMTPIsActive);


			this.StartRamp.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("START_RAMP").getBindigTextValue());
			this.StopRamp.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("STOP_RAMP").getBindigTextValue());
			this.StopRampForce.SetBinding(TextBox.TextProperty, this.step.getGuiParameter("HALT_FORCE_PERCENT").getBindigTextValue());

			System.Diagnostics.Trace.WriteLine("MA: " + this.step.getGuiParameter("MA").numberValue);
			// Friction controls are set up only when compareFWVersion against frictionVersion
			// returns zero or more. MEAS_FRICTION and APPLY_FRICTION are both cleared when both
			// are 1, before the check boxes are bound, so the controls never start with both set.
			if (this.tool.compareFWVersion(this.tool.frictionVersion) >= 0)
			{
				if(this.step.getGuiParameter("MEAS_FRICTION").numberValue==1 && this.step.getGuiParameter("APPLY_FRICTION").numberValue==1)
				{ // to change out-of-range-errors from belonging program (display does set min/max if value is out of range, but it's still there on usage, so better to revert before used to stop value changed messages!)
					this.step.getGuiParameter("MEAS_FRICTION").numberValue = 0;
					this.step.getGuiParameter("APPLY_FRICTION").numberValue = 0;
				}
				this.FrictionValueCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("MEAS_FRICTION").getBindingNumberValue());
				this.AddFrictionValueCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("APPLY_FRICTION").getBindingNumberValue());
				this.FrictionSelectionComboBox.SetBinding(Selector.SelectedIndexProperty, this.step.getGuiParameter("MEAS_FRICTION_METHOD").getBindingNumberValue());
				// FrictionValueCheckBox's visibility follows APPLY_FRICTION with parameter false,
				// and the selection panel's follows MEAS_FRICTION with parameter true, so each
				// friction control depends on the other flag.
				Binding brEnableFrictionVis = this.step.getGuiParameter("APPLY_FRICTION").getBindingNumberValue();
				brEnableFrictionVis.Converter = new toolmanager.Frontend.CustomControls.valueToVisibility();
				brEnableFrictionVis.ConverterParameter = false;
				this.FrictionValueCheckBox.SetBinding(UIElement.VisibilityProperty, brEnableFrictionVis);
				// if not the first step - add friction activation-checkbox -> visible
				if (currentStepNumber != 0)
				{
					// After the first step, the add-friction check box depends on MEAS_FRICTION
					// and the display mode panel on APPLY_FRICTION. Step 0 instead has
					// APPLY_FRICTION forced to 0 and both controls collapsed.
					Binding brEnableSecondFrictionVis = this.step.getGuiParameter("MEAS_FRICTION").getBindingNumberValue();
					brEnableSecondFrictionVis.Converter = new toolmanager.Frontend.CustomControls.valueToVisibility();
					brEnableSecondFrictionVis.ConverterParameter = false;
					this.AddFrictionValueCheckBox.SetBinding(UIElement.VisibilityProperty, brEnableSecondFrictionVis);

					Binding brEnableFrictionViewModeVis = this.step.getGuiParameter("APPLY_FRICTION").getBindingNumberValue();
					brEnableFrictionViewModeVis.Converter = new toolmanager.Frontend.CustomControls.valueToVisibility();
					brEnableFrictionViewModeVis.ConverterParameter = true;
					this.FrictionViewModeSelectionStackPanel.SetBinding(UIElement.VisibilityProperty, brEnableFrictionViewModeVis);
					this.FrictionViewModeSelectionComboBox.SetBinding(ComboBox.SelectedIndexProperty, this.step.getGuiParameter("FRICTION_DISPLAY_MODE").getBindingNumberValue());
				}
				else
				{
					this.step.getGuiParameter("APPLY_FRICTION").numberValue = 0;
					this.AddFrictionValueCheckBox.Visibility = Visibility.Collapsed;
					this.FrictionViewModeSelectionStackPanel.Visibility = Visibility.Collapsed;
				}

				Binding brEnableFrictionSelectionVis = this.step.getGuiParameter("MEAS_FRICTION").getBindingNumberValue();
				brEnableFrictionSelectionVis.Converter = new toolmanager.Frontend.CustomControls.valueToVisibility();
				brEnableFrictionSelectionVis.ConverterParameter = true;
				this.FrictionSelectionStackPanel.SetBinding(UIElement.VisibilityProperty, brEnableFrictionSelectionVis);
			}
			else
			{
				// Below frictionVersion, all four friction parameters are zeroed. The check boxes
				// are disabled, and the two panels are hidden; Hidden keeps their layout space.
				this.step.getGuiParameter("MEAS_FRICTION").numberValue = 0;
				this.step.getGuiParameter("APPLY_FRICTION").numberValue = 0;
				this.step.getGuiParameter("MEAS_FRICTION_METHOD").numberValue = 0;
				this.step.getGuiParameter("FRICTION_DISPLAY_MODE").numberValue = 0;

				this.FrictionValueCheckBox.IsEnabled = false;
				this.AddFrictionValueCheckBox.IsEnabled = false;
				this.FrictionSelectionStackPanel.Visibility = Visibility.Hidden;
				this.FrictionViewModeSelectionStackPanel.Visibility = Visibility.Hidden;
			}

			// Both break check boxes write STEP_WITH_BREAK. The version block below leaves at most
			// one of them visible.
			this.stopAtBeginCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("STEP_WITH_BREAK").getBindingNumberValue());
			this.stopAtEndCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("STEP_WITH_BREAK").getBindingNumberValue());
            this.ignoreStepCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("IGNORE_STEP").getBindingNumberValue());

			// start section for new tool setting
			this.pageLabel = "Step_Nav_Element_Label";
			Binding stepNumberBinding = this.step.getGuiParameter("OPT_STEP_NUMBER").getBindingNumberValue();
			stepNumberBinding.Converter = new IXLELIN.StepPage.stepNumberTostepNumberConv();
			this.SetBinding(elementNumberProperty, stepNumberBinding);
			//end section

			// Version based settings
			if (this.tool.compareFWVersion(Parameter.Tool.storeVersion) >= 0)
			{
				// At or above storeVersion, the stop-at-begin box is collapsed, and the
				// stop-at-end box and wait time panel follow STOP_MODE through
				// StopModeToVisibility. Below it, the stop-at-end box is collapsed; on step 0,
				// STEP_WITH_BREAK is also cleared and the begin box hidden.
				this.stopAtBeginCheckBox.Visibility = Visibility.Collapsed;
				Binding brStopMode3 = this.step.getGuiParameter("STOP_MODE").getBindingNumberValue();
				brStopMode3.Converter = new StopModeToVisibility();
				this.stopAtEndCheckBox.SetBinding(UIElement.VisibilityProperty, brStopMode3);
				this.WaitTimeStackPanel.SetBinding(UIElement.VisibilityProperty, brStopMode3);
			}
			else
			{
				this.stopAtEndCheckBox.Visibility = Visibility.Collapsed;
				if (currentStepNumber == 0)
				{
					this.step.getGuiParameter("STEP_WITH_BREAK").numberValue = 0;
					this.stopAtBeginCheckBox.Visibility = Visibility.Collapsed;
				}
			}

			// Below releaseProgramsVersion, both MTP check boxes are disabled and the MTP panel is
			// collapsed.
			if (tool.compareFWVersion(tool.releaseProgramsVersion) < 0)
			{
				this.MDI_Checkbox.IsEnabled = false;
				this.MDI_CheckboxMDI.IsEnabled = false;
				this.MTPParameterStackPanel.Visibility = Visibility.Collapsed;
			}
			// Below openLoopVersion, the open loop control mode item and the current ignore time
			// panel are disabled and collapsed.
			if (tool.compareFWVersion(tool.openLoopVersion) < 0)
			{
				this.ControlModeItemOpenLoop.IsEnabled = false;
				this.ControlModeItemOpenLoop.Visibility = Visibility.Collapsed;
				this.CurrentIgnoreTimeStackPanel.IsEnabled = false;
				this.CurrentIgnoreTimeStackPanel.Visibility = Visibility.Collapsed;
			}

			// calcType derives a type string from the TOOL_TYPE text. On any exception the string
			// stays empty, which matches none of the L, SO, SOP, EC or EC2 branches and selects
			// the MDI-suffixed variants below.
			string type = "";
			try
			{
				type = ToolInfo.calcType(this.tool.getParameter("TOOLCONFIG", "TOOL_TYPE").textValue);
			}
			catch
			{
			}

			// Only TORQBEE and PANASONIC tools below the manufacturer runlevel are affected. Type
			// L hides the most: the behaviour panel, gradient expanders, gradient options and
			// measure window tab are collapsed, while the MDI and friction panels are hidden but
			// keep their space.
			if (this.tool.toolType == Parameter.TOOL_TYPE.TORQBEE ||
				this.tool.toolType == Parameter.TOOL_TYPE.PANASONIC)
			{
				if (type == "L" && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
				{
					this.Behaviour2StackPanel.Visibility = Visibility.Collapsed;
					this.GExpander.Visibility = Visibility.Collapsed;
					this.GrateExpander.Visibility = Visibility.Collapsed;
					this.MDIStackPanel.Visibility = Visibility.Hidden;
					this.FrictionStackPanel.Visibility = Visibility.Hidden;
					this.GradientOptionsStackPanel.Visibility = Visibility.Collapsed;
					this.Window0TabItem.Visibility = Visibility.Collapsed;
				}
			}


			if (this.tool.toolType == Parameter.TOOL_TYPE.TORQBEE ||
				this.tool.toolType == Parameter.TOOL_TYPE.PANASONIC)
			{
				// Type SO hides the same set as L, except the behaviour panel.
				if (type == "SO" && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
				{
					this.GExpander.Visibility = Visibility.Collapsed;
					this.GrateExpander.Visibility = Visibility.Collapsed;
					this.MDIStackPanel.Visibility = Visibility.Hidden;
					this.FrictionStackPanel.Visibility = Visibility.Hidden;
					this.GradientOptionsStackPanel.Visibility = Visibility.Collapsed;
					this.Window0TabItem.Visibility = Visibility.Collapsed;
				}
			}

			if (this.tool.toolType == Parameter.TOOL_TYPE.TORQBEE ||
				this.tool.toolType == Parameter.TOOL_TYPE.PANASONIC)
			{
				// Type SOP collapses the gradient expanders, MDI panel and gradient options, but
				// leaves the friction panel and measure window tab alone.
				if (type == "SOP" && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
				{
					this.GExpander.Visibility = Visibility.Collapsed;
					this.GrateExpander.Visibility = Visibility.Collapsed;
					this.MDIStackPanel.Visibility = Visibility.Collapsed;
					this.GradientOptionsStackPanel.Visibility = Visibility.Collapsed;
				}
			}
			if (this.tool.toolType == Parameter.TOOL_TYPE.TORQBEE ||
				this.tool.toolType == Parameter.TOOL_TYPE.PANASONIC)
			{
				// Types EC and EC2 set the gradient expanders, MDI panel and gradient options
				// explicitly visible.
				if (type == "EC" && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
				{
					this.GExpander.Visibility = Visibility.Visible;
					this.GrateExpander.Visibility = Visibility.Visible;
					this.MDIStackPanel.Visibility = Visibility.Visible;
					this.GradientOptionsStackPanel.Visibility = Visibility.Visible;
				}
			}

			if (this.tool.toolType == Parameter.TOOL_TYPE.TORQBEE ||
				this.tool.toolType == Parameter.TOOL_TYPE.PANASONIC)
			{
				if (type == "EC2" && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
				{
					this.GExpander.Visibility = Visibility.Visible;
					this.GrateExpander.Visibility = Visibility.Visible;
					this.MDIStackPanel.Visibility = Visibility.Visible;
					this.GradientOptionsStackPanel.Visibility = Visibility.Visible;
				}
			}
			// Regardless of runlevel, TORQBEE or PANASONIC tools of type EC2 use MDI_Checkbox,
			// MTPForce and MDPForce. Every other case uses the MDI-suffixed variants, which are
			// bound to the same parameters.
			if ((this.tool.toolType == Parameter.TOOL_TYPE.TORQBEE ||
				this.tool.toolType == Parameter.TOOL_TYPE.PANASONIC) && type == "EC2")
			{
				this.MDI_CheckboxMDI.Visibility = Visibility.Collapsed;
				this.MDI_Checkbox.Visibility = Visibility.Visible;

				this.MTPForceMDI.Visibility = Visibility.Collapsed;
				this.MTPForce.Visibility = Visibility.Visible;
				this.MDPForceMDI.Visibility = Visibility.Collapsed;
				this.MDPForce.Visibility = Visibility.Visible;
			}
			else
			{
				this.MDI_CheckboxMDI.Visibility = Visibility.Visible;
				this.MDI_Checkbox.Visibility = Visibility.Collapsed;

				this.MTPForceMDI.Visibility = Visibility.Visible;
				this.MTPForce.Visibility = Visibility.Collapsed;
				this.MDPForceMDI.Visibility = Visibility.Visible;
				this.MDPForce.Visibility = Visibility.Collapsed;
			}

			// The potentiometer option is offered only when TOOLCONFIG POTENTIOMETER is 1 and
			// elementNumber is 1. In that case the selection handler is called with a null sender
			// and null arguments to apply the current control method. Otherwise POTI_CTRL is reset
			// to 0.
			if (this.tool.getParameter("TOOLCONFIG", "POTENTIOMETER").numberValue == 1 && elementNumber == 1)
			{
				this.PotentiometerStackPanel.Visibility = Visibility.Visible;
				this.PotentiometerCheckBox.SetBinding(ToggleButton.IsCheckedProperty, this.step.getGuiParameter("POTI_CTRL").getBindingNumberValue());
				ControlMethodComboBox_SelectionChanged(null, null);
			}
			else
			{
				this.PotentiometerStackPanel.Visibility = Visibility.Collapsed;
				this.step.getGuiParameter("POTI_CTRL").numberValue = 0;
			}

			// This runlevel collapse is overridden when GYRO_PRESENT is 0 (Hidden) or 1 (Visible),
			// so it only remains for other values.
			if (App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
			{
				this.GyroStackPanel.Visibility = Visibility.Collapsed;
			}

			if (this.tool.getParameter("TOOLCONFIG", "GYRO_PRESENT").numberValue == 0)
			{
				this.GyroStackPanel.Visibility = Visibility.Hidden;
			}
			else if (this.tool.getParameter("TOOLCONFIG", "GYRO_PRESENT").numberValue == 1)
			{
				this.GyroStackPanel.Visibility = Visibility.Visible;
			}
			// The measure window tab hosts a new MeasureWindowPage for the same tool and step,
			// even when that tab was collapsed above.
			this.Window0TabItem.Content = new MeasureWindowPage(this.tool, this.step);

			System.Diagnostics.Trace.WriteLine("MA: " + this.step.getGuiParameter("MA").numberValue);

			// With current as the source, labels switch to current resource keys, torque panels
			// are hidden depending on TOOL_SHAPE_BITS, and the six VALUE_M parameters switch to
			// type Float. updateTextBoxString then regenerates the text that the boxes bound
			// earlier display.
			if (currentInsteadOfTorque)
			{
				ControlModeItemForceSpeed.SetResourceReference(ContentProperty, "Step_Label_Current_13a");
				StoppMomentTextBlock.SetResourceReference(TextBlock.TextProperty, "Step_Label_Current_18bb");
				FrictionValueCheckBox.SetResourceReference(ContentProperty, "Step_Label_Current_75");
				AddFrictionValueCheckBox.SetResourceReference(ContentProperty, "Step_Label_Current_81");
				FrictionViewModeComboBoxItem1.SetResourceReference(ContentProperty, "Step_Label_Current_83");
				FrictionViewModeComboBoxItem2.SetResourceReference(ContentProperty, "Step_Label_Current_84");
				MlimitPicLabel.SetResourceReference(TextBlock.TextProperty, "Step_Label_6662");
				MuzPicLabel.SetResourceReference(TextBlock.TextProperty, "Step_Label_6662");
				MmaxPicLabel.SetResourceReference(TextBlock.TextProperty, "Step_Label_6662");
				MminPicLabel.SetResourceReference(TextBlock.TextProperty, "Step_Label_6662");
				MpPicLabel.SetResourceReference(TextBlock.TextProperty, "Step_Label_6662");
				MsPicLabel.SetResourceReference(TextBlock.TextProperty, "Step_Label_6662");

				// With shape bits other than 3, the whole M expander goes. With 3, only the value
				// panels and torque switches go, leaving the switch panel that was enabled at the
				// top.
				if (this.tool.getParameter("TOOLCONFIG", "TOOL_SHAPE_BITS").numberValue != 3)
				{
					MExpander.Visibility = Visibility.Collapsed;
				}
				else
				{
					MpPanel.Visibility = Visibility.Collapsed;
					MsPanel.Visibility = Visibility.Collapsed;
					MzPanel.Visibility = Visibility.Collapsed;
					MuzPanel.Visibility = Visibility.Collapsed;
					AllTorqueSwitchesStackPanel.Visibility = Visibility.Collapsed;
				}
				ICommonStackPanel.Visibility = Visibility.Collapsed;
				MrateExpander.Visibility = Visibility.Collapsed;
				IisWholePanel.Visibility = Visibility.Collapsed;

				((ToolNumberParameter)(this.step.getGuiParameter("VALUE_M_MAX"))).type = "Float";
				((ToolNumberParameter)(this.step.getGuiParameter("VALUE_M_MIN"))).type = "Float";
				((ToolNumberParameter)(this.step.getGuiParameter("VALUE_MS"))).type = "Float";
				((ToolNumberParameter)(this.step.getGuiParameter("VALUE_MA"))).type = "Float";
				((ToolNumberParameter)(this.step.getGuiParameter("VALUE_MO"))).type = "Float";
				((ToolNumberParameter)(this.step.getGuiParameter("VALUE_MU"))).type = "Float";
				((ToolNumberParameter)(this.step.getGuiParameter("VALUE_M_MAX"))).updateTextBoxString();
				((ToolNumberParameter)(this.step.getGuiParameter("VALUE_M_MIN"))).updateTextBoxString();
				((ToolNumberParameter)(this.step.getGuiParameter("VALUE_MS"))).updateTextBoxString();
				((ToolNumberParameter)(this.step.getGuiParameter("VALUE_MA"))).updateTextBoxString();
				((ToolNumberParameter)(this.step.getGuiParameter("VALUE_MO"))).updateTextBoxString();
				((ToolNumberParameter)(this.step.getGuiParameter("VALUE_MU"))).updateTextBoxString();
			}
			else
			{
				// With torque as the source, MWholePanel1 and MisWholePanel1 are collapsed
				// instead.
				MWholePanel1.Visibility = Visibility.Collapsed;
				MisWholePanel1.Visibility = Visibility.Collapsed;
			}

			try
			{
				// Sets up 25 screw method items. Content and tooltip come from numbered resources,
				// and each item's visibility and enabled state are bound to its own Content
				// through StringToVisibility and StringToEnable. For each index, a screwMethodItem
				// with an abbreviation and two ushort config values is read from the main frame
				// resources.
				for (int i = 0; i < 25; i++)
				{
					((ComboBoxItem)ScrewingMethodComboBox.Items[i]).SetResourceReference(ContentProperty, "ScrewMethod_" + (i + 1));
					((ComboBoxItem)ScrewingMethodComboBox.Items[i]).SetResourceReference(ToolTipProperty, "Tooltip_ScrewMethod_" + (i + 1));
					Binding brIsVisible = new Binding("Content");
					brIsVisible.Source = (ComboBoxItem)ScrewingMethodComboBox.Items[i];
					brIsVisible.Converter = new StringToVisibility();
					((ComboBoxItem)ScrewingMethodComboBox.Items[i]).SetBinding(FrameworkElement.VisibilityProperty, brIsVisible);
					Binding brIsEnable = new Binding("Content");
					brIsEnable.Source = (ComboBoxItem)ScrewingMethodComboBox.Items[i];
					brIsEnable.Converter = new StringToEnable();
					((ComboBoxItem)ScrewingMethodComboBox.Items[i]).SetBinding(FrameworkElement.IsEnabledProperty, brIsEnable);

					// legacy design not done in the moment
					this.screwMethodItems.Add(new screwMethodItem {
						abbreviation = (string)App.mainFrame.FindResource("ScrewMethodAbbrev_" + (i + 1))
						,configBits0 = (ushort)App.mainFrame.FindResource("ScrewMethodConfBits0_" + (i + 1))
						,configBits1 = (ushort)App.mainFrame.FindResource("ScrewMethodConfBits1_" + (i + 1))
					});
				}
				// ScrewMode is seeded from SCREW_METHOD and then bound, like the combo box index,
				// to the same parameter.
				this.ScrewMode = this.step.getGuiParameter("SCREW_METHOD").numberValue;
				this.ScrewingMethodComboBox.SetBinding(Selector.SelectedIndexProperty, this.step.getGuiParameter("SCREW_METHOD").getBindingNumberValue());
				this.SetBinding(ScrewModeProperty, this.step.getGuiParameter("SCREW_METHOD").getBindingNumberValue());
			}
			catch
			{
				// Any failure in the loop lands here: a missing resource, a config value that is
				// not a ushort, or fewer than 25 items. The strategy panel is hidden and ScrewMode
				// set to 0. Items handled before the failure keep their setup and their list
				// entries.
				System.Diagnostics.Trace.WriteLine("Schraubverfahren: Nichts gefunden!!!");
				TigtheningStrategieStackPanel.Visibility = Visibility.Hidden;
				this.ScrewMode = 0;
			}
			#region Version based GUI changes
			// if old tool-version is given some entries are invalide --> disable for security in program
			if (this.tool.toolType == Parameter.TOOL_TYPE.PROG3 && this.tool.compareFWVersion(Parameter.Tool.storeVersion) < 0)
			{
				// PROG3 tools below storeVersion get these controls disabled. This block runs
				// last, so it applies on top of every visibility and enabled state set above.
				EvaluteAtBreak.IsEnabled = false;
				stopAtEndCheckBox.IsEnabled = false;
				ignoreStepCheckBox.IsEnabled = false;
				WaitTimeStackPanel.IsEnabled = false;
				StopForceFit.IsEnabled = false;
				AngleCorrectStackPanel.IsEnabled = false;
				GradientOptionsStackPanel.IsEnabled = false;
				Window0TabItem.IsEnabled = false;

				this.IExpander.IsEnabled = false;
				this.IrateExpander.IsEnabled = false;
				this.GExpander.IsEnabled = false;
				this.GrateExpander.IsEnabled = false;
			}

			#endregion Version based GUI changes
		}
	}
}
