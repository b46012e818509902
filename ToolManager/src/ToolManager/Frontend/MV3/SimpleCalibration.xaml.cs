/*
 * Runs the adjustment and end-of-line test of an MV3 charging board from a WPF page, combining
 * readings of an external voltmeter, ammeter and relay card with raw values the board reports in
 * TOOL_IS_VALUES_MV3. The Start button queues automaticCalibrationThread on the thread pool; it
 * finds and reads the board, measures two voltage points and two current points, computes integer
 * factor/offset pairs into TOOL_VALUES_MV3, then checks voltages, currents, ports, temperatures,
 * LEDs, fan and warning tone against the TestItem tolerances. Board writes go through
 * waitStructChanged, waits go through makePause, where an abort or a lost link ends the run, and
 * log lines reach the UI through addTextLog. Nex_Button_Click together with Calibration_Thread is
 * a second, step-numbered variant of the adjustment part. The thread's finally block switches the
 * board off, derives the total result and, when a main window exists, writes the text log and HTML
 * report; PrintButton_Click prints the same rows.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Data;
using toolmanager.Parameter;
using System.Threading;
using toolmanager.Frontend.CustomControls;
using toolmanager.Threads;
using System.Collections;
using System.Collections.ObjectModel;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Printing;


namespace toolmanager.Frontend.MV3
{
    /// <summary>
    /// Interaktionslogik für SimpleCalibration.xaml
    /// </summary>
    public partial class SimpleCalibration : UserControl
    {
        //---------------------------------------------------------------------
        // Eigenschaft PageLabel
        //---------------------------------------------------------------------
        public static readonly DependencyProperty pageLabelProperty =
            DependencyProperty.Register("pageLabel", typeof(String), typeof(SimpleCalibration), new UIPropertyMetadata("???"));
        /// <summary>
        /// CLR wrapper over pageLabelProperty; the Tool constructor sets it to a label key, while a
        /// page created only with the parameterless constructor shows the registered default "???".
        /// </summary>
        public String pageLabel
        {
            get { return (String)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }

        //---------------------------------------------------------------------
        // Member
        //---------------------------------------------------------------------
        public toolmanager.Parameter.Tool tool { get; set; }
        /// <summary>
        /// Current state of the Nex_Button_Click step machine (10, 20, 21, 30 up to 90).
        /// Calibration_Thread starts it at 10 and stops once a step leaves it above 80;
        /// automaticCalibrationThread does not read or write it.
        /// </summary>
        public int step { get; set; }
        /// <summary>
        /// Sample counter of the manual sampling steps 20, 40, 60 and 80: each call adds one
        /// reading, increments it and averages after the fifth; the setup steps 10, 30, 50 and 70
        /// reset it to 0. The automatic thread uses local loop counters of the same name instead.
        /// </summary>
        public int helpCounter { get; set; }
        // Gemessene Werte für die Spannungkalibrierung an Punkt 1
        public Double UoutVoltageP1 { get; set; }
        /// <summary>
        /// Holds the running sum of U16_OUT_VOLT_MID_DIG while sampling and the integer average
        /// afterwards; with UoutDigitsP2 it forms the divisor of the output voltage factor.
        /// </summary>
        public int    UoutDigitsP1 { get; set; }

        /// <summary>
        /// Summed from the same App.voltmeter reading as UoutVoltageP1 and UsetVoltageP1, so the
        /// three voltage fields of one point end up equal; they differ only in the board value or
        /// formula they are paired with.
        /// </summary>
        public Double UsenseVoltageP1 { get; set; }
        /// <summary>
        /// Sum, then integer average, of U16_PORT_7_DIG minus U16_PORT_8_DIG, so the sense channel
        /// is a difference of two port readings and can be negative.
        /// </summary>
        public int    UsenseDigitsP1 { get; set; }

        /// <summary>
        /// Multimeter voltage at the first point as used by the set-point factor and offset, which
        /// end up in RESERVE_04 and RESERVE_02.
        /// </summary>
        public Double UsetVoltageP1 { get; set; }
        // Gemessene Werte für die Spannungkalibrierung an Punkt 2
        public Double UoutVoltageP2 { get; set; }
        /// <summary>
        /// Second-point counterpart of UoutDigitsP1; the factor formulas divide by the difference
        /// of the two, so equal averages at both points make that divisor zero.
        /// </summary>
        public int    UoutDigitsP2 { get; set; }

        /// <summary>
        /// Multimeter voltage at the second point; besides the slope it also enters offsetUsense
        /// directly as V2 × 100.
        /// </summary>
        public Double UsenseVoltageP2 { get; set; }
        /// <summary>
        /// Second-point sense difference of ports 7 and 8 as an int average; the automatic path
        /// computes the factor from the double helpSenseP2 instead, which keeps the fraction this
        /// int drops.
        /// </summary>
        public int    UsenseDigitsP2 { get; set; }

        /// <summary>
        /// Multimeter voltage at the second point; UsetVoltageP2 minus UsetVoltageP1 is the divisor
        /// of factorUset.
        /// </summary>
        public Double UsetVoltageP2 { get; set; }

        // Gemessene Werte für die Stromkalibrierung an Punkt 1
        public Double IoutCurrentP1 { get; set; }
        /// <summary>
        /// Sum, then integer average, of U16_OUT_CUR_MID_DIG at the first current point.
        /// </summary>
        public int    IoutDigitsP1 { get; set; }

        /// <summary>
        /// Ammeter current at the first point, summed from the same reading as IoutCurrentP1; it
        /// feeds the set-point factor RESERVE_01 and offset RESERVE_00. Messung 6 later reuses
        /// IoutCurrentP1 as scratch for its own averages.
        /// </summary>
        public Double IsetCurrentP1 { get; set; }

        // Gemessene Werte für die Stromkalibrierung an Punkt 2
        public Double IoutCurrentP2 { get; set; }
        /// <summary>
        /// Second-point raw current; IoutDigitsP2 minus IoutDigitsP1 is the divisor of factorIout.
        /// </summary>
        public int    IoutDigitsP2 { get; set; }

        /// <summary>
        /// Ammeter current at the second point; IsetCurrentP2 minus IsetCurrentP1 is the divisor of
        /// factorIset.
        /// </summary>
        public Double IsetCurrentP2 { get; set; }

        // Gemessene digitale Portwerte Modus NC 0 Ohm
        public int PortDigitsPort1_P1 { get; set; }
        /// <summary>
        /// In both paths the _P1 port fields feed the port factors and the _P2 fields the port
        /// offsets. The manual path fills _P1 in step 20 (relay 0xFC) and _P2 in step 40 (relay
        /// 0x00); the automatic thread fills _P2 in Messung 1 (relay 0x00) and _P1 in Messung 2
        /// (relay 0xF8).
        /// </summary>
        public int PortDigitsPort2_P1 { get; set; }
        public int PortDigitsPort3_P1 { get; set; }
        public int PortDigitsPort4_P1 { get; set; }
        public int PortDigitsPort5_P1 { get; set; }

        // Gemessene digitale Portwerte Modus NO 100k Ohm
        public int PortDigitsPort1_P2 { get; set; }
        /// <summary>
        /// In the automatic thread these _P2 fields are filled first, in Messung 1, and logged
        /// there under the label P1.
        /// </summary>
        public int PortDigitsPort2_P2 { get; set; }
        public int PortDigitsPort3_P2 { get; set; }
        public int PortDigitsPort4_P2 { get; set; }
        public int PortDigitsPort5_P2 { get; set; }

        // Prozesszähler
        public ProgressClass progressContainer { get; set; }

        // Messwerte (Source, Sense) beim Spannungsabgleich
        public Double UoutVoltagePCB { get; set; }
        /// <summary>
        /// Sum, then scaled average, of I16_PORT_7_ANA in Messung 5; together with UoutVoltagePCB,
        /// taken from I16_OUT_VOLT_ANA, it is the board's own voltage reading compared against the
        /// multimeter.
        /// </summary>
        public Double UsenseVoltagePCB { get; set; }

        // Messwerte (Source, Sense) beim Stromabgleich
        public Double IoutCurrentPCB { get; set; }

        // Messwerte Ports 100K
        public int PortPort1_Value { get; set; }
        /// <summary>
        /// PortPortN_Value first holds the summed I16_PORT_N_ANA readings of Messung 7 or 8, then
        /// the integer average times 10, which is compared in ohms against 100000 or 100.
        /// </summary>
        public int PortPort2_Value { get; set; }
        public int PortPort3_Value { get; set; }
        public int PortPort4_Value { get; set; }
        public int PortPort5_Value { get; set; }

        // Handling des Abgleichtrhreads
        public Boolean cancelTask { get; set; }

        public TextBlock outPutTextBlock { get; set; }

        /// <summary>
        /// Ordered list of every test row; it is the ItemsSource of both grids and defines the row
        /// order of the HTML and printed reports, with totalResult as the last entry.
        /// </summary>
        public ObservableCollection<TestItem> testList { get; set; }
        /// <summary>
        /// Loop flag of Calibration_Thread, set true when its loop starts and false once step
        /// passes 80.
        /// </summary>
        public Boolean calibrationThreadRun { get; set; }
        /// <summary>
        /// Same TestItem objects as testList, keyed by TestItem.key. The thread builds keys such as
        /// "testVoltage.set." + 500 at run time, so every such key must exist here; a missing key
        /// makes the indexer return null and the following member access throw.
        /// </summary>
        public Hashtable testItems { get; set; }


        /// <summary>
        /// Only builds the XAML tree; tool, testList, testItems and progressContainer stay null, so
        /// starting a run and writing reports depend on the Tool constructor having run.
        /// </summary>
        public SimpleCalibration()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Prepares the page for one board: stores the tool, creates every test row with its
        /// settings, binds both grids to the rows and indexes them by key.
        /// </summary>
        public SimpleCalibration(toolmanager.Parameter.Tool tool)
            : this()
        {
            // 0 matches no case in Nex_Button_Click, so a click before the step machine is started
            // does nothing.
            step = 0;
            this.tool = tool;
            this.pageLabel = "Adjustment_Label_1";
            this.MeasureToolsTabItem.Content = new MeausreTools(null);
            this.testList = new ObservableCollection<TestItem>();
            // The adjustment row has no readSettings call, unlike every row after it; the thread
            // sets its result directly, NOK at the start of the adjustment and OK once all factors
            // are stored.
            this.testList.Add(new TestItem { testDescription = "Parameter ermittelt", key = "adjustment.completed" });

            // readSettings is chained and its return value is what gets added, so it returns the
            // TestItem. Keys end in the target in hundredths of a volt, 500 for 5 V, which is
            // exactly the testVoltage value the Messung 5 loop appends.
            this.testList.Add(new TestItem { testDescription = "Uset   bei 5V", key = "testVoltage.set.500" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Usense bei 5V", key = "testVoltage.sense.500" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Uout   bei 5V", key = "testVoltage.out.500" }.readSettings());

            // Each voltage step has three rows: set compares the multimeter with the target, sense
            // and out compare the board's readings with the multimeter.
            this.testList.Add(new TestItem { testDescription = "Uset   bei 10V", key = "testVoltage.set.1000" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Usense bei 10V", key = "testVoltage.sense.1000" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Uout   bei 10V", key = "testVoltage.out.1000" }.readSettings());

            this.testList.Add(new TestItem { testDescription = "Uset   bei 15V", key = "testVoltage.set.1500" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Usense bei 15V", key = "testVoltage.sense.1500" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Uout   bei 15V", key = "testVoltage.out.1500" }.readSettings());

            this.testList.Add(new TestItem { testDescription = "Uset   bei 20V", key = "testVoltage.set.2000" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Usense bei 20V", key = "testVoltage.sense.2000" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Uout   bei 20V", key = "testVoltage.out.2000" }.readSettings());

            this.testList.Add(new TestItem { testDescription = "Uset   bei 25V", key = "testVoltage.set.2500" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Usense bei 25V", key = "testVoltage.sense.2500" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Uout   bei 25V", key = "testVoltage.out.2500" }.readSettings());

            this.testList.Add(new TestItem { testDescription = "Uset   bei 30V", key = "testVoltage.set.3000" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Usense bei 30V", key = "testVoltage.sense.3000" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Uout   bei 30V", key = "testVoltage.out.3000" }.readSettings());

            this.testList.Add(new TestItem { testDescription = "Uset   bei 35V", key = "testVoltage.set.3500" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Usense bei 35V", key = "testVoltage.sense.3500" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Uout   bei 35V", key = "testVoltage.out.3500" }.readSettings());

            this.testList.Add(new TestItem { testDescription = "Uset   bei 40V", key = "testVoltage.set.4000" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Usense bei 40V", key = "testVoltage.sense.4000" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Uout   bei 40V", key = "testVoltage.out.4000" }.readSettings());

            this.testList.Add(new TestItem { testDescription = "Uset   bei 45V", key = "testVoltage.set.4500" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Usense bei 45V", key = "testVoltage.sense.4500" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Uout   bei 45V", key = "testVoltage.out.4500" }.readSettings());

            // Current keys use hundredths of an ampere, 50 for 0.5 A, matching the testCurrent
            // steps of Messung 6.
            this.testList.Add(new TestItem { testDescription = "Iset   bei 0,5A", key = "testCurrent.set.50" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Iout   bei 0,5A", key = "testCurrent.out.50" }.readSettings());

            this.testList.Add(new TestItem { testDescription = "Iset   bei 1,0A", key = "testCurrent.set.100" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Iout   bei 1,0A", key = "testCurrent.out.100" }.readSettings());

            this.testList.Add(new TestItem { testDescription = "Iset   bei 1,5A", key = "testCurrent.set.150" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Iout   bei 1,5A", key = "testCurrent.out.150" }.readSettings());

            this.testList.Add(new TestItem { testDescription = "Iset   bei 2,0A", key = "testCurrent.set.200" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Iout   bei 2,0A", key = "testCurrent.out.200" }.readSettings());

            this.testList.Add(new TestItem { testDescription = "Iset   bei 2,5A", key = "testCurrent.set.250" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Iout   bei 2,5A", key = "testCurrent.out.250" }.readSettings());

            this.testList.Add(new TestItem { testDescription = "Iset   bei 3,0A", key = "testCurrent.set.300" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Iout   bei 3,0A", key = "testCurrent.out.300" }.readSettings());

            // Charge temperature rows: the absolute value after the current sweep and its rise
            // since the reading taken before the sweep.
            this.testList.Add(new TestItem { testDescription = "Ladetemperatur T°", key = "testChargeTemp.value" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Ladetemperatur ∆T", key = "testChargeTemp.delta" }.readSettings());

            // Port rows checked in the relay state logged as 100K (Messung 7) and in the one
            // logged as 100 Ω (Messung 8).
            this.testList.Add(new TestItem { testDescription = "Port1 100K", key = "testPort1.100K" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port2 100K", key = "testPort2.100K" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port3 100K", key = "testPort3.100K" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port4 100K", key = "testPort4.100K" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port5 100K", key = "testPort5.100K" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port1 100Ω", key = "testPort1.100" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port2 100Ω", key = "testPort2.100" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port3 100Ω", key = "testPort3.100" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port4 100Ω", key = "testPort4.100" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port5 100Ω", key = "testPort5.100" }.readSettings());

            // Discharge current and temperature rows, then the operator-confirmed rows for LEDs,
            // fan and warning tone, whose result comes from a yes/no dialog instead of checkValue.
            this.testList.Add(new TestItem { testDescription = "Entladestrom", key = "testDischargeCurrent" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Entladetemperatur T°", key = "testDischargeTemp.value" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Entladetemperatur ∆T", key = "testDischargeTemp.delta" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "rote LED", key = "testLEDS.red" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "grüne LED", key = "testLEDS.green" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "blaue LED", key = "testLEDS.blue" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Lüfter", key = "testFan" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Warnton", key = "warnSound" }.readSettings());

            // Factor/offset rows: after adjustment the thread copies each board parameter's
            // realValue here and calls checkValue on every key whose second dot-separated part is
            // Fakt or Offs.
            this.testList.Add(new TestItem { testDescription = "Ulogic Fakt", key = "Ulogic.Fakt" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Ulogic Offs", key = "Ulogic.Offs" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "U15V Fakt", key = "U15V.Fakt" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "U15V Offs", key = "U15V.Offs" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "UBat Fakt", key = "UBat.Fakt" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "UBat Offs", key = "UBat.Offs" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Uout Fakt", key = "Uout.Fakt" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Uout Offs", key = "Uout.Offs" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Uout set Fakt", key = "Uoutset.Fakt" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Uout set Offs", key = "Uoutset.Offs" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Iout Fakt", key = "Iout.Fakt" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Iout Offs", key = "Iout.Offs" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "IFan Fakt", key = "IFan.Fakt" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "IFan Offs", key = "IFan.Offs" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Iout set Fakt", key = "Ioutset.Fakt" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Iout set Offs", key = "Ioutset.Offs" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "TCharge Fakt", key = "TCharge.Fakt" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "TCharge Offs", key = "TCharge.Offs" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "TDischa Fakt", key = "TDischa.Fakt" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "TDischa Offs", key = "TDischa.Offs" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port 1 Fakt", key = "Port1.Fakt" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port 1 Offs", key = "Port1.Offs" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port 2 Fakt", key = "Port2.Fakt" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port 2 Offs", key = "Port2.Offs" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port 3 Fakt", key = "Port3.Fakt" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port 3 Offs", key = "Port3.Offs" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port 4 Fakt", key = "Port4.Fakt" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port 4 Offs", key = "Port4.Offs" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port 5 Fakt", key = "Port5.Fakt" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port 5 Offs", key = "Port5.Offs" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port 6 Fakt", key = "Port6.Fakt" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port 6 Offs", key = "Port6.Offs" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port 7 Fakt", key = "Port7.Fakt" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port 7 Offs", key = "Port7.Offs" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port 8 Fakt", key = "Port8.Fakt" }.readSettings());
            this.testList.Add(new TestItem { testDescription = "Port 8 Offs", key = "Port8.Offs" }.readSettings());

            // totalResult is added last; the printed report draws a separator right before it, the
            // HTML writer puts it in the table footer whatever its position, and the final
            // pass/fail check skips it by key.
            this.testList.Add(new TestItem { testDescription = "Gesamtergebnis", key = "totalResult" }.readSettings());

            // Both grids share one collection, so the rows shown in the tolerance tab and in the
            // result tab are the same objects.
            this.dataGridTolerances.ItemsSource = testList;
            this.dataGridResult.ItemsSource = testList;
            // Hashtable.Add throws on a duplicate key, so every key in testList must be unique or
            // the constructor fails here.
            this.testItems = new Hashtable();

            foreach (TestItem testI in this.testList)
            {
                this.testItems.Add(testI.key, testI);
            }
            // Created last; Start_Button_Click binds the progress bar to this instance and resets
            // it before each run.
            this.progressContainer = new ProgressClass();
        }

        /// <summary>
        /// Starts one automatic run: locks the buttons, clears log and progress, binds the progress
        /// bar and queues automaticCalibrationThread with this page as argument; the thread's final
        /// UI update re-enables the buttons.
        /// </summary>
        private void Start_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Start and Setup stay disabled for the whole run, so a second run cannot be
                // started from the button until the thread's finally block has re-enabled them.
                StartButton.IsEnabled = false;
                AbortButton.IsEnabled = true;
                SetupButton.IsEnabled = false;
                // Must be false before queuing: makePause throws as soon as it sees it true, and
                // the thread's catch uses it to log an abort instead of an error.
                cancelTask = false;
                LogText.Document.Blocks.Clear();
                this.progressContainer.resetProgress();

                // Progressbar konfigurieren
                Binding progressBinding = new Binding("progressCounter");
                // The bar's Value follows progressContainer.progressCounter, the counter the
                // worker advances with addComplete.
                progressBinding.Source = progressContainer;
                CalibrationProgressBar.SetBinding(ProgressBar.ValueProperty, progressBinding);
                CalibrationProgressBar.Visibility = Visibility.Visible;

                // Textfeld wieder schön machen
                LogText.Background = new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));
                // Everything from here runs on a thread-pool thread, which is why the thread
                // reaches UI objects only through dispatcher calls.
                System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(automaticCalibrationThread), this);
            }
            catch(Exception ex)
            {
                // Setup errors are only traced; the buttons stay in whatever state was reached
                // before the exception.
                Trace.WriteLine("Ausnahme in Start_Button_Click(...): " + ex.ToString());
            }
        }


        /// <summary>
        /// Appends a time-stamped monospace line to LogText from any thread by posting to the main
        /// window's dispatcher with BeginInvoke, so the caller never waits for the UI. Lines posted
        /// at the same priority keep their call order; with no main window, or if posting fails,
        /// the text is dropped without notice.
        /// </summary>
        public void addTextLog(string text)
        {
            try
            {
                if (App.mainWindow != null)
                {
                    App.mainWindow.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                    {
                        // The time stamp is taken when the queued action runs on the UI thread, so
                        // it can lag the call when the UI thread is busy.
                        Run run = new Run("[" + DateTime.Now.ToString("HH:mm:ss.fff") + "]:  " + text);
                        run.FontFamily = new System.Windows.Media.FontFamily("Global Monospace, Courier New");
                        this.LogText.Document.Blocks.Add(new Paragraph(run));
                        // Keeps the newest line visible; WriteLogFile later saves the whole
                        // document as the text log.
                        this.LogText.ScrollToEnd();
                    }));
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Static thread body for the step-numbered variant; its argument must be the page. After
        /// five seconds it sets step 10 and calls Nex_Button_Click on the frame's dispatcher, waits
        /// ten seconds and repeats until a call leaves step above 80. Traced: the first call ends
        /// at step 20, the following ones at 40, 60, 80 and finally 90, which ends the loop.
        /// </summary>
        public static void Calibration_Thread(object param)
        {
            SimpleCalibration calibration = (SimpleCalibration)param;
            App.mainFrame.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.DataBind, new System.Action(() =>
            {
                calibration.addTextLog("5 Sek. warten...");
            }));
            Thread.Sleep(5000);
            calibration.step = 10;
            calibration.calibrationThreadRun = true;
            while (calibration.calibrationThreadRun)
            {
                App.mainFrame.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.DataBind, new System.Action(() =>
                {
                    // Each step runs on the dispatcher thread of App.mainFrame and Invoke waits
                    // for it, so the step's Thread.Sleep calls happen there while this thread only
                    // paces the steps.
                    calibration.Nex_Button_Click(null, null);
                }));
                // Only step 90 is above 80; it is reached after case 80 finishes or when an error
                // path in case 40 or 80 sets it, and both end the loop. An exception caught by
                // Nex_Button_Click's outer handler leaves step as it was, so that step is run
                // again after the next wait.
                if (calibration.step > 80)
                {
                    calibration.calibrationThreadRun = false;
                }
                else
                {
                    App.mainFrame.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.DataBind, new System.Action(() =>
                    {
                        calibration.addTextLog("10 Sek. warten... Step:" + calibration.step);
                    }));
                    // A step that writes new targets returns at once; the sampling step that
                    // follows runs only after this ten-second wait.
                    Thread.Sleep(10000);
                }
            }
            App.mainFrame.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.DataBind, new System.Action(() =>
            {
                calibration.addTextLog("Kalibrierung beendet");
            }));
        }

        /// <summary>
        /// Step machine of the manual adjustment, driven by a button or by Calibration_Thread.
        /// Setup steps 10, 30, 50 and 70 write targets and relay state and return; sampling steps
        /// 20, 40, 60 and 80 add one reading per call and call themselves until five are taken,
        /// then average and, in 40 and 80, compute and store factors before chaining into the next
        /// setup step. Step 90 clears the relays, sets 35 V / 0.5 A and calls Abort_Button_Click.
        /// </summary>
        private void Nex_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Values without a case, such as the initial 0, fall through the switch and do
                // nothing.
                switch (this.step)
                {
                // -------------------------------------------------------------------
                case 10:
                    {
                        // -------------------------------------------------------------------
                        this.addTextLog("-------------------------------------");
                        this.addTextLog("Messung 1 (Leerlaufspannung Punkt 1):");
                        this.addTextLog("-------------------------------------");
                        this.addTextLog("Usoll = 5V, Isoll=3A");
                        this.addTextLog("100mA aus");
                        // Targets are in hundredths: 500 is the logged 5 V and 300 the logged 3 A.
                        this.tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 500;
                        this.tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 300;
                        this.tool.getParameter("DIAG_SETUP_MV3", "PARAM_15").numberValue = 0;
                        this.addTextLog("100K Widerstände");
                        try
                        {
                            // externalChange is set before and after the relay value; any
                            // relay-card exception is swallowed, so the step continues without
                            // switching.
                            App.relaisCardTool.externalChange = true;
                            App.relaisCardTool.setValue = 0xFC;
                            App.relaisCardTool.externalChange = true;
                        }
                        catch
                        {
                        }
                        ((DataStruct)this.tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
                        // Marking DIAG_SETUP_MV3 as CHANGED and calling Button_ToolWrite writes
                        // it; this manual path goes through the main frame instead of
                        // waitStructChanged and paces itself with fixed sleeps.
                        App.mainFrame.Button_ToolWrite(null, null);
                        Thread.Sleep(1000);
                        // Discharge is switched on for one second and off again, with three
                        // seconds after the last write before sampling starts.
                        this.addTextLog("Entladen an");
                        this.tool.getParameter("DIAG_SETUP_MV3", "DISCHARGE_STATE").numberValue = 1;
                        ((DataStruct)this.tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
                        App.mainFrame.Button_ToolWrite(null, null);
                        Thread.Sleep(1000);
                        this.addTextLog("Entladen aus");
                        this.tool.getParameter("DIAG_SETUP_MV3", "DISCHARGE_STATE").numberValue = 0;
                        ((DataStruct)this.tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
                        App.mainFrame.Button_ToolWrite(null, null);
                        Thread.Sleep(3000);
                        // The sums and the sample counter are zeroed here because step 20 only
                        // adds; a value left from an earlier run would enter the average.
                        this.helpCounter = 0;
                        this.UoutVoltageP1 = 0;
                        this.UoutDigitsP1 = 0;
                        this.UsenseVoltageP1 = 0;
                        this.UsenseDigitsP1 = 0;
                        this.UsetVoltageP1 = 0;
                        this.PortDigitsPort1_P1 = 0;
                        this.PortDigitsPort2_P1 = 0;
                        this.PortDigitsPort3_P1 = 0;
                        this.PortDigitsPort4_P1 = 0;
                        this.PortDigitsPort5_P1 = 0;
                        // Step 21 runs inline as a sub-step that pulses PARAM_15; control then
                        // returns here and the real next step, 20, is set.
                        this.step = 21;
                        this.Nex_Button_Click(null,null);

                        // After this call the caller sees step 20, so the next call starts
                        // sampling.
                        this.step = 20;
                        break;
                    }// ende case 10
                // -------------------------------------------------------------------
                case 21:
                    {
                        // PARAM_15 is held at 1 for one second and then set back to 0, each change
                        // written with Button_ToolWrite.
                        this.tool.getParameter("DIAG_SETUP_MV3", "PARAM_15").numberValue = 1;
                        ((DataStruct)this.tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
                        App.mainFrame.Button_ToolWrite(null, null);
                        Thread.Sleep(1000);
                        this.tool.getParameter("DIAG_SETUP_MV3", "PARAM_15").numberValue = 0;
                        ((DataStruct)this.tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
                        App.mainFrame.Button_ToolWrite(null, null);
                        Thread.Sleep(1000);
                        break;
                    }
                case 20:
                    {
                        // -------------------------------------------------------------------
                        DataStruct dataStructIsValues = (DataStruct)this.tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                        dataStructIsValues.state = STATE.UNKNOWN;
                        this.tool.environment.estimateStructs++;
                        Tool tool = this.tool;
                        try
                        {
                            ToolReadThreadProg3.waitForStructure(ref tool, ref dataStructIsValues, this.tool.connection.timeoutSek);
                        }
                        catch { }
                        this.UoutVoltageP1 += App.voltmeter.measuredValue;
                        this.UoutDigitsP1  += this.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_OUT_VOLT_MID_DIG").numberValue;
                        this.UsenseVoltageP1 += App.voltmeter.measuredValue;
                        // Sense digits are port 7 minus port 8, summed as int; the average below
                        // is integer division, e.g. a sum of 22497 over 5 gives 4499.
                        this.UsenseDigitsP1  += this.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_7_DIG").numberValue - this.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_8_DIG").numberValue;
                        this.UsetVoltageP1 += App.voltmeter.measuredValue;
                        this.PortDigitsPort1_P1 += this.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_1_DIG").numberValue;
                        this.PortDigitsPort2_P1 += this.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_2_DIG").numberValue;
                        this.PortDigitsPort3_P1 += this.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_3_DIG").numberValue;
                        this.PortDigitsPort4_P1 += this.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_4_DIG").numberValue;
                        this.PortDigitsPort5_P1 += this.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_5_DIG").numberValue;
                        helpCounter++;
                        // Fewer than five samples: recurse for the next one. The recursion is at
                        // most five levels deep and each level does its own read.
                        if (helpCounter < 5)
                        {
                            this.Nex_Button_Click(null, null);
                        }
                        else
                        {
                            // Mittelwert bilden
                            this.UoutVoltageP1 /= 5;
                            // Digit averages divide int by int and drop the fraction; the voltage
                            // averages are doubles and keep it.
                            this.UoutDigitsP1  /= 5;

                            this.UsenseVoltageP1 /= 5;
                            this.UsenseDigitsP1  /= 5;

                            this.UsetVoltageP1 /= 5;

                            this.PortDigitsPort1_P1 /= 5;
                            this.PortDigitsPort2_P1 /= 5;
                            this.PortDigitsPort3_P1 /= 5;
                            this.PortDigitsPort4_P1 /= 5;
                            this.PortDigitsPort5_P1 /= 5;
                            // auf Log-Ausgeben
                            this.addTextLog("Uout P1 = " + this.UoutVoltageP1.ToString("0.000") + "[V], " + this.UoutDigitsP1 + "[Digit]");
                            this.addTextLog("Usense P1 = " + this.UsenseVoltageP1.ToString("0.000") + "[V], " + this.UsenseDigitsP1 + "[Digit]");
                            this.addTextLog("Uset P1 = " + this.UsetVoltageP1.ToString("0.000") + "[V]");
                            this.addTextLog("Port 1 P1 = " + this.PortDigitsPort1_P1 + "[Digit]");
                            this.addTextLog("Port 2 P1 = " + this.PortDigitsPort2_P1 + "[Digit]");
                            this.addTextLog("Port 3 P1 = " + this.PortDigitsPort3_P1 + "[Digit]");
                            this.addTextLog("Port 4 P1 = " + this.PortDigitsPort4_P1 + "[Digit]");
                            this.addTextLog("Port 5 P1 = " + this.PortDigitsPort5_P1 + "[Digit]");
                            // Chains straight into step 30, which writes the 45 V target and stops
                            // at step 40, so the second point is sampled only on the next call.
                            this.step = 30;
                            this.Nex_Button_Click(null, null);
                        }
                        break;
                    }
                // -------------------------------------------------------------------
                case 30:
                    {
                        // -------------------------------------------------------------------
                        this.addTextLog("-------------------------------------");
                        this.addTextLog("Messung 2 (Leerlaufspannung Punkt 2):");
                        this.addTextLog("-------------------------------------");
                        this.addTextLog("Usoll = 45V, Isoll=0,5A");
                        // 4500 and 50 are 45 V and 0.5 A in hundredths; the 40 V span between the
                        // 5 V and 45 V targets reappears as the constant 40 in factorUset.
                        this.tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 4500;
                        this.tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 50;
                        ((DataStruct)this.tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
                        App.mainFrame.Button_ToolWrite(null, null);
                        this.UoutVoltageP2 = 0;
                        this.UoutDigitsP2 = 0;
                        this.UsenseVoltageP2 = 0;
                        this.UsenseDigitsP2 = 0;
                        this.UsetVoltageP2 = 0;
                        this.helpCounter = 0;
                        this.PortDigitsPort1_P2 = 0;
                        this.PortDigitsPort2_P2 = 0;
                        this.PortDigitsPort3_P2 = 0;
                        this.PortDigitsPort4_P2 = 0;
                        this.PortDigitsPort5_P2 = 0;
                        try
                        {
                            App.relaisCardTool.externalChange = true;
                            // The second point is taken with the relay card at 0x00, the first one
                            // at 0xFC; the port factors come from the 0xFC readings and the
                            // offsets from the ones taken here.
                            App.relaisCardTool.setValue = 0x00;
                            App.relaisCardTool.externalChange = true;
                        }
                        catch
                        {
                        }
                        // No chaining: sampling at 45 V starts with the next call.
                        this.step = 40;
                        break;
                    }// ende case
                // -------------------------------------------------------------------
                case 40:
                    {
                        // -------------------------------------------------------------------
                        DataStruct dataStructIsValues = (DataStruct)this.tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                        dataStructIsValues.state = STATE.UNKNOWN;
                        this.tool.environment.estimateStructs++;
                        Tool tool = this.tool;
                        try
                        {
                            ToolReadThreadProg3.waitForStructure(ref tool, ref dataStructIsValues, this.tool.connection.timeoutSek);
                        }
                        catch { }

                        this.UoutVoltageP2 += App.voltmeter.measuredValue;
                        this.UoutDigitsP2 += this.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_OUT_VOLT_MID_DIG").numberValue;
                        this.UsenseVoltageP2 += App.voltmeter.measuredValue;
                        // Same port 7 minus port 8 difference as in step 20, at the second point.
                        this.UsenseDigitsP2 += this.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_7_DIG").numberValue - this.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_8_DIG").numberValue;
                        this.UsetVoltageP2 += App.voltmeter.measuredValue;
                        this.PortDigitsPort1_P2 += this.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_1_DIG").numberValue;
                        this.PortDigitsPort2_P2 += this.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_2_DIG").numberValue;
                        this.PortDigitsPort3_P2 += this.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_3_DIG").numberValue;
                        this.PortDigitsPort4_P2 += this.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_4_DIG").numberValue;
                        this.PortDigitsPort5_P2 += this.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_5_DIG").numberValue;
                        helpCounter++;
                        // Recurses until five second-point samples are summed, as in step 20.
                        if (helpCounter < 5)
                        {
                            this.Nex_Button_Click(null, null);
                        }
                        else
                        {
                            // Mittelwert bilden
                            this.UoutVoltageP2 /= 5;
                            // Integer averages of the digit sums; the voltage averages stay
                            // double.
                            this.UoutDigitsP2  /= 5;

                            this.UsenseVoltageP2 /= 5;
                            this.UsenseDigitsP2  /= 5;

                            this.UsetVoltageP2   /= 5;

                            this.PortDigitsPort1_P2 /= 5;
                            this.PortDigitsPort2_P2 /= 5;
                            this.PortDigitsPort3_P2 /= 5;
                            this.PortDigitsPort4_P2 /= 5;
                            this.PortDigitsPort5_P2 /= 5;
                            // auf Log-Ausgeben
                            this.addTextLog("Uout P2 = " + this.UoutVoltageP2.ToString("0.000") + "[V], " + this.UoutDigitsP2 + "[Digit]");
                            this.addTextLog("Usense P2 = " + this.UsenseVoltageP2.ToString("0.000") + "[V], " + this.UsenseDigitsP2 + "[Digit]");
                            this.addTextLog("Uset P2 = " + this.UsetVoltageP2.ToString("0.000") + "[V]");

                            // Werte zur berechnung prüfen
                            int factorUout;
                            int offsetUout;
                            int factorUsense;
                            int offsetUsense;

                            int factorUset;
                            int offsetUset;

                            // Berechnung der K/A-Werte zur Spannungsausgabe
                            try
                            {
                                // Factor = (ΔV × 100 / Δdigits) × 1000. Example: 5.000 V at 1000
                                // digits and 45.000 V at 9000 digits give 40 × 100 / 8000 × 1000 =
                                // 500. The division is double, so equal digit averages give an
                                // infinite or NaN quotient instead of an exception.
                                factorUout = (int)System.Math.Round((this.UoutVoltageP2 - this.UoutVoltageP1) * 100  / (this.UoutDigitsP2 - this.UoutDigitsP1) * 1000);
                                // Offset in digits = (V2 × 100000 − 500) / factor − D2. With the
                                // example above, (4 500 000 − 500) / 500 − 9000 = 8999 − 9000 =
                                // −1.
                                offsetUout = (int)System.Math.Round(((this.UoutVoltageP2 * 100*1000 - 500) / factorUout) - this.UoutDigitsP2);

                                // Same slope formula for the sense channel, using the averaged
                                // port 7 minus port 8 digits.
                                factorUsense = (int)System.Math.Round((this.UsenseVoltageP2 - this.UsenseVoltageP1) * 100 / (this.UsenseDigitsP2 - this.UsenseDigitsP1) * 1000);
                                // UsenseDigitsP2 × factorUsense / 1000 is int arithmetic and
                                // truncates before it is subtracted from V2 × 100; e.g. 9000 × 500
                                // / 1000 = 4500 against 45.000 V × 100 = 4500 gives offset 0.
                                offsetUsense = (int)System.Math.Round((this.UsenseVoltageP2 * 100 - (this.UsenseDigitsP2 * factorUsense / 1000) ));

                                // 40 is the set-point span from 5 V to 45 V, so a measured span of
                                // exactly 40 V gives 1000; e.g. 5.000 V to 44.800 V gives 40 /
                                // 39.8 × 1000 ≈ 1005.03, rounded to 1005.
                                factorUset   = (int)System.Math.Round((40 / (this.UsetVoltageP2 - this.UsetVoltageP1)) * 1000);
                                // Continuing the example: (45 − 1005 × 44.8 / 1000) × 100 × 0.5175
                                // = −0.024 × 51.75 ≈ −1.24, rounded to −1; a factor of 1000 with
                                // 45.000 V gives 0.
                                offsetUset   = (int)System.Math.Round(((45 - (factorUset * this.UsetVoltageP2 / 1000)) * 100 * 0.51750));
                            }
                            catch
                            {
                                this.addTextLog("Fehler in der Berechnung der Uout..UsetOffset");
                                // Step 90 is set but not run here; Calibration_Thread sees a step
                                // above 80 and stops its loop.
                                this.step = 90;
                                return;
                            }

                            // Berechnung der K/A-Werte der Signalkanäle

                            int factorPort1;
                            int offsetPort1;
                            int factorPort2;
                            int offsetPort2;
                            int factorPort3;
                            int offsetPort3;
                            int factorPort4;
                            int offsetPort4;
                            int factorPort5;
                            int offsetPort5;

                            // Port factors scale the first-point port digits by 1.1098; port
                            // offsets are taken from the second-point digits.
                            try
                            {
                                // geteilt durch: 500/450
                                factorPort1 = (int)System.Math.Round(1.1098 * PortDigitsPort1_P1);
                                // Example: 900 digits give round(998.82) = 999.
                                factorPort2 = (int)System.Math.Round(1.1098 * PortDigitsPort2_P1);
                                factorPort3 = (int)System.Math.Round(1.1098 * PortDigitsPort3_P1);
                                factorPort4 = (int)System.Math.Round(1.1098 * PortDigitsPort4_P1);
                                factorPort5 = (int)System.Math.Round(1.1098 * PortDigitsPort5_P1);

                                // A zero factor is replaced by 1 so the offset divisions below
                                // never divide by zero.
                                factorPort1 = (factorPort1 == 0) ? 1 : factorPort1;
                                factorPort2 = (factorPort2 == 0) ? 1 : factorPort2;
                                factorPort3 = (factorPort3 == 0) ? 1 : factorPort3;
                                factorPort4 = (factorPort4 == 0) ? 1 : factorPort4;
                                factorPort5 = (factorPort5 == 0) ? 1 : factorPort5;

                                // 10000 × digits / factor is int division, truncated before 100.0
                                // is subtracted; e.g. 10 digits with factor 999 give 100000 / 999
                                // = 100, offset 0.
                                offsetPort1 = (int)System.Math.Round(10000 * PortDigitsPort1_P2 / factorPort1 - 100.0);
                                offsetPort2 = (int)System.Math.Round(10000 * PortDigitsPort2_P2 / factorPort2 - 100.0);
                                offsetPort3 = (int)System.Math.Round(10000 * PortDigitsPort3_P2 / factorPort3 - 100.0);
                                offsetPort4 = 0;
                                offsetPort5 = 0;
                                if (factorPort4 != 0)
                                {
                                    offsetPort4 = (int)System.Math.Round(10000 * PortDigitsPort4_P2 / factorPort4 - 100.0);
                                }
                                if (factorPort5 != 0)
                                {
                                    offsetPort5 = (int)System.Math.Round(10000 * PortDigitsPort5_P2 / factorPort5 - 100.0);
                                }
                            }
                            catch
                            {
                                this.addTextLog("Fehler in der Berechnung der factorPort1..offsetPort4");
                                this.step = 90;
                                return;
                            }
                            // The computed values are logged before they are written, so a failed
                            // write below still leaves them in the log.
                            this.addTextLog("Uout: Faktor = " + factorUout + ", Offset = " + offsetUout);
                            this.addTextLog("Usense: Faktor = " + factorUsense + ", Offset = " + offsetUsense);
                            this.addTextLog("Uset: Faktor = " + factorUset + ", Offset = " + offsetUset);
                            this.addTextLog("Port 1 P2 = " + this.PortDigitsPort1_P2 + "[Digit]");
                            this.addTextLog("Port 2 P2 = " + this.PortDigitsPort2_P2 + "[Digit]");
                            this.addTextLog("Port 3 P2 = " + this.PortDigitsPort3_P2 + "[Digit]");
                            this.addTextLog("Port 4 P2 = " + this.PortDigitsPort4_P2 + "[Digit]");
                            this.addTextLog("Port 5 P2 = " + this.PortDigitsPort5_P2 + "[Digit]");
                            this.addTextLog("Port 1 Faktor = " + factorPort1 + ", Offset = " + offsetPort1);
                            this.addTextLog("Port 2 Faktor = " + factorPort2 + ", Offset = " + offsetPort2);
                            this.addTextLog("Port 3 Faktor = " + factorPort3 + ", Offset = " + offsetPort3);
                            this.addTextLog("Port 4 Faktor = " + factorPort4 + ", Offset = " + offsetPort4);
                            this.addTextLog("Port 5 Faktor = " + factorPort5 + ", Offset = " + offsetPort5);
                            // Any exception from these numberValue assignments is reported as a
                            // value out of range and ends at step 90. The sense pair goes to the
                            // PORT_7 parameters and the set-point pair to RESERVE_04 (factor) and
                            // RESERVE_02 (offset), the same two parameters the automatic thread
                            // resets to 1000 and 0 before measuring.
                            try
                            {
                                // Voltage Abgleichswert offsetSense setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "PORT_7_OFFSET").numberValue = offsetUsense;
                                // Voltage Abgleichswert factorSense setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "PORT_7_FACTOR").numberValue = factorUsense;
                                // Voltage Abgleichswert factorUset setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "RESERVE_04").numberValue = factorUset;
                                // Voltage Abgleichswert offsetUset setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "RESERVE_02").numberValue = offsetUset;
                                // Voltage Abgleichswert offsetOut setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_OUT_OFFSET").numberValue = offsetUout;
                                // Voltage Abgleichswert factorOut setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_OUT_FACTOR").numberValue = factorUout;

                                // Voltage Abgleichswert factorPort1 setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "PORT_1_FACTOR").numberValue = factorPort1;
                                // Voltage Abgleichswert offsetPort1 setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "PORT_1_OFFSET").numberValue = offsetPort1;

                                // Voltage Abgleichswert factorPort2 setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "PORT_2_FACTOR").numberValue = factorPort2;
                                // Voltage Abgleichswert offsetPort2 setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "PORT_2_OFFSET").numberValue = offsetPort2;

                                // Voltage Abgleichswert factorPort3 setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "PORT_3_FACTOR").numberValue = factorPort3;
                                // Voltage Abgleichswert offsetPort3 setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "PORT_3_OFFSET").numberValue = offsetPort3;

                                // Voltage Abgleichswert factorPort4 setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "PORT_4_FACTOR").numberValue = factorPort4;
                                // Voltage Abgleichswert offsetPort4 setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "PORT_4_OFFSET").numberValue = offsetPort4;

                                // Voltage Abgleichswert factorPort5 setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "PORT_5_FACTOR").numberValue = factorPort5;
                                // Voltage Abgleichswert offsetPort5 setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "PORT_5_OFFSET").numberValue = offsetPort5;

                            }
                            catch
                            {
                                this.addTextLog("Abgleichswerte sind zu groß oder zu klein");
                                this.step = 90;
                                return;
                            }
                            // Chains into step 50, which prepares the first current point and
                            // stops at 60.
                            this.step = 50;
                            this.Nex_Button_Click(null, null);
                        }// ende else
                        break;
                    } //ende case
                // -------------------------------------------------------------------
                case 50:
                    { // -------------------------------------------------------------------
                        this.addTextLog("-------------------------------------");
                        this.addTextLog("Messung 3 (Strom Punkt 1):");
                        this.addTextLog("-------------------------------------");
                        this.addTextLog("Usoll = 40V, Isoll=0,5A");
                        // 40 V / 0.5 A for the first current point; relay state 0x03 is set only
                        // after a three-second wait that follows the target write.
                        this.tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 4000;
                        this.tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 50;
                        ((DataStruct)this.tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
                        App.mainFrame.Button_ToolWrite(null, null);
                        //Relais an
                        Thread.Sleep(3000);
                        try
                        {
                            App.relaisCardTool.externalChange = true;
                            App.relaisCardTool.setValue = 0x03;
                            App.relaisCardTool.externalChange = true;
                        }
                        catch
                        {
                        }
                        // Current sums and the sample counter start from zero because step 60 only
                        // adds.
                        this.IoutCurrentP1 = 0;
                        this.IoutDigitsP1 = 0;
                        this.IsetCurrentP1 = 0;
                        this.helpCounter = 0;
                        this.step = 60;
                        break;
                    }// ende case
                // -------------------------------------------------------------------
                case 60:
                    { // -------------------------------------------------------------------
                        DataStruct dataStructIsValues = (DataStruct)this.tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                        dataStructIsValues.state = STATE.UNKNOWN;
                        this.tool.environment.estimateStructs++;
                        Tool tool = this.tool;
                        try
                        {
                            ToolReadThreadProg3.waitForStructure(ref tool, ref dataStructIsValues, this.tool.connection.timeoutSek);
                        }
                        catch { }
                        // Only the ammeter reading and U16_OUT_CUR_MID_DIG are sampled;
                        // IoutCurrentP1 and IsetCurrentP1 receive the same reading.
                        this.IoutCurrentP1 += App.ampermeter.measuredValue;
                        this.IoutDigitsP1 += this.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_OUT_CUR_MID_DIG").numberValue;
                        this.IsetCurrentP1 += App.ampermeter.measuredValue;
                        helpCounter++;
                        if (helpCounter < 5)
                        {
                            this.Nex_Button_Click(null, null);
                        }
                        else
                        {
                            // Integer average for the current digits, double averages for the
                            // currents.
                            this.IoutCurrentP1 /= 5;
                            this.IoutDigitsP1 /= 5;
                            this.IsetCurrentP1 /= 5;
                            this.addTextLog("Iout P1 = " + this.IoutCurrentP1.ToString("0.000") + "[A], " + this.IoutDigitsP1 + "[Digit]");
                            this.addTextLog("Iset P1 = " + this.IsetCurrentP1.ToString("0.000") + "[A]");
                            // Chains into step 70, which raises the current target and stops at
                            // 80.
                            this.step = 70;
                            this.Nex_Button_Click(null, null);
                        }
                        break;
                    }
                // -------------------------------------------------------------------
                case 70:
                    { // -------------------------------------------------------------------
                        this.addTextLog("-------------------------------------");
                        this.addTextLog("Messung 4 (Strom Punkt 2):");
                        this.addTextLog("-------------------------------------");
                        this.addTextLog("Usoll = 40V, Isoll=3A");
                        // Only the current target changes, to 3 A; the relay stays at 0x03 from
                        // step 50.
                        this.tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 4000;
                        this.tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 300;
                        ((DataStruct)this.tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
                        App.mainFrame.Button_ToolWrite(null, null);
                        this.IoutCurrentP2 = 0;
                        this.IoutDigitsP2 = 0;
                        this.IsetCurrentP2 = 0;
                        this.helpCounter = 0;
                        // Sampling at 3 A starts with the next call.
                        this.step = 80;
                        break;
                    }
                // -------------------------------------------------------------------
                case 80:
                    { // -------------------------------------------------------------------
                        DataStruct dataStructIsValues = (DataStruct)this.tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                        dataStructIsValues.state = STATE.UNKNOWN;
                        this.tool.environment.estimateStructs++;
                        Tool tool = this.tool;
                        try
                        {
                            ToolReadThreadProg3.waitForStructure(ref tool, ref dataStructIsValues, this.tool.connection.timeoutSek);
                        }
                        catch { }
                        this.IoutCurrentP2 += App.ampermeter.measuredValue;
                        this.IoutDigitsP2 += this.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_OUT_CUR_MID_DIG").numberValue;
                        this.IsetCurrentP2 += App.ampermeter.measuredValue;
                        helpCounter++;
                        // Recurses until five samples at 3 A are summed.
                        if (helpCounter < 5)
                        {
                            this.Nex_Button_Click(null, null);
                        }
                        else
                        {
                            this.IoutCurrentP2 /= 5;
                            this.IoutDigitsP2 /= 5;
                            this.IsetCurrentP2 /= 5;
                            this.addTextLog("Iout P2 = " + this.IoutCurrentP2.ToString("0.000") + "[A], " + this.IoutDigitsP2 + "[Digit]");
                            this.addTextLog("Iset P2 = " + this.IsetCurrentP2.ToString("0.000") + "[A]");
                            // Berechnung der K/A-Werte zur Stromausgabe

                            int factorIout;
                            int offsetIout;
                            int factorIset;
                            int offsetIset;

                            // Current factor with the same pattern as the voltage: (ΔI × 100 /
                            // Δdigits) × 1000. Example: 0.500 A at 500 digits and 3.000 A at 3000
                            // digits give 250 / 2500 × 1000 = 100.
                            factorIout = (int)System.Math.Round((this.IoutCurrentP2 - this.IoutCurrentP1) * 100 / (this.IoutDigitsP2 - this.IoutDigitsP1) * 1000);
                            // factorIout × IoutDigitsP2 / 1000 is int arithmetic; with the example
                            // 100 × 3000 / 1000 = 300 minus 3.000 × 100 = 300 gives offset 0.
                            offsetIout = (int)System.Math.Round(-((factorIout * this.IoutDigitsP2 / 1000) - (this.IoutCurrentP2 * 100)));
                            // 2.5 is the span between the 0.5 A and 3 A targets, so a measured
                            // span of exactly 2.5 A gives 1000.
                            factorIset = (int)System.Math.Round((2.5 / (this.IsetCurrentP2 - this.IsetCurrentP1) * 1000));
                            // Zero when factorIset × IsetCurrentP2 / 1000 is exactly 3; otherwise
                            // the residual is scaled by 100 and 3.108.
                            offsetIset = (int)System.Math.Round(((3 - (factorIset * this.IsetCurrentP2 / 1000)) * 100 * 3.108));

                            this.addTextLog("Iout: Faktor = " + factorIout + ", Offset = " + offsetIout);
                            this.addTextLog("Iset: Faktor = " + factorIset + ", Offset = " + offsetIset);

                            try
                            {
                                // Abgleichswert offsetIout setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "CURRENT_OUT_OFFSET").numberValue = offsetIout;
                                // Abgleichswert factorIout setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "CURRENT_OUT_FACTOR").numberValue = factorIout;
                                // Abgleichswert factorIset setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "RESERVE_01").numberValue = factorIset;
                                // Abgleichswert offsetIset setzten 
                                this.tool.getParameter("TOOL_VALUES_MV3", "RESERVE_00").numberValue = offsetIset;
                            }
                            catch
                            {
                                this.addTextLog("Abgleichswerte sind zu groß oder zu klein");
                                this.step = 90;
                                return;
                            }
                            // Chains into step 90, the final step.
                            this.step = 90;
                            this.Nex_Button_Click(null, null);
                        }// ende else
                        break;
                    } //ende case
                // -------------------------------------------------------------------
                case 90:
                    { // -------------------------------------------------------------------
                        // Relay card back to 0x00 before the final targets are written; failures
                        // are ignored as in the other steps.
                        try
                        {
                            App.relaisCardTool.externalChange = true;
                            App.relaisCardTool.setValue = 0x00;
                            App.relaisCardTool.externalChange = true;
                        }
                        catch
                        {
                        }
                        // -------------------------------------------------------------------
                        this.addTextLog("-------------------------------------");
                        this.addTextLog("Messung 5");
                        this.addTextLog("-------------------------------------");
                        // Leaves the board at 35 V / 0.5 A after the manual adjustment.
                        this.tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 3500;
                        this.tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 50;
                        ((DataStruct)this.tool.dataStructsHash["DIAG_SETUP_MV3"]).state = STATE.CHANGED;
                        App.mainFrame.Button_ToolWrite(null, null);
                        // Abort_Button_Click only sets cancelTask and disables the Abort button;
                        // step stays 90, which stops Calibration_Thread.
                        Abort_Button_Click(null, null);
                        break;
                    } //ende case
                }// ende switch
            }
            catch
            {
                // Exceptions are caught per call, including recursive calls, so an error in a
                // chained step is logged and control returns to the calling step; step keeps the
                // last value assigned before the failure.
                this.addTextLog("Unbekannter Fehler im Schritt: " + this.step);
            }
        }// ende function

        /// <summary>
        /// Requests cancellation. The automatic thread notices cancelTask only inside makePause, at
        /// its next one-second tick, and then throws out of the run so the finally block switches
        /// everything off; measurement loops without a pause do not check it.
        /// </summary>
        private void Abort_Button_Click(object sender, RoutedEventArgs e)
        {
            cancelTask = true;
            AbortButton.IsEnabled = false;
        }

        /// <summary>
        /// Opens the Setup page for the current board unless it reports TOOL_TYPE "BOOT". A board
        /// without a VERSION structure also gets the Setup page, because its TOOL_TYPE cannot be
        /// read; with no current board nothing happens.
        /// </summary>
        public void SetupButton_Click(object sender, RoutedEventArgs e)
        {
            if ((App.ccurrentTool != null) && (App.ccurrentTool.dataStructsHash["VERSION"] == null))
            {
                // Menu direkt zur Setup-Page verlassen
                new NavigationElement(new Setup(App.ccurrentTool));
            }
            else if ((App.ccurrentTool != null) && (App.ccurrentTool.getParameter("VERSION", "TOOL_TYPE").textValue != "BOOT"))
            {
                new NavigationElement(new Setup(App.ccurrentTool));
            }
        }





        /// <summary>
        /// Writes each test row's settings back with writeSettings, then calls saveConfiguration on
        /// App.configurationMeasTools.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {

            foreach (TestItem testItem in this.testList)
            {
                testItem.writeSettings();
            }
            App.configurationMeasTools.saveConfiguration();
        }


        /// <summary>
        /// Sends a structure to the board and waits for confirmation: it clones dataStruct, marks
        /// the clone CHANGED and as a control structure, queues it on
        /// App.ccurrentTool.controlMessages and polls the clone's state every 100 ms. The clone is
        /// a snapshot taken now, so parameters must be set before the call, and App.ccurrentTool
        /// must be the board being adjusted. Exceptions propagate to the caller.
        /// </summary>
        private void waitStructChanged(DataStruct dataStruct)
        {
            int timeoutCounter = 50;
            try
            {
                DataStruct dataStruct_Finish = dataStruct;
                DataStruct dataStruct_Work   = (DataStruct)dataStruct_Finish.Clone();

                // The original is marked SYNCRONIZED if it was CHANGED, leaving the clone as the
                // only pending copy.
                if (dataStruct_Finish.state == STATE.CHANGED)
                {
                    dataStruct_Finish.state = STATE.SYNCRONIZED;
                }
                dataStruct_Work.state = STATE.CHANGED;
                dataStruct_Work.controlStruct = true;
                App.ccurrentTool.controlMessages.Enqueue(dataStruct_Work);
                // At most 50 polls, about 5 s; on timeout the method returns normally without
                // reporting it.
                while ((dataStruct_Work.state != STATE.SYNCRONIZED) && (timeoutCounter >0))
                {
                    timeoutCounter--;
                    Thread.Sleep(100);
                }
            }
            catch (Exception)
            {
                throw;
            }
        }// ende waitStructChanged

        /// <summary>
        /// Waits the given number of seconds in one-second steps, logging the remaining time each
        /// step. After every step it throws if cancelTask is set or the board's communication
        /// thread reports a state other than RUN; this is how an abort or a lost link leaves
        /// automaticCalibrationThread. Zero or negative seconds return at once without any check.
        /// </summary>
        private void makePause(int seconds)
        {
            for (; seconds > 0; seconds--)
            {
                if (seconds == 1)
                {
                    this.addTextLog("Pause, noch 1 Sekunde warten");
                }
                else
                {
                    this.addTextLog("Pause, noch " + seconds + " Sekunden warten");
                }
                // The checks come after the sleep, so an abort takes effect up to one second late;
                // makePause(15) checks fifteen times.
                Thread.Sleep(1000);
                if (this.cancelTask)
                {
                    this.AbortButton.IsEnabled = false;
                    this.addTextLog("Vorgang durch den Benutzer abgebrochen!");
                    throw new Exception("Abgebrochen");
                }
                // A comThreadActive equal to the enum's default value is not treated as a failure;
                // only a set state other than RUN aborts.
                if (this.tool.comThreadActive != default(THREAD_STATE) && this.tool.comThreadActive != THREAD_STATE.RUN)
                {                  
                    this.addTextLog("Keine Kommunikation zur Platine, Abgleich abgebrochen!");
                    throw new Exception("Abgebrochen");
                }
            }
        }

        /// <summary>
        /// Fixed power-up sequence for the output: 10 V / 3 A, a PARAM_15 pulse, a discharge pulse
        /// during which the target drops to 5 V, and finally 5 V / 0.5 A. Each change is sent with
        /// waitStructChanged and followed by makePause, except the last write, so the sequence can
        /// abort with an exception at any pause.
        /// </summary>
        private static void enableOutput(SimpleCalibration calibration)
        {
            Tool tool = calibration.tool;
            calibration.addTextLog("Ausgang freischalten");
            calibration.addTextLog("Usoll = 10V, Isoll=3A");
            calibration.tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 1000;
            calibration.tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 300;
            calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
            // Five seconds at 10 V / 3 A before the pulses; the later waits are one second each.
            calibration.makePause(5);

            calibration.addTextLog("100mA an");
            tool.getParameter("DIAG_SETUP_MV3", "PARAM_15").numberValue = 1;
            calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
            calibration.makePause(1);
            calibration.addTextLog("100mA aus");
            tool.getParameter("DIAG_SETUP_MV3", "PARAM_15").numberValue = 0;
            calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
            calibration.makePause(1);
            calibration.addTextLog("Entladen an");
            tool.getParameter("DIAG_SETUP_MV3", "DISCHARGE_STATE").numberValue = 1;
            calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
            calibration.makePause(1);
            // The voltage drops to 5 V while discharge is still on; discharge is switched off one
            // second later.
            calibration.addTextLog("Usoll = 5V, Isoll = 3A");
            calibration.tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 500;
            calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
            calibration.makePause(1);
            calibration.addTextLog("Entladen aus");
            tool.getParameter("DIAG_SETUP_MV3", "DISCHARGE_STATE").numberValue = 0;
            calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
            calibration.makePause(1);
            calibration.addTextLog("Usoll = 5V, Isoll = 0.5A");
            // Leaves the output at 5 V / 0.5 A, the state the first measurement starts from before
            // it raises the current target.
            calibration.tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 50;
            calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
            calibration.addTextLog("Ausgang-Freischaltung beendet");
        }

        /// <summary>
        /// Moves the relay card to newState and chooses how to protect the load by comparing the
        /// low two bits with isValue. If those bits already match, only the relay is set. If they
        /// become 0, targets go to zero before switching and enableOutput runs afterwards;
        /// otherwise the relay switches at 5 V / 2 A with discharge on, and discharge is switched
        /// off again after.
        /// </summary>
        private static void switchRelais(SimpleCalibration calibration, int newState)
        {
            Tool tool = calibration.tool;
            // Examples: 0x00 to 0xF8 has low bits 00 and 00, so only the relay changes; 0xF8 to
            // 0x03 has 00 against 11 and takes the discharge branch; 0x03 to 0x00 takes the zero
            // branch.
            if ((App.relaisCardTool.isValue & 0x03) == (newState & 0x03))
            {
                calibration.addTextLog("Port-Relais umschalten");
                App.relaisCardTool.setValue = newState;
                return;
            }
            // Zero branch: output targets go to 0 V / 0 A and settle for 3 s before the relay
            // moves, then enableOutput brings the output back up from scratch.
            if ((newState & 0x03) == 0x00)
            {
                calibration.tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 0;
                calibration.tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 0;
                calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
                calibration.makePause(3);
                calibration.addTextLog("Last abschalten");
                App.relaisCardTool.setValue = newState;
                calibration.makePause(2);
                enableOutput(calibration);
                return;
            }
            // These 5 V / 2 A targets reach the board together with DISCHARGE_STATE = 1 in the
            // next waitStructChanged.
            calibration.tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 500;
            calibration.tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 200;
            calibration.addTextLog("Entladen an");
            tool.getParameter("DIAG_SETUP_MV3", "DISCHARGE_STATE").numberValue = 1;
            calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
            calibration.makePause(2);
            calibration.addTextLog("Last schalten");
            // The relay moves while discharge is on; discharge is switched off two seconds later
            // and that write ends the method without a pause.
            App.relaisCardTool.setValue = newState;
            calibration.makePause(2);
            calibration.addTextLog("Entladen aus");
            tool.getParameter("DIAG_SETUP_MV3", "DISCHARGE_STATE").numberValue = 0;
            calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
        }

        /**
         * ------------------------------------------------------------------------------------
         * Thread: Autoamtischee Kalibrierungsprogamm
         * ------------------------------------------------------------------------------------
         * --- <param name="param">Toolmanager.FRONTEND.MV3.SimpleCalibration</param>
         */
        public static void automaticCalibrationThread(object param)
        {
            // The page object carries all state of the run: the measurement fields, testItems,
            // progressContainer and cancelTask.
            SimpleCalibration calibration = (SimpleCalibration)param;
            // Stays null until an MV3 board is found; after a complete read calibration.tool is
            // set to this same object.
            Tool tool = null;
            try
            {
                // Every row is cleared and counted as one progress task first, so a run that stops
                // early leaves untouched rows with an empty result, which the final check counts
                // as NOK.
                foreach (DictionaryEntry entry in calibration.testItems)
                {
                    ((TestItem)entry.Value).deviation = "";
                    ((TestItem)entry.Value).result = "";
                    ((TestItem)entry.Value).value = 0;
                    calibration.progressContainer.addTask();
                }
                // Numbers the search and read log lines.
                int stepCounter = 1;
                // Ladeplatine suchen
                calibration.addTextLog((stepCounter++) + ". Ladeplatine suchen... ");
                List<toolmanager.Parameter.Tool> tools = null;
                // Without a main window no search happens, tools stays null and the run stops with
                // "nichts gefunden".
                if (App.mainWindow != null)
                {
                    // Ladeplatien suchen aber aus dem GTUI-Thread werfen
                    tools = (List<toolmanager.Parameter.Tool>)App.mainWindow.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new Func<List<toolmanager.Parameter.Tool>>(() =>
                    {
                        return toolmanager.Parameter.Tool.searchTools(App.mainFrame);
                    }));
                }
                if ((tools != null) && (tools.Count != 0))
                {
                    // The first tool of type MV3 is taken; any others in the list are ignored.
                    foreach (toolmanager.Parameter.Tool tool1 in tools)
                    {
                        if (tool1.toolType == TOOL_TYPE.MV3)
                        {
                            tool = tool1;
                            break;
                        }
                    }

                    // The board is read only when an MV3 with a VERSION structure was found;
                    // otherwise this block is skipped.
                    if ((tool != null) && tool.dataStructsHash["VERSION"] != null)
                    {
                        calibration.addTextLog("gefunden SN:" + tool.getParameter("VERSION", "HEADER_TOOL_SN").textValue + "\r\n");
                        // App.ccurrentTool must point at this board because waitStructChanged
                        // queues its writes on App.ccurrentTool.
                        App.ccurrentTool = tool;
                        // Status bar, button panels and serial-number display are rebound to the
                        // new board on the UI thread; Invoke waits until that is done.
                        App.mainWindow.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                        {
                            App.mainFrame.setBindingToProgressBar(tool);
                            Binding threadStateBinding = new Binding("serialThreadStateText");
                            threadStateBinding.Source = App.ccurrentTool;
                            App.mainFrame.StatusBarText.SetBinding(TextBlock.TextProperty, threadStateBinding);
                            Binding toolReadActiveBinding = new Binding("toolReadActive");
                            toolReadActiveBinding.Source = App.ccurrentTool;
                            // The button panel is disabled while toolReadActive is true, since the
                            // converter inverts it, and the file panel is enabled only once
                            // toolReadComplete is true.
                            toolReadActiveBinding.Converter = new InverseBooleanConverter();
                            App.mainFrame.AllButtonsStackPanel.SetBinding(StackPanel.IsEnabledProperty, toolReadActiveBinding);
                            Binding toolReadCompleteBinding = new Binding("toolReadComplete");
                            toolReadCompleteBinding.Source = App.ccurrentTool;
                            App.mainFrame.FileSaveStackPanel.SetBinding(StackPanel.IsEnabledProperty, toolReadCompleteBinding);
                            App.mainFrame.SerialNumber.SetBinding(TextBlock.TextProperty,
                                ((DataStruct)App.ccurrentTool.dataStructsHash["VERSION"]).
                                getGuiParameter("HEADER_TOOL_SN").
                                getBindigTextValue());
                        }));

                        calibration.addTextLog((stepCounter++) + ". Die Ladeplatine wird ausgelesen... ");
                        // ReadThread runs on another pool thread; this thread only observes it
                        // through tool.toolReadActive and tool.toolReadComplete.
                        ThreadPool.QueueUserWorkItem(new WaitCallback(ToolReadThreadProg3.ReadThread), new ThreadingHelper("", App.ccurrentTool, calibration));
                        // warten bis der Auslesevorgang beginnt, Maximale Wartenzeit: 5 s
                        int helpTimeoutCounter = 50;
                        while (tool != null && (!tool.toolReadActive))
                        {
                            if(helpTimeoutCounter > 0)
                                helpTimeoutCounter--;
                            else 
                                break;
                            Thread.Sleep(100);
                        }
                        // warten bis der Auslesevorgang beendet ist 
                        while (tool != null && tool.toolReadActive)
                        {
                            Thread.Sleep(100);
                        }
                        // The wait for the read to end has no limit. Afterwards only a complete
                        // read lets the run continue.
                        if (tool.toolReadComplete == true)
                        { 
                            calibration.addTextLog("Auslesevorgang erfolgreich beendet\r\n");
                            // From here calibration.tool and the local tool are the same object.
                            calibration.tool = tool;
                        }
                        else
                        {
                            calibration.addTextLog("Auslesevorgang abgebrochen\r\n");
                            throw new Exception("Nicht vollständig ausgelesen");
                        }
                    }
                }
                else
                {
                    calibration.addTextLog("nicht gefunden...\r\n");
                    // Goes to the outer catch, which logs the error; the finally block still runs
                    // its switch-off and report steps.
                    throw new Exception("nichts gefunden");
                }

                // One task for each of the four addComplete calls that end Messung 1, 2, 3 and the
                // stored current factors.
                calibration.progressContainer.addTask();
                calibration.progressContainer.addTask();
                calibration.progressContainer.addTask();
                calibration.progressContainer.addTask();

                // Set to NOK now and to OK only after all factors are written, so any stop before
                // that fails this row and with it totalResult.
                TestItem testItemAdjustment = (TestItem)calibration.testItems["adjustment.completed"];
                testItemAdjustment.value = 0;
                testItemAdjustment.deviation = "";
                testItemAdjustment.result = "NOK";

                // All three instruments need running reader threads; otherwise the run stops
                // before any value on the board is changed.
                if (App.voltmeter == null || App.voltmeter.threadRun == false)
                {
                    calibration.addTextLog("Fehler! Voltmeter nicht angeschloßen!");
                    // A bare exception goes to the catch, which logs a generic error unless
                    // cancelTask is set.
                    throw new Exception();
                }
                if (App.ampermeter == null || App.ampermeter.threadRun == false)
                {
                    calibration.addTextLog("Fehler! Ampermeter nicht angeschloßen!");
                    throw new Exception();
                }
                if (App.relaisCardTool == null || App.relaisCardTool.threadRun == false)
                {
                    calibration.addTextLog("Fehler! Relais-Karte nicht angeschloßen!");
                    throw new Exception();
                }

                // Datum aus dem Abgleich entfernen
                calibration.addTextLog("Abgleichdatum zurücksetzten");
                // The adjustment date field is overwritten with a fixed date and sent; the finally
                // block writes today's date only when every row passed, so a failed or aborted run
                // leaves no current date on the board.
                calibration.tool.getParameter("TOOL_TEXT_VALUES_MV3", "SN_ITEM_1").textValue = "01.01.1970";
                calibration.waitStructChanged((DataStruct)tool.dataStructsHash["TOOL_TEXT_VALUES_MV3"]);


                // LED-Status, Fan-Status zurücksetzten
                calibration.tool.getParameter("DIAG_SETUP_MV3", "LT_STATE").numberValue = 1;
                calibration.tool.getParameter("DIAG_SETUP_MV3", "CHARGE_STATE").numberValue = 1;
                calibration.tool.getParameter("DIAG_SETUP_MV3", "DISCHARGE_STATE").numberValue = 0;
                calibration.tool.getParameter("DIAG_SETUP_MV3", "SETUP_STATE").numberValue = 1;
                calibration.tool.getParameter("DIAG_SETUP_MV3", "OPTO_5V_STATE").numberValue = 1;
                calibration.tool.getParameter("DIAG_SETUP_MV3", "ADC_CS_STATE").numberValue = 1;
                calibration.tool.getParameter("DIAG_SETUP_MV3", "PSU_STATE").numberValue = 1;
                calibration.tool.getParameter("DIAG_SETUP_MV3", "FAN_STATE").numberValue = 0;
                calibration.tool.getParameter("DIAG_SETUP_MV3", "GREEN_LED_STATE").numberValue = 0;
                calibration.tool.getParameter("DIAG_SETUP_MV3", "RED_LED_STATE").numberValue = 0;
                calibration.tool.getParameter("DIAG_SETUP_MV3", "BLUE_LED_STATE").numberValue = 0;

                calibration.waitStructChanged((DataStruct)tool.dataStructsHash["TOOL_VALUES_MV3"]);
                // Abgleichswerte auf Grundwerte setzen
                calibration.tool.getParameter("TOOL_VALUES_MV3", "RESERVE_01").numberValue = 1000;
                calibration.tool.getParameter("TOOL_VALUES_MV3", "RESERVE_00").numberValue = 0;

                calibration.tool.getParameter("TOOL_VALUES_MV3", "RESERVE_04").numberValue = 1000;
                calibration.tool.getParameter("TOOL_VALUES_MV3", "RESERVE_02").numberValue = 0;

                // Sends the default set-point values to the board before the measurements run.
                calibration.waitStructChanged((DataStruct)tool.dataStructsHash["TOOL_VALUES_MV3"]);

                // Werte, den Speicher der Platine korrekt setzen
                calibration.addTextLog("Werte initialisieren");
                // Starts from relay state 0x00; if the card is already there switchRelais only
                // rewrites the relay, otherwise its zero branch also runs enableOutput, so the
                // power-up sequence runs once or twice.
                switchRelais(calibration, 0x00);
                enableOutput(calibration);

                calibration.addTextLog("------------------------------------------------------------------");
                calibration.addTextLog("Messung 1: Leerlaufspannung am Punkt 1, 100Ohm Wiederstände an den Ports");
                calibration.addTextLog("------------------------------------------------------------------");
                calibration.addTextLog("Usoll = 5V, Isoll=3A");
                // 5 V / 3 A for the first voltage point, followed by a 15-second pause before
                // sampling.
                tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 500;
                tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 300;
                calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
                calibration.makePause(15);
                {
                    // helpSense and helpSenseP2 keep the sense digit averages as doubles; the
                    // sense factor below uses them instead of the int fields, which drop the
                    // fraction.
                    Double helpSense = 0;
                    Double helpSenseP2 = 0;
                    // Mehrfach messen
                    calibration.UoutVoltageP1 = 0;
                    calibration.UoutDigitsP1 = 0;

                    calibration.UsenseVoltageP1 = 0;
                    calibration.UsenseDigitsP1 = 0;

                    calibration.UsetVoltageP1 = 0;

                    // In this path the first measurement fills the _P2 port fields; they are
                    // logged as P1 and feed the port offsets.
                    calibration.PortDigitsPort1_P2 = 0;
                    calibration.PortDigitsPort2_P2 = 0;
                    calibration.PortDigitsPort3_P2 = 0;
                    calibration.PortDigitsPort4_P2 = 0;
                    calibration.PortDigitsPort5_P2 = 0;
                    // 50 samples here against five in the manual path; each waits for a fresh
                    // TOOL_IS_VALUES_MV3 with errors ignored.
                    for (int helpCounter = 0; helpCounter < 50; helpCounter++)
                    {
                        calibration.addTextLog("Werte erfassen, Druchgang Nr. " + (helpCounter + 1));
                        DataStruct dataStructIsValues = (DataStruct)tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                        dataStructIsValues.state = STATE.UNKNOWN;
                        tool.environment.estimateStructs++;
                        try
                        {
                            ToolReadThreadProg3.waitForStructure(ref tool, ref dataStructIsValues, tool.connection.timeoutSek);
                        }
                        catch{}
                        // Uout, Usense and Uset all receive the same voltmeter reading, so their
                        // averages are identical.
                        calibration.UoutVoltageP1 += App.voltmeter.measuredValue;
                        calibration.UoutDigitsP1  += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_OUT_VOLT_MID_DIG").numberValue;
                        calibration.UsenseVoltageP1 += App.voltmeter.measuredValue;
                        helpSense += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_7_DIG").numberValue - tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_8_DIG").numberValue;
                        calibration.UsenseDigitsP1 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_7_DIG").numberValue - tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_8_DIG").numberValue;
                        calibration.UsetVoltageP1 += App.voltmeter.measuredValue;
                        calibration.PortDigitsPort1_P2 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_1_DIG").numberValue;
                        calibration.PortDigitsPort2_P2 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_2_DIG").numberValue;
                        calibration.PortDigitsPort3_P2 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_3_DIG").numberValue;
                        calibration.PortDigitsPort4_P2 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_4_DIG").numberValue;
                        calibration.PortDigitsPort5_P2 += tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_5_DIG").numberValue;
                    }
                    // Mittelwert bilden
                    calibration.UoutVoltageP1 /= 50;
                    // Int averages truncate, e.g. a digit sum of 49 999 over 50 gives 999.
                    calibration.UoutDigitsP1  /= 50;
                    
                    calibration.UsenseVoltageP1 /= 50;
                    calibration.UsenseDigitsP1  /= 50;
                    helpSense /= 50;

                    calibration.UsetVoltageP1 /= 50;

                    calibration.PortDigitsPort1_P2 /= 50;
                    calibration.PortDigitsPort2_P2 /= 50;
                    calibration.PortDigitsPort3_P2 /= 50;
                    calibration.PortDigitsPort4_P2 /= 50;
                    calibration.PortDigitsPort5_P2 /= 50;
                    // auf Log-Ausgeben
                    calibration.addTextLog("Uout P1 = " + calibration.UoutVoltageP1.ToString("0.000") + "[V], " + +calibration.UoutDigitsP1 + "[Digit]");
                    calibration.addTextLog("Usense P1 = " + calibration.UsenseVoltageP1.ToString("0.000") + "[V], " + calibration.UsenseDigitsP1 + "[Digit] " + helpSense + "[Digit]");
                    calibration.addTextLog("Uset P1 = " + calibration.UsetVoltageP1.ToString("0.000") + "[V]");
                    calibration.addTextLog("Port 1 P1 = " + calibration.PortDigitsPort1_P2 + "[Digit]");
                    calibration.addTextLog("Port 2 P1 = " + calibration.PortDigitsPort2_P2 + "[Digit]");
                    calibration.addTextLog("Port 3 P1 = " + calibration.PortDigitsPort3_P2 + "[Digit]");
                    calibration.addTextLog("Port 4 P1 = " + calibration.PortDigitsPort4_P2 + "[Digit]");
                    calibration.addTextLog("Port 5 P1 = " + calibration.PortDigitsPort5_P2 + "[Digit]");
                    // Completes the first of the four tasks added after the read.
                    calibration.progressContainer.addComplete();

                    calibration.addTextLog("------------------------------------------------------------------");
                    calibration.addTextLog("Messung 2: Leerlaufspannung Punkt 2, 100K Wiederstände an den Ports");
                    calibration.addTextLog("------------------------------------------------------------------");
                    calibration.addTextLog("Usoll = 35V, Isoll=3A");
                    // 35 V / 3 A for the second point is sent first; switchRelais to 0xF8 then
                    // takes the relay-only branch, because the low bits are 0 both before and
                    // after.
                    calibration.tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 3500;
                    calibration.tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 300;
                    calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
                    switchRelais(calibration, 0xF8);
                    // Eight seconds at the new state before sampling starts.
                    calibration.makePause(8);
                    calibration.UoutVoltageP2 = 0;
                    calibration.UoutDigitsP2 = 0;
                    calibration.UsenseVoltageP2 = 0;
                    calibration.UsenseDigitsP2 = 0;
                    calibration.UsetVoltageP2 = 0;
                    // The second measurement fills the _P1 port fields, from which the port
                    // factors are derived.
                    calibration.PortDigitsPort1_P1 = 0;
                    calibration.PortDigitsPort2_P1 = 0;
                    calibration.PortDigitsPort3_P1 = 0;
                    calibration.PortDigitsPort4_P1 = 0;
                    calibration.PortDigitsPort5_P1 = 0;
                    
                    // Another 50 samples, now at 35 V with relay state 0xF8.
                    for (int helpCounter = 0; helpCounter < 50; helpCounter++)
                    {
                        calibration.addTextLog("Werte erfassen, Druchgang Nr. " + (helpCounter + 1));
                        DataStruct dataStructIsValues = (DataStruct)tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                        dataStructIsValues.state = STATE.UNKNOWN;
                        tool.environment.estimateStructs++;
                        try
                        {
                            ToolReadThreadProg3.waitForStructure(ref tool, ref dataStructIsValues, tool.connection.timeoutSek);
                        }
                        catch { }
                        calibration.UoutVoltageP2 += App.voltmeter.measuredValue;
                        calibration.UoutDigitsP2 += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_OUT_VOLT_MID_DIG").numberValue;
                        calibration.UsenseVoltageP2 += App.voltmeter.measuredValue;
                        helpSenseP2 += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_7_DIG").numberValue - tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_8_DIG").numberValue;
                        calibration.UsenseDigitsP2 += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_7_DIG").numberValue - tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_8_DIG").numberValue;
                        calibration.UsetVoltageP2 += App.voltmeter.measuredValue;
                        calibration.PortDigitsPort1_P1 += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_1_DIG").numberValue;
                        calibration.PortDigitsPort2_P1 += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_2_DIG").numberValue;
                        calibration.PortDigitsPort3_P1 += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_3_DIG").numberValue;
                        calibration.PortDigitsPort4_P1 += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_4_DIG").numberValue;
                        calibration.PortDigitsPort5_P1 += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_PORT_5_DIG").numberValue;
                    }
                    // Mittelwert bilden
                    calibration.UoutVoltageP2 /= 50;
                    // Integer averages of the second-point digits; helpSenseP2 keeps its fraction.
                    calibration.UoutDigitsP2  /= 50;
                    calibration.UsenseVoltageP2 /= 50;
                    calibration.UsenseDigitsP2  /= 50;
                    helpSenseP2  /= 50;

                    calibration.UsetVoltageP2   /= 50;

                    calibration.PortDigitsPort1_P1 /= 50;
                    calibration.PortDigitsPort2_P1 /= 50;
                    calibration.PortDigitsPort3_P1 /= 50;
                    calibration.PortDigitsPort4_P1 /= 50;
                    calibration.PortDigitsPort5_P1 /= 50;
                    // auf Log-Ausgeben
                    calibration.addTextLog("Uout P2 = " + calibration.UoutVoltageP2.ToString("0.000") + "[V], " +  + calibration.UoutDigitsP2 + "[Digit]");
                    calibration.addTextLog("Usense P2 = " + calibration.UsenseVoltageP2.ToString("0.000") + "[V], " + calibration.UsenseDigitsP2 + "[Digit] " + helpSenseP2 + "[Digit]");
                    calibration.addTextLog("Uset P2 = " + calibration.UsetVoltageP2.ToString("0.000") + "[V]");

                    // Werte zur berechnung prüfen
                    int factorUout;
                    int offsetUout;
                    int factorUsense;
                    double factorUsenseExact;
                    int offsetUsense;

                    int factorUset;
                    int offsetUset;

                    // Berechnung der K/A-Werte zur Spannungsausgabe
                    try
                    {
                        // Math.Round with 5 as second argument rounds to five decimals; the int
                        // cast then drops the fraction toward zero. Example: 5.000 V at 1000
                        // digits and 35.000 V at 7000 digits give 30 × 100 / 6000 × 1000 = 500.
                        factorUout = (int)System.Math.Round((calibration.UoutVoltageP2 - calibration.UoutVoltageP1) * 100 / (calibration.UoutDigitsP2 - calibration.UoutDigitsP1) * 1000 + 0, 5);
                        // With the example, (3 500 000 − 500) / 500 − 7000 = 6999 − 7000 = −1.
                        offsetUout = (int)System.Math.Round((calibration.UoutVoltageP2 * 100 *1000 - 500) / factorUout - calibration.UoutDigitsP2 + 0, 5);

                        // The unrounded sense factor is kept so the offset uses it rather than the
                        // int. Example: 5.000 V at 1000.4 digits and 35.000 V at 7000.4 digits
                        // give 3000 / 6000 × 1000 = 500.
                        factorUsenseExact = (calibration.UsenseVoltageP2 - calibration.UsenseVoltageP1) * 100 / (helpSenseP2 - helpSense) * 1000;
                        factorUsense = (int)System.Math.Round(factorUsenseExact + 0, 5);
                        // Offset = V2 × 100 − helpSenseP2 × exact factor / 1000, all in double;
                        // with the example 3500 − 7000.4 × 500 / 1000 = −0.2, which the cast turns
                        // into 0.
                        offsetUsense = (int)System.Math.Round((calibration.UsenseVoltageP2 * 100 - (helpSenseP2 * factorUsenseExact / 1000)) + 0, 5);

                        // 30 is the set-point span from the 5 V of Messung 1 to the 35 V of
                        // Messung 2, so a measured span of exactly 30 V gives 1000.
                        factorUset   = (int)System.Math.Round((int)System.Math.Round((30 / (calibration.UsetVoltageP2 - calibration.UsetVoltageP1)) * 1000) + 0.0, 5);
                        // Same offset form as the manual path with 35 V as upper point; a factor
                        // of 1000 at exactly 35.000 V gives 0.
                        offsetUset   = (int)System.Math.Round(((35 - (factorUset * calibration.UsetVoltageP2 / 1000)) * 100 * 0.51750));
                    }
                    catch
                    {
                        calibration.addTextLog("Fehler in der Berechnung der Uout..UsetOffset");
                        // This return, like the two below, bypasses the catch but still runs the
                        // finally block; adjustment.completed stays NOK, so the total result is
                        // NOK.
                        return;
                    }

                    // Berechnung der K/A-Werte der Signalkanäle

                    int factorPort1;
                    int factorPort1_2;
                    int offsetPort1;
                    int factorPort2;
                    int factorPort2_2;
                    int offsetPort2;
                    int factorPort3;
                    int factorPort3_2;
                    int offsetPort3;
                    int factorPort4;
                    int factorPort4_2;
                    int offsetPort4;
                    int factorPort5;
                    int factorPort5_2;
                    int offsetPort5;

                    try
                    {
                        // geteilt durch: 500/450
                        factorPort1_2 = (int)System.Math.Round(1.1098 * calibration.PortDigitsPort1_P1);
                        factorPort2_2 = (int)System.Math.Round(1.1098 * calibration.PortDigitsPort2_P1);
                        factorPort3_2 = (int)System.Math.Round(1.1098 * calibration.PortDigitsPort3_P1);
                        factorPort4_2 = (int)System.Math.Round(1.1098 * calibration.PortDigitsPort4_P1);
                        factorPort5_2 = (int)System.Math.Round(1.1098 * calibration.PortDigitsPort5_P1);

                        // A zero factor becomes 1 so the divisions below never divide by zero.
                        factorPort1_2 = (factorPort1_2 == 0) ? 1 : factorPort1_2;
                        factorPort2_2 = (factorPort2_2 == 0) ? 1 : factorPort2_2;
                        factorPort3_2 = (factorPort3_2 == 0) ? 1 : factorPort3_2;
                        factorPort4_2 = (factorPort4_2 == 0) ? 1 : factorPort4_2;
                        factorPort5_2 = (factorPort5_2 == 0) ? 1 : factorPort5_2;

                        // The _2 values are copied unchanged into the names used for logging and
                        // writing.
                        factorPort1 = factorPort1_2;
                        factorPort2 = factorPort2_2;
                        factorPort3 = factorPort3_2;
                        factorPort4 = factorPort4_2;
                        factorPort5 = factorPort5_2;
                        // Int division as in the manual path: 10 digits with factor 999 give 10000
                        // × 10 / 999 = 100, minus 100.0 gives offset 0.
                        offsetPort1 = (int)System.Math.Round(10000 * calibration.PortDigitsPort1_P2 / factorPort1_2 - 100.0);
                        offsetPort2 = (int)System.Math.Round(10000 * calibration.PortDigitsPort2_P2 / factorPort2_2 - 100.0);
                        offsetPort3 = (int)System.Math.Round(10000 * calibration.PortDigitsPort3_P2 / factorPort3_2 - 100.0);
                        offsetPort4 = 0;
                        offsetPort5 = 0;
                        if (factorPort4_2 != 0)
                        {
                            offsetPort4 = (int)System.Math.Round(10000 * calibration.PortDigitsPort4_P2 / factorPort4_2 - 100.0);
                        }
                        if (factorPort5_2 != 0)
                        {
                            offsetPort5 = (int)System.Math.Round(10000 * calibration.PortDigitsPort5_P2 / factorPort5_2 - 100.0);
                        }
                    }
                    catch
                    {
                        calibration.addTextLog("Fehler in der Berechnung der factorPort1..offsetPort4");
                        return;
                    }
                    // Logged before writing, so the values are in the log even if a write fails.
                    calibration.addTextLog("Uout: Faktor = " + factorUout + ", Offset = " + offsetUout);
                    calibration.addTextLog("Usense: Faktor = " + factorUsense + ", Offset = " + offsetUsense);
                    calibration.addTextLog("Uset: Faktor = " + factorUset + ", Offset = " + offsetUset);
                    calibration.addTextLog("Port 1 P2 = " + calibration.PortDigitsPort1_P1 + "[Digit]");
                    calibration.addTextLog("Port 2 P2 = " + calibration.PortDigitsPort2_P1 + "[Digit]");
                    calibration.addTextLog("Port 3 P2 = " + calibration.PortDigitsPort3_P1 + "[Digit]");
                    calibration.addTextLog("Port 4 P2 = " + calibration.PortDigitsPort4_P1 + "[Digit]");
                    calibration.addTextLog("Port 5 P2 = " + calibration.PortDigitsPort5_P1 + "[Digit]");
                    calibration.addTextLog("Port 1 Faktor = " + factorPort1 + ", Offset = " + offsetPort1);
                    calibration.addTextLog("Port 2 Faktor = " + factorPort2 + ", Offset = " + offsetPort2);
                    calibration.addTextLog("Port 3 Faktor = " + factorPort3 + ", Offset = " + offsetPort3);
                    calibration.addTextLog("Port 4 Faktor = " + factorPort4 + ", Offset = " + offsetPort4);
                    calibration.addTextLog("Port 5 Faktor = " + factorPort5 + ", Offset = " + offsetPort5);
                    // Writes the voltage and port values into the local TOOL_VALUES_MV3
                    // parameters; any exception from these assignments is reported as out of range
                    // and ends the run through finally.
                    try
                    {
                        // Voltage Abgleichswert offsetSense setzten 
                        calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_7_OFFSET").numberValue = offsetUsense;
                        // Voltage Abgleichswert factorSense setzten 
                        calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_7_FACTOR").numberValue = factorUsense;
                        // Voltage Abgleichswert factorUset setzten 
                        calibration.tool.getParameter("TOOL_VALUES_MV3", "RESERVE_04").numberValue = factorUset;
                        // Voltage Abgleichswert offsetUset setzten 
                        calibration.tool.getParameter("TOOL_VALUES_MV3", "RESERVE_02").numberValue = offsetUset;
                        // Voltage Abgleichswert offsetOut setzten 
                        calibration.tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_OUT_OFFSET").numberValue = offsetUout;
                        // Voltage Abgleichswert factorOut setzten 
                        calibration.tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_OUT_FACTOR").numberValue = factorUout;

                        // Voltage Abgleichswert factorPort1 setzten 
                        calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_1_FACTOR").numberValue = factorPort1;
                        // Voltage Abgleichswert offsetPort1 setzten 
                        calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_1_OFFSET").numberValue = offsetPort1;

                        // Voltage Abgleichswert factorPort2 setzten 
                        calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_2_FACTOR").numberValue = factorPort2;
                        // Voltage Abgleichswert offsetPort2 setzten 
                        calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_2_OFFSET").numberValue = offsetPort2;

                        // Voltage Abgleichswert factorPort3 setzten 
                        calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_3_FACTOR").numberValue = factorPort3;
                        // Voltage Abgleichswert offsetPort3 setzten 
                        calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_3_OFFSET").numberValue = offsetPort3;

                        // Voltage Abgleichswert factorPort4 setzten 
                        calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_4_FACTOR").numberValue = factorPort4;
                        // Voltage Abgleichswert offsetPort4 setzten 
                        calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_4_OFFSET").numberValue = offsetPort4;

                        // Voltage Abgleichswert factorPort5 setzten 
                        calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_5_FACTOR").numberValue = factorPort5;
                        // Voltage Abgleichswert offsetPort5 setzten 
                        calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_5_OFFSET").numberValue = offsetPort5;

                    }
                    catch
                    {
                        calibration.addTextLog("Abgleichswerte sind zu groß oder zu klein");
                        return;
                    }
                    // Completes the second adjustment task.
                    calibration.progressContainer.addComplete();

                    calibration.addTextLog("------------------------------------------------------------------");
                    calibration.addTextLog("Messung 3: Strom Punkt 1");
                    calibration.addTextLog("------------------------------------------------------------------");
                    calibration.addTextLog("Usoll = 40V, Isoll=0,5A");
                    // From 0xF8 (low bits 0) to 0x03 takes the discharge branch of switchRelais,
                    // which leaves 5 V / 2 A as targets; the 40 V / 0.5 A targets are written
                    // afterwards.
                    switchRelais(calibration, 0x03);
                    calibration.tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 4000;
                    calibration.tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 50;
                    calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
                    // Five seconds at 40 V / 0.5 A before sampling.
                    calibration.makePause(5);
                    calibration.IoutCurrentP1 = 0;
                    calibration.IoutDigitsP1 = 0;
                    calibration.IsetCurrentP1 = 0;
                    //Mehrfach messen
                    for (int helpCounter = 0; helpCounter < 10; helpCounter++)
                    {
                        // Ten samples per current point; current and set-point sums get the same
                        // ammeter reading.
                        calibration.addTextLog("Werte erfassen, Druchgang Nr. " + (helpCounter + 1));
                        DataStruct dataStructIsValues = (DataStruct)tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                        dataStructIsValues.state = STATE.UNKNOWN;
                        tool.environment.estimateStructs++;
                        try
                        {
                            ToolReadThreadProg3.waitForStructure(ref tool, ref dataStructIsValues, tool.connection.timeoutSek);
                        }
                        catch { }
                        calibration.IoutCurrentP1 += App.ampermeter.measuredValue;
                        calibration.IoutDigitsP1 += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_OUT_CUR_MID_DIG").numberValue;
                        calibration.IsetCurrentP1 += App.ampermeter.measuredValue;
                    }
                    calibration.IoutCurrentP1 /= 10;
                    // Digits average as int, e.g. a sum of 5005 over 10 gives 500.
                    calibration.IoutDigitsP1 /= 10;
                    calibration.IsetCurrentP1 /= 10;
                    // Gemessene Werte im Log ausgeben
                    calibration.addTextLog("Iout P1 = " + calibration.IoutCurrentP1.ToString("0.000") + "[A], " + calibration.IoutDigitsP1 + "[Digit]");
                    calibration.addTextLog("Iset P1 = " + calibration.IsetCurrentP1.ToString("0.000") + "[A]");
                    // Completes the third adjustment task.
                    calibration.progressContainer.addComplete();

                    calibration.addTextLog("------------------------------------------------------------------");
                    calibration.addTextLog("Messung 4: Strom Punkt 2");
                    calibration.addTextLog("------------------------------------------------------------------");
                    calibration.addTextLog("Usoll = 40V, Isoll=3A");
                    // Only the current target changes to 3 A; the relay stays at 0x03.
                    calibration.tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 4000;
                    calibration.tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 300;
                    calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
                    calibration.makePause(5);
                    calibration.IoutCurrentP2 = 0;
                    calibration.IoutDigitsP2 = 0;
                    calibration.IsetCurrentP2 = 0;
                    //Mehrfach messen
                    for (int helpCounter = 0; helpCounter < 10; helpCounter++)
                    {
                        calibration.addTextLog("Werte erfassen, Druchgang Nr. " + (helpCounter+1));
                        DataStruct dataStructIsValues = (DataStruct)tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                        dataStructIsValues.state = STATE.UNKNOWN;
                        tool.environment.estimateStructs++;
                        try
                        {
                            ToolReadThreadProg3.waitForStructure(ref tool, ref dataStructIsValues, tool.connection.timeoutSek);
                        }
                        catch { }
                        calibration.IoutCurrentP2 += App.ampermeter.measuredValue;
                        calibration.IoutDigitsP2 += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "U16_OUT_CUR_MID_DIG").numberValue;
                        calibration.IsetCurrentP2 += App.ampermeter.measuredValue;
                    }
                    calibration.IoutCurrentP2 /= 10;
                    calibration.IoutDigitsP2 /= 10;
                    calibration.IsetCurrentP2 /= 10;
                    // Gemessene Werte im Log ausgeben
                    calibration.addTextLog("Iout P2 = " + calibration.IoutCurrentP2.ToString("0.000") + "[A], " + calibration.IoutDigitsP2 + "[Digit]");
                    calibration.addTextLog("Iset P2 = " + calibration.IsetCurrentP2.ToString("0.000") + "[A]");
                    // Berechnung der K/A-Werte zur Stromausgabe
                    {
                        int factorIout;
                        int offsetIout;
                        int factorIset;
                        int offsetIset;

                        // Same formula as step 80 of the manual path, with ten-sample averages;
                        // e.g. 0.500 A at 500 digits and 3.000 A at 3000 digits give 100.
                        factorIout = (int)System.Math.Round((calibration.IoutCurrentP2 - calibration.IoutCurrentP1) * 100 / (calibration.IoutDigitsP2 - calibration.IoutDigitsP1) * 1000);
                        // factorIout × IoutDigitsP2 / 1000 is int arithmetic; 100 × 3000 / 1000 =
                        // 300 minus 300 gives 0.
                        offsetIout = (int)System.Math.Round(-((factorIout * calibration.IoutDigitsP2 / 1000) - (calibration.IoutCurrentP2 * 100)));
                        // 2.5 is the span between the 0.5 A and 3 A targets; a measured span of
                        // exactly 2.5 A gives 1000.
                        factorIset = (int)System.Math.Round((2.5 / (calibration.IsetCurrentP2 - calibration.IsetCurrentP1) * 1000));
                        // Zero when factorIset × IsetCurrentP2 / 1000 equals 3; otherwise the
                        // residual is scaled by 100 and 3.108.
                        offsetIset = (int)System.Math.Round(((3 - (factorIset * calibration.IsetCurrentP2 / 1000)) * 100 * 3.108));

                        calibration.addTextLog("Iout: Faktor = " + factorIout + ", Offset = " + offsetIout);
                        calibration.addTextLog("Iset: Faktor = " + factorIset + ", Offset = " + offsetIset);

                        try
                        {
                            // Abgleichswert offsetIout setzten 
                            calibration.tool.getParameter("TOOL_VALUES_MV3", "CURRENT_OUT_OFFSET").numberValue = offsetIout;
                            // Abgleichswert factorIout setzten 
                            calibration.tool.getParameter("TOOL_VALUES_MV3", "CURRENT_OUT_FACTOR").numberValue = factorIout;
                            // Abgleichswert factorIset setzten 
                            calibration.tool.getParameter("TOOL_VALUES_MV3", "RESERVE_01").numberValue = factorIset;
                            // Abgleichswert offsetIset setzten 
                            calibration.tool.getParameter("TOOL_VALUES_MV3", "RESERVE_00").numberValue = offsetIset;
                        }
                        catch
                        {
                            calibration.addTextLog("Abgleichswerte sind zu groß oder zu klein");
                            // A failed write here is thrown rather than returned, so the catch
                            // logs an error before finally runs.
                            throw new Exception();
                        }
                        TestItem testItem;
                        // Reached only after every factor and offset has been assigned.
                        testItem = (TestItem)calibration.testItems["adjustment.completed"];
                        testItem.value = 0;
                        testItem.deviation = "";
                        testItem.result = "OK";
                        // Completes the fourth adjustment task; the assignments that follow copy
                        // each TOOL_VALUES_MV3 factor and offset's realValue into the report rows,
                        // including the values just computed.
                        calibration.progressContainer.addComplete();

                        // Werte für den Messbericht holen
                        ((TestItem)calibration.testItems["Ulogic.Fakt"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_3_3_FACTOR").realValue;
                        ((TestItem)calibration.testItems["Ulogic.Offs"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_3_3_OFFSET").realValue;
                        ((TestItem)calibration.testItems["U15V.Fakt"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_15_FACTOR").realValue;
                        ((TestItem)calibration.testItems["U15V.Offs"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_15_OFFSET").realValue;
                        ((TestItem)calibration.testItems["UBat.Fakt"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_BAT_FACTOR").realValue;
                        ((TestItem)calibration.testItems["UBat.Offs"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_BAT_OFFSET").realValue;
                        ((TestItem)calibration.testItems["Uoutset.Offs"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "RESERVE_02").realValue;
                        ((TestItem)calibration.testItems["Uoutset.Fakt"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "RESERVE_04").realValue;
                        ((TestItem)calibration.testItems["Uout.Offs"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_OUT_OFFSET").realValue;
                        ((TestItem)calibration.testItems["Uout.Fakt"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "VOLTAGE_OUT_FACTOR").realValue;
                        ((TestItem)calibration.testItems["Iout.Offs"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "CURRENT_OUT_OFFSET").realValue;
                        ((TestItem)calibration.testItems["Iout.Fakt"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "CURRENT_OUT_FACTOR").realValue;
                        ((TestItem)calibration.testItems["Ioutset.Fakt"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "RESERVE_01").realValue;
                        ((TestItem)calibration.testItems["Ioutset.Offs"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "RESERVE_00").realValue;
                        ((TestItem)calibration.testItems["IFan.Fakt"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "CURRENT_FAN_FACTOR").realValue;
                        ((TestItem)calibration.testItems["IFan.Offs"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "CURRENT_FAN_OFFSET").realValue;
                        ((TestItem)calibration.testItems["TCharge.Fakt"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "TEMP_CHARGE_FACTOR").realValue;
                        ((TestItem)calibration.testItems["TCharge.Offs"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "TEMP_CHARGE_OFFSET").realValue;
                        ((TestItem)calibration.testItems["TDischa.Fakt"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "TEMP_DISCHARGE_FACTOR").realValue;
                        ((TestItem)calibration.testItems["TDischa.Offs"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "TEMP_DISCHARGE_OFFSET").realValue;
                        ((TestItem)calibration.testItems["Port1.Fakt"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_1_FACTOR").realValue;
                        ((TestItem)calibration.testItems["Port1.Offs"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_1_OFFSET").realValue;
                        ((TestItem)calibration.testItems["Port2.Fakt"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_2_FACTOR").realValue;
                        ((TestItem)calibration.testItems["Port2.Offs"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_2_OFFSET").realValue;
                        ((TestItem)calibration.testItems["Port3.Fakt"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_3_FACTOR").realValue;
                        ((TestItem)calibration.testItems["Port3.Offs"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_3_OFFSET").realValue;
                        ((TestItem)calibration.testItems["Port4.Fakt"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_4_FACTOR").realValue;
                        ((TestItem)calibration.testItems["Port4.Offs"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_4_OFFSET").realValue;
                        ((TestItem)calibration.testItems["Port5.Fakt"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_5_FACTOR").realValue;
                        ((TestItem)calibration.testItems["Port5.Offs"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_5_OFFSET").realValue;
                        ((TestItem)calibration.testItems["Port6.Fakt"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_6_FACTOR").realValue;
                        ((TestItem)calibration.testItems["Port6.Offs"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_6_OFFSET").realValue;
                        ((TestItem)calibration.testItems["Port7.Fakt"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_7_FACTOR").realValue;
                        ((TestItem)calibration.testItems["Port7.Offs"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_7_OFFSET").realValue;
                        ((TestItem)calibration.testItems["Port8.Fakt"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_8_FACTOR").realValue;
                        ((TestItem)calibration.testItems["Port8.Offs"]).value = calibration.tool.getParameter("TOOL_VALUES_MV3", "PORT_8_OFFSET").realValue;

                        //Ergebnis prüfen
                        foreach (DictionaryEntry entry in calibration.testItems)
                        {
                            // Keys are split at dots; only keys whose second part is Fakt or Offs
                            // are checked here, e.g. "Port3.Offs" matches while
                            // "testVoltage.set.500" has "set" in that position.
                            string[] key = ((String)entry.Key).Split('.');
                            if (key.Length >= 2)
                            {
                                if (key[1] == "Fakt" || key[1] == "Offs")
                                {
                                    ((TestItem)entry.Value).checkValue();
                                    // One completion per checked row; each was counted as a task
                                    // at the start.
                                    calibration.progressContainer.addComplete();
                                }
                            }
                        }
                        // From 0x03 to 0x00 takes the zero branch, which lowers the targets,
                        // switches the relay and reruns enableOutput before the voltage sweep.
                        switchRelais(calibration, 0x00);
                        // Completes the task of the row check and relay change.
                        calibration.progressContainer.addComplete();

                        calibration.addTextLog("------------------------------------------------------------------");
                        calibration.addTextLog("Messung 5, Spannungen prüfen");
                        calibration.addTextLog("------------------------------------------------------------------");
                        // Nine steps from 500 to 4500, 5 V to 45 V, matching the testVoltage keys;
                        // 5000 is excluded by the less-than test.
                        for (int testVoltage = 5 * 100; testVoltage < 50 * 100; testVoltage += 5 * 100)
                        {
                            calibration.addTextLog("Usoll = " + (testVoltage / 100.0).ToString("0.00") + "V, Isoll=0,5A");
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = testVoltage;
                            // 5 × 10 = 50, i.e. 0.5 A.
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 5 * 10;
                            calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
                            // Five seconds at each voltage before its ten samples.
                            calibration.makePause(5);
                            // UoutVoltageP1 and UsenseVoltageP1 are reused as per-step multimeter
                            // sums; the adjustment no longer needs them.
                            calibration.UoutVoltageP1 = 0;
                            calibration.UsenseVoltageP1 = 0;
                            calibration.UoutVoltagePCB = 0;
                            calibration.UsenseVoltagePCB = 0;
                            for (int helpCounter = 0; helpCounter < 10; helpCounter++)
                            {
                                calibration.addTextLog("Werte erfassen, Druchgang Nr. " + (helpCounter + 1));
                                DataStruct dataStructIsValues = (DataStruct)tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                                dataStructIsValues.state = STATE.UNKNOWN;
                                tool.environment.estimateStructs++;
                                try
                                {
                                    ToolReadThreadProg3.waitForStructure(ref tool, ref dataStructIsValues, tool.connection.timeoutSek);
                                }
                                catch { }
                                // The board's analog readings are summed next to the multimeter,
                                // both from the same cycle.
                                calibration.UoutVoltagePCB += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "I16_OUT_VOLT_ANA").numberValue;
                                calibration.UsenseVoltagePCB += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_7_ANA").numberValue;
                                calibration.UoutVoltageP1 += App.voltmeter.measuredValue;
                                calibration.UsenseVoltageP1 += App.voltmeter.measuredValue;
                                // Half a second between samples on top of the wait for the
                                // structure.
                                Thread.Sleep(500);
                            }
                            calibration.UoutVoltageP1 /= 10;
                            calibration.UsenseVoltageP1 /= 10;
                            // Sum of ten readings / 1000 = average / 100, the same hundredths
                            // scale as the targets; ten readings of 2500 give 25 000 / 1000 = 25.0
                            // V.
                            calibration.UoutVoltagePCB /= 1000;
                            calibration.UsenseVoltagePCB /= 1000;
                            calibration.addTextLog("Uout (Multimeter) = " + calibration.UoutVoltageP1.ToString("0.000") + "[V]");
                            calibration.addTextLog("Usense (Multimeter) = " + calibration.UsenseVoltageP1.ToString("0.000") + "[V]");
                            calibration.addTextLog("Uout (PCB) = " + calibration.UoutVoltagePCB.ToString("0.000") + "[V]");
                            calibration.addTextLog("Usense (PCB) = " + calibration.UsenseVoltagePCB.ToString("0.000") + "[V]");
                            calibration.addTextLog("Uout (Abweichung vom Soll-Wert) = " + (calibration.UoutVoltageP1 - (testVoltage / 100.0)).ToString("0.000") + "[V]");
                            calibration.addTextLog("Usense (Abweichung vom Soll-Wert) = " + (calibration.UsenseVoltageP1 - (testVoltage / 100.0)).ToString("0.000") + "[V]");
                            calibration.addTextLog("Uout (Abweichung beim Messwert) = " + (calibration.UoutVoltagePCB - calibration.UoutVoltageP1).ToString("0.000") + "[V]");
                            calibration.addTextLog("Usense (Abweichung beim Messwert ) = " + (calibration.UsenseVoltagePCB - calibration.UoutVoltageP1).ToString("0.000") + "[V]");
                            // Daten für Tabelle in OK/NOK im Protokol-File logen
                            TestItem testItemSet = (TestItem)calibration.testItems["testVoltage.set." + testVoltage];
                            testItemSet.value = calibration.UoutVoltageP1;
                            testItemSet.deviation = (calibration.UoutVoltageP1 - (testVoltage / 100.0)).ToString("0.000") + "V";
                            testItemSet.valueTarget = (testVoltage / 100.0);
                            testItemSet.checkValue();
                            calibration.progressContainer.addComplete();
                            TestItem testItemSense = (TestItem)calibration.testItems["testVoltage.sense." + testVoltage];
                            // Sense and out rows compare the board's own reading with the
                            // multimeter, not with the target.
                            testItemSense.value = calibration.UsenseVoltagePCB;
                            testItemSense.deviation = (calibration.UsenseVoltagePCB - calibration.UoutVoltageP1).ToString("0.000") + "V";
                            testItemSense.valueTarget = calibration.UoutVoltageP1;
                            testItemSense.checkValue();
                            calibration.progressContainer.addComplete();
                            TestItem testItemOut = (TestItem)calibration.testItems["testVoltage.out." + testVoltage];
                            testItemOut.value = calibration.UoutVoltagePCB;
                            testItemOut.deviation = (calibration.UoutVoltagePCB - calibration.UoutVoltageP1).ToString("0.000") + "V";
                            testItemOut.valueTarget = calibration.UoutVoltageP1;
                            testItemOut.checkValue();
                            calibration.progressContainer.addComplete();
                        }

                        // From 0x00 to 0x03 takes the discharge branch of switchRelais.
                        switchRelais(calibration, 0x03);
                        calibration.addTextLog("------------------------------------------------------------------");
                        calibration.addTextLog("Messung 6, Ströme prüfen");
                        calibration.addTextLog("------------------------------------------------------------------");
                        {
                            double stateTemp;
                            double startTemp;
                            // One fresh read before the sweep gives the starting charge
                            // temperature, divided by 10.0.
                            DataStruct dataStructIsValues = (DataStruct)tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                            dataStructIsValues.state = STATE.UNKNOWN;
                            tool.environment.estimateStructs++;
                            try
                            {
                                ToolReadThreadProg3.waitForStructure(ref tool, ref dataStructIsValues, tool.connection.timeoutSek);
                            }
                            catch { }
                            startTemp = calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "I16_TEMP_CHARGE_ANA").numberValue / 10.0;
                            stateTemp = 0;
                            // Six steps from 50 to 300, 0.5 A to 3 A, matching the testCurrent
                            // keys.
                            for (int testCurrent = 50; testCurrent <= 3 * 100; testCurrent += 50)
                            {
                                calibration.addTextLog("Usoll = 50V, Isoll=" + (testCurrent / 100.0).ToString("0.00") + "A");
                                // 5000 is 50 V; only the current limit varies.
                                calibration.tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 5000;
                                calibration.tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = testCurrent;
                                calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
                                // Two seconds at each current before its five samples.
                                calibration.makePause(2);

                                // IoutCurrentP1 is reused as the per-step ammeter sum.
                                calibration.IoutCurrentPCB = 0;
                                calibration.IoutCurrentP1 = 0;
                                for (int helpCounter = 0; helpCounter < 5; helpCounter++)
                                {
                                    calibration.addTextLog("Werte erfassen, Druchgang Nr. " + (helpCounter + 1));
                                    DataStruct dataStructIsValues1 = (DataStruct)tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                                    dataStructIsValues1.state = STATE.UNKNOWN;
                                    tool.environment.estimateStructs++;
                                    try
                                    {
                                        ToolReadThreadProg3.waitForStructure(ref tool, ref dataStructIsValues1, tool.connection.timeoutSek);
                                    }
                                    catch { }
                                    calibration.IoutCurrentPCB += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "I16_OUT_CUR_ANA").numberValue;
                                    calibration.IoutCurrentP1 += App.ampermeter.measuredValue;
                                    Thread.Sleep(500);
                                }
                                // Five-sample sum / 500 = average / 100, in amperes; five readings
                                // of 150 give 750 / 500 = 1.5 A.
                                calibration.IoutCurrentPCB /= 500;
                                calibration.IoutCurrentP1 /= 5;
                                calibration.addTextLog("Iout (Multimeter) = " + calibration.IoutCurrentP1.ToString("0.000") + "[A]");
                                calibration.addTextLog("Iout (PCB) = " + calibration.IoutCurrentPCB.ToString("0.000") + "[A]");
                                calibration.addTextLog("Iout (Abweichung vom Soll-Wert) = " + (calibration.IoutCurrentP1 - (testCurrent / 100.0)).ToString("0.000") + "[A]");
                                calibration.addTextLog("Iout (Abweichung beim Messwert) = " + (calibration.IoutCurrentPCB - calibration.IoutCurrentP1).ToString("0.000") + "[A]");
                                // The set row compares the ammeter with the target, the out row
                                // the board reading with the ammeter.
                                TestItem testItemSet = (TestItem)calibration.testItems["testCurrent.set." + testCurrent];
                                testItemSet.value = calibration.IoutCurrentP1;
                                testItemSet.deviation = (calibration.IoutCurrentP1 - (testCurrent / 100.0)).ToString("0.000") + "A";
                                testItemSet.valueTarget = (testCurrent / 100.0);
                                testItemSet.checkValue();
                                calibration.progressContainer.addComplete();
                                TestItem testItemOut = (TestItem)calibration.testItems["testCurrent.out." + testCurrent];
                                testItemOut.value = calibration.IoutCurrentPCB;
                                testItemOut.deviation = (calibration.IoutCurrentPCB - calibration.IoutCurrentP1).ToString("0.000") + "A";
                                testItemOut.valueTarget = calibration.IoutCurrentP1;
                                testItemOut.checkValue();
                                calibration.progressContainer.addComplete();
                            }
                            // Read from the values of the last sample at 3 A without another read;
                            // the delta is the rise over the whole sweep.
                            stateTemp = calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "I16_TEMP_CHARGE_ANA").numberValue / 10.0;
                            TestItem testItemTempSet = (TestItem)calibration.testItems["testChargeTemp.value"];
                            testItemTempSet.value = stateTemp;
                            testItemTempSet.deviation = "";
                            testItemTempSet.checkValue();
                            calibration.progressContainer.addComplete();
                            TestItem testItemTempOut = (TestItem)calibration.testItems["testChargeTemp.delta"];
                            testItemTempOut.value = stateTemp - startTemp;
                            testItemTempOut.deviation = "";
                            testItemTempOut.checkValue();
                            calibration.progressContainer.addComplete();
                            calibration.addTextLog("Laden T: " + stateTemp + "°");
                            calibration.addTextLog("Laden delta T: " + (stateTemp - startTemp) + "°");

                            // From 0x03 to 0xF8 (low bits 0) takes the zero branch: targets to 0,
                            // relay switch, then enableOutput.
                            switchRelais(calibration, 0xF8);

                            calibration.addTextLog("------------------------------------------------------------------");
                            calibration.addTextLog("Messung 7, Ports prüfen 100K");
                            calibration.addTextLog("------------------------------------------------------------------");

                            // One second before reading the ports; no target is changed for this
                            // check.
                            calibration.makePause(1);
                            calibration.PortPort1_Value = 0;
                            calibration.PortPort2_Value = 0;
                            calibration.PortPort3_Value = 0;
                            calibration.PortPort4_Value = 0;
                            calibration.PortPort5_Value = 0;
                            for (int helpCounter = 0; helpCounter < 5; helpCounter++)
                            {
                                calibration.addTextLog("Werte erfassen, Druchgang Nr. " + (helpCounter + 1));
                                DataStruct dataStructIsValues1 = (DataStruct)tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                                dataStructIsValues1.state = STATE.UNKNOWN;
                                tool.environment.estimateStructs++;
                                try
                                {
                                    ToolReadThreadProg3.waitForStructure(ref tool, ref dataStructIsValues1, tool.connection.timeoutSek);
                                }
                                catch { }
                                // Analog port readings, summed over five fresh reads.
                                calibration.PortPort1_Value += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_1_ANA").numberValue;
                                calibration.PortPort2_Value += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_2_ANA").numberValue;
                                calibration.PortPort3_Value += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_3_ANA").numberValue;
                                calibration.PortPort4_Value += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_4_ANA").numberValue;
                                calibration.PortPort5_Value += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_5_ANA").numberValue;
                            }
                            // Integer average times 10 as ohms: a five-sample sum of 50 003 gives
                            // 10 000, then 100 000 Ω. The truncation comes before the × 10, so the
                            // value is always a multiple of 10.
                            calibration.PortPort1_Value /= 5;
                            calibration.PortPort2_Value /= 5;
                            calibration.PortPort3_Value /= 5;
                            calibration.PortPort4_Value /= 5;
                            calibration.PortPort5_Value /= 5;
                            calibration.PortPort1_Value *= 10;
                            calibration.PortPort2_Value *= 10;
                            calibration.PortPort3_Value *= 10;
                            calibration.PortPort4_Value *= 10;
                            calibration.PortPort5_Value *= 10;

                            calibration.addTextLog("Port1 = " + calibration.PortPort1_Value + "[Ω]");
                            calibration.addTextLog("Port2 = " + calibration.PortPort2_Value + "[Ω]");
                            calibration.addTextLog("Port3 = " + calibration.PortPort3_Value + "[Ω]");
                            calibration.addTextLog("Port4 = " + calibration.PortPort4_Value + "[Ω]");
                            calibration.addTextLog("Port5 = " + calibration.PortPort5_Value + "[Ω]");
                            calibration.addTextLog("Port1 (Abweichung) = " + (100000 - calibration.PortPort1_Value )+ "[Ω]");
                            calibration.addTextLog("Port2 (Abweichung) = " + (100000 - calibration.PortPort2_Value) + "[Ω]");
                            calibration.addTextLog("Port3 (Abweichung) = " + (100000 - calibration.PortPort3_Value) + "[Ω]");
                            calibration.addTextLog("Port4 (Abweichung) = " + (100000 - calibration.PortPort4_Value) + "[Ω]");
                            calibration.addTextLog("Port5 (Abweichung) = " + (100000 - calibration.PortPort5_Value) + "[Ω]");
                            TestItem testItemPort1 = (TestItem)calibration.testItems["testPort1.100K"];
                            testItemPort1.value = calibration.PortPort1_Value;
                            testItemPort1.deviation = (calibration.PortPort1_Value - 100000) + "Ω";
                            // 100000 Ω is the target in the relay state logged as 100K.
                            testItemPort1.valueTarget = (100000);
                            testItemPort1.checkValue();
                            calibration.progressContainer.addComplete();
                            TestItem testItemPort2 = (TestItem)calibration.testItems["testPort2.100K"];
                            testItemPort2.value = calibration.PortPort2_Value;
                            testItemPort2.deviation = (calibration.PortPort2_Value - 100000) + "Ω";
                            testItemPort2.valueTarget = (100000);
                            testItemPort2.checkValue();
                            calibration.progressContainer.addComplete();
                            TestItem testItemPort3 = (TestItem)calibration.testItems["testPort3.100K"];
                            testItemPort3.value = calibration.PortPort3_Value;
                            testItemPort3.deviation = (calibration.PortPort3_Value - 100000) + "Ω";
                            testItemPort3.valueTarget = (100000);
                            testItemPort3.checkValue();
                            calibration.progressContainer.addComplete();
                            TestItem testItemPort4 = (TestItem)calibration.testItems["testPort4.100K"];
                            testItemPort4.value = calibration.PortPort4_Value;
                            testItemPort4.deviation = (calibration.PortPort4_Value - 100000) + "Ω";
                            testItemPort4.valueTarget = (100000);
                            testItemPort4.checkValue();
                            calibration.progressContainer.addComplete();
                            TestItem testItemPort5 = (TestItem)calibration.testItems["testPort5.100K"];
                            testItemPort5.value = calibration.PortPort5_Value;
                            testItemPort5.deviation = (calibration.PortPort5_Value - 100000) + "Ω";
                            testItemPort5.valueTarget = (100000);
                            testItemPort5.checkValue();
                            calibration.progressContainer.addComplete();

                            // From 0xF8 to 0x00 the low bits are 0 on both sides, so only the
                            // relay changes.
                            switchRelais(calibration, 0x00);
                            calibration.addTextLog("------------------------------------------------------------------");
                            calibration.addTextLog("Messung 8, Ports prüfen 100");
                            calibration.addTextLog("------------------------------------------------------------------");

                            calibration.makePause(1);
                            calibration.PortPort1_Value = 0;
                            calibration.PortPort2_Value = 0;
                            calibration.PortPort3_Value = 0;
                            calibration.PortPort4_Value = 0;
                            calibration.PortPort5_Value = 0;
                            for (int helpCounter = 0; helpCounter < 5; helpCounter++)
                            {
                                calibration.addTextLog("Werte erfassen, Druchgang Nr. " + (helpCounter + 1));
                                DataStruct dataStructIsValues1 = (DataStruct)tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                                dataStructIsValues1.state = STATE.UNKNOWN;
                                tool.environment.estimateStructs++;
                                try
                                {
                                    ToolReadThreadProg3.waitForStructure(ref tool, ref dataStructIsValues1, tool.connection.timeoutSek);
                                }
                                catch { }
                                calibration.PortPort1_Value += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_1_ANA").numberValue;
                                calibration.PortPort2_Value += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_2_ANA").numberValue;
                                calibration.PortPort3_Value += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_3_ANA").numberValue;
                                calibration.PortPort4_Value += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_4_ANA").numberValue;
                                calibration.PortPort5_Value += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "I16_PORT_5_ANA").numberValue;
                            }
                            // Same integer average times 10 as in Messung 7.
                            calibration.PortPort1_Value /= 5;
                            calibration.PortPort2_Value /= 5;
                            calibration.PortPort3_Value /= 5;
                            calibration.PortPort4_Value /= 5;
                            calibration.PortPort5_Value /= 5;
                            calibration.PortPort1_Value *= 10;
                            calibration.PortPort2_Value *= 10;
                            calibration.PortPort3_Value *= 10;
                            calibration.PortPort4_Value *= 10;
                            calibration.PortPort5_Value *= 10;

                            calibration.addTextLog("Port1 = " + calibration.PortPort1_Value + "[Ω]");
                            calibration.addTextLog("Port2 = " + calibration.PortPort2_Value + "[Ω]");
                            calibration.addTextLog("Port3 = " + calibration.PortPort3_Value + "[Ω]");
                            calibration.addTextLog("Port4 = " + calibration.PortPort4_Value + "[Ω]");
                            calibration.addTextLog("Port5 = " + calibration.PortPort5_Value + "[Ω]");
                            calibration.addTextLog("Port1 (Abweichung) = " + (100 - calibration.PortPort1_Value) + "[Ω]");
                            calibration.addTextLog("Port2 (Abweichung) = " + (100 - calibration.PortPort2_Value) + "[Ω]");
                            calibration.addTextLog("Port3 (Abweichung) = " + (100 - calibration.PortPort3_Value) + "[Ω]");
                            calibration.addTextLog("Port4 (Abweichung) = " + (100 - calibration.PortPort4_Value) + "[Ω]");
                            calibration.addTextLog("Port5 (Abweichung) = " + (100 - calibration.PortPort5_Value) + "[Ω]");
                            TestItem testItemPort1_100 = (TestItem)calibration.testItems["testPort1.100"];
                            testItemPort1_100.value = calibration.PortPort1_Value;
                            testItemPort1_100.deviation = (calibration.PortPort1_Value - 100) + "Ω";
                            // Target 100 Ω in this relay state.
                            testItemPort1_100.valueTarget = (100);
                            testItemPort1_100.checkValue();
                            calibration.progressContainer.addComplete();
                            TestItem testItemPort2_100 = (TestItem)calibration.testItems["testPort2.100"];
                            testItemPort2_100.value = calibration.PortPort2_Value;
                            testItemPort2_100.deviation = (calibration.PortPort2_Value - 100) + "Ω";
                            testItemPort2_100.valueTarget = (100);
                            testItemPort2_100.checkValue();
                            calibration.progressContainer.addComplete();
                            TestItem testItemPort3_100 = (TestItem)calibration.testItems["testPort3.100"];
                            testItemPort3_100.value = calibration.PortPort3_Value;
                            testItemPort3_100.deviation = (calibration.PortPort3_Value - 100) + "Ω";
                            testItemPort3_100.valueTarget = (100);
                            testItemPort3_100.checkValue();
                            calibration.progressContainer.addComplete();
                            TestItem testItemPort4_100 = (TestItem)calibration.testItems["testPort4.100"];
                            testItemPort4_100.value = calibration.PortPort4_Value;
                            testItemPort4_100.deviation = (calibration.PortPort4_Value - 100) + "Ω";
                            testItemPort4_100.valueTarget = (100);
                            testItemPort4_100.checkValue();
                            calibration.progressContainer.addComplete();
                            TestItem testItemPort5_100 = (TestItem)calibration.testItems["testPort5.100"];
                            testItemPort5_100.value = calibration.PortPort5_Value;
                            testItemPort5_100.deviation = (calibration.PortPort5_Value - 100) + "Ω";
                            testItemPort5_100.valueTarget = (100);
                            testItemPort5_100.checkValue();
                            calibration.progressContainer.addComplete();

                            // Discharge test starts by reading the discharge temperature before
                            // discharge is switched on, divided by 10.0.
                            startTemp = calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "I16_TEMP_DIS_CHARGE_ANA").numberValue / 10.0;
                            stateTemp = 0;
                            double testCurrentPCB = 0;
                            // 5 V / 3 A, then discharge on for ten seconds before the five current
                            // samples; the current is checked against 1.0 A.
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 500;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 3 * 100;
                            calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
                            calibration.addTextLog("Entladen an");
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "DISCHARGE_STATE").numberValue = 1;
                            calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
                            calibration.makePause(10);

                            for (int helpCounter = 0; helpCounter < 5; helpCounter++)
                            {
                                calibration.addTextLog("Werte erfassen, Druchgang Nr. " + (helpCounter + 1));
                                DataStruct dataStructIsValues1 = (DataStruct)tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                                dataStructIsValues1.state = STATE.UNKNOWN;
                                tool.environment.estimateStructs++;
                                try
                                {
                                    ToolReadThreadProg3.waitForStructure(ref tool, ref dataStructIsValues1, tool.connection.timeoutSek);
                                }
                                catch { }
                                testCurrentPCB += calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "I16_OUT_CUR_ANA").numberValue;

                            }
                            // Five-sample sum / 500 = average in amperes, as in Messung 6.
                            testCurrentPCB /= 500;
                            // Like the charge temperature, read from the last sample without
                            // another read.
                            stateTemp = calibration.tool.getParameter("TOOL_IS_VALUES_MV3", "I16_TEMP_DIS_CHARGE_ANA").numberValue / 10.0;
                            TestItem testItemDischargeCurrent = (TestItem)calibration.testItems["testDischargeCurrent"];
                            testItemDischargeCurrent.value = testCurrentPCB;
                            testItemDischargeCurrent.deviation = (testCurrentPCB - 1.0).ToString("0.000") + "A";
                            testItemDischargeCurrent.valueTarget = 1.0;
                            testItemDischargeCurrent.checkValue();
                            calibration.progressContainer.addComplete();
                            TestItem testItemDischargeTemp = (TestItem)calibration.testItems["testDischargeTemp.value"];
                            testItemDischargeTemp.value = stateTemp;
                            testItemDischargeTemp.deviation = "";
                            testItemDischargeTemp.checkValue();
                            calibration.progressContainer.addComplete();
                            TestItem testItemDischargeTempDelta = (TestItem)calibration.testItems["testDischargeTemp.delta"];
                            testItemDischargeTempDelta.value = stateTemp - startTemp;
                            testItemDischargeTempDelta.deviation = "";
                            testItemDischargeTempDelta.checkValue();
                            calibration.progressContainer.addComplete();
                            calibration.addTextLog("Entladen Strom: " + testCurrentPCB + "A");
                            calibration.addTextLog("Entladen T: " + stateTemp + "°");
                            calibration.addTextLog("Entladen delta T: " + (stateTemp - startTemp) + "°");

                            calibration.addTextLog("Entladen aus");
                            // Discharge is switched off before the visual and acoustic checks.
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "DISCHARGE_STATE").numberValue = 0;
                            calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);

                            calibration.tool.getParameter("DIAG_SETUP_MV3", "GREEN_LED_STATE").numberValue = 0;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "RED_LED_STATE").numberValue = 0;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "BLUE_LED_STATE").numberValue = 0;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "FAN_STATE").numberValue = 0;
                            // PARAM_16 = 2 with LEDs and fan off is the state in which the
                            // operator is asked about the warning tone; each later check sets
                            // PARAM_16 back to 0.
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "PARAM_16").numberValue = 2;
                            calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
                            if (App.mainWindow != null)
                            {
                                // Invoke with Send priority runs the dialog on the UI thread and
                                // waits for it; the row's result is read from dialog.Result right
                                // after Show returns. Without a main window no dialog appears and
                                // the row keeps its empty result, which counts as NOK.
                                App.mainWindow.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new System.Action(()=>
                                {
                                    Dialog dialog = new Dialog(DIALOGTYPE.OK_NOK, "Warnton Prüfen", "Ist der Warnton deutlich zu hören?");
                                    dialog.Show();

                                    TestItem testItemWarnSound = (TestItem)calibration.testItems["warnSound"];
                                    testItemWarnSound.value = 0;
                                    testItemWarnSound.deviation = "";
                                    testItemWarnSound.result = dialog.Result == DIALOGRESULT.OK ? "OK" : "NOK";
                                }));
                            }
                            // Counted whether or not a dialog was shown.
                            calibration.progressContainer.addComplete();

                            // Each visual check switches on exactly one of the three LEDs or the
                            // fan and sends that state before asking.
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "GREEN_LED_STATE").numberValue = 1;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "RED_LED_STATE").numberValue = 0;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "BLUE_LED_STATE").numberValue = 0;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "FAN_STATE").numberValue = 0;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "PARAM_16").numberValue = 0;
                            calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
                            if (App.mainWindow != null)
                            {
                                App.mainWindow.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new System.Action(() =>
                                {
                                    Dialog dialog = new Dialog(DIALOGTYPE.OK_NOK, "LEDs Prüfen", "Ist die grüne LED zu sehen?");
                                    // The border colour matches the LED being checked.
                                    dialog.DialogBorder.BorderBrush = Brushes.Green;
                                    dialog.Show();

                                    TestItem testItemWarnSound = (TestItem)calibration.testItems["testLEDS.green"];
                                    testItemWarnSound.value = 0;
                                    testItemWarnSound.deviation = "";
                                    testItemWarnSound.result = dialog.Result == DIALOGRESULT.OK ? "OK" : "NOK";
                                }));
                            }
                            calibration.progressContainer.addComplete();

                            calibration.tool.getParameter("DIAG_SETUP_MV3", "GREEN_LED_STATE").numberValue = 0;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "RED_LED_STATE").numberValue = 1;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "BLUE_LED_STATE").numberValue = 0;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "FAN_STATE").numberValue = 0;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "PARAM_16").numberValue = 0;
                            calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);

                            if (App.mainWindow != null)
                            {
                                App.mainWindow.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new System.Action(() =>
                                {
                                    Dialog dialog = new Dialog(DIALOGTYPE.OK_NOK, "LEDs Prüfen", "Ist die rote LED zu sehen?");
                                    dialog.DialogBorder.BorderBrush = Brushes.Red;
                                    dialog.Show();
                                    TestItem testItemWarnSound = (TestItem)calibration.testItems["testLEDS.red"];
                                    testItemWarnSound.value = 0;
                                    testItemWarnSound.deviation = "";
                                    testItemWarnSound.result = dialog.Result == DIALOGRESULT.OK ? "OK" : "NOK";
                                }));
                            }
                            calibration.progressContainer.addComplete();

                            calibration.tool.getParameter("DIAG_SETUP_MV3", "GREEN_LED_STATE").numberValue = 0;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "RED_LED_STATE").numberValue = 0;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "BLUE_LED_STATE").numberValue = 1;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "FAN_STATE").numberValue = 0;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "PARAM_16").numberValue = 0;
                            calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
                            if (App.mainWindow != null)
                            {
                                App.mainWindow.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new System.Action(() =>
                                {
                                    Dialog dialog = new Dialog(DIALOGTYPE.OK_NOK, "LEDs Prüfen", "Ist die blaue LED zu sehen?");
                                    dialog.DialogBorder.BorderBrush = Brushes.Blue;
                                    dialog.Show();
                                    TestItem testItemWarnSound = (TestItem)calibration.testItems["testLEDS.blue"];
                                    testItemWarnSound.value = 0;
                                    testItemWarnSound.deviation = "";
                                    testItemWarnSound.result = dialog.Result == DIALOGRESULT.OK ? "OK" : "NOK";
                                }));
                            }
                            calibration.progressContainer.addComplete();

                            calibration.tool.getParameter("DIAG_SETUP_MV3", "GREEN_LED_STATE").numberValue = 0;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "RED_LED_STATE").numberValue = 0;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "BLUE_LED_STATE").numberValue = 0;
                            // Fan on, all LEDs off, for the fan question.
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "FAN_STATE").numberValue = 1;
                            calibration.tool.getParameter("DIAG_SETUP_MV3", "PARAM_16").numberValue = 0;
                            calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
                            if (App.mainWindow != null)
                            {
                                App.mainWindow.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.Send, new System.Action(() =>
                                {
                                    Dialog dialog = new Dialog(DIALOGTYPE.OK_NOK, "Lüfter Prüfen", "Dreht sich der Lüfter?");
                                    dialog.Show();

                                    TestItem testItemWarnSound = (TestItem)calibration.testItems["testFan"];
                                    testItemWarnSound.value = 0;
                                    testItemWarnSound.deviation = "";
                                    testItemWarnSound.result = dialog.Result == DIALOGRESULT.OK ? "OK" : "NOK";
                                }));
                            }
                            calibration.progressContainer.addComplete();

                            calibration.addTextLog("Abgleich beendet");
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Separates a user abort, which makePause turns into an exception after
                // cancelTask, from other failures; either way the remaining checks are skipped.
                if (!calibration.cancelTask)
                {
                    calibration.addTextLog("Fehler aufgetretten");
                }
                else
                {
                    calibration.addTextLog("Vorgang abgebrochen");
                }
                // The finally block still runs after this return.
                return;
            }
            finally
            {
                // Declared before the try blocks so the UI action posted at the end sees the final
                // verdict.
                bool nokTest = false;
                try
                {
                    calibration.addTextLog("Alles aus");
                    // Runs only when calibration.tool has a DIAG_SETUP_MV3 structure.
                    if (calibration.tool.dataStructsHash["DIAG_SETUP_MV3"] != null)
                    {
                        // All targets and enable states go to 0 in one write.
                        calibration.tool.getParameter("DIAG_SETUP_MV3", "VOLTAGE_TARGET").numberValue = 0;
                        calibration.tool.getParameter("DIAG_SETUP_MV3", "CURRENT_TARGET").numberValue = 0;
                        calibration.tool.getParameter("DIAG_SETUP_MV3", "GREEN_LED_STATE").numberValue = 0;
                        calibration.tool.getParameter("DIAG_SETUP_MV3", "RED_LED_STATE").numberValue = 0;
                        calibration.tool.getParameter("DIAG_SETUP_MV3", "BLUE_LED_STATE").numberValue = 0;
                        calibration.tool.getParameter("DIAG_SETUP_MV3", "FAN_STATE").numberValue = 0;
                        calibration.tool.getParameter("DIAG_SETUP_MV3", "PARAM_16").numberValue = 0;
                        calibration.tool.getParameter("DIAG_SETUP_MV3", "LT_STATE").numberValue = 0;
                        calibration.tool.getParameter("DIAG_SETUP_MV3", "CHARGE_STATE").numberValue = 0;
                        calibration.tool.getParameter("DIAG_SETUP_MV3", "DISCHARGE_STATE").numberValue = 0;
                        calibration.tool.getParameter("DIAG_SETUP_MV3", "OPTO_5V_STATE").numberValue = 0;
                        calibration.tool.getParameter("DIAG_SETUP_MV3", "ADC_CS_STATE").numberValue = 0;
                        calibration.tool.getParameter("DIAG_SETUP_MV3", "PSU_STATE").numberValue = 0;
                        // Uses the local tool, which is null if no MV3 was found; the exception
                        // then lands in the empty catch and the relay reset below is skipped as
                        // well.
                        calibration.waitStructChanged((DataStruct)tool.dataStructsHash["DIAG_SETUP_MV3"]);
                    }
                    // Any exception here, including one from a makePause check, silently skips the
                    // rest of the switch-off.
                    switchRelais(calibration, 0x00);
                }
                catch { }
                try
                {

                    // Any row other than totalResult with a null, empty or NOK result makes the
                    // run NOK; the loop stops at the first one.
                    foreach (DictionaryEntry entry in calibration.testItems)
                    {
                        if (((String)entry.Key) != "totalResult")
                        {
                            if (((TestItem)entry.Value).result == null || ((TestItem)entry.Value).result == "NOK" || ((TestItem)entry.Value).result == "")
                            {
                                nokTest = true;
                                break;
                            }
                        }
                    }
                    ((TestItem)calibration.testItems["totalResult"]).result = nokTest ? "NOK" : "OK";
                    // Only a fully passing run gets today's date in SN_ITEM_1, replacing the fixed
                    // date written at the start.
                    if(nokTest == false)
                    { 
                        calibration.tool.getParameter("TOOL_TEXT_VALUES_MV3", "SN_ITEM_1").textValue = DateTime.Now.ToString("dd.MM.yyyy");
                        calibration.waitStructChanged((DataStruct)tool.dataStructsHash["TOOL_TEXT_VALUES_MV3"]);
                        calibration.addTextLog("Abgleichdatum eingetragen");
                    }
                }
                catch { }
                try
                {
                    if (App.mainWindow != null)
                    {
                        // BeginInvoke queues report writing and UI reset on the UI thread without
                        // waiting, because WriteLogFile reads LogText, a UI object.
                        App.mainWindow.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, new System.Action(() =>
                        {
                            // The text log is written before the HTML report; each sets
                            // tool.environment.fileName to its own path.
                            calibration.WriteLogFile();
                            calibration.WriteHTMLFile();
                            // Light red for NOK, light green for OK; Start_Button_Click sets it
                            // back to white.
                            calibration.LogText.Background = nokTest ? new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 223, 223)) : new SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 223, 255, 223));
                            calibration.StartButton.IsEnabled = true;
                            calibration.AbortButton.IsEnabled = false;
                            calibration.SetupButton.IsEnabled = true;
                            calibration.CalibrationProgressBar.Visibility = Visibility.Hidden;
                        }));
                    }
                }
                catch { }
                // One last completion before resetProgress zeroes the counter for the next run.
                calibration.progressContainer.addComplete();
                calibration.progressContainer.resetProgress();
            }
        }

        /// <summary>
        /// Saves the plain text of LogText as log_ plus a timestamp in a folder per serial number
        /// under App.configurationEtc.dataFolder, creating both folders when missing; if a folder
        /// cannot be created it returns without writing. It reads a UI object, so it runs on the UI
        /// thread, and it stores the path in tool.environment.fileName, which WriteHTMLFile
        /// overwrites right after.
        /// </summary>
        public void WriteLogFile()
        {
            string filepath = App.configurationEtc.dataFolder;

            try {
                if (!Directory.Exists(filepath + "\\Abgleich"))
                {
                    Directory.CreateDirectory(filepath + "\\Abgleich");
                }

                if (!Directory.Exists(filepath + "\\Abgleich\\" + this.tool.toolSerienNumber))
                {
                    Directory.CreateDirectory(filepath + "\\Abgleich\\" + this.tool.toolSerienNumber);
                }
            }
            catch
            {
                return;
            }

            this.tool.environment.fileName = filepath + "\\Abgleich\\" + this.tool.toolSerienNumber + "\\";
            // The timestamp goes to the second, so runs on the same board get separate files.
            this.tool.environment.fileName += "log_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".txt";

            if (this.LogText.Document != null)
            {
                using(FileStream fileStream = new FileStream(tool.environment.fileName, FileMode.OpenOrCreate, FileAccess.Write))
                {
                    TextRange textRange = new TextRange(this.LogText.Document.ContentStart, this.LogText.Document.ContentEnd);
                    // DataFormats.Text saves only the text of the log, without fonts or colours.
                    textRange.Save(fileStream, DataFormats.Text);
                }
            }
        }


        /// <summary>
        /// Writes the result table as an HTML page whose name starts with OK or NOK depending on
        /// totalResult, in the same folder as the text log. Header fields come from
        /// App.ccurrentTool, rows from testList in list order with totalResult as table footer; any
        /// exception, such as a null current tool, ends the method silently.
        /// </summary>
        public void WriteHTMLFile()
        {
            try
            {
                bool status = false;
                if (this.testItems != null)
                {
                    // Only the exact string OK counts as passing; an empty or null result gives a
                    // NOK file name.
                    if (((TestItem)testItems["totalResult"]).result == "OK")
                    {
                        status = true;
                    }
                    else
                    {
                        status = false;
                    }
                }
                else return;

                string filepath = App.configurationEtc.dataFolder;

                try
                {
                    if (!Directory.Exists(filepath + "\\Abgleich"))
                    {
                        Directory.CreateDirectory(filepath + "\\Abgleich");
                    }

                    if (!Directory.Exists(filepath + "\\Abgleich\\" + this.tool.toolSerienNumber))
                    {
                        Directory.CreateDirectory(filepath + "\\Abgleich\\" + this.tool.toolSerienNumber);
                    }
                }
                catch
                {
                    return;
                }

                this.tool.environment.fileName = filepath + "\\Abgleich\\" + this.tool.toolSerienNumber + "\\";
                this.tool.environment.fileName += (status ? "OK" : "NOK") + "_Abgleichprotokoll_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".html";

                // StreamWriter created from a path writes UTF-8, matching the meta charset written
                // below.
                using (StreamWriter writter = new StreamWriter(this.tool.environment.fileName))
                {
                    string testerName = App.configurationMeasTools.tester;

                    writter.Write("");
                    writter.Write("<!DOCTYPE html>");
                    writter.Write("\r\n");
                    writter.Write("");
                    writter.Write("<html lang=\"de\">");
                    writter.Write("\r\n");
                    writter.Write("\t");
                    writter.Write("<head>\r\n");
                    writter.Write("\r\n"); 

                    writter.Write("\t\t");
                    writter.Write("<meta charset=\"utf-8\"/>");
                    writter.Write("\r\n");
                    writter.Write("\t\t");
                    writter.Write("<meta name=\"viewport\" content=\"width=device-width, initial-scale=1.0\"/>");
                    writter.Write("\r\n");
                    writter.Write("\t\t");
                    writter.Write("<title>MV3-Abgleich</title>");
                    writter.Write("\r\n");
                    writter.Write("\t\t");
                    writter.Write("<style type=\"text/css\" media=\"screen\">");
                    writter.Write("\r\n");
                    writter.Write("\t\t\t");
                    writter.Write("tbody   {margin: 2.0em;}");
                    writter.Write("\r\n");
                    writter.Write("\t\t\t");
                    writter.Write("h2      {padding: 0.0em 0.0em 0.0em 0.0em;}");
                    writter.Write("\r\n");
                    writter.Write("\t\t\t");
                    writter.Write("table   { border-collapse: collapse; width: 100%; }");
                    writter.Write("\r\n");
                    writter.Write("\t\t\t");
                    writter.Write("td,\tth  { padding: 0.2em 0.0em 0.0em 0.0em; text-align: left; }");
                    writter.Write("\r\n");
                    writter.Write("\t\t\t");
                    writter.Write("#result thead th {border-bottom: 2px solid black; text-align: left;}");
                    writter.Write("\r\n"); 
                    writter.Write("\t\t\t");
                    writter.Write("tfoot td { border-top: 2px solid black; text-align: left; }");
                    writter.Write("\r\n");
                    writter.Write("\t\t\t");
                    writter.Write("td      { text-align: left; }");
                    writter.Write("\r\n");
                    writter.Write("\t\t\t");
                    // Column 4 is the verdict: red and bold by default; td.paid comes later with
                    // the same specificity, so OK cells are shown green.
                    writter.Write("td:nth-child(4) { color: red; font-weight: bold; }");
                    writter.Write("\r\n"); 
                    writter.Write("\t\t\t");
                    writter.Write("td.paid { color: green; font-weight: normal; }");
                    writter.Write("\r\n");
                    writter.Write("\t\t\t");
                    writter.Write("p       { margin: 0.0em 2.0em 0.0em 0.0em; float: left; font-weight: bold; }");
                    writter.Write("\r\n");
                    writter.Write("\t\t");
                    writter.Write("</style>");
                    writter.Write("\r\n");
                    writter.Write("\t");
                    writter.Write("</head>");
                    writter.Write("\r\n");
                    writter.Write("\t");
                    writter.Write("<body>");
                    writter.Write("\r\n");
                    writter.Write("\t\t");
                    writter.Write("<h2>MV3 Abgleich Protokoll</h2>");
                    writter.Write("\r\n"); 
                    writter.Write("\t\t");
                    // Serial and firmware come from App.ccurrentTool, the board set by
                    // automaticCalibrationThread, not from this.tool.
                    writter.Write("<p>SN: " + App.ccurrentTool.toolSerienNumber + "</p>");
                    writter.Write("\r\n");
                    writter.Write("\t\t");
                    // firmwareVersion needs at least four elements.
                    writter.Write("<p>FW: " + App.ccurrentTool.firmwareVersion[0] + "." + App.ccurrentTool.firmwareVersion[1] + "." + App.ccurrentTool.firmwareVersion[2] + "." + App.ccurrentTool.firmwareVersion[3] + "</p>");
                    writter.Write("\r\n");
                    writter.Write("\t\t");
                    writter.Write("<p>FW-Datum: " + App.ccurrentTool.getParameter("TOOL_TEXT_VALUES_MV3", "FW_DATE").textValue);
                    writter.Write("\t\t");
                    writter.Write("<p>MV3-Manager-Version: " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version);
                    writter.Write("\t\t");
                    writter.Write("<p>Datum: " + DateTime.Now.ToString("dd.MM.yyyy") + "</p>");
                    writter.Write("\r\n"); 
                    writter.Write("\t\t");
                    writter.Write("<p>Uhrzeit: " + DateTime.Now.ToString("HH:mm") + "</p>");
                    writter.Write("\r\n"); 
                    writter.Write("\t\t");
                    writter.Write("<p>Prüfer: " + testerName + "</p>");
                    writter.Write("\r\n"); 
                    writter.Write("\t\t");
                    writter.Write("<table id=\"result\">");
                    writter.Write("\r\n"); 
                    writter.Write("\t\t\t");
                    writter.Write("<thead>");
                    writter.Write("\r\n"); 
                    writter.Write("\t\t\t\t");
                    writter.Write("<tr>");
                    writter.Write("\r\n"); 
                    writter.Write("\t\t\t\t\t");
                    writter.Write("<th>Test:</th>");
                    writter.Write("\r\n"); 
                    writter.Write("\t\t\t\t\t");
                    writter.Write("<th>Gemessen:</th>");
                    writter.Write("\r\n"); 
                    writter.Write("\t\t\t\t\t");
                    writter.Write("<th>Abweichung:</th>");
                    writter.Write("\r\n"); 
                    writter.Write("\t\t\t\t\t");
                    writter.Write("<th>Bewertung:</th>");
                    writter.Write("\r\n"); 
                    writter.Write("\t\t\t\t");
                    writter.Write("</tr>");
                    writter.Write("\r\n"); 
                    writter.Write("\t\t\t");
                    writter.Write("</thead>");
                    writter.Write("\r\n"); 
                    writter.Write("\t\t\t");
                    writter.Write("<tbody>");
                    writter.Write("\r\n"); 
                    if (this.testList != null)
                    {
                        foreach (TestItem test in testList)
                        {
                            if(test.key != "totalResult")
                            {
                                writter.Write("\t\t\t\t");
                                writter.Write("<tr>");
                                writter.Write("\r\n"); 
                                writter.Write("\t\t\t\t\t");
                                writter.Write("<td>" + test.testDescription + "</td>");
                                writter.Write("\r\n"); 
                                writter.Write("\t\t\t\t\t");
                                // Three decimals; rows without a measured value show 0.000 because
                                // the run resets every value to 0.
                                writter.Write("<td>" + test.value.ToString("0.000") + "</td>");
                                writter.Write("\r\n"); 
                                writter.Write("\t\t\t\t\t");
                                writter.Write("<td>" + test.deviation + "</td>");
                                writter.Write("\r\n");
                                // An empty result gives an empty cell; a null result is not empty
                                // and is written as NOK.
                                if (test.result != "")
                                {
                                    writter.Write("\t\t\t\t\t");
                                    writter.Write(test.result == "OK" ? "<td class=\"paid\">OK</td>" : "<td>NOK</td>");
                                    writter.Write("\r\n"); 
                                }
                                else
                                {
                                    writter.Write("\t\t\t\t\t");
                                    writter.Write("<td></td>");
                                    writter.Write("\r\n"); 
                                }
                                writter.Write("\t\t\t\t");
                                writter.Write("</tr>");
                                writter.Write("\r\n");
                            }
                        }
                    }

                    writter.Write("\t\t\t");
                    writter.Write("</tbody>");
                    writter.Write("\r\n"); 
                    if (this.testList != null)
                    {
                        // The second pass writes only the totalResult row, as tfoot after the
                        // body.
                        foreach (TestItem test in testList)
                        {
                            if (test.key == "totalResult")
                            {
                                writter.Write("\t\t\t");
                                writter.Write("<tfoot>");
                                writter.Write("\r\n"); 
                                writter.Write("\t\t\t\t");
                                writter.Write("<tr>");
                                writter.Write("\r\n"); 
                                writter.Write("\t\t\t\t\t");
                                writter.Write("<td>Gesamt</td>");
                                writter.Write("\r\n"); 
                                writter.Write("\t\t\t\t\t");
                                writter.Write("<td></td>");
                                writter.Write("\r\n"); 
                                writter.Write("\t\t\t\t\t");
                                writter.Write("<td></td>");
                                writter.Write("\r\n"); 
                                writter.Write("\t\t\t\t\t");
                                writter.Write(test.result == "OK" ? "<td class=\"paid\">OK</td>" : "<td>NOK</td>");
                                writter.Write("\r\n"); 
                                writter.Write("\t\t\t\t");
                                writter.Write("</tr>");
                                writter.Write("\r\n"); 
                                writter.Write("\t\t\t");
                                writter.Write("</tfoot>");
                                writter.Write("\r\n");
                            }
                        }
                    }
                    writter.Write("\t\t");
                    writter.Write("</table>");
                    writter.Write("\r\n"); 
                    writter.Write("\t");
                    writter.Write("</body>");
                    writter.Write("\r\n"); 
                    writter.Write("");
                    writter.Write("</html>");
                    writter.Write("\r\n");
                    
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Refreshes the displayed tester name from the configuration each time the tab gets focus.
        /// </summary>
        private void TabItem_GotFocus(object sender, RoutedEventArgs e)
        {
            this.TesterTextBlock.Text = App.configurationMeasTools.tester;
        }

        /// <summary>
        /// Builds a FlowDocument with a logo, a header table and the result table and sends it to a
        /// printer chosen in PrintDialog; nothing is printed if the dialog is cancelled.
        /// </summary>
        private void PrintButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Without a board, this.tool becomes a new Tool with a fixed serial number and
                // firmware version, which the header rows then show.
                if (this.tool == null)
                {
                    this.tool = new toolmanager.Parameter.Tool();
                    this.tool.toolSerienNumber = "17160005";
                    this.tool.firmwareVersion = new int[]{1,0,2,2};
                }

                var flowDoc = new FlowDocument();
                flowDoc.FontSize = 10;

                // The logo comes from a pack URI to a resource compiled into the toolmanager
                // assembly.
                BitmapImage bitmap = new BitmapImage(new Uri("pack://application:,,,/toolmanager;component/Resources/VelleRia.png", UriKind.RelativeOrAbsolute));
                System.Windows.Controls.Image image =  new System.Windows.Controls.Image();
                image.Source = bitmap;
                flowDoc.Blocks.Add(new BlockUIContainer(image));

                //Tabelle für Kopf
                Table headerTable = new Table();
                // Three equal star columns; the title row below spans all three.
                headerTable.Columns.Add(new TableColumn(){Width = new System.Windows.GridLength(1.0, GridUnitType.Star)});
                headerTable.Columns.Add(new TableColumn(){Width = new System.Windows.GridLength(1.0, GridUnitType.Star)});
                headerTable.Columns.Add(new TableColumn(){Width = new System.Windows.GridLength(1.0, GridUnitType.Star)});
                TableRowGroup group = new TableRowGroup();

                TableRow rowSection = new TableRow();
                Run runSection = new Run("MV3 Abgleich-Protokoll");
                runSection.FontFamily = new System.Windows.Media.FontFamily("Global Monospace, Courier New");
                runSection.FontSize = 13;
                runSection.FontWeight = FontWeights.Bold;
                rowSection.Cells.Add(new TableCell(new Paragraph(runSection){}){ColumnSpan = 3});
                group.Rows.Add(rowSection);

                TableRow row1 = new TableRow();

                Run run1 = new Run("SN: " + this.tool.toolSerienNumber + "             ");
                run1.FontFamily = new System.Windows.Media.FontFamily("Global Monospace, Courier New");
                run1.FontSize = 11;
                run1.FontWeight = FontWeights.Bold;
                row1.Cells.Add(new TableCell(new Paragraph(run1)));


                group.Rows.Add(row1);

                TableRow row2 = new TableRow();

                Run run2 = new Run("FW: " + this.tool.firmwareVersion[0] + "." + this.tool.firmwareVersion[1] + "." + this.tool.firmwareVersion[2] + "." + this.tool.firmwareVersion[3]);
                run2.FontFamily = new System.Windows.Media.FontFamily("Global Monospace, Courier New");
                run2.FontSize = 11;
                run2.FontWeight = FontWeights.Bold;
                row2.Cells.Add(new TableCell(new Paragraph(run2)));

                // The firmware date comes from App.ccurrentTool even when this.tool was just
                // created; with no current board the exception is caught at the end and only
                // traced.
                run2 = new Run("FW-Datum: " + App.ccurrentTool.getParameter("TOOL_TEXT_VALUES_MV3", "FW_DATE").textValue);
                run2.FontFamily = new System.Windows.Media.FontFamily("Global Monospace, Courier New");
                run2.FontSize = 11;
                run2.FontWeight = FontWeights.Bold;
                row2.Cells.Add(new TableCell(new Paragraph(run2)));
                
                run2 = new Run("MV3-Manager-Version: " + System.Reflection.Assembly.GetExecutingAssembly().GetName().Version);
                run2.FontFamily = new System.Windows.Media.FontFamily("Global Monospace, Courier New");
                run2.FontSize = 11;
                run2.FontWeight = FontWeights.Bold;
                row2.Cells.Add(new TableCell(new Paragraph(run2)));
                group.Rows.Add(row2);

                TableRow row3 = new TableRow();
                Run run3 = new Run("Datum: " + DateTime.Now.ToString("dd.MM.yyyy"));
                run3.FontFamily = new System.Windows.Media.FontFamily("Global Monospace, Courier New");
                run3.FontSize = 11;
                run3.FontWeight = FontWeights.Bold;
                row3.Cells.Add(new TableCell(new Paragraph(run3)));

                run3 = new Run("Uhrzeit: " + DateTime.Now.ToString("HH:mm"));
                run3.FontFamily = new System.Windows.Media.FontFamily("Global Monospace, Courier New");
                run3.FontSize = 11;
                run3.FontWeight = FontWeights.Bold;
                row3.Cells.Add(new TableCell(new Paragraph(run3)));

                run3 = new Run("Prüfer: " + App.configurationMeasTools.tester);
                run3.FontFamily = new System.Windows.Media.FontFamily("Global Monospace, Courier New");
                run3.FontSize = 11;
                run3.FontWeight = FontWeights.Bold;
                row3.Cells.Add(new TableCell(new Paragraph(run3)));
                group.Rows.Add(row3);

                headerTable.RowGroups.Add(group);
                flowDoc.Blocks.Add(headerTable);

                //Tabelle Restlicher Text
                Table messageTable = new Table();
                // The description column gets 1.8 shares of the width, the other three columns 1
                // each.
                messageTable.Columns.Add(new TableColumn(){Width = new System.Windows.GridLength(1.8, GridUnitType.Star)});
                messageTable.Columns.Add(new TableColumn(){Width = new System.Windows.GridLength(1.0, GridUnitType.Star)});
                messageTable.Columns.Add(new TableColumn(){Width = new System.Windows.GridLength(1.0, GridUnitType.Star)});
                messageTable.Columns.Add(new TableColumn(){Width = new System.Windows.GridLength(1.0, GridUnitType.Star)});
                messageTable.CellSpacing = 0;
                TableRowGroup messageGroup = new TableRowGroup();
                
                TableRow messageRow = new TableRow();
                Run messageRun = new Run("Test:");
                messageRun.FontFamily = new System.Windows.Media.FontFamily("Global Monospace, Courier New");
                messageRun.FontWeight = FontWeights.Bold;
                messageRow.Cells.Add(new TableCell(new Paragraph(messageRun){Margin = new Thickness(0, 0, 0, 0)}));

                messageRun = new Run("Gemessen:");
                messageRun.FontFamily = new System.Windows.Media.FontFamily("Global Monospace, Courier New");
                messageRun.FontWeight = FontWeights.Bold;
                messageRow.Cells.Add(new TableCell(new Paragraph(messageRun){Margin = new Thickness(0, 0, 0, 0)}));

                messageRun = new Run("Abweichung:");
                messageRun.FontFamily = new System.Windows.Media.FontFamily("Global Monospace, Courier New");
                messageRun.FontWeight = FontWeights.Bold;
                messageRow.Cells.Add(new TableCell(new Paragraph(messageRun){Margin = new Thickness(0, 0, 0, 0)}));

                messageRun = new Run("Bewertung:");
                messageRun.FontFamily = new System.Windows.Media.FontFamily("Global Monospace, Courier New");
                messageRun.FontWeight = FontWeights.Bold;
                messageRow.Cells.Add(new TableCell(new Paragraph(messageRun){Margin = new Thickness(0, 0, 0, 0)}));
                messageGroup.Rows.Add(messageRow);

                TableRow messageLineRow = new TableRow();
                // A Separator in a BlockUIContainer spanning four columns draws the line under the
                // headings.
                messageLineRow.Cells.Add(new TableCell(new BlockUIContainer(new System.Windows.Controls.Separator())){ColumnSpan = 4});
                messageGroup.Rows.Add(messageLineRow);

                foreach (TestItem test in testList)
                {
                    // A second separator goes right before the totalResult row, wherever it is in
                    // the list.
                    if (test.key == "totalResult")
                    {
                    TableRow ergebnisLineRow = new TableRow();
                    ergebnisLineRow.Cells.Add(new TableCell(new BlockUIContainer(new System.Windows.Controls.Separator())){ColumnSpan = 4});
                    messageGroup.Rows.Add(ergebnisLineRow);
                    }
                    TableRow testRow = new TableRow();

                    Run testRun = new Run(test.testDescription);
                    testRun.FontFamily = new System.Windows.Media.FontFamily("Global Monospace, Courier New");
                    testRow.Cells.Add(new TableCell(new Paragraph(testRun){Margin = new Thickness(0, 0, 0, 0)}));

                    // Format 0.00# shows two or three decimals, e.g. 1.5 as 1.50 and 1.2346 as
                    // 1.235.
                    testRun = new Run(test.value.ToString("0.00#"));
                    testRun.FontFamily = new System.Windows.Media.FontFamily("Global Monospace, Courier New");
                    testRow.Cells.Add(new TableCell(new Paragraph(testRun){Margin = new Thickness(0, 0, 0, 0)}));

                    testRun = new Run(test.deviation);
                    testRun.FontFamily = new System.Windows.Media.FontFamily("Global Monospace, Courier New");
                    testRow.Cells.Add(new TableCell(new Paragraph(testRun){Margin = new Thickness(0, 0, 0, 0)}));

                    testRun = new Run(test.result);
                    testRun.FontFamily = new System.Windows.Media.FontFamily("Global Monospace, Courier New");
                    // Green only for the exact string OK; empty or NOK results are red.
                    testRun.Foreground = test.result == "OK" ? new SolidColorBrush(System.Windows.Media.Colors.Green) : new SolidColorBrush(System.Windows.Media.Colors.Red);
                    testRow.Cells.Add(new TableCell(new Paragraph(testRun){Margin = new Thickness(0, 0, 0, 0)}));
                    messageGroup.Rows.Add(testRow);
                }


                messageTable.RowGroups.Add(messageGroup);
                flowDoc.Blocks.Add(messageTable);

                // Status and folders are derived as in WriteHTMLFile for an .xps name stored in
                // tool.environment.fileName; if testItems is null the method returns before
                // printing.
                bool status = false;
                if (this.testItems != null)
                {
                    if (((TestItem)testItems["totalResult"]).result == "OK")
                    {
                        status = true;
                    }
                    else
                    {
                        status = false;
                    }
                }
                else return;

                string filepath = App.configurationEtc.dataFolder;

                try
                {
                    if (!Directory.Exists(filepath + "\\Abgleich"))
                    {
                        Directory.CreateDirectory(filepath + "\\Abgleich");
                    }

                    if (!Directory.Exists(filepath + "\\Abgleich\\" + this.tool.toolSerienNumber))
                    {
                        Directory.CreateDirectory(filepath + "\\Abgleich\\" + this.tool.toolSerienNumber);
                    }
                }
                catch
                {
                    return;
                }

                this.tool.environment.fileName = filepath + "\\Abgleich\\" + this.tool.toolSerienNumber + "\\";
                this.tool.environment.fileName += (status ? "OK" : "NOK") + "_Abgleichprotokoll_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".xps";
                
                Trace.WriteLine(flowDoc);
                Trace.WriteLine(flowDoc);
                // FlowDocument sizes are device-independent units of 1/96 inch, so 418 × 528 is
                // about 4.35 × 5.5 inches.
                flowDoc.PageWidth  = 418;
                flowDoc.PageHeight = 528; // 5.5  * 96;
                flowDoc.PagePadding = new Thickness(30,20,20,30);
                PrintDialog pd = new PrintDialog();
                // ShowDialog returns a nullable bool; only an explicit true prints.
                if (pd.ShowDialog() == true)
                {
                    // The FlowDocument's paginator lays the content out in pages of the size set
                    // above; the second argument is the print job description.
                    pd.PrintDocument(((IDocumentPaginatorSource)flowDoc).DocumentPaginator, "Abgleich-MV3");
                }
            }
            catch (Exception)
            {
                // Any exception, for example from a missing current board, ends printing with only
                // this trace line.
                Trace.WriteLine("hier");
            }
        }
    }
}
