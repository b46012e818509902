/*
 * Drives a fixed calibration sequence for an MV3 tool from a WPF user control, writing targets to
 * the tool, switching a relay card and reading a voltmeter and an ampere meter. Start_Button_Click
 * writes the initial setup and, only when all three instruments report threadRun, queues
 * Calibration_Thread on the thread pool. That thread calls Nex_Button_Click through the main
 * frame's dispatcher once per pass, with a 10 second pause between passes, and each call runs the
 * case selected by step and leaves step at the next case. Measurement cases take five reads,
 * average them into the P1 and P2 properties and turn the two points into factors and offsets
 * stored in TOOL_VALUES_MV3. Abort_Button_Click, reached from step 90 or as a handler, switches
 * the load off, restores the buttons and clears calibrationThreadRun to stop the loop.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using System.Windows.Forms;
using System.Windows.Threading;

using System.IO.Ports;

using toolmanager.Parameter;


using System.Diagnostics;  // for Process

//the dispatcher_timer allows to setup an time intervall and to execute a method in a given time intervall
using System.Windows.Threading;  // for DispatcherTimer

using System.Windows.Controls.Primitives;

using toolmanager.Parameter;

using System.Windows.Forms.DataVisualization.Charting;
using toolmanager.Frontend.MV3;

using toolmanager.Threads;

namespace toolmanager.Frontend.MV3
{
    /// <summary>
    /// Interaction logic for Calibration.xaml
    /// </summary>
    public partial class Calibration : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Target of every getParameter, dataStructsHash and connection lookup; only the
        /// Calibration(Tool) constructor sets it.
        /// </summary>
        public Tool tool { get; set; }
        /// <summary>
        /// Selects the case Nex_Button_Click runs: 0 before start, 10 set by the worker, then 20
        /// (with 21 run as a pulse inside 10), 30, 40, 50, 60, 70, 80 and 90. Cases 30, 50 and 70
        /// run inside the call that finishes the measurement before them, so after the first pass
        /// the worker loop sees only 20, 40, 60, 80 and finally 90.
        /// </summary>
        public int step { get; set; }
        /// <summary>
        /// Counts reads taken in the current measurement case; the case that sets up that
        /// measurement resets it to 0, and the fifth read triggers averaging.
        /// </summary>
        public int helpCounter { get; set; } = 0;


        /// <summary>
        /// The P1 properties hold sums while step 20 reads and averages after its fifth read;
        /// UoutVoltage, UsenseVoltage and UsetVoltage all add the voltmeter's measuredValue, while
        /// their digits come from different tool values.
        /// </summary>
        public double UoutVoltageP1 { get; set; }
        public int UoutDigitsP1 { get; set; }

        public double UsenseVoltageP1 { get; set; }
        public int UsenseDigitsP1 { get; set; }

        public double UsetVoltageP1 { get; set; }

        /// <summary>
        /// P2 counterparts, summed and averaged by step 40 after step 30 has set the 45 V / 0,5 A
        /// targets and relay value 0.
        /// </summary>
        public double UoutVoltageP2 { get; set; }
        public int UoutDigitsP2 { get; set; }

        public double UsenseVoltageP2 { get; set; }
        public int UsenseDigitsP2 { get; set; }


        public double UsetVoltageP2 { get; set; }

        /// <summary>
        /// Current sums and averages: P1 from step 60 after relay value 3 at the 0,5 A target, P2
        /// from step 80 at the 3 A target; both Iout and Iset add the ampere meter's measuredValue.
        /// </summary>
        public double IoutCurrentP1 { get; set; }
        public int IoutDigitsP1 { get; set; }
        public double IsetCurrentP1 { get; set; }

        public double IoutCurrentP2 { get; set; }
        public int IoutDigitsP2 { get; set; }
        public double IsetCurrentP2 { get; set; }

        /// <summary>
        /// Per-port digit sums and averages for U16_PORT_1..5_DIG; only the P1 averages feed the
        /// port factors and only the P2 averages feed the port offsets.
        /// </summary>
        public int PortDigitsPort1_P1 { get; set; }
        public int PortDigitsPort2_P1 { get; set; }
        public int PortDigitsPort3_P1 { get; set; }
        public int PortDigitsPort4_P1 { get; set; }
        public int PortDigitsPort5_P1 { get; set; }

        public int PortDigitsPort1_P2 { get; set; }
        public int PortDigitsPort2_P2 { get; set; }
        public int PortDigitsPort3_P2 { get; set; }
        public int PortDigitsPort4_P2 { get; set; }
        public int PortDigitsPort5_P2 { get; set; }
        /// <summary>
        /// Loop flag of Calibration_Thread; set by Start_Button_Click and cleared by
        /// Abort_Button_Click or by the thread itself once step passes 80.
        /// </summary>
        public bool calibrationThreadRun { get; set; }
        /// <summary>
        /// Run counter: Start_Button_Click increments it before queuing the thread, and each thread
        /// keeps its own copy, so a thread from an earlier start stops when a later start bumps it,
        /// even though calibrationThreadRun is true again.
        /// </summary>
        private int calibrationRun;

        /// <summary>
        /// Sets step to 0 and keeps the tool; Start_Button_Click uses tool outside any try, so this
        /// overload is the one the buttons need.
        /// </summary>
        public Calibration(Tool tool)
            : this()
        {
            step = 0;
            this.tool = tool;
        }

        /// <summary>
        /// Only builds the XAML content; tool stays null and step keeps its default 0.
        /// </summary>
        public Calibration()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: parameters are set first, both structures are marked CHANGED and written,
        /// the relay card is cleared, and only then are the instruments checked, so the writes
        /// happen even when an instrument is missing.
        /// </summary>
        private void Start_Button_Click(object sender, RoutedEventArgs e)
        {
            //##############################################
            //# INIT
            //##############################################
            addTextLog("gestartet");
            // Initial DIAG_SETUP_MV3 switch states: LT, charge, setup, opto 5V, ADC CS and PSU on,
            // discharge and fan off, and only the red LED on.
            tool.getParameter("DIAG_SETUP_MV3", "LT_STATE").numberValue = 1;
            tool.getParameter("DIAG_SETUP_MV3", "CHARGE_STATE").numberValue = 1;
            tool.getParameter("DIAG_SETUP_MV3", "DISCHARGE_STATE").numberValue = 0;
            tool.getParameter("DIAG_SETUP_MV3", "SETUP_STATE").numberValue = 1;

            tool.getParameter("DIAG_SETUP_MV3", "OPTO_5V_STATE").numberValue = 1;
            tool.getParameter("DIAG_SETUP_MV3", "ADC_CS_STATE").numberValue = 1;
            tool.getParameter("DIAG_SETUP_MV3", "PSU_STATE").numberValue = 1;
            tool.getParameter("DIAG_SETUP_MV3", "FAN_STATE").numberValue = 0;
            tool.getParameter("DIAG_SETUP_MV3", "GREEN_LED_STATE").numberValue = 0;
            tool.getParameter("DIAG_SETUP_MV3", "RED_LED_STATE").numberValue = 1;
            tool.getParameter("DIAG_SETUP_MV3", "BLUE_LED_STATE").numberValue = 0;

            // RESERVE_01/RESERVE_00 and RESERVE_04/RESERVE_02 are the slots that steps 80 and 40
            // later fill with the current-set and voltage-set factor and offset, so each run
            // starts from factor 1000 and offset 0 in them.
            tool.getParameter("TOOL_VALUES_MV3", "RESERVE_01").numberValue = 1000;
            tool.getParameter("TOOL_VALUES_MV3", "RESERVE_00").numberValue = 0;
            tool.getParameter("TOOL_VALUES_MV3", "RESERVE_04").numberValue = 1000;
            tool.getParameter("TOOL_VALUES_MV3", "RESERVE_02").numberValue = 0;

            // Same 500 and 300 targets that step 10 writes again; PARAM_15 starts at 1 here and
            // step 10 sets it to 0.
            tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 500;
            tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 300;
            tool.getParameter("DIAG_SETUP_MV3", "PARAM_15").numberValue = 1;

            //Write
            ((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
            ((DataStruct)tool.dataStructsHash["TOOL_VALUES_MV3"]).state = STATE.CHANGED;
            // Every later target change repeats this pattern: set parameters, mark DIAG_SETUP_MV3
            // CHANGED, then call Button_ToolWrite.
            App.mainFrame.Button_ToolWrite(null, null);
            addTextLog("Werte initialisieren");
            addTextLog("Lade-Funktion aktivieren");
            try
            {
                // Relay value 0 is written between two externalChange = true assignments, the same
                // pattern used at each later relay change; a null relaisCardTool throws here and
                // the empty catch swallows it, so the missing-card message below still appears.
                App.relaisCardTool.externalChange = true;
                App.relaisCardTool.setValue = 0;
                App.relaisCardTool.externalChange = true;
            }
            catch { }
            addTextLog("Last abschalten");
            // These checks only log and don't return, so the try below decides whether the run
            // starts.
            if (App.voltmeter == null || !App.voltmeter.threadRun)
            {
                addTextLog("Fehler! Voltmeter nicht angeschloßen!");
            }
            if (App.ampermeter == null || !App.ampermeter.threadRun)
            {
                addTextLog("Fehler! Ampermeter nicht angeschloßen!");
            }
            if (App.relaisCardTool == null || !App.relaisCardTool.threadRun)
            {
                addTextLog("Fehler! Relais-Karte nicht angeschloßen!");
            }
            try
            {
                // A null instrument throws NullReferenceException on threadRun here and lands in
                // the catch, so the run starts only when all three are non-null and running.
                if (App.voltmeter.threadRun && App.ampermeter.threadRun && App.relaisCardTool.threadRun)
                {
                    StartButton.IsEnabled = false;
                    NextButton.IsEnabled = true;
                    AbortButton.IsEnabled = true;
                    addTextLog("weiter...");
                    // calibrationRun is bumped before calibrationThreadRun is set and the thread
                    // is queued, so the new thread captures the new value.
                    calibrationRun++;
                    calibrationThreadRun = true;
                    // The control itself is passed as the state object, and Calibration_Thread
                    // casts it back.
                    System.Threading.ThreadPool.QueueUserWorkItem(Calibration_Thread, this);

                }
            }
            catch
            {
                addTextLog("Abgleich nicht möglich");
            }
        }

        /// <summary>
        /// Adds a monospace paragraph to LogText and scrolls to it; because it touches WPF
        /// elements, Calibration_Thread always calls it through App.mainFrame.Dispatcher.
        /// </summary>
        public void addTextLog(String text)
        {
            Run run = new Run(text);
            run.FontFamily = new FontFamily("Global Monospace, Courier New");
            LogText.Document.Blocks.Add(new Paragraph(run));
            LogText.ScrollToEnd();
        }


        /// <summary>
        /// Paces the sequence: it waits 5 seconds, sets step to 10, then repeatedly runs one
        /// Nex_Button_Click pass on the UI thread and waits 10 seconds, until step passes 80,
        /// calibrationThreadRun is cleared or a newer run starts.
        /// </summary>
        public static void Calibration_Thread(object param)
        {
            Calibration calibration = (Calibration)param;
            // Copy of the run counter at start, compared after each wait so that a stale thread
            // exits.
            int run = calibration.calibrationRun;

            App.mainFrame.Dispatcher.Invoke(
                DispatcherPriority.DataBind,
                new Action(() =>
                {
                    calibration.addTextLog("5 Sek. warten...");
                })
            );
            // The cancel check comes after the 5 second sleep, so an abort during it is seen only
            // when the sleep ends, and this early return logs no end message.
            Thread.Sleep(5000);
            if (!calibration.calibrationThreadRun || run != calibration.calibrationRun)
            {
                return;
            }
            // Start_Button_Click doesn't reset step, so this assignment is what restarts the
            // sequence at case 10 after an earlier run left it at 90 or midway.
            calibration.step = 10;


            while (calibration.calibrationThreadRun && run == calibration.calibrationRun)
            {
                // Invoke is synchronous, so this thread blocks until the whole pass returns,
                // including the recursive reads and the sleeps inside the step; the step check
                // below sees the value that pass left.
                App.mainFrame.Dispatcher.Invoke(
                DispatcherPriority.DataBind,
                new Action(() =>
                {
                    calibration.Nex_Button_Click(null, null);
                })
            );


                // Step 80 ends by setting 90 and running case 90 in the same call, so 90 is the
                // only value seen here once the sequence finishes. The calculation error paths of
                // step 40 set 90 without running case 90, and the loop ends on the same check.
                if (calibration.step > 80)
                {
                    calibration.calibrationThreadRun = false;
                }
                else
                {
                    App.mainFrame.Dispatcher.Invoke(
                        DispatcherPriority.DataBind,
                        new Action(() =>
                        {
                            calibration.addTextLog("10 Sek. warten... Step:" + calibration.step);
                        })
                    );
                    // The 10 second pause sits between passes, so each measurement case starts 10
                    // seconds after the case that set up its targets and relay.
                    Thread.Sleep(10000);
                }

            }


            // Logged on every exit of the loop, whether by completion, abort or a newer run,
            // unlike the early return after the first wait.
            App.mainFrame.Dispatcher.Invoke(
                DispatcherPriority.DataBind,
                new Action(() =>
                {
                    calibration.addTextLog("Kalibrierung beendet");
                })
            );

        }
        /// <summary>
        /// Runs one case of the step machine and may recurse into itself: measurement cases call
        /// again until five reads are taken, then call the next setup case directly. Any exception
        /// not caught inside a case is logged with the current step by the outer catch.
        /// </summary>
        private void Nex_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                switch (step)
                {
                    // Setup for point 1 with targets 500 and 300 and relay value 252, followed by
                    // a discharge pulse: DISCHARGE_STATE is written 1 and then 0, one second
                    // apart, then a 3 second settle.
                    case 10:
                        addTextLog("-------------------------------------");
                        addTextLog("Messung 1 (Leerlaufspannung Punkt 1):");
                        addTextLog("-------------------------------------");
                        addTextLog("Usoll = 5V, Isoll=3A");
                        addTextLog("100mA aus");
                        tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 500;         // Mitte 45; Halbe Steigung in V / 100 *10
                        tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 300;        // Mitte 0,5; Halbe Steigung in A / 100 *10
                        tool.getParameter("DIAG_SETUP_MV3", "PARAM_15").numberValue = 0;                // Ausgang

                        // Write
                        addTextLog("100K Widerstände");
                        try
                        {
                            App.relaisCardTool.externalChange = true;
                            App.relaisCardTool.setValue = 252;
                            App.relaisCardTool.externalChange = true;
                        }
                        catch { }
                        ((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
                        App.mainFrame.Button_ToolWrite(null, null);
                        Thread.Sleep(1000);
                        addTextLog("Entladen an");
                        tool.getParameter("DIAG_SETUP_MV3", "DISCHARGE_STATE").numberValue = 1;
                        ((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
                        App.mainFrame.Button_ToolWrite(null, null);
                        Thread.Sleep(1000);
                        addTextLog("Entladen aus");
                        tool.getParameter("DIAG_SETUP_MV3", "DISCHARGE_STATE").numberValue = 0;
                        ((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
                        App.mainFrame.Button_ToolWrite(null, null);
                        Thread.Sleep(3000);

                        // Resets the counter and the P1 sums so step 20 starts from zero even when
                        // an earlier run left values.
                        helpCounter = 0;

                        UoutVoltageP1 = 0;
                        UoutDigitsP1 = 0;

                        UsenseVoltageP1 = 0;
                        UsenseDigitsP1 = 0;

                        UsetVoltageP1 = 0;

                        PortDigitsPort1_P1 = 0;
                        PortDigitsPort2_P1 = 0;
                        PortDigitsPort3_P1 = 0;
                        PortDigitsPort4_P1 = 0;
                        PortDigitsPort5_P1 = 0;

                        // Runs case 21 as a subroutine by setting step, calling itself and then
                        // setting step to 20, so the worker's next pass lands on case 20 and never
                        // sees 21.
                        step = 21;
                        Nex_Button_Click(null, null);
                        step = 20;
                        break;
                    // Pulses PARAM_15 from 1 back to 0, with a write and a one second wait after
                    // each edge.
                    case 21:
                        // Toggle PARAM_15
                        tool.getParameter("DIAG_SETUP_MV3", "PARAM_15").numberValue = 1;
                        ((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
                        App.mainFrame.Button_ToolWrite(null, null);
                        Thread.Sleep(1000);
                        tool.getParameter("DIAG_SETUP_MV3", "PARAM_15").numberValue = 0;
                        ((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
                        App.mainFrame.Button_ToolWrite(null, null);
                        Thread.Sleep(1000);
                        break;

                    case 20:
                        DataStruct t = (DataStruct)tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                        // Marking the structure UNKNOWN and raising estimateStructs makes
                        // waitForStructure wait for a fresh read. Without this, the digits below
                        // could be values read before the targets changed. A timeout is swallowed,
                        // and the last known values are summed.
                        t.state = STATE.UNKNOWN;
                        tool.environment.estimateStructs++;
                        Tool t_ = tool;
                        try {
                            ToolReadThreadProg3.waitForStructure(ref t_, ref t, tool.connection.timeoutSek);
                        }
                        catch { };


                        UoutVoltageP1 += App.voltmeter.measuredValue;
                        UoutDigitsP1 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_OUT_VOLT_MID_DIG").numberValue;

                        UsenseVoltageP1 += App.voltmeter.measuredValue;
                        // Usense digits per read are U16_PORT_7_DIG minus U16_PORT_8_DIG, so the
                        // sum can be negative; all five port sums use the same structure read.
                        UsenseDigitsP1 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_7_DIG").numberValue - tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_8_DIG").numberValue;

                        UsetVoltageP1 += App.voltmeter.measuredValue;

                        PortDigitsPort1_P1 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_1_DIG").numberValue;
                        PortDigitsPort2_P1 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_2_DIG").numberValue;
                        PortDigitsPort3_P1 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_3_DIG").numberValue;
                        PortDigitsPort4_P1 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_4_DIG").numberValue;
                        PortDigitsPort5_P1 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_5_DIG").numberValue;

                        // helpCounter is pre-incremented: reads 1 to 4 recurse, the fifth read
                        // gives 5 and falls through to averaging, so one worker pass takes all
                        // five reads back to back without the 10 second pause.
                        if (++helpCounter < 5)
                        {
                            Nex_Button_Click(null, null);
                        }
                        else
                        {
                            // Digit averages use integer division and truncate, so a sum of 45003
                            // gives 9000; the voltage averages stay fractional.
                            UoutVoltageP1 = UoutVoltageP1 / 5;
                            UoutDigitsP1 = UoutDigitsP1 / 5;

                            UsenseVoltageP1 = UsenseVoltageP1 / 5;
                            UsenseDigitsP1 = UsenseDigitsP1 / 5;

                            UsetVoltageP1 = UsetVoltageP1 / 5;

                            PortDigitsPort1_P1 = PortDigitsPort1_P1 / 5;
                            PortDigitsPort2_P1 = PortDigitsPort2_P1 / 5;
                            PortDigitsPort3_P1 = PortDigitsPort3_P1 / 5;
                            PortDigitsPort4_P1 = PortDigitsPort4_P1 / 5;
                            PortDigitsPort5_P1 = PortDigitsPort5_P1 / 5;

                            addTextLog("Uout P1 = " + UoutVoltageP1.ToString("0.000") + "[V], " + UoutDigitsP1 + "[Digit]");
                            addTextLog("Usense P1 = " + UsenseVoltageP1.ToString("0.000") + "[V], " + UsenseDigitsP1 + "[Digit]");
                            addTextLog("Uset P1 = " + UsetVoltageP1.ToString("0.000") + "[V]");

                            addTextLog("Port 1 P1 = " + PortDigitsPort1_P1 + "[Digit]");
                            addTextLog("Port 2 P1 = " + PortDigitsPort2_P1 + "[Digit]");
                            addTextLog("Port 3 P1 = " + PortDigitsPort3_P1 + "[Digit]");
                            addTextLog("Port 4 P1 = " + PortDigitsPort4_P1 + "[Digit]");
                            addTextLog("Port 5 P1 = " + PortDigitsPort5_P1 + "[Digit]");

                            // Goes straight into case 30 in the same call, which sets step to 40
                            // for the next worker pass.
                            step = 30;
                            Nex_Button_Click(null, null);

                        }
                        break;
                    // Setup for point 2 with targets 4500 and 50 and the relay back at 0; it
                    // clears the P2 sums and counter, and unlike step 10 it writes without any
                    // sleep.
                    case 30:
                        addTextLog("-------------------------------------");
                        addTextLog("Messung 2 (Leerlaufspannung Punkt 2):");
                        addTextLog("-------------------------------------");
                        addTextLog("Usoll = 45V, Isoll=0,5A");
                        tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 4500;         // Mitte 45; Halbe Steigung in V / 100 *10
                        tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 50;    // Mitte 3,0; Steigung in A / 100 *10
                        ((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
                        App.mainFrame.Button_ToolWrite(null, null);

                        UoutVoltageP2 = 0;
                        UoutDigitsP2 = 0;
                        UsenseVoltageP2 = 0;
                        UsenseDigitsP2 = 0;
                        UsetVoltageP2 = 0;
                         helpCounter = 0;

                        PortDigitsPort1_P2 = 0;
                        PortDigitsPort2_P2 = 0;
                        PortDigitsPort3_P2 = 0;
                        PortDigitsPort4_P2 = 0;
                        PortDigitsPort5_P2 = 0;

                        try
                        {
                            App.relaisCardTool.externalChange = true;
                            App.relaisCardTool.setValue = 0;
                            App.relaisCardTool.externalChange = true;
                        }
                        catch { }
                        step = 40;
                        break;
                    // Same fresh-read wait and five-read recursion as step 20, filling the P2
                    // sums; after the fifth read it averages, derives all voltage and port factors
                    // and offsets from the two points, and stores them.
                    case 40:
                        DataStruct t0 = (DataStruct)tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                        t0.state = STATE.UNKNOWN;
                        tool.environment.estimateStructs++;
                        Tool t_0 = tool;
                        try
                        {
                            ToolReadThreadProg3.waitForStructure(ref t_0, ref t0, tool.connection.timeoutSek);
                        }
                        catch { };

                        UoutVoltageP2 += App.voltmeter.measuredValue;
                        UoutDigitsP2 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_OUT_VOLT_MID_DIG").numberValue;

                        UsenseVoltageP2 += App.voltmeter.measuredValue;
                        UsenseDigitsP2 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_7_DIG").numberValue - tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_8_DIG").numberValue;

                        UsetVoltageP2 += App.voltmeter.measuredValue;

                        PortDigitsPort1_P2 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_1_DIG").numberValue;
                        PortDigitsPort2_P2 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_2_DIG").numberValue;
                        PortDigitsPort3_P2 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_3_DIG").numberValue;
                        PortDigitsPort4_P2 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_4_DIG").numberValue;
                        PortDigitsPort5_P2 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_5_DIG").numberValue;

                        if (++helpCounter < 5)
                        {
                            Nex_Button_Click(null, null);
                        }
                        else
                        {
                            UoutVoltageP2 = UoutVoltageP2 / 5;
                            UoutDigitsP2 = UoutDigitsP2 / 5;

                            UsenseVoltageP2 = UsenseVoltageP2 / 5;
                            UsenseDigitsP2 = UsenseDigitsP2 / 5;

                            UsetVoltageP2 = UsetVoltageP2 / 5;

                            PortDigitsPort1_P2 = PortDigitsPort1_P2 / 5;
                            PortDigitsPort2_P2 = PortDigitsPort2_P2 / 5;
                            PortDigitsPort3_P2 = PortDigitsPort3_P2 / 5;
                            PortDigitsPort4_P2 = PortDigitsPort4_P2 / 5;
                            PortDigitsPort5_P2 = PortDigitsPort5_P2 / 5;

                            addTextLog("Uout P2 = " + UoutVoltageP2.ToString("0.000") + "[V], " + UoutDigitsP2 + "[Digit]");
                            addTextLog("Usense P2 = " + UsenseVoltageP2.ToString("0.000") + "[V], " + UsenseDigitsP2 + "[Digit]");
                            addTextLog("Uset P2 = " + UsetVoltageP2.ToString("0.000") + "[V]");

                            int factorOut, offsetOut, factorSense, offsetSense, factorSet, offsetSet;
                            try
                            {
                                // Two-point slope scaled by 100 and 1000: with Uout at 5,0 V and
                                // 1000 digits and at 45,0 V and 9000 digits, 40 * 100 / 8000 *
                                // 1000 gives 500. The voltages are doubles, so equal digit
                                // averages divide by zero in floating point instead of throwing.
                                factorOut = (int)Math.Round((UoutVoltageP2 - UoutVoltageP1) * 100 / (UoutDigitsP2 - UoutDigitsP1) * 1000);
                                // Continuing the example: (45 * 100 * 1000 - 500) / 500 - 9000 =
                                // 8999 - 9000 = -1.
                                offsetOut = (int)Math.Round(((UoutVoltageP2 * 100 * 1000) - 500) / factorOut - UoutDigitsP2);

                                factorSense = (int)Math.Round((UsenseVoltageP2 - UsenseVoltageP1) * 100 / (UsenseDigitsP2 - UsenseDigitsP1) * 1000);
                                // UsenseDigitsP2 * factorSense / 1000 is integer arithmetic and
                                // truncates before the subtraction: 9000 digits with factor 500
                                // give 4500, and 45,0 V gives 4500 - 4500 = 0.
                                offsetSense = (int)Math.Round((UsenseVoltageP2 * 100) - UsenseDigitsP2 * factorSense / 1000);

                                // Divides 40 by the measured voltage step: 5,0 V and 45,0 V give
                                // 40 / 40 * 1000 = 1000; equal averages give a floating-point
                                // infinity, not an exception.
                                factorSet = (int)Math.Round((40.0 / (UsetVoltageP2 - UsetVoltageP1)) * 1000);
                                // With factorSet 1000 and Uset P2 at 45,0 V: (45 - 1000 * 45 /
                                // 1000) * 100 * 0.5175 = 0; factorSet * UsetVoltageP2 is a double
                                // product, so nothing truncates here.
                                offsetSet = (int)Math.Round((45 - factorSet * UsetVoltageP2 / 1000) * 100 * 0.5175);
                            }
                            catch
                            {
                                addTextLog("Fehler in der Berechnung der Uout..UsetOffset");
                                step = 90;
                                return;
                            }


                            // Port
                            int factorPort1, factorPort2, factorPort3, factorPort4, factorPort5;
                            int offsetPort1, offsetPort2, offsetPort3, offsetPort4, offsetPort5;
                            try
                            {
                                // Port factors come only from the P1 averages: 1000 digits give
                                // 1.1098 * 1000 = 1109.8, rounded to 1110.
                                factorPort1 = (int)Math.Round(1.1098 * PortDigitsPort1_P1);
                                factorPort2 = (int)Math.Round(1.1098 * PortDigitsPort2_P1);
                                factorPort3 = (int)Math.Round(1.1098 * PortDigitsPort3_P1);
                                factorPort4 = (int)Math.Round(1.1098 * PortDigitsPort4_P1);
                                factorPort5 = (int)Math.Round(1.1098 * PortDigitsPort5_P1);
                                // A zero factor becomes 1 so the integer divisions below can't
                                // throw DivideByZeroException.
                                factorPort1 = factorPort1 == 0 ? 1 : factorPort1;
                                factorPort2 = factorPort2 == 0 ? 1 : factorPort2;
                                factorPort3 = factorPort3 == 0 ? 1 : factorPort3;
                                factorPort4 = factorPort4 == 0 ? 1 : factorPort4;
                                factorPort5 = factorPort5 == 0 ? 1 : factorPort5;

                                // 10000 * digits / factor is integer division done before the
                                // -100.0: 1200 P2 digits with factor 1110 give 12000000 / 1110 =
                                // 10810, minus 100 = 10710.
                                offsetPort1 = (int)Math.Round(10000 * PortDigitsPort1_P2 / factorPort1 - 100.0);
                                offsetPort2 = (int)Math.Round(10000 * PortDigitsPort2_P2 / factorPort2 - 100.0);
                                offsetPort3 = (int)Math.Round(10000 * PortDigitsPort3_P2 / factorPort3 - 100.0);
                                offsetPort4 = 0;
                                offsetPort5 = 0;
                                if (factorPort4 != 0)
                                {
                                    offsetPort4 = (int)Math.Round(10000 * PortDigitsPort4_P2 / factorPort4 - 100.0);
                                }
                                if (factorPort5 != 0)
                                {
                                    offsetPort5 = (int)Math.Round(10000 * PortDigitsPort5_P2 / factorPort5 - 100.0);
                                }
                            }
                            catch
                            {
                                addTextLog("Fehler in der Berechnung der factorPort1..offsetPort4");
                                step = 90;
                                return;
                            }

                            addTextLog("Uout: Faktor = " + factorOut + ", Offset = " + offsetOut);
                            addTextLog("Usense: Faktor = " + factorSense + ", Offset = " + offsetSense);
                            addTextLog("Uset: Faktor = " + factorSet + ", Offset = " + offsetSet);

                            addTextLog("Port 1 P2 = " + PortDigitsPort1_P2 + "[Digit]");
                            addTextLog("Port 2 P2 = " + PortDigitsPort2_P2 + "[Digit]");
                            addTextLog("Port 3 P2 = " + PortDigitsPort3_P2 + "[Digit]");
                            addTextLog("Port 4 P2 = " + PortDigitsPort4_P2 + "[Digit]");
                            addTextLog("Port 5 P2 = " + PortDigitsPort5_P2 + "[Digit]");

                            addTextLog("Port 1 Faktor = " + factorPort1 + ", Offset = " + offsetPort1);
                            addTextLog("Port 2 Faktor = " + factorPort2 + ", Offset = " + offsetPort2);
                            addTextLog("Port 3 Faktor = " + factorPort3 + ", Offset = " + offsetPort3);
                            addTextLog("Port 4 Faktor = " + factorPort4 + ", Offset = " + offsetPort4);
                            addTextLog("Port 5 Faktor = " + factorPort5 + ", Offset = " + offsetPort5);


                            try
                            {


                                // Results go into TOOL_VALUES_MV3: Usense into the PORT_7 slots,
                                // Uset into RESERVE_04/RESERVE_02 and Uout into the VOLTAGE_OUT
                                // slots, followed by the five port pairs.
                                tool.getParameter("TOOL_VALUES_MV3", "PORT_7_OFFSET").numberValue = offsetSense;
                                tool.getParameter("TOOL_VALUES_MV3", "PORT_7_FACTOR").numberValue = factorSense;
                                tool.getParameter("TOOL_VALUES_MV3", "RESERVE_04").numberValue = factorSet;
                                tool.getParameter("TOOL_VALUES_MV3", "RESERVE_02").numberValue = offsetSet;
                                tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_OUT_OFFSET").numberValue = offsetOut;
                                tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_OUT_FACTOR").numberValue = factorOut;
                                tool.getParameter("TOOL_VALUES_MV3", "PORT_1_FACTOR").numberValue = factorPort1;
                                tool.getParameter("TOOL_VALUES_MV3", "PORT_1_OFFSET").numberValue = offsetPort1;
                                tool.getParameter("TOOL_VALUES_MV3", "PORT_2_FACTOR").numberValue = factorPort2;
                                tool.getParameter("TOOL_VALUES_MV3", "PORT_2_OFFSET").numberValue = offsetPort2;
                                tool.getParameter("TOOL_VALUES_MV3", "PORT_3_FACTOR").numberValue = factorPort3;
                                tool.getParameter("TOOL_VALUES_MV3", "PORT_3_OFFSET").numberValue = offsetPort3;
                                tool.getParameter("TOOL_VALUES_MV3", "PORT_4_FACTOR").numberValue = factorPort4;
                                tool.getParameter("TOOL_VALUES_MV3", "PORT_4_OFFSET").numberValue = offsetPort4;
                                tool.getParameter("TOOL_VALUES_MV3", "PORT_5_FACTOR").numberValue = factorPort5;
                                tool.getParameter("TOOL_VALUES_MV3", "PORT_5_OFFSET").numberValue = offsetPort5;
                            }
                            catch
                            {
                                // Unlike the calculation catches above, this one runs case 90
                                // right away, so the relay is cleared and Abort_Button_Click runs
                                // before the worker sees step 90.
                                addTextLog("Abgleichswerte sind zu groß oder zu klein");
                                step = 90;
                                Nex_Button_Click(null, null);
                                return;
                            }

                            //Punkt 3 Strom 0,1A
                            step = 50;
                            // Runs setup case 50 in the same call, which leaves step at 60.
                            Nex_Button_Click(null, null);

                        }
                        break;
                    // Setup for current point 1 with targets 4000 and 50; the 3 second wait comes
                    // after the write and before relay value 3 is set.
                    case 50:
                        addTextLog("-------------------------------------");
                        addTextLog("Messung 3 (Strom Punkt 1):");
                        addTextLog("-------------------------------------");
                        addTextLog("Usoll = 40V, Isoll=0,5A");
                        tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 4000;         // Mitte 45; Halbe Steigung in V / 100 *10
                        tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 50;    // Mitte 3,0; Steigung in A / 100 *10
                        ((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
                        App.mainFrame.Button_ToolWrite(null, null);
                        Thread.Sleep(3000);
                        try
                        {
                            App.relaisCardTool.externalChange = true;
                            App.relaisCardTool.setValue = 3;
                            App.relaisCardTool.externalChange = true;
                        }
                        catch { }
                        IoutCurrentP1 = 0;
                        IoutDigitsP1 = 0;
                        IsetCurrentP1 = 0;
                        helpCounter = 0;
                        // Step 60 is left for the next worker pass, so the first current read
                        // comes 10 seconds after the relay change.
                        step = 60;
                        
                        break;
                    // Same fresh-read wait and five-read recursion as step 20, summing the ampere
                    // meter and U16_OUT_CUR_MID_DIG; after the fifth read it averages, with the
                    // digits truncated as before, and runs setup case 70 directly.
                    case 60:
                        DataStruct t1 = (DataStruct)tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                        t1.state = STATE.UNKNOWN;
                        tool.environment.estimateStructs++;
                        Tool t_1 = tool;
                        try
                        {
                            ToolReadThreadProg3.waitForStructure(ref t_1, ref t1, tool.connection.timeoutSek);
                        }
                        catch { };

                        IoutCurrentP1 += App.ampermeter.measuredValue;
                        IoutDigitsP1 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_OUT_CUR_MID_DIG").numberValue;

                        IsetCurrentP1 += App.ampermeter.measuredValue;

                        if (++helpCounter < 5)
                        {
                            Nex_Button_Click(null, null);
                        }
                        else
                        {
                            IoutCurrentP1 = IoutCurrentP1 / 5;
                            IoutDigitsP1 = IoutDigitsP1 / 5;
                            IsetCurrentP1 = IsetCurrentP1 / 5;

                            addTextLog("Iout P1 = " + IoutCurrentP1.ToString("0.000") + "[A], " + IoutDigitsP1 + "[Digit]");
                            addTextLog("Iset P1 = " + IsetCurrentP1.ToString("0.000") + "[A]");

                            step = 70;
                            Nex_Button_Click(null, null);

                        }
                        break;

                    // Setup for current point 2 with targets 4000 and 300; the relay stays at
                    // value 3 from step 50, and no sleep follows the write.
                    case 70:
                        addTextLog("-------------------------------------");
                        addTextLog("Messung 4 (Strom Punkt 2):");
                        addTextLog("-------------------------------------");
                        addTextLog("Usoll = 40V, Isoll=3A");
                        tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 4000;         // Mitte 45; Halbe Steigung in V / 100 *10
                        tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 300;      // Mitte 0,5; Steigung in A / 100 *10
                        ((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
                        App.mainFrame.Button_ToolWrite(null, null);


                        IoutCurrentP2 = 0;
                        IoutDigitsP2 = 0;
                        IsetCurrentP2 = 0;
                        helpCounter = 0;
                        // Step 80 waits for the next worker pass, giving the new current target 10
                        // seconds before the first read.
                        step = 80;
                        break;

                    // Five reads as in step 60 into the P2 current sums; after the fifth it
                    // averages, derives the current factors, stores them and runs case 90.
                    case 80:
                        DataStruct t2 = (DataStruct)tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                        t2.state = STATE.UNKNOWN;
                        tool.environment.estimateStructs++;
                        Tool t_2 = tool;
                        try
                        {
                            ToolReadThreadProg3.waitForStructure(ref t_2, ref t2, tool.connection.timeoutSek);
                        }
                        catch { };

                        IoutCurrentP2 += App.ampermeter.measuredValue;
                        IoutDigitsP2 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_OUT_CUR_MID_DIG").numberValue;

                        IsetCurrentP2 += App.ampermeter.measuredValue;

                        if (++helpCounter < 5)
                        {
                            Nex_Button_Click(null, null);
                        }
                        else
                        {
                            IoutCurrentP2 = IoutCurrentP2 / 5;
                            IoutDigitsP2 = IoutDigitsP2 / 5;

                            IsetCurrentP2 = IsetCurrentP2 / 5;

                            addTextLog("Iout P2 = " + IoutCurrentP2.ToString("0.000") + "[A], " + IoutDigitsP2 + "[Digit]");
                            addTextLog("Iset P2 = " + IsetCurrentP2.ToString("0.000") + "[A]");


                            // Same two-point form as factorOut: 0,5 A at 500 digits and 3,0 A at
                            // 3000 digits give 2.5 * 100 / 2500 * 1000 = 100.
                            int factorCurOut = (int)Math.Round((IoutCurrentP2 - IoutCurrentP1) * 100 / (IoutDigitsP2 - IoutDigitsP1) * 1000);
                            // factorCurOut * IoutDigitsP2 / 1000 is integer division: 100 * 3000 /
                            // 1000 = 300, and 3,0 A * 100 = 300, so the offset is -(300 - 300) =
                            // 0.
                            int offsetCurOut = (int)Math.Round(-(factorCurOut * IoutDigitsP2 / 1000 - IoutCurrentP2 * 100));
                            // Divides 2.5 by the measured current step: 0,5 A and 3,0 A give 2.5 /
                            // 2.5 * 1000 = 1000.
                            int factorCurrentSet = (int)Math.Round((2.5 / (IsetCurrentP2 - IsetCurrentP1)) * 1000);
                            // With factor 1000 and Iset P2 at 3,0 A: (3 - 1000 * 3.0 / 1000) * 100
                            // * 3.108 = 0.
                            int offsetCurrentSet = (int)Math.Round((3 - factorCurrentSet * IsetCurrentP2 / 1000) * 100 * 3.108);

                            addTextLog("Iout: Faktor = " + factorCurOut + ", Offset = " + offsetCurOut);
                            addTextLog("Iset: Faktor = " + factorCurrentSet + ", Offset = " + offsetCurrentSet);

                            try
                            {
                                // The output-current pair goes into the CURRENT_OUT slots and the
                                // set-current pair into RESERVE_01 and RESERVE_00, the slots
                                // Start_Button_Click reset to 1000 and 0.
                                tool.getParameter("TOOL_VALUES_MV3", "CURRENT_OUT_OFFSET").numberValue = offsetCurOut;
                                tool.getParameter("TOOL_VALUES_MV3", "CURRENT_OUT_FACTOR").numberValue = factorCurOut;
                                tool.getParameter("TOOL_VALUES_MV3", "RESERVE_01").numberValue = factorCurrentSet;
                                tool.getParameter("TOOL_VALUES_MV3", "RESERVE_00").numberValue = offsetCurrentSet;
                            }
                            catch
                            {
                                addTextLog("Abgleichswerte sind zu groß oder zu klein");
                                step = 90;
                                Nex_Button_Click(null, null);
                                return;
                            }

                            //Fertig 




                            step = 90;
                            // Runs the closing case 90 in the same call; the worker then sees step
                            // 90 and ends its loop.
                            Nex_Button_Click(null, null);

                        }
                        break;
                    // Closing case: relay to 0, targets 3500 and 50 written, then
                    // Abort_Button_Click with step already at 90, so no abort message is logged.
                    case 90:

                        try
                        {
                            App.relaisCardTool.externalChange = true;
                            App.relaisCardTool.setValue = 0;
                            App.relaisCardTool.externalChange = true;
                        }
                        catch { }

                        addTextLog("-------------------------------------");
                        addTextLog("Messung 5");
                        addTextLog("-------------------------------------");
                        tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 3500;         // Mitte 45; Halbe Steigung in V / 100 *10
                        tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 50;    // Mitte 3,0; Steigung in A / 100 *10
                        ((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
                        App.mainFrame.Button_ToolWrite(null, null);
                        // Abort_Button_Click clears calibrationThreadRun and resets the buttons;
                        // the worker stops on that flag or on step > 80, whichever it checks
                        // first.
                        Abort_Button_Click(null, null);

                        break;




                }
            }
            catch { addTextLog("Unbekannter Fehler im Schritt: " + step); }
        }

        /// <summary>
        /// Ends a run from any state: it sets all three LED parameters to 0, switches the relay
        /// card to 0, restores the button states and clears calibrationThreadRun.
        /// </summary>
        private void Abort_Button_Click(object sender, RoutedEventArgs e)
        {

            addTextLog("Lade-Funktion deaktivieren");
            tool.getParameter("DIAG_SETUP_MV3", "GREEN_LED_STATE").numberValue = 0;
            tool.getParameter("DIAG_SETUP_MV3", "RED_LED_STATE").numberValue = 0;
            tool.getParameter("DIAG_SETUP_MV3", "BLUE_LED_STATE").numberValue = 0;

            addTextLog("Last abschalten");
            try
            {
                App.relaisCardTool.externalChange = true;
                App.relaisCardTool.setValue = 0;
                App.relaisCardTool.externalChange = true;
            }
            catch { }
            // A step below 90 means the sequence didn't reach its closing case, so the run is
            // logged as aborted; when called from case 90, step is already 90.
            if (step < 90)
            {
                addTextLog("Vorgang abgebrochen");
            }

            // Restores the state from before Start_Button_Click, so a new run can be started.
            StartButton.IsEnabled = true;
            NextButton.IsEnabled = false;
            AbortButton.IsEnabled = false;
            // Clearing the flag stops Calibration_Thread at its next check; a pass already running
            // or a sleep in progress completes first.
            calibrationThreadRun = false;
        }
    }
}
