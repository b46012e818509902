/*
 * Exports one tool's MV3 calibration values into a new Excel workbook through Office interop, then
 * lets the user save it. MV3_CalibrationToExcel first checks that the tool's "TOOL_VALUES_MV3"
 * data structure exists and is synchronized. It then starts a visible Excel instance and trims the
 * new workbook to a single sheet named after the serial number. It writes a two-row table with
 * labels in row 1 and values in row 2, one parameter per column from A to AK. A save dialog
 * decides whether the workbook is written, and the Excel instance is quit in a finally block
 * whatever happens; BorderAround is a separate helper that frames a range.
 */
using System;
using toolmanager.Parameter;

using System.Reflection;
using Microsoft.Win32;
using System.Windows;

using System.Net.NetworkInformation;
using System.Net.Sockets;
using toolmanager.Properties;
using System.Windows.Controls;



using Excel = Microsoft.Office.Interop.Excel;

namespace toolmanager.Frontend
{
    partial class ExcelFunctions
    {
        /// <summary> 
        /// To Set Bars around a Range of Cells 
        /// </summary> 
        private static void BorderAround(Excel.Range range)
        {
            // Only the four outer edges get continuous lines while inside and diagonal lines are
            // cleared, so a 3x2 block gets one rectangle with no lines between its six cells.
            Excel.Borders border = range.Borders;
            border[Excel.XlBordersIndex.xlEdgeLeft].LineStyle = Excel.XlLineStyle.xlContinuous;
            border[Excel.XlBordersIndex.xlEdgeTop].LineStyle = Excel.XlLineStyle.xlContinuous;
            border[Excel.XlBordersIndex.xlEdgeBottom].LineStyle = Excel.XlLineStyle.xlContinuous;
            border[Excel.XlBordersIndex.xlEdgeRight].LineStyle = Excel.XlLineStyle.xlContinuous;
            // Clearing the inner and diagonal lines matters when the range already carried grid
            // borders; without these four lines, the old inner lines would stay visible inside the
            // frame.
            border[Excel.XlBordersIndex.xlInsideVertical].LineStyle = Excel.XlLineStyle.xlLineStyleNone;
            border[Excel.XlBordersIndex.xlInsideHorizontal].LineStyle = Excel.XlLineStyle.xlLineStyleNone;
            border[Excel.XlBordersIndex.xlDiagonalUp].LineStyle = Excel.XlLineStyle.xlLineStyleNone;
            border[Excel.XlBordersIndex.xlDiagonalDown].LineStyle = Excel.XlLineStyle.xlLineStyleNone;
        }

