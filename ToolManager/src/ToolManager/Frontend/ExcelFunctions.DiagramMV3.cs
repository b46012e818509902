/*
 * Exports one or more measurement programs to a new, visible Excel workbook through COM interop.
 * Each DataStruct gets its own worksheet, where columns from G onward hold its scaled optional
 * channels and an embedded smooth scatter chart plots them against the first column. With more
 * than one DataStruct, a summary chart is created on the first sheet before any program sheet
 * exists. It collects every value column of every program as a named series, and after the loop it
 * is moved to a chart sheet named after the first and last program numbers. The user then picks an
 * .xls path, the workbook is closed with changes saved, and the finally block quits Excel whenever
 * it was started.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Windows;
using toolmanager.Parameter;

namespace toolmanager.Frontend
{
    partial class ExcelFunctions
    {
        /// <summary>
        /// Order matters: the summary chart is created while the workbook has one sheet, program
        /// sheets are appended behind it, and only after the loop is the chart relocated and sheet
        /// index 2 removed. An empty dataStructsList fails at the first index and only surfaces as
        /// a message box.
        /// </summary>
        public static void generateExcelFromDiagramMV3(Tool tool, List<DataStruct> dataStructsList)
        {            
            // Serves both as the proposed save file name and as the name of the summary chart
            // sheet.
            string name = "";
            // Declared outside the try so the finally block can reach it; it stays null if
            // creating the Application throws, and then nothing is quit.
            Microsoft.Office.Interop.Excel.Application oXL = null;

            // first instance of excel-object
            Microsoft.Office.Interop.Excel.Workbook oWB;
            Microsoft.Office.Interop.Excel.Worksheet oSheet;

            // Both are reset per program inside the loop before anything is written, so these
            // initial values are never used for placing data.
            int rowStart = 1, columnStart = 1;

            // Stays null for a single program; every later summary-chart step checks it, which is
            // how the code tells the two modes apart.
            Microsoft.Office.Interop.Excel.Chart oChart = null;

            try
            {
                //Start Excel and get Application object.
                oXL = new Microsoft.Office.Interop.Excel.Application();
                // Excel runs visibly with screen updating on, so each COM write is drawn while the
                // export proceeds.
                oXL.Visible = true;
                oXL.ScreenUpdating = true;

                //Get a new workbook with 1 worksheets.              
                int iCount = oXL.Workbooks.Count;

                // all excel cells beginning at 1
                oWB = (Microsoft.Office.Interop.Excel.Workbook)(oXL.Workbooks.Add(Type.Missing));


                // remove excess sheets
                try
                {                   
                    // Repeatedly deleting index 1 shrinks the new workbook to one sheet, however
                    // many sheets Excel creates by default; any COM error is swallowed so the
                    // export continues with whatever sheets remain.
                    while (oWB.Sheets.Count > 1)
                        oWB.Sheets[1].Delete();

                    // don't throw exception if there is only one worksheet 
                }
                catch
                { }


                // first sheet name  

                name = dataStructsList[0].getGuiParameter("OPT_PROG_NUMBER").textValue;



                // second sheet name for chart          
                if (dataStructsList.Count > 1)
                {
                    // Only the last program is appended, so programs P1, P2 and P3 give "P1-P3"
                    // and the middle one does not appear.
                    name += "-" + dataStructsList[dataStructsList.Count - 1].getGuiParameter("OPT_PROG_NUMBER").textValue;

                    // At this point sheet 1 is the only sheet, so the summary chart is embedded
                    // there; program sheets are only added later.
                    oChart = oWB.Sheets[1].Shapes.AddChart(Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing).Chart;


                    // diagram type
                    oChart.ChartWizard(Type.Missing, Microsoft.Office.Interop.Excel.XlChartType.xlXYScatterSmoothNoMarkers, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, "");

                    
                    // x-Axis
                    Microsoft.Office.Interop.Excel.Axis tonxAxis = (Microsoft.Office.Interop.Excel.Axis)oChart.Axes(Microsoft.Office.Interop.Excel.XlAxisType.xlCategory, Microsoft.Office.Interop.Excel.XlAxisGroup.xlPrimary);
                    // FindResource throws when a key is missing in the main window's resources,
                    // which would end the export in the outer catch.
                    tonxAxis.HasTitle = true;
                    tonxAxis.AxisTitle.Text = "Zeit " + (string)App.mainWindow.FindResource("Time_Unit") + ":";

                    // main y-Axis
                    ((Microsoft.Office.Interop.Excel.Axis)oChart.Axes(Microsoft.Office.Interop.Excel.XlAxisType.xlValue, Microsoft.Office.Interop.Excel.XlAxisGroup.xlPrimary)).HasTitle = true;
                }

                // add data to worksheet
                foreach (DataStruct dataStruct in dataStructsList)
                {

                    // With several programs each one gets a fresh worksheet appended after the
                    // current last sheet, keeping sheet 1 for the summary chart; with a single
                    // program the one remaining sheet is reused.
                    if (dataStructsList.Count > 1)
                    {
                        oWB.Sheets.Add(Type.Missing, oWB.Sheets[oWB.Sheets.Count], 1, Microsoft.Office.Interop.Excel.XlSheetType.xlWorksheet);
                    }

                    //Get the first worksheet.                   
                    oSheet = (Microsoft.Office.Interop.Excel.Worksheet)(oWB.Sheets[oWB.Sheets.Count]);
                    // Excel rejects a sheet name already in use, so two DataStructs with the same
                    // program number throw here and end in the outer message box.
                    oSheet.Name = dataStruct.getGuiParameter("OPT_PROG_NUMBER").textValue;

                    // columns names for time and optional data models

                    // one, two or three columns after t
                    rowStart = 1;
                    // Channel columns start at G (column 7); columns A to F hold no data, and the
                    // embedded chart placed at D3 further down sits there.
                    columnStart = 7;

                    // Counts the channel columns written so far, so absent channels leave no gap:
                    // with time, voltage and temperature present they land in G, H and I.
                    int dataOffset = 0;

                    // Each channel block only runs when its list has entries; it writes a header
                    // in row 1 and values from row 2 down.
                    if (dataStruct.optionalData[(int)DataStruct.OptionalModel.Time].Count > 0)
                    {
                        // The trailing colon is part of the header text.
                        oSheet.Cells[rowStart, columnStart + dataOffset] = (string)App.mainWindow.FindResource("Excel_Label_88") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                        // data time cells in 0.000
                        oSheet.Columns[columnStart + dataOffset, System.Type.Missing].Cells.EntireColumn.NumberFormat = "0.000";

                        int listsize = dataStruct.optionalData[(int)DataStruct.OptionalModel.Time].Count;
                        // A listsize by 1 array has the shape of a one-column range, so set_Value
                        // fills the whole column in one COM call instead of one call per cell.
                        object[,] array_time = new object[listsize, 1];

                        for (int i = 0; i < listsize; i++)
                        {
                            // The cast applies to the element before the division, so this is
                            // floating division: a raw 1500 becomes 1.5, shown with three decimals
                            // by the column format.
                            array_time[i, 0] = (double)dataStruct.optionalData[(int)DataStruct.OptionalModel.Time][i] / 1000;
                        }

                        //copy to worksheet in one command
                        string[] address_time = ((string)oSheet.Cells[rowStart, columnStart + dataOffset].Address).Split('$');
                        // Address returns an absolute reference such as "$G$1"; splitting on '$'
                        // gives "", "G", "1", so index 1 is the column letter. The range then runs
                        // from G2 to G(1+listsize), so 300 samples fill G2:G301.
                        Microsoft.Office.Interop.Excel.Range range_time_values = oSheet.Range[address_time[1] + (rowStart + 1).ToString(), address_time[1] + (rowStart + 1 + listsize - 1).ToString()];
                        range_time_values.set_Value(Type.Missing, array_time);

                        // extend cells to fit
                        range_time_values.Columns.EntireColumn.AutoFit();

                        // Advancing only after a written channel keeps the later headers, borders,
                        // chart ranges and series indexes in step with the columns actually
                        // filled.
                        dataOffset += 1;
                    }

                    if (dataStruct.optionalData[(int)DataStruct.OptionalModel.Volt].Count > 0)
                    {
                        // Voltage, current and temperature headers are later read back as cell
                        // text and become part of the summary series names.
                        oSheet.Cells[rowStart, columnStart + dataOffset] = "Spannung: " + (string)App.mainWindow.FindResource("Voltage_Unit") + ":";
                        // data voltage cells in 0.00
                        oSheet.Columns[columnStart + dataOffset, System.Type.Missing].Cells.EntireColumn.NumberFormat = "0.00";

                        int listsize = dataStruct.optionalData[(int)DataStruct.OptionalModel.Volt].Count;
                        object[,] array_volt = new object[listsize, 1];

                        for (int i = 0; i < listsize; i++)
                        {
                            // A raw voltage of 1234 becomes 12.34, matching the two-decimal
                            // format.
                            array_volt[i, 0] = (double)dataStruct.optionalData[(int)DataStruct.OptionalModel.Volt][i] / 100;
                        }

                        //copy to worksheet in one command
                        string[] address_volt = ((string)oSheet.Cells[rowStart, columnStart + dataOffset].Address).Split('$');
                        Microsoft.Office.Interop.Excel.Range range_volt = oSheet.Range[address_volt[1] + (rowStart + 1).ToString(), address_volt[1] + (rowStart + 1 + listsize - 1).ToString()];
                        range_volt.set_Value(Type.Missing, array_volt);

                        // extend cells to fit
                        range_volt.Columns.EntireColumn.AutoFit();

                        dataOffset += 1;
                    }

                    if (dataStruct.optionalData[(int)DataStruct.OptionalModel.Ampere].Count > 0)
                    {
                        oSheet.Cells[rowStart, columnStart + dataOffset] = "Strom " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
                        // dataa strom cells in 0.00
                        oSheet.Columns[columnStart + dataOffset, System.Type.Missing].Cells.EntireColumn.NumberFormat = "0.00";

                        int listsize = dataStruct.optionalData[(int)DataStruct.OptionalModel.Ampere].Count;
                        object[,] array_ampere = new object[listsize, 1];

                        for (int i = 0; i < listsize; i++)
                        {
                            // Current uses the same divisor as voltage, so a raw 250 becomes 2.5.
                            array_ampere[i, 0] = (double)dataStruct.optionalData[(int)DataStruct.OptionalModel.Ampere][i] / 100;
                        }

                        //copy to worksheet in one command
                        string[] address_ampere = ((string)oSheet.Cells[rowStart, columnStart + dataOffset].Address).Split('$');
                        Microsoft.Office.Interop.Excel.Range range_ampere = oSheet.Range[address_ampere[1] + (rowStart + 1).ToString(), address_ampere[1] + (rowStart + 1 + listsize - 1).ToString()];
                        range_ampere.set_Value(Type.Missing, array_ampere);

                        // extend cells to fit
                        range_ampere.Columns.EntireColumn.AutoFit();

                        dataOffset += 1;
                    }

                    if (dataStruct.optionalData[(int)DataStruct.OptionalModel.Temperatur].Count > 0)
                    {
                        oSheet.Cells[rowStart, columnStart + dataOffset] = "Temperatur " + (string)App.mainWindow.FindResource("Temperature_Unit") + ":";
                        // data temperature cells in 0.0
                        oSheet.Columns[columnStart + dataOffset, System.Type.Missing].Cells.EntireColumn.NumberFormat = "0.0";

                        int listsize = dataStruct.optionalData[(int)DataStruct.OptionalModel.Temperatur].Count;
                        object[,] array_temp = new object[listsize, 1];

                        for (int i = 0; i < listsize; i++)
                        {
                            // A raw temperature of 235 becomes 23.5, matching the one-decimal
                            // format.
                            array_temp[i, 0] = (double)dataStruct.optionalData[(int)DataStruct.OptionalModel.Temperatur][i] / 10;
                        }

                        //copy to worksheet in one command
                        string[] address_temp = ((string)oSheet.Cells[rowStart, columnStart + dataOffset].Address).Split('$');
                        Microsoft.Office.Interop.Excel.Range range_temp = oSheet.Range[address_temp[1] + (rowStart + 1).ToString(), address_temp[1] + (rowStart + 1 + listsize - 1).ToString()];
                        range_temp.set_Value(Type.Missing, array_temp);

                        // extend cells to fit
                        range_temp.Columns.EntireColumn.AutoFit();

                        dataOffset += 1;
                    }

                    // Step and both reserve channels are written unscaled, with no number format
                    // and a fixed "[...]" unit instead of a resource.
                    if (dataStruct.optionalData[(int)DataStruct.OptionalModel.Step].Count > 0)
                    {                        
                        oSheet.Cells[rowStart, columnStart + dataOffset] = "Step [...]";
                        Microsoft.Office.Interop.Excel.Range column_step = oSheet.Columns[columnStart + dataOffset, System.Type.Missing];

                        int listsize = dataStruct.optionalData[(int)DataStruct.OptionalModel.Step].Count;
                        object[,] array_step = new object[listsize, 1];

                        for (int i = 0; i < listsize; i++)
                        {
                            array_step[i, 0] = (double)dataStruct.optionalData[(int)DataStruct.OptionalModel.Step][i];
                        }

                        //copy to worksheet in one command
                        string[] address_step = ((string)oSheet.Cells[rowStart, columnStart + dataOffset].Address).Split('$');
                        Microsoft.Office.Interop.Excel.Range range_step = oSheet.Range[address_step[1] + (rowStart + 1).ToString(), address_step[1] + (rowStart + 1 + listsize - 1).ToString()];
                        range_step.set_Value(Type.Missing, array_step);

                        // extend cells to fit
                        range_step.Columns.EntireColumn.AutoFit();

                        dataOffset += 1;
                    }

                    if (dataStruct.optionalData[(int)DataStruct.OptionalModel.Reserve].Count > 0)
                    {
                        oSheet.Cells[rowStart, columnStart + dataOffset] = "Reserve [...]";
                        Microsoft.Office.Interop.Excel.Range column_reserve = oSheet.Columns[columnStart + dataOffset, System.Type.Missing];

                        int listsize = dataStruct.optionalData[(int)DataStruct.OptionalModel.Reserve].Count;
                        object[,] array_reserve = new object[listsize, 1];

                        for (int i = 0; i < listsize; i++)
                        {
                            array_reserve[i, 0] = (double)dataStruct.optionalData[(int)DataStruct.OptionalModel.Reserve][i];
                        }

                        //copy to worksheet in one command
                        string[] address_reserve = ((string)oSheet.Cells[rowStart, columnStart + dataOffset].Address).Split('$');
                        Microsoft.Office.Interop.Excel.Range range_reserve = oSheet.Range[address_reserve[1] + (rowStart + 1).ToString(), address_reserve[1] + (rowStart + 1 + listsize - 1).ToString()];
                        range_reserve.set_Value(Type.Missing, array_reserve);

                        // extend cells to fit
                        range_reserve.Columns.EntireColumn.AutoFit();

                        dataOffset += 1;
                    }

                    // The address and range variable names repeat those of the Reserve block,
                    // which compiles because each lives in its own if scope.
                    if (dataStruct.optionalData[(int)DataStruct.OptionalModel.Reserve1].Count > 0)
                    {
                        oSheet.Cells[rowStart, columnStart + dataOffset] = "Reserve1 [...]";
                        Microsoft.Office.Interop.Excel.Range column_reserve1 = oSheet.Columns[columnStart + dataOffset, System.Type.Missing];

                        int listsize = dataStruct.optionalData[(int)DataStruct.OptionalModel.Reserve1].Count;
                        object[,] array_reserve1 = new object[listsize, 1];

                        for (int i = 0; i < listsize; i++)
                        {
                            array_reserve1[i, 0] = (double)dataStruct.optionalData[(int)DataStruct.OptionalModel.Reserve1][i];
                        }

                        //copy to worksheet in one command
                        string[] address_reserve = ((string)oSheet.Cells[rowStart, columnStart + dataOffset].Address).Split('$');
                        Microsoft.Office.Interop.Excel.Range range_reserve = oSheet.Range[address_reserve[1] + (rowStart + 1).ToString(), address_reserve[1] + (rowStart + 1 + listsize - 1).ToString()];
                        range_reserve.set_Value(Type.Missing, array_reserve1);

                        // extend cells to fit
                        range_reserve.Columns.EntireColumn.AutoFit();

                        dataOffset += 1;
                    }
                    int longest = 0;
                    // The longest list anywhere in optionalData, including lists beyond the seven
                    // handled above, sets the row count for borders and chart ranges; shorter
                    // channels leave empty cells at their bottom.
                    for (int i = 0; i < dataStruct.optionalData.Count; i++)
                    {
                        if (dataStruct.optionalData[i].Count > longest)
                            longest = dataStruct.optionalData[i].Count;
                    }     

                    // ranges for charts
                    string buchstabe_time = ((string)oSheet.Cells[rowStart, columnStart].Address).Split('$')[1];
                    // Letter of the last filled column, column 6 plus dataOffset; four channels
                    // end in J.
                    string buchstabe_opt = ((string)oSheet.Cells[rowStart, columnStart + dataOffset - 1].Address).Split('$')[1];

                    // add borders around first data row and header
                    BorderAround(oSheet.Range[buchstabe_time + "1", buchstabe_opt + "1"]);
                    // The data border spans row 2 to row longest+1, for example G2:J301 when four
                    // channels hold at most 300 values.
                    BorderAround(oSheet.Range[buchstabe_time + "2", buchstabe_opt + (longest + 1)]);


                    // range_opt_time is G, range_opt_first the next column H, and range_opt_last
                    // the last filled column.
                    string range_opt_time = ((string)oSheet.Cells[rowStart, columnStart].Address).Split('$')[1];
                    string range_opt_first = ((string)oSheet.Cells[rowStart, columnStart + 1].Address).Split('$')[1];
                    string range_opt_last = ((string)oSheet.Cells[rowStart, columnStart + dataOffset - 1].Address).Split('$')[1];

                    // The shared X values for every series come from column G, rows 2 to
                    // longest+1. Without a time channel, G holds the first other channel, which
                    // then serves as X.
                    Microsoft.Office.Interop.Excel.Range range_time = oSheet.get_Range(range_opt_time + "2", range_opt_time + (longest + 1));

                    // aggregated starts at H and includes header row 1, so the first filled column
                    // is left out and each remaining column keeps its header for naming.
                    Microsoft.Office.Interop.Excel.Range aggregated = oSheet.get_Range(range_opt_first + "1", range_opt_last + (longest + 1));
                    // Every value column of this program is also added to the summary chart.
                    if (oChart != null)
                    {
                        // Each column becomes one summary series named after the sheet and the
                        // column header, for example "P2 " followed by a temperature header. Time
                        // is its X, and rows 2 to longest+1 of that column are its Y.
                        foreach (Microsoft.Office.Interop.Excel.Range column in aggregated.Columns)
                        {
                            Microsoft.Office.Interop.Excel.Series summarySerie = ((Microsoft.Office.Interop.Excel.SeriesCollection)oChart.SeriesCollection(Type.Missing)).NewSeries();
                            summarySerie.Name = oSheet.Name + " " + (string)column.Cells[1, 1].Text;
                            summarySerie.XValues = range_time;
                            summarySerie.Values = oSheet.get_Range(column.Cells[2, 1], column.Cells[longest + 1, 1]);
                        }
                    }

                    // chart in excel-worksheet embedded (normal sheets have their own graph sheets)
                    Microsoft.Office.Interop.Excel.Chart oSheetChart = oSheet.Shapes.AddChart(Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing).Chart;
                    // Built from aggregated; the series indexes used further down count the series
                    // Excel creates from these columns, starting at 1.
                    oSheetChart.ChartWizard(aggregated, Microsoft.Office.Interop.Excel.XlChartType.xlXYScatterSmoothNoMarkers, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, "");

                    // position
                    oSheetChart.ChartArea.Left = (double)(oSheet.get_Range("D3", "D3").Left);
                    oSheetChart.ChartArea.Top = (double)(oSheet.get_Range("D3", "D3").Top);
                    // The address is built by string concatenation: "G" + dataOffset + "1" gives
                    // "G41" for dataOffset 4. The width is therefore the left offset of column G,
                    // and the height two thirds of it.
                    oSheetChart.ChartArea.Width = (double)(oSheet.get_Range(range_opt_time + dataOffset + "1", range_opt_time + dataOffset + "1").Left);
                    oSheetChart.ChartArea.Height = (double)(oSheet.get_Range(range_opt_time + dataOffset + "1", range_opt_time + dataOffset + "1").Left / 1.5);



                    // x-Axis
                    Microsoft.Office.Interop.Excel.Axis axis = (Microsoft.Office.Interop.Excel.Axis)oSheetChart.Axes(Microsoft.Office.Interop.Excel.XlAxisType.xlCategory, Microsoft.Office.Interop.Excel.XlAxisGroup.xlPrimary);
                    // axis2 is the primary value axis, and axis3 the secondary one used only by
                    // the current series.
                    Microsoft.Office.Interop.Excel.Axis axis2 = null;
                    Microsoft.Office.Interop.Excel.Axis axis3 = null;
                    axis.HasTitle = true;
                    axis.AxisTitle.Text = ((string)App.mainWindow.FindResource("Excel_Label_88")) + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";

                    // other y-axis
                    //  primary axis does not automatically have a title, secondary will look for the suitable title acc. to available data
                    dataOffset = 0;
                     // From here dataOffset is a 1-based series index, no longer a column count;
                     // the primary value axis starts untitled and later channels give it a title
                     // or extend it.
                     axis2   = (Microsoft.Office.Interop.Excel.Axis)( oSheetChart.Axes(Microsoft.Office.Interop.Excel.XlAxisType.xlValue, Microsoft.Office.Interop.Excel.XlAxisGroup.xlPrimary));
                     axis2.HasTitle = false;
                    // aggregated leaves out the first present column (time, else voltage); counting
                    // it makes the next channel series 1. Voltage has a series only when time exists.
                    if (dataStruct.optionalData[(int)DataStruct.OptionalModel.Time].Count > 0 || dataStruct.optionalData[(int)DataStruct.OptionalModel.Volt].Count > 0)
                    {
                        dataOffset += 1;
                    }

                    // Without a time channel, column G holds voltage and is the X range of every
                    // series rather than a series of its own.
                    if (dataStruct.optionalData[(int)DataStruct.OptionalModel.Time].Count > 0 && dataStruct.optionalData[(int)DataStruct.OptionalModel.Volt].Count > 0)
                    {
                        Microsoft.Office.Interop.Excel.Series serie = (Microsoft.Office.Interop.Excel.Series)(oSheetChart.SeriesCollection(dataOffset));
                        serie.XValues = range_time;                        
                        // Each styled channel gets a fixed line color, so the same channel looks
                        // alike on every program sheet.
                        serie.Format.Line.ForeColor.RGB = 16711680;
                        
                        // steal series axis from main chart axis
                        axis2 = (Microsoft.Office.Interop.Excel.Axis)(oSheetChart.Axes(Microsoft.Office.Interop.Excel.XlAxisType.xlValue, Microsoft.Office.Interop.Excel.XlAxisGroup.xlPrimary));
                        // Voltage sets the primary axis title first, so temperature and step
                        // titles are appended after it.
                        axis2.HasTitle = true;
                        axis2.AxisTitle.Text = "Spannung " + (string)App.mainWindow.FindResource("Voltage_Unit");
                        dataOffset += 1;
                    }

                    if (dataStruct.optionalData[(int)DataStruct.OptionalModel.Ampere].Count > 0)
                    {
                        Microsoft.Office.Interop.Excel.Series serie = (Microsoft.Office.Interop.Excel.Series)(oSheetChart.SeriesCollection(dataOffset));
                        serie.XValues = range_time;
                        serie.Format.Line.ForeColor.RGB = 255;
                        // Moving current to the secondary axis group gives it its own scale apart
                        // from the primary-axis channels; the secondary axis is fetched only after
                        // a series has been assigned to that group.
                        serie.AxisGroup = Microsoft.Office.Interop.Excel.XlAxisGroup.xlSecondary;
                        axis3 = (Microsoft.Office.Interop.Excel.Axis)(oSheetChart.Axes(Microsoft.Office.Interop.Excel.XlAxisType.xlValue, Microsoft.Office.Interop.Excel.XlAxisGroup.xlSecondary));
                        if (!axis3.HasTitle)
                        {                            
                            axis3.HasTitle = true;                          
                            axis3.AxisTitle.Text = "Strom " + (string)App.mainWindow.FindResource("Current_Unit");
                        }
                        else
                        {                           
                            axis3.AxisTitle.Text += ", Strom " + (string)App.mainWindow.FindResource("Current_Unit");
                        }
                        // Each styled series advances the index to the next present channel; an
                        // absent channel consumes no index, matching the gap-free column layout.
                        dataOffset += 1;
                    }

                    if (dataStruct.optionalData[(int)DataStruct.OptionalModel.Temperatur].Count > 0)
                    {
                        Microsoft.Office.Interop.Excel.Series serie = (Microsoft.Office.Interop.Excel.Series)(oSheetChart.SeriesCollection(dataOffset));
                        serie.XValues = range_time;
                        serie.Format.Line.ForeColor.RGB = 32768;
                        // A title is set when missing and otherwise extended with ", ", so
                        // channels sharing an axis are all named, for example voltage followed by
                        // temperature.
                        if (!axis2.HasTitle)
                        {
                            axis2.HasTitle = true;
                            axis2.AxisTitle.Text = "Temperatur " + (string)App.mainWindow.FindResource("Temperature_Unit");
                        }
                        else
                        {
                            axis2.AxisTitle.Text += ", Temperatur " + (string)App.mainWindow.FindResource("Temperature_Unit");
                        }
                        dataOffset += 1;
                    }

                    // Step shares the primary axis. Reserve and Reserve1 series, if present, keep
                    // Excel's default color and axis and add nothing to any title.
                    if (dataStruct.optionalData[(int)DataStruct.OptionalModel.Step].Count > 0)
                    {
                        Microsoft.Office.Interop.Excel.Series serie = (Microsoft.Office.Interop.Excel.Series)(oSheetChart.SeriesCollection(dataOffset));
                        serie.XValues = range_time;
                        serie.Format.Line.ForeColor.RGB = 32896;
                        if (!axis2.HasTitle)
                        {
                            axis2.HasTitle = true;
                            axis2.AxisTitle.Text = "Step [...]";
                        }
                        else
                        {
                            axis2.AxisTitle.Text += ", Step [...]";
                        }

                        dataOffset += 1;
                    }

                }

                //Replace Sheet1 with a chart.
                if (oChart != null && dataStructsList.Count > 1)
                {
                    // The summary chart leaves the first sheet and becomes a chart sheet carrying
                    // the combined name, for example "P1-P3".
                    oChart.Location(Microsoft.Office.Interop.Excel.XlChartLocation.xlLocationAsNewSheet, name);
                    // Alerts are off only around the delete, so Excel does not stop with a
                    // confirmation prompt; they are restored right after.
                    oXL.DisplayAlerts = false;
                    oWB.Sheets[2].Delete();
                    oXL.DisplayAlerts = true;
                }

                 // The dialog proposes the combined name and filters on .xls; cancelling returns
                 // early, but the finally block still quits Excel.
                 var saveFileDialog = new SaveFileDialog();
                 saveFileDialog.FileName = name;
                 saveFileDialog.Filter = "*.xls|*.xls";
                 if (saveFileDialog.ShowDialog() != true)
                     return;
                 // Passing true saves changes to the chosen file name before the workbook is
                 // closed.
                 oWB.Close(true, saveFileDialog.FileName, System.Reflection.Missing.Value);
            }
            catch(Exception exc)
            {
                // Any failure, such as an empty list, a missing resource, a rejected sheet name or
                // a COM error, is only reported by its message and never rethrown to the caller.
                MessageBox.Show(exc.Message);
            }
            finally
            {
               if (oXL != null)
               {                   
                   // Runs after success, a cancelled save and an exception alike, as long as the
                   // Application object was created.
                   oXL.Quit();                    
               }

            }
        }
    }
}
