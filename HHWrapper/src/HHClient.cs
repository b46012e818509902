/*
 * Wraps a CNC control's DNC COM interface behind methods that return a success flag and write
 * either a JSON string (Json.NET) or an error text into a ref string. Connect registers a named
 * connection in the library's connection list when needed, connects directly or through a connect
 * request, and once the machine is available obtains the automatic interface and subscribes to its
 * events. Two private listener classes receive COM connection point callbacks: one writes the
 * machine state into JHControlState, the other fills three queues of at most 500 items that the
 * Get methods drain under lock. Data access, error and version interfaces are fetched on first
 * use, cached, and released by Disconnect. SetDataAccessPath must register a path before
 * GetDataAccessValue can read it.
 */
using HeidenhainDNCLib;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;


/// <summary>
/// Dispose only calls Disconnect, so disposing drops the subscriptions and COM references while
/// discarding any error text and the return value.
/// </summary>
public class HHClient : IDisposable
{
    /// <summary>
    /// Alias names the entry in the library's connection list and is the name passed to Connect or
    /// ConnectRequest. An existing entry with that name is reused only when CNCType, DNCProtocol
    /// and IPAddress all match it. ComInProcess chooses between the JHMachineInProcess and
    /// JHMachine objects. UseConnectRequest chooses between a connect request, whose state then
    /// comes from events, and a Connect call that sets the state directly.
    /// </summary>
    public class HHConnectParams
    {
        public string Alias;
        public string IPAddress;
        public DNC_CNC_TYPE CNCType;
        public DNC_PROTOCOL DNCProtocol;
        public Boolean ComInProcess;
        public Boolean UseConnectRequest;
    }

    public class HHVersionInfo : Object
    {
        public string swVersion;
        public string description;
        public int identNr;
    }

    /// <summary>
    /// Receives the automatic interface's event set through a COM connection point. Callbacks can
    /// arrive while the Get methods are draining, so each enqueue locks the queue object itself,
    /// which is the same object the readers lock.
    /// </summary>
    private class AutomaticListener : _IJHAutomaticEvents3
    {
        private HHClient client;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint icp;
        /// <summary>
        /// -1 means not advised; Stop tests it to decide whether to call Unadvise, then sets it
        /// back to -1.
        /// </summary>
        private int cookie = -1;

        /// <summary>
        /// If the cast, FindConnectionPoint or Advise throws, the exception reaches Connect, which
        /// writes it to outParam and leaves JHAutomaticListener null.
        /// </summary>
        public AutomaticListener(HHClient client, JHAutomatic a_automatic)
        {
            this.client = client;

            System.Runtime.InteropServices.ComTypes.IConnectionPointContainer cpt =
               (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)a_automatic;
            // The GUID comes from the interop interface type and selects which event set of the
            // automatic object to subscribe to.
            Guid automaticListenerGUID = typeof(_IJHAutomaticEvents3).GUID;
            cpt.FindConnectionPoint(ref automaticListenerGUID, out icp);
            // Advise returns the cookie that Stop must hand back to Unadvise to end the
            // subscription.
            icp.Advise(this, out cookie);
        }
        /// <summary>
        /// The finalizer calls Stop, so a listener that was never stopped explicitly still ends its
        /// subscription when it is collected.
        /// </summary>
        ~AutomaticListener()
        {
            this.Stop();
        }
        /// <summary>
        /// Maps the event to a status and always enqueues one value. ERROR_CLEARED, SELECTED,
        /// SELECT_CLEARED and any unlisted event keep the initial IDLE, so they also enqueue IDLE.
        /// For example, STARTED queues RUNNING, CANCELED queues STOPPED (the same as STOPPED), and
        /// COMPLETED queues IDLE.
        /// </summary>
        public void OnProgramStatusChanged(DNC_EVT_PROGRAM programEvent)
        {
            DNC_STS_PROGRAM programStatus = DNC_STS_PROGRAM.DNC_PRG_STS_IDLE;

            switch (programEvent)
            {
                case DNC_EVT_PROGRAM.DNC_PRG_EVT_STARTED:
                    programStatus = DNC_STS_PROGRAM.DNC_PRG_STS_RUNNING;
                    break;
                case DNC_EVT_PROGRAM.DNC_PRG_EVT_STOPPED:
                case DNC_EVT_PROGRAM.DNC_PRG_EVT_CANCELED:
                    programStatus = DNC_STS_PROGRAM.DNC_PRG_STS_STOPPED;
                    break;
                case DNC_EVT_PROGRAM.DNC_PRG_EVT_FINISHED:
                    programStatus = DNC_STS_PROGRAM.DNC_PRG_STS_FINISHED;
                    break;
                case DNC_EVT_PROGRAM.DNC_PRG_EVT_INTERRUPTED:
                    programStatus = DNC_STS_PROGRAM.DNC_PRG_STS_INTERRUPTED;
                    break;
                case DNC_EVT_PROGRAM.DNC_PRG_EVT_COMPLETED:
                    programStatus = DNC_STS_PROGRAM.DNC_PRG_STS_IDLE;
                    break;
                case DNC_EVT_PROGRAM.DNC_PRG_EVT_ERROR:
                    programStatus = DNC_STS_PROGRAM.DNC_PRG_STS_ERROR;
                    break;
                case DNC_EVT_PROGRAM.DNC_PRG_EVT_ERROR_CLEARED:

                    break;
                case DNC_EVT_PROGRAM.DNC_PRG_EVT_SELECTED:

                    break;
                case DNC_EVT_PROGRAM.DNC_PRG_EVT_SELECT_CLEARED:

                    break;
            }

            // While 500 statuses are waiting, new events are dropped instead of replacing the
            // oldest, so a reader that never drains the queue sees only the first 500 events.
            lock (client.ProgramStatusList)
            {
                if (client.ProgramStatusList.Count < 500)
                {
                    client.ProgramStatusList.Enqueue(programStatus);
                }
            }
        }
        /// <summary>
        /// Mode changes are ignored; the DNC mode is not stored anywhere in this class.
        /// </summary>
        public void OnDncModeChanged(DNC_MODE newDncMode)
        {
        }
        /// <summary>
        /// Only the text is queued, and the channel and numeric value are discarded. The same
        /// 500-item cap applies, and GetExecutionMessage drains the queue.
        /// </summary>
        public void OnExecutionMessage(int channel, object varNumericValue, string valueString)
        {
            lock (client.ExecutionMessageList)
            {
                if (client.ExecutionMessageList.Count < 500)
                {
                    client.ExecutionMessageList.Enqueue(valueString);
                }
            }
        }

