/*
 * A user control that shows details of one tool by binding text blocks and panels to the tool's
 * parameter values, mostly through value converters. The constructor makes sure four data structs
 * exist on the tool, collapses the four action buttons, and then binds the toolType dependency
 * property to the CURRENT_SWITCH_F parameter. Each change of toolType runs a static callback that
 * sets two text blocks and decides which buttons to show, based on the tool type and the
 * application's current runlevel. The button handlers build the matching page for the same tool
 * and hand it to a new NavigationElement.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Diagnostics;
using toolmanager.Frontend.CustomControls;


namespace toolmanager.Frontend.RENRILOR
{
    /// <summary>
    /// Interaktionslogik für ToolInfo.xaml
    /// </summary>
	public partial class ToolInfo : UserControl
	{
        #region Dependency
        /// <summary>
        /// Starts as "???" until the constructor that takes a tool assigns its own label; the
        /// parameterless constructor leaves this default in place.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(String), typeof(ToolInfo), new UIPropertyMetadata("???"));
        public String pageLabel
        {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }

        /// <summary>
        /// A plain auto-property, not a dependency property, so changing it raises no change
        /// notification. The bindings built in the constructor come from the tool passed there, not
        /// from this property.
        /// </summary>
        public toolmanager.Parameter.Tool tool
        {
            get;
            set;
        }


        /// <summary>
        /// The DateTime.Now default is read once, when the static field is initialized, so every
        /// instance shares that same default timestamp rather than the time of its own creation.
        /// </summary>
        public static readonly DependencyProperty CalibrationDateProperty = DependencyProperty.Register("CalibrationDate", typeof(DateTime), typeof(ToolInfo), new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// Wraps NextCalibrationDateProperty, which is declared just below.
        /// </summary>
        public DateTime NextCalibrationDate
        {
            get { return (DateTime)GetValue(NextCalibrationDateProperty); }
            set { SetValue(NextCalibrationDateProperty, value); }
        }

        public static readonly DependencyProperty NextCalibrationDateProperty = DependencyProperty.Register("NextCalibrationDate", typeof(DateTime), typeof(ToolInfo), new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// Wraps CalibrationDateProperty, declared above NextCalibrationDate.
        /// </summary>
        public DateTime CalibrationDate
        {
            get { return (DateTime)GetValue(CalibrationDateProperty); }
            set { SetValue(CalibrationDateProperty, value); }
        }

        public static readonly DependencyProperty FirmwareDateProperty = DependencyProperty.Register("FirmwareDate", typeof(DateTime), typeof(ToolInfo), new PropertyMetadata(DateTime.Now));

        public DateTime FirmwareDate
        {
            get { return (DateTime)GetValue(FirmwareDateProperty); }
            set { SetValue(FirmwareDateProperty, value); }
        }

        /// <summary>
        /// No default value is given, so toolType starts at 0. WPF calls the callback only when the
        /// effective value actually changes.
        /// </summary>
        public static readonly DependencyProperty toolTypeProperty = DependencyProperty.Register("toolType", typeof(int), typeof(ToolInfo),
            new PropertyMetadata(new PropertyChangedCallback(toolTypeChangedCallback)));

        public int toolType
        {
            get { return (int)GetValue(toolTypeProperty); }
            set { SetValue(toolTypeProperty, value); }
        }

        /// <summary>
        /// Runs on every change of toolType, whether from a direct assignment or from the
        /// CURRENT_SWITCH_F binding. It casts the sender to ToolInfo and the new value to Int32.
        /// </summary>
        private static void toolTypeChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {

            ToolInfo toolInfo = (ToolInfo)obj;
            Int32 toolType = (Int32)e.NewValue;
            // The set tested here is a toolType divisible by 3, or one of 16, 22, 46 and 76. For
            // example, 9 gives 9 % 3 == 0 and 16 is listed, so both show "N/A"; 10 gives 10 % 3 ==
            // 1 and is not listed, so it shows "10" and "1". Under the MANUFACTURER runlevel the
            // else branch is always taken.
            if ((toolType % 3 == 0 || toolType == 16 || toolType == 22 || toolType == 46 || toolType == 76)
                && App.mainFrame.runlevel != RUNLEVEL.MANUFACTURER)
            {
                toolInfo.TextBlock18.Text = "N/A";
                toolInfo.TextBlock20.Text = "N/A";
            }
            else
            {
                toolInfo.TextBlock18.Text = "10";
                toolInfo.TextBlock20.Text = "1";

            }

            // Only the switch is inside the try. An exception here, such as a null App.mainFrame,
            // is discarded and the buttons keep their previous visibility. The text assignments
            // above are outside the try, so an exception there is not caught.
            try
            {
                // For each runlevel, the same tool-type test as above chooses between two button
                // layouts. A runlevel with no case leaves all four buttons as they were.
                switch (App.mainFrame.runlevel)
                {
                    case RUNLEVEL.EVALUATOR:
                        if (toolType % 3 == 0 || toolType == 16 || toolType == 22 || toolType == 46 || toolType == 76)
                        {
                            toolInfo.programButton.Visibility = Visibility.Collapsed;
                            toolInfo.setupButton.Visibility = Visibility.Collapsed;
                            toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                            toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            toolInfo.programButton.Visibility = Visibility.Visible;
                            toolInfo.setupButton.Visibility = Visibility.Collapsed;
                            toolInfo.ProcessButton.Visibility = Visibility.Visible;
                            toolInfo.DiagramButton.Visibility = Visibility.Visible;
                        }
                        break;
                    case RUNLEVEL.PROGRAMMER:
                        if (toolType % 3 == 0 || toolType == 16 || toolType == 22 || toolType == 46 || toolType == 76)
                        {
                            toolInfo.programButton.Visibility = Visibility.Visible;
                            toolInfo.setupButton.Visibility = Visibility.Visible;
                            toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                            toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            toolInfo.programButton.Visibility = Visibility.Visible;
                            toolInfo.setupButton.Visibility = Visibility.Visible;
                            toolInfo.ProcessButton.Visibility = Visibility.Visible;
                            toolInfo.DiagramButton.Visibility = Visibility.Visible;
                        }
                        break;
                    case RUNLEVEL.ADMINISTRATOR:
                        if (toolType % 3 == 0 || toolType == 16 || toolType == 22 || toolType == 46 || toolType == 76)
                        {
                            toolInfo.programButton.Visibility = Visibility.Visible;
                            toolInfo.setupButton.Visibility = Visibility.Visible;
                            toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                            toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            toolInfo.programButton.Visibility = Visibility.Visible;
                            toolInfo.setupButton.Visibility = Visibility.Visible;
                            toolInfo.ProcessButton.Visibility = Visibility.Visible;
                            toolInfo.DiagramButton.Visibility = Visibility.Visible;
                        }
                        break;
                    case RUNLEVEL.NET_ADMINISTRATOR:
                        if (toolType % 3 == 0 || toolType == 16 || toolType == 22 || toolType == 46 || toolType == 76)
                        {
                            toolInfo.programButton.Visibility = Visibility.Collapsed;
                            toolInfo.setupButton.Visibility = Visibility.Collapsed;
                            toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                            toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            toolInfo.programButton.Visibility = Visibility.Collapsed;
                            toolInfo.setupButton.Visibility = Visibility.Visible;
                            toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                            toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                        }
                        break;
                    // GAUGING tests toolType % 3 == 2 instead of == 0. For example, 5 shows only
                    // the setup button, while 6 (remainder 0, not listed) collapses all four
                    // buttons.
                    case RUNLEVEL.GAUGING:
                        if (toolType % 3 == 2 || toolType == 16 || toolType == 22 || toolType == 46 || toolType == 76)
                        {
                            toolInfo.programButton.Visibility = Visibility.Collapsed;
                            toolInfo.setupButton.Visibility = Visibility.Visible;
                            toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                            toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            toolInfo.programButton.Visibility = Visibility.Collapsed;
                            toolInfo.setupButton.Visibility = Visibility.Collapsed;
                            toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                            toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                        }
                        break;
                    case RUNLEVEL.SERVICE:
                        if (toolType % 3 == 0 || toolType == 16 || toolType == 22 || toolType == 46 || toolType == 76)
                        {
                            toolInfo.programButton.Visibility = Visibility.Collapsed;
                            toolInfo.setupButton.Visibility = Visibility.Collapsed;
                            toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                            toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                        }
                        else
                        {
                            toolInfo.programButton.Visibility = Visibility.Collapsed;
                            toolInfo.setupButton.Visibility = Visibility.Visible;
                            toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                            toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                        }
                        break;
                    // MANUFACTURER shows all four buttons whatever the tool type.
                    case RUNLEVEL.MANUFACTURER:
                        toolInfo.programButton.Visibility = Visibility.Visible;
                        toolInfo.setupButton.Visibility = Visibility.Visible;
                        toolInfo.ProcessButton.Visibility = Visibility.Visible;
                        toolInfo.DiagramButton.Visibility = Visibility.Visible;
                        break;
                }
            }
            catch { }
        }

        #endregion

		public ToolInfo()
		{
			this.InitializeComponent();
		}

		/// <summary>
		/// The steps run in a fixed order. The data structs are created first, then the bindings
		/// are built, then the label is set.
		/// </summary>
		public ToolInfo(toolmanager.Parameter.Tool tool) : this()
		{
			this.tool = tool;

            // Assigning 1000 runs the callback at once: 1000 % 3 == 1 and 1000 is not listed, so
            // outside MANUFACTURER the callback sets the texts to "10" and "1" and applies the
            // runlevel layout. The four lines that follow then collapse every button again, so all
            // of them stay hidden until the binding set further down changes toolType to a value
            // other than 1000.
            toolType = 1000;
            programButton.Visibility = Visibility.Collapsed;
            setupButton.Visibility = Visibility.Collapsed;
            ProcessButton.Visibility = Visibility.Collapsed;
            DiagramButton.Visibility = Visibility.Collapsed;

            // Adds an empty DataStruct (second argument null) under each of the four names only
            // when the lookup returns null. Entries that already exist, and their data, are kept.
            // The check and the add run under the table's SyncRoot, so another thread holding the
            // same lock cannot insert a key in between. TOOLDATAE_PRIV, DIAGNOSE_1_PRIV and
            // PROGRECORD are not added here.
            lock (tool.dataStructsHash.SyncRoot)
            {
                if (tool.dataStructsHash["TOOLDATAA_PRIV"] == null)
                    tool.dataStructsHash.Add("TOOLDATAA_PRIV", new Parameter.DataStruct("TOOLDATAA_PRIV",null));
                if (tool.dataStructsHash["TOOLDATAB_PRIV"] == null)
                    tool.dataStructsHash.Add("TOOLDATAB_PRIV", new Parameter.DataStruct("TOOLDATAB_PRIV", null));
                if (tool.dataStructsHash["TOOLDATAD_PRIV"] == null)
                    tool.dataStructsHash.Add("TOOLDATAD_PRIV", new Parameter.DataStruct("TOOLDATAD_PRIV", null));
                if (tool.dataStructsHash["SERVA_PRIV"] == null)
                    tool.dataStructsHash.Add("SERVA_PRIV", new Parameter.DataStruct("SERVA_PRIV", null));
            }
            

            // Binds to the numeric value of CURRENT_SWITCH_F; the converter assigned below turns
            // that number into the displayed text.
            Binding typFB = tool.getParameter("TOOLDATAE_PRIV", "CURRENT_SWITCH_F").getBindingNumberValue();
            // RENRILOR tools and other tools use different converters to turn the same
            // CURRENT_SWITCH_F number into text.
            if (tool.toolType == toolmanager.Parameter.TOOL_TYPE.RENRILOR)
            {
                typFB.Converter= new PrivTypeToText();
            }
            else
            {
                typFB.Converter = new BngTypeToText();
            }

			TextBlock01.SetBinding(TextBlock.TextProperty, typFB);

            // A MultiBinding passes values to its converter in the order they were added:
            // RIVET_OR_NUT_DEVICE first, then CURRENT_SWITCH_F. The converter is chosen by tool
            // type in the same way as for TextBlock01.
            MultiBinding BMTMB = new MultiBinding();
            BMTMB.Bindings.Add(tool.getParameter("TOOLDATAB_PRIV", "RIVET_OR_NUT_DEVICE").getBindingNumberValue());
            BMTMB.Bindings.Add(tool.getParameter("TOOLDATAE_PRIV", "CURRENT_SWITCH_F").getBindingNumberValue());
            if (tool.toolType == toolmanager.Parameter.TOOL_TYPE.RENRILOR)
            {
                BMTMB.Converter = new ToolTypeIndexToText();
            }
            else
            {
                BMTMB.Converter = new ToolTypeBNGIndexToText();
            }
            TextBlock02.SetBinding(TextBlock.TextProperty, BMTMB);

            TextBlock11.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLDATAA_PRIV", "SOFTWARE_VERSION").getBindigTextValue());
            TextBlock06.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLDATAB_PRIV", "ACCU_VOLTAGE").getBindigTextValue());

            // GearFactorToStrokeMulti receives the numeric GEAR_RATIO_FACTOR first and the text
            // value of DUMMY_WAY second.
            MultiBinding GEAMB = new MultiBinding();
            GEAMB.Bindings.Add(tool.getParameter("TOOLDATAB_PRIV", "GEAR_RATIO_FACTOR").getBindingNumberValue());
            GEAMB.Bindings.Add(tool.getParameter("TOOLDATAB_PRIV", "DUMMY_WAY").getBindigTextValue());
            GEAMB.Converter = new GearFactorToStrokeMulti();
            TextBlock15.SetBinding(TextBlock.TextProperty, GEAMB);

            Binding SnTo = tool.getParameter("TOOLDATAB_PRIV", "TOOL_SN").getBindingNumberValue();
            SnTo.Converter = new SnToSnString();
            TextBlock03.SetBinding(TextBlock.TextProperty, SnTo);

            Binding TOOLTYPTB = tool.getParameter("TOOLDATAA_PRIV", "TOOL_TYPE").getBindigTextValue();
            TOOLTYPTB.Converter = new SpindleNumberKombiToSpindelText1();
            TextBlock17.SetBinding(TextBlock.TextProperty, TOOLTYPTB);

            // TextBlock05 combines the TOOL_TYPE text with the DMS number, while TextBlock17 above
            // shows TOOL_TYPE alone through its own converter.
            MultiBinding sensortypeMultiBinding = new MultiBinding();
            sensortypeMultiBinding.Bindings.Add(tool.getParameter("TOOLDATAA_PRIV", "TOOL_TYPE").getBindigTextValue());
            sensortypeMultiBinding.Bindings.Add(tool.getParameter("TOOLDATAB_PRIV", "DMS").getBindingNumberValue());
            sensortypeMultiBinding.Converter = new SensorNumberKombiToSSensorText1();
            TextBlock05.SetBinding(TextBlock.TextProperty, sensortypeMultiBinding);

            // The visibility of this panel comes from the DMS number alone. The converter is
            // constructed without arguments and given a ConverterParameter of false; DMST1 further
            // down uses the same setup for the second panel.
            Binding DMST0 = tool.getParameter("TOOLDATAB_PRIV", "DMS").getBindingNumberValue();
            DMST0.Converter = new NumberToVisibilityHidden();
            DMST0.ConverterParameter = false;
            TextBlockStackPanel04.SetBinding(StackPanel.VisibilityProperty, DMST0);
			
			
			
            // Both entries read the same CURRENT_SWITCH_F parameter, the first as a number and the
            // second as text, so ToolTypeIndexToMaxForce gets both forms in that order.
            MultiBinding BMTMB1 = new MultiBinding();
            BMTMB1.Bindings.Add(tool.getParameter("TOOLDATAE_PRIV", "CURRENT_SWITCH_F").getBindingNumberValue());
            BMTMB1.Bindings.Add(tool.getParameter("TOOLDATAE_PRIV", "CURRENT_SWITCH_F").getBindigTextValue());
            BMTMB1.Converter = new ToolTypeIndexToMaxForce();
            MomentForceMaxTextBlock.SetBinding(TextBlock.TextProperty, BMTMB1);
			
			
			
			
            // This binding replaces the local value 1000 set earlier. Once the bound
            // CURRENT_SWITCH_F value differs from 1000, toolTypeChangedCallback runs and applies
            // the real text and button layout.
            SetBinding(toolTypeProperty, tool.getParameter("TOOLDATAE_PRIV", "CURRENT_SWITCH_F").getBindingNumberValue());

			String toolTypStr=tool.getParameter("TOOLDATAA_PRIV", "TOOL_TYPE").textValue;
			
				// These placeholders are local values; SetBinding on TextBlock19 and TextBlock21
				// further down replaces them with the bound results.
				TextBlock19.Text="N/A";
				TextBlock21.Text="N/A";

            // SensorTypeText receives the TOOL_NAME text first and the DMS number second.
            MultiBinding SENSOTYPTB = new MultiBinding();
            SENSOTYPTB.Bindings.Add(tool.getParameter("TOOLDATAA_PRIV", "TOOL_NAME").getBindigTextValue());
            SENSOTYPTB.Bindings.Add(tool.getParameter("TOOLDATAB_PRIV", "DMS").getBindingNumberValue());
            SENSOTYPTB.Converter = new SensorTypeText();
            TextBlock04.SetBinding(TextBlock.TextProperty, SENSOTYPTB);




            Binding DMST1 = tool.getParameter("TOOLDATAB_PRIV", "DMS").getBindingNumberValue();
            DMST1.Converter = new NumberToVisibilityHidden();
            DMST1.ConverterParameter = false;
            TextBlockStackPanel05.SetBinding(StackPanel.VisibilityProperty, DMST1);




			


            // The firmware date shown here comes from DIAGNOSE_1_PRIV as text; it is not linked to
            // the FirmwareDate dependency property.
            TextBlock12.SetBinding(TextBlock.TextProperty, tool.getParameter("DIAGNOSE_1_PRIV", "FIRMWARE_DATE").getBindigTextValue());

            // Gathers every bit of the eight bit-field parameters PROGRAMS_0 to PROGRAMS_7 into
            // one MultiBinding, in field order and then bit order. ProgRecordToCount therefore
            // receives 8 times the number of bits per field values. If one of these parameters is
            // not a ToolBitFieldParameter, the cast throws and the constructor stops there.
            MultiBinding PROGRAMMULTIBINDING = new MultiBinding();
            PROGRAMMULTIBINDING.Converter = new ProgRecordToCount();
            for (int zyk = 0; zyk < 8; zyk++)
            {
                Parameter.ToolBitFieldParameter progBF = (Parameter.ToolBitFieldParameter)tool.getParameter("PROGRECORD", "PROGRAMS_" + zyk);
                foreach (Parameter.ToolBitParameter BP in progBF.bits)
                {
                    PROGRAMMULTIBINDING.Bindings.Add(BP.getBindingNumberValue());
                }
            }
            TextBlock14.SetBinding(TextBlock.TextProperty, PROGRAMMULTIBINDING);






            // diff2ParameterMultiConverter receives COUNT_MAX_WARNING_1 first and
            // SERVICE_COUNTER_0 second.
            MultiBinding AS = new MultiBinding();
            AS.Bindings.Add(tool.getParameter("TOOLDATAD_PRIV", "COUNT_MAX_WARNING_1").getBindingNumberValue());
            AS.Bindings.Add(tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_0").getBindingNumberValue());
            AS.Converter = new diff2ParameterMultiConverter();
            TextBlock13.SetBinding(TextBlock.TextProperty, AS);

			// The same RIVET_OR_NUT_DEVICE number drives TextBlockText13 and TextBlockText13a,
			// which are built with opposite NumberToVisibility constructor flags (true here, false
			// below).
			Binding rTBL = tool.getParameter("TOOLDATAB_PRIV", "RIVET_OR_NUT_DEVICE").getBindingNumberValue();
			rTBL.Converter = new NumberToVisibility(true);
			TextBlockText13.SetBinding(TextBlock.VisibilityProperty, rTBL);

			Binding nTBL = tool.getParameter("TOOLDATAB_PRIV", "RIVET_OR_NUT_DEVICE").getBindingNumberValue();
			nTBL.Converter = new NumberToVisibility(false);
			TextBlockText13a.SetBinding(TextBlock.VisibilityProperty, nTBL);

            // Pairs COUNT_MAX_WARNING_2 with SERVICE_COUNTER_1. A third Binding with no path is
            // added, so the converter gets three values here, against two for TextBlock13.
            MultiBinding AS2 = new MultiBinding();
            AS2.Bindings.Add(tool.getParameter("TOOLDATAD_PRIV", "COUNT_MAX_WARNING_2").getBindingNumberValue());
            AS2.Bindings.Add(tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_1").getBindingNumberValue());
            AS2.Bindings.Add(new Binding());

            AS2.Converter = new diff2ParameterMultiConverter();
            TextBlock19.SetBinding(TextBlock.TextProperty, AS2);

            // Built the same way as AS2, using the third warning limit and SERVICE_COUNTER_2, and
            // also passing three values.
            MultiBinding AS3 = new MultiBinding();
            AS3.Bindings.Add(tool.getParameter("TOOLDATAD_PRIV", "COUNT_MAX_WARNING_3").getBindingNumberValue());
            AS3.Bindings.Add(tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_2").getBindingNumberValue());
            AS3.Bindings.Add(new Binding());
            AS3.Converter = new diff2ParameterMultiConverter();
            TextBlock21.SetBinding(TextBlock.TextProperty, AS3);


            // Replaces the "???" default for controls built with a tool.
            this.pageLabel = "ToolInfo_Nav_Element_Label";
		}

		/// <summary>
		/// Opens the program list only when the PROGRECORD data struct is in the SYNCRONIZED or
		/// CHANGED state; in any other state the click does nothing.
		/// </summary>
		private void Button_Click_Program(object sender, RoutedEventArgs e)
		{

            try
            {
                // If no PROGRECORD entry exists, the cast yields null and reading state throws.
                // The catch below turns that, or any other exception in this block, into a trace
                // line instead of a crash.
                if (((toolmanager.Parameter.DataStruct)tool.dataStructsHash["PROGRECORD"]).state == toolmanager.Parameter.STATE.SYNCRONIZED
                      || ((toolmanager.Parameter.DataStruct)tool.dataStructsHash["PROGRECORD"]).state == toolmanager.Parameter.STATE.CHANGED)
                {
                    // The page is passed to a new NavigationElement; nothing else is done with
                    // either object here.
                    ProgramList pm = new ProgramList(this.tool);
                    NavigationElement ne = new NavigationElement(pm);
                }
            }
            catch
            {
                Trace.WriteLine("Offensichtlich noch nicht alles geladen");
            }
		}
		/// <summary>
		/// Unlike the program button, this handler checks no data struct state before it builds the
		/// Setup page for the tool.
		/// </summary>
		private void Button_Click_Setup(object sender, RoutedEventArgs e)
		{
            Setup pm = new Setup(this.tool);
            NavigationElement ne = new NavigationElement(pm);
		}

		/// <summary>
		/// Builds the Statistic page for the tool without any state check and passes it to a new
		/// NavigationElement.
		/// </summary>
		private void Button_Click_Process(object sender, RoutedEventArgs e)
		{
            Statistic pm = new Statistic(this.tool);
            NavigationElement ne = new NavigationElement(pm);
		}

		/// <summary>
		/// Builds the Chart page for the tool without any state check and passes it to a new
		/// NavigationElement.
		/// </summary>
		private void Button_Click_Diagram(object sender, RoutedEventArgs e)
		{
            Chart pm = new Chart(this.tool);
            NavigationElement ne = new NavigationElement(pm);
		}
	}
}
