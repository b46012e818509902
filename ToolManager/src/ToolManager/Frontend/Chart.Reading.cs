/*
 * Reads stored screw-curve graphs from a connected tool into either a Chart view or a Statistic
 * view, then tidies that view's list on the UI thread. Button_Click runs on the UI thread. It asks
 * for a screw range through a dialog, fills chartsList with one placeholder entry per requested
 * graph and queues ReadChart on the thread pool with the Chart as parameter. For each requested
 * index, ReadChart finds or creates a DataStruct in tool.dataStructsHash and waits while its state
 * is UNKNOWN and the COM thread is in RUN or INIT. It then copies the values into the view's entry
 * with the same index. new_Chart chooses between the older CHART: key format and the newer GRAPH:
 * format for nutrunner tools. Controls are changed through the main frame's dispatcher, and each
 * view's readThreadState field is the abort flag checked between passes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Animation;
using System.Windows.Threading;
using toolmanager.Parameter;
using toolmanager.Threads;
using System.Threading;
using System.Xml.Serialization;
using System.Collections.ObjectModel;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaktionslogik für Chart.xaml
    /// </summary>
    public partial class Chart : UserControl
    {
        #region Methods
        /// <summary>
        /// Auslesen der Grafiken. Als Parameter wird ein Chart- oder Statistic-Objekt erwartet.
        /// </summary>
        /// <param name="param">Chart- oder Statistic-Objekt zur Übergabe und Synchronisation zwischen Anbindung und User Interface</param>
        public static void ReadChart(System.Object param)
        {
            // Exactly one of proParam and stat ends up non-null; later branches test them to
            // decide whether results go to the Chart's chartsList or the Statistic's
            // stepValueStructs.
            Chart proParam = null;
            Statistic stat = null;
            Tool tool = null;
            THREAD_STATE state;
            int count = 0;
            int startScrew = 0;
            // absNumber is the highest index the forward search below tries when startScrew is 0.
            int absNumber = 0;

            //Erkennung um welchen Typ es sich bei param handelt
            if (param.GetType() == typeof(Chart))
            {
                // The exact runtime type is compared, so a subclass of Chart or Statistic falls
                // through to the return and nothing is read.
                proParam = (Chart)param;
                tool = proParam.tool;
                // auxiliaryParameter is emptied for each read and then collects every force, way,
                // torque and temperature parameter refreshed during this read.
                tool.auxiliaryParameter.Clear();

                proParam.readThreadState = THREAD_STATE.RUN;
                state = THREAD_STATE.RUN;

                count = proParam.count;
                startScrew = proParam.startScrew;
                absNumber = proParam.absNumber;

                // ReadChart runs on a thread-pool thread, so the button swap is posted to the UI
                // dispatcher and may happen after the loop below has already started.
                App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() =>
                {
                    proParam.StartButton.Visibility = Visibility.Collapsed;
                    proParam.AbortButton.Visibility = Visibility.Visible;
                }));
            }
            else if (param.GetType() == typeof(Statistic))
            {
                stat = (Statistic)param;
                tool = stat.tool;
                tool.auxiliaryParameter.Clear();

                stat.readThreadState = THREAD_STATE.RUN;
                state = THREAD_STATE.RUN;

                count = stat.count;
                startScrew = stat.startScrew;
                absNumber = stat.absNumber;

                App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() =>
                {
                    stat.ReadDiagrammButton.Visibility = Visibility.Collapsed;
                    stat.AbortReadDiagrammButton.Visibility = Visibility.Visible;
                }));
            }
            else
                return;


            // readThreadState is the abort flag: any value other than RUN makes the loop stop at
            // the start of its next pass.
            if (proParam != null)
                proParam.readThreadState = THREAD_STATE.RUN;

            if (stat != null)
                stat.readThreadState = THREAD_STATE.RUN;

            // toolReadActive stays true until the last line of the method, after the closing UI
            // updates have been posted.
            tool.toolReadActive = true;
            lock (tool.environment)
            {
                // Under the environment lock the shared progress totals are rebased: structs
                // already completed are taken out of the estimate, the completed count becomes
                // zero, and this read's count is added. Example: estimate 10, complete 4 and count
                // 5 give estimate 6 + 5 = 11 and complete 0.
                tool.environment.estimateStructs = tool.environment.estimateStructs - tool.environment.completeStructs;
                tool.environment.completeStructs = tool.environment.completeStructs - tool.environment.completeStructs;
                tool.environment.estimateStructs = tool.environment.estimateStructs + count;  
            }

            // Rivet tools (RENRILOR, NIET2) start their search at index 1, all others at 0.
            int j = 0;
            if ((tool.toolType == TOOL_TYPE.RENRILOR) || (tool.toolType == TOOL_TYPE.NIET2))
                j = 1;
            // Pass i fills the i-th entry of chartsList or stepValueStructs, so the target list
            // must hold at least count entries before the read starts.
            for (int i = 0; i < count; i++)
            {
                // Während des Einlesens der Statistik kann die Seriellenkomunikation unerwartet abbrechen. Mit folgender Abfrage soll 
                // dies erkannt werden.

                if ((proParam != null && proParam.readThreadState != THREAD_STATE.RUN) || (stat != null && stat.readThreadState != THREAD_STATE.RUN))
                {
                    
                    // On abort the passes not yet run are added to the completed count so the
                    // progress accounts for them. Example: count 5, stopped at i = 2, adds 3.
                    tool.environment.completeStructs = tool.environment.completeStructs + (count - i);
                    tool.serialThreadProgress = ComThread.calculateProgress(tool.environment.completeStructs, tool.environment.estimateStructs);
                    break;
                }

                DataStruct ds = null;
                // With startScrew 0 the index j is searched for; otherwise it is startScrew + i,
                // so startScrew 3 with count 5 reads indices 3, 4, 5, 6 and 7.
                if (startScrew == 0)
                {
                    // Scans forward from j up to absNumber for the first DataStruct already
                    // SYNCRONIZED; the break leaves j on that index. If none is found, j ends at
                    // absNumber + 1 and ds holds the result of the last lookup, which is null or
                    // not synchronized.
                    while (j <= absNumber)
                    {
                        // The key prefix in this search follows App.ccurrentTool's type, while the
                        // lookups below follow tool's type; any type outside the listed cases
                        // throws.
                        switch (App.ccurrentTool.toolType)
                        {
                            case TOOL_TYPE.PROG3:
                            case TOOL_TYPE.TORQBEE:
                            case TOOL_TYPE.ACCUTOOL:
                            case TOOL_TYPE.PROG5:
                            case TOOL_TYPE.IXLELIN:
                            case TOOL_TYPE.TORQUEFOX2:
                            case TOOL_TYPE.OPTIBLIND:
                            case TOOL_TYPE.PANASONIC:
                                // Nutrunner graphs are keyed CHART:n in the older format and
                                // GRAPH:n in the newer one, as decided by new_Chart.
                                if (!new_Chart(tool))
                                    ds = (DataStruct)tool.dataStructsHash["CHART:" + j.ToString()];
                                else
                                    ds = (DataStruct)tool.dataStructsHash["GRAPH:" + j.ToString()];
                                break;
                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                                ds = (DataStruct)tool.dataStructsHash["GRAPH_PRIV:" + j.ToString()];
                                break;
                            default:
                                throw new Exception("Unbekanntes Werkzeug in ReadChart(...)");
                        }
                        //Statistikeintrag ist schon im GUI vrohanden
                        if (ds != null && ds.state == STATE.SYNCRONIZED)
                        {
                            lock (tool.environment)
                            {
                            }
                            break;
                        }
                        ++j;
                            
                    }
                }
                else
                {
                    j = startScrew + i;
                }

                // The lookup and any insert happen under the table's SyncRoot, so for other code
                // locking the same object the check for a missing entry and the Add below form one
                // step.
                lock (tool.dataStructsHash.SyncRoot)
                {
                    // This switch has no default case, so for other tool types ds keeps the value
                    // found by the search above.
                    switch (tool.toolType)
                    {
                        case TOOL_TYPE.PROG3:
                        case TOOL_TYPE.TORQBEE:
                        case TOOL_TYPE.ACCUTOOL:
                        case TOOL_TYPE.PROG5:
                        case TOOL_TYPE.IXLELIN:
                        case TOOL_TYPE.TORQUEFOX2:
                        case TOOL_TYPE.OPTIBLIND:
                        case TOOL_TYPE.PANASONIC:
                            if (!new_Chart(tool))
                                ds = (DataStruct)tool.dataStructsHash["CHART:" + j.ToString()];
                            else
                                ds = (DataStruct)tool.dataStructsHash["GRAPH:" + j.ToString()];
                            break;
                        case TOOL_TYPE.NIET2:
                        case TOOL_TYPE.RENRILOR:
                            ds = (DataStruct)tool.dataStructsHash["GRAPH_PRIV:" + j.ToString()];
                            break;
                    }

                    // anlegen der Strukturen, wenn nicht schon vorhanden
                    if ((tool.comThreadActive == THREAD_STATE.RUN) || (tool.comThreadActive == THREAD_STATE.INIT))
                    {
                        
                        // A missing entry is created under its format-specific key and added to
                        // the table, so the wait loop below has an object to poll.
                        if (ds == null)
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
                                case TOOL_TYPE.PANASONIC:
                                    if (!new_Chart(tool))
                                    {
                                        ds = new DataStruct("CHART:" + j.ToString(), null);
                                        tool.dataStructsHash.Add("CHART:" + j.ToString(), ds);
                                    }
                                    else
                                    {
                                        ds = new DataStruct("GRAPH:" + j.ToString(), null);
                                        tool.dataStructsHash.Add("GRAPH:" + j.ToString(), ds);
                                    }
                                    break;
                                case TOOL_TYPE.NIET2:
                                case TOOL_TYPE.RENRILOR:
                                    ds = new DataStruct("GRAPH_PRIV:" + j.ToString(), null);
                                    tool.dataStructsHash.Add("GRAPH_PRIV:" + j.ToString(), ds);
                                    break;
                            }
                        }
                        else if (ds.state == STATE.SYNCRONIZED)
                        {
                            // An entry that is already synchronized needs no transfer, so the
                            // estimate is lowered by one before progress is recomputed. Example:
                            // complete 2 and estimate 6 call calculateProgress(2, 5).
                            tool.serialThreadProgress = ComThread.calculateProgress(tool.environment.completeStructs, --tool.environment.estimateStructs);
                        }
                        else
                        {
                            // Setting an existing unsynchronized entry to UNKNOWN makes the wait
                            // below block on it until its state changes.
                            ds.state = STATE.UNKNOWN;
                        }
                    }
                }
                
                //Warten, bis der COM-Thread die Projektnummer ausgelesen hat
                if (ds != null)
                {
                    // Polls every 100 ms while the entry is UNKNOWN. It also stops when the COM
                    // thread leaves RUN and INIT, so a dropped connection ends the wait with the
                    // entry still unsynchronized.
                    while (ds.state == STATE.UNKNOWN && ((tool.comThreadActive == THREAD_STATE.RUN) || (tool.comThreadActive == THREAD_STATE.INIT)))
                    {
                        Thread.Sleep(100);
                    }

                    // Only a synchronized entry is copied into the view; otherwise the pass leaves
                    // the i-th entry as it was and moves on.
                    if (ds.state == STATE.SYNCRONIZED)
                    {
                        ds.dmsDistribution = DMS.LOCAL;

                        // Refreshes the display text of force and way number parameters on the
                        // read struct itself; a failure on one entry is swallowed and the loop
                        // goes on with the next.
                        foreach (System.Collections.DictionaryEntry tp in ds.GuiParameterHash)
                        {
                            try
                            {
                                if (((ToolParameter)tp.Value).GetType() == typeof(ToolNumberParameter))
                                {
                                    if (((ToolNumberParameter)(tp.Value)).type == "kForce" ||
                                        ((ToolNumberParameter)(tp.Value)).type == "akForce" ||
                                        ((ToolNumberParameter)(tp.Value)).type == "Way")
                                    {
                                        ((ToolNumberParameter)(tp.Value)).updateTextBoxString();
                                    }
                                }
                            }
                            catch { }
                        }

                        if (proParam != null)
                        { 
                            // Copies every non-bit parameter's telegramValue into the parameter of
                            // the same name in the i-th chart entry; that entry's struct is
                            // expected to define each such name.
                            foreach (System.Collections.DictionaryEntry current in ds.GuiParameterHash)
                            {
                                if (((ToolParameter)current.Value).GetType() != typeof(ToolBitParameter))
                                {
                                    proParam.chartsList[i].dataStruct.getGuiParameter(((ToolParameter)current.Value).name).telegramValue = ((ToolParameter)(current.Value)).telegramValue;
                                    ToolParameter tp = proParam.chartsList[i].dataStruct.getGuiParameter(((ToolParameter)current.Value).name);
                                    // Force, way, torque and temperature numbers get their text
                                    // refreshed and a realValue change notification, and are added
                                    // to tool.auxiliaryParameter.
                                    if (tp.GetType() == typeof(ToolNumberParameter))
                                    {
                                        if (((ToolNumberParameter)tp).type == "kForce" ||
                                            ((ToolNumberParameter)tp).type == "akForce" ||
                                            ((ToolNumberParameter)tp).type == "Way" ||
                                            ((ToolNumberParameter)tp).type == "Torque" ||
                                            ((ToolNumberParameter)tp).type == "Tempr")
                                        {
                                            ((ToolNumberParameter)tp).updateTextBoxString();
                                            ((ToolNumberParameter)tp).OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("realValue"));
                                            tool.auxiliaryParameter.Add(tp);
                                        }
                                    }
                                }
                            }

                            // Links the read struct to the struct shown in the list for this
                            // entry.
                            ds.fake_for_GUI = proParam.chartsList[i].dataStruct;

                            // The list's selection is read synchronously on the UI thread, because
                            // the control belongs to that thread and this code runs on a worker.
                            int selectedIndex = (int)App.mainFrame.Dispatcher.Invoke(DispatcherPriority.DataBind,
                                                                              new Func<int>(() =>
                                                                              {
                                                                                  return proParam.ScrewsListBox.SelectedIndex;
                                                                              }));
                            
                            // For the selected entry the selection handler runs synchronously on
                            // the UI thread; every other entry gets its diagram data computed in
                            // the background instead.
                            if (i == selectedIndex)
                            {
                                proParam.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(() => {proParam.ScrewsListBox_SelectionChanged(proParam.ScrewsListBox, null);}));
                            }
                            else
                            {
                                // Each struct gets one GraphCalculatedData, created with status
                                // READY; a status of COMPLETE means the computation already ran,
                                // so it is not queued again.
                                if (ds.optionalDataGraph == null)
                                {
                                    ds.optionalDataGraph = new GraphCalculatedData(tool);
                                    ((GraphCalculatedData)ds.optionalDataGraph).status = THREAD_STATE.READY;
                                }
                                if (((GraphCalculatedData)ds.optionalDataGraph).status != THREAD_STATE.COMPLETE)
                                {
                                    //Wenn die Berechung bereits mal ausgeführt wurde, muss diese nicht erneut ausgeführt werden

                                    if (proParam.tool.toolType == TOOL_TYPE.RENRILOR || proParam.tool.toolType == TOOL_TYPE.NIET2)
                                    {
                                        // Rivet and nutrunner graphs go to different ChartMaths
                                        // routines, each queued on the thread pool with the struct
                                        // as its argument.
                                        ThreadPool.QueueUserWorkItem(new WaitCallback(ChartMaths.calcDiagramRivet), ds);
                                    }

                                    if (proParam.tool.toolType == TOOL_TYPE.ACCUTOOL || 
                                        proParam.tool.toolType == TOOL_TYPE.PROG3 ||
                                        proParam.tool.toolType == TOOL_TYPE.TORQBEE ||
                                        proParam.tool.toolType == TOOL_TYPE.PROG5 || 
                                        proParam.tool.toolType == TOOL_TYPE.IXLELIN || 
                                        proParam.tool.toolType == TOOL_TYPE.TORQUEFOX2 ||
                                        proParam.tool.toolType == TOOL_TYPE.OPTIBLIND ||
                                        proParam.tool.toolType == TOOL_TYPE.PANASONIC)
                                    {
                                        ThreadPool.QueueUserWorkItem(new WaitCallback(ChartMaths.calcDiagramNutrunner), ds);
                                    }
                                }

                            }


                            switch (tool.toolType)
                            {
                                case TOOL_TYPE.PROG3:
                                case TOOL_TYPE.TORQBEE:   
                                case TOOL_TYPE.ACCUTOOL:
                                case TOOL_TYPE.PROG5:
                                case TOOL_TYPE.IXLELIN:
                                case TOOL_TYPE.TORQUEFOX2:
                                case TOOL_TYPE.OPTIBLIND:
                                case TOOL_TYPE.PANASONIC:
                                    // For nutrunner tools the program number is always copied;
                                    // VIN, screw number and time stamp are read only in the newer
                                    // graph format.
                                    proParam.chartsList[i].Program = ds.getGuiParameter("PROGRAM_NUMBER").numberValue;
                                    if (new_Chart(tool))
                                    {
                                        proParam.chartsList[i].VINText = ds.getGuiParameter("VIN").textValue;
                                        // Screw numbers are zero-padded to three digits, so 7 and
                                        // 12 give "007/012".
                                        proParam.chartsList[i].ScrewNumberProg = ds.getGuiParameter("SCREW_NUMBER").numberValue.ToString("000") + "/" + ds.getGuiParameter("SCREW_NUMBER_NOM").numberValue.ToString("000"); ;
                                        DateTime time = new DateTime();
                                        try
                                        {

                                            // An out-of-range field such as month 0 makes the
                                            // DateTime constructor throw; the catch logs it and
                                            // the entry keeps the default DateTime value.
                                            time = new DateTime(ds.getGuiParameter("YEAR").numberValue, ds.getGuiParameter("MONTH").numberValue, ds.getGuiParameter("DAY").numberValue,
                                           ds.getGuiParameter("HOUR").numberValue, ds.getGuiParameter("MINUTE").numberValue, ds.getGuiParameter("SECOND").numberValue);
                                        }
                                        catch
                                        {
                                            System.Diagnostics.Trace.WriteLine("Funktion ReadStatistic(...): falsche Datum-Parameter aus der Grafik");
                                        }
                                        proParam.chartsList[i].Date = time;
                                    }
                                    break;
                            }
                        }

                        if (stat != null)
                        {
                            // For a Statistic, j is replaced by the graph's OPT_PROG_NUMBER, which
                            // selects the step structs to fetch. After the increment at the end of
                            // the pass, the next search starts one past this value.
                            j = ds.getGuiParameter("OPT_PROG_NUMBER").numberValue;
                            DataStruct dsf = null;
                            switch (tool.toolType)
                            {
                                case TOOL_TYPE.PROG3:
                                case TOOL_TYPE.TORQBEE:
                                case TOOL_TYPE.ACCUTOOL:
                                case TOOL_TYPE.PROG5:
                                case TOOL_TYPE.IXLELIN:
                                case TOOL_TYPE.TORQUEFOX2:
                                case TOOL_TYPE.OPTIBLIND:
                                case TOOL_TYPE.PANASONIC:
                                    // Fetches the step struct of that program for the step given
                                    // by STEPS_COUNT: the older format uses STEPS_COUNT - 1 as
                                    // step index, the newer uses STEPS_COUNT. Example: program 3
                                    // with STEPS_COUNT 4 gives CHARTSTEP:3:3 or CHARTSTEP:3:4.
                                    if (!new_Chart(tool))
                                        dsf = (DataStruct)tool.dataStructsHash["CHARTSTEP:" + j.ToString() + ":" + (ds.getGuiParameter("STEPS_COUNT").numberValue - 1).ToString()];
                                    else
                                        dsf = (DataStruct)tool.dataStructsHash["CHARTSTEP:" + j.ToString() + ":" + ds.getGuiParameter("STEPS_COUNT").numberValue.ToString()];

                                    stat.stepValueStructs[i].Program = ds.getGuiParameter("PROGRAM_NUMBER").numberValue;
                                    Trace.WriteLine(dsf.getGuiParameter("REAL_FAIL").numberValue);
                                    
                                    if (new_Chart(tool))
                                    {
                                        // The wrapper is taken into a local because the posted
                                        // lambda runs later, and a C# for-loop variable captured
                                        // by it would by then hold a later value of i.
                                        ChartStepValuesWrapper stepInfo = stat.stepValueStructs[i];
                                        App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() =>
                                        {
                                            try
                                            {
                                                // Both VIN properties bind to the same VIN text
                                                // through VINDeviderConverter, with
                                                // ConverterParameter true for the first and false
                                                // for the second; each property gets its own Binding
                                                // object.
                                                System.Windows.Data.Binding binding1 = ds.getGuiParameter("VIN").getBindigTextValue();
                                                binding1.Converter = new VINDeviderConverter();
                                                binding1.ConverterParameter = true;
                                                stepInfo.SetBinding(ChartStepValuesWrapper.VINTextValueProperty, binding1);

                                                System.Windows.Data.Binding binding2 = ds.getGuiParameter("VIN").getBindigTextValue();
                                                binding2.Converter = new VINDeviderConverter();
                                                binding2.ConverterParameter = false;
                                                stepInfo.SetBinding(ChartStepValuesWrapper.VIN2TextValueProperty, binding2);
                                            }
                                            catch
                                            {
                                                System.Diagnostics.Trace.Write("Hier!");
                                            }
                                        }));
                                        
                                        
                                        // Errors from modifyParamDefinitions are logged and the
                                        // pass goes on with the screw number and time stamp.
                                        try
                                        {
                                            stepInfo.dataStruct.modifyParamDefinitions(tool);
                                        }
                                        catch
                                        {
                                            System.Diagnostics.Trace.WriteLine("Grafik: Fehler beim Füllen der Stufen-Tabelle");
                                        }

                                        stepInfo.ScrewNumberProg = ds.getGuiParameter("SCREW_NUMBER").numberValue.ToString("000") + "/" + ds.getGuiParameter("SCREW_NUMBER_NOM").numberValue.ToString("000");

                                        DateTime time = new DateTime();
                                        try
                                        {

                                            time = new DateTime(ds.getGuiParameter("YEAR").numberValue, ds.getGuiParameter("MONTH").numberValue, ds.getGuiParameter("DAY").numberValue,
                                           ds.getGuiParameter("HOUR").numberValue, ds.getGuiParameter("MINUTE").numberValue, ds.getGuiParameter("SECOND").numberValue);
                                        }
                                        catch
                                        {
                                            System.Diagnostics.Trace.WriteLine("Funktion ReadStatistic(...): falsche Datum-Parameter aus der Grafik");
                                        }
                                        stepInfo.Date = time;
                                    }
                                    break;
                                case TOOL_TYPE.NIET2:
                                case TOOL_TYPE.RENRILOR:
                                    // For rivet tools the step data comes from the GRAPH_PRIV
                                    // struct whose index is j, which now holds the program number.
                                    dsf = (DataStruct)tool.dataStructsHash["GRAPH_PRIV:" + j.ToString()];
                                    stat.stepValueStructs[i].dataStruct.dmsDistribution = DMS.LOCAL;

                                    break;
                            }

                            // Copies non-bit parameters from the step struct into the i-th
                            // statistic entry, as the Chart branch does. Here each entry sits
                            // inside its own try, so a name missing in the target skips only that
                            // parameter.
                            if (dsf != null)
                            {
                                foreach (System.Collections.DictionaryEntry current in dsf.GuiParameterHash)
                                {
                                    try
                                    {
                                        if (((ToolParameter)current.Value).GetType() != typeof(ToolBitParameter))
                                        {
                                            // The trace line after this block casts tp to
                                            // ToolNumberParameter; for other parameter types that
                                            // cast throws into the empty catch, after the value
                                            // has already been copied.
                                            stat.stepValueStructs[i].dataStruct.getGuiParameter(((ToolParameter)current.Value).name).telegramValue = ((ToolParameter)(current.Value)).telegramValue;
                                            ToolParameter tp = stat.stepValueStructs[i].dataStruct.getGuiParameter(((ToolParameter)current.Value).name);
                                            if (tp.GetType() == typeof(ToolNumberParameter))
                                            {
                                                if (((ToolNumberParameter)tp).type == "kForce" ||
                                                    ((ToolNumberParameter)tp).type == "akForce" ||
                                                    ((ToolNumberParameter)tp).type == "Way" ||
                                                    ((ToolNumberParameter)tp).type == "Torque" ||
                                                    ((ToolNumberParameter)tp).type == "Tempr")
                                                {
                                                    ((ToolNumberParameter)tp).updateTextBoxString();
                                                    ((ToolNumberParameter)tp).OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("realValue"));
                                                    tool.auxiliaryParameter.Add(tp);
                                                }
                                            }
                                            
                                            //Debugging-Ausgaben
                                            Trace.WriteLine(tp.name + ": " + ((ToolNumberParameter)tp).type + " Value:" + tp.realValue.ToString());
                                        }
                                    }
                                    catch { }
                                }
                            }
                            else
                            { 
                                // Without a step struct only the program number is stored; a
                                // nonzero j keeps the entry from being dropped by the
                                // OPT_PROG_NUMBER filter after the loop.
                                stat.stepValueStructs[i].dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue = j;
                            }
                        }
                    }
                }
                // Assigning the prefix increment back to j leaves j one higher, so the next search
                // starts after the index just handled.
                j = ++j;
            }

            if (proParam != null)
            {
                Trace.WriteLine("ReadChart(...), Grafik-Liste reduzieren");

                // The lock is held only while the update is posted; the filtering itself runs
                // later on the UI thread.
                lock (((System.Collections.ICollection)proParam.chartsList).SyncRoot)
                {
                    App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() =>
                    {
                        ObservableCollection<ChartStepValuesWrapper> tObservCollChartStepValuesWrapper = new ObservableCollection<ChartStepValuesWrapper>();

                        foreach (ChartStepValuesWrapper current in proParam.chartsList)
                        {
                            // Entries whose OPT_PROG_NUMBER is still 0 are left out of the new
                            // collection.
                            if (current.dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue != 0)
                            {
                                tObservCollChartStepValuesWrapper.Add(current);
                            }
                        }

                        // The collection is replaced only when something was dropped. The list box
                        // is then rebound to the default view of whatever collection chartsList
                        // now holds.
                        if (proParam.chartsList.Count != tObservCollChartStepValuesWrapper.Count)
                            proParam.chartsList = tObservCollChartStepValuesWrapper;

                        proParam.ScrewsListBox.ItemsSource = System.Windows.Data.CollectionViewSource.GetDefaultView(proParam.chartsList);
                        proParam.StartButton.Visibility = Visibility.Visible;
                        proParam.AbortButton.Visibility = Visibility.Collapsed;
                    }));
                }
            }
            if (stat != null)
            {
                // Same filtering and rebinding as the Chart branch, applied to stepValueStructs
                // and the data grid.
                lock (((System.Collections.ICollection)stat.stepValueStructs).SyncRoot)
                {
                    App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(() =>
                    {
                        ObservableCollection<ChartStepValuesWrapper> tObservCollChartStepValuesWrapper = new ObservableCollection<ChartStepValuesWrapper>();

                        foreach (ChartStepValuesWrapper current in stat.stepValueStructs)
                        {
                            if (current.dataStruct.getGuiParameter("OPT_PROG_NUMBER").numberValue != 0)
                            {
                                tObservCollChartStepValuesWrapper.Add(current);
                            }
                        }

                        if (stat.stepValueStructs.Count != tObservCollChartStepValuesWrapper.Count)
                            stat.stepValueStructs = tObservCollChartStepValuesWrapper;

                        stat.dataGridConfig.ItemsSource = System.Windows.Data.CollectionViewSource.GetDefaultView(stat.stepValueStructs);
                        stat.ReadDiagrammButton.Visibility = Visibility.Visible;
                        stat.AbortReadDiagrammButton.Visibility = Visibility.Collapsed;
                    }));
                }
            }
            // The flag is cleared as soon as the UI updates are queued, which can be before they
            // have run.
            tool.toolReadActive = false;
        }

        /// <summary>
        /// True when the tool writes the newer graph format: firmware at or above
        /// noExtendedPartBit, or at or above newChartTGFWVersion with SD_CARD_EXT_PART set to 1.
        /// Rivet tools, and any error while checking, give false.
        /// </summary>
        public static bool new_Chart(Tool tool)
        {
            if (tool.toolType == TOOL_TYPE.PROG3 || tool.toolType == TOOL_TYPE.TORQBEE || tool.toolType == TOOL_TYPE.ACCUTOOL ||
                        tool.toolType == TOOL_TYPE.PROG5 || tool.toolType == TOOL_TYPE.IXLELIN || tool.toolType == TOOL_TYPE.TORQUEFOX2 ||
                        tool.toolType == TOOL_TYPE.OPTIBLIND || tool.toolType == TOOL_TYPE.PANASONIC)
            {
                try
                {
                    if (tool.compareFWVersion(Tool.noExtendedPartBit) >= 0)
                        return true;
                    if (tool.compareFWVersion(tool.newChartTGFWVersion) >= 0)
                    {
                        if (tool.getParameter("TOOLCONFIG", "SD_CARD_EXT_PART").numberValue == 1)
                            return true;
                    }
                    return false;
                }
                catch { return false; }
            }
            else return false;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Trace.WriteLine("Chart.Button_Click(...)");
            // The range dialog is offered only while the COM thread is in INIT or RUN; otherwise,
            // or when the dialog is not confirmed, the previous count and startScrew are used.
            if (sender != null)
            {
                if ((tool.comThreadActive == THREAD_STATE.INIT) || (tool.comThreadActive == THREAD_STATE.RUN))
                {
                    // Show blocks until the dialog closes; count and startScrew change only on OK.
                    DiagramCountDialog dcd = new DiagramCountDialog();
                    dcd.Show();
                    if (dcd.result == DIALOGRESULT.OK)
                    {
                        
                        // Example: start 3 and end 7 give count 5 and startScrew 3, so ReadChart
                        // reads indices 3 to 7 directly. A start of 0 makes ReadChart search for
                        // synchronized entries instead.
                        count = dcd.EndScrewNumber.numberValue - dcd.StartScrewNumber.numberValue + 1;
                        startScrew = dcd.StartScrewNumber.numberValue;
                    }
                }
            }

            try
            {
                if (tool != null)
                {
                    
                    try
                    {
                        // Exceptions from clearing the list are ignored so that a new list can
                        // still be built.
                        chartsList.Clear();
                    }
                    catch { }

                    // Builds one placeholder per requested graph, numbered from 1, because
                    // ReadChart writes into chartsList[i] by position. Each placeholder's struct
                    // uses index 0 in its name and is not added to tool.dataStructsHash.
                    for (int i = 0; i < count; ++i)
                    {
                        DataStruct ds = null;
                        switch (tool.toolType)
                        {
                            case TOOL_TYPE.PROG3:
                            case TOOL_TYPE.TORQBEE:
                            case TOOL_TYPE.ACCUTOOL:
                            case TOOL_TYPE.PROG5:
                            case TOOL_TYPE.IXLELIN:
                            case TOOL_TYPE.TORQUEFOX2:
                            case TOOL_TYPE.OPTIBLIND:
                            case TOOL_TYPE.PANASONIC:
                                if (!new_Chart(tool))
                                    ds = new DataStruct("CHART:" + 0.ToString() + ":" + 0.ToString(), null);
                                else
                                    ds = new DataStruct("GRAPH:" + 0.ToString(), null);
                                break;
                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                                ds = new DataStruct("GRAPH_PRIV:" + 0.ToString(), null);
                                break;
                            default:
                                throw new Exception("Unbekanntes Werkzeug in Chart.Button_Click(...)");
                        }
                        

                        if (ds != null)
                            chartsList.Add(new ChartStepValuesWrapper((i + 1), ds));
                    }
                    ICollectionView view = CollectionViewSource.GetDefaultView(chartsList);
                    // Sorting and filter are cleared on the default view so list positions match
                    // the indices ReadChart writes to.
                    view.SortDescriptions.Clear();
                    view.Filter = null;
                    ScrewsListBox.ItemsSource = chartsList;
                    // Selects the last entry; with count 0 this is -1, meaning no selection.
                    // ReadChart compares each pass index with this selection to decide whether to
                    // call the selection handler.
                    ScrewsListBox.SelectedIndex = ScrewsListBox.Items.Count - 1;
                    
                    
                    App.mainFrame.setBindingToProgressBar(tool);
                    
                    SuperPosPowerButton.PowerIsOn = false;

                    // ReadChart runs on a thread-pool thread with this Chart as its parameter, so
                    // the handler returns at once; abort and progress then go through
                    // readThreadState and the tool's counters.
                    ThreadPool.QueueUserWorkItem(ReadChart, this);
                }
                
            }
            catch (Exception ex)
            {
                // Any exception here, including an unknown tool type, is written to the trace and
                // the read is not queued.
                Trace.WriteLine(ex.ToString());
            }
        }
        #endregion
    }
}
