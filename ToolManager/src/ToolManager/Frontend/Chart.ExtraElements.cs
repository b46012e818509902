/*
 * Draws limit overlays on the main chart of the Chart control. In live mode (chartMode 0), each
 * method reads window and curve limits, appends one element object per drawable piece to the
 * ChartContainer lists (pullElements, windowElements, curveElements, windowAngleForceElements,
 * backAngleElements), and tracks the largest X and Y among the enabled limits. That maximum,
 * raised by 10 %, is written into a one-point series named "maxPoint", so the axes stretch to
 * cover every overlay. Outside live mode that series is removed. Limits come from
 * tool.dataStructsHash under keys built from the program number, screw number, step or window
 * index; a setup check box chooses between program setup sets and the values in the passed
 * DataStruct. Two helpers add annotations anchored to a data point, shown only when showLables is
 * set.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using Microsoft.Win32;
using toolmanager.Parameter;

using System.Windows.Forms.DataVisualization.Charting;
using System.Drawing;
using System.Windows.Resources;
using System.Windows.Media;
using System.Windows.Automation;
using System.Windows;

using System.Windows.Xps.Packaging;
using System.Printing;
using System.Windows.Markup;
using System.Xml.Serialization;
using System.Windows.Controls.Primitives;


namespace toolmanager.Frontend
{
    public partial class Chart : UserControl
    {
        /// <summary>
        /// Draws the RENRILOR overlays in live mode (chartMode 0) and removes the hidden scale
        /// series in every other mode.
        /// </summary>
        private void chartExtraElementsRenriLor(DataStruct dataStruct, int chartMode)
        {
            double geared = dataStruct.getGuiParameter("GEAR_FACTOR").realValue / 100 / 100;

            // calculate X/Y max values for a fix stripline (at 0:0)

            if (chartMode == 0)
            {
                
                // preset MAX values on max tics:
                System.Windows.Point maximumPoint = new System.Windows.Point(0, 0);

                // add a custom striplines for markup of renrilor zones on the bottom
                StripLine renriLorMarker = new StripLine();
                // Finds the largest point count over all series; the strip width below scales with
                // it. With series of 2000 and 500 points, maxCount is 2000. If every series is
                // empty, maxCount stays 0 and the strip has zero width.
                int maxCount = 0;
                foreach (Series series in ChartControl.mainChart.Series)
                {
                    if (series.Points.Count>maxCount)
                    {
                        maxCount = series.Points.Count;
                    }
                }

                // The first argument is alpha, so 175 makes the blue strip partly transparent over
                // the curves.
                renriLorMarker.BackColor = System.Drawing.Color.FromArgb(
                    175, // transparency
                    0,   // r
                    0,   // g
                    255); // b
                // An Interval of 0 makes the chart draw the strip once at IntervalOffset instead
                // of repeating it along the axis.
                renriLorMarker.Interval = 0;
                // The offset is minus half the width, so the strip is centred on X = 0. With
                // maxCount 2000, the offset is -0.0005 and the width 0.001, covering -0.0005 to
                // +0.0005.
                renriLorMarker.IntervalOffset = (-0.00000025 * maxCount);
                renriLorMarker.StripWidth = 0.0000005 * maxCount;
                // FindResource throws when the key is not in the resources, so both label keys
                // must exist for the live chart to build.
                renriLorMarker.Text = (string)App.mainWindow.FindResource("Chart_Area_Label_RENRILOR_1");
                renriLorMarker.ToolTip = (string)App.mainWindow.FindResource("Chart_Area_Tooltip_RENRILOR_0");
                this.ChartControl.mainChart.ChartAreas[0].AxisX.StripLines.Add(renriLorMarker);

                // for the RENRILOR program use GUI elements
                for (int wNumber = 0; wNumber < 4; wNumber++)
                {
                    // Each of the four windows (wNumber 0 to 3) needs twelve parameters: five
                    // describe a rectangular window (enable bit, min and max ticks, min and max
                    // value) and seven describe a curve (enable bit, two end points, tolerance,
                    // orientation bit).
                    ToolParameter window;
                    ToolParameter windowAngleMin;
                    ToolParameter windowForceMin;
                    ToolParameter windowAngleMax;
                    ToolParameter windowForceMax;
                    ToolParameter curve;
                    ToolParameter curveX1;
                    ToolParameter curveY1;
                    ToolParameter curveX2;
                    ToolParameter curveY2;
                    ToolParameter curveTolerance;
                    ToolParameter curveOrientation;
                    

                    // With the check box set, the parameters come from the WINDOWA_PRIV set for
                    // this program and window, and the program number is lowered by one for the
                    // key. Program 3, window 2 gives "WINDOWA_PRIV:2:2".
                    if (SetupCheckBox.IsChecked == true) // using progsetup instead of dms/gtag values
                    {
                        int programNumber = dataStruct.getGuiParameter("PROGRAM_NUMBER").numberValue;
                        DataStruct progDataStruct = (DataStruct)tool.dataStructsHash["WINDOWA_PRIV:" + (programNumber - 1).ToString() + ":" + wNumber.ToString()];
                        window = progDataStruct.getGuiParameter("WINDOW_BIT");
                        windowAngleMin = progDataStruct.getGuiParameter("WIN_MIN_TICS");
                        windowForceMin = progDataStruct.getGuiParameter("WIN_MIN_VALUE");
                        windowAngleMax = progDataStruct.getGuiParameter("WIN_MAX_TICS");
                        windowForceMax = progDataStruct.getGuiParameter("WIN_MAX_VALUE");
                        curve = progDataStruct.getGuiParameter("CURVE_BIT");
                        curveX1 = progDataStruct.getGuiParameter("CURV_X1");
                        curveY1 = progDataStruct.getGuiParameter("CURV_Y1");
                        curveX2 = progDataStruct.getGuiParameter("CURV_X2");
                        curveY2 = progDataStruct.getGuiParameter("CURV_Y2");
                        curveTolerance = progDataStruct.getGuiParameter("CURV_TOLERANCE_MIN");
                        curveOrientation = progDataStruct.getGuiParameter("CURVE_ORIENTATION_BIT");

                        // draw data points
                        this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                       window, windowAngleMin, windowForceMin, windowAngleMax, windowForceMax, null, null, CustomControls.ChartContainer.ELEMENT_TYPE.PULLAVGLOW));
                        // Pull elements are added only in this branch. The same five window
                        // parameters are passed four times, and the calls differ only in the
                        // ELEMENT_TYPE: PULLAVGLOW, PULLLINELOW, PULLAVGHIGH, PULLLINEHIGH.
                        this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                                               window, windowAngleMin, windowForceMin, windowAngleMax, windowForceMax, null, null, CustomControls.ChartContainer.ELEMENT_TYPE.PULLLINELOW));
                        this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                                               window, windowAngleMin, windowForceMin, windowAngleMax, windowForceMax, null, null, CustomControls.ChartContainer.ELEMENT_TYPE.PULLAVGHIGH));
                        this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                                               window, windowAngleMin, windowForceMin, windowAngleMax, windowForceMax, null, null, CustomControls.ChartContainer.ELEMENT_TYPE.PULLLINEHIGH));

                        // The curve parameters are passed six times in the same way, once for each
                        // curve ELEMENT_TYPE: rotation left and right, upper and lower tolerance,
                        // upper and lower angle.
                        this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                       curve, curveX1, curveY1, curveX2, curveY2, curveTolerance, curveOrientation, CustomControls.ChartContainer.ELEMENT_TYPE.CURVE_ROTLEFT));
                        this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                                               curve, curveX1, curveY1, curveX2, curveY2, curveTolerance, curveOrientation, CustomControls.ChartContainer.ELEMENT_TYPE.CURVE_ROTRIGHT));
                        this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                                               curve, curveX1, curveY1, curveX2, curveY2, curveTolerance, curveOrientation, CustomControls.ChartContainer.ELEMENT_TYPE.CURVE_TOLERANCEUPPER));
                        this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                                               curve, curveX1, curveY1, curveX2, curveY2, curveTolerance, curveOrientation, CustomControls.ChartContainer.ELEMENT_TYPE.CURVE_TOLERANCELOWER));
                        this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                                               curve, curveX1, curveY1, curveX2, curveY2, curveTolerance, curveOrientation, CustomControls.ChartContainer.ELEMENT_TYPE.CURVE_ANGLEUPPER));
                        this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                                               curve, curveX1, curveY1, curveX2, curveY2, curveTolerance, curveOrientation, CustomControls.ChartContainer.ELEMENT_TYPE.CURVE_ANGLELOWER));
                    }
                    else
                    {
                        // Without setup data, the passed dataStruct holds all four windows, with
                        // the window index as a name suffix. wNumber 2 reads "WINDOW_BIT_2",
                        // "CURV_X1_2" and so on.
                        window = dataStruct.getGuiParameter("WINDOW_BIT_" + wNumber);
                        windowAngleMin = dataStruct.getGuiParameter("WIN_MIN_TICS_" + wNumber);
                        windowForceMin = dataStruct.getGuiParameter("WIN_MIN_VALUE_" + wNumber);
                        windowAngleMax = dataStruct.getGuiParameter("WIN_MAX_TICS_" + wNumber);
                        windowForceMax = dataStruct.getGuiParameter("WIN_MAX_VALUE_" + wNumber);
                        curve = dataStruct.getGuiParameter("CURVE_BIT_" + wNumber);
                        curveX1 = dataStruct.getGuiParameter("CURV_X1_" + wNumber);
                        curveY1 = dataStruct.getGuiParameter("CURV_Y1_" + wNumber);
                        curveX2 = dataStruct.getGuiParameter("CURV_X2_" + wNumber);
                        curveY2 = dataStruct.getGuiParameter("CURV_Y2_" + wNumber);
                        curveTolerance = dataStruct.getGuiParameter("CURV_TOLERANCE_MIN_" + wNumber);
                        curveOrientation = dataStruct.getGuiParameter("CURVE_ORIENTATION_BIT_" + wNumber);
                    }

                    // Both branches end here: each window always adds one WindowRectangle and one
                    // CurveLines. They are numbered 1 to 4 (wNumber + 1), while the parameter keys
                    // use 0 to 3.
                    CustomControls.ChartContainer.WindowRectangle posWindow = new CustomControls.ChartContainer.WindowRectangle(window, windowAngleMin, windowForceMin, windowAngleMax, windowForceMax, wNumber + 1);
                    this.ChartControl.windowElements.Add(posWindow);
                    CustomControls.ChartContainer.CurveLines posCurve = new CustomControls.ChartContainer.CurveLines(curve, curveX1, curveY1, curveX2, curveY2, curveTolerance, curveOrientation, wNumber + 1);
                    this.ChartControl.curveElements.Add(posCurve);

                    // capture max X and Y Values
                    if (window.numberValue == 1)
                    {
                        // Only an enabled window (numberValue 1) moves the maximum. X takes its
                        // largest tick limit and Y its largest value limit.
                        if (windowAngleMax.realValue > maximumPoint.X)
                        {
                            maximumPoint.X = windowAngleMax.realValue;
                        }
                        if (windowForceMax.realValue > maximumPoint.Y)
                        {
                            maximumPoint.Y = windowForceMax.realValue;
                        }
                    }
                    // An enabled curve offers both end points for X and for Y. A window maximum of
                    // (40, 900) and a curve with X2 = 55 and Y1 = 700 give maximumPoint (55, 900).
                    if (curve.numberValue == 1)
                    {
                        if (curveX1.realValue > maximumPoint.X)
                        {
                            maximumPoint.X = curveX1.realValue;
                        }
                        if (curveX2.realValue > maximumPoint.X)
                        {
                            maximumPoint.X = curveX2.realValue;
                        }
                        if (curveY1.realValue > maximumPoint.Y)
                        {
                            maximumPoint.Y = curveY1.realValue;
                        }
                        if (curveY2.realValue > maximumPoint.Y)
                        {
                            maximumPoint.Y = curveY2.realValue;
                        }
                    }

                }

                // set min/max
                try
                {
                    // Looking up a missing series by name throws, and so does Points[0] on an
                    // empty series, so the catch builds the scale series when either fails. (55,
                    // 900) puts the point at (60.5, 990). If nothing is enabled, the point is set
                    // to (0, 0) here.
                    Series scaleSeries = ChartControl.mainChart.Series["maxPoint"];
                    // check series
                    scaleSeries.Points[0].XValue = maximumPoint.X + maximumPoint.X * 0.1;
                    scaleSeries.Points[0].YValues[0] = maximumPoint.Y + maximumPoint.Y * 0.1;

                }
                catch
                {
                    // The scale series is a black line series with a single point, kept out of the
                    // legend. IsXValueIndexed is false, so the point sits at its real X value and
                    // not at an index.
                    Series scaleSeries = new Series("maxPoint");
                    scaleSeries.ChartType = SeriesChartType.Line;
                    scaleSeries.Color = System.Drawing.Color.Black;
                    scaleSeries.IsXValueIndexed = false;
                    scaleSeries.IsVisibleInLegend = false;

                    scaleSeries.Points.AddXY(maximumPoint.X + (maximumPoint.X * 0.1), maximumPoint.Y + (maximumPoint.Y * 0.1));
                    this.ChartControl.mainChart.Series.Add(scaleSeries);

                }

                // add series for a point of the break limit
                Series breakLimit = new Series("TorqueIs");
                // The series is added to the chart before it is styled. It holds one white circle
                // with a black border at BREAK_WAY on X and the break value on Y.
                ChartControl.mainChart.Series.Add(breakLimit);
                breakLimit.ChartType = SeriesChartType.Point;
                breakLimit.Color = System.Drawing.Color.FromArgb(
                    255, // transparency
                    255,   // r
                    255,   // g
                    255); // b
                breakLimit.IsXValueIndexed = false;
                breakLimit.MarkerStyle = MarkerStyle.Circle;
                breakLimit.MarkerSize = 6;
                breakLimit.MarkerBorderColor = System.Drawing.Color.FromArgb(255, 0, 0, 0);
                breakLimit.MarkerBorderWidth = 2;
                breakLimit.IsVisibleInLegend = false;
                // The DMS switch decides how the break value is read and shown. When it is on, Y
                // is BREAK_CURRENT's realValue with the force unit, and the force column is
                // visible.
                if (dataStruct.getGuiParameter("DMS").numberValue == (int)DMS.ON)
                {
                    breakLimit.Points.AddXY(dataStruct.getGuiParameter("BREAK_WAY").realValue, dataStruct.getGuiParameter("BREAK_CURRENT").realValue);
                    // The callout anchors to Points[0], so the AddXY above must run first. The
                    // label text joins the resource label, the value and the unit with spaces.
                    addCalloutAnnotation(this, breakLimit.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_PRIV_2a") + " " + dataStruct.getGuiParameter("BREAK_CURRENT").realValue + " " + (string)App.mainWindow.FindResource("kForce_Unit"), ContentAlignment.BottomLeft);

                    ForceValueColumn.Visibility = System.Windows.Visibility.Visible;
                    CurrentValueColumn.Visibility = System.Windows.Visibility.Collapsed;
                    

                }
                else
                {
                    // When DMS is off, Y is BREAK_CURRENT's numberValue divided by 100.0; a stored
                    // 1250 is drawn at 12.5. The label uses textValue with the current unit, and
                    // the current column replaces the force column.
                    breakLimit.Points.AddXY(dataStruct.getGuiParameter("BREAK_WAY").realValue, dataStruct.getGuiParameter("BREAK_CURRENT").numberValue / 100.0);
                    addCalloutAnnotation(this, breakLimit.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_PRIV_2b") + " " + dataStruct.getGuiParameter("BREAK_CURRENT").textValue + " " + (string)App.mainWindow.FindResource("Current_Unit"), ContentAlignment.BottomLeft);

                    ForceValueColumn.Visibility = System.Windows.Visibility.Collapsed;
                    CurrentValueColumn.Visibility = System.Windows.Visibility.Visible;

                    //convert to Amps
                }

            }
            else
            {
                // remove the scale series outside the live mode
                try
                {
                    // Outside live mode, the scale point must go so that it no longer widens the
                    // axes.
                    Series scaleSeries = ChartControl.mainChart.Series["maxPoint"];
                    ChartControl.mainChart.Series.Remove(scaleSeries);
                }
                catch
                {
                    // When the lookup throws, the catch adds and then removes a new empty
                    // "maxPoint" series, which leaves the series collection as it was.
                    Series scaleSeries = new Series("maxPoint");
                    ChartControl.mainChart.Series.Add(scaleSeries);
                    ChartControl.mainChart.Series.Remove(scaleSeries);
                }
            }


        }

        /// <summary>
        /// Draws the IXLELIN and TORQBEE overlays per program step in live mode: pull and
        /// angle/force windows, the upper and lower windows 1 and 2, the back-angle window 3, and
        /// the hidden scale point.
        /// </summary>
        private void chartExtraElementsIxleLinAndTorqBee(DataStruct dataStruct, int chartMode)
        {
            if (chartMode == 0)
            {
                // preset MAX values  
                System.Windows.Point maximumPoint = new System.Windows.Point(0, 0);


                // for the rivevent using number of steps for the display
                // for the TORQBEE no ramp step will be displayed, its the only ramp type if you. 
                int STEPSCOUNT = 0;

                // When new_Chart(tool) is true, the loop runs one step more than STEPS_COUNT.
                // STEPS_COUNT 3 then covers steps 0 to 3 instead of 0 to 2.
                if (!new_Chart(tool))
                {
                    STEPSCOUNT = dataStruct.getGuiParameter("STEPS_COUNT").numberValue;
                } else
                {
                    STEPSCOUNT = dataStruct.getGuiParameter("STEPS_COUNT").numberValue+1;
                }

                for (int step = 0; step < STEPSCOUNT; step++)
                {
                    if (IxleLinTorqBeeSetupCheckBox.IsChecked == true) // using progstep instead of SCREW_ABS / graph monitoring
                    {
                        int programNumber = dataStruct.getGuiParameter("PROGRAM_NUMBER").numberValue;

                        // The key is "PROGSTEP:" followed by the program number and the step,
                        // without the minus one used for RENRILOR.
                        DataStruct progDataStruct = (DataStruct)tool.dataStructsHash["PROGSTEP:" + programNumber.ToString() + ":" + step.ToString()];                        // find the rivevent step and check if there is an entry in the ScrewAbsData (abs1 and abs2 can be a rivet event as well)

                        // A missing PROGSTEP entry ends this pass with continue. In setup mode, it
                        // therefore also skips windows 1 and 2 and window 3 for this step, not
                        // only the pull window.
                        if (progDataStruct == null) // skip is this is not a rivevent step and try to get the next
                        {
                            continue;
                        }

                        // The graph data gives the angle offset that moves stored angles into
                        // chart coordinates. The CHARTSTEP set, keyed by screw number and step,
                        // holds the step's angle positions.
                        GraphCalculatedData dataGraph = (GraphCalculatedData)dataStruct.optionalDataGraph;
                        DataStruct dataStructAngle;

                        int screwId = dataStruct.getGuiParameter("SCREW_ABS_NUMBER").numberValue;
                        dataStructAngle = (DataStruct)tool.dataStructsHash["CHARTSTEP:" + screwId.ToString() + ":" + step.ToString()];


                        // Both angles are moved by the graph's angle offset, and angleTolerance is
                        // then kept no lower than angleMin minus that offset. With WSp 120, Wbegin
                        // 95, angleOffset 100 and angleMin 102: windowOffset is 20, angleTolerance
                        // is -5, and the clamp raises it to 2.
                        float windowOffset = (float)dataStructAngle.getGuiParameter("WSp").realValue - (float)dataGraph.angleOffset;
                        float angleTolerance = (float)dataStructAngle.getGuiParameter("Wbegin").realValue - (float)dataGraph.angleOffset;

                        float angleMIMax = (float)dataStructAngle.getGuiParameter("MI_MAX").realValue;

                        // Wis is counted from the window start, so adding windowOffset gives a
                        // chart position. Wis 30 with windowOffset 20 gives 50.
                        float angleMaxWIS = (float)dataStructAngle.getGuiParameter("Wis").realValue + windowOffset;

                        double angleToleranceMin = dataGraph.angleMin - dataGraph.angleOffset;


                        if (angleTolerance < (float)angleToleranceMin)
                        {
                            angleTolerance = (float)angleToleranceMin;
                        }

                        // W_MAX and M_MAX act as enable flags here: a numberValue of 1 lets the X
                        // or Y limit move the maximum below.
                        ToolParameter windowX = progDataStruct.getGuiParameter("W_MAX");
                        ToolParameter windowY = progDataStruct.getGuiParameter("M_MAX");
                        ToolParameter windowMin;
                        ToolParameter windowMax;
                        ToolParameter windowOffX;
                        ToolParameter forceMin;
                        ToolParameter forceMax;
                        ToolParameter forceOffX;
                        // IXLELIN stores its window limits under separate parameter names. All
                        // other tool types use the plain names.
                        if (tool.toolType == TOOL_TYPE.IXLELIN)
                        {
                            windowMin = progDataStruct.getGuiParameter("VALUE_W_MIN_IXLELIN");
                            windowMax = progDataStruct.getGuiParameter("VALUE_W_MAX_IXLELIN");
                            windowOffX = progDataStruct.getGuiParameter("VALUE_WO_IXLELIN");
                            forceMin = progDataStruct.getGuiParameter("VALUE_M_MIN_IXLELIN");
                            forceMax = progDataStruct.getGuiParameter("VALUE_M_MAX_IXLELIN");
                            forceOffX = progDataStruct.getGuiParameter("VALUE_MO_IXLELIN");
                        }
                        else
                        {
                            windowMin = progDataStruct.getGuiParameter("VALUE_W_MIN");
                            windowMax = progDataStruct.getGuiParameter("VALUE_W_MAX");
                            windowOffX = progDataStruct.getGuiParameter("VALUE_WO");
                            forceMin = progDataStruct.getGuiParameter("VALUE_M_MIN");
                            forceMax = progDataStruct.getGuiParameter("VALUE_M_MAX");
                            forceOffX = progDataStruct.getGuiParameter("VALUE_MO");
                        }

                        // Four pull elements are added. The LOW types pass windowX before windowY,
                        // and the HIGH types pass windowY first. The LINE types use the overload
                        // that also takes an offset parameter: windowOffX for the low line,
                        // forceOffX for the high line. All four receive the step's offset,
                        // tolerance, MI_MAX and Wis values.
                        this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                       windowX, windowY, windowMin, forceMin, windowMax, forceMax, null, null, CustomControls.ChartContainer.ELEMENT_TYPE.PULLAVGLOW
                       , windowOffset, angleTolerance, angleMIMax, angleMaxWIS));
                        this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                       windowX, windowY, windowMin, forceMin, windowMax, forceMax, windowOffX, null, null, null, CustomControls.ChartContainer.ELEMENT_TYPE.PULLLINELOW
                       , windowOffset, angleTolerance, angleMIMax, angleMaxWIS));
                        this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                       windowY, windowX, windowMin, forceMin, windowMax, forceMax, null, null, CustomControls.ChartContainer.ELEMENT_TYPE.PULLAVGHIGH
                       , windowOffset, angleTolerance, angleMIMax, angleMaxWIS));
                        this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                       windowY, windowX, windowMin, forceMin, windowMax, forceMax, null, forceOffX, null, null, CustomControls.ChartContainer.ELEMENT_TYPE.PULLLINEHIGH
                       , windowOffset, angleTolerance, angleMIMax, angleMaxWIS));
                        // One WindowAngleForce per step, numbered step + 1, so step 0 appears as
                        // window 1.
                        this.ChartControl.windowAngleForceElements.Add(new CustomControls.ChartContainer.WindowAngleForce(windowX, windowY, windowMin, forceMin, windowMax, forceMax, step + 1
                        , windowOffset, angleTolerance, angleMIMax, angleMaxWIS));
                        // capture max X and Y Values
                        if (windowX.numberValue == 1)
                        {
                            // The X limit is moved by windowOffset before the comparison, so
                            // VALUE_W_MAX 40 with offset 20 gives 60. The Y limit is taken as
                            // stored.
                            if ((windowMax.realValue + windowOffset) > maximumPoint.X)
                            {
                                maximumPoint.X = windowMax.realValue + windowOffset;
                            }
                        }
                        if (windowY.numberValue == 1)
                        {
                            if (forceMax.realValue > maximumPoint.Y)
                            {
                                maximumPoint.Y = forceMax.realValue;
                            }
                        }
                    }


                    // display upper/lower windows
                    for (int wNumber = 1; wNumber < 3; wNumber++)
                    {
                        // Windows 1 and 2 are handled for every step that reached this point, in
                        // both check box states. Only the source of the program data changes.
                        int screwId = dataStruct.getGuiParameter("SCREW_ABS_NUMBER").numberValue;
                        DataStruct dataStructAngle;
                        dataStructAngle = (DataStruct)tool.dataStructsHash["CHARTSTEP:" + screwId.ToString() + ":" + step.ToString()];                        // find the rivevent step and check if there is an entry in the ScrewAbsData (abs1 and abs2 can be a rivet event as well)


                        // windowOffset here is WSp alone, and pullWindowOffset is the window's own
                        // CURVE_WMS value. Both are reduced by the angle offset only once the
                        // program data is found.
                        float windowOffset = (float)dataStructAngle.getGuiParameter("WSp").realValue;
                        float pullWindowOffset = (float)dataStructAngle.getGuiParameter("CURVE_WMS_" + wNumber).realValue;

                        GraphCalculatedData dataGraph = (GraphCalculatedData)dataStruct.optionalDataGraph;
                        DataStruct progDataStruct;
                        if (IxleLinTorqBeeSetupCheckBox.IsChecked == true)
                        {
                            int programNumber = dataStruct.getGuiParameter("PROGRAM_NUMBER").numberValue;
                            progDataStruct = (DataStruct)tool.dataStructsHash["PROGSTEP:" + programNumber.ToString() + ":" + step.ToString()];
                        }
                        else
                        {
                            // Without setup data, the step set comes from GRAPH_PROGSTEP, keyed by
                            // screw number instead of program number.
                            progDataStruct = (DataStruct)tool.dataStructsHash["GRAPH_PROGSTEP:" + screwId.ToString() + ":" + step.ToString()];
                        }

                        // A missing program set adds nothing for this window, and the loop goes on
                        // with the next window.
                        if (progDataStruct != null)
                        {
                            windowOffset -= (float)dataGraph.angleOffset;
                            pullWindowOffset -= (float)dataGraph.angleOffset;

                            ToolParameter enable = progDataStruct.getGuiParameter("ENABLE_W" + wNumber);
                            ToolParameter windowEvalType = progDataStruct.getGuiParameter("EVAL_TYPE_W" + wNumber);
                            ToolParameter windowForceMax;
                            ToolParameter windowX;
                            ToolParameter windowY;
                            ToolParameter windowForceMin;
                            // IXLELIN reads its force limits and WEVO/WEBO values under the
                            // _IXLELIN_ names. WEVU and the orientation below use the same names
                            // for every tool type.
                            if (tool.toolType == TOOL_TYPE.IXLELIN)
                            {
                                windowForceMax = progDataStruct.getGuiParameter("VALUE_ME_MAX_IXLELIN_" + wNumber);
                                windowX = progDataStruct.getGuiParameter("VALUE_WEVO_IXLELIN_" + wNumber);
                                windowY = progDataStruct.getGuiParameter("VALUE_WEBO_IXLELIN_" + wNumber);
                                windowForceMin = progDataStruct.getGuiParameter("VALUE_ME_MIN_IXLELIN_" + wNumber);
                            }
                            else
                            {
                                windowForceMax = progDataStruct.getGuiParameter("VALUE_ME_MAX_" + wNumber);
                                windowX = progDataStruct.getGuiParameter("VALUE_WEVO_" + wNumber);
                                windowY = progDataStruct.getGuiParameter("VALUE_WEBO_" + wNumber);
                                windowForceMin = progDataStruct.getGuiParameter("VALUE_ME_MIN_" + wNumber);
                            }
                            ToolParameter windowOffs = progDataStruct.getGuiParameter("VALUE_WEVU_" + wNumber);
                            ToolParameter windowOrientation = progDataStruct.getGuiParameter("ORIENTATION_W" + wNumber);

                            if (IxleLinTorqBeeSetupCheckBox.IsChecked == true)
                            {
                                // The six curve pull elements are added only in setup mode. Each
                                // one gets the same ten values and differs only in ELEMENT_TYPE.
                                this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                            enable, windowForceMax, windowY, windowX, windowForceMin, windowOffs, windowOrientation, windowEvalType, CustomControls.ChartContainer.ELEMENT_TYPE.CURVE_ROTLEFT
                            , windowOffset, pullWindowOffset));
                                this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                            enable, windowForceMax, windowY, windowX, windowForceMin, windowOffs, windowOrientation, windowEvalType, CustomControls.ChartContainer.ELEMENT_TYPE.CURVE_ROTRIGHT
                            , windowOffset, pullWindowOffset));
                                this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                            enable, windowForceMax, windowY, windowX, windowForceMin, windowOffs, windowOrientation, windowEvalType, CustomControls.ChartContainer.ELEMENT_TYPE.CURVE_TOLERANCEUPPER
                            , windowOffset, pullWindowOffset));
                                this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                            enable, windowForceMax, windowY, windowX, windowForceMin, windowOffs, windowOrientation, windowEvalType, CustomControls.ChartContainer.ELEMENT_TYPE.CURVE_TOLERANCELOWER
                            , windowOffset, pullWindowOffset));
                                this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                            enable, windowForceMax, windowY, windowX, windowForceMin, windowOffs, windowOrientation, windowEvalType, CustomControls.ChartContainer.ELEMENT_TYPE.CURVE_ANGLEUPPER
                            , windowOffset, pullWindowOffset));
                                this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                            enable, windowForceMax, windowY, windowX, windowForceMin, windowOffs, windowOrientation, windowEvalType, CustomControls.ChartContainer.ELEMENT_TYPE.CURVE_ANGLELOWER
                            , windowOffset, pullWindowOffset));
                            }
                            // CurveLines is added in both modes, numbered by wNumber (1 or 2). It
                            // carries the WSp-based offset and the window's own pull offset.
                            this.ChartControl.curveElements.Add(new CustomControls.ChartContainer.CurveLines(enable, windowForceMax, windowY, windowX
                                , windowForceMin, windowOffs, windowOrientation, windowEvalType, wNumber, windowOffset, pullWindowOffset)); // offset of the given wsp


                            //capture max x and y values
                            if (enable.numberValue == 1)
                            {
                                // X is tested with both offsets on VALUE_WEVO, and the larger
                                // result wins. WEVO 10 with offsets 20 and 35 gives 45. Y uses
                                // VALUE_WEBO without an offset.
                                if ((windowX.realValue + windowOffset) > maximumPoint.X)
                                {
                                    maximumPoint.X = windowX.realValue + windowOffset;
                                }
                                if ((windowX.realValue + pullWindowOffset) > maximumPoint.X)
                                {
                                    maximumPoint.X = windowX.realValue + pullWindowOffset;
                                }
                                if (windowY.realValue > maximumPoint.Y)
                                {
                                    maximumPoint.Y = windowY.realValue;
                                }
                            }
                        }


                    }



                    // display selface window
                    int screwId2 = dataStruct.getGuiParameter("SCREW_ABS_NUMBER").numberValue;
            // Window 3 is positioned from Wtotal of the step's CHARTSTEP set. It is read before
            // the program set is looked up, so that CHARTSTEP entry must exist for every step
            // reaching this line.
            float windowOffset2 = (float)((DataStruct)tool.dataStructsHash["CHARTSTEP:" + screwId2.ToString() + ":" + step.ToString()]).getGuiParameter("Wtotal").realValue;

                    GraphCalculatedData dataGraph2 = (GraphCalculatedData)dataStruct.optionalDataGraph;
                    DataStruct progDataStruct2;
                    if (IxleLinTorqBeeSetupCheckBox.IsChecked == true)
                        {
                            int programNumber = dataStruct.getGuiParameter("PROGRAM_NUMBER").numberValue;
                            progDataStruct2 = (DataStruct)tool.dataStructsHash["PROGSTEP:" + programNumber.ToString() + ":" + step.ToString()];
                        }
                        else
                        {
                            progDataStruct2 = (DataStruct)tool.dataStructsHash["GRAPH_PROGSTEP:" + screwId2.ToString() + ":" + step.ToString()];
                        }

                        // As for windows 1 and 2, a missing program set adds nothing for window 3.
                        if (progDataStruct2 != null)
                        {
                            windowOffset2 -= (float)dataGraph2.angleOffset;

                            // The upper half of window 3 has its own enable flag and the _3 names,
                            // with the same names for every tool type.
                            ToolParameter enable = progDataStruct2.getGuiParameter("ENABLE_UPPER_W3");
                            ToolParameter windowForceMax = progDataStruct2.getGuiParameter("VALUE_ME_MAX_3");
                            ToolParameter windowX = progDataStruct2.getGuiParameter("VALUE_WEVO_3");
                            ToolParameter windowY = progDataStruct2.getGuiParameter("VALUE_WEBO_3");

                            if (IxleLinTorqBeeSetupCheckBox.IsChecked == true)
                            {
                                // In setup mode, the upper half adds two pull elements of the
                                // BACKANGLE types. windowY is passed in two argument positions.
                                this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                               enable, windowForceMax, windowY, windowX, windowY, null, null, CustomControls.ChartContainer.ELEMENT_TYPE.BACKANGLE_TOLERANCEUPPER
                               , windowOffset2));
                                this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                               enable, windowForceMax, windowY, windowX, windowY, null, null, CustomControls.ChartContainer.ELEMENT_TYPE.BACKANGLE_ANGLEUPPER
                               , windowOffset2));
                            }
                            // The last integer argument tells the two BackAngleLines apart: 0 for
                            // the upper half and 1 for the lower half.
                            this.ChartControl.backAngleElements.Add(new CustomControls.ChartContainer.BackAngleLines(enable, windowForceMax, windowY, windowX, null, null, null, 0
                                , windowOffset2));

                            // enable is reused for the lower flag. From here on, the upper flag is
                            // no longer consulted, including by the maximum check below.
                            enable = progDataStruct2.getGuiParameter("ENABLE_LOWER_W3");
                            ToolParameter windowForceMin = progDataStruct2.getGuiParameter("VALUE_ME_MIN_3");
                            ToolParameter windowOffs = progDataStruct2.getGuiParameter("VALUE_WEVU_3");
                            ToolParameter windowOffsY = progDataStruct2.getGuiParameter("VALUE_WEBU_3");
                            if (IxleLinTorqBeeSetupCheckBox.IsChecked == true)
                            {
                                // The lower half passes the same BACKANGLE_TOLERANCEUPPER and
                                // BACKANGLE_ANGLEUPPER types as the upper half, using its minimum
                                // force and WEVU/WEBU values.
                                this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                               enable, windowForceMin, windowOffsY, windowOffs, windowOffsY, null, null, CustomControls.ChartContainer.ELEMENT_TYPE.BACKANGLE_TOLERANCEUPPER
                               , windowOffset2));
                                this.ChartControl.pullElements.Add(new CustomControls.ChartContainer.pullElement(this.ChartControl.mainChart,
                               enable, windowForceMin, windowOffsY, windowOffs, windowOffsY, null, null, CustomControls.ChartContainer.ELEMENT_TYPE.BACKANGLE_ANGLEUPPER
                               , windowOffset2));
                            }
                            this.ChartControl.backAngleElements.Add(new CustomControls.ChartContainer.BackAngleLines(enable, windowForceMin, windowOffsY, windowOffs, null, null, null, 1
                                , windowOffset2));

                            //capture max x and y values
                            if (enable.numberValue == 1)
                            {
                                // Window 3 can raise only Y, through VALUE_WEBU. None of its
                                // values extends X.
                                if (windowOffsY.realValue > maximumPoint.Y)
                                {
                                    maximumPoint.Y = windowOffsY.realValue;
                                }
                            }
                        }
                    

                } // -- end each step


                // set min/max
                if (maximumPoint.X != 0 || maximumPoint.Y != 0)
                {
                    // Here the scale point is written only when some limit raised the maximum.
                    // When nothing is enabled, an existing maxPoint keeps its earlier position
                    // instead of moving to (0, 0).
                    try
                    {
                        Series scaleSeries = ChartControl.mainChart.Series["maxPoint"];
                        // check series
                        scaleSeries.Points[0].XValue = maximumPoint.X + maximumPoint.X * 0.1;
                        scaleSeries.Points[0].YValues[0] = maximumPoint.Y + maximumPoint.Y * 0.1;
                    }
                    catch
                    {
                        Series scaleSeries = new Series("maxPoint");
                        scaleSeries.ChartType = SeriesChartType.Line;
                        scaleSeries.Color = System.Drawing.Color.Black;
                        scaleSeries.IsXValueIndexed = false;
                        scaleSeries.IsVisibleInLegend = false;
                        scaleSeries.Points.AddXY(maximumPoint.X + (maximumPoint.X * 0.1), maximumPoint.Y + (maximumPoint.Y * 0.1));
                        this.ChartControl.mainChart.Series.Add(scaleSeries);
                    }
                }

            } // end if live mode
            else
            {
                // remove the scale series outside the live mode
                try
                {
                    // As in the RENRILOR method, the scale point is dropped outside live mode so
                    // it no longer shapes the axes.
                    Series scaleSeries = ChartControl.mainChart.Series["maxPoint"];
                    ChartControl.mainChart.Series.Remove(scaleSeries);
                }
                catch
                {
                    Series scaleSeries = new Series("maxPoint");
                    ChartControl.mainChart.Series.Add(scaleSeries);
                    ChartControl.mainChart.Series.Remove(scaleSeries);
                }
            }
        }

        /// <summary>
        /// Adds a movable light-yellow callout with a border line, anchored to the given point and
        /// raised by 3 units. The chart argument is this control type; the annotation goes into its
        /// inner mainChart, and its visibility follows showLables when it is created.
        /// </summary>
        private void addCalloutAnnotation(Chart chart, DataPoint point, string text, ContentAlignment alignment)
        {
            CalloutAnnotation note = new CalloutAnnotation();
            note.Text = text;
            note.BackColor = System.Drawing.Color.LightYellow;
            note.CalloutStyle = CalloutStyle.Borderline;
            note.AllowMoving = true;
            note.AnchorOffsetY = 3;
            note.AnchorDataPoint = point;
            note.AnchorAlignment = alignment;
            note.Visible = chart.showLables;
            chart.ChartControl.mainChart.Annotations.Add(note);
        }

        /// <summary>
        /// Adds a fixed text annotation in the given colour, anchored to the point and moved by
        /// offset along X. Smart labels are off, so the chart does not move the text to avoid other
        /// labels. Visibility follows showLables when it is created.
        /// </summary>
        private void addRectangleAnnotation(Chart chart, DataPoint point, string text, System.Drawing.Color color, ContentAlignment content, int offset)
        {
            TextAnnotation note = new TextAnnotation();
            note.Text = text;
            note.ForeColor = color;
            note.SmartLabelStyle.Enabled = false;
            note.AllowMoving = false;
            note.AnchorDataPoint = point;
            note.AnchorOffsetX = offset;
            note.AnchorAlignment = content;
            note.Visible = chart.showLables;
            chart.ChartControl.mainChart.Annotations.Add(note);
        }
    }
}
