/*
 * Settings panel for two network links: an outgoing client to a remote ETC endpoint, and a local
 * TM server, each with its address or port and a start-up flag. The constructor reads
 * App.configurationEtc into six parameter objects that the text boxes bind to. It also binds the
 * ETC status text and the connect and disconnect buttons to App.mainFrame's etcClientState through
 * the two nested converters. Edits stay in those parameter objects until Close_Button_Click writes
 * them back and saves. The connect, disconnect and server handlers act on the shared
 * App.etcClient, App.ccurrentTool and App.server, swallow most errors, and set the TM status label
 * and button visibility themselves.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;

namespace toolmanager.Frontend
{
    public partial class Networking : UserControl
    {
        private int localPort;
        private int remotePort;
        /// <summary>
        /// Each of the four holds one dot-separated part of the remote IPv4 address, and each is
        /// bound to its own text box.
        /// </summary>
        private Parameter.ToolNumberParameter ETCIP_A;
        private Parameter.ToolNumberParameter ETCIP_B;
        private Parameter.ToolNumberParameter ETCIP_C;
        private Parameter.ToolNumberParameter ETCIP_D;
        /// <summary>
        /// ETCPort is the remote port of the ETC client; TMPort is the local port stored as
        /// tMServerPortLocal for the TM server.
        /// </summary>
        private Parameter.ToolNumberParameter ETCPort;
        private Parameter.ToolNumberParameter TMPort;

        
        #region READTEXT

        /// <summary>
        /// Can be read or written from any thread, because both accessors marshal to this control's
        /// dispatcher at DataBind priority.
        /// </summary>
        public string readText
        {
            get
            {
                try
                {
                    // Invoke blocks until the UI thread has read the value; if that throws, the
                    // catch returns the registered default, an empty string.
                    return (string)Dispatcher.Invoke(DispatcherPriority.DataBind,
                    new DispatcherOperationCallback((msg) => { return GetValue(readTextProperty); }), readTextProperty);
                }
                catch
                {
                    return (string)readTextProperty.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                // BeginInvoke returns at once, so a read straight after a write may still see the
                // old value.
                Dispatcher.BeginInvoke(DispatcherPriority.DataBind,
                new SendOrPostCallback((msg) => { SetValue(readTextProperty, msg); }), value);
            }
        }

        public static readonly DependencyProperty readTextProperty = DependencyProperty.Register(
        "readTextProperty", typeof(string), typeof(Networking), new UIPropertyMetadata(""));

        #endregion

        #region constructor
        public Networking()
        {
            InitializeComponent();
            // Loopback remains the address used for the split below if reading the configuration
            // throws.
            IPAddress remote = IPAddress.Loopback;
            Binding ETCStatusBindingText = new Binding("etcClientState");
            ETCStatusBindingText.Source = App.mainFrame;
            ETCStatusBindingText.Converter = new ETCStatusToText();
            ETCStatusTextBlock.SetBinding(TextBlock.TextProperty, ETCStatusBindingText);

            Binding ETCDisconnectedConnectButtonBinding = new Binding("etcClientState");
            ETCDisconnectedConnectButtonBinding.Source = App.mainFrame;
            ETCDisconnectedConnectButtonBinding.Converter = new BooleanToVisibility();
            // Parameter 1 inverts the converter, so Connect is visible only while etcClientState
            // is false; the Disconnect binding below uses 0 for the opposite.
            ETCDisconnectedConnectButtonBinding.ConverterParameter = 1;
            ETCConnectButton.SetBinding(Button.VisibilityProperty, ETCDisconnectedConnectButtonBinding);

            Binding ETCConnectedDisconnectButtonBinding = new Binding("etcClientState");
            ETCConnectedDisconnectButtonBinding.Source = App.mainFrame;
            ETCConnectedDisconnectButtonBinding.Converter = new BooleanToVisibility();
            ETCConnectedDisconnectButtonBinding.ConverterParameter = 0;
            ETCDisconnectButton.SetBinding(Button.VisibilityProperty, ETCConnectedDisconnectButtonBinding);

            try
            {
                remote = App.configurationEtc.eTCClientIPAddress;
                ETC_IP_TextBox.Text = remote.ToString();

                remotePort = App.configurationEtc.eTCClientPortRemote;
                LocalPortTextBox.Text = localPort.ToString();
                RemotePortTextBox.Text = remotePort.ToString();
            }
            catch
            {
                // On any read failure the IP box falls back to loopback; remote also stays
                // loopback, so the split below still yields four parts.
                ETC_IP_TextBox.Text = IPAddress.Loopback.ToString();
                Properties.Settings.Default.Save();
            }

            if (App.server != null && App.server.serverState == SERVERSTATE.SERVING)
            {
                TMStatusTextBlock.SetResourceReference(TextBlock.TextProperty, "Network_Label_21");
                TMConnectButton.Visibility = Visibility.Hidden;
                TMDisconnectButton.Visibility = Visibility.Visible;
            }
            else
            {
                TMStatusTextBlock.SetResourceReference(TextBlock.TextProperty, "Network_Label_22");
                TMConnectButton.Visibility = Visibility.Visible;
                TMDisconnectButton.Visibility = Visibility.Hidden;
            }

            ETCClientOnStartUpCheckBox.IsChecked = App.configurationEtc.eTCClientOnStartUp;
            TMServerOnStartUpCheckBox.IsChecked = App.configurationEtc.tMServerOnStartUp;

            switch (App.mainFrame.runlevel)
            {
                case RUNLEVEL.EVALUATOR:
                    break;
                case RUNLEVEL.PROGRAMMER:
                    break;
                case RUNLEVEL.ADMINISTRATOR:
                    break;
                case RUNLEVEL.NET_ADMINISTRATOR:
                    break;
                case RUNLEVEL.GAUGING:
                    break;
                case RUNLEVEL.SERVICE:
                    break;
                case RUNLEVEL.MANUFACTURER:
                    break;
            }

            String[] ipArray = remote.ToString().Split('.');
            ETCIP_A = new Parameter.ToolNumberParameter("ETCIP_A", "0", "255", "", "0", "0");
            ETCIP_B = new Parameter.ToolNumberParameter("ETCIP_B", "0", "255", "", "0", "0");
            ETCIP_C = new Parameter.ToolNumberParameter("ETCIP_C", "0", "255", "", "0", "0");
            ETCIP_D = new Parameter.ToolNumberParameter("ETCIP_D", "0", "255", "", "0", "0");
            ETCPort = new Parameter.ToolNumberParameter("ETCPort", "0", "65535", "", "0", "8008");
            TMPort = new Parameter.ToolNumberParameter("TMPort", "0", "65535", "", "0", "8005");

            // The address parts are set as text, while the two ports below are set as numbers from
            // the configuration.
            ETCIP_A.textValue = ipArray[0];
            ETCIP_B.textValue = ipArray[1];
            ETCIP_C.textValue = ipArray[2];
            ETCIP_D.textValue = ipArray[3];
            ETCPort.numberValue = App.configurationEtc.eTCClientPortRemote;
            TMPort.numberValue = App.configurationEtc.tMServerPortLocal;

            
            // From here on the text boxes edit only these parameter objects; the configuration is
            // not touched until Close_Button_Click runs.
            ETC_IP_ATextBox.SetBinding(TextBox.TextProperty, ETCIP_A.getBindigTextValue());
            ETC_IP_BTextBox.SetBinding(TextBox.TextProperty, ETCIP_B.getBindigTextValue());
            ETC_IP_CTextBox.SetBinding(TextBox.TextProperty, ETCIP_C.getBindigTextValue());
            ETC_IP_DTextBox.SetBinding(TextBox.TextProperty, ETCIP_D.getBindigTextValue());
            ETC_PortTextBox.SetBinding(TextBox.TextProperty, ETCPort.getBindigTextValue());
            TM_PortTextBox.SetBinding(TextBox.TextProperty, TMPort.getBindigTextValue());
        }
        #endregion
        #region ETC-Client
        /// <summary>
        /// Lets other code run the same write-back as the close button; the handler ignores its
        /// sender and event arguments, so nulls are passed.
        /// </summary>
        public void push_Close_Button_Click()
        {
            Close_Button_Click(null, null);
        }

        private void Close_Button_Click(object sender, RoutedEventArgs e)
        {
            // The byte casts keep only the low 8 bits, so a part value of 256 would become 0.
            App.configurationEtc.eTCClientIPAddress = new IPAddress(new byte[] { (byte)ETCIP_A.numberValue, (byte)ETCIP_B.numberValue, (byte)ETCIP_C.numberValue, (byte)ETCIP_D.numberValue });
            App.configurationEtc.eTCClientPortRemote = ETCPort.numberValue;
            App.configurationEtc.tMServerPortLocal = TMPort.numberValue;
            App.configurationEtc.eTCClientOnStartUp = ETCClientOnStartUpCheckBox.IsChecked.Value;
            App.configurationEtc.tMServerOnStartUp = TMServerOnStartUpCheckBox.IsChecked.Value;
            App.configuration.saveConfiguration();
        }

        private void ETCConnectButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // A tool is unlocked first only when it uses an ETCConnection and is locked;
                // unlockThread runs on the thread pool while this thread polls comThreadActive.
                if (App.ccurrentTool != null && App.ccurrentTool.connection.GetType() == typeof(ETCConnection) && App.ccurrentTool.toolStateDP == Parameter.TOOL_STATE.LOCKED)
                {
                    ThreadPool.QueueUserWorkItem(new WaitCallback(LockDialog.unlockThread), new Threads.ThreadingHelper("", App.ccurrentTool, null));
                    // As when disconnecting, the wait is capped at 50 sleeps of 100 ms, about 5
                    // seconds, after which the connect goes ahead anyway.
                    int timeout = 50;
                    while (App.ccurrentTool.comThreadActive != Threads.THREAD_STATE.TERMINATED && timeout != 0)
                    {
                        timeout--;
                        Thread.Sleep(100);
                    }
                }
            }
            catch { }
            try
            {
                // Any existing connection is dropped first, ignoring errors, so Connect starts
                // from a disconnected client.
                App.etcClient.Disconnect();
            }
            catch { }
            try
            {   // client verbinden
                // The address is built from the textValue parts, unlike Close_Button_Click, which
                // uses numberValue; IPAddress.Parse throws FormatException on malformed text, and
                // the catch below treats that like a failed connect.
                IPEndPoint serverEndPoint = new IPEndPoint(IPAddress.Parse(ETCIP_A.textValue + "." + ETCIP_B.textValue + "." + ETCIP_C.textValue + "." + ETCIP_D.textValue), ETCPort.numberValue);
                if (App.etcClient.Connect(serverEndPoint))
                {
                    App.etcClient = App.etcClient;
                }
                else
                {
                    // A false result is logged and turned into a SocketException, so a refused
                    // connect goes through the same cleanup as other errors.
                    new Threads.ThreadingHelper("Networking:ETCConnectButton_Click", null, null).addLog("SocketException absichtlich ausgelöst");
                    throw new SocketException(10060);
                }
            }
            catch (Exception ex)
            {
                // Leaves the client disconnected after any failure in parsing or connecting.
                App.etcClient.Disconnect();
                string message = ex.Message;
            }
        }

        /// <summary>
        /// Unlocks a locked ETC tool the same way as connecting, then disconnects; all exceptions
        /// are swallowed, so one thrown before Disconnect also skips that call.
        /// </summary>
        private void ETCDisconnectButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (App.ccurrentTool != null && App.ccurrentTool.connection.GetType() == typeof(ETCConnection) && App.ccurrentTool.toolStateDP == Parameter.TOOL_STATE.LOCKED)
                {
                    ThreadPool.QueueUserWorkItem(new WaitCallback(LockDialog.unlockThread), new Threads.ThreadingHelper("", App.ccurrentTool, null));
                    // As when connecting, the wait is capped at 50 sleeps of 100 ms, about 5
                    // seconds, after which the client is disconnected anyway.
                    int timeout = 50;
                    while (App.ccurrentTool.comThreadActive != Threads.THREAD_STATE.TERMINATED && timeout != 0)
                    {
                        timeout--;
                        Thread.Sleep(100);
                    }
                }
                App.etcClient.Disconnect();
            }
            catch { }
        }

        #endregion

        #region TCP-Server

        private void TMServer_StartButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The port is stored in the configuration before the server start is queued.
                App.configurationEtc.tMServerPortLocal = TMPort.numberValue;
                ThreadPool.QueueUserWorkItem(new WaitCallback(TcpServer.StartServer), new Threads.ThreadingHelper("", null, null));
            }
            catch { }

            // Polls up to 10 times at 100 ms, about one second on the UI thread, for App.server to
            // reach SERVING; StartServer may still be running after that.
            int i = 10;
            while (i > 0 && (App.server == null || App.server.serverState != SERVERSTATE.SERVING))
            {
                i--;
                Thread.Sleep(100);
            }

            if (App.server != null && App.server.serverState == SERVERSTATE.SERVING)
            {
                TMStatusTextBlock.SetResourceReference(TextBlock.TextProperty, "Network_Label_21");
                TMConnectButton.Visibility = Visibility.Hidden;
                TMDisconnectButton.Visibility = Visibility.Visible;
            }
            else
            {
                // Network_Label_23 marks a failed start here, while the constructor and the stop
                // handler show Network_Label_22 for a stopped server.
                TMStatusTextBlock.SetResourceReference(TextBlock.TextProperty, "Network_Label_23");
                TMConnectButton.Visibility = Visibility.Visible;
                TMDisconnectButton.Visibility = Visibility.Hidden;
            }
        }

        private void TMServer_StopButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the state is set; if App.server is null, the exception is swallowed and the
                // UI below is still reset to stopped.
                App.server.serverState = SERVERSTATE.STOPPED;
            }
            catch { }
            TMConnectButton.Visibility = Visibility.Visible;
            TMDisconnectButton.Visibility = Visibility.Hidden;
            TMStatusTextBlock.SetResourceReference(TextBlock.TextProperty, "Network_Label_22");
        }
        #endregion
        #region Bindings
        /// <summary>
        /// The value must be a bool and ConverterParameter a boxed int; 0 maps true to Visible, and
        /// any other number maps true to Collapsed, so parameter 1 with false gives Visible.
        /// </summary>
        public class BooleanToVisibility : System.Windows.Data.IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                bool val = (bool)value;
                if ((int)parameter == 0)
                {
                    return val ? Visibility.Visible : Visibility.Collapsed;
                }
                else
                {
                    return val ? Visibility.Collapsed : Visibility.Visible;
                }
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // The bindings that use these converters only read etcClientState, so converting
                // back is not supported.
                throw new NotSupportedException();
            }
        }
        /// <summary>
        /// Maps etcClientState true to resource Network_Label_24 and false to Network_Label_25,
        /// looked up on App.mainWindow at conversion time.
        /// </summary>
        public class ETCStatusToText : System.Windows.Data.IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                bool val = (bool)value;
                if (val)
                {
                    return (string)App.mainWindow.FindResource("Network_Label_24");
                }
                else
                {
                    return (string)App.mainWindow.FindResource("Network_Label_25");
                }
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
        #endregion
        /// <summary>
        /// Restarts the application with the runas verb, which asks Windows to run it elevated; if
        /// Process.Start throws, for example when the elevation prompt is declined, this instance
        /// keeps running, otherwise it shuts down.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.UseShellExecute = true;
            startInfo.WorkingDirectory = Environment.CurrentDirectory;
            startInfo.FileName = Assembly.GetExecutingAssembly().Location;
            startInfo.Verb = "runas";
            try
            {
                Process.Start(startInfo);
            }
            catch
            {
                return;
            }
            App.Current.Shutdown();
        }
    }
}
