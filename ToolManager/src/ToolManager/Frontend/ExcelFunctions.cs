/*
 * Exports results from DataStruct objects to an Excel workbook over COM, one worksheet each. For
 * each synchronized result, online exports write labelled parameter blocks in columns A and B from
 * structs looked up in tool.dataStructsHash by program number. Every such sheet gets the sampled
 * curves from column G on, plus one chart over time and one over angle built from that table. With
 * several results, a comparison chart on the first sheet gets one series per sheet and is then
 * moved to its own chart sheet. Per-sheet errors are only traced, other errors are shown, and
 * Excel is quit in the finally block.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using Forms = System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using System.Windows.Media;
using System.Windows.Media.Media3D;
using toolmanager.Parameter;
using System.Text;
using System.Windows.Threading;
using System.Diagnostics;
using System.Windows.Xps.Packaging;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Xps;
using System.Drawing.Design;

namespace toolmanager.Frontend
{
	partial class ExcelFunctions
	{
		/// <summary>
		/// Generation einer Excel-Dateii mit Werten aus einen in tool geladenen Diagram (nächste Anzeigegraphen).
		/// Wenn gleichzeitig mehrere Grafiken (Schraubfälle) in der Graph-Seite vorhanden sind, wird eine zusätzliche Grafik
		/// nur diese Fälle beinhaltend in einer Excel-Datei erstellt
		/// </summary>
		public static void generateExcelFromDiagram(Tool tool, List<DataStruct> dataStructsList)
		{
			// fileName starts empty and becomes the first struct's OPT_PROG_NUMBER text, extended
			// to a range when several structs are exported. It is both the default name in the
			// save dialog and the name of the comparison chart sheet.
			String fileName = "";
			// isOnLine is fixed once for the whole export. When true, each sheet gets the
			// parameter blocks in columns A and B and its curve data is read from the GRAPH:
			// struct. Otherwise only the curve table and charts are written, from the CHART:
			// struct.
			Boolean isOnLine = Chart.new_Chart(tool);
			Boolean isCurrent;
			// xlApp and chartsToCreate are declared outside the try so the finally block can quit
			// Excel and later code can test whether a comparison chart exists. chartsToCreate
			// stays null when only one struct is exported.
			Excel.Application xlApp = null;
			Excel.Chart chartsToCreate = null;
			try
			{
				// Excel is started visible with screen updating on, so the user watches the
				// workbook fill. Every later cell write is a separate COM call into that process.
				xlApp = new Excel.Application();
				xlApp.Visible = true;
				xlApp.ScreenUpdating = true;
				int workbooksCount = xlApp.Workbooks.Count;
				// Passing Missing.Value lets Excel create a workbook from its default template, so
				// the number of sheets it starts with depends on the local Excel settings.
				Excel.Workbook xlWorkBook = xlApp.Workbooks.Add(System.Reflection.Missing.Value);
				try
				{
					// Trims the new workbook to a single sheet by repeatedly deleting the first
					// one, since a workbook cannot drop below one sheet. The empty catch keeps a
					// failure here from stopping the export.
					while (xlWorkBook.Sheets.Count > 1)
					{
						xlWorkBook.Sheets[1].Delete();
					}
				}
				catch { }

				// The first struct's program number names the export, and with several structs the
				// last one's is appended, e.g. "3" and "7" give "3-7". An empty list throws on
				// index 0 and ends in the outer catch's message box.
				fileName = dataStructsList[0].getGuiParameter("OPT_PROG_NUMBER").textValue;
				if (dataStructsList.Count > 1)
				{
					fileName = fileName + "-" + dataStructsList[dataStructsList.Count - 1].getGuiParameter("OPT_PROG_NUMBER").textValue;
					// The comparison chart is embedded on the one sheet left after trimming. Each
					// synchronized struct later adds a series to it, and it is moved to its own
					// sheet after the loop.
					Excel.Worksheet xlWorkSheetx = xlWorkBook.Sheets[1];
					chartsToCreate = xlWorkSheetx.Shapes.AddChart(Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing).Chart;
					var xlLineChartType = Excel.XlChartType.xlXYScatterSmoothNoMarkers;
					object misValue = System.Reflection.Missing.Value;
					// ChartWizard with a missing Source only fixes the chart type (a smooth XY
					// scatter without markers) and an empty title. The series are added one at a
					// time later with NewSeries.
					chartsToCreate.ChartWizard(Source: misValue, Gallery: xlLineChartType, Format: misValue, PlotBy: misValue, CategoryLabels: misValue, SeriesLabels: misValue, HasLegend: misValue, Title: "", CategoryTitle: misValue, ValueTitle: misValue, ExtraTitle: misValue);
					// The axis titles show force over angle, or the length and kForce labels for
					// IXLELIN tools. They match the series built later from the helper angle
					// column and each sheet's force column.
					Excel.Axis xlAxis1 = (Excel.Axis)chartsToCreate.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary);
					xlAxis1.HasTitle = true;
					xlAxis1.AxisTitle.Text = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_90") + " " + (string)App.mainWindow.FindResource("Angle_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_90") + " " + (string)App.mainWindow.FindResource("Length_Unit"))) + ":";
					Excel.Axis xlAxis2 = (Excel.Axis)chartsToCreate.Axes(Excel.XlAxisType.xlValue, Excel.XlAxisGroup.xlPrimary);
					xlAxis2.HasTitle = true;
					xlAxis2.AxisTitle.Text = (tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_89") + " " + (string)App.mainWindow.FindResource("Force_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_89") + " " + (string)App.mainWindow.FindResource("kForce_Unit"));
				}
				// Each struct in the list becomes one sheet. The list order decides both the sheet
				// order and the order of series in the comparison chart.
				foreach (DataStruct actual in dataStructsList)
				{
					// A separate variable is needed because dataStruct is later reassigned to the
					// flow, program, step and graph structs of the same result, while actual stays
					// the list element.
					DataStruct dataStruct = actual;
					// sheetName keeps the OPT_PROG_NUMBER text even after the sheet is renamed. It
					// is the suffix of every dataStructsHash key looked up for this result, e.g.
					// "GRAPH_PROGFLOW:" + sheetName.
					String sheetName = dataStruct.getGuiParameter("OPT_PROG_NUMBER").textValue;
					// Decides whether the main channel is motor current rather than force. For
					// non-IXLELIN tools that holds only when TORQUE_SOURCE is 2. For IXLELIN tools
					// it holds whenever TORQUE_SOURCE is anything other than 1. Every label below
					// picks current or force units from this flag.
					isCurrent = (tool.toolType != TOOL_TYPE.IXLELIN) ? (tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH) :
										(tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == 1) == false;
					// With several structs, a new worksheet is appended after the current last
					// sheet for each one, leaving sheet 1 to the comparison chart. With a single
					// struct the one trimmed sheet is reused. In both cases the last sheet in the
					// workbook is the one filled next.
					if (dataStructsList.Count > 1)
					{
						xlWorkBook.Sheets.Add(System.Reflection.Missing.Value, xlWorkBook.Sheets[xlWorkBook.Sheets.Count], 1, Excel.XlSheetType.xlWorksheet);
					}
					Excel.Worksheet xlWorkSheet = (Excel.Worksheet)xlWorkBook.Sheets[xlWorkBook.Sheets.Count];
					// The sheet takes the program number first. Excel rejects duplicate or invalid
					// sheet names, and because this assignment is outside the inner try, such a
					// rejection ends the whole export in the outer catch.
					xlWorkSheet.Name = sheetName;

					// Only synchronized structs get content. Any other state leaves a sheet that
					// carries just its name and adds no series to the comparison chart.
					if (dataStruct != null && dataStruct.state == STATE.SYNCRONIZED)
					{
						// xStart and yStart are one-based Excel column and row indexes. The
						// parameter blocks advance yStart down columns A and B, and the curve
						// table later resets the pair to column 7 (G), row 1.
						int xStart = 1;
						int yStart = 1;

						// Both values are read from the original struct before dataStruct is
						// reassigned. COLUMN_COUNT decides how many curve columns and chart series
						// are written, and COLUMN_VIEW selects the labels, with the values 6 and
						// 12 handled specially.
						int numberOfColumns = dataStruct.getGuiParameter("COLUMN_COUNT").numberValue;
						int columnView = dataStruct.getGuiParameter("COLUMN_VIEW").numberValue;

						// Everything written for one sheet is inside this try. A failing lookup or
						// COM call is only traced by the catch below, leaving that sheet partly
						// filled while the loop continues with the next struct.
						try
						{
							// The sheet is renamed to SCREW_ABS_NUMBER. This name is also used
							// later as the name of the sheet's series in the comparison chart.
							xlWorkSheet.Name = dataStruct.getGuiParameter("SCREW_ABS_NUMBER").textValue;
							if (isOnLine == true)
							{
								// The result's timestamp defaults to now. If YEAR to SECOND do not
								// form a valid date, the DateTime constructor throws, the catch
								// only traces it, and the current time is printed instead.
								DateTime dt = DateTime.Now;
								try
								{
									dt = new DateTime(dataStruct.getGuiParameter("YEAR").numberValue,
														dataStruct.getGuiParameter("MONTH").numberValue,
														dataStruct.getGuiParameter("DAY").numberValue,
														dataStruct.getGuiParameter("HOUR").numberValue,
														dataStruct.getGuiParameter("MINUTE").numberValue,
														dataStruct.getGuiParameter("SECOND").numberValue);
								}
								catch
								{
									System.Diagnostics.Trace.WriteLine("Funktion ReadStatistic(...): falsche Datum-Parameter aus der Grafik");
								}

								// Columns A and B get the text format "@" so that values such as
								// serial or program numbers are shown as entered rather than
								// converted by Excel.
								xlWorkSheet.get_Range("A" + 1, "B" + 1).Columns.EntireColumn.NumberFormat = "@";
								// Every block uses the same layout: a heading row with a label and
								// an empty value cell, then one label/value row per entry. yStart
								// points at the next free row, and yStartST remembers the heading
								// row for the borders.
								int yStartST = yStart;
								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_0");
								xlWorkSheet.Cells[yStart++, 2] = "";

								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_1");
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("TOOL_SN").textValue;

								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_2");
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("VIN").textValue;

								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_3");
								// Date and time are formatted with the current culture's short
								// date and long time patterns, separated by two spaces.
								xlWorkSheet.Cells[yStart++, 2] = dt.ToString("d") + "  " + dt.ToString("T");

								// The screw-number labels come in an IXLELIN and a non-IXLELIN
								// variant, while the values come from the same parameters for
								// both.
								xlWorkSheet.Cells[yStart, 1] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_4") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_4");
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("SCREW_ABS_NUMBER").textValue;

								xlWorkSheet.Cells[yStart, 1] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_5") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_5");
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("SCREW_NUMBER").textValue;

								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_6");
								// numberOfSteps is STEPS_COUNT plus one, e.g. 2 becomes 3. It is
								// printed here and later bounds the loop over the
								// CHARTSTEP:<program number>:<index> structs from 0 to
								// numberOfSteps - 1.
								int numberOfSteps = dataStruct.getGuiParameter("STEPS_COUNT").numberValue + 1;
								xlWorkSheet.Cells[yStart++, 2] = numberOfSteps.ToString();

								// Labels with a unit are built as the resource label, a space, the
								// unit resource and a trailing colon.
								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_7") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("START_POINTER").textValue;

								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_8") + " " + (string)App.mainWindow.FindResource("Frequency_Unit") + ":";
								// The sampling frequency is the rounded reciprocal of the
								// WRITE_RATIO text, e.g. "0.001" gives 1000 and "0.004" gives 250.
								// double.Parse uses the current culture, so the text must use that
								// culture's decimal separator.
								xlWorkSheet.Cells[yStart++, 2] = (int)Math.Round(1 / double.Parse(dataStruct.getGuiParameter("WRITE_RATIO").textValue));

								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_9");
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("COLUMN_COUNT").textValue;

								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_10");
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("COLUMN_VIEW").textValue;

								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_11");
								// RESULT is turned into text by calling the
								// statusToTextConterverInverted value converter directly, with no
								// converter parameter or culture.
								xlWorkSheet.Cells[yStart++, 2] = new statusToTextConterverInverted().Convert(dataStruct.getGuiParameter("RESULT").numberValue, typeof(string), null, null);

								// The heading row and the body rows are passed to BorderAround as
								// two separate ranges. For this first block the heading is row 1
								// and the body is rows 2 to 12, giving A1:B1 and A2:B12, and
								// yStart is then 13.
								BorderAround(xlWorkSheet.Range["A" + yStartST, "B" + yStartST]);
								BorderAround(xlWorkSheet.Range["A" + (yStartST + 1), "B" + (yStart - 1)]);
								// Adding 2 to the next free row leaves one empty row between
								// blocks, e.g. yStart moves from 13 to 15 and row 14 stays blank.
								yStart = yStart + 2;
								yStartST = yStart;

								// The program block lists the settings of the program that
								// produced this result.
								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_12");
								xlWorkSheet.Cells[yStart++, 2] = "";

								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_13");
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("PROGRAM_NUMBER").textValue;

								// The program number is kept as a number now because dataStruct is
								// replaced next. It is written again at the top of the statistics
								// block.
								int prog_no = dataStruct.getGuiParameter("PROGRAM_NUMBER").numberValue;

								// From here on, dataStruct is the program flow struct of this
								// result. A missing key makes the next getGuiParameter call fail,
								// and the inner catch then stops the sheet at this point.
								dataStruct = (DataStruct)tool.dataStructsHash["GRAPH_PROGFLOW:" + sheetName];

								// The program timestamp arrives in two parts: TIMESTAMP_1 is
								// shifted 16 bits up and TIMESTAMP_0 is added, giving seconds, and
								// multiplying by 10,000,000 turns them into .NET ticks of 100 ns.
								// The Int64 cast keeps the product from overflowing int. For
								// example, TIMESTAMP_1 = 1 and TIMESTAMP_0 = 0 give 65536 s, or 18
								// h 12 min 16 s after the epoch built next.
								Int64 tt = (((Int64)dataStruct.getGuiParameter("TIMESTAMP_1").numberValue << 16) + dataStruct.getGuiParameter("TIMESTAMP_0").numberValue) * 10000000;
								DateTime dt1 = new System.DateTime(2013, 1, 1, 0, 0, 0);
								// Adding the epoch's ticks converts the seconds count into an
								// absolute DateTime. dt is reused for the program date row below.
								dt = new DateTime(tt + dt1.Ticks);

								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_14");
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("PROGRAM_NAME").textValue;
								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_15");
								xlWorkSheet.Cells[yStart++, 2] = dt.ToString("d") + "  " + dt.ToString("T");

								// SCREW_SET_COUNT and most of the following values are copied in
								// the text form the struct already holds. numberValue is read only
								// where the code compares or computes.
								xlWorkSheet.Cells[yStart, 1] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_16") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_16");
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("SCREW_SET_COUNT").textValue;

								// Only non-IXLELIN tools get the fail-count row and, when the
								// force channel is used, the two force correction rows.
								if (tool.toolType != TOOL_TYPE.IXLELIN)
								{
									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_17");
									// A MAX_FAIL_SCREW of 0 is printed as the Program_Label_19
									// resource text. Any other value is printed one lower, e.g. 4
									// is shown as 3.
									xlWorkSheet.Cells[yStart++, 2] = (dataStruct.getGuiParameter("MAX_FAIL_SCREW").numberValue != 0) ? (dataStruct.getGuiParameter("MAX_FAIL_SCREW").numberValue - 1).ToString() : (string)App.mainWindow.FindResource("Program_Label_19");

									if (isCurrent == false)
									{
										xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_18");
										xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("FORCE_CORRECTION").textValue;
										xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_19");
										xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("FORCE_CORRECTION_GEAR").textValue;
									}
								}

								// The start force row is written in both branches; only its unit
								// changes. Force or kForce units are chosen by tool type, or
								// current units are used when isCurrent is set.
								if (isCurrent == false)
								{
									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_20") + " " + ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Force_Unit") : (string)App.mainWindow.FindResource("kForce_Unit")) + ":";
									xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("START_FORCE_DIAGRAM").textValue;
								}
								else
								{
									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_20") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
									xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("START_FORCE_DIAGRAM").textValue;
								}

								// UNSREW_PROGRAM is listed only for non-IXLELIN tools.
								if (tool.toolType != TOOL_TYPE.IXLELIN)
								{
									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_21");
									xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("UNSREW_PROGRAM").textValue;
								}

								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_22");
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("STEPS_COUNT").textValue;
								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_23");
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("PROGRAM_CONFIG").textValue;

								// The overall maximum and minimum time rows appear only when
								// T_ALL_ENABLE_TRIG is exactly 1.
								if (dataStruct.getGuiParameter("T_ALL_ENABLE_TRIG").numberValue == 1)
								{
									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_24") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
									xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("TIME_ALL_MAX").textValue;
									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_25") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
									xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("TIME_ALL_MIN").textValue;
								}
								BorderAround(xlWorkSheet.Range["A" + yStartST, "B" + yStartST]);
								BorderAround(xlWorkSheet.Range["A" + (yStartST + 1), "B" + (yStart - 1)]);
								// Up to six program steps, indexes 0 to 5, are checked through
								// STEP0_PRESENT to STEP5_PRESENT. Each present step gets its own
								// bordered block, numbered i + 1 on the sheet, while its struct
								// key uses the zero-based i.
								for (int i = 0; i < 6; i++)
								{
									Boolean present = false;
									switch (i)
									{
										case 0:
											if (dataStruct.getGuiParameter("STEP0_PRESENT").numberValue == 1) present = true;
											break;
										case 1:
											if (dataStruct.getGuiParameter("STEP1_PRESENT").numberValue == 1) present = true;
											break;
										case 2:
											if (dataStruct.getGuiParameter("STEP2_PRESENT").numberValue == 1) present = true;
											break;
										case 3:
											if (dataStruct.getGuiParameter("STEP3_PRESENT").numberValue == 1) present = true;
											break;
										case 4:
											if (dataStruct.getGuiParameter("STEP4_PRESENT").numberValue == 1) present = true;
											break;
										case 5:
											if (dataStruct.getGuiParameter("STEP5_PRESENT").numberValue == 1) present = true;
											break;
									}

									// Absent steps write nothing and move no rows, so the blocks
									// of present steps follow each other with one blank row
									// between them.
									if (present == true)
									{
										yStart = yStart + 2;
										yStartST = yStart;

										xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_26");
										xlWorkSheet.Cells[yStart++, 2] = "";

										xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_27");
										xlWorkSheet.Cells[yStart++, 2] = i + 1;

										// The step struct key is GRAPH_PROGSTEP:<program
										// number>:<zero-based step>, e.g. "GRAPH_PROGSTEP:7:0" for
										// step 1 of program 7.
										DataStruct dataStructStep = (DataStruct)tool.dataStructsHash["GRAPH_PROGSTEP:" + sheetName + ":" + i];

										xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_28");
										xlWorkSheet.Cells[yStart++, 2] = dataStructStep.getGuiParameter("STEP_NAME").textValue;
										xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_29");
										xlWorkSheet.Cells[yStart++, 2] = dataStructStep.getGuiParameter("STEP_ID").textValue;

										xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_30");
										xlWorkSheet.Cells[yStart++, 2] = dataStructStep.getGuiParameter("STEP_CONFIG_0").textValue;
										xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_31");
										xlWorkSheet.Cells[yStart++, 2] = dataStructStep.getGuiParameter("STEP_CONFIG_1").textValue;

										xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_32") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
										xlWorkSheet.Cells[yStart++, 2] = dataStructStep.getGuiParameter("START_RAMP").textValue;
										xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_33") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
										xlWorkSheet.Cells[yStart++, 2] = dataStructStep.getGuiParameter("STOP_RAMP").textValue;

										// Speed units depend on the tool type: RPM for non-IXLELIN
										// tools, percent for IXLELIN tools.
										xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_34") + " " + ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("RPM_Unit") : (string)App.mainWindow.FindResource("Percent_Unit")) + ":";
										xlWorkSheet.Cells[yStart++, 2] = dataStructStep.getGuiParameter("END_SPEED").textValue;
										xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_35") + " " + ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("RPM_Unit") : (string)App.mainWindow.FindResource("Percent_Unit")) + ":";
										xlWorkSheet.Cells[yStart++, 2] = dataStructStep.getGuiParameter("END_SPEED_MIN").textValue;

										xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_36");
										xlWorkSheet.Cells[yStart++, 2] = dataStructStep.getGuiParameter("SHIFT_CONFIG").textValue;
										xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_37");
										xlWorkSheet.Cells[yStart++, 2] = dataStructStep.getGuiParameter("RATE_CONFIG").textValue;

										// The angle correction factor has no IXLELIN counterpart
										// and is skipped for those tools.
										if (tool.toolType != TOOL_TYPE.IXLELIN)
										{
											xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_38");
											xlWorkSheet.Cells[yStart++, 2] = dataStructStep.getGuiParameter("ANGLE_CORR_FACTOR").textValue;
										}
										xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_39");
										int io_next_step = dataStructStep.getGuiParameter("NEXT_STEP_IO").numberValue;
										// NEXT_STEP_IO values of -1 and -2 are both printed as the
										// Excel_Label_41 text. Any other value is a zero-based
										// step index shown one-based, e.g. 2 becomes 3. The NIO
										// row below follows the same rule.
										xlWorkSheet.Cells[yStart++, 2] = (io_next_step == -2 || io_next_step == -1) ? (string)App.mainWindow.FindResource("Excel_Label_41") : (io_next_step + 1).ToString();
										xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_40");
										int nio_next_step = dataStructStep.getGuiParameter("NEXT_STEP_NIO").numberValue;
										xlWorkSheet.Cells[yStart++, 2] = (nio_next_step == -2 || nio_next_step == -1) ? (string)App.mainWindow.FindResource("Excel_Label_41") : (nio_next_step + 1).ToString();

										// Each limit row below is written only when its flag
										// parameter is exactly 1. For torque-type limits the label
										// and unit follow isCurrent, while the value parameter is
										// chosen by tool type alone: the _IXLELIN variant for
										// IXLELIN tools and the plain one otherwise.
										if (dataStructStep.getGuiParameter("MA").numberValue == 1)
										{
											if (isCurrent == false)
											{
												xlWorkSheet.Cells[yStart, 1] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_42") + " " + (string)App.mainWindow.FindResource("Force_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_42") + " " + (string)App.mainWindow.FindResource("kForce_Unit"))) + ":";
												xlWorkSheet.Cells[yStart++, 2] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (dataStructStep.getGuiParameter("VALUE_MA").textValue) : (dataStructStep.getGuiParameter("VALUE_MA_IXLELIN").textValue);
											}
											else
											{
												xlWorkSheet.Cells[yStart, 1] = ((string)App.mainWindow.FindResource("Excel_Label_Current_42") + " " + (string)App.mainWindow.FindResource("Current_Unit")) + ":";
												xlWorkSheet.Cells[yStart++, 2] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (dataStructStep.getGuiParameter("VALUE_MA").textValue) : (dataStructStep.getGuiParameter("VALUE_MA_IXLELIN").textValue);
											}
										}
										if (dataStructStep.getGuiParameter("MS").numberValue == 1)
										{
											if (isCurrent == false)
											{
												xlWorkSheet.Cells[yStart, 1] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_43") + " " + (string)App.mainWindow.FindResource("Force_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_43") + " " + (string)App.mainWindow.FindResource("kForce_Unit"))) + ":";
												xlWorkSheet.Cells[yStart++, 2] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (dataStructStep.getGuiParameter("VALUE_MS").textValue) : (dataStructStep.getGuiParameter("VALUE_MS_IXLELIN").textValue);
											}
											else
											{
												xlWorkSheet.Cells[yStart, 1] = ((string)App.mainWindow.FindResource("Excel_Label_Current_43") + " " + (string)App.mainWindow.FindResource("Current_Unit")) + ":";
												xlWorkSheet.Cells[yStart++, 2] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (dataStructStep.getGuiParameter("VALUE_MS").textValue) : (dataStructStep.getGuiParameter("VALUE_MS_IXLELIN").textValue);
											}
										}
										if (dataStructStep.getGuiParameter("MO").numberValue == 1)
										{
											if (isCurrent == false)
											{
												xlWorkSheet.Cells[yStart, 1] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_44") + " " + (string)App.mainWindow.FindResource("Force_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_44") + " " + (string)App.mainWindow.FindResource("kForce_Unit"))) + ":";
												xlWorkSheet.Cells[yStart++, 2] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (dataStructStep.getGuiParameter("VALUE_MO").textValue) : (dataStructStep.getGuiParameter("VALUE_MO_IXLELIN").textValue);
											}
											else
											{
												xlWorkSheet.Cells[yStart, 1] = ((string)App.mainWindow.FindResource("Excel_Label_Current_44") + " " + (string)App.mainWindow.FindResource("Current_Unit")) + ":";
												xlWorkSheet.Cells[yStart++, 2] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (dataStructStep.getGuiParameter("VALUE_MO").textValue) : (dataStructStep.getGuiParameter("VALUE_MO_IXLELIN").textValue);
											}
										}
										if (dataStructStep.getGuiParameter("MU").numberValue == 1)
										{
											if (isCurrent == false)
											{
												xlWorkSheet.Cells[yStart, 1] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_45") + " " + (string)App.mainWindow.FindResource("Force_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_45") + " " + (string)App.mainWindow.FindResource("kForce_Unit"))) + ":";
												xlWorkSheet.Cells[yStart++, 2] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (dataStructStep.getGuiParameter("VALUE_MU").textValue) : (dataStructStep.getGuiParameter("VALUE_MU_IXLELIN").textValue);
											}
											else
											{
												xlWorkSheet.Cells[yStart, 1] = ((string)App.mainWindow.FindResource("Excel_Label_Current_45") + " " + (string)App.mainWindow.FindResource("Current_Unit")) + ":";
												xlWorkSheet.Cells[yStart++, 2] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (dataStructStep.getGuiParameter("VALUE_MU").textValue) : (dataStructStep.getGuiParameter("VALUE_MU_IXLELIN").textValue);
											}
										}
										// The time limits have no IXLELIN variant and use the time
										// unit for every tool type.
										if (dataStructStep.getGuiParameter("TA").numberValue == 1)
										{
											xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_46") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
											xlWorkSheet.Cells[yStart++, 2] = dataStructStep.getGuiParameter("VALUE_TA").textValue;
										}
										if (dataStructStep.getGuiParameter("TO").numberValue == 1)
										{
											xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_47") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
											xlWorkSheet.Cells[yStart++, 2] = dataStructStep.getGuiParameter("VALUE_TA").textValue;
										}
										// On IXLELIN tools the angle limits switch to length units
										// and to the _IXLELIN value parameters.
										if (dataStructStep.getGuiParameter("WA").numberValue == 1)
										{
											xlWorkSheet.Cells[yStart, 1] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_48") + " " + (string)App.mainWindow.FindResource("Angle_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_48") + " " + (string)App.mainWindow.FindResource("Length_Unit"))) + ":";
											xlWorkSheet.Cells[yStart++, 2] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (dataStructStep.getGuiParameter("VALUE_WA").textValue) : (dataStructStep.getGuiParameter("VALUE_WA_IXLELIN").textValue);
										}
										if (dataStructStep.getGuiParameter("WO").numberValue == 1)
										{
											xlWorkSheet.Cells[yStart, 1] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_49") + " " + (string)App.mainWindow.FindResource("Angle_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_49") + " " + (string)App.mainWindow.FindResource("Length_Unit"))) + ":";
											xlWorkSheet.Cells[yStart++, 2] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (dataStructStep.getGuiParameter("VALUE_WO").textValue) : (dataStructStep.getGuiParameter("VALUE_WO_IXLELIN").textValue);
										}
										// When MTP is set, two rows are written: the VALUE_MDP
										// value and the VALUE_MTP tolerance, the latter shown as a
										// plus-minus band such as "±5".
										if (dataStructStep.getGuiParameter("MTP").numberValue == 1)
										{
											xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_50") + " " + (string)App.mainWindow.FindResource("Force_Unit") + ":";
											xlWorkSheet.Cells[yStart++, 2] = dataStructStep.getGuiParameter("VALUE_MDP").textValue;
											xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_51") + " " + (string)App.mainWindow.FindResource("Force_Unit") + ":";
											xlWorkSheet.Cells[yStart++, 2] = "±" + dataStructStep.getGuiParameter("VALUE_MTP").textValue;
										}
										// Friction measurement is reported only for non-IXLELIN
										// tools with MEAS_FRICTION set to 1.
										if (dataStructStep.getGuiParameter("MEAS_FRICTION").numberValue == 1 && tool.toolType != TOOL_TYPE.IXLELIN)
										{
											xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_52");
											xlWorkSheet.Cells[yStart++, 2] = dataStructStep.getGuiParameter("MEAS_FRICTION_METHOD").textValue;
										}
										if (dataStructStep.getGuiParameter("M_MAX").numberValue == 1)
										{
											if (isCurrent == false)
											{
												xlWorkSheet.Cells[yStart, 1] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_53") + " " + (string)App.mainWindow.FindResource("Force_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_53") + " " + (string)App.mainWindow.FindResource("kForce_Unit"))) + ":";
												xlWorkSheet.Cells[yStart++, 2] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (dataStructStep.getGuiParameter("VALUE_M_MAX").textValue) : (dataStructStep.getGuiParameter("VALUE_M_MAX_IXLELIN").textValue);
											}
											else
											{
												xlWorkSheet.Cells[yStart, 1] = ((string)App.mainWindow.FindResource("Excel_Label_Current_53") + " " + (string)App.mainWindow.FindResource("Current_Unit")) + ":";
												xlWorkSheet.Cells[yStart++, 2] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (dataStructStep.getGuiParameter("VALUE_M_MAX").textValue) : (dataStructStep.getGuiParameter("VALUE_M_MAX_IXLELIN").textValue);
											}
										}
										if (dataStructStep.getGuiParameter("M_MIN").numberValue == 1)
										{
											if (isCurrent == false)
											{
												xlWorkSheet.Cells[yStart, 1] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_54") + " " + (string)App.mainWindow.FindResource("Force_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_54") + " " + (string)App.mainWindow.FindResource("kForce_Unit"))) + ":";
												xlWorkSheet.Cells[yStart++, 2] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (dataStructStep.getGuiParameter("VALUE_M_MIN").textValue) : (dataStructStep.getGuiParameter("VALUE_M_MIN_IXLELIN").textValue);
											}
											else
											{
												xlWorkSheet.Cells[yStart, 1] = ((string)App.mainWindow.FindResource("Excel_Label_Current_54") + " " + (string)App.mainWindow.FindResource("Current_Unit")) + ":";
												xlWorkSheet.Cells[yStart++, 2] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (dataStructStep.getGuiParameter("VALUE_M_MIN").textValue) : (dataStructStep.getGuiParameter("VALUE_M_MIN_IXLELIN").textValue);
											}
										}
										if (dataStructStep.getGuiParameter("T_MAX").numberValue == 1)
										{
											xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_55") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
											xlWorkSheet.Cells[yStart++, 2] = dataStructStep.getGuiParameter("VALUE_T_MAX").textValue;
										}
										if (dataStructStep.getGuiParameter("T_MIN").numberValue == 1)
										{
											xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_56") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
											xlWorkSheet.Cells[yStart++, 2] = dataStructStep.getGuiParameter("VALUE_T_MIN").textValue;
										}
										if (dataStructStep.getGuiParameter("W_MAX").numberValue == 1)
										{
											xlWorkSheet.Cells[yStart, 1] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_57") + " " + (string)App.mainWindow.FindResource("Angle_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_57") + " " + (string)App.mainWindow.FindResource("Length_Unit"))) + ":";
											xlWorkSheet.Cells[yStart++, 2] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (dataStructStep.getGuiParameter("VALUE_W_MAX").textValue) : (dataStructStep.getGuiParameter("VALUE_W_MAX_IXLELIN").textValue);
										}
										if (dataStructStep.getGuiParameter("W_MIN").numberValue == 1)
										{
											xlWorkSheet.Cells[yStart, 1] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_58") + " " + (string)App.mainWindow.FindResource("Angle_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_58") + " " + (string)App.mainWindow.FindResource("Length_Unit"))) + ":";
											xlWorkSheet.Cells[yStart++, 2] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (dataStructStep.getGuiParameter("VALUE_W_MIN").textValue) : (dataStructStep.getGuiParameter("VALUE_W_MIN_IXLELIN").textValue);
										}
										BorderAround(xlWorkSheet.Range["A" + yStartST, "B" + yStartST]);
										BorderAround(xlWorkSheet.Range["A" + (yStartST + 1), "B" + (yStart - 1)]);
									}
								}
								// The statistics block follows the step blocks, again after one
								// blank row.
								yStart = yStart + 2;
								yStartST = yStart;

								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_59");
								xlWorkSheet.Cells[yStart++, 2] = "";

								// The statistics block starts with the program number saved before
								// dataStruct was replaced.
								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_60");
								xlWorkSheet.Cells[yStart++, 2] = prog_no;
								// The counters come from CHARTPROG:<program number> and are
								// written as their numberValue, unlike most rows, which use
								// textValue.
								dataStruct = (DataStruct)tool.dataStructsHash["CHARTPROG:" + sheetName];
								xlWorkSheet.Cells[yStart, 1] = (tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_61")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_61"));
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("SCREWS_COUNT_is").numberValue;
								xlWorkSheet.Cells[yStart, 1] = (tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_62")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_62"));
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("SCREWS_COUNT_IO_is").numberValue;
								xlWorkSheet.Cells[yStart, 1] = (tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_63")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_63"));
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("SCREWS_COUNT_NIO_is").numberValue;
								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_64");
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("SCREW_FAIL_is").numberValue;
								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_65") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("TIME_ALL_is").textValue;
								xlWorkSheet.Cells[yStart, 1] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_66") + " " + (string)App.mainWindow.FindResource("Angle_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_66") + " " + (string)App.mainWindow.FindResource("Length_Unit"))) + ":";
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("ANGLE_ALL_is").textValue;
								xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_67") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
								xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("GRAPH_ALL_TIME").textValue;

								BorderAround(xlWorkSheet.Range["A" + yStartST, "B" + yStartST]);
								BorderAround(xlWorkSheet.Range["A" + (yStartST + 1), "B" + (yStart - 1)]);
								// One bordered result block is written per executed step, from 0
								// to numberOfSteps - 1, each read from CHARTSTEP:<program
								// number>:<index>.
								for (int index = 0; index < numberOfSteps; index++)
								{
									yStart = yStart + 2;
									yStartST = yStart;

									// Each step block opens with a heading row whose value cell
									// stays empty.
									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_68");
									xlWorkSheet.Cells[yStart++, 2] = "";

									dataStruct = (DataStruct)tool.dataStructsHash["CHARTSTEP:" + sheetName + ":" + index];
									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_69");
									xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("NUMBER").numberValue + 1;
									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_70");
									// The step RESULT uses statusToTextConterver, while the
									// overall result in the first block uses the inverted
									// converter.
									xlWorkSheet.Cells[yStart++, 2] = new statusToTextConterver().Convert(dataStruct.getGuiParameter("RESULT").numberValue, typeof(string), null, null);
									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_71") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
									xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("START_POINTER").textValue;

									// The actual and absolute-maximum rows share their labels with
									// the program limits and switch to the current labels when
									// isCurrent is set.
									if (isCurrent == false)
									{
										xlWorkSheet.Cells[yStart, 1] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_72") + " " + (string)App.mainWindow.FindResource("Force_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_72") + " " + (string)App.mainWindow.FindResource("kForce_Unit"))) + ":";
										xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("Mis").textValue;
										xlWorkSheet.Cells[yStart, 1] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_53") + " " + (string)App.mainWindow.FindResource("Force_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_53") + " " + (string)App.mainWindow.FindResource("kForce_Unit"))) + ":";
										xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("MI_ABS_MAX").textValue;
									}
									else
									{
										xlWorkSheet.Cells[yStart, 1] = ((string)App.mainWindow.FindResource("Excel_Label_Current_72") + " " + (string)App.mainWindow.FindResource("Current_Unit")) + ":";
										xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("Mis").textValue;
										xlWorkSheet.Cells[yStart, 1] = ((string)App.mainWindow.FindResource("Excel_Label_Current_53") + " " + (string)App.mainWindow.FindResource("Current_Unit")) + ":";
										xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("MI_ABS_MAX").textValue;
									}

									// Whether friction rows appear is decided by the step's
									// program struct GRAPH_PROGSTEP:<program number>:<index>, not
									// by the CHARTSTEP struct that holds the values. Both must
									// exist for the same index.
									Boolean measFriction = (((DataStruct)(tool.dataStructsHash["GRAPH_PROGSTEP:" + sheetName + ":" + index])).getGuiParameter("MEAS_FRICTION").numberValue == 1) ? true : false;
									if (measFriction && tool.toolType != TOOL_TYPE.IXLELIN)
									{
										xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_73") + " " + (string)App.mainWindow.FindResource("Force_Unit") + ":";
										xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("FRICTION_VALUE").textValue;
									}
									Boolean applyFriction = (((DataStruct)(tool.dataStructsHash["GRAPH_PROGSTEP:" + sheetName + ":" + index])).getGuiParameter("APPLY_FRICTION").numberValue == 1) ? true : false;
									if (applyFriction && tool.toolType != TOOL_TYPE.IXLELIN)
									{
										xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_74") + " " + (string)App.mainWindow.FindResource("Force_Unit") + ":";
										// The friction-corrected value is computed from the real
										// values as Mis minus FRICTION_VALUE, e.g. 12.5 - 2.0
										// gives 10.5, and written as a number.
										xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("Mis").realValue - dataStruct.getGuiParameter("FRICTION_VALUE").realValue;
									}
									// MS here is the step's measured value read from CHARTSTEP,
									// not the MS flag read from GRAPH_PROGSTEP in the step blocks
									// above.
									if (isCurrent == false)
									{
										xlWorkSheet.Cells[yStart, 1] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_75") + " " + (string)App.mainWindow.FindResource("Force_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_75") + " " + (string)App.mainWindow.FindResource("kForce_Unit"))) + ":";
										xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("MS").textValue;
									}
									else
									{
										xlWorkSheet.Cells[yStart, 1] = ((string)App.mainWindow.FindResource("Excel_Label_Current_75") + " " + (string)App.mainWindow.FindResource("Current_Unit")) + ":";
										xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("MS").textValue;
									}

									// The step's angle, current, voltage, speed and time values
									// follow. On IXLELIN tools the angle rows use length units and
									// the speed row uses percent.
									xlWorkSheet.Cells[yStart, 1] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_76") + " " + (string)App.mainWindow.FindResource("Angle_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_76") + " " + (string)App.mainWindow.FindResource("Length_Unit"))) + ":";
									xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("WSp").textValue;
									xlWorkSheet.Cells[yStart, 1] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_77") + " " + (string)App.mainWindow.FindResource("Angle_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_77") + " " + (string)App.mainWindow.FindResource("Length_Unit"))) + ":";
									xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("Wis").textValue;
									xlWorkSheet.Cells[yStart, 1] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_78") + " " + (string)App.mainWindow.FindResource("Angle_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_78") + " " + (string)App.mainWindow.FindResource("Length_Unit"))) + ":";
									xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("Wtotal").textValue;
									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_79") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
									xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("Iis").textValue;
									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_80") + " " + (string)App.mainWindow.FindResource("Voltage_Unit") + ":";
									xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("Uis").textValue;
									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_81") + " " + ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("RPM_Unit") : (string)App.mainWindow.FindResource("Percent_Unit")) + ":";
									xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("RPMis").textValue;
									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_82") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
									xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("START_POINTER").textValue;
									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_83") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
									xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("Tis").textValue;
									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_84") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
									xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("Ttotal").textValue;
									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_85");
									// NEXT_STEP is zero-based and is printed one-based.
									xlWorkSheet.Cells[yStart++, 2] = dataStruct.getGuiParameter("NEXT_STEP").numberValue + 1;

									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_86");
									// The switch-off reason and NIO reason bit fields are turned
									// into text by the GUI converters. The first flag in the
									// parameter array is true for non-IXLELIN tools and false for
									// IXLELIN tools, and the second is false in both cases. The
									// NIO converter also receives RESERVE_02 alongside STEP_FAIL.
									xlWorkSheet.Cells[yStart++, 2] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (new switchOffreasonBitsToText().Convert(dataStruct.getGuiParameter("REAL_FAIL").numberValue, typeof(string), new Boolean[] { true, false }, null)) : (new switchOffreasonBitsToText().Convert(dataStruct.getGuiParameter("REAL_FAIL").numberValue, typeof(string), new Boolean[] { false, false }, null));
									xlWorkSheet.Cells[yStart, 1] = (string)App.mainWindow.FindResource("Excel_Label_87");
									xlWorkSheet.Cells[yStart++, 2] = (tool.toolType != TOOL_TYPE.IXLELIN) ? (new NIOreasonBitsToText2().Convert(new object[] { dataStruct.getGuiParameter("STEP_FAIL").numberValue, dataStruct.getGuiParameter("RESERVE_02").numberValue }, typeof(string), new Boolean[] { true, false }, null)) : (new NIOreasonBitsToText2().Convert(new object[] { dataStruct.getGuiParameter("STEP_FAIL").numberValue, dataStruct.getGuiParameter("RESERVE_02").numberValue }, typeof(string), new Boolean[] { false, false }, null));

									BorderAround(xlWorkSheet.Range["A" + yStartST, "B" + yStartST]);
									BorderAround(xlWorkSheet.Range["A" + (yStartST + 1), "B" + (yStart - 1)]);
								}
								// After all blocks, A1 down to the last used row of column B is
								// left-aligned, and both columns are autofitted to their labels
								// and values.
								Excel.Range columnSTALL = (Excel.Range)(xlWorkSheet.get_Range("A" + 1, "B" + yStart));
								columnSTALL.Cells.HorizontalAlignment = Excel.XlHAlign.xlHAlignLeft;
								columnSTALL.Columns.AutoFit();
							}

							xStart = 7;
							yStart = 1;

							// Curve data comes from GRAPH:<program number> for online exports and
							// from CHART:<program number> otherwise. Its optionalDataGraph must be
							// a GraphCalculatedData and its optionalData a List<List<int>>, or the
							// casts below throw and the sheet stops here.
							if (isOnLine)
								dataStruct = (DataStruct)tool.dataStructsHash["GRAPH:" + sheetName];
							else
								dataStruct = (DataStruct)tool.dataStructsHash["CHART:" + sheetName];
							int period = dataStruct.getGuiParameter("WRITE_RATIO").numberValue;
							double xMinScale = 0;
							double yMinScale = 0;
							double height = 0;
							double width = 0;

							// Each column is copied into a count × 1 object array and written with
							// one set_Value call over the whole range, which takes far fewer COM
							// calls than writing each cell.
							int count = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).xValues.Count;
							object[,] xValsObject = new object[count, 1];
							for (int i = 0; i < count; i++)
							{
								xValsObject[i, 0] = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).xValues[i];
							}
							// The first time value is kept. If it is not 0, it later becomes the
							// minimum of the time chart's X axis, so the axis starts at the first
							// sample.
							xMinScale = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).xValues[0];

							xlWorkSheet.Cells[yStart, xStart] = (string)App.mainWindow.FindResource("Excel_Label_88") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
							xlWorkSheet.Columns[xStart].Cells.EntireColumn.NumberFormat = "0.000";
							// Address returns an absolute reference such as "$G$1". Splitting on
							// '$' gives "", "G" and "1", so element 1 is the column letter used to
							// build the range strings.
							String cellToReference = (String)((dynamic)xlWorkSheet.Cells[yStart, xStart]).Address; ;
							string xCellLast = cellToReference.Split('$')[1];

							// The data range spans the count rows under the heading, e.g. a count
							// of 500 gives G2:G501.
							Excel.Range rangeLeft = xlWorkSheet.get_Range(xCellLast + (yStart + 1), xCellLast + (yStart + 1 + count - 1));
							rangeLeft.set_Value(System.Type.Missing, xValsObject);
							rangeLeft.Columns.EntireColumn.AutoFit();

							if (numberOfColumns > 0)
							{
								count = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).yValues[0][0].Count;
								object[,] yValsObject1 = new object[count, 1];
								for (int i = 0; i < count; i++)
								{
									yValsObject1[i, 0] = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).yValues[0][0][i];
								}

								// A COLUMN_VIEW of 12 labels column H with both the force and the
								// kForce labels. Otherwise the label follows the tool type, or
								// shows current when isCurrent is set.
								if (columnView == 12)
								{
									xlWorkSheet.Cells[yStart, xStart + 1] = (string)App.mainWindow.FindResource("Excel_Label_89") + " " + (string)App.mainWindow.FindResource("Force_Unit")
																			+ " & " + (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_89")
																			+ " " + (string)App.mainWindow.FindResource("kForce_Unit") + ":";
								}
								else
								{
									if (isCurrent == false)
										xlWorkSheet.Cells[yStart, xStart + 1] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_89") + " " + (string)App.mainWindow.FindResource("Force_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_89") + " " + (string)App.mainWindow.FindResource("kForce_Unit"))) + ":";
									else
										xlWorkSheet.Cells[yStart, xStart + 1] = (string)App.mainWindow.FindResource("Excel_Label_91") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
								}
								// Channel columns use two decimals, while the time column uses
								// three.
								xlWorkSheet.Columns[xStart + 1].Cells.EntireColumn.NumberFormat = "0.00";
								cellToReference = (String)((dynamic)xlWorkSheet.Cells[yStart, xStart + 1]).Address; ;
								string yValCellLast1 = cellToReference.Split('$')[1];

								rangeLeft = xlWorkSheet.get_Range(yValCellLast1 + (yStart + 1), yValCellLast1 + (yStart + 1 + count - 1));
								rangeLeft.set_Value(System.Type.Missing, yValsObject1);
								rangeLeft.Columns.EntireColumn.AutoFit();
							}

							if (numberOfColumns > 1)
							{
								xlWorkSheet.Cells[yStart, xStart + 2] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_90") + " " + (string)App.mainWindow.FindResource("Angle_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_90") + " " + (string)App.mainWindow.FindResource("Length_Unit"))) + ":";
								xlWorkSheet.Columns[xStart + 2].Cells.EntireColumn.NumberFormat = "0.00";
								xlWorkSheet.Cells[yStart, xStart + 3] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_95") + " " + (string)App.mainWindow.FindResource("RPM_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_95") + " " + (string)App.mainWindow.FindResource("Speed_Unit"))) + ":";
								xlWorkSheet.Columns[xStart + 3].Cells.EntireColumn.NumberFormat = "0.00";

								// The point count of yValues[1] is used for both the angle and
								// speed columns, so yValues[2] must hold at least as many samples.
								// Otherwise the index throws and the inner catch ends the sheet.
								count = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).yValues[1][0].Count;
								object[,] yValsObject3 = new object[count, 1];
								object[,] yValsObject4 = new object[count, 1];
								for (int i = 0; i < count; i++)
								{
									yValsObject3[i, 0] = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).yValues[1][0][i];
									yValsObject4[i, 0] = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).yValues[2][0][i];
								}

								// The first angle sample is kept. When it is not 0, it later
								// becomes the X axis minimum of the angle chart.
								yMinScale = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).yValues[1][0][0];

								cellToReference = (String)((dynamic)xlWorkSheet.Cells[yStart, xStart + 2]).Address; ;
								string yVal1CellLast1 = cellToReference.Split('$')[1];

								Excel.Range rangeLeft1 = xlWorkSheet.get_Range(yVal1CellLast1 + (yStart + 1), yVal1CellLast1 + (yStart + 1 + count - 1));
								rangeLeft1.set_Value(System.Type.Missing, yValsObject3);
								rangeLeft1.Columns.EntireColumn.AutoFit();

								cellToReference = (String)((dynamic)xlWorkSheet.Cells[yStart, xStart + 3]).Address; ;
								string yVal1CellLast2 = cellToReference.Split('$')[1];

								Excel.Range rangeLeft2 = xlWorkSheet.get_Range(yVal1CellLast2 + (yStart + 1), yVal1CellLast2 + (yStart + 1 + count - 1));
								rangeLeft2.set_Value(System.Type.Missing, yValsObject4);
								rangeLeft2.Columns.EntireColumn.AutoFit();
							}
							if (numberOfColumns > 2)
							{
								// Column K is labelled as current regardless of isCurrent, which
								// only changes the label of column H.
								xlWorkSheet.Cells[yStart, xStart + 4] = (string)App.mainWindow.FindResource("Excel_Label_91") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
								xlWorkSheet.Columns[xStart + 4].Cells.EntireColumn.NumberFormat = "0.00";

								count = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).yValues[3][0].Count;
								object[,] yValsObject5 = new object[count, 1];
								for (int i = 0; i < count; i++)
								{
									yValsObject5[i, 0] = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).yValues[3][0][i];
								}

								cellToReference = (String)((dynamic)xlWorkSheet.Cells[yStart, xStart + 4]).Address; ;
								string yValOrCurrLast = cellToReference.Split('$')[1];

								Excel.Range rangeLeft5 = xlWorkSheet.get_Range(yValOrCurrLast + (yStart + 1), yValOrCurrLast + (yStart + 1 + count - 1));
								rangeLeft5.set_Value(System.Type.Missing, yValsObject5);
								rangeLeft5.Columns.EntireColumn.AutoFit();
							}
							if (numberOfColumns > 3)
							{
								// Column L carries voltage with two decimals.
								xlWorkSheet.Cells[yStart, xStart + 5] = (string)App.mainWindow.FindResource("Excel_Label_92") + " " + (string)App.mainWindow.FindResource("Voltage_Unit") + ":";
								xlWorkSheet.Columns[xStart + 5].Cells.EntireColumn.NumberFormat = "0.00";

								count = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).yValues[4][0].Count;
								object[,] yValsObject6 = new object[count, 1];
								for (int i = 0; i < count; i++)
								{
									yValsObject6[i, 0] = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).yValues[4][0][i];
								}

								cellToReference = (String)((dynamic)xlWorkSheet.Cells[yStart, xStart + 5]).Address; ;
								string yValVolLast = cellToReference.Split('$')[1];

								Excel.Range rangeLeft6 = xlWorkSheet.get_Range(yValVolLast + (yStart + 1), yValVolLast + (yStart + 1 + count - 1));
								rangeLeft6.set_Value(System.Type.Missing, yValsObject6);
								rangeLeft6.Columns.EntireColumn.AutoFit();
							}
							if (numberOfColumns > 4)
							{
								// Column M's label depends on COLUMN_VIEW: 6 shows a second force
								// or kForce channel marked "2", 12 shows the kForce label, and any
								// other value shows the generic Excel_Label_93. Column N below
								// follows the same pattern with a second angle, the force label or
								// Excel_Label_94.
								switch (columnView)
								{
									case 6: xlWorkSheet.Cells[yStart, xStart + 6] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_89") + "2 " + (string)App.mainWindow.FindResource("Force_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_89") + "2 " + (string)App.mainWindow.FindResource("kForce_Unit"))) + ":";
										break;
									case 12: xlWorkSheet.Cells[yStart, xStart + 6] = (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_89") + " "
																			+ (string)App.mainWindow.FindResource("kForce_Unit") + ":";
										break;
									default: xlWorkSheet.Cells[yStart, xStart + 6] = (string)App.mainWindow.FindResource("Excel_Label_93");
										break;
								}

								xlWorkSheet.Columns[xStart + 6].Cells.EntireColumn.NumberFormat = "0.00";

								count = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).yValues[5][0].Count;
								object[,] yValsObject7 = new object[count, 1];
								for (int i = 0; i < count; i++)
								{
									yValsObject7[i, 0] = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).yValues[5][0][i];
								}

								cellToReference = (String)((dynamic)xlWorkSheet.Cells[yStart, xStart + 6]).Address; ;
								string yVal2CellLast = cellToReference.Split('$')[1];

								Excel.Range rangeLeft7 = xlWorkSheet.get_Range(yVal2CellLast + (yStart + 1), yVal2CellLast + (yStart + 1 + count - 1));
								rangeLeft7.set_Value(System.Type.Missing, yValsObject7);
								rangeLeft7.Columns.EntireColumn.AutoFit();
							}
							if (numberOfColumns > 5)
							{
								switch (columnView)
								{
									case 6: xlWorkSheet.Cells[yStart, xStart + 7] = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_90") + "2 " + (string)App.mainWindow.FindResource("Angle_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_90") + "2 " + (string)App.mainWindow.FindResource("Length_Unit"))) + ":";
										break;
									case 12: xlWorkSheet.Cells[yStart, xStart + 7] = (string)App.mainWindow.FindResource("Excel_Label_89") + " " + (string)App.mainWindow.FindResource("Force_Unit") + ":";
										break;
									default: xlWorkSheet.Cells[yStart, xStart + 7] = (string)App.mainWindow.FindResource("Excel_Label_94");
										break;
								}

								xlWorkSheet.Columns[xStart + 7].Cells.EntireColumn.NumberFormat = "0.00";

								count = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).yValues[6][0].Count;
								object[,] yValsObject8 = new object[count, 1];
								for (int i = 0; i < count; i++)
									yValsObject8[i, 0] = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).yValues[6][0][i];

								cellToReference = (String)((dynamic)xlWorkSheet.Cells[yStart, xStart + 7]).Address; ;
								string yVal3CellLast = cellToReference.Split('$')[1];

								Excel.Range rangeLeft8 = xlWorkSheet.get_Range(yVal3CellLast + (yStart + 1), yVal3CellLast + (yStart + 1 + count - 1));
								rangeLeft8.set_Value(System.Type.Missing, yValsObject8);
								rangeLeft8.Columns.EntireColumn.AutoFit();
							}

							// In multi-struct exports, a copy of the angle samples goes to column
							// 23 (W) in light gray font, to the right of the charts anchored at
							// column O. It supplies the X values of this sheet's series in the
							// comparison chart.
							if (chartsToCreate != null && dataStructsList.Count > 1)
							{
								xlWorkSheet.Cells[yStart, xStart + 6 + 10] = "Hilfsdaten";
								xlWorkSheet.Columns[xStart + 6 + 10].Cells.EntireColumn.NumberFormat = "0.00";

								count = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).yValues[1][0].Count;
								object[,] yValsObject9 = new object[count, 1];
								for (int i = 0; i < count; i++)
								{
									yValsObject9[i, 0] = ((GraphCalculatedData)(dataStruct.optionalDataGraph)).yValues[1][0][i];
								}

								cellToReference = (String)((dynamic)xlWorkSheet.Cells[yStart, xStart + 6 + 10]).Address; ;
								string yValAlleLast = cellToReference.Split('$')[1];

								Excel.Range rangeLeft9 = xlWorkSheet.get_Range(yValAlleLast + (yStart + 1), yValAlleLast + (yStart + 1 + count - 1));
								rangeLeft9.set_Value(System.Type.Missing, yValsObject9);
								rangeLeft9.Columns.EntireColumn.AutoFit();
								rangeLeft9.EntireColumn.Font.Color = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.LightGray);
							}

							// The chart range covers the columns from H to the last written
							// channel. A numberOfColumns of 0 or 1 maps to the same offset, and
							// larger values add one because a count of 2 already writes both angle
							// and speed. E.g. 2 gives offset 3 (last column J), 4 gives 5 (L) and
							// 6 gives 7 (N).
							int lastColumnOffset = (numberOfColumns <= 1 ? numberOfColumns : numberOfColumns + 1);

							String timeCellToReference = (String)((dynamic)xlWorkSheet.Cells[yStart, xStart]).Address;
							string timeColumn = timeCellToReference.Split('$')[1];

							String forceCellToReference = (String)((dynamic)xlWorkSheet.Cells[yStart, xStart + 1]).Address;
							string forceColumn = forceCellToReference.Split('$')[1];

							String angleCellToReference = (String)((dynamic)xlWorkSheet.Cells[yStart, xStart + 2]).Address;
							string angleColumn = angleCellToReference.Split('$')[1];

							String lastCellToReference = (String)((dynamic)xlWorkSheet.Cells[yStart, xStart + lastColumnOffset]).Address;
							string lastColumn = lastCellToReference.Split('$')[1];

							// lenX, the length of the first list in optionalData, sets the row
							// span of the borders and chart ranges. It has to match the number of
							// samples written from optionalDataGraph, e.g. 500 samples give rows 2
							// to 501.
							int lenX = ((List<List<int>>)dataStruct.optionalData)[0].Count;

							// The table's heading row and data rows are bordered separately, e.g.
							// G1:J1 and G2:J501.
							BorderAround(xlWorkSheet.Range[timeColumn + 1, lastColumn + 1]);
							BorderAround(xlWorkSheet.Range[timeColumn + 2, lastColumn + (lenX + 1)]);

							object misValue = System.Reflection.Missing.Value;

							// Diagramm über der Zeit
							Excel.Range timeValuesRange = xlWorkSheet.Range[timeColumn + 2, timeColumn + (lenX + 1)];
							// The source range starts at H1 so that ChartWizard creates one series
							// per column from H to the last column, taking the series names from
							// row 1. The time column is left out and attached as the X values of
							// every series in the loop below.
							Excel.Range timeSourceRange = xlWorkSheet.Range[forceColumn + 1, lastColumn + (lenX + 1)];
							Excel.Chart chartOverTime = xlWorkSheet.Shapes.AddChart(Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing).Chart;
							chartOverTime.ChartWizard(Source: timeSourceRange, Gallery: Excel.XlChartType.xlXYScatterLinesNoMarkers, Format: misValue, PlotBy: misValue, CategoryLabels: misValue, SeriesLabels: misValue, HasLegend: misValue, Title: "", CategoryTitle: misValue, ValueTitle: misValue, ExtraTitle: misValue);
							// The time chart is anchored at the top-left of cell O2 and the angle
							// chart lower down at O29, both to the right of N, the last possible
							// table column.
							chartOverTime.ChartArea.Left = (Double)xlWorkSheet.Range["O2"].Left;
							chartOverTime.ChartArea.Top = (Double)xlWorkSheet.Range["O2"].Top;
							Excel.ChartArea chartArea = chartOverTime.ChartArea;
							// timeColumn + numberOfColumns + 1 is string concatenation, so a
							// numberOfColumns of 2 gives the cell "G21". Its Left is the distance
							// of column G from the sheet edge, which becomes the chart width, and
							// the height is two thirds of that. Both values are reused for the
							// angle chart.
							chartArea.Width = width = (Double)xlWorkSheet.Range[timeColumn + numberOfColumns + 1, timeColumn + numberOfColumns + 1].Left;
							chartArea = chartOverTime.ChartArea;
							chartArea.Height = height = (Double)(xlWorkSheet.Range[timeColumn + numberOfColumns + 1, timeColumn + numberOfColumns + 1].Left / 1.5);

							Excel.Axis chartScaleXAxis = (Excel.Axis)chartOverTime.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary);
							Excel.Axis chartScaleYAxisMain = null;
							Excel.Axis chartScaleYAxisSecondary = null;

							chartScaleXAxis.HasTitle = true;
							chartScaleXAxis.AxisTitle.Text = (string)App.mainWindow.FindResource("Excel_Label_88") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";

							Excel.Series seriesData;
							// Series indexes follow the table columns from H. Series 1 is force or
							// current in red on the primary axis, 2 is angle in blue and 3 is
							// speed in black on the secondary axis. Series 4 (current), 5
							// (voltage) and 6 (first extra channel) are added to the primary axis
							// title. Series 7, the second extra channel, goes on the secondary
							// axis only for COLUMN_VIEW 6.
							for (int i = 1; i < (lastColumnOffset + 1); i++)
							{
								seriesData = (Excel.Series)chartOverTime.SeriesCollection(i);
								seriesData.XValues = timeValuesRange;
								switch (i)
								{
									// The break inside the COLUMN_VIEW 12 branch leaves the case
									// after setting the combined force and kForce title, skipping
									// the isCurrent choice.
									case 1:
										{
											seriesData.Format.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Red);
											chartScaleYAxisMain = (Excel.Axis)chartOverTime.Axes(Excel.XlAxisType.xlValue, Excel.XlAxisGroup.xlPrimary);
											chartScaleYAxisMain.HasTitle = true;
											if (columnView == 12)
											{
												chartScaleYAxisMain.AxisTitle.Text = (string)App.mainWindow.FindResource("Excel_Label_89") + " "
													+ (string)App.mainWindow.FindResource("Force_Unit") + " & "
													+ (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_89") + " "
													+ (string)App.mainWindow.FindResource("kForce_Unit") + ":";
												break;
											}
											if (isCurrent == false)
											{
												chartScaleYAxisMain.AxisTitle.Text = (tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_89") + " " + (string)App.mainWindow.FindResource("Force_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_89") + " " + (string)App.mainWindow.FindResource("kForce_Unit"));
											}
											else
											{
												chartScaleYAxisMain.AxisTitle.Text = (string)App.mainWindow.FindResource("Excel_Label_91") + " "
													+ (string)App.mainWindow.FindResource("Current_Unit");
											}
											break;
										}
									case 2:
										{
											seriesData.Format.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Blue);
											seriesData.AxisGroup = Excel.XlAxisGroup.xlSecondary;
											chartScaleYAxisSecondary = (Excel.Axis)chartOverTime.Axes(Excel.XlAxisType.xlValue, Excel.XlAxisGroup.xlSecondary);
											chartScaleYAxisSecondary.HasTitle = true;
											chartScaleYAxisSecondary.AxisTitle.Text = (tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_90") + " " + (string)App.mainWindow.FindResource("Angle_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_90") + " " + (string)App.mainWindow.FindResource("Length_Unit"));
											break;
										}
									case 3:
										{
											seriesData.Format.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Black);
											seriesData.AxisGroup = Excel.XlAxisGroup.xlSecondary;
											chartScaleYAxisSecondary = (Excel.Axis)chartOverTime.Axes(Excel.XlAxisType.xlValue, Excel.XlAxisGroup.xlSecondary);
											chartScaleYAxisSecondary.HasTitle = true;
											chartScaleYAxisSecondary.AxisTitle.Text = (tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_95") + " " + (string)App.mainWindow.FindResource("RPM_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_95") + " " + (string)App.mainWindow.FindResource("Speed_Unit"));
											break;
										}
									// Cases 4 to 7 append to the primary axis title created by
									// case 1. The series are visited in ascending order, so
									// chartScaleYAxisMain is already set when these cases run.
									case 4:
										{
											seriesData.Format.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Green);
											chartScaleYAxisMain.AxisTitle.Text = chartScaleYAxisMain.AxisTitle.Text + ", " + (string)App.mainWindow.FindResource("Excel_Label_91") + " " + (string)App.mainWindow.FindResource("Current_Unit");
											break;
										}
									case 5:
										{
											seriesData.Format.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Olive);
											chartScaleYAxisMain.AxisTitle.Text = chartScaleYAxisMain.AxisTitle.Text + ", " + (string)App.mainWindow.FindResource("Excel_Label_92") + " " + (string)App.mainWindow.FindResource("Voltage_Unit");
											break;
										}
									case 6:
										{
											switch (columnView)
											{
												case 6: chartScaleYAxisMain.AxisTitle.Text = chartScaleYAxisMain.AxisTitle.Text + ", " + ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_89") + "2 " + (string)App.mainWindow.FindResource("Force_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_89") + "2 " + (string)App.mainWindow.FindResource("kForce_Unit"))); break;
												case 12: chartScaleYAxisMain.AxisTitle.Text = chartScaleYAxisMain.AxisTitle.Text + ", " + (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_89")
														+ " " + (string)App.mainWindow.FindResource("kForce_Unit"); break;
												default: chartScaleYAxisMain.AxisTitle.Text = chartScaleYAxisMain.AxisTitle.Text + ", " + (string)App.mainWindow.FindResource("Excel_Label_93"); break;
											}
											seriesData.Format.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Brown);
											break;
										}
									// For COLUMN_VIEW 6, the second extra channel moves to the
									// secondary axis and extends the title set in cases 2 and 3,
									// which have run whenever series 7 exists.
									case 7:
										{
											switch (columnView)
											{
												case 6: seriesData.AxisGroup = Excel.XlAxisGroup.xlSecondary;
													chartScaleYAxisSecondary.AxisTitle.Text = chartScaleYAxisSecondary.AxisTitle.Text + ", " + ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_90") + "2 " + (string)App.mainWindow.FindResource("Angle_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_90") + "2 " + (string)App.mainWindow.FindResource("Length_Unit")));
													break;
												case 12: chartScaleYAxisMain.AxisTitle.Text = chartScaleYAxisMain.AxisTitle.Text + ", " + (string)App.mainWindow.FindResource("Excel_Label_89") + " " + (string)App.mainWindow.FindResource("Force_Unit"); break;
												default: chartScaleYAxisMain.AxisTitle.Text = chartScaleYAxisMain.AxisTitle.Text + ", " + (string)App.mainWindow.FindResource("Excel_Label_94"); break;
											}
											seriesData.Format.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.OrangeRed);
											break;
										}
								}
							}
							// Without this step Excel scales the X axis itself, and a first time
							// value of exactly 0 leaves the scaling that way.
							if (xMinScale != 0)
							{
								chartScaleXAxis.MinimumScale = xMinScale;
							}

							// Diagramm über dem Winkel
							Excel.Range angleValuesRange = xlWorkSheet.Range[angleColumn + 2, angleColumn + (lenX + 1)];
							// The angle chart uses the same source range as the time chart, but
							// its X values come from column I, the angle column.
							Excel.Range angleSourceRange = xlWorkSheet.Range[forceColumn + 1, lastColumn + (lenX + 1)];
							Excel.Chart chartOverAngle = xlWorkSheet.Shapes.AddChart(Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing).Chart;
							chartOverAngle.ChartWizard(Source: angleSourceRange, Gallery: Excel.XlChartType.xlXYScatterLinesNoMarkers, Format: misValue, PlotBy: misValue, CategoryLabels: misValue, SeriesLabels: misValue, HasLegend: misValue, Title: "", CategoryTitle: misValue, ValueTitle: misValue, ExtraTitle: misValue);
							chartOverAngle.ChartArea.Left = (Double)xlWorkSheet.Range["O29"].Left;
							chartOverAngle.ChartArea.Top = (Double)xlWorkSheet.Range["O29"].Top;
							chartOverAngle.ChartArea.Width = width;
							chartOverAngle.ChartArea.Height = height;

							Excel.Axis chartAngleXAxis = (Excel.Axis)chartOverAngle.Axes(Excel.XlAxisType.xlCategory, Excel.XlAxisGroup.xlPrimary);
							Excel.Axis chartAngleYAxisMain = null;
							Excel.Axis chartAngleYAxisSecondary = null;

							chartAngleXAxis.HasTitle = true;
							chartAngleXAxis.AxisTitle.Text = ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_90") + " " + (string)App.mainWindow.FindResource("Angle_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_90") + " " + (string)App.mainWindow.FindResource("Length_Unit"))) + ":";

							// This loop has no case 2. Series 2 is the angle column itself, which
							// would plot angle against angle, so it is deleted right after the
							// loop. Series 3 to 7 are styled as in the time chart.
							for (int i = 1; i < (lastColumnOffset + 1); i++)
							{
								seriesData = (Excel.Series)chartOverAngle.SeriesCollection(i);
								seriesData.XValues = angleValuesRange;
								switch (i)
								{
									case 1:
										{
											seriesData.Format.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Red);
											chartAngleYAxisMain = (Excel.Axis)chartOverAngle.Axes(Excel.XlAxisType.xlValue, Excel.XlAxisGroup.xlPrimary);
											chartAngleYAxisMain.HasTitle = true;
											if (columnView == 12)
											{
												chartAngleYAxisMain.AxisTitle.Text = (string)App.mainWindow.FindResource("Excel_Label_89") + " "
													+ (string)App.mainWindow.FindResource("Force_Unit") + " & "
													+ (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_89") + " "
													+ (string)App.mainWindow.FindResource("kForce_Unit") + ":";
												break;
											}
											if (isCurrent == false)
											{
												chartAngleYAxisMain.AxisTitle.Text = (tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_89") + " " + (string)App.mainWindow.FindResource("Force_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_89") + " " + (string)App.mainWindow.FindResource("kForce_Unit"));
											}
											else
											{
												chartAngleYAxisMain.AxisTitle.Text = (string)App.mainWindow.FindResource("Excel_Label_91")
													+ (string)App.mainWindow.FindResource("Current_Unit");
											}
											break;
										}
									case 3:
										{
											seriesData.Format.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Black);
											seriesData.AxisGroup = Excel.XlAxisGroup.xlSecondary;
											chartAngleYAxisSecondary = (Excel.Axis)chartOverAngle.Axes(Excel.XlAxisType.xlValue, Excel.XlAxisGroup.xlSecondary);
											chartAngleYAxisSecondary.HasTitle = true;
											chartAngleYAxisSecondary.AxisTitle.Text = (tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_95") + " " + (string)App.mainWindow.FindResource("RPM_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_95") + " " + (string)App.mainWindow.FindResource("Speed_Unit"));
											break;
										}
									case 4:
										{
											seriesData.Format.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Green);
											chartAngleYAxisMain.AxisTitle.Text = chartAngleYAxisMain.AxisTitle.Text + ", " + (string)App.mainWindow.FindResource("Excel_Label_91") + " " + (string)App.mainWindow.FindResource("Current_Unit");
											break;
										}
									case 5:
										{
											seriesData.Format.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Olive);
											chartAngleYAxisMain.AxisTitle.Text = chartAngleYAxisMain.AxisTitle.Text + ", " + (string)App.mainWindow.FindResource("Excel_Label_92") + " " + (string)App.mainWindow.FindResource("Voltage_Unit");
											break;
										}
									case 6:
										{
											switch (columnView)
											{
												case 6: chartAngleYAxisMain.AxisTitle.Text = chartAngleYAxisMain.AxisTitle.Text + ", " + ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_89") + "2 " + (string)App.mainWindow.FindResource("Force_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_89") + "2 " + (string)App.mainWindow.FindResource("kForce_Unit"))) + ":"; break;
												case 12: chartAngleYAxisMain.AxisTitle.Text = chartAngleYAxisMain.AxisTitle.Text + ", " + (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_89")
														+ " " + (string)App.mainWindow.FindResource("kForce_Unit"); break;
												default: chartAngleYAxisMain.AxisTitle.Text = chartAngleYAxisMain.AxisTitle.Text + ", " + (string)App.mainWindow.FindResource("Excel_Label_93"); break;
											}
											seriesData.Format.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.Brown);
											break;
										}
									case 7:
										{
											switch (columnView)
											{
												case 6: seriesData.AxisGroup = Excel.XlAxisGroup.xlSecondary;
													chartAngleYAxisSecondary = (Excel.Axis)chartOverAngle.Axes(Excel.XlAxisType.xlValue, Excel.XlAxisGroup.xlSecondary);
													chartAngleYAxisSecondary.HasTitle = true;
													chartAngleYAxisSecondary.AxisTitle.Text = chartAngleYAxisSecondary.AxisTitle.Text + ((tool.toolType != TOOL_TYPE.IXLELIN) ? ((string)App.mainWindow.FindResource("Excel_Label_90") + "2 " + (string)App.mainWindow.FindResource("Angle_Unit")) : ((string)App.mainWindow.FindResource("Excel_Label_IXLELIN_90") + "2 " + (string)App.mainWindow.FindResource("Length_Unit"))) + ":";
													break;
												case 12: chartAngleYAxisMain.AxisTitle.Text = chartAngleYAxisMain.AxisTitle.Text + ", " + (string)App.mainWindow.FindResource("Excel_Label_89") + " " + (string)App.mainWindow.FindResource("Force_Unit"); break;
												default: chartAngleYAxisMain.AxisTitle.Text = chartAngleYAxisMain.AxisTitle.Text + ", " + (string)App.mainWindow.FindResource("Excel_Label_94"); break;
											}
											seriesData.Format.Line.ForeColor.RGB = System.Drawing.ColorTranslator.ToOle(System.Drawing.Color.OrangeRed);
											break;
										}
								}
							}
							((Excel.Series)chartOverAngle.SeriesCollection(2)).Delete();
							// When the first angle sample is not 0, it sets the minimum of the
							// angle chart's X axis.
							if (yMinScale != 0)
							{
								chartAngleXAxis.MinimumScale = yMinScale;
							}

							// Each synchronized sheet adds one series to the comparison chart: X
							// values from the gray angle copy in column W and Y values from force
							// column H, both over lenX rows. The series is named after the sheet.
							if (chartsToCreate != null)
							{
								Excel.Series seriesOnSheet = ((Excel.SeriesCollection)chartsToCreate.SeriesCollection(misValue)).NewSeries();
								cellToReference = (String)((dynamic)xlWorkSheet.Cells[yStart, xStart + 6 + 10]).Address; ;
								string helperColumn = cellToReference.Split('$')[1];

								seriesOnSheet.XValues = xlWorkSheet.get_Range(helperColumn + (yStart + 1), helperColumn + (yStart + 1 + lenX - 1));
								seriesOnSheet.Values = xlWorkSheet.Range[forceColumn + 2, forceColumn + (lenX + 1)];
								seriesOnSheet.Name = xlWorkSheet.Name;
							}

							// SplitRow 1 together with FreezePanes keeps the heading row visible
							// while scrolling the active window.
							xlApp.ActiveWindow.SplitRow = 1;
							xlApp.ActiveWindow.FreezePanes = true;
						}
						catch (Exception ex)
						{
							// The error text goes only to the trace output, so the user sees no
							// message for a sheet that stopped early, and the export continues
							// with the next struct.
							System.Diagnostics.Trace.WriteLine("Upps! " + ex.ToString());
						}
					}
				}

				// Runs once after all sheets exist, so the comparison chart already holds one
				// series per synchronized sheet.
				if (chartsToCreate != null && dataStructsList.Count > 1)
				{
					// The comparison chart moves from sheet 1 to its own chart sheet, named after
					// the program number range in fileName.
					chartsToCreate.Location(Excel.XlChartLocation.xlLocationAsNewSheet, fileName);
					// DisplayAlerts is switched off around the Delete so Excel does not ask the
					// user to confirm removing sheet 2, and it is switched back on afterwards.
					xlApp.DisplayAlerts = false;
					xlWorkBook.Sheets[2].Delete();
					xlApp.DisplayAlerts = true;
				}

				// The save dialog suggests fileName and offers .xls and .xlsx. Only when the user
				// confirms is the workbook closed and saved to the chosen path; cancelling leaves
				// it unsaved before the finally block quits Excel.
				Microsoft.Win32.SaveFileDialog saveFileDialog1 = new Microsoft.Win32.SaveFileDialog();
				saveFileDialog1.FileName = fileName;
				saveFileDialog1.Filter = "*.xls|*.xls|*.xlsx|*.xlsx";
				if (saveFileDialog1.ShowDialog() == true)
				{
					xlWorkBook.Close(true, saveFileDialog1.FileName, System.Reflection.Missing.Value);
				}
			}
			catch (Exception ex)
			{
				// Any failure outside the per-sheet try, such as starting Excel, naming a sheet or
				// saving, is shown to the user with its message only.
				MessageBox.Show(ex.Message);
			}
			finally
			{
				// Quit runs after success, failure and cancel alike, as long as Excel was started.
				if (xlApp != null)
					xlApp.Quit();
			}
		}
	}
}
