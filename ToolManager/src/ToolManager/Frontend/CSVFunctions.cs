/*
 * Exports one or more recorded measurement records to semicolon-separated CSV text. It writes
 * either a single file or one file per record inside a chosen folder. For each record in the
 * SYNCRONIZED state it can first write a statistics section, built from the record and from
 * companion records looked up in the tool's dataStructsHash by a prefix, the record's
 * OPT_PROG_NUMBER and, for steps, a step index. It then writes the diagram samples as one header
 * row and one row per sample. Labels and units come from window resources and change with the tool
 * type and with a per-tool flag that selects current instead of force. The local dataStruct is
 * reassigned from one companion record to the next, so each value must be read before the next
 * lookup replaces it.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows;
using System.Diagnostics;
using System.Globalization;
using System.Collections.Generic;
using Microsoft.Win32;
using toolmanager.Parameter;

namespace toolmanager.Frontend
{
	partial class CSVFunctions
	{
        #region generateCSVFromDiagram

        /// <summary>
        /// Takes the tool that owns the companion records and the list of records to export. With
        /// more than one record, the path chosen in the save dialog is treated as a folder.
        /// Otherwise it is the target file. Nothing is written when the user cancels. An empty list
        /// reaches the single-file branch, where reading element 0 throws and the outer handler
        /// shows the exception message.
        /// </summary>
        public static void generateCSVFromDiagram(Tool tool, List<DataStruct> dataStructsList)
        {
            // This result sets the layout for the whole export. When it is true, each file starts
            // with the statistics section and the samples come from the "GRAPH:" record. When it
            // is false, the statistics are skipped and the samples come from the "CHART:" record.
            bool useNewGraphics = Chart.new_Chart(tool);
            //Bool for actual Forcewrite, now we write also Current on ToolType 104
            bool ForceOrCurrent;
            // Fields are separated by a semicolon, so a decimal comma produced by the current
            // culture inside a numeric value stays within one field. Labels and text values are
            // also wrapped in double quotes.
            string CSVSeperator = ";";
            // Shared scratch string reused for every label and value. Each statistics row is built
            // by writing the quoted label plus separator, then the quoted value plus CRLF.
            string writeLine = "";

			// Captured once and used for every date and real value written. Numbers and dates in
			// the files therefore follow the user's regional settings rather than a fixed
			// invariant format.
			CultureInfo currentCulture = CultureInfo.CurrentCulture;

            int offset = 1;
            int columnSize = 6;
            //Handle unavailable datas
            try
            {
                string csvFileName;
                // More than one record switches to folder mode: the name picked in the dialog
                // becomes a directory and each record gets its own file inside it. The loop
                // repeats the same Count test to pick the matching path for each writer.
                if ((dataStructsList.Count > 1))
                {
                    // In folder mode the dialog has no filter. Only its FileName matters, because
                    // that path is later used as a directory name.
                    SaveFileDialog saveCSVList = new SaveFileDialog();

                    if (!Directory.Exists(saveCSVList.FileName))
                    {
                        // The suggested name joins the first and last records' OPT_PROG_NUMBER
                        // texts with "-", then "__" and a 14-digit timestamp in yyyyMMddHHmmss
                        // form. For example, records 3 through 7 give "3-7__" followed by the
                        // digits of the current local time.
                        saveCSVList.FileName = dataStructsList[0].getGuiParameter("OPT_PROG_NUMBER").textValue + "-" + dataStructsList.Last().getGuiParameter("OPT_PROG_NUMBER").textValue + "__" + DateTime.Now.ToString("yyyyMMddHHmmss");
                    }
                    // ShowDialog returns a nullable bool, so comparing it with true treats both
                    // false and null as a cancel. The method then returns before any folder or
                    // file is created.
                    if (saveCSVList.ShowDialog() != true)
                    {
                        return;
                    }
                    // The chosen path is kept as the folder that every per-record file is written
                    // into.
                    csvFileName = saveCSVList.FileName;
                    // Creates the folder when no directory of that name exists yet. If a file of
                    // that name exists, CreateDirectory throws an IOException, which the outer
                    // handler shows as a message.
                    if ((Directory.Exists(csvFileName) == false))
                    {
                        Directory.CreateDirectory(csvFileName);
                    }
                }
                else
                {
                    // Single-record mode: the dialog's result is the exact file path that the one
                    // writer opens.
                    SaveFileDialog saveCSV = new SaveFileDialog();
                    saveCSV.Filter = "*.csv|*.csv";
                    // The suggested file name is the record's OPT_PROG_NUMBER text, and the filter
                    // restricts the listing to .csv files.
                    saveCSV.FileName = dataStructsList[0].getGuiParameter("OPT_PROG_NUMBER").textValue;
                    if (saveCSV.ShowDialog() != true)
                    {
                        return;
                    }
                    csvFileName = saveCSV.FileName;
                }
                // Records are processed in list order, each with its own writer. In folder mode
                // two records with the same OPT_PROG_NUMBER map to the same file name, and the
                // later one overwrites the earlier because the writer opens with append set to
                // false.
                foreach (var upperDataStruct in dataStructsList)
                {
                    //Read datastructs one by one
                    try
                    {
                        // One writer per record. It is flushed and closed at the end of this try
                        // block once the record's sections are done.
                        StreamWriter sw;
                        if ((dataStructsList.Count > 1))
                        {
                            // Folder mode path: folder, backslash, OPT_PROG_NUMBER text and
                            // ".csv". OPT_PROG_NUMBER 5 inside the chosen folder gives
                            // "<folder>\5.csv". The text is encoded as ISO-8859-1, one byte per
                            // character.
                            sw = new StreamWriter(csvFileName + "\\" + upperDataStruct.getGuiParameter("OPT_PROG_NUMBER").textValue + ".csv", false, System.Text.Encoding.GetEncoding("iso-8859-1"));
                        }
                        else
                        {
                            // Single-file mode writes to the chosen path as is, replacing any
                            // existing content, with the same ISO-8859-1 encoding.
                            sw = new StreamWriter(csvFileName, false, System.Text.Encoding.GetEncoding("iso-8859-1"));
                        }
                        // upperDataStruct stays the loop item, while dataStruct is reassigned to
                        // companion records further down.
                        DataStruct dataStruct = upperDataStruct;
                        // programOPT is read once here, before any reassignment. Every companion
                        // lookup key for this record ("GRAPH_PROGFLOW:", "GRAPH_PROGSTEP:",
                        // "CHARTPROG:", "CHARTSTEP:", "GRAPH:", "CHART:") is built from it.
                        string programOPT = dataStruct.getGuiParameter("OPT_PROG_NUMBER").textValue;
                        //Wenn tortque source = 2(current) ergibt der Vergleich ein true
                        if ((tool.toolType != TOOL_TYPE.IXLELIN))
                        {
                            // For screwing tools the current flag is set only when the torque
                            // source equals 2. For the IXLELIN tool the test is reversed: every
                            // value except 1 counts as current. The flag is evaluated per record
                            // but only depends on the tool, so it is the same for every file of
                            // one export.
                            ForceOrCurrent = ((tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == (int)TORQUE_SOURCE.CURRENT_WRENCH));
                        }
                        else
                        {
                            ForceOrCurrent = (tool.getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == 1 ? false : true);
                        }

                        // Only records in the SYNCRONIZED state get any content. The writer was
                        // opened before this test, so a record in any other state still leaves an
                        // empty file at its target path.
                        if (((dataStruct != null) && (dataStruct.state == STATE.SYNCRONIZED)))
                        {
                            //Counts the sumber and coloum to read out
                            offset = 1;
                            // columnSize comes from the record's COLUMN_COUNT and decides how many
                            // diagram columns appear, both in the header row and in every sample
                            // row. Values above 5 add no further columns beyond the sixth group.
                            columnSize = dataStruct.getGuiParameter("COLUMN_COUNT").numberValue; //Counts the Diagram lines
                            // columnView is the numeric COLUMN_VIEW. It selects alternative header
                            // labels for the first, fifth and sixth diagram columns.
                            int columnView = dataStruct.getGuiParameter("COLUMN_VIEW").numberValue;

                            // Reads out the Statistic Section
                            try
                            {

                                // The statistics section exists only in the new graphics layout.
                                // In the old layout each file holds only the diagram header and
                                // samples.
                                if (useNewGraphics)
                                {
                                    // The current local time is the fallback used when the
                                    // record's own date parameters cannot form a valid DateTime.
                                    DateTime date = DateTime.Now;
                                    try
                                    {
                                        // Builds the record date from six separate integer
                                        // parameters. An out-of-range part, such as MONTH 0 or 13
                                        // or DAY 31 in a 30-day month, makes the constructor throw
                                        // ArgumentOutOfRangeException. The catch below only traces
                                        // it, so the export continues with the fallback time.
                                        date = new DateTime(dataStruct.getGuiParameter("YEAR").numberValue, dataStruct.getGuiParameter("MONTH").numberValue, dataStruct.getGuiParameter("DAY").numberValue,
                                            dataStruct.getGuiParameter("HOUR").numberValue, dataStruct.getGuiParameter("MINUTE").numberValue, dataStruct.getGuiParameter("SECOND").numberValue);
                                    }
                                    catch
                                    {
                                        // Only a trace line is written. The row below then shows
                                        // the current time instead of the record's date.
                                        Trace.WriteLine("Funktion ReadStatistic(...): falsche Datum-Parameter aus der Grafik");
                                    }
                                    // Section title row: a single quoted cell ending the line,
                                    // with no separator or value column.
                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_0");
                                    // Every label and value is wrapped in literal double quotes,
                                    // built from the verbatim string where a doubled quote stands
                                    // for one quote character.
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_1");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    writeLine = dataStruct.getGuiParameter("TOOL_SN").textValue;
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_2");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    writeLine = dataStruct.getGuiParameter("VIN").textValue;
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_3");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    // Short date ("d") and long time ("T") of the current culture,
                                    // joined by two spaces, so the whole timestamp lands in one
                                    // quoted field.
                                    writeLine = (date.ToString("d", currentCulture) + "  " + date.ToString("T", currentCulture));
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    // IXLELIN tools get their own label resource for this row. The
                                    // value is the same SCREW_ABS_NUMBER text for both tool types.
                                    writeLine = (tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_4") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_4");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    writeLine = dataStruct.getGuiParameter("SCREW_ABS_NUMBER").textValue;
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_5") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_5");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    writeLine = dataStruct.getGuiParameter("SCREW_NUMBER").textValue;
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_6");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    // stepc is the stored STEPS_COUNT plus one, and it also bounds
                                    // the chart step loop further down. A stored 2 writes "3" here
                                    // and produces chart step blocks for indices 0, 1 and 2.
                                    int stepc = dataStruct.getGuiParameter("STEPS_COUNT").numberValue + 1;
                                    writeLine = stepc.ToString();
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    // Labels with a unit are composed as label resource, space,
                                    // unit resource and a trailing colon. The value is the
                                    // START_POINTER real in current-culture format.
                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_7") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    writeLine = dataStruct.getGuiParameter("START_POINTER").realValue.ToString(currentCulture);
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_8") + " " + (string)App.mainWindow.FindResource("Frequency_Unit") + ":";
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    // The frequency is the rounded reciprocal of WRITE_RATIO,
                                    // whose text is parsed with the current culture. For example,
                                    // "0.001" gives 1000, and "0.003" gives 333.33, which rounds
                                    // to 333.
                                    writeLine = ((int)Math.Round(1.0 / double.Parse(dataStruct.getGuiParameter("WRITE_RATIO").textValue), 0)).ToString();
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_9");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    // COLUMN_COUNT and COLUMN_VIEW are written as their stored
                                    // text. Their numeric forms, read earlier into columnSize and
                                    // columnView, steer the diagram section.
                                    writeLine = dataStruct.getGuiParameter("COLUMN_COUNT").textValue;
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_10");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    writeLine = dataStruct.getGuiParameter("COLUMN_VIEW").textValue;
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_11");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    statusToTextConterverInverted converter = new statusToTextConterverInverted(); //Invertet -> 1 to 0 how in progspec
                                    // The record's RESULT number goes through the inverted status
                                    // converter with a string target and no parameter or culture.
                                    // The returned object's ToString is the text written.
                                    writeLine = converter.Convert(dataStruct.getGuiParameter("RESULT").numberValue, typeof(string), null, null).ToString();
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    //Statistic for program
                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_12");
                                    // The leading CRLF leaves an empty line between the record
                                    // header block and the program statistics title.
                                    sw.Write("\r\n" + @"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_13");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    writeLine = dataStruct.getGuiParameter("PROGRAM_NUMBER").textValue;
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                    // The program number is captured from the record before
                                    // dataStruct is replaced by the program flow record. It is
                                    // written again in the shared data section.
                                    int prog_num = dataStruct.getGuiParameter("PROGRAM_NUMBER").numberValue;
                                    // From here on dataStruct is the "GRAPH_PROGFLOW:" record for
                                    // this program. If that key yields no record, the next
                                    // parameter read throws, the inner handler traces it, and the
                                    // file ends after the program number row.
                                    dataStruct = (DataStruct)tool.dataStructsHash["GRAPH_PROGFLOW:" + programOPT];
                                    // The timestamp is two 16-bit halves: TIMESTAMP_1 shifted left
                                    // by 16 plus TIMESTAMP_0. For example, TIMESTAMP_1 = 2 and
                                    // TIMESTAMP_0 = 5 give 2 * 65536 + 5 = 131077 seconds.
                                    long seconds = ((long)dataStruct.getGuiParameter("TIMESTAMP_1").numberValue << 16) + dataStruct.getGuiParameter("TIMESTAMP_0").numberValue;
                                    long ticks = (seconds * 10000000); //Sekunden * 10 000 000 fügt 7Nullen dazu
                                    DateTime startTime = new DateTime(2013, 1, 1, 0, 0, 0);
                                    // The seconds are converted to ticks and added to the fixed
                                    // start built on the line above, so the program time counts
                                    // seconds from that start. 131077 seconds is one day plus
                                    // 12:24:37 after it.
                                    date = new DateTime(ticks + startTime.Ticks);

                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_14");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    writeLine = dataStruct.getGuiParameter("PROGRAM_NAME").textValue;
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_15");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    writeLine = (date.ToString("d", currentCulture) + "  " + date.ToString("T", currentCulture));
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_16") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_16");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    writeLine = dataStruct.getGuiParameter("SCREW_SET_COUNT").textValue;
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    // IXLELIN tools skip the maximum fail row and both force
                                    // correction rows entirely.
                                    if ((tool.toolType != TOOL_TYPE.IXLELIN))
                                    {
                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_17");
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        // A stored MAX_FAIL_SCREW of 0 writes the text resource
                                        // Program_Label_19. Any other value is written reduced by
                                        // one, so 4 becomes "3".
                                        writeLine = (dataStruct.getGuiParameter("MAX_FAIL_SCREW").numberValue == 0) ? (string)App.mainWindow.FindResource("Program_Label_19") : (dataStruct.getGuiParameter("MAX_FAIL_SCREW").numberValue - 1).ToString();
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                        // The two force correction rows appear only in force mode,
                                        // not when the current flag is set.
                                        if ((!ForceOrCurrent))
                                        {
                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_18");
                                            sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                            writeLine = dataStruct.getGuiParameter("FORCE_CORRECTION").realValue.ToString(currentCulture);
                                            sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_19");
                                            sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                            writeLine = dataStruct.getGuiParameter("FORCE_CORRECTION_GEAR").realValue.ToString(currentCulture);
                                            sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                        }
                                    }

                                    // The start force row uses force for screwing tools,
                                    // kilo-force for IXLELIN, or current when the current flag is
                                    // set.
                                    if ((!ForceOrCurrent))
                                    {
                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_20") + " " + ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Force_Unit") : (string)App.mainWindow.FindResource("kForce_Unit")) + ":";
                                    }
                                    else
                                    {
                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_20") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
                                    }
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    // The value is START_FORCE_DIAGRAM whichever unit the label
                                    // above names.
                                    writeLine = dataStruct.getGuiParameter("START_FORCE_DIAGRAM").realValue.ToString(currentCulture);
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    if ((tool.toolType != TOOL_TYPE.IXLELIN))
                                    {
                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_21");
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        writeLine = dataStruct.getGuiParameter("UNSREW_PROGRAM").textValue;
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                    }

                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_22");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    // Here STEPS_COUNT is written as stored text, without the
                                    // plus-one used in the record header. A stored 2 appears as
                                    // "2" here and as "3" above.
                                    writeLine = dataStruct.getGuiParameter("STEPS_COUNT").textValue;
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_23");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    writeLine = dataStruct.getGuiParameter("PROGRAM_CONFIG").textValue;
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    // T all max 
                                    if ((dataStruct.getGuiParameter("T_ALL_ENABLE_TRIG").numberValue == 1))
                                    {
                                        // Both time rows, maximum and then minimum, are written
                                        // only when T_ALL_ENABLE_TRIG is exactly 1. Any other
                                        // value skips both.
                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_24") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        writeLine = dataStruct.getGuiParameter("TIME_ALL_MAX").realValue.ToString(currentCulture);
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_25") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        writeLine = dataStruct.getGuiParameter("TIME_ALL_MIN").realValue.ToString(currentCulture);
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                    }
                                    //Step values
                                    for (int i = 0; i < 6; i++)
                                    {
                                        // The flag is reset for each of the six possible step
                                        // slots. The switch maps slot index i to its STEPi_PRESENT
                                        // parameter, and only a value of exactly 1 counts as
                                        // present.
                                        bool stepIsPresent = false;
                                        switch (i)
                                        {
                                            case 0:
                                                if ((dataStruct.getGuiParameter("STEP0_PRESENT").numberValue == 1))
                                                {
                                                    stepIsPresent = true;
                                                }
                                                break;
                                            case 1:
                                                if ((dataStruct.getGuiParameter("STEP1_PRESENT").numberValue == 1))
                                                {
                                                    stepIsPresent = true;
                                                }
                                                break;
                                            case 2:
                                                if ((dataStruct.getGuiParameter("STEP2_PRESENT").numberValue == 1))
                                                {
                                                    stepIsPresent = true;
                                                }
                                                break;
                                            case 3:
                                                if ((dataStruct.getGuiParameter("STEP3_PRESENT").numberValue == 1))
                                                {
                                                    stepIsPresent = true;
                                                }
                                                break;
                                            case 4:
                                                if ((dataStruct.getGuiParameter("STEP4_PRESENT").numberValue == 1))
                                                {
                                                    stepIsPresent = true;
                                                }
                                                break;
                                            case 5:
                                                if ((dataStruct.getGuiParameter("STEP5_PRESENT").numberValue == 1))
                                                {
                                                    stepIsPresent = true;
                                                }
                                                break;
                                        }
                                        // If step is present
                                        if (stepIsPresent)
                                        {
                                            // Each present step opens its own block, separated
                                            // from what came before by an empty line.
                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_26");
                                            sw.Write("\r\n" + @"""" + writeLine + @"""" + "\r\n");

                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_27");
                                            sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                            // Steps are shown one-based, so slot 0 is written as
                                            // "1".
                                            writeLine = (i + 1).ToString();
                                            sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                            // The step's program record is keyed by programOPT and
                                            // the zero-based slot. With programOPT "5" and i = 2
                                            // the key is "GRAPH_PROGSTEP:5:2", shown as step 3.
                                            DataStruct dataStructStep = (DataStruct)tool.dataStructsHash["GRAPH_PROGSTEP:" + programOPT + ":" + i.ToString()];

                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_28");
                                            sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                            writeLine = dataStructStep.getGuiParameter("STEP_NAME").textValue;
                                            sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_29");
                                            sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                            writeLine = dataStructStep.getGuiParameter("STEP_ID").textValue;
                                            sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_30");
                                            sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                            writeLine = dataStructStep.getGuiParameter("STEP_CONFIG_0").textValue;
                                            sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_31");
                                            sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                            writeLine = dataStructStep.getGuiParameter("STEP_CONFIG_1").textValue;
                                            sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_32") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                                            sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                            writeLine = dataStructStep.getGuiParameter("START_RAMP").realValue.ToString(currentCulture);
                                            sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_33") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                                            sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                            writeLine = dataStructStep.getGuiParameter("STOP_RAMP").realValue.ToString(currentCulture);
                                            sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                            // End speed is labelled in RPM for screwing tools and
                                            // in percent for IXLELIN. The same choice is used for
                                            // the minimum end speed row below.
                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_34") + " " + (tool.toolType != TOOL_TYPE.IXLELIN ? (string)App.mainWindow.FindResource("RPM_Unit") : (string)App.mainWindow.FindResource("Percent_Unit")) + ":";
                                            sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                            writeLine = dataStructStep.getGuiParameter("END_SPEED").textValue;
                                            sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_35") + " " + (tool.toolType != TOOL_TYPE.IXLELIN ? (string)App.mainWindow.FindResource("RPM_Unit") : (string)App.mainWindow.FindResource("Percent_Unit")) + ":";
                                            sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                            writeLine = dataStructStep.getGuiParameter("END_SPEED_MIN").textValue;
                                            sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_36");
                                            sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                            writeLine = dataStructStep.getGuiParameter("SHIFT_CONFIG").textValue;
                                            sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_37");
                                            sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                            writeLine = dataStructStep.getGuiParameter("RATE_CONFIG").textValue;
                                            sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                            // The angle correction factor row is written for
                                            // screwing tools only.
                                            if ((tool.toolType != TOOL_TYPE.IXLELIN))
                                            {
                                                writeLine = (string)App.mainWindow.FindResource("Excel_Label_38");
                                                sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                                writeLine = dataStructStep.getGuiParameter("ANGLE_CORR_FACTOR").textValue;
                                                sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                            }

                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_39");
                                            sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                            int nsio = dataStructStep.getGuiParameter("NEXT_STEP_IO").numberValue;
                                            // NEXT_STEP_IO values -1 and -2 both write the text
                                            // resource Excel_Label_41. Any other value is shifted
                                            // to one-based, so 0 becomes "1" and 3 becomes "4".
                                            writeLine = ((nsio == -2) || (nsio == -1)) ? (string)App.mainWindow.FindResource("Excel_Label_41") : (nsio + 1).ToString();
                                            sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_40");
                                            sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                            int nsnio = dataStructStep.getGuiParameter("NEXT_STEP_NIO").numberValue;
                                            // Same mapping for the NIO successor: -1 or -2 gives
                                            // the Excel_Label_41 text, otherwise the value plus
                                            // one.
                                            writeLine = ((nsnio == -2) || (nsnio == -1)) ? (string)App.mainWindow.FindResource("Excel_Label_41") : (nsnio + 1).ToString();
                                            sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                            // Each limit block is written only when its enable
                                            // flag is exactly 1. Label and unit depend on the
                                            // current flag and tool type, and IXLELIN tools read
                                            // the value from the parameter with the _IXLELIN
                                            // suffix.
                                            if ((dataStructStep.getGuiParameter("MA").numberValue == 1))
                                            {
                                                if ((!ForceOrCurrent))
                                                {
                                                    writeLine = ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_42") + " " + (string)App.mainWindow.FindResource("Force_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_42") + " " + (string)App.mainWindow.FindResource("kForce_Unit")) + ":";
                                                }
                                                else
                                                {
                                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_Current_42") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
                                                }
                                                sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                                writeLine = ((tool.toolType != TOOL_TYPE.IXLELIN) ? dataStructStep.getGuiParameter("VALUE_MA").textValue : dataStructStep.getGuiParameter("VALUE_MA_IXLELIN").textValue);
                                                sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                            }

                                            // Same pattern as the MA block, with label 43, or its
                                            // IXLELIN or current variant, and the value from
                                            // VALUE_MS or VALUE_MS_IXLELIN.
                                            if ((dataStructStep.getGuiParameter("MS").numberValue == 1))
                                            {
                                                if ((!ForceOrCurrent))
                                                {
                                                    writeLine = ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_43") + " " + (string)App.mainWindow.FindResource("Force_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_43") + " " + (string)App.mainWindow.FindResource("kForce_Unit")) + ":";
                                                }
                                                else
                                                {
                                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_Current_43") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
                                                }
                                                sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                                writeLine = (tool.toolType != TOOL_TYPE.IXLELIN ? dataStructStep.getGuiParameter("VALUE_MS").textValue : dataStructStep.getGuiParameter("VALUE_MS_IXLELIN").textValue);
                                                sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                            }

                                            // Same pattern with label 44 and the value from
                                            // VALUE_MO or VALUE_MO_IXLELIN, written only when MO
                                            // is exactly 1.
                                            if ((dataStructStep.getGuiParameter("MO").numberValue == 1))
                                            {
                                                if ((!ForceOrCurrent))
                                                {
                                                    writeLine = ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_44") + " " + (string)App.mainWindow.FindResource("Force_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_44") + " " + (string)App.mainWindow.FindResource("kForce_Unit")) + ":";
                                                }
                                                else
                                                {
                                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_Current_44") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
                                                }
                                                sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                                writeLine = (tool.toolType != TOOL_TYPE.IXLELIN ? dataStructStep.getGuiParameter("VALUE_MO").textValue : dataStructStep.getGuiParameter("VALUE_MO_IXLELIN").textValue);
                                                sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                            }

                                            // Same pattern with label 45 and the value from
                                            // VALUE_MU or VALUE_MU_IXLELIN, written only when MU
                                            // is exactly 1.
                                            if ((dataStructStep.getGuiParameter("MU").numberValue == 1))
                                            {
                                                if ((!ForceOrCurrent))
                                                {
                                                    writeLine = ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_45") + " " + (string)App.mainWindow.FindResource("Force_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_45") + " " + (string)App.mainWindow.FindResource("kForce_Unit")) + ":";
                                                }
                                                else
                                                {
                                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_Current_45") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
                                                }
                                                sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                                writeLine = (tool.toolType != TOOL_TYPE.IXLELIN ? dataStructStep.getGuiParameter("VALUE_MU").textValue : dataStructStep.getGuiParameter("VALUE_MU_IXLELIN").textValue);
                                                sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                            }

                                            if ((dataStructStep.getGuiParameter("GA").numberValue == 1))
                                            {

                                            }

                                            if ((dataStructStep.getGuiParameter("IA").numberValue == 1))
                                            {

                                            }

                                            // The time limit row carries the time unit and the
                                            // stored VALUE_TA text, for both tool types.
                                            if ((dataStructStep.getGuiParameter("TA").numberValue == 1))
                                            {
                                                writeLine = (string)App.mainWindow.FindResource("Excel_Label_46") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                                                sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                                writeLine = dataStructStep.getGuiParameter("VALUE_TA").textValue;
                                                sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                            }

                                            if ((dataStructStep.getGuiParameter("TO").numberValue == 1))
                                            {
                                                writeLine = (string)App.mainWindow.FindResource("Excel_Label_47") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                                                sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                                writeLine = dataStructStep.getGuiParameter("VALUE_TA").textValue;
                                                sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                            }

                                            // Angle limits are written as angle for screwing tools
                                            // and as length for IXLELIN tools, with the value from
                                            // the matching parameter.
                                            if ((dataStructStep.getGuiParameter("WA").numberValue == 1))
                                            {
                                                writeLine = ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_48") + " " + (string)App.mainWindow.FindResource("Angle_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_48") + " " + (string)App.mainWindow.FindResource("Length_Unit")) + ":";
                                                sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                                writeLine = ((tool.toolType != TOOL_TYPE.IXLELIN) ? dataStructStep.getGuiParameter("VALUE_WA").textValue : dataStructStep.getGuiParameter("VALUE_WA_IXLELIN").textValue);
                                                sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                            }

                                            // Same angle-or-length choice as the WA block, with
                                            // label 49 and VALUE_WO or VALUE_WO_IXLELIN.
                                            if ((dataStructStep.getGuiParameter("WO").numberValue == 1))
                                            {
                                                writeLine = ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_49") + " " + (string)App.mainWindow.FindResource("Angle_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_49") + " " + (string)App.mainWindow.FindResource("Length_Unit")) + ":";
                                                sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                                writeLine = ((tool.toolType != TOOL_TYPE.IXLELIN) ? dataStructStep.getGuiParameter("VALUE_WO").textValue : dataStructStep.getGuiParameter("VALUE_WO_IXLELIN").textValue);
                                                sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                            }

                                            if ((dataStructStep.getGuiParameter("MTA").numberValue == 1))
                                            {

                                            }

                                            if ((dataStructStep.getGuiParameter("MSG").numberValue == 1))
                                            {

                                            }

                                            if ((dataStructStep.getGuiParameter("WG").numberValue == 1))
                                            {

                                            }

                                            if ((dataStructStep.getGuiParameter("MA_DIF").numberValue == 1))
                                            {

                                            }

                                            // The MTP block writes two rows, VALUE_MDP and then
                                            // VALUE_MTP. Both are labelled in the force unit
                                            // whatever the tool type or current flag.
                                            if ((dataStructStep.getGuiParameter("MTP").numberValue == 1))
                                            {
                                                writeLine = (string)App.mainWindow.FindResource("Excel_Label_50") + " " + (string)App.mainWindow.FindResource("Force_Unit") + ":";
                                                sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                                writeLine = dataStructStep.getGuiParameter("VALUE_MDP").textValue;
                                                sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                                writeLine = (string)App.mainWindow.FindResource("Excel_Label_51") + " " + (string)App.mainWindow.FindResource("Force_Unit") + ":";
                                                sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                                // The tolerance is prefixed with a plus-minus sign,
                                                // which ISO-8859-1 can encode, so "0.5" is written
                                                // as "±0.5".
                                                writeLine = "±" + dataStructStep.getGuiParameter("VALUE_MTP").textValue;
                                                sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                            }

                                            // The friction method is exported only for screwing
                                            // tools, never for IXLELIN.
                                            if ((dataStructStep.getGuiParameter("MEAS_FRICTION").numberValue == 1 && tool.toolType != TOOL_TYPE.IXLELIN))
                                            {
                                                writeLine = (string)App.mainWindow.FindResource("Excel_Label_52");
                                                sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                                writeLine = dataStructStep.getGuiParameter("MEAS_FRICTION_METHOD").textValue;
                                                sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                            }

                                            // The maximum limit uses the three-way label choice
                                            // (force, kilo-force or current) and the value from
                                            // VALUE_M_MAX or VALUE_M_MAX_IXLELIN.
                                            if ((dataStructStep.getGuiParameter("M_MAX").numberValue == 1))
                                            {
                                                if ((!ForceOrCurrent))
                                                {
                                                    writeLine = ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_53") + " " + (string)App.mainWindow.FindResource("Force_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_53") + " " + (string)App.mainWindow.FindResource("kForce_Unit")) + ":";
                                                }
                                                else
                                                {
                                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_Current_53") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
                                                }
                                                sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                                writeLine = (tool.toolType != TOOL_TYPE.IXLELIN) ? dataStructStep.getGuiParameter("VALUE_M_MAX").textValue : dataStructStep.getGuiParameter("VALUE_M_MAX_IXLELIN").textValue;
                                                sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                            }

                                            // The minimum limit mirrors the maximum, with label 54
                                            // and the value from VALUE_M_MIN or
                                            // VALUE_M_MIN_IXLELIN.
                                            if ((dataStructStep.getGuiParameter("M_MIN").numberValue == 1))
                                            {
                                                if ((!ForceOrCurrent))
                                                {
                                                    writeLine = ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_54") + " " + (string)App.mainWindow.FindResource("Force_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_54") + " " + (string)App.mainWindow.FindResource("kForce_Unit")) + ":";
                                                }
                                                else
                                                {
                                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_Current_54") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
                                                }
                                                sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                                writeLine = (tool.toolType != TOOL_TYPE.IXLELIN ? dataStructStep.getGuiParameter("VALUE_M_MIN").textValue : dataStructStep.getGuiParameter("VALUE_M_MIN_IXLELIN").textValue);
                                                sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                            }

                                            if ((dataStructStep.getGuiParameter("G_MAX").numberValue == 1))
                                            {

                                            }

                                            if ((dataStructStep.getGuiParameter("G_MIN").numberValue == 1))
                                            {

                                            }

                                            if ((dataStructStep.getGuiParameter("I_MAX").numberValue == 1))
                                            {

                                            }

                                            if ((dataStructStep.getGuiParameter("I_MIN").numberValue == 1))
                                            {

                                            }

                                            // The time maximum and, below, the time minimum each
                                            // get a row with the time unit when their flag is
                                            // exactly 1.
                                            if ((dataStructStep.getGuiParameter("T_MAX").numberValue == 1))
                                            {
                                                writeLine = (string)App.mainWindow.FindResource("Excel_Label_55") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                                                sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                                writeLine = dataStructStep.getGuiParameter("VALUE_T_MAX").textValue;
                                                sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                            }

                                            if ((dataStructStep.getGuiParameter("T_MIN").numberValue == 1))
                                            {
                                                writeLine = (string)App.mainWindow.FindResource("Excel_Label_56") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                                                sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                                writeLine = dataStructStep.getGuiParameter("VALUE_T_MIN").textValue;
                                                sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                            }

                                            // The angle maximum and, below, the angle minimum
                                            // switch to length label, unit and parameter for
                                            // IXLELIN, like the WA and WO blocks.
                                            if ((dataStructStep.getGuiParameter("W_MAX").numberValue == 1))
                                            {
                                                writeLine = ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_57") + " " + (string)App.mainWindow.FindResource("Angle_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_57") + " " + (string)App.mainWindow.FindResource("Length_Unit")) + ":";
                                                sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                                writeLine = (tool.toolType != TOOL_TYPE.IXLELIN ? dataStructStep.getGuiParameter("VALUE_W_MAX").textValue : dataStructStep.getGuiParameter("VALUE_W_MAX_IXLELIN").textValue);
                                                sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                            }

                                            if ((dataStructStep.getGuiParameter("W_MIN").numberValue == 1))
                                            {
                                                writeLine = ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_58") + " " + (string)App.mainWindow.FindResource("Angle_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_58") + " " + (string)App.mainWindow.FindResource("Length_Unit")) + ":";
                                                sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                                writeLine = (tool.toolType != TOOL_TYPE.IXLELIN ? dataStructStep.getGuiParameter("VALUE_W_MIN").textValue : dataStructStep.getGuiParameter("VALUE_W_MIN_IXLELIN").textValue);
                                                sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                            }

                                            if ((dataStructStep.getGuiParameter("WGS_MAX").numberValue == 1))
                                            {

                                            }

                                            if ((dataStructStep.getGuiParameter("WGS_MIN").numberValue == 1))
                                            {

                                            }

                                            if ((dataStructStep.getGuiParameter("MXS").numberValue == 1))
                                            {

                                            }

                                            if ((dataStructStep.getGuiParameter("MDP").numberValue == 1))
                                            {

                                            }

                                            if ((dataStructStep.getGuiParameter("WG_MIN").numberValue == 1))
                                            {

                                            }

                                            if ((dataStructStep.getGuiParameter("WG_MAX").numberValue == 1))
                                            {

                                            }

                                        }

                                    }
                                    //Read out Shared date

                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_59");
                                    // The shared data title follows the six step slots directly,
                                    // even when no step was present.
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_60");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    // This is the program number captured from the original record
                                    // before dataStruct was reassigned.
                                    writeLine = prog_num.ToString();
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_61") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_61");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);

                                    // dataStruct now becomes the "CHARTPROG:" record. Its counters
                                    // are written as the integer numberValue, not as stored text.
                                    dataStruct = (DataStruct)tool.dataStructsHash["CHARTPROG:" + programOPT];

                                    // The total, IO and NIO counts switch to IXLELIN label
                                    // resources for that tool type, while the fail count label is
                                    // shared.
                                    writeLine = dataStruct.getGuiParameter("SCREWS_COUNT_is").numberValue.ToString();
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_62") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_62");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    writeLine = dataStruct.getGuiParameter("SCREWS_COUNT_IO_is").numberValue.ToString();
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_63") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_63");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    writeLine = dataStruct.getGuiParameter("SCREWS_COUNT_NIO_is").numberValue.ToString();
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_64");
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    writeLine = dataStruct.getGuiParameter("SCREW_FAIL_is").numberValue.ToString();
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_65") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    // The total time, total angle or length, and graph time rows
                                    // use the stored text of each parameter.
                                    writeLine = dataStruct.getGuiParameter("TIME_ALL_is").textValue;
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_66") + " " + (string)App.mainWindow.FindResource("Angle_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_66") + " " + (string)App.mainWindow.FindResource("Length_Unit")) + ":";
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    writeLine = dataStruct.getGuiParameter("ANGLE_ALL_is").textValue;
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_67") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                                    sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                    writeLine = dataStruct.getGuiParameter("GRAPH_ALL_TIME").textValue;
                                    sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                    // One block per chart step, from index 0 up to stepc - 1.
                                    // STEPS_COUNT 2 gives three blocks keyed ":0", ":1" and ":2".
                                    for (int i = 0; (i < stepc); i++)
                                    {
                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_68");
                                        sw.Write("\r\n" + @"""" + writeLine + @"""" + "\r\n");

                                        // Each iteration replaces dataStruct with the "CHARTSTEP:"
                                        // record for this index. All values in the block come from
                                        // that record, except the friction flags.
                                        dataStruct = (DataStruct)tool.dataStructsHash["CHARTSTEP:" + programOPT + ":" + i.ToString()];

                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_69");
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        // NUMBER is stored zero-based and written one-based, so 0
                                        // becomes "1".
                                        writeLine = (dataStruct.getGuiParameter("NUMBER").numberValue + 1).ToString();
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_70");
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        statusToTextConterver stepConverter = new statusToTextConterver();
                                        // Step results use the non-inverted status converter,
                                        // unlike the record RESULT row above.
                                        writeLine = stepConverter.Convert(dataStruct.getGuiParameter("RESULT").numberValue, typeof(string), null, null).ToString();
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_71") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        writeLine = dataStruct.getGuiParameter("START_POINTER").realValue.ToString(currentCulture);
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                        // The label is the current variant with the current unit
                                        // when the flag is set. Otherwise it is the force label
                                        // for screwing tools or the IXLELIN label with the
                                        // kilo-force unit.
                                        writeLine = (!ForceOrCurrent) ? ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_72") + " " + (string)App.mainWindow.FindResource("Force_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_72") + " " + (string)App.mainWindow.FindResource("kForce_Unit")) + ":" : (string)App.mainWindow.FindResource("Excel_Label_Current_72") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        writeLine = dataStruct.getGuiParameter("Mis").realValue.ToString(currentCulture);
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                        // The friction flag is read from the program step record
                                        // of the same index, while the friction value comes from
                                        // the chart step record. IXLELIN tools never get this row.
                                        if ((((DataStruct)tool.dataStructsHash["GRAPH_PROGSTEP:" + programOPT + ":" + i.ToString()]).getGuiParameter("MEAS_FRICTION").numberValue == 1) && tool.toolType != TOOL_TYPE.IXLELIN)
                                        {
                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_73") + " " + (string)App.mainWindow.FindResource("Force_Unit") + ":";
                                            sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                            writeLine = dataStruct.getGuiParameter("FRICTION_VALUE").realValue.ToString(currentCulture);
                                            sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                        }

                                        if ((((DataStruct)tool.dataStructsHash["GRAPH_PROGSTEP:" + programOPT + ":" + i.ToString()]).getGuiParameter("APPLY_FRICTION").numberValue == 1) && tool.toolType != TOOL_TYPE.IXLELIN)
                                        {
                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_74") + " " + (string)App.mainWindow.FindResource("Force_Unit") + ":";
                                            sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                            // The corrected value is Mis minus FRICTION_VALUE in
                                            // current-culture format. For example, Mis 12.5 and
                                            // friction 1.5 write 11.
                                            writeLine = (dataStruct.getGuiParameter("Mis").realValue - dataStruct.getGuiParameter("FRICTION_VALUE").realValue).ToString(currentCulture);
                                            sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                        }

                                        writeLine = (!ForceOrCurrent) ? ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_75") + " " + (string)App.mainWindow.FindResource("Force_Unit") : (string)App.mainWindow.FindResource("Excel_Label_75") + " " + (string)App.mainWindow.FindResource("kForce_Unit")) + ":" : (string)App.mainWindow.FindResource("Excel_Label_Current_75") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        // Here MS is a real value read from the chart step record,
                                        // not the MS enable flag of the program step record used
                                        // earlier.
                                        writeLine = dataStruct.getGuiParameter("MS").realValue.ToString(currentCulture);
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                        writeLine = (tool.toolType != TOOL_TYPE.IXLELIN ? (string)App.mainWindow.FindResource("Excel_Label_76") + " " + (string)App.mainWindow.FindResource("Angle_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_76") + " " + (string)App.mainWindow.FindResource("Length_Unit")) + ":";
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        // The three angle values, WSp, Wis and Wtotal, switch to
                                        // length label and unit for IXLELIN and are written as
                                        // current-culture reals.
                                        writeLine = dataStruct.getGuiParameter("WSp").realValue.ToString(currentCulture);
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                        writeLine = (tool.toolType != TOOL_TYPE.IXLELIN ? (string)App.mainWindow.FindResource("Excel_Label_77") + " " + (string)App.mainWindow.FindResource("Angle_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_77") + " " + (string)App.mainWindow.FindResource("Length_Unit")) + ":";
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        writeLine = dataStruct.getGuiParameter("Wis").realValue.ToString(currentCulture);
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                        writeLine = (tool.toolType != TOOL_TYPE.IXLELIN ? (string)App.mainWindow.FindResource("Excel_Label_78") + " " + (string)App.mainWindow.FindResource("Angle_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_78") + " " + (string)App.mainWindow.FindResource("Length_Unit")) + ":";
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        writeLine = dataStruct.getGuiParameter("Wtotal").realValue.ToString(currentCulture);
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                        // Current and voltage rows are written for both tool
                                        // types, with fixed current and voltage units.
                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_79") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        writeLine = dataStruct.getGuiParameter("Iis").realValue.ToString(currentCulture);
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_80") + " " + (string)App.mainWindow.FindResource("Voltage_Unit") + ":";
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        writeLine = dataStruct.getGuiParameter("Uis").realValue.ToString(currentCulture);
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_81") + " " + (tool.toolType != TOOL_TYPE.IXLELIN ? (string)App.mainWindow.FindResource("RPM_Unit") : (string)App.mainWindow.FindResource("Percent_Unit")) + ":";
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        writeLine = dataStruct.getGuiParameter("RPMis").realValue.ToString(currentCulture);
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_82") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        writeLine = dataStruct.getGuiParameter("START_POINTER").realValue.ToString(currentCulture);
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_83") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        writeLine = dataStruct.getGuiParameter("Tis").realValue.ToString(currentCulture);
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_84") + " " + (string)App.mainWindow.FindResource("Time_Unit") + ":";
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        writeLine = (dataStruct.getGuiParameter("Ttotal").realValue).ToString(currentCulture);
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_85");
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        // NEXT_STEP is shifted to one-based like NUMBER. Unlike
                                        // the program step rows, no -1 or -2 mapping is applied
                                        // here.
                                        writeLine = (dataStruct.getGuiParameter("NEXT_STEP").numberValue + 1).ToString();
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_86");
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        //LAST CSV-CONVERTER TastkProgData
                                        if ((tool.toolType != TOOL_TYPE.IXLELIN))
                                        {
                                            // The switch-off reason bits go to the converter with
                                            // the parameter array { true, false } for screwing
                                            // tools.
                                            switchOffreasonBitsToText converterSw = new switchOffreasonBitsToText();
                                            writeLine = converterSw.Convert(dataStruct.getGuiParameter("REAL_FAIL").numberValue, typeof(string), new[] { true, false }, null).ToString();
                                        }
                                        else
                                        {
                                            // IXLELIN tools pass { false, false } to the same
                                            // converter, so the bit texts are produced with the
                                            // other flag setting.
                                            switchOffreasonBitsToText converterSw = new switchOffreasonBitsToText();
                                            writeLine = converterSw.Convert(dataStruct.getGuiParameter("REAL_FAIL").numberValue, typeof(string), new[] { false, false }, null).ToString();
                                        }
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");

                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_87");
                                        sw.Write(@"""" + writeLine + @"""" + CSVSeperator);
                                        //LAST CSV-CONVERTER TastkDiag Data
                                        if ((tool.toolType != TOOL_TYPE.IXLELIN))
                                        {
                                            NIOreasonBitsToText2 converterNio2 = new NIOreasonBitsToText2();
                                            // This converter takes two numbers, STEP_FAIL and
                                            // RESERVE_02, as an object array, together with the
                                            // same tool-type flag array pattern as above.
                                            writeLine = converterNio2.Convert(new object[] { dataStruct.getGuiParameter("STEP_FAIL").numberValue, dataStruct.getGuiParameter("RESERVE_02").numberValue }, typeof(string), new[] { true, false }, null).ToString();
                                        }
                                        else
                                        {
                                            NIOreasonBitsToText2 converterNio2 = new NIOreasonBitsToText2();
                                            writeLine = converterNio2.Convert(new object[] { dataStruct.getGuiParameter("STEP_FAIL").numberValue, dataStruct.getGuiParameter("RESERVE_02").numberValue }, typeof(string), new[] { false, false }, null).ToString();
                                        }
                                        sw.Write(@"""" + writeLine + @"""" + "\r\n");
                                    }
                                }

                                /* Statistic section finish */

                                // Reads out the diagram lines

                                offset = 1;
                                // The sample source depends on the layout: the "GRAPH:" record in
                                // the new layout, otherwise the "CHART:" record, both keyed by
                                // programOPT.
                                if (useNewGraphics)
                                {
                                    dataStruct = (DataStruct)tool.dataStructsHash["GRAPH:" + programOPT];
                                }
                                else
                                {
                                    dataStruct = (DataStruct)tool.dataStructsHash["CHART:" + programOPT];
                                }

                                float WRITE_RATIO = dataStruct.getGuiParameter("WRITE_RATIO").numberValue;

                                float value0 = (float)((GraphCalculatedData)dataStruct.optionalDataGraph).xValues[0];

                                // The diagram header starts after an empty line. The time column
                                // has no leading separator, and every later header cell is
                                // prefixed with one.
                                writeLine = (string)App.mainWindow.FindResource("Excel_Label_88") + " " + (string)(App.mainWindow.FindResource("Time_Unit")) + ":";
                                sw.Write("\r\n" + @"""" + writeLine + @"""");
                                // With columnSize 0 the header and sample rows hold only the time
                                // column.
                                if ((columnSize > 0))
                                {
                                    // COLUMN_VIEW 12 writes one combined label naming both force
                                    // and kilo-force. Otherwise the label follows the current flag
                                    // and tool type.
                                    if (columnView == 12)
                                    {
                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_89") + " " + (string)App.mainWindow.FindResource("Force_Unit") + " & " + (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_89") + " " + (string)App.mainWindow.FindResource("kForce_Unit") + ":";
                                    }
                                    else if (!ForceOrCurrent)
                                    {
                                        writeLine = ((tool.toolType != TOOL_TYPE.IXLELIN) ? (string)App.mainWindow.FindResource("Excel_Label_89") + " " + (string)App.mainWindow.FindResource("Force_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_89") + " " + (string)App.mainWindow.FindResource("kForce_Unit")) + ":";
                                    }
                                    else
                                    {
                                        writeLine = (string)App.mainWindow.FindResource("Excel_Label_91") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
                                    }
                                    sw.Write(CSVSeperator + @"""" + writeLine + @"""");
                                }
                                // The second column group adds two headers, angle or length and
                                // speed, matching the two series written per sample below.
                                if ((columnSize > 1))
                                {
                                    writeLine = (tool.toolType != TOOL_TYPE.IXLELIN ? (string)App.mainWindow.FindResource("Excel_Label_90") + " " + (string)App.mainWindow.FindResource("Angle_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_90") + " " + (string)App.mainWindow.FindResource("Length_Unit")) + ":";
                                    sw.Write(CSVSeperator + @"""" + writeLine + @"""");
                                    writeLine = (tool.toolType != TOOL_TYPE.IXLELIN ? (string)App.mainWindow.FindResource("Excel_Label_95") + " " + (string)App.mainWindow.FindResource("RPM_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_95") + " " + (string)App.mainWindow.FindResource("Speed_Unit")) + ":";
                                    sw.Write(CSVSeperator + @"""" + writeLine + @"""");
                                }
                                // Current and voltage headers follow when columnSize exceeds 2 and
                                // 3. With columnSize 3 the header is time, force, angle, speed and
                                // current, five columns in all.
                                if ((columnSize > 2))
                                {
                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_91") + " " + (string)App.mainWindow.FindResource("Current_Unit") + ":";
                                    sw.Write(CSVSeperator + @"""" + writeLine + @"""");
                                }
                                if ((columnSize > 3))
                                {
                                    writeLine = (string)App.mainWindow.FindResource("Excel_Label_92") + " " + (string)App.mainWindow.FindResource("Voltage_Unit") + ":";
                                    sw.Write(CSVSeperator + @"""" + writeLine + @"""");
                                }
                                if ((columnSize > 4))
                                {
                                    // For the fifth column, view 6 writes a second force label
                                    // with the digit 2 appended, and view 12 writes the kilo-force
                                    // label. Any other view writes the generic Excel_Label_93.
                                    switch (columnView) {
                                        case 6:
                                            writeLine = (tool.toolType != TOOL_TYPE.IXLELIN ? (string)App.mainWindow.FindResource("Excel_Label_89") + "2 " + (string)App.mainWindow.FindResource("Force_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_89") + "2 " + (string)App.mainWindow.FindResource("kForce_Unit")) + ":";
                                            break;
                                        case 12:
                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_89") + " " + (string)App.mainWindow.FindResource("kForce_Unit") + ":";
                                            break;
                                        default:
                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_93");
                                            break;
                                    }
                                    sw.Write(CSVSeperator + "\"" + writeLine + "\"");
                                }
                                // The sixth column follows the same view switch: a second angle or
                                // length label for 6, the force label for 12, otherwise
                                // Excel_Label_94.
                                if ((columnSize > 5))
                                {
                                    switch (columnView)
                                    {
                                        case 6:
                                            writeLine = (tool.toolType != TOOL_TYPE.IXLELIN ? (string)App.mainWindow.FindResource("Excel_Label_90") + "2 " + (string)App.mainWindow.FindResource("Angle_Unit") : (string)App.mainWindow.FindResource("Excel_Label_IXLELIN_90") + "2 " + (string)App.mainWindow.FindResource("Length_Unit")) + ":";
                                            break;
                                        case 12:
                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_89") + " " + (string)App.mainWindow.FindResource("Force_Unit") + ":";
                                            break;
                                        default:
                                            writeLine = (string)App.mainWindow.FindResource("Excel_Label_94");
                                            break;
                                    }
                                    sw.Write(CSVSeperator + @"""" + writeLine + @"""");
                                }
                                // Ends the header row before the sample rows.
                                sw.Write("\r\n");
                                // The row count is the length of the first list in optionalData.
                                // Each row then indexes xValues and yValues with the same index,
                                // so those arrays must hold at least that many entries.
                                int numRes = ((List<List<int>>)dataStruct.optionalData)[0].Count;

                                // One CSV row per sample. With columnSize 6 each row has eight
                                // fields: time, one, two, one, one, one and one series.
                                for (int i = 0; i < numRes; i++)
                                {
                                    // The time value opens the row unquoted, formatted with the
                                    // current culture.
                                    sw.Write(((GraphCalculatedData)dataStruct.optionalDataGraph).xValues[i].ToString(currentCulture));

                                    if ((columnSize > 0))
                                    {
                                        // Series are taken from yValues[k][0] in order. The column
                                        // groups map to k = 0, then 1 and 2, then 3, 4, 5 and 6,
                                        // matching the header order.
                                        sw.Write(CSVSeperator + ((GraphCalculatedData)dataStruct.optionalDataGraph).yValues[0][0][i].ToString(currentCulture));
                                    }
                                    if ((columnSize > 1))
                                    {
                                        // The second group writes two series, 1 and 2, just as its
                                        // header wrote two labels.
                                        sw.Write(CSVSeperator + ((GraphCalculatedData)dataStruct.optionalDataGraph).yValues[1][0][i].ToString(currentCulture));
                                        sw.Write(CSVSeperator + ((GraphCalculatedData)dataStruct.optionalDataGraph).yValues[2][0][i].ToString(currentCulture));
                                    }
                                    if ((columnSize > 2))
                                    {
                                        sw.Write(CSVSeperator + ((GraphCalculatedData)dataStruct.optionalDataGraph).yValues[3][0][i].ToString(currentCulture));
                                    }
                                    if ((columnSize > 3))
                                    {
                                        sw.Write(CSVSeperator + ((GraphCalculatedData)dataStruct.optionalDataGraph).yValues[4][0][i].ToString(currentCulture));
                                    }
                                    if ((columnSize > 4))
                                    {
                                        sw.Write(CSVSeperator + ((GraphCalculatedData)dataStruct.optionalDataGraph).yValues[5][0][i].ToString(currentCulture));
                                    }
                                    if ((columnSize > 5))
                                    {
                                        sw.Write(CSVSeperator + ((GraphCalculatedData)dataStruct.optionalDataGraph).yValues[6][0][i].ToString(currentCulture));
                                    }
                                    // Each sample row ends with CRLF, the same line end used
                                    // throughout the file.
                                    sw.Write("\r\n");
                                }
                            }
                            catch (Exception ex)
                            {
                                // Any failure in the statistics or diagram part is traced with its
                                // full text. Writing of this record stops there, but the file is
                                // still flushed and closed below with what was written.
                                Trace.WriteLine("Upps! " + ex.ToString());
                            }
                        }
                        // Flushing and closing release the file, so the next record's writer, or
                        // an external program, can open its own path.
                        sw.Flush();
                        sw.Close();
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                // Failures outside the per-record loop, such as creating the folder or indexing an
                // empty list, are shown to the user as the exception message.
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }

}
