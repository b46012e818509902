/*
 * Builds an Excel workbook through COM interop from one or more measurement records, each holding
 * sample channels and GUI parameters, then asks the user where to save it. Each record gets a
 * worksheet with its sample columns from column G onward, two scatter charts over those columns,
 * and a table of window and curve limits whose helper formulas feed extra chart series. With
 * several records, an overview chart on the first sheet gets one series per record and is then
 * moved to its own chart sheet. Once Excel has been started, the finally block quits it whether
 * the run ended in a save, a cancel or an exception.
 */
using Microsoft.Office.Interop.Excel;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;

namespace toolmanager.Frontend
{
    partial class CSVFunctions
    {
        /// <summary>
        /// Expects each record's optionalData to be a List&lt;List&lt;int&gt;&gt; with at least
        /// five channel lists, read by index: 0 Kraft, 1 weg, 2 Strom, 3 Spannung, and 4 the column
        /// headed with Time_Unit. An empty dataStructsList makes the first index read throw, and
        /// the outer catch turns that into a message box. Nothing is returned: the result is a
        /// saved file, a cancelled dialog or a shown error.
        /// </summary>
        public static void generateCSVFromDiagramPRIV(Parameter.Tool tool, List<Parameter.DataStruct> dataStructsList)
        {
            // Serves as the suggested save name and, with several records, as the name of the
            // overview chart sheet.
            string filename = "";
            // Declared outside the try so the finally block can reach it; it stays null if
            // creating the Application fails, and then nothing is quit.
            Microsoft.Office.Interop.Excel.Application excelApp = null;
            try
            {
                // Starts a new Excel instance through COM, which needs Excel installed; a failure
                // here goes to the outer catch with excelApp still null.
                excelApp = new Microsoft.Office.Interop.Excel.Application();

                // Excel is visible and redraws while the workbook is built, so the user sees
                // sheets and charts appear; every later cell and chart call runs against this live
                // instance.
                excelApp.Visible = true;
                excelApp.ScreenUpdating = true;

                // Type.Missing lets Excel create the workbook with its default sheets, which the
                // next step trims.
                Microsoft.Office.Interop.Excel.Workbook excelWorkbook = excelApp.Workbooks.Add(Type.Missing);

                // Deletes sheets from the front until one remains, so the loop below finds its
                // target sheet at the last index. Any COM failure here is swallowed, and the
                // workbook keeps whatever sheets are left.
                try
                {
                    //mehre Sheets löschen
                    while (excelWorkbook.Sheets.Count > 1)
                        excelWorkbook.Sheets[1].Delete();
                }
                catch { };

                // Reading dataStructsList[0] throws for an empty list, and the exception ends in
                // the outer catch.
                filename = dataStructsList[0].getGuiParameter("OPT_PROG_NUMBER").textValue;

                // Stays null for a single record; later steps test it to decide whether to add
                // overview series and whether to move the chart to its own sheet.
                Microsoft.Office.Interop.Excel.Chart excelDiagramm = null;
                if (dataStructsList.Count > 1)
                {
                    // Only the first and last program numbers are used, so records numbered 101,
                    // 102 and 103 give the name 101-103.
                    filename += "-" + dataStructsList[dataStructsList.Count - 1].getGuiParameter("OPT_PROG_NUMBER").textValue;
                    // The overview chart goes on the one remaining sheet before any record sheet
                    // is appended. ChartWizard gets no source, so the chart starts without data
                    // and receives one series per record in the loop.
                    excelDiagramm = ((Microsoft.Office.Interop.Excel.Worksheet)excelWorkbook.Sheets[1]).Shapes.AddChart().Chart;
                    excelDiagramm.ChartWizard(
                                                Type.Missing,
                                                XlChartType.xlXYScatterSmoothNoMarkers,
                                                Type.Missing,
                                                Type.Missing,
                                                Type.Missing,
                                                Type.Missing,
                                                Type.Missing,
                                                Type.Missing,
                                                "",
                                                Type.Missing,
                                                Type.Missing
                                            );
                    // The x title uses the way label and length unit; the overview series added
                    // later take their x values from each record sheet's column H.
                    Microsoft.Office.Interop.Excel.Axis x_achse = (Axis)excelDiagramm.Axes(XlAxisType.xlCategory, XlAxisGroup.xlPrimary);
                    Microsoft.Office.Interop.Excel.Axis y_achse = null;
                    x_achse.HasTitle = true;
                    // FindResource throws when a key is missing, which would end the whole export
                    // in the outer catch.
                    x_achse.AxisTitle.Text = (String)App.mainWindow.FindResource("Excel_Label_PRIV_100") + " " + (String)App.mainWindow.FindResource("Length_Unit") + ":";
                    y_achse = (Axis)excelDiagramm.Axes(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
                    y_achse.HasTitle = true;
                    // Only the first record's DMS value picks the y title: force when it equals
                    // DMS.ON, current otherwise. All records share that one title.
                    if (dataStructsList[0].getGuiParameter("DMS").numberValue == (int)Parameter.DMS.ON)
                    {
                        y_achse.AxisTitle.Text = (String)App.mainWindow.FindResource("Excel_Label_PRIV_101") + " " + (String)App.mainWindow.FindResource("kForce_Unit");
                    }
                    else
                    {
                        y_achse.AxisTitle.Text = (String)App.mainWindow.FindResource("Excel_Label_91") + " " + (String)App.mainWindow.FindResource("Current_Unit");
                    }
                }

                // For each record the steps run in this order: data columns, borders, time chart,
                // way chart, overview series, limit table. Later steps read the columns and the
                // spaltenOffset value left by earlier ones.
                foreach (Parameter.DataStruct dataStruct in dataStructsList)
                {
                    // With several records a worksheet is appended after the last sheet. With one
                    // record no sheet is added and the lone default sheet is reused.
                    if (dataStructsList.Count > 1)
                        excelWorkbook.Sheets.Add(Type.Missing, excelWorkbook.Sheets[excelWorkbook.Sheets.Count], 1, XlSheetType.xlWorksheet);

                    int dms = dataStruct.getGuiParameter("DMS").numberValue;
                    // The last sheet is either the one just appended or the single default sheet.
                    Microsoft.Office.Interop.Excel.Worksheet excelDaten = (Microsoft.Office.Interop.Excel.Worksheet)excelWorkbook.Sheets[excelWorkbook.Sheets.Count];
                    // Excel rejects duplicate or invalid sheet names, so two records with the same
                    // program number make this assignment throw into the outer catch.
                    excelDaten.Name = dataStruct.getGuiParameter("OPT_PROG_NUMBER").textValue;

                    // Data columns start at column 7 (G) in row 1, with headers in row 1 and
                    // values from row 2. spaltenOffset counts the columns written so far, so each
                    // present channel takes the next free column.
                    int zeile = 1;
                    int spalte = 7;
                    int spaltenOffset = 0;

                    //textbezeichnung
                    if (((List<List<int>>)dataStruct.optionalData)[4].Count > 0)
                    {
                        // Channels are written in the fixed order time, way, force, current,
                        // voltage, and empty ones are skipped. With all five present they land in
                        // G, H, I, J and K. Without time, way moves to G and the rest shift one
                        // column left.
                        excelDaten.Cells[zeile, spalte + spaltenOffset] = ((String)App.mainWindow.FindResource("Excel_Label_88") + " " + (String)App.mainWindow.FindResource("Time_Unit") + ":");
                        Range columnH = excelDaten.Columns[(object)(spalte + spaltenOffset), Type.Missing];
                        // The format applies to the whole sheet column, not only the filled cells.
                        columnH.Cells.EntireColumn.NumberFormat = "0.000";
                        int rowsNum = ((List<List<int>>)dataStruct.optionalData)[4].Count;
                        object[,] textbezeichnungWerte = new object[rowsNum, 1];
                        // Raw values are divided by 1000.0, so 1500 is written as 1.5; the double
                        // literal keeps the fraction.
                        for (int k = 0; k < rowsNum; k++)
                            textbezeichnungWerte[k, 0] = ((List<List<int>>)dataStruct.optionalData)[4][k] / 1000.0;
                        // Address returns an absolute reference such as $G$1. Splitting on $ gives
                        // an empty first part, the column letters and the row number, so index 1
                        // holds the column letters.
                        string[] textbezeichnungSplit = excelDaten.Cells[zeile, spalte + spaltenOffset].Address.ToString().Split('$');
                        // Covers rows 2 to rowsNum + 1 of that column; with 500 samples in column
                        // G this is G2:G501.
                        Range columnHDrawn = excelDaten.Range[textbezeichnungSplit[1] + (zeile + 1).ToString(), textbezeichnungSplit[1] + (zeile + 1 + rowsNum - 1).ToString()];
                        // Assigning one rowsNum x 1 array fills the whole column in a single COM
                        // call instead of one call per cell.
                        columnHDrawn.Value = textbezeichnungWerte;
                        columnHDrawn.Columns.EntireColumn.AutoFit();
                        // The offset only moves after a channel was written, so the next present
                        // channel takes the adjacent column.
                        spaltenOffset++;
                    }
                    //weg
                    if (((List<List<int>>)dataStruct.optionalData)[1].Count > 0)
                    {
                        excelDaten.Cells[zeile, spalte + spaltenOffset] = ((String)App.mainWindow.FindResource("Excel_Label_PRIV_100") + " " + (String)App.mainWindow.FindResource("Length_Unit") + ":");
                        Range column1 = excelDaten.Columns[(object)(spalte + spaltenOffset), Type.Missing];
                        // Two decimals when the display unit is WAY.MM, three otherwise; the
                        // values come from Display.calculateDisplayWay.
                        if (Parameter.Display.wayUnits == Parameter.WAY.MM)
                            column1.Cells.EntireColumn.NumberFormat = "0.00";
                        else
                            column1.Cells.EntireColumn.NumberFormat = "0.000";
                        int rowsNum = ((List<List<int>>)dataStruct.optionalData)[1].Count;
                        object[,] wegWerte = new object[rowsNum, 1];
                        // Each raw value is divided by 100.0 first, so 1234 becomes 12.34.
                        // calculateDisplayWay then converts it, and its result is what the cell
                        // gets.
                        for (int k = 0; k < rowsNum; k++)
                            wegWerte[k, 0] = Parameter.Display.calculateDisplayWay(((List<List<int>>)dataStruct.optionalData)[1][k] / 100.0);
                        string[] wegSplit = excelDaten.Cells[zeile, spalte + spaltenOffset].Address.ToString().Split('$');
                        Range column1Drawn = excelDaten.Range[wegSplit[1] + (zeile + 1).ToString(), wegSplit[1] + (zeile + 1 + rowsNum - 1).ToString()];
                        column1Drawn.Value = wegWerte;
                        column1Drawn.Columns.EntireColumn.AutoFit();
                        spaltenOffset++;
                    }
                    //Kraft
                    if (((List<List<int>>)dataStruct.optionalData)[0].Count > 0)
                    {
                        excelDaten.Cells[zeile, spalte + spaltenOffset] = ((String)App.mainWindow.FindResource("Excel_Label_PRIV_101") + " " + (String)App.mainWindow.FindResource("kForce_Unit") + ":");
                        Range column2 = excelDaten.Columns[(object)(spalte + spaltenOffset), Type.Missing];
                        // Two decimals for KFORCE.KILONEWTON, whole numbers for any other unit
                        // setting.
                        if (Parameter.Display.kforceUnits == Parameter.KFORCE.KILONEWTON)
                            column2.Cells.EntireColumn.NumberFormat = "0.00";
                        else
                            column2.Cells.EntireColumn.NumberFormat = "0";
                        int rowsNum = ((List<List<int>>)dataStruct.optionalData)[0].Count;
                        object[,] kraftWerte = new object[rowsNum, 1];
                        // Same scaling as way: raw / 100.0, then Display.calculateDisplaykForce
                        // gives the shown value.
                        for (int k = 0; k < rowsNum; k++)
                            kraftWerte[k, 0] = Parameter.Display.calculateDisplaykForce(((List<List<int>>)dataStruct.optionalData)[0][k] / 100.0);
                        string[] kraftSplit = excelDaten.Cells[zeile, spalte + spaltenOffset].Address.ToString().Split('$');
                        Range column2Drawn = excelDaten.Range[kraftSplit[1] + (zeile + 1).ToString(), kraftSplit[1] + (zeile + 1 + rowsNum - 1).ToString()];
                        column2Drawn.Value = kraftWerte;
                        column2Drawn.Columns.EntireColumn.AutoFit();
                        spaltenOffset++;
                    }
                    //Strom
                    if (((List<List<int>>)dataStruct.optionalData)[2].Count > 0)
                    {
                        excelDaten.Cells[zeile, spalte + spaltenOffset] = ((String)App.mainWindow.FindResource("Excel_Label_91") + " " + (String)App.mainWindow.FindResource("Current_Unit") + ":");
                        Range column3 = excelDaten.Columns[(object)(spalte + spaltenOffset), Type.Missing];
                        column3.Cells.EntireColumn.NumberFormat = "0.00";
                        int rowsNum = ((List<List<int>>)dataStruct.optionalData)[2].Count;
                        object[,] stromWerte = new object[rowsNum, 1];
                        // Current is written as raw / 100.0 with no further conversion, so 250
                        // becomes 2.5.
                        for (int k = 0; k < rowsNum; k++)
                            stromWerte[k, 0] = ((List<List<int>>)dataStruct.optionalData)[2][k] / 100.0;
                        string[] stromSplit = excelDaten.Cells[zeile, spalte + spaltenOffset].Address.ToString().Split('$');
                        Range column3Drawn = excelDaten.Range[stromSplit[1] + (zeile + 1).ToString(), stromSplit[1] + (zeile + 1 + rowsNum - 1).ToString()];
                        column3Drawn.Value = stromWerte;
                        column3Drawn.Columns.EntireColumn.AutoFit();
                        spaltenOffset++;
                    }
                    //Spannung
                    if (((List<List<int>>)dataStruct.optionalData)[3].Count > 0)
                    {
                        excelDaten.Cells[zeile, spalte + spaltenOffset] = ((String)App.mainWindow.FindResource("Excel_Label_92") + " " + (String)App.mainWindow.FindResource("Voltage_Unit") + ":");
                        Range column4 = excelDaten.Columns[(object)(spalte + spaltenOffset), Type.Missing];
                        column4.Cells.EntireColumn.NumberFormat = "0.00";
                        int rowsNum = ((List<List<int>>)dataStruct.optionalData)[3].Count;
                        object[,] spannungWerte = new object[rowsNum, 1];
                        // Voltage uses the same raw / 100.0 scaling and two-decimal format as
                        // current; it is always the last data column written.
                        for (int k = 0; k < rowsNum; k++)
                            spannungWerte[k, 0] = ((List<List<int>>)dataStruct.optionalData)[3][k] / 100.0;
                        string[] spannungSplit = excelDaten.Cells[zeile, spalte + spaltenOffset].Address.ToString().Split('$');
                        Range column4Drawn = excelDaten.Range[spannungSplit[1] + (zeile + 1).ToString(), spannungSplit[1] + (zeile + 1 + rowsNum - 1).ToString()];
                        column4Drawn.Value = spannungWerte;
                        column4Drawn.Columns.EntireColumn.AutoFit();
                        spaltenOffset++;
                    }

                    //maximale Spaltenlaenge der enthaltenen Daten fuer die Bestimmung des Achsenendes ermitteln
                    int maxRowsNum = 0;
                    // Scans every list in optionalData, not only the five written channels, and
                    // keeps the greatest length. Borders, chart x ranges and source ranges all end
                    // at row maxRowsNum + 1, so shorter channels leave blank cells under their
                    // last value inside that block.
                    for (int k = 0; k < ((List<List<int>>)dataStruct.optionalData).Count; k++)
                        if (((List<List<int>>)dataStruct.optionalData)[k].Count > maxRowsNum)
                            maxRowsNum = ((List<List<int>>)dataStruct.optionalData)[k].Count;

                    string ersteSpalte = ((string)excelDaten.Cells[zeile, spalte].Address).Split('$')[1];
                    // spaltenOffset is at least 1 here only if some channel was present. With all
                    // channels empty, the column index falls left of G.
                    string letzteSpalte = ((string)excelDaten.Cells[zeile, spalte + spaltenOffset - 1].Address).Split('$')[1];
                    // BorderAround receives the header range from the first to the last written
                    // column in row 1, and then the data block from row 2 to maxRowsNum + 1. With
                    // five columns and 500 samples these are G1:K1 and G2:K501.
                    BorderAround(excelDaten.Range[ersteSpalte + "1", letzteSpalte + "1"]);
                    BorderAround(excelDaten.Range[ersteSpalte + "2", letzteSpalte + (maxRowsNum + 1).ToString()]);

                    //excel plot mit Cursor-Parametern

                    //punkt1

                    string punkt1X = ((string)excelDaten.Cells[zeile, spalte].Address).Split('$')[1];

                    // The time chart uses column G as x and takes its source from column H through
                    // the last written column. With five channels and 500 samples that is G2:G501
                    // against H1:K501, including the header row.
                    string punkt1Y = ((string)excelDaten.Cells[zeile, spalte + 1].Address).Split('$')[1];

                    string punkt1YEnde = ((string)excelDaten.Cells[zeile, spalte + spaltenOffset - 1].Address).Split('$')[1];

                    Range xWertePunkt1 = excelDaten.Range[punkt1X + "2", punkt1X + (maxRowsNum + 1).ToString()];

                    // The source starts at row 1 while the x range starts at row 2.
                    Range sourcePunkt1 = excelDaten.Range[punkt1Y + "1", punkt1YEnde + (maxRowsNum + 1).ToString()];

                    // A chart placed on the record sheet, built by ChartWizard from sourcePunkt1
                    // as a smooth scatter without markers and with an empty title.
                    Microsoft.Office.Interop.Excel.Chart punkt1Diagramm = excelDaten.Shapes.AddChart().Chart;
                    punkt1Diagramm.ChartWizard(
                                                sourcePunkt1,
                                                XlChartType.xlXYScatterSmoothNoMarkers,
                                                Type.Missing,
                                                Type.Missing,
                                                Type.Missing,
                                                Type.Missing,
                                                Type.Missing,
                                                Type.Missing,
                                                "",
                                                Type.Missing,
                                                Type.Missing
                                            );
                    ChartArea punkt1KartenBereich = punkt1Diagramm.ChartArea;
                    // The chart area's top-left corner is anchored to cell D3.
                    punkt1KartenBereich.Left = (float)excelDaten.Range["D3", "D3"].Left;
                    punkt1KartenBereich.Top = (float)excelDaten.Range["D3", "D3"].Top;
                    // punkt1X + spaltenOffset + "1" joins strings, so G, 5 and 1 give G51. A
                    // cell's Left depends only on its column, so the width equals the distance
                    // from the sheet's left edge to column G, and the height is two thirds of
                    // that.
                    punkt1KartenBereich.Width = (float)excelDaten.Range[punkt1X + spaltenOffset.ToString() + "1", punkt1X + spaltenOffset.ToString() + "1"].Left;
                    punkt1KartenBereich.Height = (float)(excelDaten.Range[punkt1X + spaltenOffset.ToString() + "1", punkt1X + spaltenOffset.ToString() + "1"].Left / 1.5);
                    Axis punkt1x_achse = (Axis)punkt1Diagramm.Axes(XlAxisType.xlCategory, XlAxisGroup.xlPrimary);
                    Axis punkt1y_achse = null;
                    punkt1x_achse.HasTitle = true;
                    punkt1x_achse.AxisTitle.Text = (String)App.mainWindow.FindResource("Excel_Label_88") + " " + (String)App.mainWindow.FindResource("Time_Unit") + ":";

                    // Series indices restart here. Excel numbers series from 1 in source column
                    // order. The first present column (time, else way) is the x column, not a
                    // series, so counting starts at 1. Way is series 1 only when time exists.
                    spaltenOffset = 0;
                    punkt1y_achse = (Axis)punkt1Diagramm.Axes(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
                    // Starts untitled; the first primary-axis series below sets the title and
                    // later ones append to it.
                    punkt1y_achse.HasTitle = false;
                    if (((List<List<int>>)dataStruct.optionalData)[4].Count > 0 || ((List<List<int>>)dataStruct.optionalData)[1].Count > 0)
                        spaltenOffset++;

                    // Example: with time and way present, way is series 1, force 2, current 3 and
                    // voltage 4. Without time, force is series 1, because way is then the x
                    // column.
                    if (((List<List<int>>)dataStruct.optionalData)[4].Count > 0 && ((List<List<int>>)dataStruct.optionalData)[1].Count > 0)
                    {
                        Microsoft.Office.Interop.Excel.Series weg = (Series)punkt1Diagramm.SeriesCollection(spaltenOffset);
                        // Each series gets the shared x range G2 to row maxRowsNum + 1.
                        weg.XValues = xWertePunkt1;
                        // Excel's RGB property reads the value as 0xBBGGRR, as the bgr note says,
                        // so 0xff0000 sets full blue and 0x0000ff full red.
                        weg.Format.Line.ForeColor.RGB = 0xff0000; //bgr
                        // Way sits on the secondary value axis with its own title, so its scale is
                        // independent of the channels on the primary axis.
                        weg.AxisGroup = XlAxisGroup.xlSecondary;
                        //y-achse für Weg definieren
                        Microsoft.Office.Interop.Excel.Axis pos_achse = (Axis)punkt1Diagramm.Axes(XlAxisType.xlValue, XlAxisGroup.xlSecondary);
                        pos_achse.HasTitle = true;
                        pos_achse.AxisTitle.Text = (String)App.mainWindow.FindResource("Excel_Label_PRIV_100") + " " + (String)App.mainWindow.FindResource("Length_Unit");
                        spaltenOffset++;
                    }

                    if (((List<List<int>>)dataStruct.optionalData)[0].Count > 0)
                    {
                        Microsoft.Office.Interop.Excel.Series kraft = (Series)punkt1Diagramm.SeriesCollection(spaltenOffset);
                        kraft.XValues = xWertePunkt1;
                        kraft.Format.Line.ForeColor.RGB = 0x0000ff; //bgr
                        // The primary y title grows in series order. The first present channel
                        // sets it and each later one appends ", " and its label, so force plus
                        // current gives both labels joined by a comma.
                        if (punkt1y_achse.HasTitle == false)
                        {
                            punkt1y_achse.HasTitle = true;
                            punkt1y_achse.AxisTitle.Text = (String)App.mainWindow.FindResource("Excel_Label_PRIV_101") + " " + (String)App.mainWindow.FindResource("kForce_Unit");
                        }
                        else
                            punkt1y_achse.AxisTitle.Text += ", " + (String)App.mainWindow.FindResource("Excel_Label_PRIV_101") + " " + (String)App.mainWindow.FindResource("kForce_Unit");
                        spaltenOffset++;
                    }

                    if (((List<List<int>>)dataStruct.optionalData)[2].Count > 0)
                    {
                        Microsoft.Office.Interop.Excel.Series strom = (Series)punkt1Diagramm.SeriesCollection(spaltenOffset);
                        strom.XValues = xWertePunkt1;
                        strom.Format.Line.ForeColor.RGB = 0x008000; //bgr
                        if (punkt1y_achse.HasTitle == false)
                        {
                            punkt1y_achse.HasTitle = true;
                            punkt1y_achse.AxisTitle.Text = (String)App.mainWindow.FindResource("Excel_Label_91") + " " + (String)App.mainWindow.FindResource("Current_Unit");
                        }
                        else
                            punkt1y_achse.AxisTitle.Text += ", " + (String)App.mainWindow.FindResource("Excel_Label_91") + " " + (String)App.mainWindow.FindResource("Current_Unit");
                        spaltenOffset++;
                    }

                    if (((List<List<int>>)dataStruct.optionalData)[3].Count > 0)
                    {
                        Microsoft.Office.Interop.Excel.Series spannung = (Series)punkt1Diagramm.SeriesCollection(spaltenOffset);
                        spannung.XValues = xWertePunkt1;
                        spannung.Format.Line.ForeColor.RGB = 0x008080; //bgr
                        if (punkt1y_achse.HasTitle == false)
                        {
                            punkt1y_achse.HasTitle = true;
                            punkt1y_achse.AxisTitle.Text = (String)App.mainWindow.FindResource("Excel_Label_92") + " " + (String)App.mainWindow.FindResource("Voltage_Unit");
                        }
                        else
                            punkt1y_achse.AxisTitle.Text += ", " + (String)App.mainWindow.FindResource("Excel_Label_92") + " " + (String)App.mainWindow.FindResource("Voltage_Unit");
                        // After the last block, spaltenOffset again equals the number of written
                        // data columns in every combination of present channels (5 when all are
                        // present). The way chart below uses it to find its last source column.
                        spaltenOffset++;
                    }

                    //cursor1
                    string cursor1X = ((string)excelDaten.Cells[zeile, spalte + 1].Address).Split('$')[1];

                    string cursor1Y = ((string)excelDaten.Cells[zeile, spalte + 2].Address).Split('$')[1];

                    string cursor1YEnde = ((string)excelDaten.Cells[zeile, spalte + spaltenOffset - 1].Address).Split('$')[1];

                    Range setwertenChartPtCursor1 = excelDaten.Range[cursor1X + "2", cursor1X + (maxRowsNum + 1).ToString()];

                    Range sourceCursor1 = excelDaten.Range[cursor1Y + "1", cursor1YEnde + (maxRowsNum + 1).ToString()];

                    // A third chart on the record sheet, built the same way as the time chart but
                    // from sourceCursor1.
                    Microsoft.Office.Interop.Excel.Chart cursor1Diagramm = excelDaten.Shapes.AddChart().Chart;

                    cursor1Diagramm.ChartWizard(
                                                sourceCursor1,
                                                XlChartType.xlXYScatterSmoothNoMarkers,
                                                Type.Missing,
                                                Type.Missing,
                                                Type.Missing,
                                                Type.Missing,
                                                Type.Missing,
                                                Type.Missing,
                                                "",
                                                Type.Missing,
                                                Type.Missing
                                            );
                    ChartArea cursor1KartenBereich = cursor1Diagramm.ChartArea;
                    // Anchored at F3. The width expression works as for the time chart but with
                    // column H, so the width is the distance to column H and the height is two
                    // thirds of it.
                    cursor1KartenBereich.Left = (float)excelDaten.Range["F3", "F3"].Left;
                    cursor1KartenBereich.Top = (float)excelDaten.Range["F3", "F3"].Top;
                    cursor1KartenBereich.Width = (float)excelDaten.Range[cursor1X + spaltenOffset.ToString() + "1", cursor1X + spaltenOffset.ToString() + "1"].Left;
                    cursor1KartenBereich.Height = (float)(excelDaten.Range[cursor1X + spaltenOffset.ToString() + "1", cursor1X + spaltenOffset.ToString() + "1"].Left / 1.5);

                    Axis cursor1x_achse = (Axis)cursor1Diagramm.Axes(XlAxisType.xlCategory, XlAxisGroup.xlPrimary);
                    Axis cursor1y_achse = null;
                    cursor1x_achse.HasTitle = true;
                    // The x title is the way label, matching column H as x.
                    cursor1x_achse.AxisTitle.Text = (String)App.mainWindow.FindResource("Excel_Label_PRIV_100") + " " + (String)App.mainWindow.FindResource("Length_Unit") + ":";

                    // Numbering restarts at 1 because column H is this chart's x column, so the
                    // first source column, I, is series 1.
                    spaltenOffset = 1;
                    cursor1y_achse = (Axis)cursor1Diagramm.Axes(XlAxisType.xlValue, XlAxisGroup.xlPrimary);
                    cursor1y_achse.HasTitle = false;

                    if (excelDiagramm != null)
                    {
                        Microsoft.Office.Interop.Excel.SeriesCollection p1AchsenZuweisung = (Microsoft.Office.Interop.Excel.SeriesCollection)excelDiagramm.SeriesCollection(Type.Missing);
                        Microsoft.Office.Interop.Excel.Series series1 = p1AchsenZuweisung.NewSeries();
                        series1.XValues = setwertenChartPtCursor1;
                        // With 500 samples this is I2:I501 plotted against H2:H501.
                        series1.Values = excelDaten.Range[cursor1Y + "2", cursor1Y + (maxRowsNum + 1).ToString()];
                        series1.Name = excelDaten.Name;
                    }

                    if (((List<List<int>>)dataStruct.optionalData)[0].Count > 0)
                    {
                        // Force, current and voltage take series 1, 2 and 3 here when all are
                        // present, each over the column H x range.
                        Microsoft.Office.Interop.Excel.Series kraft1 = (Series)cursor1Diagramm.SeriesCollection(spaltenOffset);
                        kraft1.XValues = setwertenChartPtCursor1;
                        kraft1.Format.Line.ForeColor.RGB = 0x0000ff;//bgr
                        if (cursor1y_achse.HasTitle == false)
                        {
                            cursor1y_achse.HasTitle = true;
                            cursor1y_achse.AxisTitle.Text = (String)App.mainWindow.FindResource("Excel_Label_PRIV_101") + " " + (String)App.mainWindow.FindResource("kForce_Unit");
                        }
                        else
                            cursor1y_achse.AxisTitle.Text += ", " + (String)App.mainWindow.FindResource("Excel_Label_PRIV_101") + " " + (String)App.mainWindow.FindResource("kForce_Unit");
                        spaltenOffset++;
                    }

                    if (((List<List<int>>)dataStruct.optionalData)[2].Count > 0)
                    {
                        Microsoft.Office.Interop.Excel.Series strom1 = (Series)cursor1Diagramm.SeriesCollection(spaltenOffset);
                        strom1.XValues = setwertenChartPtCursor1;
                        strom1.Format.Line.ForeColor.RGB = 0x008000;//bgr
                        if (cursor1y_achse.HasTitle == false)
                        {
                            cursor1y_achse.HasTitle = true;
                            cursor1y_achse.AxisTitle.Text = (String)App.mainWindow.FindResource("Excel_Label_91") + " " + (String)App.mainWindow.FindResource("Current_Unit");
                        }
                        else
                            cursor1y_achse.AxisTitle.Text += ", " + (String)App.mainWindow.FindResource("Excel_Label_91") + " " + (String)App.mainWindow.FindResource("Current_Unit");
                        spaltenOffset++;
                    }

                    if (((List<List<int>>)dataStruct.optionalData)[3].Count > 0)
                    {
                        Microsoft.Office.Interop.Excel.Series spannung1 = (Series)cursor1Diagramm.SeriesCollection(spaltenOffset);
                        spannung1.XValues = setwertenChartPtCursor1;
                        spannung1.Format.Line.ForeColor.RGB = 0x008080;//bgr
                        // Voltage goes to the secondary axis, while force and current share the
                        // primary axis and its combined title.
                        spannung1.AxisGroup = XlAxisGroup.xlSecondary;
                        //y-achse für Spannung definieren
                        Microsoft.Office.Interop.Excel.Axis spannung_achse = (Axis)cursor1Diagramm.Axes(XlAxisType.xlValue, XlAxisGroup.xlSecondary);
                        // The secondary axis floor is fixed at zero; its maximum is not set here.
                        spannung_achse.MinimumScale = 0;
                        spannung_achse.HasTitle = true;
                        spannung_achse.AxisTitle.Text = (String)App.mainWindow.FindResource("Excel_Label_92") + " " + (String)App.mainWindow.FindResource("Voltage_Unit");
                        spaltenOffset++;
                        // spaltenOffset is raised twice for voltage, which moves the limit table
                        // start in tempspalte one more column to the right.
                        spaltenOffset++;
                    }

                    // The limit table starts at spalte + spaltenOffset + 2. With all five channels
                    // spaltenOffset is 5 here (1, plus force, current, and 2 for voltage), so
                    // tempspalte is 5 + 7 + 2 = 14, column N, and L and M stay empty after data
                    // ending at K.
                    int tempspalte = spaltenOffset + spalte + 2;
                    zeile = 1;
                    // Row 1 holds the table headers: a name column, two Length_Unit columns, two
                    // value columns, one Percent_Unit column, and six numbered helper columns at
                    // offsets 6 to 11.
                    excelDaten.Cells[zeile, tempspalte] = ((String)App.mainWindow.FindResource("Excel_Label_PRIV_140") + ":");
                    excelDaten.Cells[zeile, tempspalte + 1] = ((String)App.mainWindow.FindResource("Excel_Label_PRIV_142") + " " + (String)App.mainWindow.FindResource("Length_Unit") + ":");
                    excelDaten.Cells[zeile, tempspalte + 2] = ((String)App.mainWindow.FindResource("Excel_Label_PRIV_143") + " " + (String)App.mainWindow.FindResource("Length_Unit") + ":");
                    // dms == 0 selects current units for the two value headers; any other DMS
                    // value selects force units.
                    if (dms == 0)
                    {
                        excelDaten.Cells[zeile, tempspalte + 3] = ((String)App.mainWindow.FindResource("Excel_Label_PRIV_144") + " " + (String)App.mainWindow.FindResource("Current_Unit") + ":");
                        excelDaten.Cells[zeile, tempspalte + 4] = ((String)App.mainWindow.FindResource("Excel_Label_PRIV_145") + " " + (String)App.mainWindow.FindResource("Current_Unit") + ":");
                    }
                    else
                    {
                        excelDaten.Cells[zeile, tempspalte + 3] = ((String)App.mainWindow.FindResource("Excel_Label_PRIV_144a") + " " + (String)App.mainWindow.FindResource("kForce_Unit") + ":");
                        excelDaten.Cells[zeile, tempspalte + 4] = ((String)App.mainWindow.FindResource("Excel_Label_PRIV_145a") + " " + (String)App.mainWindow.FindResource("kForce_Unit") + ":");
                    }
                    excelDaten.Cells[zeile, tempspalte + 5] = ((String)App.mainWindow.FindResource("Excel_Label_PRIV_146") + " " + (String)App.mainWindow.FindResource("Percent_Unit") + ":");
                    excelDaten.Cells[zeile, tempspalte + 6] = ((String)App.mainWindow.FindResource("Excel_Label_PRIV_147") + " 1:");
                    excelDaten.Cells[zeile, tempspalte + 7] = ((String)App.mainWindow.FindResource("Excel_Label_PRIV_147") + " 2:");
                    excelDaten.Cells[zeile, tempspalte + 8] = ((String)App.mainWindow.FindResource("Excel_Label_PRIV_147") + " 3:");
                    excelDaten.Cells[zeile, tempspalte + 9] = ((String)App.mainWindow.FindResource("Excel_Label_PRIV_147") + " 4:");
                    excelDaten.Cells[zeile, tempspalte + 10] = ((String)App.mainWindow.FindResource("Excel_Label_PRIV_147") + " 5:");
                    excelDaten.Cells[zeile, tempspalte + 11] = ((String)App.mainWindow.FindResource("Excel_Label_PRIV_147") + " 6:");
                    // Offsets 1 to 11 get two decimals. Offsets 6 to 11 also get light-gray text,
                    // marking the helper columns that only feed chart series. The name column at
                    // offset 0 keeps default formatting.
                    for (int spaltehabschnitt = 1; spaltehabschnitt < 12; spaltehabschnitt++)
                    {
                        Range column1 = excelDaten.Columns[(object)(tempspalte + spaltehabschnitt), Type.Missing];
                        column1.Cells.EntireColumn.NumberFormat = "0.00";
                        if (spaltehabschnitt > 5)
                        {
                            Range column2 = excelDaten.Columns[(object)(tempspalte + spaltehabschnitt), Type.Missing];
                            column2.EntireColumn.Font.Color = ColorTranslator.ToOle(System.Drawing.Color.LightGray);
                        }
                    }
                    // Limit rows start at row 2, and zeile only advances when a row is written.
                    // Enabled windows and curves are packed without gaps, in index order, with a
                    // window row before the curve row of the same index.
                    zeile = zeile + 1;
                    for (int i = 0; i < 4; i++)
                    {
                        // A window row stores minimum and maximum ticks at offsets 1 and 2 and
                        // minimum and maximum values at 3 and 4. Both DMS branches read the same
                        // parameters; only the headers differ.
                        if (dataStruct.getGuiParameter("WINDOW_BIT_" + i.ToString()).numberValue == 1)
                        {
                            excelDaten.Cells[zeile, tempspalte] = (String)App.mainWindow.FindResource("Excel_Label_PRIV_150") + " " + (i + 1);
                            excelDaten.Cells[zeile, tempspalte + 1] = dataStruct.getGuiParameter("WIN_MIN_TICS_" + i.ToString()).realValue;
                            excelDaten.Cells[zeile, tempspalte + 2] = dataStruct.getGuiParameter("WIN_MAX_TICS_" + i.ToString()).realValue;
                            if (dms == 0)
                            {
                                excelDaten.Cells[zeile, tempspalte + 3] = dataStruct.getGuiParameter("WIN_MIN_VALUE_" + i.ToString()).realValue;
                                excelDaten.Cells[zeile, tempspalte + 4] = dataStruct.getGuiParameter("WIN_MAX_VALUE_" + i.ToString()).realValue;
                            }
                            else
                            {
                                excelDaten.Cells[zeile, tempspalte + 3] = dataStruct.getGuiParameter("WIN_MIN_VALUE_" + i.ToString()).realValue;
                                excelDaten.Cells[zeile, tempspalte + 4] = dataStruct.getGuiParameter("WIN_MAX_VALUE_" + i.ToString()).realValue;
                            }
                            // The helper formulas copy the limits into point pairs for two
                            // horizontal segments: x from offsets 6 and 7, lower y from 8 and 9,
                            // upper y from 10 and 11. Example: ticks 10 to 20 and values 1 to 3
                            // give (10,1)-(20,1) and (10,3)-(20,3). Address gives absolute
                            // references such as $O$2, so the gray cells follow later edits of the
                            // visible limits.
                            excelDaten.Cells[zeile, tempspalte + 6].Formula = "=" + excelDaten.Cells[zeile, tempspalte + 1].Address;
                            excelDaten.Cells[zeile, tempspalte + 7].Formula = "=" + excelDaten.Cells[zeile, tempspalte + 2].Address;
                            excelDaten.Cells[zeile, tempspalte + 8].Formula = "=" + excelDaten.Cells[zeile, tempspalte + 3].Address;
                            excelDaten.Cells[zeile, tempspalte + 9].Formula = "=" + excelDaten.Cells[zeile, tempspalte + 3].Address;
                            excelDaten.Cells[zeile, tempspalte + 10].Formula = "=" + excelDaten.Cells[zeile, tempspalte + 4].Address;
                            excelDaten.Cells[zeile, tempspalte + 11].Formula = "=" + excelDaten.Cells[zeile, tempspalte + 4].Address;
                            #region chartbereich
                            // Both segments are added as new series on the way chart and named
                            // after the window, so they overlay the measured curves. Each one
                            // spans a two-cell range, so it has two points.
                            SeriesCollection newMin = ((SeriesCollection)cursor1Diagramm.SeriesCollection(Type.Missing));
                            Microsoft.Office.Interop.Excel.Series newPMin = newMin.NewSeries();
                            Microsoft.Office.Interop.Excel.Series newPMax = newMin.NewSeries();
                            newPMin.XValues = excelDaten.Range[(string)excelDaten.Cells[zeile, tempspalte + 6].Address, (string)excelDaten.Cells[zeile, tempspalte + 7].Address];
                            newPMin.Values = excelDaten.Range[(string)excelDaten.Cells[zeile, tempspalte + 8].Address, (string)excelDaten.Cells[zeile, tempspalte + 9].Address];
                            newPMin.Name = (String)App.mainWindow.FindResource("Excel_Label_PRIV_150") + " " + (i + 1);
                            newPMax.XValues = excelDaten.Range[(string)excelDaten.Cells[zeile, tempspalte + 6].Address, (string)excelDaten.Cells[zeile, tempspalte + 7].Address];
                            newPMax.Values = excelDaten.Range[(string)excelDaten.Cells[zeile, tempspalte + 10].Address, (string)excelDaten.Cells[zeile, tempspalte + 11].Address];
                            newPMax.Name = (String)App.mainWindow.FindResource("Excel_Label_PRIV_150") + " " + (i + 1);
                            #endregion
                            zeile = zeile + 1;
                        }

                        // Checked separately from the window bit, so one index can write both a
                        // window row and a curve row.
                        if (dataStruct.getGuiParameter("CURVE_BIT_" + i.ToString()).numberValue == 1)
                        {
                            excelDaten.Cells[zeile, tempspalte] = (String)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                            excelDaten.Cells[zeile, tempspalte + 1] = dataStruct.getGuiParameter("CURV_X1_" + i.ToString()).realValue;
                            excelDaten.Cells[zeile, tempspalte + 2] = dataStruct.getGuiParameter("CURV_X2_" + i.ToString()).realValue;
                            if (dms == 0)
                            {
                                excelDaten.Cells[zeile, tempspalte + 4] = dataStruct.getGuiParameter("CURV_Y2_" + i.ToString()).realValue;
                                excelDaten.Cells[zeile, tempspalte + 3] = dataStruct.getGuiParameter("CURV_Y1_" + i.ToString()).realValue;
                            }
                            else
                            {
                                excelDaten.Cells[zeile, tempspalte + 4] = dataStruct.getGuiParameter("CURV_Y2_" + i.ToString()).realValue;
                                excelDaten.Cells[zeile, tempspalte + 3] = dataStruct.getGuiParameter("CURV_Y1_" + i.ToString()).realValue;
                            }
                            // Offset 5 holds the tolerance in percent, which the helper formulas
                            // below use to widen the curve into a band.
                            excelDaten.Cells[zeile, tempspalte + 5] = dataStruct.getGuiParameter("CURV_TOLERANCE_MIN_" + i.ToString()).realValue;
                            // Orientation 0 keeps Y1 and Y2 and shifts both x ends by X1 ×
                            // tolerance / 100 in each direction; X1 is the base for both ends.
                            // Example: X1 = 10, X2 = 20 and tolerance 5 give a shift of 0.5, so
                            // the x pairs are 9.5 to 19.5 and 10.5 to 20.5.
                            if (dataStruct.getGuiParameter("CURVE_ORIENTATION_BIT_" + i.ToString()).numberValue == 0)
                            {
                                excelDaten.Cells[zeile, tempspalte + 6].Formula = "=" + excelDaten.Cells[zeile, tempspalte + 1].Address + "-" + excelDaten.Cells[zeile, tempspalte + 1].Address + "*" + excelDaten.Cells[zeile, tempspalte + 5].Address + "/100";
                                excelDaten.Cells[zeile, tempspalte + 7].Formula = "=" + excelDaten.Cells[zeile, tempspalte + 2].Address + "-" + excelDaten.Cells[zeile, tempspalte + 1].Address + "*" + excelDaten.Cells[zeile, tempspalte + 5].Address + "/100";
                                excelDaten.Cells[zeile, tempspalte + 8].Formula = "=" + excelDaten.Cells[zeile, tempspalte + 1].Address + "+" + excelDaten.Cells[zeile, tempspalte + 1].Address + "*" + excelDaten.Cells[zeile, tempspalte + 5].Address + "/100";
                                excelDaten.Cells[zeile, tempspalte + 9].Formula = "=" + excelDaten.Cells[zeile, tempspalte + 2].Address + "+" + excelDaten.Cells[zeile, tempspalte + 1].Address + "*" + excelDaten.Cells[zeile, tempspalte + 5].Address + "/100";
                                excelDaten.Cells[zeile, tempspalte + 10].Formula = "=" + excelDaten.Cells[zeile, tempspalte + 3].Address;
                                excelDaten.Cells[zeile, tempspalte + 11].Formula = "=" + excelDaten.Cells[zeile, tempspalte + 4].Address;
                                #region chartbereich
                                Microsoft.Office.Interop.Excel.SeriesCollection newKraft = ((Microsoft.Office.Interop.Excel.SeriesCollection)cursor1Diagramm.SeriesCollection(Type.Missing));
                                Microsoft.Office.Interop.Excel.Series newPKraft = newKraft.NewSeries();
                                Microsoft.Office.Interop.Excel.Series newWKraft = newKraft.NewSeries();
                                // The band's two series run through the lower x pair (offsets 6,
                                // 7) and the upper x pair (8, 9), both against the y pair at
                                // offsets 10 and 11.
                                newPKraft.XValues = excelDaten.Range[(string)excelDaten.Cells[zeile, tempspalte + 6].Address, (string)excelDaten.Cells[zeile, tempspalte + 7].Address];
                                newPKraft.Values = excelDaten.Range[(string)excelDaten.Cells[zeile, tempspalte + 10].Address, (string)excelDaten.Cells[zeile, tempspalte + 11].Address];
                                newPKraft.Name = (String)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                newWKraft.XValues = excelDaten.Range[(string)excelDaten.Cells[zeile, tempspalte + 8].Address, (string)excelDaten.Cells[zeile, tempspalte + 9].Address];
                                newWKraft.Values = excelDaten.Range[(string)excelDaten.Cells[zeile, tempspalte + 10].Address, (string)excelDaten.Cells[zeile, tempspalte + 11].Address];
                                newWKraft.Name = (String)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                #endregion
                            }
                            else
                            {
                                // Any other orientation keeps X1 and X2 and shifts both y ends by
                                // Y1 × tolerance / 100. Example: Y1 = 2, Y2 = 4 and tolerance 10
                                // give 0.2, so the y pairs are 1.8 to 3.8 and 2.2 to 4.2.
                                excelDaten.Cells[zeile, tempspalte + 6].Formula = "=" + excelDaten.Cells[zeile, tempspalte + 1].Address;
                                excelDaten.Cells[zeile, tempspalte + 7].Formula = "=" + excelDaten.Cells[zeile, tempspalte + 2].Address;
                                excelDaten.Cells[zeile, tempspalte + 8].Formula = "=" + excelDaten.Cells[zeile, tempspalte + 3].Address + "-" + excelDaten.Cells[zeile, tempspalte + 3].Address + "*" + excelDaten.Cells[zeile, tempspalte + 5].Address + "/100";
                                excelDaten.Cells[zeile, tempspalte + 9].Formula = "=" + excelDaten.Cells[zeile, tempspalte + 4].Address + "-" + excelDaten.Cells[zeile, tempspalte + 3].Address + "*" + excelDaten.Cells[zeile, tempspalte + 5].Address + "/100";
                                excelDaten.Cells[zeile, tempspalte + 10].Formula = "=" + excelDaten.Cells[zeile, tempspalte + 3].Address + "+" + excelDaten.Cells[zeile, tempspalte + 3].Address + "*" + excelDaten.Cells[zeile, tempspalte + 5].Address + "/100";
                                excelDaten.Cells[zeile, tempspalte + 11].Formula = "=" + excelDaten.Cells[zeile, tempspalte + 4].Address + "+" + excelDaten.Cells[zeile, tempspalte + 3].Address + "*" + excelDaten.Cells[zeile, tempspalte + 5].Address + "/100";
                                #region chartbereich
                                Microsoft.Office.Interop.Excel.SeriesCollection newKraft = ((Microsoft.Office.Interop.Excel.SeriesCollection)cursor1Diagramm.SeriesCollection(Type.Missing));
                                Microsoft.Office.Interop.Excel.Series newPKraft = newKraft.NewSeries();
                                Microsoft.Office.Interop.Excel.Series newWKraft = newKraft.NewSeries();
                                // Here the lower band uses the y pair at offsets 8 and 9 and the
                                // upper band the pair at 10 and 11, both over the unshifted x pair
                                // at 6 and 7.
                                newPKraft.XValues = excelDaten.Range[(string)excelDaten.Cells[zeile, tempspalte + 6].Address, (string)excelDaten.Cells[zeile, tempspalte + 7].Address];
                                newPKraft.Values = excelDaten.Range[(string)excelDaten.Cells[zeile, tempspalte + 8].Address, (string)excelDaten.Cells[zeile, tempspalte + 9].Address];
                                newPKraft.Name = (String)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                newWKraft.XValues = excelDaten.Range[(string)excelDaten.Cells[zeile, tempspalte + 6].Address, (string)excelDaten.Cells[zeile, tempspalte + 7].Address];
                                newWKraft.Values = excelDaten.Range[(string)excelDaten.Cells[zeile, tempspalte + 10].Address, (string)excelDaten.Cells[zeile, tempspalte + 11].Address];
                                newWKraft.Name = (String)App.mainWindow.FindResource("Excel_Label_PRIV_151") + " " + (i + 1);
                                #endregion
                            }
                            // One row per enabled curve, after any window row of the same index.
                            zeile = zeile + 1;
                        }
                    }
                }
                // The second test repeats the condition under which the overview chart was
                // created, so both parts hold together.
                if (excelDiagramm != null && dataStructsList.Count > 1)
                {

                    // Location moves the overview chart to a new chart sheet named after filename,
                    // such as 101-103.
                    excelDiagramm.Location(Microsoft.Office.Interop.Excel.XlChartLocation.xlLocationAsNewSheet, filename);
                    // Alerts are off only around the delete, so Excel removes the sheet at index 2
                    // without a confirmation prompt; they are turned back on right after.
                    excelApp.DisplayAlerts = false;
                    excelWorkbook.Sheets[2].Delete();
                    excelApp.DisplayAlerts = true;
                }

                // Microsoft.Win32.SaveFileDialog.ShowDialog returns a nullable bool. Anything but
                // true returns without saving, and the finally block still quits Excel.
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.FileName = filename;
                // Only the .xls pattern is offered, and the chosen path is passed to Close as it
                // is.
                dialog.Filter = "*.xls|*.xls";
                if (dialog.ShowDialog() != true)
                    return;

                // Close with true saves the workbook under the chosen path before closing it.
                excelWorkbook.Close(true, dialog.FileName);
            }
            catch (Exception e)
            {
                // Any exception from Excel, the resources or the records is reported only by its
                // message; the finally block then quits Excel with the partial workbook unsaved.
                MessageBox.Show(e.Message);
                return;
            }
            finally
            {
                // Runs after success, cancel or error, as long as the Application object was
                // created.
                if (excelApp != null)
                    excelApp.Quit();
            }
        }
    }
}
