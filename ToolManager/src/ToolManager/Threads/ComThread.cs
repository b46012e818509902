/*
 * Runs one worker thread per tool that keeps the tool's shared table of DataStruct items in step
 * with the device. Each round it locks the table, queues items in state UNKNOWN for reading and
 * items in state CHANGED for writing, and orders both by their priority values; pending control
 * messages go ahead of both. Each item becomes a semicolon-separated telegram that pack closes
 * with a CRC and the terminator, and that the connection may wrap further before sending. The
 * thread then polls the connection until extractTG (for reads) or the inline write check accepts a
 * complete answer or a timeout occurs. Between bursts it keeps the link alive, and closeThread
 * resets the tool's thread flags whenever communication fails or stops.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Windows.Threading;
using toolmanager.Frontend;
using toolmanager.Parameter;

namespace toolmanager.Threads
{
    /// <summary>
    /// All members are static and the only static field is a constant, so all per-tool state lives
    /// in the Tool and ThreadingHelper objects handed to ComThreadStart; the helpers below work
    /// only on what they are passed plus application-wide objects such as App.mainWindow.
    /// </summary>
    class ComThread
    {
        // Neu für die ETC-Boxen
        public enum LOCK_STATE
        {
            /// <summary>
            /// The numeric values are compared with the RESPONSE parameter of the ETC_LOCK struct
            /// in analyseControlMessage; only UNLOCK_OK and LOCK_OK change the tool state there,
            /// and every other value leaves it as it was.
            /// </summary>
            UNLOCK_OK  = 0, // Box mit der angegebenen Nummer wurde entriegelt
            UNLOCK_NO  = 1, // Box mit der angegebenen Nummer konnte nicht entriegelt werden
            LOCK_OK    = 2, // ein Werkzeug wurde auf eine Box mit der angegebenen Nummer geriegelt
            LOCK_NO    = 3, // Es wurde versucht das Werkzeug auf einer belegten Box zu verrigeln
            FREE       = 4, // KEINE BOX FREI FÜR DAS WERKZEUG
            SCAN       = 5, // Unbekannter Barcode erkannt (neuer Werkzeugtyp wird angelegt)
            BOX        = 6, // Barcode gescannt (SN des Werkzeugs in der Box)
        }

        #region ComThreadStart
        /// <summary>
        /// Every telegram ends with this two-character CR LF pair. Its length of 2 is used
        /// throughout to cut one complete line out of a receive buffer, and unpack strips it
        /// together with the semicolon in front of it.
        /// </summary>
        private const string sTerminator = "\r\n";

        /// <summary>
        /// Suitable as a parameterized thread start: param must be a ThreadingHelper whose tool is
        /// set. The method returns at once unless the tool's state is INIT, so starting it a second
        /// time on a running tool does nothing. The loop runs while comThreadActive stays RUN; it
        /// ends when other code changes that state, or when an error path calls closeThread and
        /// returns.
        /// </summary>
        public static void ComThreadStart(object param)
        {
            // The cast throws if param is of any other type, before any tool state has been
            // touched.
            ThreadingHelper threadingHelper = (ThreadingHelper)param;
            Tool tool = threadingHelper.tool;

            // This name is the prefix of the thread's log lines, and extractTG builds its own
            // helper name from it by appending ":TG_EXTRACT".
            threadingHelper.threadName = tool.connection.name + "-THREAD";

            // Counts idle rounds of 100 ms and is reset whenever work is found. On a serial
            // connection the reopen check sets it back to 0 after 31 rounds, so the 50-round
            // branch is reached only on other connection types.
            int SyncCounter = 0;

            // Only a tool in INIT state moves to RUN here; both the plain field and the DP field
            // get the new value, as they do again in closeThread.
            if (tool.comThreadActive == THREAD_STATE.INIT)
                tool.comThreadActiveDP = tool.comThreadActive = THREAD_STATE.RUN;
            else
                return;

            threadingHelper.addLog("gestartet");

            // Stores the running Thread on the tool so other code can refer to the worker; nothing
            // in this file reads it back.
            tool.comThread = Thread.CurrentThread;

            // Set to empty before each read request but not before a write, so a write answer is
            // searched first in whatever text was left over after the previous telegram.
            string receiveBuffer = "";
            // Counts polling rounds rather than seconds. A read allows timeoutSek * 20 rounds; a
            // round that finds no data sleeps 50 ms, so with timeoutSek = 3 a silent line times
            // out after 60 rounds, about 3 s.
            int timeoutCounter = 0;
            // Both queues are rebuilt from the shared table on every outer round; items left in
            // them are dropped when the next round clears them.
            Queue<DataStruct> ReadRequestStructs = new Queue<DataStruct>();
            Queue<DataStruct> WriteRequestStructs = new Queue<DataStruct>();

            while (tool.comThreadActive == THREAD_STATE.RUN)
            {
                // Clearing first means a struct that another thread moved back to UNKNOWN or
                // CHANGED during the last burst is picked up again by the fresh scan below.
                ReadRequestStructs.Clear();
                WriteRequestStructs.Clear();

                // The table's SyncRoot is held only while scanning, so other threads that take the
                // same lock cannot add or change entries halfway through a priority pass.
                Monitor.Enter(tool.dataStructsHash.SyncRoot);
                try
                {
                    // Runs up to 100 priority passes; pass i queues only the items whose priority
                    // equals i, so each queue comes out in ascending priority. Example: unread
                    // items with READ_PRIORITY 3 and 0 are queued in the order 0, 3. When nothing
                    // is pending the first pass breaks out; otherwise all 100 passes run.
                    for (int i = 0; i < 100; i++)
                    {
                        // These counts include every pending item whatever its priority, so they
                        // are the same on every pass; they set the flags below and decide the
                        // early exit.
                        int remainingRead = 0;
                        int remainingWrite = 0;

                        foreach (DictionaryEntry item in tool.dataStructsHash)
                        {
                            DataStruct element = (DataStruct) item.Value;
                            if (element.state == STATE.UNKNOWN)
                            {
                                remainingRead++;
                                // An item whose READ_PRIORITY lies outside 0 to 99 is counted as
                                // pending but is never queued for reading.
                                if (element.getGuiParameter("READ_PRIORITY").numberValue == i)
                                    ReadRequestStructs.Enqueue(element);
                            }
                            if (element.state == STATE.CHANGED)
                            {
                                remainingWrite++;
                                // Changed items are counted even while writing is not permitted,
                                // so serialThreadChangesToApply still reports them; they are only
                                // queued once comThreadPermitWrite is true.
                                if (tool.environment.comThreadPermitWrite && 
                                    element.getGuiParameter("WRITE_PRIORITY").numberValue == i)
                                {
                                    WriteRequestStructs.Enqueue(element);
                                }
                            }
                        }

                        // The flag tells other code that changed items are waiting to be written
                        // to the tool.
                        if (remainingWrite != 0)
                        {
                            tool.serialThreadChangesToApply = true;
                        }
                        else
                        {
                            // With nothing left to write, the permit is withdrawn, so a later
                            // change is only sent after something sets comThreadPermitWrite again,
                            // such as a changed control message in the dispatch loop below.
                            tool.serialThreadChangesToApply = false;

                            if (tool.environment.comThreadPermitWrite)
                            {
                                tool.environment.comThreadPermitWrite = false;

                                DateTime d = DateTime.Now;
                                Trace.WriteLine(d.ToString("HH: mm:ss.fff") +
                                    "   Nichts zu schreiben der \"PerwitWrite\" wird zurückgesetzt");

                                foreach (DictionaryEntry item in tool.dataStructsHash)
                                {
                                    if (((DataStruct)item.Value).state == STATE.CHANGED)
                                    {
                                        App.ccurrentTool.environment.estimateStructs++;
                                        Trace.WriteLine("Struktur geändert und sollte eingentlch übertragen werden: " + item.Key);
                                    }
                                }
                            }
                        }
                        // The early exit needs both counts at zero; one pending item of either
                        // kind keeps all 100 passes running.
                        if (remainingRead == 0 && remainingWrite == 0)
                            break;
                    }
                }
                finally
                {
                    // The lock is released before any I/O, so other threads can change items while
                    // telegrams are in flight; state changes they make now show up in the next
                    // scan.
                    Monitor.Exit(tool.dataStructsHash.SyncRoot);
                }

                // Work is present when either queue or the tool's control-message queue has
                // entries; otherwise the idle branch below keeps the connection alive.
                if (ReadRequestStructs.Count != 0 || WriteRequestStructs.Count != 0 || 
                    tool.controlMessages.Count != 0)
                {
                    // In der Liste befinden sich Informationen zur Kommunikation --> bearbeite Sie
                    SyncCounter = 0;
                    // Progress is the ratio of the environment's completeStructs to
                    // estimateStructs; each finished or skipped item below increments
                    // completeStructs.
                    tool.serialThreadProgress = calculateProgress(tool.environment.completeStructs, tool.environment.estimateStructs);

                    // Control messages come first, then reads, then writes. A control message is
                    // only peeked here and stays at the head of its queue until
                    // analyseControlMessage removes it after success, so it is picked again on
                    // every round until then.
                    while (ReadRequestStructs.Count != 0 || WriteRequestStructs.Count != 0 || tool.controlMessages.Count != 0)
                    {
                        DataStruct element;
                        // Control structs are handled through the same read and write cases as
                        // ordinary items; only their source queue differs.
                        if (tool.controlMessages.Count != 0)
                        {
                            // Ankommende Control-Strukturen haben die höchste Priorität
                            element = tool.controlMessages.Peek();
                            // A changed control message switches writing on, so the write case
                            // below actually sends it even when no ordinary write had been
                            // permitted.
                            if (element.state == STATE.CHANGED)
                            {
                                tool.environment.comThreadPermitWrite = true;
                            }
                        }
                        else if (ReadRequestStructs.Count != 0)
                        {
                            element = ReadRequestStructs.Dequeue();
                        }
                        else
                        {
                            element = WriteRequestStructs.Dequeue();
                        }
                        // Checked before every telegram so a stop requested by other code ends the
                        // burst at once; the current item is marked FAIL_READ and the connection
                        // is closed.
                        if (tool.comThreadActive != THREAD_STATE.RUN)
                        {
                            closeThread(threadingHelper, element, STATE.FAIL_READ, "");
                            return;
                        }
                        // The item's com_Action chooses the exchange. WAIT_WRITE_ANSWER and NOP do
                        // nothing, and the item has already been taken out of its queue.
                        COM_ACTION action = element.com_Action;
                        switch (action)
                        {
                            case COM_ACTION.SEND_READ_REQUEST:
                                // BUSY is reported before the firmware checks, so it is also set
                                // for items that are only skipped.
                                tool.serialThreadState = COM_THREAD_STATE.BUSY;
                                if (element.dataStructName == "BARCODE_PRIV")
                                {
                                    threadingHelper.addLog("Hier!");
                                }

                                // For these eight tool types, items that the tool's firmware
                                // version does not know yet are skipped: the item is marked
                                // SYNCRONIZED, counted as complete, and break leaves the switch
                                // without sending anything. compareFWVersion(x) < 0 is the
                                // condition each check uses against the version stored for that
                                // feature.
                                if (tool.toolType == TOOL_TYPE.PROG3 || tool.toolType == TOOL_TYPE.TORQBEE || tool.toolType == TOOL_TYPE.ACCUTOOL
                                    || tool.toolType == TOOL_TYPE.PROG5 || tool.toolType == TOOL_TYPE.IXLELIN || tool.toolType == TOOL_TYPE.TORQUEFOX2
                                    || tool.toolType == TOOL_TYPE.OPTIBLIND || tool.toolType == TOOL_TYPE.LORVOLIN)
                                {
                                    // Die Strukturen, die die Firmware noch nicht kennt, werden übersprungen
                                    if (((element.dataStructName == "SCANRECORD") || (element.dataStructName == "BARCODE")))
                                    {
                                        // SCANRECORD and BARCODE both depend on scannerFWVersion.
                                        if(tool.compareFWVersion(tool.scannerFWVersion) < 0)
                                        {
                                            // Wird als gelesen markiert und der Fortschritt erhöht
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);   
                                            break;
                                        }
                                    }
                                    // DATE is tested here against programChains and again in the
                                    // MV3 block against dateVersion; only the check for the tool's
                                    // own type applies.
                                    if ((element.dataStructName == "CHAINRECORD") || (element.dataStructName == "CHAIN") || (element.dataStructName == "DATE"))
                                    {
                                        if (tool.compareFWVersion(tool.programChains) < 0)
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                    }
                                    // Each of these checks pairs one item name with one version
                                    // field; the first match leaves the switch.
                                    if (element.dataStructName == "RF868SETUP" && tool.compareFWVersion(tool.radio868Version) < 0)
                                    {
                                        element.state = STATE.SYNCRONIZED;
                                        tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                        break;
                                    }
                                    if (element.dataStructName == "LEDSETUP" && tool.compareFWVersion(tool.openLoopVersion) < 0)
                                    {
                                        element.state = STATE.SYNCRONIZED;
                                        tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                        break;
                                    }
                                    // TOOLSTORE, CURTAB and USER_SIGNATURE all use the same
                                    // Tool.storeVersion limit.
                                    if (element.dataStructName == "TOOLSTORE" && tool.compareFWVersion(Tool.storeVersion) < 0)
                                    {
                                        element.state = STATE.SYNCRONIZED;
                                        tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                        break;
                                    }
                                    if (element.dataStructName == "CURTAB" && tool.compareFWVersion(Tool.storeVersion) < 0)
                                    {
                                        element.state = STATE.SYNCRONIZED;
                                        tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                        break;
                                    }
                                    if (element.dataStructName == "CURTAB_TEXT")
                                    {
                                        Trace.WriteLine("hier");
                                    }
                                    // CURTAB_TEXT is limited by the static Tool.V2_2_5_32 value
                                    // rather than a version field of this tool.
                                    if (element.dataStructName == "CURTAB_TEXT" && tool.compareFWVersion(Tool.V2_2_5_32) < 0)
                                    {
                                        element.state = STATE.SYNCRONIZED;
                                        tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                        break;
                                    }
                                    if (element.dataStructName == "USER_SIGNATURE" && tool.compareFWVersion(Tool.storeVersion) < 0)
                                    {
                                        element.state = STATE.SYNCRONIZED;
                                        tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                        break;
                                    }
                                    // VERSIONING is the last item gated for this group; anything
                                    // not matched falls through to the normal read below.
                                    if (element.dataStructName == "VERSIONING" && tool.compareFWVersion(Tool.versioningVersion) < 0)
                                    {
                                        element.state = STATE.SYNCRONIZED;
                                        tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                        break;
                                    }
                                }
                                
                                // The second tool-type group gates three items; SYNC_PRIV and
                                // SERVA_PRIV share the syncVersion limit.
                                if (tool.toolType == TOOL_TYPE.RENRILOR || tool.toolType == TOOL_TYPE.NIET2)
                                {
                                    if (element.dataStructName == "SYNC_PRIV" && tool.compareFWVersion(tool.syncVersion) < 0)
                                    {
                                        element.state = STATE.SYNCRONIZED;
                                        tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                        break;
                                    }
                                    if (element.dataStructName == "SERVA_PRIV" && tool.compareFWVersion(tool.syncVersion) < 0)
                                    {
                                        element.state = STATE.SYNCRONIZED;
                                        tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                        break;
                                    }
                                    if (element.dataStructName == "DIAGNOSE_1_PRIV" && tool.compareFWVersion(tool.diagnose1Version) < 0)
                                    {
                                        element.state = STATE.SYNCRONIZED;
                                        tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                        break;
                                    }
                                }

                                // For TOOL_TYPE.MV3, eleven table items depend on lutVersion, and
                                // further single items on lut10KVersion, chartVersion, lut2Version
                                // and dateVersion.
                                if (tool.toolType == TOOL_TYPE.MV3)
                                {
                                    if (tool.compareFWVersion(tool.lutVersion) < 0)
                                    {
                                        if ((element.dataStructName == "TOOL_TEXT_VALUES_MV3") || (element.dataStructName == "LUT68_VALUES_MV3")
                                            || (element.dataStructName == "LUT24_VALUES_MV3") || (element.dataStructName == "LUTTEMP_VALUES_MV3")
                                            || (element.dataStructName == "LUTCUR_VALUES_MV3") || (element.dataStructName == "LUTVOLT_VALUES_MV3")
                                            || (element.dataStructName == "MAKITA_LIION_MV3") || (element.dataStructName == "MAKITA_NIMH_MV3")
                                            || (element.dataStructName == "BOSCH_MV3") || (element.dataStructName == "POD_TAB_MV3")
                                            || (element.dataStructName == "TABLI_MV3")) 
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                    }
                                    // LUT10_VALUES_MV3 and DIAG_SETUP_MV3_USIG are both gated by
                                    // lut10KVersion.
                                    if (tool.compareFWVersion(tool.lut10KVersion) < 0)
                                    {
                                        if (element.dataStructName == "LUT10_VALUES_MV3")
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                        if (element.dataStructName == "DIAG_SETUP_MV3_USIG")
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                    }
                                    // GRAPH_NUMBER_MV3 is only read when the firmware reaches
                                    // chartVersion.
                                    if (tool.compareFWVersion(tool.chartVersion) < 0)
                                    {
                                        if (element.dataStructName == "GRAPH_NUMBER_MV3")
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                    }
                                    // Only the copy of LUTVOLT_VALUES_MV3 whose OPT_PROG_NUMBER is
                                    // 1 is skipped here; on firmware below lutVersion every copy
                                    // was already skipped above.
                                    if (tool.compareFWVersion(tool.lut2Version) < 0)
                                    {
                                        if (element.dataStructName == "LUTVOLT_VALUES_MV3" && element.getGuiParameter("OPT_PROG_NUMBER").numberValue == 1)
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                    }
                                    if(element.dataStructName == "DATE")
                                    {
                                        Trace.Write("Ups!");
                                    }
                                    // DATE on this tool type depends on dateVersion.
                                    if(tool.compareFWVersion(tool.dateVersion) < 0)
                                    {
                                        if (element.dataStructName == "DATE")
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                    }
                                }

                                // BUMBLE_TEXT is skipped on firmware below Tool.V2_6_0_15.
                                if (tool.toolType == TOOL_TYPE.SHORTY)
                                {
                                    if ((element.dataStructName == "BUMBLE_TEXT") && tool.compareFWVersion(Tool.V2_6_0_15) < 0)
                                    {
                                        element.state = STATE.SYNCRONIZED;
                                        tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                        break;
                                    }
                                }
                                
                                //Standard für ein Lese-Telegramm: Verarbeitung und Datenaustausch zwischen PC und Werkzeug
                                element.version = 1;
                                // A read request is built from the READ_REQUEST layout loaded from
                                // XML; the order of TGparameter decides the order of the fields on
                                // the wire, and the version set on the line above picks that
                                // layout.
                                element.getOrderedParameterFromXML("READ_REQUEST");
                                string sendBuffer = "";
                                // The header carries the tool's serial number and the current
                                // telegram number; the number is taken before it is advanced.
                                element.getGuiParameter("HEADER_TOOL_SN").telegramValue = tool.toolSerienNumber;
                                element.getGuiParameter("HEADER_TG_NUMBER").telegramValue = tool.toolTGNumber.ToString();
                                // The counter wraps modulo 1000: after number 999 the next
                                // telegram uses 0.
                                tool.toolTGNumber = (tool.toolTGNumber+1) % 1000;
                                // Each field is followed by a semicolon, so "A", "B" become
                                // "A;B;"; pack then appends the CRC and ";\r\n".
                                foreach (ToolParameter tp in element.TGparameter)
                                {
                                    sendBuffer += tp.telegramValue + ";";
                                }
                                // pack computes the CRC over exactly the semicolon-terminated
                                // field text built above.
                                pack(ref sendBuffer);
                                // Only non-control items are wrapped by the connection's own pack,
                                // which also receives the telegram number; control structs go out
                                // as plain telegrams.
                                if (!element.controlStruct)
                                {
                                    //Packt das Telegramm in ein ETC-TG ein
                                    tool.connection.pack(ref sendBuffer, element.getGuiParameter("HEADER_TG_NUMBER").numberValue);
                                }

                                // A failing write is taken as a lost interface: the user is told,
                                // the item is marked FAIL_READ and the thread ends.
                                try
                                {
                                    tool.connection.streamWriter.Write(sendBuffer);
                                    tool.connection.streamWriter.Flush();
                                }
                                catch
                                {
                                    threadingHelper.addLog("Schnittstelle, nicht verbunden");
                                    showMessage(threadingHelper, (string)App.mainWindow.FindResource("Dialog_Message_1"));
                                    closeThread(threadingHelper, element, STATE.FAIL_READ, "");
                                    return;
                                }
                                // The log shows the final text including any connection wrapping.
                                threadingHelper.addLog("Send:      " + sendBuffer);
                                
                                // Reads allow timeoutSek * 20 polling rounds; see the example at
                                // the declaration of timeoutCounter.
                                timeoutCounter = tool.connection.timeoutSek * 10*2; //Timeout des Threads

                                // The buffer is emptied before waiting, so text left from earlier
                                // exchanges cannot be mistaken for this answer.
                                receiveBuffer = "";
                                // Each round decrements the counter, reads what has arrived, and
                                // lets extractTG look for a complete answer; a finished item
                                // leaves the loop with break.
                                while (timeoutCounter > 0)
                                {
                                        timeoutCounter--;

                                        // On the last round the buffer is logged as a hex dump,
                                        // which also shows bytes that are not printable.
                                        if (timeoutCounter == 0)
                                        {
                                            threadingHelper.addLog("Timeout, Antwort beim Lesen vom "+ element.dataStructName +"-Telegramm. Empfangspuffer:\r\n"+CMD.stringToHexEditorLike(ref receiveBuffer));
                                            threadingHelper.addLog("Telegrammlänge " + receiveBuffer.Length);

                                            // Only a VERSION request that times out on a serial
                                            // port running at 115200 baud gets a second attempt at
                                            // 38400; any other timeout ends the thread with
                                            // FAIL_READ.
                                            if (element.dataStructName == "VERSION")
                                            {
                                                if (tool.connection.GetType() == typeof(SerialPortConnection) &&
                                                    ((SerialPortConnection)tool.connection).getBaudRate() == 115200)
                                                {
                                                    ((SerialPortConnection)tool.connection).close();
                                                    ((SerialPortConnection)tool.connection).setBaudRate(38400);
                                                    ((SerialPortConnection)tool.connection).open();
                                                    // Closing, changing the rate and reopening can fail
                                                    // silently; if the port is not open afterwards the
                                                    // thread ends.
                                                    if (tool.connection.isOpen)
                                                    {
                                                        try
                                                        {                                                            
                                                            // The resent text is the literal line "CCCC;\r\n"
                                                            // followed by the unchanged telegram built earlier.
                                                            tool.connection.streamWriter.Write("CCCC;\r\n"+sendBuffer);
                                                            tool.connection.streamWriter.Flush();
                                                        }
                                                        catch
                                                        {
                                                            threadingHelper.addLog("Schnittstelle, nicht verbunden");
                                                            showMessage(threadingHelper, (string)App.mainWindow.FindResource("Dialog_Message_1"));
                                                            closeThread(threadingHelper, element, STATE.FAIL_READ, "");
                                                            return;
                                                        }
                                                        threadingHelper.addLog("Baudrate auf 34800 umschalten");
                                                        threadingHelper.addLog("Send:      " + sendBuffer);
                                                        // The second wait allows only timeoutSek rounds, one
                                                        // twentieth of the first. If it also runs out, the
                                                        // port is now at 38400 and the timeout ends the
                                                        // thread.
                                                        timeoutCounter = tool.connection.timeoutSek;
                                                    }
                                                    else
                                                    {
                                                        closeThread(threadingHelper, element, STATE.FAIL_READ, "");
                                                        return;
                                                    }
                                                }
                                                else
                                                {
                                                    // Non-serial connections, or a serial port already
                                                    // at another rate, get no retry.
                                                    closeThread(threadingHelper, element, STATE.FAIL_READ, "");
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                // Which message the user sees depends on whether
                                                // extractTG had already marked the item FAIL_PARAM.
                                                if (element.state == STATE.FAIL_PARAM)
                                                {
                                                    showMessage(threadingHelper, (string)App.mainWindow.FindResource("Dialog_Message_3"));
                                                }
                                                else
                                                {
                                                    showMessage(threadingHelper, (string)App.mainWindow.FindResource("Dialog_Message_2"));
                                                }
                                                closeThread(threadingHelper, element, STATE.FAIL_READ, "");
                                                return;
                                            }
                                        }

                                        try
                                        {
                                            // The read never blocks: data is fetched only when the
                                            // connection reports some, otherwise the round sleeps
                                            // 50 ms.
                                            if (tool.connection.DataAvailable)
                                            {
                                                char[] buffer;
                                                // ETC connections read in blocks of up to 8192
                                                // characters, all others up to 1024; the text is
                                                // appended, so partial telegrams accumulate across
                                                // rounds.
                                                if (tool.connection.GetType() == typeof(ETCConnection))
                                                {
                                                    buffer = new char[8192];
                                                }
                                                else
                                                {
                                                    buffer = new char[1024];
                                                }
                                                // Only the count actually returned is appended, so a
                                                // short read adds no padding characters.
                                                int count = tool.connection.streamReader.Read(buffer, 0, buffer.Length);
                                                receiveBuffer += new string(buffer, 0, count);
                                            }
                                            else
                                            {
                                                // The sleep happens only on rounds without data;
                                                // while data flows, rounds run back to back and the
                                                // counter can run down faster than timeoutSek
                                                // seconds.
                                                Thread.Sleep(50);
                                            }
                                        }
                                        catch
                                        {
                                            // A read exception ends the thread with FAIL_READ; the
                                            // message text goes to closeThread, which does not
                                            // show it.
                                            threadingHelper.addLog("Schnittstelle, nicht verbunden");
                                            closeThread(threadingHelper, element, STATE.FAIL_READ, (string)App.mainWindow.FindResource("Dialog_Message_1"));
                                            return;
                                        }

                                        if (element.dataStructName == "BUMBLE_VERSION_FAKE")
                                        {
                                            Trace.WriteLine("Hier");
                                        }

                                        // extractTG runs after every round, even without new data,
                                        // and gets its own ThreadingHelper so its log lines carry
                                        // the ":TG_EXTRACT" name. It consumes text from
                                        // receiveBuffer through the ref parameter and reports only
                                        // through element.state.
                                        extractTG(new ThreadingHelper(threadingHelper.threadName+":TG_EXTRACT",tool,null), element, ref receiveBuffer);
                                        // After closeThread the loop continues; setting the
                                        // counter to 1 makes the next round take the timeout
                                        // branch above.
                                        if (element.state == STATE.FAIL_READ) 
                                        {
                                            timeoutCounter = 1;
                                            closeThread(threadingHelper, element, element.state, "");
                                        }
                                        // A FAIL_PARAM on a chart or graph answer is reported with
                                        // the program number and counted as finished, then break
                                        // leaves only the polling loop; the item keeps FAIL_PARAM
                                        // and the thread goes on.
                                        if (element.state == STATE.FAIL_PARAM)
                                        {
                                            if (element.dataStructName == "CHART" || element.dataStructName == "GRAPH" || element.dataStructName == "GRAPH_PRIV")
                                            {
                                                showMessage(threadingHelper, (string)App.mainWindow.FindResource("Dialog_Message_31") + " " + element.getGuiParameter("OPT_PROG_NUMBER").numberValue + " "
                                                    + (string)App.mainWindow.FindResource("Dialog_Message_31a"));
                                                tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                                break;
                                            }
                                        }
                                        // For RW_SECTOR, a parameter failure is accepted as done.
                                        if (element.state == STATE.FAIL_PARAM && element.dataStructName == "RW_SECTOR")
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                        }
                                        // hier wird nur erkannt, ob die Struktur fertig ist
                                        if ((element.state == STATE.SYNCRONIZED) || (element.state == STATE.CHANGED))
                                        {
                                            // CHANGED also counts as done because extractTG sets
                                            // it when it corrected a value; the next scan then
                                            // queues the item for writing.
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                }
                                // Leaves the switch; the outer while then takes the next queued
                                // item.
                                break;
                            // A write sends the item's WRITE_REQUEST layout and waits for an
                            // acknowledgement. Sending happens only while comThreadPermitWrite is
                            // true, with firmware-dependent items skipped as in the read case.
                            case COM_ACTION.SEND_WRITE_REQUEST:
                                // When writing is not permitted, the send block is skipped and the
                                // wait loop below runs on whatever count timeoutCounter still
                                // holds.
                                if (tool.environment.comThreadPermitWrite)
                                {
                                    // Die Strukturen, die die Firmware noch nicht kennt, werden übersprungen
                                    if (tool.toolType == TOOL_TYPE.PROG3 || tool.toolType == TOOL_TYPE.TORQBEE || tool.toolType == TOOL_TYPE.ACCUTOOL
                                        || tool.toolType == TOOL_TYPE.PROG5 || tool.toolType == TOOL_TYPE.IXLELIN || tool.toolType == TOOL_TYPE.TORQUEFOX2
                                        || tool.toolType == TOOL_TYPE.OPTIBLIND || tool.toolType == TOOL_TYPE.LORVOLIN)
                                    {
                                        // The same firmware checks as for reads apply, so an item
                                        // the firmware does not know is marked synchronized
                                        // instead of being sent.
                                        if (((element.dataStructName == "SCANRECORD") || (element.dataStructName == "BARCODE")))
                                        {
                                            if (tool.compareFWVersion(tool.scannerFWVersion) < 0)
                                            {
                                                element.state = STATE.SYNCRONIZED;
                                                tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                                break;
                                            }
                                        }
                                        if ((element.dataStructName == "CHAINRECORD") || (element.dataStructName == "CHAIN") || (element.dataStructName == "DATE"))
                                        {
                                            if (tool.compareFWVersion(tool.programChains) < 0)
                                            {
                                                element.state = STATE.SYNCRONIZED;
                                                tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                                break;
                                            }
                                        }
                                        if (element.dataStructName == "RF868SETUP" && tool.compareFWVersion(tool.radio868Version) < 0)
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                        if (element.dataStructName == "LEDSETUP" && tool.compareFWVersion(tool.openLoopVersion) < 0)
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                        if (element.dataStructName == "TOOLSTORE" && tool.compareFWVersion(Tool.storeVersion) < 0)
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                        if (element.dataStructName == "CURTAB" && tool.compareFWVersion(Tool.storeVersion) < 0)
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                        if (element.dataStructName == "CURTAB_TEXT" && tool.compareFWVersion(Tool.V2_2_5_32) < 0)
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                        // DATE gets the current time stamp just before its fields
                                        // are serialized.
                                        if (element.dataStructName == "DATE")
                                        {
                                            element.timeStamp = DateTime.Now;
                                        }
                                        //Wenn das Telegramm DIAGNOSIS oder USER_SIGNATURE ist, ohne Response verschicken
                                        if (element.dataStructName == "DIAGNOSIS" || element.dataStructName == "USER_SIGNATURE")
                                        {
                                            // DIAGNOSIS and USER_SIGNATURE are marked SYNCRONIZED
                                            // and counted without any telegram being sent from
                                            // here.
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                        if (element.dataStructName == "VERSIONING" && tool.compareFWVersion(Tool.versioningVersion) < 0)
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                    }

                                    // For this tool-type group DIAGNOSE_PRIV is never sent; it is
                                    // only marked synchronized.
                                    if (tool.toolType == TOOL_TYPE.RENRILOR || tool.toolType == TOOL_TYPE.NIET2)
                                    {
                                        if (element.dataStructName == "DIAGNOSE_PRIV")
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                    }                               
                                   
                                    // The MV3 write checks mirror the read side except that
                                    // TOOL_IS_VALUES_MV3 is never written at all.
                                    if (tool.toolType == TOOL_TYPE.MV3)
                                    {
                                        if (tool.compareFWVersion(tool.lutVersion) < 0)
                                        {
                                            if ((element.dataStructName == "TOOL_TEXT_VALUES_MV3") || (element.dataStructName == "LUT68_VALUES_MV3")
                                                || (element.dataStructName == "LUT24_VALUES_MV3") || (element.dataStructName == "LUTTEMP_VALUES_MV3")
                                                || (element.dataStructName == "LUTCUR_VALUES_MV3") || (element.dataStructName == "LUTVOLT_VALUES_MV3")
                                                || (element.dataStructName == "MAKITA_LIION_MV3") || (element.dataStructName == "MAKITA_NIMH_MV3")
                                                || (element.dataStructName == "BOSCH_MV3") || (element.dataStructName == "POD_TAB_MV3")
                                                || (element.dataStructName == "TABLI_MV3"))
                                            {
                                                element.state = STATE.SYNCRONIZED;
                                                tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                                break;
                                            }
                                        }
                                        if (tool.compareFWVersion(tool.lut10KVersion) < 0)
                                        {
                                            if (element.dataStructName == "LUT10_VALUES_MV3")
                                            {
                                                element.state = STATE.SYNCRONIZED;
                                                tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                                break;
                                            }
                                        }
                                        // TOOL_IS_VALUES_MV3 is skipped on every firmware version.
                                        if (element.dataStructName == "TOOL_IS_VALUES_MV3")
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                    }

                                    //Bei einem TC_SMALL werden die EA_TC-Telegramme nicht mitgeschickt, sondern als SYNCRONIZED gekennzeichnet
                                    if (tool.toolType == TOOL_TYPE.TC_SMALL)
                                    {
                                        // An EA_TC that arrives as a control struct is still sent.
                                        if (element.dataStructName == "EA_TC")
                                        {
                                            if (!element.controlStruct)
                                            {
                                                element.state = STATE.SYNCRONIZED;
                                                tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                                break;
                                            }
                                        }
                                    }
                                    // BUMBLE_VERSION_FAKE is always marked synchronized without
                                    // sending; BUMBLE_TEXT only on older firmware.
                                    if (tool.toolType == TOOL_TYPE.SHORTY)
                                    {
                                        if ((element.dataStructName == "BUMBLE_TEXT") 
                                            && tool.compareFWVersion(Tool.V2_6_0_15) < 0)
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                        if ((element.dataStructName == "BUMBLE_VERSION_FAKE"))
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                            tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                            break;
                                        }
                                    }
                                    // BUSY is set only once an item is actually going to be sent.
                                    tool.serialThreadState = COM_THREAD_STATE.BUSY;
                                    sendBuffer = "";
                                    // Header values are set before the WRITE_REQUEST layout is
                                    // loaded, unlike the read path, where the layout is loaded
                                    // first.
                                    element.getGuiParameter("HEADER_TOOL_SN").telegramValue = tool.toolSerienNumber;
                                    element.getGuiParameter("HEADER_TG_NUMBER").telegramValue = tool.toolTGNumber.ToString();
                                    tool.toolTGNumber = (tool.toolTGNumber+1) % 1000;
                                    // The layout loaded here decides which fields go on the wire
                                    // and in what order.
                                    element.getOrderedParameterFromXML("WRITE_REQUEST");                                 
                                    
                                    // The version is the one recorded by the last read of this
                                    // item, so the tool gets back the layout version it reported.
                                    element.getGuiParameter("HEADER_TG_VERSION").numberValue = element.version;
                                    foreach (ToolParameter tp in element.TGparameter)
                                    {
                                        // On firmware below MDFactorFWVersion, FORCE_CORRECTION is
                                        // sent divided by ten; the read path multiplies it by ten
                                        // again. Example: a stored 120 goes out as 12.
                                        if (element.dataStructName == "PROGFLOW" && tp.name == "FORCE_CORRECTION" 
                                            && tool.compareFWVersion(tool.MDFactorFWVersion) < 0)
                                        {
                                            //MD-Faktor wird geteilt
                                            sendBuffer += (tp.numberValue/10) + ";";
                                        }
                                        else
                                        {
                                            sendBuffer += tp.telegramValue + ";";
                                        }
                                    }
                                    // The CRC covers the semicolon-terminated field text only.
                                    pack(ref sendBuffer);

                                    // Unlike reads, every write is also wrapped by the connection,
                                    // including control structs.
                                    tool.connection.pack(ref sendBuffer, element.getGuiParameter("HEADER_TG_NUMBER").numberValue);

                                    // A failed write marks the item FAIL_WRITE and ends the
                                    // thread.
                                    try
                                    {
                                        tool.connection.streamWriter.Write(sendBuffer);
                                        tool.connection.streamWriter.Flush();
                                    }
                                    catch
                                    {
                                        threadingHelper.addLog("Schnittstelle, nicht verbunden");
                                        showMessage(threadingHelper, (string)App.mainWindow.FindResource("Dialog_Message_1"));
                                        closeThread(threadingHelper, element, STATE.FAIL_WRITE, "");
                                        return;
                                    }
                                    
                                    threadingHelper.addLog("Send:      " + sendBuffer);

                                    // Writes allow the same timeoutSek * 20 rounds as reads.
                                    timeoutCounter = tool.connection.timeoutSek * 10*2;

                                    //TG Flashen soll ein doppeltes Timeout haben
                                    if (element.dataStructName == "FORMAT")
                                    {
                                        // FORMAT doubles the allowance: timeoutSek = 3 gives 120
                                        // rounds instead of 60.
                                        timeoutCounter = timeoutCounter * 2;
                                    }
                                }
                                // Unlike the read loop, every round sleeps 50 ms first, so the
                                // allowance lasts at least timeoutSek seconds; when sending was
                                // skipped, the remaining count from an earlier exchange decides
                                // how long this loop runs.
                                while(timeoutCounter > 0)
                                {
                                    Thread.Sleep(50);

                                    timeoutCounter--;

                                    // A write timeout shows a message and ends the thread with
                                    // FAIL_WRITE.
                                    if (timeoutCounter == 0)
                                    {
                                        threadingHelper.addLog("Timeout, Antwort beim Schreiben vom " + element.dataStructName +"-Telegramm. Empfangspuffer: " + receiveBuffer);
                                        showMessage(threadingHelper, (string)App.mainWindow.FindResource("Dialog_Message_7"));
                                        closeThread(threadingHelper, element, STATE.FAIL_WRITE, "");
                                        return;
                                    }
                                    // Reading follows the read loop: up to 8192 characters per
                                    // round on ETC connections, 1024 otherwise, appended to the
                                    // buffer.
                                    try
                                    {
                                        if (tool.connection.DataAvailable)
                                        {
                                            char[] buffer;
                                            if (tool.connection.GetType() == typeof(ETCConnection))
                                            {
                                                buffer = new char[8192];
                                            }
                                            else
                                            {
                                                buffer = new char[1024];
                                            }
                                            int count = tool.connection.streamReader.Read(buffer, 0, buffer.Length);
                                            receiveBuffer += new string(buffer, 0, count);
                                        }
                                    }
                                    catch
                                    {
                                        // A read exception during a write ends the thread with
                                        // FAIL_READ, not FAIL_WRITE.
                                        threadingHelper.addLog("Schnittstelle, nicht verbunden");
                                        closeThread(threadingHelper, element, STATE.FAIL_READ, (string)App.mainWindow.FindResource("Dialog_Message_1"));
                                        return;
                                    }
                                
                                    // Nothing is examined until at least one full line ending in
                                    // CR LF is in the buffer.
                                    int index1 = receiveBuffer.IndexOf(sTerminator);
                                    if (index1 >= 0)
                                    {
                                        // The split covers the whole buffer, but only the first
                                        // field, the command, is used to filter.
                                        string[] stringArray = receiveBuffer.Split(';');

                                        //Es wird geprüft, ob eine Antwort auf den Schreibauftrag zurückkommt; alles andere wird verworfen
                                        if (tool.connection.GetType() == typeof(ETCConnection) && ((ETCConnection)tool.connection).wrapped)
                                        {
                                            // On a wrapped ETC connection an acknowledgement has
                                            // to start with "EATO"; any other first line is logged
                                            // as rejected and dropped, and the loop goes on
                                            // counting down.
                                            if (stringArray[0] != "EATO")
                                            {
                                                threadingHelper.addLog("Rejected:   " + receiveBuffer.Substring(0, index1 + sTerminator.Length));
                                                receiveBuffer = receiveBuffer.Substring(index1 + sTerminator.Length);
                                                continue;
                                            }
                                        }
                                        else if (stringArray[0] != element.getGuiParameter("HEADER_WRITE_RESPONSE_COMMAND").textValue)
                                        {
                                            // On other connections the first field has to equal
                                            // the item's HEADER_WRITE_RESPONSE_COMMAND text;
                                            // unrelated lines are dropped one per round.
                                            threadingHelper.addLog("Rejected:   " + receiveBuffer.Substring(0, index1 + sTerminator.Length));
                                            receiveBuffer = receiveBuffer.Substring(index1 + sTerminator.Length);
                                            continue;
                                        }

                                        // Only the first line is taken; anything after it stays in
                                        // receiveBuffer for later telegrams.
                                        string receiveString = receiveBuffer.Substring(0, index1 + sTerminator.Length);
                                        threadingHelper.addLog("Receive:   " + receiveString);
                                        receiveBuffer = receiveBuffer.Substring(index1 + sTerminator.Length);

                                        // A wrapped answer must unwrap cleanly or the write fails
                                        // with FAIL_WRITE and the thread ends.
                                        if (tool.connection.GetType() == typeof(ETCConnection) && ((ETCConnection)tool.connection).wrapped
                                            && !tool.connection.upack(ref receiveString))
                                        {
                                            threadingHelper.addLog("Fehler beim Entpacken:    " + receiveBuffer);
                                            closeThread(threadingHelper, element, STATE.FAIL_WRITE, (string)App.mainWindow.FindResource("Dialog_Message_10"));
                                            return;
                                        }

                                        // unpack strips CRC and terminator; it returns false only
                                        // when the string is too short to cut.
                                        if (unpack(ref receiveString))
                                        {
                                            stringArray = receiveString.Split(';');

                                            // An acknowledgement has five or six fields; any other
                                            // count ends the thread with FAIL_WRITE.
                                            if (stringArray.Length == 5 || stringArray.Length == 6)
                                            {
                                                // Success means field 0 is "ASAL" and field 4 is
                                                // "OK", compared without regard to case.
                                                if (stringArray[0].ToUpper() == "ASAL" && stringArray[4].ToUpper() == "OK")
                                                {
                                                    element.state = STATE.SYNCRONIZED;
                                                    tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                                    // For control structs analyseControlMessage removes
                                                    // the message from its queue; the progress counter
                                                    // is then decremented again, so control messages
                                                    // leave completeStructs unchanged.
                                                    if (element.controlStruct)
                                                    {
                                                        analyseControlMessage(tool, element);
                                                        tool.serialThreadProgress = calculateProgress(--tool.environment.completeStructs, tool.environment.estimateStructs);
                                                    }
                                                    // Zero ends the wait loop without reaching the
                                                    // timeout branch.
                                                    timeoutCounter = 0;
                                                }
                                                else if (element.dataStructName == "ENABLE_TC" || element.dataStructName == "DISABLE_TC")
                                                {
                                                    // ENABLE_TC and DISABLE_TC accept an answer whose
                                                    // command equals the telegram value of
                                                    // HEADER_WRITE_RESPONSE_COMMAND; only for control
                                                    // structs does this also end the wait loop.
                                                    if (stringArray[0].ToUpper() == element.getGuiParameter("HEADER_WRITE_RESPONSE_COMMAND").telegramValue)
                                                    {
                                                        element.state = STATE.SYNCRONIZED;
                                                        tool.serialThreadProgress = calculateProgress(++tool.environment.completeStructs, tool.environment.estimateStructs);
                                                        if (element.controlStruct)
                                                        {
                                                            analyseControlMessage(tool, element);
                                                            tool.serialThreadProgress = calculateProgress(--tool.environment.completeStructs, tool.environment.estimateStructs);
                                                            timeoutCounter = 0;
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // Any other five- or six-field answer is treated as
                                                    // a refused write: message, FAIL_WRITE, thread ends.
                                                    showMessage(threadingHelper, (string)App.mainWindow.FindResource("Dialog_Message_8"));
                                                    closeThread(threadingHelper, element, STATE.FAIL_WRITE, (string)App.mainWindow.FindResource("Dialog_Message_8"));
                                                    return;
                                                }
                                            }
                                            else
                                            {
                                                // A field count other than five or six is reported
                                                // with its own message before the thread ends.
                                                showMessage(threadingHelper, (string)App.mainWindow.FindResource("Dialog_Message_9"));
                                                closeThread(threadingHelper, element, STATE.FAIL_WRITE, (string)App.mainWindow.FindResource("Dialog_Message_9"));
                                                return;
                                            }
                                        }
                                        else
                                        {
                                            // This branch is reached only when unpack threw
                                            // internally.
                                            showMessage(threadingHelper, (string)App.mainWindow.FindResource("Dialog_Message_10"));
                                            closeThread(threadingHelper, element, STATE.FAIL_WRITE, (string)App.mainWindow.FindResource("Dialog_Message_10"));
                                            return;
                                        }
                                    }
                                }
                                break;
                            // Nothing is sent or awaited for these actions; the item has simply
                            // left its queue.
                            case COM_ACTION.WAIT_WRITE_ANSWER:
                                break;
                            case COM_ACTION.NOP:
                                break;
                        }
                    }
                }
                else
                {
                    // With no work pending, the thread idles while the connection is open and ends
                    // as soon as it is found closed.
                    if (tool.connection.isOpen)
                    {
                        // One idle round lasts 100 ms, so SyncCounter measures idle time in tenths
                        // of a second.
                        Thread.Sleep(100);

                        SyncCounter++;
                        //Re-Open des Ports, falls die Schnittstelle in den Bootloader-Mode geschaltet hat
                        if (SyncCounter > 30 && tool.connection.GetType() == typeof(SerialPortConnection) )
                        {
                            // After more than 30 idle rounds, a little over 3 s, a serial port is
                            // closed and reopened unless its bootloader flag is set; the counter
                            // is reset either way.
                            SyncCounter = 0;
                            if(!((SerialPortConnection)tool.connection).bootloaderActive)
                            {
                                try
                                {
                                    // The lock object is App.ccurrentTool.environment, not this
                                    // tool's own environment, so the close and open pair is
                                    // serialized with any other code that locks that object.
                                    object thisLock = App.ccurrentTool.environment;
                                    Monitor.Enter(thisLock);
                                    try
                                    {
                                        DateTime d = DateTime.Now;
                                        Trace.WriteLine(d.ToString("HH: mm:ss.fff")+" COM-Port schließen");
                                        tool.connection.close();
                                        d = DateTime.Now;
                                        Trace.WriteLine(d.ToString("HH: mm:ss.fff")+" COM-Port öffnen");
                                        // Exceptions from closing or reopening are swallowed; a
                                        // port that stays closed is caught by the isOpen check on
                                        // the next idle round.
                                        tool.connection.open();
                                    }
                                    finally
                                    {
                                        Monitor.Exit(thisLock);
                                    }
                                }
                                catch
                                {
                                }
                            }
                        }
                        // After more than 50 idle rounds, a little over 5 s, network and ETC
                        // connections get a liveness check.
                        if(SyncCounter > 50) //nur alle 5s ping
                        {
                            SyncCounter = 0;
                            if (tool.connection.GetType() == typeof(NetworkConnection))
                            {
                                try
                                {
                                    // The host part of the connection name, before the first
                                    // colon, is pinged with a 1000 ms timeout; a name that is not
                                    // a literal IP address makes Parse throw, which is handled
                                    // like a failed ping.
                                    Ping ping = new Ping();
                                    //Split(':'), da im Namen auch der Port gespeichert ist
                                    IPAddress address = IPAddress.Parse(tool.connection.name.Split(':')[0]);
                                    PingReply reply = ping.Send(address, 1000);
                                    if (reply.Status != IPStatus.Success)
                                    {
                                        // Closing here makes the next idle round see the
                                        // connection as closed and end the thread.
                                        tool.connection.close();
                                    }
                                }
                                catch
                                {
                                    tool.connection.close();
                                }
                            }
                            else if (tool.connection.GetType() == typeof(ETCConnection)
                                && tool.toolStateDP == TOOL_STATE.LOCKED)
                            {
                                //Das Werkzeug ist noch mit der Box verbunden -> abfragen, ob es noch verriegelt ist
                                DataStruct element = (DataStruct)tool.dataStructsHash["VERSION"];
                                // While the tool is LOCKED on an ETC connection, the VERSION item
                                // is reset to UNKNOWN so the next scan reads it again; the entry
                                // is created under the table lock if it does not exist yet.
                                if (element == null)
                                {
                                    element = new DataStruct("VERSION");
                                    Monitor.Enter(tool.dataStructsHash.SyncRoot);
                                    try
                                    {
                                        tool.dataStructsHash.Add("VERSION", element);
                                    }
                                    finally
                                    {
                                        Monitor.Exit(tool.dataStructsHash.SyncRoot);
                                    }
                                }
                                // UNKNOWN queues the item for reading in the next scan.
                                element.state = STATE.UNKNOWN;
                                // The estimate grows by one for each poll so that the extra read
                                // is counted in the progress ratio.
                                tool.environment.estimateStructs++;
                            }
                        }
                    }
                    else
                    {
                        // A closed connection ends the thread without touching any item.
                        closeThread(threadingHelper, null, STATE.UNKNOWN, "");
                        return;
                    }
                      
                    // CONNECTED is reported after each idle round, replacing the BUSY state of the
                    // last burst.
                    tool.serialThreadState = COM_THREAD_STATE.CONNECTED;
                }
            }
            // Reached when comThreadActive was changed away from RUN; the thread ends without
            // marking any item.
            closeThread(threadingHelper, null, STATE.UNKNOWN, "");
        }
        #endregion

        //Aufgabe: schaut an, ob im empfangenen Datenstrom ein vollständiges Telegramm enthalten ist
        private static void extractTG(ThreadingHelper threadingHelper, DataStruct element, ref string receiveBuffer)
        {
            // Looks for a complete answer to element's read request in receiveBuffer. Anything in
            // front of the expected start marker is dropped; an answer that is not complete yet
            // returns with element.state unchanged, so the caller polls again. A complete answer
            // is parsed into element and cut from the buffer. CHART, GRAPH, GRAPH_PRIV and the two
            // MV3 graph items carry binary blocks with their own length fields and may read more
            // data from the connection themselves; other answers are checked field by field
            // against the XML layout. Results are reported only through element.state.
            Tool tool = threadingHelper.tool;
            try
            {
                int index;
                // Wrapped ETC answers to non-control items start with "EATO"; all others start
                // with the item's HEADER_READ_RESPONSE_COMMAND text.
                if (tool.connection.GetType() == typeof(ETCConnection) && 
                        ((ETCConnection)tool.connection).wrapped && !element.controlStruct)
                {
                    index = receiveBuffer.IndexOf("EATO");
                }
                else
                {
                    //Index des Start-Command-Zeichen
                    index = receiveBuffer.IndexOf(element.getGuiParameter("HEADER_READ_RESPONSE_COMMAND").textValue);
                }
                // Without a start marker, nothing is changed and the caller keeps polling.
                if (index != -1)
                {
                    // Text before the marker is logged as unexpected and cut, so the buffer always
                    // begins at the start of a telegram.
                    if (index > 0)
                    {
                        string firstBit = receiveBuffer.Substring(0, index - 1);
                        threadingHelper.addLog("Rejected unerwartete Daten:\r\n" + CMD.stringToHexEditorLike(ref firstBit));
                    }
                    receiveBuffer = receiveBuffer.Substring(index);
                    // receiveString is a working copy; on a wrapped ETC connection it is unwrapped
                    // while receiveBuffer still holds the envelope.
                    string receiveString = receiveBuffer;
                    if (tool.connection.GetType() == typeof(ETCConnection) && 
                        ((ETCConnection)tool.connection).wrapped && !element.controlStruct)
                    {
                        // checkIfAll decides whether the whole envelope has arrived; if not, the
                        // method returns and waits.
                        if(receiveString.Length >= "EATO".Length && receiveString.Substring(0,"EATO".Length) == "EATO")
                        {
                            if (!((ETCConnection)tool.connection).checkIfAll(ref receiveString))
                            {
                                return; //das Telegramm ist noch nicht vollständig eingelesen
                            }
                        }
                        // A wrapped answer that cannot be unwrapped marks the item FAIL_PARAM.
                        if (!tool.connection.upack(ref receiveString))
                        {
                            threadingHelper.addLog("Fehler beim Entpacken:\r\n" + CMD.stringToHexEditorLike(ref receiveString));
                            element.state = STATE.FAIL_PARAM;
                            return;
                        }
                        threadingHelper.addLog("Receive:   EATO-Header entfernt");
                    }
                    // The layout loaded here is the one later answers are compared against.
                    element.getOrderedParameterFromXML("READ_RESPONSE");
                    // The field count covers everything in the buffer after the marker, so later
                    // telegrams can add to it.
                    string[] stringArray = receiveString.Split(';');
                    // Fewer than seven fields, or six for ETC_LIST, means the answer is incomplete
                    // and the method waits for more data.
                    if (stringArray.Length < 7 && element.dataStructName != "ETC_LIST") // Das kleinste TG ist ein Fehlertelegramm
                        return;
                    if (stringArray.Length < 6 && element.dataStructName == "ETC_LIST")
                        return;

                    // Field 2 is taken as the tool's serial number only while the stored one is
                    // the string "00000000" and the answer is not an ETC_LIST.
                    if (stringArray[2] != tool.toolSerienNumber && tool.toolSerienNumber == "00000000" && element.dataStructName != "ETC_LIST")
                    {
                        tool.toolSerienNumber = stringArray[2];    
                    }
                    // CHART answers hold header fields, one record per step, further fields, then
                    // a binary block of CHART_VALUE_COUNT characters; each step becomes its own
                    // CHARTSTEP item.
                    if (element.dataStructName == "CHART")
                    {
                        // A status other than "OK" in field 4 makes the answer an error telegram:
                        // its line is cut, RESULT is set to 65535 and the item counts as
                        // synchronized.
                        if (stringArray[4].ToUpper() == "OK")
                        {
                            // A separate item with a freshly loaded layout receives the parsed
                            // values; only values whose names also exist in element are copied
                            // back at the end.
                            DataStruct addElement = new DataStruct(element.dataStructName);
                            addElement.version = UInt16.Parse(stringArray[1]);
                            //Damit das aktuelle Datenelement übereinstimmt
                            element.version = UInt16.Parse(stringArray[1]);
                            
                            addElement.parameterDemo.Clear();
                            addElement.GuiParameterHash.Clear();
                            addElement.getParameterFromXML();
                            addElement.getOrderedParameterFromXML("READ_RESPONSE");
                            int counter = 0;
                            // The answer must have at least the layout's parameter count plus
                            // eleven fields before parsing starts.
                            if (stringArray.Length >= (addElement.TGparameter.Count + 9 + 2 )) //Vergleich mit Länge vom TG
                            {
                                // The first fourteen fields fill the first fourteen parameters; a
                                // rejected value stops parsing only when plausibilityControl is
                                // on.
                                for (int i = 0; i < 14; i++)
                                {
                                    try
                                    {
                                        addElement.TGparameter[i].telegramValue = stringArray[counter++];
                                    }
                                    catch
                                    {
                                        if(tool.plausibilityControl)
                                        {
                                            threadingHelper.addLog("Parameter: " + addElement.TGparameter[i].name + " Wert: " + stringArray[i]);
                                            element.state = STATE.FAIL_PARAM;
                                            return;
                                        }
                                    }
                                }
                                // STEPS_COUNT decides how many step records follow.
                                int count = addElement.getGuiParameter("STEPS_COUNT").numberValue;

                                int no = element.getGuiParameter("OPT_PROG_NUMBER").numberValue;
                                // If the tool answered with a different SCREW_ABS_NUMBER than the
                                // requested OPT_PROG_NUMBER, the same element is moved in the
                                // table. Example: requested 5, answer 7: key "CHART:5" is removed
                                // and "CHART:7" added.
                                if (no != addElement.getGuiParameter("SCREW_ABS_NUMBER").numberValue)
                                {
                                    try
                                    {
                                        tool.dataStructsHash.Remove("CHART:" + no.ToString());
                                        no = addElement.getGuiParameter("SCREW_ABS_NUMBER").numberValue;
                                        tool.dataStructsHash.Add("CHART:" + no.ToString(), element);
                                    }
                                    catch
                                    {
                                        Trace.WriteLine("Fehler beim Versuch die Grafik im Hash umzuhängen");
                                    }
                                }
                                
                                // The temporary item carries the number in use, so the copy-back
                                // at the end keeps it in element.
                                addElement.getGuiParameter("OPT_PROG_NUMBER").numberValue = no;
                                Trace.WriteLine("Alte Grafik Nr.: "+addElement.getGuiParameter("SCREW_ABS_NUMBER").textValue +" wird gelesen");
                                // Lesen der Schritte
                                if (stringArray.Length >= (addElement.TGparameter.Count + 9 * count))
                                {
                                    // Step records need at least parameter count plus nine fields
                                    // per step; with STEPS_COUNT = 3 that is the count plus 27.
                                    // Too few fields returns and waits for more data.
                                    for (int i = 0; i < count; i++)
                                    {
                                        // Each step is named "CHARTSTEP:program:step" and reads
                                        // its fields in order, continuing the running field
                                        // counter.
                                        DataStruct addElementStep = new DataStruct("CHARTSTEP:" + no.ToString() + ":" + i.ToString());
                                        addElementStep.getGuiParameter("NUMBER").numberValue = i; //Nummer des Schrittes
                                        // Steps use the chart's HEADER_TG_VERSION, so their layout
                                        // follows the chart's.
                                        addElementStep.version = (UInt16)addElement.getGuiParameter("HEADER_TG_VERSION").numberValue;
                                        addElementStep.getOrderedParameterFromXML("READ_RESPONSE");
                                        for (int j = 0; j < addElementStep.TGparameter.Count; j++)
                                        {
                                            try
                                            {
                                                addElementStep.TGparameter[j].telegramValue = stringArray[counter++];
                                            }
                                            catch
                                            {
                                                if(tool.plausibilityControl)
                                                {
                                                    threadingHelper.addLog("Parameter: " + addElementStep.TGparameter[j].name + " Wert: " + stringArray[counter - 1]);
                                                    element.state = STATE.FAIL_PARAM;
                                                    return;
                                                }
                                            }
                                        }
                                        // A step's RESULT is 1 when the chart's RESULT is 0 and 0
                                        // otherwise.
                                        addElementStep.getGuiParameter("RESULT").numberValue = addElement.getGuiParameter("RESULT").numberValue != 0 ? 0 : 1;
                                        addElementStep.state = STATE.SYNCRONIZED;
                                        try
                                        {
                                            // Adding an existing key throws; the catch only logs
                                            // it, so an earlier step item under that key stays in
                                            // the table.
                                            tool.dataStructsHash.Add("CHARTSTEP:" + no.ToString() + ":" + i.ToString(), addElementStep);
                                        }
                                        catch
                                        {
                                            threadingHelper.addLog("Element existiert bereits: CHARTSTEP:" + no.ToString() + ":" + i.ToString());
                                        }
                                    }
                                }
                                else
                                {
                                    return;
                                }
                                // Parameters 14 to 17 come after the step records in the telegram.
                                for (int i = 14; i < 18; i++)
                                {
                                    try
                                    {
                                        addElement.TGparameter[i].telegramValue = stringArray[counter++];
                                    }
                                    catch
                                    {
                                        if (tool.plausibilityControl)
                                        {
                                            threadingHelper.addLog("Parameter: " + addElement.TGparameter[i].name + " Wert: " + stringArray[counter - 1]);
                                            element.state = STATE.FAIL_PARAM;
                                            return;
                                        }
                                    }
                                }

                                // Berechnung des neuen Empfangspuffers
                                int index1 = 0;
                                // index1 ends at the position of the counter-th semicolon, the end
                                // of the text part; the search starts at position 1, so a
                                // semicolon at position 0 is not counted.
                                for (int s = 0; s < counter; s++)
                                {
                                    index1 = receiveBuffer.IndexOf(";", index1 + 1);
                                }
                                // The text part up to and including that semicolon starts the
                                // string the CRC is computed over.
                                string chartCRCstring = receiveString.Substring(0, index1 + 1);

                                receiveBuffer = receiveBuffer.Remove(0, index1 + 1);
                                threadingHelper.addLog("Receive:   " + receiveString.Substring(0, index1 + 1));

                                // The binary block holds CHART_VALUE_COUNT characters; the wait
                                // below needs 8 more, the length of ";CCCC;\r\n".
                                int charByteNumber = addElement.getGuiParameter("CHART_VALUE_COUNT").numberValue;
                                // Fifty rounds without growth end the read with FAIL_READ; unlike
                                // the MV3 graph wait, rounds that bring data do not refill the
                                // counter.
                                int timeoutCounter = 50;
                                while (receiveBuffer.Length < charByteNumber + 8)
                                {
                                    Thread.Sleep(100);
                                    if (timeoutCounter == 0)
                                    {
                                        element.state = STATE.FAIL_READ;
                                        return;
                                    }
                                    int lastLength = receiveBuffer.Length;
                                    try
                                    {
                                        if (tool.connection.DataAvailable)
                                        {
                                            char[] buffer = new char[1024];
                                            int readCount = tool.connection.streamReader.Read(buffer, 0, buffer.Length);
                                            receiveBuffer += new string(buffer, 0, readCount);
                                        }
                                        else
                                        {
                                            Thread.Sleep(50);
                                        }
                                    }
                                    catch
                                    {
                                        threadingHelper.addLog("Timeout beim Lesen der Binärdaten");
                                        element.state = STATE.FAIL_READ;
                                        return;
                                    }
                                    // Only rounds without new data are counted against the limit.
                                    if(lastLength == receiveBuffer.Length)
                                    {
                                        timeoutCounter--;
                                    }
                                }

                                // With code page 1252 each character maps to exactly one byte, so
                                // character and byte counts agree.
                                string receivedText = receiveBuffer.Substring(0, charByteNumber);
                                byte[] chartBuffer = Encoding.GetEncoding(1252).GetBytes(receivedText);

                                // Six lists, one per column; element.optionalData ends up holding
                                // them in this order.
                                var guiChartList = new List<List<int>>();
                                var powList = new List<int>();
                                var winList = new List<int>();
                                var zeitList = new List<int>();
                                var digitalList = new List<int>();
                                var analogList = new List<int>();
                                var ueberwachungsList = new List<int>();
                                guiChartList.Add(powList);
                                guiChartList.Add(winList);
                                guiChartList.Add(zeitList);
                                guiChartList.Add(digitalList);
                                guiChartList.Add(analogList);
                                guiChartList.Add(ueberwachungsList);

                                // COLUMN_COUNT must be between 1 and 6 for the column index below
                                // to stay inside the six lists.
                                int columCount = addElement.getGuiParameter("COLUMN_COUNT").numberValue;
                                for (int y = 0; y < chartBuffer.Length / 2; y++)
                                {
                                    ushort ub = chartBuffer[y * 2 + 1];
                                    ushort ua = chartBuffer[y * 2];
                                    int chartValue = 0;
                                    // Values are little-endian 16-bit pairs; column 1 is unsigned,
                                    // all others signed. Example: bytes 0x18, 0xFC give 64536 in
                                    // column 1 and -1000 elsewhere.
                                    if (y % columCount != 1)
                                    {
                                        chartValue = (short)(ub << 8 | ua);
                                    }
                                    else
                                    {
                                        chartValue = (ushort)(ub << 8 | ua);
                                    }
                                    // Sample y goes to column y % COLUMN_COUNT, so the block is
                                    // read row by row.
                                    guiChartList[y % columCount].Add(chartValue);
                                }
                                // The column lists are handed over as element.optionalData for
                                // whatever displays the chart.
                                element.optionalData = guiChartList;

                                // Copy-back goes through the culture-independent text form and
                                // skips ToolBitParameter values and names element does not have.
                                foreach (DictionaryEntry param in addElement.GuiParameterHash)
                                {
                                    ToolParameter value = (ToolParameter)param.Value;

                                    if (element.GuiParameterHash[value.name] != null)
                                    {
                                        if (value.GetType() != typeof(ToolBitParameter))
                                        {
                                            element.getGuiParameter(value.name).InvariantCultureTextValue = value.InvariantCultureTextValue;
                                        }
                                    }
                                }
                                threadingHelper.addLog("Receive:   Grafikdaten Werte: " + charByteNumber);
                                //Die restlichen TG-Daten werden in den ChartCRC-String gepackt
                                chartCRCstring += receiveBuffer.Substring(0, charByteNumber + 1); //+1 wegen ;
                                // After the block and its semicolon, the rest of the line up to
                                // the terminator is added to the CRC string and cut from the
                                // buffer.
                                receiveBuffer = receiveBuffer.Remove(0, charByteNumber + 1);
                                threadingHelper.addLog("Receive:   " + receiveBuffer.Substring(0, receiveBuffer.IndexOf(sTerminator) + sTerminator.Length));
                                chartCRCstring += receiveBuffer.Substring(0, receiveBuffer.IndexOf(sTerminator) + sTerminator.Length);
                                receiveBuffer = receiveBuffer.Remove(0, receiveBuffer.IndexOf(sTerminator) + sTerminator.Length);
                                // Removing ";\r\n" leaves the four CRC characters at the end,
                                // which are split off next.
                                chartCRCstring = chartCRCstring.Remove(chartCRCstring.Length - sTerminator.Length - 1);
                                //CRC aus dem Telegramm herauslösen
                                string receiveCrc = chartCRCstring.Substring(chartCRCstring.Length - 4);
                                chartCRCstring = chartCRCstring.Remove(chartCRCstring.Length - 4);
                                //Und die Fehlerchecksumme ausrechnen
                                string checkCRC = crc_16(chartCRCstring).ToUpper();
                                // Sent and computed CRC are only logged; the item is marked
                                // synchronized below in either case.
                                threadingHelper.addLog("CRC gesendet: " + receiveCrc.ToUpper() + "   CRC berechnet: " + checkCRC);
                                element.state = STATE.SYNCRONIZED;
                            }
                            return;
                        }
                        // Cuts the first line of the error telegram from the buffer.
                        threadingHelper.addLog("Receive:   " + receiveBuffer.Substring(0, receiveBuffer.IndexOf(sTerminator) + sTerminator.Length));
                        receiveBuffer = receiveBuffer.Remove(0, receiveBuffer.IndexOf(sTerminator) + sTerminator.Length);
                        // 65535 in RESULT marks the chart as answered with an error.
                        element.getGuiParameter("RESULT").numberValue = 65535;
                        element.state = STATE.SYNCRONIZED;
                        return; //Ende von CHART
                    }

                    //Fall GRAPH
                    if (stringArray[4].ToUpper() == "OK" && element.dataStructName == "GRAPH")
                    {
                        // GRAPH answers carry six text fields and then one binary block whose
                        // first three 16-bit values give a version, a header length and the total
                        // block length.
                        threadingHelper.addLog("\"GRAPH\"-Telegramm: identifiziert, Verarbeitung beginnt");
                        DataStruct addElement = new DataStruct(element.dataStructName);
                        // Field 1 is the telegram version; element takes it too, so later writes
                        // use the same version.
                        addElement.version = UInt16.Parse(stringArray[1]);
                        //Damit das aktuelle Datenelement übereinstimmt
                        element.version = UInt16.Parse(stringArray[1]);

                        int CalcStartPosition = 0;
                        addElement.parameterDemo.Clear();
                        addElement.GuiParameterHash.Clear();
                        addElement.getParameterFromXML();
                        addElement.getOrderedParameterFromXML("READ_RESPONSE");
                        threadingHelper.addLog("\"GRAPH\"-Telegramm: Struktur aus der .XML-Datei eingelesen");

                        // The field count must exceed the layout's parameter count before anything
                        // is parsed; otherwise the method returns and the caller polls again.
                        if (stringArray.Length >= addElement.TGparameter.Count+1)
                        {
                            // Rebuilding the first six fields with their semicolons gives the
                            // exact character offset where the binary block starts.
                            string receivedString =  stringArray[0] + ";" + stringArray[1] + ";" + stringArray[2] + ";" +
                                                     stringArray[3] + ";" + stringArray[4] + ";" + stringArray[5] + ";";

                            //Header der Binärdaten
                            byte[] chartBuffer = Encoding.GetEncoding(1252).GetBytes(stringArray[6]);

                            // getByte is the shared read position for every bytesTo helper call on
                            // chartBuffer and is advanced by each call.
                            int getByte = 0;
                            // More than six bytes are needed to read the three leading 16-bit
                            // values; with fewer the method returns and waits.
                            if (chartBuffer.Length > 6)
                            {
                                //Zuerst kommen Version, Länge des Headers und Gesamtlänge
                                int wert;
                                int wertDatum;
                                int len;
                                try
                                {
                                    // wert is the layout version of the block and decides below
                                    // which fields are present and how wide they are.
                                    wert = Int32.Parse(bytesTo16BitTGValue(ref chartBuffer, ref getByte));
                                    wertDatum = Int32.Parse(bytesTo16BitTGValue(ref chartBuffer, ref getByte));
                                    len = Int32.Parse(bytesTo16BitTGValue(ref chartBuffer, ref getByte));
                                }
                                catch
                                {
                                    threadingHelper.addLog("\"GRAPH\"-Telegramm: Version, Länge-Header oder Länge konnte nicht geparst werden");
                                    element.state = STATE.FAIL_PARAM;
                                    return;
                                }

                                int OptProgNumber = element.getGuiParameter("OPT_PROG_NUMBER").numberValue;

                                // Allows timeoutSek * 10 rounds without growth, each at least 100
                                // ms.
                                int TimeOutTimerCounter = tool.connection.timeoutSek * 10;
                                threadingHelper.addLog("\"GRAPH\"-Telegramm: Gesamtlänge ermittelt");
                                // Waits until the buffer holds the text fields, the len-byte block
                                // and the 8 characters of ";CCCC;\r\n".
                                while (receiveBuffer.Length < receivedString.Length + len + ";CCCC;\r\n".Length)
                                {
                                    Thread.Sleep(100);
                                    if (TimeOutTimerCounter == 0 )
                                    {
                                        element.state = STATE.FAIL_READ;
                                        return;
                                    }

                                    int lastLength1 = receiveBuffer.Length;
                                    try
                                    {
                                        if (tool.connection.DataAvailable)
                                        {
                                            char[] buffer;
                                            if (tool.connection.GetType() == typeof(ETCConnection))
                                            {
                                                buffer = new char[8192];
                                            }
                                            else
                                            {
                                                buffer = new char[1024];
                                            }

                                            int count = tool.connection.streamReader.Read(buffer, 0, buffer.Length);
                                            receiveBuffer += new string(buffer, 0, count);
                                        }
                                        else
                                        {
                                            Thread.Sleep(50);
                                        }
                                    }
                                    catch
                                    {
                                        threadingHelper.addLog("Timeout beim Lesen der Binärdaten");
                                        element.state = STATE.FAIL_READ;
                                        return;
                                    }

                                    if (lastLength1 == receiveBuffer.Length)
                                    {
                                        TimeOutTimerCounter--;
                                    }
                                }
                                threadingHelper.addLog("\"GRAPH\"-Telegramm: Gesamttelegramm eingetrofen");

                                string TGString = "";
                                string crcString = "";
                                string chartValueString = "";
                                string TGCOMString = "";

                                try
                                {
                                    // On a wrapped ETC connection the whole unwrapped string is
                                    // the telegram and receiveBuffer is emptied.
                                    if (tool.connection.GetType() == typeof(ETCConnection) && ((ETCConnection)tool.connection).wrapped)
                                    {
                                        TGString = receiveString; //im ETCConnection schon ausgefiltert
                                        crcString = receiveString.Substring(receivedString.Length + len + ";".Length, "CCCC".Length);
                                        chartValueString = receiveString.Substring(receivedString.Length, len); //Grafikdaten sind in Byte
                                        threadingHelper.addLog("Receive Rohdaten Grafik:\r\n" + CMD.stringToHexEditorLike(ref receiveString));
                                        receiveBuffer = "";
                                    }
                                    else
                                    {
                                        // TGString covers text, block and its semicolon, the part
                                        // the CRC is computed over; the four characters after it
                                        // are the sent CRC.
                                        TGString =  receiveBuffer.Substring(0, receivedString.Length + len + ";".Length);
                                        crcString = receiveBuffer.Substring(receivedString.Length + len + ";".Length, "CCCC".Length);                                                        
                                        chartValueString = receiveBuffer.Substring(receivedString.Length, len); //Grafikdaten sind in Byte
                                        TGCOMString = receiveBuffer.Substring(0, receivedString.Length + len + ";".Length + "CCCC".Length + ";\r\n".Length);
                                        threadingHelper.addLog("Receive Rohdaten Grafik:\r\n" + CMD.stringToHexEditorLike(ref TGCOMString));
                                        // Example: 30 text characters and len = 400 remove 30 +
                                        // 400 + 1 + 4 + 3 = 438 characters.
                                        receiveBuffer = receiveBuffer.Remove(0, receivedString.Length + len + ";".Length + "CCCC".Length + ";\r\n".Length);
                                    }
                                }
                                catch
                                {
                                    threadingHelper.addLog("Fehler bei den String-Operationen:\r\nTGSString:\r\n" + CMD.stringToHexEditorLike(ref TGString)
                                        + "crcString:\r\n" + CMD.stringToHexEditorLike(ref crcString)
                                        + "chartValueString:\r\n" + CMD.stringToHexEditorLike(ref chartValueString)
                                        + "receiveBuffer:\r\n" + CMD.stringToHexEditorLike(ref receiveBuffer));
                                    // String errors end the thread through closeThread, not only
                                    // the item.
                                    closeThread(threadingHelper, element, STATE.FAIL_PARAM, "");
                                    return;
                                }

                                threadingHelper.addLog("Receive:   " + receivedString);
                                // The new buffer starts at the same position as field 6, so
                                // getByte, now 6 after the three header values, still points at
                                // the next field.
                                chartBuffer = Encoding.GetEncoding(1252).GetBytes(chartValueString);

                                try
                                {
                                    threadingHelper.addLog("\"GRAPH\"-Telegramm, Grafik-Daten werden eingelesen");

                                    // TOOL_SN takes 10 bytes; the 14 values after it are 16-bit,
                                    // 28 bytes together.
                                    addElement.getGuiParameter("TOOL_SN").telegramValue = bytesToString(ref chartBuffer, ref getByte, 10);
                                    addElement.getGuiParameter("DAY").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    addElement.getGuiParameter("MONTH").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    addElement.getGuiParameter("YEAR").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    addElement.getGuiParameter("HOUR").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    addElement.getGuiParameter("MINUTE").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    addElement.getGuiParameter("SECOND").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    addElement.getGuiParameter("FACTOR_UNIT_VALUE").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    addElement.getGuiParameter("FACTOR_UNIT").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    addElement.getGuiParameter("WRITE_RATIO").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    addElement.getGuiParameter("DIV_FACTOR").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    addElement.getGuiParameter("START_POINTER").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    addElement.getGuiParameter("COLUMN_COUNT_BITS").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    addElement.getGuiParameter("STEPS_COUNT").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    addElement.getGuiParameter("SCREW_NUMBER").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    Trace.WriteLine(addElement.getGuiParameter("SCREW_NUMBER").telegramValue);
                                    Trace.WriteLine(addElement.getGuiParameter("START_POINTER").telegramValue);
                                    Trace.WriteLine(addElement.getGuiParameter("STEPS_COUNT").telegramValue);
                                    // VIN is 40 bytes for wert 4, 64 bytes for wert 5 to 8, and 20
                                    // bytes otherwise; the unsigned comparison covers 5 to 8 in
                                    // one test. Example: wert 3 or 9 reads 20 bytes.
                                    if (wert == 4)
                                    {
                                        addElement.getGuiParameter("VIN").telegramValue = bytesToString(ref chartBuffer, ref getByte, 40);
                                    }
                                    else if (((uint)(wert - 5) <= 3u))
                                    {
                                        addElement.getGuiParameter("VIN").telegramValue = bytesToString(ref chartBuffer, ref getByte, 64);
                                    }
                                    else
                                    {
                                        addElement.getGuiParameter("VIN").telegramValue = bytesToString(ref chartBuffer, ref getByte, 20);
                                    }
                                    // SCREW_ABS_NUMBER is the number the tool actually sent; a
                                    // mismatch moves the element from "GRAPH:requested" to
                                    // "GRAPH:sent".
                                    addElement.getGuiParameter("SCREW_ABS_NUMBER").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                    if (OptProgNumber != addElement.getGuiParameter("SCREW_ABS_NUMBER").numberValue)
                                    {
                                        try
                                        {
                                            tool.dataStructsHash.Remove("GRAPH:" + OptProgNumber.ToString());
                                            OptProgNumber = addElement.getGuiParameter("SCREW_ABS_NUMBER").numberValue;
                                            tool.dataStructsHash.Add("GRAPH:" + OptProgNumber.ToString(), element);
                                        }
                                        catch
                                        {
                                            Trace.WriteLine("Fehler beim Versuch die Grafik im Hash umzuhängen");
                                        }
                                    }
                                    // Keeps the number in use on the temporary item so the
                                    // copy-back writes it into element.
                                    addElement.getGuiParameter("OPT_PROG_NUMBER").numberValue = OptProgNumber;
                                    Trace.WriteLine(addElement.getGuiParameter("SCREW_ABS_NUMBER").textValue);
                                    addElement.getGuiParameter("RESERVE_0").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                    addElement.getGuiParameter("RESERVE_1").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                    addElement.getGuiParameter("RESERVE_2").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                    Trace.WriteLine(addElement.getGuiParameter("RESERVE_0").textValue); 
                                    Trace.WriteLine(addElement.getGuiParameter("RESERVE_1").textValue);
                                    Trace.WriteLine("Bis Service: " + addElement.getGuiParameter("RESERVE_2").textValue);
                                    // RESERVE_3 and RESERVE_4 are 32-bit up to wert 2 and 16-bit
                                    // above.
                                    if (wert <= 2)
                                    {
                                        addElement.getGuiParameter("RESERVE_3").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                        addElement.getGuiParameter("RESERVE_4").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                    }
                                    else if (wert > 2)
                                    {
                                        addElement.getGuiParameter("RESERVE_3").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                        addElement.getGuiParameter("RESERVE_4").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    }

                                    addElement.getGuiParameter("RESULT").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);

                                    // From wert 3 on, a 44-byte block follows RESULT, of which
                                    // only ANGLE_RESOLUTION is kept; for lower versions
                                    // ANGLE_RESOLUTION is not read from the data.
                                    if (wert > 2)//Dataversion
                                    {
                                        bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                        bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                        bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                        bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                        bytesToString(ref chartBuffer, ref getByte, 10);
                                        bytesToString(ref chartBuffer, ref getByte, 10);
                                        addElement.getGuiParameter("ANGLE_RESOLUTION").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                        bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                        bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                        bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    }

                                    // The target program is kept as a separate item stored under
                                    // "GRAPH_PROGFLOW:number", even though its own name starts
                                    // with "PROGFLOW:".
                                    DataStruct rawElement = new DataStruct("PROGFLOW:" + OptProgNumber.ToString());
                                    threadingHelper.addLog("\"GRAPH\"-Telegramm: Soll-Programm wird eingelesen");
                                    // PROGRAM_NUMBER belongs to the graph itself, not to the
                                    // program item.
                                    addElement.getGuiParameter("PROGRAM_NUMBER").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    //Schreib-Flag auf 1
                                    rawElement.getGuiParameter("OPT_RESERVE0").numberValue = 1;

                                    // The program name is a 20-byte field cut at its first zero
                                    // byte.
                                    rawElement.getGuiParameter("PROGRAM_NAME").telegramValue = bytesToString(ref chartBuffer, ref getByte, 20);
                                    rawElement.getGuiParameter("TIME_ALL_MAX").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    rawElement.getGuiParameter("TIME_ALL_MIN").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    rawElement.getGuiParameter("SCREW_SET_COUNT").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    // SCREW_NUMBER_NOM mirrors SCREW_SET_COUNT.
                                    addElement.getGuiParameter("SCREW_NUMBER_NOM").telegramValue = rawElement.getGuiParameter("SCREW_SET_COUNT").telegramValue;
                                    rawElement.getGuiParameter("PROGRAM_CONFIG").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    rawElement.getGuiParameter("MAX_FAIL_SCREW").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    rawElement.getGuiParameter("STEPS_CONFIG").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    rawElement.getGuiParameter("FORCE_CORRECTION").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    rawElement.getGuiParameter("STEPS_CONFIG1").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    rawElement.getGuiParameter("TIMESTAMP_0").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    rawElement.getGuiParameter("TIMESTAMP_1").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    // Version 2 adds two 16-bit fields; version 3 and later add
                                    // four more 16-bit values that are skipped.
                                    if (wert > 1)
                                    {
                                        rawElement.getGuiParameter("START_FORCE_DIAGRAM").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                        rawElement.getGuiParameter("UNSREW_PROGRAM").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    }
                                    //Reservewerte
                                    if (wert > 2)
                                    {
                                        bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                        bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                        bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                        bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    }
                                    // The program item is marked synchronized because it comes
                                    // from the graph, not from a read of its own.
                                    rawElement.state = STATE.SYNCRONIZED;
                                    try
                                    {
                                        // An existing key is kept and only logged, so a second
                                        // graph for the same number leaves the first program item
                                        // in place.
                                        tool.dataStructsHash.Add("GRAPH_PROGFLOW:"+OptProgNumber.ToString(), rawElement);
                                    }
                                    catch
                                    {
                                        threadingHelper.addLog("Element existiert bereits: GRAPH_PROGFLOW:" + OptProgNumber.ToString());
                                    }

                                    // Six target steps follow, each mapped onto a step layout
                                    // loaded from XML.
                                    DataStruct[] rawElementsSteps = new DataStruct[6];
                                    for (int i = 0; i < 6; i++)
                                    {
                                        rawElementsSteps[i] = new DataStruct("PROGSTEP:" + OptProgNumber.ToString() + ":" + i.ToString()); 
                                        threadingHelper.addLog("\"GRAPH\"-Telegramm: Soll-Stufe Nr.: "+ (i + 1) +" wird eingelesen");
                                 
                                        // The version is assigned before the layout is loaded; one
                                        // tool type uses version 101, all others 1.
                                        rawElementsSteps[i].version = (ushort)(tool.toolType == TOOL_TYPE.IXLELIN?101:1);
                                        rawElementsSteps[i].parameterDemo.Clear();
                                        rawElementsSteps[i].GuiParameterHash.Clear();
                                        rawElementsSteps[i].getParameterFromXML();
                                        rawElementsSteps[i].getOrderedParameterFromXML("READ_RESPONSE");

                                        rawElementsSteps[i].getGuiParameter("OPT_PROG_NUMBER").numberValue = OptProgNumber;
                                        rawElementsSteps[i].getGuiParameter("OPT_STEP_NUMBER").numberValue = i;

                                        //Setzen des Writeflag im Step
                                        rawElementsSteps[i].getGuiParameter("OPT_RESERVE0").numberValue = 1;

                                        // Two bytes precede each step record and are skipped.
                                        bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                        // Parameters before STEP_NAME in the layout have no bytes
                                        // in the block and are left untouched.
                                        bool reachedETCParameter = false; //wegen verborgener Parameter erst ab Stepname
                                        foreach (ToolParameter rP in rawElementsSteps[i].TGparameter)
                                        {
                                            if (rP.name == "STEP_NAME")
                                                reachedETCParameter = true;

                                            if (reachedETCParameter)
                                            {
                                                try
                                                {
                                                    // Strings take their declared length; number and
                                                    // bit-field parameters take 16 bits; parameters of
                                                    // any other type consume no bytes.
                                                    if (rP.GetType() == typeof(ToolStringParameter))
                                                        rP.textValue = bytesToString(ref chartBuffer, ref getByte, ((ToolStringParameter)rP).getLength());
                                                    else if (rP.GetType() == typeof(ToolNumberParameter) || rP.GetType() == typeof(ToolBitFieldParameter))
                                                        rP.telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                                }
                                                catch //Letzter Wert im TG.
                                                {
                                                }
                                            }
                                        }

                                        // Like the program item, each step is marked synchronized
                                        // and stored under its own "GRAPH_PROGSTEP" key.
                                        rawElementsSteps[i].state = STATE.SYNCRONIZED;
                                        try
                                        {
                                            Trace.WriteLine("VALUE_WA Wert:" + rawElementsSteps[i].getGuiParameter("VALUE_WA").numberValue);
                                            tool.dataStructsHash.Add("GRAPH_PROGSTEP:" + OptProgNumber.ToString() + ":" + i.ToString(), rawElementsSteps[i]);
                                        }
                                        catch
                                        {
                                            threadingHelper.addLog("Element existiert bereits: GRAPH_PROGSTEP:" + OptProgNumber.ToString() + ":" + i.ToString());
                                        }
                                    }

                                    // Faktor der Winkelauflösung
                                    int factorWin = 100; // default
                                    // The factor brings all angle values to one scale. Example: a
                                    // raw angle of 12 becomes 120 at TENTH resolution and 1200
                                    // with the default.
                                    switch (addElement.getGuiParameter("ANGLE_RESOLUTION").numberValue)
                                    {
                                        case (int)ANGLE_RESOLUTION.QUATER:
                                            factorWin = 25;
                                            break;
                                        case (int)ANGLE_RESOLUTION.TENTH:
                                            factorWin = 10;
                                            break;
                                        case (int)ANGLE_RESOLUTION.HUNDREDTH:
                                            factorWin = 1;
                                            break;
                                        default:
                                            factorWin = 100;
                                            break;
                                    }

                                    // The actual run is stored as "CHARTPROG:number" with one
                                    // "CHARTSTEP" item per step below.
                                    DataStruct rawElement2 = new DataStruct("CHARTPROG:" + OptProgNumber.ToString());
                                    try
                                    {
                                        threadingHelper.addLog("\"GRAPH\"-Telegramm: Ist-Programm wird eingelesen");
                                        rawElement2.getGuiParameter("SCREWS_COUNT_SET").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                        rawElement2.getGuiParameter("SCREWS_COUNT_is").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                        rawElement2.getGuiParameter("SCREWS_COUNT_IO_is").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                        rawElement2.getGuiParameter("SCREWS_COUNT_NIO_is").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                        rawElement2.getGuiParameter("SCREW_FAIL_is").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                        rawElement2.getGuiParameter("TIME_ALL_is").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);

                                        rawElement2.getGuiParameter("ANGLE_ALL_is").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                        // The unscaled total angle is kept for the unwrapping of
                                        // the angle columns further down.
                                        CalcStartPosition = rawElement2.getGuiParameter("ANGLE_ALL_is").numberValue; // ursprünglicher Wert für die Zuordnung der Winkelwerte
                                        rawElement2.getGuiParameter("ANGLE_ALL_is").numberValue = rawElement2.getGuiParameter("ANGLE_ALL_is").numberValue * factorWin;

                                        rawElement2.getGuiParameter("QUIT_ACTIVE").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);  
                                        rawElement2.getGuiParameter("GRAPH_ALL_TIME").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                    }
                                    catch
                                    {
                                        threadingHelper.addLog("Fehler beim Einlesen vom Ist-Programm");
                                        threadingHelper.addLog("Parameter: " );
                                        element.state = STATE.FAIL_PARAM;
                                        return;
                                    }
                                    rawElement2.state = STATE.SYNCRONIZED;
                                    try
                                    {
                                        tool.dataStructsHash.Add("CHARTPROG:" + OptProgNumber.ToString(), rawElement2);
                                    }
                                    catch
                                    {
                                        threadingHelper.addLog("Element existiert bereits: CHARTPROG:" + OptProgNumber.ToString());
                                    }

                                    // Six actual-step records follow with a fixed field order;
                                    // wert decides which optional fields are present.
                                    DataStruct[] rawElement2Steps = new DataStruct[6];
                                    for (int i = 0; i < 6; i++)
                                    {
                                        rawElement2Steps[i] = new DataStruct("CHARTSTEP:" + OptProgNumber.ToString() + ":" + i.ToString()); 
                                        try
                                        {
                                            threadingHelper.addLog("\"GRAPH\"-Telegramm: Ist-Stufe Nr.: " + (i + 1) + " wird eingelesen");
                                            rawElement2Steps[i].getGuiParameter("RESULT").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("Mis").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("MS").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("MSp").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("FRICTION_VALUE").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                            // This 16-bit value is read and dropped.
                                            bytesTo16BitTGValue(ref chartBuffer, ref getByte);//offset

                                            rawElement2Steps[i].getGuiParameter("WSp").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("MDI").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("MI_MAX").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("MI_ABS_MAX").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);

                                            rawElement2Steps[i].getGuiParameter("WSp_ANA").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("WI_ANA").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("WI_DIG").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("WA_DIG").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                            
                                            rawElement2Steps[i].getGuiParameter("GI").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                            Trace.WriteLine("GI-Wert: " + rawElement2Steps[i].getGuiParameter("GI").textValue);
                                            rawElement2Steps[i].getGuiParameter("Wis").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("GI_MAX").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                            Trace.WriteLine("GI_MAX-Wert: " + rawElement2Steps[i].getGuiParameter("GI_MAX").textValue);
                                            rawElement2Steps[i].getGuiParameter("Wtotal").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);

                                            rawElement2Steps[i].getGuiParameter("Iis").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("Uis").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("RPMis").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("Tis").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("Ttotal").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);

                                            rawElement2Steps[i].getGuiParameter("REAL_FAIL").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("STEP_FAIL").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("START_POINTER").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("NUMBER").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                            rawElement2Steps[i].getGuiParameter("NEXT_STEP").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                            // REAL_MA exists from version 2 on.
                                            if (wert > 1)
                                            {
                                                rawElement2Steps[i].getGuiParameter("REAL_MA").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                            }
                                            // From version 6 on, four 16-bit fields follow;
                                            // versions below 7 use 16 bits for RESERVE_02 and
                                            // RESERVE_03, later ones 32 bits.
                                            if (wert > 5)
                                            {
                                                rawElement2Steps[i].getGuiParameter("TEMP_MOTOR").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                                rawElement2Steps[i].getGuiParameter("TEMP_FET").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                                rawElement2Steps[i].getGuiParameter("RESERVE_00").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                                rawElement2Steps[i].getGuiParameter("RESERVE_01").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte); //Aufzeichnungsrate
                                                
                                                if (wert < 7)
                                                {
                                                    rawElement2Steps[i].getGuiParameter("RESERVE_02").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte); //Kurvenfehler
                                                    rawElement2Steps[i].getGuiParameter("RESERVE_03").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte); // Stufenende
                                                }
                                                else
                                                {
                                                    rawElement2Steps[i].getGuiParameter("RESERVE_02").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte); //Kurvenfehler
                                                    rawElement2Steps[i].getGuiParameter("RESERVE_03").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte); // Stufenende
                                                }

                                                // From version 8 on, curve fields follow; RESERVE_04
                                                // is read three times, so the last read wins.
                                                if (wert >= 8)
                                                {
                                                    rawElement2Steps[i].getGuiParameter("CURVE_MS_1").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                                    rawElement2Steps[i].getGuiParameter("CURVE_WMS_1").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                                    rawElement2Steps[i].getGuiParameter("CURVE_TMS_1").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                                    rawElement2Steps[i].getGuiParameter("CURVE_MS_2").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                                    rawElement2Steps[i].getGuiParameter("CURVE_WMS_2").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                                    rawElement2Steps[i].getGuiParameter("CURVE_TMS_2").telegramValue = bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                                    rawElement2Steps[i].getGuiParameter("RESERVE_04").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                                    rawElement2Steps[i].getGuiParameter("RESERVE_04").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                                    rawElement2Steps[i].getGuiParameter("GYRO_ANGLE").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                                    rawElement2Steps[i].getGuiParameter("RESERVE_04").telegramValue = bytesTo32BitTGValue(ref chartBuffer, ref getByte);
                                                }
                                            }
                                            // Angle fields are scaled by factorWin after reading,
                                            // so the stored values are no longer raw telegram
                                            // values.
                                            rawElement2Steps[i].getGuiParameter("Wis").numberValue = rawElement2Steps[i].getGuiParameter("Wis").numberValue * factorWin;
                                            rawElement2Steps[i].getGuiParameter("Wtotal").numberValue = rawElement2Steps[i].getGuiParameter("Wtotal").numberValue * factorWin;
                                            rawElement2Steps[i].getGuiParameter("WI_DIG").numberValue = rawElement2Steps[i].getGuiParameter("WI_DIG").numberValue * factorWin;
                                            rawElement2Steps[i].getGuiParameter("WSp").numberValue = rawElement2Steps[i].getGuiParameter("WSp").numberValue * factorWin;
                                            // Wbegin is not read from the block; it is RESERVE_03
                                            // scaled by the angle factor.
                                            rawElement2Steps[i].getGuiParameter("Wbegin").numberValue = rawElement2Steps[i].getGuiParameter("RESERVE_03").numberValue * factorWin;
                                            rawElement2Steps[i].getGuiParameter("WSp_ANA").numberValue = rawElement2Steps[i].getGuiParameter("WSp_ANA").numberValue * factorWin;
                                            rawElement2Steps[i].getGuiParameter("CURVE_WMS_1").numberValue = rawElement2Steps[i].getGuiParameter("CURVE_WMS_1").numberValue * factorWin;
                                            rawElement2Steps[i].getGuiParameter("CURVE_WMS_2").numberValue = rawElement2Steps[i].getGuiParameter("CURVE_WMS_2").numberValue * factorWin;

                                            Trace.WriteLine("u16StepTime: "+rawElement2Steps[i].getGuiParameter("Tis").numberValue);
                                            Trace.WriteLine("u16StepTimeAll: "+rawElement2Steps[i].getGuiParameter("Ttotal").numberValue);
                                            Trace.WriteLine("u32StepMSw_Ana: "+ rawElement2Steps[i].getGuiParameter("WSp_ANA").numberValue);
                                            Trace.WriteLine("u32StepWI_Ana: "+rawElement2Steps[i].getGuiParameter("Wis").numberValue);
                                            Trace.WriteLine("u32StepWI_ABS_MAX: "+rawElement2Steps[i].getGuiParameter("WI_DIG").numberValue);
                                            Trace.WriteLine("u32StepWI_Ana_Max : "+rawElement2Steps[i].getGuiParameter("WI_ANA").numberValue);
                                            Trace.WriteLine("u32StepWG_Ana: "+rawElement2Steps[i].getGuiParameter("WG_ANA").numberValue);
                                            Trace.WriteLine("Stufenende: "+ rawElement2Steps[i].getGuiParameter("RESERVE_03").numberValue);
                                            Trace.WriteLine("KurvenFehler: "+rawElement2Steps[i].getGuiParameter("RESERVE_02").numberValue);
                                            Trace.WriteLine("StartPointer: "+rawElement2Steps[i].getGuiParameter("START_POINTER").numberValue);
                                            Trace.WriteLine("Aufzeichnunsrate: "+rawElement2Steps[i].getGuiParameter("RESERVE_01").numberValue);
                                            Trace.WriteLine("Start-Kraft-Kurve-1: "+rawElement2Steps[i].getGuiParameter("CURVE_MS_1").numberValue);
                                            Trace.WriteLine("Start-Winkel-Kurve-1: "+rawElement2Steps[i].getGuiParameter("CURVE_WMS_1").numberValue);
                                            Trace.WriteLine("Start-Zeit-Kurve-1: "+ rawElement2Steps[i].getGuiParameter("CURVE_TMS_1").numberValue);
                                            Trace.WriteLine("Start-Kraft-Kurve-1: "+rawElement2Steps[i].getGuiParameter("CURVE_MS_2").numberValue);
                                            Trace.WriteLine("Start-Winkel-Kurve-1: "+rawElement2Steps[i].getGuiParameter("CURVE_WMS_2").numberValue);
                                            Trace.WriteLine("Start-Zeit-Kurve-1: "+rawElement2Steps[i].getGuiParameter("CURVE_TMS_2").numberValue);

                                            // Each step passes through modifyParamDefinitions with
                                            // the tool before it is stored.
                                            rawElement2Steps[i].modifyParamDefinitions(tool);
                                        }
                                        catch
                                        {
                                            threadingHelper.addLog("Fehler beim Einlesen von Grafik-Ist-Stufen");
                                            threadingHelper.addLog("Parameter: ");
                                            element.state = STATE.FAIL_PARAM;
                                            return;
                                        }
                                        rawElement2Steps[i].state = STATE.SYNCRONIZED;
                                        try
                                        {
                                            tool.dataStructsHash.Add("CHARTSTEP:" + OptProgNumber.ToString() + ":" + i.ToString(), rawElement2Steps[i]);
                                        }
                                        catch
                                        {
                                            threadingHelper.addLog("Element existiert bereits: CHARTSTEP:" + OptProgNumber.ToString() + ":" + i.ToString());
                                        }
                                    }
                                    // Two bytes after the six steps are skipped.
                                    bytesTo16BitTGValue(ref chartBuffer, ref getByte);
                                }
                                catch
                                {
                                    // With plausibilityControl off, a parse error anywhere in the
                                    // block is ignored and curve decoding starts wherever getByte
                                    // stopped.
                                    if (tool.plausibilityControl)
                                    {
                                        threadingHelper.addLog("Parameter: ");
                                        element.state = STATE.FAIL_PARAM;
                                        return;
                                    }
                                }

                                threadingHelper.addLog("\"GRAPH\"-Telegramm: Grafik-Daten werden eingelesen");
                                //Col 0 = POW
                                //Col 1 = WIN
                                //Col 2 = ZEIT
                                //Col 5 = Überwachungskanal
                                var guiChartList = new List<List<int>>();
                                var powList     = new List<int>();
                                var winList     = new List<int>();
                                var zeitList    = new List<int>();
                                var digitalList = new List<int>();
                                var analogList  = new List<int>();
                                var ueberwachungsList = new List<int>();
                                guiChartList.Add(powList);
                                guiChartList.Add(winList);
                                guiChartList.Add(zeitList);
                                guiChartList.Add(digitalList);
                                guiChartList.Add(analogList);
                                guiChartList.Add(ueberwachungsList);

                                // COLUMN_COUNT sets the number of interleaved columns; COLUMN_VIEW
                                // only matters together with it for the sixth column.
                                int columCount = addElement.getGuiParameter("COLUMN_COUNT").numberValue;
                                int columView = addElement.getGuiParameter("COLUMN_VIEW").numberValue;
                                // When both are 6, column 5 holds angles and is treated as
                                // unsigned and unwrapped like column 1.
                                bool sixthColumnIsAngle = columCount == 6 && columView == 6;

                                // More than six columns throw; the catch at the end of this method
                                // then calls closeThread.
                                if (columCount > 6)
                                    throw new Exception("Anzahl der Spalten in der Grafik > 6");

                                //Umsetzung der Bytes in 16-Bit-Werte (Little Endian)
                                int countTemp = 0;
                                // The last two bytes of the block are the CRC and are not decoded
                                // as samples.
                                while (getByte < len - 2)
                                {
                                    ushort ub = chartBuffer[getByte + 1];
                                    ushort ua = chartBuffer[getByte];
                                    int chartValue = 0;
                                    // Column 1, and column 5 when it holds angles, are unsigned;
                                    // all others are signed.
                                    if (countTemp % columCount == 1 || (sixthColumnIsAngle && countTemp % columCount == 5))
                                    {
                                        chartValue = (ushort)(ub << 8 | ua);
                                    }
                                    else
                                    {
                                        chartValue = (short)(ub << 8 | ua);
                                    }
                                    getByte += 2;

                                    guiChartList[countTemp % columCount].Add(chartValue);
                                    countTemp++;
                                }
                                //Auffüllen der Arrays, wenn die letzte Zeile nicht voll ist
                                if (countTemp % columCount != 0)
                                {
                                    // Missing values in a short last row are filled with 0.
                                    // Example: 3 columns and 7 values add a 0 to columns 1 and 2.
                                    while (countTemp % columCount != 0)
                                    {
                                        guiChartList[countTemp % columCount].Add(0);
                                        countTemp++;
                                    }
                                }

                                //Die Drehwinkel sollen ab dem letzten Overflow automatisch weitergezählt werden
                                List<Int32> winList2 = new List<Int32>();
                                // Angles wrap at 16 bits: a drop of more than 32768 counts as one
                                // turn forward and adds 65536 to all later values; a rise of more
                                // than 32768 subtracts 65536. Example: 65530 followed by 4 becomes
                                // 65530, 65540.
                                int winMult = 0;

                                if (winList.Count != 0)
                                {
                                    winList2.Add(winList[0] + winMult);
                                    for (int w = 1; w < winList.Count; w++)
                                    {
                                        if (winList[w - 1] - winList[w] > 32768)
                                        {
                                            winMult += 0x10000;
                                        }
                                        else if (winList[w] - winList[w - 1] > 32768)
                                        {
                                            winMult -= 0x10000;
                                        }
                                        winList2.Add(winList[w] + winMult);
                                    }
                                    // The high 16 bits of the start position, minus the counted
                                    // wraps, are added to every value. Example: start 0x00030010
                                    // with one forward wrap adds 0x00020000.
                                    int offset = (int)((CalcStartPosition - winMult) & 0xffff0000);

                                    for (int w = 0; w < winList2.Count; w++)
                                    {
                                        winList2[w] += offset;
                                    }

                                    // The unwrapped list replaces list 1 in place, so the order of
                                    // the six lists stays the same.
                                    guiChartList[1] = winList2;
                                }

                                winList2 = new List<Int32>();
                                winMult = 0;

                                // Column 5 is unwrapped the same way, but only when it holds
                                // angles.
                                if (ueberwachungsList.Count != 0 && sixthColumnIsAngle)
                                {
                                    winList2.Add(ueberwachungsList[0] + winMult);
                                    for (int w = 1; w < ueberwachungsList.Count; w++)
                                    {
                                        if (ueberwachungsList[w - 1] - ueberwachungsList[w] > 32768)
                                        {
                                            winMult += 0x10000;
                                        }
                                        else if (ueberwachungsList[w] - ueberwachungsList[w - 1] > 32768)
                                        {
                                            winMult -= 0x10000;
                                        }
                                        winList2.Add(ueberwachungsList[w] + winMult);
                                    }
                                    int offset = (int)((CalcStartPosition - winMult) & 0xffff0000);

                                    for (int w = 0; w < winList2.Count; w++)
                                    {
                                        winList2[w] += offset;
                                    }

                                    guiChartList[5] = winList2;
                                }

                                // Advances past the two CRC bytes; their value is not used.
                                bytesTo16BitTGValue(ref chartBuffer, ref getByte); //16Bit CRC überspringen

                                // element.optionalData holds six lists, in the same order as for
                                // CHART.
                                element.optionalData = guiChartList;

                                threadingHelper.addLog("\"GRAPH\"-Telegramm: wird von temp in die echte Struktur umkopiert");
                                // Copy-back takes every non-bit parameter whose name element also
                                // has.
                                foreach (DictionaryEntry param in addElement.GuiParameterHash)
                                {
                                    ToolParameter value = (ToolParameter)param.Value;

                                    if (element.GuiParameterHash[value.name] != null)
                                    {
                                        if (value.GetType() != typeof(ToolBitParameter))
                                        {
                                            element.getGuiParameter(value.name).InvariantCultureTextValue = value.InvariantCultureTextValue;
                                        }
                                    }
                                }

                                // The count logged is the block length minus header length minus
                                // four bytes.
                                threadingHelper.addLog("Receive:   Grafikdaten Werte: " + (len - wertDatum - 2 - 2));

                                // As for CHART, the CRC is only logged.
                                string checkCRC = crc_16(TGString).ToUpper();
                                threadingHelper.addLog("CRC gesendet: " + crcString.ToUpper() + "   CRC berechnet: " + checkCRC);

                                element.state = STATE.SYNCRONIZED;
                                return;
                            }
                            // Too few fields: the method returns without changing the state, so
                            // the caller polls again and the whole answer is parsed from scratch.
                            threadingHelper.addLog("\"GRAPH\"-Telegramm: unvollständig, ");
                            return;
                        }
                        threadingHelper.addLog("\"GRAPH\"-Telegramm: unvollständig");
                        return; //Ende Grafik
                    }
                    //Fall private Grafik
                    if (element.dataStructName == "GRAPH_PRIV")
                    {
                        // A GRAPH_PRIV answer with a status other than "OK" is cut from the
                        // buffer, given RESULT 65535 and counted as synchronized.
                        if (stringArray[4].ToUpper() == "OK")
                        {
                            DataStruct addElement = new DataStruct(element.dataStructName);
                            addElement.version = UInt16.Parse(stringArray[1]);
                            //Damit das aktuelle Datenelement übereinstimmt
                            element.version = UInt16.Parse(stringArray[1]);

                            addElement.parameterDemo.Clear();
                            addElement.GuiParameterHash.Clear();
                            addElement.getParameterFromXML();
                            addElement.getOrderedParameterFromXML("READ_RESPONSE");
                            int counter = 0; 
                            // Seven semicolon fields come first; the rest of the telegram is
                            // tab-separated.
                            if (stringArray.Length >= 7)
                            {
                                string part1 = "";
                                // part1 rebuilds those fields with their semicolons, so its length
                                // is the offset of the tab part in receiveBuffer.
                                for (int i = 0; i < 7; i++)
                                {
                                    try
                                    {
                                        addElement.TGparameter[i].telegramValue = stringArray[i];
                                        part1 += stringArray[i] + ";";
                                        counter++;
                                    }
                                    catch
                                    {
                                        if (tool.plausibilityControl)
                                        {
                                            threadingHelper.addLog("Parameter: " + addElement.TGparameter[i].name + " Wert: " + stringArray[i]);
                                            element.state = STATE.FAIL_PARAM;
                                            return;
                                        }
                                    }
                                }

                                //Nach den 7 TG-Werten folgen tabulatorgetrennte Werte und der binäre Datenblock
                                string part2 = "";
                                // If the buffer ends at that offset, the method returns and waits.
                                int substringStart = part1.Length;
                                if (substringStart < receiveBuffer.Length)
                                    part2 = receiveBuffer.Substring(substringStart);
                                else
                                    return;

                                // Fewer than 68 tab fields means incomplete; the method waits for
                                // more data.
                                string[] stringArrayPart2 = part2.Split('\t');
                                if (stringArrayPart2.Length < 68)
                                    return;

                                part1 = "";
                                // The 68 values fill the parameters after the first seven; part1
                                // is rebuilt with tabs to find where the binary block begins.
                                for (int i = 0; i < 68; i++)
                                {
                                    try
                                    {
                                        addElement.TGparameter[counter].telegramValue = stringArrayPart2[i];
                                        part1 += stringArrayPart2[i] + "\t";
                                        counter++;
                                    }
                                    catch
                                    {
                                        if (tool.plausibilityControl)
                                        {
                                            threadingHelper.addLog("Parameter: " + addElement.TGparameter[counter].name + " Wert: " + stringArrayPart2[i]);
                                            element.state = STATE.FAIL_PARAM;
                                            return;
                                        }
                                    }
                                }

                                // part2 is now the binary block plus what follows it.
                                if (part1.Length < part2.Length)
                                    part2 = part2.Substring(part1.Length);
                                else
                                    return;

                                // LEN_BIN_BLOCK and COLUMN_COUNT arrive as hexadecimal text.
                                // Example: "1F4" gives 500.
                                int col = int.Parse(addElement.getGuiParameter("LEN_BIN_BLOCK").textValue, System.Globalization.NumberStyles.HexNumber);
                                int colCount = int.Parse(addElement.getGuiParameter("COLUMN_COUNT").textValue, System.Globalization.NumberStyles.HexNumber);

                                // The block and the 8 characters of ";CCCC;\r\n" must all be
                                // there, otherwise the method waits.
                                if (part2.Length < col + ";CCCC;\r\n".Length)
                                    return; //Falls nicht alle Bytes da sind

                                // Code page 1252 turns each character back into one byte.
                                string receivedText = part2.Substring(0, col);
                                byte[] chartBuffer = Encoding.GetEncoding(1252).GetBytes(receivedText);
                                
                                var guiChartList = new List<List<int>>();
                                var targetList = new List<List<int>>();
                                var powList     = new List<int>();
                                var winList     = new List<int>();
                                var zeitList    = new List<int>();
                                var digitalList = new List<int>();
                                var analogList  = new List<int>();
                                var ueberwachungsList = new List<int>();
                                guiChartList.Add(powList);
                                guiChartList.Add(winList);
                                guiChartList.Add(zeitList);
                                guiChartList.Add(digitalList);
                                guiChartList.Add(analogList);
                                guiChartList.Add(ueberwachungsList);

                                // DMS and GRAPH_MODE decide which four lists receive the columns.
                                // Column 0 always goes to winList and column 3 to analogList;
                                // columns 1 and 2 get pow, zeit or digital depending on the
                                // combination, and ueberwachungsList stays empty.
                                int graphMode = addElement.getGuiParameter("GRAPH_MODE").numberValue;
                                // Die Zuordnung der Spalten zu den Listen wird hier festgelegt
                                if (addElement.getGuiParameter("DMS").numberValue == (int)DMS.ON)
                                {
                                    switch (graphMode)
                                    {
                                        case (int)GRAPH_MODE.TORQUE:
                                            targetList.Add(winList);
                                            targetList.Add(zeitList);
                                            targetList.Add(digitalList);
                                            targetList.Add(analogList);
                                            break;
                                        case (int)GRAPH_MODE.FORCE:
                                            targetList.Add(winList);
                                            targetList.Add(powList);
                                            targetList.Add(zeitList);
                                            targetList.Add(analogList);
                                            break;
                                        default:
                                            targetList.Add(winList);
                                            targetList.Add(powList);
                                            targetList.Add(digitalList);
                                            targetList.Add(analogList);
                                            break;
                                    }
                                }
                                else
                                {
                                    switch (graphMode)
                                    {
                                        case (int)GRAPH_MODE.TORQUE:
                                            targetList.Add(winList);
                                            targetList.Add(powList);
                                            targetList.Add(digitalList);
                                            targetList.Add(analogList);
                                            break;
                                        case (int)GRAPH_MODE.FORCE:
                                            targetList.Add(winList);
                                            targetList.Add(zeitList);
                                            targetList.Add(powList);
                                            targetList.Add(analogList);
                                            break;
                                        default:
                                            targetList.Add(winList);
                                            targetList.Add(zeitList);
                                            targetList.Add(digitalList);
                                            targetList.Add(analogList);
                                            break;
                                    }
                                }

                                // Each sample is two bytes, high byte first, read as signed.
                                // Example: 0x01, 0x02 gives 258; 0xFF, 0xFE gives -2.
                                for (int y = 0; y < chartBuffer.Length / 2; y++)
                                {
                                    ushort ub = chartBuffer[y * 2 + 1];
                                    byte temp = chartBuffer[y * 2];
                                    int chartValue = (short)(temp << 8 | ub);
                                    // Sample y goes to targetList[y % colCount], so colCount must
                                    // be between 1 and 4.
                                    targetList[y % colCount].Add(chartValue);
                                }
                                
                                element.optionalData = guiChartList;

                                foreach (DictionaryEntry param in addElement.GuiParameterHash)
                                {
                                    ToolParameter value = (ToolParameter)param.Value;

                                    if (element.GuiParameterHash[value.name] != null)
                                    {
                                        // OPT_PROG_NUMBER is not copied, so element keeps the
                                        // requested number until the re-keying below changes it.
                                        if (value.GetType() != typeof(ToolBitParameter) && value.name != "OPT_PROG_NUMBER")
                                        {
                                            element.getGuiParameter(value.name).InvariantCultureTextValue = value.InvariantCultureTextValue;
                                        }
                                    }
                                }

                                string chartCRCstring = "";
                                Trace.WriteLine("CRC finden");
                                // The four CRC characters are only traced.
                                if (col + ";CCCC;\r\n".Length <= part2.Length)
                                {
                                    chartCRCstring = part2.Substring(col + ";".Length, "CCCC".Length);
                                }
                                Trace.WriteLine("Puffer löschen");

                                // The cut lies after the semicolon fields, the tab fields, the
                                // block and ";CCCC;\r\n".
                                int cuttingPos = substringStart + part1.Length + col + ";CCCC;\r\n".Length;
                                if (receiveBuffer.Length >= cuttingPos)
                                {
                                    receiveBuffer = receiveBuffer.Substring(cuttingPos);
                                }
                                else 
                                {
                                    Trace.WriteLine("Ups!");
                                }
                                Trace.WriteLine("CRC: " + chartCRCstring);

                                // ALL_SCREWS is the number the tool sent back; a nonzero requested
                                // number that differs moves the element to the "GRAPH_PRIV" key of
                                // the number sent.
                                int screwNumber = element.getGuiParameter("OPT_PROG_NUMBER").numberValue;
                                int newScrewNumber = addElement.getGuiParameter("ALL_SCREWS").numberValue;
                                // A requested number of 0 keeps its key whatever the answer says.
                                if (screwNumber != 0 && screwNumber != newScrewNumber)
                                {
                                    try
                                    {
                                        tool.dataStructsHash.Remove("GRAPH_PRIV:" + screwNumber.ToString());
                                        tool.dataStructsHash.Add("GRAPH_PRIV:" + newScrewNumber.ToString(), element);
                                        element.getGuiParameter("OPT_PROG_NUMBER").numberValue = newScrewNumber;
                                        Trace.WriteLine("Grafik mit der Nummer: " + screwNumber.ToString() + "angefordert. Die Antwort mit der Nummer: " + newScrewNumber.ToString() + " erhalten");
                                    }
                                    catch
                                    {
                                        Trace.WriteLine("Fehler beim Versuch die Grafik im Hash umzuhängen");
                                    }
                                }

                                element.state = STATE.SYNCRONIZED;
                            }
                            return;
                        }
                        else
                        {
                            threadingHelper.addLog("Receive:   " + receiveBuffer.Substring(0, receiveBuffer.IndexOf(sTerminator) + sTerminator.Length));
                            receiveBuffer = receiveBuffer.Remove(0, receiveBuffer.IndexOf(sTerminator) + sTerminator.Length);
                            element.getGuiParameter("RESULT").numberValue = 65535; //Fehlercode 0xFFFF
                            element.state = STATE.SYNCRONIZED;
                            return;
                        }
                    }

                    //Fall GRAPH beim MV3
                    if ((element.dataStructName == "GRAPH_MV3") || element.dataStructName == "GRAPH_RAM_MV3")
                    {
                        // A status other than "OK" only cuts the line and marks the item
                        // synchronized, with no RESULT code.
                        if (stringArray[4].ToUpper() == "OK")
                        {
                            DataStruct addElement = new DataStruct(element.dataStructName);
                            addElement.version = UInt16.Parse(stringArray[1]);
                            //Damit das aktuelle Datenelement übereinstimmt
                            element.version = UInt16.Parse(stringArray[1]);

                            addElement.parameterDemo.Clear();
                            addElement.GuiParameterHash.Clear();
                            addElement.getParameterFromXML();
                            addElement.getOrderedParameterFromXML("READ_RESPONSE");

                            int counter = 0;
                            // More than seven fields are required; field 6 gives the block length
                            // in decimal.
                            if (stringArray.Length > 7)
                            {
                                string part1 = "";
                                for (int i = 0; i < 7; i++)
                                {
                                    try
                                    {
                                        addElement.TGparameter[i].telegramValue = stringArray[i];
                                        part1 += stringArray[i] + ";";
                                        counter++;
                                    }
                                    catch
                                    {
                                        if (tool.plausibilityControl)
                                        {
                                            threadingHelper.addLog("Parameter: " + addElement.TGparameter[i].name + " Wert: " + stringArray[i]);
                                            element.state = STATE.FAIL_PARAM;
                                            return;
                                        }
                                    }
                                }
                                int dataLength = part1.Length;
                                // Example: field 6 "20000" makes the wait below expect 20000 block
                                // characters.
                                int col = int.Parse(stringArray[6]);

                                // Fifty rounds without growth end the read; every round that
                                // brings data refills the counter to 50.
                                int TimeOutTimerCounter = 50;
                                int receivedBufferLength = receiveBuffer.Length;
                                List<string> logValues = new List<string>();

                                // StringBuilder, damit der Empfang großer Datenmengen nicht zu langsam wird
                                StringBuilder buffer2 = new StringBuilder(dataLength + col + ";CCCC;\r\n".Length + 1024);
                                // The StringBuilder takes the existing buffer and all new chunks;
                                // receiveBuffer stays empty until the wait ends.
                                buffer2.Append(receiveBuffer);

                                receiveBuffer = "";

                                // Waits for header text, block and the 8 characters of
                                // ";CCCC;\r\n".
                                while (receivedBufferLength < dataLength + col + ";CCCC;\r\n".Length)
                                {
                                    Thread.Sleep(50);
                                    if (TimeOutTimerCounter == 0)
                                    {
                                        element.state = STATE.FAIL_READ;
                                        return;
                                    }

                                    int lastLength1 = receivedBufferLength;
                                    try
                                    {
                                        if (tool.connection.DataAvailable)
                                        {
                                            char[] buffer = new char[1024];
                                            int count = tool.connection.streamReader.Read(buffer, 0, buffer.Length);
                                            receivedBufferLength += count;

                                            buffer2.Append(new String(buffer, 0, count));
                                            Trace.WriteLine("Buff-Len: " + receivedBufferLength + "   Chanks: " + logValues.Count * 1024 + " Bytes");

                                            // Percentage of expected characters received. Example:
                                            // 10019 of 20038 gives 50.
                                            int guiProgress = receivedBufferLength * 100 / (dataLength + col + ";CCCC;\r\n".Length);

                                            if (element.parent != null)
                                            {
                                                ToolParameter pPara = element.parent.getGuiParameter("PROGRESS");
                                                if (pPara != null)
                                                {
                                                    // The parent's PROGRESS is capped at 99 while
                                                    // loading and set to 100 only after parsing.
                                                    pPara.numberValue = guiProgress < 100 ? guiProgress : 99;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Thread.Sleep(50);
                                        }
                                    }
                                    catch
                                    {
                                        threadingHelper.addLog("Timeout beim Lesen der Binärdaten");
                                        element.state = STATE.FAIL_READ;
                                        return;
                                    }

                                    if (lastLength1 == receivedBufferLength)
                                    {
                                        TimeOutTimerCounter--;
                                    }
                                    else
                                    {
                                        TimeOutTimerCounter = 50;
                                    }
                                }

                                // The whole answer becomes receiveBuffer again, so the cuts below
                                // work on one string.
                                receiveBuffer = buffer2.ToString();
                                Trace.WriteLine("Empfangen: " + receiveBuffer.Length + " Bytes");
                                Trace.WriteLine("Empfangen: " + receiveBuffer.Substring(0, receiveBuffer.Length > 100 ? 100 :receiveBuffer.Length));
                                // receivedPrivString is the block alone, col characters after the
                                // seven fields.
                                string receivedPrivString = receiveBuffer.Substring(dataLength, col);

                                // GRAPH_MV3 blocks start with a 1016-character header;
                                // GRAPH_RAM_MV3 blocks have none.
                                int offsetBinaryData = 1016;
                                if (element.dataStructName == "GRAPH_RAM_MV3")
                                    offsetBinaryData = 0;
                                else
                                {
                                    int countTemp = 0;
                                    // The header starts with 8 characters of info text followed by
                                    // twenty 8-digit hexadecimal values, 168 characters in all;
                                    // the rest up to 1016 is not read.
                                    addElement.getGuiParameter("INFO_TEXT").telegramValue = receivedPrivString.Substring(countTemp, 8);
                                    countTemp += 8;
                                    // Example: "000003E8" is stored as "1000".
                                    addElement.getGuiParameter("PARAM_00").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_01").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_02").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_03").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_04").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_05").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_06").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_07").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_08").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_09").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_10").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_11").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_12").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_13").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_14").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_15").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_16").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_17").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_18").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                    addElement.getGuiParameter("PARAM_19").telegramValue = uint.Parse(receivedPrivString.Substring(countTemp, 8), System.Globalization.NumberStyles.HexNumber).ToString();
                                    countTemp += 8;
                                }

                                List<int> av7 = new List<int>();
                                List<List<int>> mv7 = new List<List<int>>();
                                List<int> bv7 = new List<int>();
                                List<int> wv7 = new List<int>();
                                List<int> pv7 = new List<int>();
                                List<int> ausloeseV7 = new List<int>();
                                List<int> eingangsdrehm = new List<int>();
                                List<int> umkehrdrehm = new List<int>();

                                // Each 16-bit value takes four hex characters. Example: col = 1016
                                // + 64 gives 16 values, two records of eight.
                                int sData = (col - offsetBinaryData) / 4;
                                
                                // mv7 holds seven lists in this order; list 0 gets 32-bit values,
                                // the others 16-bit.
                                mv7.Add(bv7);
                                mv7.Add(wv7);
                                mv7.Add(pv7);
                                mv7.Add(ausloeseV7);
                                mv7.Add(eingangsdrehm);
                                mv7.Add(umkehrdrehm);
                                mv7.Add(av7);
                                
                                for (int i = 0; i < sData; i++) //Umsetzung des Hex-Strings auf die 7 Datensätze
                                {
                                    Int16 a;
                                    // RAM blocks put the high byte first, the others the low byte
                                    // first. Example: "0102" gives 258 for RAM and 513 otherwise.
                                    if(element.dataStructName == "GRAPH_RAM_MV3")
                                    {
                                        a = (Int16)((UInt16.Parse(receivedPrivString.Substring(i * 4 + offsetBinaryData + 2, 2), System.Globalization.NumberStyles.HexNumber) | (UInt16.Parse(receivedPrivString.Substring(i * 4 + offsetBinaryData, 2), System.Globalization.NumberStyles.HexNumber) << 8)));
                                    }
                                    else
                                    {
                                        a = (Int16)((UInt16.Parse(receivedPrivString.Substring(i * 4 + offsetBinaryData, 2), System.Globalization.NumberStyles.HexNumber) | (UInt16.Parse(receivedPrivString.Substring(i * 4 + offsetBinaryData +2, 2), System.Globalization.NumberStyles.HexNumber) << 8)));
                                    }
                                    // Every eight values form one record: values 0 and 1 make one
                                    // 32-bit entry in list 0, values 2 to 7 go to lists 1 to 6.
                                    switch (i % 8)
                                    {
                                        case 0:
                                            mv7[i % 8].Add((Int32)a);
                                            break;
                                        case 1:
                                            // The earlier value becomes the unsigned low half and
                                            // this one the high half. Example: 0x0010 then 0x0002
                                            // give 131088.
                                            mv7[i % 8 - 1][i / 8] = (UInt16)mv7[i % 8 - 1][i / 8] + (a << 16);
                                            break;
                                        case 2:
                                            mv7[(i % 8) - 1].Add((Int32)a);
                                            break;
                                        case 3:
                                            mv7[(i % 8) - 1].Add((Int32)a);
                                            break;
                                        case 4:
                                            mv7[(i % 8) - 1].Add((Int32)a);
                                            break;
                                        case 5:
                                            mv7[(i % 8) - 1].Add((Int32)a);
                                            break;
                                        case 6:
                                            mv7[(i % 8) - 1].Add((Int32)a);
                                            break;
                                        case 7:
                                            mv7[(i % 8) -1].Add((Int32)a);
                                            break;
                                    }
                                }

                                // One trace line per record with all seven values.
                                for (int i = 0; i < mv7[0].Count; i++)
                                {
                                    string line = "Wert Nr.: " + (i+1).ToString("00000") + "    \t" + mv7[0][i].ToString("0").PadLeft(10) + mv7[1][i].ToString("0").PadLeft(10) + mv7[2][i].ToString("0").PadLeft(10) + mv7[3][i].ToString("0").PadLeft(10) + mv7[4][i].ToString("0").PadLeft(10) + mv7[5][i].ToString("0").PadLeft(10) + mv7[6][i].ToString("0").PadLeft(10);
                                    Trace.WriteLine(line);
                                }
                                // Unlike the other graph types, optionalData here holds seven
                                // lists.
                                element.optionalData = mv7;

                                foreach (DictionaryEntry paramLoop in addElement.GuiParameterHash)
                                {
                                    ToolParameter value = (ToolParameter)paramLoop.Value;
                                    if (element.GuiParameterHash[value.name] != null)
                                    {
                                        // OPT_PROG_NUMBER is left as element had it.
                                        if (value.GetType() != typeof(ToolBitParameter) && value.name != "OPT_PROG_NUMBER")
                                        {
                                            element.getGuiParameter(value.name).InvariantCultureTextValue = value.InvariantCultureTextValue;
                                        }
                                    }
                                }
                            
                                string chartCRCstring = "";
                                Trace.WriteLine("CRC finden");
                                // The four CRC characters are only traced.
                                if (col + dataLength + ";CCCC;\r\n".Length <= receiveBuffer.Length)
                                {
                                    chartCRCstring = receiveBuffer.Substring(col + dataLength + ";".Length, "CCCC".Length);
                                }

                                //Puffer nach Telegramm und Grafikdaten
                                Trace.WriteLine("Puffer löschen");
                                // Cuts everything up to and including the terminator after the
                                // CRC.
                                if (col + dataLength + ";CCCC;\r\n".Length <= receiveBuffer.Length)
                                {
                                    receiveBuffer = receiveBuffer.Substring(col + dataLength + ";CCCC;\r\n".Length);
                                }
                                else
                                {
                                    Trace.WriteLine("Ups!");
                                }
                                Trace.WriteLine("CRC: "+ chartCRCstring);
                                // Marks loading as finished for the parent's progress display.
                                if (element.parent != null)
                                {
                                    ToolParameter pPara = element.parent.getGuiParameter("PROGRESS");
                                    if (pPara != null)
                                    {
                                        pPara.numberValue = 100;
                                    }
                                }
                            
                                element.state = STATE.SYNCRONIZED;
                            }
                            return;
                        }
                        else
                        {
                            threadingHelper.addLog("Receive:   " + receiveBuffer.Substring(0, receiveBuffer.IndexOf(sTerminator) + sTerminator.Length));
                            receiveBuffer = receiveBuffer.Remove(0, receiveBuffer.IndexOf(sTerminator) + sTerminator.Length);
                            element.state = STATE.SYNCRONIZED;
                            return;
                        }
                    }

                    // ETC_LIST answers hold the layout's fields followed by three fields per box.
                    if (element.dataStructName == "ETC_LIST" && stringArray[0] == element.getGuiParameter("HEADER_READ_RESPONSE_COMMAND").textValue)
                    {
                        try
                        {
                            // Without a full line in the buffer nothing happens and the caller
                            // polls again.
                            int rcb_index = receiveBuffer.IndexOf(sTerminator);
                            if (rcb_index >= 0)
                            {
                                try
                                {
                                    receiveString = receiveBuffer.Substring(0, rcb_index + sTerminator.Length);
                                    threadingHelper.addLog("Receive:   " + receiveString);
                                    receiveBuffer = receiveBuffer.Substring(rcb_index + sTerminator.Length);
                                }
                                catch
                                {
                                    threadingHelper.addLog("ETC-Liste, Feher String Operationen");
                                }

                                // If unpack fails, the item keeps its state and a message is shown
                                // unless it is VERSION.
                                if (unpack(ref receiveString))
                                {
                                    stringArray = receiveString.Split(';');
                                    DataStruct addElement = new DataStruct(element.dataStructName);
                                    addElement.version = UInt16.Parse(stringArray[1]);
                                    //Damit das aktuelle Datenelement übereinstimmt
                                    element.version = UInt16.Parse(stringArray[1]);

                                    addElement.parameterDemo.Clear();
                                    addElement.GuiParameterHash.Clear();
                                    addElement.getParameterFromXML();
                                    addElement.getOrderedParameterFromXML("READ_RESPONSE");
                                    // The answer may have more fields than the layout; the extra
                                    // ones describe the boxes.
                                    if (addElement.TGparameter.Count <= stringArray.Length)
                                    {       
                                        //Die Standardparameter aus dem Standardtelegramm in das Element kopieren
                                        for (int i = 0; i < addElement.TGparameter.Count; i++)
                                        {
                                            try
                                            {
                                                addElement.TGparameter[i].telegramValue = stringArray[i];
                                            }
                                            catch
                                            {
                                                if (tool.plausibilityControl)
                                                {
                                                    threadingHelper.addLog("Parameter: " + addElement.TGparameter[i].name + " Wert: " + stringArray[i]);
                                                    element.state = STATE.FAIL_PARAM;
                                                    return;
                                                }
                                            }
                                        }
                                        // Only parameters element knows are copied, as telegram
                                        // values.
                                        foreach (ToolParameter addE in addElement.TGparameter)
                                        {
                                            if (element.GuiParameterHash[addE.name] != null)
                                            {
                                                element.getGuiParameter(addE.name).telegramValue = addE.telegramValue;
                                            }
                                        }

                                        //Anzahl der Boxen
                                        int boxCount = (stringArray.Length - addElement.TGparameter.Count)/3;
                                        // Extra fields divided by three gives the number of boxes.
                                        // Example: a layout of 10 fields and 16 fields received
                                        // give 2 boxes.
                                        threadingHelper.addLog("ETC-Liste, Elemente in der Liste: "+ boxCount);
                                        for (int i = 0; i < boxCount; i++)
                                        {
                                            // Each box is an ETC_BOX item numbered from 1 in
                                            // OPT_PROG_NUMBER.
                                            DataStruct rawElement = new DataStruct("ETC_BOX");
                                            rawElement.version = UInt16.Parse(stringArray[1]);
                                            rawElement.parameterDemo.Clear();
                                            rawElement.GuiParameterHash.Clear();
                                            rawElement.getParameterFromXML();
                                            rawElement.getGuiParameter("OPT_PROG_NUMBER").numberValue = i + 1;
                                            rawElement.getGuiParameter("BOX_NUMBER").telegramValue = stringArray[addElement.TGparameter.Count + i * 3 + 0];
                                            rawElement.getGuiParameter("TOOL_SN").telegramValue = stringArray[addElement.TGparameter.Count + i * 3 + 1];
                                            rawElement.getGuiParameter("TOOL_TYPE").telegramValue = stringArray[addElement.TGparameter.Count + i * 3 + 2];
                                            // "BOX:index" keys must be new; an existing key
                                            // throws, and the catch around this block marks the
                                            // list FAIL_PARAM.
                                            tool.dataStructsHash.Add("BOX:" + i.ToString(), rawElement);
                                            threadingHelper.addLog("ETC-Liste, Box-Nr.: " + rawElement.getGuiParameter("BOX_NUMBER").textValue + "  TOOL_SN: " + rawElement.getGuiParameter("TOOL_SN").textValue + "  TOOL_TYP: " + rawElement.getGuiParameter("TOOL_TYPE").textValue);
                                        }
                                        element.state = STATE.SYNCRONIZED;
                                    }
                                    else
                                    {
                                        // Fewer fields than the layout requires fail the list.
                                        element.state = STATE.FAIL_PARAM;
                                        return;
                                    }
                                }
                                else
                                {
                                    if(element.dataStructName != "VERSION")
                                        showMessage(threadingHelper, (string)App.mainWindow.FindResource("Dialog_Message_6"));
                                }
                            }
                        }
                        catch
                        {
                            // Any exception while handling the list marks it FAIL_PARAM without
                            // ending the thread.
                            element.state = STATE.FAIL_PARAM;
                            return;
                        }
                    }
                    else if (stringArray[0] == element.getGuiParameter("HEADER_READ_RESPONSE_COMMAND").textValue)
                    {
                        // Standard answers: the first complete line is taken; without one, the
                        // method waits.
                        int terminatorIndex = receiveBuffer.IndexOf(sTerminator);
                        if (terminatorIndex >= 0)
                        {
                            receiveString = receiveBuffer.Substring(0, terminatorIndex + sTerminator.Length);
                            // Wrapped ETC answers to non-control items are unwrapped before
                            // logging and checking.
                            if(tool.connection.GetType() == typeof(ETCConnection) && ((ETCConnection)tool.connection).wrapped && !element.controlStruct)
                            {
                                tool.connection.upack(ref receiveString);
                            }
                            threadingHelper.addLog("Receive:   " + receiveString);
                            receiveBuffer = receiveBuffer.Substring(terminatorIndex + sTerminator.Length);
                            // After unpack the fields are checked against a freshly loaded
                            // READ_RESPONSE layout.
                            if (unpack(ref receiveString))
                            {
                                stringArray = receiveString.Split(';');

                                DataStruct addElement = new DataStruct(element.dataStructName);
                                addElement.version = UInt16.Parse(stringArray[1]);
                                //Damit das aktuelle Datenelement übereinstimmt
                                element.version = UInt16.Parse(stringArray[1]);

                                addElement.parameterDemo.Clear();
                                addElement.GuiParameterHash.Clear();
                                addElement.getParameterFromXML();
                                addElement.getOrderedParameterFromXML("READ_RESPONSE");
                                // The field count must match the layout exactly; otherwise see the
                                // handling below.
                                if (addElement.TGparameter.Count == stringArray.Length)
                                {
                                    for (int i = 0; i < addElement.TGparameter.Count; i++)
                                    {
                                        try
                                        {
                                            addElement.TGparameter[i].telegramValue = stringArray[i];
                                        }
                                        catch
                                        {
                                            // Some rejected values are replaced by fixed ones; the
                                            // item is then forced to CHANGED so the next scan
                                            // writes the corrected value back to the tool.
                                            bool isEditlessTG = false;                                                            

                                            switch (tool.toolType)
                                            {
                                                // One tool type sets a rejected CONTROL_THRESHOLD in
                                                // PROGSTEP to 0.
                                                case TOOL_TYPE.ACCUTOOL:
                                                    if(addElement.dataStructName == "PROGSTEP" && 
                                                        addElement.TGparameter[i].name == "CONTROL_THRESHOLD")
                                                    {
                                                        addElement.TGparameter[i].telegramValue = "0";
                                                        element.state = STATE.CHANGED; // force write
                                                        isEditlessTG = true;
                                                    }
                                                    break;
                                                case TOOL_TYPE.PROG3:
                                                case TOOL_TYPE.TORQBEE:
                                                case TOOL_TYPE.PROG5:
                                                case TOOL_TYPE.IXLELIN:
                                                case TOOL_TYPE.TORQUEFOX2:
                                                case TOOL_TYPE.OPTIBLIND:
                                                case TOOL_TYPE.LORVOLIN:
                                                    // For this group, a rejected PARAM_44 in TOOLSETUP
                                                    // becomes 1.
                                                    if(addElement.dataStructName == "TOOLSETUP" && 
                                                        addElement.TGparameter[i].name == "PARAM_44")
                                                    {
                                                        Trace.WriteLine("ToolSetup, Maximale Anzahl der Schrauben im Display "+stringArray[i]+" auf 1 geändert");
                                                        addElement.TGparameter[i].telegramValue = "1";
                                                        element.state = STATE.CHANGED; // force write
                                                        isEditlessTG = true;
                                                    }

                                                    // For PROGSTEP, rejected values are replaced:
                                                    // RESERVE08 and RESERVE04 by 0 and 100, STOP_RAMP by
                                                    // 1500, HALT_FORCE_PERCENT by 100, VALUE_IA by 4500,
                                                    // and the three current limits by 5000.
                                                    if(addElement.dataStructName == "PROGSTEP") 
                                                    {
                                                        switch(addElement.TGparameter[i].name)
                                                        {
                                                            case "RESERVE08": // Korrekturwinkel
                                                                Trace.WriteLine("Stufe "+element.getGuiParameter("OPT_PROG_NUMBER").textValue + 
                                                                    ":" + element.getGuiParameter("OPT_STEP_NUMBER").textValue + 
                                                                    " Korrekturwinkel von " + stringArray[i]+"[°] auf 0[°] geändert");
                                                                addElement.TGparameter[i].telegramValue = "0";
                                                                element.state = STATE.CHANGED; // force write
                                                                isEditlessTG = true;
                                                                break;
                                                            case "STOP_RAMP":
                                                                Trace.WriteLine("Stufe " + element.getGuiParameter("OPT_PROG_NUMBER").textValue + 
                                                                   ":" + element.getGuiParameter("OPT_STEP_NUMBER").textValue + 
                                                                    " Stopprampe von " + stringArray[i] + "[ms] auf 1.5[Sek] geändert");
                                                                addElement.TGparameter[i].telegramValue = "1500";
                                                                element.state = STATE.CHANGED; // force write
                                                                isEditlessTG = true;
                                                                break;
                                                            case "HALT_FORCE_PERCENT":
                                                                Trace.WriteLine("Stufe " + element.getGuiParameter("OPT_PROG_NUMBER").textValue + 
                                                                    ":" + element.getGuiParameter("OPT_STEP_NUMBER").textValue + 
                                                                    " Haltekraft von" + stringArray[i] + "[%] auf 100[%] geändert");
                                                                addElement.TGparameter[i].telegramValue = "100";
                                                                element.state = STATE.CHANGED; // force write
                                                                isEditlessTG = true;
                                                                break;
                                                            case "VALUE_IA":
                                                                Trace.WriteLine("Stufe " + element.getGuiParameter("OPT_PROG_NUMBER").textValue + 
                                                                   ":" + element.getGuiParameter("OPT_STEP_NUMBER").textValue + 
                                                                    " Isoll von" + stringArray[i] + "[A] auf 45[A] geändert");
                                                                addElement.TGparameter[i].telegramValue = "4500";
                                                                element.state = STATE.CHANGED; // force write
                                                                isEditlessTG = true;
                                                                break;
                                                            case "VALUE_I_MAX": // Imax
                                                            case "VALUE_I_MIN": // Imin
                                                            case "VALUE_IO": // Imax - limit
                                                                Trace.WriteLine("Stufe " + element.getGuiParameter("OPT_PROG_NUMBER").textValue + 
                                                                    ":" + element.getGuiParameter("OPT_STEP_NUMBER").textValue + 
                                                                    " Imax, min, limit " + stringArray[i] + "[A] auf 50[A] geändert");
                                                                addElement.TGparameter[i].telegramValue = "5000";
                                                                element.state = STATE.CHANGED; // force write
                                                                isEditlessTG = true;
                                                                break;
                                                            case "RESERVE04": // Strom ausblenden
                                                                Trace.WriteLine("Stufe " + element.getGuiParameter("OPT_PROG_NUMBER").textValue + 
                                                                     ":" + element.getGuiParameter("OPT_STEP_NUMBER").textValue + 
                                                                    " Strom ausblenden von " + stringArray[i] + "[s] auf 0,100[s] geändert");
                                                                addElement.TGparameter[i].telegramValue = "100";
                                                                element.state = STATE.CHANGED; // force write
                                                                isEditlessTG = true;
                                                                break;
                                                        }
                                                    }
                                                    break;
                                                case TOOL_TYPE.NIET2:
                                                case TOOL_TYPE.RENRILOR:
                                                    // For this group, RAMP_END becomes 99, and RESERVE
                                                    // in WINDOWA_PRIV and STOP_POSITION in
                                                    // TOOLDATAE_PRIV become 0.
                                                    if(addElement.dataStructName == "PROGRAM_STEP_PRIV" && 
                                                     addElement.TGparameter[i].name == "RAMP_END")
                                                    {
                                                        Trace.WriteLine("Stufe " + element.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" + element.getGuiParameter("OPT_STEP_NUMBER").textValue + " Soll-Geschwindigkeit von " + stringArray[i] + "% auf 100% geändert");
                                                        addElement.TGparameter[i].telegramValue = "99";
                                                        element.state = STATE.CHANGED; // force write
                                                        isEditlessTG = true;
                                                    }
                                                    if(addElement.dataStructName == "WINDOWA_PRIV" && 
                                                     addElement.TGparameter[i].name == "RESERVE")
                                                    {
                                                        Trace.WriteLine("Programm " + element.getGuiParameter("OPT_PROG_NUMBER").textValue + " delta F wurde von " + stringArray[i] + " auf 0 geändert");
                                                        addElement.TGparameter[i].telegramValue = "0"; 
                                                        element.state = STATE.CHANGED; // force write
                                                        isEditlessTG = true;
                                                    }
                                                    if(addElement.dataStructName == "TOOLDATAE_PRIV" && 
                                                     addElement.TGparameter[i].name == "STOP_POSITION")
                                                    {
                                                        Trace.WriteLine("Startposition " + stringArray[i] + " wurde auf 0 geändert");
                                                        addElement.TGparameter[i].telegramValue = "0"; 
                                                        element.state = STATE.CHANGED; // force write
                                                        isEditlessTG = true;
                                                    }                                             
                                                    break;
                                            }
                                            // Any other rejected value fails the item only when
                                            // plausibilityControl is on; otherwise the parameter
                                            // keeps its previous value.
                                            if(tool.plausibilityControl && !isEditlessTG)
                                            {
                                                threadingHelper.addLog("Parameter: " + addElement.TGparameter[i].name + " Wert: " + stringArray[i]);
                                                element.state = STATE.FAIL_PARAM;
                                                return;
                                            }
                                        }
                                    }
                                    //Datenstruktur kopieren
                                    foreach (ToolParameter addE in addElement.TGparameter)
                                    {
                                        // Values are copied by name into element, with
                                        // tool-specific adjustments made first.
                                        if (element.GuiParameterHash[addE.name] != null)
                                        {
                                            switch (tool.toolType)
                                            {
                                                case TOOL_TYPE.PROG3:
                                                case TOOL_TYPE.TORQBEE:
                                                case TOOL_TYPE.ACCUTOOL:
                                                case TOOL_TYPE.PROG5:
                                                case TOOL_TYPE.IXLELIN:
                                                case TOOL_TYPE.TORQUEFOX2:
                                                case TOOL_TYPE.OPTIBLIND:
                                                case TOOL_TYPE.LORVOLIN:
                                                    // Counterpart of the division on write: on older
                                                    // firmware the value is multiplied by ten. Example:
                                                    // 12 becomes 120.
                                                    if (element.dataStructName == "PROGFLOW" && addE.name == "FORCE_CORRECTION" && tool.compareFWVersion(tool.MDFactorFWVersion) < 0)
                                                    {
                                                        addE.numberValue = addE.numberValue * 10;
                                                    }
                                                    if(tool.toolType == TOOL_TYPE.TORQBEE || tool.toolType == TOOL_TYPE.LORVOLIN)
                                                    {
                                                        // When TORQUE_SOURCE is 3, reaching TOOL_SHAPE
                                                        // resets five values and forces a write; they are
                                                        // set on addElement, and each is copied to element
                                                        // when the loop reaches it.
                                                        if(addElement.dataStructName == "TOOLCONFIG" && addE.name == "TOOL_SHAPE" && addElement.getGuiParameter("TORQUE_SOURCE").numberValue == 3)
                                                        {
                                                            addElement.getGuiParameter("TORQUE_SOURCE").numberValue = 2;
                                                            addElement.getGuiParameter("CURRENT_MOMENT_FACTOR").numberValue = 1024;
                                                            addElement.getGuiParameter("PROGRAMS_MAX_COUNT").numberValue = 0;
                                                            addElement.getGuiParameter("OVER_FORCE").numberValue = 0;
                                                            addElement.getGuiParameter("OVER_FORCE_TIME").numberValue = 0;
                                                            Trace.WriteLine("ToolConfig, Kupplung als führende Größe auf Strom geändert");
                                                            element.state = STATE.CHANGED; // force write
                                                        }
                                                    }
                                                    break;
                                                case TOOL_TYPE.MV3:
                                                    // RESERVE_53 is set to 5300 when it is 0, and the
                                                    // item is forced to CHANGED whatever its value.
                                                    if (element.dataStructName == "TOOL_VALUES_MV3" && addE.name == "RESERVE_53")
                                                    {
                                                        // Bisher unbenutzter Wert (0) wird mit dem Standardwert 5300 belegt
                                                        if (addE.numberValue == 0)
                                                        {
                                                            addE.numberValue = 5300;
                                                        }
                                                        Trace.WriteLine("TOOL_VALUES_MV3, Leerlaufspannungschwelle = 53V, Mimevex neue Funktion!!!");
                                                        // Flag setzen, weil der Wert in das Werkzeug zurückgeschrieben werden soll
                                                        element.state = STATE.CHANGED;
                                                    }
                                                    break;
                                            }
                                            // The copy uses telegram values, so the receiving
                                            // parameter interprets the text itself.
                                            element.getGuiParameter(addE.name).telegramValue = addE.telegramValue;
                                        }
                                    }
                                    // An item forced to CHANGED above keeps that state so it gets
                                    // written; otherwise it is synchronized.
                                    if (element.state != STATE.CHANGED)
                                    {
                                        element.state = STATE.SYNCRONIZED;
                                    }
                                    // A control struct read this way is finished through
                                    // analyseControlMessage, which also removes it from its queue.
                                    if (element.controlStruct)
                                    {
                                       analyseControlMessage(tool, element);
                                    }
                                } //Element Struktur Länge = empfangene Struktur Länge
                                else
                                {
                                    // A BARCODE or CHAIN answer of the wrong length is accepted
                                    // when OPT_PROG_NUMBER is 0.
                                    if (element.dataStructName == "BARCODE" || element.dataStructName == "CHAIN")
                                    {
                                        if (element.getGuiParameter("OPT_PROG_NUMBER").numberValue == 0)
                                        {
                                            element.state = STATE.SYNCRONIZED;
                                            return;
                                        }
                                    }
                                    // Any other length mismatch is logged with both counts and
                                    // fails the item.
                                    threadingHelper.addLog("Parameter erwartet: " + addElement.TGparameter.Count + " Parameter erhalten: " + stringArray.Length);
                                    element.state = STATE.FAIL_PARAM;
                                    return;
                                }
                            }
                            else
                            {
                                if (element.dataStructName != "VERSION")
                                    showMessage(threadingHelper, (string)App.mainWindow.FindResource("Dialog_Message_6"));
                            }
                        }
                    }
                    else
                    {
                        // A line with an unexpected command is logged and dropped, so the next
                        // call looks at the following telegram.
                        int rejectIndex = receiveBuffer.IndexOf(sTerminator);
                        if (rejectIndex != 0)
                        {
                            threadingHelper.addLog("Rejected:   " + receiveString.Substring(0, rejectIndex + sTerminator.Length));
                            receiveBuffer = receiveBuffer.Substring(rejectIndex + sTerminator.Length);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception in parsing is logged with its full text, then closeThread marks
                // the item FAIL_PARAM and ends the thread.
                if(tool != null)
                {
                    threadingHelper.addLog("Abgefangen:" + e.ToString());
                }
                closeThread(threadingHelper, element, STATE.FAIL_PARAM, "");
            }
        }


        /// <summary>
        /// Finishes a control message that was answered successfully: ETC_LOCK answers update the
        /// tool's lock state, the item is marked synchronized, and the head of tool.controlMessages
        /// is removed; that head is the item ComThreadStart peeked.
        /// </summary>
        private static void analyseControlMessage(Tool tool, DataStruct dataStruct)
        {
            if (dataStruct.dataStructName == "ETC_LOCK")
            {
                // LOCK_OK sets the tool LOCKED, which turns on the idle VERSION polling in
                // ComThreadStart.
                if (dataStruct.getGuiParameter("RESPONSE").numberValue == (int)LOCK_STATE.LOCK_OK)
                {
                    tool.toolStateDP = TOOL_STATE.LOCKED;
                    Trace.WriteLine("Lock gesetzt, Antwort: "+dataStruct.getGuiParameter("RESPONSE").numberValue);
                }
                // UNLOCK_OK sets UNLOCKED; any other response leaves the tool state as it was.
                if (dataStruct.getGuiParameter("RESPONSE").numberValue == (int)LOCK_STATE.UNLOCK_OK)
                {
                    tool.toolStateDP = TOOL_STATE.UNLOCKED;
                    Trace.WriteLine("Lock entfernt");
                }
            }

            // Marking it synchronized here covers control messages that finished through the read
            // path.
            dataStruct.state = STATE.SYNCRONIZED;
            // Queue<T>.Dequeue throws on an empty queue, so this must only run while the message
            // is still queued.
            tool.controlMessages.Dequeue();
        }

        /// <summary>
        /// Queues an OK dialog on the UI thread and returns at once without waiting for it.
        /// </summary>
        private static void showMessage(ThreadingHelper threadingHelper, string message)
        {
            Tool tool = threadingHelper.tool;

            // Dialogs are suppressed without a tool or while the thread is SUSPENDED.
            if (tool == null || tool.comThreadActive == THREAD_STATE.SUSPENDED)
                return;

            Dialog.DialogArgs dialogArgs;
            dialogArgs.message = message;
            dialogArgs.titel = (string)App.mainWindow.FindResource("Dialog_Titel_1");
            dialogArgs.type = DIALOGTYPE.OK;

            // BeginInvoke runs the dialog later on the dispatcher at DataBind priority; this
            // thread continues straight away.
            App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(delegate
            {
                App.mainFrame.ShowDialog(dialogArgs);
            }));
        }

        /// <summary>
        /// Ends communication for the tool: closes the connection, marks element with the given
        /// state and resets the tool's thread flags. Returning from the caller is what actually
        /// stops the thread.
        /// </summary>
        private static void closeThread(ThreadingHelper threadingHelper, DataStruct element, STATE state, string message)
        {
            Tool tool = threadingHelper.tool;

            if (tool != null)
            {
                // The connection stays open only when the thread is SUSPENDED and the connection
                // is a NetworkConnection; all other cases close it.
                if (tool.comThreadActive != THREAD_STATE.SUSPENDED || tool.connection.GetType() != typeof(NetworkConnection))
                {
                    tool.connection.close();
                }
            }
            threadingHelper.addLog("beendet");
            if (element != null)
            {
                // element may be null when no item was being handled.
                element.state = state;
            }

            if (tool != null)
            {
                // DISCONNECTED ends the main loop and keeps a later start from running until the
                // state is set back to INIT.
                tool.comThreadActiveDP = tool.comThreadActive = THREAD_STATE.DISCONNECTED;
                tool.toolReadActive = false;
                tool.environment.comThreadPermitWrite = false;
                tool.serialThreadChangesToApply = false;
                // Progress is set to 100 so a waiting display does not hang partway.
                tool.serialThreadProgress = 100;
                tool.serialThreadState = COM_THREAD_STATE.DISCONNECTED;
            }
        }

        /// <summary>
        /// Integer percentage of finished items, capped at 100. Example: 3 of 8 gives 37; 9 of 8
        /// gives 100; a total of 0 also gives 100.
        /// </summary>
        public static int calculateProgress(int structsProceeded, int structsToProceed)
        {
            if (structsToProceed != 0)
            {
                if (structsProceeded * 100 / structsToProceed > 100)
                    return 100;
                else
                    return structsProceeded * 100 / structsToProceed;
            }
            else
                return 100;
        }

        /// <summary>
        /// Bitwise 16-bit CRC over the code page 1252 bytes of str, starting from 0 and taking each
        /// byte's least significant bit first.
        /// </summary>
        public static string crc_16(string str)
        {
            byte[] bytes = Encoding.GetEncoding(1252).GetBytes(str);
            ushort wCrc = 0;
            foreach (byte t in bytes)
            {
                // Eight passes per byte: shifting b past 0x80 turns the byte to 0 and ends the
                // loop.
                for (byte b = 1; b != 0; b <<= 1)
                {
                    if ((t & b) != 0)
                        wCrc ^= 1;
                    // The data bit is folded into bit 0; the register then shifts right and is
                    // XORed with 33800 when the bit shifted out was 1.
                    wCrc = (wCrc & 1) != 0 ? (ushort)((wCrc >> 1) ^ 33800) : (ushort)(wCrc >> 1);
                }
            }
            // The result is four lowercase hex digits with leading zeros; callers convert it to
            // upper case.
            return String.Format("{0:x04}",wCrc);
        }

        /// <summary>
        /// Turns "fields;" + four CRC characters + ";\r\n" back into the plain fields. Example: for
        /// "12;34;" + CRC + ";\r\n" the CRC is computed over "12;34;" and str becomes "12;34". The
        /// result is true whether or not the CRC matches; false comes only from an exception, such
        /// as a string too short to cut.
        /// </summary>
        static public bool unpack(ref string str)
        {               
            try
            {
                string originalString = str;
                //1. Terminator und Semikolon abschneiden
                str = str.Remove(str.Length - sTerminator.Length - 1);
                //2. Die 4 CRC-Zeichen sichern
                string receiveCrc = str.Substring(str.Length - 4);
                
                //3. Die Nutzdaten
                str = str.Remove(str.Length - 4);
                //4. Die Fehlerchecksumme berechnen
                string checkCRC = crc_16(str).ToUpper();
                // A separate ThreadingHelper without a tool is used for logging.
                ThreadingHelper threadingHelper = new ThreadingHelper("UNPACK()", null, null);
                threadingHelper.addLog("Telegramm auspacken. CRC berechnet: 0x" + checkCRC.ToUpper() + "  CRC empfangen: 0x" + receiveCrc.ToUpper());
                if (receiveCrc.ToUpper() == checkCRC)
                {
                    //5. Das letzte Semikolon wird abgeschnitten
                    str = str.Remove(str.Length - 1);
                    return true;
                }
                else
                {
                    // On a CRC mismatch the original string is logged before the trailing
                    // semicolon is cut.
                    threadingHelper.addLog("Ausgangs-String: " + originalString + " Länge: "+originalString.Length);
                    str = str.Remove(str.Length - 1);
                    return true;
                }
            }
            catch
            {
                ThreadingHelper threadingHelper = new ThreadingHelper("UNPACK()", null, null);
                threadingHelper.addLog("Es wurde eine Ausnahme ausgelöst");
                return false;
            }
        }

        /// <summary>
        /// Appends the upper-case CRC of str and ";\r\n"; callers pass text that already ends with
        /// a semicolon, so the CRC covers it.
        /// </summary>
        static public bool pack(ref string str)
        {
            str += (crc_16(str)).ToUpper() + ";\r\n";
            return true;
        }

        /// <summary>
        /// Reads two little-endian bytes at index and moves index on by 2. Example: 0x34, 0x12 give
        /// "4660".
        /// </summary>
        public static string bytesTo16BitTGValue(ref byte[] array, ref int index)
        {
            // Throws IndexOutOfRangeException when fewer than two bytes remain; several callers
            // rely on their catch blocks for that.
            UInt32 chartBufferStepValue = (uint)array[index + 1] << 8 | (uint)array[index];
            index = index + 2;
            return chartBufferStepValue.ToString();
        }

        /// <summary>
        /// Reads four little-endian bytes as an unsigned value and moves index on by 4. Example:
        /// 0x01, 0x00, 0x01, 0x00 give "65537".
        /// </summary>
        public static string bytesTo32BitTGValue(ref byte[] array, ref int index)
        {
            UInt32 chartBufferStepValue =(uint)array[index + 3] << 24 | (uint)array[index + 2] << 16 | (uint)array[index + 1] << 8 | array[index];
            index = index + 4;
            return chartBufferStepValue.ToString();
        }

        /// <summary>
        /// Decodes length bytes with code page 1252 and cuts the text at the first zero byte; index
        /// always moves on by the full length, so fixed-size fields stay aligned.
        /// </summary>
        public static string bytesToString(ref byte[] array, ref int index, int length)
        {
            string name = Encoding.GetEncoding(1252).GetString(array, index, length);
            int nullByte = name.IndexOf('\0');
            if(nullByte != - 1 && nullByte < name.Length )
                name = name.Substring(0,nullByte);
            index += length;
            return name;
        }
    }
}
