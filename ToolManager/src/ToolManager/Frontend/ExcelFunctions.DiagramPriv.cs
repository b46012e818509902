/*
 * Exports one or more program data sets to a visible Excel workbook through COM interop, with one
 * worksheet per data set named after its OPT_PROG_NUMBER. Each sheet gets the nonempty lists from
 * optionalData as columns from G onward, plus a smoothed scatter chart over them. It also gets
 * helper cells and extra chart series for the enabled windows and curves, and a side table of
 * those limits with their tolerance bands. With more than one data set, a comparison chart sits on
 * the first sheet, gains one series per data set inside the loop, and at the end is moved to its
 * own chart sheet named after the first and last program numbers. A save dialog then names the
 * file, and Excel is quit in the finally block whether or not an exception was caught and shown.
 * The counters cell, offset and unit are shared by all blocks of a sheet and change meaning
 * between sections, so the order of the blocks matters.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Windows;

namespace toolmanager.Frontend
{
    partial class ExcelFunctions
    {
        /// <summary>
        /// Erstellt eine Excel-Datei PRIV-Programme mit den uebergebenen Parametern.
        /// </summary>
        public static void generateExcelFromDiagramPRIV(Parameter.Tool tool, List<Parameter.DataStruct> dataStructsList)
        {
            // Becomes the first program number, extended with "-" and the last program number when
            // there are several data sets. It names both the comparison chart sheet and the
            // default file name offered in the save dialog, for example "100-103" for programs 100
            // to 103.
            string fileName = "";
            // Missing.Value is passed wherever an optional parameter of the Excel interop API
            // should keep Excel's default.
            object missValue = System.Reflection.Missing.Value;
            // Stays null until Excel has started, so the finally block can tell whether there is
            // an instance to quit.
            Microsoft.Office.Interop.Excel.Application excelApp = null;
            Microsoft.Office.Interop.Excel.Workbook workBook;
            Microsoft.Office.Interop.Excel.Worksheet workSheet;
            // cell is the worksheet row and offset the column that the writing steps use. Both are
            // reset for every sheet and take other meanings in later sections, as the comments
            // below describe.
            int cell = 1;
            int offset = 1;
            // Stays null unless more than one data set is passed. The loop and the final step test
            // it to decide whether a comparison series is added and whether a chart sheet is
            // produced.
            Microsoft.Office.Interop.Excel.Chart chartWeg2 = null;
            try
            {
                // Creating the Application starts a new Excel instance through COM. If Excel
                // cannot be started, the exception goes to the outer catch and excelApp remains
                // null.
                excelApp = new Microsoft.Office.Interop.Excel.Application();
                // Excel is shown and redraws while the sheets are filled, so the user sees the
                // export being built.
                excelApp.Visible = true;
                excelApp.ScreenUpdating = true;
                int index = excelApp.Workbooks.Count + 1;
                // Passing Missing.Value creates a workbook with Excel's default number of blank
                // sheets.
                workBook = excelApp.Workbooks.Add(System.Reflection.Missing.Value);
                try
                {
                    // Deletes the front sheet until one remains, so the later code can count on
                    // starting with exactly one sheet. With one data set that sheet receives the
                    // data. With several data sets it holds the comparison chart, and new sheets
                    // are appended after it.
                    while (workBook.Sheets.Count > 1)
                    {
                        workBook.Sheets[1].Delete();
                    }
                }
                catch { }//Faengt den Fall ab, dass kein Excel vorhanden ist.
                // Indexing element 0 throws on an empty list. The exception reaches the outer
                // catch, its message is shown, Excel is quit in finally, and nothing is saved.
                fileName = dataStructsList[0].getGuiParameter("OPT_PROG_NUMBER").textValue;
                if ((dataStructsList.Count > 1))//Zwei Programme > die Weg2-Grafik
                {
                    // Only the first and last program numbers go into the name, and middle ones
                    // are left out. For example, programs 100, 101 and 102 give "100-102".
                    fileName += "-" + dataStructsList[dataStructsList.Count - 1].getGuiParameter("OPT_PROG_NUMBER").textValue;
                    // The comparison chart is embedded on the first sheet with default position
                    // and size. It is moved to its own sheet only after every data set has been
                    // written.
                    chartWeg2 = workBook.Sheets[1].Shapes.AddChart(Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing).Chart;
                    // Only the chart type, smoothed lines without markers, and an empty title are
                    // set. The source is left missing because the series are added one per data
                    // set inside the loop.
                    chartWeg2.ChartWizard(missValue, Microsoft.Office.Interop.Excel.XlChartType.xlXYScatterSmoothNoMarkers, missValue, missValue, missValue, missValue, missValue, missValue, "", missValue, missValue);
                    // In a scatter chart the category axis is the X axis. Here it gets the travel
                    // label with the length unit.
                    Microsoft.Office.Interop.Excel.Axis chart2Axis = (Microsoft.Office.Interop.Excel.Axis)chartWeg2.Axes(Microsoft.Office.Interop.Excel.XlAxisType.xlCategory, Microsoft.Office.Interop.Excel.XlAxisGroup.xlPrimary);
                    Microsoft.Office.Interop.Excel.Axis myAxisSec = null;
                    chart2Axis.HasTitle = true;
                    chart2Axis.AxisTitle.Text = (string)App.mainWindow.FindResource("Excel_Label_PRIV_100") + " " + (string)App.mainWindow.FindResource("Length_Unit") + ":";
                    // The primary value axis is the Y axis of the comparison chart. Its title text
                    // is chosen just below.
                    myAxisSec = (Microsoft.Office.Interop.Excel.Axis)chartWeg2.Axes(Microsoft.Office.Interop.Excel.XlAxisType.xlValue, Microsoft.Office.Interop.Excel.XlAxisGroup.xlPrimary);
                    myAxisSec.HasTitle = true;

                    // The Y title follows the DMS setting of the first data set only: force in the
                    // kForce unit when DMS is on, otherwise current. Later data sets with a
                    // different setting still add their series under this title.
                    if (dataStructsList[0].getGuiParameter("DMS").numberValue == (int)Parameter.DMS.ON)
                    {
                        myAxisSec.AxisTitle.Text = (string)App.mainWindow.FindResource("Excel_Label_PRIV_101") + " " + (string)App.mainWindow.FindResource("kForce_Unit");
                    }
                    else
                    {
                        myAxisSec.AxisTitle.Text = (string)App.mainWindow.FindResource("Excel_Label_91") + " " + (string)App.mainWindow.FindResource("Current_Unit");
                    }
                }

                // Each pass fills one worksheet for one data set. When the comparison chart
                // exists, the pass also adds that data set's travel curve to it.
                foreach (Parameter.DataStruct dataStruct in dataStructsList)
                {
                    if ((dataStructsList.Count > 1))//Arbeitsblaetter einfuegen angefangen beim 2. Blatt
                    {
                        // Appends a worksheet after the current last sheet, so the new sheet
                        // becomes the last one and is picked up just below. With a single data set
                        // nothing is added, and the one remaining sheet is used.
                        workBook.Sheets.Add(System.Reflection.Missing.Value, workBook.Sheets[workBook.Sheets.Count], 1, Microsoft.Office.Interop.Excel.XlSheetType.xlWorksheet);
                    }
                    //Daten eintragen

                    bool isDMS = dataStruct.getGuiParameter("DMS").numberValue == (int)Parameter.DMS.ON;//true =DMS und false = WP

                    workSheet = (Microsoft.Office.Interop.Excel.Worksheet)workBook.Sheets[workBook.Sheets.Count];
                    // Excel throws when a sheet name is already used in the workbook or is not
                    // valid as a sheet name, for example when two data sets share a program
                    // number. That ends the whole export through the outer catch.
                    workSheet.Name = dataStruct.getGuiParameter("OPT_PROG_NUMBER").textValue;
                    // Row 1 holds the headers, and data rows start at row 2 on every sheet.
                    cell = 1;
                    offset = 7;//Spalte G
                    Microsoft.Office.Interop.Excel.Range range;
                    // unit counts the data columns written so far. A channel whose list is empty
                    // takes no column, so the following channels move one column to the left.
                    int unit = 0;

                    // optionalData is cast to a list of int lists and indexed up to 4, so it must
                    // hold at least five lists. The channels are written in the order index 4, 1,
                    // 0, 2, 3. A different type or fewer lists throws and ends the export through
                    // the outer catch.
                    if (((List<List<int>>)dataStruct.optionalData)[4].Count > 0)//Zeit
                    {
                        // The header goes into row 1 of the next free column, offset + unit.
                        workSheet.Cells[cell, offset + unit] = (string)App.mainWindow.FindResource("Excel_Label_88") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                        range = (Microsoft.Office.Interop.Excel.Range)workSheet.Columns[offset + unit, System.Type.Missing];//G Spalte fuer Zeit
                        // The whole column gets three decimals. The header cell is formatted as
                        // well, but it keeps its text.
                        range.Cells.EntireColumn.NumberFormat = "0.000";
                        int dimension = ((List<List<int>>)dataStruct.optionalData)[4].Count;
                        // The values are gathered into a dimension-by-1 array so that a single
                        // set_Value call writes the whole column, instead of one COM call per
                        // cell.
                        var data = new object[dimension, 1];
                        for (int i = 0; i < dimension; i++)
                        {
                            // Raw integers are divided by 1000, so 2500 is written as 2.500.
                            data[i, 0] = ((List<List<int>>)dataStruct.optionalData)[4][i] / 1000.0d;
                        }
                        // Address returns an absolute reference such as "$G$1". Splitting at '$'
                        // gives "", "G" and "1", so element 1 is the column letter used to build
                        // the A1-style data range.
                        string[] headerIndex = workSheet.Cells[cell, offset + unit].Address.Split('$');
                        // The range runs from row 2 to row dimension + 1, so 500 values fill
                        // G2:G501. This matches the array length exactly, which set_Value needs to
                        // fill every cell.
                        range = workSheet.Range[headerIndex[1] + (cell + 1).ToString(), headerIndex[1] + (cell + 1 + dimension - 1).ToString()];
                        range.set_Value(System.Type.Missing, data);
                        // The width is fitted after the values are written, so it covers both the
                        // header and the numbers.
                        range.Columns.EntireColumn.AutoFit();
                        // unit moves on only when this channel had values, so the next channel
                        // lands in the next free column.
                        unit++;
                    }
                    if (((List<List<int>>)dataStruct.optionalData)[1].Count > 0)//Weg
                    {
                        workSheet.Cells[cell, offset + unit] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_100") + " " + (string)App.mainWindow.FindResource("Length_Unit") + ":";
                        // The column letter in the inline note holds only when a time list is
                        // present. Without one, travel is written to column G.
                        range = (Microsoft.Office.Interop.Excel.Range)workSheet.Columns[offset + unit, System.Type.Missing];//H Spalte fuer Weg
                        // The travel format depends on the global display unit: three decimals for
                        // inch, otherwise two.
                        if (Parameter.Display.wayUnits == Parameter.WAY.INCH)
                        {
                            range.Cells.EntireColumn.NumberFormat = "0.000";
                        }
                        else
                        {
                            range.Cells.EntireColumn.NumberFormat = "0.00";//NORMAL
                        }
                        int dimension = ((List<List<int>>)dataStruct.optionalData)[1].Count;
                        var data = new object[dimension, 1];
                        for (int i = 0; i < dimension; i++)
                        {
                            // Raw values are divided by 100 and then passed through
                            // Parameter.Display.calculateDisplayWay. For example, 1234 enters that
                            // call as 12.34.
                            data[i, 0] = Parameter.Display.calculateDisplayWay(((List<List<int>>)dataStruct.optionalData)[1][i] / 100.0d);
                        }
                        string[] headerIndex = workSheet.Cells[cell, offset + unit].Address.Split('$');
                        range = workSheet.Range[headerIndex[1] + (cell + 1).ToString(), headerIndex[1] + (cell + 1 + dimension - 1).ToString()];
                        range.set_Value(System.Type.Missing, data);
                        range.Columns.EntireColumn.AutoFit();
                        unit++;
                    }
                    if (((List<List<int>>)dataStruct.optionalData)[0].Count > 0)//kForce
                    {
                        workSheet.Cells[cell, offset + unit] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_101") + " " + (string)App.mainWindow.FindResource("kForce_Unit") + ":";
                        range = (Microsoft.Office.Interop.Excel.Range)workSheet.Columns[offset + unit, System.Type.Missing];//I Spalte fuer kForce
                        // The kForce format depends on the global display unit: two decimals for
                        // kilonewton, otherwise whole numbers.
                        if (Parameter.Display.kforceUnits == Parameter.KFORCE.KILONEWTON)
                        {
                            range.Cells.EntireColumn.NumberFormat = "0.00";
                        }
                        else
                        {
                            range.Cells.EntireColumn.NumberFormat = "0";//NORMAL
                        }
                        int dimension = ((List<List<int>>)dataStruct.optionalData)[0].Count;
                        var data = new object[dimension, 1];
                        for (int i = 0; i < dimension; i++)
                        {
                            // Divided by 100 and passed through
                            // Parameter.Display.calculateDisplaykForce. For example, 1550 enters
                            // that call as 15.5.
                            data[i, 0] = Parameter.Display.calculateDisplaykForce(((List<List<int>>)dataStruct.optionalData)[0][i] / 100.0d);
                        }
                        string[] headerIndex = workSheet.Cells[cell, offset + unit].Address.Split('$');
                        range = workSheet.Range[headerIndex[1] + (cell + 1).ToString(), headerIndex[1] + (cell + 1 + dimension - 1).ToString()];
                        range.set_Value(System.Type.Missing, data);
                        range.Columns.EntireColumn.AutoFit();
                        unit++;
                    }
                    if (((List<List<int>>)dataStruct.optionalData)[2].Count > 0)//Strom
                    {
                        // Current follows force. It is column J when all earlier channels are
                        // present and column G when none of them are.
                        workSheet.Cells[cell, offset + unit] = (string)App.mainWindow.FindResource("Excel_Label_91") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
                        range = (Microsoft.Office.Interop.Excel.Range)workSheet.Columns[offset + unit, System.Type.Missing];//J Spalte fuer Strom
                        // Two fixed decimals. Unlike travel and force, this format does not depend
                        // on a display unit setting.
                        range.Cells.EntireColumn.NumberFormat = "0.00";
                        int dimension = ((List<List<int>>)dataStruct.optionalData)[2].Count;
                        var data = new object[dimension, 1];
                        for (int i = 0; i < dimension; i++)
                        {
                            // Divided by 100 with no further conversion, so 1234 is written as
                            // 12.34.
                            data[i, 0] = ((List<List<int>>)dataStruct.optionalData)[2][i] / 100.0d;
                        }
                        string[] headerIndex = workSheet.Cells[cell, offset + unit].Address.Split('$');
                        range = workSheet.Range[headerIndex[1] + (cell + 1).ToString(), headerIndex[1] + (cell + 1 + dimension - 1).ToString()];
                        range.set_Value(System.Type.Missing, data);
                        range.Columns.EntireColumn.AutoFit();
                        unit++;
                    }
                    if (((List<List<int>>)dataStruct.optionalData)[3].Count > 0)//Spannung
                    {
                        // Voltage is the last channel and fills column K when all five lists have
                        // values.
                        workSheet.Cells[cell, offset + unit] = (string)App.mainWindow.FindResource("Excel_Label_92") + " " + (string)App.mainWindow.FindResource("Voltage_Unit") + ":";
                        range = (Microsoft.Office.Interop.Excel.Range)workSheet.Columns[offset + unit, System.Type.Missing];//K Spalte fuer Spannung
                        range.Cells.EntireColumn.NumberFormat = "0.00";
                        int dimension = ((List<List<int>>)dataStruct.optionalData)[3].Count;
                        var data = new object[dimension, 1];
                        for (int i = 0; i < dimension; i++)
                        {
                            // Same scaling as current: 2300 is written as 23.00.
                            data[i, 0] = ((List<List<int>>)dataStruct.optionalData)[3][i] / 100.0d;
                        }
                        string[] headerIndex = workSheet.Cells[cell, offset + unit].Address.Split('$');
                        range = workSheet.Range[headerIndex[1] + (cell + 1).ToString(), headerIndex[1] + (cell + 1 + dimension - 1).ToString()];
                        range.set_Value(System.Type.Missing, data);
                        range.Columns.EntireColumn.AutoFit();
                        unit++;
                    }
                    // maxPoints is the length of the longest list in optionalData. The borders,
                    // the comparison series and the sheet chart source all span rows 2 to
                    // maxPoints + 1.
                    int maxPoints = 0;
                    // Lists of different lengths leave blank cells below the shorter columns
                    // within that span.
                    for (int counter = 0; counter < ((List<List<int>>)dataStruct.optionalData).Count; counter++)
                    {
                        if ((((List<List<int>>)dataStruct.optionalData)[counter]).Count > maxPoints)
                        {
                            maxPoints = ((List<List<int>>)dataStruct.optionalData)[counter].Count;
                        }
                    }
                    // wegX and wegY are the letters of the first two data columns, G and H,
                    // whatever channels they happen to hold.
                    string wegX = workSheet.Cells[cell, offset].Address.Split('$')[1];
                    string wegY = workSheet.Cells[cell, offset + 1].Address.Split('$')[1];
                    // BorderAround is called once for the two header cells in row 1 and once for
                    // the data block below them, for example G2:H501 for 500 points.
                    BorderAround(workSheet.Range[wegX + "1", wegY + "1"]);
                    BorderAround(workSheet.Range[wegX + "2", wegY + Convert.ToString(maxPoints + 1)]);

                    // wegXSec is column B and wegYSec is column G, the first data column. The
                    // chart source range runs from column G to the last data column over all rows.
                    string wegXSec = workSheet.Cells[cell, 2].Address.Split('$')[1];
                    string wegYSec = workSheet.Cells[cell, offset].Address.Split('$')[1];

                    // weg2X is the travel column, and weg2Y is the force column for DMS, otherwise
                    // the current column. Together they give the curve this program contributes to
                    // the shared comparison chart.
                    string weg2X = workSheet.Cells[cell, offset + (((List<List<int>>)dataStruct.optionalData)[4].Count > 0 ? 1 : 0)].Address.Split('$')[1];
                    // Example with all five lists filled: weg2X is G + 1, which is H. For DMS,
                    // weg2Y is G + 1 + 1 + 0, which is I (force); otherwise it is G + 1 + 1 + 1,
                    // which is J (current). A non-DMS program without a force list gives I, which
                    // is then the current column.
                    string weg2Y = workSheet.Cells[cell, offset + (((List<List<int>>)dataStruct.optionalData)[4].Count > 0 ? 1 : 0) + (((List<List<int>>)dataStruct.optionalData)[1].Count > 0 ? 1 : 0) + ((isDMS || ((List<List<int>>)dataStruct.optionalData)[0].Count == 0) ? 0 : 1)].Address.Split('$')[1];

                    // The X range spans rows 2 to maxPoints + 1 of weg2X, the same rows as the Y
                    // range set below.
                    range = (Microsoft.Office.Interop.Excel.Range)workSheet.Range[weg2X + "2", weg2X + (maxPoints + 1).ToString()];
                    if (chartWeg2 != null)
                    {
                        // One series is added per data set and named after its sheet, so the
                        // comparison chart ends with one curve per program number.
                        Microsoft.Office.Interop.Excel.Series seriesWeg2 = ((Microsoft.Office.Interop.Excel.Series)chartWeg2.SeriesCollection(System.Type.Missing).NewSeries());
                        seriesWeg2.XValues = range;
                        seriesWeg2.Values = workSheet.Range[weg2Y + "2", weg2Y + (maxPoints + 1).ToString()];
                        seriesWeg2.Name = workSheet.Name;
                    }

                    // Source range of the sheet chart: from the header of the first data column to
                    // the last filled column, offset + unit - 1, down to row maxPoints + 1. With
                    // five channels and 500 points this is G1:K501. Including row 1 lets the
                    // headers become the series names.
                    range = (Microsoft.Office.Interop.Excel.Range)workSheet.Range[wegYSec + "1", workSheet.Cells[cell, offset + unit - 1].Address.Split('$')[1] + (maxPoints + 1).ToString()];
                    Microsoft.Office.Interop.Excel.Chart chart1 = workSheet.Shapes.AddChart(Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing).Chart;
                    // PlotBy columns makes each column a series, and SeriesLabels 1 takes the
                    // names from row 1. CategoryLabels is 1 when a time list exists, so the first
                    // column becomes the X values; otherwise it is 0 and every column is a series.
                    chart1.ChartWizard(range, Microsoft.Office.Interop.Excel.XlChartType.xlXYScatterSmoothNoMarkers, missValue, Microsoft.Office.Interop.Excel.XlRowCol.xlColumns, (((List<List<int>>)dataStruct.optionalData)[4].Count > 0) ? 1 : 0, 1, missValue, missValue, "", missValue, missValue);
                    // The series below take their X values from the data rows of the first data column.
                    range = (Microsoft.Office.Interop.Excel.Range)workSheet.Range[wegYSec + "2", wegYSec + (maxPoints + 1).ToString()];
                    // The chart's top left corner is placed on cell D3.
                    chart1.ChartArea.Left = (double)workSheet.Range["D3", "D3"].Left;
                    chart1.ChartArea.Top = (double)workSheet.Range["D3", "D3"].Top;
                    chart1.ChartArea.Width = (double)(workSheet.Range[wegXSec + offset.ToString() + "1", wegXSec + offset.ToString() + "1"]).Left;
                    // The height is the width divided by 1.5, so a chart 450 points wide is 300
                    // points high.
                    chart1.ChartArea.Height = (double)((workSheet.Range[wegXSec + offset.ToString() + "1", wegXSec + offset.ToString() + "1"]).Left) / 1.5;
                    Microsoft.Office.Interop.Excel.Axis chartAxis = (Microsoft.Office.Interop.Excel.Axis)chart1.Axes(Microsoft.Office.Interop.Excel.XlAxisType.xlCategory, Microsoft.Office.Interop.Excel.XlAxisGroup.xlPrimary);
                    Microsoft.Office.Interop.Excel.Axis myAxis = null;
                    chartAxis.HasTitle = true;
                    // The X axis gets the time title even when there is no time list.
                    chartAxis.AxisTitle.Text = (string)App.mainWindow.FindResource("Excel_Label_88") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                    // From here offset counts series instead of columns. It starts at 0 when a
                    // time column is present and at 1 otherwise, and moves forward once per
                    // channel that is present, so that SeriesCollection(offset) follows the same
                    // channel order as the columns.
                    offset = (((List<List<int>>)dataStruct.optionalData)[4].Count > 0) ? 0 : 1;
                    // The primary value axis starts without a title. The first of force, current
                    // and voltage that is present sets the title, and each later one appends to
                    // it.
                    myAxis = (Microsoft.Office.Interop.Excel.Axis)chart1.Axes(Microsoft.Office.Interop.Excel.XlAxisType.xlValue, Microsoft.Office.Interop.Excel.XlAxisGroup.xlPrimary);
                    myAxis.HasTitle = false;

                    // unit is reset to 0 and is not increased again in the rest of this loop, so
                    // every offset + unit below equals offset, one past the last series index.
                    unit = 0;
                    // After this step the travel series, if present, is series 1 in both cases: 0
                    // + 1 with a time column, and 1 without one.
                    if ((((List<List<int>>)dataStruct.optionalData)[4].Count) > 0)
                    {
                        offset++;
                    }
                    if ((((List<List<int>>)dataStruct.optionalData)[1].Count) > 0)//Weg
                    {
                        // SeriesCollection indices start at 1 and follow the column order, so
                        // offset picks the series of the channel being styled.
                        Microsoft.Office.Interop.Excel.Series s1 = ((Microsoft.Office.Interop.Excel.Series)(chart1.SeriesCollection(offset)));
                        // range was set right after ChartWizard to rows 2 to maxPoints + 1 of the
                        // first data column. Each channel series below takes these X values.
                        s1.XValues = range;
                        // Excel reads RGB as red + 256 * green + 65536 * blue, so 16711680 draws
                        // the travel line in pure blue.
                        s1.Format.Line.ForeColor.RGB = 16711680;
                        // Travel moves to the secondary value axis, so its scale is independent of
                        // the channels on the primary axis.
                        s1.AxisGroup = Microsoft.Office.Interop.Excel.XlAxisGroup.xlSecondary;

                        // The secondary value axis is requested only after s1 has been moved onto
                        // it. The chart has that axis only while some series uses it.
                        Microsoft.Office.Interop.Excel.Axis myAxis2 = (Microsoft.Office.Interop.Excel.Axis)chart1.Axes(Microsoft.Office.Interop.Excel.XlAxisType.xlValue, Microsoft.Office.Interop.Excel.XlAxisGroup.xlSecondary);
                        myAxis2.HasTitle = true;
                        myAxis2.AxisTitle.Text = (string)App.mainWindow.FindResource("Excel_Label_PRIV_100") + " " + (string)App.mainWindow.FindResource("Length_Unit");
                        offset++;
                    }
                    if ((((List<List<int>>)dataStruct.optionalData)[0].Count) > 0)//kForce
                    {
                        Microsoft.Office.Interop.Excel.Series s2 = ((Microsoft.Office.Interop.Excel.Series)(chart1.SeriesCollection(offset)));
                        s2.XValues = range;
                        // 255 is pure red in the same encoding.
                        s2.Format.Line.ForeColor.RGB = 255;
                        if (!myAxis.HasTitle)
                        {
                            myAxis.HasTitle = true;
                            myAxis.AxisTitle.Text = (string)App.mainWindow.FindResource("Excel_Label_PRIV_101") + " " + (string)App.mainWindow.FindResource("kForce_Unit");
                        }
                        else
                        {
                            // With force and current both present, the primary title ends as the
                            // force label and unit, a comma, and then the current label and unit.
                            myAxis.AxisTitle.Text += ", " + (string)App.mainWindow.FindResource("Excel_Label_PRIV_101") + " " + (string)App.mainWindow.FindResource("kForce_Unit");
                        }
                        offset++;
                    }
                    if ((((List<List<int>>)dataStruct.optionalData)[2].Count) > 0)//Strom
                    {
                        Microsoft.Office.Interop.Excel.Series s3 = ((Microsoft.Office.Interop.Excel.Series)(chart1.SeriesCollection(offset)));
                        s3.XValues = range;
                        // 32768 is 128 * 256, a mid green.
                        s3.Format.Line.ForeColor.RGB = 32768;
                        if (!myAxis.HasTitle)
                        {
                            myAxis.HasTitle = true;
                            myAxis.AxisTitle.Text = (string)App.mainWindow.FindResource("Excel_Label_91") + " " + (string)App.mainWindow.FindResource("Current_Unit");
                        }
                        else
                        {
                            myAxis.AxisTitle.Text += ", " + (string)App.mainWindow.FindResource("Excel_Label_91") + " " + (string)App.mainWindow.FindResource("Current_Unit");
                        }
                        offset++;
                    }
                    if ((((List<List<int>>)dataStruct.optionalData)[3].Count) > 0)//Spannung
                    {
                        Microsoft.Office.Interop.Excel.Series s4 = ((Microsoft.Office.Interop.Excel.Series)(chart1.SeriesCollection(offset)));
                        s4.XValues = range;
                        // 32896 is 128 + 128 * 256, which is red and green at half strength with
                        // no blue.
                        s4.Format.Line.ForeColor.RGB = 32896;
                        if (!myAxis.HasTitle)
                        {
                            myAxis.HasTitle = true;
                            myAxis.AxisTitle.Text = (string)App.mainWindow.FindResource("Excel_Label_92") + " " + (string)App.mainWindow.FindResource("Voltage_Unit");
                        }
                        else
                        {
                            myAxis.AxisTitle.Text += ", " + (string)App.mainWindow.FindResource("Excel_Label_92") + " " + (string)App.mainWindow.FindResource("Voltage_Unit");
                        }
                        offset++;
                    }
                    // From here offset is a column again, moved past the data columns from G, so
                    // the window and curve cells below, in row 1, leave the data headers intact.
                    offset += 7;
                    // relationX and relationY are read from different parameters in each branch
                    // below. They scale the limits before the limits become chart coordinates.
                    double relationY;
                    double relationX;

                    // A WP10048 value of 1 selects this branch. Any other value takes the else
                    // branch, which has its own ratios and its own cell layout.
                    if (dataStruct.getGuiParameter("WP10048").numberValue == 1)//WP 10.048 -> ValidationExcel
                    {
                        relationX = dataStruct.getGuiParameter("WP10048_ValExcel_RELATION_X").realValue;
                        relationY = dataStruct.getGuiParameter("WP10048_ValExcel_RELATION_Y").realValue;
                        // There are four slots, 0 to 3, and each may enable a window, a curve or
                        // both. Parameter names end in the slot number, and series names show the
                        // slot counted from 1.
                        for (int b = 0; b < 4; b++)
                        {
                            // Window slot b writes its label in column +1, the tic limits in +2
                            // and +3, and the value limits in +4 and +5, all in row 1.
                            if (dataStruct.getGuiParameter("WINDOW_BIT_" + b).numberValue == 1)//Fenster
                            {
                                workSheet.Cells[cell, offset + unit + 1] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_150") + " " + (b + 1);
                                workSheet.Cells[cell, offset + unit + 2] = dataStruct.getGuiParameter("WIN_MIN_TICS_" + b).realValue;
                                workSheet.Cells[cell, offset + unit + 3] = dataStruct.getGuiParameter("WIN_MAX_TICS_" + b).realValue;
                                workSheet.Cells[cell, offset + unit + 4] = dataStruct.getGuiParameter("WIN_MIN_VALUE_" + b).realValue;
                                workSheet.Cells[cell, offset + unit + 5] = dataStruct.getGuiParameter("WIN_MAX_VALUE_" + b).realValue;

                                #region windows
                                // Each formula is a constant: the cell value is read back, scaled
                                // in C#, and written after "=". For example, a minimum tic of 10
                                // with relationX 2 gives "=20". The helper cell does not follow
                                // later edits to its source cell.
                                workSheet.Cells[cell, offset + unit + 7].Formula = "=" + workSheet.Cells[cell, offset + unit + 2].Value * relationX;
                                workSheet.Cells[cell, offset + unit + 8].Formula = "=" + workSheet.Cells[cell, offset + unit + 2].Value * relationX;
                                workSheet.Cells[cell, offset + unit + 9].Formula = "=" + workSheet.Cells[cell, offset + unit + 3].Value * relationX;
                                workSheet.Cells[cell, offset + unit + 10].Formula = "=" + workSheet.Cells[cell, offset + unit + 3].Value * relationX;
                                workSheet.Cells[cell, offset + unit + 11].Formula = "=" + workSheet.Cells[cell, offset + unit + 4].Value * relationY;
                                workSheet.Cells[cell, offset + unit + 12].Formula = "=" + workSheet.Cells[cell, offset + unit + 5].Value * relationY;
                                workSheet.Cells[cell, offset + unit + 13].Formula = "=" + workSheet.Cells[cell, offset + unit + 2].Value * relationX;
                                workSheet.Cells[cell, offset + unit + 14].Formula = "=" + workSheet.Cells[cell, offset + unit + 5].Value * relationY;

                                // Each enabled window adds its series to the sheet chart after the
                                // channel series, so their indices come after the channels.
                                Microsoft.Office.Interop.Excel.SeriesCollection mySeriescol = (Microsoft.Office.Interop.Excel.SeriesCollection)chart1.SeriesCollection(missValue);
                                Microsoft.Office.Interop.Excel.Series seriesWeg2 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                Microsoft.Office.Interop.Excel.Series series7to8 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                // seriesWeg2 pairs the two scaled minimum tic cells (+7, +8) with
                                // the scaled minimum and maximum values (+11, +12). This draws a
                                // vertical edge at the lower X limit, running from the lower value
                                // to the upper value.
                                seriesWeg2.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 7].Address, workSheet.Cells[cell, offset + unit + 8].Address];
                                seriesWeg2.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 11].Address, workSheet.Cells[cell, offset + unit + 12].Address];
                                seriesWeg2.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_150") + " " + (b + 1);
                                series7to8.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 13].Address, workSheet.Cells[cell, offset + unit + 9].Address];
                                series7to8.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 14].Address, workSheet.Cells[cell, offset + unit + 10].Address];
                                series7to8.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_150") + " " + (b + 1);
                                #endregion

                            }
                            // Curve slot b writes X1 and X2 in +2 and +3, Y2 in +4, Y1 in +5, and
                            // the tolerance in percent in +6.
                            if (dataStruct.getGuiParameter("CURVE_BIT_" + b).numberValue == 1)//Kurve
                            {
                                workSheet.Cells[cell, offset + unit + 1] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (b + 1);
                                workSheet.Cells[cell, offset + unit + 2] = dataStruct.getGuiParameter("CURV_X1_" + b).realValue;
                                workSheet.Cells[cell, offset + unit + 3] = dataStruct.getGuiParameter("CURV_X2_" + b).realValue;
                                workSheet.Cells[cell, offset + unit + 4] = dataStruct.getGuiParameter("CURV_Y2_" + b).realValue;
                                workSheet.Cells[cell, offset + unit + 5] = dataStruct.getGuiParameter("CURV_Y1_" + b).realValue;
                                workSheet.Cells[cell, offset + unit + 6] = dataStruct.getGuiParameter("CURV_TOLERANCE_MIN_" + b).realValue;

                                #region curve
                                // Orientation 0 and 1 differ only in the Y edges. With 0, +11 and
                                // +12 subtract the tolerance term and +13 and +14 add it; with 1
                                // these signs are swapped.
                                if ((dataStruct.getGuiParameter("CURVE_ORIENTATION_BIT_" + b).numberValue) == 0)
                                {
                                    // Each edge is the limit times its ratio, minus or plus that
                                    // product times the tolerance fraction. With X1 10, relationX
                                    // 1 and tolerance 5, +7 gets "=10-10*0.05" (9.5) and +9 gets
                                    // "=10+10*0.05" (10.5).
                                    workSheet.Cells[cell, offset + unit + 7].Formula = "=" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                            + "-" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 8].Formula = "=" + (workSheet.Cells[cell, offset + unit + 3].Value * relationX).ToString()
                                            + "-" + (workSheet.Cells[cell, offset + unit + 3].Value * relationX).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 9].Formula = "=" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                            + "+" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 10].Formula = "=" + (workSheet.Cells[cell, offset + unit + 3].Value * relationX).ToString()
                                            + "+" + (workSheet.Cells[cell, offset + unit + 3].Value * relationX).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    // The Y edges apply relationY to Y2 (+4) and Y1 (+5) in the
                                    // same way.
                                    workSheet.Cells[cell, offset + unit + 11].Formula = "=" + (workSheet.Cells[cell, offset + unit + 4].Value * relationY).ToString()
                                            + "-" + (workSheet.Cells[cell, offset + unit + 4].Value * relationY).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 12].Formula = "=" + (workSheet.Cells[cell, offset + unit + 5].Value * relationY).ToString()
                                            + "-" + (workSheet.Cells[cell, offset + unit + 5].Value * relationY).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 13].Formula = "=" + (workSheet.Cells[cell, offset + unit + 4].Value * relationY).ToString()
                                            + "+" + (workSheet.Cells[cell, offset + unit + 4].Value * relationY).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 14].Formula = "=" + (workSheet.Cells[cell, offset + unit + 5].Value * relationY).ToString()
                                            + "+" + (workSheet.Cells[cell, offset + unit + 5].Value * relationY).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();


                                    Microsoft.Office.Interop.Excel.SeriesCollection mySeriescol = (Microsoft.Office.Interop.Excel.SeriesCollection)chart1.SeriesCollection(missValue);
                                    Microsoft.Office.Interop.Excel.Series seriesMaster = mySeriescol.NewSeries();
                                    Microsoft.Office.Interop.Excel.Series seriesMaster2 = mySeriescol.NewSeries();
                                    Microsoft.Office.Interop.Excel.Series series7to8 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series9to10 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series13to14 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series11to12 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    // series7to8 and series9to10 take the lower and upper X edges
                                    // against cells +3 to +4. series13to14 takes the upper Y edges
                                    // against the upper X edges, and series11to12 takes the lower
                                    // Y edges against the lower X edges.
                                    series7to8.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 7].Address, workSheet.Cells[cell, offset + unit + 8].Address];
                                    series7to8.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 4].Address, workSheet.Cells[cell, offset + unit + 3].Address];
                                    series9to10.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 9].Address, workSheet.Cells[cell, offset + unit + 10].Address];
                                    series9to10.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 4].Address, workSheet.Cells[cell, offset + unit + 3].Address];
                                    series13to14.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 9].Address, workSheet.Cells[cell, offset + unit + 10].Address];
                                    series13to14.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 13].Address, workSheet.Cells[cell, offset + unit + 14].Address];
                                    series11to12.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 7].Address, workSheet.Cells[cell, offset + unit + 8].Address];
                                    series11to12.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 11].Address, workSheet.Cells[cell, offset + unit + 12].Address];
                                    series7to8.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (b + 1);
                                    series9to10.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (b + 1);
                                    series13to14.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (b + 1);
                                    series11to12.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (b + 1);
                                }
                                else
                                {
                                    workSheet.Cells[cell, offset + unit + 7].Formula = "=" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                                    + "-" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 8].Formula = "=" + (workSheet.Cells[cell, offset + unit + 3].Value * relationX).ToString()
                                                    + "-" + (workSheet.Cells[cell, offset + unit + 3].Value * relationX).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 9].Formula = "=" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                                    + "+" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 10].Formula = "=" + (workSheet.Cells[cell, offset + unit + 3].Value * relationX).ToString()
                                                    + "+" + (workSheet.Cells[cell, offset + unit + 3].Value * relationX).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    // Reversed orientation: with Y2 200, relationY 1 and tolerance
                                    // 5, +11 becomes "=200+200*0.05" (210) and +13 becomes
                                    // "=200-200*0.05" (190).
                                    workSheet.Cells[cell, offset + unit + 11].Formula = "=" + (workSheet.Cells[cell, offset + unit + 4].Value * relationY).ToString()
                                                    + "+" + (workSheet.Cells[cell, offset + unit + 4].Value * relationY).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 12].Formula = "=" + (workSheet.Cells[cell, offset + unit + 5].Value * relationY).ToString()
                                                    + "+" + (workSheet.Cells[cell, offset + unit + 5].Value * relationY).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 13].Formula = "=" + (workSheet.Cells[cell, offset + unit + 4].Value * relationY).ToString()
                                                    + "-" + (workSheet.Cells[cell, offset + unit + 4].Value * relationY).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 14].Formula = "=" + (workSheet.Cells[cell, offset + unit + 5].Value * relationY).ToString()
                                                    + "-" + (workSheet.Cells[cell, offset + unit + 5].Value * relationY).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();

                                    // The series wiring is the same as for orientation 0, so only
                                    // the cell contents differ.
                                    Microsoft.Office.Interop.Excel.SeriesCollection mySeriescol = (Microsoft.Office.Interop.Excel.SeriesCollection)chart1.SeriesCollection(missValue);
                                    Microsoft.Office.Interop.Excel.Series seriesMaster = mySeriescol.NewSeries();
                                    Microsoft.Office.Interop.Excel.Series seriesMaster2 = mySeriescol.NewSeries();
                                    Microsoft.Office.Interop.Excel.Series series7to8 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series9to10 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series13to14 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series11to12 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    series7to8.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 7].Address, workSheet.Cells[cell, offset + unit + 8].Address];
                                    series7to8.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 4].Address, workSheet.Cells[cell, offset + unit + 3].Address];
                                    series9to10.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 9].Address, workSheet.Cells[cell, offset + unit + 10].Address];
                                    series9to10.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 4].Address, workSheet.Cells[cell, offset + unit + 3].Address];
                                    series13to14.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 9].Address, workSheet.Cells[cell, offset + unit + 10].Address];
                                    series13to14.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 13].Address, workSheet.Cells[cell, offset + unit + 14].Address];
                                    series11to12.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 7].Address, workSheet.Cells[cell, offset + unit + 8].Address];
                                    series11to12.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 11].Address, workSheet.Cells[cell, offset + unit + 12].Address];
                                    series7to8.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (b + 1);
                                    series9to10.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (b + 1);
                                    series13to14.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (b + 1);
                                    series11to12.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (b + 1);
                                }
                                #endregion
                            }
                        }
                    }
                    else//WP 10.40/10.045
                    {
                        // The else branch reads its ratios from Validation_Excel_Weg and
                        // Validation_Excel_Strom.
                        relationX = dataStruct.getGuiParameter("Validation_Excel_Weg").realValue;
                        relationY = dataStruct.getGuiParameter("Validation_Excel_Strom").realValue;
                        for (int b = 0; b < 4; b++)
                        {
                            if (dataStruct.getGuiParameter("WINDOW_BIT_" + b).numberValue == 1)//Fenster
                            {
                                // The label and the tic limits go to +1 to +3, as in the first
                                // branch.
                                workSheet.Cells[cell, offset + unit + 1] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_150") + " " + (b + 1);
                                workSheet.Cells[cell, offset + unit + 2] = dataStruct.getGuiParameter("WIN_MIN_TICS_" + b).realValue;
                                workSheet.Cells[cell, offset + unit + 3] = dataStruct.getGuiParameter("WIN_MAX_TICS_" + b).realValue;

                                if (dataStruct.getGuiParameter("DMS").numberValue == 0)//WP
                                {
                                    workSheet.Cells[cell, offset + unit + 4] = dataStruct.getGuiParameter("WIN_MIN_VALUE_" + b).realValue;
                                    workSheet.Cells[cell, offset + unit + 5] = dataStruct.getGuiParameter("WIN_MAX_VALUE_" + b).realValue;
                                }
                                else//DMS
                                {
                                    workSheet.Cells[cell, offset + unit + 4] = dataStruct.getGuiParameter("WIN_MIN_VALUE_" + b).realValue;
                                    workSheet.Cells[cell, offset + unit + 5] = dataStruct.getGuiParameter("WIN_MAX_VALUE_" + b).realValue;
                                }

                                #region windows
                                // Here the value limits times relationY fill +7 to +10, and the
                                // tic limits times relationX fill +11 to +14. For example,
                                // WIN_MIN_VALUE 4 with relationY 2.5 writes "=10" to both +7 and
                                // +9.
                                workSheet.Cells[cell, offset + unit + 7].Formula = "=" + workSheet.Cells[cell, offset + unit + 4].Value * relationY;
                                workSheet.Cells[cell, offset + unit + 8].Formula = "=" + workSheet.Cells[cell, offset + unit + 5].Value * relationY;
                                workSheet.Cells[cell, offset + unit + 9].Formula = "=" + workSheet.Cells[cell, offset + unit + 4].Value * relationY;
                                workSheet.Cells[cell, offset + unit + 10].Formula = "=" + workSheet.Cells[cell, offset + unit + 5].Value * relationY;
                                workSheet.Cells[cell, offset + unit + 11].Formula = "=" + workSheet.Cells[cell, offset + unit + 2].Value * relationX;
                                workSheet.Cells[cell, offset + unit + 12].Formula = "=" + workSheet.Cells[cell, offset + unit + 3].Value * relationX;
                                workSheet.Cells[cell, offset + unit + 13].Formula = "=" + workSheet.Cells[cell, offset + unit + 3].Value * relationX;
                                workSheet.Cells[cell, offset + unit + 14].Formula = "=" + workSheet.Cells[cell, offset + unit + 2].Value * relationX;

                                Microsoft.Office.Interop.Excel.SeriesCollection mySeriescol = (Microsoft.Office.Interop.Excel.SeriesCollection)chart1.SeriesCollection(missValue);
                                Microsoft.Office.Interop.Excel.Series series7to8 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                Microsoft.Office.Interop.Excel.Series series1to2 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                // series7to8 plots the scaled value limits (+7, +8) as X against
                                // the scaled tic limits (+11, +12) as Y, so in this branch the
                                // value limits lie on the X axis.
                                series7to8.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 7].Address, workSheet.Cells[cell, offset + unit + 8].Address];
                                series7to8.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 11].Address, workSheet.Cells[cell, offset + unit + 12].Address];
                                series7to8.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_150") + " " + (b + 1);
                                // series1to2 uses the second copy of the value limits (+9, +10) as
                                // X, with the tic cells +13 and +14 as Y.
                                series1to2.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 9].Address, workSheet.Cells[cell, offset + unit + 10].Address];
                                series1to2.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 14].Address, workSheet.Cells[cell, offset + unit + 13].Address];
                                series1to2.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_150") + " " + (b + 1);
                                #endregion
                            }
                            if (dataStruct.getGuiParameter("CURVE_BIT_" + b).numberValue == 1)//Kurve
                            {
                                workSheet.Cells[cell, offset + unit + 1] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (b + 1);
                                // The X limits go to columns +2 and +3, the Y limits to columns
                                // +4 and +5, and the tolerance to column +6.
                                workSheet.Cells[cell, offset + unit + 2] = dataStruct.getGuiParameter("CURV_X1_" + b).realValue;
                                workSheet.Cells[cell, offset + unit + 3] = dataStruct.getGuiParameter("CURV_X2_" + b).realValue;
                                workSheet.Cells[cell, offset + unit + 6] = dataStruct.getGuiParameter("CURV_TOLERANCE_MIN_" + b).realValue;
                                if (dataStruct.getGuiParameter("DMS").numberValue == 0)//WP
                                {
                                    workSheet.Cells[cell, offset + unit + 4] = dataStruct.getGuiParameter("CURV_Y2_" + b).realValue;
                                    workSheet.Cells[cell, offset + unit + 5] = dataStruct.getGuiParameter("CURV_Y1_" + b).realValue;
                                }
                                else//DMS
                                {
                                    workSheet.Cells[cell, offset + unit + 4] = dataStruct.getGuiParameter("CURV_Y2_" + b).realValue;
                                    workSheet.Cells[cell, offset + unit + 5] = dataStruct.getGuiParameter("CURV_Y1_" + b).realValue;
                                }
                                #region curve
                                if (dataStruct.getGuiParameter("CURVE_ORIENTATION_BIT_" + b).numberValue == 0)
                                {
                                    // The value edges come from +4 and +5 without a ratio. Y2 200
                                    // with tolerance 10 gives "=200-200*0.1" (180) in +7 and 220
                                    // in +9.
                                    workSheet.Cells[cell, offset + unit + 7].Formula = "=" + (workSheet.Cells[cell, offset + unit + 4].Value).ToString()
                                            + "-" + (workSheet.Cells[cell, offset + unit + 4].Value).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 8].Formula = "=" + (workSheet.Cells[cell, offset + unit + 5].Value).ToString()
                                            + "-" + (workSheet.Cells[cell, offset + unit + 5].Value).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 9].Formula = "=" + (workSheet.Cells[cell, offset + unit + 4].Value).ToString()
                                            + "+" + (workSheet.Cells[cell, offset + unit + 4].Value).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 10].Formula = "=" + (workSheet.Cells[cell, offset + unit + 5].Value).ToString()
                                            + "+" + (workSheet.Cells[cell, offset + unit + 5].Value).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    // The position edges take the X limits from columns +2 and +3.
                                    // Each is built as the limit times relationX, minus or plus the
                                    // first limit (column +2) times relationX times the tolerance.
                                    workSheet.Cells[cell, offset + unit + 11].Formula = "=" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                            + "-" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 12].Formula = "=" + (workSheet.Cells[cell, offset + unit + 3].Value * relationX).ToString()
                                            + "-" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 13].Formula = "=" + (workSheet.Cells[cell, offset + unit + 3].Value * relationX).ToString()
                                            + "+" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 14].Formula = "=" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                            + "+" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    // series7to8 and series9to10 take the upper value edges (+9,
                                    // +10) against the lower and upper position edges. series1to2
                                    // and series13to14 take the lower value edges (+7, +8) against
                                    // the same two position edges.
                                    Microsoft.Office.Interop.Excel.SeriesCollection mySeriescol = (Microsoft.Office.Interop.Excel.SeriesCollection)chart1.SeriesCollection(missValue);
                                    Microsoft.Office.Interop.Excel.Series series7to8 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series9to10 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series1to2 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series13to14 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    series7to8.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 9].Address, workSheet.Cells[cell, offset + unit + 10].Address];
                                    series7to8.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 11].Address, workSheet.Cells[cell, offset + unit + 12].Address];
                                    series9to10.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 9].Address, workSheet.Cells[cell, offset + unit + 10].Address];
                                    series9to10.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 13].Address, workSheet.Cells[cell, offset + unit + 14].Address];
                                    series1to2.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 7].Address, workSheet.Cells[cell, offset + unit + 8].Address];
                                    series1to2.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 11].Address, workSheet.Cells[cell, offset + unit + 12].Address];
                                    series13to14.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 7].Address, workSheet.Cells[cell, offset + unit + 8].Address];
                                    series13to14.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 14].Address, workSheet.Cells[cell, offset + unit + 13].Address];
                                    series7to8.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (b + 1);
                                    series9to10.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (b + 1);
                                    series1to2.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (b + 1);
                                    series13to14.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (b + 1);
                                }
                                else
                                {
                                    workSheet.Cells[cell, offset + unit + 7].Formula = "=" + (workSheet.Cells[cell, offset + unit + 4].Value).ToString()
                                                    + "-" + (workSheet.Cells[cell, offset + unit + 4].Value).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 8].Formula = "=" + (workSheet.Cells[cell, offset + unit + 5].Value).ToString()
                                                    + "-" + (workSheet.Cells[cell, offset + unit + 5].Value).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 9].Formula = "=" + (workSheet.Cells[cell, offset + unit + 4].Value).ToString()
                                                    + "+" + (workSheet.Cells[cell, offset + unit + 4].Value).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 10].Formula = "=" + (workSheet.Cells[cell, offset + unit + 5].Value).ToString()
                                                    + "+" + (workSheet.Cells[cell, offset + unit + 5].Value).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    // With orientation 1 the position edges swap signs: +11 and
                                    // +12 add the tolerance term, and +13 and +14 subtract it. X1
                                    // 10, X2 20, relationX 1 and tolerance 10 give "=20+10*0.1"
                                    // (21) in +12.
                                    workSheet.Cells[cell, offset + unit + 11].Formula = "=" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                                    + "+" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 12].Formula = "=" + (workSheet.Cells[cell, offset + unit + 3].Value * relationX).ToString()
                                                    + "+" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 13].Formula = "=" + (workSheet.Cells[cell, offset + unit + 3].Value * relationX).ToString()
                                                    + "-" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + unit + 14].Formula = "=" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                                    + "-" + (workSheet.Cells[cell, offset + unit + 2].Value * relationX).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + unit + 6].Value / 100).ToString();
                                    // Same series wiring as orientation 0 of this branch.
                                    Microsoft.Office.Interop.Excel.SeriesCollection mySeriescol = (Microsoft.Office.Interop.Excel.SeriesCollection)chart1.SeriesCollection(missValue);
                                    Microsoft.Office.Interop.Excel.Series series7to8 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series9to10 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series1to2 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series13to14 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    series7to8.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 9].Address, workSheet.Cells[cell, offset + unit + 10].Address];
                                    series7to8.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 11].Address, workSheet.Cells[cell, offset + unit + 12].Address];
                                    series9to10.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 9].Address, workSheet.Cells[cell, offset + unit + 10].Address];
                                    series9to10.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 13].Address, workSheet.Cells[cell, offset + unit + 14].Address];
                                    series1to2.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 7].Address, workSheet.Cells[cell, offset + unit + 8].Address];
                                    series1to2.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 11].Address, workSheet.Cells[cell, offset + unit + 12].Address];
                                    series13to14.XValues = workSheet.Range[workSheet.Cells[cell, offset + unit + 7].Address, workSheet.Cells[cell, offset + unit + 8].Address];
                                    series13to14.Values = workSheet.Range[workSheet.Cells[cell, offset + unit + 14].Address, workSheet.Cells[cell, offset + unit + 13].Address];
                                    series7to8.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (b + 1);
                                    series9to10.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (b + 1);
                                    series1to2.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (b + 1);
                                    series13to14.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (b + 1);
                                }

                                #endregion
                            }
                        }
                    }

                    // The information table starts two columns after the tolerance helper area.
                    // For example, with all five channels present, offset 12 and unit 0 put it at
                    // column 28 (AB).
                    offset = offset + unit + 16;

                    //Zusatzinformationen
                    cell = 1;

                    // Row 1 of the information table holds the headers. They are the name, two
                    // travel limits, two force or current limits, the tolerance in percent, and
                    // six helper columns numbered 1 to 6.
                    workSheet.Cells[cell, offset] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_140") + ":";
                    workSheet.Cells[cell, offset + 1] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_142") + " " + (string)App.mainWindow.FindResource("Length_Unit") + ":";
                    workSheet.Cells[cell, offset + 2] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_143") + " " + (string)App.mainWindow.FindResource("Length_Unit") + ":";
                    // DMS selects the force labels 144a and 145a with the kForce unit. Otherwise
                    // the current labels with the current unit are used.
                    if (isDMS)
                    {
                        workSheet.Cells[cell, offset + 3] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_144a") + " " + (string)App.mainWindow.FindResource("kForce_Unit") + ":";
                        workSheet.Cells[cell, offset + 4] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_145a") + " " + (string)App.mainWindow.FindResource("kForce_Unit") + ":";
                    }
                    else
                    {
                        workSheet.Cells[cell, offset + 3] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_144") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
                        workSheet.Cells[cell, offset + 4] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_145") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
                    }
                    workSheet.Cells[cell, offset + 5] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_146") + " " + (string)App.mainWindow.FindResource("Percent_Unit") + ":";
                    workSheet.Cells[cell, offset + 6] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_147") + " " + "1" + ":";
                    workSheet.Cells[cell, offset + 7] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_147") + " " + "2" + ":";
                    workSheet.Cells[cell, offset + 8] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_147") + " " + "3" + ":";
                    workSheet.Cells[cell, offset + 9] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_147") + " " + "4" + ":";
                    workSheet.Cells[cell, offset + 10] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_147") + " " + "5" + ":";
                    workSheet.Cells[cell, offset + 11] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_147") + " " + "6" + ":";
                    // Columns +1 to +11 get two decimals. The column at offset holds the names and
                    // is left unformatted.
                    for (int i = 1; i < 12; i++)
                    {
                        range = (Microsoft.Office.Interop.Excel.Range)workSheet.Columns[offset + i, System.Type.Missing];

                        range.Cells.EntireColumn.NumberFormat = "0.00";
                        // Columns +6 to +11 get light gray text. ColorTranslator.ToOle converts
                        // the .NET color into the OLE color value that Excel expects.
                        if (i > 5)//Ausblenden weil die Tabelle sonst zu breit waere
                        {
                            range = (Microsoft.Office.Interop.Excel.Range)workSheet.Columns[offset + i, System.Type.Missing];
                            range.EntireColumn.Font.Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.LightGray);
                        }
                    }
                    // Data rows start at row 2 and advance once for each window or curve written,
                    // so rows are packed. For example, window 1 and curve 3 enabled fill rows 2
                    // and 3.
                    cell++;
                    // Slots are visited from 0 to 3, and within a slot the window row comes before
                    // the curve row.
                    for (int i = 0; i < 4; i++)//Fenster
                    {
                        if (dataStruct.getGuiParameter("WINDOW_BIT_" + i).numberValue == 1) //Zusatzinformationen Fenster
                        {
                            // A window row holds the name, the tic limits in +1 and +2, and the
                            // value limits in +3 and +4.
                            workSheet.Cells[cell, offset] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_150") + " " + (i + 1);
                            workSheet.Cells[cell, offset + 1] = dataStruct.getGuiParameter("WIN_MIN_TICS_" + i).realValue;
                            workSheet.Cells[cell, offset + 2] = dataStruct.getGuiParameter("WIN_MAX_TICS_" + i).realValue;
                            if (isDMS)//Wenn DMS dann keN, sonst einfach WP
                            {
                                workSheet.Cells[cell, offset + 3] = dataStruct.getGuiParameter("WIN_MIN_VALUE_" + i).realValue;
                                workSheet.Cells[cell, offset + 4] = dataStruct.getGuiParameter("WIN_MAX_VALUE_" + i).realValue;
                            }
                            else
                            {
                                workSheet.Cells[cell, offset + 3] = dataStruct.getGuiParameter("WIN_MIN_VALUE_" + i).realValue;
                                workSheet.Cells[cell, offset + 4] = dataStruct.getGuiParameter("WIN_MAX_VALUE_" + i).realValue;
                            }
                            // Helper cells +6 to +11 repeat the limits as constant formulas in the
                            // order min tic, max tic, min value, max value, max value, min value.
                            // A minimum tic of 10 gives "=10".
                            workSheet.Cells[cell, offset + 6].Formula = "=" + workSheet.Cells[cell, offset + 1].Value;
                            workSheet.Cells[cell, offset + 7].Formula = "=" + workSheet.Cells[cell, offset + 2].Value;
                            workSheet.Cells[cell, offset + 8].Formula = "=" + workSheet.Cells[cell, offset + 3].Value;
                            workSheet.Cells[cell, offset + 9].Formula = "=" + workSheet.Cells[cell, offset + 4].Value;
                            workSheet.Cells[cell, offset + 10].Formula = "=" + workSheet.Cells[cell, offset + 4].Value;
                            workSheet.Cells[cell, offset + 11].Formula = "=" + workSheet.Cells[cell, offset + 3].Value;

                            // Each window adds two series to the sheet chart, both named with the
                            // window label and its slot number.
                            Microsoft.Office.Interop.Excel.SeriesCollection mySeriescol = (Microsoft.Office.Interop.Excel.SeriesCollection)chart1.SeriesCollection(missValue);
                            Microsoft.Office.Interop.Excel.Series seriesMinLine0 = mySeriescol.NewSeries();
                            Microsoft.Office.Interop.Excel.Series seriesMinLine1 = mySeriescol.NewSeries();
                            // seriesMinLine0 takes the two tic limits as X and the minimum value
                            // cell as Y.
                            seriesMinLine0.XValues = workSheet.Range[workSheet.Cells[cell, offset + 6].Address, workSheet.Cells[cell, offset + 7].Address];
                            seriesMinLine0.Values = workSheet.Range[workSheet.Cells[cell, offset + 8].Address, workSheet.Cells[cell, offset + 8].Address];
                            seriesMinLine0.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_150") + " " + (i + 1);
                            // seriesMinLine1 takes its X from +8 and +9 and its Y from the block
                            // +6 to +11.
                            seriesMinLine1.XValues = workSheet.Range[workSheet.Cells[cell, offset + 8].Address, workSheet.Cells[cell, offset + 9].Address];
                            seriesMinLine1.Values = workSheet.Range[workSheet.Cells[cell, offset + 6].Address, workSheet.Cells[cell, offset + 11].Address];
                            seriesMinLine1.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_150") + " " + (i + 1);
                            // Moves to the next row only after a window row was written.
                            cell++;
                        }
                        if (dataStruct.getGuiParameter("CURVE_BIT_" + i).numberValue == 1) //Zusatzinformationen Kurven
                        {
                            workSheet.Cells[cell, offset] = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                            // A curve row holds X1 and X2 in +1 and +2, Y1 in +3 and Y2 in +4.
                            // This Y order is the reverse of the helper area to the left, where Y2
                            // comes first.
                            workSheet.Cells[cell, offset + 1] = dataStruct.getGuiParameter("CURV_X1_" + i).realValue;
                            workSheet.Cells[cell, offset + 2] = dataStruct.getGuiParameter("CURV_X2_" + i).realValue;
                            if (dataStruct.getGuiParameter("DMS").numberValue == 0)//Wenn WP dann kN
                            {
                                workSheet.Cells[cell, offset + 4] = dataStruct.getGuiParameter("CURV_Y2_" + i).realValue;
                                workSheet.Cells[cell, offset + 3] = dataStruct.getGuiParameter("CURV_Y1_" + i).realValue;
                            }
                            else//Wenn DMS dann kN
                            {
                                workSheet.Cells[cell, offset + 4] = dataStruct.getGuiParameter("CURV_Y2_" + i).realValue;
                                workSheet.Cells[cell, offset + 3] = dataStruct.getGuiParameter("CURV_Y1_" + i).realValue;
                            }
                            // The tolerance is written to column +5 and copied to column +6, which
                            // the band formulas below read for the percentage.
                            workSheet.Cells[cell, offset + 5] = dataStruct.getGuiParameter("CURV_TOLERANCE_MIN_" + i).realValue;
                            workSheet.Cells[cell, offset + 6] = dataStruct.getGuiParameter("CURV_TOLERANCE_MIN_" + i).realValue;

                            #region curve
                            // The orientation bit and the DMS setting pick one of four formula
                            // sets. Each set writes +7 to +14 and adds chart series named with the
                            // curve label and slot number.
                            if (dataStruct.getGuiParameter("CURVE_ORIENTATION_BIT_" + i).numberValue == 0)//Richtung Kurve
                            {
                                if ((dataStruct.getGuiParameter("DMS").numberValue == 0))//WP10
                                {
                                    // X edges without a ratio: X1 10 and tolerance 10 give
                                    // "=10-10*0.1" (9) in +7 and "=10+10*0.1" (11) in +9. +8 and
                                    // +10 do the same for X2.
                                    workSheet.Cells[cell, offset + 7].Formula = "=" + (workSheet.Cells[cell, offset + 1].Value).ToString()
                                            + "-" + (workSheet.Cells[cell, offset + 1].Value).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 8].Formula = "=" + (workSheet.Cells[cell, offset + 2].Value).ToString()
                                            + "-" + (workSheet.Cells[cell, offset + 2].Value).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 9].Formula = "=" + (workSheet.Cells[cell, offset + 1].Value).ToString()
                                            + "+" + (workSheet.Cells[cell, offset + 1].Value).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 10].Formula = "=" + (workSheet.Cells[cell, offset + 2].Value).ToString()
                                            + "+" + (workSheet.Cells[cell, offset + 2].Value).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    // Y edges: +11 and +12 subtract the tolerance term from Y1 and
                                    // Y2, and +13 and +14 add it.
                                    workSheet.Cells[cell, offset + 11].Formula = "=" + (workSheet.Cells[cell, offset + 3].Value).ToString()
                                            + "-" + (workSheet.Cells[cell, offset + 3].Value).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 12].Formula = "=" + (workSheet.Cells[cell, offset + 4].Value).ToString()
                                            + "-" + (workSheet.Cells[cell, offset + 4].Value).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 13].Formula = "=" + (workSheet.Cells[cell, offset + 3].Value).ToString()
                                            + "+" + (workSheet.Cells[cell, offset + 3].Value).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 14].Formula = "=" + (workSheet.Cells[cell, offset + 4].Value).ToString()
                                            + "+" + (workSheet.Cells[cell, offset + 4].Value).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();

                                    Microsoft.Office.Interop.Excel.SeriesCollection mySeriescol = (Microsoft.Office.Interop.Excel.SeriesCollection)chart1.SeriesCollection(missValue);
                                    Microsoft.Office.Interop.Excel.Series seriesMaster = mySeriescol.NewSeries();
                                    Microsoft.Office.Interop.Excel.Series seriesMaster2 = mySeriescol.NewSeries();
                                    Microsoft.Office.Interop.Excel.Series series7to8 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series9to10 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series13to14 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series11to12 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    // The wiring matches the curve helper area: lower and upper X
                                    // edges against cells +3 to +4, then the upper Y edges against
                                    // the upper X edges and the lower Y edges against the lower X
                                    // edges.
                                    series7to8.XValues = workSheet.Range[workSheet.Cells[cell, offset + 7].Address, workSheet.Cells[cell, offset + 8].Address];
                                    series7to8.Values = workSheet.Range[workSheet.Cells[cell, offset + 4].Address, workSheet.Cells[cell, offset + 3].Address];
                                    series9to10.XValues = workSheet.Range[workSheet.Cells[cell, offset + 9].Address, workSheet.Cells[cell, offset + 10].Address];
                                    series9to10.Values = workSheet.Range[workSheet.Cells[cell, offset + 4].Address, workSheet.Cells[cell, offset + 3].Address];
                                    series13to14.XValues = workSheet.Range[workSheet.Cells[cell, offset + 9].Address, workSheet.Cells[cell, offset + 10].Address];
                                    series13to14.Values = workSheet.Range[workSheet.Cells[cell, offset + 13].Address, workSheet.Cells[cell, offset + 14].Address];
                                    series11to12.XValues = workSheet.Range[workSheet.Cells[cell, offset + 7].Address, workSheet.Cells[cell, offset + 8].Address];
                                    series11to12.Values = workSheet.Range[workSheet.Cells[cell, offset + 11].Address, workSheet.Cells[cell, offset + 12].Address];
                                    series7to8.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                    series9to10.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                    series13to14.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                    series11to12.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                }
                                else//WP45
                                {
                                    // With DMS set, each limit is multiplied by relationX before
                                    // the band is built. X1 10, relationX 2 and tolerance 10 give
                                    // "=20-20*0.1" (18).
                                    workSheet.Cells[cell, offset + 7].Formula = "=" + (workSheet.Cells[cell, offset + 1].Value * relationX).ToString()
                                            + "-" + (workSheet.Cells[cell, offset + 1].Value * relationX).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 8].Formula = "=" + (workSheet.Cells[cell, offset + 2].Value * relationX).ToString()
                                            + "-" + (workSheet.Cells[cell, offset + 2].Value * relationX).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 9].Formula = "=" + (workSheet.Cells[cell, offset + 1].Value * relationX).ToString()
                                            + "+" + (workSheet.Cells[cell, offset + 1].Value * relationX).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 10].Formula = "=" + (workSheet.Cells[cell, offset + 2].Value * relationX).ToString()
                                            + "+" + (workSheet.Cells[cell, offset + 2].Value * relationX).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    // The Y limits in +3 and +4 are also scaled by relationX. Here
                                    // +11 and +12 add the tolerance term, and +13 and +14 subtract
                                    // it.
                                    workSheet.Cells[cell, offset + 11].Formula = "=" + (workSheet.Cells[cell, offset + 3].Value * relationX).ToString()
                                            + "+" + (workSheet.Cells[cell, offset + 3].Value * relationX).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 12].Formula = "=" + (workSheet.Cells[cell, offset + 4].Value * relationX).ToString()
                                            + "+" + (workSheet.Cells[cell, offset + 4].Value * relationX).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 13].Formula = "=" + (workSheet.Cells[cell, offset + 3].Value * relationX).ToString()
                                            + "-" + (workSheet.Cells[cell, offset + 3].Value * relationX).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 14].Formula = "=" + (workSheet.Cells[cell, offset + 4].Value * relationX).ToString()
                                            + "-" + (workSheet.Cells[cell, offset + 4].Value * relationX).ToString()
                                            + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();

                                    // The upper X edges are plotted against both Y edge pairs,
                                    // then the lower X edges against both.
                                    Microsoft.Office.Interop.Excel.SeriesCollection mySeriescol = (Microsoft.Office.Interop.Excel.SeriesCollection)chart1.SeriesCollection(missValue);
                                    Microsoft.Office.Interop.Excel.Series series7to8 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series9to10 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series1to2 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series13to14 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    series7to8.XValues = workSheet.Range[workSheet.Cells[cell, offset + 9].Address, workSheet.Cells[cell, offset + 10].Address];
                                    series7to8.Values = workSheet.Range[workSheet.Cells[cell, offset + 11].Address, workSheet.Cells[cell, offset + 12].Address];
                                    series9to10.XValues = workSheet.Range[workSheet.Cells[cell, offset + 9].Address, workSheet.Cells[cell, offset + 10].Address];
                                    series9to10.Values = workSheet.Range[workSheet.Cells[cell, offset + 13].Address, workSheet.Cells[cell, offset + 14].Address];
                                    series1to2.XValues = workSheet.Range[workSheet.Cells[cell, offset + 7].Address, workSheet.Cells[cell, offset + 8].Address];
                                    series1to2.Values = workSheet.Range[workSheet.Cells[cell, offset + 11].Address, workSheet.Cells[cell, offset + 12].Address];
                                    series13to14.XValues = workSheet.Range[workSheet.Cells[cell, offset + 7].Address, workSheet.Cells[cell, offset + 8].Address];
                                    series13to14.Values = workSheet.Range[workSheet.Cells[cell, offset + 14].Address, workSheet.Cells[cell, offset + 13].Address];
                                    series7to8.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                    series9to10.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                    series1to2.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                    series13to14.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                }
                            }
                            else//Andere Richtung
                            {
                                // Other orientation without DMS: +7 to +10 are built from cells +4
                                // and +5 without a ratio, first minus and then plus the tolerance
                                // term.
                                if ((dataStruct.getGuiParameter("DMS").numberValue == 0))//WP10
                                {
                                    workSheet.Cells[cell, offset + 7].Formula = "=" + (workSheet.Cells[cell, offset + 4].Value).ToString()
                                                    + "-" + (workSheet.Cells[cell, offset + 4].Value).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 8].Formula = "=" + (workSheet.Cells[cell, offset + 5].Value).ToString()
                                                    + "-" + (workSheet.Cells[cell, offset + 5].Value).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 9].Formula = "=" + (workSheet.Cells[cell, offset + 4].Value).ToString()
                                                    + "+" + (workSheet.Cells[cell, offset + 4].Value).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 10].Formula = "=" + (workSheet.Cells[cell, offset + 5].Value).ToString()
                                                    + "+" + (workSheet.Cells[cell, offset + 5].Value).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    // +11 to +14 combine neighbouring limits. +11 is X2 + X1 * t,
                                    // so X1 10, X2 20 and tolerance 10 give "=20+10*0.1" (21). +12
                                    // and +13 are Y1 plus or minus X2 * t, and +14 is X2 - X1 * t.
                                    workSheet.Cells[cell, offset + 11].Formula = "=" + (workSheet.Cells[cell, offset + 2].Value).ToString()
                                                    + "+" + (workSheet.Cells[cell, offset + 1].Value).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 12].Formula = "=" + (workSheet.Cells[cell, offset + 3].Value).ToString()
                                                    + "+" + (workSheet.Cells[cell, offset + 2].Value).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 13].Formula = "=" + (workSheet.Cells[cell, offset + 3].Value).ToString()
                                                    + "-" + (workSheet.Cells[cell, offset + 2].Value).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 14].Formula = "=" + (workSheet.Cells[cell, offset + 2].Value).ToString()
                                                    + "-" + (workSheet.Cells[cell, offset + 1].Value).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    // The series cell pairs are the same as in the DMS branch for
                                    // orientation 0.
                                    Microsoft.Office.Interop.Excel.SeriesCollection mySeriescol = (Microsoft.Office.Interop.Excel.SeriesCollection)chart1.SeriesCollection(missValue);
                                    Microsoft.Office.Interop.Excel.Series series7to8 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series9to10 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series1to2 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series13to14 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    series7to8.XValues = workSheet.Range[workSheet.Cells[cell, offset + 9].Address, workSheet.Cells[cell, offset + 10].Address];
                                    series7to8.Values = workSheet.Range[workSheet.Cells[cell, offset + 11].Address, workSheet.Cells[cell, offset + 12].Address];
                                    series9to10.XValues = workSheet.Range[workSheet.Cells[cell, offset + 9].Address, workSheet.Cells[cell, offset + 10].Address];
                                    series9to10.Values = workSheet.Range[workSheet.Cells[cell, offset + 13].Address, workSheet.Cells[cell, offset + 14].Address];
                                    series1to2.XValues = workSheet.Range[workSheet.Cells[cell, offset + 7].Address, workSheet.Cells[cell, offset + 8].Address];
                                    series1to2.Values = workSheet.Range[workSheet.Cells[cell, offset + 11].Address, workSheet.Cells[cell, offset + 12].Address];
                                    series13to14.XValues = workSheet.Range[workSheet.Cells[cell, offset + 7].Address, workSheet.Cells[cell, offset + 8].Address];
                                    series13to14.Values = workSheet.Range[workSheet.Cells[cell, offset + 14].Address, workSheet.Cells[cell, offset + 13].Address];
                                    series7to8.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                    series9to10.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                    series1to2.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                    series13to14.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                }
                                else//WP45
                                {
                                    // +7 to +10 are built exactly as in the branch above.
                                    workSheet.Cells[cell, offset + 7].Formula = "=" + (workSheet.Cells[cell, offset + 4].Value).ToString()
                                                    + "-" + (workSheet.Cells[cell, offset + 4].Value).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 8].Formula = "=" + (workSheet.Cells[cell, offset + 5].Value).ToString()
                                                    + "-" + (workSheet.Cells[cell, offset + 5].Value).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 9].Formula = "=" + (workSheet.Cells[cell, offset + 4].Value).ToString()
                                                    + "+" + (workSheet.Cells[cell, offset + 4].Value).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 10].Formula = "=" + (workSheet.Cells[cell, offset + 5].Value).ToString()
                                                    + "+" + (workSheet.Cells[cell, offset + 5].Value).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    // Here every term of +11 to +14 is first multiplied by
                                    // relationX. X1 10, X2 20, relationX 2 and tolerance 10 give
                                    // "=40+20*0.1" (42) in +11.
                                    workSheet.Cells[cell, offset + 11].Formula = "=" + (workSheet.Cells[cell, offset + 2].Value * relationX).ToString()
                                                    + "+" + (workSheet.Cells[cell, offset + 1].Value * relationX).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 12].Formula = "=" + (workSheet.Cells[cell, offset + 3].Value * relationX).ToString()
                                                    + "+" + (workSheet.Cells[cell, offset + 2].Value * relationX).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 13].Formula = "=" + (workSheet.Cells[cell, offset + 3].Value * relationX).ToString()
                                                    + "-" + (workSheet.Cells[cell, offset + 2].Value * relationX).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    workSheet.Cells[cell, offset + 14].Formula = "=" + (workSheet.Cells[cell, offset + 2].Value * relationX).ToString()
                                                    + "-" + (workSheet.Cells[cell, offset + 1].Value * relationX).ToString()
                                                    + "*" + (workSheet.Cells[cell, offset + 6].Value / 100).ToString();
                                    // Same series wiring as the branch above.
                                    Microsoft.Office.Interop.Excel.SeriesCollection mySeriescol = (Microsoft.Office.Interop.Excel.SeriesCollection)chart1.SeriesCollection(missValue);
                                    Microsoft.Office.Interop.Excel.Series series7to8 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series9to10 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series1to2 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    Microsoft.Office.Interop.Excel.Series series13to14 = ((Microsoft.Office.Interop.Excel.Series)mySeriescol.NewSeries());
                                    series7to8.XValues = workSheet.Range[workSheet.Cells[cell, offset + 9].Address, workSheet.Cells[cell, offset + 10].Address];
                                    series7to8.Values = workSheet.Range[workSheet.Cells[cell, offset + 11].Address, workSheet.Cells[cell, offset + 12].Address];
                                    series9to10.XValues = workSheet.Range[workSheet.Cells[cell, offset + 9].Address, workSheet.Cells[cell, offset + 10].Address];
                                    series9to10.Values = workSheet.Range[workSheet.Cells[cell, offset + 13].Address, workSheet.Cells[cell, offset + 14].Address];
                                    series1to2.XValues = workSheet.Range[workSheet.Cells[cell, offset + 7].Address, workSheet.Cells[cell, offset + 8].Address];
                                    series1to2.Values = workSheet.Range[workSheet.Cells[cell, offset + 11].Address, workSheet.Cells[cell, offset + 12].Address];
                                    series13to14.XValues = workSheet.Range[workSheet.Cells[cell, offset + 7].Address, workSheet.Cells[cell, offset + 8].Address];
                                    series13to14.Values = workSheet.Range[workSheet.Cells[cell, offset + 14].Address, workSheet.Cells[cell, offset + 13].Address];
                                    series7to8.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                    series9to10.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                    series1to2.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                    series13to14.Name = (string)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                }
                            }
                            #endregion
                            // Moves to the next row only after a curve row was written.
                            cell++;
                        }
                    }
                }
                // The comparison chart is finished after the loop, once every data set has added
                // its series.
                if ((chartWeg2 != null) && (dataStructsList.Count > 1))
                {
                    // Location moves the embedded chart to a new chart sheet named fileName, the
                    // joined first and last program numbers.
                    chartWeg2.Location(Microsoft.Office.Interop.Excel.XlChartLocation.xlLocationAsNewSheet, fileName);
                    // Alerts are switched off around the delete so Excel does not ask for
                    // confirmation, and switched back on afterwards.
                    excelApp.DisplayAlerts = false;
                    workBook.Sheets[2].Delete();//Loesche das xlLocationAsNewSheet
                    excelApp.DisplayAlerts = true;
                }

                // The WPF dialog from Microsoft.Win32 opens with fileName as its suggested name.
                SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
                dlg.FileName = fileName;
                // The filter uses "*.xls" both as the text shown to the user and as the pattern of
                // files listed.
                dlg.Filter = "*.xls|*.xls";
                // ShowDialog returns a nullable bool that is true only when the user confirms, so
                // cancelling leaves the workbook unsaved.
                if ((bool)dlg.ShowDialog())
                {
                    // Closing with SaveChanges set to true writes the workbook to the chosen path.
                    workBook.Close(true, dlg.FileName, missValue);
                }
            }
            catch (Exception e)
            {
                // Any exception from the interop calls, the casts or the parameter access ends the
                // export, and only its message is shown.
                MessageBox.Show(e.Message);
            }
            finally
            {
                // Quit runs after success, cancel and failure alike, and ends the Excel instance
                // started above. It is skipped only when the Application constructor failed.
                if (excelApp != null)
                {
                    excelApp.Quit();
                }
            }
            return;
        }
    }
}
