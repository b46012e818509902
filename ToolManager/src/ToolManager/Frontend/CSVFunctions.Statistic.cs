/*
 * Exports the rows of a WPF DataGrid to a semicolon-separated file chosen by the user, using the
 * grid's own clipboard copy as the data source. It copies all cells with headers as tab-separated
 * text, then makes two passes over the lines. The first pass records, per column, the largest
 * number of decimal places seen in numeric cells. The second pass writes each cell, padding
 * numbers in those columns to that width and quoting non-integer text elsewhere. Any exception
 * along the way is shown in a message box instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

namespace toolmanager.Frontend
{
    partial class CSVFunctions
    {
        /**
        * Generiert für eine Simulationsstatistik eine Exeltabelle für weitere Auswertungen basierend auf den Daten im DataGrid
        **/

        public static void generateCSVFromStatistic(DataGrid dataGrid)
        {
            try
            {
                if (dataGrid != null)
                {
                    SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                    saveFileDialog1.Filter = "*.csv|*.csv";
                    // Cancelling the dialog leaves without creating or touching any file.
                    if (saveFileDialog1.ShowDialog() != true)
                        return;
                    string filename = saveFileDialog1.FileName;
                    if (dataGrid != null)
                    {
                        // The false argument overwrites an existing file rather than appending,
                        // and the writer encodes text as ISO-8859-1.
                        using (StreamWriter sw = new StreamWriter(filename, false, System.Text.Encoding.GetEncoding("iso-8859-1")))
                        {
                            dataGrid.SelectAllCells();
                            // The copy mode must be set before the copy command runs so the header
                            // row becomes the first clipboard line; this replaces whatever the
                            // user had on the clipboard.
                            dataGrid.ClipboardCopyMode = DataGridClipboardCopyMode.IncludeHeader;
                            ApplicationCommands.Copy.Execute(null, dataGrid);
                            dataGrid.UnselectAllCells();
                            string clipboard = (string)Clipboard.GetData(DataFormats.Text);
                            // Blank lines are dropped, so a grid with no rows yields only the
                            // header line.
                            string[] ClipboardLines = clipboard.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                            // Holds one entry per column index, grown on demand, with zero meaning
                            // no decimal value was found in that column.
                            List<int> columnDigits = new List<int>();
                            // The current culture's separator is used both to detect decimals here
                            // and by double.Parse and ToString below, so input and output follow
                            // the same culture.
                            string DecimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                            foreach (string line in ClipboardLines)
                            {
                                string[] cells = line.Split(new char[] { '\t' });
                                int column = 0;
                                foreach (string cell in cells)
                                {
                                    // Rows with more cells than any earlier row extend the list,
                                    // so after this pass it covers the widest row.
                                    if (columnDigits.Count < column + 1)
                                        columnDigits.Add(0);
                                    if (cell.Contains(DecimalSeparator))
                                    {
                                        try
                                        {
                                            double check = double.Parse(cell);
                                            // Counts characters after the first separator, e.g.
                                            // "12,345" with a comma separator gives 6 - 2 - 1 = 3
                                            // places.
                                            int digits = cell.Length - cell.IndexOf(DecimalSeparator[0]) - 1;
                                            if (digits > columnDigits[column])
                                                columnDigits[column] = digits;
                                        }
                                        catch { }
                                    }
                                    column++;
                                }
                                // Cells are formatted with the current culture, so a width of 2
                                // turns 3.5 into "3,50" under a comma culture.
                                column = 0;
                            }
                            foreach (string line in ClipboardLines)
                            {
                                string[] cells = line.Split(new char[] { '\t' });
                                bool first = true;
                                int column = 0;
                                foreach (string cell in cells)
                                {
                                    if (columnDigits[column] != 0) //ISNT_TEXT_COLUMN
                                    {
                                        try
                                        {
                                            double check = double.Parse(cell);
                                            string ToWrite = "";
                                            switch (columnDigits[column])
                                            {
                                                case 1:
                                                    ToWrite = check.ToString("0.0"); break;
                                                case 2:
                                                    ToWrite = check.ToString("0.00"); break;
                                                case 3:
                                                    ToWrite = check.ToString("0.000"); break;
                                                case 4:
                                                    ToWrite = check.ToString("0.0000"); break;
                                                case 5:
                                                    ToWrite = check.ToString("0.00000"); break;
                                                case 6:
                                                    ToWrite = check.ToString("0.000000"); break;
                                                case 7:
                                                    ToWrite = check.ToString("0.0000000"); break;
                                                case 8:
                                                    ToWrite = check.ToString("0.00000000"); break;
                                                case 9:
                                                    ToWrite = check.ToString("0.000000000"); break;
                                                case 10:
                                                    ToWrite = check.ToString("0.0000000000"); break;
                                                // Widths above 10 are padded or rounded to that
                                                // count of places in the same way.
                                                default:
                                                    ToWrite = check.ToString("0." + new string('0', columnDigits[column])); break;
                                            }
                                            // Every cell except the first in a row is preceded by
                                            // a semicolon.
                                            sw.Write((first ? "" : ";") + ToWrite);
                                        }
                                        catch
                                        {
                                            // Cells in a decimal column that are not numbers, such
                                            // as the header, are written as they are without
                                            // quotes.
                                            sw.Write((first ? "" : ";") + cell);
                                        }
                                    }
                                    else
                                    {
                                        try
                                        {
                                            // The parsed value is unused; the parse only decides
                                            // whether the cell is written bare or quoted.
                                            int test = int.Parse(cell);
                                            sw.Write((first ? "" : ";") + cell);
                                        }
                                        catch
                                        {
                                            // Text that is not an integer is wrapped in double
                                            // quotes, so a text header becomes "Name".
                                            sw.Write((first ? "" : ";") + "\"" + cell + "\"");
                                        }
                                    }
                                    first = false;
                                    column++;
                                }
                                column = 0;
                                // Each grid row ends with CRLF regardless of platform.
                                sw.Write("\r\n");
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // File, encoding and clipboard failures all end here, and the file may be partly
                // written.
                MessageBox.Show(ex.Message);
            }
        }
    }
}
