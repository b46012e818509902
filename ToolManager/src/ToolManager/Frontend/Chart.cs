/*
 * Fills the chart view's info text, step-value grids and setup grids from one result record,
 * choosing the layout by the tool type. A single method branches on tool.toolType into three
 * groups: PROG3 and the TorqBee-like types, IxleLin, and RenriLor with NIET2; the remaining types
 * change nothing. For the first two groups, the VIN and timestamp are bound when new_Chart(tool)
 * returns true. Step rows come from tool.dataStructsHash entries keyed by the record's
 * SCREW_ABS_NUMBER. Setup rows come from the tool's PROGSTEP entries when the setup check box is
 * checked and the grid is left editable, or from GRAPH_PROGSTEP entries filtered by GRAPH_PROGFLOW
 * flags when it is not and the grid is read-only. It reads and changes shared objects: the tool's
 * parameter structs, App.mainWindow resources and App.ccurrentTool.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Effects;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Controls.Primitives;
using System.Printing;
using System.Windows.Xps;
using System.Windows.Threading;
using toolmanager.Parameter;
using System.Windows.Data;
using System.IO.Ports;



namespace toolmanager.Frontend
{
	/// <summary>
	/// Interaktionslogik für Chart.xaml
	/// </summary>
	public partial class Chart : UserControl
	{
		
////////////////////////////////////////////////////////////////////////////////////
		#region Datadiagrams
        private void filldataDiagramm(DataStruct dataStruct)
        {
            // Starts false for every type; each group that uses it sets it from the tool's
            // TOOLCONFIG TORQUE_SOURCE before building any setup row.
            bool isTorqBeeMethod = false;
            // PROG3 has no body of its own, so it falls into the same code as TORQBEE and the
            // other labels stacked below it.
            switch (tool.toolType)
            {
                /// Prog3
                case TOOL_TYPE.PROG3:

                /// TorqBee
                case TOOL_TYPE.TORQBEE:
                case TOOL_TYPE.ACCUTOOL:
                case TOOL_TYPE.PROG5:
                case TOOL_TYPE.TORQUEFOX2:
                case TOOL_TYPE.OPTIBLIND:
                case TOOL_TYPE.PANASONIC:

                    // For this group the Float conversion is on only when TORQUE_SOURCE equals
                    // TORQUE_SOURCE.CURRENT_WRENCH; any other source leaves the torque limit
                    // parameters with their current type.
                    isTorqBeeMethod = (tool.getParameter("TOOLCONFIG","TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH) ? true : false;

                    /// Info
                    if (new_Chart(tool))
                    {
                        // The same VIN parameter feeds two text blocks through
                        // VINDeviderConverter. The converter parameter is true for IDTextBlock and
                        // false for ID2TextBlock, so each target needs its own Binding object
                        // carrying its own ConverterParameter.
                        Binding binding = dataStruct.getGuiParameter("VIN").getBindigTextValue();
                        binding.Converter = new VINDeviderConverter();
                        binding.ConverterParameter = true;
                        this.IDTextBlock.SetBinding(TextBlock.TextProperty, binding);

                        // A second binding is fetched rather than reusing the first. WPF does not
                        // allow a Binding to be changed once it is in use, and this one needs a
                        // different ConverterParameter.
                        Binding binding2 = dataStruct.getGuiParameter("VIN").getBindigTextValue();
                        binding2.Converter = new VINDeviderConverter();
                        binding2.ConverterParameter = false;
                        this.ID2TextBlock.SetBinding(TextBlock.TextProperty, binding2);

                        // The timestamp is built from six separate integer parameters. Any
                        // exception, such as one from the DateTime constructor, falls back to the
                        // text "N/A".
                        try
                        {
                            // DateTime throws ArgumentOutOfRangeException for impossible parts.
                            // For example, MONTH 0 or DAY 31 with MONTH 2 sends control to the
                            // catch, and an all-zero record does the same.
                            DateTime timeStamp = new DateTime(dataStruct.getGuiParameter("YEAR").numberValue, dataStruct.getGuiParameter("MONTH").numberValue, dataStruct.getGuiParameter("DAY").numberValue, dataStruct.getGuiParameter("HOUR").numberValue, dataStruct.getGuiParameter("MINUTE").numberValue, dataStruct.getGuiParameter("SECOND").numberValue);
                            // Uses the current culture's short date ("d") and long time ("T"),
                            // joined by two spaces.
                            this.TimeStampTextBlock.Text = timeStamp.ToString("d") + "  " + timeStamp.ToString("T");
                        }
                        catch
                        {
                            // Only the timestamp is replaced. The VIN bindings set above stay in
                            // place.
                            this.TimeStampTextBlock.Text = "N/A";
                        }


                    }

                    /// Stufen
                    try
                    {
                        // One collection instance is handed to both step grids below, so both show
                        // the same wrapper objects.
                        ObservableCollection<ChartStepValuesWrapper> steps = new ObservableCollection<ChartStepValuesWrapper>();
                        int count;
                        // When new_Chart(tool) is true, one more step than STEPS_COUNT is read.
                        // For example, STEPS_COUNT 3 loops i over 0 to 3 and looks up four
                        // entries.
                        if (!new_Chart(tool))
                        {
                            count = dataStruct.getGuiParameter("STEPS_COUNT").numberValue;
                        }
                        else
                        {
                            count = dataStruct.getGuiParameter("STEPS_COUNT").numberValue + 1;
                        }
                        // Together with the loop index, this forms the lookup key. For example,
                        // SCREW_ABS_NUMBER 12 and i 2 give "CHARTSTEP:12:2".
                        int stepItemNumber = dataStruct.getGuiParameter("SCREW_ABS_NUMBER").numberValue;
                        // With a count of 0, the loop is skipped and both grids receive an empty
                        // collection. A negative count would also run the loop zero times.
                        if (count != 0)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                // The entry is cast to DataStruct, so a key present with another
                                // value type would throw. That exception is caught by the outer
                                // catch below.
                                DataStruct step = (DataStruct)tool.dataStructsHash["CHARTSTEP:" + stepItemNumber + ":" + i];
                                if (step != null)
                                {
                                    // The wrapper is created first and modifyParamDefinitions runs
                                    // on the step afterwards. The IxleLin branch does these two
                                    // steps in the opposite order.
                                    steps.Add(new ChartStepValuesWrapper(i, step));
                                    step.modifyParamDefinitions(tool);
                                }
                            }
                        }
                        // The current-step grid and the step grid share the same source, so a
                        // change made through one wrapper shows in both.
                        this.dataGridProg3StepValues.ItemsSource = steps;
                        this.dataGridProg3CurrentStepValues.ItemsSource = steps;




                        /// Setup
                        ObservableCollection<ChartIxleLinSetupWrapper> programs = new ObservableCollection<ChartIxleLinSetupWrapper>();

                        // IsChecked is a nullable bool; comparing with true treats an
                        // indeterminate (null) state the same as unchecked, which selects the
                        // GRAPH_ branch below.
                        if (IxleLinTorqBeeSetupCheckBox.IsChecked == true)
                        {
                            // The checked branch reads the tool's own program steps by
                            // PROGRAM_NUMBER rather than by SCREW_ABS_NUMBER. For example,
                            // PROGRAM_NUMBER 4 reads "PROGSTEP:4:0" through "PROGSTEP:4:5".
                            int screwId = dataStruct.getGuiParameter("PROGRAM_NUMBER").numberValue;

                            // Exactly six program-step slots, 0 to 5, are probed. Missing slots
                            // are skipped and inactive ones add no rows.
                            for (int i = 0; i < 6; i++)
                            {
                                DataStruct program = (DataStruct)tool.dataStructsHash["PROGSTEP:" + screwId + ":" + i];
                                if (program != null)
                                {
                                    // Each active step adds six rows in this group: way limits,
                                    // force limits, two torque windows, an upper template and a
                                    // lower template. For example, two active steps give twelve
                                    // rows.
                                    if (program.getGuiParameter("STEP_ACTIVE").numberValue == 1)
                                    {
                                        // The first constructor argument is OPT_STEP_NUMBER plus
                                        // one, so a stored 0 becomes 1. The second argument is the
                                        // row kind, 1 here. The third is true in this editable
                                        // branch and false in the GRAPH_ branch.
                                        ChartIxleLinSetupWrapper interneFinalDetection = new ChartIxleLinSetupWrapper(program.getGuiParameter("OPT_STEP_NUMBER").numberValue + 1, 1, true)
                                        {
                                            elementIsEnabledparam = program.getGuiParameter("W_MAX"),
                                            elementIsEnabledparam2 = program.getGuiParameter("W_MIN"),
                                            wayMinValueParam = program.getGuiParameter("VALUE_W_MIN"),
                                            wayMaxValueParam = program.getGuiParameter("VALUE_W_MAX"),
                                            orientationCheckBoxVisible = Visibility.Collapsed,
                                            elementName = (string)App.mainWindow.FindResource("Chart_Legend_1"),
                                        };
                                        // Way and force rows are bound with SetBindingSmall.
                                        // Window rows use SetBinding, and the template rows call
                                        // neither.
                                        interneFinalDetection.SetBindingSmall();
                                        programs.Add(interneFinalDetection);


                                        // The torque min/max parameters are retyped to "Float" and
                                        // their text refreshed before the force row below is built
                                        // and bound. The row therefore reads them in the Float
                                        // form.
                                        if (isTorqBeeMethod)
                                        {
                                            ((ToolNumberParameter)program.getGuiParameter("VALUE_M_MIN")).type = "Float";
                                            ((ToolNumberParameter)program.getGuiParameter("VALUE_M_MAX")).type = "Float";

                                            ((ToolNumberParameter)program.getGuiParameter("VALUE_M_MIN")).updateTextBoxString();
                                            ((ToolNumberParameter)program.getGuiParameter("VALUE_M_MAX")).updateTextBoxString();
                                        }
                                        // Same step number and kind as the way row, but it carries
                                        // the force limits. Its legend switches to Chart_Legend_3
                                        // when the Float conversion is on, otherwise
                                        // Chart_Legend_0.
                                        ChartIxleLinSetupWrapper forceStep = new ChartIxleLinSetupWrapper(program.getGuiParameter("OPT_STEP_NUMBER").numberValue + 1, 1, true)
                                        {
                                            elementIsEnabledparam = program.getGuiParameter("M_MAX"),
                                            elementIsEnabledparam2 = program.getGuiParameter("M_MIN"),
                                            forceMinValueParam = program.getGuiParameter("VALUE_M_MIN"),
                                            forceMaxValueParam = program.getGuiParameter("VALUE_M_MAX"),
                                            orientationCheckBoxVisible = Visibility.Collapsed,
                                            elementName = (string)App.mainWindow.FindResource(isTorqBeeMethod ? "Chart_Legend_3" : "Chart_Legend_0"),
                                        };
                                        forceStep.SetBindingSmall();
                                        programs.Add(forceStep);


                                        /// Window torque
                                        for (int j = 1; j < 3; j++)
                                        {
                                            // For windows 1 and 2, only the WEBO and ME_MIN values
                                            // are retyped to Float. The ME_MAX, WEVO and WEVU
                                            // values keep their type.
                                            if (isTorqBeeMethod)
                                            {
                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_WEBO_" + j)).type = "Float";
                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_ME_MIN_" + j)).type = "Float";

                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_WEBO_" + j)).updateTextBoxString();
                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_ME_MIN_" + j)).updateTextBoxString();
                                            }
                                            // Window rows take their step number from the loop
                                            // index i plus one, not from OPT_STEP_NUMBER. Their
                                            // kind is the window number j (1 or 2), and parameter
                                            // names get the same suffix: j 2 reads ENABLE_W2,
                                            // VALUE_WEBO_2 and so on.
                                            ChartIxleLinSetupWrapper windowTorque = new ChartIxleLinSetupWrapper(i + 1, j, true)
                                            {
                                                elementIsEnabledparam = program.getGuiParameter("ENABLE_W" + j),
                                                wayMinValueParam = program.getGuiParameter("VALUE_ME_MAX_" + j),
                                                wayMaxValueParam = program.getGuiParameter("VALUE_WEVO_" + j),
                                                forceMinValueParam = program.getGuiParameter("VALUE_WEBO_" + j),
                                                forceMaxValueParam = program.getGuiParameter("VALUE_ME_MIN_" + j),
                                                toleranceValueParam = program.getGuiParameter("VALUE_WEVU_" + j),
                                                orientationValueParam = program.getGuiParameter("ORIENTATION_W" + j),
                                                curveType = program.getGuiParameter("EVAL_TYPE_W" + j),
                                            };
                                            // SetBinding, unlike SetBindingSmall, is used for rows
                                            // that carry tolerance, orientation and curve type
                                            // parameters.
                                            windowTorque.SetBinding();
                                            programs.Add(windowTorque);
                                        }
                                        /// Window template torque
                                        if (isTorqBeeMethod)
                                        {
                                            ((ToolNumberParameter)program.getGuiParameter("VALUE_WEBO_3")).type = "Float";
                                            ((ToolNumberParameter)program.getGuiParameter("VALUE_WEBO_3")).updateTextBoxString();
                                        }
                                        // Kind 3 is fed by ENABLE_UPPER_W3 and the _3 limit set,
                                        // using VALUE_WEBO_3. No binding method is called for this
                                        // row before it is added.
                                        ChartIxleLinSetupWrapper templateTorque = new ChartIxleLinSetupWrapper(program.getGuiParameter("OPT_STEP_NUMBER").numberValue + 1, 3, true)
                                        {
                                            elementIsEnabledparam = program.getGuiParameter("ENABLE_UPPER_W3"),
                                            wayMinValueParam = program.getGuiParameter("VALUE_ME_MAX_3"),
                                            wayMaxValueParam = program.getGuiParameter("VALUE_WEVO_3"),
                                            forceMinValueParam = program.getGuiParameter("VALUE_WEBO_3"),
                                        };
                                        // The template rows are added after both window rows, so
                                        // each step's rows appear in the grid in a fixed order.
                                        programs.Add(templateTorque);

                                        /// Window template retightening
                                        if (isTorqBeeMethod)
                                        {
                                            ((ToolNumberParameter)program.getGuiParameter("VALUE_WEBU_3")).type = "Float";
                                            ((ToolNumberParameter)program.getGuiParameter("VALUE_WEBU_3")).updateTextBoxString();
                                        }
                                        // Kind 4 mirrors the kind 3 row using the lower set:
                                        // ENABLE_LOWER_W3, VALUE_ME_MIN_3, VALUE_WEVU_3 and
                                        // VALUE_WEBU_3.
                                        ChartIxleLinSetupWrapper templateregetTorqueTorque = new ChartIxleLinSetupWrapper(program.getGuiParameter("OPT_STEP_NUMBER").numberValue + 1, 4, true)
                                        {
                                            elementIsEnabledparam = program.getGuiParameter("ENABLE_LOWER_W3"),
                                            wayMinValueParam = program.getGuiParameter("VALUE_ME_MIN_3"),
                                            wayMaxValueParam = program.getGuiParameter("VALUE_WEVU_3"),
                                            forceMinValueParam = program.getGuiParameter("VALUE_WEBU_3"),
                                        };
                                        programs.Add(templateregetTorqueTorque);
                                    }
                                }
                            }

                           
                            // Setup values built from the tool's program steps are left editable
                            // in the grid.
                            this.dataGridConfigTorqBeeSetup.IsReadOnly = false;
                            
                        }
                        else
                        {
                            // The unchecked branch walks the same six slots, but only those marked
                            // present in the GRAPH_PROGFLOW record for this SCREW_ABS_NUMBER.
                            for (int i = 0; i < 6; i++)
                            {
                                bool isPresent = false;
                                // The flow record is looked up again on each pass. If it is
                                // missing, the first getGuiParameter call throws; the outer catch
                                // then logs and the setup grid keeps its previous ItemsSource.
                                DataStruct graphflow = (DataStruct)tool.dataStructsHash["GRAPH_PROGFLOW:" + stepItemNumber];
                                // Maps slot i to the flag STEPi_PRESENT. Only the value 1 counts
                                // as present. For example, STEP3_PRESENT 0 skips slot 3 even if
                                // its GRAPH_PROGSTEP entry exists.
                                switch (i)
                                {
                                    case 0:
                                        if (graphflow.getGuiParameter("STEP0_PRESENT").numberValue == 1)
                                        {
                                            isPresent = true;                                          
                                        }
                                        break;
                                    case 1:
                                        if (graphflow.getGuiParameter("STEP1_PRESENT").numberValue == 1)
                                        {
                                            isPresent = true;                                          
                                        }
                                        break;
                                    case 2:
                                        if (graphflow.getGuiParameter("STEP2_PRESENT").numberValue == 1)
                                        {
                                            isPresent = true;                                          
                                        }
                                        break;
                                    case 3:
                                        if (graphflow.getGuiParameter("STEP3_PRESENT").numberValue == 1)
                                        {
                                            isPresent = true;                                          
                                        }
                                        break;
                                    case 4:
                                        if (graphflow.getGuiParameter("STEP4_PRESENT").numberValue == 1)
                                        {
                                            isPresent = true;                                        
                                        }
                                        break;
                                    case 5:
                                        if (graphflow.getGuiParameter("STEP5_PRESENT").numberValue == 1)
                                        {
                                            isPresent = true;                                          
                                        }
                                        break;
                                }
                                // A present slot still needs a non-null GRAPH_PROGSTEP entry and
                                // STEP_ACTIVE 1 to add rows.
                                if (isPresent)
                                {
                                    // Keyed by SCREW_ABS_NUMBER, like the CHARTSTEP entries. For
                                    // example, record 12, slot 1 reads "GRAPH_PROGSTEP:12:1".
                                    DataStruct program = (DataStruct)tool.dataStructsHash["GRAPH_PROGSTEP:" + stepItemNumber + ":" + i];
                                    if (program != null)
                                    {
                                        if (program.getGuiParameter("STEP_ACTIVE").numberValue == 1)
                                        {
                                            // In this read-only path, the way row gets only the
                                            // W_MAX enable parameter and no second enable. No
                                            // SetBindingSmall call is made before it is added.
                                            ChartIxleLinSetupWrapper interneFinalDetection = new ChartIxleLinSetupWrapper(program.getGuiParameter("OPT_STEP_NUMBER").numberValue + 1, 1, false)
                                            {
                                                elementIsEnabledparam = program.getGuiParameter("W_MAX"),
                                                wayMinValueParam = program.getGuiParameter("VALUE_W_MIN"),
                                                wayMaxValueParam = program.getGuiParameter("VALUE_W_MAX"),
                                                orientationCheckBoxVisible = Visibility.Collapsed,
                                                elementName = (string)App.mainWindow.FindResource("Chart_Legend_1"),
                                            };                                            
                                            programs.Add(interneFinalDetection);


                                            // Same Float retyping as in the checked branch,
                                            // applied to the GRAPH_PROGSTEP copy of the step
                                            // before its force row is built.
                                            if (isTorqBeeMethod)
                                            {
                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_M_MIN")).type = "Float";
                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_M_MAX")).type = "Float";

                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_M_MIN")).updateTextBoxString();
                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_M_MAX")).updateTextBoxString();
                                            }
                                            // Uses the same legend choice as the checked branch,
                                            // with only M_MAX as the enable parameter.
                                            ChartIxleLinSetupWrapper forceStep = new ChartIxleLinSetupWrapper(program.getGuiParameter("OPT_STEP_NUMBER").numberValue + 1, 1, false)
                                            {
                                                elementIsEnabledparam = program.getGuiParameter("M_MAX"),
                                                forceMinValueParam = program.getGuiParameter("VALUE_M_MIN"),
                                                forceMaxValueParam = program.getGuiParameter("VALUE_M_MAX"),
                                                orientationCheckBoxVisible = Visibility.Collapsed,
                                                elementName = (string)App.mainWindow.FindResource(isTorqBeeMethod ? "Chart_Legend_3" : "Chart_Legend_0"),
                                            };                                          
                                            programs.Add(forceStep);


                                            /// Window torque
                                            for (int j = 1; j < 3; j++)
                                            {
                                                // The window parameters of this GRAPH_ step are
                                                // retyped the same way as in the editable branch
                                                // before each window row is bound.
                                                if (isTorqBeeMethod)
                                                {
                                                    ((ToolNumberParameter)program.getGuiParameter("VALUE_WEBO_" + j)).type = "Float";
                                                    ((ToolNumberParameter)program.getGuiParameter("VALUE_ME_MIN_" + j)).type = "Float";

                                                    ((ToolNumberParameter)program.getGuiParameter("VALUE_WEBO_" + j)).updateTextBoxString();
                                                    ((ToolNumberParameter)program.getGuiParameter("VALUE_ME_MIN_" + j)).updateTextBoxString();
                                                }
                                                // The third argument is false here. Window rows in
                                                // this branch are still bound with SetBinding.
                                                ChartIxleLinSetupWrapper windowTorque = new ChartIxleLinSetupWrapper(i + 1, j, false)
                                                {
                                                    elementIsEnabledparam = program.getGuiParameter("ENABLE_W" + j),
                                                    wayMinValueParam = program.getGuiParameter("VALUE_ME_MAX_" + j),
                                                    wayMaxValueParam = program.getGuiParameter("VALUE_WEVO_" + j),
                                                    forceMinValueParam = program.getGuiParameter("VALUE_WEBO_" + j),
                                                    forceMaxValueParam = program.getGuiParameter("VALUE_ME_MIN_" + j),
                                                    toleranceValueParam = program.getGuiParameter("VALUE_WEVU_" + j),
                                                    orientationValueParam = program.getGuiParameter("ORIENTATION_W" + j),
                                                    curveType = program.getGuiParameter("EVAL_TYPE_W" + j),
                                                };
                                                // Binds this window row before it joins the list, as
                                                // in the editable branch.
                                                windowTorque.SetBinding();
                                                programs.Add(windowTorque);
                                            }
                                            /// Window template torque
                                            if (isTorqBeeMethod)
                                            {
                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_WEBO_3")).type = "Float";
                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_WEBO_3")).updateTextBoxString();
                                            }
                                            // The upper template row is built as in the editable
                                            // branch, except that the third argument is false.
                                            ChartIxleLinSetupWrapper templateTorque = new ChartIxleLinSetupWrapper(program.getGuiParameter("OPT_STEP_NUMBER").numberValue + 1, 3, false)
                                            {
                                                elementIsEnabledparam = program.getGuiParameter("ENABLE_UPPER_W3"),
                                                wayMinValueParam = program.getGuiParameter("VALUE_ME_MAX_3"),
                                                wayMaxValueParam = program.getGuiParameter("VALUE_WEVO_3"),
                                                forceMinValueParam = program.getGuiParameter("VALUE_WEBO_3"),
                                            };
                                            // The row is added without a binding call, the same as
                                            // its counterpart in the editable branch.
                                            programs.Add(templateTorque);

                                            /// Window template retightening
                                            if (isTorqBeeMethod)
                                            {
                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_WEBU_3")).type = "Float";
                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_WEBU_3")).updateTextBoxString();
                                            }
                                            // The lower template row is likewise built without a
                                            // binding call.
                                            ChartIxleLinSetupWrapper templateregetTorqueTorque = new ChartIxleLinSetupWrapper(program.getGuiParameter("OPT_STEP_NUMBER").numberValue + 1, 4, false)
                                            {
                                                elementIsEnabledparam = program.getGuiParameter("ENABLE_LOWER_W3"),
                                                wayMinValueParam = program.getGuiParameter("VALUE_ME_MIN_3"),
                                                wayMaxValueParam = program.getGuiParameter("VALUE_WEVU_3"),
                                                forceMinValueParam = program.getGuiParameter("VALUE_WEBU_3"),
                                            };
                                            // Completes the six rows for this slot.
                                            programs.Add(templateregetTorqueTorque);
                                        }
                                    }
                                }
                            }

                           
                            // Rows built from GRAPH_ entries are shown but cannot be edited in the
                            // grid.
                            this.dataGridConfigTorqBeeSetup.IsReadOnly = true;
                            
                        }

                        // The grid gets its rows only after the whole list is built. An exception
                        // anywhere above skips this line, while the step grids may already have
                        // been assigned.
                        this.dataGridConfigTorqBeeSetup.ItemsSource = programs;
                    }
                    catch
                    {
                        // The exception is swallowed after a trace line, so the method returns
                        // normally with whatever grids were already filled.
                        Trace.WriteLine("Grafik: Fehler beim Füllen der Stufen-Tabelle");
                    }


                    // Ends the TorqBee-like group; none of the IxleLin or RenriLor code runs for
                    // these types.
                    break;

                case TOOL_TYPE.IXLELIN:
                    // The IxleLin rule differs from the group above: Float conversion is on for
                    // any TORQUE_SOURCE other than 1. For example, 0 gives true, 1 gives false, 2
                    // gives true.
                    isTorqBeeMethod = (tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == 1) ? false : true;

                    /// Info
                    if (new_Chart(tool))
                    {
                        // ID and timestamp handling is the same as in the TorqBee group, reading
                        // the same VIN and date-time parameters.
                        Binding binding = dataStruct.getGuiParameter("VIN").getBindigTextValue();
                        binding.Converter = new VINDeviderConverter();
                        binding.ConverterParameter = true;
                        this.IDTextBlock.SetBinding(TextBlock.TextProperty, binding);

                        // A second, separate binding again carries the false converter parameter
                        // for ID2TextBlock.
                        Binding binding2 = dataStruct.getGuiParameter("VIN").getBindigTextValue();
                        binding2.Converter = new VINDeviderConverter();
                        binding2.ConverterParameter = false;
                        this.ID2TextBlock.SetBinding(TextBlock.TextProperty, binding2);

                        // Invalid date parts fall back to "N/A" here too.
                        try
                        {
                            // For example, a record with HOUR 24 makes the DateTime constructor
                            // throw, and the text becomes "N/A".
                            DateTime timeStamp = new DateTime(dataStruct.getGuiParameter("YEAR").numberValue, dataStruct.getGuiParameter("MONTH").numberValue, dataStruct.getGuiParameter("DAY").numberValue, dataStruct.getGuiParameter("HOUR").numberValue, dataStruct.getGuiParameter("MINUTE").numberValue, dataStruct.getGuiParameter("SECOND").numberValue);
                            // Formatting matches the other group: culture short date, two spaces,
                            // long time.
                            this.TimeStampTextBlock.Text = timeStamp.ToString("d") + "  " + timeStamp.ToString("T");
                        }
                        catch
                        {
                            // Only the timestamp text falls back here; the VIN bindings set above
                            // stay in place.
                            this.TimeStampTextBlock.Text = "N/A";
                        }
                    }

                    /// Stufen
                    try
                    {
                        // IxleLin steps go to their own pair of grids, but are gathered the same
                        // way as in the group above.
                        ObservableCollection<ChartStepValuesWrapper> steps = new ObservableCollection<ChartStepValuesWrapper>();
                        int count;
                        // The extra step when new_Chart(tool) is true applies here as well.
                        // STEPS_COUNT 0 then still reads index 0.
                        if (!new_Chart(tool))
                        {
                            count = dataStruct.getGuiParameter("STEPS_COUNT").numberValue;
                        }
                        else
                        {
                            // This form reads STEPS_COUNT plus one entries, indexes 0 through
                            // STEPS_COUNT.
                            count = dataStruct.getGuiParameter("STEPS_COUNT").numberValue + 1;
                        }
                        // Forms keys like "CHARTSTEP:12:0" together with the loop index.
                        int stepItemNumber = dataStruct.getGuiParameter("SCREW_ABS_NUMBER").numberValue;
                        // A zero count leaves both IxleLin step grids with an empty collection.
                        if (count != 0)
                        {
                            for (int i = 0; i < count; i++)
                            {
                                // As in the other group, a missing step is skipped.
                                DataStruct step = (DataStruct)tool.dataStructsHash["CHARTSTEP:" + stepItemNumber + ":" + i];
                                if (step != null)
                                {
                                    // Here modifyParamDefinitions runs before the wrapper is
                                    // created, so the wrapper is built from the adjusted step.
                                    step.modifyParamDefinitions(tool);
                                    steps.Add(new ChartStepValuesWrapper(i, step));
                                }
                            }
                        }
                        // As above, the two IxleLin step grids share one collection instance.
                        this.dataGridIxleLinStepValues.ItemsSource = steps;
                        this.dataGridIxleLinCurrentStepValues.ItemsSource = steps;



                        /// Setup
                        ObservableCollection<ChartIxleLinSetupWrapper> programs = new ObservableCollection<ChartIxleLinSetupWrapper>();

                        // A null (indeterminate) check box state selects the GRAPH_ branch, as in
                        // the TorqBee group.
                        if (IxleLinTorqBeeSetupCheckBox.IsChecked == true)
                        {
                            // PROGRAM_NUMBER selects which PROGSTEP entries belong to this result.
                            int screwId = dataStruct.getGuiParameter("PROGRAM_NUMBER").numberValue;

                            // Probes the six slots 0 to 5. Each active step adds four rows here:
                            // way, force and two windows, with no template rows.
                            for (int i = 0; i < 6; i++)
                            {
                                DataStruct program = (DataStruct)tool.dataStructsHash["PROGSTEP:" + screwId + ":" + i];
                                if (program != null)
                                {
                                    // Steps with STEP_ACTIVE other than 1 are skipped without
                                    // adding any rows.
                                    if (program.getGuiParameter("STEP_ACTIVE").numberValue == 1)
                                    {
                                        // IxleLin uses its own _IXLELIN parameter names and the "a"
                                        // legend variants for way and force.
                                        ChartIxleLinSetupWrapper interneFinalDetection = new ChartIxleLinSetupWrapper(program.getGuiParameter("OPT_STEP_NUMBER").numberValue + 1, 1, true)
                                        {
                                            elementIsEnabledparam = program.getGuiParameter("W_MAX"),
                                            elementIsEnabledparam2 = program.getGuiParameter("W_MIN"),
                                            wayMinValueParam = program.getGuiParameter("VALUE_W_MIN_IXLELIN"),
                                            wayMaxValueParam = program.getGuiParameter("VALUE_W_MAX_IXLELIN"),
                                            orientationCheckBoxVisible = Visibility.Collapsed,
                                            elementName = (string)App.mainWindow.FindResource("Chart_Legend_1a"),
                                        };
                                        // The small binding is applied to way and force rows, as
                                        // in the TorqBee group.
                                        interneFinalDetection.SetBindingSmall();
                                        // The way row is added first for each active step.
                                        programs.Add(interneFinalDetection);


                                        // The IxleLin-specific min/max parameters are retyped to
                                        // Float before the force row below binds them.
                                        if (isTorqBeeMethod)
                                        {
                                            ((ToolNumberParameter)program.getGuiParameter("VALUE_M_MIN_IXLELIN")).type = "Float";
                                            ((ToolNumberParameter)program.getGuiParameter("VALUE_M_MAX_IXLELIN")).type = "Float";

                                            ((ToolNumberParameter)program.getGuiParameter("VALUE_M_MIN_IXLELIN")).updateTextBoxString();
                                            ((ToolNumberParameter)program.getGuiParameter("VALUE_M_MAX_IXLELIN")).updateTextBoxString();
                                        }
                                        // The legend is Chart_Legend_3 with Float conversion on,
                                        // otherwise Chart_Legend_0a.
                                        ChartIxleLinSetupWrapper forceStep = new ChartIxleLinSetupWrapper(program.getGuiParameter("OPT_STEP_NUMBER").numberValue + 1, 1, true)
                                        {
                                            elementIsEnabledparam = program.getGuiParameter("M_MAX"),
                                            elementIsEnabledparam2 = program.getGuiParameter("M_MIN"),
                                            forceMinValueParam = program.getGuiParameter("VALUE_M_MIN_IXLELIN"),
                                            forceMaxValueParam = program.getGuiParameter("VALUE_M_MAX_IXLELIN"),
                                            orientationCheckBoxVisible = Visibility.Collapsed,
                                            elementName = isTorqBeeMethod ? (string)App.mainWindow.FindResource("Chart_Legend_3") : (string)App.mainWindow.FindResource("Chart_Legend_0a"),
                                        };
                                        // The force row is bound with the small binding, matching
                                        // the way row above.
                                        forceStep.SetBindingSmall();
                                        // The force row follows the way row for this step.
                                        programs.Add(forceStep);


                                        /// Window torque
                                        for (int j = 1; j < 3; j++)
                                        {
                                            // For windows 1 and 2, the IXLELIN WEBO and ME_MIN
                                            // values are switched to Float and their text
                                            // refreshed before binding.
                                            if (isTorqBeeMethod)
                                            {
                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_WEBO_IXLELIN_" + j)).type = "Float";
                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_ME_MIN_IXLELIN_" + j)).type = "Float";

                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_WEBO_IXLELIN_" + j)).updateTextBoxString();
                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_ME_MIN_IXLELIN_" + j)).updateTextBoxString();
                                            }
                                            // The IxleLin window rows carry no curveType, and the
                                            // tolerance comes from the shared VALUE_WEVU_ name,
                                            // not a _IXLELIN one.
                                            ChartIxleLinSetupWrapper windowTorque = new ChartIxleLinSetupWrapper(i + 1, j, true)
                                            {
                                                elementIsEnabledparam = program.getGuiParameter("ENABLE_W" + j),
                                                wayMinValueParam = program.getGuiParameter("VALUE_ME_MAX_IXLELIN_" + j),
                                                wayMaxValueParam = program.getGuiParameter("VALUE_WEVO_IXLELIN_" + j),
                                                forceMinValueParam = program.getGuiParameter("VALUE_WEBO_IXLELIN_" + j),
                                                forceMaxValueParam = program.getGuiParameter("VALUE_ME_MIN_IXLELIN_" + j),
                                                toleranceValueParam = program.getGuiParameter("VALUE_WEVU_" + j),
                                                orientationValueParam = program.getGuiParameter("ORIENTATION_W" + j),
                                            };
                                            // Window rows use the full SetBinding.
                                            windowTorque.SetBinding();
                                            // The window rows are added after the way and force
                                            // rows, so each step keeps a fixed row order.
                                            programs.Add(windowTorque);
                                        }
                                    }
                                }
                            }

                           
                            // Both setup grids are made editable, the TorqBee grid as well as the
                            // IxleLin grid.
                            this.dataGridConfigIxleLinSetup.IsReadOnly = false;
                            // The TorqBee grid's editable flag is set here as well, but only
                            // dataGridConfigIxleLinSetup receives the rows, at the end of this
                            // group.
                            this.dataGridConfigTorqBeeSetup.IsReadOnly = false;
                        }
                        else
                        {
                            // Walks the six slots marked present in the GRAPH_PROGFLOW record for
                            // this result.
                            for (int i = 0; i < 6; i++)
                            {
                                bool isPresent = false;
                                // A missing flow record makes the following getGuiParameter call
                                // throw. The catch below then logs and leaves the IxleLin setup
                                // grid unchanged.
                                DataStruct graphflow = (DataStruct)tool.dataStructsHash["GRAPH_PROGFLOW:" + stepItemNumber];
                                // Slot i reads flag STEPi_PRESENT. Only the value 1 marks the slot
                                // present.
                                switch (i)
                                {
                                    case 0:
                                        if (graphflow.getGuiParameter("STEP0_PRESENT").numberValue == 1)
                                        {
                                            isPresent = true;
                                            
                                        }
                                        break;
                                    case 1:
                                        if (graphflow.getGuiParameter("STEP1_PRESENT").numberValue == 1)
                                        {
                                            isPresent = true;
                                           
                                        }
                                        break;
                                    case 2:
                                        if (graphflow.getGuiParameter("STEP2_PRESENT").numberValue == 1)
                                        {
                                            isPresent = true;
                                            
                                        }
                                        break;
                                    case 3:
                                        if (graphflow.getGuiParameter("STEP3_PRESENT").numberValue == 1)
                                        {
                                            isPresent = true;
                                            
                                        }
                                        break;
                                    case 4:
                                        if (graphflow.getGuiParameter("STEP4_PRESENT").numberValue == 1)
                                        {
                                            isPresent = true;
                                           
                                        }
                                        break;
                                    case 5:
                                        if (graphflow.getGuiParameter("STEP5_PRESENT").numberValue == 1)
                                        {
                                            isPresent = true;
                                          
                                        }
                                        break;
                                }
                                // A present slot adds rows only if its GRAPH_PROGSTEP entry exists
                                // and is active.
                                if (isPresent)
                                {
                                    // Keyed by SCREW_ABS_NUMBER and the slot, such as
                                    // "GRAPH_PROGSTEP:12:4".
                                    DataStruct program = (DataStruct)tool.dataStructsHash["GRAPH_PROGSTEP:" + stepItemNumber + ":" + i];
                                    if (program != null)
                                    {
                                        // Inactive slots add no rows even when marked present.
                                        if (program.getGuiParameter("STEP_ACTIVE").numberValue == 1)
                                        {
                                            // This read-only way row has the single W_MAX enable
                                            // parameter and gets no SetBindingSmall call.
                                            ChartIxleLinSetupWrapper interneFinalDetection = new ChartIxleLinSetupWrapper(program.getGuiParameter("OPT_STEP_NUMBER").numberValue + 1, 1, false)
                                            {
                                                elementIsEnabledparam = program.getGuiParameter("W_MAX"),
                                                wayMinValueParam = program.getGuiParameter("VALUE_W_MIN_IXLELIN"),
                                                wayMaxValueParam = program.getGuiParameter("VALUE_W_MAX_IXLELIN"),
                                                orientationCheckBoxVisible = Visibility.Collapsed,
                                                elementName = (string)App.mainWindow.FindResource("Chart_Legend_1a"),
                                            };
                                            
                                            // The way row still goes first for each present,
                                            // active slot.
                                            programs.Add(interneFinalDetection);

                                            // Retypes the IXLELIN min/max torque values to Float
                                            // before the force row is built.
                                            if (isTorqBeeMethod)
                                            {
                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_M_MIN_IXLELIN")).type = "Float";
                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_M_MAX_IXLELIN")).type = "Float";

                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_M_MIN_IXLELIN")).updateTextBoxString();
                                                ((ToolNumberParameter)program.getGuiParameter("VALUE_M_MAX_IXLELIN")).updateTextBoxString();
                                            }

                                            // The force row uses the same legend choice as the
                                            // editable IxleLin branch.
                                            ChartIxleLinSetupWrapper forceStep = new ChartIxleLinSetupWrapper(program.getGuiParameter("OPT_STEP_NUMBER").numberValue + 1, 1, false)
                                            {
                                                elementIsEnabledparam = program.getGuiParameter("M_MAX"),
                                                forceMinValueParam = program.getGuiParameter("VALUE_M_MIN_IXLELIN"),
                                                forceMaxValueParam = program.getGuiParameter("VALUE_M_MAX_IXLELIN"),
                                                orientationCheckBoxVisible = Visibility.Collapsed,
                                                elementName = isTorqBeeMethod ? (string)App.mainWindow.FindResource("Chart_Legend_3") : (string)App.mainWindow.FindResource("Chart_Legend_0a"),
                                            };
                                            // The force row is added without a binding call in
                                            // this branch.
                                            programs.Add(forceStep);

                                            /// Window torque
                                            for (int j = 1; j < 3; j++)
                                            {
                                                // In this branch the window rows are built directly,
                                                // with no Float retyping of the WEBO and ME_MIN
                                                // values.
                                                ChartIxleLinSetupWrapper windowTorque = new ChartIxleLinSetupWrapper(i + 1, j, false)
                                                {
                                                    elementIsEnabledparam = program.getGuiParameter("ENABLE_W" + j),
                                                    wayMinValueParam = program.getGuiParameter("VALUE_ME_MAX_IXLELIN_" + j),
                                                    wayMaxValueParam = program.getGuiParameter("VALUE_WEVO_IXLELIN_" + j),
                                                    forceMinValueParam = program.getGuiParameter("VALUE_WEBO_IXLELIN_" + j),
                                                    forceMaxValueParam = program.getGuiParameter("VALUE_ME_MIN_IXLELIN_" + j),
                                                    toleranceValueParam = program.getGuiParameter("VALUE_WEVU_" + j),
                                                    orientationValueParam = program.getGuiParameter("ORIENTATION_W" + j),
                                                };
                                                // The window rows are still bound with SetBinding
                                                // before being added.
                                                windowTorque.SetBinding();
                                                // Each present, active slot ends up with four rows.
                                                programs.Add(windowTorque);
                                            }
                                        }
                                    }
                                }
                            }
                           
                            // Only the IxleLin grid is set to read-only here.
                            this.dataGridConfigIxleLinSetup.IsReadOnly = true;
                        }
                        // Assigned only after the list is complete. An exception while building
                        // skips this line.
                        this.dataGridConfigIxleLinSetup.ItemsSource = programs;

                    }
                    catch
                    {
                        // Logs and swallows any failure; the method then returns with whatever
                        // grids were already set.
                        Trace.WriteLine("Grafik: Fehler beim Füllen der Stufen-Tabelle");
                    }
                    // Ends the IxleLin branch.
                    break;



                /// RenriLor
                case TOOL_TYPE.NIET2:
                // NIET2 shares the RenriLor path. The info, steps and setup below all sit inside
                // one try, so a failure stops everything after it.
                case TOOL_TYPE.RENRILOR:

                    /// Info
                    try
                    {
                        // RenriLor has no split ID or timestamp display, so the whole VIN goes
                        // into one text block and the other fields are hidden.
                        this.IDTextBlock.Text = "ID: " + dataStruct.getGuiParameter("VIN").textValue;
                        // The ID label and the timestamp are collapsed for this layout.
                        this.IDTextTextBlock.Visibility = Visibility.Collapsed;
                        // The timestamp is not built for this group, so its block is collapsed.
                        this.TimeStampTextBlock.Visibility = Visibility.Collapsed;


                        /// Stufen
                        ObservableCollection<ChartStepValuesWrapper> steps = new ObservableCollection<ChartStepValuesWrapper>();
                        // The record itself is the single step row, at index 0. No CHARTSTEP
                        // lookup is made.
                        steps.Add(new ChartStepValuesWrapper(0, dataStruct));
                        // This grid always shows exactly one row for these types.
                        this.dataGridRenriLorStepValues.ItemsSource = steps;




                        /// Setup
                        ObservableCollection<ChartRenriLorSetupWrapper> programs = new ObservableCollection<ChartRenriLorSetupWrapper>();

                        // The checked state reads stored window structs, which stay editable.
                        // Otherwise four working windows are rebuilt from the record's own _0 to
                        // _3 parameters and shown read-only.
                        if (SetupCheckBox.IsChecked == true)
                        {
                            // Window keys use PROGRAM_NUMBER minus one. For example,
                            // PROGRAM_NUMBER 3 reads "WINDOWA_PRIV:2:0" through
                            // "WINDOWA_PRIV:2:3", and PROGRAM_NUMBER 0 gives -1.
                            int windowId = dataStruct.getGuiParameter("PROGRAM_NUMBER").numberValue - 1; // PROGRAM = ZWISCHENSCHRITTE


                            // Eight rows map onto four structs by integer division, i / 2: rows 4
                            // and 5 both read struct 2. Each non-null struct gives two rows, an
                            // even index and an odd index, matching the i * 2 and i * 2 + 1 rows
                            // built in the unchecked branch.
                            for (int i = 0; i < 8; i++)
                            {
                                DataStruct program = (DataStruct)tool.dataStructsHash["WINDOWA_PRIV:" + windowId + ":" + (i / 2)];
                                if (program != null)
                                {
                                    // Both rows of a pair are added whatever the struct's
                                    // WINDOW_BIT or CURVE_BIT values are.
                                    programs.Add(new ChartRenriLorSetupWrapper(i, program, true));
                                }
                            }

                            
                            // Rows built from the tool's stored window structs can be edited.
                            this.dataGridRenriLorSetupConfig.IsReadOnly = false;
                            
                        }
                        else
                        {
                            // Empties App.ccurrentTool's auxiliary list before the loop below adds
                            // the matching parameters of each working window to
                            // tool.auxiliaryParameter.
                            App.ccurrentTool.auxiliaryParameter.Clear();
                            // Builds one working window for each of the four suffixes 0 to 3 found
                            // in the record's parameter names.
                            for (int i = 0; i < 4; i++)
                            {
                                // A new struct is created on each pass. Its DMS entry is the
                                // record's own DMS parameter object, and its distribution is set
                                // to DMS.LOCAL.
                                DataStruct workingWindow = new DataStruct("WINDOWA_PRIV", null);
                                workingWindow.GuiParameterHash.Add("DMS", dataStruct.getGuiParameter("DMS"));
                                workingWindow.dmsDistribution = DMS.LOCAL;
                                workingWindow.getGuiParameter("WIN_MIN_VALUE").numberValue = 0;
                                workingWindow.getGuiParameter("WIN_MIN_TICS").numberValue = 0;
                                workingWindow.getGuiParameter("CURV_Y2").numberValue = 0;

                                // Copies the suffixed record values into the unsuffixed window
                                // names. For example, pass 2 reads WINDOW_BIT_2 and
                                // WIN_MAX_VALUE_2 into WINDOW_BIT and WIN_MAX_VALUE.
                                workingWindow.getGuiParameter("WINDOW_BIT").numberValue = dataStruct.getGuiParameter("WINDOW_BIT_" + i).numberValue;
                                workingWindow.getGuiParameter("WIN_MAX_TICS").numberValue = dataStruct.getGuiParameter("WIN_MAX_TICS_" + i).numberValue;
                                workingWindow.getGuiParameter("WIN_MAX_VALUE").numberValue = dataStruct.getGuiParameter("WIN_MAX_VALUE_" + i).numberValue;
                                workingWindow.getGuiParameter("WIN_MIN_TICS").numberValue = dataStruct.getGuiParameter("WIN_MIN_TICS_" + i).numberValue;
                                workingWindow.getGuiParameter("WIN_MIN_VALUE").numberValue = dataStruct.getGuiParameter("WIN_MIN_VALUE_" + i).numberValue;


                                // The curve half of the window is copied the same way from the
                                // CURVE_ and CURV_ parameters with suffix i.
                                workingWindow.getGuiParameter("CURVE_BIT").numberValue = dataStruct.getGuiParameter("CURVE_BIT_" + i).numberValue;
                                workingWindow.getGuiParameter("CURV_X1").numberValue = dataStruct.getGuiParameter("CURV_X1_" + i).numberValue;
                                workingWindow.getGuiParameter("CURV_Y1").numberValue = dataStruct.getGuiParameter("CURV_Y1_" + i).numberValue;
                                workingWindow.getGuiParameter("CURV_X2").numberValue = dataStruct.getGuiParameter("CURV_X2_" + i).numberValue;
                                workingWindow.getGuiParameter("CURV_Y2").numberValue = dataStruct.getGuiParameter("CURV_Y2_" + i).numberValue;
                                workingWindow.getGuiParameter("CURV_TOLERANCE_MIN").numberValue = dataStruct.getGuiParameter("CURV_TOLERANCE_MIN_" + i).numberValue;
                                workingWindow.getGuiParameter("CURVE_ORIENTATION_BIT").numberValue = dataStruct.getGuiParameter("CURVE_ORIENTATION_BIT_" + i).numberValue;


                                // A window row is added only when WINDOW_BIT is exactly 1, at the
                                // even index i * 2. For example, pass 3 gives row 6.
                                if (workingWindow.getGuiParameter("WINDOW_BIT").numberValue == 1)
                                {
                                    programs.Add(new ChartRenriLorSetupWrapper(i * 2, workingWindow, false));
                                }

                                // A curve row is added only when CURVE_BIT is exactly 1, at the
                                // odd index i * 2 + 1. For example, pass 3 gives row 7. Both rows
                                // wrap the same working window object.
                                if (workingWindow.getGuiParameter("CURVE_BIT").numberValue == 1)
                                {
                                    programs.Add(new ChartRenriLorSetupWrapper(i * 2 + 1, workingWindow, false));
                                }

                                // Collects number parameters of type kForce, akForce or Way from
                                // this window into tool.auxiliaryParameter. The check compares the
                                // exact runtime type, so classes derived from ToolNumberParameter
                                // are not matched.
                                foreach (DictionaryEntry de in workingWindow.GuiParameterHash)
                                {
                                    ToolParameter tmpParam = (ToolParameter)de.Value;
                                    try
                                    {
                                        if (tmpParam.GetType() == typeof(ToolNumberParameter))
                                        {
                                            if (((ToolNumberParameter)tmpParam).type == "kForce" || ((ToolNumberParameter)tmpParam).type == "akForce" || ((ToolNumberParameter)tmpParam).type == "Way")
                                            {
                                                tool.auxiliaryParameter.Add(tmpParam);
                                            }
                                        }
                                    }
                                    catch
                                    {
                                        // A failing entry is only traced, and the scan goes on
                                        // with the next parameter.
                                        Trace.WriteLine("hier");
                                    }

                                    
                                }
                                // Runs on each of the four passes, so the grid is read-only
                                // whenever this branch ran.
                                this.dataGridRenriLorSetupConfig.IsReadOnly = true;
                            }

                        }

                        // Assigned only if nothing above threw. On failure the previous rows stay
                        // and the catch logs.
                        this.dataGridRenriLorSetupConfig.ItemsSource = programs;
                    }
                    catch
                    {
                        // Logs and swallows any failure; the ID text or step grid may already have
                        // been set.
                        Trace.WriteLine("Grafik: Fehler beim Füllen der Setup-Tabelle");
                    }
                    // Ends the RenriLor and NIET2 branch.
                    break;

                    
                /// Nicht Verwendet
                default:
                // Listed types and any type not named in another case leave the chart exactly as
                // it was.
                case TOOL_TYPE.TCB:
                case TOOL_TYPE.MV3:
                case TOOL_TYPE.SHORTY:
                case TOOL_TYPE.TC_SMALL:
                    // No grid or text is touched for these types.
                    break;
            }
        }
		#endregion Datadiagrams
	}
}
