/*
 * Builds the measurement chart for one recorded cycle. It first trims the six raw channels in
 * dataStruct.optionalData down to the ones the tool configuration enables, and shows or hides the
 * matching panels and power buttons. It then waits for the background GraphCalculatedData to
 * finish and binds one line series per enabled channel to the calculated arrays. superPosNumber 0
 * resets the chart, its axes and six sets of pre-created tolerance series, while higher numbers
 * overlay their curves without legend entries. The field chartMode picks the X axis: 0 plots
 * against angle or length, 1 against time. Only a highlighted curve gets the step overlays
 * (strips, markers, limit bands, targets read from CHARTSTEP and GRAPH_PROGSTEP records), and any
 * exception is caught and logged, leaving the chart as far as it got.
 */
using System;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Forms.DataVisualization.Charting;
using System.Windows.Media;
using System.Diagnostics;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using toolmanager.Parameter;
using toolmanager.Threads;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaktionslogik für Chart.xaml
    /// </summary>
    public partial class Chart : System.Windows.Controls.UserControl
    {

        #region Public methods and event handlers

        /// <summary>
        /// Zeichnet Statistiken.
        /// </summary>
        /// <param name="dataStruct"></param>
        /// <param name="superPosNumber">Die Anzahl Diagramme in der Super-Position.</param>
        /// <param name="highlighted">Bestimmt, ob das Diagramm scarf auf der Chart-Seite angezeigt werden soll.</param>
        private void drawDiagram(DataStruct dataStruct, int superPosNumber, bool highlighted)
        {            
            // Each stage of a draw writes a trace line stamped to the millisecond. The trace
            // output therefore shows how long preparation, the wait for the calculated graph and
            // the filling of the series take for a given superposition number.
            Trace.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "] hier beginnt das Zeichnen vom Diagramm Super-Nr. " + superPosNumber);
            try
            {
                // Set only for the tools in the COLUMN_COUNT group, when COLUMN_COUNT is 6 and
                // COLUMN_VIEW is 1. It then puts the MDI panel in place of the voltage panel, and
                // both optional channels are drawn only while MDIPowerButton is on.
                bool newChart = false;
                // optionalData holds six raw integer channels in a fixed order: force, angle,
                // current, voltage, optional 1, optional 2. The locals refer to the same List<int>
                // objects. Every Clear below therefore empties the channel inside dataStruct too,
                // and a later draw of the same dataStruct finds that channel already empty.
                List<int> forceList = ((List<List<int>>)dataStruct.optionalData)[0];
                List<int> angleList = ((List<List<int>>)dataStruct.optionalData)[1];
                List<int> currentList = ((List<List<int>>)dataStruct.optionalData)[2];
                List<int> voltageList = ((List<List<int>>)dataStruct.optionalData)[3];
                List<int> optionalList1 = ((List<List<int>>)dataStruct.optionalData)[4];
                List<int> optionalList2 = ((List<List<int>>)dataStruct.optionalData)[5];
                // Stays null for every tool except RENRILOR and NIET2, where it takes the list at
                // index 4 as timestamps.
                List<int> timeArray = null;
                List<double> timeArgs = new List<double>();

                // graphData holds the arrays that are actually plotted: xValues as the time axis,
                // and yValues with one entry per channel. It also holds the time and angle offsets
                // and the angle extremes used by the overlays. It is filled elsewhere and may
                // still be in progress, so its status is awaited before the arrays are read.
                GraphCalculatedData graphData = (GraphCalculatedData)dataStruct.optionalDataGraph;

                // True when the main force channel carries current instead of force. The main
                // curve then appears under the current panel and is switched by
                // CurrentPowerButton2 instead of TorquePowerButton. Tooltips, legend, axis title
                // and markers then use current units. It stays false for RENRILOR and NIET2, which
                // never reach the assignment below.
                bool current_Used = false;

                int mode;

                #region Buttons sperren/entsperren
                // For RENRILOR and NIET2, exactly one of force, current and voltage is emptied,
                // chosen by GRAPH_MODE and the DMS switch. Example: DMS on with mode 1 empties
                // force, and DMS off with mode 1 empties current. Mode 2 empties voltage either
                // way. Any other mode empties current when DMS is on and force when it is off.
                if (tool.toolType == TOOL_TYPE.RENRILOR || tool.toolType == TOOL_TYPE.NIET2)
                {
                    mode = dataStruct.getGuiParameter("GRAPH_MODE").numberValue;

                    // DMS is compared as a number against the DMS.ON enum value, so any other
                    // stored value takes the second switch.
                    if (dataStruct.getGuiParameter("DMS").numberValue == (int)DMS.ON)
                    {
                        switch (mode)
                        {
                            case 1:
                                forceList.Clear();
                                break;
                            case 2:
                                voltageList.Clear();
                                break;
                            default:
                                currentList.Clear();
                                break;
                        }
                    }
                    else
                    {
                        switch (mode)
                        {
                            case 1:
                                currentList.Clear();
                                break;
                            case 2:
                                voltageList.Clear();
                                break;
                            default:
                                forceList.Clear();
                                break;
                        }
                    }

                    // For these tools index 4 carries timestamps, not a curve. timeArray keeps a
                    // reference to that list, and the local optionalList1 is then pointed at a
                    // fresh empty list instead of being cleared. This keeps the timestamps intact
                    // inside dataStruct, while optional 1 counts as absent for every check below.
                    timeArray = ((List<List<int>>)dataStruct.optionalData)[4];
                    optionalList1 = new List<int>();
                    // Optional 2 is emptied in place, so it is also gone from dataStruct. With
                    // both optional lists empty, no optional series and no second power buttons
                    // appear for these tools.
                    optionalList2.Clear();

                    // Waits for the calculation behind optionalDataGraph before any panel is
                    // changed; the same wait runs again for every tool further down. If the
                    // calculation ends as TERMINATED, the method returns and the chart is left
                    // untouched. Without optionalDataGraph the wait is skipped.
                    if (dataStruct.optionalDataGraph != null)
                    {
                        while (graphData.status != THREAD_STATE.COMPLETE && graphData.status != THREAD_STATE.TERMINATED)
                        {
                            // Polls every 10 ms with no time limit. The loop ends only when the
                            // status becomes COMPLETE or TERMINATED, and the calling thread, which
                            // also sets WPF element properties in this method, is held for the
                            // whole time.
                            Thread.Sleep(10);
                        }
                        if (graphData.status == THREAD_STATE.TERMINATED)
                        {
                            return;
                        }
                    }

                }
                // These tools describe their recording with COLUMN_COUNT, the number of channels
                // that carry data in the fixed order of optionalData. TORQUE_SOURCE says whether
                // the main channel is force or current.
                if (tool.toolType == TOOL_TYPE.ACCUTOOL || tool.toolType == TOOL_TYPE.PROG3 || tool.toolType == TOOL_TYPE.TORQBEE ||
                    tool.toolType == TOOL_TYPE.PROG5 || tool.toolType == TOOL_TYPE.IXLELIN || tool.toolType == TOOL_TYPE.TORQUEFOX2 || tool.toolType == TOOL_TYPE.OPTIBLIND || tool.toolType == TOOL_TYPE.PANASONIC)
                {
                    // COLUMN_VIEW selects a layout variant. The same parameter is read again
                    // further down as columnView, where it decides legend texts, axis placement of
                    // optional 2 and which second power buttons appear.
                    int columnCount = dataStruct.getGuiParameter("COLUMN_COUNT").numberValue;
                    int columnMode = dataStruct.getGuiParameter("COLUMN_VIEW").numberValue;

                    if (tool.toolType == TOOL_TYPE.IXLELIN)
                    {
                        // IXLELIN reads TORQUE_SOURCE 1 as force and treats any other value as
                        // current.
                        if (tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == 1)
                            current_Used = false;
                        else
                            current_Used = true;
                    }
                    else
                    {
                        // TORQUE_SOURCE 2 means the main curve is current instead of force. IXLELIN
                        // uses its own encoding, where everything except 1 means current.
                        current_Used = tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH ? true : false;
                    }

                    // Layout 1 combined with all six channels switches the chart into the MDI
                    // view.
                    if (columnCount == 6 && columnMode == 1)
                    {
                        newChart = true;
                    }

                    // Keeps the first columnCount channels in the order force, angle, current,
                    // voltage, optional 1, optional 2 and empties the rest. Example: 3 keeps
                    // force, angle and current and clears voltage and both optional lists, and 5
                    // clears only optional 2. 6 or any unlisted value, including a negative one,
                    // keeps all six. 0 clears every channel, after which the empty checks below
                    // hide every panel.
                    switch (columnCount)
                    {
                        case 0:
                            forceList.Clear();
                            angleList.Clear();
                            currentList.Clear();
                            voltageList.Clear();
                            optionalList1.Clear();
                            optionalList2.Clear();
                            break;
                        case 1:
                            angleList.Clear();
                            currentList.Clear();
                            voltageList.Clear();
                            optionalList1.Clear();
                            optionalList2.Clear();
                            break;
                        case 2:
                            currentList.Clear();
                            voltageList.Clear();
                            optionalList1.Clear();
                            optionalList2.Clear();
                            break;
                        case 3:
                            voltageList.Clear();
                            optionalList1.Clear();
                            optionalList2.Clear();
                            break;
                        case 4:
                            optionalList1.Clear();
                            optionalList2.Clear();
                            break;
                        case 5:
                            optionalList2.Clear();
                            break;
                        default:
                            break;
                    }
                }

                #endregion
                // Hides each panel whose channel is empty. If that channel's power button is still
                // on, it is switched off and the method returns before the chart reset and before
                // any series is built, so this call changes nothing else on the chart. Angle is
                // checked first, then force, then current, so at most one button is switched off
                // per call.
                if (angleList.Count == 0)
                {
                    // Speed is drawn only where angle data exists, so the speed panel is hidden
                    // together with the angle panel.
                    this.AngleStackPanel.Visibility = Visibility.Hidden;
                    this.SpeedStackPanel.Visibility = Visibility.Hidden;
                    if (this.AnglePowerButton.PowerIsOn == true)
                    {
                        this.AnglePowerButton.PowerIsOn = false;
                        return;
                    }
                }
                // An empty force channel hides the torque panel and, as above, ends the call if
                // its button was on.
                if (forceList.Count == 0)
                {
                    this.TorqueStackPanel.Visibility = Visibility.Hidden;
                    if (this.TorquePowerButton.PowerIsOn == true)
                    {
                        this.TorquePowerButton.PowerIsOn = false;
                        return;
                    }
                }
                // This checks the separate current channel at index 2. When current_Used is true,
                // the main curve in current units comes from the force channel and is handled by
                // the force block further down.
                if (currentList.Count == 0)
                {
                    this.CurrentStackPanel.Visibility = Visibility.Hidden;
                    if (this.CurrentPowerButton.PowerIsOn == true)
                    {
                        this.CurrentPowerButton.PowerIsOn = false;
                        return;
                    }
                }

                // columnView is the same COLUMN_VIEW value read as columnMode above. Layouts 6 and
                // 12 give the two optional channels their own second power buttons.
                int columnView = dataStruct.getGuiParameter("COLUMN_VIEW").numberValue;
                if (optionalList1.Count != 0)
                {
                    // TorquePowerButton2 is shown only when optional 1 has data and the layout is
                    // 6 or 12. In every other case it is hidden, and the optional 1 curve below
                    // then draws without asking it.
                    if (columnView == 6 || columnView == 12)//Spimo MDz oder Ma3
                        this.TorquePowerButton2.Visibility = Visibility.Visible;
                    else
                        this.TorquePowerButton2.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.TorquePowerButton2.Visibility = Visibility.Hidden;
                }
                if (optionalList2.Count != 0)
                {
                    // Same rule for optional 2 and AnglePowerButton2: visible only with data and
                    // layout 6 or 12.
                    if (columnView == 6 || columnView == 12)//Winkel A2 oder W3
                        this.AnglePowerButton2.Visibility = Visibility.Visible;
                    else
                        this.AnglePowerButton2.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.AnglePowerButton2.Visibility = Visibility.Hidden;
                }

                // In the MDI view the MDI panel replaces the voltage panel. An active voltage
                // button is switched off with an immediate return whether or not voltage data
                // exists, so the next draw starts with voltage off.
                if (newChart == true)
                {
                    this.MDIStackPanel.Visibility = Visibility.Visible;
                    this.VoltageStackPanel.Visibility = Visibility.Hidden;
                    if (this.VoltagePowerButton.PowerIsOn == true)
                    {
                        this.VoltagePowerButton.PowerIsOn = false;
                        return;
                    }
                }
                else
                {
                    // Outside the MDI view the voltage panel follows the same empty-channel rule
                    // as the others. It is made visible again further down only if voltage has
                    // data and the layout is not 1.
                    this.MDIStackPanel.Visibility = Visibility.Hidden;
                    if (voltageList.Count == 0)
                    {
                        this.VoltageStackPanel.Visibility = Visibility.Hidden;
                        if (this.VoltagePowerButton.PowerIsOn == true)
                        {
                            this.VoltagePowerButton.PowerIsOn = false;
                            return;
                        }
                    }
                }

                Trace.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "] Vorbereitung 1");
                // Only the base diagram, superPosNumber 0, clears the chart: every series, the
                // ChartControl element lists, both Y axis titles, the X strip lines and all
                // annotations. Overlays with higher numbers add to what is there. The titles start
                // empty because each channel appends its unit with a comma, and the empty test
                // decides whether a separator is needed.
                if (superPosNumber == 0)
                {
                    ChartControl.mainChart.Series.Clear();
                    ChartControl.pullElements.Clear();
                    ChartControl.windowElements.Clear();
                    ChartControl.curveElements.Clear();
                    ChartControl.windowAngleForceElements.Clear();
                    ChartControl.backAngleElements.Clear();
                    ChartControl.mainChart.ChartAreas[0].AxisY.Title = "";
                    ChartControl.mainChart.ChartAreas[0].AxisY2.Title = "";
                    ChartControl.mainChart.ChartAreas[0].AxisX.StripLines.Clear();
                    ChartControl.mainChart.Annotations.Clear();
                }
                // Drag selection is enabled on both axes.
                ChartControl.mainChart.ChartAreas[0].CursorX.IsUserSelectionEnabled = true;
                ChartControl.mainChart.ChartAreas[0].CursorY.IsUserSelectionEnabled = true;
                // Setting Maximum, Minimum and the Y2 intervals to NaN returns them to automatic
                // scaling, so limits from a previous draw do not clip the new curves. The X and Y
                // minimum values are not reset here and keep whatever they had.
                ChartControl.mainChart.ChartAreas[0].AxisX.Maximum = Double.NaN;
                ChartControl.mainChart.ChartAreas[0].AxisY.Maximum = Double.NaN;
                ChartControl.mainChart.ChartAreas[0].AxisY2.Maximum = Double.NaN;
                ChartControl.mainChart.ChartAreas[0].AxisY2.Minimum = Double.NaN;
                ChartControl.mainChart.ChartAreas[0].AxisY2.MajorGrid.Interval = Double.NaN;
                ChartControl.mainChart.ChartAreas[0].AxisY2.MajorTickMark.Interval = Double.NaN;
                ChartControl.mainChart.ChartAreas[0].AxisY2.LabelStyle.Interval = Double.NaN;
                // A zoomed view would hide parts of the new curves, so any zoom on X, Y or Y2 is
                // undone before the series are rebuilt.
                if (ChartControl.mainChart.ChartAreas[0].AxisX.ScaleView.IsZoomed == true)
                {
                    ChartControl.mainChart.ChartAreas[0].AxisX.ScaleView.ZoomReset();
                }
                if (ChartControl.mainChart.ChartAreas[0].AxisY.ScaleView.IsZoomed == true)
                {
                    ChartControl.mainChart.ChartAreas[0].AxisY.ScaleView.ZoomReset();
                }
                if (ChartControl.mainChart.ChartAreas[0].AxisY2.ScaleView.IsZoomed == true)
                {
                    ChartControl.mainChart.ChartAreas[0].AxisY2.ScaleView.ZoomReset();
                }

                if (dataStruct.optionalData == null)
                    return;

                // For indices 0 to 5, the base diagram creates five empty series per index that
                // are kept out of the legend: torque window, angle window, torque upper limit,
                // torque lower limit and angle upper limit. The step loop later finds them by name
                // plus step index and fills and styles them. Series names must be unique within a
                // chart, which is why every name built in this method carries an index or
                // superPosNumber.
                if (superPosNumber == 0)
                {   //Arrays initialisieren
                    for (int i = 0; i < 6; i++)
                    {
                        //Grafische Schraubenausgabe
                        Series renriLorToolStatusTorqueIO = new Series("TorqueIO" + i);
                        // These series stay empty unless a step enables the matching limit, so
                        // they show nothing by default.
                        renriLorToolStatusTorqueIO.IsVisibleInLegend = false;
                        ChartControl.mainChart.Series.Add(renriLorToolStatusTorqueIO);

                        Series renriLorToolStatusAngleIO = new Series("AngleIO" + i);
                        renriLorToolStatusAngleIO.IsVisibleInLegend = false;
                        ChartControl.mainChart.Series.Add(renriLorToolStatusAngleIO);

                        Series renriLorToolStatusTorqueUpperLimit = new Series("TorqueUpperLimit" + i);
                        renriLorToolStatusTorqueUpperLimit.IsVisibleInLegend = false;
                        ChartControl.mainChart.Series.Add(renriLorToolStatusTorqueUpperLimit);

                        Series renriLorToolStatusTorqueLowerLimit = new Series("TorqueLowerLimit" + i);
                        renriLorToolStatusTorqueLowerLimit.IsVisibleInLegend = false;
                        ChartControl.mainChart.Series.Add(renriLorToolStatusTorqueLowerLimit);

                        Series renriLorToolStatusAngleUpperLimit = new Series("AngleUpperLimit" + i);
                        renriLorToolStatusAngleUpperLimit.IsVisibleInLegend = false;
                        ChartControl.mainChart.Series.Add(renriLorToolStatusAngleUpperLimit);
                    }
                }

                // This second wait covers every tool type; for RENRILOR and NIET2 it follows the
                // first one. TERMINATED ends the call after the reset above, so a base draw then
                // leaves an empty chart holding only the pre-created series.
                if (dataStruct.optionalDataGraph != null)
                {
                    while (graphData.status != THREAD_STATE.COMPLETE && graphData.status != THREAD_STATE.TERMINATED)
                    {
                        Thread.Sleep(10);
                    }
                    if (graphData.status == THREAD_STATE.TERMINATED)
                    {
                        return;
                    }
                }
                // The result of new_Chart changes how the step overlays read step data. When it is
                // true, one more step record is loaded and Tis is taken as a duration from the
                // step's START_POINTER. When it is false, Tis is an absolute time, and the strip
                // width is Tis minus START_POINTER.
                bool isNewChart = new_Chart(tool);

                // Without angle data there is nothing to plot against angle, so chartMode is
                // forced to 1 (time) and the angle entry in the view list is disabled and hidden.
                // chartMode is a field, so the value stays 1 for later draws until something else
                // sets it.
                if (angleList.Count == 0)
                {
                    this.chartMode = 1;
                    this.ListItemAngle.IsEnabled = false;
                    this.ListItemAngle.Visibility = Visibility.Hidden;
                }
                else
                {
                    this.ListItemAngle.IsEnabled = true;
                    this.ListItemAngle.Visibility = Visibility.Visible;
                }

                #region Diagramminformationen ausgeben
                // Axis formatting is set once, by the base diagram. In angle mode, the first tool
                // group labels X in angle units with whole numbers, while NIET2, RENRILOR and
                // IXLELIN use length units with two decimals. In time mode X uses time units with
                // three decimals. A tool type outside both lists throws, and the outer catch logs
                // it, which ends the draw after the reset.
                if (superPosNumber == 0)
                {
                    if (this.chartMode == 0)
                    {
                        switch (tool.toolType)
                        {
                            case TOOL_TYPE.ACCUTOOL:
                            case TOOL_TYPE.PROG3:
                            case TOOL_TYPE.PROG5:
                            case TOOL_TYPE.TORQBEE:
                            case TOOL_TYPE.TORQUEFOX2:
                            case TOOL_TYPE.OPTIBLIND:
                            case TOOL_TYPE.PANASONIC:
                                ChartControl.mainChart.ChartAreas[0].AxisX.Title = (string)App.mainWindow.FindResource("Angle_Unit");
                                ChartControl.mainChart.ChartAreas[0].AxisX.LabelStyle.Format = "0";
                                break;
                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                            case TOOL_TYPE.IXLELIN:
                                ChartControl.mainChart.ChartAreas[0].AxisX.Title = (string)App.mainWindow.FindResource("Length_Unit");
                                ChartControl.mainChart.ChartAreas[0].AxisX.LabelStyle.Format = "0.00";
                                break;
                            default:
                                throw new Exception("Unbekanntes Werkzeug in Chart.drawDiagram(...)");
                        }
                    }
                    else
                    {
                        ChartControl.mainChart.ChartAreas[0].AxisX.Title = (string)App.mainWindow.FindResource("Time_Unit");
                        ChartControl.mainChart.ChartAreas[0].AxisX.LabelStyle.Format = "0.000";
                    }


                }
                #endregion

                // area_Begin and pollTime are read but not used further below. For RENRILOR and
                // NIET2, the first time stamp replaces the start pointer.
                int area_Begin = dataStruct.getGuiParameter("START_POINTER").numberValue;
                int pollTime = dataStruct.getGuiParameter("WRITE_RATIO").numberValue; ;
                // progNr is combined with each step's NUMBER to build the GRAPH_PROGSTEP keys that
                // hold that step's limits.
                int progNr = dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue;
                if (tool.toolType == TOOL_TYPE.RENRILOR || tool.toolType == TOOL_TYPE.NIET2)
                {
                    if (timeArray != null)
                    {
                        area_Begin = timeArray[0];
                    }
                }

                // positionArray copies the first row of the calculated angle channel, one entry
                // per raw angle sample. In angle mode it supplies the X positions of the friction
                // curve. Its index 0, the first recorded angle, is the left edge that clips window
                // starts. Without angle data it is empty.
                var positionArray = new double[angleList.Count];
                for (int i = 0; i < angleList.Count; i++)
                {
                    positionArray[i] = graphData.yValues[1][0][i];
                }

                #region Diagrammerstellung
                // The main curve shows force, or current when current_Used is true. Its panel is
                // shown whenever the channel has data. The series itself is built only when the
                // power button matching current_Used is on: TorquePowerButton for force,
                // CurrentPowerButton2 for current.
                if (forceList.Count != 0)
                {
                    //Darstellung
                    if (current_Used == true)
                    {
                        this.CurrentStackPanel.Visibility = Visibility.Visible;
                    }
                    else
                    {
                        this.TorqueStackPanel.Visibility = Visibility.Visible;
                    }

                    //Kanal hinzufügen/konvertieren
                    if ((this.TorquePowerButton.PowerIsOn == true && current_Used == false) || (this.CurrentPowerButton2.PowerIsOn == true && current_Used == true))
                    {
                        //Graphenzeichnung
                        Series TorqueSeries = new Series("Torque_" + superPosNumber);
                        // A highlighted curve gets a second series with the same points: black and
                        // wider (3 against 2). It is added to the chart just before the curve
                        // itself, so the curve is drawn over it and appears outlined.
                        // Non-highlighted curves get no contrast series and a half-transparent
                        // colour. The same pattern repeats for every channel below.
                        Series TorqueSeries_Highlight = null;
                        //Diagrammformatierung
                        TorqueSeries.ChartType = SeriesChartType.Line;
                        // IsXValueIndexed false keeps each point at its real X value instead of
                        // evenly spaced indices. Curves and overlays from different sources need
                        // this to line up on the same axis.
                        TorqueSeries.IsXValueIndexed = false;
                        if (highlighted == true)
                        {
                            TorqueSeries.BorderWidth = 2;
                            if (current_Used == true)
                            {
                                TorqueSeries.Color = System.Drawing.Color.FromArgb(this.CurrentPowerButton2.powerIsOkColor.A, this.CurrentPowerButton2.powerIsOkColor.R, this.CurrentPowerButton2.powerIsOkColor.G, this.CurrentPowerButton2.powerIsOkColor.B);
                            }
                            else
                            {
                                TorqueSeries.Color = System.Drawing.Color.Red;
                            }
                            TorqueSeries_Highlight = new Series("Torque_Contrast__" + superPosNumber);
                            TorqueSeries_Highlight.BorderWidth = 3;
                            TorqueSeries_Highlight.Color = System.Drawing.Color.Black;
                            TorqueSeries_Highlight.ChartType = SeriesChartType.Line;
                            TorqueSeries_Highlight.IsVisibleInLegend = false;
                        }
                        else
                        {
                            // Non-highlighted colours halve the button colour's alpha with integer
                            // division, so 255 becomes 127. The force curve instead uses red with
                            // a fixed alpha of 128.
                            TorqueSeries.Color = current_Used ? System.Drawing.Color.FromArgb(this.CurrentPowerButton2.powerIsOkColor.A / 2, this.CurrentPowerButton2.powerIsOkColor.R, this.CurrentPowerButton2.powerIsOkColor.G, this.CurrentPowerButton2.powerIsOkColor.B) : System.Drawing.Color.FromArgb(128, 0xFF, 0x00, 0x00);
                        }

                        if (current_Used == true)
                        {
                            // #VALY and #VALX are chart keywords that the chart replaces with the
                            // hovered point's Y and X values. The text starts with "#" and the
                            // program number, so for program 4 it reads "#4  #VALY " followed by
                            // the unit text. The current tooltip has no X part.
                            TorqueSeries.ToolTip = "#" + dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue + "  #VALY " + (string)App.mainWindow.FindResource("Current_Unit");
                        }
                        else
                        {
                            // Units depend on the tool group. The first group shows force over
                            // angle; NIET2, RENRILOR and IXLELIN show force in kForce_Unit over
                            // length. In time mode X is time for both, and any other tool type
                            // leaves the tooltip empty.
                            switch (tool.toolType)
                            {
                                case TOOL_TYPE.ACCUTOOL:
                                case TOOL_TYPE.PROG3:
                                case TOOL_TYPE.PROG5:
                                case TOOL_TYPE.TORQBEE:
                                case TOOL_TYPE.TORQUEFOX2:
                                case TOOL_TYPE.OPTIBLIND:
                                case TOOL_TYPE.PANASONIC:
                                    TorqueSeries.ToolTip = "#" + dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue + "  #VALY " + (string)App.mainWindow.FindResource("Force_Unit");
                                    TorqueSeries.ToolTip += " @ #VALX" + (this.chartMode == 1 ? (string)App.mainWindow.FindResource("Time_Unit") : (string)App.mainWindow.FindResource("Angle_Unit"));
                                    break;
                                case TOOL_TYPE.NIET2:
                                case TOOL_TYPE.RENRILOR:
                                case TOOL_TYPE.IXLELIN:
                                    TorqueSeries.ToolTip = "#" + dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue + "  #VALY " + (string)App.mainWindow.FindResource("kForce_Unit");
                                    TorqueSeries.ToolTip += " @ #VALX" + (this.chartMode == 1 ? (string)App.mainWindow.FindResource("Time_Unit") : (string)App.mainWindow.FindResource("Length_Unit"));
                                    break;
                                default:
                                    break;
                            }
                        }
                        //Beschriftung der Achse - jeweils komma-separiert
                        if (superPosNumber == 0)
                        {
                            if (ChartControl.mainChart.ChartAreas[0].AxisY.Title != "")
                                ChartControl.mainChart.ChartAreas[0].AxisY.Title += ", ";
                            switch (tool.toolType)
                            {
                                case TOOL_TYPE.ACCUTOOL:
                                case TOOL_TYPE.PROG3:
                                case TOOL_TYPE.PROG5:
                                case TOOL_TYPE.TORQBEE:
                                case TOOL_TYPE.TORQUEFOX2:
                                case TOOL_TYPE.OPTIBLIND:
                                case TOOL_TYPE.PANASONIC:
                                    if (current_Used == true)
                                    {
                                        TorqueSeries.LegendText = (string)App.mainWindow.FindResource("Chart_Legend_3") + (string)App.mainWindow.FindResource("Current_Unit");
                                        ChartControl.mainChart.ChartAreas[0].AxisY.Title += (string)App.mainWindow.FindResource("Current_Unit");
                                    }
                                    else
                                    {
                                        TorqueSeries.LegendText = (string)App.mainWindow.FindResource("Chart_Legend_0") + (string)App.mainWindow.FindResource("Force_Unit");
                                        ChartControl.mainChart.ChartAreas[0].AxisY.Title += (string)App.mainWindow.FindResource("Force_Unit");
                                    }
                                    break;
                                case TOOL_TYPE.NIET2:
                                case TOOL_TYPE.RENRILOR:
                                case TOOL_TYPE.IXLELIN:
                                    if (current_Used == true)
                                    {
                                        TorqueSeries.LegendText = (string)App.mainWindow.FindResource("Chart_Legend_3") + (string)App.mainWindow.FindResource("Current_Unit");
                                        ChartControl.mainChart.ChartAreas[0].AxisY.Title += (string)App.mainWindow.FindResource("Current_Unit");
                                    }
                                    else
                                    {
                                        TorqueSeries.LegendText = (string)App.mainWindow.FindResource("Chart_Legend_0a") + (string)App.mainWindow.FindResource("kForce_Unit");
                                        ChartControl.mainChart.ChartAreas[0].AxisY.Title += (string)App.mainWindow.FindResource("kForce_Unit");
                                    }
                                    break;
                                default:
                                    break;
                            }
                        }
                        else //nicht erste Schraube nicht in Legende anzeigen
                            TorqueSeries.IsVisibleInLegend = false;

                        // In angle mode the X values are the calculated angle row yValues[1][0];
                        // in time mode they are xValues. yValues[0] is cast to an array of
                        // sequences, one sequence per Y value per point, which DataBindXY binds as
                        // the Y values. The contrast series binds the same arrays, so both curves
                        // stay point for point identical.
                        if (chartMode == 0)
                        {
                            TorqueSeries.Points.DataBindXY((IEnumerable)graphData.yValues[1][0], (IEnumerable[])graphData.yValues[0]);
                        }
                        else
                        {
                            TorqueSeries.Points.DataBindXY((IEnumerable)graphData.xValues, (IEnumerable[])graphData.yValues[0]);
                        }
                        if (TorqueSeries_Highlight != null)
                        {
                            if (chartMode == 0)
                            {
                                TorqueSeries_Highlight.Points.DataBindXY((IEnumerable)graphData.yValues[1][0], (IEnumerable[])graphData.yValues[0]);
                            }
                            else
                            {
                                TorqueSeries_Highlight.Points.DataBindXY((IEnumerable)graphData.xValues, (IEnumerable[])graphData.yValues[0]);
                            }
                        }

                        // The contrast series must be added first so that the curve lies on top of
                        // it.
                        if (TorqueSeries_Highlight != null)
                            ChartControl.mainChart.Series.Add(TorqueSeries_Highlight);
                        ChartControl.mainChart.Series.Add(TorqueSeries);
                    }
                    Trace.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "] Kraft");
                }
                // The angle channel controls its panel, its curve in time mode, and the speed
                // curve.
                if (angleList.Count != 0)
                {
                    if (chartMode == 1) //bei Schrauber immer anzeigen, Nullei kann ausgeblendet werden wenn im Zeitprofil dargestellt wird
                    {
                        this.AngleStackPanel.Visibility = Visibility.Visible;
                        this.AnglePowerButton.Visibility = Visibility.Visible;
                    }
                    else //bei Nullei Winkel ausblenden wenn nach Winkel angezeigt wird
                    {
                        this.AngleStackPanel.Visibility = Visibility.Hidden;
                    }
                    // The angle curve is drawn only in time mode, because in angle mode angle is
                    // already the X axis. It goes on the secondary Y axis, which it shares with
                    // the speed curve, and its contrast series is placed there too.
                    if (this.AnglePowerButton.PowerIsOn == true && chartMode != 0)
                    {
                        //Graphenzeichnung
                        Series AngleSeries = new Series("Angle_" + superPosNumber);
                        Series AngleSeries_Highlight = null;
                        //Diagrammformatierung                      
                        AngleSeries.ChartType = SeriesChartType.Line;
                        AngleSeries.Color = System.Drawing.Color.Blue;
                        if (highlighted == true)
                        {
                            AngleSeries.Color = System.Drawing.Color.Blue;
                            AngleSeries.BorderWidth = 2;
                            AngleSeries_Highlight = new Series("Angle_Contrast__" + superPosNumber);
                            AngleSeries_Highlight.BorderWidth = 3;
                            AngleSeries_Highlight.Color = System.Drawing.Color.Black;
                            AngleSeries_Highlight.ChartType = SeriesChartType.Line;
                            AngleSeries_Highlight.YAxisType = AxisType.Secondary;
                            AngleSeries_Highlight.IsVisibleInLegend = false;
                        }
                        else
                        {
                            AngleSeries.Color = System.Drawing.Color.FromArgb(128, 0x00, 0x00, 0xFF);
                        }
                        AngleSeries.IsXValueIndexed = false;
                        AngleSeries.YAxisType = AxisType.Secondary;

                        //Tooltipdarstellung
                        switch (tool.toolType)
                        {
                            case TOOL_TYPE.ACCUTOOL:
                            case TOOL_TYPE.PROG3:
                            case TOOL_TYPE.PROG5:
                            case TOOL_TYPE.TORQBEE:
                            case TOOL_TYPE.TORQUEFOX2:
                            case TOOL_TYPE.OPTIBLIND:
                            case TOOL_TYPE.PANASONIC:
                                AngleSeries.ToolTip = "#" + dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue + "  #VALY " + (string)App.mainWindow.FindResource("Angle_Unit");
                                AngleSeries.ToolTip += " @ #VALX" + (this.chartMode == 1 ? (string)App.mainWindow.FindResource("Time_Unit") : (string)App.mainWindow.FindResource("Angle_Unit"));
                                break;
                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                            case TOOL_TYPE.IXLELIN:
                                AngleSeries.ToolTip = "#" + dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue + "  #VALY " + (string)App.mainWindow.FindResource("Length_Unit");
                                AngleSeries.ToolTip += " @ #VALX" + (this.chartMode == 1 ? (string)App.mainWindow.FindResource("Time_Unit") : (string)App.mainWindow.FindResource("Length_Unit"));
                                break;
                        }

                        //Achsbeschriftung ergänzen
                        if (superPosNumber == 0)
                        {
                            if (ChartControl.mainChart.ChartAreas[0].AxisY2.Title != "")
                                ChartControl.mainChart.ChartAreas[0].AxisY2.Title += ", ";
                            switch (tool.toolType)
                            {
                                case TOOL_TYPE.ACCUTOOL:
                                case TOOL_TYPE.PROG3:
                                case TOOL_TYPE.PROG5:
                                case TOOL_TYPE.TORQBEE:
                                case TOOL_TYPE.TORQUEFOX2:
                                case TOOL_TYPE.OPTIBLIND:
                                case TOOL_TYPE.PANASONIC:
                                    AngleSeries.LegendText = (string)App.mainWindow.FindResource("Chart_Legend_1") + (string)App.mainWindow.FindResource("Angle_Unit");
                                    ChartControl.mainChart.ChartAreas[0].AxisY2.Title += (string)App.mainWindow.FindResource("Angle_Unit");
                                    break;
                                case TOOL_TYPE.NIET2:
                                case TOOL_TYPE.RENRILOR:
                                case TOOL_TYPE.IXLELIN:
                                    AngleSeries.LegendText = (string)App.mainWindow.FindResource("Chart_Legend_1a") + (string)App.mainWindow.FindResource("Length_Unit");
                                    ChartControl.mainChart.ChartAreas[0].AxisY2.Title += (string)App.mainWindow.FindResource("Length_Unit");
                                    break;
                                default:
                                    break;
                            }
                        }
                        else //nicht erste Schraube nicht in Legende anzeigen
                            AngleSeries.IsVisibleInLegend = false;

                        // Only time mode reaches here, so X is always xValues and the Y values are
                        // the angle channel yValues[1].
                        AngleSeries.Points.DataBindXY((IEnumerable)graphData.xValues, (IEnumerable[])graphData.yValues[1]);
                        if (AngleSeries_Highlight != null)
                        {
                            AngleSeries_Highlight.Points.DataBindXY((IEnumerable)graphData.xValues, (IEnumerable[])graphData.yValues[1]);
                        }

                        if (AngleSeries_Highlight != null)
                            ChartControl.mainChart.Series.Add(AngleSeries_Highlight);
                        ChartControl.mainChart.Series.Add(AngleSeries);
                    }

                    #region Drehzahlgraph
                    // The speed panel shows in both modes whenever angle data exists. The speed
                    // curve follows in either mode, on the secondary axis.
                    this.SpeedStackPanel.Visibility = Visibility.Visible;
                    if (this.SpeedPowerButton.PowerIsOn == true)
                    {
                        //Graphenzeichnung
                        Series SpeedSeries = new Series("Speed_" + superPosNumber);
                        Series SpeedSeries_Highlight = null;
                        //Diagrammformatierung                      
                        SpeedSeries.ChartType = SeriesChartType.Line;
                        // Speed inverts the highlight scheme: a black curve over a white contrast
                        // series, and semi-transparent black when not highlighted.
                        if (highlighted == true)
                        {
                            SpeedSeries.Color = System.Drawing.Color.Black;
                            SpeedSeries.BorderWidth = 2;
                            SpeedSeries_Highlight = new Series("Speed_Contrast__" + superPosNumber);
                            SpeedSeries_Highlight.BorderWidth = 3;
                            SpeedSeries_Highlight.Color = System.Drawing.Color.White;
                            SpeedSeries_Highlight.ChartType = SeriesChartType.Line;
                            SpeedSeries_Highlight.YAxisType = AxisType.Secondary;
                            SpeedSeries_Highlight.IsVisibleInLegend = false;
                        }
                        else
                        {
                            SpeedSeries.Color = System.Drawing.Color.FromArgb(128, 0, 0, 0);
                        }
                        SpeedSeries.IsXValueIndexed = false;
                        SpeedSeries.YAxisType = AxisType.Secondary;

                        //Tooltipdarstellung
                        switch (tool.toolType)
                        {
                            case TOOL_TYPE.ACCUTOOL:
                            case TOOL_TYPE.PROG3:
                            case TOOL_TYPE.PROG5:
                            case TOOL_TYPE.TORQBEE:
                            case TOOL_TYPE.TORQUEFOX2:
                            case TOOL_TYPE.OPTIBLIND:
                            case TOOL_TYPE.PANASONIC:
                                SpeedSeries.ToolTip = "#" + dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue + "  #VALY " + (string)App.mainWindow.FindResource("RPM_Unit");
                                SpeedSeries.ToolTip += " @ #VALX" + (this.chartMode == 1 ? (string)App.mainWindow.FindResource("Time_Unit") : (string)App.mainWindow.FindResource("Angle_Unit"));
                                break;
                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                            case TOOL_TYPE.IXLELIN:
                                SpeedSeries.ToolTip = "#" + dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue + "  #VALY " + (string)App.mainWindow.FindResource("Speed_Unit");
                                SpeedSeries.ToolTip += " @ #VALX" + (this.chartMode == 1 ? (string)App.mainWindow.FindResource("Time_Unit") : (string)App.mainWindow.FindResource("Length_Unit"));
                                break;
                        }

                        //Achsbeschriftung ergänzen
                        if (superPosNumber == 0)
                        {
                            if (ChartControl.mainChart.ChartAreas[0].AxisY2.Title != "")
                                ChartControl.mainChart.ChartAreas[0].AxisY2.Title += ", ";
                            //Auswahl der richtigen Einheiten nach Tooltyp
                            switch (tool.toolType)
                            {
                                case TOOL_TYPE.ACCUTOOL:
                                case TOOL_TYPE.PROG3:
                                case TOOL_TYPE.PROG5:
                                case TOOL_TYPE.TORQBEE:
                                case TOOL_TYPE.TORQUEFOX2:
                                case TOOL_TYPE.OPTIBLIND:
                                case TOOL_TYPE.PANASONIC:
                                    SpeedSeries.LegendText = (string)App.mainWindow.FindResource("Chart_Legend_2") + (string)App.mainWindow.FindResource("RPM_Unit");
                                    ChartControl.mainChart.ChartAreas[0].AxisY2.Title += (string)App.mainWindow.FindResource("RPM_Unit");
                                    break;
                                case TOOL_TYPE.NIET2:
                                case TOOL_TYPE.RENRILOR:
                                case TOOL_TYPE.IXLELIN:
                                    SpeedSeries.LegendText = (string)App.mainWindow.FindResource("Chart_Legend_2a") + (string)App.mainWindow.FindResource("Speed_Unit");
                                    ChartControl.mainChart.ChartAreas[0].AxisY2.Title += (string)App.mainWindow.FindResource("Speed_Unit");
                                    break;
                                default:
                                    break;
                            }
                        }
                        else //nicht erste Schraube nicht in Legende anzeigen
                            SpeedSeries.IsVisibleInLegend = false;

                        // Speed values come from yValues[2], and X follows chartMode like the
                        // force curve.
                        if (chartMode == 0)
                        {
                            SpeedSeries.Points.DataBindXY((IEnumerable)graphData.yValues[1][0], (IEnumerable[])graphData.yValues[2]);
                        }
                        else
                        {
                            SpeedSeries.Points.DataBindXY((IEnumerable)graphData.xValues, (IEnumerable[])graphData.yValues[2]);
                        }
                        if (SpeedSeries_Highlight != null)
                        {
                            if (chartMode == 0)
                            {
                                SpeedSeries_Highlight.Points.DataBindXY((IEnumerable)graphData.yValues[1][0], (IEnumerable[])graphData.yValues[2]);
                            }
                            else
                            {
                                SpeedSeries_Highlight.Points.DataBindXY((IEnumerable)graphData.xValues, (IEnumerable[])graphData.yValues[2]);
                            }
                        }

                        if (SpeedSeries_Highlight != null)
                            ChartControl.mainChart.Series.Add(SpeedSeries_Highlight);
                        ChartControl.mainChart.Series.Add(SpeedSeries);

                    }
                    #endregion

                }

                // This case covers a main curve in current units with no separate current channel.
                // The current panel is still shown for the main curve, while CurrentPowerButton,
                // which has no curve of its own here, is hidden.
                if (current_Used == true && currentList.Count == 0)
                {
                    this.CurrentStackPanel.Visibility = Visibility.Visible;
                    this.CurrentPowerButton.Visibility = Visibility.Hidden;
                }

                // The separate current channel, index 2, is drawn from yValues[3] when
                // CurrentPowerButton is on.
                if (currentList.Count != 0)
                {
                    this.CurrentStackPanel.Visibility = Visibility.Visible;
                    if (this.CurrentPowerButton.PowerIsOn == true)
                    {
                        //Graphenzeichnung
                        Series CurrentSeries = new Series("Current_" + superPosNumber);
                        Series CurrentSeries_Highlight = null;
                        //Diagrammformatierung
                        CurrentSeries.ChartType = SeriesChartType.Line;

                        if (highlighted == true)
                        {
                            CurrentSeries.Color = System.Drawing.Color.Green;
                            CurrentSeries.BorderWidth = 2;
                            CurrentSeries_Highlight = new Series("Current_Contrast__" + superPosNumber);
                            CurrentSeries_Highlight.BorderWidth = 3;
                            CurrentSeries_Highlight.Color = System.Drawing.Color.Black;
                            CurrentSeries_Highlight.ChartType = SeriesChartType.Line;
                            CurrentSeries_Highlight.IsVisibleInLegend = false;
                        }
                        else
                        {
                            CurrentSeries.Color = System.Drawing.Color.FromArgb(128, 0, 255, 0);
                        }
                        CurrentSeries.IsXValueIndexed = false;

                        //Tooltipdarstellung
                        switch (tool.toolType)
                        {
                            case TOOL_TYPE.ACCUTOOL:
                            case TOOL_TYPE.PROG3:
                            case TOOL_TYPE.PROG5:
                            case TOOL_TYPE.TORQBEE:
                            case TOOL_TYPE.TORQUEFOX2:
                            case TOOL_TYPE.OPTIBLIND:
                            case TOOL_TYPE.PANASONIC:
                                CurrentSeries.ToolTip = "#" + dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue + "  #VALY " + (string)App.mainWindow.FindResource("Current_Unit");
                                CurrentSeries.ToolTip += " @ #VALX" + (this.chartMode == 1 ? (string)App.mainWindow.FindResource("Time_Unit") : (string)App.mainWindow.FindResource("Angle_Unit"));
                                break;
                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                            case TOOL_TYPE.IXLELIN:
                                CurrentSeries.ToolTip = "#" + dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue + "  #VALY " + (string)App.mainWindow.FindResource("Current_Unit");
                                CurrentSeries.ToolTip += " @ #VALX" + (this.chartMode == 1 ? (string)App.mainWindow.FindResource("Time_Unit") : (string)App.mainWindow.FindResource("Length_Unit"));
                                break;
                            default:
                                break;
                        }
                        //Beschriftung der Achse - jeweils komma-separiert
                        if (superPosNumber == 0)
                        {
                            if (ChartControl.mainChart.ChartAreas[0].AxisY.Title != "")
                                ChartControl.mainChart.ChartAreas[0].AxisY.Title += ", ";
                            ChartControl.mainChart.ChartAreas[0].AxisY.Title += (string)App.mainWindow.FindResource("Current_Unit");
                            // The Y title always gains the current unit here. When the main curve
                            // already shows current, the legend marks this curve with "2".
                            // Otherwise layouts 7 and 8 label it "+Ma1" with the force unit, and
                            // every other layout uses the standard current label.
                            if (current_Used == true)
                                CurrentSeries.LegendText = (string)App.mainWindow.FindResource("Chart_Legend_3") + "2" + (string)App.mainWindow.FindResource("Current_Unit");
                            else
                            {
                                switch (columnView)
                                {
                                    case 7:
                                    case 8:
                                        CurrentSeries.LegendText = "+Ma1" + (string)App.mainWindow.FindResource("Force_Unit");
                                        break;
                                    default:
                                        CurrentSeries.LegendText = (string)App.mainWindow.FindResource("Chart_Legend_3") + (string)App.mainWindow.FindResource("Current_Unit");
                                        break;
                                }
                            }
                        }
                        else
                            CurrentSeries.IsVisibleInLegend = false;

                        if (chartMode == 0)
                        {
                            // Current values come from yValues[3], and X follows chartMode.
                            CurrentSeries.Points.DataBindXY((IEnumerable)graphData.yValues[1][0], (IEnumerable[])graphData.yValues[3]);
                        }
                        else
                        {
                            CurrentSeries.Points.DataBindXY((IEnumerable)graphData.xValues, (IEnumerable[])graphData.yValues[3]);
                        }

                        if (CurrentSeries_Highlight != null)
                        {
                            if (chartMode == 0)
                            {
                                CurrentSeries_Highlight.Points.DataBindXY((IEnumerable)graphData.yValues[1][0], (IEnumerable[])graphData.yValues[3]);
                            }
                            else
                            {
                                CurrentSeries_Highlight.Points.DataBindXY((IEnumerable)graphData.xValues, (IEnumerable[])graphData.yValues[3]);
                            }
                        }

                        if (CurrentSeries_Highlight != null)
                            ChartControl.mainChart.Series.Add(CurrentSeries_Highlight);
                        ChartControl.mainChart.Series.Add(CurrentSeries);

                    }
                }

                // Voltage is skipped in layout 1, where the voltage row instead forms the lower
                // edge of the optional 2 band further down.
                if (voltageList.Count != 0 && columnView != 1)
                {
                    this.VoltageStackPanel.Visibility = Visibility.Visible;
                    if (this.VoltagePowerButton.PowerIsOn == true)
                    {
                        //Graphenzeichnung
                        Series VoltageSeries = new Series("Voltage_" + superPosNumber);
                        Series VoltageSeries_Highlight = null;
                        //Diagrammformatierung
                        VoltageSeries.ChartType = SeriesChartType.Line;
                        if (highlighted == true)
                        {
                            VoltageSeries.Color = System.Drawing.Color.Olive;
                            VoltageSeries.BorderWidth = 2;
                            VoltageSeries_Highlight = new Series("Voltage_Contrast__" + superPosNumber);
                            VoltageSeries_Highlight.BorderWidth = 3;
                            VoltageSeries_Highlight.Color = System.Drawing.Color.Black;
                            VoltageSeries_Highlight.ChartType = SeriesChartType.Line;
                            VoltageSeries_Highlight.IsVisibleInLegend = false;
                        }
                        else
                        {
                            VoltageSeries.Color = System.Drawing.Color.FromArgb(128, 128, 128, 0);
                        }
                        VoltageSeries.IsXValueIndexed = false;

                        //Tooltipdarstellung
                        switch (tool.toolType)
                        {
                            case TOOL_TYPE.ACCUTOOL:
                            case TOOL_TYPE.PROG3:
                            case TOOL_TYPE.PROG5:
                            case TOOL_TYPE.TORQBEE:
                            case TOOL_TYPE.TORQUEFOX2:
                            case TOOL_TYPE.OPTIBLIND:
                            case TOOL_TYPE.PANASONIC:
                                VoltageSeries.ToolTip = "#" + dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue + "  #VALY " + (string)App.mainWindow.FindResource("Voltage_Unit");
                                VoltageSeries.ToolTip += " @ #VALX" + (this.chartMode == 1 ? (string)App.mainWindow.FindResource("Time_Unit") : (string)App.mainWindow.FindResource("Angle_Unit"));
                                break;
                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                            case TOOL_TYPE.IXLELIN:
                                VoltageSeries.ToolTip = "#" + dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue + "  #VALY " + (string)App.mainWindow.FindResource("Voltage_Unit");
                                VoltageSeries.ToolTip += " @ #VALX" + (this.chartMode == 1 ? (string)App.mainWindow.FindResource("Time_Unit") : (string)App.mainWindow.FindResource("Length_Unit"));
                                break;
                            default:
                                break;
                        }
                        //Beschriftung der Achse - jeweils komma-separiert
                        if (superPosNumber == 0)
                        {
                            if (ChartControl.mainChart.ChartAreas[0].AxisY.Title != "")
                                ChartControl.mainChart.ChartAreas[0].AxisY.Title += ", ";
                            // The voltage unit joins the primary Y title, next to force and
                            // current.
                            ChartControl.mainChart.ChartAreas[0].AxisY.Title += (string)App.mainWindow.FindResource("Voltage_Unit");

                            if (columnView != 1)
                            {
                                // Layouts 7 and 8 label the voltage curve "-Ma1" with the force
                                // unit, matching the "+Ma1" label given to the current curve in
                                // those layouts. Other layouts use the standard voltage label.
                                switch (columnView)
                                {
                                    case 7:
                                    case 8:
                                        VoltageSeries.LegendText = "-Ma1" + (string)App.mainWindow.FindResource("Force_Unit");
                                        break;
                                    default:
                                        VoltageSeries.LegendText = (string)App.mainWindow.FindResource("Chart_Legend_4") + (string)App.mainWindow.FindResource("Voltage_Unit");
                                        break;
                                }
                            }
                            else
                            {
                                VoltageSeries.LegendText = "MDP+" + (string)App.mainWindow.FindResource("Force_Unit");
                            }
                        }
                        else
                            VoltageSeries.IsVisibleInLegend = false;

                        if (chartMode == 0)
                        {
                            // Voltage values come from yValues[4], and X follows chartMode.
                            VoltageSeries.Points.DataBindXY((IEnumerable)graphData.yValues[1][0], (IEnumerable[])graphData.yValues[4]);
                        }
                        else
                        {
                            VoltageSeries.Points.DataBindXY((IEnumerable)graphData.xValues, (IEnumerable[])graphData.yValues[4]);
                        }

                        if (VoltageSeries_Highlight != null)
                        {
                            if (chartMode == 0)
                            {
                                VoltageSeries_Highlight.Points.DataBindXY((IEnumerable)graphData.yValues[1][0], (IEnumerable[])graphData.yValues[4]);
                            }
                            else
                            {
                                VoltageSeries_Highlight.Points.DataBindXY((IEnumerable)graphData.xValues, (IEnumerable[])graphData.yValues[4]);
                            }
                        }

                        if (VoltageSeries_Highlight != null)
                            ChartControl.mainChart.Series.Add(VoltageSeries_Highlight);
                        ChartControl.mainChart.Series.Add(VoltageSeries);

                    }
                }


                // Optional 1 is drawn when it has data and two gates pass. In the MDI view,
                // MDIPowerButton must be on. In the second gate && binds tighter than ||, so it
                // reads: layout is neither 6 nor 12, or TorquePowerButton2 is on. Outside layouts
                // 6 and 12 it therefore always draws; inside them its own button decides.
                if (optionalList1.Count != 0)
                {
                    if (!(newChart == true) || MDIPowerButton.PowerIsOn)
                    {
                        if (columnView != 6 && columnView != 12 || TorquePowerButton2.PowerIsOn)
                        {
                            //Graphenzeichnung
                            Series optionalSeries1 = new Series("Optional1_" + superPosNumber);
                            //Diagrammformatierung
                            optionalSeries1.ChartType = SeriesChartType.Line;
                            optionalSeries1.Color = System.Drawing.Color.Brown;
                            optionalSeries1.IsXValueIndexed = false;
                            Series optionalSeries1_Highlight = null;
                            if (highlighted == true)
                            {
                                optionalSeries1.BorderWidth = 2;
                                // The colour follows TorquePowerButton2's OK colour: full alpha
                                // when highlighted, half alpha otherwise. The Brown set above is
                                // replaced in both cases.
                                optionalSeries1.Color = System.Drawing.Color.FromArgb(this.TorquePowerButton2.powerIsOkColor.A, this.TorquePowerButton2.powerIsOkColor.R, this.TorquePowerButton2.powerIsOkColor.G, this.TorquePowerButton2.powerIsOkColor.B);
                                optionalSeries1_Highlight = new Series("Optional1_Contrast__" + superPosNumber);
                                optionalSeries1_Highlight.BorderWidth = 3;
                                optionalSeries1_Highlight.Color = System.Drawing.Color.Black;
                                optionalSeries1_Highlight.ChartType = SeriesChartType.Line;
                                optionalSeries1_Highlight.IsVisibleInLegend = false;
                            }
                            else
                            {
                                optionalSeries1.Color = System.Drawing.Color.FromArgb(this.TorquePowerButton2.powerIsOkColor.A / 2, this.TorquePowerButton2.powerIsOkColor.R, this.TorquePowerButton2.powerIsOkColor.G, this.TorquePowerButton2.powerIsOkColor.B);
                            }

                            // Only the base diagram gets a tooltip and legend text; overlays of
                            // optional 1 carry neither and are kept out of the legend. The tooltip
                            // shows the value without a Y unit, followed by the X unit for the
                            // current mode.
                            if (superPosNumber == 0)
                            {
                                switch (tool.toolType)
                                {
                                    case TOOL_TYPE.ACCUTOOL:
                                    case TOOL_TYPE.PROG3:
                                    case TOOL_TYPE.PROG5:
                                    case TOOL_TYPE.TORQBEE:
                                    case TOOL_TYPE.TORQUEFOX2:
                                    case TOOL_TYPE.OPTIBLIND:
                                    case TOOL_TYPE.PANASONIC:
                                        optionalSeries1.ToolTip = "#VALY ";
                                        optionalSeries1.ToolTip += " @ #VALX" + (this.chartMode == 1 ? (string)App.mainWindow.FindResource("Time_Unit") : (string)App.mainWindow.FindResource("Angle_Unit"));
                                        break;
                                    case TOOL_TYPE.NIET2:
                                    case TOOL_TYPE.RENRILOR:
                                    case TOOL_TYPE.IXLELIN:
                                        optionalSeries1.ToolTip = "#VALY ";
                                        optionalSeries1.ToolTip += " @ #VALX" + (this.chartMode == 1 ? (string)App.mainWindow.FindResource("Time_Unit") : (string)App.mainWindow.FindResource("Length_Unit"));
                                        break;
                                    default:
                                        break;
                                }
                                // The legend text depends on the layout. Layout 2 gives "M" plus
                                // the force unit, layouts 6 and 12 the standard force label with
                                // "2", and any unlisted layout "Op1".
                                switch (columnView)
                                {
                                    case 1:
                                        optionalSeries1.LegendText = "M2" + (string)App.mainWindow.FindResource("Force_Unit");
                                        break;
                                    case 2:
                                        optionalSeries1.LegendText = "M" + (string)App.mainWindow.FindResource("Force_Unit");
                                        break;
                                    case 3:
                                        optionalSeries1.LegendText = "WM";
                                        break;
                                    case 4:
                                        optionalSeries1.LegendText = "G";
                                        break;
                                    case 5:
                                        optionalSeries1.LegendText = "tFET";
                                        break;
                                    case 6:
                                    case 12:
                                        optionalSeries1.LegendText = (string)App.mainWindow.FindResource("Chart_Legend_0") + "2" +(string)App.mainWindow.FindResource("Force_Unit");
                                        break;                                 
                                    case 7:
                                    case 8:
                                        optionalSeries1.LegendText = "+M2" + (string)App.mainWindow.FindResource("Force_Unit");
                                        break;
                                    default:
                                        optionalSeries1.LegendText = "Op1";
                                        break;
                                }
                            }
                            else
                                optionalSeries1.IsVisibleInLegend = false;

                            // Optional 1 values come from yValues[5]. Each series is bound and
                            // added in one step, contrast series first so the curve ends up on
                            // top.
                            if (chartMode == 0)
                            {
                                if (optionalSeries1_Highlight != null)
                                {
                                    optionalSeries1_Highlight.Points.DataBindXY((IEnumerable)graphData.yValues[1][0], (IEnumerable[])graphData.yValues[5]);
                                    ChartControl.mainChart.Series.Add(optionalSeries1_Highlight);
                                }
                                optionalSeries1.Points.DataBindXY((IEnumerable)graphData.yValues[1][0], (IEnumerable[])graphData.yValues[5]);
                                ChartControl.mainChart.Series.Add(optionalSeries1);
                            }
                            else
                            {
                                if (optionalSeries1_Highlight != null)
                                {
                                    optionalSeries1_Highlight.Points.DataBindXY((IEnumerable)graphData.xValues, (IEnumerable[])graphData.yValues[5]);
                                    ChartControl.mainChart.Series.Add(optionalSeries1_Highlight);
                                }
                                optionalSeries1.Points.DataBindXY((IEnumerable)graphData.xValues, (IEnumerable[])graphData.yValues[5]);
                                ChartControl.mainChart.Series.Add(optionalSeries1);
                            }


                        }
                    }
                }

                // Optional 2 becomes a band in layout 1 and a line otherwise. It is gated like
                // optional 1, but by AnglePowerButton2.
                if (optionalList2.Count != 0)
                {
                    //nur wenn 3D Kurve eingestellt
                    if (chartMode == 0)
                    {
                        if (columnView == 6 || columnView == 12) //Winkel für A2Mdz
                        {
                            AngleStackPanel.Visibility = Visibility.Visible;
                            AnglePowerButton.Visibility = Visibility.Hidden;
                        }
                    }
                    if (!(newChart == true) || MDIPowerButton.PowerIsOn)
                    {
                        if (columnView != 6 && columnView != 12 || AnglePowerButton2.PowerIsOn)
                        {
                            //Graphenzeichnung
                            Series optionalSeries2 = new Series("Optional2_" + superPosNumber);
                            Series optionalSeries2_Highlight = null;
                            //Diagrammformatierung
                            if (highlighted == true)
                            {
                                // Layout 1 makes optional 2 a translucent dark-red range band.
                                // This styling, and the absence of a contrast series, are the same
                                // whether the curve is highlighted or not.
                                if (columnView == 1)
                                {
                                    optionalSeries2.ChartType = SeriesChartType.Range;
                                    optionalSeries2.Color = System.Drawing.Color.FromArgb(45, 125, 0, 0);
                                    // YValuesPerPoint 2 lets each point carry a lower and an upper
                                    // value, as the range chart type needs.
                                    optionalSeries2.YValuesPerPoint = 2;
                                    optionalSeries2.IsXValueIndexed = false;
                                }
                                else
                                {
                                    optionalSeries2.ChartType = SeriesChartType.Line;
                                    optionalSeries2.IsXValueIndexed = false;
                                    optionalSeries2.BorderWidth = 2;
                                    optionalSeries2.Color = System.Drawing.Color.FromArgb(this.AnglePowerButton2.powerIsOkColor.A, this.AnglePowerButton2.powerIsOkColor.R, this.AnglePowerButton2.powerIsOkColor.G, this.AnglePowerButton2.powerIsOkColor.B);
                                    optionalSeries2_Highlight = new Series("Optional2_Contrast__" + superPosNumber);
                                    optionalSeries2_Highlight.BorderWidth = 3;
                                    optionalSeries2_Highlight.Color = System.Drawing.Color.Black;
                                    optionalSeries2_Highlight.ChartType = SeriesChartType.Line;
                                    optionalSeries2_Highlight.IsVisibleInLegend = false;
                                    // Layouts 6 and 4 put optional 2 on the secondary axis, with
                                    // the angle and speed curves; other layouts keep it on the
                                    // primary axis.
                                    if (columnView == 6 || columnView == 4)
                                    {
                                        optionalSeries2.YAxisType = AxisType.Secondary;
                                        optionalSeries2_Highlight.YAxisType = AxisType.Secondary;
                                    }
                                }
                            }
                            else
                            {
                                if (columnView == 1)
                                {
                                    optionalSeries2.ChartType = SeriesChartType.Range;
                                    optionalSeries2.Color = System.Drawing.Color.FromArgb(45, 125, 0, 0);
                                    optionalSeries2.YValuesPerPoint = 2;
                                    optionalSeries2.IsXValueIndexed = false;
                                }
                                else
                                {
                                    optionalSeries2.ChartType = SeriesChartType.Line;
                                    optionalSeries2.IsXValueIndexed = false;
                                    if (columnView == 6 || columnView == 4)
                                    {
                                        optionalSeries2.YAxisType = AxisType.Secondary;
                                    }
                                    optionalSeries2.Color = System.Drawing.Color.FromArgb(this.AnglePowerButton2.powerIsOkColor.A / 2, this.AnglePowerButton2.powerIsOkColor.R, this.AnglePowerButton2.powerIsOkColor.G, this.AnglePowerButton2.powerIsOkColor.B);
                                }
                            }

                            if (superPosNumber == 0)
                            {
                                switch (tool.toolType)
                                {
                                    case TOOL_TYPE.ACCUTOOL:
                                    case TOOL_TYPE.PROG3:
                                    case TOOL_TYPE.PROG5:
                                    case TOOL_TYPE.TORQBEE:
                                    case TOOL_TYPE.TORQUEFOX2:
                                    case TOOL_TYPE.OPTIBLIND:
                                    case TOOL_TYPE.PANASONIC:
                                        optionalSeries2.ToolTip = "#VALY ";
                                        optionalSeries2.ToolTip += " @ #VALX" + (this.chartMode == 1 ? (string)App.mainWindow.FindResource("Time_Unit") : (string)App.mainWindow.FindResource("Angle_Unit"));
                                        break;
                                    case TOOL_TYPE.NIET2:
                                    case TOOL_TYPE.RENRILOR:
                                    case TOOL_TYPE.IXLELIN:
                                        optionalSeries2.ToolTip = "#VALY ";
                                        optionalSeries2.ToolTip += " @ #VALX" + (this.chartMode == 1 ? (string)App.mainWindow.FindResource("Time_Unit") : (string)App.mainWindow.FindResource("Length_Unit"));
                                        break;
                                    default:
                                        break;
                                }
                                // Layouts 1 and 6 also add a unit to the Y or Y2 title. They do so
                                // only if the title does not already contain that unit, so a unit
                                // already written by the force or angle curve is not repeated.
                                switch (columnView)
                                {
                                    case 1:
                                        optionalSeries2.LegendText = "MDP" + (string)App.mainWindow.FindResource("Force_Unit");
                                        if (!ChartControl.mainChart.ChartAreas[0].AxisY.Title.Contains((string)App.mainWindow.FindResource("Force_Unit")))
                                        {
                                            if (ChartControl.mainChart.ChartAreas[0].AxisY.Title != "")
                                                ChartControl.mainChart.ChartAreas[0].AxisY.Title += ", ";
                                            ChartControl.mainChart.ChartAreas[0].AxisY.Title += (string)App.mainWindow.FindResource("Force_Unit");
                                        }
                                        break;
                                    case 2:
                                        optionalSeries2.LegendText = "*";
                                        break;
                                    case 3:
                                        optionalSeries2.LegendText = "WS";
                                        break;
                                    case 4:
                                        optionalSeries2.LegendText = "n";
                                        break;
                                    case 5:
                                        optionalSeries2.LegendText = "tMot";
                                        break;
                                    case 6:
                                        optionalSeries2.LegendText = (string)App.mainWindow.FindResource("Chart_Legend_1") + "2" +(string)App.mainWindow.FindResource("Angle_Unit");
                                        if (!ChartControl.mainChart.ChartAreas[0].AxisY2.Title.Contains((string)App.mainWindow.FindResource("Angle_Unit")))
                                        {
                                            if (ChartControl.mainChart.ChartAreas[0].AxisY2.Title != "")
                                                ChartControl.mainChart.ChartAreas[0].AxisY2.Title += ", ";
                                            ChartControl.mainChart.ChartAreas[0].AxisY2.Title += (string)App.mainWindow.FindResource("Angle_Unit");
                                        }
                                        break;
                                    case 7:
                                    case 8:
                                        optionalSeries2.LegendText = "-Ma2" + (string)App.mainWindow.FindResource("Force_Unit");
                                        break;
                                    case 12:
                                        optionalSeries2.LegendText = "M3" + (string)App.mainWindow.FindResource("Force_Unit");
                                        break;
                                    default:
                                        optionalSeries2.LegendText = "Op2";
                                        break;
                                }
                            }
                            else
                                optionalSeries2.IsVisibleInLegend = false;

                            // In layout 1 each point carries two Y values. The first comes from
                            // yValues[4][0], the voltage row, and the second from yValues[6][0],
                            // the optional 2 row, so the band fills the space between those two
                            // curves. #VALY1 and #VALY2 in the tooltip show these two values, and
                            // this tooltip is set for overlays too.
                            if (columnView == 1)
                            {
                                optionalSeries2.ToolTip = "MDP-: #VALY2, MPD+: #VALY1";
                                if (chartMode == 0)
                                {
                                    // These reads go through dataStruct.optionalDataGraph, which
                                    // is the same object as graphData.
                                    optionalSeries2.Points.DataBindXY(((GraphCalculatedData)dataStruct.optionalDataGraph).yValues[1][0],
                                                                    new IEnumerable[] { ((GraphCalculatedData)dataStruct.optionalDataGraph).yValues[4][0]/*lower*/,
                                                        ((GraphCalculatedData)dataStruct.optionalDataGraph).yValues[6][0]/*upper*/});
                                }
                                else
                                {
                                    optionalSeries2.Points.DataBindXY(((GraphCalculatedData)dataStruct.optionalDataGraph).xValues, new IEnumerable[]
                                        {((GraphCalculatedData)dataStruct.optionalDataGraph).yValues[4][0]/*lower*/,
                                        ((GraphCalculatedData)dataStruct.optionalDataGraph).yValues[6][0]/*upper*/});
                                }

                                ChartControl.mainChart.Series.Add(optionalSeries2);
                            }
                            else if (chartMode == 0)
                            {
                                // Other layouts bind optional 2 from yValues[6], with X following
                                // chartMode.
                                if (optionalSeries2_Highlight != null)
                                {
                                    optionalSeries2_Highlight.Points.DataBindXY((IEnumerable)graphData.yValues[1][0], (IEnumerable[])graphData.yValues[6]);
                                    ChartControl.mainChart.Series.Add(optionalSeries2_Highlight);
                                }
                                optionalSeries2.Points.DataBindXY((IEnumerable)graphData.yValues[1][0], (IEnumerable[])graphData.yValues[6]);
                                ChartControl.mainChart.Series.Add(optionalSeries2);
                            }
                            else
                            {
                                if (optionalSeries2_Highlight != null)
                                {
                                    optionalSeries2_Highlight.Points.DataBindXY((IEnumerable)graphData.xValues, (IEnumerable[])graphData.yValues[6]);
                                    ChartControl.mainChart.Series.Add(optionalSeries2_Highlight);
                                }
                                optionalSeries2.Points.DataBindXY((IEnumerable)graphData.xValues, (IEnumerable[])graphData.yValues[6]);
                                ChartControl.mainChart.Series.Add(optionalSeries2);
                            }

                        }
                    }
                }
                #endregion
                Trace.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "] Serien sind gefüllt");

                // Non-highlighted curves stop here. Step strips, markers, tolerance bands and the
                // tool-specific extras are drawn only for the highlighted curve, so overlays never
                // add them.
                if (highlighted == false)
                {
                    System.Diagnostics.Trace.WriteLine("[" + System.DateTime.Now.ToString("HH:mm:ss.fff") + "] hier endet das kurzes Zeichnen vom Diagramm Super-Nr. " + superPosNumber.ToString());
                    return;
                }

                // RENRILOR and NIET2 get their extra elements from chartExtraElementsRenriLor; all
                // step-based drawing below is for the other tool group.
                if(tool.toolType == TOOL_TYPE.RENRILOR || tool.toolType == TOOL_TYPE.NIET2)
                {

                    this.chartExtraElementsRenriLor(dataStruct, chartMode);

                }
                else if (tool.toolType == TOOL_TYPE.PROG3 || tool.toolType == TOOL_TYPE.TORQBEE 
                    || tool.toolType == TOOL_TYPE.ACCUTOOL || tool.toolType == TOOL_TYPE.PROG5 
                    || tool.toolType == TOOL_TYPE.IXLELIN || tool.toolType == TOOL_TYPE.TORQUEFOX2 || tool.toolType == TOOL_TYPE.OPTIBLIND || tool.toolType == TOOL_TYPE.PANASONIC)
                {
                    // stepsList holds the per-step result records of this cycle, in step order.
                    List<DataStruct> stepsList = new List<DataStruct>();

                    int stepCount;

                    // When new_Chart is true, the loop loads STEPS_COUNT + 1 step records, for
                    // example three for STEPS_COUNT 2; otherwise it loads exactly STEPS_COUNT.
                    if (isNewChart)
                        stepCount = dataStruct.getGuiParameter("STEPS_COUNT").numberValue + 1;
                    else
                        stepCount = dataStruct.getGuiParameter("STEPS_COUNT").numberValue;

                    int screwAbsNumber = dataStruct.getGuiParameter("SCREW_ABS_NUMBER").numberValue;

                    // Each step record is stored under "CHARTSTEP:<screw number>:<step index>".
                    // For screw 12 with two steps the keys are "CHARTSTEP:12:0" and
                    // "CHARTSTEP:12:1". The same index i names the pre-created series used for
                    // that step, so both numberings line up.
                    for (int i = 0; i < stepCount; i++)
                        stepsList.Add((DataStruct)tool.dataStructsHash["CHARTSTEP:" + screwAbsNumber + ":" + i]);

                    //gobal - used for Ma in chart
                    double start_pointer_for_area_new = dataStruct.getGuiParameter("START_POINTER").realValue;


                    ChartControl.mainChart.Update();



                    // All step overlays depend on the force block; without a force channel no
                    // strips, markers or bands are drawn.
                    if (forceList.Count != 0)
                    {
                        //Arbeitsbereich wird hinsichtlich Toleranz der restlichen Daten eingepflegt
                        if (this.chartMode != 0)
                        {
                            for (int i = 0; i < stepsList.Count; i++)
                            {
                                Trace.WriteLine("StartPointer: " + start_pointer_for_area_new + "\tTtotal: " + stepsList[i].getGuiParameter("Ttotal").realValue + "\tTis: " + stepsList[i].getGuiParameter("Tis").realValue);
                                // A step gets its coloured strip only if its end time reaches the
                                // recording start. With new_Chart the end is START_POINTER plus
                                // Tis, for example 1.2 + 0.5 = 1.7; without it, Tis is the end
                                // itself.
                                if ((isNewChart ? stepsList[i].getGuiParameter("START_POINTER").realValue + stepsList[i].getGuiParameter("Tis").realValue : stepsList[i].getGuiParameter("Tis").realValue) >= start_pointer_for_area_new)
                                {
                                    StripLine area = new StripLine();
                                    // Even and odd steps alternate between an orange and a lilac
                                    // tint, so neighbouring steps can be told apart.
                                    if (i % 2 == 0)
                                    {
                                        area.BackColor = System.Drawing.Color.FromArgb(80, 252, 180, 65);
                                    }
                                    else
                                    {
                                        area.BackColor = System.Drawing.Color.FromArgb(80, 170, 170, 213);
                                    }

                                    // Interval 0 makes the strip appear once, at IntervalOffset,
                                    // instead of repeating along the axis.
                                    area.Interval = 0;
                                    // The strip starts at the step's START_POINTER minus
                                    // graphData.timeOffset, which moves it into the chart's time
                                    // frame: START_POINTER 1.2 with timeOffset 1.0 puts it at 0.2.
                                    // Its width is Tis with new_Chart, or Tis minus START_POINTER
                                    // without it. Both give 0.5 for a step running from 1.2 to
                                    // 1.7.
                                    area.IntervalOffset = stepsList[i].getGuiParameter("START_POINTER").realValue - graphData.timeOffset;
                                    if (isNewChart)
                                        area.StripWidth = stepsList[i].getGuiParameter("Tis").realValue;
                                    else
                                        area.StripWidth = stepsList[i].getGuiParameter("Tis").realValue - stepsList[i].getGuiParameter("START_POINTER").realValue;
                                    // Step numbers in the label are one-based, so NUMBER 0 shows
                                    // as 1.
                                    area.Text = (string)App.mainWindow.FindResource("Chart_Area_Label_0") + " " + (stepsList[i].getGuiParameter("NUMBER").numberValue + 1);
                                    area.TextOrientation = TextOrientation.Horizontal;
                                    area.TextAlignment = System.Drawing.StringAlignment.Center;
                                    area.TextLineAlignment = System.Drawing.StringAlignment.Near;
                                    ChartControl.mainChart.ChartAreas[0].AxisX.StripLines.Add(area);

                                }
                                //Analyse Areas (drawn for all multi searail screws number 0)
                                if (stepsList[i].getGuiParameter("MSp").realValue >= start_pointer_for_area_new)
                                {
                                    StripLine area = new StripLine();
                                    // The analysis mark is a narrow blue strip centred on the
                                    // step's MSp time. Its width is 0.0000005 × c, where c is the
                                    // number of force samples, and it starts half that width
                                    // before MSp. For example, 2000 samples give a width of 0.001
                                    // that starts 0.0005 before MSp, after the time offset.
                                    int c = ((List<List<int>>)dataStruct.optionalData)[0].Count;
                                    area.BackColor = System.Drawing.Color.FromArgb(175, 0, 0, 255);
                                    area.Interval = 0;
                                    area.IntervalOffset = stepsList[i].getGuiParameter("MSp").realValue - (0.00000025 * c) - graphData.timeOffset;
                                    area.StripWidth = 0.0000005 * c;

                                    // Label and tooltip text follow current_Used. IXLELIN uses its
                                    // own texts and, unlike the other tools, leaves the step
                                    // number out of the tooltip.
                                    if(tool.toolType != TOOL_TYPE.IXLELIN)
                                    {
                                        if (current_Used == true)
                                        {
                                            area.Text = (string)App.mainWindow.FindResource("Chart_Area_Label_Current_1");
                                            area.ToolTip = (string)App.mainWindow.FindResource("Chart_Area_Tooltip_Current_0") + (i + 1);
                                        }
                                        else
                                        {
                                            area.Text = (string)App.mainWindow.FindResource("Chart_Area_Label_1");
                                            area.ToolTip = (string)App.mainWindow.FindResource("Chart_Area_Tooltip_0") + (i + 1);
                                        }
                                    }
                                    else
                                    {
                                        if (current_Used == true)
                                        {
                                            area.Text = (string)App.mainWindow.FindResource("Chart_Area_Label_Current_1");
                                            area.ToolTip = (string)App.mainWindow.FindResource("Chart_Area_Tooltip_Current_0");
                                        }
                                        else
                                        {
                                            area.Text = (string)App.mainWindow.FindResource("Chart_Area_Label_RENRILOR_1");
                                            area.ToolTip = (string)App.mainWindow.FindResource("Chart_Area_Tooltip_RENRILOR_0");
                                        }
                                    }

                                    ChartControl.mainChart.ChartAreas[0].AxisX.StripLines.Add(area);
                                }

                                // Measured-value markers and tolerance elements require the step's
                                // total time Ttotal to reach the recording start.
                                if (stepsList[i].getGuiParameter("Ttotal").realValue >= start_pointer_for_area_new)
                                {
                                    int currentListNumber;
                                    DataStruct currentProgramStep;

                                    // Markers on the main curve appear only when that curve is
                                    // drawn, using the same button test as the force block.
                                    if ((this.TorquePowerButton.PowerIsOn == true && current_Used == false) || (this.CurrentPowerButton2.PowerIsOn == true && current_Used == true))
                                    {
                                        // Only records named GRAPH get measured-value markers; the
                                        // tolerance bands below are drawn regardless of the record
                                        // name.
                                        if (dataStruct.dataStructName == "GRAPH")
                                        {
                                            // Markers are white-filled circles with a coloured
                                            // border on a point series. The name carries the step
                                            // index, so each step has its own marker series.
                                            Series mi_max = new Series("TorqueIs" + i);
                                            ChartControl.mainChart.Series.Add(mi_max);
                                            mi_max.ChartType = SeriesChartType.Point;
                                            mi_max.Color = System.Drawing.Color.FromArgb(255, 255, 255, 255);
                                            mi_max.IsXValueIndexed = false;
                                            mi_max.MarkerStyle = MarkerStyle.Circle;
                                            mi_max.MarkerSize = 6;
                                            if (current_Used) mi_max.MarkerBorderColor = System.Drawing.Color.FromArgb(this.CurrentPowerButton2.powerIsOkColor.A, this.CurrentPowerButton2.powerIsOkColor.R, this.CurrentPowerButton2.powerIsOkColor.G, this.CurrentPowerButton2.powerIsOkColor.B);
                                            else mi_max.MarkerBorderColor = System.Drawing.Color.FromArgb(255, 255, 0, 0);
                                            mi_max.MarkerBorderWidth = 2;
                                            // The first marker shows the step's MI_MAX value at
                                            // its Ttotal time, shifted by timeOffset. Its callout
                                            // shows the value and the unit.
                                            mi_max.Points.AddXY(stepsList[i].getGuiParameter("Ttotal").realValue - graphData.timeOffset, stepsList[i].getGuiParameter("MI_MAX").realValue);
                                            mi_max.IsVisibleInLegend = false;

                                            // IXLELIN callouts use the RENRILOR texts and the
                                            // kForce unit unless current is shown.
                                            if (tool.toolType != TOOL_TYPE.IXLELIN)
                                            {
                                                if (current_Used == true)
                                                    this.addCalloutAnnotation(this, mi_max.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_2a") + " " + stepsList[i].getGuiParameter("MI_MAX").realValue + " " + (string)App.mainWindow.FindResource("Current_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                else
                                                    this.addCalloutAnnotation(this, mi_max.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_2a") + " " + stepsList[i].getGuiParameter("MI_MAX").realValue + " " + (string)App.mainWindow.FindResource("Force_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                            }
                                            else
                                            {
                                                if (current_Used == true)
                                                    this.addCalloutAnnotation(this, mi_max.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_2a") + " " + stepsList[i].getGuiParameter("MI_MAX").realValue + " " + (string)App.mainWindow.FindResource("Current_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                else
                                                    this.addCalloutAnnotation(this, mi_max.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_RENRILOR_2a") + " " + stepsList[i].getGuiParameter("MI_MAX").realValue + " " + (string)App.mainWindow.FindResource("kForce_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                            }

                                            // A second marker shows MS at MSp, but only when MSp
                                            // lies inside the recording.
                                            if (stepsList[i].getGuiParameter("MSp").realValue >= start_pointer_for_area_new)
                                            {
                                                mi_max.Points.AddXY(stepsList[i].getGuiParameter("MSp").realValue - graphData.timeOffset, stepsList[i].getGuiParameter("MS").realValue);

                                                if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                {
                                                    if (current_Used == true)
                                                        this.addCalloutAnnotation(this, mi_max.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_3") + " " + stepsList[i].getGuiParameter("MS").realValue + " " + (string)App.mainWindow.FindResource("Current_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                    else
                                                        this.addCalloutAnnotation(this, mi_max.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_3") + " " + stepsList[i].getGuiParameter("MS").realValue + " " + (string)App.mainWindow.FindResource("Force_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                }
                                                else
                                                {
                                                    if (current_Used == true)
                                                        this.addCalloutAnnotation(this, mi_max.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_1") + " " + stepsList[i].getGuiParameter("MS").realValue + " " + (string)App.mainWindow.FindResource("Current_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                    else
                                                        this.addCalloutAnnotation(this, mi_max.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_RENRILOR_1") + " " + stepsList[i].getGuiParameter("MS").realValue + " " + (string)App.mainWindow.FindResource("kForce_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                }
                                            }
                                            //always show MI_ABS_MAX if MI_ABS_MAX!=MI_MAX
                                            if (stepsList[i].getGuiParameter("WI_ANA").realValue >= start_pointer_for_area_new)
                                            {
                                                // A third marker shows MI_ABS_MAX at WI_ANA, but
                                                // only when its number differs from MI_MAX and its
                                                // invariant text is not "-327.67". Its index is 1 or
                                                // 2 depending on whether the MS marker was added, so
                                                // the callout uses Points.Last.
                                                if ((stepsList[i].getGuiParameter("MI_ABS_MAX").numberValue != stepsList[i].getGuiParameter("MI_MAX").numberValue
                                                        && stepsList[i].getGuiParameter("MI_ABS_MAX").InvariantCultureTextValue != "-327.67"))
                                                {
                                                    mi_max.Points.AddXY(stepsList[i].getGuiParameter("WI_ANA").realValue - graphData.timeOffset, stepsList[i].getGuiParameter("MI_ABS_MAX").realValue);

                                                    if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                    {
                                                        if (current_Used == true)
                                                            this.addCalloutAnnotation(this, mi_max.Points.Last<DataPoint>(), (string)App.mainWindow.FindResource("Chart_Area_Label_Current_2") + " " + stepsList[i].getGuiParameter("MI_ABS_MAX").realValue + " " + (string)App.mainWindow.FindResource("Current_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                        else
                                                            this.addCalloutAnnotation(this, mi_max.Points.Last<DataPoint>(), (string)App.mainWindow.FindResource("Chart_Area_Label_2") + " " + stepsList[i].getGuiParameter("MI_ABS_MAX").realValue + " " + (string)App.mainWindow.FindResource("Force_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                    }
                                                    else
                                                    {
                                                        if (current_Used == true)
                                                            this.addCalloutAnnotation(this, mi_max.Points.Last<DataPoint>(), (string)App.mainWindow.FindResource("Chart_Area_Label_PRIV_2b") + " " + stepsList[i].getGuiParameter("MI_ABS_MAX").realValue + " " + (string)App.mainWindow.FindResource("Current_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                        else
                                                            this.addCalloutAnnotation(this, mi_max.Points.Last<DataPoint>(), (string)App.mainWindow.FindResource("Chart_Area_Label_PRIV_2a") + " " + stepsList[i].getGuiParameter("MI_ABS_MAX").realValue + " " + (string)App.mainWindow.FindResource("kForce_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // Angle markers require the angle curve to be on, which
                                    // happens only in time mode. They sit on the secondary axis,
                                    // next to the angle curve.
                                    if (this.AnglePowerButton.PowerIsOn == true && dataStruct.dataStructName == "GRAPH")
                                    {
                                        Series mi_is = new Series("AngleIs" + i);
                                        ChartControl.mainChart.Series.Add(mi_is);
                                        mi_is.YAxisType = AxisType.Secondary;
                                        mi_is.ChartType = SeriesChartType.Point;
                                        mi_is.Color = System.Drawing.Color.FromArgb(255, 255, 255, 255);
                                        mi_is.IsXValueIndexed = false;
                                        mi_is.MarkerStyle = MarkerStyle.Circle;
                                        mi_is.MarkerSize = 6;
                                        mi_is.MarkerBorderColor = System.Drawing.Color.Blue;
                                        mi_is.MarkerBorderWidth = 2;

                                        currentListNumber = stepsList[i].getGuiParameter("NUMBER").numberValue;
                                        currentProgramStep = (DataStruct)tool.dataStructsHash["GRAPH_PROGSTEP:" + progNr + ":" + currentListNumber];

                                        // The measured angle is drawn relative to the step's base
                                        // angle WSp and shifted by angleOffset. Wis 30, WSp 100
                                        // and angleOffset 90 give 40 on the Y2 axis, while the
                                        // callout shows Wis itself.
                                        mi_is.Points.AddXY(stepsList[i].getGuiParameter("Ttotal").realValue - graphData.timeOffset, stepsList[i].getGuiParameter("Wis").realValue + stepsList[i].getGuiParameter("WSp").realValue - graphData.angleOffset);
                                        Trace.WriteLine("Tis: " + stepsList[i].getGuiParameter("Tis").realValue.ToString());
                                        Trace.WriteLine("WI_ANA: " + stepsList[i].getGuiParameter("WI_ANA").realValue.ToString());
                                        mi_is.IsVisibleInLegend = false;
                                        if (tool.toolType != TOOL_TYPE.IXLELIN)
                                            this.addCalloutAnnotation(this, mi_is.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_4a") + " " + stepsList[i].getGuiParameter("Wis").realValue + " " + (string)App.mainWindow.FindResource("Angle_Unit"), System.Drawing.ContentAlignment.TopCenter);
                                        else
                                            this.addCalloutAnnotation(this, mi_is.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_IXLELIN_4a") + " " + stepsList[i].getGuiParameter("Wis").realValue + " " + (string)App.mainWindow.FindResource("Length_Unit"), System.Drawing.ContentAlignment.TopCenter);
                                        // The second angle marker, at MSp, shows the base angle
                                        // WSp itself, shifted by angleOffset.
                                        double mdzangleMinValue = stepsList[i].getGuiParameter("WSp").realValue;
                                        if (stepsList[i].getGuiParameter("MSp").realValue >= start_pointer_for_area_new)
                                        {
                                            mi_is.Points.AddXY(stepsList[i].getGuiParameter("MSp").realValue - graphData.timeOffset, mdzangleMinValue - graphData.angleOffset);
                                            if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                this.addCalloutAnnotation(this, mi_is.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_5"), System.Drawing.ContentAlignment.TopCenter);
                                            else
                                                this.addCalloutAnnotation(this, mi_is.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_IXLELIN_5"), System.Drawing.ContentAlignment.TopCenter);
                                        }
                                        // The third angle marker uses the same MI_ABS_MAX
                                        // condition as the force markers and plots WI_DIG plus WSp
                                        // at WI_ANA.
                                        if (stepsList[i].getGuiParameter("WI_ANA").realValue >= start_pointer_for_area_new)
                                        {
                                            if ((stepsList[i].getGuiParameter("MI_ABS_MAX").numberValue != stepsList[i].getGuiParameter("MI_MAX").numberValue
                                                    && stepsList[i].getGuiParameter("MI_ABS_MAX").InvariantCultureTextValue != "-327.67"))
                                            {
                                                mi_is.Points.AddXY(stepsList[i].getGuiParameter("WI_ANA").realValue - graphData.timeOffset, stepsList[i].getGuiParameter("WI_DIG").realValue + stepsList[i].getGuiParameter("WSp").realValue - graphData.angleOffset);
                                                if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                    this.addCalloutAnnotation(this, mi_is.Points.Last<DataPoint>(), (string)App.mainWindow.FindResource("Chart_Area_Label_4") + " " + stepsList[i].getGuiParameter("WI_DIG").realValue + " " + (string)App.mainWindow.FindResource("Angle_Unit"), System.Drawing.ContentAlignment.TopCenter);
                                                else
                                                    this.addCalloutAnnotation(this, mi_is.Points.Last<DataPoint>(), (string)App.mainWindow.FindResource("Chart_Area_Label_IXLELIN_4") + " " + stepsList[i].getGuiParameter("WI_DIG").realValue + " " + (string)App.mainWindow.FindResource("Length_Unit"), System.Drawing.ContentAlignment.TopCenter);
                                            }
                                        }
                                    }

                                    // Limits come from the program step record stored under
                                    // "GRAPH_PROGSTEP:<program>:<step NUMBER>", for example
                                    // "GRAPH_PROGSTEP:3:1" for program 3 and step NUMBER 1.
                                    currentListNumber = stepsList[i].getGuiParameter("NUMBER").numberValue;
                                    currentProgramStep = (DataStruct)tool.dataStructsHash["GRAPH_PROGSTEP:" + progNr + ":" + currentListNumber];
                                    double valuewminrivbee;
                                    double valuewmaxrivbee;
                                    double valuemminrivbee;
                                    double valuemmaxrivbee;
                                    // For IXLELIN, changing decPointPosition on WSp changes how its
                                    // realValue is scaled in every later read in this pass.
                                    if (tool.toolType == TOOL_TYPE.IXLELIN)
                                    {
                                        ((ToolNumberParameter)stepsList[i].getGuiParameter("WSp")).decPointPosition = 2;
                                    }

                                    // Without a record, the four window values fall back to 0 and
                                    // the block below is skipped. Otherwise IXLELIN reads the
                                    // _IXLELIN variants and every other tool reads the plain
                                    // names.
                                    if (currentProgramStep == null)
                                    {
                                        valuewminrivbee = valuewmaxrivbee = valuemminrivbee = valuemmaxrivbee = 0;
                                    }
                                    else if (tool.toolType != TOOL_TYPE.IXLELIN)
                                    {

                                        valuewminrivbee = currentProgramStep.getGuiParameter("VALUE_W_MIN").realValue;
                                        valuewmaxrivbee = currentProgramStep.getGuiParameter("VALUE_W_MAX").realValue;
                                        valuemminrivbee = currentProgramStep.getGuiParameter("VALUE_M_MIN").realValue;
                                        valuemmaxrivbee= currentProgramStep.getGuiParameter("VALUE_M_MAX").realValue;
                                    }
                                    else
                                    {
                                        valuewminrivbee = currentProgramStep.getGuiParameter("VALUE_W_MIN_IXLELIN").realValue;
                                        valuewmaxrivbee = currentProgramStep.getGuiParameter("VALUE_W_MAX_IXLELIN").realValue;
                                        valuemminrivbee = currentProgramStep.getGuiParameter("VALUE_M_MIN_IXLELIN").realValue;
                                        valuemmaxrivbee= currentProgramStep.getGuiParameter("VALUE_M_MAX_IXLELIN").realValue;
                                    }
                                    // Without a program step record, no tolerance windows are
                                    // drawn for this step.
                                    if (currentProgramStep != null)
                                    {
                                        // The force window spans the step from START_POINTER to
                                        // Ttotal, narrowed by time limits when set. With T_MIN
                                        // set, START_POINTER 1.0 and VALUE_T_MIN 0.2 start it at
                                        // 1.2. With T_MAX set and VALUE_T_MAX 0.6, the end becomes
                                        // 1.6 because that is not later than Ttotal 2.0. A T_MAX
                                        // end beyond Ttotal is ignored.
                                        double startPointerNew = stepsList[i].getGuiParameter("START_POINTER").realValue;
                                        double currentTorqueTime = stepsList[i].getGuiParameter("Ttotal").realValue;
                                        if (currentProgramStep.getGuiParameter("T_MIN").numberValue == 1)
                                        {
                                            startPointerNew = stepsList[i].getGuiParameter("START_POINTER").realValue + currentProgramStep.getGuiParameter("VALUE_T_MIN").realValue;

                                        }
                                        if (currentProgramStep.getGuiParameter("T_MAX").numberValue == 1 && stepsList[i].getGuiParameter("START_POINTER").realValue + currentProgramStep.getGuiParameter("VALUE_T_MAX").realValue <= currentTorqueTime)
                                        {
                                            currentTorqueTime = stepsList[i].getGuiParameter("START_POINTER").realValue + currentProgramStep.getGuiParameter("VALUE_T_MAX").realValue;
                                        }
                                        if ((this.TorquePowerButton.PowerIsOn == true && current_Used == false) || (CurrentPowerButton2.PowerIsOn == true && current_Used == true))
                                        {
                                            // The green force window is drawn only when both M_MAX
                                            // and M_MIN are set and the narrowed span is not
                                            // negative. It fills the pre-created series "TorqueIO"
                                            // + i, and each point carries VALUE_M_MIN as the lower
                                            // and VALUE_M_MAX as the upper value.
                                            if (currentProgramStep.getGuiParameter("M_MAX").numberValue == 1 && currentProgramStep.getGuiParameter("M_MIN").numberValue == 1 && currentTorqueTime >= startPointerNew)
                                            {
                                                Series torque_mzrIO = ChartControl.mainChart.Series["TorqueIO" + i];
                                                // The pre-created series is switched to the range
                                                // type here, so each point added below carries a
                                                // lower and an upper Y value.
                                                torque_mzrIO.ChartType = SeriesChartType.Range;
                                                torque_mzrIO.Color = System.Drawing.Color.FromArgb(95, 0, 255, 127);
                                                torque_mzrIO.IsXValueIndexed = false;
                                                torque_mzrIO.IsVisibleInLegend = false;

                                                if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                {
                                                    // A window start before the recording is clipped to
                                                    // the recording start; the end point is always the
                                                    // narrowed Ttotal.
                                                    if (startPointerNew >= start_pointer_for_area_new)
                                                        torque_mzrIO.Points.AddXY(startPointerNew - graphData.timeOffset, currentProgramStep.getGuiParameter("VALUE_M_MIN").realValue, currentProgramStep.getGuiParameter("VALUE_M_MAX").realValue);
                                                    else
                                                        torque_mzrIO.Points.AddXY(start_pointer_for_area_new - graphData.timeOffset, currentProgramStep.getGuiParameter("VALUE_M_MIN").realValue, currentProgramStep.getGuiParameter("VALUE_M_MAX").realValue);
                                                    torque_mzrIO.Points.AddXY(currentTorqueTime - graphData.timeOffset, currentProgramStep.getGuiParameter("VALUE_M_MIN").realValue, currentProgramStep.getGuiParameter("VALUE_M_MAX").realValue);
                                                    // The window label is anchored at the end point,
                                                    // bottom right.
                                                    if (current_Used == true)
                                                        this.addRectangleAnnotation(this, torque_mzrIO.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_6"), System.Drawing.Color.DarkGreen, System.Drawing.ContentAlignment.BottomRight, 1);
                                                    else
                                                        this.addRectangleAnnotation(this, torque_mzrIO.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_6"), System.Drawing.Color.DarkGreen, System.Drawing.ContentAlignment.BottomRight, 1);
                                                }
                                                else
                                                {
                                                    if (startPointerNew >= start_pointer_for_area_new)
                                                        torque_mzrIO.Points.AddXY(startPointerNew - graphData.timeOffset, currentProgramStep.getGuiParameter("VALUE_M_MIN_IXLELIN").realValue, currentProgramStep.getGuiParameter("VALUE_M_MAX_IXLELIN").realValue);
                                                    else
                                                        torque_mzrIO.Points.AddXY(start_pointer_for_area_new - graphData.timeOffset, currentProgramStep.getGuiParameter("VALUE_M_MIN_IXLELIN").realValue, currentProgramStep.getGuiParameter("VALUE_M_MAX_IXLELIN").realValue);
                                                    torque_mzrIO.Points.AddXY(currentTorqueTime - graphData.timeOffset, currentProgramStep.getGuiParameter("VALUE_M_MIN_IXLELIN").realValue, currentProgramStep.getGuiParameter("VALUE_M_MAX_IXLELIN").realValue);
                                                    if (current_Used == true)
                                                        this.addRectangleAnnotation(this, torque_mzrIO.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_6"), System.Drawing.Color.DarkGreen, System.Drawing.ContentAlignment.BottomRight, 1);
                                                    else
                                                        this.addRectangleAnnotation(this, torque_mzrIO.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_6a"), System.Drawing.Color.DarkGreen, System.Drawing.ContentAlignment.BottomRight, 1);
                                                }
                                            }
                                            // MO draws the upper limit as a thin band from
                                            // VALUE_MO to 5% above it, for example 20 to 21. The
                                            // fill fades from clear to red. It runs from the later
                                            // of step start and recording start to the later of
                                            // Ttotal and Tis, both shifted by timeOffset.
                                            if (currentProgramStep.getGuiParameter("MO").numberValue == 1)
                                            {
                                                Series torque_upper = ChartControl.mainChart.Series["TorqueUpperLimit" + i];
                                                torque_upper.ChartType = SeriesChartType.Range;
                                                torque_upper.Color = System.Drawing.Color.FromArgb(0, 255, 0, 0);
                                                torque_upper.BackSecondaryColor = System.Drawing.Color.FromArgb(95, 255, 0, 0);
                                                torque_upper.BackGradientStyle = GradientStyle.TopBottom;
                                                torque_upper.IsXValueIndexed = false;
                                                torque_upper.IsVisibleInLegend = false;
                                                //second point extended equally by 5% of value
                                                double startPointTime = ((stepsList[i].getGuiParameter("START_POINTER").realValue >= start_pointer_for_area_new) ? stepsList[i].getGuiParameter("START_POINTER").realValue : start_pointer_for_area_new) - graphData.timeOffset;
                                                double endPointTime = ((stepsList[i].getGuiParameter("Ttotal").realValue >= stepsList[i].getGuiParameter("Tis").realValue) ? stepsList[i].getGuiParameter("Ttotal").realValue : stepsList[i].getGuiParameter("Tis").realValue) - graphData.timeOffset;
                                                if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                {
                                                    torque_upper.Points.AddXY(startPointTime, currentProgramStep.getGuiParameter("VALUE_MO").realValue, currentProgramStep.getGuiParameter("VALUE_MO").realValue + (currentProgramStep.getGuiParameter("VALUE_MO").realValue * 0.05));
                                                    torque_upper.Points.AddXY(endPointTime, currentProgramStep.getGuiParameter("VALUE_MO").realValue, currentProgramStep.getGuiParameter("VALUE_MO").realValue + (currentProgramStep.getGuiParameter("VALUE_MO").realValue * 0.05));
                                                    if (current_Used == true)
                                                        this.addRectangleAnnotation(this, torque_upper.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_7"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                    else
                                                        this.addRectangleAnnotation(this, torque_upper.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_7"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                }
                                                else
                                                {
                                                    torque_upper.Points.AddXY(startPointTime, currentProgramStep.getGuiParameter("VALUE_MO_IXLELIN").realValue, currentProgramStep.getGuiParameter("VALUE_MO_IXLELIN").realValue + (currentProgramStep.getGuiParameter("VALUE_MO_IXLELIN").realValue * 0.05));
                                                    torque_upper.Points.AddXY(endPointTime, currentProgramStep.getGuiParameter("VALUE_MO_IXLELIN").realValue, currentProgramStep.getGuiParameter("VALUE_MO_IXLELIN").realValue + (currentProgramStep.getGuiParameter("VALUE_MO_IXLELIN").realValue * 0.05));
                                                    if (current_Used == true)
                                                        this.addRectangleAnnotation(this, torque_upper.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_7"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                    else
                                                        this.addRectangleAnnotation(this, torque_upper.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_IXLELIN_7"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                }
                                            }
                                            // MU draws the lower limit band from VALUE_MU up by 5%
                                            // of VALUE_MO, so it has the same height as the upper
                                            // band: MU 10 with MO 20 spans 10 to 11. Its colours
                                            // are swapped compared with the upper band, so the
                                            // gradient runs the other way.
                                            if (currentProgramStep.getGuiParameter("MU").numberValue == 1)
                                            {

                                                Series torque_lower = ChartControl.mainChart.Series["TorqueLowerLimit" + i];
                                                torque_lower.ChartType = SeriesChartType.Range;
                                                torque_lower.BackSecondaryColor = System.Drawing.Color.FromArgb(0, 255, 0, 0);
                                                torque_lower.Color = System.Drawing.Color.FromArgb(95, 255, 0, 0);
                                                torque_lower.BackGradientStyle = GradientStyle.TopBottom;
                                                torque_lower.IsXValueIndexed = false;
                                                torque_lower.IsVisibleInLegend = false;
                                                //second point extended equally by 5% of value
                                                double startPointTime = ((stepsList[i].getGuiParameter("START_POINTER").realValue >= start_pointer_for_area_new) ? stepsList[i].getGuiParameter("START_POINTER").realValue : start_pointer_for_area_new) - graphData.timeOffset;
                                                double endPointTime = ((stepsList[i].getGuiParameter("Ttotal").realValue >= stepsList[i].getGuiParameter("Tis").realValue) ? stepsList[i].getGuiParameter("Ttotal").realValue : stepsList[i].getGuiParameter("Tis").realValue) - graphData.timeOffset;
                                                if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                {
                                                    torque_lower.Points.AddXY(startPointTime, currentProgramStep.getGuiParameter("VALUE_MU").realValue, currentProgramStep.getGuiParameter("VALUE_MU").realValue + (currentProgramStep.getGuiParameter("VALUE_MO").realValue * 0.05));
                                                    torque_lower.Points.AddXY(endPointTime, currentProgramStep.getGuiParameter("VALUE_MU").realValue, currentProgramStep.getGuiParameter("VALUE_MU").realValue + (currentProgramStep.getGuiParameter("VALUE_MO").realValue * 0.05));
                                                    if (current_Used == true)
                                                        this.addRectangleAnnotation(this, torque_lower.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_7a"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                    else
                                                        this.addRectangleAnnotation(this, torque_lower.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_7a"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                }
                                                else
                                                {
                                                    torque_lower.Points.AddXY(startPointTime, currentProgramStep.getGuiParameter("VALUE_MU_IXLELIN").realValue, currentProgramStep.getGuiParameter("VALUE_MU_IXLELIN").realValue + (currentProgramStep.getGuiParameter("VALUE_MO_IXLELIN").realValue * 0.05));
                                                    torque_lower.Points.AddXY(endPointTime, currentProgramStep.getGuiParameter("VALUE_MU_IXLELIN").realValue, currentProgramStep.getGuiParameter("VALUE_MU_IXLELIN").realValue + (currentProgramStep.getGuiParameter("VALUE_MO_IXLELIN").realValue * 0.05));
                                                    if (current_Used == true)
                                                        this.addRectangleAnnotation(this, torque_lower.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_7a"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                    else
                                                        this.addRectangleAnnotation(this, torque_lower.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_IXLELIN_7a"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                }
                                            }

                                            // MA draws the target as a dashed line at VALUE_MA,
                                            // from the clipped step start to Ttotal. The label
                                            // sits at the start point and the tooltip shows the
                                            // target value.
                                            if (currentProgramStep.getGuiParameter("MA").numberValue == 1)
                                            {
                                                Series mat = new Series("TorqueTarget" + i);
                                                ChartControl.mainChart.Series.Add(mat);
                                                mat.ChartType = SeriesChartType.Line;
                                                mat.BorderDashStyle = ChartDashStyle.Dash;
                                                mat.IsXValueIndexed = false;
                                                mat.IsVisibleInLegend = false;
                                                mat.ToolTip = currentProgramStep.getGuiParameter("VALUE_MA").realValue + " " + (string)App.mainWindow.FindResource("Force_Unit");
                                                mat.BorderWidth = 2;
                                                if (current_Used) mat.Color = System.Drawing.Color.FromArgb(this.CurrentPowerButton2.powerIsOkColor.A, this.CurrentPowerButton2.powerIsOkColor.R, this.CurrentPowerButton2.powerIsOkColor.G, this.CurrentPowerButton2.powerIsOkColor.B);
                                                else mat.Color = System.Drawing.Color.FromArgb(255, 255, 0, 0);
                                                double stepStartPointer = stepsList[i].getGuiParameter("START_POINTER").realValue;
                                                if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                {
                                                    if (stepStartPointer >= start_pointer_for_area_new)
                                                        mat.Points.AddXY(stepStartPointer - graphData.timeOffset, currentProgramStep.getGuiParameter("VALUE_MA").realValue);
                                                    else
                                                        mat.Points.AddXY(start_pointer_for_area_new - graphData.timeOffset, currentProgramStep.getGuiParameter("VALUE_MA").realValue);
                                                    mat.Points.AddXY(stepsList[i].getGuiParameter("Ttotal").realValue - graphData.timeOffset, currentProgramStep.getGuiParameter("VALUE_MA").realValue);
                                                    if (current_Used == true)
                                                        this.addRectangleAnnotation(this, mat.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_8"), mat.Color, System.Drawing.ContentAlignment.BottomLeft, 1);
                                                    else
                                                        this.addRectangleAnnotation(this, mat.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_8"), mat.Color, System.Drawing.ContentAlignment.BottomLeft, 1);
                                                }
                                                else
                                                {
                                                    if (stepStartPointer >= start_pointer_for_area_new)
                                                        mat.Points.AddXY(stepStartPointer - graphData.timeOffset, currentProgramStep.getGuiParameter("VALUE_MA_IXLELIN").realValue);
                                                    else
                                                        mat.Points.AddXY(start_pointer_for_area_new - graphData.timeOffset, currentProgramStep.getGuiParameter("VALUE_MA_IXLELIN").realValue);
                                                    mat.Points.AddXY(stepsList[i].getGuiParameter("Ttotal").realValue - graphData.timeOffset, currentProgramStep.getGuiParameter("VALUE_MA_IXLELIN").realValue);
                                                    if (current_Used == true)
                                                        this.addRectangleAnnotation(this, mat.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_8"), mat.Color, System.Drawing.ContentAlignment.BottomLeft, 1);
                                                    else
                                                        this.addRectangleAnnotation(this, mat.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_IXLELIN_8"), mat.Color, System.Drawing.ContentAlignment.BottomLeft, 1);
                                                }
                                            }



                                            //Friction (for DMZ and DZM)

                                            startPointerNew = stepsList[i].getGuiParameter("START_POINTER").realValue;
                                            // Both bounds return to the raw START_POINTER and
                                            // Ttotal, dropping the T_MIN and T_MAX narrowing. When
                                            // this force block ran, the angle window below uses
                                            // these reset values; when it did not, it uses the
                                            // narrowed ones.
                                            currentTorqueTime = stepsList[i].getGuiParameter("Ttotal").realValue;

                                            // With APPLY_FRICTION set, the raw force samples of
                                            // the step are drawn again with FRICTION_VALUE
                                            // subtracted. A marker for MI_MAX minus friction is
                                            // added as well.
                                            if (currentProgramStep.getGuiParameter("APPLY_FRICTION").numberValue == 1)
                                            {
                                                Series Series_friction = new Series("TorqueFriction" + i);
                                                ChartControl.mainChart.Series.Add(Series_friction);
                                                Series_friction.ChartType = SeriesChartType.Line;
                                                Series_friction.Color = System.Drawing.Color.LightSalmon;
                                                if (current_Used == true)
                                                {
                                                    Series_friction.ToolTip = "#VALY " + (string)App.mainWindow.FindResource("Current_Unit");
                                                    Series_friction.LegendText = (string)App.mainWindow.FindResource("Chart_Legend_Current_5");
                                                }
                                                else
                                                {
                                                    Series_friction.ToolTip = "#VALY " + (string)App.mainWindow.FindResource("Force_Unit");
                                                    Series_friction.LegendText = (string)App.mainWindow.FindResource("Chart_Legend_5");
                                                }

                                                // startTorqueTime is the step start in the integer
                                                // units of numberValue, clamped to the recording
                                                // start. Dividing by 1000.0 below turns 1500, for
                                                // example, into 1.5 on the X axis.
                                                int startTorqueTime = (((stepsList[i].getGuiParameter("START_POINTER").numberValue - dataStruct.getGuiParameter("START_POINTER").numberValue) < 0 ? dataStruct.getGuiParameter("START_POINTER").numberValue : stepsList[i].getGuiParameter("START_POINTER").numberValue));
                                                // The sample index is the distance from the
                                                // recording start in units of WRITE_RATIO, truncated
                                                // by integer division. Step start 1500, recording
                                                // start 1000 and WRITE_RATIO 10 give index 50. Steps
                                                // that start before the recording begin at index 0.
                                                int startTorqueCount = (stepsList[i].getGuiParameter("START_POINTER").numberValue - dataStruct.getGuiParameter("START_POINTER").numberValue) / dataStruct.getGuiParameter("WRITE_RATIO").numberValue;
                                                if (startTorqueCount <= 0)
                                                {
                                                    startTorqueCount = 0;
                                                }
                                                // The last index comes from Ttotal in the same way
                                                // and is capped at the last force sample, so the
                                                // loop stops at the end of the channel.
                                                int counterTorqueFriction = (stepsList[i].getGuiParameter("Ttotal").numberValue - dataStruct.getGuiParameter("START_POINTER").numberValue) / dataStruct.getGuiParameter("WRITE_RATIO").numberValue;
                                                if (counterTorqueFriction >= (((List<List<int>>)dataStruct.optionalData)[0]).Count)
                                                {
                                                    counterTorqueFriction = ((List<List<int>>)dataStruct.optionalData)[0].Count - 1;
                                                }
                                                for (int j = startTorqueCount; j <= counterTorqueFriction; j++)
                                                {
                                                    // Each raw force sample is divided by 100 and passed
                                                    // through Display.calculateDisplayTorque before
                                                    // FRICTION_VALUE is subtracted. X advances by
                                                    // WRITE_RATIO per sample.
                                                    Series_friction.Points.AddXY(((double)startTorqueTime / 1000.0), (Display.calculateDisplayTorque(forceList[j] / 100.0) - (stepsList[i].getGuiParameter("FRICTION_VALUE").realValue)));
                                                    startTorqueTime = startTorqueTime + dataStruct.getGuiParameter("WRITE_RATIO").numberValue;
                                                }
                                                Series mi_max1 = new Series("TorqueIsFriction" + i);
                                                ChartControl.mainChart.Series.Add(mi_max1);
                                                mi_max1.ChartType = SeriesChartType.Point;
                                                mi_max1.Color = System.Drawing.Color.FromArgb(255, 255, 255, 255);
                                                mi_max1.IsXValueIndexed = false;
                                                mi_max1.MarkerStyle = MarkerStyle.Circle;
                                                mi_max1.MarkerSize = 6;
                                                mi_max1.MarkerBorderColor = System.Drawing.Color.LightSalmon;
                                                mi_max1.MarkerBorderWidth = 2;
                                                // The friction marker plots MI_MAX minus
                                                // FRICTION_VALUE at Ttotal, and its callout shows
                                                // that same difference.
                                                mi_max1.Points.AddXY(stepsList[i].getGuiParameter("Ttotal").realValue, stepsList[i].getGuiParameter("MI_MAX").realValue - stepsList[i].getGuiParameter("FRICTION_VALUE").realValue);
                                                mi_max1.IsVisibleInLegend = false;
                                                if (current_Used == true)
                                                    this.addCalloutAnnotation(this, mi_max1.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_9") + " " + (stepsList[i].getGuiParameter("MI_MAX").realValue - (stepsList[i].getGuiParameter("FRICTION_VALUE").realValue)) + " " + (string)App.mainWindow.FindResource("Current_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                else
                                                    this.addCalloutAnnotation(this, mi_max1.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_9") + " " + (stepsList[i].getGuiParameter("MI_MAX").realValue - (stepsList[i].getGuiParameter("FRICTION_VALUE").realValue)) + " " + (string)App.mainWindow.FindResource("Force_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                            }

                                        }
                                        //winkel um die Drehmomentkurve herum
                                        if (this.AnglePowerButton.PowerIsOn == true)
                                        {
                                            // The angle window and the angle limits require the
                                            // angle curve to be on. The trace prints the W_MAX and
                                            // W_MIN flags that decide which of the two forms is
                                            // drawn.
                                            Trace.WriteLine(currentProgramStep.getGuiParameter("W_MAX").numberValue + " " + currentProgramStep.getGuiParameter("W_MIN").numberValue);
                                            // With both angle limits set, the green angle window
                                            // spans VALUE_W_MIN to VALUE_W_MAX on Y2, each added
                                            // to WSp and shifted by angleOffset. Limits 10 and 30
                                            // with WSp 100 and offset 90 give 20 to 40.
                                            if (currentProgramStep.getGuiParameter("W_MAX").numberValue == 1 && currentProgramStep.getGuiParameter("W_MIN").numberValue == 1 && currentTorqueTime >= startPointerNew)
                                            {
                                                Series angle_mzrIO = ChartControl.mainChart.Series["AngleIO" + i];
                                                angle_mzrIO.ChartType = SeriesChartType.Range;
                                                angle_mzrIO.Color = System.Drawing.Color.FromArgb(95, 0, 255, 127);
                                                angle_mzrIO.IsXValueIndexed = false;
                                                angle_mzrIO.YAxisType = AxisType.Secondary;
                                                angle_mzrIO.IsVisibleInLegend = false;
                                                angle_mzrIO.ToolTip = "IO";

                                                double mdzangleValue = stepsList[i].getGuiParameter("WSp").realValue;
                                                if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                {
                                                    if (startPointerNew >= start_pointer_for_area_new)
                                                        angle_mzrIO.Points.AddXY(startPointerNew - graphData.timeOffset, currentProgramStep.getGuiParameter("VALUE_W_MIN").realValue + mdzangleValue - graphData.angleOffset, currentProgramStep.getGuiParameter("VALUE_W_MAX").realValue + mdzangleValue - graphData.angleOffset);
                                                    else
                                                        angle_mzrIO.Points.AddXY(start_pointer_for_area_new - graphData.timeOffset, currentProgramStep.getGuiParameter("VALUE_W_MIN").realValue + mdzangleValue - graphData.angleOffset, currentProgramStep.getGuiParameter("VALUE_W_MAX").realValue + mdzangleValue - graphData.angleOffset);
                                                    angle_mzrIO.Points.AddXY(currentTorqueTime - graphData.timeOffset, currentProgramStep.getGuiParameter("VALUE_W_MIN").realValue + mdzangleValue - graphData.angleOffset, currentProgramStep.getGuiParameter("VALUE_W_MAX").realValue + mdzangleValue - graphData.angleOffset);
                                                    this.addRectangleAnnotation(this, angle_mzrIO.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_10"), System.Drawing.Color.DarkGreen, System.Drawing.ContentAlignment.BottomRight, 1);
                                                }
                                                else
                                                {
                                                    if (startPointerNew >= start_pointer_for_area_new)
                                                        angle_mzrIO.Points.AddXY(startPointerNew - graphData.timeOffset, currentProgramStep.getGuiParameter("VALUE_W_MIN_IXLELIN").realValue + mdzangleValue - graphData.angleOffset, currentProgramStep.getGuiParameter("VALUE_W_MAX_IXLELIN").realValue + mdzangleValue - graphData.angleOffset);
                                                    else
                                                        angle_mzrIO.Points.AddXY(start_pointer_for_area_new - graphData.timeOffset, currentProgramStep.getGuiParameter("VALUE_W_MIN_IXLELIN").realValue + mdzangleValue - graphData.angleOffset, currentProgramStep.getGuiParameter("VALUE_W_MAX_IXLELIN").realValue + mdzangleValue - graphData.angleOffset);
                                                    angle_mzrIO.Points.AddXY(currentTorqueTime - graphData.timeOffset, currentProgramStep.getGuiParameter("VALUE_W_MIN_IXLELIN").realValue + mdzangleValue - graphData.angleOffset, currentProgramStep.getGuiParameter("VALUE_W_MAX_IXLELIN").realValue + mdzangleValue - graphData.angleOffset);
                                                    this.addRectangleAnnotation(this, angle_mzrIO.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_IXLELIN_10"), System.Drawing.Color.DarkGreen, System.Drawing.ContentAlignment.BottomRight, 1);
                                                }
                                            }
                                            // The upper angle band appears only when the full
                                            // window is not drawn, that is, when W_MAX or W_MIN is
                                            // unset.
                                            if (currentProgramStep.getGuiParameter("WO").numberValue == 1)
                                            {
                                                if (currentProgramStep.getGuiParameter("W_MAX").numberValue != 1 || currentProgramStep.getGuiParameter("W_MIN").numberValue != 1)
                                                {
                                                    Series angle_upper = ChartControl.mainChart.Series["AngleUpperLimit" + i];
                                                    angle_upper.ChartType = SeriesChartType.Range;
                                                    angle_upper.YAxisType = AxisType.Secondary;
                                                    angle_upper.Color = System.Drawing.Color.FromArgb(0, 255, 0, 0);
                                                    angle_upper.BackSecondaryColor = System.Drawing.Color.FromArgb(95, 255, 0, 0);
                                                    angle_upper.BackGradientStyle = GradientStyle.TopBottom;
                                                    angle_upper.IsXValueIndexed = false;
                                                    angle_upper.IsVisibleInLegend = false;
                                                    double mdzangleOutValue = stepsList[i].getGuiParameter("WSp").realValue;
                                                    double stepStartPointer = stepsList[i].getGuiParameter("START_POINTER").realValue;
                                                    if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                    {
                                                        // The band runs from the limit plus WSp to 5% above
                                                        // that sum, each shifted by angleOffset. VALUE_WO
                                                        // 50, WSp 100 and offset 90 give 60 to 67.5.
                                                        double angleUpperLimit = currentProgramStep.getGuiParameter("VALUE_WO").realValue;
                                                        if (stepStartPointer >= start_pointer_for_area_new)
                                                            angle_upper.Points.AddXY(stepStartPointer - graphData.timeOffset, angleUpperLimit + mdzangleOutValue - graphData.angleOffset, ((angleUpperLimit + mdzangleOutValue)) * 1.05 - graphData.angleOffset);
                                                        else
                                                            angle_upper.Points.AddXY(start_pointer_for_area_new - graphData.timeOffset, angleUpperLimit + mdzangleOutValue - graphData.angleOffset, ((angleUpperLimit + mdzangleOutValue)) * 1.05 - graphData.angleOffset);
                                                        angle_upper.Points.AddXY(currentTorqueTime - graphData.timeOffset, angleUpperLimit + mdzangleOutValue - graphData.angleOffset, ((angleUpperLimit + mdzangleOutValue)) * 1.05 - graphData.angleOffset);
                                                        this.addRectangleAnnotation(this, angle_upper.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_11"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                    }
                                                    else
                                                    {
                                                        double angleUpperLimit = currentProgramStep.getGuiParameter("VALUE_WO_IXLELIN").realValue;
                                                        if (stepStartPointer >= start_pointer_for_area_new)
                                                            angle_upper.Points.AddXY(stepStartPointer - graphData.timeOffset, angleUpperLimit + mdzangleOutValue - graphData.angleOffset, ((angleUpperLimit + mdzangleOutValue)) * 1.05 - graphData.angleOffset);
                                                        else
                                                            angle_upper.Points.AddXY(start_pointer_for_area_new - graphData.timeOffset, angleUpperLimit + mdzangleOutValue - graphData.angleOffset, ((angleUpperLimit + mdzangleOutValue)) * 1.05 - graphData.angleOffset);
                                                        angle_upper.Points.AddXY(currentTorqueTime - graphData.timeOffset, angleUpperLimit + mdzangleOutValue - graphData.angleOffset, ((angleUpperLimit + mdzangleOutValue)) * 1.05 - graphData.angleOffset);
                                                        this.addRectangleAnnotation(this, angle_upper.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_IXLELIN_11"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                    }
                                                }
                                            }
                                            // WA draws the target angle as a dashed blue line on
                                            // Y2 at VALUE_WA plus WSp minus angleOffset, from the
                                            // clipped step start to Ttotal.
                                            if (currentProgramStep.getGuiParameter("WA").numberValue == 1)
                                            {
                                                Series angle_target = new Series("AngleTarget" + i);
                                                ChartControl.mainChart.Series.Add(angle_target);
                                                angle_target.ChartType = SeriesChartType.Line;
                                                angle_target.BorderDashStyle = ChartDashStyle.Dash;
                                                angle_target.Color = System.Drawing.Color.FromArgb(255, 0, 0, 255);
                                                angle_target.IsXValueIndexed = false;
                                                angle_target.BorderWidth = 2;
                                                angle_target.YAxisType = AxisType.Secondary;
                                                angle_target.IsVisibleInLegend = false;
                                                if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                    angle_target.ToolTip = currentProgramStep.getGuiParameter("VALUE_WA").realValue + " " + (string)App.mainWindow.FindResource("Angle_Unit");
                                                else
                                                    angle_target.ToolTip = currentProgramStep.getGuiParameter("VALUE_WA_IXLELIN").realValue + " " + (string)App.mainWindow.FindResource("Length_Unit");
                                                double mdzangleOutValue = stepsList[i].getGuiParameter("WSp").realValue;
                                                double stepStartPointer = stepsList[i].getGuiParameter("START_POINTER").realValue;
                                                double stepTotalTime = stepsList[i].getGuiParameter("Ttotal").realValue;
                                                if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                {
                                                    // VALUE_WA 40, WSp 100 and offset 90 put the line at
                                                    // 50.
                                                    double angleTarget = currentProgramStep.getGuiParameter("VALUE_WA").realValue;
                                                    if (stepStartPointer >= start_pointer_for_area_new)
                                                        angle_target.Points.AddXY(stepStartPointer - graphData.timeOffset, angleTarget + mdzangleOutValue - graphData.angleOffset);
                                                    else
                                                        angle_target.Points.AddXY(start_pointer_for_area_new - graphData.timeOffset, angleTarget + mdzangleOutValue - graphData.angleOffset);
                                                    angle_target.Points.AddXY(stepTotalTime - graphData.timeOffset, angleTarget + mdzangleOutValue - graphData.angleOffset);
                                                    this.addRectangleAnnotation(this, angle_target.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_12"), angle_target.Color, System.Drawing.ContentAlignment.BottomLeft, 1);
                                                }
                                                else
                                                {
                                                    double angleTarget = currentProgramStep.getGuiParameter("VALUE_WA_IXLELIN").realValue;
                                                    if (stepStartPointer >= start_pointer_for_area_new)
                                                        angle_target.Points.AddXY(stepStartPointer - graphData.timeOffset, angleTarget + mdzangleOutValue - graphData.angleOffset);
                                                    else
                                                        angle_target.Points.AddXY(start_pointer_for_area_new - graphData.timeOffset, angleTarget + mdzangleOutValue - graphData.angleOffset);
                                                    angle_target.Points.AddXY(stepTotalTime - graphData.timeOffset, angleTarget + mdzangleOutValue - graphData.angleOffset);
                                                    this.addRectangleAnnotation(this, angle_target.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_IXLELIN_12"), angle_target.Color, System.Drawing.ContentAlignment.BottomLeft, 1);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // In angle mode the same kinds of elements are placed at angles. Each
                            // step runs in its own try, so a failure in one step is logged and the
                            // loop continues with the next.
                            for (int i = 0; i < stepsList.Count; i++)
                            {
                                // In this branch startTorqueTimeDouble and endTorqueTimeDouble
                                // hold angles: the latter is the step's base angle WSp, the former
                                // base plus Wis. fisDouble and fieDouble bound the step's strip.
                                double startTorqueTimeDouble = 0;
                                double endTorqueTimeDouble = 0;

                                double fisDouble = 0;
                                double fieDouble = 0;
                                double tforderst = 0;
                                try
                                {
                                    int startTorqueTime = 0;

                                    int endTorqueTime = 0;
                                    if (startTorqueTime < 0) startTorqueTime = 0;
                                    if (endTorqueTime < 0) endTorqueTime = 0;
                                    // These reads need at least one recorded angle; with an empty
                                    // positionArray they throw and the step is skipped through the
                                    // catch. Both values are replaced a few lines further down.
                                    fisDouble = positionArray[startTorqueTime];
                                    fieDouble = positionArray[endTorqueTime];
                                    Trace.WriteLine("Wbegin: \t" + stepsList[i].getGuiParameter("Wbegin").realValue);
                                    Trace.WriteLine("WSp_ANA: \t" + stepsList[i].getGuiParameter("WSp_ANA").realValue);
                                    Trace.WriteLine("Wtotal: \t" + stepsList[i].getGuiParameter("Wtotal").realValue);
                                    // The strip runs from Wbegin to WSp_ANA, both shifted by
                                    // angleOffset. If WSp_ANA lies before Wbegin, Wtotal is used
                                    // as the end instead.
                                    fieDouble =  stepsList[i].getGuiParameter("WSp_ANA").realValue-graphData.angleOffset;
                                    fisDouble =  stepsList[i].getGuiParameter("Wbegin").realValue - graphData.angleOffset;

                                    if (fieDouble < fisDouble)
                                        fieDouble = stepsList[i].getGuiParameter("Wtotal").realValue - graphData.angleOffset;
                                    // The strip start is raised to the smallest calculated angle.
                                    // Wbegin 80 with offset 90 gives -10, but angleMin 85 gives
                                    // -5, so the strip starts at -5.
                                    tforderst = ((GraphCalculatedData)dataStruct.optionalDataGraph).angleMin- graphData.angleOffset;
                                    if (fisDouble < tforderst) fisDouble = tforderst;
                                    
                                    // WSp 100, offset 90 and Wis 30 give a base angle of 10 and an
                                    // end angle of 40.
                                    endTorqueTimeDouble = stepsList[i].getGuiParameter("WSp").realValue - graphData.angleOffset;
                                    startTorqueTimeDouble = stepsList[i].getGuiParameter("Wis").realValue + endTorqueTimeDouble;
                                    // A strip requires the step to end inside the recording.
                                    // Ttotal is checked with new_Chart and Tis without it, both as
                                    // times.
                                    if ((isNewChart ? stepsList[i].getGuiParameter("Ttotal").realValue : stepsList[i].getGuiParameter("Tis").realValue) >= start_pointer_for_area_new)
                                    {
                                        StripLine area = new StripLine();

                                        if (i % 2 == 0)
                                        {
                                            area.BackColor = System.Drawing.Color.FromArgb(80, 252, 180, 65);
                                        }
                                        else
                                        {
                                            area.BackColor = System.Drawing.Color.FromArgb(80, 170, 170, 213);
                                        }

                                        area.Interval = 0;
                                        // Position and width are angles here: fis -5 and fie 40
                                        // give a strip 45 wide starting at -5. Colours and label
                                        // follow the time-mode strips.
                                        area.IntervalOffset = fisDouble;
                                        area.StripWidth = fieDouble - fisDouble;
                                        area.Text = (string)App.mainWindow.FindResource("Chart_Area_Label_0") + " " + (stepsList[i].getGuiParameter("NUMBER").numberValue + 1);
                                        area.TextOrientation = TextOrientation.Horizontal;
                                        area.TextAlignment = System.Drawing.StringAlignment.Center;
                                        area.TextLineAlignment = System.Drawing.StringAlignment.Near;
                                        ChartControl.mainChart.ChartAreas[0].AxisX.StripLines.Add(area);

                                    }
                                    //Analyse Areas (drawn for all multi searail screws number 0)
                                    if (stepsList[i].getGuiParameter("MSp").realValue >= start_pointer_for_area_new)
                                    {
                                        StripLine area = new StripLine();
                                        // The analysis mark uses the same width formula as in time
                                        // mode, centred on the base angle. No offset is subtracted
                                        // because endTorqueTimeDouble already includes
                                        // angleOffset.
                                        int c = ((List<List<int>>)dataStruct.optionalData)[0].Count;
                                        area.BackColor = System.Drawing.Color.FromArgb(175, 0, 0, 255);
                                        area.Interval = 0;
                                        area.IntervalOffset = endTorqueTimeDouble - (0.00000025 * c);
                                        area.StripWidth = 0.0000005 * c;
                                        if (tool.toolType != TOOL_TYPE.IXLELIN)
                                        {
                                            if (current_Used == true)
                                            {
                                                area.Text = (string)App.mainWindow.FindResource("Chart_Area_Label_Current_1") ;
                                                area.ToolTip = (string)App.mainWindow.FindResource("Chart_Area_Tooltip_Current_0")+" "+ (i + 1); 
                                            }
                                            else
                                            {
                                                area.Text = (string)App.mainWindow.FindResource("Chart_Area_Label_1");
                                                area.ToolTip = (string)App.mainWindow.FindResource("Chart_Area_Tooltip_0") + " " + (i + 1);
                                            }
                                        }
                                        else
                                        {
                                            if (current_Used == true)
                                            {
                                                area.Text = (string)App.mainWindow.FindResource("Chart_Area_Label_Current_1");
                                                area.ToolTip = (string)App.mainWindow.FindResource("Chart_Area_Tooltip_Current_0")+" "+ (i + 1);
                                            }
                                            else
                                            {
                                                area.Text = (string)App.mainWindow.FindResource("Chart_Area_Label_RENRILOR_1");
                                                area.ToolTip = (string)App.mainWindow.FindResource("Chart_Area_Tooltip_RENRILOR_0") + " " + (i + 1);
                                            }
                                        }
                                            
                                        ChartControl.mainChart.ChartAreas[0].AxisX.StripLines.Add(area);
                                    }

                                    // Markers and windows again require Ttotal to reach the
                                    // recording start.
                                    if (stepsList[i].getGuiParameter("Ttotal").realValue >= start_pointer_for_area_new)
                                    {
                                        int currentListNumber;
                                        DataStruct currentProgramStep;

                                        if ((TorquePowerButton.PowerIsOn == true && current_Used == false) || (CurrentPowerButton2.PowerIsOn == true && current_Used == true))
                                        {
                                            if (dataStruct.dataStructName == "GRAPH")
                                            {
                                                Series mi_max = new Series("TorqueIs" + i);
                                                ChartControl.mainChart.Series.Add(mi_max);
                                                mi_max.ChartType = SeriesChartType.Point;
                                                mi_max.Color = System.Drawing.Color.FromArgb(255, 255, 255, 255);
                                                mi_max.IsXValueIndexed = false;
                                                mi_max.MarkerStyle = MarkerStyle.Circle;
                                                mi_max.MarkerSize = 6;
                                                if (current_Used) mi_max.MarkerBorderColor = System.Drawing.Color.FromArgb(this.CurrentPowerButton2.powerIsOkColor.A, this.CurrentPowerButton2.powerIsOkColor.R, this.CurrentPowerButton2.powerIsOkColor.G, this.CurrentPowerButton2.powerIsOkColor.B);
                                                else mi_max.MarkerBorderColor = System.Drawing.Color.FromArgb(255, 255, 0, 0);
                                                mi_max.MarkerBorderWidth = 2;
                                                // MI_MAX is placed at the end angle, base plus Wis.
                                                mi_max.Points.AddXY(startTorqueTimeDouble, stepsList[i].getGuiParameter("MI_MAX").realValue);
                                                mi_max.IsVisibleInLegend = false;

                                                if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                {
                                                    if (current_Used == true)
                                                        this.addCalloutAnnotation(this, mi_max.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_2a") + " " + stepsList[i].getGuiParameter("MI_MAX").realValue + " " + (string)App.mainWindow.FindResource("Current_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                    else
                                                        this.addCalloutAnnotation(this, mi_max.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_2a") + " " + stepsList[i].getGuiParameter("MI_MAX").realValue + " " + (string)App.mainWindow.FindResource("Force_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                }
                                                else
                                                {
                                                    if (current_Used == true)
                                                        this.addCalloutAnnotation(this, mi_max.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_2a") + " " + stepsList[i].getGuiParameter("MI_MAX").realValue + " " + (string)App.mainWindow.FindResource("Current_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                    else
                                                        this.addCalloutAnnotation(this, mi_max.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_RENRILOR_2a") + " " + stepsList[i].getGuiParameter("MI_MAX").realValue + " " + (string)App.mainWindow.FindResource("kForce_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                }

                                                //auf itis ausgerichtete prüfung
                                                if (stepsList[i].getGuiParameter("MSp").realValue >= start_pointer_for_area_new)
                                                {
                                                    // MS is placed at the base angle derived from WSp.
                                                    mi_max.Points.AddXY(endTorqueTimeDouble, stepsList[i].getGuiParameter("MS").realValue);

                                                    if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                    {
                                                        if (current_Used == true)
                                                            this.addCalloutAnnotation(this, mi_max.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_3") + " " + stepsList[i].getGuiParameter("MS").realValue + " " + (string)App.mainWindow.FindResource("Current_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                        else
                                                            this.addCalloutAnnotation(this, mi_max.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_3") + " " + stepsList[i].getGuiParameter("MS").realValue + " " + (string)App.mainWindow.FindResource("Force_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                    }
                                                    else
                                                    {
                                                        if (current_Used == true)
                                                            this.addCalloutAnnotation(this, mi_max.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_3") + " " + stepsList[i].getGuiParameter("MS").realValue + " " + (string)App.mainWindow.FindResource("Current_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                        else
                                                            this.addCalloutAnnotation(this, mi_max.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_RENRILOR_1") + " " + stepsList[i].getGuiParameter("MS").realValue + " " + (string)App.mainWindow.FindResource("kForce_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                    }
                                                }
                                                //always compare MI_MAX and MI_ABS_MAX to guarantee that MI_ABS_MAX is always shown in case that it is different from MI_MAX
                                                if (stepsList[i].getGuiParameter("WI_ANA").realValue >= start_pointer_for_area_new)
                                                {
                                                    if ((stepsList[i].getGuiParameter("MI_ABS_MAX").numberValue != stepsList[i].getGuiParameter("MI_MAX").numberValue
                                                            && stepsList[i].getGuiParameter("MI_ABS_MAX").InvariantCultureTextValue != "-327.67"))
                                                    {
                                                        // MI_ABS_MAX is placed at the base angle plus
                                                        // WI_DIG, under the same condition as in time mode.
                                                        mi_max.Points.AddXY(endTorqueTimeDouble + stepsList[i].getGuiParameter("WI_DIG").realValue, stepsList[i].getGuiParameter("MI_ABS_MAX").realValue);

                                                        if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                        {
                                                            if (current_Used == true)
                                                                this.addCalloutAnnotation(this, mi_max.Points.Last<DataPoint>(), (string)App.mainWindow.FindResource("Chart_Area_Label_Current_2") + " " + stepsList[i].getGuiParameter("MI_ABS_MAX").realValue + " " + (string)App.mainWindow.FindResource("Current_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                            else
                                                                this.addCalloutAnnotation(this, mi_max.Points.Last<DataPoint>(), (string)App.mainWindow.FindResource("Chart_Area_Label_2") + " " + stepsList[i].getGuiParameter("MI_ABS_MAX").realValue + " " + (string)App.mainWindow.FindResource("Force_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                        }
                                                        else
                                                        {
                                                            if (current_Used == true)
                                                                this.addCalloutAnnotation(this, mi_max.Points.Last<DataPoint>(), (string)App.mainWindow.FindResource("Chart_Area_Label_Current_2") + " " + stepsList[i].getGuiParameter("MI_ABS_MAX").realValue + " " + (string)App.mainWindow.FindResource("Current_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                            else
                                                                this.addCalloutAnnotation(this, mi_max.Points.Last<DataPoint>(), (string)App.mainWindow.FindResource("Chart_Area_Label_PRIV_2a") + " " + stepsList[i].getGuiParameter("MI_ABS_MAX").realValue + " " + (string)App.mainWindow.FindResource("kForce_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        // The program step record is fetched under the same
                                        // GRAPH_PROGSTEP key as in time mode.
                                        currentListNumber = stepsList[i].getGuiParameter("NUMBER").numberValue;
                                        currentProgramStep = (DataStruct)tool.dataStructsHash["GRAPH_PROGSTEP:" + progNr + ":" + currentListNumber];
                                        // IXLELIN changes the WSp scaling as in time mode, and
                                        // then traces its window values and WSp readings.
                                        if (tool.toolType == TOOL_TYPE.IXLELIN)
                                        {
                                            ((ToolNumberParameter)stepsList[i].getGuiParameter("WSp")).decPointPosition = 2;
                                            Trace.WriteLine("VALUE_W_MIN_IXLELIN: " + ((ToolNumberParameter)currentProgramStep.getGuiParameter("VALUE_W_MIN_IXLELIN")).realValue.ToString());
                                            Trace.WriteLine("VALUE_W_MAX_IXLELIN: " + ((ToolNumberParameter)currentProgramStep.getGuiParameter("VALUE_W_MAX_IXLELIN")).realValue.ToString());
                                            Trace.WriteLine("WSp: " + ((ToolNumberParameter)stepsList[i].getGuiParameter("WSp")).realValue.ToString());
                                            Trace.WriteLine("VALUE_WO_IXLELIN: " + ((ToolNumberParameter)currentProgramStep.getGuiParameter("VALUE_WO_IXLELIN")).realValue.ToString());
                                            Trace.WriteLine("VALUE_WA_IXLELIN: " + ((ToolNumberParameter)currentProgramStep.getGuiParameter("VALUE_WA_IXLELIN")).realValue.ToString());
                                            Trace.WriteLine("WSp_ANA: " + ((ToolNumberParameter)stepsList[i].getGuiParameter("WSp_ANA")).realValue.ToString());
                                        }
                                        double windowAngleMin;
                                        double windowAngleMax;
                                        double windowTorqueMin;
                                        double windowTorqueMax;

                                        // The four window limits are read once here, from the
                                        // _IXLELIN names for IXLELIN and the plain names
                                        // otherwise.
                                        if (tool.toolType != TOOL_TYPE.IXLELIN)
                                        {
                                            windowAngleMin = currentProgramStep.getGuiParameter("VALUE_W_MIN").realValue;
                                            windowAngleMax = currentProgramStep.getGuiParameter("VALUE_W_MAX").realValue;
                                            windowTorqueMin = currentProgramStep.getGuiParameter("VALUE_M_MIN").realValue;
                                            windowTorqueMax = currentProgramStep.getGuiParameter("VALUE_M_MAX").realValue;
                                        }
                                        else
                                        {
                                            windowAngleMin = currentProgramStep.getGuiParameter("VALUE_W_MIN_IXLELIN").realValue;
                                            windowAngleMax = currentProgramStep.getGuiParameter("VALUE_W_MAX_IXLELIN").realValue;
                                            windowTorqueMin = currentProgramStep.getGuiParameter("VALUE_M_MIN_IXLELIN").realValue;
                                            windowTorqueMax = currentProgramStep.getGuiParameter("VALUE_M_MAX_IXLELIN").realValue;
                                        }
                                        // The window end is kept within 1.2 times the largest
                                        // calculated angle. With angleMax 200 the limit is 240;
                                        // base 10 with VALUE_W_MAX 250 would end at 260, so
                                        // windowAngleMax becomes 230. It is then raised to 0 if
                                        // negative and to windowAngleMin if smaller.
                                        if ((windowAngleMax + endTorqueTimeDouble) > (((GraphCalculatedData)dataStruct.optionalDataGraph).angleMax * 1.2))
                                        {
                                            windowAngleMax = ((GraphCalculatedData)dataStruct.optionalDataGraph).angleMax * 1.2 - endTorqueTimeDouble;
                                            if (windowAngleMax < 0) windowAngleMax = 0;
                                            if (windowAngleMax < windowAngleMin) windowAngleMax = windowAngleMin;
                                        }

                                        // The bounds for the checks below are the step's raw
                                        // START_POINTER and Ttotal; no time limits are applied in
                                        // this mode.
                                        if (currentProgramStep != null)
                                        {
                                            double startPointerNew = stepsList[i].getGuiParameter("START_POINTER").realValue;
                                            double currentTorqueTime = stepsList[i].getGuiParameter("Ttotal").realValue;
                                            if ((this.TorquePowerButton.PowerIsOn == true && current_Used == false) || (CurrentPowerButton2.PowerIsOn == true && current_Used == true))
                                            {
                                                // Ticking IxleLinTorqBeeSetupCheckBox leaves out the
                                                // force window and the angle window. The limit
                                                // bands, target and friction curve still draw.
                                                if (IxleLinTorqBeeSetupCheckBox.IsChecked != true && currentProgramStep.getGuiParameter("M_MAX").numberValue == 1 && currentProgramStep.getGuiParameter("M_MIN").numberValue == 1 && currentTorqueTime >= startPointerNew)
                                                {
                                                    Series torque_mzrIO = ChartControl.mainChart.Series["TorqueIO" + i];
                                                    torque_mzrIO.ChartType = SeriesChartType.Range;
                                                    torque_mzrIO.Color = System.Drawing.Color.FromArgb(95, 0, 255, 127);
                                                    torque_mzrIO.IsXValueIndexed = false;
                                                    torque_mzrIO.IsVisibleInLegend = false;

                                                    // When angle limits are also set, the force window
                                                    // becomes an area in angle and force: from base +
                                                    // VALUE_W_MIN to base + VALUE_W_MAX, and from
                                                    // VALUE_M_MIN to VALUE_M_MAX. Nothing is added when
                                                    // the two angle limits are equal.
                                                    if (currentProgramStep.getGuiParameter("W_MAX").numberValue == 1 && currentProgramStep.getGuiParameter("W_MIN").numberValue == 1)
                                                    {
                                                        if (windowAngleMin != windowAngleMax)
                                                        {
                                                            double angleBase = endTorqueTimeDouble;
                                                            // The third point repeats the right edge with zero
                                                            // height, max to max. Base 10, angle limits 20 and
                                                            // 50 and force 5 to 8 give points at 30 and 60.
                                                            torque_mzrIO.Points.AddXY(windowAngleMin + angleBase, windowTorqueMin, windowTorqueMax);
                                                            torque_mzrIO.Points.AddXY(windowAngleMax + angleBase, windowTorqueMin, windowTorqueMax);
                                                            torque_mzrIO.Points.AddXY(windowAngleMax + angleBase, windowTorqueMax, windowTorqueMax);
                                                            string angleMinText;
                                                            string angleMaxText;
                                                            string torqueMinText;
                                                            string torqueMaxText;
                                                            if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                            {
                                                                angleMinText = currentProgramStep.getGuiParameter("VALUE_W_MIN").textValue + " " + (string)App.mainWindow.FindResource("Angle_Unit");
                                                                angleMaxText = currentProgramStep.getGuiParameter("VALUE_W_MAX").textValue + " " + (string)App.mainWindow.FindResource("Angle_Unit");
                                                                if (current_Used == true)
                                                                {
                                                                    torqueMinText = currentProgramStep.getGuiParameter("VALUE_M_MIN").textValue + " " + (string)App.mainWindow.FindResource("Current_Unit");
                                                                    torqueMaxText = currentProgramStep.getGuiParameter("VALUE_M_MAX").textValue + " " + (string)App.mainWindow.FindResource("Current_Unit");
                                                                }
                                                                else
                                                                {
                                                                    torqueMinText = currentProgramStep.getGuiParameter("VALUE_M_MIN").textValue + " " + (string)App.mainWindow.FindResource("Force_Unit");
                                                                    torqueMaxText = currentProgramStep.getGuiParameter("VALUE_M_MAX").textValue + " " + (string)App.mainWindow.FindResource("Force_Unit");
                                                                }
                                                            }
                                                            else
                                                            {
                                                                angleMinText = currentProgramStep.getGuiParameter("VALUE_W_MIN_IXLELIN").textValue + " " + (string)App.mainWindow.FindResource("Length_Unit");
                                                                angleMaxText = currentProgramStep.getGuiParameter("VALUE_W_MAX_IXLELIN").textValue + " " + (string)App.mainWindow.FindResource("Length_Unit");
                                                                if (current_Used == true)
                                                                {
                                                                    torqueMinText = currentProgramStep.getGuiParameter("VALUE_M_MIN_IXLELIN").textValue + " " + (string)App.mainWindow.FindResource("Current_Unit");
                                                                    torqueMaxText = currentProgramStep.getGuiParameter("VALUE_M_MAX_IXLELIN").textValue + " " + (string)App.mainWindow.FindResource("Current_Unit");
                                                                }
                                                                else
                                                                {
                                                                    torqueMinText = currentProgramStep.getGuiParameter("VALUE_M_MIN_IXLELIN").textValue + " " + (string)App.mainWindow.FindResource("kForce_Unit");
                                                                    torqueMaxText = currentProgramStep.getGuiParameter("VALUE_M_MAX_IXLELIN").textValue + " " + (string)App.mainWindow.FindResource("kForce_Unit");
                                                                }
                                                            }
                                                            // Four callouts label the window edges: angle min at
                                                            // the left point, angle max and force min at the
                                                            // right point, and force max at the zero-height
                                                            // point.
                                                            addCalloutAnnotation(this, torque_mzrIO.Points[0], angleMinText, System.Drawing.ContentAlignment.TopRight);
                                                            addCalloutAnnotation(this, torque_mzrIO.Points[1], angleMaxText, System.Drawing.ContentAlignment.BottomLeft);
                                                            addCalloutAnnotation(this, torque_mzrIO.Points[1], torqueMinText, System.Drawing.ContentAlignment.BottomLeft);
                                                            addCalloutAnnotation(this, torque_mzrIO.Points[2], torqueMaxText, System.Drawing.ContentAlignment.TopLeft);
                                                        }
                                                    }
                                                    else if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                    {
                                                        torque_mzrIO.Points.AddXY(fisDouble, currentProgramStep.getGuiParameter("VALUE_M_MIN").realValue, currentProgramStep.getGuiParameter("VALUE_M_MAX").realValue);
                                                        torque_mzrIO.Points.AddXY(startTorqueTimeDouble, currentProgramStep.getGuiParameter("VALUE_M_MIN").realValue, currentProgramStep.getGuiParameter("VALUE_M_MAX").realValue);
                                                    }
                                                    else
                                                    {
                                                        torque_mzrIO.Points.AddXY(fisDouble, currentProgramStep.getGuiParameter("VALUE_M_MIN_IXLELIN").realValue, currentProgramStep.getGuiParameter("VALUE_M_MAX_IXLELIN").realValue);
                                                        torque_mzrIO.Points.AddXY(startTorqueTimeDouble, currentProgramStep.getGuiParameter("VALUE_M_MIN_IXLELIN").realValue, currentProgramStep.getGuiParameter("VALUE_M_MAX_IXLELIN").realValue);
                                                    }

                                                    // The window label is anchored at the second point.
                                                    if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                    {
                                                        if (current_Used == true)
                                                            this.addRectangleAnnotation(this, torque_mzrIO.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_6"), System.Drawing.Color.DarkGreen, System.Drawing.ContentAlignment.BottomRight, 1);
                                                        else
                                                            this.addRectangleAnnotation(this, torque_mzrIO.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_6"), System.Drawing.Color.DarkGreen, System.Drawing.ContentAlignment.BottomRight, 1);
                                                    }
                                                    else
                                                    {
                                                        if (current_Used == true)
                                                            this.addRectangleAnnotation(this, torque_mzrIO.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_6"), System.Drawing.Color.DarkGreen, System.Drawing.ContentAlignment.BottomRight, 1);
                                                        else
                                                            this.addRectangleAnnotation(this, torque_mzrIO.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_6a"), System.Drawing.Color.DarkGreen, System.Drawing.ContentAlignment.BottomRight, 1);
                                                    }
                                                }
                                                // In angle mode the upper limit band spans from fis
                                                // to the end angle, with height from VALUE_MO to 5%
                                                // above it.
                                                if (currentProgramStep.getGuiParameter("MO").numberValue == 1)
                                                {
                                                    Series torque_upper = ChartControl.mainChart.Series["TorqueUpperLimit" + i];
                                                    torque_upper.ChartType = SeriesChartType.Range;
                                                    torque_upper.Color = System.Drawing.Color.FromArgb(0, 255, 0, 0);
                                                    torque_upper.BackSecondaryColor = System.Drawing.Color.FromArgb(95, 255, 0, 0);
                                                    torque_upper.BackGradientStyle = GradientStyle.TopBottom;
                                                    torque_upper.IsXValueIndexed = false;
                                                    torque_upper.IsVisibleInLegend = false;
                                                    //second point extended equally by 5% of value
                                                    if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                    {
                                                        torque_upper.Points.AddXY(fisDouble, currentProgramStep.getGuiParameter("VALUE_MO").realValue, currentProgramStep.getGuiParameter("VALUE_MO").realValue + (currentProgramStep.getGuiParameter("VALUE_MO").realValue * 0.05));
                                                        torque_upper.Points.AddXY(startTorqueTimeDouble, currentProgramStep.getGuiParameter("VALUE_MO").realValue, currentProgramStep.getGuiParameter("VALUE_MO").realValue + (currentProgramStep.getGuiParameter("VALUE_MO").realValue * 0.05));
                                                        if (current_Used == true)
                                                            this.addRectangleAnnotation(this, torque_upper.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_7"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                        else
                                                            this.addRectangleAnnotation(this, torque_upper.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_7"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                    }
                                                    else
                                                    {
                                                        torque_upper.Points.AddXY(fisDouble, currentProgramStep.getGuiParameter("VALUE_MO_IXLELIN").realValue, currentProgramStep.getGuiParameter("VALUE_MO_IXLELIN").realValue + (currentProgramStep.getGuiParameter("VALUE_MO_IXLELIN").realValue * 0.05));
                                                        torque_upper.Points.AddXY(startTorqueTimeDouble, currentProgramStep.getGuiParameter("VALUE_MO_IXLELIN").realValue, currentProgramStep.getGuiParameter("VALUE_MO_IXLELIN").realValue + (currentProgramStep.getGuiParameter("VALUE_MO_IXLELIN").realValue * 0.05));
                                                        if (current_Used == true)
                                                            this.addRectangleAnnotation(this, torque_upper.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_7"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                        else
                                                            this.addRectangleAnnotation(this, torque_upper.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_IXLELIN_7"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                    }
                                                }
                                                if (currentProgramStep.getGuiParameter("MU").numberValue == 1)
                                                {
                                                    Series torque_lower = ChartControl.mainChart.Series["TorqueLowerLimit" + i];
                                                    torque_lower.ChartType = SeriesChartType.Range;
                                                    torque_lower.BackSecondaryColor = System.Drawing.Color.FromArgb(0, 255, 0, 0);
                                                    torque_lower.Color = System.Drawing.Color.FromArgb(95, 255, 0, 0);
                                                    torque_lower.BackGradientStyle = GradientStyle.TopBottom;
                                                    torque_lower.IsXValueIndexed = false;
                                                    torque_lower.IsVisibleInLegend = false;
                                                    //second point extended equally by 5% of value
                                                    double startPointTime = Math.Max(fisDouble, endTorqueTimeDouble);
                                                    double endPointTime = Math.Max(fieDouble, startTorqueTimeDouble);
                                                    if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                    {
                                                        torque_lower.Points.AddXY(startPointTime, currentProgramStep.getGuiParameter("VALUE_MU").realValue, currentProgramStep.getGuiParameter("VALUE_MU").realValue + (currentProgramStep.getGuiParameter("VALUE_MO").realValue * 0.05));
                                                        torque_lower.Points.AddXY(endPointTime, currentProgramStep.getGuiParameter("VALUE_MU").realValue, currentProgramStep.getGuiParameter("VALUE_MU").realValue + (currentProgramStep.getGuiParameter("VALUE_MO").realValue * 0.05));
                                                        if (current_Used == true)
                                                            this.addRectangleAnnotation(this, torque_lower.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_7a"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                        else
                                                            this.addRectangleAnnotation(this, torque_lower.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_7a"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                    }
                                                    else
                                                    {
                                                        torque_lower.Points.AddXY(startPointTime, currentProgramStep.getGuiParameter("VALUE_MU_IXLELIN").realValue, currentProgramStep.getGuiParameter("VALUE_MU_IXLELIN").realValue + (currentProgramStep.getGuiParameter("VALUE_MO_IXLELIN").realValue * 0.05));
                                                        torque_lower.Points.AddXY(endPointTime, currentProgramStep.getGuiParameter("VALUE_MU_IXLELIN").realValue, currentProgramStep.getGuiParameter("VALUE_MU_IXLELIN").realValue + (currentProgramStep.getGuiParameter("VALUE_MO_IXLELIN").realValue * 0.05));
                                                        if (current_Used == true)
                                                            this.addRectangleAnnotation(this, torque_lower.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_7a"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                        else
                                                            this.addRectangleAnnotation(this, torque_lower.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_IXLELIN_7a"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                    }
                                                }

                                                // The target force is drawn as a dashed line from
                                                // fis to the end angle, labelled at its start.
                                                if (currentProgramStep.getGuiParameter("MA").numberValue == 1)
                                                {
                                                    Series mat = new Series("TorqueTarget" + i);
                                                    ChartControl.mainChart.Series.Add(mat);
                                                    mat.ChartType = SeriesChartType.Line;
                                                    mat.BorderDashStyle = ChartDashStyle.Dash;
                                                    mat.IsXValueIndexed = false;
                                                    mat.IsVisibleInLegend = false;
                                                    mat.BorderWidth = 2;
                                                    if (current_Used) mat.Color = System.Drawing.Color.FromArgb(this.CurrentPowerButton2.powerIsOkColor.A, this.CurrentPowerButton2.powerIsOkColor.R, this.CurrentPowerButton2.powerIsOkColor.G, this.CurrentPowerButton2.powerIsOkColor.B);
                                                    else mat.Color = System.Drawing.Color.FromArgb(255, 255, 0, 0);
                                                    if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                    {
                                                        mat.ToolTip = currentProgramStep.getGuiParameter("VALUE_MA").realValue + " " + (string)App.mainWindow.FindResource("Force_Unit");
                                                        mat.Points.AddXY(fisDouble, currentProgramStep.getGuiParameter("VALUE_MA").realValue);
                                                        mat.Points.AddXY(startTorqueTimeDouble, currentProgramStep.getGuiParameter("VALUE_MA").realValue);
                                                        if (current_Used == true)
                                                            this.addRectangleAnnotation(this, mat.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_8"), mat.Color, System.Drawing.ContentAlignment.BottomLeft, 1);
                                                        else
                                                            this.addRectangleAnnotation(this, mat.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_8"), mat.Color, System.Drawing.ContentAlignment.BottomLeft, 1);
                                                    }
                                                    else
                                                    {
                                                        mat.ToolTip = currentProgramStep.getGuiParameter("VALUE_MA_IXLELIN").realValue + " " + (string)App.mainWindow.FindResource("Force_Unit");
                                                        mat.Points.AddXY(fisDouble, currentProgramStep.getGuiParameter("VALUE_MA_IXLELIN").realValue);
                                                        mat.Points.AddXY(startTorqueTimeDouble, currentProgramStep.getGuiParameter("VALUE_MA_IXLELIN").realValue);
                                                        if (current_Used == true)
                                                            this.addRectangleAnnotation(this, mat.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_8"), mat.Color, System.Drawing.ContentAlignment.BottomLeft, 1);
                                                        else
                                                            this.addRectangleAnnotation(this, mat.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_IXLELIN_8"), mat.Color, System.Drawing.ContentAlignment.BottomLeft, 1);
                                                    }
                                                }


                                                //Friction (for DMZ and DZM)
                                                startPointerNew = stepsList[i].getGuiParameter("START_POINTER").realValue;
                                                currentTorqueTime = stepsList[i].getGuiParameter("Ttotal").realValue;
                                                if (currentProgramStep.getGuiParameter("APPLY_FRICTION").numberValue == 1)
                                                {
                                                    Series Series_friction = new Series("TorqueFriction" + i);
                                                    ChartControl.mainChart.Series.Add(Series_friction);
                                                    Series_friction.ChartType = SeriesChartType.Line;
                                                    Series_friction.Color = System.Drawing.Color.LightSalmon;
                                                    if (current_Used == true)
                                                    {
                                                        Series_friction.ToolTip = "#VALY " + (string)App.mainWindow.FindResource("Current_Unit");
                                                        Series_friction.LegendText = (string)App.mainWindow.FindResource("Chart_Legend_Current_5");
                                                    }
                                                    else
                                                    {
                                                        Series_friction.ToolTip = "#VALY " + (string)App.mainWindow.FindResource("Force_Unit");
                                                        Series_friction.LegendText = (string)App.mainWindow.FindResource("Chart_Legend_5");
                                                    }

                                                    // The index range is computed as in time mode. The
                                                    // loop runs only when the end index is not negative,
                                                    // and each X is the recorded angle for that sample
                                                    // from positionArray.
                                                    int startTorqueCount = (stepsList[i].getGuiParameter("START_POINTER").numberValue - dataStruct.getGuiParameter("START_POINTER").numberValue) / dataStruct.getGuiParameter("WRITE_RATIO").numberValue; ;
                                                    if (startTorqueCount <= 0)
                                                    {
                                                        startTorqueCount = 0;
                                                    }
                                                    int counterTorqueFriction = (stepsList[i].getGuiParameter("Ttotal").numberValue - dataStruct.getGuiParameter("START_POINTER").numberValue) / dataStruct.getGuiParameter("WRITE_RATIO").numberValue;

                                                    if (counterTorqueFriction >= 0)
                                                    {
                                                        for (int j = startTorqueCount; j <= counterTorqueFriction; j++)
                                                        {
                                                            Series_friction.Points.AddXY(positionArray[j], (Display.calculateDisplayTorque(forceList[j] / 100.0) - stepsList[i].getGuiParameter("FRICTION_VALUE").realValue));
                                                        }

                                                        Series mi_max1 = new Series("TorqueIsFriction" + i);
                                                        ChartControl.mainChart.Series.Add(mi_max1);
                                                        mi_max1.ChartType = SeriesChartType.Point;
                                                        mi_max1.Color = System.Drawing.Color.FromArgb(255, 255, 255, 255);
                                                        mi_max1.IsXValueIndexed = false;
                                                        mi_max1.MarkerStyle = MarkerStyle.Circle;
                                                        mi_max1.MarkerSize = 6;
                                                        mi_max1.MarkerBorderColor = System.Drawing.Color.LightSalmon;
                                                        mi_max1.MarkerBorderWidth = 2;
                                                        // The friction marker sits at
                                                        // positionArray[endTorqueTime], and endTorqueTime
                                                        // was set to 0 at the start of this step's try.
                                                        mi_max1.Points.AddXY(positionArray[endTorqueTime], stepsList[i].getGuiParameter("MI_MAX").realValue - stepsList[i].getGuiParameter("FRICTION_VALUE").realValue);
                                                        mi_max1.IsVisibleInLegend = false;
                                                        if (current_Used == true)
                                                            this.addCalloutAnnotation(this, mi_max1.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_Current_9") + " " + (stepsList[i].getGuiParameter("MI_MAX").realValue - stepsList[i].getGuiParameter("FRICTION_VALUE").realValue) + " " + (string)App.mainWindow.FindResource("Current_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                        else
                                                            this.addCalloutAnnotation(this, mi_max1.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_9") + " " + (stepsList[i].getGuiParameter("MI_MAX").realValue - stepsList[i].getGuiParameter("FRICTION_VALUE").realValue) + " " + (string)App.mainWindow.FindResource("Force_Unit"), System.Drawing.ContentAlignment.BottomRight);
                                                    }
                                                }
                                            }
                                            //winkel um die Drehmomentkurve herum
                                            if (IxleLinTorqBeeSetupCheckBox.IsChecked != true && currentProgramStep.getGuiParameter("W_MAX").numberValue == 1 && currentProgramStep.getGuiParameter("W_MIN").numberValue == 1 && currentTorqueTime >= startPointerNew && windowAngleMin != windowAngleMax)
                                            {
                                                Series angle_mzrIO = ChartControl.mainChart.Series["AngleIO" + i];
                                                angle_mzrIO.ChartType = SeriesChartType.Range;
                                                angle_mzrIO.Color = System.Drawing.Color.FromArgb(95, 0, 255, 127);
                                                angle_mzrIO.IsXValueIndexed = false;
                                                // The pre-created "AngleIO" series is moved to the
                                                // primary axis for this mode.
                                                angle_mzrIO.YAxisType = AxisType.Primary;
                                                angle_mzrIO.IsVisibleInLegend = false;
                                                double angleBase = endTorqueTimeDouble;

                                                if (currentProgramStep.getGuiParameter("M_MAX").numberValue == 1 && currentProgramStep.getGuiParameter("M_MIN").numberValue == 1)
                                                {
                                                    // A start left of the first recorded angle is
                                                    // clipped to positionArray[0].
                                                    if (windowAngleMin + angleBase >= positionArray[0])
                                                    {
                                                        angle_mzrIO.Points.AddXY(windowAngleMin + angleBase, windowTorqueMin, windowTorqueMax);
                                                    }
                                                    else
                                                    {
                                                        angle_mzrIO.Points.AddXY(positionArray[0], windowTorqueMin, windowTorqueMax);
                                                    }
                                                    angle_mzrIO.Points.AddXY(windowAngleMax + angleBase, windowTorqueMin, windowTorqueMax);
                                                }
                                                else
                                                {
                                                    // Without force limits the window spans force 0 up
                                                    // to the step's MI_MAX.
                                                    if (windowAngleMin + angleBase >= positionArray[0])
                                                    {
                                                        angle_mzrIO.Points.AddXY(windowAngleMin + angleBase, 0, stepsList[i].getGuiParameter("MI_MAX").realValue);
                                                    }
                                                    else
                                                    {
                                                        angle_mzrIO.Points.AddXY(positionArray[0], 0, stepsList[i].getGuiParameter("MI_MAX").realValue);
                                                    }
                                                    angle_mzrIO.Points.AddXY(windowAngleMax + angleBase, 0, stepsList[i].getGuiParameter("MI_MAX").realValue);
                                                }
                                                // The label is anchored at the window's first point.
                                                if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                    this.addRectangleAnnotation(this, angle_mzrIO.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_10"), System.Drawing.Color.DarkGreen, System.Drawing.ContentAlignment.BottomLeft, 0);
                                                else
                                                    this.addRectangleAnnotation(this, angle_mzrIO.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_IXLELIN_10"), System.Drawing.Color.DarkGreen, System.Drawing.ContentAlignment.BottomLeft, 0);
                                            }
                                            Trace.WriteLine("WO: " + currentProgramStep.getGuiParameter("WO").numberValue);
                                            Trace.WriteLine("W_MAX: " + currentProgramStep.getGuiParameter("W_MAX").numberValue);
                                            Trace.WriteLine("W_MIN: " + currentProgramStep.getGuiParameter("W_MIN").numberValue);
                                            // In angle mode the upper angle limit is a vertical
                                            // band from VALUE_WO plus base to 5% beyond, force 0
                                            // to MI_MAX, fading left to right. VALUE_WO 50 with
                                            // base 10 gives 60 to 63.
                                            if (currentProgramStep.getGuiParameter("WO").numberValue == 1)
                                            {
                                                if (currentProgramStep.getGuiParameter("W_MAX").numberValue != 1 || currentProgramStep.getGuiParameter("W_MIN").numberValue != 1)
                                                {
                                                    Series angle_upper = ChartControl.mainChart.Series["AngleUpperLimit" + i];
                                                    angle_upper.ChartType = SeriesChartType.Range;
                                                    angle_upper.YAxisType = AxisType.Primary;
                                                    angle_upper.Color = System.Drawing.Color.FromArgb(95, 255, 0, 0);
                                                    angle_upper.BackSecondaryColor = System.Drawing.Color.FromArgb(0, 255, 0, 0);
                                                    angle_upper.BackGradientStyle = GradientStyle.LeftRight;
                                                    angle_upper.IsXValueIndexed = false;
                                                    angle_upper.IsVisibleInLegend = false;
                                                    if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                    {
                                                        double angleUpperLimit = currentProgramStep.getGuiParameter("VALUE_WO").realValue;
                                                        double angleBase = endTorqueTimeDouble;
                                                        if (angleUpperLimit + angleBase >= positionArray[0])
                                                        {
                                                            angle_upper.Points.AddXY(angleUpperLimit + angleBase, 0, stepsList[i].getGuiParameter("MI_MAX").realValue);
                                                        }
                                                        else
                                                        {
                                                            // The object array form passes the same two Y
                                                            // values, 0 and MI_MAX.
                                                            angle_upper.Points.AddXY(positionArray[0], new object[] { 0, stepsList[i].getGuiParameter("MI_MAX").realValue });
                                                        }
                                                        angle_upper.Points.AddXY((angleUpperLimit + angleBase) * 1.05, 0, stepsList[i].getGuiParameter("MI_MAX").realValue);
                                                        this.addRectangleAnnotation(this, angle_upper.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_11"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                    }
                                                    else
                                                    {
                                                        double angleUpperLimit = currentProgramStep.getGuiParameter("VALUE_WO_IXLELIN").realValue;
                                                        double angleBase = endTorqueTimeDouble;
                                                        // This IXLELIN branch tests the edge using VALUE_WO,
                                                        // while the point it places uses VALUE_WO_IXLELIN.
                                                        if (currentProgramStep.getGuiParameter("VALUE_WO").realValue + angleBase >= positionArray[0])
                                                        {
                                                            angle_upper.Points.AddXY(angleUpperLimit + angleBase, 0, stepsList[i].getGuiParameter("MI_MAX").realValue);
                                                        }
                                                        else
                                                        {
                                                            angle_upper.Points.AddXY(positionArray[0], new object[] { 0, stepsList[i].getGuiParameter("MI_MAX").realValue });
                                                        }
                                                        angle_upper.Points.AddXY((angleUpperLimit + angleBase) * 1.05  , 0, stepsList[i].getGuiParameter("MI_MAX").realValue);
                                                        this.addRectangleAnnotation(this, angle_upper.Points[1], (string)App.mainWindow.FindResource("Chart_Area_Label_IXLELIN_11"), System.Drawing.Color.DarkRed, System.Drawing.ContentAlignment.BottomRight, 1);
                                                    }
                                                }
                                            }
                                            if (currentProgramStep.getGuiParameter("WA").numberValue == 1)
                                            {
                                                Series angle_target = new Series("AngleTarget" + i);
                                                ChartControl.mainChart.Series.Add(angle_target);
                                                angle_target.ChartType = SeriesChartType.Line;
                                                angle_target.BorderDashStyle = ChartDashStyle.Dash;
                                                angle_target.Color = System.Drawing.Color.FromArgb(255, 0, 0, 255);
                                                angle_target.IsXValueIndexed = false;
                                                angle_target.BorderWidth = 2;
                                                angle_target.YAxisType = AxisType.Primary;
                                                angle_target.IsVisibleInLegend = false;
                                                if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                    angle_target.ToolTip = currentProgramStep.getGuiParameter("VALUE_WA").realValue + " " + (string)App.mainWindow.FindResource("Angle_Unit");
                                                else
                                                    angle_target.ToolTip = currentProgramStep.getGuiParameter("VALUE_WA_IXLELIN").realValue + " " + (string)App.mainWindow.FindResource("Length_Unit");
                                                // The base angle is the same endTorqueTimeDouble
                                                // used by the windows above.
                                                double angleBase = endTorqueTimeDouble;
                                                // The target angle is a vertical line from 0 up to
                                                // MI_MAX. It is skipped if it lies left of the
                                                // recorded range. This test always uses VALUE_WA,
                                                // even for IXLELIN.
                                                if (currentProgramStep.getGuiParameter("VALUE_WA").realValue + angleBase >= positionArray[0])
                                                {
                                                    if (tool.toolType != TOOL_TYPE.IXLELIN)
                                                    {
                                                        double angleTarget = currentProgramStep.getGuiParameter("VALUE_WA").realValue;
                                                        // Both points share the X value: VALUE_WA 40 with
                                                        // base 10 gives a line at 50, running from force 0
                                                        // up to MI_MAX.
                                                        angle_target.Points.AddXY(angleTarget + angleBase, 0);
                                                        angle_target.Points.AddXY(angleTarget + angleBase, stepsList[i].getGuiParameter("MI_MAX").realValue);
                                                        this.addRectangleAnnotation(this, angle_target.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_12"), angle_target.Color, System.Drawing.ContentAlignment.BottomLeft, 1);
                                                    }
                                                    else
                                                    {
                                                        double angleTarget = currentProgramStep.getGuiParameter("VALUE_WA_IXLELIN").realValue;
                                                        angle_target.Points.AddXY(angleTarget + angleBase, 0);
                                                        angle_target.Points.AddXY(angleTarget + angleBase, stepsList[i].getGuiParameter("MI_MAX").realValue);
                                                        this.addRectangleAnnotation(this, angle_target.Points[0], (string)App.mainWindow.FindResource("Chart_Area_Label_IXLELIN_12"), angle_target.Color, System.Drawing.ContentAlignment.BottomLeft, 1);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                    // Any exception in a step, such as a failed lookup, is logged,
                                    // and the next step is processed.
                                    Trace.WriteLine("Ups!!!");
                                }
                            }
                        }
                    }
                    // Five of the tools additionally get chartExtraElementsIxleLinAndTorqBee,
                    // called in both modes after all steps.
                    if (tool.toolType == TOOL_TYPE.IXLELIN || tool.toolType == TOOL_TYPE.TORQBEE || tool.toolType == TOOL_TYPE.PROG5 || tool.toolType == TOOL_TYPE.OPTIBLIND || tool.toolType == TOOL_TYPE.PANASONIC)
                    {
                        this.chartExtraElementsIxleLinAndTorqBee(dataStruct, chartMode);
                    }
                }
            }
            catch
            {
                // Any exception elsewhere in the draw lands here and is only logged; the chart
                // keeps whatever series and elements were added before it.
                Trace.WriteLine("Fehler beim Darstellen der Grafik");
            }
            // These trace lines run after success and after the catch. They do not run after the
            // early returns inside the try, which leave the method directly.
            Trace.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "] Ereignishändler für PostPaint aktivieren Super-Nr. " + superPosNumber);
            Trace.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "] Refresh für Super-Nr. " + superPosNumber);
            Trace.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "] hier endet das Zeichnen vom Diagramm Super-Nr. " + superPosNumber);
        }

        #endregion

    }

}