        public void OnProgramChanged(int channel, DateTime timeStamp, string newProgram)
        {
            // An empty program name is not queued, so GetExecutionPoint keeps the name taken from
            // the position list instead of being overwritten with "".
            if (newProgram != "")
            {
                lock (client.ActiveProgramList)
                {
                    if (client.ActiveProgramList.Count < 500)
                    {
                        client.ActiveProgramList.Enqueue(newProgram);
                    }
                }
            }  
        }
        /// <summary>
        /// Tool changes and execution mode changes are accepted but not recorded; GetExecutionMode
        /// polls the mode instead.
        /// </summary>
        public void OnToolChanged(int channel, IJHToolId pidToolOut, IJHToolId pidToolIn, DateTime timeStamp)
        {

        }

        public void OnExecutionModeChanged(int channel, DNC_EXEC_MODE executionMode)
        {

        }

        /// <summary>
        /// A COMException from Unadvise is caught and formatted but not reported. The cookie is
        /// reset either way, so a second Stop skips Unadvise, and the connection point reference is
        /// released afterwards.
        /// </summary>
        internal void Stop()
        {
            if (cookie != -1)
            {
                try
                {
                    icp.Unadvise(cookie);
                }
                catch (COMException ex)
                {
                    var classType = this.GetType().Name;
                    var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    string exception = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
                }

                cookie = -1;
            }
            ReleaseComObject(icp);
        }
    }

    /// <summary>
    /// Subscribes to the machine object's state events. The constructor picks JHMachineInProcess or
    /// JHMachineOutProcess by client.inProcess, so Connect must already have created the matching
    /// machine object.
    /// </summary>
    private class MachineStateListener : _IJHMachineEvents2
    {
        private HHClient client;
        private System.Runtime.InteropServices.ComTypes.IConnectionPoint icp;
        private int cookie = -1;

        public MachineStateListener(HHClient client)
        {
            this.client = client;
            System.Runtime.InteropServices.ComTypes.IConnectionPointContainer cpt = null;
            if (client.inProcess)
            {
                cpt = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)client.JHMachineInProcess;
            }
            else
            {
                cpt = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)client.JHMachineOutProcess;
            }
            
