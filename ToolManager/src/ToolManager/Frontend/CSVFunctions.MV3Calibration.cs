/*
 * Exports the MV3 calibration values of a tool into a new Excel workbook through Excel COM interop
 * and lets the user save it as a file. MV3_CalibrationToCVS reads the tool's "TOOL_VALUES_MV3"
 * data struct and stops early unless it is synchronized. It then starts a visible Excel instance,
 * trims the new workbook to one sheet named after the serial number, and writes a two-row table of
 * labels and realValue readings. A save dialog picks the target path, and once Excel has been
 * started it is quit on every exit path. BorderAround is a formatting helper that frames a range
 * with an outer border only.
 */
using Microsoft.Win32;
using Excel = Microsoft.Office.Interop.Excel;
using System;
using System.Windows;
using toolmanager.Parameter;

namespace toolmanager.Frontend
{
    partial class CSVFunctions
    {
        // Border um die Bereiche hinzufuegen
        private static void BorderAround(Excel.Range range)
        {
            // The Borders collection is indexed by edge, so each side of the range is set on its
            // own.
            Excel.Borders border = range.Borders;
            // The four outer edges get a continuous line, which draws one frame around the whole
            // range.
            border[Excel.XlBordersIndex.xlEdgeLeft].LineStyle = Excel.XlLineStyle.xlContinuous;
            border[Excel.XlBordersIndex.xlEdgeTop].LineStyle = Excel.XlLineStyle.xlContinuous;
            border[Excel.XlBordersIndex.xlEdgeBottom].LineStyle = Excel.XlLineStyle.xlContinuous;
            border[Excel.XlBordersIndex.xlEdgeRight].LineStyle = Excel.XlLineStyle.xlContinuous;
            // Inner lines and diagonals are cleared, so a multi-cell range shows only its outline
            // and no cell grid.
            border[Excel.XlBordersIndex.xlInsideVertical].LineStyle = Excel.XlLineStyle.xlLineStyleNone;
            border[Excel.XlBordersIndex.xlInsideHorizontal].LineStyle = Excel.XlLineStyle.xlLineStyleNone;
            border[Excel.XlBordersIndex.xlDiagonalUp].LineStyle = Excel.XlLineStyle.xlLineStyleNone;
            border[Excel.XlBordersIndex.xlDiagonalDown].LineStyle = Excel.XlLineStyle.xlLineStyleNone;
        }

