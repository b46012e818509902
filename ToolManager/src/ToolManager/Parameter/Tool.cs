/*
 * Models one connected tool for the GUI and its worker threads. The model holds the tool's
 * identity, a synchronized table of named DataStruct blocks, and state flags that the GUI binds to
 * through dependency properties. Worker threads read and write those properties by marshalling
 * every get and set onto the element's Dispatcher. The static updater loops flip chosen blocks
 * back to STATE.UNKNOWN on a timer and keep the estimate and complete counters in step.
 * searchTools and searchToolsThread first stop the current tool, then rebuild the connection list
 * from network, serial and ETC sources. They start a ComThread for each open connection and wait
 * until each VERSION block is SYNCRONIZED, then set the tool type and firmware from it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO.Ports;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using toolmanager.Frontend;
using toolmanager.Threads;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Net;

namespace toolmanager.Parameter
{
    /// <summary>
    /// Deriving from FrameworkElement gives each Tool a Dispatcher bound to the thread that
    /// constructed it, plus a place to store dependency property values. Clone builds a fresh Tool
    /// on the calling thread and copies the data blocks into it according to toolType.
    /// </summary>
    public class Tool : FrameworkElement, ICloneable
    {

        #region Konstanten

        /// <summary>
        /// Each entry is a four-part version in the same layout as firmwareVersion, compared part
        /// by part from the left, so it can be passed straight to compareFWVersion. None of these
        /// arrays are written in this class.
        /// </summary>
        public readonly int[] DiagramFWVersion = new int[] { 1, 6, 4, 0 };
        public readonly int[] scannerFWVersion = new int[] { 1, 6, 7, 0 };
        public readonly int[] MDFactorFWVersion = new int[] { 1, 6, 9, 0 };
        public readonly int[] SelectRadioFWVersion = new int[] { 1, 7, 0, 0 };
        public readonly int[] ETCVersion = new int[] { 1, 7, 3, 0 };
        /// <summary>
        /// JumpIOJumpNIO and newChartTGFWVersion hold the same four numbers, so any check against
        /// either one gives the same answer.
        /// </summary>
        public readonly int[] JumpIOJumpNIO = new int[] { 1, 7, 9, 1 };
        public readonly int[] programChains = new int[] { 1, 7, 8, 0 };
        public readonly int[] newChartTGFWVersion = new int[] { 1, 7, 9, 1 };
        public readonly int[] releaseProgramsVersion = new int[] { 1, 7, 9, 2 };
        public readonly int[] startUpMenüVersion = new int[] { 1, 7, 9, 3 };
        public readonly int[] serviceVersion = new int[] { 2, 0, 0, 0 };
        public readonly int[] barcodeEnhancedVersion = new int[] { 2, 0, 0, 4 };
        public readonly int[] frictionVersion = new int[] { 2, 0, 0, 7 };
        /// <summary>
        /// The static arrays can be read without a Tool instance. The instance arrays above and
        /// below need an existing Tool to reach them.
        /// </summary>
        public static readonly int[] storeVersion = new int[] { 2, 2, 0, 4 };
        public static readonly int[] noExtendedPartBit = new int[] { 2, 2, 2, 6 };
        public static readonly int[] piezoBit = new int[] { 2, 2, 3, 0 };
        public static readonly int[] sensorData = new int[] { 2, 2, 3, 4 };
        public static readonly int[] wlanExperimental = new int[] { 2, 2, 5, 5 };
        public readonly int[] radio868Version = new int[] { 2, 0, 1, 5 };
        public readonly int[] openLoopVersion = new int[] { 2, 0, 1, 9 };
        public readonly int[] diagnose1Version = new int[] { 2, 3, 0, 0 };
        public readonly int[] syncVersion = new int[] { 2, 1, 9, 0 };
        public readonly int[] barcodeVersion = new int[] { 2, 4, 2, 0 };
        /// <summary>
        /// These names spell out their own values. V2_2_5_27 sorts above versioningVersion because
        /// the last part is compared numerically (27 &gt; 26), not as text.
        /// </summary>
        public static readonly int[] V2_2_5_18 = new int[] { 2, 2, 5, 18 };
        public static readonly int[] versioningVersion = new int[] { 2, 2, 5, 26 };
        public static readonly int[] V2_2_5_27 = new int[] { 2, 2, 5, 27 };
        public static readonly int[] V2_2_5_31 = new int[] { 2, 2, 5, 31 };
        public static readonly int[] V2_2_5_32 = new int[] { 2, 2, 5, 32 };
        public static readonly int[] V2_2_6_6 = new int[] { 2, 2, 6, 6 };
        public static readonly int[] V2_2_6_11 = new int[] { 2, 2, 6, 11 };
        public static readonly int[] V2_2_6_20 = new int[] { 2, 2, 6, 20 };
        /// <summary>
        /// lut10KVersion and the static V1_0_3_0 carry identical values.
        /// </summary>
        public readonly int[] lut10KVersion = new int[] { 1, 0, 3, 0 };
        public static readonly int[] V1_0_3_0 = new int[] { 1, 0, 3, 0 };
        public static readonly int[] V1_0_3_2 = new int[] { 1, 0, 3, 2 };
        public readonly int[] dateVersion = new int[] { 1, 0, 0, 8 };
        public readonly int[] lut2Version = new int[] { 1, 0, 0, 0 };
        public readonly int[] lutVersion = new int[] { 0, 9, 4, 1 };
        public readonly int[] chartVersion = new int[] { 0, 9, 5, 0 };
        public static readonly int[] V2_6_0_15 = new int[] { 2, 6, 0, 15 };

        #endregion

        #region ToolParameter

        /// <summary>
        /// The constructor sets this to "00000000". For ETC tools searchTools fills it from the
        /// connection's serial number, and Clone copies it over unchanged.
        /// </summary>
        public string toolSerienNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Starts at 0. Clone does not copy it, so a clone always has 0.
        /// </summary>
        public int toolTGNumber { get; set; }

        /// <summary>
        /// The constructor makes this a four-element array of zeros. searchTools writes the parsed
        /// parts of FW_VERSION into it by index, so it must keep at least as many slots as the tool
        /// reports parts. A fifth part would index past the end and throw.
        /// </summary>
        public int[] firmwareVersion
        {
            get;
            set;
        }

        public delegate void UpdateGUI();
        /// <summary>
        /// A public parameterless callback slot. It stays null until some holder assigns it.
        /// </summary>
        public UpdateGUI updateGUI;

        /// <summary>
        /// Parameter der Tool
        /// </summary>
        public List<ToolBitParameter> program_record { get; set; }

        /// <summary>
        /// Clone fills this from SCANRECORD for the first tool family. For NIET2 and RENRILOR it
        /// builds 100 synthetic bits with the first ten set to 1.
        /// </summary>
        public List<ToolBitParameter> barcode_record { get; set; }

        /// <summary>
        /// Clone fills this from CHAINRECORD for the first tool family. For NIET2 and RENRILOR it
        /// builds ten synthetic bits with only the first one set to 1.
        /// </summary>
        public List<ToolBitParameter> chain_record { get; set; }

        /// <summary>
        /// Set to an empty list by the constructor. Clone does not copy it.
        /// </summary>
        public List<ToolParameter> auxiliaryParameter { get; set; }

        #region environment parameters

        /// <summary>
        /// Shared between the GUI and the updater threads. Its boolean flags keep the updater loops
        /// running, and its two counters are moved by searchTools and the updaters as blocks are
        /// marked for reading or counted as done.
        /// </summary>
        public Environment environment;

        /// <summary>
        /// Holds per-tool runtime bookkeeping. Nothing in this class locks around it, so every
        /// field is a plain read or write from whichever thread touches it.
        /// </summary>
        public class Environment
        {
            private int _estimateStructs;
            private int _completeStructs;

            public string fileName
            {
                get;
                set;
            }

            public bool comThreadPermitWrite
            {
                get;
                set;
            }

            public string comment
            {
                get;
                set;
            }

            /// <summary>
            /// Counts the blocks marked for reading. searchTools adds one for the VERSION block,
            /// and AdjustUpdater and DateUpdater each add one whenever they reset their block to
            /// UNKNOWN.
            /// </summary>
            public int estimateStructs
            {
                get
                {
                    return _estimateStructs;
                }
                set
                {
                    _estimateStructs = value;
                }
            }

            /// <summary>
            /// Counts blocks that are done. searchTools adds one when it fills an ETC tool's
            /// VERSION block locally. StateUpdater and EAsUpdater subtract one per reset, but only
            /// while the value is above zero, so it never goes negative through them.
            /// </summary>
            public int completeStructs
            {
                get
                {
                    return _completeStructs;
                }
                set
                {
                    _completeStructs = value;
                }
            }

            /// <summary>
            /// AdjustUpdater checks this on every pass. Clearing it ends that loop within about one
            /// 500 ms sleep.
            /// </summary>
            public bool adjustionIsActive
            {
                get;
                set;
            }

            /// <summary>
            /// The constructor does not set this, so it starts false.
            /// </summary>
            public bool chartUpdaterIsActive
            {
                get;
                set;
            }

            /// <summary>
            /// Only a slot for a Thread reference. Nothing in this class assigns it or starts it.
            /// </summary>
            public System.Threading.Thread adjustionThread
            {
                get;
                set;
            }

            /// <summary>
            /// This one flag keeps two loops running: DateUpdater and StateUpdater. Clearing it
            /// stops both.
            /// </summary>
            public bool readDateIsActive
            {
                get;
                set;
            }

            /// <summary>
            /// Keeps EAsUpdater looping. The constructor leaves it at its default of false.
            /// </summary>
            public bool readEAsIsActive
            {
                get;
                set;
            }
        };

        #endregion

        #endregion

        #region Datebase-Parameter

        /// <summary>
        /// The constructor wraps this with Hashtable.Synchronized. That makes single Add, lookup
        /// and Clear calls thread-safe, but enumeration is not, which is why Clone and addNewStruct
        /// lock SyncRoot. Keys are either a bare block name or the name plus ":prog" or
        /// ":prog:step" (for example "PROGSTEP:3:5"), sometimes with a "GRAPH_" prefix.
        /// </summary>
        public Hashtable dataStructsHash
        {
            get;
            set;
        }

        #endregion

        #region Tool-Parameter
        /// <summary>
        /// The thread that calls this becomes the owner of the element's Dispatcher, and all the
        /// dependency property accessors below marshal onto it. searchToolsThread therefore creates
        /// its Tools through the main frame's Dispatcher, while searchTools creates them on its own
        /// calling thread.
        /// </summary>
        public Tool()
        {
            this.environment = new Environment();
            this.environment.estimateStructs = 0;
            this.environment.completeStructs = 0;
            this.environment.comThreadPermitWrite = false;
            this.environment.adjustionIsActive = false;
            this.environment.readDateIsActive = false;

            this.dataStructsHash = Hashtable.Synchronized(new Hashtable());

            this.program_record = new List<ToolBitParameter>();
            this.barcode_record = new List<ToolBitParameter>();
            this.chain_record = new List<ToolBitParameter>();

            // Created empty. cleanUp clears it, and nothing here locks around it.
            this.controlMessages = new Queue<DataStruct>();

            // A placeholder serial of eight zeros until a VERSION read or an ETC connection
            // supplies the real one.
            this.toolSerienNumber = "00000000";
            this.toolTGNumber = 0;
            // Both values are set to READY. comThreadActive changes at once, while
            // comThreadActiveDP only queues a BeginInvoke. On a non-GUI thread, the bound value
            // appears once the Dispatcher processes that item.
            comThreadActiveDP = comThreadActive = THREAD_STATE.READY;
            plausibilityControl = true;
            // With all zeros, compareFWVersion returns -1 for any version that has a non-zero
            // part. For example, {1,6,4,0} has 1 > 0 in the first slot. So every firmware check
            // reads "older" until the VERSION block has been parsed.
            firmwareVersion = new int[] { 0, 0, 0, 0 };

            readOutQuick = false;
            // UNKNOWN matches no case in Clone or AdjustUpdater, and both throw for it, so
            // stringToolType must be set before either is used.
            toolType = TOOL_TYPE.UNKNOWN;

            
            // The adjust and chart states start as TERMINATED, while the com thread state starts
            // as READY. The updater loops and the search loops only keep running while
            // comThreadActive is RUN or READY.
            adjustThreadActive = THREAD_STATE.TERMINATED;
            chartUpdateThreadActive = THREAD_STATE.TERMINATED;

            auxiliaryParameter = new List<ToolParameter>();
        }

        /// <summary>
        /// Starts true. Nothing in this class reads it.
        /// </summary>
        public bool plausibilityControl
        {
            get;
            set;
        }

        /// <summary>
        /// Chooses the branch in AdjustUpdater and Clone, and flips the meaning of TORQUE_SOURCE in
        /// IsMDItool.
        /// </summary>
        public TOOL_TYPE toolType
        {
            get;
            set;
        }

        /// <summary>
        /// The getter returns the enum name. The setter maps a reported tool name onto TOOL_TYPE by
        /// case-sensitive substring tests, and the first test that matches wins. For example,
        /// "PROG4-U" gives TORQBEE with Is_U_Type true, and "TC24IO" gives TC_SMALL. A name that
        /// matches none of the tests throws, so callers must catch that.
        /// </summary>
        public string stringToolType
        {
            get
            {
                return toolType.ToString();
            }
            set
            {
                if (value.Contains("PROG2"))
                {
                    toolType = TOOL_TYPE.PROG2;
                }
                else if (value.Contains("PROG3"))
                {
                    toolType = TOOL_TYPE.PROG3;
                }
                else if (value.Contains("PROG5"))
                {
                    toolType = TOOL_TYPE.PROG5;
                }
                else if (value.Contains("PROG4") || value.Contains("TORQBEE"))
                {
                    toolType = TOOL_TYPE.TORQBEE;
                    // Only TORQBEE, IXLELIN, OPTIBLIND and PANASONIC set Is_U_Type from a "-U" in
                    // the name. For every other type the flag keeps its previous value.
                    if (value.Contains("-U"))
                    {
                        Is_U_Type = true;
                    }
                    else
                    {
                        Is_U_Type = false;
                    }
                }
                else if (value.Contains("ACCUTOOL"))
                {
                    toolType = TOOL_TYPE.ACCUTOOL;
                }
                else if (value.Contains("RENRILOR"))
                {
                    toolType = TOOL_TYPE.RENRILOR;
                }
                else if (value.Contains("NIET2"))
                {
                    toolType = TOOL_TYPE.NIET2;
                }
                else if (value.Contains("TCB"))
                {
                    toolType = TOOL_TYPE.TCB;
                }
                else if (value.Contains("MV3"))
                {
                    toolType = TOOL_TYPE.MV3;
                }
                else if (value.Contains("BUMBLE") || value.Contains("SHORTY"))
                {
                    toolType = TOOL_TYPE.SHORTY;
                }
                else if (value.Contains("TCEAI2O4") || value.Contains("TC_SMALL") || value.Contains("TC24IO"))
                {
                    toolType = TOOL_TYPE.TC_SMALL;
                }
                else if (value.Contains("IXLELIN"))
                {
                    toolType = TOOL_TYPE.IXLELIN;
                    if (value.Contains("-U"))
                    {
                        Is_U_Type = true;
                    }
                    else
                    {
                        Is_U_Type = false;
                    }
                }
                else if (value.Contains("TORQUEFOX2"))
                {
                    toolType = TOOL_TYPE.TORQUEFOX2;
                }
                else if (value.Contains("OPTIBLIND"))
                {
                    toolType = TOOL_TYPE.OPTIBLIND;
                    if (value.Contains("-U"))
                    {
                        Is_U_Type = true;
                    }
                    else
                    {
                        Is_U_Type = false;
                    }
                }
                else if (value.Contains("PANASONIC"))
                {
                    toolType = TOOL_TYPE.PANASONIC;
                    if (value.Contains("-U"))
                    {
                        Is_U_Type = true;
                    }
                    else
                    {
                        Is_U_Type = false;
                    }
                }
                else
                {
                    // searchTools lets this exception reach its outer catch, which turns the whole
                    // search result into an empty list. searchToolsThread catches it per tool and
                    // closes that tool's connection.
                    throw new Exception("Unbekanntes Werkzeug in Tool.stringToolType.set(...)");
                }
            }
        }

        /// <summary>
        /// Only written by stringToolType, and only for TORQBEE, IXLELIN, OPTIBLIND and PANASONIC.
        /// It is not copied by Clone.
        /// </summary>
        public bool Is_U_Type { get; set; }

        #region DependencyProperty's Declarations

        /// <summary>
        /// Each dependency property below is paired with a CLR wrapper that marshals through the
        /// Dispatcher. Its UIPropertyMetadata default is what a wrapper returns when that
        /// marshalling fails.
        /// </summary>
        public static readonly DependencyProperty toolStatePropertyDP =
            DependencyProperty.Register("toolStateDP", typeof(TOOL_STATE), typeof(Tool), new UIPropertyMetadata(TOOL_STATE.UNLOCKED));

        /// <summary>
        /// Status des Com-Thread's mit dem Werkzeug
        /// </summary>
        public static readonly DependencyProperty serialThreadActivePropertyDP =
            DependencyProperty.Register("serialThreadActiveDP", typeof(THREAD_STATE), typeof(Tool), new UIPropertyMetadata(THREAD_STATE.READY));

        /// <summary>
        /// Clone sets this to true when it finishes. AdjustUpdater only resets the diagnosis block
        /// while it reads true.
        /// </summary>
        public static readonly DependencyProperty toolReadCompleteProperty =
            DependencyProperty.Register("toolReadComplete", typeof(bool), typeof(Tool), new UIPropertyMetadata(false));

        /// <summary>
        /// Clone sets this to false on the source tool before copying.
        /// </summary>
        public static readonly DependencyProperty toolReadActiveProperty =
            DependencyProperty.Register("toolReadActive", typeof(bool), typeof(Tool), new UIPropertyMetadata(false));

        /// <summary>
        /// current Toolstate is used by GUi-Thread to switch all Commands to Busy
        /// </summary>
        public THREAD_STATE comThreadActiveDP
        {
            get
            {
                try
                {
                    // Dispatcher.Invoke blocks until the owning thread runs the delegate, and runs
                    // it inline if already called from that thread. The trailing argument is
                    // passed to the callback, which ignores it. If the Dispatcher has shut down or
                    // the call throws, the catch below returns the registered default.
                    return (THREAD_STATE)this.Dispatcher.Invoke(DispatcherPriority.DataBind, new DispatcherOperationCallback(delegate
                    {
                        return GetValue(serialThreadActivePropertyDP);
                    }), serialThreadActivePropertyDP);
                }
                catch
                {
                    return (THREAD_STATE)serialThreadActivePropertyDP.DefaultMetadata.DefaultValue;
                }

            }
            set
            {
                // BeginInvoke only queues the write and returns at once. A get issued right after
                // a set from another thread can still see the old value until the queued item has
                // run.
                this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new SendOrPostCallback(delegate
                {
                    SetValue(serialThreadActivePropertyDP, value);
                }), value);
            }
        }

        /// <summary>
        /// current Toolstate is used by GUi-Thread to switch all Commands to Busy
        /// </summary>
        public TOOL_STATE toolStateDP
        {
            get
            {
                try
                {
                    return (TOOL_STATE)this.Dispatcher.Invoke(DispatcherPriority.DataBind, new DispatcherOperationCallback(delegate
                    {
                        return GetValue(toolStatePropertyDP);
                    }), toolStatePropertyDP);
                }
                catch
                {
                    return (TOOL_STATE)toolStatePropertyDP.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new SendOrPostCallback(delegate
                {
                    SetValue(toolStatePropertyDP, value);
                }), value);
            }
        }

        /// <summary>
        /// A worker thread reading this waits on the GUI Dispatcher. AdjustUpdater does so on every
        /// pass, so a busy GUI thread slows that loop.
        /// </summary>
        public bool toolReadComplete
        {
            get
            {
                try
                {
                    return (bool)this.Dispatcher.Invoke(DispatcherPriority.DataBind, new DispatcherOperationCallback(delegate
                    {
                        return GetValue(toolReadCompleteProperty);
                    }), toolReadCompleteProperty);
                }
                catch
                {
                    return (bool)toolReadCompleteProperty.DefaultMetadata.DefaultValue;
                }

            }
            set
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new SendOrPostCallback(delegate
                {
                    SetValue(toolReadCompleteProperty, value);
                }), value);
            }
        }

        public bool toolReadActive
        {
            get
            {
                try
                {
                    return (bool)this.Dispatcher.Invoke(DispatcherPriority.DataBind, new DispatcherOperationCallback(delegate
                    {
                        return GetValue(toolReadActiveProperty);
                    }), toolReadActiveProperty);
                }
                catch
                {
                    return (bool)toolReadActiveProperty.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new SendOrPostCallback(delegate
                {
                    SetValue(toolReadActiveProperty, value);
                }), value);
            }
        }

        /// <summary>
        /// Defaults to "???". The setter of serialThreadState writes the connection name and a
        /// status resource into it, or an empty string.
        /// </summary>
        public static readonly DependencyProperty serialThreadStateTextProperty =
            DependencyProperty.Register("serialThreadStateText", typeof(String), typeof(Tool), new UIPropertyMetadata("???"));

        public String serialThreadStateText
        {
            get
            {
                try
                {
                    return (String)this.Dispatcher.Invoke(DispatcherPriority.DataBind, new DispatcherOperationCallback(delegate
                    {
                        return GetValue(serialThreadStateTextProperty);
                    }), serialThreadStateTextProperty);
                }
                catch
                {
                    return (String)serialThreadStateTextProperty.DefaultMetadata.DefaultValue;
                }

            }
            set
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new SendOrPostCallback(delegate
                {
                    SetValue(serialThreadStateTextProperty, value);
                }), value);
            }
        }

        /// <summary>
        /// Defaults to 100. Like the other wrappers, a set from a worker thread is queued rather
        /// than applied at once.
        /// </summary>
        public static readonly DependencyProperty serialThreadProgressProperty =
            DependencyProperty.Register("serialThreadProgress", typeof(Int32), typeof(Tool), new UIPropertyMetadata(100));

        public int serialThreadProgress
        {
            get
            {
                try
                {
                    return (Int32)this.Dispatcher.Invoke(DispatcherPriority.DataBind, new DispatcherOperationCallback(delegate
                    {
                        return GetValue(serialThreadProgressProperty);
                    }), serialThreadProgressProperty);
                }
                catch
                {
                    return (Int32)serialThreadProgressProperty.DefaultMetadata.DefaultValue;
                }

            }
            set
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new SendOrPostCallback(delegate
                {
                    SetValue(serialThreadProgressProperty, value);
                }), value);
            }
        }

        /// <summary>
        /// Defaults to false. Both directions go through the Dispatcher, the same as the other
        /// properties.
        /// </summary>
        public static readonly DependencyProperty serialThreadChangesToApplyProperty =
            DependencyProperty.Register("serialThreadChangesToApply", typeof(bool), typeof(Tool), new UIPropertyMetadata(false));

        public bool serialThreadChangesToApply
        {
            get
            {
                try
                {
                    return (bool)this.Dispatcher.Invoke(DispatcherPriority.DataBind, new DispatcherOperationCallback(delegate
                    {
                        return GetValue(serialThreadChangesToApplyProperty);
                    }), serialThreadChangesToApplyProperty);
                }
                catch
                {
                    return (bool)serialThreadChangesToApplyProperty.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new SendOrPostCallback(delegate
                {
                    SetValue(serialThreadChangesToApplyProperty, value);
                }), value);
            }
        }


        #endregion

        /// <summary>
        /// The getter always returns FAILURE, so only the setter has an effect: it turns the state
        /// into status text. For example, CONNECTED produces the connection name, ": ", then the
        /// MainFrame_Com_Status_1 resource. Any exception, such as a null connection or a missing
        /// resource, is swallowed, and the text keeps its previous value.
        /// </summary>
        public COM_THREAD_STATE serialThreadState
        {
            get
            {
                return COM_THREAD_STATE.FAILURE;
            }
            set
            {
                try
                {
                    switch (value)
                    {
                        case COM_THREAD_STATE.BUSY:
                            serialThreadStateText = connection.name + ": " + ((String)App.mainWindow.FindResource("MainFrame_Com_Status_0"));
                            break;
                        case COM_THREAD_STATE.CONNECTED:
                            serialThreadStateText = connection.name + ": " + ((String)App.mainWindow.FindResource("MainFrame_Com_Status_1"));
                            break;
                        case COM_THREAD_STATE.DISCONNECTED:

                            // DISCONNECTED and FAILURE both clear the text instead of showing a
                            // resource string.
                            serialThreadStateText = "";
                            break;
                        case COM_THREAD_STATE.FAILURE:

                            serialThreadStateText = "";
                            break;
                        default:
                            break;
                    }
                }
                catch
                {
                }
            }
        }

        #region Funktionen


        /// <summary>
        /// dataStructName must be the exact hash key, including any suffix (for example "CHART:3").
        /// A missing block never yields null here. The caller instead gets a fresh placeholder
        /// ToolNumberParameter named "???", so reads on a missing block return harmless values and
        /// writes are lost.
        /// </summary>
        public ToolParameter getParameter(string dataStructName, string parameterName)
        {
            DataStruct actual = (DataStruct)dataStructsHash[dataStructName];
            if (actual != null)
            {
                return actual.getGuiParameter(parameterName);
            }
            else
            {
                return new ToolNumberParameter("???", "0", "65535", "", "0", "0");
            }
        }

        /// <summary>
        /// The same look-up by struct group and parameter name as enums (IXLELIN.Setup): the
        /// member names are the struct and parameter names.
        /// </summary>
        public ToolParameter getParameter(GROUP group, Enum parameter)
        {
            return getParameter(group.ToString(), parameter.ToString());
        }

        /// <summary>
        /// For the parameter names that can't be enum members ("868MHZ", "RESERVE_055_08..15").
        /// </summary>
        public ToolParameter getParameter(GROUP group, string parameterName)
        {
            return getParameter(group.ToString(), parameterName);
        }

        /// <summary>
        /// A thread procedure whose argument must be a Tool. Every 500 ms it picks the diagnosis
        /// block for the tool type and resets it from SYNCRONIZED to UNKNOWN, adding one to
        /// estimateStructs. It does this only once toolReadComplete is true. An unknown type, a
        /// null connection or a bad cast ends the thread through the catch, which only logs.
        /// </summary>
        public static void AdjustUpdater(Object param)
        {
            System.Diagnostics.Trace.WriteLine("Thread AdjustUpdater gestartet");
            try
            {
                Tool tool = (Tool)param;

                // The loop stops as soon as adjustion is switched off, the tool is backed by a
                // FileConnection, or the com thread leaves RUN and READY. Each condition is
                // checked only once per 500 ms pass.
                while (tool.environment.adjustionIsActive
                && ((tool.connection.GetType() != typeof(FileConnection)) && ((tool.comThreadActive == THREAD_STATE.RUN) || tool.comThreadActive == THREAD_STATE.READY)))
                {


                    DataStruct actual = null;

                    // The first tool family shares the DIAGNOSIS block, NIET2 and RENRILOR use
                    // DIAGNOSE_PRIV, and MV3 uses TOOL_IS_VALUES_MV3. TCB, SHORTY and TC_SMALL
                    // fall to the default, which throws and ends the thread.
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
                            {
                                actual = (DataStruct)tool.dataStructsHash["DIAGNOSIS"];
                                break;
                            }
                        case TOOL_TYPE.NIET2:
                        case TOOL_TYPE.RENRILOR:
                            {
                                actual = (DataStruct)tool.dataStructsHash["DIAGNOSE_PRIV"];
                                break;
                            }
                        case TOOL_TYPE.MV3:
                            {
                                actual = (DataStruct)tool.dataStructsHash["TOOL_IS_VALUES_MV3"];
                                break;
                            }
                        default:
                            throw new Exception("Unbekanntes Werkzeug in Tool.AdjustUpdater(...)");
                    }
                    // If the block is not in the table yet, this pass does nothing and the loop
                    // tries again after the sleep.
                    if (actual != null)
                    {
                        // Resetting only a SYNCRONIZED block means a block already waiting
                        // (UNKNOWN or CHANGED) is not counted a second time in estimateStructs.
                        if (actual.state == STATE.SYNCRONIZED && tool.toolReadComplete)
                        {
                            actual.state = STATE.UNKNOWN;
                            tool.environment.estimateStructs++;
                        }
                    }
                    Thread.Sleep(500);
                }
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("AdjustUpdater hat eine Ausnahme verursacht");
            }

        }

        /// <summary>
        /// Same shape as AdjustUpdater for the DATE block, but with a one-second period. It has no
        /// FileConnection or toolReadComplete test. Before resetting, it raises PropertyChanged for
        /// "timeStamp" so anything bound to the block's time refreshes.
        /// </summary>
        public static void DateUpdater(Object param)
        {
            try
            {
                Tool tool = (Tool)param;

                while (tool.environment.readDateIsActive &&
                    ((tool.comThreadActive == THREAD_STATE.RUN) || tool.comThreadActive == THREAD_STATE.READY))
                {
                    DataStruct actual = (DataStruct)tool.dataStructsHash["DATE"];
                    if (actual != null)
                    {
                        if (actual.state == STATE.SYNCRONIZED)
                        {
                            actual.OnPropertyChanged(new PropertyChangedEventArgs("timeStamp"));
                            actual.state = STATE.UNKNOWN;
                            tool.environment.estimateStructs++;

                        }
                    }
                    Thread.Sleep(1000);
                }
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("DateUpdater hat eine Ausnahme verursacht");
            }

        }

        /// <summary>
        /// Resets STATE_TC every 500 ms while readDateIsActive holds. Unlike the other two
        /// updaters, it lowers completeStructs instead of raising estimateStructs, and it stops at
        /// zero.
        /// </summary>
        public static void StateUpdater(Object param)
        {
            try
            {
                Tool tool = (Tool)param;

                while (tool.environment.readDateIsActive &&
                    ((tool.comThreadActive == THREAD_STATE.RUN) || tool.comThreadActive == THREAD_STATE.READY))
                {
                    DataStruct actual = (DataStruct)tool.dataStructsHash["STATE_TC"];
                    if (actual != null)
                    {
                        if (actual.state == STATE.SYNCRONIZED)
                        {
                            actual.state = STATE.UNKNOWN;
                            if (tool.environment.completeStructs > 0)
                            {
                                tool.environment.completeStructs--;
                            }
                        }
                    }
                    Thread.Sleep(500);
                }
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("DateUpdater hat eine Ausnahme verursacht");
            }

        }

        /// <summary>
        /// The same pattern as StateUpdater applied to the EA_TC block, but driven by its own
        /// readEAsIsActive flag.
        /// </summary>
        public static void EAsUpdater(Object param)
        {
            try
            {
                Tool tool = (Tool)param;

                while (tool.environment.readEAsIsActive &&
                    ((tool.comThreadActive == THREAD_STATE.RUN) || tool.comThreadActive == THREAD_STATE.READY))
                {
                    DataStruct actual = (DataStruct)tool.dataStructsHash["EA_TC"];
                    if (actual != null)
                    {
                        if (actual.state == STATE.SYNCRONIZED)
                        {
                            actual.state = STATE.UNKNOWN;
                            if (tool.environment.completeStructs > 0)
                            {
                                tool.environment.completeStructs--;
                            }
                        }
                    }
                    Thread.Sleep(500);
                }
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("DateUpdater hat eine Ausnahme verursacht");
            }

        }

        /// <summary>
        /// Builds an independent Tool holding copies of the source's blocks under their rebuilt
        /// keys. The new Tool's Dispatcher belongs to the calling thread. The source's
        /// toolReadActive is set false at the start and toolReadComplete true at the end. If
        /// toolType is UNKNOWN, the throw skips that final step.
        /// </summary>
        public Object Clone()
        {
            Tool result = new Tool();
            result.environment.comment = "Copy ";
            result.toolSerienNumber = toolSerienNumber;
            result.toolType = toolType;
            // Cloning the array keeps the copy's firmware separate from the source's four slots.
            result.firmwareVersion = (int[])firmwareVersion.Clone();
            this.toolReadActive = false;



            // Holding SyncRoot for the whole copy keeps addNewStruct from adding to the table
            // while the foreach enumerates it, which would otherwise throw.
            lock (dataStructsHash.SyncRoot)
            {
                switch (toolType)
                {
                    case TOOL_TYPE.PROG3:
                    case TOOL_TYPE.TORQBEE:
                    case TOOL_TYPE.ACCUTOOL:
                    case TOOL_TYPE.PROG5:
                    case TOOL_TYPE.IXLELIN:
                    case TOOL_TYPE.TORQUEFOX2:
                    case TOOL_TYPE.OPTIBLIND:
                    case TOOL_TYPE.PANASONIC:
                        // For this family, VERSION and RW_SECTOR are never copied. Of the rest,
                        // only blocks in SYNCRONIZED or CHANGED state are copied, so blocks that
                        // were never read stay out of the clone.
                        foreach (DictionaryEntry o in dataStructsHash)
                        {
                            try
                            {
                                if ((((DataStruct)o.Value).dataStructName != "VERSION") & (((DataStruct)o.Value).dataStructName != "RW_SECTOR" ))
                                {
                                    if (((DataStruct)o.Value).state == STATE.SYNCRONIZED || ((DataStruct)o.Value).state == STATE.CHANGED)
                                    {
                                        if (((DataStruct)o.Value).dataStructName == "TOOLSETUP")
                                        {
                                            System.Diagnostics.Trace.Write("hier");
                                        }

                                        // The copy is a DataStruct.Clone of the source block, and
                                        // its key is rebuilt from the copy's own program and step
                                        // parameters rather than taken from the source key.
                                        DataStruct k = (DataStruct)((DataStruct)o.Value).Clone();

                                        // If reading OPT_PROG_NUMBER or OPT_STEP_NUMBER throws
                                        // here, the outer catch logs it and this block is left out
                                        // of the clone.
                                        System.Diagnostics.Trace.WriteLine("Daten-Struktur clonen: " + k.dataStructName + ":" + k.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" + k.getGuiParameter("OPT_STEP_NUMBER").textValue);
                                        try
                                        {
                                            switch (k.dataStructName)
                                            {
                                                case "CHART":
                                                case "BARCODE":
                                                case "PROGFLOW":
                                                case "CHAIN":
                                                case "GRAPH":
                                                case "CHARTPROG":
                                                case "CURTAB":
                                                case "CURTAB_TEXT":
                                                    // Only the source key decides whether "GRAPH_" is
                                                    // kept. A source key "GRAPH_CHART:3" becomes
                                                    // "GRAPH_CHART:3" again, while "CHART:3" stays as it
                                                    // is. A key shorter than six characters makes
                                                    // Substring throw, and the inner catch then drops
                                                    // the block.
                                                    if (o.Key.ToString().Substring(0, 6) == "GRAPH_")
                                                    {
                                                        result.dataStructsHash.Add("GRAPH_" + k.dataStructName + ":" + k.getGuiParameter("OPT_PROG_NUMBER").textValue, k);
                                                    }
                                                    else
                                                    {
                                                        result.dataStructsHash.Add(k.dataStructName + ":" + k.getGuiParameter("OPT_PROG_NUMBER").textValue, k);
                                                    }
                                                    break;
                                                case "CHARTSTEP":
                                                case "PROGSTEP":
                                                    if (o.Key.ToString().Substring(0, 6) == "GRAPH_")
                                                    {
                                                        result.dataStructsHash.Add("GRAPH_" + k.dataStructName + ":" + k.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" + k.getGuiParameter("OPT_STEP_NUMBER").textValue, k);
                                                    }
                                                    else
                                                    {
                                                        // Program and step together form the key. For
                                                        // example, a PROGSTEP with OPT_PROG_NUMBER 3 and
                                                        // OPT_STEP_NUMBER 5 becomes "PROGSTEP:3:5".
                                                        result.dataStructsHash.Add(k.dataStructName + ":" + k.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" + k.getGuiParameter("OPT_STEP_NUMBER").textValue, k);
                                                    }
                                                    break;
                                                default:
                                                    // Hashtable.Add throws on a duplicate key. If two
                                                    // source blocks produce the same key, the first one
                                                    // added stays and the second is dropped by the inner
                                                    // catch.
                                                    result.dataStructsHash.Add(k.dataStructName, k);
                                                    break;
                                            }
                                        }
                                        catch
                                        {
                                            System.Diagnostics.Trace.WriteLine("Fehler in der Funktion Tool.Clone() *");
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                System.Diagnostics.Trace.WriteLine("Fehler in der Funktion Tool.Clone() " + ex.ToString());
                            }
                        }
                        // The lists are rebuilt from the clone's own bit fields, eight fields in
                        // order from index 0 to 7. This needs PROGRECORD, SCANRECORD and
                        // CHAINRECORD to have been copied above. Otherwise getParameter hands back
                        // its placeholder where a bit field is expected, and the cast happens
                        // outside every inner catch.
                        result.program_record.Clear();
                        result.barcode_record.Clear();
                        result.chain_record.Clear();
                        for (int nr = 0; nr < 8; nr++)
                        {
                            foreach (ToolBitParameter bit in ((ToolBitFieldParameter)result.getParameter("PROGRECORD", "PROGRAMS_" + nr.ToString())).bits)
                            {
                                result.program_record.Add(bit);
                            }
                            foreach (ToolBitParameter bit in ((ToolBitFieldParameter)result.getParameter("SCANRECORD", "BARCODES_" + nr.ToString())).bits)
                            {
                                result.barcode_record.Add(bit);
                            }
                            foreach (ToolBitParameter bit in ((ToolBitFieldParameter)result.getParameter("CHAINRECORD", "CHAINS_" + nr.ToString())).bits)
                            {
                                result.chain_record.Add(bit);
                            }
                        }
                        break;
                    
                    // For NIET2 and RENRILOR, only VERSION is skipped, and blocks are copied
                    // whatever their state.
                    case TOOL_TYPE.NIET2:
                    case TOOL_TYPE.RENRILOR:
                        foreach (DictionaryEntry o in dataStructsHash)
                        {
                            try
                            {
                                if (((DataStruct)o.Value).dataStructName != "VERSION")
                                {
                                    DataStruct k = (DataStruct)o.Value;
                                    System.Diagnostics.Trace.WriteLine("Daten-Struktur clonen: " + k.dataStructName + ":" + k.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" + k.getGuiParameter("OPT_STEP_NUMBER").textValue);

                                    DataStruct actualStruct = (DataStruct)((DataStruct)o.Value).Clone();
                                    try
                                    {
                                        switch (actualStruct.dataStructName)
                                        {
                                            case "CURRENT_DATA_PRIV":
                                            case "PROGRAM_SELECT_PRIV":
                                            case "MEASURE_DATA_PRIV":
                                            case "BARCODE_MASK_PRIV":
                                            case "BARCODE_PRIV":
                                            case "WINDOWB_PRIV":
                                            case "GRAPH_PRIV":
                                                // These keys take the program suffix only. For
                                                // example, "GRAPH_PRIV" with program 2 becomes
                                                // "GRAPH_PRIV:2".
                                                result.dataStructsHash.Add(actualStruct.dataStructName + ":" + actualStruct.getGuiParameter("OPT_PROG_NUMBER").textValue, actualStruct);
                                                break;
                                            case "WINDOWA_PRIV":
                                            case "PROGRAM_STEP_PRIV":
                                                result.dataStructsHash.Add(actualStruct.dataStructName + ":" + actualStruct.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" + actualStruct.getGuiParameter("OPT_STEP_NUMBER").textValue, actualStruct);
                                                break;
                                            default:
                                                result.dataStructsHash.Add(actualStruct.dataStructName, actualStruct);
                                                break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        System.Diagnostics.Trace.WriteLine("Fehler in der Funktion Tool.Clone() " + ex);
                                    }

                                }
                            }
                            catch
                            {
                                System.Diagnostics.Trace.WriteLine("Fehler in der Funktion Tool.Clone()");
                            }
                        }
                        result.program_record.Clear();
                        result.barcode_record.Clear();
                        result.chain_record.Clear();
                        // Only the program record comes from the tool here. Barcode and chain
                        // records are synthetic because no SCANRECORD or CHAINRECORD is read for
                        // this family.
                        for (int nr = 0; nr < 8; nr++)
                        {
                            foreach (ToolBitParameter bit in ((ToolBitFieldParameter)result.getParameter("PROGRECORD", "PROGRAMS_" + nr.ToString())).bits)
                            {
                                result.program_record.Add(bit);
                            }
                        }
                        // Creates 100 barcode bits with no owning block, all starting from the
                        // constructor values.
                        for (int n = 0; n < 100; n++)
                        {
                            result.barcode_record.Add(new ToolBitParameter(null, "BARCODE_BIT", "1", "0", null));
                        }
                        // One loop does two things. It sets barcodes 0 to 9 to 1 and creates ten
                        // chain bits. Afterwards only chain 0 is set to 1, so the clone ends with
                        // 100 barcode bits (the first ten on) and ten chain bits (the first on).
                        for (int n = 0; n < 10; n++)
                        {
                            result.barcode_record[n].numberValue = 1;
                            result.chain_record.Add(new ToolBitParameter(null, "CHAIN_BIT", "1", "0", null));
                        }
                        result.chain_record[0].numberValue = 1;
                        break;
                // MV3 copies every block except VERSION and gives GRAPH_MV3, POD_TAB_MV3,
                // LUTVOLT_VALUES_MV3 and TABLI_MV3 suffixed keys. No records are rebuilt, so the
                // three lists stay empty.
                case TOOL_TYPE.MV3:
                        foreach (DictionaryEntry o in dataStructsHash)
                        {
                            try
                            {
                                if (((DataStruct)o.Value).dataStructName != "VERSION")
                                {
                                    if (((DataStruct)o.Value).dataStructName == "GRAPH_MV3")
                                    {
                                        System.Diagnostics.Trace.WriteLine("aaa");

                                    }
                                    DataStruct k = (DataStruct)o.Value;
                                    System.Diagnostics.Trace.WriteLine("Daten-Struktur clonen: " + k.dataStructName + ":" + k.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" + k.getGuiParameter("OPT_STEP_NUMBER").textValue);

                                    DataStruct actualStruct = (DataStruct)((DataStruct)o.Value).Clone();
                                    try
                                    {
                                        switch (actualStruct.dataStructName)
                                        {
                                            case "GRAPH_MV3":
                                            case "POD_TAB_MV3":
                                            case "LUTVOLT_VALUES_MV3":
                                                result.dataStructsHash.Add(actualStruct.dataStructName + ":" + actualStruct.getGuiParameter("OPT_PROG_NUMBER").textValue, actualStruct);
                                                break;
                                            case "TABLI_MV3":
                                                result.dataStructsHash.Add(actualStruct.dataStructName + ":" + actualStruct.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" + actualStruct.getGuiParameter("OPT_STEP_NUMBER").textValue, actualStruct);
                                                break;
                                            default:
                                                result.dataStructsHash.Add(actualStruct.dataStructName, actualStruct);
                                                break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        System.Diagnostics.Trace.WriteLine("Fehler in der Funktion Tool.Clone() " + ex);
                                    }

                                }
                            }
                            catch
                            {
                                System.Diagnostics.Trace.WriteLine("Fehler in der Funktion Tool.Clone()");
                            }
                        }
                        break;
                // TCB, SHORTY and TC_SMALL copy every block except VERSION under its bare name. A
                // second block with the same name is dropped by Hashtable.Add throwing into the
                // inner catch.
                case TOOL_TYPE.TCB:
                        foreach (DictionaryEntry o in dataStructsHash)
                        {
                            try
                            {
                                if (((DataStruct)o.Value).dataStructName != "VERSION")
                                {
                                    DataStruct k = (DataStruct)o.Value;
                                    System.Diagnostics.Trace.WriteLine("Daten-Struktur clonen: " + k.dataStructName + ":" + k.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" + k.getGuiParameter("OPT_STEP_NUMBER").textValue);

                                    DataStruct actualStruct = (DataStruct)((DataStruct)o.Value).Clone();
                                    try
                                    {
                                        switch (actualStruct.dataStructName)
                                        {
                                            default:
                                                result.dataStructsHash.Add(actualStruct.dataStructName, actualStruct);
                                                break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        System.Diagnostics.Trace.WriteLine("Fehler in der Funktion Tool.Clone() " + ex);
                                    }

                                }
                            }
                            catch
                            {
                                System.Diagnostics.Trace.WriteLine("Fehler in der Funktion Tool.Clone()");
                            }
                        }
                        break;
                    case TOOL_TYPE.SHORTY:
                        foreach (DictionaryEntry o in dataStructsHash)
                        {
                            try
                            {
                                if (((DataStruct)o.Value).dataStructName != "VERSION")
                                {
                                    DataStruct k = (DataStruct)o.Value;
                                    System.Diagnostics.Trace.WriteLine("Daten-Struktur clonen: " + k.dataStructName + ":" + k.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" + k.getGuiParameter("OPT_STEP_NUMBER").textValue);

                                    DataStruct actualStruct = (DataStruct)((DataStruct)o.Value).Clone();
                                    try
                                    {
                                        switch (actualStruct.dataStructName)
                                        {
                                            default:
                                                result.dataStructsHash.Add(actualStruct.dataStructName, actualStruct);
                                                break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        System.Diagnostics.Trace.WriteLine("Fehler in der Funktion Tool.Clone() " + ex);
                                    }

                                }
                            }
                            catch
                            {
                                System.Diagnostics.Trace.WriteLine("Fehler in der Funktion Tool.Clone()");
                            }
                        }
                        break;
                    case TOOL_TYPE.TC_SMALL:
                        foreach (DictionaryEntry o in dataStructsHash)
                        {
                            try
                            {
                                if (((DataStruct)o.Value).dataStructName != "VERSION")
                                {
                                    DataStruct k = (DataStruct)o.Value;
                                    System.Diagnostics.Trace.WriteLine("Daten-Struktur clonen: " + k.dataStructName + ":" + k.getGuiParameter("OPT_PROG_NUMBER").textValue + ":" + k.getGuiParameter("OPT_STEP_NUMBER").textValue);

                                    DataStruct actualStruct = (DataStruct)((DataStruct)o.Value).Clone();
                                    try
                                    {
                                        switch (actualStruct.dataStructName)
                                        {
                                            default:
                                                result.dataStructsHash.Add(actualStruct.dataStructName, actualStruct);
                                                break;
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        System.Diagnostics.Trace.WriteLine("Fehler in der Funktion Tool.Clone() " + ex);
                                    }

                                }
                            }
                            catch
                            {
                                System.Diagnostics.Trace.WriteLine("Fehler in der Funktion Tool.Clone()");
                            }
                        }
                        break;
                    // Reached only for UNKNOWN. The throw leaves the lock and skips setting
                    // toolReadComplete, while the source's toolReadActive has already been set
                    // false.
                    default:
                        throw new Exception("Unbekanntes Werkzeug in Tool.Clone(...)");
                }
            }
            // This is set on the source, not on the clone, and only after every block has been
            // copied.
            this.toolReadComplete = true;
            return result;
        }


        /// <summary>
        /// vergleicht die Versionen im aktuellen Toll mit der übergebenen Version
        /// </summary>
        /// <param name="fwVersion">übergebene Version</param>
        /// <returns>-1/1 wenn im aktuellen Tool eine höhere Version vorhanden ist</returns>
        public int compareFWVersion(int[] fwVersion)
        {
            // Parts are compared from the left, and only the parts both arrays share are compared.
            // For example, tool {2,2,5,30} against V2_2_5_31 {2,2,5,31} returns -1 at the last
            // part, because the argument is higher. {2,2} against {2,2,5,31} returns 0 because the
            // shared parts are equal. A result of 0 or more means the tool is at least the given
            // version.
            for (int i = 0; (i < firmwareVersion.Length) && (i < fwVersion.Length); i++)
            {
                if (fwVersion[i] > firmwareVersion[i])
                {
                    return -1;
                }
                if (fwVersion[i] < firmwareVersion[i])
                {
                    return 1;
                }
            }
            return 0;
        }
        /// <summary>
        /// Hinzufügen einer neuen Datenstruktur
        /// </summary>
        public void addNewStruct(String name, DataStruct parent = null)
        {
            // The lock keeps the check-then-add atomic against Clone's enumeration and against
            // other callers of this method.
            lock (dataStructsHash.SyncRoot)
            {
                DataStruct toStruct = (DataStruct)dataStructsHash[name];
                // An existing block under the same name is kept and only logged, so repeat calls
                // never throw on Hashtable.Add.
                if (toStruct == null)
                {
                    toStruct = new DataStruct(name, parent);
                    dataStructsHash.Add(name, toStruct);
                }
                else
                {
                    System.Diagnostics.Trace.WriteLine("Struktur bereits vorhanden: " + name);
                }
                // The parent is assigned in both branches, so calling again with a different
                // parent, or with null, replaces the parent of an existing block.
                toStruct.parent = parent;
            }
        }

        /// <summary>
        /// Empties the three records, lets every block clean itself up, and clears the table and
        /// queue. It also drops the references to the connection and com thread without calling
        /// close or stopping the thread here. searchTools calls it only after waiting for the com
        /// thread to reach TERMINATED or aborting it.
        /// </summary>
        public void cleanUp()
        {
            this.program_record.Clear();
            this.barcode_record.Clear();
            this.chain_record.Clear();
            foreach (DictionaryEntry o in dataStructsHash)
            {
                ((DataStruct)o.Value).cleanUp();
            }
            this.dataStructsHash.Clear();


            this.connection = null;
            this.comThread = null;
            this.controlMessages.Clear();

        }




        #endregion

        #region ComThread-Parameter

        /// <summary>
        /// Holds one of the Connection kinds seen here (SerialPortConnection, NetworkConnection,
        /// ETCConnection or FileConnection). Its name also serves as the text in status messages.
        /// </summary>
        public Connection connection
        {
            get;
            set;
        }

        /// <summary>
        /// searchTools calls Abort on this when the com thread fails to reach TERMINATED within
        /// about five seconds.
        /// </summary>
        public Thread comThread
        {
            get;
            set;
        }

        /// <summary>
        /// A plain property with no Dispatcher involved, polled by the updater loops and the search
        /// loops from their own threads. searchTools asks a running thread to stop by setting
        /// SUSPENDED, then waits for TERMINATED. The loops here treat only RUN and READY as still
        /// running.
        /// </summary>
        public THREAD_STATE comThreadActive
        {
            get;
            set;
        }

        /// <summary>
        /// Not set by the constructor, so it starts at the enum's default value.
        /// </summary>
        public THREAD_STATE lockThreadActive
        {
            get;
            set;
        }

        public THREAD_STATE adjustThreadActive
        {
            get;
            set;
        }

        public THREAD_STATE chartUpdateThreadActive
        {
            get;
            set;
        }

        /// <summary>
        /// Starts false and is not read in this class.
        /// </summary>
        public bool readOutQuick
        {
            get;
            set;
        }

        /// <summary>
        /// Created empty in the constructor and cleared by cleanUp. No lock guards it in the code
        /// shown.
        /// </summary>
        public Queue<DataStruct> controlMessages
        {
            get;
            set;
        }

        #endregion


        /// <summary>
        /// Runs the whole search on the calling thread and blocks it. It first stops and discards
        /// App.ccurrentTool, then rebuilds mainFrame.connections from reachable network hosts,
        /// serial ports and ETC boxes. Next it starts a ComThread for each open connection and
        /// polls every 500 ms until each still-running tool reports a SYNCRONIZED VERSION. Any
        /// exception outside the inner guards returns an empty list.
        /// </summary>
        public static List<Tool> searchTools(MainFrame mainFrame)
        {
            List<Tool> ts = new List<Tool>();
            List<Tool> tss = new List<Tool>();
            List<Connection> cons = new List<Connection>();
            try
            {
                Tool t = App.ccurrentTool;
                if ((t != null) && (t.connection != null))
                {
                    // An ETC tool is released by queuing the main frame's unlock handler on the
                    // GUI thread. Any other tool is moved from RUN to SUSPENDED under a lock on
                    // the Tool, so two searches do not both flip it.
                    if (t.connection.GetType() == typeof(ETCConnection))
                    {
                        App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action(delegate {
                            App.mainFrame.UnLockButton_Click(null, null);
                        }));
                    }
                    else
                    {
                        lock (t)
                        {
                            if (t.comThreadActive == THREAD_STATE.RUN)
                            {
                                t.comThreadActive = THREAD_STATE.SUSPENDED;
                            }
                        }
                    }
                    // 50 tries of 100 ms give the com thread about five seconds to reach
                    // TERMINATED before Abort is tried. If Abort throws, as it does on runtimes
                    // without thread abort, the wait is given up the same way.
                    int timeout = 50;
                    while (t.comThreadActive != THREAD_STATE.TERMINATED)
                    {
                        if (timeout == 0)
                        {
                            try
                            {
                                t.comThread.Abort();
                                break;
                            }
                            catch
                            {
                                break;
                            }
                        }
                        else
                        {
                            timeout--;
                        }
                        Thread.Sleep(100);
                    }

                    // Any exception in this block, such as a null comThread, is swallowed by the
                    // empty catch, so the search continues even when the old tool could not be
                    // shut down cleanly.
                    App.ccurrentTool.cleanUp();
                    App.ccurrentTool = null;
                }
            }
            catch
            {
            }
            try
            {
                // The serial port names are read once here. A port added later in the search is
                // not seen until the next search.
                String[] strs = SerialPort.GetPortNames();

                // Only NetworkConnections survive from the old list, and only those whose host
                // answers a 1000 ms ping and open again. The host is the part of the name before
                // the first ':' (for example "host:8000" gives "host"). Serial and ETC connections
                // from the old list are simply dropped.
                foreach (Connection con in mainFrame.connections)
                {
                    if (con.GetType() == typeof(NetworkConnection))
                    {
                        try
                        {
                            Ping ping = new Ping();
                            IPAddress ipAdress = IPAddress.Parse(con.name.Split(':')[0]);

                            if (ping.Send(ipAdress, 1000).Status != IPStatus.Success)
                            {
                                con.close();
                            }
                            else if (con.open())
                            {
                                cons.Add(con);
                            }
                        }
                        catch
                        {
                            con.close();
                        }
                    }
                }

                mainFrame.connections = cons;

                // A new SerialPortConnection is tried for every port name. Ports that fail to open
                // are not added.
                foreach (String s in strs)
                {
                    Connection con = new SerialPortConnection(s);
                    if (con.open())
                    {
                        mainFrame.connections.Add(con);
                    }
                }

                // A helper Tool with box number 0 and an ETC_LIST block lists the ETC boxes. Once
                // ETC_LIST is SYNCRONIZED, every ETC_BOX block in its table becomes a wrapped
                // ETCConnection named "facilityType:facilityName:Box n", carrying its serial and
                // tool type. The loop only ends when the helper's com thread leaves RUN and READY.
                if (App.etcClient != null && App.etcClient.Connected)
                {
                    Tool tools = new Tool();
                    tools.connection = new ETCConnection(App.etcClient, 0);
                    tools.connection.name = "ETC";
                    tools.connection.open();
                    tools.dataStructsHash.Add("ETC_LIST", new DataStruct("ETC_LIST", null));
                    ((ETCConnection)tools.connection).wrapped = false;
                    ThreadPool.QueueUserWorkItem(ComThread.ComThreadStart, new ThreadingHelper("", tools, null));

                    while ((tools.comThreadActive == THREAD_STATE.RUN) || tools.comThreadActive == THREAD_STATE.READY)
                    {
                        if (((DataStruct)tools.dataStructsHash["ETC_LIST"]).state == STATE.SYNCRONIZED)
                        {
                            foreach (DictionaryEntry dataStruct in tools.dataStructsHash)
                            {
                                DataStruct d = (DataStruct)dataStruct.Value;

                                if (d.dataStructName == "ETC_BOX")
                                {
                                    ETCConnection etcCon = new ETCConnection(App.etcClient, d.getGuiParameter("BOX_NUMBER").numberValue);
                                    etcCon.open();
                                    etcCon.name = tools.getParameter("ETC_LIST", "FACILITY_TYPE").textValue + ":" + tools.getParameter("ETC_LIST", "FACILITY_NAME").textValue + ":Box " + d.getGuiParameter("BOX_NUMBER").numberValue;
                                    etcCon.wrapped = true;
                                    etcCon.serialNumber = d.getGuiParameter("TOOL_SN").textValue;
                                    etcCon.conToolType = d.getGuiParameter("TOOL_TYPE").textValue;
                                    mainFrame.connections.Add(etcCon);
                                }
                            }
                            // SUSPENDED is neither RUN nor READY, so the polling loop ends on its
                            // next check, and the helper's com thread is left to react to that
                            // state itself.
                            tools.comThreadActive = THREAD_STATE.SUSPENDED;
                        }
                        Thread.Sleep(100);
                    }
                }

                // Every connection gets a new Tool whose table holds just a VERSION block, with
                // estimateStructs at 1. Tools whose connection is not open are discarded and get
                // no thread.
                foreach (Connection con in mainFrame.connections)
                {
                    Tool tools = new Tool();
                    tools.connection = con;
                    if (tools.connection.isOpen)
                    {
                        ts.Add(tools);
                        DataStruct dataStruct = new DataStruct("VERSION", null);
                        tools.dataStructsHash.Add("VERSION", dataStruct);
                        tools.environment.estimateStructs++;

                        // ETC tools are not asked for their VERSION. The block is filled locally
                        // from the box's tool type, the fixed ETCVersion and the box serial, and
                        // is marked SYNCRONIZED with completeStructs at 1. Their com thread is
                        // still started below.
                        if (tools.connection.GetType() == typeof(ETCConnection))
                        {
                            DataStruct ds = (DataStruct)tools.dataStructsHash["VERSION"];
                            ds.getGuiParameter("TOOL_NAME").textValue = tools.connection.conToolType;
                            ds.getGuiParameter("FW_VERSION").textValue = String.Join(".", tools.ETCVersion);
                            tools.toolSerienNumber = ((ETCConnection)tools.connection).serialNumber;
                            ds.state = STATE.SYNCRONIZED;
                            tools.environment.completeStructs++;
                        }
                        ThreadPool.QueueUserWorkItem(ComThread.ComThreadStart, new ThreadingHelper("", tools, null));
                    }
                }

                // Each pass breaks at the first running tool whose VERSION is not yet synced, and
                // retries after 500 ms. The loop ends only after a pass in which every tool still
                // in RUN or READY has a synced VERSION. A tool whose thread has already stopped is
                // skipped and never added. Synced tools are parsed again on every pass, and the
                // IndexOf check keeps them from being added twice.
                bool noReady = true;
                while (noReady)
                {
                    noReady = false;
                    foreach (Tool t in ts)
                    {
                        if ((t.comThreadActive == THREAD_STATE.RUN) || t.comThreadActive == THREAD_STATE.READY)
                        {
                            noReady = true;
                            if (((DataStruct)t.dataStructsHash["VERSION"]).state != STATE.SYNCRONIZED)
                            {
                                break;
                            }
                            noReady = false;
                            DataStruct ds = (DataStruct)t.dataStructsHash["VERSION"];

                            // An unknown tool name throws here and, in this method, turns the
                            // whole result into an empty list.
                            t.stringToolType = ds.getGuiParameter("TOOL_NAME").textValue;
                            t.connection.conToolType = ds.getGuiParameter("TOOL_NAME").textValue;
                            String[] values = ds.getGuiParameter("FW_VERSION").textValue.Split('.');
                            byte i = 0;
                            foreach (String v in values)
                            {
                                int fwValue = 0;
                                if (Int32.TryParse(v, out fwValue))
                                {
                                    t.firmwareVersion[i] = fwValue;
                                }
                                i++;
                            }

                            if (tss.IndexOf(t) == -1)
                            {
                                tss.Add(t);
                            }
                        }
                    }
                    Thread.Sleep(500);
                }
                return tss;
            }
            catch
            {
                System.Diagnostics.Trace.WriteLine("searchTools hat eine Ausnahme verursacht");
            }
            // Reached only after an exception. Tools whose com threads were already started are
            // not stopped here.
            tss.Clear();
            return tss;
        }

        /// <summary>
        /// Thread version of searchTools that reports to the main frame. The main frame stays
        /// disabled while it runs. Afterwards the result goes to mainFrame.foundTools, the frame
        /// is enabled again, and Button_ToolRead2 is queued on the GUI thread.
        /// </summary>
        public static void searchToolsThread(object param)
        {
           
            ((ThreadingHelper)param).addLog("gestartet");
                // The search runs on this worker thread while the main frame is disabled. The
                // BeginInvoke only queues the disable, so it takes effect once the GUI thread gets
                // to it.
                MainFrame mainFrame = App.mainFrame;

                App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action (delegate {
                    App.mainFrame.IsEnabled = false;

                }));

                // Set when the configured tool network address is already among the reopened
                // network connections, so no second TCP connection is made to it below.
                bool toolNetworkConnected = false;

                // foundTools is replaced at the start, so readers see an empty list during the
                // search.
                mainFrame.foundTools = new List<Tool>();

                List<Tool> ts = new List<Tool>();

                List<Tool> tss = new List<Tool>();
                List<Connection> cons = new List<Connection>();
                try
                {
                    try
                    {
                        Tool t = App.ccurrentTool;
                        if ((t != null) && (t.connection != null))
                        {
                            if (t.connection.GetType() == typeof(ETCConnection))
                            {

                                App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action (delegate {
                                    App.mainFrame.UnLockButton_Click(null, null);

                                }));

                            }
                            else
                            {

                                lock (t)
                                {
                                    if (t.comThreadActive == THREAD_STATE.RUN)
                                    {
                                        t.comThreadActive = THREAD_STATE.SUSPENDED;
                                    }
                                }
                            }
                            int timeout = 50;
                            while (t.comThreadActive != THREAD_STATE.TERMINATED)
                            {
                                if (timeout == 0)
                                {
                                    try
                                    {
                                        t.comThread.Abort();
                                        break;
                                    }
                                    catch
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    timeout--;
                                }
                                Thread.Sleep(100);
                            }

                            App.ccurrentTool.cleanUp();
                            App.ccurrentTool = null;
                        }
                    }
                    catch
                    {
                    }
                    String[] strs = SerialPort.GetPortNames();


                    foreach (Connection con in mainFrame.connections)
                    {
                        if (con.GetType() == typeof(NetworkConnection))
                        {
                            try
                            {
                                Ping ping = new Ping();
                                IPAddress ipAdress = IPAddress.Parse(con.name.Split(':')[0]);

                                if (ping.Send(ipAdress, 1000).Status != IPStatus.Success)
                                {
                                    con.close();
                                }
                                else
                                {
                                    if (con.open())
                                    {
                                        cons.Add(con);

                                        // The match is an exact string compare between the
                                        // connection name and the configured address plus ":8000".
                                        if (con.name == App.configurationEtc.toolNetworkIPAddress + ":8000")
                                        {
                                            toolNetworkConnected = true;
                                        }
                                    }
                                }
                            }
                            catch
                            {
                                con.close();
                            }
                        }
                    }

                    mainFrame.connections = cons;

                    try
                    {
                        // If the configured tool network address answers a ping, a new TCP
                        // connection to port 8000 is opened and added. Connect blocks this thread
                        // until it succeeds or fails, and any failure is swallowed, so the search
                        // goes on without it.
                        if (!toolNetworkConnected)
                        {
                            Ping ping = new Ping();
                            IPAddress ipAdress = App.configurationEtc.toolNetworkIPAddress;

                            if (ping.Send(ipAdress, 1000).Status == IPStatus.Success)
                            {
                                IPEndPoint iPEndPoint = new IPEndPoint(ipAdress, 8000);
                                TcpClient client = new TcpClient();

                                client.Connect(iPEndPoint);

                                NetworkConnection connection = new NetworkConnection(client);
                                connection.open();

                                mainFrame.connections.Add(connection);
                            }
                        }
                    }
                    catch(Exception)
                    { 
                    }
                    foreach (String s in strs)
                    {
                        Connection con = new SerialPortConnection(s);
                        if (con.open())
                        {
                            mainFrame.connections.Add(con);

                        }
                    }

                    if (App.etcClient != null)
                    {
                        if (App.etcClient.Connected)
                        {

                            // Tools are created through the main frame's Dispatcher so that their
                            // dependency property accessors marshal to the GUI thread. This Invoke
                            // blocks the worker until the GUI thread has built the Tool.
                            Tool tools = (Tool) App.mainFrame.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<Tool>(delegate() {
                                    return new Tool();

                                    }));
                            tools.connection = new ETCConnection(App.etcClient, 0);
                            tools.connection.name = "ETC";
                            tools.connection.open();
                            tools.dataStructsHash.Add("ETC_LIST", new DataStruct("ETC_LIST", null));
                            ((ETCConnection)tools.connection).wrapped = false;
                            ThreadPool.QueueUserWorkItem(ComThread.ComThreadStart, new ThreadingHelper("", tools, null));

                            while ((tools.comThreadActive == THREAD_STATE.RUN) || tools.comThreadActive == THREAD_STATE.READY)
                            {
                                if (((DataStruct)tools.dataStructsHash["ETC_LIST"]).state == STATE.SYNCRONIZED)
                                {

                                    foreach (DictionaryEntry dataStruct in tools.dataStructsHash)
                                    {
                                        DataStruct d = (DataStruct)dataStruct.Value;

                                        if (d.dataStructName == "ETC_BOX")
                                        {
                                            ETCConnection etcCon = new ETCConnection(App.etcClient, d.getGuiParameter("BOX_NUMBER").numberValue);
                                            etcCon.open();
                                            etcCon.name = tools.getParameter("ETC_LIST", "FACILITY_TYPE").textValue + ":" + tools.getParameter("ETC_LIST", "FACILITY_NAME").textValue + ":Box " + d.getGuiParameter("BOX_NUMBER").numberValue;
                                            etcCon.wrapped = true;
                                            etcCon.serialNumber = d.getGuiParameter("TOOL_SN").textValue;
                                            etcCon.conToolType = d.getGuiParameter("TOOL_TYPE").textValue;
                                            mainFrame.connections.Add(etcCon);
                                        }
                                    }
                                    tools.comThreadActive = THREAD_STATE.SUSPENDED;
                                }
                                Thread.Sleep(100);
                            }

                        }
                    }
                    foreach (Connection con in mainFrame.connections)
                    {
                        // Same as above for every connection. A Tool is built on the GUI thread
                        // even when its connection then turns out not to be open and it is
                        // discarded.
                        Tool tools = (Tool)App.mainFrame.Dispatcher.Invoke(DispatcherPriority.DataBind, new Func<Tool>(delegate()
                                {
                                    return new Tool();

                    }));
                        tools.connection = con;
                        if (tools.connection.isOpen)
                        {
                            ts.Add(tools);
                            DataStruct dataStruct = new DataStruct("VERSION", null);
                            tools.dataStructsHash.Add("VERSION", dataStruct);
                            tools.environment.estimateStructs++;



                            if (tools.connection.GetType() == typeof(ETCConnection))
                            {
                                DataStruct ds = (DataStruct)tools.dataStructsHash["VERSION"];
                                ds.getGuiParameter("TOOL_NAME").textValue = tools.connection.conToolType;
                                ds.getGuiParameter("FW_VERSION").textValue = String.Join(".", tools.ETCVersion);
                                tools.toolSerienNumber = ((ETCConnection)tools.connection).serialNumber;
                                ds.state = STATE.SYNCRONIZED;
                                tools.environment.completeStructs++;
                            }
                            ThreadPool.QueueUserWorkItem(ComThread.ComThreadStart, new ThreadingHelper("", tools, null));

                        }

                    }
                    bool noReady = true;
                    while (noReady)
                    {
                        noReady = false;
                        foreach (Tool t in ts)
                        {
                            if ((t.comThreadActive == THREAD_STATE.RUN) || t.comThreadActive == THREAD_STATE.READY)
                            {
                                noReady = true;
                                if (((DataStruct)t.dataStructsHash["VERSION"]).state != STATE.SYNCRONIZED)
                                {
                                    break;
                                }
                                noReady = false;
                                DataStruct ds = (DataStruct)t.dataStructsHash["VERSION"];

                                // Unlike searchTools, a tool whose name or version cannot be
                                // parsed only has its connection closed and stays out of the
                                // result, while the other tools still count.
                                try
                                {
                                    t.stringToolType = ds.getGuiParameter("TOOL_NAME").textValue;
                                    t.connection.conToolType = ds.getGuiParameter("TOOL_NAME").textValue;
                                    String[] values = ds.getGuiParameter("FW_VERSION").textValue.Split('.');
                                    byte i = 0;
                                    foreach (String v in values)
                                    {
                                        int fwValue = 0;
                                        if (Int32.TryParse(v, out fwValue))
                                        {
                                            t.firmwareVersion[i] = fwValue;
                                        }
                                        i++;
                                    }
                                    
                                    if (tss.IndexOf(t) == -1)
                                        {
                                            tss.Add(t);

                                        }
                                }
                                catch
                                {
                                    t.connection.close();

                                }

                            }
                        }
                        Thread.Sleep(500);
                    }

                }

                catch (Exception)
                {
                    System.Diagnostics.Trace.WriteLine("searchTools hat eine Ausnahme verursacht");
                    tss.Clear();
                }

                // foundTools is written from this worker thread. Both items after it are queued at
                // the same DataBind priority, so the frame is enabled before Button_ToolRead2
                // runs.
                mainFrame.foundTools = tss;
                App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action (delegate {
                    App.mainFrame.IsEnabled = true;
                
                }));
                App.mainFrame.Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new Action (delegate {
                    App.mainFrame.Button_ToolRead2();
                }));
        }

        /// <summary>
        /// Prüft nach der Versionsnummr des angeschlossenen Werkzeugs ob es sich um ein MDI Ausführung handelt
        /// </summary>

        public bool IsMDItool()
        {
            try
            {
                // Both the TOOLCONFIG block and its TORQUE_SOURCE entry must exist, or the answer
                // is false.
                if ((dataStructsHash["TOOLCONFIG"] != null) && (((DataStruct)dataStructsHash["TOOLCONFIG"]).GuiParameterHash["TORQUE_SOURCE"] != null))
                {
                    if (toolType == TOOL_TYPE.IXLELIN)
                    {
                        // For IXLELIN, any TORQUE_SOURCE other than 1 counts as MDI. For example,
                        // 0 or 2 give true and 1 gives false.
                        return (int)(getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == 1 ? 0 : 1) != 0;
                    }
                    else
                    {
                        // For every other type only TORQUE_SOURCE 2 counts as MDI, so 0 or 1 give
                        // false.
                        return (int)(getParameter("TOOLCONFIG", "TORQUE_SOURCE").numberValue == 2 ? 1 : 0) != 0;
                    }
                }
            }
            catch { }
            // Also reached when anything above throws, so a failed lookup never raises out of this
            // method.
            return false;
        }

        #endregion



    }

}