        public static void MV3_CalibrationToExcel(Tool tool)
        {
            // A null entry passes the cast unchanged and is handled by the check below, but an
            // entry of another type makes the cast throw before the try block, so no message box
            // is shown for it.
            DataStruct dataS = (DataStruct)tool.dataStructsHash["TOOL_VALUES_MV3"];

            // Unsynchronized or absent data ends the method silently: Excel is never started and
            // the user gets no message.
            if (dataS != null && dataS.state == STATE.SYNCRONIZED)
            {
                // Fixed layout of headers in row 1 and values in row 2; interop cell indexes are
                // 1-based, so column 1 is column A.
                int row_head = 1;
                int row_values = 2;

                // Declared outside the try so the finally block can still quit Excel when any
                // later step throws.
                Excel.Application app = null;
                try
                {
                    app = new Excel.Application();
                    // Visible with screen updating on, so the user watches the cells fill in as
                    // each one is written.
                    app.Visible = true;
                    app.ScreenUpdating = true;  

                    dynamic numWB = app.Workbooks.Count;
                    // Missing.Value leaves the optional template argument out, so Excel creates a
                    // blank workbook with its default number of sheets.
                    Excel._Workbook wb = (Excel._Workbook)(app.Workbooks.Add(Missing.Value));     

                    Excel.Worksheet missionSheet = (Excel.Worksheet)wb.Sheets[1];

                    // Delete any additional workheets
                    try
                    {
                        // Index 2 is deleted each time because the remaining sheets shift down
                        // after every deletion, and the loop stops once only the first sheet is
                        // left; any error here is swallowed and the export goes on with the extra
                        // sheets.
                        while (((Excel.Sheets)wb.Sheets).Count > 1)
                        {     
                            wb.Sheets[2].Delete();
                        }
                    }
                    catch { }
 
                    // Name the first worksheet after the serial number
                    missionSheet.Name = tool.toolSerienNumber;


                    // Sereien-Nummer
                    missionSheet.Cells[row_head, 1] = "SN:";
                    // The serial number is also the sheet name set just above; a name Excel
                    // rejects throws there and jumps to the catch before any cell is written.
                    missionSheet.Cells[row_values, 1] = tool.toolSerienNumber;


                    //*** MV3 ***

                    // 3,3V-Offset
                    missionSheet.Cells[row_head, 2] = "3,3V-Offset:";
                    // Each column pairs a header with the realValue of one parameter from the same
                    // group; an exception from any lookup stops the rest of the table and skips
                    // the save dialog.
                    missionSheet.Cells[row_values, 2] = tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_3_3_OFFSET").realValue;

                    // 3,3V-Faktor
                    missionSheet.Cells[row_head, 3] = "3,3V-Faktor:";
                    missionSheet.Cells[row_values, 3] = tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_3_3_FACTOR").realValue;

                    // 15V-Offset
                    missionSheet.Cells[row_head, 4] = "15V-Offset:";
                    missionSheet.Cells[row_values, 4] = tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_15_OFFSET").realValue;

                    // 15V-Faktor
                    missionSheet.Cells[row_head, 5] = "15V-Faktor:";
                    missionSheet.Cells[row_values, 5] = tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_15_FACTOR").realValue;

                    // Upsu-Offset
                    missionSheet.Cells[row_head, 6] = "Upsu-Offset:";
                    missionSheet.Cells[row_values, 6] = tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_BAT_OFFSET").realValue;

                    // Upsu-Faktor
                    missionSheet.Cells[row_head, 7] = "Upsu-Faktor:";
                    missionSheet.Cells[row_values, 7] = tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_BAT_FACTOR").realValue;

                    // Uout-Offset
                    missionSheet.Cells[row_head, 8] = "Uout-Offset:";
                    missionSheet.Cells[row_values, 8] = tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_OUT_OFFSET").realValue;

                    // Uout-Faktor
                    missionSheet.Cells[row_head, 9] = "Uout-Faktor:";
                    missionSheet.Cells[row_values, 9] = tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_OUT_FACTOR").realValue;

                    // Iout-Offset
                    missionSheet.Cells[row_head, 10] = "Iout-Offset:";
                    missionSheet.Cells[row_values, 10] = tool.getParameter("TOOL_VALUES_MV3", "CURRENT_OUT_OFFSET").realValue; 

                    // Iout-Faktor
                    missionSheet.Cells[row_head, 11] = "Iout-Faktor";
                    missionSheet.Cells[row_values, 11] = tool.getParameter("TOOL_VALUES_MV3", "CURRENT_OUT_FACTOR").realValue;

                    // Iset-Offset
                    missionSheet.Cells[row_head, 12] = "Iset-Offset:";
                    // Columns 12 to 15 take their values from the reserve parameters named in
                    // these calls, so the header text is the only thing on the sheet that labels
                    // them.
                    missionSheet.Cells[row_values, 12] = tool.getParameter("TOOL_VALUES_MV3", "RESERVE_00").realValue;

                    // Iset-Faktor
                    missionSheet.Cells[row_head, 13] = "Iset-Faktor:";
                    missionSheet.Cells[row_values, 13] = tool.getParameter("TOOL_VALUES_MV3", "RESERVE_01").realValue;

                    // Uset-Offset
                    missionSheet.Cells[row_head, 14] = "Uset-Offset";
                    missionSheet.Cells[row_values, 14] = tool.getParameter("TOOL_VALUES_MV3", "RESERVE_02").realValue;

                    // Uset-Faktor
                    missionSheet.Cells[row_head, 15] = "Uset-Faktor";
                    missionSheet.Cells[row_values, 15] = tool.getParameter("TOOL_VALUES_MV3", "RESERVE_04").realValue;

                    // Ifan-Offset
                    missionSheet.Cells[row_head, 16] = "Ifan-Offset:";
                    // Fan current and the two temperatures continue the offset-then-factor pattern
                    // in columns 16 to 21.
                    missionSheet.Cells[row_values, 16] = tool.getParameter("TOOL_VALUES_MV3", "CURRENT_FAN_OFFSET").realValue; 
                    
                    // Ifan-Faktor
                    missionSheet.Cells[row_head, 17] = "Ifan-Faktor:";
                    missionSheet.Cells[row_values, 17] = tool.getParameter("TOOL_VALUES_MV3", "CURRENT_FAN_FACTOR").realValue;

                    // Tcharge-Offset
                    missionSheet.Cells[row_head, 18] = "Tcharge-Offset:";
                    missionSheet.Cells[row_values, 18] = tool.getParameter("TOOL_VALUES_MV3", "TEMP_CHARGE_OFFSET").realValue; 

                    // Tcharge-Faktor:
                    missionSheet.Cells[row_head, 19] = "Tcharge-Faktor:";
                    missionSheet.Cells[row_values, 19] = tool.getParameter("TOOL_VALUES_MV3", "TEMP_CHARGE_FACTOR").realValue;

                    // Tdischarge-Offset
                    missionSheet.Cells[row_head, 20] = "Tdischarge-Offset:";
                    missionSheet.Cells[row_values, 20] = tool.getParameter("TOOL_VALUES_MV3", "TEMP_DISCHARGE_OFFSET").realValue; 

                    // Tdischarge-Faktor
                    missionSheet.Cells[row_head, 21] = "Tdischarge-Faktor:";
                    missionSheet.Cells[row_values, 21] = tool.getParameter("TOOL_VALUES_MV3", "TEMP_DISCHARGE_FACTOR").realValue; 
                    
                    // Port 1-Offset
                    missionSheet.Cells[row_head, 22] = "Port 1-Offset:";
                    // Port columns follow a fixed formula: port n's offset goes in column 20+2n
                    // and its factor in 21+2n, so port 3 lands in columns 26 and 27, and port 8's
                    // factor in 37.
                    missionSheet.Cells[row_values, 22] = tool.getParameter("TOOL_VALUES_MV3", "PORT_1_OFFSET").realValue; 

                    // Port 1-Faktor
                    missionSheet.Cells[row_head, 23] = "Port 1-Faktor:";
                    missionSheet.Cells[row_values, 23] = tool.getParameter("TOOL_VALUES_MV3", "PORT_1_FACTOR").realValue; 

                    // Port 2-Offset
                    missionSheet.Cells[row_head, 24] = "Port 2-Offset:";
                    missionSheet.Cells[row_values, 24] = tool.getParameter("TOOL_VALUES_MV3", "PORT_2_OFFSET").realValue; 

                    // Port 2-Faktor
                    missionSheet.Cells[row_head, 25] = "Port 2-Faktor:";
                    missionSheet.Cells[row_values, 25] = tool.getParameter("TOOL_VALUES_MV3", "PORT_2_FACTOR").realValue;

                    // Port 3-Offset
                    missionSheet.Cells[row_head, 26] = "Port 3-Offset:";
                    missionSheet.Cells[row_values, 26] = tool.getParameter("TOOL_VALUES_MV3", "PORT_3_OFFSET").realValue; 

                    // Port 3-Faktor
                    missionSheet.Cells[row_head, 27] = "Port 3-Faktor:";
                    missionSheet.Cells[row_values, 27] = tool.getParameter("TOOL_VALUES_MV3", "PORT_3_FACTOR").realValue;

                    // Port 4-Offset
                    missionSheet.Cells[row_head, 28] = "Port 4-Offset:";
                    missionSheet.Cells[row_values, 28] = tool.getParameter("TOOL_VALUES_MV3", "PORT_4_OFFSET").realValue; 

                    // Port 4-Faktor
                    missionSheet.Cells[row_head, 29] = "Port 4-Faktor:";
                    missionSheet.Cells[row_values, 29] = tool.getParameter("TOOL_VALUES_MV3", "PORT_4_FACTOR").realValue;

                    // Port 5-Offset
                    missionSheet.Cells[row_head, 30] = "Port 5-Offset:";
                    missionSheet.Cells[row_values, 30] = tool.getParameter("TOOL_VALUES_MV3", "PORT_5_OFFSET").realValue; 

                    // Port 5-Faktor
                    missionSheet.Cells[row_head, 31] = "Port 5-Faktor:";
                    missionSheet.Cells[row_values, 31] = tool.getParameter("TOOL_VALUES_MV3", "PORT_5_FACTOR").realValue;

                    // Port 6-Offset
                    missionSheet.Cells[row_head, 32] = "Port 6-Offset:";
                    missionSheet.Cells[row_values, 32] = tool.getParameter("TOOL_VALUES_MV3", "PORT_6_OFFSET").realValue; 

                    // Port 6-Faktor
                    missionSheet.Cells[row_head, 33] = "Port 6-Faktor:";
                    missionSheet.Cells[row_values, 33] = tool.getParameter("TOOL_VALUES_MV3", "PORT_6_FACTOR").realValue; 


                    // Port 7-Offset
                    missionSheet.Cells[row_head, 34] = "Port 7-Offset:";
                    missionSheet.Cells[row_values, 34] = tool.getParameter("TOOL_VALUES_MV3", "PORT_7_OFFSET").realValue; 

                    // Port 7-Faktor
                    missionSheet.Cells[row_head, 35] = "Port 7-Faktor:";
                    missionSheet.Cells[row_values, 35] = tool.getParameter("TOOL_VALUES_MV3", "PORT_7_FACTOR").realValue; 


                    // Port 8-Offset
                    missionSheet.Cells[row_head, 36] = "Port 8-Offset:";
                    missionSheet.Cells[row_values, 36] = tool.getParameter("TOOL_VALUES_MV3", "PORT_8_OFFSET").realValue; 

                    // Port 8-Faktor
                    missionSheet.Cells[row_head, 37] = "Port 8-Faktor:";
                    // Column 37 (AK) is the last one written, so the table spans A1 to AK2.
                    missionSheet.Cells[row_values, 37] = tool.getParameter("TOOL_VALUES_MV3", "PORT_8_FACTOR").realValue;


                    SaveFileDialog saveDialog = new SaveFileDialog();
                    // The dialog proposes the serial number as the file name, with the .xls
                    // extension preselected.
                    saveDialog.FileName = tool.toolSerienNumber + ".xls";
                    // The filter string alternates description and pattern, giving two choices:
                    // .xls and .xlsx.
                    saveDialog.Filter = "*.xls|*.xls|*.xlsx|*.xlsx";
                    
                    // ShowDialog returns a nullable bool, so both cancel and a null result count
                    // as "not true" and skip the save.
                    if (saveDialog.ShowDialog() == true)
                    {
                        // Closing with SaveChanges set to true writes the workbook to the chosen
                        // path before closing it; after a cancel, the workbook is still open and
                        // unsaved when Quit runs below.
                        wb.Close(true, saveDialog.FileName, Missing.Value);
                    }

                   
                }
                catch (Exception ex)
                {
                    // Only the exception message is shown; nothing written so far is saved, and
                    // the finally block still quits Excel.
                    System.Windows.MessageBox.Show(ex.Message);
                }
                finally
                {
                    if (app != null)
                    {
                        // Quit runs on every path through the try (success, cancel or error), once
                        // Excel has been started.
                        app.Quit(); 
                    }
                }
            }
        }
    }
}
