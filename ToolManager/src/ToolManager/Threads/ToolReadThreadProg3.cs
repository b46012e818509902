/*
 * Runs on its own thread and reads every data structure of a connected tool into its structure
 * hash, then updates the GUI. ReadThread waits for the tool type and resets the progress counters
 * that estimateStructs and completeStructs form. For live connections it reads firmware version,
 * clock and required application version. Next it registers EEPROM structures per tool type and,
 * unless readOutQuick is set, SD-card structures whose number depends on program, barcode and
 * chain records. It polls until every structure is synchronized, then sets the serial number,
 * saves a shadow copy and offers clock or version dialogs. waitForStructure blocks until one
 * structure arrives and throws when no progress is seen for its timeout.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using toolmanager.Parameter;
using System.Timers;
using st = System.Threading;

namespace toolmanager.Threads
{
    /// <summary>
    /// Holds only static members; ReadThread is the thread entry point and waitForStructure is the
    /// blocking helper it calls for each structure it must have before continuing.
    /// </summary>
    class ToolReadThreadProg3
    {
        /// <summary>
        /// Expects param to be a ThreadingHelper whose tool is already set, which fits a
        /// ParameterizedThreadStart entry. Any failure inside the main try ends in the catch below,
        /// which shows an error dialog and suspends the communication thread. The Connect button is
        /// disabled at the start and enabled again at the end on both paths.
        /// </summary>
        public static void ReadThread(object param)
        {
            #region parameter prepare

            // The cast throws InvalidCastException outside the try block if param is not a
            // ThreadingHelper, so that case skips the error dialog and never re-enables the
            // Connect button.
            ThreadingHelper threadHelper;
            threadHelper = (ThreadingHelper)param;
            // The thread name includes the connection name, so log lines from several tools can be
            // told apart; this dereferences tool.connection before any null check, unlike the
            // later checks on the connection.
            threadHelper.threadName = "TOOL-READ-THREAD " + threadHelper.tool.connection.name;
            Tool tempTool;

            tempTool = threadHelper.tool;

            #endregion

            // Both dates start as the current time so the clock dialog has values even when the
            // DATE block is skipped; toolDate later holds the PC time when DATE arrived, and
            // thisDate holds the DATE struct's timestamp.
            DateTime toolDate;
            DateTime thisDate;

            toolDate = DateTime.Now;
            thisDate = DateTime.Now;
            // The versions stay null unless the versioning block runs; both the minimum-version
            // dialog and the catch block test for null first, so a null version skips their
            // comparisons.
            Version tempVersion = null;
            Version minVersion = null;
            Version currentVersion = null;

            // Marks the read as running; it is cleared at the end of the success path or in the
            // catch block.
            tempTool.toolReadActive = true;
            threadHelper.addLog("gestartet");

            // BeginInvoke queues the change on the UI thread without waiting, because this worker
            // thread must not touch WPF controls directly.
            App.mainFrame.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind,
                            (Action)(() => { App.mainFrame.Connect_Button.IsEnabled = false; }));

            try
            {
                #region Environment settings and structs init

                // Polls up to 30 times at 100 ms, about 3 seconds, for toolType to be set
                // elsewhere; after that the exception sends the read to the error dialog.
                int structTimeout = 30;
                while (tempTool.toolType == TOOL_TYPE.UNBEKANNT)
                {
                    if (structTimeout == 0)
                    {
                        threadHelper.addLog("Tool-Typ kann nicht ermittelt werden");
                        throw new Exception("Tool-Typ kann nicht ermittelt werden");
                    }
                    structTimeout--;
                    st.Thread.Sleep(100);
                }

                // Each case first discards the counted-complete structures from the estimate,
                // zeroes completeStructs and then adds a fixed per-type base. Example: estimate 40
                // and complete 12 before a first-group tool gives 40 - 12 = 28, complete 0, then
                // 28 + 17 = 45. Locking environment keeps these three updates atomic against other
                // users of the counters.
                switch (tempTool.toolType)
                {
                    #region PROG3 - TORQBEE - ACCUTOOL - PROG5 - IXLELIN - TORQUEFOX2 - OPTIBLIND 
                    case TOOL_TYPE.PROG3:
                    case TOOL_TYPE.TORQBEE:
                    case TOOL_TYPE.ACCUTOOL:
                    case TOOL_TYPE.PROG5:
                    case TOOL_TYPE.IXLELIN:
                    case TOOL_TYPE.TORQUEFOX2:
                    case TOOL_TYPE.OPTIBLIND:
                    case TOOL_TYPE.PANASONIC:
                        lock (tempTool.environment)
                        {
                            threadHelper.addLog("Tool = " + tempTool.toolType.ToString());
                            tempTool.environment.estimateStructs -= tempTool.environment.completeStructs;
                            tempTool.environment.completeStructs = 0;
                            tempTool.environment.estimateStructs += 17;
                        }
                        break;
                    #endregion

                    #region NIETVSAUER2 - RENRILOR
                    // Same reset as above with a larger fixed base for this pair of tool types.
                    case TOOL_TYPE.NIET2:
                    case TOOL_TYPE.RENRILOR:
                        lock (tempTool.environment)
                        {
                            threadHelper.addLog("Tool = " + tempTool.toolType.ToString());
                            tempTool.environment.estimateStructs -= tempTool.environment.completeStructs;
                            tempTool.environment.completeStructs = 0;
                            tempTool.environment.estimateStructs += 35;
                        }
                        break;
                    #endregion

                    #region MV3
                    // Same reset for MV3 only; the log line names the type directly instead of
                    // calling ToString.
                    case TOOL_TYPE.MV3:
                        lock (tempTool.environment)
                        {
                            threadHelper.addLog("Tool = MV3");
                            tempTool.environment.estimateStructs -= tempTool.environment.completeStructs;
                            tempTool.environment.completeStructs = 0;
                            tempTool.environment.estimateStructs += 76;
                        }
                        break;
                    #endregion

                    #region TCB
                    // Same reset for TCB, with the smallest fixed base of all types.
                    case TOOL_TYPE.TCB:
                        lock (tempTool.environment)
                        {
                            threadHelper.addLog("Tool = TCB");
                            tempTool.environment.estimateStructs -= tempTool.environment.completeStructs;
                            tempTool.environment.completeStructs = 0;
                            tempTool.environment.estimateStructs += 2;
                        }
                        break;
                    #endregion

                    #region SHORTY
                    // Same reset for SHORTY; the log text uses a different label than the enum
                    // name, and the later code for this type reads BUMBLE_ structures.
                    case TOOL_TYPE.SHORTY:
                        lock (tempTool.environment)
                        {
                            threadHelper.addLog("Tool = BUMBLE");
                            tempTool.environment.estimateStructs -= tempTool.environment.completeStructs;
                            tempTool.environment.completeStructs = 0;
                            tempTool.environment.estimateStructs += 6;
                        }
                        break;
                    #endregion

                    #region TC_SMALL
                    case TOOL_TYPE.TC_SMALL:
                        lock (tempTool.environment)
                        {
                            threadHelper.addLog("Tool = TC_EAI204");
                            tempTool.environment.estimateStructs -= tempTool.environment.completeStructs;
                            tempTool.environment.completeStructs = 0;
                            tempTool.environment.estimateStructs += 5;
                        }
                        break;
                    #endregion

                    // A type that is known but not handled here aborts the read through the catch
                    // block, so a new TOOL_TYPE value needs a case in this switch and in every
                    // later switch.
                    default:
                        threadHelper.addLog("Tool = unbekannt");
                        throw new Exception("Unbekanntes Werkzeug in ToolReadThreadProg3.ReadThread(...)");
                }

                // This variable is reused below as a scratch reference for TOOLCONFIG, TOOLSETUP,
                // PROGRECORD and other structures, not only for VERSION.
                DataStruct tempDataStructVersion = null;

                // Version and clock are read only from a live connection; a FileConnection or a
                // null connection skips this whole block.
                if (tempTool.connection != null && (tempTool.connection.GetType() != typeof(FileConnection)))
                {
                    #region VERSION lesen

                    tempDataStructVersion = (DataStruct)tempTool.dataStructsHash["VERSION"];

                    threadHelper.addLog("Version-TG einlesen");
                    // If no VERSION struct exists yet, one is created under the hash lock and
                    // counted once in the estimate. If it exists and the connection is an
                    // ETCConnection, the struct is set back to UNKNOWN so that waitForStructure
                    // waits for a fresh copy instead of returning the stale one at once.
                    if (tempDataStructVersion == null)
                    {
                        lock (tempTool.dataStructsHash.SyncRoot)
                        {
                            tempDataStructVersion = new DataStruct("VERSION", null);
                            tempTool.dataStructsHash.Add("VERSION", tempDataStructVersion);
                            tempTool.environment.estimateStructs++;
                        }
                    }
                    else
                    {
                        if (tempTool.connection.GetType() == typeof(ETCConnection))
                        {
                            tempDataStructVersion.state = STATE.UNKNOWN;
                            tempTool.environment.estimateStructs++;
                        }
                    }

                    // Blocks until VERSION is synchronized or changed; a timeout or a stopped
                    // communication thread throws and ends the read.
                    waitForStructure(ref tempTool, ref tempDataStructVersion, tempTool.connection.timeoutSek);

                    threadHelper.addLog("FW-Version bestimmen");
                    // stringToolType is taken from the tool's own TOOL_NAME text, independent of
                    // the enum that selected the code path.
                    tempTool.stringToolType = tempDataStructVersion.getGuiParameter("TOOL_NAME").textValue;
                    // Each dot-separated part that parses as an integer is stored at its position
                    // in firmwareVersion. Example: "2.1.0" stores 2, 1 and 0 in slots 0 to 2;
                    // "2.x.3" leaves slot 1 as it was but still puts 3 in slot 2, because the
                    // index advances on every part.
                    string[] version = tempDataStructVersion.getGuiParameter("FW_VERSION").textValue.Split('.');
                    byte versionIndex = 0;
                    foreach (string item in version)
                    {
                        int tempNumber = 0;
                        if (int.TryParse(item, out tempNumber))
                            tempTool.firmwareVersion[versionIndex] = tempNumber;
                        versionIndex++;
                    }
                    #endregion

                    #region Systemuhr

                    threadHelper.addLog("Systemuhr abfragen");
                    // The DATE structure is registered first and then fetched from the hash, so
                    // the local reference is the same object that the later dialog block checks by
                    // name.
                    tempTool.addNewStruct("DATE");
                    DataStruct tempDataStructDate = (DataStruct)tempTool.dataStructsHash["DATE"];
                    switch (tempTool.toolType)
                    {
                        case TOOL_TYPE.PROG3:
                        case TOOL_TYPE.TORQBEE:
                        case TOOL_TYPE.PROG5:
                        case TOOL_TYPE.MV3:
                        case TOOL_TYPE.IXLELIN:
                        case TOOL_TYPE.TORQUEFOX2:
                        case TOOL_TYPE.OPTIBLIND:
                        case TOOL_TYPE.PANASONIC:
                            #region Datumsstruktur einlesen für Tool mit Echtzeituhr
                            {
                                // Waiting for DATE is required here because its timestamp is
                                // compared with the PC clock right after it arrives.
                                waitForStructure(ref tempTool, ref tempDataStructDate, tempTool.connection.timeoutSek);
                                toolDate = DateTime.Now;
                                thisDate = tempDataStructDate.timeStamp;

                                switch (tempTool.toolType)
                                {
                                    case TOOL_TYPE.PROG3:
                                    case TOOL_TYPE.TORQBEE:
                                    case TOOL_TYPE.PROG5:
                                    case TOOL_TYPE.IXLELIN:
                                    case TOOL_TYPE.TORQUEFOX2:
                                    case TOOL_TYPE.OPTIBLIND:
                                    case TOOL_TYPE.PANASONIC:
                                        // Accepts a tool clock within 30 seconds of the PC clock.
                                        // Example: a timestamp 45 seconds behind falls outside the
                                        // window, and the struct becomes CHANGED only if the
                                        // firmware is at least programChains, which later triggers
                                        // the clock dialog.
                                        if (tempDataStructDate.timeStamp < DateTime.Now.AddSeconds(-30) ||
                                            tempDataStructDate.timeStamp > DateTime.Now.AddSeconds(30))     // Systemzeit des Toolmanagers prüfen
                                        {
                                            if (tempTool.compareFWVersion(tempTool.programChains) >= 0)
                                                tempDataStructDate.state = STATE.CHANGED;
                                        }
                                        break;
                                    // MV3 uses the same 30-second window but gates on dateVersion
                                    // instead of programChains.
                                    case TOOL_TYPE.MV3:
                                        if (tempDataStructDate.timeStamp < DateTime.Now.AddSeconds(-30) ||
                                            tempDataStructDate.timeStamp > DateTime.Now.AddSeconds(30))     // Systemzeit des Toolmanagers prüfen
                                        {
                                            if (tempTool.compareFWVersion(tempTool.dateVersion) >= 0)
                                                tempDataStructDate.state = STATE.CHANGED;
                                        }
                                        break;
                                }
                            }
                            #endregion
                            break;
                        default:
                            // Tool types without a clock read do not wait for DATE; marking it
                            // synchronized and counting it complete keeps the final all-structures
                            // check and the progress counter from waiting on it.
                            tempDataStructDate.state = STATE.SYNCRONIZED;
                            tempTool.environment.completeStructs++;
                            break;
                    }
                    #endregion
                }

                #region Versionierung
                // Only the first tool-type group, without ACCUTOOL, carries a VERSIONING
                // structure; all other types skip the application version check entirely.
                switch (tempTool.toolType)
                {
                    case (TOOL_TYPE.PROG3):
                    case (TOOL_TYPE.TORQBEE):
                    case (TOOL_TYPE.PROG5):
                    case (TOOL_TYPE.IXLELIN):
                    case (TOOL_TYPE.TORQUEFOX2):
                    case (TOOL_TYPE.OPTIBLIND):
                    case (TOOL_TYPE.PANASONIC):

                        threadHelper.addLog("TM-Version prüfen abfragen");
                        // The live path waits for VERSIONING and compares it; a FileConnection
                        // only logs that the check is skipped, leaving the versions null.
                        tempTool.addNewStruct("VERSIONING");
                        DataStruct tempDataStructVersioning = (DataStruct)tempTool.dataStructsHash["VERSIONING"];
                        if (tempTool.connection.GetType() != typeof(FileConnection))
                        {
                            waitForStructure(ref tempTool, ref tempDataStructVersioning, tempTool.connection.timeoutSek);

                            // currentVersion is this application's own assembly version, which is
                            // compared both to VERSION_1 here and to VERSION_2 after the read.
                            currentVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;

                            try
                            {
                                tempVersion = new Version(tempTool.getParameter("VERSIONING", "VERSION_1").textValue);
                                minVersion = new Version(tempTool.getParameter("VERSIONING", "VERSION_2").textValue);
                            }
                            catch      // Werkzeug ist älter als 2,1.0,0 und hat keine Versionierung, es wird deswegen aber nicht automatisch abgebrochen
                            {
                                tempVersion = new Version(0, 0, 0, 0);
                                minVersion = new Version(0, 0, 0, 0);
                            }

                            // An assembly older than the required version aborts the read; the
                            // catch block sees tempVersion set and shows a message naming that
                            // required version.
                            if (currentVersion.CompareTo(tempVersion) < 0)
                            {
                                new ThreadingHelper("WaitForStruct(...)").addLog("Toolmanager ist veraltet");
                                throw new Exception();
                            }
                        }
                        else
                            new ThreadingHelper("Check TM Version:").addLog("Toolmanager version wird nicht geprüft");
                        break;
                }
                #endregion

                threadHelper.addLog("EEPROM-Strukturen einlesen");

                #region EEPROM Strukturen einlesen
                // All EEPROM registrations for one tool happen inside a single lock on the hash,
                // so the completion scan further down never sees a half-built set of structures.
                lock (tempTool.dataStructsHash.SyncRoot)                          // This ensure that the code is thread safe - Nur ein Thread gleichzeitig kann die nächste Anweisung ausführen !!!
                {
                    threadHelper.addLog("Sind im Lock");
                    switch (tempTool.toolType)
                    {
                        case (TOOL_TYPE.ACCUTOOL):
                        case (TOOL_TYPE.PROG3):
                        case (TOOL_TYPE.TORQBEE):
                        case (TOOL_TYPE.PROG5):
                        case (TOOL_TYPE.IXLELIN):
                        case (TOOL_TYPE.TORQUEFOX2):
                        case (TOOL_TYPE.OPTIBLIND):
                        case (TOOL_TYPE.PANASONIC):
                            // For ACCUTOOL these four structures are registered and counted
                            // complete at once without waiting for data; the same names are
                            // registered again by the shared list below.
                            if (tempTool.toolType == TOOL_TYPE.ACCUTOOL)
                            {
                                tempTool.addNewStruct("CHAINRECORD");

                                ((DataStruct)tempTool.dataStructsHash["CHAINRECORD"]).state = STATE.SYNCRONIZED;
                                tempTool.environment.completeStructs++;

                                tempTool.addNewStruct("SCANRECORD");
                                ((DataStruct)tempTool.dataStructsHash["SCANRECORD"]).state = STATE.SYNCRONIZED;
                                tempTool.environment.completeStructs++;

                                tempTool.addNewStruct("BARCODE:0");
                                ((DataStruct)tempTool.dataStructsHash["BARCODE:0"]).state = STATE.SYNCRONIZED;
                                tempTool.environment.completeStructs++;

                                tempTool.addNewStruct("CHAIN:0");
                                ((DataStruct)tempTool.dataStructsHash["CHAIN:0"]).state = STATE.SYNCRONIZED;
                                tempTool.environment.completeStructs++;
                            }

                            // IXLELIN adds SERVA_PRIV, which the fixed base estimate of 17 does not
                            // include, so it is counted here.
                            if (tempTool.toolType == TOOL_TYPE.IXLELIN)       // zusätzliche Struktur - Serviceinterval
                            {
                                tempTool.addNewStruct("SERVA_PRIV");
                                tempTool.environment.estimateStructs++;
                            }

                            #region user signature
                            // These registrations are shared by the whole first group; each
                            // addNewStruct puts a named structure into dataStructsHash, where the
                            // completion scan and the waits below look it up.
                            tempTool.addNewStruct("USER_SIGNATURE");
                            #endregion

                            #region PROGRECORD
                            tempTool.addNewStruct("PROGRECORD");
                            #endregion

                            #region SCANRECORD
                            tempTool.addNewStruct("SCANRECORD");
                            #endregion

                            #region CHAINRECORD
                            tempTool.addNewStruct("CHAINRECORD");
                            #endregion

                            #region TOOLCONFIG
                            tempTool.addNewStruct("TOOLCONFIG");
                            #endregion

                            #region TOOLSETUP
                            tempTool.addNewStruct("TOOLSETUP");
                            #endregion

                            #region WLANSETUP
                            tempTool.addNewStruct("WLANSETUP");
                            #endregion

                            #region RF868SETUP
                            tempTool.addNewStruct("RF868SETUP");
                            #endregion

                            #region DIAGNOSIS
                            tempTool.addNewStruct("DIAGNOSIS");

                            #endregion

                            #region LEDSETUP
                            tempTool.addNewStruct("LEDSETUP");
                            #endregion

                            #region PROGFLOW:0 (Programm 0)
                            // Only program 0, step 0 of program 0, barcode 0 and chain 0 are
                            // registered here; the SD-card block adds the remaining entries once
                            // the record structures show which ones are enabled.
                            tempTool.addNewStruct("PROGFLOW:0");
                            #endregion

                            #region PROGSTEP:0:0 (Programm 0 Schritt 0)
                            tempTool.addNewStruct("PROGSTEP:0:0");
                            #endregion

                            #region BARCODE:0
                            tempTool.addNewStruct("BARCODE:0");
                            #endregion

                            #region CHAIN:0
                            tempTool.addNewStruct("CHAIN:0");
                            #endregion

                            #region DATE
                            tempTool.addNewStruct("DATE");
                            #endregion

                            #region TOOLSTORE
                            tempTool.addNewStruct("TOOLSTORE");
                            #endregion

                            // The three record lists are rebuilt from scratch so that list index
                            // equals program, barcode or chain number; later loops depend on
                            // counts of 100, 100 and 10.
                            tempTool.program_record.Clear();
                            tempTool.barcode_record.Clear();
                            tempTool.chain_record.Clear();

                            // Each entry is the bit parameter from PROGRECORD or SCANRECORD, so
                            // its numberValue of 1 marks an enabled program or barcode once those
                            // structures have arrived.
                            for (int pr = 0; pr < 100; pr++)
                            {
                                tempTool.program_record.Add((ToolBitParameter)tempTool.getParameter("PROGRECORD", "PROGRAM_" + pr));
                                tempTool.barcode_record.Add((ToolBitParameter)tempTool.getParameter("SCANRECORD", "BARCODE_" + pr));
                            }
                            for (int pr = 0; pr < 10; pr++)
                            {
                                tempTool.chain_record.Add((ToolBitParameter)tempTool.getParameter("CHAINRECORD", "CHAIN_" + pr));
                            }
                            break;
                        #region NIETVSAUER2
                        // These two types register a fixed set of private structures; index 0 of
                        // each numbered family is registered here and further indices follow in
                        // the SD-card block.
                        case (TOOL_TYPE.NIET2):
                        case (TOOL_TYPE.RENRILOR):
                            tempTool.addNewStruct("SYNC_PRIV:0"); //----->infos over tool connections, network ids and sn
                            tempTool.addNewStruct("SERVA_PRIV");
                            tempTool.addNewStruct("TOOLDATAA_PRIV");
                            tempTool.addNewStruct("TOOLDATAB_PRIV");
                            tempTool.addNewStruct("TOOLDATAC_PRIV");
                            tempTool.addNewStruct("TOOLDATAD_PRIV");
                            tempTool.addNewStruct("TOOLDATAE_PRIV");
                            tempTool.addNewStruct("WLANA_PRIV");
                            tempTool.addNewStruct("WLANB_PRIV");
                            tempTool.addNewStruct("WLANC_PRIV");
                            tempTool.addNewStruct("WLAND_PRIV");
                            tempTool.addNewStruct("WLANE_PRIV");
                            tempTool.addNewStruct("WLANF_PRIV");
                            tempTool.addNewStruct("WLANG_PRIV");
                            tempTool.addNewStruct("WLANH_PRIV");
                            tempTool.addNewStruct("VOLTAGEA_DATA_PRIV");
                            tempTool.addNewStruct("VOLTAGEB_DATA_PRIV");
                            tempTool.addNewStruct("CONTROLA_DATA_PRIV");
                            tempTool.addNewStruct("CONTROLB_DATA_PRIV");
                            tempTool.addNewStruct("CONTROLC_DATA_PRIV");
                            tempTool.addNewStruct("CONTROLD_DATA_PRIV");
                            tempTool.addNewStruct("CONTROLE_DATA_PRIV");
                            tempTool.addNewStruct("CONTROLF_DATA_PRIV");
                            tempTool.addNewStruct("JOB_PRIV"); //___- Allgemeine Daten  ------>arbeitspaket dependend dazu berechnet
                            tempTool.addNewStruct("PROGRECORD"); //------------>Programmliste
                            tempTool.addNewStruct("PROGRAM_SELECT_PRIV:0"); //Programm 0 allgemeine parameter wie ids, einstellungen
                            tempTool.addNewStruct("MEASURE_DATA_PRIV:0"); //Arbeits paket ergebnisse
                            tempTool.addNewStruct("BARCODE_PRIV:0");
                            tempTool.addNewStruct("PROGRAM_STEP_PRIV:0:0"); //Programm 0 Step 0
                            tempTool.addNewStruct("WINDOWA_PRIV:0:0");
                            tempTool.addNewStruct("WINDOWB_PRIV:0");
                            tempTool.addNewStruct("DIAGNOSE_PRIV");
                            tempTool.addNewStruct("DIAGNOSE_1_PRIV");
                            tempTool.addNewStruct("CURRENT_DATA_PRIV:0");

                            // Program entries come from PROGRECORD as for the first group, but
                            // barcode and chain entries are created locally because they are not
                            // read from the tool.
                            tempTool.program_record.Clear();
                            tempTool.barcode_record.Clear();
                            tempTool.chain_record.Clear();

                            for (int pr = 0; pr < 100; pr++)
                            {
                                tempTool.program_record.Add((ToolBitParameter)tempTool.getParameter("PROGRECORD", "PROGRAM_" + pr));
                                tempTool.barcode_record.Add(new ToolBitParameter(null, "BARCODE_BIT", "1", "0"));       //no barcode entrys for json->all false
                            }
                            //fill chain record have no detection of chain use at priv firmware->so we generate construct chain data
                            for (int pr = 0; pr < 10; pr++)
                            {
                                // Only the first ten barcode entries are set to 1; entries 10 to
                                // 99 stay at 0.
                                tempTool.barcode_record[pr].numberValue = 1;                    // all barcodes->enabled
                                tempTool.chain_record.Add(new ToolBitParameter(null, "CHAIN_BIT", "1", "0"));           //no chain entrys for json->all false
                            }
                            tempTool.chain_record[0].numberValue = 1;                           // first chain record -> enabled

                            Trace.WriteLine("Firmware-Version" + tempTool.firmwareVersion.ToString());
                            #endregion

                            break;
                        #region MV3
                        // MV3 registers 15 named structures, 24 POD_TAB tables, 17 TABLI pairs for
                        // indices 0 and 1, and three further structures, and keeps all three
                        // record lists empty.
                        case TOOL_TYPE.MV3:
                            tempTool.addNewStruct("TOOL_VALUES_MV3");
                            tempTool.addNewStruct("TOOL_IS_VALUES_MV3");
                            tempTool.addNewStruct("DIAG_SETUP_MV3");
                            tempTool.addNewStruct("DIAG_SETUP_MV3a");
                            tempTool.addNewStruct("TOOL_TEXT_VALUES_MV3");
                            tempTool.addNewStruct("LUT68_VALUES_MV3");
                            tempTool.addNewStruct("LUT24_VALUES_MV3");
                            tempTool.addNewStruct("LUT10_VALUES_MV3");
                            tempTool.addNewStruct("LUTTEMP_VALUES_MV3");
                            tempTool.addNewStruct("LUTCUR_VALUES_MV3");
                            tempTool.addNewStruct("LUTVOLT_VALUES_MV3:0");
                            tempTool.addNewStruct("LUTVOLT_VALUES_MV3:1");
                            tempTool.addNewStruct("MAKITA_LIION_MV3");
                            tempTool.addNewStruct("MAKITA_NIMH_MV3");
                            tempTool.addNewStruct("BOSCH_MV3");
                            // The suffix after the colon is the table index; POD_TAB runs from 0
                            // to 23.
                            for (int i = 0; i < 24; i++)
                                tempTool.addNewStruct("POD_TAB_MV3:" + i);
                            // Each i from 0 to 16 registers one table for set 0 and one for set 1,
                            // 34 in total.
                            for (int i = 0; i < 17; i++)
                            {
                                tempTool.addNewStruct("TABLI_MV3:0:" + i);
                                tempTool.addNewStruct("TABLI_MV3:1:" + i);
                            }
                            tempTool.addNewStruct("GRAPH_RAM_MV3");
                            tempTool.addNewStruct("DATE");

                            tempTool.addNewStruct("DIAG_SETUP_MV3_USIG");

                            tempTool.program_record.Clear();
                            tempTool.barcode_record.Clear();
                            tempTool.chain_record.Clear();
                            Trace.WriteLine("MV3 Stukturen angelegt");
                            break;
                        #endregion

                        #region TCB
                        // TCB registers only its two setup structures and no program, barcode or
                        // chain data.
                        case TOOL_TYPE.TCB:
                            tempTool.addNewStruct("RF868SETUP");
                            tempTool.addNewStruct("WLANSETUP");
                            tempTool.program_record.Clear();
                            tempTool.barcode_record.Clear();
                            tempTool.chain_record.Clear();
                            break;
                        #endregion
                        #region SHORTY
                        // SHORTY reads a version structure plus three value blocks and a text
                        // block, again without record lists.
                        case TOOL_TYPE.SHORTY:
                            tempTool.addNewStruct("BUMBLE_VERSION_FAKE");
                            tempTool.addNewStruct("BUMBLE_VALUE_0");
                            tempTool.addNewStruct("BUMBLE_VALUE_1");
                            tempTool.addNewStruct("BUMBLE_VALUE_2");
                            tempTool.addNewStruct("BUMBLE_TEXT");

                            tempTool.program_record.Clear();
                            tempTool.barcode_record.Clear();
                            tempTool.chain_record.Clear();
                            break;
                        #endregion                                

                        #region TC_SMALL (EAI204-Device)
                        // TC_SMALL registers four structures; CONFIG_TC is also the source of its
                        // serial number below.
                        case TOOL_TYPE.TC_SMALL:
                            tempTool.addNewStruct("CONFIG_TC");
                            tempTool.addNewStruct("STATE_TC");
                            tempTool.addNewStruct("EA_TC");
                            tempTool.addNewStruct("SERIAL_NUMBER_TC");
                            tempTool.program_record.Clear();
                            tempTool.barcode_record.Clear();
                            tempTool.chain_record.Clear();
                            break;
                        #endregion

                        // A type that reaches this point without a case throws inside the lock;
                        // the lock is released on unwinding and the catch block handles the error.
                        default:
                            throw new NotSupportedException();
                    }
                    // End Lock
                }
                #endregion

                #region Strukturen von der SD-Karte einlesen
                // readOutQuick skips every SD-card structure, and the shadow copy is skipped later
                // as well.
                if (!tempTool.readOutQuick)
                {
                    threadHelper.addLog("Strukturen von der SD-Karte einlesen");

                    switch (tempTool.toolType)
                    {
                        #region Strukturen bei PROG3, TORQBEE, ACCUTOOL, PROG5, IXLELIN, TORQUEFOX2 und OPTIBLIND einlesen

                        case (TOOL_TYPE.PROG3):
                        case (TOOL_TYPE.TORQBEE):
                        case (TOOL_TYPE.ACCUTOOL):
                        case (TOOL_TYPE.PROG5):
                        case (TOOL_TYPE.IXLELIN):
                        case (TOOL_TYPE.TORQUEFOX2):
                        case (TOOL_TYPE.OPTIBLIND):
                        case (TOOL_TYPE.PANASONIC):
                            tempTool.environment.estimateStructs += 102; // 10 tabs, 10 tabtexts, 82 synchonisierung (extra von SERVA_PRIV für IXLELIN!)
                            #region CURTAB

                            // The ten CURTAB tables and the CURTAB_TEXT entries are registered
                            // under their own locks, since this section runs outside the EEPROM
                            // lock.
                            lock (tempTool.dataStructsHash.SyncRoot)
                            {
                                for (byte i = 0; i < 10; i++)
                                {
                                    tempTool.addNewStruct("CURTAB:" + i);
                                }
                            }

                            #endregion
                            #region CURTAB_TEXT

                            lock (tempTool.dataStructsHash.SyncRoot)
                            {
                                for (byte i = 0; i < 4; i++)
                                {
                                    tempTool.addNewStruct("CURTAB_TEXT:" + i);
                                }
                            }
                            #endregion

                            #region TOOLCONFIG (Firmware-Version aus Toolconfig holen)

                            // TOOLCONFIG is waited for so that SOFTWARE_VERSION can overwrite the
                            // firmware version parsed from VERSION; for these types this later
                            // value is the one that stays.
                            tempDataStructVersion = (DataStruct)tempTool.dataStructsHash["TOOLCONFIG"];

                            waitForStructure(ref tempTool, ref tempDataStructVersion, tempTool.connection.timeoutSek);

                            string[] version2 = tempDataStructVersion.getGuiParameter("SOFTWARE_VERSION").textValue.Split('.');
                            byte versionIndex2 = 0;
                            foreach (string item in version2)
                            {
                                int tempNumber = 0;
                                if (int.TryParse(item, out tempNumber))
                                    tempTool.firmwareVersion[versionIndex2] = tempNumber;

                                versionIndex2++;
                            }

                            #endregion

                            #region TOOLSETUP
                            // TOOLSETUP supplies the torque display multiplier; it must arrive
                            // before torque fields are redrawn.
                            tempDataStructVersion = (DataStruct)tempTool.dataStructsHash["TOOLSETUP"];

                            waitForStructure(ref tempTool, ref tempDataStructVersion, tempTool.connection.timeoutSek);
                            try
                            {
                                // Sets the static multiplier used by Display and then asks every
                                // torque number parameter of App.ccurrentTool, which need not be
                                // tempTool, to rebuild its text, because its color depends on the
                                // new multiplier. Any exception here is only logged so the read
                                // continues.
                                Display.forceMultiplikator = tempDataStructVersion.getGuiParameter("LAMP_TEST_TIME").numberValue;

                                if (App.ccurrentTool != null)
                                {
                                    foreach (DictionaryEntry item in App.ccurrentTool.dataStructsHash)
                                    {
                                        DataStruct tempDataStruct = (DataStruct)item.Value;
                                        foreach (DictionaryEntry item2 in tempDataStruct.GuiParameterHash)
                                        {
                                            ToolParameter tempGuiParam = (ToolParameter)item2.Value;
                                            if (tempGuiParam.GetType() == typeof(ToolNumberParameter))
                                            {
                                                ToolNumberParameter tnp = (ToolNumberParameter)tempGuiParam;
                                                if (tnp.type == "Torque")
                                                {
                                                    tnp.updateTextBoxString();         // set torque color after new multiplikator
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                            catch
                            {
                                threadHelper.addLog("Multiplikator-Update hat eine Ausnahme verursacht");
                            }

                            #endregion

                            #region PROGRECORD

                            // The program list can only be expanded after PROGRECORD has arrived,
                            // because the program_record entries read their numberValue from it.
                            tempDataStructVersion = (DataStruct)tempTool.dataStructsHash["PROGRECORD"];

                            waitForStructure(ref tempTool, ref tempDataStructVersion, tempTool.connection.timeoutSek);

                            // The count check guards the indexing below; for these types the list
                            // was filled with exactly 100 entries in the EEPROM block.
                            if (tempTool.program_record.Count == 100)               // Sicherheit ?!?!?!
                            {
                                lock (tempTool.dataStructsHash.SyncRoot)
                                {
                                    for (byte pr = 0; pr < 100; pr++)
                                    {
                                        // Program 0 was registered earlier, but this loop starts
                                        // at 0 and calls addNewStruct for it again when it is
                                        // enabled. Each enabled program passes PROGRECORD as the
                                        // parent and adds 7 to the estimate.
                                        if (tempTool.program_record[pr].numberValue == 1)
                                        {
                                            tempTool.addNewStruct(String.Concat("PROGFLOW:", pr.ToString()), (DataStruct)tempTool.dataStructsHash["PROGRECORD"]);
                                            lock (tempTool.environment)
                                            {
                                                tempTool.environment.estimateStructs += 7;
                                            }
                                        }
                                    }
                                }
                            }
                            lock (tempTool.environment)
                            {
                                // Balances the per-program additions. Example: 3 enabled programs
                                // give +21 then -70, a net change of -49, before the step checks
                                // further down.
                                tempTool.environment.estimateStructs -= 70;         // für niet-spezifische Strukturen
                            }

                            #endregion

                            #region SCANRECORD

                            // Same pattern for barcodes: wait for SCANRECORD, then register
                            // BARCODE:n for every enabled entry from index 1 on, adding 1 to the
                            // estimate each.
                            tempDataStructVersion = (DataStruct)tempTool.dataStructsHash["SCANRECORD"];

                            waitForStructure(ref tempTool, ref tempDataStructVersion, tempTool.connection.timeoutSek);

                            if (tempTool.barcode_record.Count == 100)               // Sicherheit ?!?!?!
                            {
                                lock (tempTool.dataStructsHash.SyncRoot)
                                {
                                    for (byte bc = 1; bc < 100; bc++)                   //erste Struktur haben wir schon geholt
                                    {
                                        if (tempTool.barcode_record[bc].numberValue == 1)
                                        {
                                            tempTool.addNewStruct(String.Concat("BARCODE:", bc.ToString()), (DataStruct)tempTool.dataStructsHash["SCANRECORD"]);
                                            lock (tempTool.environment)
                                            {
                                                tempTool.environment.estimateStructs += 1;
                                            }
                                        }
                                    }
                                }
                            }
                            lock (tempTool.environment)
                            {
                                tempTool.environment.estimateStructs -= 10;
                            }

                            #endregion

                            #region CHAINRECORD

                            // Same pattern for chains with CHAINRECORD; chain 0 was registered in
                            // the EEPROM block, so the loop covers indices 1 to 9.
                            tempDataStructVersion = (DataStruct)tempTool.dataStructsHash["CHAINRECORD"];

                            waitForStructure(ref tempTool, ref tempDataStructVersion, tempTool.connection.timeoutSek);

                            if (tempTool.chain_record.Count == 10)               // Sicherheit ?!?!?!
                            {
                                lock (tempTool.dataStructsHash.SyncRoot)
                                {
                                    for (byte i = 1; i < 10; i++)
                                    {
                                        if (tempTool.chain_record[i].numberValue == 1)
                                        {

                                            tempTool.addNewStruct(String.Concat("CHAIN:", i.ToString()), (DataStruct)tempTool.dataStructsHash["CHAINRECORD"]);
                                            lock (tempTool.environment)
                                            {
                                                tempTool.environment.estimateStructs += 1;
                                            }
                                        }
                                    }
                                }
                            }
                            lock (tempTool.environment)
                            {
                                tempTool.environment.estimateStructs -= 10;
                            }

                            #endregion

                            // Second pass over enabled programs: each PROGFLOW must arrive before
                            // its step-presence flags can be read.
                            if (tempTool.program_record.Count == 100)                   // Sicherheit ?!?!?!
                            {
                                for (byte selectedProgramNr = 0; selectedProgramNr < 100; selectedProgramNr++)
                                {
                                    if (tempTool.program_record[selectedProgramNr].numberValue == 1)        //--------------------------check if all structs from program_record.Count are here------------------
                                    {
                                        DataStruct tempDataStructProgram2 = (DataStruct)tempTool.dataStructsHash["PROGFLOW:" + selectedProgramNr];

                                        waitForStructure(ref tempTool, ref tempDataStructProgram2, tempTool.connection.timeoutSek);


                                        for (int k = 0; k < 6; k++)
                                        {
                                            // Builds the presence flag name per step; program 0 on
                                            // firmware older than releaseProgramsVersion uses the
                                            // suffix "1". Example: program 0, step 2 on such
                                            // firmware reads STEP2_PRESENT1, any other case reads
                                            // STEP2_PRESENT. A present step registers PROGSTEP
                                            // with PROGFLOW as parent; an absent one lowers the
                                            // estimate by 1.
                                            if (tempTool.getParameter("PROGFLOW:" + selectedProgramNr, "STEP" + k + "_PRESENT" + (selectedProgramNr == 0 && tempTool.compareFWVersion(tempTool.releaseProgramsVersion) < 0 ? "1" : "")).numberValue == 1)
                                            {
                                                tempTool.addNewStruct("PROGSTEP:" + selectedProgramNr + ":" + k, tempDataStructProgram2);

                                            }
                                            else
                                            {
                                                lock (tempTool.environment)
                                                {
                                                    tempTool.environment.estimateStructs--;
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                            break;

                        #endregion

                        #region Strukturen bei NIETVSAUER2 einlesen
                        case (TOOL_TYPE.NIET2):
                        case (TOOL_TYPE.RENRILOR):
                            // Adds 24 + 9 + 198 + 499 + 498 = 1228 to the estimate in one block;
                            // the loop below removes 12 for each disabled program.
                            tempTool.environment.estimateStructs += 24;
                            tempTool.environment.estimateStructs += 9;                              //job+sync
                            tempTool.environment.estimateStructs += 2 * 9 * 11;                     // tooldatas+sync+job/entspricht 4 tooldatas
                            tempTool.environment.estimateStructs += 499;                            // wlans
                            tempTool.environment.estimateStructs += 498;                            // voltage/current/control+job

                            // TOOLDATAB_PRIV is waited for first; only if the firmware version
                            // still compares equal to four zeros is TOOLDATAA_PRIV also waited for
                            // and its SOFTWARE_VERSION parsed the same way as above.
                            tempDataStructVersion = (DataStruct)tempTool.dataStructsHash["TOOLDATAB_PRIV"];
                            waitForStructure(ref tempTool, ref tempDataStructVersion, tempTool.connection.timeoutSek);
                            if (tempTool.compareFWVersion(new int[4]) == 0)
                            {
                                tempDataStructVersion = (DataStruct)tempTool.dataStructsHash["TOOLDATAA_PRIV"];

                                waitForStructure(ref tempTool, ref tempDataStructVersion, tempTool.connection.timeoutSek);

                                string[] version3 = tempDataStructVersion.getGuiParameter("SOFTWARE_VERSION").textValue.Split('.');
                                byte versionIndex3 = 0;
                                foreach (string item in version3)
                                {
                                    int tempNumber = 0;
                                    if (int.TryParse(item, out tempNumber))
                                        tempTool.firmwareVersion[versionIndex3] = tempNumber;

                                    versionIndex3++;
                                }
                            }

                            // JOB_PRIV is given PROGRECORD as its parent once PROGRECORD has
                            // arrived, which links it to the program list the same way as the
                            // per-program structures below.
                            DataStruct tempDataprogram = (DataStruct)tempTool.dataStructsHash["PROGRECORD"];
                            waitForStructure(ref tempTool, ref tempDataprogram, tempTool.connection.timeoutSek);

                            ((DataStruct)tempTool.dataStructsHash["JOB_PRIV"]).parent = tempDataprogram;

                            // Registers CURRENT_DATA_PRIV for channels 0 to 24; channel 0 was
                            // already registered in the EEPROM block.
                            for (int chn = 0; chn < 25; chn++)
                            {
                                tempTool.addNewStruct("CURRENT_DATA_PRIV:" + chn);
                            }
                            // No count guard here: the loop indexes program_record 0 to 99
                            // directly, which relies on the 100 entries added in the EEPROM block.
                            // Each enabled program registers 12 structures with PROGRECORD as
                            // parent; each disabled one removes 12 from the estimate, so 5 enabled
                            // programs remove 95 x 12 = 1140.
                            for (int programNumber = 0; programNumber < 100; programNumber++)
                            {
                                if (tempTool.program_record[programNumber].numberValue == 1)
                                {
                                    tempTool.addNewStruct("PROGRAM_SELECT_PRIV:" + programNumber, tempDataprogram);
                                    tempTool.addNewStruct("MEASURE_DATA_PRIV:" + programNumber, tempDataprogram);
                                    tempTool.addNewStruct("PROGRAM_STEP_PRIV:" + programNumber + ":0", tempDataprogram);
                                    tempTool.addNewStruct("PROGRAM_STEP_PRIV:" + programNumber + ":1", tempDataprogram);
                                    tempTool.addNewStruct("PROGRAM_STEP_PRIV:" + programNumber + ":2", tempDataprogram);
                                    tempTool.addNewStruct("PROGRAM_STEP_PRIV:" + programNumber + ":3", tempDataprogram);
                                    tempTool.addNewStruct("PROGRAM_STEP_PRIV:" + programNumber + ":4", tempDataprogram);
                                    tempTool.addNewStruct("WINDOWA_PRIV:" + programNumber + ":0", tempDataprogram);
                                    tempTool.addNewStruct("WINDOWA_PRIV:" + programNumber + ":1", tempDataprogram);
                                    tempTool.addNewStruct("WINDOWA_PRIV:" + programNumber + ":2", tempDataprogram);
                                    tempTool.addNewStruct("WINDOWA_PRIV:" + programNumber + ":3", tempDataprogram);
                                    tempTool.addNewStruct("WINDOWB_PRIV:" + programNumber, tempDataprogram);
                                }
                                else
                                {
                                    tempTool.environment.estimateStructs -= 12;
                                }
                            }
                            for (int barcodes = 0; barcodes < 10; barcodes++)
                            {
                                tempTool.addNewStruct("BARCODE_PRIV:" + barcodes);
                            }
                            break;
                        #endregion

                        #region MV3
                        // MV3 and TCB add no SD-card structures; their estimate stays as set
                        // earlier.
                        case (TOOL_TYPE.MV3):
                            tempTool.environment.estimateStructs = tempTool.environment.estimateStructs;
                            break;
                        #endregion

                        #region TCB
                        case (TOOL_TYPE.TCB):
                            tempTool.environment.estimateStructs = tempTool.environment.estimateStructs;
                            break;
                        #endregion

                        #region SHORTY
                        case (TOOL_TYPE.SHORTY):
                            // SHORTY waits for its version structure; if the firmware is still all
                            // zeros it waits on the same structure again with ten times the
                            // timeout and parses FW_VERSION.
                            tempDataStructVersion = (DataStruct)tempTool.dataStructsHash["BUMBLE_VERSION_FAKE"];

                            waitForStructure(ref tempTool, ref tempDataStructVersion, tempTool.connection.timeoutSek);

                            if (tempTool.compareFWVersion(new int[4]) == 0)   //= 0.0.0.0
                            {
                                tempDataStructVersion = (DataStruct)tempTool.dataStructsHash["BUMBLE_VERSION_FAKE"];

                                waitForStructure(ref tempTool, ref tempDataStructVersion, tempTool.connection.timeoutSek * 10); // Performance!

                                string[] version4 = tempDataStructVersion.getGuiParameter("FW_VERSION").textValue.Split('.');
                                byte versionIndex4 = 0;
                                foreach (string item in version4)
                                {
                                    int tempNumber = 0;
                                    if (int.TryParse(item, out tempNumber))
                                        tempTool.firmwareVersion[versionIndex4] = tempNumber;
                                    versionIndex4++;
                                }
                            }
                            break;
                        #endregion

                        default:
                            break;

                    }
                }
                #endregion

                #region warten bis alle Strukturen angekommen sind
                // Completion loop: counts UNKNOWN structures, sleeps one second and counts again.
                // If the count moved, data is still arriving and the 30-round budget resets. If
                // the count stayed the same, every structure must be SYNCRONIZED or CHANGED;
                // otherwise one round is spent. After 30 stalled rounds the read fails.
                int timeout = 30;
                threadHelper.addLog("Prüfen ob alle Strukturen angekommen sind");
                bool synced = false;
                // The loop also exits when the communication thread leaves RUN; the end-state
                // check below then throws so the read is treated as failed.
                while (!synced && tempTool.comThreadActive == THREAD_STATE.RUN)
                {
                    int syncinstate1 = 0;
                    int syncinstate2 = 0;

                    lock (tempTool.dataStructsHash.SyncRoot)
                    {
                        foreach (DictionaryEntry item in tempTool.dataStructsHash)
                        {
                            if (((DataStruct)item.Value).state == STATE.UNKNOWN)
                                syncinstate1++;
                        }
                    }
                    st.Thread.Sleep(1000);

                    lock (tempTool.dataStructsHash.SyncRoot)
                    {
                        foreach (DictionaryEntry item in tempTool.dataStructsHash)
                        {
                            if (((DataStruct)item.Value).state == STATE.UNKNOWN)
                                syncinstate2++;
                        }
                    }
                    if (syncinstate1 == syncinstate2)
                    {
                        lock (tempTool.dataStructsHash.SyncRoot)
                        {
                            synced = true;

                            DataStruct reportUnknown = null;
                            try
                            {
                                foreach (DictionaryEntry item in tempTool.dataStructsHash)
                                {
                                    DataStruct tempDataStruct2 = (DataStruct)item.Value;
                                    if (tempDataStruct2.state != STATE.SYNCRONIZED && tempDataStruct2.state != STATE.CHANGED)
                                    {
                                        reportUnknown = tempDataStruct2;
                                        synced = false;
                                        Trace.WriteLine("Noch nicht eingelesen: " + tempDataStruct2.dataStructName);
                                        break;
                                    }
                                }
                            }
                            catch              // Collections de sync
                            {
                                synced = false;
                            }

                            timeout--;

                            if (timeout == 0)
                            {
                                // Logs the first structure found unfinished, with its program and
                                // step numbers, before throwing so the log shows what was missing.
                                if (reportUnknown != null)
                                    new ThreadingHelper("ToolReadThread:waitIfComplete").addLog("Struktur konnte nicht gelesen werden: " +
                                                                                                reportUnknown.dataStructName + ":" +
                                                                                                reportUnknown.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" +
                                                                                                reportUnknown.getGuiParameter("OPT_STEP_NUMBER").textValue);
                                new ThreadingHelper("ToolReadThread:waitIfComplete").addLog("Timeout. Exception absichtlich ausgelöst um Thread zu beenden");
                                throw new Exception();
                            }
                        }
                    }
                    else
                        timeout = 30;
                }
                #endregion

                #region Seriennummern übernehmen
                threadHelper.addLog("Seriennummer übernehmen");
                // The serial number is taken from the tool only while it still holds the
                // eight-zero placeholder; each type reads HEADER_TOOL_SN from a different
                // structure.
                if (tempTool.toolSerienNumber == "00000000")
                {
                    switch (tempTool.toolType)
                    {
                        case TOOL_TYPE.PROG3:
                        case TOOL_TYPE.TORQBEE:
                        case TOOL_TYPE.ACCUTOOL:
                        case TOOL_TYPE.PROG5:
                        case TOOL_TYPE.IXLELIN:
                        case TOOL_TYPE.TORQUEFOX2:
                        case TOOL_TYPE.OPTIBLIND:
                        case TOOL_TYPE.PANASONIC:
                            tempTool.toolSerienNumber = tempTool.getParameter("TOOLCONFIG", "HEADER_TOOL_SN").textValue;
                            break;
                        case TOOL_TYPE.NIET2:
                        case TOOL_TYPE.RENRILOR:
                            tempTool.toolSerienNumber = tempTool.getParameter("TOOLDATAA_PRIV", "HEADER_TOOL_SN").textValue;
                            break;
                        case TOOL_TYPE.MV3:
                            tempTool.toolSerienNumber = tempTool.getParameter("TOOL_VALUES_MV3", "HEADER_TOOL_SN").textValue;
                            break;
                        case TOOL_TYPE.TCB:
                            tempTool.toolSerienNumber = tempTool.getParameter("RF868SETUP", "HEADER_TOOL_SN").textValue;
                            break;
                        case TOOL_TYPE.SHORTY:
                            tempTool.toolSerienNumber = tempTool.getParameter("BUMBLE_VALUE_0", "HEADER_TOOL_SN").textValue;
                            break;
                        case TOOL_TYPE.TC_SMALL:
                            tempTool.toolSerienNumber = tempTool.getParameter("CONFIG_TC", "HEADER_TOOL_SN").textValue;
                            break;
                    }
                }
                #endregion
                threadHelper.addLog("Alles eingelesen");

                #region End state
                // toolReadComplete is set only when the communication thread is still running; a
                // stopped thread ends in the catch block even though all structures may have
                // arrived.
                if (tempTool.comThreadActive == THREAD_STATE.RUN)
                {
                    tempTool.toolReadComplete = true;
                }
                else
                {
                    throw new Exception();
                }

                // Raising PropertyChanged for numberValue on each program entry makes bound views
                // refresh their program lists after the read.
                foreach (var item in tempTool.program_record)       // Sorgt für Änderung in som Schriftsystemen
                {
                    item.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("numberValue"));
                }

                tempTool.toolReadActive = false;
                threadHelper.addLog("Tool ausgelesen");

                // Invoke, unlike the BeginInvoke calls, makes this thread wait until updateGUI has
                // run on the UI thread; any exception inside it is swallowed.
                App.mainFrame.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.DataBind,
                    (Action)(() =>
                    {
                        try
                        {
                            tempTool.updateGUI();
                        }
                        catch { }
                    }));
                #endregion

                #endregion

                #region Debug
                lock (tempTool.environment)
                {
                    // Leaves in estimateStructs only the part of the estimate that was never
                    // counted complete, and zeroes completeStructs. Example: estimate 300 and
                    // complete 280 become 20 and 0.
                    tempTool.environment.estimateStructs -= tempTool.environment.completeStructs;       // korrigierung damit der Wert trotz geschätzten Strukturen stimmt
                    tempTool.environment.completeStructs -= tempTool.environment.completeStructs;
                    threadHelper.addLog("Strukturen im Hash: " + tempTool.dataStructsHash.Count);
                }
                #endregion

                // Parameter dependencies are set only on the success path, after every structure
                // has been read.
                ParamDependencies.setDependencies(tempTool);

                #region Schatten-Kopie speichern
                // The shadow copy is saved only for a full read over a live connection, and
                // asynchronously, so this thread does not wait for it.
                if (tempTool.connection != null && tempTool.connection.GetType() != typeof(FileConnection) && !tempTool.readOutQuick)           // Schatten-Kopie machen
                {
                    threadHelper.addLog("Schattenkopie speichern");
                    App.mainFrame.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind, (Action)(() => { App.mainFrame.Shadow_FileSave(""); }));   // Save Shadow File
                }
                #endregion

                #region PopUp Systemzeit schreiben --> 2012-7-25 Dialog wird doch angezeigt
                // DATE is CHANGED only when the clock check above found a drift beyond 30 seconds
                // on qualifying firmware; a missing DATE entry skips the dialog.
                DataStruct tempDate = (DataStruct)tempTool.dataStructsHash["DATE"];
                if (tempDate != null && tempDate.state == STATE.CHANGED)
                {
                    // With cmdMode set no clock dialog is shown, and DATE stays CHANGED.
                    if (!App.mainFrame.cmdMode)                     // wenn 2 Werkzeuge in der Maschine sind!!!
                    {
                        threadHelper.addLog("Systemuhr stellen");
                        bool summerTime = false;

                        // summerTime becomes true only for a TORQBEE whose TOOL_TYPE text maps to
                        // "L" through calcType; a failure in that lookup is ignored and the dialog
                        // path is used.
                        if (tempTool.toolType == TOOL_TYPE.TORQBEE)
                        {
                            try
                            {
                                string toolType = Frontend.ToolInfo.calcType(tempTool.getParameter("TOOLCONFIG", "TOOL_TYPE").textValue);
                                if (tempTool.toolType == TOOL_TYPE.TORQBEE || tempTool.toolType == TOOL_TYPE.PANASONIC)        // Sommerzeit nur bei TorqBee und Panasonic
                                {
                                    if (toolType == "L")
                                        summerTime = true;
                                }
                            }
                            catch { }
                        }

                        Frontend.DIALOGRESULT result;
                        // With summerTime the clock is written without asking; otherwise the user
                        // sees the PC time taken on arrival and the tool timestamp, and chooses.
                        if (summerTime)
                        {
                            #region Sommerzeit anzeigen, immer Zeit aktualisieren
                            result = Frontend.DIALOGRESULT.OK;
                            #endregion
                        }
                        else
                        {
                            #region Diaschreib, obe Zeit updaten soll
                            Frontend.Dialog.DialogArgs args;
                            args.message = (string)App.mainWindow.FindResource("Dialog_Message_30") +
                                                "\r\n" + (string)App.mainWindow.FindResource("Dialog_Message_30a") + "   " + toolDate.ToString("G") +
                                                "\r\n" + (string)App.mainWindow.FindResource("Dialog_Message_30b") + "   " + thisDate.ToString("G");
                            args.titel = (string)App.mainWindow.FindResource("Dialog_Titel_1");
                            args.type = Frontend.DIALOGTYPE.OK_ABBR;

                            // The dialog runs on the UI thread through Invoke, which blocks this
                            // worker until the user answers and returns the result.
                            result = (Frontend.DIALOGRESULT)App.mainFrame.Dispatcher.Invoke(System.Windows.Threading.DispatcherPriority.DataBind, (Func<Frontend.DIALOGRESULT>)(() => { return App.mainFrame.ShowDialog(args); }));
                            #endregion
                        }

                        // OK queues a tool write through Shadow_ToolWrite; any other answer sets
                        // DATE back to SYNCRONIZED so the drift is no longer treated as a pending
                        // change.
                        if (result == Frontend.DIALOGRESULT.OK)
                        {
                            App.mainFrame.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind,
                                (Action)(() => { App.mainFrame.Shadow_ToolWrite(); }));
                        }
                        else
                        {
                            tempDate.state = STATE.SYNCRONIZED;
                        }
                    }
                }

                #region Versionscheck
                // Both versions are non-null only after the live versioning path; an assembly
                // older than VERSION_2 gets a non-blocking notice, but the read still counts as
                // successful.
                if (minVersion != null && currentVersion != null && currentVersion.CompareTo(minVersion) < 0)
                {
                    Frontend.Dialog.DialogArgs args;
                    args.message = "Das Werkzeug erfordert für den vollen Funktionsumfang die Toolmanger-Version: " + minVersion.ToString() + " oder aktueller";
                    args.titel = (string)App.mainWindow.FindResource("Dialog_Titel_1");
                    args.type = Frontend.DIALOGTYPE.OK;

                    App.mainFrame.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind, (Action)(() => { App.mainFrame.ShowDialog(args); }));
                }
                #endregion  

                #endregion

                threadHelper.addLog("Thread beendet");
            }
            #region Known issues catcher   
            catch (Exception err)
            {
                // The tempTool null test guards the dialog and state reset. The required-version
                // message appears only when tempVersion is set and newer than the assembly; every
                // other failure shows the generic resource message.
                if (tempTool != null)
                {
                    threadHelper.addLog("Mit Fehler beendet: " + err.ToString());

                    Frontend.Dialog.DialogArgs args;

                    if (tempVersion != null && currentVersion != null && currentVersion.CompareTo(tempVersion) < 0)
                    {
                        args.message = "Das Werkzeug erfordert Toolmanger-Version: " + tempVersion.ToString() + " oder aktueller";
                        args.titel = (string)App.mainWindow.FindResource("Dialog_Titel_2");
                    }
                    else
                    {
                        args.message = (string)App.mainWindow.FindResource("Dialog_Message_13"); // neu verbunden?
                        args.titel = (string)App.mainWindow.FindResource("Dialog_Titel_2");
                    }

                    args.type = Frontend.DIALOGTYPE.OK;

                    App.mainFrame.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind,
                        (Action)(() => { App.mainFrame.ShowDialog(args); }));

                    // Clearing the main area removes views that may have been built from partly
                    // read structures.
                    App.mainFrame.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind,
                        (Action)(() => { App.mainFrame.ClearMainArea(); }));        // Fehler in der Ansicht entfernen

                    #region reported this code after new frontend 
                    // A communication thread in RUN or UNKNOWN is moved to SUSPENDED after a
                    // failed read; other states are left as they are.
                    if (tempTool.comThreadActive == THREAD_STATE.RUN || tempTool.comThreadActive == THREAD_STATE.UNKNOWN)
                    {
                        tempTool.comThreadActive = THREAD_STATE.SUSPENDED;
                    }
                    #endregion

                    tempTool.toolReadActive = false;
                }

            }
            #endregion
            // Runs after both the success path and the catch block, so the Connect button is
            // enabled again once the read ends.
            App.mainFrame.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.DataBind,
                (Action)(() => { App.mainFrame.Connect_Button.IsEnabled = true; }));
        }

        /// <summary>
        /// Waits until the given structure is SYNCRONIZED or CHANGED and returns at once if it
        /// already is. Timeout is in seconds and is checked in 100 ms steps. The countdown restarts
        /// whenever completeStructs changes, so a long read does not time out while other
        /// structures keep arriving. The ref parameters are not reassigned here.
        /// </summary>
        public static void waitForStructure(ref Tool tool, ref DataStruct tempDataStructProgram, int Timeout)
        {
            // The log names the structure with its program and step numbers; getGuiParameter is
            // called on these two names for every structure passed in.
            new ThreadingHelper("WaitForStruct(...)", tool).addLog("warten auf: " +
                                                            tempDataStructProgram.dataStructName + ":" +
                                                            tempDataStructProgram.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" +
                                                            tempDataStructProgram.getGuiParameter("OPT_STEP_NUMBER").textValue);

            // Scales seconds to 100 ms ticks and keeps the start value for resets. Example:
            // timeoutSek 5 gives 50 ticks, about 5 seconds without any completed structure.
            int StartTimeout = Timeout = Timeout * 10;

            while ((tempDataStructProgram.state != STATE.SYNCRONIZED) &&
                   (tempDataStructProgram.state != STATE.CHANGED))          // Änderungen gelten auch als synchronisiert, müssen evlt. Erweitert werden um Fehlerdetection bei falscher Systemuhr
            {
                // Sampling completeStructs before and after the sleep shows whether any structure
                // finished during those 100 ms.
                int completedBefroeSleep = tool.environment.completeStructs;
                st.Thread.Sleep(100);
                // try timeout as long as system receives sync structs
                if (completedBefroeSleep != tool.environment.completeStructs)
                    Timeout = StartTimeout;
                else
                    Timeout--;

                // Fails either when the ticks run out or when the communication thread is no
                // longer in RUN, so a disconnect ends the wait without using up the timeout.
                if (Timeout == 0 || tool.comThreadActive != THREAD_STATE.RUN)
                {
                    new ThreadingHelper("WaitForStruct(...)").addLog("Warten auf Struktur: " +
                                                                    tempDataStructProgram.dataStructName + ":" +
                                                                    tempDataStructProgram.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" +
                                                                    tempDataStructProgram.getGuiParameter("OPT_STEP_NUMBER").textValue + " Timeout. Exception absichtlich ausgelöst um Thread zu beenden");

                    // The plain exception is caught by ReadThread's catch block, which shows the
                    // error dialog and suspends communication.
                    throw new Exception();
                }
            }
            // Reached only when the structure is SYNCRONIZED or CHANGED; the log entry pairs with
            // the waiting entry above.
            new ThreadingHelper("WaitForStruct(...)", tool).addLog("angekommen: " +
                                                            tempDataStructProgram.dataStructName + ":" +
                                                            tempDataStructProgram.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" +
                                                            tempDataStructProgram.getGuiParameter("OPT_STEP_NUMBER").textValue);
        }
    }
}
