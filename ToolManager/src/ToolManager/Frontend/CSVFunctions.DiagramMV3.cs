/*
 * Exports measured job data from one or more DataStruct records into a new, visible Excel workbook
 * through COM interop, then asks for a path and saves it. Each record's optionalData lists become
 * scaled value columns starting at column G on a sheet named after the record's program number.
 * That block is framed with borders and gets its own scatter chart on the same sheet. When more
 * than one record is passed, a shared comparison chart on the first sheet gets one series per
 * channel of each job, and is finally moved to a chart sheet named after the first and last
 * program numbers. Once created, the Excel instance is quit on every exit, including errors and a
 * cancelled save dialog.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using toolmanager.Parameter;
using excel = Microsoft.Office.Interop.Excel;

namespace toolmanager.Frontend
{
    partial class CSVFunctions
    {
        /// <summary>
        /// Each record's optionalData must be a List&lt;List&lt;int&gt;&gt; with at least seven
        /// lists, read by index as time, voltage, current, temperature, step and two reserve
        /// channels. An empty dataStructsList, a wrong type or too few lists throws inside the try
        /// block, and the message is shown to the user.
        /// </summary>
        public static void generateCVSFromDiagramMV3(Tool tool, List<DataStruct> dataStructsList)
        {
            string filename = "";
            excel.Application xlApp = null;
            excel.Workbook xlWorkBook;
            excel.Worksheet xlWorkSheet;
            excel.Range raTime;
            excel.Range ra1;
            // Passed wherever the interop API takes an optional argument, so Excel uses its
            // default.
            object misValue = System.Reflection.Missing.Value;
            int iRow = 1;
            int iCol = 1;
            int colOffset = 0;
            // Stays null for a single record, which turns off both the comparison series in the
            // loop and the move to a chart sheet at the end.
            excel.Chart xlChart = null;
            excel.Series series;

            try
            {
                // Create Excel object
                xlApp = new excel.Application();
                // Show workbook
                xlApp.Visible = true;
                xlApp.ScreenUpdating = true;

                int workbooksCount = xlApp.Workbooks.Count;
                // Add new workbook
                xlWorkBook = xlApp.Workbooks.Add(misValue);
                // delete default worksheets
                try
                {
                    // Reduces the new workbook to one sheet; the empty catch lets a failed delete
                    // end the loop without aborting the export.
                    while (xlWorkBook.Sheets.Count > 1)
                    {
                        xlWorkBook.Sheets[1].Delete();
                    }
                }
                catch { }
                // With several records only the first and last program numbers go into the name,
                // e.g. 101, 103 and 105 give "101-105".
                filename = dataStructsList[0].getGuiParameter("OPT_PROG_NUMBER").textValue;
                if (dataStructsList.Count > 1)
                {
                    filename += "-" + dataStructsList[dataStructsList.Count - 1].getGuiParameter("OPT_PROG_NUMBER").textValue;
                    // Create Chart
                    xlChart = xlWorkBook.Sheets[1].Shapes.AddChart().Chart;

                    // No source range is given, so the chart starts without data; series are added
                    // per job further down.
                    xlChart.ChartWizard(Type.Missing, excel.XlChartType.xlXYScatterSmoothNoMarkers, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, "", Type.Missing, Type.Missing);
                    // Category Axis
                    excel.Axis categoryAxis_X = (excel.Axis)xlChart.Axes(excel.XlAxisType.xlCategory, excel.XlAxisGroup.xlPrimary);
                    categoryAxis_X.HasTitle = true;
                    categoryAxis_X.AxisTitle.Text = "Zeit " + (string)App.mainWindow.FindResource("Time_Unit") + ":";

                    // Value Axis
                    ((excel.Axis)xlChart.Axes(excel.XlAxisType.xlValue, excel.XlAxisGroup.xlPrimary)).HasTitle = true;
                }
                foreach (DataStruct rec in dataStructsList)
                {
                    // add additional JobDataTable if more than one job is being compared
                    if (dataStructsList.Count > 1)
                    {
                        // Inserts the new sheet after the current last one, so the lookup of the
                        // last sheet just below finds it. With a single record nothing is added
                        // and the one remaining sheet is used.
                        xlWorkBook.Sheets.Add(System.Reflection.Missing.Value, xlWorkBook.Sheets[xlWorkBook.Sheets.Count], 1, excel.XlSheetType.xlWorksheet);
                    }
                    // Jobdatatable
                    xlWorkSheet = xlWorkBook.Sheets[xlWorkBook.Sheets.Count];
                    // name of the sheet should be name of the DataStruct for the according job
                    xlWorkSheet.Name = rec.getGuiParameter("OPT_PROG_NUMBER").textValue;
                    iRow = 1;
                    iCol = 7;
                    colOffset = 0;
                    // Cells takes (row, column), so iRow is row 1, the header row, and iCol +
                    // colOffset is the column, starting at column 7 (G). colOffset only advances
                    // for non-empty channels, so columns stay packed with no gaps.
                    if (((List<List<int>>)rec.optionalData)[0].Count > 0)
                    {
                        // time in ms
                        xlWorkSheet.Cells[iRow, iCol + colOffset] = (string)App.mainWindow.FindResource("Excel_Label_88") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                        // The number format is set on the whole column before writing, so every
                        // value shows three decimals.
                        xlWorkSheet.Columns[iCol + colOffset, Type.Missing].Cells.EntireColumn.NumberFormat = "0.000";
                        int length = ((List<List<int>>)rec.optionalData)[0].Count;
                        // A two-dimensional array with one column lets the whole channel be
                        // written in a single range assignment instead of cell by cell.
                        object[,] ot = new object[length, 1];
                        for (int i = 0; i < length; i++)
                        {
                            // Raw values are divided by 1000, e.g. 1500 becomes 1.500.
                            ot[i, 0] = ((List<List<int>>)rec.optionalData)[0][i] / 1000.0;
                        }
                        // Address returns a string such as "$G$1"; splitting on '$' gives "", "G",
                        // "1", so index 1 is the column letter. For a length of 3 the range is
                        // G2:G4.
                        string[] range = ((string)xlWorkSheet.Cells[iRow, iCol + colOffset].Address).Split('$');
                        raTime = xlWorkSheet.Range[range[1] + (iRow + 1).ToString(), range[1] + (iRow + 1 + length - 1).ToString()];
                        raTime.Value = ot;
                        raTime.Columns.EntireColumn.AutoFit();
                        colOffset++;
                    }
                    if (((List<List<int>>)rec.optionalData)[1].Count > 0)
                    {
                        xlWorkSheet.Cells[iRow, iCol + colOffset] = "Spannung: " + (string)App.mainWindow.FindResource("Voltage_Unit") + ":";
                        xlWorkSheet.Columns[iCol + colOffset, Type.Missing].Cells.EntireColumn.NumberFormat = "0.00";
                        // Werte schreiben
                        int length = ((List<List<int>>)rec.optionalData)[1].Count;
                        object[,] ot = new object[length, 1];
                        for (int i = 0; i < length; i++)
                        {
                            // Divided by 100, e.g. 1234 becomes 12.34.
                            ot[i, 0] = ((List<List<int>>)rec.optionalData)[1][i] / 100.0;
                        }
                        // two decimal for this value
                        string[] range = ((string)xlWorkSheet.Cells[iRow, iCol + colOffset].Address).Split('$');
                        raTime = xlWorkSheet.Range[range[1] + (iRow + 1).ToString(), range[1] + (iRow + 1 + length - 1).ToString()];
                        raTime.Value = ot;
                        raTime.Columns.EntireColumn.AutoFit();
                        colOffset++;
                    }
                    if (((List<List<int>>)rec.optionalData)[2].Count > 0)
                    {
                        // current
                        xlWorkSheet.Cells[iRow, iCol + colOffset] = "Strom " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
                        xlWorkSheet.Columns[iCol + colOffset, Type.Missing].Cells.EntireColumn.NumberFormat = "0.00";
                        // write values
                        int length = ((List<List<int>>)rec.optionalData)[2].Count;
                        object[,] ot = new object[length, 1];
                        for (int i = 0; i < length; i++)
                        {
                            // Also divided by 100, e.g. 250 becomes 2.50.
                            ot[i, 0] = ((List<List<int>>)rec.optionalData)[2][i] / 100.0;
                        }
                        // two decimal for this value
                        string[] range = ((string)xlWorkSheet.Cells[iRow, iCol + colOffset].Address).Split('$');
                        raTime = xlWorkSheet.Range[range[1] + (iRow + 1).ToString(), range[1] + (iRow + 1 + length - 1).ToString()];
                        raTime.Value = ot;
                        raTime.Columns.EntireColumn.AutoFit();

                        // offset for columns
                        colOffset++;
                    }
                    if (((List<List<int>>)rec.optionalData)[3].Count > 0)
                    {
                        // Temperature
                        xlWorkSheet.Cells[iRow, iCol + colOffset] = "Temperatur " + (string)App.mainWindow.FindResource("Temperature_Unit") + ":";
                        xlWorkSheet.Columns[iCol + colOffset, Type.Missing].Cells.EntireColumn.NumberFormat = "0.0";
                        // write temperature
                        int length = ((List<List<int>>)rec.optionalData)[3].Count;
                        object[,] ot = new object[length, 1];
                        for (int i = 0; i < length; i++)
                        {
                            // Divided by 10, e.g. 253 becomes 25.3.
                            ot[i, 0] = ((List<List<int>>)rec.optionalData)[3][i] / 10.0;
                        }
                        string[] range = ((string)xlWorkSheet.Cells[iRow, iCol + colOffset].Address).Split('$');
                        raTime = xlWorkSheet.Range[range[1] + (iRow + 1).ToString(), range[1] + (iRow + 1 + length - 1).ToString()];
                        raTime.Value = ot;
                        raTime.Columns.EntireColumn.AutoFit();

                        colOffset++;
                    }
                    if (((List<List<int>>)rec.optionalData)[4].Count > 0)
                    {
                        // Step
                        xlWorkSheet.Cells[iRow, iCol + colOffset] = "Step [...]";
                        // write step
                        int length = ((List<List<int>>)rec.optionalData)[4].Count;
                        object[,] ot = new object[length, 1];
                        for (int i = 0; i < length; i++)
                        {
                            // Step and the two reserve channels are written unscaled, only
                            // converted to double.
                            ot[i, 0] = (double)((List<List<int>>)rec.optionalData)[4][i];
                        }

                        string[] range = ((string)xlWorkSheet.Cells[iRow, iCol + colOffset].Address).Split('$');
                        raTime = xlWorkSheet.Range[range[1] + (iRow + 1).ToString(), range[1] + (iRow + 1 + length - 1).ToString()];
                        raTime.Value = ot;
                        raTime.Columns.EntireColumn.AutoFit();

                        colOffset++;
                    }
                    if (((List<List<int>>)rec.optionalData)[5].Count > 0)
                    {
                        // Reserve
                        xlWorkSheet.Cells[iRow, iCol + colOffset] = "Reserve [...]";
                        // write .. Reserve
                        int length = ((List<List<int>>)rec.optionalData)[5].Count;
                        object[,] ot = new object[length, 1];
                        for (int i = 0; i < length; i++)
                        {
                            ot[i, 0] = (double)((List<List<int>>)rec.optionalData)[5][i];
                        }

                        string[] range = ((string)xlWorkSheet.Cells[iRow, iCol + colOffset].Address).Split('$');
                        raTime = xlWorkSheet.Range[range[1] + (iRow + 1).ToString(), range[1] + (iRow + 1 + length - 1).ToString()];
                        raTime.Value = ot;
                        raTime.Columns.EntireColumn.AutoFit();

                        colOffset++;
                    }
                    if (((List<List<int>>)rec.optionalData)[6].Count > 0)
                    {
                        // Reserve
                        xlWorkSheet.Cells[iRow, iCol + colOffset] = "Reserve1 [...]";
                        // write .. Reserve
                        int length = ((List<List<int>>)rec.optionalData)[6].Count;
                        object[,] ot = new object[length, 1];
                        for (int i = 0; i < length; i++)
                        {
                            ot[i, 0] = (double)((List<List<int>>)rec.optionalData)[6][i];
                        }

                        string[] range = ((string)xlWorkSheet.Cells[iRow, iCol + colOffset].Address).Split('$');
                        raTime = xlWorkSheet.Range[range[1] + (iRow + 1).ToString(), range[1] + (iRow + 1 + length - 1).ToString()];
                        raTime.Value = ot;
                        raTime.Columns.EntireColumn.AutoFit();

                        colOffset++;
                    }

                    // Channels may differ in length, so borders and chart ranges use the longest
                    // one. Lengths 100, 100 and 80 give 100, covering rows 2 to 101.
                    int maxCount = 0;
                    for (int i = 0; i < ((List<List<int>>)rec.optionalData).Count; i++)
                        if (((List<List<int>>)rec.optionalData)[i].Count > maxCount)
                            maxCount = ((List<List<int>>)rec.optionalData)[i].Count;

                    // Despite their names, fromRow and toRow hold the column letters of the first
                    // and last written columns, e.g. G and J when four channels are present.
                    string fromRow = ((string)xlWorkSheet.Cells[iRow, iCol].Address).Split('$')[1];
                    string toRow = ((string)xlWorkSheet.Cells[iRow, iCol + colOffset - 1].Address).Split('$')[1];
                    // One frame goes around the header row and a separate one around the data
                    // block below it.
                    BorderAround(xlWorkSheet.Range[fromRow + "1", toRow + "1"]);
                    BorderAround(xlWorkSheet.Range[fromRow + "2", toRow + (maxCount + 1).ToString()]);
                    string time = ((string)xlWorkSheet.Cells[iRow, iCol].Address).Split('$')[1];
                    string fromColumn = ((string)xlWorkSheet.Cells[iRow, iCol + 1].Address).Split('$')[1];
                    string toColumn = ((string)xlWorkSheet.Cells[iRow, iCol + colOffset - 1].Address).Split('$')[1];
                    raTime = xlWorkSheet.Range[time + "2", time + (maxCount + 1).ToString()];
                    // ra1 runs from column H to the last written column and includes the header
                    // row. Column G, taken as the x values in raTime, is left out.
                    ra1 = xlWorkSheet.Range[fromColumn + "1", toColumn + (maxCount + 1).ToString()];
                    // Every measured channel of this job is also added to the shared comparison chart.
                    if (xlChart != null)
                    {
                        // Each column of ra1 becomes one comparison series named after the sheet
                        // and the column header. All of them share column G of this job as x
                        // values and use rows 2 to maxCount+1 as y values.
                        foreach (excel.Range col in ra1.Columns)
                        {
                            series = ((excel.SeriesCollection)xlChart.SeriesCollection()).NewSeries();
                            series.Name = xlWorkSheet.Name + " " + (string)col.Cells[1, 1].Text;
                            series.XValues = raTime;
                            series.Values = xlWorkSheet.Range[col.Cells[2, 1], col.Cells[maxCount + 1, 1]];
                        }
                    }

                    excel.Chart jobChart = xlWorkSheet.Shapes.AddChart().Chart;
                    // The per-job chart is built directly from ra1, so Excel creates its series
                    // from that range. The steps below only adjust those series by index.
                    jobChart.ChartWizard(ra1, excel.XlChartType.xlXYScatterSmoothNoMarkers, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, "", Type.Missing, Type.Missing);
                    // The chart's top-left corner is placed at cell D3.
                    jobChart.ChartArea.Left = (float)(double)xlWorkSheet.Range["D3", "D3"].Left;
                    jobChart.ChartArea.Top = (float)(double)xlWorkSheet.Range["D3", "D3"].Top;
                    // The address is the time column letter, colOffset's digits and a literal 1
                    // joined as text, e.g. "G41" for a colOffset of 4. Only its Left is read,
                    // which depends on the column alone, so the width is the distance from the
                    // sheet's left edge to column G.
                    jobChart.ChartArea.Width = (float)(double)xlWorkSheet.Range[time + colOffset.ToString() + 1, time + colOffset.ToString() + 1].Left;
                    // Height is two thirds of that width, e.g. 300 points wide gives 200 points
                    // high.
                    jobChart.ChartArea.Height = (float)(double)(xlWorkSheet.Range[time + colOffset.ToString() + 1, time + colOffset.ToString() + 1].Left / 1.5);

                    // Category Axis
                    excel.Axis categoryAxis_X = (excel.Axis)jobChart.Axes(excel.XlAxisType.xlCategory, excel.XlAxisGroup.xlPrimary);
                    excel.Axis valueAxis_Y = null, secondaryValueAxis_Y = null;
                    categoryAxis_X.HasTitle = true;
                    categoryAxis_X.AxisTitle.Text = (string)App.mainWindow.FindResource("Excel_Label_88") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                    // SeriesCollection is 1-based, and ra1 excludes the first present column
                    // (time, else voltage), the x column. Counting it here makes the next channel
                    // address series 1. Voltage has a series only when time exists.
                    int seriesCreated = 0;
                    valueAxis_Y = (excel.Axis)jobChart.Axes(excel.XlAxisType.xlValue, excel.XlAxisGroup.xlPrimary);
                    // The title is switched off first, so whichever of voltage, temperature or
                    // step comes first below sets it, and later ones append.
                    valueAxis_Y.HasTitle = false;
                    if (((List<List<int>>)rec.optionalData)[0].Count > 0 || ((List<List<int>>)rec.optionalData)[1].Count > 0)
                        seriesCreated++;
                    if (((List<List<int>>)rec.optionalData)[0].Count > 0 && ((List<List<int>>)rec.optionalData)[1].Count > 0)
                    {
                        series = (excel.Series)jobChart.SeriesCollection(seriesCreated);
                        series.XValues = raTime;
                        // Excel reads this value with red in the lowest byte, so 0xFF0000 is blue
                        // and 0x0000FF below is red.
                        series.Format.Line.ForeColor.RGB = 0xFF0000;
                        valueAxis_Y = (excel.Axis)jobChart.Axes(excel.XlAxisType.xlValue, excel.XlAxisGroup.xlPrimary);
                        valueAxis_Y.HasTitle = true;
                        valueAxis_Y.AxisTitle.Text = "Spannung " + (string)App.mainWindow.FindResource("Voltage_Unit");

                        seriesCreated++;
                    }
                    if (((List<List<int>>)rec.optionalData)[2].Count > 0)
                    {
                        series = (excel.Series)jobChart.SeriesCollection(seriesCreated);
                        series.XValues = raTime;
                        series.Format.Line.ForeColor.RGB = 0x0000FF;
                        // Current is moved to the secondary axis, so its scale is independent of
                        // voltage, temperature and step on the primary axis.
                        series.AxisGroup = excel.XlAxisGroup.xlSecondary;
                        secondaryValueAxis_Y = (excel.Axis)jobChart.Axes(excel.XlAxisType.xlValue, excel.XlAxisGroup.xlSecondary);
                        // Current is the only series put on the secondary axis, so this check
                        // decides between setting its title and appending to an existing one.
                        if (secondaryValueAxis_Y.HasTitle == false)
                        {
                            secondaryValueAxis_Y.HasTitle = true;
                            secondaryValueAxis_Y.AxisTitle.Text = "Strom " + (string)App.mainWindow.FindResource("Current_Unit");
                        }
                        else
                            secondaryValueAxis_Y.AxisTitle.Text += ", Strom " + (string)App.mainWindow.FindResource("Current_Unit");
                        seriesCreated++;
                    }
                    if (((List<List<int>>)rec.optionalData)[3].Count > 0)
                    {
                        series = (excel.Series)jobChart.SeriesCollection(seriesCreated);
                        series.XValues = raTime;
                        series.Format.Line.ForeColor.RGB = 0x008000;
                        // If no voltage is present, the primary axis still has no title, as set
                        // above, so temperature sets the title instead of appending to it.
                        if (valueAxis_Y.HasTitle == false)
                        {
                            valueAxis_Y.HasTitle = true;
                            valueAxis_Y.AxisTitle.Text = "Temperatur " + (string)App.mainWindow.FindResource("Temperature_Unit");
                        }
                        else
                            valueAxis_Y.AxisTitle.Text += ", Temperatur " + (string)App.mainWindow.FindResource("Temperature_Unit");
                        seriesCreated++;
                    }
                    // The reserve channels come after step, so skipping them leaves the series
                    // indices above correct. Their series keep Excel's default x values and
                    // colours.
                    if (((List<List<int>>)rec.optionalData)[4].Count > 0)
                    {
                        series = (excel.Series)jobChart.SeriesCollection(seriesCreated);
                        series.XValues = raTime;
                        series.Format.Line.ForeColor.RGB = 0x008080;
                        if (valueAxis_Y.HasTitle == false)
                        {
                            valueAxis_Y.HasTitle = true;
                            valueAxis_Y.AxisTitle.Text = "Step [...]";
                        }
                        else
                            valueAxis_Y.AxisTitle.Text += ", Step [...]";
                        // With voltage, temperature and step present, the primary axis title reads
                        // "Spannung …, Temperatur …, Step [...]".
                        seriesCreated++;
                    }
                }

                // move chart to own chartsheet
                if (xlChart != null && dataStructsList.Count > 1)
                {
                    // Moves the comparison chart to a new chart sheet named after the combined
                    // file name, e.g. "101-105".
                    xlChart.Location(excel.XlChartLocation.xlLocationAsNewSheet, filename);
                    // Alerts are off only around the delete, so Excel does not stop the export to
                    // ask for confirmation.
                    xlApp.DisplayAlerts = false;
                    // Deletes the sheet now at position 2, after the chart was moved off the first
                    // sheet.
                    xlWorkBook.Sheets[2].Delete();
                    xlApp.DisplayAlerts = true;
                }

                SaveFileDialog dlg = new SaveFileDialog();
                dlg.FileName = filename;
                dlg.Filter = "*.xls|*.xls";
                // ShowDialog returns a nullable bool, so both false and null count as cancel.
                // Returning skips the save, but the finally block still quits Excel.
                if (dlg.ShowDialog() != true)
                    return;
                // Closing with SaveChanges set to true writes the workbook to the chosen path in
                // the same call.
                xlWorkBook.Close(true, dlg.FileName, misValue);
            }
            catch (Exception e)
            {
                // Any error from any step, including a COM call, a cast or an index, ends the
                // export here.
                MessageBox.Show(e.Message);
            }
            finally
            {
                // xlApp is null only when the Excel application could not be created, and then
                // there is nothing to quit.
                if (xlApp != null)
                    xlApp.Quit();
            }
        }
    }
}
