/*
 * A WPF user control that shows one numbered step of a tool program. The constructor looks up that
 * step's DataStruct in the tool's shared hashtable, and up to two earlier steps, creating any that
 * are missing. It then binds the power button and the StepIsActive property to the earlier steps'
 * SWITCH_END values, and binds the push and pull pictures to DIRECTION. StepIsActive changes dim
 * the text and toggle the main button through the change callback. StepIsPresent shows or hides
 * the buttons, and clicking the main button opens the step's page when its state allows.
 */
using System;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using System.Windows.Media;
using toolmanager.Parameter;
using toolmanager.Frontend.CustomControls;

namespace toolmanager.Frontend.RENRILOR.CustomControls
{
	/// <summary>
	/// Interaktionslogik für Step.xaml
	/// </summary>
	public partial class UIStep : UserControl
	{
		/// <summary>
		/// Backing value for StepIsPresent; for step 0 it stays true even when false is assigned.
		/// </summary>
		private Boolean _active = false;
		/// <summary>
		/// Zero-based step index; the label shows number+1, so index 2 reads "3".
		/// </summary>
		private byte number;
		private Tool tool;
        public ToolParameter stepIsPresent;
		
		private DataStruct program;
		private DataStruct step;
		private DataStruct prev_step;
        private DataStruct prev_prev_step;

		/// <summary>
		/// Defaults to true, so a step without a binding starts undimmed.
		/// </summary>
		public static readonly DependencyProperty StepIsActiveProperty = DependencyProperty.Register("StepIsActive", typeof(Boolean), typeof(UIStep), new PropertyMetadata(true,PowerButtonChangedCallback));

        /// <summary>
        /// True sets a fully opaque mask (alpha 255) and enables the main button; false sets alpha
        /// 95, about 37% opacity, and disables it.
        /// </summary>
        private static void PowerButtonChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            UIStep step = (UIStep)obj;

            if ((bool)e.NewValue)
            {
                step.TextGrid.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                step.mainButton.IsEnabled = true;
            }
            else 
            {
                step.TextGrid.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                step.mainButton.IsEnabled = false;
            }
        }

		#region Constructor
		public UIStep()
		{
			this.InitializeComponent();
   		}
		public UIStep(Tool tool,DataStruct program,byte number) : this()
		{
			this.tool = tool;
			this.program = program;
			this.number = number;
			StepNumber.Text = (number+1).ToString();
			JumpStackPanel.Visibility = Visibility.Hidden;
			int programNumber = program.getGuiParameter("OPT_PROG_NUMBER").numberValue;
			
			// Lookup and Add happen under the hashtable's SyncRoot, so another holder of the lock
			// cannot insert the same key in between, which would make Add throw on a duplicate
			// key.
			lock(this.tool.dataStructsHash.SyncRoot)
			{
				// Keys combine program and step; program 3, step 2 gives "PROGRAM_STEP_PRIV:3:2".
				// A missing key reads as null and a new DataStruct is stored.
				step = (DataStruct)this.tool.dataStructsHash["PROGRAM_STEP_PRIV:"+programNumber+":"+this.number];
				if(step == null)
				{
					step = new DataStruct("PROGRAM_STEP_PRIV:"+programNumber+":"+number,null);
					this.tool.dataStructsHash.Add("PROGRAM_STEP_PRIV:"+programNumber+":"+number,step);
				}
				
				// Step 1 needs only step 0; step 2 and later also need the step two back for the
				// power button binding.
				if(this.number > 0)
				{
                    if (this.number > 1)
                    {
                        prev_prev_step = (DataStruct)this.tool.dataStructsHash["PROGRAM_STEP_PRIV:" + programNumber + ":" + (this.number - 2)];
                        if (prev_prev_step == null)
                        {
                            prev_prev_step = new DataStruct("PROGRAM_STEP_PRIV:" + programNumber + ":" + (number - 2), null);
                            this.tool.dataStructsHash.Add("PROGRAM_STEP_PRIV:" + programNumber + ":" + (number - 2), prev_prev_step);
                        }
                    }
					prev_step = (DataStruct) this.tool.dataStructsHash["PROGRAM_STEP_PRIV:"+programNumber+":"+(this.number-1)];	
					if(prev_step == null)
					{
						prev_step = new DataStruct("PROGRAM_STEP_PRIV:"+programNumber+":"+(number-1),null);
						this.tool.dataStructsHash.Add("PROGRAM_STEP_PRIV:"+programNumber+":"+(number-1),prev_step);
					}
				}
			}

			if(step != null)
			{
                // Steps 0 and 4 get none of these bindings; their power button is disabled further
                // down.
                if(this.number > 0 && this.number != 4)
				{
                    // The SWITCH_END values of the two earlier steps and this step feed
                    // measEndToVisibility, whose result drives the power button's IsEnabled.
                    MultiBinding binding = new MultiBinding();
                        
                    if (this.number > 1)
                    {
                        binding.Bindings.Add(prev_prev_step.getGuiParameter("SWITCH_END").getBindingNumberValue());
                    }
                    else
                    {
                        // Step 1 has no step two back, so a new ToolNumberParameter built from
                        // fixed arguments fills the first slot and keeps three inputs.
                        binding.Bindings.Add((new ToolNumberParameter("", "0", "1", "", "0", "0")).getBindingNumberValue());
                    }
                    binding.Bindings.Add(prev_step.getGuiParameter("SWITCH_END").getBindingNumberValue());
                    binding.Bindings.Add(step.getGuiParameter("SWITCH_END").getBindingNumberValue());
					binding.Converter = new measEndToVisibility();
					binding.Mode = BindingMode.OneWay;
					powerButton.SetBinding(IsEnabledProperty,binding);

                    // TwoWay, so toggling the power button writes the converted value back into
                    // the previous step's SWITCH_END.
                    Binding bindingNumberValue = (prev_step.getGuiParameter("SWITCH_END").getBindingNumberValue());
                    bindingNumberValue.Mode = BindingMode.TwoWay;
                    bindingNumberValue.Converter = new valueToBooleanInvert();
					powerButton.SetBinding(PowerButton.PowerIsOnProperty,bindingNumberValue);
	
					// StepIsActive follows the same previous-step value, so the callback above
					// dims this step whenever the power button reads off.
					Binding binding1 = (prev_step.getGuiParameter("SWITCH_END").getBindingNumberValue());
					binding1.Converter = new valueToBooleanInvert();
					this.SetBinding(UIStep.StepIsActiveProperty,binding1);
				}
				else
				{
					this.Visibility = Visibility.Visible;
				}
	
				// One DIRECTION value drives both pictures; the converters built with true and
				// false decide which of PullPic and PushPic is visible.
				Binding pullBinding = step.getGuiParameter("DIRECTION").getBindingNumberValue();
				pullBinding.Converter = new NumberToVisibility(true);
				PullPic.SetBinding(Canvas.VisibilityProperty,pullBinding);
	
				Binding pushBinding = step.getGuiParameter("DIRECTION").getBindingNumberValue();
				pushBinding.Converter = new NumberToVisibility(false);
				PushPic.SetBinding(Canvas.VisibilityProperty,pushBinding);

				if(this.number == 0 || this.number == 4)
				{
					powerButton.IsEnabled = false;
				}		
			}
		}
		#endregion

