/*
 * Builds a WPF information page for one tool: the Tool constructor binds text blocks, panel
 * visibility and the control's own date properties to named parameters of the tool's data structs,
 * using converters to turn raw values into counts, dates and strings. Calibration, next
 * calibration and firmware dates go through the CalibrationDate, NextCalibrationDate and
 * FirmwareDate dependency properties, and text blocks then show those through DateTimeToDate.
 * Which of the Program, Setup, Diagram and Process buttons show depends on the tool type and
 * App.mainFrame.runlevel. For some tool types this is set once in the constructor. For TORQBEE and
 * PANASONIC tools it is set by a callback that runs whenever the bound TOOL_TYPE text changes and
 * uses calcType to reduce that text to a type class. The Program and Setup handlers open their
 * pages only once the data structs they need report SYNCRONIZED or CHANGED.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using toolmanager.Parameter;
using System.Diagnostics;
using toolmanager.Frontend.CustomControls;
using static toolmanager.Frontend.IXLELIN.Service;

namespace toolmanager.Frontend
{
	/// <summary>
	/// Interaktionslogik für ToolInfo.xaml
	/// </summary>
	public partial class ToolInfo : System.Windows.Controls.UserControl
	{
		/// <summary>
		/// Assigned only by the Tool constructor; with the parameterless constructor it stays null.
		/// The click handlers read it.
		/// </summary>
		public Tool tool { get; set; }
		/// <summary>
		/// Keeps the "???" default until the Tool constructor assigns the label key at its end.
		/// </summary>
		public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(string), typeof(ToolInfo), new UIPropertyMetadata("???"));
		public string pageLabel
		{
			get { return (string)GetValue(pageLabelProperty); }
			set { SetValue(pageLabelProperty, value); }
		}
		/// <summary>
		/// The DateTime.Now default is evaluated once, when this static field is initialised, so
		/// every instance shares that moment as its default until a binding supplies a value.
		/// </summary>
		public static readonly DependencyProperty CalibrationDateProperty = DependencyProperty.Register("CalibrationDate", typeof(DateTime), typeof(ToolInfo), new PropertyMetadata(DateTime.Now));

		/// <summary>
		/// Set only through a one-way multibinding when the firmware passes the service version
		/// check; TextBlock19 reads it back through DateTimeToDate.
		/// </summary>
		public DateTime NextCalibrationDate
		{
			get { return (DateTime)GetValue(NextCalibrationDateProperty); }
			set { SetValue(NextCalibrationDateProperty, value); }
		}
		public static readonly DependencyProperty NextCalibrationDateProperty = DependencyProperty.Register("NextCalibrationDate", typeof(DateTime), typeof(ToolInfo), new PropertyMetadata(DateTime.Now));

		public DateTime CalibrationDate
		{
			get { return (DateTime)GetValue(CalibrationDateProperty); }
			set { SetValue(CalibrationDateProperty, value); }
		}
		/// <summary>
		/// Holds the SOFTWARE_DATE text after firmwareDateTextToDateTime has turned it into a
		/// DateTime; TextBlock12 shows it as a date.
		/// </summary>
		public static readonly DependencyProperty FirmwareDateProperty = DependencyProperty.Register("FirmwareDate", typeof(DateTime), typeof(ToolInfo), new PropertyMetadata(DateTime.Now));

		public DateTime FirmwareDate
		{
			get { return (DateTime)GetValue(FirmwareDateProperty); }
			set { SetValue(FirmwareDateProperty, value); }
		}

		/// <summary>
		/// Has no CLR wrapper and is set only by the TOOL_TYPE binding made for TORQBEE and
		/// PANASONIC tools; each change of its value runs toolTypeChangedCallback.
		/// </summary>
		public static readonly DependencyProperty toolTypeProperty = DependencyProperty.Register("toolType", typeof(string), typeof(ToolInfo), new PropertyMetadata(new PropertyChangedCallback(toolTypeChangedCallback)));

		/// <summary>
		/// Builds the XAML tree only; no tool is stored and no bindings are made here.
		/// </summary>
		public ToolInfo()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Chains to the parameterless constructor first, because the named elements bound below
		/// exist only after InitializeComponent. All bindings are made once, in this order, and
		/// nothing here is retried, so an exception from a cast or lookup outside the try block
		/// ends construction.
		/// </summary>
		public ToolInfo(Tool tool): this()
		{
			this.tool = tool;
			// Holds the table's SyncRoot while checking and adding, so another thread cannot add
			// the same key between the null test and Add.
			lock (this.tool.dataStructsHash.SyncRoot)
			{
				// A missing key reads as null here. Add would reject a key already present, so the
				// check comes first, and each of these five names then has an entry before any
				// binding is built.
				if (this.tool.dataStructsHash["TOOLCONFIG"] == null)
                    this.tool.dataStructsHash.Add("TOOLCONFIG", new DataStruct("TOOLCONFIG", null));
				if (this.tool.dataStructsHash["TOOLSETUP"] == null)
                    this.tool.dataStructsHash.Add("TOOLSETUP", new DataStruct("TOOLSETUP", null));
				if (this.tool.dataStructsHash["PROGRECORD"] == null)
                    this.tool.dataStructsHash.Add("PROGRECORD", new DataStruct("PROGRECORD", null));
				if (this.tool.dataStructsHash["SCANRECORD"] == null)
                    this.tool.dataStructsHash.Add("SCANRECORD", new DataStruct("SCANRECORD", null));
				if (this.tool.dataStructsHash["CHAINRECORD"] == null)
                    this.tool.dataStructsHash.Add("CHAINRECORD", new DataStruct("CHAINRECORD", null));
			}

			MultiBinding binding = new MultiBinding();	//count of programs
			MultiBinding sbinding = new MultiBinding(); //count of barcodes
			MultiBinding cbinding = new MultiBinding(); //count of chains
			binding.Converter = new ProgRecordToCount();
			sbinding.Converter = new ProgRecordToCount();
			cbinding.Converter = new ProgRecordToCount();

			// Walks the eight fields numbered 0 to 7 of each record kind. Every bit of every field
			// becomes one child binding, so each ProgRecordToCount instance receives all bits of
			// its record kind, field 0 first.
			for (int count = 0; count < 8; count++)
			{
				// The cast requires the parameter to be a ToolBitFieldParameter; anything else
				// throws InvalidCastException, which is not caught in this constructor.
				foreach (ToolBitParameter bit in ((ToolBitFieldParameter)tool.getParameter("PROGRECORD", "PROGRAMS_" + count)).bits)
				{
					binding.Bindings.Add(bit.getBindingNumberValue());
				}
				foreach (ToolBitParameter stringBits in ((ToolBitFieldParameter)tool.getParameter("SCANRECORD", "BARCODES_" + count)).bits)
				{
					sbinding.Bindings.Add(stringBits.getBindingNumberValue());
				}
				foreach (ToolBitParameter chainBits in ((ToolBitFieldParameter)tool.getParameter("CHAINRECORD", "CHAINS_" + count)).bits)
				{
					cbinding.Bindings.Add(chainBits.getBindingNumberValue());
				}
			}

			// The program, barcode and chain counts go to TextBlock14, TextBlock18 and
			// TextBlock20.
			TextBlock14.SetBinding(TextBlock.TextProperty, binding);
			TextBlock18.SetBinding(TextBlock.TextProperty, sbinding);
			TextBlock20.SetBinding(TextBlock.TextProperty, cbinding);

			TextBlock01.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "TOOL_NAME").getBindigTextValue());

			TextBlock04.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "FORCE_SENSOR_DESCRIPT").getBindigTextValue());
			TextBlock05.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "FORCE_SENSOR_SN").getBindigTextValue());
			TextBlock04a.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "FORCE_SENSOR_ID").getBindigTextValue());
			TextBlock05a.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "FORCE_SENSOR_PSI").getBindigTextValue());

			// The three visibility bindings below take the same two inputs, SENSOR_PRESENT then
			// DMS_PRESENT, and differ only in the converter parameter: 1 for the DMS panel, 0 for
			// the sensor panel and 2 for both margin panels.
			MultiBinding multiBindingDmsSensorBinding = new MultiBinding();
			multiBindingDmsSensorBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "SENSOR_PRESENT").getBindingNumberValue());
			multiBindingDmsSensorBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "DMS_PRESENT").getBindingNumberValue());
			multiBindingDmsSensorBinding.Converter = new sensorVisibility();
			multiBindingDmsSensorBinding.ConverterParameter = 1;
			multiBindingDmsSensorBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			DMSSensorStackPanel.SetBinding(StackPanel.VisibilityProperty, multiBindingDmsSensorBinding);			
			
			MultiBinding multiBindingSensorBinding = new MultiBinding();
			multiBindingSensorBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "SENSOR_PRESENT").getBindingNumberValue());
			multiBindingSensorBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "DMS_PRESENT").getBindingNumberValue());
			multiBindingSensorBinding.Converter = new sensorVisibility();
			multiBindingSensorBinding.ConverterParameter = 0;
			multiBindingSensorBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
			SensorStackPanel.SetBinding(StackPanel.VisibilityProperty, multiBindingSensorBinding);

			MultiBinding multiBindingMarginBinding = new MultiBinding();
			multiBindingMarginBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "SENSOR_PRESENT").getBindingNumberValue());
			multiBindingMarginBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "DMS_PRESENT").getBindingNumberValue());
			multiBindingMarginBinding.Converter = new sensorVisibility();
			multiBindingMarginBinding.ConverterParameter = 2;
			// One binding object serves both margin panels, so they always share the same
			// visibility.
			MarginPanel.SetBinding(StackPanel.VisibilityProperty, multiBindingMarginBinding);
			MarginPanel1.SetBinding(StackPanel.VisibilityProperty, multiBindingMarginBinding);

			TextBlock06.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "ACCU_VOLTAGE").getBindigTextValue());
			TextBlock11.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "SOFTWARE_VERSION").getBindigTextValue());
			
				  
			//Kalibration
			MultiBinding multiBindingCalibration = new MultiBinding();
			// The converter gets KD_5 then K_SCAL_5 and combines them positionally into one
			// DateTime, so swapping the order changes the result.
			multiBindingCalibration.Bindings.Add(tool.getParameter("TOOLCONFIG", "KD_5").getBindingNumberValue());
			multiBindingCalibration.Bindings.Add(tool.getParameter("TOOLCONFIG", "K_SCAL_5").getBindingNumberValue());
			multiBindingCalibration.Converter = new parameterToDateTime();
			// Both the multibinding and each child binding are two-way, so a date written to
			// CalibrationDate can go back through ConvertBack into the two parameters; a one-way
			// child would not be written back.
			multiBindingCalibration.Mode = BindingMode.TwoWay;
			(multiBindingCalibration.Bindings[0] as Binding).Mode = BindingMode.TwoWay;
			(multiBindingCalibration.Bindings[1] as Binding).Mode = BindingMode.TwoWay;

			// Binds in two stages: parameters to the control's CalibrationDate, then that property
			// to TextBlock13 through DateTimeToDate.
			this.SetBinding(CalibrationDateProperty, multiBindingCalibration);

			Binding calibrationDateBinding = new Binding("CalibrationDate");
			calibrationDateBinding.Source = this;
			calibrationDateBinding.Mode = BindingMode.OneWay;
			calibrationDateBinding.Converter = new DateTimeToDate();
			TextBlock13.SetBinding(TextBlock.TextProperty, calibrationDateBinding);

			// neue Kalibrationsberechnung
			if (tool.compareFWVersion(tool.serviceVersion) >= 0)
			{
				MultiBinding nextCalibrationBinding = new MultiBinding();
				// Firmware at storeVersion or newer keeps the next calibration time in TOOLSTORE
				// as two values, _1 then _0; older firmware uses K_SCAL_3 then KD_3 from
				// TOOLCONFIG, in the same positions for the converter.
				if (tool.compareFWVersion(Tool.storeVersion) >= 0)
				{
					nextCalibrationBinding.Bindings.Add(tool.getParameter("TOOLSTORE", "CAL_TIME_NEXT_1").getBindingNumberValue());
					nextCalibrationBinding.Bindings.Add(tool.getParameter("TOOLSTORE", "CAL_TIME_NEXT_0").getBindingNumberValue());
				}
				else
				{
					nextCalibrationBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "K_SCAL_3").getBindingNumberValue());
					nextCalibrationBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "KD_3").getBindingNumberValue());
				}

				nextCalibrationBinding.Converter = new parameterToDateTime();
				this.SetBinding(NextCalibrationDateProperty, nextCalibrationBinding);

				Binding nextCalibrationDateBinding = new Binding("NextCalibrationDate");
				nextCalibrationDateBinding.Source = this;
				nextCalibrationDateBinding.Converter = new DateTimeToDate();
				TextBlock19.SetBinding(TextBlock.TextProperty, nextCalibrationDateBinding);
			}
			else
			{
				// Set as a plain local value, so no binding updates this text later.
				TextBlock19.Text = "N/A";
			}

			// Uses the same firmware gate as the next calibration date. The converter gets
			// ALL_SCREWS first, then the two service limit values from TOOLSTORE or TOOLCONFIG
			// depending on storeVersion.
			if (tool.compareFWVersion(tool.serviceVersion) >= 0)
			{
				MultiBinding binding1 = new MultiBinding();
				binding1.Bindings.Add(tool.getParameter("DIAGNOSIS", "ALL_SCREWS").getBindingNumberValue());
				if (tool.compareFWVersion(Tool.storeVersion) >= 0)
				{
					binding1.Bindings.Add(tool.getParameter("TOOLSTORE", "SERVICE_1_1").getBindingNumberValue());
					binding1.Bindings.Add(tool.getParameter("TOOLSTORE", "SERVICE_1_0").getBindingNumberValue());
				}
				else
				{
					binding1.Bindings.Add(tool.getParameter("TOOLCONFIG", "KI_4").getBindingNumberValue());
					binding1.Bindings.Add(tool.getParameter("TOOLCONFIG", "KP_4").getBindingNumberValue());
				}
				binding1.Converter = new RestScrewTillService();
				TextBlock21.SetBinding(TextBlock.TextProperty, binding1);
			}
			else
			{
				TextBlock21.Text = "N/A";
			}

			// SOFTWARE_DATE text becomes a DateTime on FirmwareDate, which TextBlock12 then shows
			// through DateTimeToDate.
			Binding BindingFirmwareDate = tool.getParameter("TOOLCONFIG", "SOFTWARE_DATE").getBindigTextValue();
			BindingFirmwareDate.Converter = new firmwareDateTextToDateTime();
			this.SetBinding(FirmwareDateProperty, BindingFirmwareDate);

			Binding firmwareDateBinding = new Binding("FirmwareDate");
			firmwareDateBinding.Source = this;
			firmwareDateBinding.Converter = new DateTimeToDate();
			TextBlock12.SetBinding(TextBlock.TextProperty, firmwareDateBinding);

			// If building this binding throws, only a trace line is written and TextBlock15 stays
			// unbound; construction carries on.
			try
			{
				MultiBinding bindingSpindelString = new MultiBinding();
	
				bindingSpindelString.Bindings.Add(tool.getParameter("TOOLCONFIG", "RPM_SPINDLE").getBindigTextValue());
				bindingSpindelString.Bindings.Add(tool.getParameter("TOOLCONFIG", "GEAR_RATIO_FACTOR").getBindigTextValue());
				bindingSpindelString.Bindings.Add(tool.getParameter("TOOLCONFIG", "ANGULAR_GEAR_RATIO").getBindigTextValue());
				bindingSpindelString.Bindings.Add(tool.getParameter("TOOLSETUP", "LAMP_TEST_TIME").getBindigTextValue());
				bindingSpindelString.Converter = new RMPdecPointConverter();
				// The converter gets the four texts in this order, RPM_SPINDLE, GEAR_RATIO_FACTOR,
				// ANGULAR_GEAR_RATIO, LAMP_TEST_TIME, together with the whole tool as its
				// parameter.
				bindingSpindelString.ConverterParameter = tool;
				TextBlock15.SetBinding(TextBlock.TextProperty, bindingSpindelString);
			}
			catch (Exception)
			{
				Trace.WriteLine("hier");
			}


			// SPINDLE_DESCRIPT is bound three times: part 0 to TextBlock17, part 1 to
			// TextBlock17a, and TextBlock17a's visibility from splitStringInTwoVisibility.
			Binding textblockSpindle = tool.getParameter("TOOLCONFIG", "SPINDLE_DESCRIPT").getBindigTextValue();
			textblockSpindle.Converter = new splitStringInTwo();
			textblockSpindle.ConverterParameter = 0;
			TextBlock17.SetBinding(TextBlock.TextProperty, textblockSpindle);

			Binding textblockSpindelvalue = tool.getParameter("TOOLCONFIG", "SPINDLE_DESCRIPT").getBindigTextValue();
			textblockSpindelvalue.Converter = new splitStringInTwo();
			textblockSpindelvalue.ConverterParameter = 1;
			TextBlock17a.SetBinding(TextBlock.TextProperty, textblockSpindelvalue);

			Binding textblockSpindelvaluetwo = tool.getParameter("TOOLCONFIG", "SPINDLE_DESCRIPT").getBindigTextValue();
			textblockSpindelvaluetwo.Converter = new splitStringInTwoVisibility();
			TextBlock17a.SetBinding(TextBlock.VisibilityProperty, textblockSpindelvaluetwo);

			MomentForceMinTextBlock.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "MOMENT_FORCE_MIN").getBindigTextValue());
			MomentForceMaxTextBlock.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "MOMENT_FORCE_MAX").getBindigTextValue());

			TextBlock03.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "SPINDLE_SN").getBindigTextValue());
			
			// Overrides the "???" default of pageLabel.
			this.pageLabel = "ToolInfo_Nav_Element_Label";

			// Diagram and Process button visibility follow SOFTWARE_VERSION compared with
			// DiagramFWVersion. Assigning Visibility directly further down replaces these bindings
			// with fixed values.
			Binding bindingDiagram = tool.getParameter("TOOLCONFIG", "SOFTWARE_VERSION").getBindigTextValue();
			bindingDiagram.ConverterParameter = tool.DiagramFWVersion;
			bindingDiagram.Converter = new firmwareVersionToVisibility();
			DiagramButton.SetBinding(Button.VisibilityProperty, bindingDiagram);

			Binding bindingDiagramProcess = tool.getParameter("TOOLCONFIG", "SOFTWARE_VERSION").getBindigTextValue();
			bindingDiagramProcess.ConverterParameter = tool.DiagramFWVersion;
			bindingDiagramProcess.Converter = new firmwareVersionToVisibility();
			ProcessButton.SetBinding(Button.VisibilityProperty, bindingDiagramProcess);

			// For these tool types TextBlock02 shows TOOL_TYPE unchanged, and button visibility is
			// fixed once from the runlevel at construction. A runlevel outside the cases below
			// leaves the buttons as they are.
			if (tool.toolType == TOOL_TYPE.ACCUTOOL || tool.toolType == TOOL_TYPE.PROG3 || tool.toolType == TOOL_TYPE.PROG5 || tool.toolType == TOOL_TYPE.IXLELIN || tool.toolType == TOOL_TYPE.TORQUEFOX2 || this.tool.toolType == TOOL_TYPE.OPTIBLIND)
			{
				TextBlock02.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "TOOL_TYPE").getBindigTextValue());
				// Evaluator hides only Setup. Programmer, administrator and manufacturer show all
				// four buttons. Net administrator, gauging and service show only Setup.
				switch (App.mainFrame.runlevel)
				{
					case RUNLEVEL.EVALUATOR:
						{
							programButton.Visibility = Visibility.Visible;
							setupButton.Visibility = Visibility.Collapsed;
							DiagramButton.Visibility = Visibility.Visible;
							ProcessButton.Visibility = Visibility.Visible;
						}
						break;
					case RUNLEVEL.PROGRAMMER: 
						{
							programButton.Visibility = Visibility.Visible;
							setupButton.Visibility = Visibility.Visible;
							DiagramButton.Visibility = Visibility.Visible;
							ProcessButton.Visibility = Visibility.Visible;
						}
						break;
					case RUNLEVEL.ADMINISTRATOR: 
						{
							programButton.Visibility = Visibility.Visible;
							setupButton.Visibility = Visibility.Visible;
							DiagramButton.Visibility = Visibility.Visible;
							ProcessButton.Visibility = Visibility.Visible;
						}
						break;
					case RUNLEVEL.NET_ADMINISTRATOR:
						{
							programButton.Visibility = Visibility.Collapsed;
							setupButton.Visibility = Visibility.Visible;
							DiagramButton.Visibility = Visibility.Collapsed;
							ProcessButton.Visibility = Visibility.Collapsed;
						}
						break;
					case RUNLEVEL.GAUGING:
						{
							programButton.Visibility = Visibility.Collapsed;
							setupButton.Visibility = Visibility.Visible;
							DiagramButton.Visibility = Visibility.Collapsed;
							ProcessButton.Visibility = Visibility.Collapsed;
						}
						break;
					case RUNLEVEL.SERVICE:
						{
							programButton.Visibility = Visibility.Collapsed;
							setupButton.Visibility = Visibility.Visible;
							DiagramButton.Visibility = Visibility.Collapsed;
							ProcessButton.Visibility = Visibility.Collapsed;
						}
						break;
					case RUNLEVEL.MANUFACTURER: 
						{
							programButton.Visibility = Visibility.Visible;
							setupButton.Visibility = Visibility.Visible;
							DiagramButton.Visibility = Visibility.Visible;
							ProcessButton.Visibility = Visibility.Visible;
						 }
						break;
				}
			}
			// For TORQBEE and PANASONIC the shown type combines TOOL_TYPE and SERVO_TYPE, and
			// button visibility is left to toolTypeChangedCallback.
			if (tool.toolType == TOOL_TYPE.TORQBEE || this.tool.toolType == TOOL_TYPE.PANASONIC)
			{
				MultiBinding toolTypeBinding = new MultiBinding();
				toolTypeBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "TOOL_TYPE").getBindigTextValue());
				toolTypeBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "SERVO_TYPE").getBindigTextValue());
				toolTypeBinding.Converter = new twoParameterToStringToolType();
				toolTypeBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
				
				TextBlock02.SetBinding(TextBlock.TextProperty, toolTypeBinding);
				// Binding toolTypeProperty fires toolTypeChangedCallback whenever the effective
				// TOOL_TYPE text changes, including the first value if it differs from the null
				// default.
				this.SetBinding(toolTypeProperty, tool.getParameter("TOOLCONFIG", "TOOL_TYPE").getBindigTextValue());
			}
		}

		

		/// <summary>
		/// Opens ProgramList only when PROGRECORD, SCANRECORD, CHAINRECORD and TOOLCONFIG each
		/// report SYNCRONIZED or CHANGED; otherwise the click does nothing.
		/// </summary>
		private void Button_Click_Program(object sender, RoutedEventArgs e)
		{
			try
			{				
				// The checks are nested, so evaluation stops at the first struct not yet loaded.
				// Any exception, such as a null tool, is caught and only traced.
				if (((DataStruct)tool.dataStructsHash["PROGRECORD"]).state == STATE.SYNCRONIZED || ((DataStruct)tool.dataStructsHash["PROGRECORD"]).state == STATE.CHANGED)
					if (((DataStruct)tool.dataStructsHash["SCANRECORD"]).state == STATE.SYNCRONIZED || ((DataStruct)tool.dataStructsHash["SCANRECORD"]).state == STATE.CHANGED)
						if (((DataStruct)tool.dataStructsHash["CHAINRECORD"]).state == STATE.SYNCRONIZED || ((DataStruct)tool.dataStructsHash["CHAINRECORD"]).state == STATE.CHANGED)
							if (((DataStruct)tool.dataStructsHash["TOOLCONFIG"]).state == STATE.SYNCRONIZED || ((DataStruct)tool.dataStructsHash["TOOLCONFIG"]).state == STATE.CHANGED)
							{
								NavigationElement ne = new NavigationElement(new ProgramList(tool));
							}
			}
			catch
			{
				Trace.WriteLine("Offensichtlich noch nicht alles geladen");
			}
		}

		/// <summary>
		/// Opens Setup only when all seven listed structs report SYNCRONIZED or CHANGED. Only
		/// TOOLCONFIG and TOOLSETUP are pre-created by the constructor; if another entry is missing
		/// it reads as null, reading its state then throws, and the catch only traces.
		/// </summary>
		private void Button_Click_Setup(object sender, RoutedEventArgs e)
		{
			try
			{
				if (((DataStruct)tool.dataStructsHash["TOOLCONFIG"]).state == STATE.SYNCRONIZED || ((DataStruct)tool.dataStructsHash["TOOLCONFIG"]).state == STATE.CHANGED)
					if (((DataStruct)tool.dataStructsHash["TOOLSETUP"]).state == STATE.SYNCRONIZED || ((DataStruct)tool.dataStructsHash["TOOLSETUP"]).state == STATE.CHANGED)
						if (((DataStruct)tool.dataStructsHash["WLANSETUP"]).state == STATE.SYNCRONIZED || ((DataStruct)tool.dataStructsHash["WLANSETUP"]).state == STATE.CHANGED)
							if (((DataStruct)tool.dataStructsHash["RF868SETUP"]).state == STATE.SYNCRONIZED || ((DataStruct)tool.dataStructsHash["RF868SETUP"]).state == STATE.CHANGED)
								if (((DataStruct)tool.dataStructsHash["DIAGNOSIS"]).state == STATE.SYNCRONIZED || ((DataStruct)tool.dataStructsHash["DIAGNOSIS"]).state == STATE.CHANGED)
									if (((DataStruct)tool.dataStructsHash["LEDSETUP"]).state == STATE.SYNCRONIZED || ((DataStruct)tool.dataStructsHash["LEDSETUP"]).state == STATE.CHANGED)
										if (((DataStruct)tool.dataStructsHash["DATE"]).state == STATE.SYNCRONIZED || ((DataStruct)tool.dataStructsHash["DATE"]).state == STATE.CHANGED)
										{
											NavigationElement ne = new NavigationElement(new Setup(tool));
										}
			}
			catch
			{
				Trace.WriteLine("Offensichtlich noch nicht alles geladen");
			}
		}
		/// <summary>
		/// Unlike Program and Setup, this handler and the Diagram handler open their pages without
		/// checking any struct state.
		/// </summary>
		private void Button_Click_Process(object sender, RoutedEventArgs e)
		{
			NavigationElement ne = new NavigationElement(new Statistic(tool));

		}
		private void Button_Click_Diagram(object sender, RoutedEventArgs e)
		{
			NavigationElement ne = new NavigationElement(new Chart(tool));
		}

		/// <summary>
		/// Runs on every change of the bound TOOL_TYPE text. It classifies the new text with
		/// calcType and sets the four button visibilities from that class and the current runlevel.
		/// </summary>
		static void toolTypeChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
		{
			ToolInfo control = (ToolInfo)obj;
			String type = calcType((string)e.NewValue);
			// calcType returns "" rather than null when nothing matches, and "" then fails the
			// class test below, leaving the buttons unchanged.
			if (type!=null)
			{
				// These five values are exactly the non-empty results calcType can return.
				if (type == "L" || type == "SO" || type == "SOP" || type == "EC" || type=="EC2")
				{
					// Any exception inside the switch, for example from App.mainFrame, is
					// swallowed and the buttons keep whatever visibility they already had.
					try
					{
						switch (App.mainFrame.runlevel)
						{
							// Evaluator never sees Setup. L shows only Program; the other classes
							// also show Process and Diagram.
							case RUNLEVEL.EVALUATOR:
								{
									if (type == "L")
									{
										control.programButton.Visibility = Visibility.Visible;
										control.setupButton.Visibility = Visibility.Collapsed;
										control.ProcessButton.Visibility = Visibility.Collapsed;
										control.DiagramButton.Visibility = Visibility.Collapsed;
									}
									else if (type == "SO")
									{
										control.programButton.Visibility = Visibility.Visible;
										control.setupButton.Visibility = Visibility.Collapsed;
										control.ProcessButton.Visibility = Visibility.Visible;
										control.DiagramButton.Visibility = Visibility.Visible;
									}
									else if (type == "SOP" || type == "EC" || type == "EC2")
									{
										control.programButton.Visibility = Visibility.Visible;
										control.setupButton.Visibility = Visibility.Collapsed;
										control.ProcessButton.Visibility = Visibility.Visible;
										control.DiagramButton.Visibility = Visibility.Visible;
									}
								}
								break;
							// Programmer and administrator give the same result: L shows Program
							// and Setup, every other class shows all four buttons.
							case RUNLEVEL.PROGRAMMER:
								{
									if (type == "L")
									{
										control.programButton.Visibility = Visibility.Visible;
										control.setupButton.Visibility = Visibility.Visible;
										control.ProcessButton.Visibility = Visibility.Collapsed;
										control.DiagramButton.Visibility = Visibility.Collapsed;
									}
									else if (type == "SO")
									{
										control.programButton.Visibility = Visibility.Visible;
										control.setupButton.Visibility = Visibility.Visible;
										control.ProcessButton.Visibility = Visibility.Visible;
										control.DiagramButton.Visibility = Visibility.Visible;
									}
									else if (type == "SOP" || type == "EC" || type == "EC2")
									{
										control.programButton.Visibility = Visibility.Visible;
										control.setupButton.Visibility = Visibility.Visible;
										control.ProcessButton.Visibility = Visibility.Visible;
										control.DiagramButton.Visibility = Visibility.Visible;
									}
								}
								break;
							case RUNLEVEL.ADMINISTRATOR:
								{
									if (type == "L")
									{
										control.programButton.Visibility = Visibility.Visible;
										control.setupButton.Visibility = Visibility.Visible;
										control.ProcessButton.Visibility = Visibility.Collapsed;
										control.DiagramButton.Visibility = Visibility.Collapsed;
									}
									else if (type == "SO")
									{
										control.programButton.Visibility = Visibility.Visible;
										control.setupButton.Visibility = Visibility.Visible;
										control.ProcessButton.Visibility = Visibility.Visible;
										control.DiagramButton.Visibility = Visibility.Visible;
									}
									else if (type == "SOP" || type == "EC" || type == "EC2")
									{
										control.programButton.Visibility = Visibility.Visible;
										control.setupButton.Visibility = Visibility.Visible;
										control.ProcessButton.Visibility = Visibility.Visible;
										control.DiagramButton.Visibility = Visibility.Visible;
									}

								}
								break;
							// Net administrator: L hides everything; every other class shows only
							// Setup.
							case RUNLEVEL.NET_ADMINISTRATOR:
								{
									if (type == "L")
									{
										control.programButton.Visibility = Visibility.Collapsed;
										control.setupButton.Visibility = Visibility.Collapsed;
										control.ProcessButton.Visibility = Visibility.Collapsed;
										control.DiagramButton.Visibility = Visibility.Collapsed;
									}
									else if (type == "SO")
									{
										control.programButton.Visibility = Visibility.Collapsed;
										control.setupButton.Visibility = Visibility.Visible;
										control.ProcessButton.Visibility = Visibility.Collapsed;
										control.DiagramButton.Visibility = Visibility.Collapsed;
									}
									else if (type == "SOP" || type == "EC" || type == "EC2")
									{
										control.programButton.Visibility = Visibility.Collapsed;
										control.setupButton.Visibility = Visibility.Visible;
										control.ProcessButton.Visibility = Visibility.Collapsed;
										control.DiagramButton.Visibility = Visibility.Collapsed;
									}
								}
								break;
							// Gauging: L hides everything, SO shows only Setup, and SOP, EC and
							// EC2 show Program and Setup.
							case RUNLEVEL.GAUGING:
								{
									if (type == "L")
									{
										control.programButton.Visibility = Visibility.Collapsed;
										control.setupButton.Visibility = Visibility.Collapsed;
										control.ProcessButton.Visibility = Visibility.Collapsed;
										control.DiagramButton.Visibility = Visibility.Collapsed;
									}
									else if (type == "SO")
									{
										control.programButton.Visibility = Visibility.Collapsed;
										control.setupButton.Visibility = Visibility.Visible;
										control.ProcessButton.Visibility = Visibility.Collapsed;
										control.DiagramButton.Visibility = Visibility.Collapsed;
									}
									else if (type == "SOP" || type == "EC" || type == "EC2")
									{
										control.programButton.Visibility = Visibility.Visible;
										control.setupButton.Visibility = Visibility.Visible;
										control.ProcessButton.Visibility = Visibility.Collapsed;
										control.DiagramButton.Visibility = Visibility.Collapsed;
									}
								}
								break;
							// Service: L hides everything; every other class shows only Setup.
							case RUNLEVEL.SERVICE:
								{
									if (type == "L")
									{
										control.programButton.Visibility = Visibility.Collapsed;
										control.setupButton.Visibility = Visibility.Collapsed;
										control.ProcessButton.Visibility = Visibility.Collapsed;
										control.DiagramButton.Visibility = Visibility.Collapsed;
									}
									else if (type == "SO")
									{
										control.programButton.Visibility = Visibility.Collapsed;
										control.setupButton.Visibility = Visibility.Visible;
										control.ProcessButton.Visibility = Visibility.Collapsed;
										control.DiagramButton.Visibility = Visibility.Collapsed;
									}
									else if (type == "SOP" || type == "EC" || type == "EC2")
									{
										control.programButton.Visibility = Visibility.Collapsed;
										control.setupButton.Visibility = Visibility.Visible;
										control.ProcessButton.Visibility = Visibility.Collapsed;
										control.DiagramButton.Visibility = Visibility.Collapsed;
									}
								}
								break;
							// Manufacturer shows all four buttons for every class.
							case RUNLEVEL.MANUFACTURER:
								{
									if (type == "L")
									{
										control.programButton.Visibility = Visibility.Visible;
										control.setupButton.Visibility = Visibility.Visible;
										control.ProcessButton.Visibility = Visibility.Visible;
										control.DiagramButton.Visibility = Visibility.Visible;
									}
									else if (type == "SO")
									{
										control.programButton.Visibility = Visibility.Visible;
										control.setupButton.Visibility = Visibility.Visible;
										control.ProcessButton.Visibility = Visibility.Visible;
										control.DiagramButton.Visibility = Visibility.Visible;
									}
									else if (type == "SOP" || type == "EC" || type == "EC2")
									{
										control.programButton.Visibility = Visibility.Visible;
										control.setupButton.Visibility = Visibility.Visible;
										control.ProcessButton.Visibility = Visibility.Visible;
										control.DiagramButton.Visibility = Visibility.Visible;
									}
								}
								break;
						}
					}
					catch
					{
					}
				}
			}
		}
		/// <summary>
		/// Maps a tool type string to one of "L", "SO", "SOP", "EC" or "EC2" by splitting it on '-'
		/// and testing prefixes of the segments. It returns "" when a branch matches but no inner
		/// case does, and "L" when no branch matches or parsing throws. It writes a log entry on
		/// every call.
		/// </summary>
		public static string calcType(string type)
		{
			String str = "";
			App.mainFrame.threadingHelper.addLog("Calc Tool Type Schrauber");
			// This test uses the app-wide App.ccurrentTool, not the type argument; a PROG3 current
			// tool always yields "EC".
			if (App.ccurrentTool.toolType == TOOL_TYPE.PROG3)
			{
				return "EC";
			}
				
			try
			{
				// A string without '-' gives one segment, so any later use of splitType[1] throws
				// and the catch returns "L".
				string[] splitType = type.Split('-');

				// Single-letter prefix. Example "A-MCA12": the second segment has 5 characters,
				// more than 3, so its first three, "MCA", give "SO". "P-SOP" has exactly 3 and is
				// matched whole, giving "SOP". "A-XYZ9" matches no case and returns "".
				if (splitType[0] == "A" || splitType[0] == "P" || splitType[0] == "S" || splitType[0] == "X" || splitType[0] == "N")
				{
					// Only lengths above 3 go to the prefix switch, so a three-character code such
					// as "SOP" or "EC2" takes the whole-segment switch.
					if (splitType[1].Length > 3)
					{
						switch (splitType[1].Substring(0, 3))
						{
							case "MCA":
								str = "SO";
								break;
							case "MTA":
								str = "SOP";
								break;
							case "CTA":
								str = "EC";
								break;
						}
					}
					else
					{
						switch (splitType[1])
						{
							case "L":
								str = "L";
								break;
							case "SO":
								str = "SO";
								break;
							case "SOP":
								str = "SOP";
								break;
							case "ECO":
								str = "EC";
								break;
							case "EC":
								str = "EC";
								break;
							case "EC2":
								str = "EC2";
								break;
						}
					}
				}
				else if (splitType[0].Substring(0, 2) == "TB")
				{
					// The letter after "TB" must be A, P, S or N; "X" is accepted only in the
					// single-letter branch above.
					if (splitType[0].Substring(2, 1) == "A" || splitType[0].Substring(2, 1) == "P" || splitType[0].Substring(2, 1) == "S" || splitType[0].Substring(2, 1) == "N")
					{
						// Drops the first three characters and matches the rest. Example "TBAEC2":
						// the rest is "EC2", giving "EC2". "ECO" maps to "EC" here too.
						switch (splitType[0].Remove(0, 3))
						{
							case "L":
								str = "L";
								break;
							case "SO":
								str = "SO";
								break;
							case "SOP":
								str = "SOP";
								break;
							case "ECO":
								str = "EC";
								break;
							case "EC":
								str = "EC";
								break;
							case "EC2":
								str = "EC2";
								break;
						}
					}
				}
				else if (splitType[0].Substring(0, 2) == "AB")
				{
					if (splitType[0].Substring(2, 1) == "A" || splitType[0].Substring(2, 1) == "P" || splitType[0].Substring(2, 1) == "S" || splitType[0].Substring(2, 1) == "N")
					{
						// Unlike the TB branch, the class comes from the first three characters of
						// the second segment. Example "ABP-CTA5" gives "EC".
						switch (splitType[1].Substring(0, 3))
						{
							case "MCA":
								str = "SO";
								break;
							case "MTA":
								str = "SOP";
								break;
							case "CTA":
								str = "EC";
								break;
						}
					}
				}
				else if (splitType[0] == "HGBS")
				{
					// Example "HGBS-E20x" gives "EC"; any other second segment leaves "".
					if (splitType[1].Substring(0, 3) == "E20")
					{
						str = "EC";
					}
				}
				else if (splitType[0].Substring(0, 3) == "TT1" || splitType[0].Substring(0, 3) == "TT2" || splitType[0].Substring(0, 3) == "TT3" || splitType[0].Substring(0, 3) == "TT4")
				{
					// A numeric second segment, with or without trailing 'L', gives "EC". Example
					// "TT2-40L": trimming 'L' leaves 40, so "EC". "TT2-XL" gives "L", and plain
					// "TT2" gives "L" because it has only one segment.
					if (splitType.Length >= 2)
					{
						int temp = 0;
						if (int.TryParse(splitType[1], out temp))
						{
							str = "EC";
						}
						else if (int.TryParse(splitType[1].TrimEnd('L'), out temp))
						{
							str = "EC";
						}
						else
						{
							str = "L";
						}
					}
					else
					{
						str = "L";
					}
				}
				else if (splitType[0] == "EAS")
				{
					// The tests run from the fourth character of the second segment, in this
					// order. Example "EAS-123CC1": "CC" gives "SO". "EAS-123T" has only 4
					// characters, so the two-character tests are skipped and "T" gives "EC".
					// "EAS-123R2T" fails the C and T tests and "RT", then "R2T" gives "EC2".
					if (splitType[1].Length > 4 && splitType[1].Substring(3, 2) == "CC")
					{
						str = "SO";
					}
					else if (splitType[1].Length > 4 && splitType[1].Substring(3, 2) == "CT")
					{
						str = "SOP";
					}
					else if (splitType[1].Substring(3, 1) == "C")
					{
						str = "L";
					}
					else if (splitType[1].Substring(3, 1) == "T")
					{
						str = "EC";
					}
					else if (splitType[1].Substring(3, 2) == "RT")
					{
						str = "EC";
					}
					else if (splitType[1].Substring(3, 3) == "R2T")
					{
						str = "EC2";
					}
					else
					{
						str = "L";
					}
				}
				else
				{
					str = "L";
				}
			}
			catch
			{
				// Null input, a missing second segment or a segment too short for Substring all
				// end here as "L".
				str = "L";
			}
			return str;
		}
	}
}
