/*
 * A WPF user control that shows one step (index 0 to 5) of a tool program and manages its
 * lifecycle. Each step's data lives in tool.dataStructsHash under the key
 * "PROGSTEP:<program>:<step>", and whether the step exists is kept in a per-step PROGFLOW
 * parameter. The constructor finds or creates the step's DataStruct and binds the visuals to its
 * parameters. The add and close buttons create or remove the entry, adjust the program's step
 * count and relink neighbouring steps. The static checkAbsentSteps then rewrites every step's IO
 * successor and its ES/VS identifier, so it has to run after any change to presence or activity.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Data;
using System.Diagnostics;
using toolmanager;
using toolmanager.Parameter;
using toolmanager.Frontend;

namespace toolmanager.Frontend.CustomControls {
	/// <summary>
	/// Interaktionslogik für step.xaml
	/// </summary>
	public partial class UIStep : UserControl {
		/// <summary>
		/// Backing field for StepIsPresent. For step 0 the setter forces it to true, even when
		/// false is assigned.
		/// </summary>
		private bool _active;
		/// <summary>
		/// Zero-based step index. It is shown as number + 1, used in the hash keys, and picks a
		/// presence parameter only for the values 0 to 5.
		/// </summary>
		private byte number;
		private Tool tool;
		/// <summary>
		/// PROGFLOW parameter holding this step's presence flag, where numberValue 1 means present.
		/// The add and close handlers write it. It is assigned only when number is 0 to 5.
		/// </summary>
		public ToolParameter stepIsPresent;
		/// <summary>
		/// program supplies OPT_PROG_NUMBER and the step counters. step stays null while this step
		/// is absent.
		/// </summary>
		private DataStruct program, step;


		/// <summary>
		/// Bound to the step's STEP_ACTIVE value and false by default. Every change runs
		/// PowerButtonChangedCallback.
		/// </summary>
		public static readonly DependencyProperty StepIsActiveProperty =
			DependencyProperty.Register("StepIsActive", typeof(bool), typeof(UIStep), new PropertyMetadata(false, new PropertyChangedCallback(PowerButtonChangedCallback)));

	/// <summary>
	/// When the step is active, the text is shown at full opacity and the jump panel is visible.
	/// When it is inactive, an alpha of 95 dims the text and the jump panel collapses.
	/// </summary>
	private static void PowerButtonChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			UIStep _this = (UIStep)obj;
			if ((bool)e.NewValue) {
				_this.TextGrid.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
				_this.JumpStackPanel.Visibility = Visibility.Visible;
			}
			else {
				_this.TextGrid.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
				_this.JumpStackPanel.Visibility = Visibility.Collapsed;
				// A step that was just deactivated may still be the IO target of other steps.
				// Rerunning checkAbsentSteps redirects those steps to -2 and recomputes their
				// ES/VS ids.
				checkAbsentSteps(_this.tool, (byte)_this.program.getGuiParameter("OPT_PROG_NUMBER").numberValue);
			}
		}

	/// <summary>
	/// Only loads the XAML. tool, program and step stay null, so the handlers depend on the
	/// three-argument constructor.
	/// </summary>
	public UIStep() {
			this.InitializeComponent();
		}

		public UIStep(Tool tool, DataStruct program, byte number) : this() {
			
			this.tool = tool;
			this.program = program;
			this.number = number;
			this.StepNumber.Text = (number + 1).ToString();
			this.JumpStackPanel.Visibility = Visibility.Collapsed;
			this.ApplyTableValueCanvas.Visibility = Visibility.Collapsed;
			// The program number is part of every PROGFLOW and PROGSTEP key built below.
			int prgNr = this.program.getGuiParameter("OPT_PROG_NUMBER").numberValue;

			// Program 0 on firmware older than releaseProgramsVersion uses the parameter names
			// ending in "1". The add and close handlers test the same condition to choose
			// STEPS_COUNT1, so the two places must agree.
			if (prgNr == 0 && tool.compareFWVersion(tool.releaseProgramsVersion) < 0) {
				//-------------- da mehr als 4 Stufen gehen ------------------------
				switch (this.number) {
					case 0:
						// Example: number 2 in program 0 on older firmware reads "STEP2_PRESENT1"
						// from "PROGFLOW:0".
						stepIsPresent = tool.getParameter("PROGFLOW:" + prgNr.ToString(), "STEP0_PRESENT1");
						break;
					case 1:
						stepIsPresent = tool.getParameter("PROGFLOW:" + prgNr.ToString(), "STEP1_PRESENT1");
						break;
					case 2:
						stepIsPresent = tool.getParameter("PROGFLOW:" + prgNr.ToString(), "STEP2_PRESENT1");
						break;
					case 3:
						stepIsPresent = tool.getParameter("PROGFLOW:" + prgNr.ToString(), "STEP3_PRESENT1");
						break;
					case 4:
						stepIsPresent = tool.getParameter("PROGFLOW:" + prgNr.ToString(), "STEP4_PRESENT1");
						break;
					case 5:
						stepIsPresent = tool.getParameter("PROGFLOW:" + prgNr.ToString(), "STEP5_PRESENT1");
						break;
				}
			}
			else {
				switch (this.number) {
					case 0:
						stepIsPresent = tool.getParameter("PROGFLOW:" + prgNr.ToString(), "STEP0_PRESENT");
						break;
					case 1:
						stepIsPresent = tool.getParameter("PROGFLOW:" + prgNr.ToString(), "STEP1_PRESENT");
						break;
					case 2:
						stepIsPresent = tool.getParameter("PROGFLOW:" + prgNr.ToString(), "STEP2_PRESENT");
						break;
					case 3:
						stepIsPresent = tool.getParameter("PROGFLOW:" + prgNr.ToString(), "STEP3_PRESENT");
						break;
					case 4:
						stepIsPresent = tool.getParameter("PROGFLOW:" + prgNr.ToString(), "STEP4_PRESENT");
						break;
					case 5:
						stepIsPresent = tool.getParameter("PROGFLOW:" + prgNr.ToString(), "STEP5_PRESENT");
						break;
				}
			}
			// The step is marked present, so its DataStruct is looked up under the table's
			// SyncRoot lock. If the entry is missing, it is created with no parent and registered,
			// which keeps the presence flag and the table consistent.
			if (stepIsPresent.numberValue == 1) {
				lock (tool.dataStructsHash.SyncRoot) {
					step = (DataStruct)tool.dataStructsHash["PROGSTEP:" + program.getGuiParameter("OPT_PROG_NUMBER").numberValue.ToString() + ":" + this.number.ToString()];
					if (step == null) {
						step = new DataStruct("PROGSTEP:" + program.getGuiParameter("OPT_PROG_NUMBER").numberValue.ToString() + ":" + number.ToString(), null);
						tool.dataStructsHash.Add("PROGSTEP:" + program.getGuiParameter("OPT_PROG_NUMBER").numberValue.ToString() + ":" + number.ToString(), step);
					}
				}
			} 
			else {
				// addiere Steps beginnend bei Stufe 0
				if (number == 0) {
					// Step 0 cannot stay absent. When its flag is not 1, the add logic runs
					// directly with null event arguments and creates the step.
					this.addButton_Click(this, null);
				} 
				else {
					// An absent step other than step 0 shows only the add button.
					this.StepIsPresent = false;
				}
			}
			// step is non-null either because it was found or created above, or because the add
			// logic for step 0 ran.
			if (step != null) {
				this.StepIsPresent = true;
				this.StepDescriptor.SetBinding(TextBlock.TextProperty, step.getGuiParameter("STEP_NAME").getBindigTextValue());				
				this.StepMode.SetBinding(TextBlock.TextProperty, step.getGuiParameter("DIA_NAME").getBindigTextValue());
				// This binding runs the dimming callback immediately with the current STEP_ACTIVE
				// value.
				this.SetBinding(UIStep.StepIsActiveProperty, step.getGuiParameter("STEP_ACTIVE").getBindingNumberValue());
				// nur wenn Tab1 nicht angezeigt wird
				MultiBinding bindMulti1 = new MultiBinding();
				bindMulti1.Bindings.Add(tool.getParameter("TOOLCONFIG", "CUR_TAB_PRESENT").getBindingNumberValue());
				bindMulti1.Bindings.Add(program.getGuiParameter("UNSREW_PROGRAM").getBindingNumberValue());
				bindMulti1.Bindings.Add(step.getGuiParameter("RESERVE_000_15").getBindingNumberValue());
				// The converter decides the canvas visibility from three inputs: the current tab
				// flag, the program's UNSREW_PROGRAM value and the step's RESERVE_000_15 value.
				bindMulti1.Converter = new applyCurTabToVisibility();
				this.ApplyTableValueCanvas.SetBinding(Canvas.VisibilityProperty, bindMulti1);

				#region: Binding für nächster Step bei IO.
				Binding bindNextStepIO = step.getGuiParameter("NEXT_STEP_IO").getBindingNumberValue();
				// The stored successor number is shown through stepNumberTostepNumberConv. OneWay
				// keeps the text block from writing back to the parameter.
				bindNextStepIO.Converter = new IXLELIN.StepPage.stepNumberTostepNumberConv();
				bindNextStepIO.Mode = BindingMode.OneWay;
				this.JumpIOTextBlock.SetBinding(TextBlock.TextProperty, bindNextStepIO);
				#endregion

				#region: Binding für nächster Step bei NIO.
				Binding bindNextStepNIO = step.getGuiParameter("NEXT_STEP_NIO").getBindingNumberValue();
				bindNextStepNIO.Converter = new IXLELIN.StepPage.stepNumberTostepNumberConv();
				bindNextStepNIO.Mode = BindingMode.OneWay;
				this.JumpNIOTextBlock.SetBinding(TextBlock.TextProperty, bindNextStepNIO);
				#endregion

				#region: Visibility für die IO Jump-to Anzeige.
				MultiBinding multBind = new MultiBinding();
				multBind.Bindings.Add(step.getGuiParameter("LAST_STEP").getBindingNumberValue());		
				multBind.Bindings.Add(step.getGuiParameter("NEXT_STEP_IO").getBindingNumberValue());
				// JumpIOCanvas and EndIOCanvas get the same inputs, with the parameter set to true
				// and false respectively, so the converter can tell the two canvases apart. The
				// NIO pair below works the same way and also uses NIO_STATE.
				multBind.ConverterParameter = true; // zeigen.
				multBind.Converter = new NextStepIOValueToVisibility();
				this.JumpIOCanvas.SetBinding(Canvas.VisibilityProperty, multBind);
				#endregion

				#region: Visibility für die IO beendet Anzeige.
				multBind = new MultiBinding();
				multBind.Bindings.Add(step.getGuiParameter("LAST_STEP").getBindingNumberValue());
				multBind.Bindings.Add(step.getGuiParameter("NEXT_STEP_IO").getBindingNumberValue());
				multBind.ConverterParameter = false;
				multBind.Converter = new NextStepIOValueToVisibility();
				this.EndIOCanvas.SetBinding(Canvas.VisibilityProperty, multBind);
				#endregion

				#region: Visibility für die NIO Jump-to Anzeige.
				multBind = new MultiBinding();
				multBind.Bindings.Add(step.getGuiParameter("LAST_STEP").getBindingNumberValue());		
				multBind.Bindings.Add(step.getGuiParameter("NEXT_STEP_NIO").getBindingNumberValue());
				multBind.Bindings.Add(step.getGuiParameter("NIO_STATE").getBindingNumberValue());
				multBind.ConverterParameter = true; // zeigen.
				multBind.Converter = new NextStepNIOValueToVisibility();
				this.JumpNIOCanvas.SetBinding(Canvas.VisibilityProperty, multBind);
				#endregion

				#region: Visibility für die NIO beendet Anzeige.
				multBind = new MultiBinding();
				multBind.Bindings.Add(step.getGuiParameter("LAST_STEP").getBindingNumberValue());
				multBind.Bindings.Add(step.getGuiParameter("NEXT_STEP_NIO").getBindingNumberValue());
				multBind.Bindings.Add(step.getGuiParameter("NIO_STATE").getBindingNumberValue());
				multBind.ConverterParameter = false;
				multBind.Converter = new NextStepNIOValueToVisibility();
				this.EndNIOCanvas.SetBinding(Canvas.VisibilityProperty, multBind);
				#endregion

				#region: STEP_ACTIVE Binding.
				Binding bindPowerButton = step.getGuiParameter("STEP_ACTIVE").getBindingNumberValue();
				// TwoWay lets the power button write STEP_ACTIVE. That write in turn updates
				// StepIsActive and its callback.
				bindPowerButton.Mode = BindingMode.TwoWay;
				this.powerButton.SetBinding(PowerButton.PowerIsOnProperty, bindPowerButton);
				#endregion
			}
		}
		#region PROPERTIES
		/// <summary>
		/// Switches the buttons between the present and absent layouts. Step 0 can never be
		/// removed, so close and add stay hidden and the power button is shown but disabled.
		/// Setting false on step 0 leaves both the flag and the layout unchanged. Other steps show
		/// close and power when present, and only an enabled add button with a disabled main button
		/// when absent.
		/// </summary>
		public bool StepIsPresent {
			set {
				_active = value;
				if (value) {// Stufe is active
					if (number == 0) {// erste Stufe
						this.mainButton.IsEnabled = true;
						this.closeButton.Visibility = Visibility.Collapsed;
						this.addButton.Visibility = Visibility.Collapsed;
						this.powerButton.Visibility = Visibility.Visible;
						this.powerButton.IsEnabled = false;
					} else {// alle anderen Stufen
						this.mainButton.IsEnabled = true;
						this.closeButton.Visibility = Visibility.Visible;
						this.addButton.Visibility = Visibility.Collapsed;
						this.powerButton.Visibility = Visibility.Visible;
					}
				} else {// Stufe ist deaktiviert
					if (number == 0) {
						_active = true; // Stufe1 kann nicht deaktiviert werden!
					} else {
						this.mainButton.IsEnabled = false;
						this.closeButton.Visibility = Visibility.Collapsed;
						this.addButton.Visibility = Visibility.Visible;
						this.powerButton.Visibility = Visibility.Collapsed;
					}
				}
			}
			get {
				return _active;
			}
		}                
		#endregion
		#region GUI_EVENTHANDLER
		#region: VALUE
		/// <summary>
		/// Makes this step present. It creates the DataStruct if needed, registers it, increments
		/// the program's step count, binds the visuals and links the nearest active predecessor to
		/// this step.
		/// </summary>
		private void addButton_Click(object sender, RoutedEventArgs e) {
			this.StepIsPresent = true;
			this.JumpStackPanel.Visibility = Visibility.Visible;
			// A new step is marked CHANGED, which is one of the states in which mainButton_Click
			// opens the editor.
			if (step == null) {		// Step doesn't exist?
				step = new DataStruct("PROGSTEP:" + program.getGuiParameter("OPT_PROG_NUMBER").numberValue.ToString() + ":" + number.ToString(), program);
				step.state = STATE.CHANGED;

				#region: O.S - SOP - Einstellung
				try {
					String val = null;
					// Takes the text after the first '-' in TOOL_TYPE, in upper case. For example,
					// "X-sop" gives "SOP". A missing '-' or a null text throws, and the empty
					// catch then leaves the default limits in place.
					val = tool.getParameter("TOOLCONFIG", "TOOL_TYPE").textValue.Split('-')[1].ToUpper();
					if ((tool.toolType == TOOL_TYPE.TORQBEE || tool.toolType == TOOL_TYPE.PANASONIC) && 
						(val == "L" || val == "SO" || val == "SOP")) {
						
						// For the matching tool types, this presets the M limits to 270..330 and
						// the W limits to 54..66.
						step.getGuiParameter("VALUE_M_MAX").numberValue = 330;
						step.getGuiParameter("VALUE_M_MIN").numberValue = 270;
						step.getGuiParameter("VALUE_W_MAX").numberValue = 66;
						step.getGuiParameter("VALUE_W_MIN").numberValue = 54;	
					}
				} catch { }
				#endregion

				if (this.tool.toolType == TOOL_TYPE.IXLELIN)
					this.step.getGuiParameter("CONTROL_MODE").numberValue = 1;
			}
			// A new step takes its version from step 0 of program 0, if that entry exists.
			if (tool.dataStructsHash["PROGSTEP:0:0"] != null) {
                // set version of step0 to the actual step version
                step.version = ((DataStruct)tool.dataStructsHash["PROGSTEP:0:0"]).version;
            }
            // The key comes from the step's own OPT_PROG_NUMBER and OPT_STEP_NUMBER parameters.
            // Hashtable.Add throws if the key is already present.
            tool.dataStructsHash.Add("PROGSTEP:" + step.getGuiParameter("OPT_PROG_NUMBER").numberValue.ToString() + ":" + step.getGuiParameter("OPT_STEP_NUMBER").numberValue.ToString(), step);				
			

			// Uses the same firmware and program 0 condition as the constructor to choose which
			// counter grows.
			if (program.getGuiParameter("OPT_PROG_NUMBER").numberValue == 0 && tool.compareFWVersion(tool.releaseProgramsVersion) < 0) {
				program.getGuiParameter("STEPS_COUNT1").numberValue += 1;
			} 
			else {
				program.getGuiParameter("STEPS_COUNT").numberValue += 1;
			}

			#region: Bindings
			this.StepDescriptor.SetBinding(TextBlock.TextProperty, step.getGuiParameter("STEP_NAME").getBindigTextValue());
			this.StepMode.SetBinding(TextBlock.TextProperty, step.getGuiParameter("DIA_NAME").getBindigTextValue());
			this.StepIsPresent = true;
			// Stores the presence flag so the PROGFLOW data matches the new table entry.
			stepIsPresent.numberValue = 1;
			this.SetBinding(UIStep.StepIsActiveProperty, step.getGuiParameter("STEP_ACTIVE").getBindingNumberValue());
			Binding bindPowerButton = step.getGuiParameter("STEP_ACTIVE").getBindingNumberValue();
			bindPowerButton.Mode = BindingMode.TwoWay;
			this.powerButton.SetBinding(PowerButton.PowerIsOnProperty, bindPowerButton);
			#endregion

			#region: Hilfsfunktionen

				// Normalises all IO links once before the bindings are created.
				checkAbsentSteps(this.tool, (byte)this.program.getGuiParameter("OPT_PROG_NUMBER").numberValue);

				#region: Binding für nächster Step bei IO.
				Binding bindNextStepIO = step.getGuiParameter("NEXT_STEP_IO").getBindingNumberValue();
				bindNextStepIO.Converter = new IXLELIN.StepPage.stepNumberTostepNumberConv();
				bindNextStepIO.Mode = BindingMode.OneWay;
				this.JumpIOTextBlock.SetBinding(TextBlock.TextProperty, bindNextStepIO);
				#endregion

				#region: Binding für nächster Step bei NIO.
				Binding bindNextStepNIO = step.getGuiParameter("NEXT_STEP_NIO").getBindingNumberValue();
				bindNextStepNIO.Converter = new IXLELIN.StepPage.stepNumberTostepNumberConv();
				bindNextStepNIO.Mode = BindingMode.OneWay;
				this.JumpNIOTextBlock.SetBinding(TextBlock.TextProperty, bindNextStepNIO);
				#endregion

				#region: Visibility für die IO Jump-to Anzeige.
				MultiBinding multBind = new MultiBinding();
				multBind.Bindings.Add(step.getGuiParameter("LAST_STEP").getBindingNumberValue());		
				multBind.Bindings.Add(step.getGuiParameter("NEXT_STEP_IO").getBindingNumberValue());
				multBind.ConverterParameter = true; // zeigen.
				multBind.Converter = new NextStepIOValueToVisibility();
				this.JumpIOCanvas.SetBinding(Canvas.VisibilityProperty, multBind);
				#endregion

				#region: Visibility für die IO beendet Anzeige.
				multBind = new MultiBinding();
				multBind.Bindings.Add(step.getGuiParameter("LAST_STEP").getBindingNumberValue());
				multBind.Bindings.Add(step.getGuiParameter("NEXT_STEP_IO").getBindingNumberValue());
				multBind.ConverterParameter = false;
				multBind.Converter = new NextStepIOValueToVisibility();
				this.EndIOCanvas.SetBinding(Canvas.VisibilityProperty, multBind);
				#endregion

				#region: Visibility für die NIO Jump-to Anzeige.
				multBind = new MultiBinding();
				multBind.Bindings.Add(step.getGuiParameter("LAST_STEP").getBindingNumberValue());		
				multBind.Bindings.Add(step.getGuiParameter("NEXT_STEP_NIO").getBindingNumberValue());
				multBind.Bindings.Add(step.getGuiParameter("NIO_STATE").getBindingNumberValue());
				multBind.ConverterParameter = true; // zeigen.
				multBind.Converter = new NextStepNIOValueToVisibility();
				this.JumpNIOCanvas.SetBinding(Canvas.VisibilityProperty, multBind);
				#endregion

				#region: Visibility für die NIO beendet Anzeige.
				multBind = new MultiBinding();
				multBind.Bindings.Add(step.getGuiParameter("LAST_STEP").getBindingNumberValue());
				multBind.Bindings.Add(step.getGuiParameter("NEXT_STEP_NIO").getBindingNumberValue());
				multBind.Bindings.Add(step.getGuiParameter("NIO_STATE").getBindingNumberValue());
				multBind.ConverterParameter = false;
				multBind.Converter = new NextStepNIOValueToVisibility();
				this.EndNIOCanvas.SetBinding(Canvas.VisibilityProperty, multBind);
				#endregion

				#region: SBC - Einsetzen
				// nur wenn Tab1 nicht angezeigt wird
				MultiBinding bindMulti1 = new MultiBinding();
				bindMulti1.Bindings.Add(this.tool.getParameter("TOOLCONFIG", "CUR_TAB_PRESENT").getBindingNumberValue());
				bindMulti1.Bindings.Add(this.program.getGuiParameter("UNSREW_PROGRAM").getBindingNumberValue());
				bindMulti1.Bindings.Add(this.step.getGuiParameter("RESERVE_000_15").getBindingNumberValue());
				bindMulti1.Converter = new applyCurTabToVisibility();
				this.ApplyTableValueCanvas.SetBinding(Canvas.VisibilityProperty, bindMulti1);
				#endregion

			// Links the predecessor to this step first, then recomputes ES/VS. In the reverse
			// order the predecessor would still hold -2 and would be marked ES.
			addIOStep(tool, (byte)this.program.getGuiParameter("OPT_PROG_NUMBER").numberValue);
			checkAbsentSteps(tool, (byte)program.getGuiParameter("OPT_PROG_NUMBER").numberValue);
			#endregion
		}
		/// <summary>
		/// Removes the step only if the confirmation dialog returns OK. It clears the flag, drops
		/// the table entry, decrements the counter and repairs the links that pointed to this step.
		/// </summary>
		private void closeButton_Click(object sender, RoutedEventArgs e) {
			Dialog dialog = new Dialog(DIALOGTYPE.OK_ABBR,
				(string)App.mainWindow.FindResource("Dialog_Titel_2"),
				(string)App.mainWindow.FindResource("Dialog_Message_21")
				);							
			dialog.Show();
			if (dialog.Result == DIALOGRESULT.OK) {
				this.StepIsPresent = false;
				stepIsPresent.numberValue = 0;
				// The key must be built from step before step is set to null on the next line.
				tool.dataStructsHash.Remove("PROGSTEP:" + step.getGuiParameter("OPT_PROG_NUMBER").numberValue.ToString() + ":" + step.getGuiParameter("OPT_STEP_NUMBER").numberValue.ToString());
				step = null;

				if (program.getGuiParameter("OPT_PROG_NUMBER").numberValue == 0 && tool.compareFWVersion(tool.releaseProgramsVersion) < 0) {
					program.getGuiParameter("STEPS_COUNT1").numberValue -= 1;
				} 
				else {
					program.getGuiParameter("STEPS_COUNT").numberValue -= 1;
				}

				// Any step whose IO successor was the removed step is redirected to -2 and becomes
				// ES.
				checkAbsentSteps(tool, (byte) this.program.getGuiParameter("OPT_PROG_NUMBER").numberValue);

				this.JumpStackPanel.Visibility = Visibility.Collapsed;
				this.ApplyTableValueCanvas.Visibility = Visibility.Collapsed;
			}
			
		}
		/// <summary>
		/// Opens the step editor only when the step is CHANGED or SYNCRONIZED. IXLELIN tools get
		/// their own StepPage. An absent step has a null step, but its main button is disabled.
		/// </summary>
		private void mainButton_Click(object sender, RoutedEventArgs e) {
			// Wenn Programm in der Tabelle noch nicht oder auf der Schraubereinheit gespeichert ist
			if (step.state == STATE.CHANGED || step.state == STATE.SYNCRONIZED) {
				if (tool.toolType == TOOL_TYPE.IXLELIN) {
					new NavigationElement(new toolmanager.Frontend.IXLELIN.StepPage(this.tool, this.step, 0));
				}
				else 
				 new NavigationElement(new StepPage(this.tool, this.step, 0));
			}
		}
		#endregion
		#endregion
		#region: FUNCTION

		/**
		* <summary>Setzt Stufen, deren IO-Nachfolger fehlt oder inaktiv ist, auf Ende und aktualisiert die Stufenkennung.</summary>
		*/
		public static void checkAbsentSteps(Tool tool, byte programNumber) {
			// If any existing step of the program is EMPTY, FAIL_READ or FAIL_PARAM, the method
			// returns without changing anything.
			for (int i = 5; i >= 0; i--) {
				DataStruct _step = (DataStruct)tool.dataStructsHash["PROGSTEP:" + programNumber.ToString() + ":" + i.ToString()];
				if (_step != null) {
					if(_step.state == STATE.EMPTY || _step.state == STATE.FAIL_READ || _step.state == STATE.FAIL_PARAM) {
						return;
					}
				}
			}
			// For each existing step 0..5, the IO successor is validated and STEP_ID is set.
			for (int j = 0; j < 6; j++) {
				DataStruct _step = (DataStruct)tool.dataStructsHash["PROGSTEP:" + programNumber.ToString() + ":" + j.ToString()];
				if (_step != null) {
					ToolNumberParameter nextStepIO = (ToolNumberParameter)_step.getGuiParameter("NEXT_STEP_IO");
					// The lookup uses the raw successor value. Its result matters only when the
					// value is not -2.
					DataStruct tmpIOStep = (DataStruct)tool.dataStructsHash["PROGSTEP:" + programNumber.ToString() + ":" + nextStepIO.numberValue.ToString()];
					if (nextStepIO.numberValue != -2) {
						// A successor that is missing or inactive is replaced by -2. Firmware
						// older than JumpIOJumpNIO also gets LAST_STEP set to 1.
						if (tmpIOStep == null || tmpIOStep.getGuiParameter("STEP_ACTIVE").numberValue == 0) {
							nextStepIO.numberValue = -2;

							if (tool.compareFWVersion(tool.JumpIOJumpNIO) < 0) {
								_step.getGuiParameter("LAST_STEP").numberValue = 1;
							}
						}
					} 
					// Example: steps 0→1, 1→2 and 2→-2 give VS, VS and ES. If step 2 is then
					// deactivated, step 1 is rewritten to -2 and becomes ES as well.
					if (nextStepIO.numberValue == -2) {
						_step.getGuiParameter("STEP_ID").textValue = "ES";
						Trace.WriteLine("Stufe " + (j + 1).ToString() + " geändert in ES, da NextStepIO=" + nextStepIO.numberValue.ToString());
					} else {
						_step.getGuiParameter("STEP_ID").textValue = "VS";
						Trace.WriteLine("Stufe " + (j + 1).ToString() + " geändert in VS, da NextStepIO=" + nextStepIO.numberValue.ToString());
					}
				}
			}
		}

		/// <summary>
		/// Uses the same failure-state guard as checkAbsentSteps. It then walks down from number -
		/// 1 to the nearest existing active step and stops there. That step is pointed at this step
		/// only if its IO successor is -2. Example: when step 3 is added while step 2 is absent and
		/// step 1 is active with -2, step 1 gets NEXT_STEP_IO = 3.
		/// </summary>
		private void addIOStep(Tool tool, byte programNumber) {
			for (int i = 5; i >= 0; i--) {
				DataStruct _step = (DataStruct)tool.dataStructsHash["PROGSTEP:" + programNumber.ToString() + ":" + i.ToString()];
				if (_step != null) {
					if (_step.state == STATE.EMPTY || _step.state == STATE.FAIL_READ || _step.state == STATE.FAIL_PARAM) {
						return;
					}
				}
			}
			for (int i = number - 1; i >= 0; i--) {
				DataStruct _step = (DataStruct)tool.dataStructsHash["PROGSTEP:" + programNumber.ToString() + ":" + i.ToString()];
				if (_step != null && _step.getGuiParameter("STEP_ACTIVE").numberValue == 1) {
					if (_step.getGuiParameter("NEXT_STEP_IO").numberValue == -2) {
						_step.getGuiParameter("NEXT_STEP_IO").numberValue = number;

						// On older firmware LAST_STEP is reset to 0, the counterpart of
						// checkAbsentSteps setting it to 1.
						if (this.tool.compareFWVersion(tool.JumpIOJumpNIO) < 0) {
							_step.getGuiParameter("LAST_STEP").numberValue = 0;
						} 
						break;
					} else {
						break;
					}
				}
			}
		}
		#endregion
	}
}
