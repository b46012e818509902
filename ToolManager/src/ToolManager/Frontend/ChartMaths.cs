/*
 * Turns the raw curve samples held in a DataStruct into plot series: torque or force, angle or
 * way, a smoothed speed, minimum and maximum limit curves and, for nutrunners, two column series.
 * Each calc method takes the DataStruct as a plain object and reads the integer lists in its
 * optionalData. It first attaches an empty x list and one-slot y arrays to the GraphCalculatedData
 * in optionalDataGraph, then fills them in place. Progress is reported through that object's
 * status, which goes RUN, then COMPLETE or TERMINATED, so a reader has to wait for COMPLETE before
 * using the series. The input lists are shared and are cleared or changed in place.
 * ChartTorqBeeSetupWrapper is a small WPF UserControl that exposes a label and a step number as
 * dependency properties.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms.DataVisualization.Charting;
using toolmanager.Parameter;
using toolmanager.Threads;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Holds two static calculators that read the int lists in DataStruct.optionalData and write
    /// into the GraphCalculatedData in optionalDataGraph. calcDiagramRivet builds five series and
    /// calcDiagramNutrunner builds seven. A series entry stays null whenever its source list is
    /// empty.
    /// </summary>
    public class ChartMaths
    {
        /// <summary>
        /// Berechnung des Abdrückweges
        /// </summary>
        /// <param name="param"></param>
        public static void calcDiagramRivet(object param)
        {
            // The cast and the log call below run before the try block, so an exception here never
            // reaches the status handling.
            DataStruct dataStruct = (DataStruct)param;
            Trace.WriteLine("***************************calcDiagramRivet für: " +
                dataStruct.dataStructName +
                ":" +
                dataStruct.getGuiParameter("OPT_PROG_NUMBER").textValue +
                ":" +
                dataStruct.getGuiParameter("OPT_STEP_NUMBER").textValue
                );
            try
            {
                // Without a graph object there is nowhere to publish results, so the method
                // returns without setting any status.
                if (dataStruct.optionalDataGraph == null)
                {
                    return;
                }
                ((GraphCalculatedData)dataStruct.optionalDataGraph).status = THREAD_STATE.RUN;

                // optionalData must be a list of at least six int lists. Index 4 is read further
                // down as the x source and zero point, and index 5 is only emptied.
                List<int> dataList_M = ((List<List<int>>)dataStruct.optionalData)[0];//Drehmoment
                List<int> dataList_A = ((List<List<int>>)dataStruct.optionalData)[1]; //Winkel
                List<int> dataList_M_MIN = ((List<List<int>>)dataStruct.optionalData)[2]; //Drehmoment Min
                List<int> dataList_M_MAX = ((List<List<int>>)dataStruct.optionalData)[3]; //Drehmoment Max
                List<int> dataList_RevPartReleaseForce = ((List<List<int>>)dataStruct.optionalData)[5]; //Losbrechmoment
                List<int> delList_kij = null;              

                // The x list and the one-slot arrays are attached to the graph object before they
                // are filled, so a reader sees partly built series until status becomes COMPLETE.
                // A slot stays null when its source list is empty.
                List<double> dataList_X = new List<double>();
                List<double>[] dataList_Y_1 = new List<double>[1];
                List<double>[] dataList_Y_2 = new List<double>[1];
                List<double>[] dataList_Y_3 = new List<double>[1];
                List<double>[] dataList_Y_4 = new List<double>[1];
                List<double>[] dataList_Y_5 = new List<double>[1];

                ((GraphCalculatedData)dataStruct.optionalDataGraph).xValues = dataList_X;
                ((GraphCalculatedData)dataStruct.optionalDataGraph).yValues = new List<List<double>[]>();
                ((GraphCalculatedData)dataStruct.optionalDataGraph).yValues.Add(dataList_Y_1);
                ((GraphCalculatedData)dataStruct.optionalDataGraph).yValues.Add(dataList_Y_2);
                ((GraphCalculatedData)dataStruct.optionalDataGraph).yValues.Add(dataList_Y_3);
                ((GraphCalculatedData)dataStruct.optionalDataGraph).yValues.Add(dataList_Y_4);
                ((GraphCalculatedData)dataStruct.optionalDataGraph).yValues.Add(dataList_Y_5);

                // DMS, together with GRAPH_MODE, decides which of the three torque-type curves is
                // hidden below.
                int dms = dataStruct.getGuiParameter("DMS").numberValue;

                //Kalibriertmode
                int graphMode_Calibrated = dataStruct.getGuiParameter("GRAPH_MODE").numberValue;

                // With DMS on, FORCE hides the torque curve, TORQUE hides the maximum curve and
                // any other mode hides the minimum curve. With DMS off, FORCE hides the minimum
                // curve and the default hides the torque curve. Clearing empties the shared input
                // list itself, and each later series is only built when its list still holds
                // values.
                if (dms == (int)DMS.ON) // Anzeige nach Kalibirierdaten
                {
                    switch (graphMode_Calibrated)
                    {
                        case (int)GRAPH_MODE.FORCE:
                            dataList_M.Clear();
                            break;
                        case (int)GRAPH_MODE.TORQUE:
                            dataList_M_MAX.Clear();
                            break;
                        default:
                            dataList_M_MIN.Clear();
                            break;
                    }
                }
                else
                {
                    switch (graphMode_Calibrated)
                    {
                        case (int)GRAPH_MODE.FORCE:
                            dataList_M_MIN.Clear();
                            break;
                        case (int)GRAPH_MODE.TORQUE:
                            dataList_M_MAX.Clear();
                            break;
                        default:
                            dataList_M.Clear();
                            break;
                    }
                }

                // List 4 supplies both the x axis and the zero point. List 5 is emptied in the
                // shared input.
                delList_kij = ((List<List<int>>)dataStruct.optionalData)[4];
                (((List<List<int>>)dataStruct.optionalData)[5]).Clear();
                int winkelNullpunkt = dataStruct.getGuiParameter("START_POINTER").numberValue;
                int writeRatio = dataStruct.getGuiParameter("WRITE_RATIO").numberValue;
                int progNr = dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue;

                // When list 4 exists, its first entry replaces START_POINTER as the zero point. An
                // empty list makes this index throw, and the outer catch ends with TERMINATED.
                if (delList_kij != null)
                {
                    winkelNullpunkt = delList_kij[0];
                }

                // xWerte gets one value per angle sample. When no angles were recorded it stays
                // empty, and the angle and speed series stay null.
                double[] xWerte = new double[dataList_A.Count];

                if (dataList_A.Count != 0)
                {
                    List<int> waList = dataList_A;
                    double winkelSchritte = 1.0;
                    int winkelResolution = dataStruct.getGuiParameter("ANGLE_RESOLUTION").numberValue;
                    // Maps the resolution setting to degrees per raw count: quarter gives 0.25,
                    // tenth gives 0.1 and anything else gives 1. This variant has no hundredth
                    // case.
                    switch (winkelResolution)
                    {
                        case (int)ANGLE_RESOLUTION.QUATER:
                            winkelSchritte = 0.25;
                            break;
                        case (int)ANGLE_RESOLUTION.TENTH:
                            winkelSchritte = 0.1;
                            break;
                        default:
                            winkelSchritte = 1;
                            break;
                    }
                    //Winkel-Vorberechung....Winkelauflösung verbesern

                    int winkelJetzt = waList[0];
                    // Counts how many consecutive samples carry the same raw angle as winkelJetzt,
                    // including the sample that started the run.
                    int winkelSchrittZaehler = 1;
                    xWerte[0] = winkelJetzt;
                    // Spreads each run of repeated raw angles evenly up to the next different
                    // value. Example: raw 10, 10, 10, 13 leaves the counter at 3 when index 3 is
                    // reached, giving a share of (13 - 10) / 3 = 1 and xWerte of 10, 11, 12, 13.
                    for (int i = 1; i < waList.Count; i++)
                    {
                        if (waList[i] == winkelJetzt && i != waList.Count - 1)
                        {
                            winkelSchrittZaehler++;
                        }
                        else
                        {
                            // If the final sample still repeats the run value, it is raised by one
                            // inside the input list so the trailing run gets a slope. For example,
                            // raw 1, 5, 5 becomes xWerte 1, 5.5, 6.
                            if ((i == waList.Count - 1) && (winkelJetzt == waList[i]))
                            {
                                winkelSchrittZaehler++;
                                waList[i] = waList[i] + 1;
                            }
                            double winkelAnteil = (waList[i] - winkelJetzt) / (double)winkelSchrittZaehler;
                            for (int winkelAufloesungZaehler = 0; winkelAufloesungZaehler < winkelSchrittZaehler; winkelAufloesungZaehler++)
                            {
                                // Writes back from the first sample of the run, adding
                                // winkelAnteil for each position. The line after it pins the
                                // changed sample to its own raw value.
                                xWerte[i - winkelSchrittZaehler + winkelAufloesungZaehler] = waList[i - winkelSchrittZaehler + winkelAufloesungZaehler] + (winkelAnteil * winkelAufloesungZaehler);
                            }
                            xWerte[i] = waList[i];
                            winkelJetzt = waList[i];
                            winkelSchrittZaehler = 1;
                        }
                    }
                    // Converts to display units only after interpolation: raw 400 at quarter
                    // resolution becomes 400 * 0.25 / 100 = 1.0.
                    for (int i = 0; i < xWerte.Length; i++)
                    {
                        xWerte[i] *= winkelSchritte;
                        xWerte[i] /= 100d;
                    }
                }

                int stepOffset = winkelNullpunkt;

                // Each entry of list 4 becomes one x value in thousandths, so 2500 becomes 2.5.
                // The x axis therefore has as many points as list 4, not as many as the torque
                // list.
                for (int index = 0; index < delList_kij.Count; index++)
                {
                    if (delList_kij != null)
                    {
                        stepOffset = delList_kij[index];
                    }
                    dataList_X.Add(stepOffset / 1000d);

                    //Winkel-Laufvariable korrigieren
                    if (delList_kij == null)
                    {
                        stepOffset += writeRatio;
                    }
                }

                // Torque or force values arrive in hundredths and pass through
                // Display.calculateDisplaykForce before they are plotted.
                if (dataList_M.Count != 0)
                {
                    dataList_Y_1[0] = new List<double>();
                    for (int i = 0; i < dataList_M.Count; i++)
                    {
                        dataList_Y_1[0].Add(Display.calculateDisplaykForce(dataList_M[i] / 100d));
                    }
                }

                if (dataList_A.Count != 0)
                {
                    // Series 2 plots the interpolated angle through Display.calculateDisplayWay.
                    // It is taken before the plateau smoothing below, which writes into the same
                    // array.
                    dataList_Y_2[0] = new List<double>();
                    for (int i = 0; i < xWerte.Length; i++)
                    {
                        dataList_Y_2[0].Add(Display.calculateDisplayWay(xWerte[i]));
                    }
                    // xWerteAufgeloest is the same array as xWerte, not a copy. Each plateau of
                    // equal values becomes a straight line up to the next different value: 1.0,
                    // 1.0, 1.0, 1.3 turns into 1.0, 1.1, 1.2, 1.3 with a stepSize of 0.1. A
                    // plateau at the very end stays flat.
                    double[] xWerteAufgeloest = xWerte;
                    int idx = 0;
                    double prev = xWerteAufgeloest[0];
                    for (int i = 1; i < xWerteAufgeloest.Length; i++)
                    {
                        double current = xWerteAufgeloest[i];
                        // The tolerance keeps floating-point rounding noise from counting as
                        // movement.
                        if (Math.Abs(current - prev) > 0.00000001)
                        {
                            double stepSize = (current - prev) / (i - idx);
                            for (int j = 1; j < (i - idx); j++)
                            {
                                xWerteAufgeloest[idx + j] = xWerteAufgeloest[idx] + stepSize * j;
                            }
                            idx = i;
                            prev = current;
                        }
                    }

                    // Builds one speed value for each pair of neighbouring points, so wayList ends
                    // up one shorter than xWerte.
                    double _way = 0d;
                    List<int> wayList = new List<int>();
                    prev = xWerteAufgeloest[0];
                    for (int i = 1; i < xWerteAufgeloest.Length; i++)
                    {
                        double current = xWerteAufgeloest[i];
                        _way = current - prev;
                        int wayTime;
                        // The time between two points comes from the differences in list 4, or
                        // from WRITE_RATIO when that list is absent. A zero gap is treated as 1 so
                        // the division below cannot divide by zero.
                        if (delList_kij == null)
                        {
                            wayTime = writeRatio;
                        }
                        else
                        {
                            wayTime = delList_kij[i] - delList_kij[i - 1];
                        }
                        if (wayTime == 0)
                        {
                            wayTime = 1;
                        }
                        // Scales the difference by a million before dividing and truncates the
                        // result to int. A step of 0.01 over a gap of 100 gives 0.01 * 1000000 /
                        // 100 = 100.
                        wayList.Add((int)((_way * 1000 * 1000) / wayTime));
                        prev = current;
                    }
                    //Geschwindigkeitserfassung
                    try
                    {
                        // Runs five rounds, each a forward and then a backward three-point
                        // average. The averages are done in place, so each value already sees its
                        // updated neighbour. The ends average with their single neighbour only,
                        // and integer division truncates every result.
                        for (int iterations = 0; iterations < 5; iterations++)
                        {
                            for (int i = 0; i < wayList.Count; i++)
                            {
                                // With only one value, index i + 1 does not exist. The catch below
                                // logs the count and the list keeps its values.
                                if (i == 0)
                                {
                                    wayList[i] = (wayList[i] + wayList[i + 1]) / 2;
                                }
                                else if (i == wayList.Count - 1)
                                {
                                    wayList[i] = (wayList[i] + wayList[i - 1]) / 2;
                                }
                                else
                                {
                                    wayList[i] = (wayList[i - 1] + wayList[i] + wayList[i + 1]) / 3;
                                }
                            }
                            // The backward pass mirrors the forward one, so the smoothing does not
                            // drift in one direction.
                            for (int i = wayList.Count - 1; i >= 0; i--)
                            {
                                if (i == 0)
                                {
                                    wayList[i] = (wayList[i] + wayList[i + 1]) / 2;
                                }
                                else if (i == wayList.Count - 1)
                                {
                                    wayList[i] = (wayList[i] + wayList[i - 1]) / 2;
                                }
                                else
                                {
                                    wayList[i] = (wayList[i - 1] + wayList[i] + wayList[i + 1]) / 3;
                                }
                            }
                        }
                    }
                    catch
                    {
                        Trace.WriteLine("Glätten der Geschwindigkeit fehlgeschlagen. Werte:" + wayList.Count);
                    }
                    dataList_Y_3[0] = new List<double>();
                    for (int i = 0; i < wayList.Count; i++)
                    {
                        // Speed is divided by 1000 and then passed through the same way conversion
                        // as the angle series.
                        dataList_Y_3[0].Add(Display.calculateDisplayWay(wayList[i] / 1000d));
                    }

                    // Speed has one point fewer than the angle series, so the last speed is
                    // repeated to match the x axis. Only one value is added, even when the gap is
                    // larger.
                    if (dataList_X.Count != 0 && dataList_X.Count > dataList_Y_3[0].Count)
                    {
                        dataList_Y_3[0].Add(dataList_Y_3[0].Last());
                    }

                }

                //Mindest-Einschraubmoment M-MIN
                if (dataList_M_MIN.Count != 0)
                {
                    // Limit curves are stored in hundredths and are plotted without any display
                    // conversion. The loop bound reads the same list as dataList_M_MIN.
                    dataList_Y_4[0] = new List<double>();
                    for (int i = 0; i < ((List<List<int>>)dataStruct.optionalData)[2].Count; i++)
                    {
                        dataList_Y_4[0].Add(dataList_M_MIN[i] / 100d);
                    }
                }

                // Maximal-Einschraubmoment M-MAX
                if (dataList_M_MAX.Count != 0)
                {
                    // The maximum curve uses the same hundredths scaling as the minimum curve.
                    dataList_Y_5[0] = new List<double>();
                    for (int i = 0; i < dataList_M_MAX.Count; i++)
                    {
                        dataList_Y_5[0].Add(dataList_M_MAX[i] / 100d);
                    }
                }

            }
            catch
            {
                // Any exception in the block ends up here. The series built so far stay attached
                // to the graph object.
                Trace.WriteLine("Fehler bei der Berechung des Diagramms");
                ((GraphCalculatedData)dataStruct.optionalDataGraph).status = THREAD_STATE.TERMINATED;
                // the chart stops on TERMINATED; COMPLETE below is only for a curve that was calculated
                return;
            }
            // Reaching this point means every step ran. COMPLETE is the signal that the series may
            // be read.
            Trace.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "] Digramm berechnet");
            ((GraphCalculatedData)dataStruct.optionalDataGraph).status = THREAD_STATE.COMPLETE;

        }// end calcDiagramRivet
        //#############################################################################################################################
        //#############################################################################################################################
        //#############################################################################################################################
        //#############################################################################################################################

        /// <summary>
        /// Berechnung der Diagrammdaten für Schrauber
        /// </summary>
        /// <param name="param"></param>
        public static void calcDiagramNutrunner(object param)
        {
            // Same entry contract as calcDiagramRivet. Here the null check sits outside the try,
            // so a missing graph object leaves both status fields untouched.
            DataStruct dataStruct = (DataStruct)param;
            if (dataStruct.optionalDataGraph == null)
            {
                return;
            }
            GraphCalculatedData dataStructGraph = (GraphCalculatedData)dataStruct.optionalDataGraph;
            try
            {
                // Every status change is copied to threadState on the graph object of
                // fake_for_GUI, so both objects report the same state.
                dataStructGraph.status = THREAD_STATE.RUN;
                ((GraphCalculatedData)dataStruct.fake_for_GUI.optionalDataGraph).threadState = dataStructGraph.status;

                int stepsCount = 0;

                // The six input lists are torque, angle, minimum, maximum, time and a column list.
                // Indices 4 and 5 feed column series 6 and 7.
                List<int> dataList_M = ((List<List<int>>)dataStruct.optionalData)[0];//Drehmoment
                List<int> dataList_A = ((List<List<int>>)dataStruct.optionalData)[1]; //Winkel
                List<int> dataList_M_MIN = ((List<List<int>>)dataStruct.optionalData)[2]; //Drehmoment Min
                List<int> dataList_M_MAX = ((List<List<int>>)dataStruct.optionalData)[3]; //Drehmoment Max
                List<int> dataList_T = ((List<List<int>>)dataStruct.optionalData)[4];//Zeit
                List<int> dataList_ColumnsY = ((List<List<int>>)dataStruct.optionalData)[5];

                // Seven one-slot series arrays are attached up front. Each entry stays null when
                // its source list is empty.
                List<double> dataList_X = new List<double>();
                List<double>[] dataList_Y_1 = new List<double>[1];
                List<double>[] dataList_Y_2 = new List<double>[1];
                List<double>[] dataList_Y_3 = new List<double>[1];
                List<double>[] dataList_Y_4 = new List<double>[1];
                List<double>[] dataList_Y_5 = new List<double>[1];
                List<double>[] dataList_Y_6 = new List<double>[1];
                List<double>[] dataList_Y_7 = new List<double>[1];

                dataStructGraph.xValues = dataList_X;
                dataStructGraph.yValues = new List<List<double>[]>();
                dataStructGraph.yValues.Add(dataList_Y_1);
                dataStructGraph.yValues.Add(dataList_Y_2);
                dataStructGraph.yValues.Add(dataList_Y_3);
                dataStructGraph.yValues.Add(dataList_Y_4);
                dataStructGraph.yValues.Add(dataList_Y_5);
                dataStructGraph.yValues.Add(dataList_Y_6);
                dataStructGraph.yValues.Add(dataList_Y_7);

                int angleColumnCount = dataStruct.getGuiParameter("COLUMN_COUNT").numberValue;

                // The goto chain clears the list at position COLUMN_COUNT and every later list,
                // keeping only the first COLUMN_COUNT lists. For example, 2 keeps torque and angle
                // and empties minimum, maximum, time and columns. A value outside 0 to 5 clears
                // nothing.
                switch (angleColumnCount)
                {
                    case 0:
                        dataList_M.Clear();
                        goto case 1;
                    case 1:
                        dataList_A.Clear();
                        goto case 2;
                    case 2:
                        dataList_M_MIN.Clear();
                        goto case 3;
                    case 3:
                        dataList_M_MAX.Clear();
                        goto case 4;
                    case 4:
                        dataList_T.Clear();
                        goto case 5;
                    case 5:
                        dataList_ColumnsY.Clear();
                        break;
                }

                // START_POINTER is the zero point of the time axis, WRITE_RATIO is the default
                // sample spacing and COLUMN_VIEW selects how the column series are scaled.
                int winkelNullpunkt = dataStruct.getGuiParameter("START_POINTER").numberValue;
                int writeRatio = dataStruct.getGuiParameter("WRITE_RATIO").numberValue;
                int progNr = dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue;
                int columnViewMode = dataStruct.getGuiParameter("COLUMN_VIEW").numberValue;
                // Repeated raw angles are interpolated the same way as in calcDiagramRivet. This
                // variant also supports a hundredth resolution of 0.01.
                double[] xWerte = new double[dataList_A.Count];

                if (dataList_A.Count != 0)
                {
                    List<int> waList = dataList_A;
                    double winkelSchritte = 1.0;
                    int winkelResolution = dataStruct.getGuiParameter("ANGLE_RESOLUTION").numberValue;
                    switch (winkelResolution)
                    {
                        case (int)ANGLE_RESOLUTION.QUATER:
                            winkelSchritte = 0.25;
                            break;
                        case (int)ANGLE_RESOLUTION.TENTH:
                            winkelSchritte = 0.1;
                            break;
                        case (int)ANGLE_RESOLUTION.HUNDREDTH:
                            winkelSchritte = 0.01;
                            break;
                        default:
                            winkelSchritte = 1;
                            break;
                    }
                    //Winkel-Vorberechung....Winkelauflösung verbesern

                    int winkelJetzt = waList[0];
                    int winkelSchrittZaehler = 1;

                    xWerte[0] = winkelJetzt;
                    for (int i = 1; i < waList.Count; i++)
                    {
                        if (waList[i] == winkelJetzt && i != waList.Count - 1)
                        {
                            winkelSchrittZaehler++;
                        }
                        else
                        {
                            if (i == waList.Count - 1 && winkelJetzt == waList[i])
                            {
                                winkelSchrittZaehler++;
                                waList[i] = waList[i] + 1;
                            }
                            double winkelAnteil = (waList[i] - winkelJetzt) / (double)winkelSchrittZaehler;
                            for (int winkelAufloesungZaehler = 0; winkelAufloesungZaehler < winkelSchrittZaehler; winkelAufloesungZaehler++)
                            {
                                xWerte[i - winkelSchrittZaehler + winkelAufloesungZaehler] = waList[i - winkelSchrittZaehler + winkelAufloesungZaehler] + (winkelAnteil * winkelAufloesungZaehler);
                            }
                            xWerte[i] = waList[i];
                            winkelJetzt = waList[i];
                            winkelSchrittZaehler = 1;
                        }
                    }

                    //Skalierung y-Achse
                    double dyMin = double.MaxValue;
                    double dyMax = double.MinValue;

                    bool isColumnXMode = App.ccurrentTool.toolType == TOOL_TYPE.IXLELIN;
                    // Unlike the rivet curve, there is no division by 100 here, so raw 400 at
                    // quarter resolution becomes 100. The tool type is read from App.ccurrentTool,
                    // while every later branch uses the tool on the graph object.
                    for (int i = 0; i < xWerte.Length; i++)
                    {
                        // For IXLELIN tools the angle channel is a way and is converted to display
                        // units. Otherwise it is scaled by the angle resolution only. The minimum
                        // and maximum are taken after scaling and before any offset is applied.
                        xWerte[i] = isColumnXMode ? Display.calculateDisplayWay(xWerte[i] * winkelSchritte) : (xWerte[i] * winkelSchritte);
                        if (xWerte[i] < dyMin) { dyMin = xWerte[i]; }
                        if (xWerte[i] > dyMax) { dyMax = xWerte[i]; }
                    }


                    // angleMin and angleMax are only updated when angle samples exist. Otherwise
                    // the values from an earlier calculation remain on the graph object.
                    dataStructGraph.angleMin = dyMin;
                    dataStructGraph.angleMax = dyMax;
                }

                List<DataStruct> offsetStepParams = new List<DataStruct>();

                // When Chart.new_Chart is true, one extra step record, numbered STEPS_COUNT, is
                // looked up as well.
                if (Chart.new_Chart(dataStructGraph.tool))
                {
                    stepsCount = (dataStruct.getGuiParameter("STEPS_COUNT").numberValue + 1);
                }
                else
                {
                    stepsCount = dataStruct.getGuiParameter("STEPS_COUNT").numberValue;
                }

                int screwAbsNumber = dataStruct.getGuiParameter("SCREW_ABS_NUMBER").numberValue;
                //Nullpunkt für Winkel des Diagramms einstellen
                //Steps
                int[] stepWaAnfang = new int[stepsCount];
                // These arrays hold each step's start pointer and sample spacing, indexed by step
                // number. A step without a record keeps 0 in both arrays.
                int[] stepWeRaumZeit = new int[stepsCount];

                if (stepsCount != 0)
                {
                    for (int i = 0; i < stepsCount; i++)
                    {
                        // Step records are keyed as "CHARTSTEP:", the screw number, a colon and
                        // the step number in the tool's hash. offsetStepParams keeps only the
                        // records that were found, so its positions shift when a step is missing.
                        DataStruct ds = (DataStruct)dataStructGraph.tool.dataStructsHash[
                            "CHARTSTEP:" + screwAbsNumber + ":" + i];

                        if (ds != null)
                        {
                            offsetStepParams.Add((DataStruct)dataStructGraph.tool.dataStructsHash[
                            "CHARTSTEP:" + screwAbsNumber + ":" + i]);

                            stepWaAnfang[i] = ds.getGuiParameter("START_POINTER").numberValue;
                            // A nonzero RESERVE_01 on the step overrides the curve's WRITE_RATIO
                            // as that step's sample spacing.
                            stepWeRaumZeit[i] = ds.getGuiParameter("RESERVE_01").numberValue != 0 ?
                                ds.getGuiParameter("RESERVE_01").numberValue :
                                dataStruct.getGuiParameter("WRITE_RATIO").numberValue;
                        }
                    }
                }

                try
                {
                    int offsetStepStart = (offsetStepParams[dataStructGraph.offsetStep].getGuiParameter("START_POINTER").numberValue -
                        dataStruct.getGuiParameter("START_POINTER").numberValue) / writeRatio;

                    int offsetStepEnd;
                    if (Chart.new_Chart(dataStructGraph.tool))
                    {
                        offsetStepEnd = offsetStepParams[dataStructGraph.offsetStep].getGuiParameter("Tis").numberValue
                            / writeRatio + offsetStepStart;
                    }
                    else
                    {
                        offsetStepEnd = (offsetStepParams[dataStructGraph.offsetStep].getGuiParameter("Tis").numberValue -
                        offsetStepParams[dataStructGraph.offsetStep].getGuiParameter("START_POINTER").numberValue) / writeRatio;
                    }


                    if (offsetStepStart < 0) { offsetStepStart = 0; }
                    if (offsetStepEnd < 0) { offsetStepEnd = 0; }
                }
                catch
                {
                    int offsetStepStart = 0;
                    int offsetStepEnd = 0;
                }

                //Kurvenüberlagerung Vorgangsdaten
                if (dataStructGraph.offsetMethod != SUPERPOS_METHOD.NONE) //Superposition Vorgang
                {
                    // A superposition on a step that has no record ends the run with TERMINATED
                    // before any offset is applied. With NONE the step index is not checked.
                    if (dataStructGraph.offsetStep + 1 > offsetStepParams.Count)
                    { //Auswahl-Schritt existiert nicht
                        dataStructGraph.status = THREAD_STATE.TERMINATED;
                        ((GraphCalculatedData)dataStruct.fake_for_GUI.optionalDataGraph).threadState = dataStructGraph.status;
                        return;
                    }
                }

                //Zeit- und Winkel-Offset berechnen
                switch (dataStructGraph.offsetMethod)
                {
                    // Each method takes a time offset and an angle offset from the chosen step
                    // record. For example, STEP_END shifts time by START_POINTER + Tis and angle
                    // by Wtotal. A value not listed here keeps the offsets already stored on the
                    // graph object.
                    case SUPERPOS_METHOD.NONE:
                        dataStructGraph.timeOffset = 0;
                        dataStructGraph.angleOffset = 0;
                        break;
                    case SUPERPOS_METHOD.M_IST:
                        dataStructGraph.timeOffset = offsetStepParams[dataStructGraph.offsetStep].getGuiParameter("Ttotal").realValue;
                        dataStructGraph.angleOffset = offsetStepParams[dataStructGraph.offsetStep].getGuiParameter("Wis").realValue
                            + offsetStepParams[dataStructGraph.offsetStep].getGuiParameter("WSp").realValue;

                        break;
                    case SUPERPOS_METHOD.M_START:
                        dataStructGraph.timeOffset = offsetStepParams[dataStructGraph.offsetStep].getGuiParameter("MSp").realValue;
                        dataStructGraph.angleOffset = offsetStepParams[dataStructGraph.offsetStep].getGuiParameter("WSp").realValue;
                        break;
                    case SUPERPOS_METHOD.STEP_BEGIN:
                        dataStructGraph.timeOffset = offsetStepParams[dataStructGraph.offsetStep].getGuiParameter("START_POINTER").realValue;
                        dataStructGraph.angleOffset = offsetStepParams[dataStructGraph.offsetStep].getGuiParameter("Wbegin").realValue;
                        break;
                    case SUPERPOS_METHOD.STEP_END:
                        dataStructGraph.timeOffset = offsetStepParams[dataStructGraph.offsetStep].getGuiParameter("START_POINTER").realValue
                            + offsetStepParams[dataStructGraph.offsetStep].getGuiParameter("Tis").realValue;
                        dataStructGraph.angleOffset = offsetStepParams[dataStructGraph.offsetStep].getGuiParameter("Wtotal").realValue;
                        break;
                }

                //Winkeloffset einbeziehen
                if (dataStructGraph.angleOffset != 0)
                {
                    // Shifts every interpolated angle down by the offset, so 45 becomes 15 with an
                    // offset of 30. angleMin and angleMax were taken before this shift.
                    for (int i = 0; i < xWerte.Length; i++)
                    {
                        xWerte[i] = xWerte[i] - dataStructGraph.angleOffset;
                    }
                }

                // The x list is built from the torque sample count. It is already empty here
                // because it was created fresh above.
                dataList_X.Clear();
                int arrayPos = 0;
                // Finds the first step that starts at or after the zero point and steps back one.
                // Starts of 0, 1000 and 3000 with a zero point of 1500 stop at index 2 and select
                // step 1. If no step starts that late, the last step is taken.
                for (; arrayPos < stepWaAnfang.Length; arrayPos++)
                {
                    if (stepWaAnfang[arrayPos] >= winkelNullpunkt) break;
                }
                if (arrayPos != 0) arrayPos--;

                // With no step records stepWeRaumZeit is empty, so this index throws into the
                // outer catch.
                int zeitSchritt = stepWeRaumZeit[arrayPos];
                int stepOffset = winkelNullpunkt;

                // Produces one x value per torque sample. stepOffset advances by the current
                // step's spacing and jumps to the next step's start once it reaches it. With a
                // start of 1000 and a spacing of 2, x runs 1.000, 1.002, 1.004, each minus
                // timeOffset.
                for (int i = 0; i < dataList_M.Count; i++)
                {
                    try
                    {
                        // If the zero point equals a step start, the search above lands one step
                        // early. This check moves to the correct step on the first sample.
                        if ((arrayPos + 1 < stepWaAnfang.Length) && (stepOffset >= stepWaAnfang[arrayPos + 1]))
                        {
                            stepOffset = stepWaAnfang[++arrayPos];
                            zeitSchritt = stepWeRaumZeit[arrayPos];
                        }
                    }
                    catch (Exception e) { Trace.WriteLine("Ausnahme in der Funktion calcDiagramNutrunner(...) " + e.ToString()); }
                    dataList_X.Add(stepOffset / 1000d - dataStructGraph.timeOffset);
                    stepOffset += zeitSchritt;
                }



                // IXLELIN tools plot force through calculateDisplaykForce. A CURRENT_WRENCH torque
                // source plots the raw hundredths unchanged. Otherwise the value goes through
                // calculateDisplayTorque.
                if (dataList_M.Count != 0)
                {
                    dataList_Y_1[0] = new List<double>();
                    if (dataStructGraph.tool.toolType == TOOL_TYPE.IXLELIN)
                    {
                        for (int i = 0; i < dataList_M.Count; i++)
                        {
                            dataList_Y_1[0].Add(Display.calculateDisplaykForce(dataList_M[i] / 100d));
                        }
                    }
                    else
                    {
                        //Drehmomentquelle
                        if (dataStructGraph.tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH)
                        {
                            for (int i = 0; i < dataList_M.Count; i++)
                            {
                                dataList_Y_1[0].Add(dataList_M[i] / 100d);
                            }
                        }
                        else //Prüferwerte kalibriert
                        {
                            for (int i = 0; i < dataList_M.Count; i++)
                            {
                                dataList_Y_1[0].Add(Display.calculateDisplayTorque(dataList_M[i] / 100d));
                            }
                        }
                    }
                }

                // The angle or way series is rounded to 3 decimals for IXLELIN tools and to 2
                // decimals for all others.
                if (dataList_A.Count != 0)
                {
                    dataList_Y_2[0] = new List<double>();
                    if (dataStructGraph.tool.toolType == TOOL_TYPE.IXLELIN)
                    {
                        for (int i = 0; i < xWerte.Length; i++)
                        {
                            dataList_Y_2[0].Add(Math.Round(xWerte[i], 3));
                        }
                    }
                    else
                    {
                        for (int i = 0; i < xWerte.Length; i++)
                        {
                            dataList_Y_2[0].Add(Math.Round(xWerte[i], 2));
                        }
                    }

                    // Unlike the rivet curve, plateaus are not smoothed here. Speed is taken
                    // straight from the interpolated and offset angles.
                    double[] xWerteAufgeloest = xWerte;
                    double prev = xWerteAufgeloest[0];
                    double _way = 0;
                    List<double> wayList = new List<double>();

                    // Example for an angle tool: 0.6 degrees over an x gap of 0.001 gives 0.6 /
                    // (0.001 * 6) = 100.
                    for (int i = 1; i < xWerteAufgeloest.Length; i++)
                    {
                        double current = xWerteAufgeloest[i];
                        _way = (current - prev);

                        // The time gap is read from the x axis built above, so there must be at
                        // least as many torque samples as angle samples, or this index throws. A
                        // zero gap is replaced by 0.001.
                        double wayTime = dataList_X[i] - dataList_X[i - 1];
                        if (wayTime == 0)
                        {
                            wayTime = 0.001;
                        }
                        if (dataStructGraph.tool.toolType == TOOL_TYPE.IXLELIN)
                        {
                            // IXLELIN speed is way per x unit, with no further scaling.
                            wayList.Add(_way / wayTime);
                        }
                        else
                        {
                            // For non-IXLELIN tools the angle per second is divided by 6. For
                            // degrees this gives revolutions per minute, since 360 degrees in 60
                            // seconds is 6 degrees per second per rpm.
                            wayList.Add(_way / (wayTime * 6d));
                        }
                        prev = current;
                    }

                    //Geschwindigkeitserfassung
                    try
                    {
                        // Uses the same five forward-and-backward smoothing rounds as the rivet
                        // curve, but in double arithmetic, so nothing is truncated. A single value
                        // makes the neighbour lookup throw, and the catch leaves it unchanged.
                        for (int iterations = 0; iterations < 5; iterations++)
                        {
                            for (int i = 0; i < wayList.Count; i++)
                            {
                                if (i == 0)
                                {
                                    wayList[i] = (wayList[i] + wayList[i + 1]) / 2d;
                                }
                                else if (i == wayList.Count - 1)
                                {
                                    wayList[i] = (wayList[i] + wayList[i - 1]) / 2d;
                                }
                                else
                                {
                                    wayList[i] = (wayList[i - 1] + wayList[i] + wayList[i + 1]) / 3d;
                                }
                            }
                            for (int i = wayList.Count - 1; i >= 0; i--)
                            {
                                if (i == 0)
                                {
                                    wayList[i] = (wayList[i] + wayList[i + 1]) / 2d;
                                }
                                else if (i == wayList.Count - 1)
                                {
                                    wayList[i] = (wayList[i] + wayList[i - 1]) / 2d;
                                }
                                else
                                {
                                    wayList[i] = (wayList[i - 1] + wayList[i] + wayList[i + 1]) / 3d;
                                }
                            }
                        }
                    }
                    catch
                    {
                        Trace.WriteLine("Glätten der Geschwindigkeit fehlgeschlagen. Werte:" + wayList.Count);
                    }
                    dataList_Y_3[0] = new List<double>();
                    for (int i = 0; i < wayList.Count; i++)
                    {
                        dataList_Y_3[0].Add(wayList[i]);
                    }


                    // Pads the speed series with its last value so it matches the length of the x
                    // axis. The extra count check keeps Last() from running on an empty list when
                    // only one angle sample exists.
                    if (dataList_X.Count != 0 && dataList_X.Count > dataList_Y_3[0].Count && dataList_Y_3[0].Count != 0)
                    {
                        dataList_Y_3[0].Add(dataList_Y_3[0].Last());
                    }

                    // IXLELIN values are rounded to 3 decimals and the others to 2, matching the
                    // way and angle series.
                    if (dataStructGraph.tool.toolType == TOOL_TYPE.IXLELIN)
                    {
                        for (int i = 0; i < dataList_Y_3[0].Count; i++)
                        {
                            dataList_Y_3[0][i] = Math.Round(dataList_Y_3[0][i], 3);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < dataList_Y_3[0].Count; i++)
                        {
                            dataList_Y_3[0][i] = Math.Round(dataList_Y_3[0][i], 2);
                        }
                    }
                }

                //Mindest-Einschraubmoment M-MIN
                if (dataList_M_MIN.Count != 0)
                {
                    // The minimum limit curve is plotted in hundredths with no display conversion.
                    dataList_Y_4[0] = new List<double>();

                    for (int i = 0; i < ((List<List<int>>)dataStruct.optionalData)[2].Count; i++)
                    {
                        dataList_Y_4[0].Add(dataList_M_MIN[i] / 100d);
                    }
                }

                //Maximal-Einschraubmoment M-MAX
                if (dataList_M_MAX.Count != 0)
                {
                    dataList_Y_5[0] = new List<double>();

                    for (int i = 0; i < dataList_M_MAX.Count; i++)
                    {
                        dataList_Y_5[0].Add(dataList_M_MAX[i] / 100d);
                    }
                }

                // Series 6, taken from list 4, depends on COLUMN_VIEW. The mean, yield and split
                // modes divide by 100, BREACH_OR_ANGEL_RATE divides by 10 and any other mode plots
                // the raw value.
                if (dataList_T.Count != 0)
                {
                    dataList_Y_6[0] = new List<double>();

                    for (int i = 0; i < dataList_T.Count; i++)
                    {
                        switch (columnViewMode)
                        {
                            case (int)COLUMNVIEW.MEAN_END:
                            case (int)COLUMNVIEW.MEAN_START_END:
                            case (int)COLUMNVIEW.MEAN_START_END_END:
                            case (int)COLUMNVIEW.YIELD_70:
                            case (int)COLUMNVIEW.SCREW_SPLIT_LIMIT:
                                dataList_Y_6[0].Add(dataList_T[i] / 100d);
                                break;
                            case (int)COLUMNVIEW.MEAN_ANGLE_MAX:
                            case (int)COLUMNVIEW.YIELD_70_ANGLE:
                                dataList_Y_6[0].Add(dataList_T[i] / 100d);
                                break;
                            case (int)COLUMNVIEW.BREACH_OR_ANGEL_RATE:
                                dataList_Y_6[0].Add(dataList_T[i] / 10d);
                                break;
                            default:
                                dataList_Y_6[0].Add(dataList_T[i]);
                                break;
                        }
                    }
                }

                if (dataList_ColumnsY.Count != 0)
                {
                    dataList_Y_7[0] = new List<double>();

                    // The resolution is read again because winkelSchritte only exists inside the
                    // angle block, and columns can still be present after the angle list was
                    // cleared.
                    double spaltenWinkelSchritte = 1.0;
                    switch (dataStruct.getGuiParameter("ANGLE_RESOLUTION").numberValue)
                    {
                        case (int)ANGLE_RESOLUTION.QUATER:
                            spaltenWinkelSchritte = 0.25;
                            break;
                        case (int)ANGLE_RESOLUTION.TENTH:
                            spaltenWinkelSchritte = 0.1;
                            break;
                        case (int)ANGLE_RESOLUTION.HUNDREDTH:
                            spaltenWinkelSchritte = 0.01;
                            break;
                        default:
                            spaltenWinkelSchritte = 1;
                            break;
                    }

                    // For YIELD_70, column values are scaled like the angle axis and shifted by
                    // the same angle offset, so raw 1200 at quarter resolution with an offset of
                    // 100 gives 200. MEAN_START_END and MEAN_ANGLE_MAX fall to the default and
                    // stay raw here, although series 6 divides them by 100.
                    for (int i = 0; i < dataList_ColumnsY.Count; i++)
                    {
                        switch (columnViewMode)
                        {
                            case (int)COLUMNVIEW.MEAN_END:
                            case (int)COLUMNVIEW.MEAN_START_END_END:
                            case (int)COLUMNVIEW.YIELD_70_ANGLE:
                            case (int)COLUMNVIEW.SCREW_SPLIT_LIMIT:
                                dataList_Y_7[0].Add(dataList_ColumnsY[i] / 100d);
                                break;
                            case (int)COLUMNVIEW.BREACH_OR_ANGEL_RATE:
                                dataList_Y_7[0].Add(dataList_ColumnsY[i] / 10d);
                                break;
                            case (int)COLUMNVIEW.YIELD_70:
                                dataList_Y_7[0].Add(dataList_ColumnsY[i] * spaltenWinkelSchritte - dataStructGraph.angleOffset);
                                break;
                            default:
                                dataList_Y_7[0].Add(dataList_ColumnsY[i]);
                                break;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // Any failure, including an out-of-range step or list index, ends here with
                // TERMINATED on both graph objects. Series that were already filled stay attached.
                Trace.WriteLine("Fehler bei der Berechung des Diagramms " + e.ToString());
                ((GraphCalculatedData)dataStruct.optionalDataGraph).status = THREAD_STATE.TERMINATED;
                ((GraphCalculatedData)dataStruct.fake_for_GUI.optionalDataGraph).threadState = dataStructGraph.status;
                return;
            }
            // COMPLETE is set only after every series is filled, and is then copied to the
            // GUI-side graph object.
            Trace.WriteLine("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "] Digramm berechnet");
            ((GraphCalculatedData)dataStruct.optionalDataGraph).status = THREAD_STATE.COMPLETE;
            ((GraphCalculatedData)dataStruct.fake_for_GUI.optionalDataGraph).threadState = dataStructGraph.status;

        }// end calcDiagramNutrunner

    }

    //nachfolgende Deklaration nur wegen abwärstkompatiblen Liveview
    public class ChartTorqBeeSetupWrapper : UserControl
    {
        /// <summary>
        /// The three-argument constructor chains to this one. All plain properties start at their
        /// defaults.
        /// </summary>
        public ChartTorqBeeSetupWrapper() { }

        /// <summary>
        /// These are plain auto-properties with no change notification, unlike elementName and
        /// stepNumber below. Neither constructor sets them.
        /// </summary>
        public DataStruct dataStruct { get; set; }
        public ToolParameter elementIsEnabledparam { get; set; }
        public ToolParameter angleMinValueParam { get; set; }
        public ToolParameter angleMaxValueParam { get; set; }
        public ToolParameter torqueMinValueParam { get; set; }
        public ToolParameter torqueMaxValueParam { get; set; }
        public ToolParameter toleranceValueParam { get; set; }
        public ToolParameter orientationValueParam { get; set; }
        public Visibility orientationCheckBoxVisible { get; set; }

        public bool isEnabled { get; set; }
        /// <summary>
        /// Sets isEnabled, a label made of the resource "Chart_Label_PRIV_9", a space and number,
        /// and the step number. App.mainWindow must hold that resource, because FindResource throws
        /// when a key is missing.
        /// </summary>
        public ChartTorqBeeSetupWrapper(int stepNumber, int number, bool isEnabled)
            : this()
        {
            if (dataStruct != null)
            {
                this.dataStruct = dataStruct;
            }
            this.isEnabled = isEnabled;
            this.elementName = (string)App.mainWindow.FindResource("Chart_Label_PRIV_9") + " " + number;
            this.stepNumber = stepNumber;
        }

        /// <summary>
        /// Registered as "ElementName" with an empty-string default.
        /// </summary>
        public static readonly DependencyProperty ElementNameProperty =
          DependencyProperty.Register("ElementName", typeof(string),
          typeof(ChartIxleLinSetupWrapper), new UIPropertyMetadata(""));

        /// <summary>
        /// Reads and writes through the dependency property, so WPF bindings see every change.
        /// </summary>
        public string elementName
        {
            get { return (string)GetValue(ElementNameProperty); }
            set { SetValue(ElementNameProperty, value); }
        }

        /// <summary>
        /// Registered as "StepNumber" with a default of 0 until the constructor sets it.
        /// </summary>
        public static readonly DependencyProperty StepNumberProperty =
          DependencyProperty.Register("StepNumber", typeof(int),
          typeof(ChartIxleLinSetupWrapper), new UIPropertyMetadata(0));

        public int stepNumber
        {
            get { return (int)GetValue(StepNumberProperty); }
            set { SetValue(StepNumberProperty, value); }
        }

    } //end ChartTorqBeeSetupWrapper
}
