/*
 * Shows a tool's configuration, record counts, calibration dates and firmware dates in a WPF user
 * control, and decides which of four navigation buttons (program, setup, process, diagram) are
 * visible. The constructor attaches every TextBlock to bindings taken from the tool's parameters.
 * Dates go through dependency properties on the control, so they are converted to DateTime once
 * and formatted separately for display. Binding the toolType property to the TOOL_TYPE text is the
 * last wiring step. Each change of that text runs calcType to reduce the type string to a short
 * family code, then sets button visibility from that code and the application's current run level.
 * The click handlers open pages for the same tool, and the program and setup pages open only once
 * the records they need are SYNCRONIZED or CHANGED.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using toolmanager.Parameter;
using System.Diagnostics;
using Microsoft.Win32;
using static toolmanager.Frontend.IXLELIN.Service;

namespace toolmanager.Frontend.IXLELIN
{
    /// <summary>
    /// Interaction logic for ToolInfo.xaml
    /// </summary>
    public partial class ToolInfo : UserControl
    {
        private Tool _tool;
        /// <summary>
        /// Plain property with no change notification. The bindings are built from the tool passed
        /// to the constructor, so assigning another Tool later changes what the click handlers open
        /// but not what the TextBlocks show.
        /// </summary>
        public Tool tool
        {
            get { return _tool; }
            set { this._tool = value; }
        }

        /// <summary>
        /// Page label, which keeps the "???" default unless the Tool constructor assigns it; the
        /// parameterless constructor leaves the default.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty =
            DependencyProperty.Register("pageLabel", typeof(string), typeof(ToolInfo), new UIPropertyMetadata("???"));
        public string pageLabel
        {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }
                
        /// <summary>
        /// Registered under the name "CalibrationDate", which the display binding in the
        /// constructor uses as its path. The DateTime.Now default is evaluated once, when the type
        /// is initialised, and every instance shares it, so until a binding supplies a value the
        /// property holds that moment.
        /// </summary>
        public static readonly DependencyProperty CalibrationDateProperty =
            DependencyProperty.Register("CalibrationDate", typeof(DateTime), typeof(ToolInfo), new PropertyMetadata(DateTime.Now));
        /// <summary>
        /// The accessors read the static NextCalibrationDateProperty field at call time, after all
        /// static fields are initialised, so declaring that field below does not matter.
        /// </summary>
        public DateTime NextCalibrationDate
        {
            get { return (DateTime)GetValue(NextCalibrationDateProperty); }
            set { SetValue(NextCalibrationDateProperty, value); }
        }

        /// <summary>
        /// Gets a bound value only for tools that pass the serviceVersion comparison in the
        /// constructor; for other tools it keeps its startup default and TextBlock19 shows N/A
        /// instead.
        /// </summary>
        public static readonly DependencyProperty NextCalibrationDateProperty =
            DependencyProperty.Register("NextCalibrationDate", typeof(DateTime), typeof(ToolInfo), new PropertyMetadata(DateTime.Now));
        public DateTime CalibrationDate
        {
            get { return (DateTime)GetValue(CalibrationDateProperty); }
            set { SetValue(CalibrationDateProperty, value); }
        }

        /// <summary>
        /// Holds the SOFTWARE_DATE text after firmwareDateTextToDateTime has converted it, and
        /// feeds TextBlock12 through DateTimeToDate.
        /// </summary>
        public static readonly DependencyProperty FirmwareDateProperty =
            DependencyProperty.Register("FirmwareDate", typeof(DateTime), typeof(ToolInfo), new PropertyMetadata(DateTime.Now));
        public DateTime FirmwareDate
        {
            get { return (DateTime)GetValue(FirmwareDateProperty); }
            set { SetValue(FirmwareDateProperty, value); }
        }

        /// <summary>
        /// No default value is given, so the property starts as null. The changed callback
        /// therefore first runs on the first non-null TOOL_TYPE text, and afterwards only when the
        /// text differs from the previous value, because WPF skips the callback for equal values.
        /// </summary>
        public static readonly DependencyProperty toolTypeProperty =
            DependencyProperty.Register("toolType", typeof(string), typeof(ToolInfo), new PropertyMetadata(new PropertyChangedCallback(toolTypeChangedCallback)));
        
        /// <summary>
        /// Derives a family code from the new tool type and, for L, P, PF, PS, LF or LS, sets the
        /// four buttons for the current run level. The static callback receives the instance as
        /// obj, and the cast holds because the property is registered only on ToolInfo.
        /// </summary>
        static private void toolTypeChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            ToolInfo toolInfo = (ToolInfo)obj;
            // Starts empty, and an empty code matches none of the accepted codes below, so no
            // button is touched unless calcType supplies a listed code.
            string a = "";
            try
            {
                a = calcType((string)e.NewValue);
            }
            catch { }

            // Only the six codes in the next test change any visibility. Any other code leaves
            // every button as it was, for example "Q" from "RBQ-1" or the empty string from an
            // unmatched RK type.
            if(a == null) { }
            else if (a == "L" || a == "P" || a == "PF" || a == "PS" || a == "LF" || a == "LS")
            {
                try
                {
                    // Run levels not listed in this switch leave the buttons unchanged. An
                    // exception while reading App.mainFrame.runlevel or setting a button is
                    // caught, so a failure midway can leave some buttons updated and others not.
                    switch (App.mainFrame.runlevel)
                    {
                        // Evaluator: the program button is always shown and setup never is; the P
                        // family (P, PF, PS) also gets process and diagram.
                        case RUNLEVEL.EVALUATOR:
                            if (a == "L")
                            {
                                toolInfo.programButton.Visibility = Visibility.Visible;
                                toolInfo.setupButton.Visibility = Visibility.Collapsed;
                                toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                                toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                            }
                            else if (a == "LS" || a == "LF")
                            {
                                toolInfo.programButton.Visibility = Visibility.Visible;
                                toolInfo.setupButton.Visibility = Visibility.Collapsed;
                                toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                                toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                            }
                            else if (a == "P" || a == "PF" || a == "PS")
                            {
                                toolInfo.programButton.Visibility = Visibility.Visible;
                                toolInfo.setupButton.Visibility = Visibility.Collapsed;
                                toolInfo.ProcessButton.Visibility = Visibility.Visible;
                                toolInfo.DiagramButton.Visibility = Visibility.Visible;
                            }
                            break;
                        // Programmer: program and setup for every accepted code, with process and
                        // diagram only for the P family.
                        case RUNLEVEL.PROGRAMMER:
                            if (a == "L")
                            {
                                toolInfo.programButton.Visibility = Visibility.Visible;
                                toolInfo.setupButton.Visibility = Visibility.Visible;
                                toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                                toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                            }
                            else if (a == "LS" || a == "LF")
                            {
                                toolInfo.programButton.Visibility = Visibility.Visible;
                                toolInfo.setupButton.Visibility = Visibility.Visible;
                                toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                                toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                            }
                            else if (a == "P" || a == "PF" || a == "PS")
                            {
                                toolInfo.programButton.Visibility = Visibility.Visible;
                                toolInfo.setupButton.Visibility = Visibility.Visible;
                                toolInfo.ProcessButton.Visibility = Visibility.Visible;
                                toolInfo.DiagramButton.Visibility = Visibility.Visible;
                            }
                            break;
                        // Administrator uses the same table as programmer.
                        case RUNLEVEL.ADMINISTRATOR:
                            if (a == "L")
                            {
                                toolInfo.programButton.Visibility = Visibility.Visible;
                                toolInfo.setupButton.Visibility = Visibility.Visible;
                                toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                                toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                            }
                            else if (a == "LS" || a == "LF")
                            {
                                toolInfo.programButton.Visibility = Visibility.Visible;
                                toolInfo.setupButton.Visibility = Visibility.Visible;
                                toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                                toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                            }
                            else if (a == "P" || a == "PF" || a == "PS")
                            {
                                toolInfo.programButton.Visibility = Visibility.Visible;
                                toolInfo.setupButton.Visibility = Visibility.Visible;
                                toolInfo.ProcessButton.Visibility = Visibility.Visible;
                                toolInfo.DiagramButton.Visibility = Visibility.Visible;
                            }
                            break;
                        // Network administrator: every button is hidden for the L family (L, LS,
                        // LF), and the P family shows only setup.
                        case RUNLEVEL.NET_ADMINISTRATOR:
                            if (a == "L")
                            {
                                toolInfo.programButton.Visibility = Visibility.Collapsed;
                                toolInfo.setupButton.Visibility = Visibility.Collapsed;
                                toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                                toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                            }
                            else if (a == "LS" || a == "LF")
                            {
                                toolInfo.programButton.Visibility = Visibility.Collapsed;
                                toolInfo.setupButton.Visibility = Visibility.Collapsed;
                                toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                                toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                            }
                            else if (a == "P" || a == "PF" || a == "PS")
                            {
                                toolInfo.programButton.Visibility = Visibility.Collapsed;
                                toolInfo.setupButton.Visibility = Visibility.Visible;
                                toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                                toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                            }
                            break;
                        // Gauging groups the codes differently from the other levels. The F
                        // variants PF and LF show program and setup, while L, LS, P and PS show
                        // program only.
                        case RUNLEVEL.GAUGING:
                            if (a == "L" || a == "LS" || a == "P" || a == "PS")
                            {
                                toolInfo.programButton.Visibility = Visibility.Visible;
                                toolInfo.setupButton.Visibility = Visibility.Collapsed;
                                toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                                toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                            }
                            else if (a == "PF" || a == "LF")
                            {
                                toolInfo.programButton.Visibility = Visibility.Visible;
                                toolInfo.setupButton.Visibility = Visibility.Visible;
                                toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                                toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                            }
                            break;
                        // Service: only setup is shown, whatever the family.
                        case RUNLEVEL.SERVICE:
                            if (a == "L")
                            {
                                toolInfo.programButton.Visibility = Visibility.Collapsed;
                                toolInfo.setupButton.Visibility = Visibility.Visible;
                                toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                                toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                            }
                            else if (a == "LS" || a == "LF")
                            {
                                toolInfo.programButton.Visibility = Visibility.Collapsed;
                                toolInfo.setupButton.Visibility = Visibility.Visible;
                                toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                                toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                            }
                            else if (a == "P" || a == "PF" || a == "PS")
                            {
                                toolInfo.programButton.Visibility = Visibility.Collapsed;
                                toolInfo.setupButton.Visibility = Visibility.Visible;
                                toolInfo.ProcessButton.Visibility = Visibility.Collapsed;
                                toolInfo.DiagramButton.Visibility = Visibility.Collapsed;
                            }
                            break;
                        // Manufacturer does not look at which accepted code it got and shows all
                        // four buttons.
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
        }

        /// <summary>
        /// Splits the type at '-' and tests the first segment, plus later segments for RK and GC
        /// types, to produce a short family code. Any exception, such as a missing segment or one
        /// too short for Substring or indexing, makes it return "L", so the result is never null.
        /// It can be the empty string, for example for "RK-700C-1", "RK-777C-9" or a first segment
        /// of exactly "RB".
        /// </summary>
        static public string calcType(string type)
        {
            string typ = "";
            try
            {
                string[] aTyp = type.Split('-');
                // The prefix test is case-sensitive, so only upper-case RB or NB qualify. The rest
                // of the segment is then upper-cased and returned, so "RBPf-10" gives "PF" and
                // "NBL" gives "L". A first segment shorter than two characters throws here and
                // ends as "L".
                if (aTyp[0].Substring(0, 2) == "RB" || aTyp[0].Substring(0, 2) == "NB")
                {
                    typ = aTyp[0].ToUpper().Substring(2);
                    // The derived code is written to the application log only on this branch.
                    App.mainFrame.threadingHelper.addLog(typ);
                }
                else if (aTyp[0] == "RK")
                {
                    // Models 777C and 797C map the first character of the third segment: 1 to L, 2
                    // to P and 3 to PF, so "RK-797C-2A" gives "P". Any other leading character
                    // leaves the code empty.
                    if (aTyp[1] == "777C" || aTyp[1] == "797C")
                    {
                        if (aTyp[2].Substring(0, 1) == "1") { typ = "L"; }
                        else if (aTyp[2].Substring(0, 1) == "2") { typ = "P"; }
                        else if (aTyp[2].Substring(0, 1) == "3") { typ = "PF"; }
                    }
                    else if (aTyp[1] == "787C")
                    {
                        // The two-character test must come before the single "1" test, otherwise
                        // "RK-787C-1F5" would give LS instead of LF. The Length guard lets a
                        // one-character segment such as "1" reach the LS case instead of throwing
                        // into the catch.
                        if (aTyp[2].Length >= 2 && aTyp[2].Substring(0, 2) == "1F") { typ = "LF"; }
                        else if (aTyp[2].Substring(0, 1) == "1") { typ = "LS"; }
                        else if (aTyp[2].Substring(0, 1) == "2") { typ = "PS"; }
                        else if (aTyp[2].Substring(0, 1) == "3") { typ = "PF"; }
                    }
                }
                else if (aTyp[0] == "RNB" || aTyp[0] == "RTB")
                {
                    // RNB and RTB must match the whole first segment, so "RNBX" is not caught
                    // here; it falls through to the final default and gives L.
                    typ = "PF" ;
                }
                else if (aTyp[0].StartsWith("EB") && !aTyp[0].StartsWith("EBNL"))
                {
                    // Handles EB types other than EBNL: S and P as the third and fourth characters
                    // give PF, anything else gives L. For example, "EBSP20" gives PF and "EBST"
                    // gives L. A segment of three characters or fewer throws on the index and also
                    // ends as L.
                    if (aTyp[0][2] == 'S' && aTyp[0][3] =='P')
                    {
                        typ = "PF";
                    } 
                    else
                    {
                        typ = "L";
                    }
                }
                else if (aTyp[0].StartsWith("EBNL"))
                {
                    // Reached only by EBNL prefixes, because the branch above excludes them.
                    typ = "PF";
                }
                else if (aTyp[0] == "GC")
                {
                    // GC types use the last character of the third segment: A gives L, B, C or D
                    // give PF, and anything else gives L, so "GC-20-15B" gives PF. With fewer than
                    // three segments the index throws and the catch also gives L.
                    if (aTyp[2].EndsWith("A"))
                    {
                        typ = "L";
                    }
                    else if (aTyp[2].EndsWith("B") || aTyp[2].EndsWith("C") || aTyp[2].EndsWith("D"))
                    {
                        typ = "PF";
                    }
                    else
                    {
                        typ = "L";
                    }
                }
                else
                {
                    // Unrecognised first segments default to L, the same value the catch returns.
                    typ = "L";
                }
            }
            catch
            {
                typ = "L";
            }
            return typ;
        }

        /// <summary>
        /// Builds only the XAML tree; without a tool no bindings are created and pageLabel keeps
        /// its default.
        /// </summary>
        public ToolInfo()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so the named TextBlocks and buttons
        /// exist before bindings are attached to them.
        /// </summary>
        public ToolInfo(Tool tool) : this()
        {
            this.tool = tool;

            // Checking and adding happen under the table's SyncRoot lock, so another thread taking
            // the same lock cannot insert a key between the null check and Add, which would reject
            // a duplicate. A missing key reads as null, so each of the four records is created
            // empty only when absent.
            lock (this.tool.dataStructsHash.SyncRoot)
            {
                if (this.tool.dataStructsHash["TOOLCONFIG"] == null) { this.tool.dataStructsHash.Add("TOOLCONFIG", new DataStruct("TOOLCONFIG")); }
                if (this.tool.dataStructsHash["PROGRECORD"] == null) { this.tool.dataStructsHash.Add("PROGRECORD", new DataStruct("PROGRECORD")); }
                if (this.tool.dataStructsHash["SCANRECORD"] == null) { this.tool.dataStructsHash.Add("SCANRECORD", new DataStruct("SCANRECORD")); }
                if (this.tool.dataStructsHash["CHAINRECORD"] == null) { this.tool.dataStructsHash.Add("CHAINRECORD", new DataStruct("CHAINRECORD")); }
            }
            // ps, bs and cs collect programs, barcodes and chains respectively, each with its own
            // ProgRecordToCount converter over the bit values gathered below.
            MultiBinding ps = new MultiBinding();
            MultiBinding bs = new MultiBinding();
            MultiBinding cs = new MultiBinding();
            ps.Converter = new ProgRecordToCount();
            bs.Converter = new ProgRecordToCount();
            cs.Converter = new ProgRecordToCount();
            // Each record has eight bit fields, suffixed 0 to 7. Every bit's number binding is
            // appended in field order, so each converter receives eight times the bits per field,
            // for example 256 values if a field had 32 bits. A parameter that is missing or not a
            // ToolBitFieldParameter throws here, and the exception leaves the constructor.
            for (int i = 0; i < 8; i++)
            { 
                foreach (ToolBitParameter toolBit in ((ToolBitFieldParameter)tool.getParameter("PROGRECORD", "PROGRAMS_" + i.ToString())).bits)
                {
                    ps.Bindings.Add(toolBit.getBindingNumberValue());
                }

                foreach (ToolBitParameter toolBit in ((ToolBitFieldParameter)tool.getParameter("SCANRECORD", "BARCODES_" + i.ToString())).bits)
                {
                    bs.Bindings.Add(toolBit.getBindingNumberValue());
                }

                foreach (ToolBitParameter toolBit in ((ToolBitFieldParameter)tool.getParameter("CHAINRECORD", "CHAINS_" + i.ToString())).bits)
                {
                    cs.Bindings.Add(toolBit.getBindingNumberValue());
                }
            }
            TextBlock14.SetBinding(TextBlock.TextProperty, ps);
            TextBlock18.SetBinding(TextBlock.TextProperty, bs);
            TextBlock20.SetBinding(TextBlock.TextProperty, cs);
            // Direct text bindings: each TextBlock follows one TOOLCONFIG parameter's text value
            // with no converter.
            TextBlock01.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "TOOL_NAME").getBindigTextValue());
            TextBlock04.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "FORCE_SENSOR_DESCRIPT").getBindigTextValue());
            TextBlock05.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "FORCE_SENSOR_SN").getBindigTextValue());
            TextBlock06.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "ACCU_VOLTAGE").getBindigTextValue());
            TextBlock11.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "SOFTWARE_VERSION").getBindigTextValue());
            { //ToolFields
                // The calibration date is kept as two TOOLCONFIG numbers, KD_5 and K_SCAL_5, which
                // reach parameterToDateTime in that order.
                MultiBinding mbDateCalibratioDate = new MultiBinding();
                mbDateCalibratioDate.Bindings.Add(tool.getParameter("TOOLCONFIG", "KD_5").getBindingNumberValue());
                mbDateCalibratioDate.Bindings.Add(tool.getParameter("TOOLCONFIG", "K_SCAL_5").getBindingNumberValue());
                mbDateCalibratioDate.Converter = new parameterToDateTime();
                // Two-way on the MultiBinding, so a value written to CalibrationDate goes back
                // through the converter's ConvertBack. Both inner bindings are also made two-way
                // so that each source can receive its converted-back value.
                mbDateCalibratioDate.Mode = BindingMode.TwoWay;
                ((Binding)mbDateCalibratioDate.Bindings[0]).Mode = BindingMode.TwoWay;
                ((Binding)mbDateCalibratioDate.Bindings[1]).Mode = BindingMode.TwoWay;
                // The control's CalibrationDate is the target, and TextBlock13 reads it through a
                // second binding, so the DateTime is kept apart from its displayed text.
                SetBinding(CalibrationDateProperty, mbDateCalibratioDate);

                {
                    // One-way, with the control itself as source, so the displayed date never
                    // writes back into the parameters.
                    Binding bindCalibrationDate = new Binding("CalibrationDate");
                    bindCalibrationDate.Source = this;
                    bindCalibrationDate.Mode = BindingMode.OneWay;
                    bindCalibrationDate.Converter = new DateTimeToDate();
                    TextBlock13.SetBinding(TextBlock.TextProperty, bindCalibrationDate);                

                    // Next-calibration values are bound only when compareFWVersion against
                    // serviceVersion is zero or positive; otherwise TextBlock19 shows N/A.
                    if (tool.compareFWVersion(tool.serviceVersion) >= 0)
                    {
                        MultiBinding mbDateNextCalibrationDate = new MultiBinding();
                        // A second comparison, against Tool.storeVersion, picks the source:
                        // TOOLSTORE CAL_TIME_NEXT_1 and CAL_TIME_NEXT_0 when it is zero or
                        // positive, otherwise TOOLCONFIG K_SCAL_3 and KD_3. The converter reads
                        // the values by position, so the order of each pair matters. This
                        // MultiBinding keeps the default one-way mode, so unlike the calibration
                        // date it writes nothing back.
                        if (tool.compareFWVersion(Tool.storeVersion) >= 0)
                        {
                            mbDateNextCalibrationDate.Bindings.Add(tool.getParameter("TOOLSTORE", "CAL_TIME_NEXT_1").getBindingNumberValue());
                            mbDateNextCalibrationDate.Bindings.Add(tool.getParameter("TOOLSTORE", "CAL_TIME_NEXT_0").getBindingNumberValue());
                        }
                        else
                        {
                            mbDateNextCalibrationDate.Bindings.Add(tool.getParameter("TOOLCONFIG", "K_SCAL_3").getBindingNumberValue());
                            mbDateNextCalibrationDate.Bindings.Add(tool.getParameter("TOOLCONFIG", "KD_3").getBindingNumberValue());
                        }
                        mbDateNextCalibrationDate.Converter = new parameterToDateTime();
                        SetBinding(NextCalibrationDateProperty, mbDateNextCalibrationDate);

                        Binding bindNextCalibrationDate = new Binding("NextCalibrationDate");
                        bindNextCalibrationDate.Source = this;
                        bindNextCalibrationDate.Converter = new DateTimeToDate();
                        TextBlock19.SetBinding(TextBlock.TextProperty, bindNextCalibrationDate);
                    }
                    else
                    {
                        TextBlock19.Text = "N/A";
                    }
                    // The same version comparison gates the service figure in TextBlock21.
                    if (tool.compareFWVersion(tool.serviceVersion) >= 0)
                    {
                        // Feeds TOOLSTORE COUNT_MAX_SERVICE_BLOCK and SERVA_PRIV
                        // SERVICE_COUNTER_3, in that order, into diff2ParameterMultiConverter.
                        MultiBinding mbPieChart = new MultiBinding();
                        mbPieChart.Bindings.Add(tool.getParameter("TOOLSTORE", "COUNT_MAX_SERVICE_BLOCK").getBindingNumberValue());
                        mbPieChart.Bindings.Add(tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_3").getBindingNumberValue());
                        // A Binding with no path yields the control's DataContext itself, which
                        // the converter receives as its third value.
                        mbPieChart.Bindings.Add(new Binding());
                        mbPieChart.Converter = new diff2ParameterMultiConverter();
                        TextBlock21.SetBinding(TextBlock.TextProperty, mbPieChart);
                    }
                    else
                    {
                        TextBlock21.Text = "N/A";
                    }
                    {
                        // Uses the same two-stage pattern as the calibration date. The
                        // SOFTWARE_DATE text binding gets a DateTime converter and targets
                        // FirmwareDate, and TextBlock12 shows that property through
                        // DateTimeToDate.
                        Binding bindFirmwareDate = tool.getParameter("TOOLCONFIG", "SOFTWARE_DATE").getBindigTextValue();
                        bindFirmwareDate.Converter = new firmwareDateTextToDateTime();
                        SetBinding(FirmwareDateProperty, bindFirmwareDate);
                        Binding bindFirmwareDateDisplay = new Binding("FirmwareDate");
                        bindFirmwareDateDisplay.Source = this;
                        bindFirmwareDateDisplay.Converter = new DateTimeToDate();
                        TextBlock12.SetBinding(TextBlock.TextProperty, bindFirmwareDateDisplay);
                    }
                    // The converter is the one used by the RENRILOR screens. The values arrive in
                    // this order: gear ratio, dummy way, tool type.
                    MultiBinding mbToolStroke = new MultiBinding();
                    mbToolStroke.Bindings.Add(tool.getParameter("TOOLCONFIG", "GEAR_RATIO_FACTOR").getBindingNumberValue());
                    mbToolStroke.Bindings.Add(tool.getParameter("TOOLCONFIG", "DUMMY_WAY").getBindigTextValue());
                    mbToolStroke.Bindings.Add(tool.getParameter("TOOLCONFIG", "TOOL_TYPE").getBindigTextValue());
                    mbToolStroke.Converter = new toolmanager.Frontend.RENRILOR.GearFactorToStrokeMulti();
                    TextBlock15.SetBinding(TextBlock.TextProperty, mbToolStroke);
                    TextBlock17.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "SPINDLE_DESCRIPT").getBindigTextValue());
                    ((ToolNumberParameter)tool.getParameter("TOOLCONFIG", "MOMENT_FORCE_MAX")).type = "akForce";
                    ((ToolNumberParameter)tool.getParameter("TOOLCONFIG", "MOMENT_FORCE_MAX")).updateTextBoxString();
                    // Just before this binding, the MOMENT_FORCE_MAX parameter has its type set to
                    // akForce and updateTextBoxString called, so both calls happen before its text
                    // is bound to MomentForceMaxTextBlock.
                    MomentForceMaxTextBlock.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "MOMENT_FORCE_MAX").getBindigTextValue());
                    TextBlock03.SetBinding(TextBlock.TextProperty, tool.getParameter("TOOLCONFIG", "SPINDLE_SN").getBindigTextValue());

                    // Assigned as a plain string, replacing the ??? default.
                    pageLabel = "ToolInfo_Nav_Element_Label";
                    {
                        // DiagramButton and ProcessButton each get their own binding from
                        // SOFTWARE_VERSION, both with tool.DiagramFWVersion as converter
                        // parameter, so the same firmware rule decides both.
                        Binding bindingDiagramButtonVisibility = tool.getParameter("TOOLCONFIG", "SOFTWARE_VERSION").getBindigTextValue();
                        bindingDiagramButtonVisibility.ConverterParameter = tool.DiagramFWVersion;
                        bindingDiagramButtonVisibility.Converter = new firmwareVersionToVisibility();
                        this.DiagramButton.SetBinding(Button.VisibilityProperty, bindingDiagramButtonVisibility);
                    }
                    {
                        Binding bindingProcessButtonVisibility = tool.getParameter("TOOLCONFIG", "SOFTWARE_VERSION").getBindigTextValue();
                        bindingProcessButtonVisibility.ConverterParameter = tool.DiagramFWVersion;
                        bindingProcessButtonVisibility.Converter = new firmwareVersionToVisibility();
                        this.ProcessButton.SetBinding(Button.VisibilityProperty, bindingProcessButtonVisibility);
                    }
                    {
                        // TextBlock02 shows TOOL_TYPE and SERVO_TYPE combined by
                        // twoParameterToStringToolType, in that order.
                        MultiBinding mb_toolbox = new MultiBinding();
                        mb_toolbox.Bindings.Add(tool.getParameter("TOOLCONFIG", "TOOL_TYPE").getBindigTextValue());
                        mb_toolbox.Bindings.Add(tool.getParameter("TOOLCONFIG", "SERVO_TYPE").getBindigTextValue());
                        mb_toolbox.Converter = new twoParameterToStringToolType();
                        mb_toolbox.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
                        TextBlock02.SetBinding(TextBlock.TextProperty, mb_toolbox);
                        // Bound after the firmware-based visibility bindings. Its changed callback
                        // also assigns Visibility on DiagramButton and ProcessButton, so both
                        // mechanisms act on those two buttons.
                        this.SetBinding(toolTypeProperty, tool.getParameter("TOOLCONFIG", "TOOL_TYPE").getBindigTextValue());
                    }
                }
            }
        }


        /// <summary>
        /// Opens ProgramList only when PROGRECORD, SCANRECORD, CHAINRECORD and TOOLCONFIG are each
        /// SYNCRONIZED or CHANGED; in any other state the click does nothing. An exception while
        /// reading the records is caught and only writes a trace line.
        /// </summary>
        private void Button_Click_Program(object sender, RoutedEventArgs e)
        {

            try
            {
                if ((((DataStruct)this.tool.dataStructsHash["PROGRECORD"]).state == STATE.SYNCRONIZED || ((DataStruct)this.tool.dataStructsHash["PROGRECORD"]).state == STATE.CHANGED) &&
                        (((DataStruct)this.tool.dataStructsHash["SCANRECORD"]).state == STATE.SYNCRONIZED || ((DataStruct)this.tool.dataStructsHash["SCANRECORD"]).state == STATE.CHANGED) &&
                        (((DataStruct)this.tool.dataStructsHash["CHAINRECORD"]).state == STATE.SYNCRONIZED || ((DataStruct)this.tool.dataStructsHash["CHAINRECORD"]).state == STATE.CHANGED) &&
                        (((DataStruct)this.tool.dataStructsHash["TOOLCONFIG"]).state == STATE.SYNCRONIZED || ((DataStruct)this.tool.dataStructsHash["TOOLCONFIG"]).state == STATE.CHANGED))
                {
                    // The NavigationElement is constructed with the new page and is not stored
                    // here.
                    new toolmanager.Frontend.CustomControls.NavigationElement (new ProgramList(tool));
                }
            }
            catch
            {
                Trace.WriteLine("Offensichtlich noch nicht alles geladen");
            }
        }

        private void Button_Click_Setup(object sender, RoutedEventArgs e)
        {
            try
            {
                // Needs seven records, all SYNCRONIZED or CHANGED: TOOLCONFIG plus TOOLSETUP,
                // WLANSETUP, RF868SETUP, DIAGNOSIS, LEDSETUP and DATE. Only TOOLCONFIG is created
                // by this control's constructor. If any of the others reads as null, accessing its
                // state throws and the catch writes a trace line instead of opening Setup.
                if ((((DataStruct)tool.dataStructsHash["TOOLCONFIG"]).state == STATE.SYNCRONIZED || ((DataStruct)tool.dataStructsHash["TOOLCONFIG"]).state == STATE.CHANGED) &&
                        (((DataStruct)tool.dataStructsHash["TOOLSETUP"]).state == STATE.SYNCRONIZED || ((DataStruct)tool.dataStructsHash["TOOLSETUP"]).state == STATE.CHANGED) &&
                        (((DataStruct)tool.dataStructsHash["WLANSETUP"]).state == STATE.SYNCRONIZED || ((DataStruct)tool.dataStructsHash["WLANSETUP"]).state == STATE.CHANGED) &&
                        (((DataStruct)tool.dataStructsHash["RF868SETUP"]).state == STATE.SYNCRONIZED || ((DataStruct)tool.dataStructsHash["RF868SETUP"]).state == STATE.CHANGED) &&
                        (((DataStruct)tool.dataStructsHash["DIAGNOSIS"]).state == STATE.SYNCRONIZED || ((DataStruct)tool.dataStructsHash["DIAGNOSIS"]).state == STATE.CHANGED) &&
                        (((DataStruct)tool.dataStructsHash["LEDSETUP"]).state == STATE.SYNCRONIZED || ((DataStruct)tool.dataStructsHash["LEDSETUP"]).state == STATE.CHANGED) &&
                        (((DataStruct)tool.dataStructsHash["DATE"]).state == STATE.SYNCRONIZED || ((DataStruct)tool.dataStructsHash["DATE"]).state == STATE.CHANGED))
                    {                    
                   new toolmanager.Frontend.CustomControls.NavigationElement(new Setup(tool));
                }
            }
            catch
            {
                Trace.WriteLine("Offensichtlich noch nicht alles geladen");
            }

        }

        /// <summary>
        /// The process and diagram pages open with no record-state check, unlike the program and
        /// setup pages.
        /// </summary>
        private void Button_Click_Process(object sender, RoutedEventArgs e)
        {
            new toolmanager.Frontend.CustomControls.NavigationElement(new Statistic(tool));
        }

        private void Button_Click_Diagram(object sender, RoutedEventArgs e)
        {
            // Opens the Chart page for the same tool, in the same way as the process page.
            new toolmanager.Frontend.CustomControls.NavigationElement(new Chart(tool));
        }
    }
}