        /// <summary>
        /// Speichert die Kalibrierwerte des MV3 als xls Datei ab
        /// </summary>
        public static void MV3_CalibrationToCVS(toolmanager.Parameter.Tool tool)
        {
            // The struct is looked up by the same group key that every getParameter call below
            // uses, so its state governs whether the values read later are worth exporting.
            DataStruct mv3 = (DataStruct)tool.dataStructsHash["TOOL_VALUES_MV3"];
            // A missing struct or one not in STATE.SYNCRONIZED ends the export silently. This
            // check runs before the try block, so no Excel process is started and the user gets no
            // message.
            if (mv3 == null || mv3.state != STATE.SYNCRONIZED)
            {
                return;
            }

            // Declared outside the try so the finally block can reach it. It stays null if
            // creating the application throws, and the null check below then skips Quit.
            Excel.Application app = null;
            try
            {
                // Create a new, empty workbook and add it to the collection returned 
                // by property Workbooks. The new workbook becomes the active workbook. 
                app = new Excel.Application();
                // The instance is made visible with screen updating on, so the user watches the
                // cells being filled.
                app.Visible = true;
                app.ScreenUpdating = true;

                int workbookCount = app.Workbooks.Count;

                // Type.Missing passes no template, so Excel creates a workbook with its default
                // number of sheets.
                Excel.Workbook currWork = app.Workbooks.Add(Type.Missing);

                // Excel cells are 1-based. Labels go in row firstLine - 1 (row 1) and values in
                // row firstLine (row 2), starting at column firstCol (column A).
                const int firstCol = 1;
                const int firstLine = 2;

                // Sheets is 1-based, so index 1 is the first sheet. It is kept and renamed, while
                // all other sheets are deleted.
                Excel.Worksheet currSheet = currWork.Sheets[1];
                try
                {
                    // Always deleting index 2 works because the sheets behind it move up after
                    // each delete. Any exception is swallowed, so the export goes on even if some
                    // extra sheets remain.
                    while (currWork.Sheets.Count > 1) // delete worksheets until just one is left
                    {
                        currWork.Sheets[2].Delete();
                    }
                }
                catch (Exception) { }
                // The sheet is named after the serial number, which Excel must accept as a sheet
                // name. If it does not, the exception jumps to the message box and nothing is
                // saved.
                currSheet.Name = tool.toolSerienNumber;

                // Column A holds the serial number. Each calibration pair then takes two adjacent
                // columns, offset before factor, in row 2 below its label in row 1.
                currSheet.Cells[firstLine - 1, firstCol] = "SN:";
                currSheet.Cells[firstLine, firstCol] = tool.toolSerienNumber;

                // 3,3V Versorgung
                currSheet.Cells[firstLine - 1, firstCol + 1] = "3,3V-Offset:";
                // Each value is read with getParameter from the "TOOL_VALUES_MV3" group, and its
                // realValue is written into the cell under the label.
                currSheet.Cells[firstLine, firstCol + 1] = tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_3_3_OFFSET").realValue;

                currSheet.Cells[firstLine - 1, firstCol + 2] = "3,3V-Faktor:";
                currSheet.Cells[firstLine, firstCol + 2] = tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_3_3_FACTOR").realValue;

                // 15V Versorgung
                currSheet.Cells[firstLine - 1, firstCol + 3] = "15V-Offset:";
                currSheet.Cells[firstLine, firstCol + 3] = tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_15_OFFSET").realValue;

                currSheet.Cells[firstLine - 1, firstCol + 4] = "15V-Faktor:";
                currSheet.Cells[firstLine, firstCol + 4] = tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_15_FACTOR").realValue;

                // Ubat auf SMbus
                currSheet.Cells[firstLine - 1, firstCol + 5] = "Upsu-Offset:";
                // Example of the column math: firstCol + 5 is column 6 (F), so "Upsu-Offset:"
                // lands in F1 and its value in F2.
                currSheet.Cells[firstLine, firstCol + 5] = tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_BAT_OFFSET").realValue;

                currSheet.Cells[firstLine - 1, firstCol + 6] = "Upsu-Faktor:";
                currSheet.Cells[firstLine, firstCol + 6] = tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_BAT_FACTOR").realValue;

                // Uout Sicherungen
                currSheet.Cells[firstLine - 1, firstCol + 7] = "Uout-Offset:";
                currSheet.Cells[firstLine, firstCol + 7] = tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_OUT_OFFSET").realValue;

                currSheet.Cells[firstLine - 1, firstCol + 8] = "Uout-Faktor:";
                currSheet.Cells[firstLine, firstCol + 8] = tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_OUT_FACTOR").realValue;

                // Iout auf SMbus
                currSheet.Cells[firstLine - 1, firstCol + 9] = "Iout-Offset:";
                currSheet.Cells[firstLine, firstCol + 9] = tool.getParameter("TOOL_VALUES_MV3", "CURRENT_OUT_OFFSET").realValue;

                currSheet.Cells[firstLine - 1, firstCol + 10] = "Iout-Faktor";
                currSheet.Cells[firstLine, firstCol + 10] = tool.getParameter("TOOL_VALUES_MV3", "CURRENT_OUT_FACTOR").realValue;

                // Iset auf SMbus
                currSheet.Cells[firstLine - 1, firstCol + 11] = "Iset-Offset:";
                // The Iset pair is read from the parameters RESERVE_00 and RESERVE_01, not from
                // names that match its label.
                currSheet.Cells[firstLine, firstCol + 11] = tool.getParameter("TOOL_VALUES_MV3", "RESERVE_00").realValue;

                currSheet.Cells[firstLine - 1, firstCol + 12] = "Iset-Faktor:";
                currSheet.Cells[firstLine, firstCol + 12] = tool.getParameter("TOOL_VALUES_MV3", "RESERVE_01").realValue;

                // Uset auf SMbus
                currSheet.Cells[firstLine - 1, firstCol + 13] = "Uset-Offset";
                // The Uset pair uses RESERVE_02 for the offset and RESERVE_04 for the factor, so
                // RESERVE_03 is not exported. Unlike most labels, these two have no trailing
                // colon.
                currSheet.Cells[firstLine, firstCol + 13] = tool.getParameter("TOOL_VALUES_MV3", "RESERVE_02").realValue;

                currSheet.Cells[firstLine - 1, firstCol + 14] = "Uset-Faktor";
                currSheet.Cells[firstLine, firstCol + 14] = tool.getParameter("TOOL_VALUES_MV3", "RESERVE_04").realValue;

                // Ifan Lüfterstrom
                currSheet.Cells[firstLine - 1, firstCol + 15] = "Ifan-Offset:";
                currSheet.Cells[firstLine, firstCol + 15] = tool.getParameter("TOOL_VALUES_MV3", "CURRENT_FAN_OFFSET").realValue;

                currSheet.Cells[firstLine - 1, firstCol + 16] = "Ifan-Faktor:";
                currSheet.Cells[firstLine, firstCol + 16] = tool.getParameter("TOOL_VALUES_MV3", "CURRENT_FAN_FACTOR").realValue;

                // Temperatur Lader
                currSheet.Cells[firstLine - 1, firstCol + 17] = "Tcharge-Offset:";
                currSheet.Cells[firstLine, firstCol + 17] = tool.getParameter("TOOL_VALUES_MV3", "TEMP_CHARGE_OFFSET").realValue;

                currSheet.Cells[firstLine - 1, firstCol + 18] = "Tcharge-Faktor:";
                currSheet.Cells[firstLine, firstCol + 18] = tool.getParameter("TOOL_VALUES_MV3", "TEMP_CHARGE_FACTOR").realValue;

                // Temperatur Entlader
                currSheet.Cells[firstLine - 1, firstCol + 19] = "Tdischarge-Offset:";
                currSheet.Cells[firstLine, firstCol + 19] = tool.getParameter("TOOL_VALUES_MV3", "TEMP_DISCHARGE_OFFSET").realValue;

                currSheet.Cells[firstLine - 1, firstCol + 20] = "Tdischarge-Faktor:";
                currSheet.Cells[firstLine, firstCol + 20] = tool.getParameter("TOOL_VALUES_MV3", "TEMP_DISCHARGE_FACTOR").realValue;


                // Port 1-8 Strom vom BQ-Chip
                currSheet.Cells[firstLine - 1, firstCol + 21] = "Port 1-Offset:";
                // Ports 1 to 8 follow the same two-column pattern, beginning at column firstCol +
                // 21 (column V).
                currSheet.Cells[firstLine, firstCol + 21] = tool.getParameter("TOOL_VALUES_MV3", "PORT_1_OFFSET").realValue;

                currSheet.Cells[firstLine - 1, firstCol + 22] = "Port 1-Faktor:";
                currSheet.Cells[firstLine, firstCol + 22] = tool.getParameter("TOOL_VALUES_MV3", "PORT_1_FACTOR").realValue;


                currSheet.Cells[firstLine - 1, firstCol + 23] = "Port 2-Offset:";
                currSheet.Cells[firstLine, firstCol + 23] = tool.getParameter("TOOL_VALUES_MV3", "PORT_2_OFFSET").realValue;

                currSheet.Cells[firstLine - 1, firstCol + 24] = "Port 2-Faktor:";
                currSheet.Cells[firstLine, firstCol + 24] = tool.getParameter("TOOL_VALUES_MV3", "PORT_2_FACTOR").realValue;


                currSheet.Cells[firstLine - 1, firstCol + 25] = "Port 3-Offset:";
                currSheet.Cells[firstLine, firstCol + 25] = tool.getParameter("TOOL_VALUES_MV3", "PORT_3_OFFSET").realValue;

                currSheet.Cells[firstLine - 1, firstCol + 26] = "Port 3-Faktor:";
                currSheet.Cells[firstLine, firstCol + 26] = tool.getParameter("TOOL_VALUES_MV3", "PORT_3_FACTOR").realValue;


                currSheet.Cells[firstLine - 1, firstCol + 27] = "Port 4-Offset:";
                currSheet.Cells[firstLine, firstCol + 27] = tool.getParameter("TOOL_VALUES_MV3", "PORT_4_OFFSET").realValue;

                currSheet.Cells[firstLine - 1, firstCol + 28] = "Port 4-Faktor:";
                currSheet.Cells[firstLine, firstCol + 28] = tool.getParameter("TOOL_VALUES_MV3", "PORT_4_FACTOR").realValue;


                currSheet.Cells[firstLine - 1, firstCol + 29] = "Port 5-Offset:";
                currSheet.Cells[firstLine, firstCol + 29] = tool.getParameter("TOOL_VALUES_MV3", "PORT_5_OFFSET").realValue;

                currSheet.Cells[firstLine - 1, firstCol + 30] = "Port 5-Faktor:";
                currSheet.Cells[firstLine, firstCol + 30] = tool.getParameter("TOOL_VALUES_MV3", "PORT_5_FACTOR").realValue;


                currSheet.Cells[firstLine - 1, firstCol + 31] = "Port 6-Offset:";
                currSheet.Cells[firstLine, firstCol + 31] = tool.getParameter("TOOL_VALUES_MV3", "PORT_6_OFFSET").realValue;

                currSheet.Cells[firstLine - 1, firstCol + 32] = "Port 6-Faktor:";
                currSheet.Cells[firstLine, firstCol + 32] = tool.getParameter("TOOL_VALUES_MV3", "PORT_6_FACTOR").realValue;


                currSheet.Cells[firstLine - 1, firstCol + 33] = "Port 7-Offset:";
                currSheet.Cells[firstLine, firstCol + 33] = tool.getParameter("TOOL_VALUES_MV3", "PORT_7_OFFSET").realValue;

                currSheet.Cells[firstLine - 1, firstCol + 34] = "Port 7-Faktor:";
                currSheet.Cells[firstLine, firstCol + 34] = tool.getParameter("TOOL_VALUES_MV3", "PORT_7_FACTOR").realValue;


                currSheet.Cells[firstLine - 1, firstCol + 35] = "Port 8-Offset:";
                currSheet.Cells[firstLine, firstCol + 35] = tool.getParameter("TOOL_VALUES_MV3", "PORT_8_OFFSET").realValue;

                currSheet.Cells[firstLine - 1, firstCol + 36] = "Port 8-Faktor:";
                // The last cell is firstCol + 36, column 37 (AK), so the table spans columns A to
                // AK.
                currSheet.Cells[firstLine, firstCol + 36] = tool.getParameter("TOOL_VALUES_MV3", "PORT_8_FACTOR").realValue;

                // The dialog opens only after the sheet is filled. Its default file name is the
                // serial number with an .xls extension.
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.FileName = tool.toolSerienNumber + ".xls";
                // The filter offers two entries, .xls and .xlsx, each shown as its own pattern.
                saveFileDialog.Filter = "*.xls|*.xls|*.xlsx|*.xlsx";

                // ShowDialog returns a nullable bool, so a cancel (false) and a closed dialog with
                // no result (null) both end the export here. The finally block still quits Excel.
                if (saveFileDialog.ShowDialog() != true)
                {
                    return;
                }

                // Closing with SaveChanges true and a file name writes the workbook to the chosen
                // path as it closes.
                currWork.Close(true, saveFileDialog.FileName, Type.Missing);
            }
            catch (Exception e)
            {
                // Any COM or interop failure inside the try, including errors raised while writing
                // cells or saving, is shown to the user as a message and not rethrown.
                MessageBox.Show(e.Message);
            }
            finally
            {
                // This runs after a save, a cancel or an error, so the Excel process started above
                // does not stay open.
                if (app != null)
                {
                    app.Quit();
                }
            }
        }
    }
}
