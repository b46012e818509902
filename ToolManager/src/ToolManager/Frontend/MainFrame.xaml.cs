/*
 * Main WPF control of the tool manager. It holds session state as dependency properties: user run
 * level, display language, ETC client flags and the print blink clock. It turns button clicks into
 * work on the shared App.ccurrentTool. Reading a tool and opening a file follow a similar path:
 * stop the previous tool's com thread, build or pick a Tool, queue ToolReadThreadProg3.ReadThread,
 * poll with Thread.Sleep until the type's key DataStruct appears, then bind status bar, progress
 * bar, serial number and buttons to that tool and open its first navigation page. Writing and
 * restarting instead mark DataStructs CHANGED and set environment.comThreadPermitWrite. Language
 * changes rebuild merged resource dictionaries in both the main window and the separate log window
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Principal;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Threading;
using System.Windows.Media;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Collections;
using toolmanager.Frontend;
using toolmanager.Threads;
using toolmanager.Parameter;
using toolmanager.Frontend.CustomControls;
using static toolmanager.Frontend.Networking;
using Microsoft.Win32;
using System.Reflection;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for MainFrame.xaml
    /// </summary>
    public partial class MainFrame : UserControl
    {
        #region DependencyProperties
        /// <summary>
        /// Selected display language as an index 0–16, matching the cases of SetLanguageDictionary
        /// and the seventeen combo box items. The default 99 matches no case. The change callback
        /// runs whenever a different value is stored, which is how both the constructor's
        /// assignment from configuration and the combo box binding load a new resource dictionary.
        /// </summary>
        public static readonly DependencyProperty languageProperty = DependencyProperty.Register("language", typeof(int), typeof(MainFrame),
            new PropertyMetadata(99, new PropertyChangedCallback(PropertyChangedCallback)));
        public int language
        {
            get
            {
                return (int)GetValue(languageProperty);
            }
            set
            {
                SetValue(languageProperty, value);
            }
        }

        /// <summary>
        /// Logged-in user level. The getter and setter marshal through the Dispatcher so worker
        /// threads can use them; the setter also picks the user name text and enables or hides the
        /// toolbar buttons for that level.
        /// </summary>
        public static readonly DependencyProperty runlevelProperty = DependencyProperty.Register("runlevel", typeof(RUNLEVEL), typeof(MainFrame),
            new UIPropertyMetadata(RUNLEVEL.UNKNOWN));
        public RUNLEVEL runlevel
        {
            get
            {
                try
                {
                    // Invoke blocks until the UI thread has read the value, so a worker thread
                    // gets the current value; if the call throws, the registered default UNKNOWN
                    // is returned instead.
                    return (RUNLEVEL)this.Dispatcher.Invoke(DispatcherPriority.DataBind, new DispatcherOperationCallback((a) => { return GetValue(runlevelProperty); }), runlevelProperty); ;
                }
                catch
                {
                    return (RUNLEVEL)runlevelProperty.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                // BeginInvoke only queues the store and does not wait. The two Invoke calls below
                // are queued after it at the same DataBind priority, so the dispatcher runs them
                // after the new value has been stored.
                Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new SendOrPostCallback((a) => { SetValue(runlevelProperty, value); }), value);
                String resourceName = "";
                // Maps the level to a resource key for the user name text; SERVICE uses a key of a
                // different pattern from the others, and any level not listed gets an empty key.
                switch (value)
                {
                    case RUNLEVEL.EVALUATOR:
                        resourceName = "Login_User_DRALERIA_0";
                        break;
                    case RUNLEVEL.PROGRAMMER:
                        resourceName = "Login_User_DRALERIA_1";
                        break;
                    case RUNLEVEL.ADMINISTRATOR:
                        resourceName = "Login_User_DRALERIA_2";
                        break;
                    case RUNLEVEL.GAUGING:
                        resourceName = "Login_User_DRALERIA_4";
                        break;
                    case RUNLEVEL.NET_ADMINISTRATOR:
                        resourceName = "Login_User_DRALERIA_3";
                        break;
                    case RUNLEVEL.SERVICE:
                        resourceName = "Login_User_5";
                        break;
                    case RUNLEVEL.MANUFACTURER:
                        resourceName = "Login_User_DRALERIA_5";
                        break;
                    default:
                        resourceName = "";
                        break;
                }

                // SetResourceReference works like a DynamicResource, so the user name text follows
                // later language dictionary changes without being set again.
                Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate
                {
                    UserNameTextBlock.SetResourceReference(TextBlock.TextProperty, resourceName);
                }));
                Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(delegate
                {
                    // Reads runlevel back through the getter; because this delegate runs after the
                    // queued store, it sees the new level. EVALUATOR cannot save, cannot change
                    // GUI settings and does not see Apply. PROGRAMMER gets everything except the
                    // USB button. The four administrator-type levels also get the USB button.
                    // UNKNOWN, SERVICE and any other level leave the buttons as they are.
                    switch (runlevel)
                    {
                        case RUNLEVEL.EVALUATOR:
                            FileOpenButton.IsEnabled = true;
                            FileSaveButton.IsEnabled = false;
                            PrintButton.IsEnabled = true;
                            GuiSettingButton.IsEnabled = false;
                            USB_Button.IsEnabled = false;
                            USB_Button.Visibility = Visibility.Hidden;
                            Connect_Button.IsEnabled = true;
                            Apply_Button.Visibility = Visibility.Collapsed;
                            LogButton.IsEnabled = true;
                            break;
                        case RUNLEVEL.PROGRAMMER:
                            FileOpenButton.IsEnabled = true;
                            FileSaveButton.IsEnabled = true;
                            PrintButton.IsEnabled = true;
                            GuiSettingButton.IsEnabled = true;
                            USB_Button.IsEnabled = false;
                            USB_Button.Visibility = Visibility.Hidden;
                            Connect_Button.IsEnabled = true;
                            Apply_Button.Visibility = Visibility.Visible;
                            LogButton.IsEnabled = true;
                            break;
                        case RUNLEVEL.ADMINISTRATOR:
                        case RUNLEVEL.NET_ADMINISTRATOR:
                        case RUNLEVEL.GAUGING:
                        case RUNLEVEL.MANUFACTURER:
                            FileOpenButton.IsEnabled = true;
                            FileSaveButton.IsEnabled = true;
                            PrintButton.IsEnabled = true;
                            GuiSettingButton.IsEnabled = true;
                            USB_Button.IsEnabled = true;
                            USB_Button.Visibility = Visibility.Visible;
                            Connect_Button.IsEnabled = true;
                            Apply_Button.Visibility = Visibility.Visible;
                            LogButton.IsEnabled = true;
                            break;

                        case RUNLEVEL.UNKNOWN:
                            break;
                    }

                    WindowsIdentity identity = WindowsIdentity.GetCurrent();
                    WindowsPrincipal principal = new WindowsPrincipal(identity);

                }));


            
            }
        }
        #region Charts Hide / Unhide

        /// <summary>
        /// Depth-first walk of the visual tree below myVisual that sets the given Visibility on
        /// every element whose exact type is ChartContainer; subclasses do not match the GetType
        /// comparison. Children are visited before the element itself, and the walk also descends
        /// into a ChartContainer's own children.
        /// </summary>
        public static void searchForChart(Visual myVisual, Visibility visibility)
        {

            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myVisual); i++)
            {
                Visual childVisual = (Visual)VisualTreeHelper.GetChild(myVisual, int.Parse(i.ToString()));

                searchForChart(childVisual, visibility);

            }
            if (myVisual.GetType() == typeof(ChartContainer))
            {
                ((ChartContainer)myVisual).Visibility = visibility;
            }
        }

        /// <summary>
        /// Backing flag for backGroundView; only its setter writes it.
        /// </summary>
        private bool _backGroundView;
        /// <summary>
        /// Switches the frame into or out of a dimmed state. True hides every ChartContainer under
        /// the main window's MainGrid, applies a black opacity mask with alpha 95 of 255 (about 37
        /// % opacity) and disables the control. False shows the charts again, re-enables the
        /// control and restores full opacity with alpha 255.
        /// </summary>
        public bool backGroundView
        {
            get
            {
                return _backGroundView;
            }
            set
            {
                if (value)
                {
                    searchForChart(App.mainWindow.MainGrid, Visibility.Hidden);
                    this.OpacityMask = new SolidColorBrush(Color.FromArgb(95, 0, 0, 0));
                    IsEnabled = false;
                    _backGroundView = value;
                }
                else
                {
                    searchForChart(App.mainWindow.MainGrid, Visibility.Visible);
                    IsEnabled = true;
                    this.OpacityMask = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0));
                    _backGroundView = value;
                }
            }
        }
        #endregion

        /// <summary>
        /// Registered only in languageProperty's metadata. It casts the sender to MainFrame and
        /// hands the new index to that instance's SetLanguageDictionary; any other property name is
        /// ignored.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            MainFrame mainFrame = (MainFrame)obj;

            switch (e.Property.Name)
            {
                case "language":
                    mainFrame.SetLanguageDictionary((int)e.NewValue);
                    break;
            }
        }
        /// <summary>
        /// Bit mask of the languages offered in the combo box: bit i set means item i is shown. The
        /// constructor forces bit 0 when the mask is empty and always the current language's bit,
        /// e.g. a mask of 0 with language 2 becomes 1 and then 1 | 4 = 5.
        /// </summary>
        public static readonly DependencyProperty showLanguageProperty = DependencyProperty.Register("showLanguage", typeof(int), typeof(MainFrame));
        public int showLanguage
        {
            get
            {
                return (int)GetValue(showLanguageProperty);
            }
            set
            {
                SetValue(showLanguageProperty, value);
            }
        }

        /// <summary>
        /// True while the ETC client is to be shown as active; the constructor binds it through
        /// BooleanToVisibility to ETCTextBlock. Get and set marshal through the Dispatcher in the
        /// same way as runlevel.
        /// </summary>
        public static readonly DependencyProperty etcClientStateProperty = DependencyProperty.Register("etcClientState", typeof(bool), typeof(MainFrame),
            new UIPropertyMetadata(false));

        public bool etcClientState
        {
            get
            {
                try
                {
                    return (bool)this.Dispatcher.Invoke(DispatcherPriority.DataBind, new DispatcherOperationCallback((a) => { return (bool)GetValue(etcClientStateProperty); }), etcClientStateProperty); ;
                }
                catch
                {
                    return (bool)etcClientStateProperty.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                // The store is only queued; code on the UI thread that calls GetValue directly
                // before the dispatcher has processed the queue still sees the old value.
                Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new SendOrPostCallback((a) => { SetValue(etcClientStateProperty, value); }), value);
            }
        }

        /// <summary>
        /// Drives LockGrid's visibility through BooleanToVisibility, bound in the constructor; same
        /// Dispatcher marshalling as etcClientState.
        /// </summary>
        public static readonly DependencyProperty etcLockVisibilityProperty = DependencyProperty.Register("etcLockVisibility", typeof(bool), typeof(MainFrame),
            new UIPropertyMetadata(false));

        public bool etcLockVisibility
        {
            get
            {
                try
                {
                    return (bool)this.Dispatcher.Invoke(DispatcherPriority.DataBind, new DispatcherOperationCallback((a) => { return (bool)GetValue(etcLockVisibilityProperty); }), etcLockVisibilityProperty); ;
                }
                catch
                {
                    return (bool)etcClientStateProperty.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new SendOrPostCallback((a) => { SetValue(etcLockVisibilityProperty, value); }), value);
            }
        }

        /// <summary>
        /// Holds the clock of the print icon's opacity animation created at the end of the
        /// constructor. The clock is stopped right after creation, so the blink only runs once
        /// printClock.Controller is started.
        /// </summary>
        public static readonly DependencyProperty printAnimationClockProperty = DependencyProperty.Register("printAnimationClock", typeof(AnimationClock), typeof(MainFrame), new UIPropertyMetadata(null));

        public AnimationClock printClock
        {
            get
            {
                try
                {
                    return (AnimationClock)this.Dispatcher.Invoke(DispatcherPriority.DataBind, new DispatcherOperationCallback((a) => { return (AnimationClock)GetValue(printAnimationClockProperty); }), printAnimationClockProperty); ;
                }
                catch
                {
                    return (AnimationClock)printAnimationClockProperty.DefaultMetadata.DefaultValue;
                }
            }
            set
            {
                Dispatcher.BeginInvoke(DispatcherPriority.DataBind, new SendOrPostCallback((a) => { SetValue(printAnimationClockProperty, value); }), value);
            }
        }

        #endregion

        /// <summary>
        /// Assigned only by the MainFrame(bool) constructor; ShowDialog and Button_FileRead log
        /// through it, so they need that constructor to have run.
        /// </summary>
        public ThreadingHelper threadingHelper { get; set; }

        private bool writeActive { get; set; }
        public LogonPage logonPage { get; set; }
        public List<Connection> connections { get; set; }
        public bool cmdMode { get; set; }
        public CMD.Args cmdArgs { get; set; }
        public UserControl activeDialog { get; set; }
        /// <summary>
        /// Button_ToolRead2 picks the current tool from this list; a null list makes that method
        /// end in its catch without doing anything.
        /// </summary>
        public List<Tool> foundTools { get; set; }
        public delChangeText changeText { get; set; }
        public delAddLogEntry addLogEntry { get; set; }
        /// <summary>
        /// Created empty by the parameterless constructor, which MainFrame(bool) chains to, so the
        /// list exists whichever constructor is used.
        /// </summary>
        public List<DispatcherFrame> openDialogsFrames { get; set; }
        public MainFrame()
        {
            InitializeComponent();
            openDialogsFrames = new List<DispatcherFrame>();
        }

        /// <summary>
        /// Full start-up. Order matters here. The configuration objects must exist before units and
        /// language are read from them. The Display units must be set before language is assigned,
        /// because that assignment runs SetLanguageDictionary, which builds the unit labels from
        /// Display. The log window is created only afterwards and copies the main window's merged
        /// dictionaries, including the language one.
        /// </summary>
        public MainFrame(bool cmdMode) : this()
        {
            this.cmdMode = cmdMode;
            threadingHelper = new ThreadingHelper("MAIN-FRAME-THREAD", null, this);


            App.configuration = new AppConfiguration();
            App.configurationPwd = new AppPwdConfiguration();
            App.configurationEtc = new AppEtcConfiguration();
            App.configurationMeasTools = new AppMeasToolsConfiguration();


            Display.torqueUnits = (TORQUE)App.configuration.forceUnits;
            Display.kforceUnits = (KFORCE)App.configuration.kForceUnits;
            Display.wayUnits = (WAY)App.configuration.distanceUnits;
            Display.temperatureUnits = (TEMPERATURE)App.configuration.temperatureUnits;

            // Assigning language from configuration fires PropertyChangedCallback and so the first
            // SetLanguageDictionary call, unless the configured value equals the default 99.
            language = App.configuration.language;
            showLanguage = App.configuration.showLanguage;

            // SelectedIndex binds two-way by default, so choosing combo box item n sets language
            // to n and loads that language's dictionary.
            Binding LanguageBinding = new Binding("language");
            LanguageBinding.Source = this;
            this.LanguageComboBox.SetBinding(Selector.SelectedIndexProperty, LanguageBinding);

            // An empty mask would hide every language, so it falls back to bit 0 (item 0) and is
            // saved back to the configuration.
            if (showLanguage == 0)
            {
                showLanguage = 1;
                App.configuration.showLanguage = showLanguage;
            }



            // Keeps the active language selectable: with language 3 and mask 5 (binary 101), 5 & 8
            // is 0, so the mask becomes 13 (binary 1101) and is saved.
            if ((showLanguage & (1 << language)) == 0)
            {
                showLanguage |= 1 << language;
                App.configuration.showLanguage = showLanguage;
            }

            // Item i stands for language index i, in the same order as the cases of
            // SetLanguageDictionary.
            ComboBoxItem[] langItems = new ComboBoxItem[] { LanguageComboBoxItem0, LanguageComboBoxItem1, LanguageComboBoxItem2, LanguageComboBoxItem3, LanguageComboBoxItem4, LanguageComboBoxItem5, LanguageComboBoxItem6, LanguageComboBoxItem7, LanguageComboBoxItem8, LanguageComboBoxItem9, LanguageComboBoxItem10, LanguageComboBoxItem11, LanguageComboBoxItem12, LanguageComboBoxItem13, LanguageComboBoxItem14, LanguageComboBoxItem15, LanguageComboBoxItem16 };


            // Each item gets two bindings to showLanguage with converters built for its own index:
            // one decides its visibility and one whether it can be chosen; the second converter
            // also receives this frame.
            for (int i = 0; i < langItems.Length; i++)
            {
                Binding showLanguageToLanguageVisibility = new Binding("showLanguage");
                showLanguageToLanguageVisibility.Source = this;
                showLanguageToLanguageVisibility.Converter = new showLanguageToVisibility((byte)i);
                langItems[i].SetBinding(ComboBoxItem.VisibilityProperty, showLanguageToLanguageVisibility);

                Binding showLanguageToLanguageIsEnable = new Binding("showLanguage");
                showLanguageToLanguageIsEnable.Source = this;
                showLanguageToLanguageIsEnable.Converter = new GuiSetup.showLanguageToBoolean((byte)i, this);
                langItems[i].SetBinding(ComboBoxItem.IsEnabledProperty, showLanguageToLanguageIsEnable);
            }


            #region Start TcpServer and ETC-Client

            connections = new List<Connection>();

            //TCP
            if (!cmdMode)
            {
                // In command-line mode none of the networking and no log window is started. The
                // TCP server runs on a thread-pool thread with a ThreadingHelper that has no tool
                // and no frame.
                if (App.configurationEtc.tMServerOnStartUp)
                    ThreadPool.QueueUserWorkItem(new WaitCallback(TcpServer.StartServer), new ThreadingHelper("", null, null));

                // App.etcClient is created whenever not in command-line mode, even when it is not
                // connected at start-up.
                App.etcClient = new ETCClient();
                if (App.configurationEtc.eTCClientOnStartUp)
                {
                    int eTCClientPortRemote;
                    IPAddress eTCClientIpAddress;
                    // If reading the ETC endpoint from the configuration throws, the connect is
                    // skipped and start-up carries on with the code below.
                    bool eTCClientEndPointRead = true;
                    try
                    {
                        eTCClientPortRemote = App.configurationEtc.eTCClientPortRemote;
                        eTCClientIpAddress = App.configurationEtc.eTCClientIPAddress;
                    }
                    catch
                    {
                        eTCClientPortRemote = 0;
                        eTCClientIpAddress = null;
                        eTCClientEndPointRead = false;
                    }
                    if (eTCClientEndPointRead)
                    {
                        IPEndPoint eTCClientEndPoint = new IPEndPoint(eTCClientIpAddress, eTCClientPortRemote);

                        // The connect result is only traced; start-up continues whether or not a
                        // connection was made.
                        if (App.etcClient.Connect(eTCClientEndPoint))
                            Trace.Write("ETC-Client vebunden");
                        else
                            Trace.Write("ETC-Client konnte keine Verbindung zum Server aufbauen");
                    }
                }

                // ETCTextBlock and LockGrid follow etcClientState and etcLockVisibility, which
                // worker threads can change through the Dispatcher-marshalled setters.
                Binding etcclientStateToEtcclientVisibility = new Binding("etcClientState");
                etcclientStateToEtcclientVisibility.Source = this;
                etcclientStateToEtcclientVisibility.Converter = new BooleanToVisibility();
                this.ETCTextBlock.SetBinding(TextBlock.VisibilityProperty, etcclientStateToEtcclientVisibility);

                Binding etcLockVisibilityToEtcLockGridVisibility = new Binding("etcLockVisibility");
                etcLockVisibilityToEtcLockGridVisibility.Source = this;
                etcLockVisibilityToEtcLockGridVisibility.Converter = new BooleanToVisibility();
                this.LockGrid.SetBinding(Grid.VisibilityProperty, etcLockVisibilityToEtcLockGridVisibility);

                // The log window gets its own STA thread with its own dispatcher loop, so it runs
                // independently of the main window's thread. Nothing is created when App.logWindow
                // is already set.
                if (App.logWindow == null)
                {
                    Thread newWindowThread = new Thread(new ThreadStart(() =>
                        {

                            new Log();
                            try
                            {
                                // Dispatcher.Run keeps this thread processing the log window's
                                // messages until its dispatcher shuts down; an exception escaping
                                // the loop ends the thread silently.
                                Dispatcher.Run();
                            }
                            catch
                            {
                            }
                        }));
                    newWindowThread.SetApartmentState(ApartmentState.STA);
                    newWindowThread.Start();
                    // Polls every 100 ms with no upper limit until App.logWindow has been set, so
                    // construction blocks until the log window thread has got that far.
                    while (App.logWindow == null)
                        Thread.Sleep(100);
                    // Every dictionary merged into the main window so far, including the language
                    // dictionary from the earlier language assignment, is added to the log window
                    // on the log window's own thread, since its Resources belong to that thread.
                    foreach (ResourceDictionary temp in App.mainWindow.Resources.MergedDictionaries)
                        App.logWindow.Dispatcher.Invoke(DispatcherPriority.SystemIdle, new Action(() =>
                        {
                            App.logWindow.Resources.MergedDictionaries.Add(temp);
                        }));

                }
                #endregion


            }

            // These run in every mode: the serial number is shown, while Restart and Disconnect
            // start collapsed.
            SerialNumberTextBlock.Visibility = Visibility.Visible;
            Restart_Button.Visibility = Visibility.Collapsed;
            Disconnect_Button.Visibility = Visibility.Collapsed;


            // The print icon's opacity animates from 0 to 1 in one second and back again,
            // repeating forever. The clock is stopped right after it is created, so the icon stays
            // at its base opacity until the clock is started.
            DoubleAnimation printAnimation = new DoubleAnimation();

            printAnimation.To = 1.0d;
            printAnimation.From = 0.0d;
            printAnimation.RepeatBehavior = RepeatBehavior.Forever;
            printAnimation.AutoReverse = true;
            printAnimation.Duration = new Duration(TimeSpan.Parse("0:0:1"));

            printClock = printAnimation.CreateClock();
            printClock.Controller.Stop();
            PrintImage.ApplyAnimationClock(Image.OpacityProperty, printClock);
        }

        /// <summary>
        /// Loads the resource dictionary for language index i and merges it into both windows. It
        /// then fills that same dictionary with the per-language screw method texts and the current
        /// unit labels. Every call adds new dictionaries on top of the earlier ones instead of
        /// replacing them. WPF searches merged dictionaries from the last added backwards, so the
        /// newest language's entries win.
        /// </summary>
        private void SetLanguageDictionary(int i)
        {
            ResourceDictionary dict = new ResourceDictionary();
            ResourceDictionary dictLog = new ResourceDictionary();
            // Index 0–16 selects a relative XAML path; any other index leaves Source unset, so
            // empty dictionaries are merged and the later FindResource lookups with an empty code
            // fail.
            switch (i)
            {
                case 0:
                    dict.Source = new Uri(@"..\Internalization\en-EN.xaml", UriKind.Relative);
                    break;
                case 1:
                    dict.Source = new Uri(@"..\Internalization\us-US.xaml", UriKind.Relative);
                    break;
                case 2:
                    dict.Source = new Uri(@"..\Internalization\de-DE.xaml", UriKind.Relative);
                    break;
                case 3:
                    dict.Source = new Uri(@"..\Internalization\fr-FR.xaml", UriKind.Relative);
                    break;
                case 4:
                    dict.Source = new Uri(@"..\Internalization\es-ES.xaml", UriKind.Relative);
                    break;
                case 5:
                    dict.Source = new Uri(@"..\Internalization\it-IT.xaml", UriKind.Relative);
                    break;
                case 6:
                    dict.Source = new Uri(@"..\Internalization\ch-CH.xaml", UriKind.Relative);
                    break;
                case 7:
                    dict.Source = new Uri(@"..\Internalization\ru-RU.xaml", UriKind.Relative);
                    break;
                case 8:
                    dict.Source = new Uri(@"..\Internalization\br-BR.xaml", UriKind.Relative);
                    break;
                case 9:
                    dict.Source = new Uri(@"..\Internalization\mx-MX.xaml", UriKind.Relative);
                    break;
                case 10:
                    dict.Source = new Uri(@"..\Internalization\pl-PL.xaml", UriKind.Relative);
                    break;
                case 11:
                    dict.Source = new Uri(@"..\Internalization\pt-PT.xaml", UriKind.Relative);
                    break;
                case 12:
                    dict.Source = new Uri(@"..\Internalization\kr-KR.xaml", UriKind.Relative);
                    break;
                case 13:
                    dict.Source = new Uri(@"..\Internalization\jp-JP.xaml", UriKind.Relative);
                    break;
                case 14:
                    dict.Source = new Uri(@"..\Internalization\hu-HU.xaml", UriKind.Relative);
                    break;
                case 15:
                    dict.Source = new Uri(@"..\Internalization\rs-RS.xaml", UriKind.Relative);
                    break;

                case 16:
                    dict.Source = new Uri(@"..\Internalization\nl-NL.xaml", UriKind.Relative);
                    break;



            }


            // The log window gets its own dictionary loaded from the same source instead of
            // sharing dict, because that window lives on another thread.
            dictLog.Source = dict.Source;
            // During start-up App.logWindow is still null, so this throws and is swallowed; the
            // log window copies the main window's dictionaries when it is created.
            try
            {
                App.logWindow.Dispatcher.Invoke(DispatcherPriority.DataBind, new Action(() =>
                {
                    App.logWindow.Resources.MergedDictionaries.Add(dictLog);
                }));
            }
            catch
            {
            }

            try
            {
                App.mainWindow.Resources.MergedDictionaries.Add(dict);
            }
            catch
            {
            }

            try
            {
                // If building the title with the assembly version or loading the icon throws, the
                // catch builds the title from the Application_Title resource instead.
                App.mainWindow.Title = "SmartTool-Manager         Version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
                App.mainWindow.Icon = new System.Windows.Media.Imaging.BitmapImage(new Uri("pack://application:,,,/BRIVONOR.ico", UriKind.RelativeOrAbsolute));
            }
            catch
            {
                App.mainWindow.Title = App.mainWindow.FindResource("Application_Title") + "         Version: " + Assembly.GetExecutingAssembly().GetName().Version.ToString();
            }
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
           

            //lies das screw-Methoden Dictionary aus dem vorgesehenen Ort aus und übertrage sie in das aktuelle Dictionary

            try
            {
                // Merges a tightening strategy dictionary from
                // Toolmanager\Tightening_Strategie.xaml under CommonApplicationData, a
                // machine-wide folder outside the installation. A missing or unreadable file only
                // writes a trace line. Each language change adds this file again.
                ResourceDictionary commonApplicationDataToolMangerDict = new ResourceDictionary();
                string path = Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                    "Toolmanager",
                    "Tightening_Strategie.xaml");
                commonApplicationDataToolMangerDict.Source = new Uri(path, UriKind.Absolute);
                App.mainWindow.Resources.MergedDictionaries.Add(commonApplicationDataToolMangerDict);
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }

            #region Dictionary für verscheidene "Verschraupunngsmethoden" aktivieren

            try
            {
                string code = "";
                // Converts the index to the same culture code used in the dictionary file names
                // above, e.g. 2 gives de-DE.
                switch (i)
                {
                    case 0:
                        code = "en-EN";
                        break;
                    case 1:
                        code = "us-US";
                        break;
                    case 2:
                        code = "de-DE";
                        break;
                    case 3:
                        code = "fr-FR";
                        break;
                    case 4:
                        code = "es-ES";
                        break;
                    case 5:
                        code = "it-IT";
                        break;
                    case 6:
                        code = "ch-CH";
                        break;
                    case 7:
                        code = "ru-RU";
                        break;
                    case 8:
                        code = "br-BR";
                        break;
                    case 9:
                        code = "mx-MX";
                        break;
                    case 10:
                        code = "pl-PL";
                        break;
                    case 11:
                        code = "pt-PT";
                        break;
                    case 12:
                        code = "kr-KR";
                        break;
                    case 13:
                        code = "jp-JP";
                        break;
                    case 14:
                        code = "hu-HU";
                        break;
                    case 15:
                        code = "rs-RS";
                        break;
                    case 16:
                        code = "nl-NL";
                        break;
                }
                // Copies 25 language-specific entries of each kind into dict under neutral keys,
                // so XAML can refer to ScrewMethod_7 whatever the language. With code de-DE, the
                // resource ScrewMethod_7_de-DE is stored as ScrewMethod_7. The first key
                // FindResource cannot find throws and ends the loop; entries added before it
                // remain.
                for (int j = 1; j <= 25; j++)
                {
                    dict.Add("ScrewMethod_" + j, (string)App.mainWindow.FindResource("ScrewMethod_" + j + "_" + code));
                    dict.Add("Tooltip_ScrewMethod_" + j, (string)App.mainWindow.FindResource("Tooltip_ScrewMethod_" + j + "_" + code));
                }

            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.ToString());
            }
            #endregion

            #region Dictionary für verscheidene Werkzeugeinheiten aktivieren
            // Adds neutral unit labels chosen by the numeric value of each Display unit enum: a
            // torque unit with value 1 makes Force_Unit show the text of Force_Unit_1. Speed_Unit
            // uses the length unit's value. These calls are outside any try, so a missing key
            // throws out of SetLanguageDictionary.
            dict.Add("Force_Unit", (string)App.mainWindow.FindResource("Force_Unit_" + (byte)Display.torqueUnits));
            dict.Add("Temperature_Unit", (string)App.mainWindow.FindResource("Temperature_Unit_" + (byte)Display.temperatureUnits));
            dict.Add("Length_Unit", (string)App.mainWindow.FindResource("Length_Unit_" + (byte)Display.wayUnits));
            dict.Add("kForce_Unit", (string)App.mainWindow.FindResource("kForce_Unit_" + (byte)Display.kforceUnits));
            dict.Add("Speed_Unit", (string)App.mainWindow.FindResource("Speed_Unit_" + (byte)Display.wayUnits));
            
            #endregion

        }

        #region NonUIButtons
        /// <summary>
        /// Back navigation: drops the last NavigationElement and re-clicks the one before it to
        /// show its page again. With a single element nothing happens, so the first page is never
        /// removed. With three elements, the third is removed and the second is clicked.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (NavigationBar.Children.Count > 1)
            {
                NavigationBar.Children.RemoveAt(NavigationBar.Children.Count - 1);
                ((NavigationElement)NavigationBar.Children[NavigationBar.Children.Count - 1]).Button_Click(this, null);
            }

        }

        /// <summary>
        /// Starts sending changed DataStructs to the current tool. Nothing happens while
        /// environment.comThreadPermitWrite is still true, so a click during a running write is
        /// ignored. The counters are rebuilt under the tool's lock. The permit flag is set under
        /// the environment's lock.
        /// </summary>
        public void Button_ToolWrite(object sender, RoutedEventArgs e)
        {
            writeActive = true;
            Trace.WriteLine(DateTime.Now.ToString("HH: mm:ss.fff") + "   Write-Button geclickt");
            if (App.ccurrentTool != null && App.ccurrentTool.environment.comThreadPermitWrite == false)
            {
                Trace.WriteLine(DateTime.Now.ToString("HH: mm:ss.fff") + "   Write-Button geclickt, die Daten werden übertragen");
                lock (App.ccurrentTool)
                {
                    if (App.ccurrentTool.toolType == TOOL_TYPE.PROG3 || App.ccurrentTool.toolType == TOOL_TYPE.TORQBEE || App.ccurrentTool.toolType == TOOL_TYPE.PROG5 || App.ccurrentTool.toolType == TOOL_TYPE.ACCUTOOL || App.ccurrentTool.toolType == TOOL_TYPE.IXLELIN || App.ccurrentTool.toolType == TOOL_TYPE.TORQUEFOX2 || App.ccurrentTool.toolType == TOOL_TYPE.OPTIBLIND || App.ccurrentTool.toolType == TOOL_TYPE.PANASONIC)
                    {
                        DataStruct DS = (DataStruct)App.ccurrentTool.dataStructsHash["VERSIONING"];
                        if (DS != null)
                            DS.getGuiParameter("VERSION_3").textValue = Assembly.GetExecutingAssembly().GetName().Version.ToString();
                    }

                    // Removes already finished structs from the estimate and resets the finished
                    // count, then adds one per CHANGED struct. Example: an estimate of 12 with 12
                    // complete becomes 0, and three changed structs bring it to 3. Structs that
                    // were estimated but not yet complete stay in the count.
                    App.ccurrentTool.environment.estimateStructs -= App.ccurrentTool.environment.completeStructs;
                    App.ccurrentTool.environment.completeStructs = 0;

                    foreach (DictionaryEntry de in App.ccurrentTool.dataStructsHash)
                    {
                        if (((DataStruct)de.Value).state == STATE.CHANGED)
                        {
                            App.ccurrentTool.environment.estimateStructs++;
                            System.Diagnostics.Trace.WriteLine("Struktur geändert und wird übertragen: " + de.Key);
                        }
                    }




                }
                lock (App.ccurrentTool.environment)
                {
                    // The permit is granted only when a connection exists and is open; otherwise
                    // only a trace line is written and nothing is sent, although the progress bar
                    // below is still bound.
                    if (App.ccurrentTool.connection != null && App.ccurrentTool.connection.isOpen)
                    {
                        App.ccurrentTool.environment.comThreadPermitWrite = true;
                        Trace.WriteLine(DateTime.Now.ToString("HH: mm:ss.fff") + "\"PermitWrite\" wird auf den Wert gesetzt: " + App.ccurrentTool.environment.comThreadPermitWrite);
                    }
                    else
                        Trace.WriteLine(DateTime.Now.ToString("HH: mm:ss.fff") + "\"PermitWrite\" kann nicht gesetzt werden: Port nicht verbunden");
                }
                setBindingToProgressBar(App.ccurrentTool);

            }
        }

        /// <summary>
        /// Rebinds the progress bar and the done/estimated text to tool.serialThreadProgress,
        /// replacing any bindings to an earlier tool. Visibility uses its own binding because it
        /// needs the ProgressBarValueToVisibility converter.
        /// </summary>
        public void setBindingToProgressBar(Tool tool)
        {
            Binding serialThreadProgressToProgressBarValue = new Binding("serialThreadProgress");
            serialThreadProgressToProgressBarValue.Source = tool;
            SerialThreadProgressBar.SetBinding(RangeBase.ValueProperty, serialThreadProgressToProgressBarValue);
            DoneEstimatedTextBlock.SetBinding(TextBlock.TextProperty, serialThreadProgressToProgressBarValue);


            Binding serialThreadProgressToProgressBarVisibility = new Binding("serialThreadProgress");
            serialThreadProgressToProgressBarVisibility.Source = tool;
            serialThreadProgressToProgressBarVisibility.Converter = new ProgressBarValueToVisibility();
            SerialThreadProgressBar.SetBinding(ProgressBar.VisibilityProperty, serialThreadProgressToProgressBarVisibility);

            Trace.WriteLine("Das Werkzeug an ProgressBar:" + (tool.connection != null ? tool.connection.name : "null"));

        }

        /// <summary>
        /// Entry point for callers outside a click event; it runs the same write path with a null
        /// sender.
        /// </summary>
        public void Shadow_ToolWrite()
        {
            Button_ToolWrite(null, new RoutedEventArgs());
        }

        /// <summary>
        /// Queues the tool search on a thread-pool thread and immediately shows the SearchTools
        /// page in emptied areas; the handler returns without waiting for the search.
        /// </summary>
        public void Button_ToolRead1(object sender, RoutedEventArgs e)
        {
            ThreadPool.QueueUserWorkItem(new WaitCallback(Tool.searchToolsThread), new ThreadingHelper("SEARCH-FOR-TOOLS", null, this));

            this.NavigationBar.Children.Clear();
            this.MainArea.Children.Clear();

            this.MainArea.Children.Add(new SearchTools());

        }


        /// <summary>
        /// Picks the current tool from foundTools. With more than one, the user chooses and every
        /// other tool's com thread is suspended; with none, the current tool becomes null. Any
        /// exception, including a null list, is swallowed.
        /// </summary>
        public void Button_ToolRead2()
        {
            try
            {
                List<Tool> tools = foundTools;

                // With several tools, the dialog's Result becomes the current tool and every other
                // found tool's com thread is set to SUSPENDED. A null Result leaves
                // App.ccurrentTool null and suspends all of them.
                if (tools.Count > 1)
                {
                    ToolListDialog d = new ToolListDialog(tools);
                    d.Show();
                    App.ccurrentTool = d.Result;
                    foreach (Tool t in tools)
                    {
                        if (t != App.ccurrentTool)
                            t.comThreadActive = THREAD_STATE.SUSPENDED;
                    }
                }
                else if (tools.Count == 1)
                    App.ccurrentTool = tools[0];
                else
                    App.ccurrentTool = null;

                // For an ETC connection the tool must be locked before use. An ETC_LOCK control
                // struct with COMMAND_PARAM 0 and the connection's box number is queued as a
                // control message and counted in estimateStructs. wrapped is false while the lock
                // dialog is shown and becomes true again only on success. If the tool is not
                // LOCKED afterwards, it is dropped and the no-tool branch at the end shows the
                // message.
                if (App.ccurrentTool != null && App.ccurrentTool.connection.GetType() == typeof(ETCConnection))
                {

                    DataStruct ETC_LOCK = new DataStruct("ETC_LOCK", null);
                    ETC_LOCK.getGuiParameter("COMMAND_PARAM").numberValue = 0;
                    ETC_LOCK.getGuiParameter("BOX_NUMBER").numberValue = ((ETCConnection)App.ccurrentTool.connection).boxNumber;
                    ETC_LOCK.controlStruct = true;
                    ETC_LOCK.state = STATE.UNKNOWN;
                    App.ccurrentTool.controlMessages.Enqueue(ETC_LOCK);
                    App.ccurrentTool.environment.estimateStructs++;
                    ((ETCConnection)App.ccurrentTool.connection).wrapped = false;
                    LockDialog LockDialog = new LockDialog(DIALOGTYPE.ABBR, (string)App.mainWindow.FindResource("Lock_Label_0"), "");
                    LockDialog.Show();
                    if (App.ccurrentTool.toolStateDP != TOOL_STATE.LOCKED)
                        App.ccurrentTool = null;
                    else
                    {
                        ((ETCConnection)App.ccurrentTool.connection).wrapped = true;
                        // Both lock images follow toolStateDP; the converter parameter 0 or 1
                        // tells the converter which of the two images it decides for.
                        Binding toolStateDpToLockImage0Visibility = new Binding("toolStateDP");
                        toolStateDpToLockImage0Visibility.Source = App.ccurrentTool;
                        toolStateDpToLockImage0Visibility.Converter = new toolStateToLockImageVisibility();
                        toolStateDpToLockImage0Visibility.ConverterParameter = 0;
                        this.LockImage0.SetBinding(Image.VisibilityProperty, toolStateDpToLockImage0Visibility);
                        Binding toolStateDpToLockImage1Visibility = new Binding("toolStateDP");
                        toolStateDpToLockImage1Visibility.Source = App.ccurrentTool;
                        toolStateDpToLockImage1Visibility.Converter = new toolStateToLockImageVisibility();
                        toolStateDpToLockImage1Visibility.ConverterParameter = 1;
                        this.LockImage1.SetBinding(Image.VisibilityProperty, toolStateDpToLockImage1Visibility);
                    }

                }

                if (App.ccurrentTool != null)
                {
                    // The read thread is queued first. The loop then polls for the struct whose
                    // HEADER_TOOL_SN feeds the serial number display. It makes 51 lookups with 100
                    // ms sleeps between them, about 5 s. If the struct is still missing, the
                    // method returns with no bindings changed and no page shown. A tool type
                    // without a case throws, which the outer catch swallows.
                    ThreadPool.QueueUserWorkItem(new WaitCallback(ToolReadThreadProg3.ReadThread), new ThreadingHelper("", App.ccurrentTool, this));
                    DataStruct CurrentStruct = null;
                    int waitToolStructSleeps = 50;
                    while (CurrentStruct == null)
                    {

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
                                CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["TOOLCONFIG"];
                                break;
                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                                CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["TOOLDATAA_PRIV"];
                                break;
                            case TOOL_TYPE.MV3:
                                CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["TOOL_VALUES_MV3"];
                                break;
                            case TOOL_TYPE.TCB:
                                CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["RF868SETUP"];
                                break;
                            case TOOL_TYPE.SHORTY:
                                CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["BUMBLE_VALUE_0"];
                                break;
                            case TOOL_TYPE.TC_SMALL:
                                CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["CONFIG_TC"];
                                break;
                            default:
                                throw new Exception("Unbekanntes Werkzeug in MainFrame.Button_ToolRead(...)");
                        }
                        if (waitToolStructSleeps == 0) return;
                        Thread.Sleep(100);
                        waitToolStructSleeps--;
                    }
                    // While toolReadActive is true the whole button panel is disabled through the
                    // inverting converter; saving is enabled only once toolReadComplete is true,
                    // and Apply follows serialThreadChangesToApply through applyChangesToEnable.
                    Binding toolReadActiveToStackPanelIsEnabled = new Binding("toolReadActive");
                    toolReadActiveToStackPanelIsEnabled.Source = App.ccurrentTool;
                    toolReadActiveToStackPanelIsEnabled.Converter = new InverseBooleanConverter();
                    this.AllButtonsStackPanel.SetBinding(StackPanel.IsEnabledProperty, toolReadActiveToStackPanelIsEnabled);

                    Binding toolReadCompleteToStackPanelIsEnabled = new Binding("toolReadComplete");
                    toolReadCompleteToStackPanelIsEnabled.Source = App.ccurrentTool;
                    this.FileSaveStackPanel.SetBinding(StackPanel.IsEnabledProperty, toolReadCompleteToStackPanelIsEnabled);

                    Binding serialThreadStateTextToStatusBarTextBlockText = new Binding("serialThreadStateText");
                    serialThreadStateTextToStatusBarTextBlockText.Source = App.ccurrentTool;
                    this.StatusBarText.SetBinding(TextBlock.TextProperty, serialThreadStateTextToStatusBarTextBlockText);
                    setBindingToProgressBar(App.ccurrentTool);
                    Binding serialThreadChangesToApplyToApplyButtonIsEnabled = new Binding("serialThreadChangesToApply");
                    serialThreadChangesToApplyToApplyButtonIsEnabled.Converter = new applyChangesToEnable();
                    serialThreadChangesToApplyToApplyButtonIsEnabled.Source = App.ccurrentTool;
                    Apply_Button.SetBinding(Button.IsEnabledProperty, serialThreadChangesToApplyToApplyButtonIsEnabled);
                    this.SerialNumber.SetBinding(TextBlock.TextProperty, CurrentStruct.getGuiParameter("HEADER_TOOL_SN").getBindigTextValue());
                    // The navigation bar is emptied and a NavigationElement with the tool type's
                    // start page is constructed; the new element is not stored or added in this
                    // method.
                    this.NavigationBar.Children.Clear();
                    switch (App.ccurrentTool.toolType)
                    {
                        case TOOL_TYPE.PROG3:
                        case TOOL_TYPE.TORQBEE:
                        case TOOL_TYPE.ACCUTOOL:
                        case TOOL_TYPE.PROG5:
                        case TOOL_TYPE.TORQUEFOX2:
                        case TOOL_TYPE.OPTIBLIND:
                        case TOOL_TYPE.PANASONIC:

                            new NavigationElement(new ToolInfo(App.ccurrentTool));

                            break;
                        case TOOL_TYPE.IXLELIN:
                            new NavigationElement(new IXLELIN.ToolInfo(App.ccurrentTool));

                            break;
                        case TOOL_TYPE.NIET2:
                        case TOOL_TYPE.RENRILOR:
                            new NavigationElement(new RENRILOR.ToolInfo(App.ccurrentTool));

                            break;
                        case TOOL_TYPE.MV3:
                            new NavigationElement(new MV3.Setup(App.ccurrentTool));

                            break;
                        case TOOL_TYPE.TCB:
                            new NavigationElement(new TCB.ToolInfo(App.ccurrentTool));

                            break;
                        case TOOL_TYPE.SHORTY:
                            new NavigationElement(new BUMBLE.ToolInfo(App.ccurrentTool));

                            break;
                        case TOOL_TYPE.TC_SMALL:
                            new NavigationElement(new TC_SMALL.ToolInfo(App.ccurrentTool));

                            break;
                        default:
                            throw new Exception("Unbekanntes Werkzeug in MainFrame.Button_ToolRead(...)");
                    }
                }
                else
                {
                    this.NavigationBar.Children.Clear();
                    this.MainArea.Children.Clear();
                    Dialog Dialog = new Dialog(DIALOGTYPE.OK, (string)App.mainWindow.FindResource("Dialog_Titel_2"), (string)App.mainWindow.FindResource("Dialog_Message_14"));
                    Dialog.Show();
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Synchronous variant of tool reading. It stops the current tool, searches on the calling
        /// thread, then selects, locks and binds the tool as Button_ToolRead2 does. Every exception
        /// is swallowed.
        /// </summary>
        public void Button_ToolRead(object sender, RoutedEventArgs e)
        {
            try
            {
                Tool firstTool = App.ccurrentTool;
                // Stops the previous tool first: an ETC tool goes through UnLockButton_Click, and
                // any other running com thread is set to SUSPENDED under the tool's lock. Up to 50
                // sleeps of 100 ms (about 5 s) then wait for TERMINATED. After that, Thread.Abort
                // is tried once and the wait ends whether or not it succeeds.
                if (firstTool != null && firstTool.connection != null)
                {
                    if (firstTool.connection.GetType() == typeof(ETCConnection))
                        UnLockButton_Click(null, null);
                    else
                        lock (firstTool)
                        {
                            if (firstTool.comThreadActive == THREAD_STATE.RUN)
                                firstTool.comThreadActive = THREAD_STATE.SUSPENDED;
                        }
                    for (int i = 50; firstTool.comThreadActive != THREAD_STATE.TERMINATED; i--)
                    {
                        if (i == 0)
                        {
                            try
                            {
                                firstTool.comThread.Abort();
                                break;
                            }
                            catch
                            {
                                break;
                            }
                        }
                        Thread.Sleep(100);
                    }
                }


                // Unlike Button_ToolRead1, the search runs on the calling thread and returns its
                // list directly.
                List<Tool> tools = Tool.searchTools(this);

                if (tools.Count > 1)
                {
                    ToolListDialog d = new ToolListDialog(tools);
                    d.Show();
                    App.ccurrentTool = d.Result;
                    foreach (Tool t in tools)
                    {
                        if (t != App.ccurrentTool)
                            t.comThreadActive = THREAD_STATE.SUSPENDED;
                    }
                }
                else if (tools.Count == 1)
                    App.ccurrentTool = tools[0];
                else
                    App.ccurrentTool = null;

                // Same ETC lock handshake as in Button_ToolRead2: queue ETC_LOCK, show the lock
                // dialog, and keep the tool only if it ends up LOCKED.
                if (App.ccurrentTool != null && App.ccurrentTool.connection.GetType() == typeof(ETCConnection))
                {

                    DataStruct ETC_LOCK = new DataStruct("ETC_LOCK", null);
                    ETC_LOCK.getGuiParameter("COMMAND_PARAM").numberValue = 0;
                    ETC_LOCK.getGuiParameter("BOX_NUMBER").numberValue = ((ETCConnection) App.ccurrentTool.connection).boxNumber;
                    ETC_LOCK.controlStruct = true;
                    ETC_LOCK.state = STATE.UNKNOWN;
                    App.ccurrentTool.controlMessages.Enqueue(ETC_LOCK);
                    App.ccurrentTool.environment.estimateStructs++;
                    ((ETCConnection)App.ccurrentTool.connection).wrapped = false;
                    LockDialog LockDialog = new LockDialog(DIALOGTYPE.ABBR, (string)App.mainWindow.FindResource("Lock_Label_0"), "");
                    LockDialog.Show();
                    if (App.ccurrentTool.toolStateDP != TOOL_STATE.LOCKED)
                        App.ccurrentTool = null;
                    else
                    {
                        ((ETCConnection)App.ccurrentTool.connection).wrapped = true;
                        Binding toolStateDpToLockImage0Visibility = new Binding("toolStateDP");
                        toolStateDpToLockImage0Visibility.Source = App.ccurrentTool;
                        toolStateDpToLockImage0Visibility.Converter = new toolStateToLockImageVisibility();
                        toolStateDpToLockImage0Visibility.ConverterParameter = 0;
                        this.LockImage0.SetBinding(Image.VisibilityProperty, toolStateDpToLockImage0Visibility);
                        Binding toolStateDpToLockImage1Visibility = new Binding("toolStateDP");
                        toolStateDpToLockImage1Visibility.Source = App.ccurrentTool;
                        toolStateDpToLockImage1Visibility.Converter = new toolStateToLockImageVisibility();
                        toolStateDpToLockImage1Visibility.ConverterParameter = 1;
                        this.LockImage1.SetBinding(Image.VisibilityProperty, toolStateDpToLockImage1Visibility);
                    }

                }

                if (App.ccurrentTool != null)
                {
                    ThreadPool.QueueUserWorkItem(new WaitCallback(ToolReadThreadProg3.ReadThread), new ThreadingHelper("", App.ccurrentTool, this));
                    DataStruct CurrentStruct = null;
                    int waitToolStructSleeps = 50;
                    while (CurrentStruct == null)
                    {
                        
                        // This wait has no SHORTY case, so a SHORTY tool reaches the default throw
                        // and the method ends in its catch. IXLELIN gets the generic ToolInfo page
                        // further down.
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
                                CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["TOOLCONFIG"];
                                break;
                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                                CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["TOOLDATAA_PRIV"];
                                break;
                            case TOOL_TYPE.MV3:
                                CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["TOOL_VALUES_MV3"];
                                break;
                            case TOOL_TYPE.TCB:
                                CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["RF868SETUP"];
                                break;
                            case TOOL_TYPE.TC_SMALL:
                                CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["CONFIG_TC"];
                                break;

                            default:
                                throw new Exception("Unbekanntes Werkzeug in MainFrame.Button_ToolRead(...)");

                        }

                        if (waitToolStructSleeps == 0) return;
                        Thread.Sleep(100);
                        waitToolStructSleeps--;
                    }
                    Binding toolReadActiveToStackPanelIsEnabled = new Binding("toolReadActive");
                    toolReadActiveToStackPanelIsEnabled.Source = App.ccurrentTool;
                    toolReadActiveToStackPanelIsEnabled.Converter = new InverseBooleanConverter();
                    this.AllButtonsStackPanel.SetBinding(StackPanel.IsEnabledProperty, toolReadActiveToStackPanelIsEnabled);

                    Binding toolReadCompleteToStackPanelIsEnabled = new Binding("toolReadComplete");
                    toolReadCompleteToStackPanelIsEnabled.Source = App.ccurrentTool;
                    this.FileSaveStackPanel.SetBinding(StackPanel.IsEnabledProperty, toolReadCompleteToStackPanelIsEnabled);

                    Binding serialThreadStateTextToStatusBarTextBlockText = new Binding("serialThreadStateText");
                    serialThreadStateTextToStatusBarTextBlockText.Source = App.ccurrentTool;
                    this.StatusBarText.SetBinding(TextBlock.TextProperty, serialThreadStateTextToStatusBarTextBlockText);
                    setBindingToProgressBar(App.ccurrentTool);
                    Binding serialThreadChangesToApplyToApplyButtonIsEnabled = new Binding("serialThreadChangesToApply");
                    serialThreadChangesToApplyToApplyButtonIsEnabled.Converter = new applyChangesToEnable();
                    serialThreadChangesToApplyToApplyButtonIsEnabled.Source = App.ccurrentTool;
                    Apply_Button.SetBinding(Button.IsEnabledProperty, serialThreadChangesToApplyToApplyButtonIsEnabled);
                    this.SerialNumber.SetBinding(TextBlock.TextProperty, CurrentStruct.getGuiParameter("HEADER_TOOL_SN").getBindigTextValue());
                    this.NavigationBar.Children.Clear();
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
                            new NavigationElement(new ToolInfo(App.ccurrentTool));

                            break;
                        case TOOL_TYPE.NIET2:
                        case TOOL_TYPE.RENRILOR:
                            new NavigationElement(new RENRILOR.ToolInfo(App.ccurrentTool));

                            break;
                        case TOOL_TYPE.MV3:
                            new NavigationElement(new MV3.Setup(App.ccurrentTool));

                            break;
                        case TOOL_TYPE.TCB:
                            new NavigationElement(new TCB.ToolInfo(App.ccurrentTool));

                            break;
                        case TOOL_TYPE.TC_SMALL:
                            new NavigationElement(new TC_SMALL.ToolInfo(App.ccurrentTool));

                            break;
                        default:
                            throw new Exception("Unbekanntes Werkzeug in MainFrame.Button_ToolRead(...)");
                    }
                }
                else
                {
                    this.NavigationBar.Children.Clear();
                    this.MainArea.Children.Clear();
                    Dialog Dialog = new Dialog(DIALOGTYPE.OK, (string)App.mainWindow.FindResource("Dialog_Titel_2"), (string)App.mainWindow.FindResource("Dialog_Message_14"));
                    Dialog.Show();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Saves the current tool through a file dialog offering .dat or .xml. A failure to show
        /// the dialog or a cancel ends the method. Otherwise a clone carrying the chosen file name
        /// is handed to FileThread.WriteToFileThread on the thread pool, and the click returns at
        /// once.
        /// </summary>
        private void Button_FileSave(object sender, RoutedEventArgs e)
        {
            if (App.ccurrentTool == null) return;
            SaveFileDialog SaveFileDialog;

            try
            {
                SaveFileDialog = new SaveFileDialog();
                SaveFileDialog.Filter = "*.dat|*.dat|*.xml|*.xml";
                if (SaveFileDialog.ShowDialog() != true) return;

            }
            catch
            {
                return;
            }
            Tool saveFileTool = (Tool)App.ccurrentTool.Clone();

            saveFileTool.environment.fileName = SaveFileDialog.FileName;

            ThreadPool.QueueUserWorkItem(new WaitCallback(FileThread.WriteToFileThread), new ThreadingHelper("", saveFileTool, null));


        }
        /// <summary>
        /// Saves the current tool without a dialog, cloned under the tool's lock, into a folder
        /// tree built from the configured data folder, a type prefix and the serial number.
        /// Example: data folder D:\T, a PROG3 tool with serial 1234 and parameter X give
        /// D:\T\data\PR3_1234\X\PR3_1234_&lt;timestamp&gt;.dat. An empty parameter drops the X
        /// level.
        /// </summary>
        public void Shadow_FileSave(string parameter)
        {
            if (App.ccurrentTool == null) return;

            Tool saveFileTool;
            lock (App.ccurrentTool)
            {
                saveFileTool = (Tool)App.ccurrentTool.Clone();
            }

            DateTime savingTime = DateTime.Now;

            String initialProgramFolder = App.configurationEtc.dataFolder;

            string toolTypeShort = "";
            // Unlisted tool types give an empty prefix, so the folder becomes just an underscore
            // followed by the serial number.
            switch (saveFileTool.toolType)
            {
                case TOOL_TYPE.PROG3:
                    toolTypeShort = "PR3";
                    break;
                case TOOL_TYPE.IXLELIN:
                    toolTypeShort = "RB";
                    break;
                case TOOL_TYPE.TORQUEFOX2:
                    toolTypeShort = "TF3";
                    break;
                case TOOL_TYPE.OPTIBLIND:
                    toolTypeShort = "OPBL";
                    break;
                case TOOL_TYPE.ACCUTOOL:
                    toolTypeShort = "ACT";
                    break;
                case TOOL_TYPE.TORQBEE:
                    toolTypeShort = "TB";
                    break;
                case TOOL_TYPE.NIET2:
                    toolTypeShort = "NT2";
                    break;
                case TOOL_TYPE.RENRILOR:
                    toolTypeShort = "PR";
                    break;
                case TOOL_TYPE.TCB:
                    toolTypeShort = "TCB";
                    break;
                case TOOL_TYPE.MV3:
                    toolTypeShort = "MV3";
                    break;
                case TOOL_TYPE.SHORTY:
                    toolTypeShort = "SHY";
                    break;
                case TOOL_TYPE.PROG5:
                    toolTypeShort = "PR5";
                    break;
                case TOOL_TYPE.TC_SMALL:
                    toolTypeShort = "TC_EAI2O4";
                    break;
                case TOOL_TYPE.PANASONIC:
                    toolTypeShort = "TB-PANASONIC";
                    break;
                default:
                    toolTypeShort = "";
                    break;
            }

            // Creates each missing folder level in turn; if any creation throws, nothing is
            // written and the method returns silently.
            try
            {
                if (!Directory.Exists(initialProgramFolder + "\\data"))
                    Directory.CreateDirectory(initialProgramFolder + "\\data");
                if (!Directory.Exists(initialProgramFolder + "\\data\\" + toolTypeShort + "_" + saveFileTool.toolSerienNumber))
                    Directory.CreateDirectory(initialProgramFolder + "\\data\\" + toolTypeShort + "_" + saveFileTool.toolSerienNumber);
                if (parameter != "" && !Directory.Exists(initialProgramFolder + "\\data\\" + toolTypeShort + "_" + saveFileTool.toolSerienNumber + "\\" + parameter))
                    Directory.CreateDirectory(initialProgramFolder + "\\data\\" + toolTypeShort + "_" + saveFileTool.toolSerienNumber + "\\" + parameter);

            }
            catch
            {
                return;
            }


            saveFileTool.environment.fileName = initialProgramFolder + "\\data\\";
            saveFileTool.environment.fileName += toolTypeShort + "_" + saveFileTool.toolSerienNumber + "\\";
            if (parameter != "")
                saveFileTool.environment.fileName += parameter + "\\";
            saveFileTool.environment.fileName += toolTypeShort + "_" + saveFileTool.toolSerienNumber + "_";
            // Four-digit year, then two-digit month, day, hour, minute and second (hour 9 becomes
            // 09). Apostrophes separate the time parts, where a colon would not be allowed in a
            // Windows file name.
            saveFileTool.environment.fileName += String.Format("{0:0000}.{1:00}.{2:00}_{3:00}'{4:00}'{5:00}", savingTime.Year, savingTime.Month, savingTime.Day,
                savingTime.Hour, savingTime.Minute, savingTime.Second) + ".dat";


            ThreadPool.QueueUserWorkItem(new WaitCallback(FileThread.WriteToFileThread), new ThreadingHelper("", saveFileTool, null));


        }




        /// <summary>
        /// Opens a .xml or .dat file as a tool. The file is parsed on thread-pool threads into a
        /// new Tool with a FileConnection. It is either offered for import into the running
        /// connected tool or replaces the current tool outright. At the end the navigation is
        /// rebuilt for whichever tool is current. All waits here run on the UI thread with
        /// Thread.Sleep.
        /// </summary>
        private void Button_FileRead(object sender, RoutedEventArgs e)
        {
            OpenFileDialog OpenFileDialog;
            Tool readInTool;
            try
            {
                OpenFileDialog = new OpenFileDialog();
                OpenFileDialog.Filter = "*.xml;*.dat|*.xml;*.dat";
                if (OpenFileDialog.ShowDialog() != true) return;
            }
            catch
            {
                return;
            }


            readInTool = new Tool();
            readInTool.environment.fileName = OpenFileDialog.FileName;
            readInTool.connection = new FileConnection("File");

            // Two workers are queued: one reads the file, the other is the same read thread used
            // for live tools, here with the FileConnection as the tool's connection.
            ThreadPool.QueueUserWorkItem(new WaitCallback(FileThread.ReadFromFileThread), new ThreadingHelper("", readInTool, null));
            ThreadPool.QueueUserWorkItem(new WaitCallback(ToolReadThreadProg3.ReadThread), new ThreadingHelper("", readInTool, null));



            // The button panel and save button follow the file tool while it is read, so they stay
            // disabled until that read has finished.
            Binding toolReadActiveToStackPanelIsEnabled = new Binding("toolReadActive");
            toolReadActiveToStackPanelIsEnabled.Source = readInTool;
            toolReadActiveToStackPanelIsEnabled.Converter = new InverseBooleanConverter();
            this.AllButtonsStackPanel.SetBinding(StackPanel.IsEnabledProperty, toolReadActiveToStackPanelIsEnabled);

            Binding toolReadCompleteToStackPanelIsEnabled = new Binding("toolReadComplete");
            toolReadCompleteToStackPanelIsEnabled.Source = readInTool;
            this.FileSaveStackPanel.SetBinding(StackPanel.IsEnabledProperty, toolReadCompleteToStackPanelIsEnabled);




            // Waits up to 30 sleeps of 100 ms (about 3 s) for the file reader to set the tool
            // type. If it is still UNKNOWN, a log entry is written and the method returns, with
            // the panels still bound to readInTool.
            int waitToolTypeSleeps = 30;

            while (readInTool.toolType == TOOL_TYPE.UNKNOWN)
            {
                if (waitToolTypeSleeps == 0)
                {
                    threadingHelper.addLog("Tool-Typ kann nicht ermittelt werden");
                    return;
                }
                waitToolTypeSleeps--;
                Thread.Sleep(100);
            }
            if (App.ccurrentTool != null)
            {
                // PROG3, TORQBEE and PROG5 files are treated as interchangeable. A file of one of
                // these types, read while the current tool is another of them, takes over the
                // current tool's type, so the same-type check below passes. Example: a PROG3 file
                // with a connected PROG5 becomes PROG5.
                if (readInTool.toolType == TOOL_TYPE.PROG3 && (App.ccurrentTool.toolType == TOOL_TYPE.TORQBEE || App.ccurrentTool.toolType == TOOL_TYPE.PROG5) ||
                    readInTool.toolType == TOOL_TYPE.TORQBEE && (App.ccurrentTool.toolType == TOOL_TYPE.PROG3 || App.ccurrentTool.toolType == TOOL_TYPE.PROG5) ||
                    readInTool.toolType == TOOL_TYPE.PROG5 && (App.ccurrentTool.toolType == TOOL_TYPE.TORQBEE || App.ccurrentTool.toolType == TOOL_TYPE.PROG3))
                {
                    readInTool.toolType = App.ccurrentTool.toolType;
                }
            }
            bool importedIntoCurrentTool = false;
            // Import into the connected tool happens only when its com thread is running, the user
            // is ADMINISTRATOR or MANUFACTURER, and the types match; in every other case the file
            // tool replaces the current tool further down.
            if (App.ccurrentTool != null && App.ccurrentTool.comThreadActive == THREAD_STATE.RUN)
            {
                if (runlevel == RUNLEVEL.ADMINISTRATOR || runlevel == RUNLEVEL.MANUFACTURER)
                {
                    if (App.ccurrentTool.toolType == readInTool.toolType)
                    {
                        // The flag is set before the unlimited wait below, which runs while the
                        // reader is RUN or UNDEFINED. If the read ends without completing, nothing
                        // is imported and the connected tool stays current.
                        importedIntoCurrentTool = true;

                        //warten bis das Lesen der Datei komplett abgeschlossen ist
                        while (
                            !readInTool.toolReadComplete
                            &&
                            (readInTool.comThreadActive == THREAD_STATE.RUN || readInTool.comThreadActive == THREAD_STATE.UNDEFINED)
                            )
                            Thread.Sleep(100);

                        //wenn der Thread, der aus der Datei liest unerwartet geschlossen wird, 
                        //dann soll non nichts machen
                        if (readInTool.toolReadComplete)
                        {
                            //abfrage der SN's
                            String strAppSn = "1", strReadInSn = "2";

                            // The two serial strings start out different, so a tool type without a
                            // case, which only writes a log entry, always leads to the plain
                            // import dialog.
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
                                    strAppSn = App.ccurrentTool.getParameter("TOOLCONFIG", "HEADER_TOOL_SN").InvariantCultureTextValue;
                                    strReadInSn = readInTool.getParameter("TOOLCONFIG", "HEADER_TOOL_SN").InvariantCultureTextValue;
                                    break;
                                case TOOL_TYPE.NIET2:
                                case TOOL_TYPE.RENRILOR:
                                    strAppSn = App.ccurrentTool.getParameter("TOOLDATAA_PRIV", "HEADER_TOOL_SN").InvariantCultureTextValue;
                                    strReadInSn = readInTool.getParameter("TOOLDATAA_PRIV", "HEADER_TOOL_SN").InvariantCultureTextValue;
                                    break;
                                case TOOL_TYPE.MV3:
                                    strAppSn = App.ccurrentTool.getParameter("TOOL_VALUES_MV3", "HEADER_TOOL_SN").InvariantCultureTextValue;
                                    strReadInSn = readInTool.getParameter("TOOL_VALUES_MV3", "HEADER_TOOL_SN").InvariantCultureTextValue;
                                    break;
                                case TOOL_TYPE.TC_SMALL:
                                    strAppSn = App.ccurrentTool.getParameter("CONFIG_TC", "HEADER_TOOL_SN").InvariantCultureTextValue;
                                    strReadInSn = readInTool.getParameter("CONFIG_TC", "HEADER_TOOL_SN").InvariantCultureTextValue;
                                    break;
                                case TOOL_TYPE.SHORTY:
                                    strAppSn = App.ccurrentTool.getParameter("BUMBLE_VALUE_0", "HEADER_TOOL_SN").InvariantCultureTextValue;
                                    strReadInSn = readInTool.getParameter("BUMBLE_VALUE_0", "HEADER_TOOL_SN").InvariantCultureTextValue;
                                    break;
                                default:
                                    threadingHelper.addLog("Import-Wiederherstellung: Tool-Typ unbekannt");
                                    break;
                            }
                            // A file whose serial number equals this literal is treated as
                            // belonging to the connected tool.
                            if (strReadInSn == "99999999")
                                strReadInSn = strAppSn;

                            //show program-restore-dialog or Importdialog
                            if (strAppSn == strReadInSn)
                            {
                                // With the same serial number, OK restores the file into the tool
                                // by opening Import in RESTORE mode and pressing its OK button in
                                // code. Any other answer opens the extended import instead.
                                // Different serial numbers get the plain import.
                                Dialog restoreDialog = new Dialog(DIALOGTYPE.OK_ABBR, (string)App.mainWindow.FindResource("Dialog_Titel_1"), (string)App.mainWindow.FindResource("Dialog_Message_29"));
                                restoreDialog.Show();
                                if (restoreDialog.Result == DIALOGRESULT.OK)
                                {

                                    Import ImportWindow = new Import(readInTool, IMPORTDIALOGTYPE.RESTORE);
                                    ImportWindow.Show();
                                    ImportWindow.pressOkButton();
                                }
                                else
                                {
                                    Import ImportWindow = new Import(readInTool, IMPORTDIALOGTYPE.EXTENDED_IMPORT);
                                    ImportWindow.Show();
                                }
                            }
                            else
                            {
                                Import ImportWindow = new Import(readInTool, IMPORTDIALOGTYPE.IMPORT);
                                ImportWindow.Show();
                            }

                            // The save button and progress bar return to the connected tool, since
                            // they were bound to the file tool near the top of this method.
                            toolReadCompleteToStackPanelIsEnabled = new Binding("toolReadComplete");
                            toolReadCompleteToStackPanelIsEnabled.Source = App.ccurrentTool;
                            this.FileSaveStackPanel.SetBinding(StackPanel.IsEnabledProperty, toolReadCompleteToStackPanelIsEnabled);

                            setBindingToProgressBar(App.ccurrentTool);
                        }
                    }
                }
            }

            if (!importedIntoCurrentTool)
            {
                //Kill laufenden Thread für Werkzeugdateninterpretation, wenn der DataStruct-Import NICHT in ein anderes Tool erfolgt
                Tool firstTool2 = App.ccurrentTool;
                // Same stop sequence as Button_ToolRead: unlock or suspend, wait up to about 5 s
                // for TERMINATED, then try Abort once.
                if (firstTool2 != null && firstTool2.connection != null)
                {
                    if (firstTool2.connection.GetType() == typeof(ETCConnection))
                        UnLockButton_Click(null, null);
                    else
                        lock (firstTool2)
                        {
                            if (firstTool2.comThreadActive == THREAD_STATE.RUN)
                                firstTool2.comThreadActive = THREAD_STATE.SUSPENDED;
                        }
                    for (int i = 50; firstTool2.comThreadActive != THREAD_STATE.TERMINATED; i--)
                    {
                        if (i == 0)
                        {
                            try
                            {
                                firstTool2.comThread.Abort();
                            }
                            catch
                            {
                            }
                            break;
                        }
                        Thread.Sleep(100);
                    }
                }

                //übergeben der Tool-Objekt Referenz an das tool Objekt, das angezeigt wird
                App.ccurrentTool = readInTool;

                #region DataStruct-Import in aktuelles angeschlossenes Tool


                // The status text shows MainFrame_Label_4 as a dynamic resource while the file
                // tool is being read in.
                StatusBarText.SetResourceReference(TextBlock.TextProperty, "MainFrame_Label_4");
                DataStruct CurrentStruct = null;
                int waitToolStructSleeps = 50;
                int dataStructCount = 0;
                // Waits until the key struct exists and is SYNCRONIZED. For TORQBEE and IXLELIN it
                // also waits until the firmware version is no longer 0.0.0.0.
                while (CurrentStruct == null || CurrentStruct != null && CurrentStruct.state != STATE.SYNCRONIZED || ((App.ccurrentTool.toolType == TOOL_TYPE.TORQBEE || App.ccurrentTool.toolType == TOOL_TYPE.IXLELIN) && App.ccurrentTool.compareFWVersion(new int[] { 0, 0, 0, 0 }) == 0))
                {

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
                            CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["TOOLCONFIG"];
                            break;
                        case TOOL_TYPE.NIET2:
                        case TOOL_TYPE.RENRILOR:
                            CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["TOOLDATAA_PRIV"];
                            break;
                        case TOOL_TYPE.MV3:
                            CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["TOOL_VALUES_MV3"];
                            break;
                        case TOOL_TYPE.TCB:
                            CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["RF868SETUP"];
                            break;
                        case TOOL_TYPE.SHORTY:
                            CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["BUMBLE_VALUE_0"];
                            break;
                        case TOOL_TYPE.TC_SMALL:
                            CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["CONFIG_TC"];
                            break;
                        default:
                            throw new Exception("Unbekanntes Werkzeug in MainFrame.Button_FileRead(...)");
                    }
                    if (waitToolStructSleeps == 0)
                        return;
                    Thread.Sleep(100);
                    //maximale Anzahl an Schleifendurchläufen
                    int N = App.ccurrentTool.dataStructsHash.Count;
                    // The 50-pass budget only shrinks on passes where the struct count did not
                    // change, so the wait has no fixed limit while the reader keeps adding
                    // structs. Example: counts of 4, 9, 9 and 9 on four passes use up two units.
                    // After 50 passes without growth, the method returns without rebuilding the
                    // navigation.
                    if (N == dataStructCount)
                        waitToolStructSleeps--;
                    dataStructCount = N;
                }
                // Reached only once the key struct is SYNCRONIZED, so the serial number binding
                // starts from a value that has been read.
                SerialNumber.SetBinding(TextBlock.TextProperty, CurrentStruct.getGuiParameter("HEADER_TOOL_SN").getBindigTextValue());

                #endregion
            }

            // Both branches arrive here with App.ccurrentTool set, either to the connected tool or
            // to the file tool. A type without a case throws out of this click handler, since this
            // part is outside any try.
            NavigationBar.Children.Clear();
            switch (App.ccurrentTool.toolType)
            {
                case TOOL_TYPE.PROG3:
                case TOOL_TYPE.TORQBEE:
                case TOOL_TYPE.ACCUTOOL:
                case TOOL_TYPE.PROG5:
                case TOOL_TYPE.TORQUEFOX2:
                case TOOL_TYPE.OPTIBLIND:
                case TOOL_TYPE.PANASONIC:
                    new NavigationElement(new ToolInfo(App.ccurrentTool));
                    break;
                case TOOL_TYPE.IXLELIN:
                    new NavigationElement(new IXLELIN.ToolInfo(App.ccurrentTool));

                    break;
                case TOOL_TYPE.NIET2:
                case TOOL_TYPE.RENRILOR:
                    new NavigationElement(new RENRILOR.ToolInfo(App.ccurrentTool));

                    break;
                case TOOL_TYPE.MV3:
                    new NavigationElement(new MV3.Setup(App.ccurrentTool));

                    break;
                case TOOL_TYPE.TCB:
                    new NavigationElement(new TCB.ToolInfo(App.ccurrentTool));

                    break;
                case TOOL_TYPE.SHORTY:
                    new NavigationElement(new BUMBLE.ToolInfo(App.ccurrentTool));

                    break;
                case TOOL_TYPE.TC_SMALL:
                    new NavigationElement(new TC_SMALL.ToolInfo(App.ccurrentTool));

                    break;
                default:
                    throw new Exception("Unbekanntes Werkzeug in MainFrame.Button_FileRead(...)");
            }

            return;
        }


        /// <summary>
        /// Loads a file into a new Tool without touching App.ccurrentTool or the navigation; only
        /// the progress bar is bound to it. It waits up to about 5 s for the read to start and up
        /// to about 5 s more for it to complete. The tool is returned either way, so the caller has
        /// to check toolReadComplete.
        /// </summary>
        public Tool ReadToolFromFile(String fileName)
        {
            Tool readInTool = new Tool();
            readInTool.environment.fileName = fileName;
            readInTool.connection = new FileConnection("File");

            ThreadPool.QueueUserWorkItem(new WaitCallback(FileThread.ReadFromFileThread), new ThreadingHelper("", readInTool, null));
            ThreadPool.QueueUserWorkItem(new WaitCallback(ToolReadThreadProg3.ReadThread), new ThreadingHelper("", readInTool, null));

            setBindingToProgressBar(readInTool);


            int waitToolTypeSleeps = 50;

            while (readInTool.toolReadActive == false)
            {
                // The post-decrement compares before subtracting, so starting at 50 allows 50
                // sleeps before the break.
                if (waitToolTypeSleeps-- == 0) break;
                Thread.Sleep(100);
            }
            waitToolTypeSleeps = 50;
            while (readInTool.toolReadActive == true && readInTool.toolReadComplete == false)
            {
                if (waitToolTypeSleeps-- == 0) break;
                Thread.Sleep(100);
            }

            return readInTool;
        }

        private void LogonButton_Click(object sender, RoutedEventArgs e)
        {
            LogonPageDraleria logonPageDialog = new LogonPageDraleria();
            logonPageDialog.Show();
        }

        /// <summary>
        /// Connects only to tools found on serial ports; the runlevel setter enables this button
        /// for the administrator-type levels only. A tool in boot mode may be sent to the update
        /// page. Any other tool is read with readOutQuick set and plausibilityControl cleared, and
        /// the navigation and main areas are left empty.
        /// </summary>
        private void USB_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Tool firstTool = App.ccurrentTool;
                if (firstTool != null && firstTool.connection != null)
                {
                    if (firstTool.connection.GetType() == typeof(ETCConnection))
                        UnLockButton_Click(null, null);
                    else
                        lock (firstTool)
                        {
                            if (firstTool.comThreadActive == THREAD_STATE.RUN)
                                firstTool.comThreadActive = THREAD_STATE.SUSPENDED;
                        }
                    for (int i = 50; firstTool.comThreadActive != THREAD_STATE.TERMINATED; i--)
                    {
                        if (i == 0)
                        {
                            try
                            {
                                firstTool.comThread.Abort();
                                break;
                            }
                            catch
                            {
                                break;
                            }
                        }
                        Thread.Sleep(100);
                    }
                }


                List<Tool> tools = Tool.searchTools(this);
                List<Tool> serialTools = new List<Tool>();

                // Keeps only tools whose connection is exactly SerialPortConnection; tools found
                // over other connections are dropped here without their com threads being
                // suspended.
                foreach (Tool t in tools)
                {
                    if (t.connection.GetType() == typeof(SerialPortConnection))
                        serialTools.Add(t);
                }
                tools = serialTools;
                if (tools.Count > 1)
                {
                    ToolListDialog d = new ToolListDialog(tools);
                    d.Show();
                    App.ccurrentTool = d.Result;
                    foreach (Tool t in tools)
                    {
                        if (t != App.ccurrentTool)
                            t.comThreadActive = THREAD_STATE.SUSPENDED;
                    }
                }
                else if (tools.Count == 1)
                    App.ccurrentTool = tools[0];
                else
                    App.ccurrentTool = null;

                if (App.ccurrentTool != null && App.ccurrentTool.connection.GetType() != typeof(ETCConnection))
                {
                    // The VERSION struct's TOOL_TYPE parameter reads BOOT for a tool in boot mode.
                    // EVALUATOR, PROGRAMMER, NET_ADMINISTRATOR and GAUGING only get a message, and
                    // the tool is suspended. ADMINISTRATOR and MANUFACTURER may open the
                    // UpdatePage; declining suspends the tool. Other levels fall through with no
                    // action.
                    if (App.ccurrentTool.getParameter("VERSION", "TOOL_TYPE").textValue == "BOOT")
                    {
                        switch (runlevel)
                        {
                            case RUNLEVEL.EVALUATOR:
                            case RUNLEVEL.PROGRAMMER:
                            case RUNLEVEL.NET_ADMINISTRATOR:
                            case RUNLEVEL.GAUGING:
                                Dialog BootDialog = new Dialog(DIALOGTYPE.OK, (string)App.mainWindow.FindResource("Dialog_Titel_1"), "Werkzeug im Boot-Modus gefunden");
                                BootDialog.Show();
                                App.ccurrentTool.comThreadActive = THREAD_STATE.SUSPENDED;
                                break;
                            case RUNLEVEL.ADMINISTRATOR:
                            case RUNLEVEL.MANUFACTURER:
                                Dialog BootDialog2 = new Dialog(DIALOGTYPE.OK_ABBR, (string)App.mainWindow.FindResource("Dialog_Titel_1"), "Werkzeug im Boot-Modus gefunden, Update starten?");
                                BootDialog2.Show();
                                if (BootDialog2.Result == DIALOGRESULT.OK)
                                {
                                    this.NavigationBar.Children.Clear();
                                    this.MainArea.Children.Clear();
                                    new NavigationElement(new UpdatePage(App.ccurrentTool));
                                    Binding serialThreadStateTextToStatusBarTextBlockText = new Binding("serialThreadStateText");
                                    serialThreadStateTextToStatusBarTextBlockText.Source = App.ccurrentTool;
                                    this.StatusBarText.SetBinding(TextBlock.TextProperty, serialThreadStateTextToStatusBarTextBlockText);
                                }
                                else
                                {
                                    App.ccurrentTool.comThreadActive = THREAD_STATE.SUSPENDED;
                                }
                                break;
                        }
                    }
                    else
                    {
                        App.ccurrentTool.plausibilityControl = false;
                        App.ccurrentTool.readOutQuick = true;
                        // The read thread is queued only while the com thread is still RUN. The
                        // wait allows 101 lookups with 100 sleeps, about 10 s. Types without a
                        // case here, SHORTY and TC_SMALL among them, throw into the outer catch.
                        if (App.ccurrentTool.comThreadActive == THREAD_STATE.RUN)
                            ThreadPool.QueueUserWorkItem(new WaitCallback(ToolReadThreadProg3.ReadThread), new ThreadingHelper("", App.ccurrentTool, null));
                        DataStruct CurrentStruct = null;
                        int waitToolStructSleeps = 100;
                        while (CurrentStruct == null)
                        {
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
                                    CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["TOOLCONFIG"];
                                    break;
                                case TOOL_TYPE.NIET2:
                                case TOOL_TYPE.RENRILOR:
                                    CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["TOOLDATAA_PRIV"];
                                    break;
                                case TOOL_TYPE.MV3:
                                    CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["TOOL_VALUES_MV3"];
                                    break;
                                case TOOL_TYPE.TCB:
                                    CurrentStruct = (DataStruct)App.ccurrentTool.dataStructsHash["RF868SETUP"];
                                    break;
                                default:
                                    throw new Exception("Unbekanntes Werkzeug in MainFrame.Button_ToolRead(...)");
                            }
                            if (waitToolStructSleeps == 0) return;
                            Thread.Sleep(100);
                            waitToolStructSleeps--;
                        }
                        this.SerialNumber.SetBinding(TextBlock.TextProperty, CurrentStruct.getGuiParameter("HEADER_TOOL_SN").getBindigTextValue());
                        Binding serialThreadStateTextToStatusBarTextBlockText = new Binding("serialThreadStateText");
                        serialThreadStateTextToStatusBarTextBlockText.Source = App.ccurrentTool;
                        this.StatusBarText.SetBinding(TextBlock.TextProperty, serialThreadStateTextToStatusBarTextBlockText);
                        setBindingToProgressBar(App.ccurrentTool);
                        Binding serialThreadChangesToApplyToApplyButtonIsEnabled = new Binding("serialThreadChangesToApply");
                        serialThreadChangesToApplyToApplyButtonIsEnabled.Converter = new applyChangesToEnable();
                        serialThreadChangesToApplyToApplyButtonIsEnabled.Source = App.ccurrentTool;
                        Apply_Button.SetBinding(Button.IsEnabledProperty, serialThreadChangesToApplyToApplyButtonIsEnabled);
                        // Both areas are cleared and no page is opened, so only the status,
                        // progress and Apply bindings reflect the tool.
                        this.NavigationBar.Children.Clear();
                        this.MainArea.Children.Clear();
                    }
                }
                else
                {
                    this.NavigationBar.Children.Clear();
                    this.MainArea.Children.Clear();
                    Dialog Dialog = new Dialog(DIALOGTYPE.OK, (string)App.mainWindow.FindResource("Dialog_Titel_2"), (string)App.mainWindow.FindResource("Dialog_Message_14"));
                    Dialog.Show();
                }
            }
            catch (Exception)
            {
            }

        }

        private void Setup_Click(object sender, RoutedEventArgs e)
        {

            GuiSetup setup = new GuiSetup(this);
            setup.Show();
        }

        /// <summary>
        /// Applies to the listed types, and to MV3 when compareFWVersion against Tool.V1_0_3_2 is
        /// not negative. It sets OPT_PROG_NUMBER to 3 in a FORMAT struct, created if missing. Every
        /// struct is marked SYNCRONIZED first, so FORMAT alone is then CHANGED, and the write
        /// permit is granted. Up to 499 sleeps of 100 ms (about 50 s) wait on the UI thread for
        /// FORMAT to become SYNCRONIZED or the com thread to leave RUN/UNDEFINED. A null current
        /// tool ends silently in the catch.
        /// </summary>
        private void Restart_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                Tool Tool = App.ccurrentTool;
                if (Tool.toolType == TOOL_TYPE.ACCUTOOL || Tool.toolType == TOOL_TYPE.PROG3 || Tool.toolType == TOOL_TYPE.TORQBEE ||
                  Tool.toolType == TOOL_TYPE.PROG5 || Tool.toolType == TOOL_TYPE.IXLELIN || Tool.toolType == TOOL_TYPE.TORQUEFOX2 ||
                  Tool.toolType == TOOL_TYPE.OPTIBLIND || (Tool.toolType == TOOL_TYPE.MV3 && Tool.compareFWVersion(toolmanager.Parameter.Tool.V1_0_3_2) >= 0))
                {
                    DataStruct ds = (DataStruct)Tool.dataStructsHash["FORMAT"];
                    if (ds == null)
                    {
                        ds = new DataStruct("FORMAT", null);
                        ds.state = STATE.SYNCRONIZED;
                        Tool.dataStructsHash.Add("FORMAT", ds);
                    }
                    ds.getGuiParameter("OPT_PROG_NUMBER").numberValue = 3;
                    foreach (DictionaryEntry dictEntry in Tool.dataStructsHash)
                        ((DataStruct)dictEntry.Value).state = STATE.SYNCRONIZED;
                    ds.state = STATE.CHANGED;
                    Tool.environment.comThreadPermitWrite = true;
                    int i = 500;
                    while (ds.state != STATE.SYNCRONIZED && (Tool.comThreadActive == THREAD_STATE.RUN || Tool.comThreadActive == THREAD_STATE.UNDEFINED))
                    {
                        i--;
                        if (i == 0)
                            break;
                        Thread.Sleep(100);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Suspends the com thread before closing the connection; with no current tool or
        /// connection, the resulting exception is swallowed.
        /// </summary>
        private void Disconnect_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                App.ccurrentTool.comThreadActive = THREAD_STATE.SUSPENDED;
                App.ccurrentTool.connection.close();
                return;
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// Shows a Dialog built from args and returns the user's choice, logging the message and
        /// the choice through threadingHelper.
        /// </summary>
        public DIALOGRESULT ShowDialog(Dialog.DialogArgs args)
        {
            this.threadingHelper.addLog("Dialog eingeblendet: " + args.message);
            Dialog d = new Dialog(args.type, args.titel, args.message);
            d.Show();
            this.threadingHelper.addLog("Dialog-Auswahl: " + d.Result.ToString());
            return d.Result;
        }
        public void ClearMainArea()
        {
            this.NavigationBar.Children.Clear();
            this.MainArea.Children.Clear();
        }

        /// <summary>
        /// Toggles the log window on its own thread. IsVisible is read synchronously through its
        /// dispatcher, then the window is hidden or shown there. Hiding sets Visibility instead of
        /// closing, so the same window object is reused on the next toggle.
        /// </summary>
        private void Log_Button_Click(object sender, RoutedEventArgs e)
        {
            if ((bool)App.logWindow.Dispatcher.Invoke(DispatcherPriority.SystemIdle, new Func<bool>(() => { return App.logWindow.IsVisible; })))
                App.logWindow.Dispatcher.Invoke(DispatcherPriority.SystemIdle, new Action(() => App.logWindow.Visibility = Visibility.Hidden));
            else
                App.logWindow.Dispatcher.Invoke(DispatcherPriority.SystemIdle, new Action(() => App.logWindow.Show()));
        }

        /// <summary>
        /// Prints a clone of the current tool, which the selection dialog receives by ref and may
        /// replace. A result of OK_ABBR returns without printing. When PrintAll is false, the
        /// PrintWindow is created on this thread. Otherwise it gets its own STA thread and
        /// dispatcher loop.
        /// </summary>
        private void Button_Print(object sender, RoutedEventArgs e)
        {
            if (App.ccurrentTool != null)
            {
                Tool tool = (Tool)App.ccurrentTool.Clone();
                PrintSelectionDialog printSelectionDialog = new PrintSelectionDialog(ref tool);
                printSelectionDialog.Show();
                if (printSelectionDialog.Result == DIALOGRESULT.OK_ABBR)
                    return;
                if (!printSelectionDialog.PrintAll)
                {
                    new PrintWindow(tool, false);
                    return;
                }
                Thread printWindowThread = new Thread(new ThreadStart(() =>
                    {
                        PrintWindow printWindow = new PrintWindow(tool, true);
                        // Closing the print window tries to abort its print thread and shuts its
                        // dispatcher down, which ends Dispatcher.Run below and with it the thread.
                        printWindow.Closed += new EventHandler((sender2, e2) =>
                            {
                                try
                                {
                                    printWindow.printThreadInstance.Abort();
                                }
                                catch
                                {
                                }
                                printWindow.Dispatcher.InvokeShutdown();
                            });
                        try
                        {
                            Dispatcher.Run();
                        }
                        catch
                        {
                        }
                    }));
                printWindowThread.SetApartmentState(ApartmentState.STA);
                printWindowThread.Start();
            }
        }

        #region Lock Stuff
        /// <summary>
        /// Swaps the visibility of the two lock images and shows LockButton only when image 0 was
        /// hidden before the swap. Example: image 0 Visible and image 1 Hidden become Hidden and
        /// Visible, and LockButton is hidden.
        /// </summary>
        private void LockButton_Click(object sender, RoutedEventArgs e)
        {
            Visibility tempVisibility = LockImage0.Visibility;
            LockImage0.Visibility = LockImage1.Visibility;
            LockImage1.Visibility = tempVisibility;
            if (tempVisibility == Visibility.Hidden)
                LockButton.Visibility = Visibility.Visible;
            else
                LockButton.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// For a locked ETC tool, queues LockDialog.unlockThread on the thread pool and returns at
        /// once. In every other case, including ETC tools that are not locked, a RUN or UNDEFINED
        /// com thread is set to SUSPENDED and the connection is closed. The stop sequences in the
        /// read and USB handlers call this for ETC tools.
        /// </summary>
        public void UnLockButton_Click(object sender, RoutedEventArgs e)
        {
            if (App.ccurrentTool != null &&
                App.ccurrentTool.connection != null &&
                App.ccurrentTool.connection.GetType() == typeof(ETCConnection) &&
                App.ccurrentTool.toolStateDP == TOOL_STATE.LOCKED)
            {
                ThreadPool.QueueUserWorkItem(new WaitCallback(LockDialog.unlockThread), new ThreadingHelper("", App.ccurrentTool, null));
                return;
            }
            if (App.ccurrentTool.comThreadActive == THREAD_STATE.RUN || App.ccurrentTool.comThreadActive == THREAD_STATE.UNDEFINED)
                App.ccurrentTool.comThreadActive = THREAD_STATE.SUSPENDED;

            App.ccurrentTool.connection.close();
            return;
        }
        /// <summary>
        /// A mouse-down on the unlock element runs the same logic as a click, with no routed event
        /// arguments.
        /// </summary>
        private void UnLockButton_MouseDown(object sender, MouseButtonEventArgs e)
        {
            UnLockButton_Click(sender, null);
        }
        #endregion
    }
}