            Guid listenerGUID = typeof(_IJHMachineEvents2).GUID;
            cpt.FindConnectionPoint(ref listenerGUID, out icp);
            icp.Advise(this, out cookie);
        }

        ~MachineStateListener()
        {
            this.Stop();
        }
         
        /// <summary>
        /// Translates the event into a DNC_STATE and writes it into client.JHControlState without a
        /// lock; Connect reads this field to decide whether to fetch the automatic interface.
        /// CONNECTION_LOST and HOST_NOT_AVAILABLE both map to HOST_IS_NOT_AVAILABLE, while
        /// HOST_STOPPED and unlisted events leave the state unchanged.
        /// </summary>
        public void OnStateChanged(DNC_EVT_STATE machineState)
        {
            DNC_STATE nMachineStateOld = client.JHControlState;
            switch (machineState)
            {
                case DNC_EVT_STATE.DNC_EVT_STATE_DNC_AVAILABLE:
                    client.JHControlState= DNC_STATE.DNC_STATE_DNC_IS_AVAILABLE;
                    break;
                case DNC_EVT_STATE.DNC_EVT_STATE_CONNECTION_LOST:
                    client.JHControlState= DNC_STATE.DNC_STATE_HOST_IS_NOT_AVAILABLE;
                    break;
                case DNC_EVT_STATE.DNC_EVT_STATE_DNC_STOPPED:
                    client.JHControlState= DNC_STATE.DNC_STATE_DNC_IS_STOPPED;
                    break;
                case DNC_EVT_STATE.DNC_EVT_STATE_HOST_AVAILABLE:
                    client.JHControlState = DNC_STATE.DNC_STATE_HOST_IS_AVAILABLE;
                    break;
                case DNC_EVT_STATE.DNC_EVT_STATE_HOST_NOT_AVAILABLE:
                    client.JHControlState= DNC_STATE.DNC_STATE_HOST_IS_NOT_AVAILABLE;
                    break;
                case DNC_EVT_STATE.DNC_EVT_STATE_MACHINE_AVAILABLE:
                    client.JHControlState= DNC_STATE.DNC_STATE_MACHINE_IS_AVAILABLE;
                    break;
                case DNC_EVT_STATE.DNC_EVT_STATE_MACHINE_BOOTED:
                    client.JHControlState= DNC_STATE.DNC_STATE_MACHINE_IS_BOOTED;
                    break;
                case DNC_EVT_STATE.DNC_EVT_STATE_MACHINE_INITIALIZING:
                    client.JHControlState= DNC_STATE.DNC_STATE_MACHINE_IS_INITIALIZING;
                    break;
                case DNC_EVT_STATE.DNC_EVT_STATE_MACHINE_SHUTTING_DOWN:
                    client.JHControlState= DNC_STATE.DNC_STATE_MACHINE_IS_SHUTTING_DOWN;
                    break;
                case DNC_EVT_STATE.DNC_EVT_STATE_PERMISSION_DENIED:
                    client.JHControlState = DNC_STATE.DNC_STATE_NO_PERMISSION;
                    break;
                case DNC_EVT_STATE.DNC_EVT_STATE_HOST_STOPPED:
                    break;
                case DNC_EVT_STATE.DNC_EVT_STATE_WAIT_PERMISSION:
                    client.JHControlState = DNC_STATE.DNC_STATE_WAITING_PERMISSION;
                    break;
            }
        }

        /// <summary>
        /// Unadvise is not wrapped in a try here. A COMException leaves Stop before the cookie is
        /// reset and before the release, and it propagates out of Disconnect, which calls Stop
        /// outside its try.
        /// </summary>
        internal void Stop()
        {
            if (cookie != -1)
            {
                icp.Unadvise(cookie);
                cookie = -1;
            }
            ReleaseComObject(icp);
        }
    }

    /// <summary>
    /// The lock is static, so Connect and Disconnect are serialized across every HHClient instance
    /// in the process, not only per instance.
    /// </summary>
    protected static readonly Object connectLock = new Object();
    /// <summary>
    /// Each Connect overwrites these two flags from HHConnectParams, and every other method chooses
    /// the in-process or out-of-process machine object by inProcess.
    /// </summary>
    internal bool inProcess = true;
    internal bool useConnectRequest = true;
    internal Boolean connected = false;

    /// <summary>
    /// Once true, Connect skips the connection list scan. Disconnect leaves it set, so a later
    /// Connect on the same instance goes straight to connecting with the alias.
    /// </summary>
    internal Boolean machineRegistered = false;
    internal JHMachineInProcess JHMachineInProcess = null;
    internal JHMachine JHMachineOutProcess = null;

    internal JHAutomatic JHAutomatic;
    internal IJHDataAccess2 JHDataAccess;
    /// <summary>
    /// Maps each path given to SetDataAccessPath to its COM data entry. A later registration of the
    /// same path replaces the stored reference. Disconnect releases all entries and clears the map.
    /// </summary>
    internal Dictionary<string, IJHDataEntry> JHDataAccessMap = new Dictionary<string, IJHDataEntry>();
    internal JHError JHError;
    internal JHVersion JHversion;

    private MachineStateListener JHMachineListener;
    private AutomaticListener JHAutomaticListener;
    /// <summary>
    /// The listener appends to these three queues, each capped at 500, and GetExecutionMessage,
    /// GetProgramStatus and GetExecutionPoint remove one item per call in arrival order.
    /// </summary>
    internal Queue<string> ExecutionMessageList = new Queue<string>();
    internal Queue<DNC_STS_PROGRAM> ProgramStatusList = new Queue<DNC_STS_PROGRAM>();
    internal Queue<string> ActiveProgramList = new Queue<string>();

    /// <summary>
    /// Connect registers and connects only while this field equals DNC_STATE_NOT_INITIALIZED, and
    /// Disconnect and Connect failures set it back to that value. In between, it is set by a direct
    /// Connect, by GetState, or by MachineStateListener events.
    /// </summary>
    internal DNC_STATE JHControlState;
    /// <summary>
    /// Returns true only when the state is MACHINE_IS_AVAILABLE and JHAutomatic is set; the fast
    /// path at the top returns true without taking the lock. With UseConnectRequest, the first call
    /// usually returns false while the state is still pending. A later call skips registration,
    /// because the state is no longer NOT_INITIALIZED, and fetches JHAutomatic once the listener
    /// has reported MACHINE_AVAILABLE. Pass outParam as "" to receive a state text when no error
    /// occurred.
    /// </summary>
    public Boolean Connect(ref string outParam, HHConnectParams connectParam)
    {
        if (JHControlState == DNC_STATE.DNC_STATE_MACHINE_IS_AVAILABLE
            && (JHAutomatic != null))
        {
            return true;
        }
        lock (connectLock)
        {
            inProcess = connectParam.ComInProcess;
            useConnectRequest = connectParam.UseConnectRequest;

            IJHConnectionList JHConnectionList = null;
            IJHConnection JHConnection = null;
            IJHConnectionProperty JHConnectionProperty = null;

            try
            {
                // The connect steps run only from the uninitialized state. After a ConnectRequest,
                // the state comes from GetState or from events, so repeated Connect calls do not
                // issue another request.
                if (JHControlState == DNC_STATE.DNC_STATE_NOT_INITIALIZED)
                {
                    if (inProcess)
                    {
                        if (JHMachineInProcess == null)
                        {
                            JHMachineInProcess = new JHMachineInProcess();
                        }
                    }
                    else
                    {
                        if (JHMachineOutProcess == null)
                        {
                            JHMachineOutProcess = new JHMachine();
                        }
                    }



                    // Scans for the first entry named Alias. If its CNC type, protocol and host
                    // all match, it is kept; otherwise it is removed at index n and a new entry is
                    // added below. For example, if alias "M1" exists with another IP address, it
                    // is removed and re-created with connectParam.IPAddress. The scan stops at the
                    // first entry with a matching name.
                    if (!machineRegistered)
                    {
                        if (inProcess)
                        {
                            JHConnectionList = JHMachineInProcess.ListConnections();
                        }
                        else
                        {
                            JHConnectionList = JHMachineOutProcess.ListConnections();
                        }
                        bool bMachineRegistered = false;
                        Boolean bListConnEnd = false;
                        for (int n = 0; n < JHConnectionList.Count; n++)
                        {
                            JHConnection = JHConnectionList[n];
                            // The host property is read for every entry before the name is
                            // compared, so both COM objects are released and nulled on each
                            // iteration. The nulling also keeps the finally block from releasing
                            // them a second time.
                            JHConnectionProperty = (IJHConnectionProperty)JHConnection[DNC_CONNECTION_PROPERTY.DNC_CP_HOST];
                            if (JHConnection.name == connectParam.Alias)
                            {
                                if ((JHConnection.cncType == connectParam.CNCType)
                                    && (JHConnection.protocol == connectParam.DNCProtocol)
                                    && (JHConnectionProperty.value == connectParam.IPAddress)
                                    )
                                {
                                    bMachineRegistered = true;
                                }
                                else
                                {
                                    JHConnectionList.RemoveConnection(n);
                                }
                                bListConnEnd = true;
                            }
                            if (JHConnection != null)
                            {
                                ReleaseComObject(JHConnection);
                                JHConnection = null;
                            }
                            if (JHConnectionProperty != null)
                            {
                                ReleaseComObject(JHConnectionProperty);
                                JHConnectionProperty = null;
                            }
                            if (bListConnEnd)
                            {
                                break;
                            }
                        }

                        if (!bMachineRegistered)
                        {
                            // Builds a new entry from the parameters, with the host property set
                            // to IPAddress, and adds it to the list under Alias.
                            JHConnection = JHConnectionList.NewConnection(connectParam.CNCType, connectParam.DNCProtocol);
                            JHConnection.name = connectParam.Alias;
                            JHConnectionProperty = (IJHConnectionProperty)JHConnection[DNC_CONNECTION_PROPERTY.DNC_CP_HOST];
                            JHConnectionProperty.value = connectParam.IPAddress;
                            JHConnectionList.AddConnection(JHConnection);
                        }
                        // This is set after either path, whether an entry was reused or added, so
                        // registration happens once per instance.
                        machineRegistered = true;
                    }
                    // ConnectRequest does not change JHControlState here; the state is read below
                    // after subscribing. A direct Connect sets MACHINE_IS_AVAILABLE immediately,
                    // so the automatic interface is fetched in the same call.
                    if (useConnectRequest)
                    {
                        if (inProcess)
                        {
                            JHMachineInProcess.ConnectRequest(connectParam.Alias);
                        }
                        else
                        {
                            JHMachineOutProcess.ConnectRequest(connectParam.Alias);
                        }
                    }
                    else
                    {
                        if (inProcess)
                        {
                            JHMachineInProcess.Connect(connectParam.Alias);
                        }
                        else
                        {
                            JHMachineOutProcess.Connect(connectParam.Alias);
                        }
                        JHControlState = DNC_STATE.DNC_STATE_MACHINE_IS_AVAILABLE;
                    }
                }
                // The state listener is created only once. GetState runs after Advise, so a state
                // reached before the subscription existed is still read. A failure resets the
                // state to NOT_INITIALIZED, and the next Connect repeats the connect step;
                // registration is skipped because machineRegistered is already set.
                if (useConnectRequest)
                {
                    if (JHMachineListener == null)
                    {
                        try
                        {
                            JHMachineListener = new MachineStateListener(this);
                            if (inProcess)
                            {
                                JHControlState = JHMachineInProcess.GetState();
                            }
                            else
                            {
                                JHControlState = JHMachineOutProcess.GetState();
                            }

                        }
                        catch (COMException ex)
                        {
                            JHControlState = DNC_STATE.DNC_STATE_NOT_INITIALIZED;
                            var classType = this.GetType().Name;
                            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                            outParam = string.Format("JHMachineListener (COM): [{0}]{1}. Class: {2}. Methode: {3}", ex.ErrorCode, ex.Message, classType, methodeName);
                        }
                        catch (Exception ex)
                        {
                            JHControlState = DNC_STATE.DNC_STATE_NOT_INITIALIZED;
                            var classType = this.GetType().Name;
                            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                            outParam = string.Format("JHMachineListener: [{0,8:X}]{1}. Class: {2}. Methode: {3}", ex.HResult, ex.Message, classType, methodeName);
                        }
                    }
                }
                // The automatic interface is fetched once. If subscribing its listener fails, the
                // error goes to outParam but JHAutomatic stays set, so Connect still returns true.
                // No status events then arrive, and GetProgramStatus falls back to polling.
                if (JHControlState == DNC_STATE.DNC_STATE_MACHINE_IS_AVAILABLE)
                {
                    if (JHAutomatic == null)
                    {
                        if (inProcess)
                        {
                            JHAutomatic = (JHAutomatic)
                            JHMachineInProcess.GetInterface(DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHAUTOMATIC);
                        }
                        else
                        {

                            JHAutomatic = (JHAutomatic)
                                JHMachineOutProcess.GetInterface(DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHAUTOMATIC);
                        }

                        try
                        {
                            JHAutomaticListener = new AutomaticListener(this, JHAutomatic);
                        }
                        catch (COMException ex)
                        {
                            var classType = this.GetType().Name;
                            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                            outParam = string.Format("JHAutomaticListener: {0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
                        }
                        catch (Exception ex)
                        {
                            var classType = this.GetType().Name;
                            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                            outParam = string.Format("JHAutomaticListener: {0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
                        }
                    }
                } 
            }
            catch (COMException ex)
            {
                JHControlState = DNC_STATE.DNC_STATE_NOT_INITIALIZED;
                var classType = this.GetType().Name;
                var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                outParam = string.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            }
            catch (Exception ex)
            {
                JHControlState = DNC_STATE.DNC_STATE_NOT_INITIALIZED;
                var classType = this.GetType().Name;
                var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                outParam = string.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            }
            finally
            {
                // Releases only what this call still holds; objects already released in the scan
                // were nulled there.
                if (JHConnectionList != null)
                {
                    ReleaseComObject(JHConnectionList);
                    JHConnectionList = null;
                }
                if (JHConnection != null)
                {
                    ReleaseComObject(JHConnection);
                    JHConnection = null;
                }
                if (JHConnectionProperty != null)
                {
                    ReleaseComObject(JHConnectionProperty);
                    JHConnectionProperty = null;
                }
            }
        }

        // The state text is added only when no error was written and the caller passed "".
        // MACHINE_IS_AVAILABLE and NOT_INITIALIZED have no case, so outParam stays "" for them.
        // For example, a pending ConnectRequest reported as WAITING_PERMISSION yields "JMachine
        // state: DNC_STATE_WAITING_PERMISSION" and a false return.
        if (outParam == "")
        {
            switch (JHControlState)
            {
                case DNC_STATE.DNC_STATE_DNC_IS_AVAILABLE:
                    outParam = string.Format("JMachine state: DNC_STATE_DNC_IS_AVAILABLE");
                    break;
                case DNC_STATE.DNC_STATE_HOST_IS_NOT_AVAILABLE:
                    outParam = string.Format("JMachine state: DNC_STATE_HOST_IS_NOT_AVAILABLE");
                    break;
                case DNC_STATE.DNC_STATE_DNC_IS_STOPPED:
                    outParam = string.Format("JMachine state: DNC_STATE_DNC_IS_STOPPED");
                    break;
                case DNC_STATE.DNC_STATE_HOST_IS_AVAILABLE:
                    outParam = string.Format("JMachine state: DNC_STATE_HOST_IS_AVAILABLE");
                    break;
                case DNC_STATE.DNC_STATE_MACHINE_IS_BOOTED:
                    outParam = string.Format("JMachine state: DNC_STATE_MACHINE_IS_BOOTED");
                    break;
                case DNC_STATE.DNC_STATE_MACHINE_IS_INITIALIZING:
                    outParam = string.Format("JMachine state: DNC_STATE_MACHINE_IS_INITIALIZING");
                    break;
                case DNC_STATE.DNC_STATE_MACHINE_IS_SHUTTING_DOWN:
                    outParam = string.Format("JMachine state: DNC_STATE_MACHINE_IS_SHUTTING_DOWN");
                    break;
                case DNC_STATE.DNC_STATE_NO_PERMISSION:
                    outParam = string.Format("JMachine state: DNC_STATE_NO_PERMISSION");
                    break;
                case DNC_STATE.DNC_STATE_WAITING_PERMISSION:
                    outParam = string.Format("JMachine state: DNC_STATE_WAITING_PERMISSION");
                    break;
            }
        }

        if (JHControlState != DNC_STATE.DNC_STATE_MACHINE_IS_AVAILABLE
            || JHAutomatic == null)
        {
            return false;
        }

        return true;
    }
    /// <summary>
    /// Returns true at once when no machine object exists for the current inProcess mode. Otherwise
    /// it releases the listeners and cached interfaces, resets the state, calls Disconnect on the
    /// machine, and releases the machine object whatever the outcome. Returns false, with the
    /// message in outParam, only when the machine's Disconnect throws.
    /// </summary>
    public Boolean Disconnect(ref string outParam)
    {
        Boolean isNoException = true;
        lock (connectLock)
        {
            if (inProcess)
            {
                if (JHMachineInProcess == null)
                {
                    return isNoException;
                }
            }
            else if (JHMachineOutProcess == null)
            {
                return isNoException;
            }

            // The listener is stopped before JHAutomatic is released, because its Unadvise goes
            // through a connection point obtained from that object.
            if (JHAutomatic != null)
            {
                if (JHAutomaticListener != null)
                {
                    JHAutomaticListener.Stop();
                    JHAutomaticListener = null;
                }
                ReleaseComObject(JHAutomatic);
                JHAutomatic = null;
            }

            // The data entries in the map are released only inside this check, that is, only when
            // JHDataAccess is set.
            if (JHDataAccess != null)
            {
                foreach (KeyValuePair<string, IJHDataEntry> kvp in JHDataAccessMap)
                {
                    ReleaseComObject(kvp.Value);
                }
                JHDataAccessMap.Clear();

                ReleaseComObject(JHDataAccess);
                JHDataAccess = null;
            }
            if (JHError != null)
            {
                ReleaseComObject(JHError);
                JHError = null;
            }
            if (JHversion != null)
            {
                ReleaseComObject(JHversion);
                JHversion = null;
            }
            if (JHMachineListener != null)
            {
                JHMachineListener.Stop();
                JHMachineListener = null;
            }
            JHControlState = DNC_STATE.DNC_STATE_NOT_INITIALIZED;

            try
            {
                if (inProcess)
                {
                    JHMachineInProcess.Disconnect();
                }
                else
                {
                    JHMachineOutProcess.Disconnect();
                }
                // The 2000 ms wait runs while connectLock is held, so a concurrent Connect or
                // Disconnect from any instance is blocked for at least that long.
                System.Threading.Thread.Sleep(2000);
            }
            catch (COMException ex)
            {
                var classType = this.GetType().Name;
                var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
                isNoException = false;
            }
            catch (Exception ex)
            {
                var classType = this.GetType().Name;
                var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
                isNoException = false;
            }
            finally
            {
                // The machine object is released and nulled even when its Disconnect threw, so the
                // next Connect creates a new one.
                if (inProcess)
                {
                    if (JHMachineInProcess != null)
                    {
                        ReleaseComObject(JHMachineInProcess);
                        JHMachineInProcess = null;
                    }
                } 
                else
                {
                    if (JHMachineOutProcess != null)
                    {
                        ReleaseComObject(JHMachineOutProcess);
                        JHMachineOutProcess = null;
                    }                
                }
            }
            connected = false;
        }
        return isNoException;
    }

    /// <summary>
    /// SetDataAccessPath reads dataAccessPath and plcAccessPsw, and GetDataAccessValue reads only
    /// dataAccessPath; description and value are not read by these methods.
    /// </summary>
    public struct DataAceesPath
    {
        public string dataAccessPath;
        public string plcAccessPsw;
        public string description;
        public string value;
    }

    /// <summary>
    /// Needs a machine object from Connect, and fetches the data access interface on first use. For
    /// each path it sets an access mode, gets the entry, writes the entry's current data value into
    /// outParam and stores the entry in the map. outParam therefore ends with the value of the last
    /// path. An exception stops the loop, and entries stored before it remain registered.
    /// </summary>
    public Boolean SetDataAccessPath(ref string outParam, List<DataAceesPath> dataAccessPathList)
    {
        Boolean isNoException = true;
        IJHDataEntry JHDataEntry = null;
        IJHDataEntryProperty JHDataEntryProperty = null;

        try
        {
            if (JHDataAccess == null)
            {
                if (inProcess)
                {
                    JHDataAccess = (IJHDataAccess2)JHMachineInProcess.GetInterface(DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHDATAACCESS);
                }
                else
                {
                    JHDataAccess = (IJHDataAccess2)JHMachineOutProcess.GetInterface(DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHDATAACCESS);
                }
            }

            for (int i = 0; i < dataAccessPathList.Count; i++)
            {
                string dataAccessPath = dataAccessPathList[i].dataAccessPath;
                string plcAccessPsw = dataAccessPathList[i].plcAccessPsw;
                // The first matching substring wins. For example, a path containing "\TABLE" gets
                // the CFG mode, the same as "\CFG". A failing SetAccessMode is caught and ignored,
                // so the entry is still read in whatever mode is then active.
                try
                {
                    // set password
                    if (dataAccessPath.Contains("\\IPO"))
                    {
                        JHDataAccess.SetAccessMode(DNC_ACCESS_MODE.DNC_ACCESS_MODE_IPODATAACCESS, plcAccessPsw);
                    }
                    else if (dataAccessPath.Contains("\\SPLC"))
                    {
                        JHDataAccess.SetAccessMode(DNC_ACCESS_MODE.DNC_ACCESS_MODE_SPLCDATAACCESS, plcAccessPsw);
                    }
                    else if (dataAccessPath.Contains("\\PLC"))
                    {
                        JHDataAccess.SetAccessMode(DNC_ACCESS_MODE.DNC_ACCESS_MODE_PLCDATAACCESS, plcAccessPsw);
                    }
                    else if (dataAccessPath.Contains("\\GEO"))
                    {
                        JHDataAccess.SetAccessMode(DNC_ACCESS_MODE.DNC_ACCESS_MODE_GEODATAACCESS, plcAccessPsw);
                    }
                    else if (dataAccessPath.Contains("\\CFG"))
                    {
                        JHDataAccess.SetAccessMode(DNC_ACCESS_MODE.DNC_ACCESS_MODE_CFGDATAACCESS, plcAccessPsw);
                    }
                    else if (dataAccessPath.Contains("\\TABLE"))
                    {
                        JHDataAccess.SetAccessMode(DNC_ACCESS_MODE.DNC_ACCESS_MODE_CFGDATAACCESS, plcAccessPsw);
                    }
                    else
                    {
                        JHDataAccess.SetAccessMode(DNC_ACCESS_MODE.DNC_ACCESS_MODE_DEFAULT, plcAccessPsw);
                    }
                }
                catch (Exception ex)
                {
                    string message = ex.Message;
                }

                JHDataEntry = JHDataAccess.GetDataEntry(dataAccessPath);
                // Only the property object is released each iteration; the entry itself is kept in
                // JHDataAccessMap for later reads.
                JHDataEntryProperty = (IJHDataEntryProperty)JHDataEntry.propertyList[DNC_DATAENTRY_PROPKIND.DNC_DATAENTRY_PROPKIND_DATA];

                outParam = String.Format("{0}", JHDataEntryProperty.varValue);

                // The indexer replaces any entry already stored for the same path instead of
                // throwing on a duplicate key.
                JHDataAccessMap[dataAccessPath] = JHDataEntry;

                if (JHDataEntryProperty != null)
                {
                    ReleaseComObject(JHDataEntryProperty);
                    JHDataEntryProperty = null;
                }
            }
        }
        catch (COMException ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoException = false;
        }
        catch (Exception ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoException = false;
        }
        finally
        {
            if (JHDataEntryProperty != null)
            {
                ReleaseComObject(JHDataEntryProperty);
                JHDataEntryProperty = null;
            }
        }
        return isNoException;
    }
    /// <summary>
    /// Returns false, with outParam unchanged, when the path was never registered by
    /// SetDataAccessPath. Otherwise it reads the live value through the cached entry on each call
    /// and releases the property object afterwards.
    /// </summary>
    public Boolean GetDataAccessValue(ref string outParam, DataAceesPath dataAccessPath)
    {
        Boolean isNoException = true;
        IJHDataEntry JHDataEntry;

        if (!JHDataAccessMap.TryGetValue(dataAccessPath.dataAccessPath, out JHDataEntry))
        {
            return isNoException = false;
        }
        IJHDataEntryProperty JHDataEntryProperty = null;

        try
        {
            JHDataEntryProperty = (IJHDataEntryProperty)JHDataEntry.propertyList[DNC_DATAENTRY_PROPKIND.DNC_DATAENTRY_PROPKIND_DATA];
            outParam = String.Format("{0}", JHDataEntryProperty.varValue);
        }
        catch (COMException ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoException = false;
        }
        catch (Exception ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoException = false;
        }
        finally
        {
            if (JHDataEntryProperty != null)
            {
                ReleaseComObject(JHDataEntryProperty);
                JHDataEntryProperty = null;
            }
        }
        return isNoException;
    }

    /// <summary>
    /// GetExecutionMessage.
    /// </summary>
    /// <param name="outParam">message</param>
    /// <returns>
    /// true (возвращаем значение, если оно есть)
    /// false (значения нет в списке)
    /// </returns>
    public Boolean GetExecutionMessage(ref string outParam)
    {
        Boolean isNoException = false;
        // Messages come out in arrival order, one per call, so a caller loops until the method
        // returns false. On false, outParam keeps whatever the caller passed in.
        lock (ExecutionMessageList)
        {
            if (ExecutionMessageList.Count > 0)
            {
                isNoException = true;
                outParam = ExecutionMessageList.Dequeue();
            }
        }
        return isNoException;
    }

    /// <summary>
    /// Json.NET serializes the public fields in declaration order, for example
    /// {"feed":100,"speed":100,"rapid":100}.
    /// </summary>
    public struct OverrideInfo
    {
        public Int32 feed;
        public Int32 speed;
        public Int32 rapid;
    }
    /// <summary>
    /// Needs JHAutomatic from a successful Connect; if it is null, the NullReferenceException is
    /// caught and reported. The unboxing casts to Int32 throw InvalidCastException unless each out
    /// value is a boxed int, and that is also reported as false.
    /// </summary>
    public Boolean GetOverrideInfo(ref string outParam)
    {
        Boolean isNoException = true;
        OverrideInfo overInfo = new OverrideInfo();

        object rapid = null;
        object speed = null;
        object feed = null;

        try
        {
            JHAutomatic.GetOverrideInfo(ref feed, ref speed, ref rapid);
            overInfo.speed = (Int32)speed;
            overInfo.feed = (Int32)feed;
            overInfo.rapid = (Int32)rapid;

            outParam = JsonConvert.SerializeObject(overInfo);
        }
        catch (COMException ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoException = false;
        }
        catch (Exception ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoException = false;
        }
        return isNoException;
    }
    public struct ProgramStatus
    {
        public Int32 programStatus;
    }
    /// <summary>
    /// Returns the oldest status queued by program events, and polls JHAutomatic only when the
    /// queue is empty. For example, after STARTED and FINISHED events, the first call returns the
    /// numeric value of RUNNING, the second FINISHED, and the third the polled status. The result
    /// is written as {"programStatus":n}, where n is the enum's integer value.
    /// </summary>
    public Boolean GetProgramStatus(ref string outParam)
    {
        Boolean isNoException = true;
        ProgramStatus progrStatus = new ProgramStatus();

        try
        {
            DNC_STS_PROGRAM dSTSProgram = DNC_STS_PROGRAM.DNC_PRG_STS_IDLE;

            int count = 0;
            lock (ProgramStatusList)
            {
                count = ProgramStatusList.Count;
            }
            if (count > 0)
            {
                lock (ProgramStatusList)
                {
                    dSTSProgram = ProgramStatusList.Dequeue();
                }
            }
            else
            {
                dSTSProgram = JHAutomatic.GetProgramStatus();
            }

            progrStatus.programStatus = (Int32)dSTSProgram;
            outParam = JsonConvert.SerializeObject(progrStatus);
        }
        catch (COMException ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoException = false;
        }
        catch (Exception ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoException = false;
        }

        return isNoException;
    }
    public struct ExecutionPoint
    {
        public string selectedProgram;
        public string activeProgram;
    }
    /// <summary>
    /// selectedProgram comes from the out argument. activeProgram is overwritten for each position,
    /// so it ends with the name from the last position, and "&lt;not available&gt;" becomes "". A
    /// name queued by OnProgramChanged then takes precedence. For example, positions "MAIN" and
    /// "SUB" with an empty queue give "SUB"; with "NEXT" queued, the result is "NEXT".
    /// </summary>
    public Boolean GetExecutionPoint(ref string outParam)
    {
        Boolean isNoException = true;
        JHProgramPositionList programList = null;
        JHProgramPosition jProgramPos = null;
        object selectedProgram = null;
        ExecutionPoint exePoint = new ExecutionPoint();

        try
        {
            programList = JHAutomatic.GetExecutionPoint(ref selectedProgram);
            exePoint.selectedProgram = selectedProgram.ToString();

            for (int i = 0; i < programList.Count; i++)
            {
                jProgramPos = programList[i];
                exePoint.activeProgram = jProgramPos.programName;
                if (exePoint.activeProgram == "<not available>")
                {
                    exePoint.activeProgram = "";
                }

                // Each position object is released inside the loop; the list itself is released in
                // the finally block.
                if (jProgramPos != null)
                {
                    ReleaseComObject(jProgramPos);
                }
            }

            lock (ActiveProgramList)
            {
                if (ActiveProgramList.Count > 0)
                {
                    exePoint.activeProgram = ActiveProgramList.Dequeue();
                }
            }

            outParam = JsonConvert.SerializeObject(exePoint);
        }
        catch (COMException ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoException = false;
        }
        catch (Exception ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoException = false;
        }
        finally
        {
            if (programList != null)
            {
                ReleaseComObject(programList);
                programList = null;
            }
        }
        return isNoException;
    }
    public struct ExecutionMode
    {
        public Int32 executionMode;
    }
    /// <summary>
    /// Polls the current mode on every call and writes it as {"executionMode":n}, with n the enum's
    /// integer value.
    /// </summary>
    public Boolean GetExecutionMode(ref string outParam)
    {
        Boolean isNoException = true;
        ExecutionMode execMode = new ExecutionMode();

        try
        {
            DNC_EXEC_MODE dExecMode = JHAutomatic.GetExecutionMode();
            execMode.executionMode = (Int32)dExecMode;

            outParam = JsonConvert.SerializeObject(execMode);
        }
        catch (COMException ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoException = false;
        }
        catch (Exception ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoException = false;
        }
        return isNoException;
    }
    /// <summary>
    /// Serialized with these field names as JSON keys, in this order.
    /// </summary>
    public struct Error
    {
        public Int32 errorGroup;
        public Int32 lErrorNumber;
        public Int32 errorClass;
        public string bstrError;
        public Int32 lChannel;
    }
    /// <summary>
    /// Gets the error interface on first use and caches it for GetNextError as well. A null error
    /// text becomes "", while the other out values are unboxed to Int32, so a null or non-int value
    /// throws and the method returns false with the message.
    /// </summary>
    public Boolean GetFirstError(ref string outParam)
    {
        Boolean isNoException = true;
        Error errStruct = new Error();

        object errorGroup = null;
        object lErrorNumber = null;
        object errorClass = null;
        object bstrError = null;
        object channel = null;


        try
        {
            if (JHError == null)
            {
                if (inProcess)
                {
                    JHError = (JHError)JHMachineInProcess.GetInterface(DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHERROR);
                }
                else
                {
                    JHError = (JHError)JHMachineOutProcess.GetInterface(DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHERROR);
                }
            }

            JHError.GetFirstError(ref errorGroup, ref lErrorNumber, ref errorClass, ref bstrError, ref channel);
            errStruct.errorGroup = (Int32)errorGroup;
            errStruct.lErrorNumber = (Int32)lErrorNumber;
            errStruct.errorClass = (Int32)errorClass;
            errStruct.bstrError = bstrError != null ? bstrError.ToString() : "";
            errStruct.lChannel = (Int32)channel;

            outParam = JsonConvert.SerializeObject(errStruct);
        }
        catch (COMException ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoException = false;
        }
        catch (Exception ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoException = false;
        }
        return isNoException;
    }
    /// <summary>
    /// Does the same as GetFirstError, but calls GetNextError on the shared cached JHError object.
    /// The result flag is false only when an exception occurred.
    /// </summary>
    public Boolean GetNextError(ref string outParam)
    {
        Boolean isNoError = true;
        Error errStruct = new Error();

        object errorGroup = null;
        object errorNumber = null;
        object errorClass = null;
        object bstrError = null;
        object channel = null;

        try
        {
            if (JHError == null)
            {
                if (inProcess)
                {
                    JHError = (JHError)JHMachineInProcess.GetInterface(DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHERROR);
                }
                else
                {
                    JHError = (JHError)JHMachineOutProcess.GetInterface(DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHERROR);
                }
            }
            JHError.GetNextError(ref errorGroup, ref errorNumber, ref errorClass, ref bstrError, ref channel);
            errStruct.errorGroup = (Int32)errorGroup;
            errStruct.lErrorNumber = (Int32)errorNumber;
            errStruct.errorClass = (Int32)errorClass;
            errStruct.bstrError = bstrError != null ? bstrError.ToString() : "";
            errStruct.lChannel = (Int32)channel;

            outParam = JsonConvert.SerializeObject(errStruct);

        }
        catch (COMException ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoError = false;
        }
        catch (Exception ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoError = false;
        }
        return isNoError;
    }
    public struct COMVersion
    {
        public string comVersion;
    }
    /// <summary>
    /// Shares the cached JHVersion with GetVersionNcSoftware, fetching it on the first call to
    /// either method. The result looks like {"comVersion":"..."}.
    /// </summary>
    public Boolean GetVersionComInterface(ref string outParam)
    {
        Boolean isNoException = true;
        COMVersion comVersion = new COMVersion();

        try
        {
            if (JHversion == null)
            {
                if (inProcess)
                {
                    JHversion = (JHVersion)JHMachineInProcess.GetInterface(DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHVERSION);
                }
                else
                {
                    JHversion = (JHVersion)JHMachineOutProcess.GetInterface(DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHVERSION);
                }
            }
            comVersion.comVersion = JHversion.GetVersionComInterface();
            outParam = JsonConvert.SerializeObject(comVersion);
        }
        catch (COMException ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoException = false;
        }
        catch (Exception ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoException = false;
        }
        return isNoException;
    }

    /// <summary>
    /// swVersion receives the entry's software type text, identNr its ident number as text, and
    /// description its description.
    /// </summary>
    public struct NCVersion
    {
        public string swVersion;
        public string identNr;
        public string description;
    }

    /// <summary>
    /// The output always has five slots and takes at most the first five list entries. For example,
    /// a list of three yields a JSON array of five objects, where the last two are
    /// {"swVersion":null,"identNr":null,"description":null} because Json.NET writes nulls by
    /// default.
    /// </summary>
    public Boolean GetVersionNcSoftware(ref string outParam)
    {
        Boolean isNoException = true;
        IJHSoftwareVersionList versionList = null;
        IJHSoftwareVersion version = null;
        NCVersion[] ncVersion = new NCVersion[5];

        try
        {
            if (JHversion == null)
            {
                if (inProcess)
                {
                    JHversion = (JHVersion)JHMachineInProcess.GetInterface(DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHVERSION);
                }
                else
                {
                    JHversion = (JHVersion)JHMachineOutProcess.GetInterface(DNC_INTERFACE_OBJECT.DNC_INTERFACE_JHVERSION);
                }
            }
            versionList = JHversion.GetVersionNcSoftware();

            for (int i = 0; i < versionList.Count && i < 5; i++)
            {
                version = versionList[i];
                // The array elements are structs modified in place through the index; this works
                // for arrays but would not compile with a List of structs.
                ncVersion[i].swVersion = version.bstrSoftwareType;
                ncVersion[i].identNr = version.bstrIdentNr;
                ncVersion[i].description = version.bstrDescription;
               
                // Each version is released and nulled within the iteration; the finally block
                // releases it only if an exception occurred after it was fetched.
                ReleaseComObject(version);
                version = null;
            }
            outParam = JsonConvert.SerializeObject(ncVersion);
        }
        catch (COMException ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoException = false;
        }
        catch (Exception ex)
        {
            var classType = this.GetType().Name;
            var methodeName = System.Reflection.MethodBase.GetCurrentMethod().Name;
            outParam = String.Format("{0}. Class: {1}. Methode: {2}", ex.Message, classType, methodeName);
            isNoException = false;
        }
        finally
        {
            if (versionList != null)
            {
                ReleaseComObject(versionList);
                versionList = null;
            }
            if (version != null)
            {
                ReleaseComObject(version);
                version = null;
            }
        }
        return isNoException;
    }


    /// <summary>
    /// Releases the COM reference of a DNC library object; an object that is no COM wrapper holds
    /// no reference to release.
    /// </summary>
    internal static void ReleaseComObject(object comObject)
    {
        // Marshal.IsComObject throws ArgumentNullException for null, so a null argument fails here
        // instead of being skipped.
        if (Marshal.IsComObject(comObject))
        {
            Marshal.ReleaseComObject(comObject);
        }
    }

    /// <summary>
    /// The error text and the return value of Disconnect are discarded, so a failing machine
    /// Disconnect is not visible to the code that disposes.
    /// </summary>
    public void Dispose()
    {
        var outParam = "";
        Disconnect(ref outParam);
    }

}