		#region Public Members
		/// <summary>
		/// Setting true enables the main button and shows the power button. On step 0, false
		/// changes nothing on screen and the value stays true.
		/// </summary>
		public Boolean StepIsPresent
		{
			get
			{
				return this._active;
			}
			set
			{
				this._active = value;
				if(value == true)
				{
					if(this.number == 0)
					{
						this.mainButton.IsEnabled = true;
						this.powerButton.Visibility = Visibility.Visible;
						this.powerButton.IsEnabled = false;
					}
					else if(this.number == 1)
					{
                        mainButton.IsEnabled = true;
						this.powerButton.Visibility = Visibility.Visible;
					}
					else
					{
						this.mainButton.IsEnabled = true;
						this.powerButton.Visibility = Visibility.Visible;
					}
				}
				else
				{
					if(this.number == 0)
					{
						this._active = true;
					}
					else
					{
						this.mainButton.IsEnabled = false;
						this.powerButton.Visibility = Visibility.Hidden;
					}
				}
			}
		}
		#endregion

		private void mainButton_Click(object sender, RoutedEventArgs e)
		{
			// Only CHANGED or SYNCRONIZED steps open a StepPage; a click in any other state does
			// nothing.
			if(step.state.Equals(STATE.CHANGED) || step.state.Equals(STATE.SYNCRONIZED))
			{
				new NavigationElement(new StepPage(this.tool,this.step,0));
			}
		}

		/// <summary>
		/// Returns without changes if any existing PROGSTEP entry 0–5 is EMPTY, FAIL_READ or
		/// FAIL_PARAM. Otherwise each NEXT_STEP_IO jump that points to a missing or inactive step
		/// is reset to -2.
		/// </summary>
		private void checkAbsentSteps (Tool tool, byte programNumber)
		{
			for(int count = 5; count >=0; count--)
			{
				DataStruct step = (DataStruct) tool.dataStructsHash["PROGSTEP:" + programNumber + ":" + count];
				if(step != null)
				{
					if(step.state.Equals(STATE.EMPTY) || step.state.Equals(STATE.FAIL_READ) || step.state.Equals(STATE.FAIL_PARAM))
					{
						return;
					}
				}
			}

			for(int count = 0; count < 6; count++)
			{
				DataStruct step = (DataStruct) tool.dataStructsHash["PROGSTEP:" + programNumber + ":" + count];
				if(step != null)
				{
					ToolNumberParameter jumpIO = (ToolNumberParameter)step.getGuiParameter("NEXT_STEP_IO");
					ToolNumberParameter jumpNIO = (ToolNumberParameter)step.getGuiParameter("NEXT_STEP_NIO");

					DataStruct ioStep = (DataStruct) tool.dataStructsHash["PROGSTEP:" + programNumber + ":" + jumpIO.numberValue];
					DataStruct nioStep = (DataStruct) tool.dataStructsHash["PROGSTEP:" + programNumber + ":" + jumpNIO.numberValue];

					// -2 is skipped. For example, NEXT_STEP_IO 3 while step 3 has STEP_ACTIVE 0
					// becomes -2.
					if(jumpIO.numberValue != -2)
					{
						if(ioStep == null || ioStep.getGuiParameter("STEP_ACTIVE").numberValue == 0)
						{
							jumpIO.numberValue = -2;

                            // When compareFWVersion against JumpIOJumpNIO returns a negative
                            // value, the reset step is also flagged LAST_STEP = 1.
                            if(this.tool.compareFWVersion(this.tool.JumpIOJumpNIO) < 0)
                            {
								step.getGuiParameter("LAST_STEP").numberValue = 1;
							}
						}
					}
				}

			}
		}
	}
}
