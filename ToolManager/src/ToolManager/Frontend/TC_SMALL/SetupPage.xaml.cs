/*
 * Builds a WPF setup page for one tool by binding its text boxes, combo boxes, check boxes and
 * status images to parameters of the tool's CONFIG_TC, STATE_TC and EA_TC data structs, creating
 * CONFIG_TC and SERIAL_NUMBER_TC first when they are missing. Selecting the status or test tab
 * sets a read flag in the tool's environment and queues Tool.StateUpdater or Tool.EAsUpdater on
 * the thread pool, and leaving that tab clears the flag again. The buttons and the test check box
 * send requests by marking or enqueuing DataStructs with state CHANGED and setting
 * comThreadPermitWrite. A reset goes through this page's tool, and the other requests go through
 * App.ccurrentTool.controlMessages. A static weak table records the newest page per tool, so an
 * older page's finalizer leaves the read flags alone while a newer page for the same tool is still
 * alive.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using toolmanager.Parameter;
using WinForms = System.Windows.Forms;

namespace toolmanager.Frontend.TC_SMALL
{
    /// <summary>
    /// Interaktionslogik für SetupPage.xaml
    /// </summary>
    public partial class Setup : UserControl
    {
        /// <summary>
        /// Backs pageLabel, and its registered name matches the CLR wrapper below. A page built
        /// with the parameterless constructor keeps the default "???", because only the tool
        /// constructor assigns a label.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(String), typeof(Setup), new UIPropertyMetadata("???"));

        /// <summary>
        /// The tool whose data structs this page edits. It is null when the parameterless
        /// constructor is used, and then the finalizer returns early and the tab handler leaves all
        /// flags alone.
        /// </summary>
        private toolmanager.Parameter.Tool tool { get; set; }
        // Newest page built for each tool, held weakly so it does not keep the page alive.
        private static readonly System.Runtime.CompilerServices.ConditionalWeakTable<toolmanager.Parameter.Tool, WeakReference> latestPages =
            new System.Runtime.CompilerServices.ConditionalWeakTable<toolmanager.Parameter.Tool, WeakReference>();
        private static void PropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Setup setup = (Setup)obj;
            
        }
        /// <summary>
        /// Runs on the finalizer thread after the page is collected. A short WeakReference is
        /// cleared before finalization, so when this page is still the table's entry, Target is
        /// null and the three environment flags are switched off. If a newer page for the same tool
        /// has replaced the entry and is still reachable, Target is non-null and the method
        /// returns, leaving that page's tab-driven reading running.
        /// </summary>
        ~Setup()
        {
            if (tool == null) return;
            WeakReference latest;
            if (latestPages.TryGetValue(tool, out latest) && latest.Target != null) return;
            tool.environment.adjustionIsActive = false;
            tool.environment.readDateIsActive = false;
            tool.environment.readEAsIsActive = false;
        }

        /// <summary>
        /// Only loads the XAML, so tool stays null, no bindings are set and pageLabel keeps its
        /// default.
        /// </summary>
        public Setup()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chains to the parameterless constructor first, because the named controls used below
        /// exist only after InitializeComponent.
        /// </summary>
        public Setup(toolmanager.Parameter.Tool tool) : this()
        {
            this.tool = tool;
            if (this.tool != null)
            {
                // ConditionalWeakTable.Add throws on a key that is already present. The older
                // page's entry is therefore removed first, which makes the page built last the
                // owner of the entry.
                latestPages.Remove(this.tool);
                latestPages.Add(this.tool, new WeakReference(this));
            }
            pageLabel = "Setup_Label_00";
            // Every listed run level shows the WLAN tab, and only MANUFACTURER also shows the
            // parameter tab. Hidden keeps the tab's layout slot. A run level not listed here
            // leaves both tabs as the XAML sets them.
            switch (App.mainFrame.runlevel)
            {
                case RUNLEVEL.PROGRAMMER:
                    WlanTabItem.Visibility = Visibility.Visible;
                    ParameterTab.Visibility = Visibility.Hidden;
                    break;
                case RUNLEVEL.ADMINISTRATOR:
                    WlanTabItem.Visibility = Visibility.Visible;
                    ParameterTab.Visibility = Visibility.Hidden;
                    break;
                case RUNLEVEL.NET_ADMINISTRATOR:
                    WlanTabItem.Visibility = Visibility.Visible;
                    ParameterTab.Visibility = Visibility.Hidden;
                    break;
                case RUNLEVEL.GAUGING:
                    WlanTabItem.Visibility = Visibility.Visible;
                    ParameterTab.Visibility = Visibility.Hidden;
                    break;
                case RUNLEVEL.SERVICE:
                    WlanTabItem.Visibility = Visibility.Visible;
                    ParameterTab.Visibility = Visibility.Hidden;
                    break;
                case RUNLEVEL.MANUFACTURER:
                    WlanTabItem.Visibility = Visibility.Visible;
                    ParameterTab.Visibility = Visibility.Visible;
                    break;
            }
            if (tool != null)
            {
                // The lock stops another thread from adding the same key between the null check
                // and Add, which would make Add throw on the duplicate. The check relies on the
                // indexer returning null for a missing key.
                lock (tool.dataStructsHash.SyncRoot)
                {
                    if (tool.dataStructsHash["CONFIG_TC"] == null)
                    {
                        tool.dataStructsHash.Add("CONFIG_TC", new DataStruct("CONFIG_TC"));
                    }
                    if (tool.dataStructsHash["SERIAL_NUMBER_TC"] == null)
                    {
                        tool.dataStructsHash.Add("SERIAL_NUMBER_TC", new DataStruct("SERIAL_NUMBER_TC"));
                    }
                }
            }
            // Both grids bind to the parameterDemo property of their struct. Any exception here,
            // including one from a null tool, is swallowed so that the constructor goes on.
            try
            {
                Binding bWLan = new Binding("parameterDemo");
                bWLan.Source = (DataStruct)tool.dataStructsHash["CONFIG_TC"];
                dataGridWLAN.SetBinding(DataGrid.ItemsSourceProperty, bWLan);
            }
            catch
            {
            }
            try
            {
                Binding bRF868 = new Binding("parameterDemo");
                bRF868.Source = (DataStruct)tool.dataStructsHash["SERIAL_NUMBER_TC"];
                dataGridRF868.SetBinding(DataGrid.ItemsSourceProperty, bRF868);
            }
            catch
            {
            }
            // Each address below is split over four boxes, parts A to D, and each box is bound as
            // a number to its own CONFIG_TC parameter. Free-text fields such as WLAN_KEY and SSID
            // use text bindings instead.
            pageLabel = "Setup_Label_00";
            //setup
            Own_IP_ATextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "IP_ADDRESS_A").getBindingNumberValue());
            Own_IP_BTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "IP_ADDRESS_B").getBindingNumberValue());
            Own_IP_CTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "IP_ADDRESS_C").getBindingNumberValue());
            Own_IP_DTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "IP_ADDRESS_D").getBindingNumberValue());

            Gateway_ATextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "GATEWAY_A").getBindingNumberValue());
            Gateway_BTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "GATEWAY_B").getBindingNumberValue());
            Gateway_CTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "GATEWAY_C").getBindingNumberValue());
            Gateway_DTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "GATEWAY_D").getBindingNumberValue());

            Subnet_Mask_ATextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "SUBNET_MASK_A").getBindingNumberValue());
            Subnet_Mask_BTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "SUBNET_MASK_B").getBindingNumberValue());
            Subnet_Mask_CTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "SUBNET_MASK_C").getBindingNumberValue());
            Subnet_Mask_DTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "SUBNET_MASK_D").getBindingNumberValue());

            // The own port is stored in the CONFIG_TC parameter RES16_3.
            Own_PortTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "RES16_3").getBindingNumberValue());

            WPA_KeyTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "WLAN_KEY").getBindigTextValue());
            SSIDTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "SSID").getBindigTextValue());

            // NET_PROTOCOL passes through NetProtocolToIndex before it reaches SelectedIndex.
            Binding netprotocolIndex = tool.getParameter("CONFIG_TC", "NET_PROTOCOL").getBindingNumberValue();
            netprotocolIndex.Converter = new toolmanager.NetProtocolToIndex();
            NetProtocolComboBox.SetBinding(Selector.SelectedIndexProperty, netprotocolIndex);

            // CHANNEL binds its raw number directly, so the stored value is used as the list
            // position.
            ChannelComboBox.SetBinding(Selector.SelectedIndexProperty, tool.getParameter("CONFIG_TC", "CHANNEL").getBindingNumberValue());

            DHCPCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("CONFIG_TC", "DHCP").getBindingNumberValue());
            //setup

            //web interface
            WebInterfaceCheckbox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("CONFIG_TC", "WEBINTERFACE").getBindingNumberValue());
            SoftAPCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("CONFIG_TC", "SOFTAP").getBindingNumberValue());
            //web interface

            //tool setup
            ToolTypeComboBox.SetBinding(Selector.SelectedIndexProperty, tool.getParameter("CONFIG_TC", "TOOLTYPE").getBindingNumberValue());
            ProgrammNumberTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "PROGRAM").getBindigTextValue());
            NumberTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "NUMBER").getBindigTextValue());
            FailRetries.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "FAILS_PER_SCREW").getBindigTextValue());
            NIOBehaviorComboBox.SetBinding(Selector.SelectedIndexProperty, tool.getParameter("CONFIG_TC", "NIO_BEHAVIOR").getBindingNumberValue());

            // Each of the four fault indication masks is a separate parameter with its own box.
            MailfunctionMessagesTextBox0.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "FAULT_IND_MASK_0").getBindigTextValue());
            MailfunctionMessagesTextBox1.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "FAULT_IND_MASK_1").getBindigTextValue());
            MailfunctionMessagesTextBox2.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "FAULT_IND_MASK_2").getBindigTextValue());
            MailfunctionMessagesTextBox3.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "FAULT_IND_MASK_3").getBindigTextValue());
            ReleaseModusComboBox.SetBinding(Selector.SelectedIndexProperty, tool.getParameter("CONFIG_TC", "RELEASE_MODUS_SCREW").getBindingNumberValue());

            // TOOLTYPE is bound twice: raw to the tool type combo box, and through
            // ToolTypeToVisibility to the nut-runner panel. Both read the same parameter.
            Binding nutrunnerVisibility = tool.getParameter("CONFIG_TC", "TOOLTYPE").getBindingNumberValue();
            nutrunnerVisibility.Converter = new toolmanager.ToolTypeToVisibility();
            NutRunnerStackPanel.SetBinding(StackPanel.VisibilityProperty, nutrunnerVisibility);

            LoginNameTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "LOGIN_USER").getBindigTextValue());
            LoginPasswordTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "LOGIN_PASSWORD").getBindigTextValue());
            LogOutTimeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "AUTOLOGOUT_TIME").getBindigTextValue());

            // The same pattern applies to WEBINTERFACE: the check box above edits it, and
            // webInterfaceToVisibility turns it into the login panel's visibility.
            Binding loginVisibility = tool.getParameter("CONFIG_TC", "WEBINTERFACE").getBindingNumberValue();
            loginVisibility.Converter = new toolmanager.webInterfaceToVisibility();
            LoginStackPanel.SetBinding(StackPanel.VisibilityProperty, loginVisibility);
            //tool setup
            //tool setup common
            DeviceNameTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "DEVICE_NAME").getBindigTextValue());
            DeviceTypeTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("CONFIG_TC", "TOOL_MODEL").getBindigTextValue());
            //tool setup common

            //status tool
            Binding ioOFF = tool.getParameter("STATE_TC", "TOOL_IO_BOOL").getBindingNumberValue();
            // Each state flag drives a pair of images. The Off image goes through
            // ToolTypeToVisibility and the On image through webInterfaceToVisibility, the same two
            // converters used for the panels above. Each image asks for its own Binding and sets
            // the converter before SetBinding, because WPF refuses changes to a Binding once it is
            // in use.
            ioOFF.Converter = new toolmanager.ToolTypeToVisibility();
            Io_OffImage.SetBinding(Image.VisibilityProperty, ioOFF);
            Binding ioON = tool.getParameter("STATE_TC", "TOOL_IO_BOOL").getBindingNumberValue();
            ioON.Converter = new toolmanager.webInterfaceToVisibility();
            Io_OnImage.SetBinding(Image.VisibilityProperty, ioON);
            Binding nioOFF = tool.getParameter("STATE_TC", "TOOL_NIO_BOOL").getBindingNumberValue();
            nioOFF.Converter = new toolmanager.ToolTypeToVisibility();
            Nio_OffImage.SetBinding(Image.VisibilityProperty, nioOFF);
            Binding nioON = tool.getParameter("STATE_TC", "TOOL_NIO_BOOL").getBindingNumberValue();
            nioON.Converter = new toolmanager.webInterfaceToVisibility();
            Nio_OnImage.SetBinding(Image.VisibilityProperty, nioON);
            Binding enableOFF = tool.getParameter("STATE_TC", "TOOL_ENABLE_BOOL").getBindingNumberValue();
            enableOFF.Converter = new toolmanager.ToolTypeToVisibility();
            Enable_OffImage.SetBinding(Image.VisibilityProperty, enableOFF);
            Binding enableON = tool.getParameter("STATE_TC", "TOOL_ENABLE_BOOL").getBindingNumberValue();
            enableON.Converter = new toolmanager.webInterfaceToVisibility();
            Enable_OnImage.SetBinding(Image.VisibilityProperty, enableON);
            Binding failOFF = tool.getParameter("STATE_TC", "TOOL_FAIL_BOOL").getBindingNumberValue();
            failOFF.Converter = new toolmanager.ToolTypeToVisibility();
            Fail_OffImage.SetBinding(Image.VisibilityProperty, failOFF);
            Binding failON = tool.getParameter("STATE_TC", "TOOL_FAIL_BOOL").getBindingNumberValue();
            failON.Converter = new toolmanager.webInterfaceToVisibility();
            Fail_OnImage.SetBinding(Image.VisibilityProperty, failON);

            // The tool connected flag follows the same Off/On image pattern.
            Binding ToolOFF = tool.getParameter("STATE_TC", "TOOL_CONNECTED_BOOL").getBindingNumberValue();
            ToolOFF.Converter = new toolmanager.ToolTypeToVisibility();
            Tool_OffImage.SetBinding(Image.VisibilityProperty, ToolOFF);
            Binding ToolON = tool.getParameter("STATE_TC", "TOOL_CONNECTED_BOOL").getBindingNumberValue();
            ToolON.Converter = new toolmanager.webInterfaceToVisibility();
            Tool_OnImage.SetBinding(Image.VisibilityProperty, ToolON);
            //status tool
            //test tool
            this.testActiveCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("EA_TC", "TEST_ACTIVE").getBindingNumberValue());

            // Inputs get only the Off/On indicator images, while each output below also gets a
            // check box bound to the same EA_TC parameter.
            Binding input1visibilityOFF = tool.getParameter("EA_TC", "INPUT_1").getBindingNumberValue();
            input1visibilityOFF.Converter = new toolmanager.ToolTypeToVisibility();
            Input1OffImage.SetBinding(Image.VisibilityProperty, input1visibilityOFF);
            Binding input1visibilityON = tool.getParameter("EA_TC", "INPUT_1").getBindingNumberValue();
            input1visibilityON.Converter = new toolmanager.webInterfaceToVisibility();
            Input1OnImage.SetBinding(Image.VisibilityProperty, input1visibilityON);
            Binding input2visibilityOFF = tool.getParameter("EA_TC", "INPUT_2").getBindingNumberValue();
            input2visibilityOFF.Converter = new toolmanager.ToolTypeToVisibility();
            Input2OffImage.SetBinding(Image.VisibilityProperty, input2visibilityOFF);
            Binding input2visibilityON = tool.getParameter("EA_TC", "INPUT_2").getBindingNumberValue();
            input2visibilityON.Converter = new toolmanager.webInterfaceToVisibility();
            Input2OnImage.SetBinding(Image.VisibilityProperty, input2visibilityON);

            Binding output1visibilityOFF = tool.getParameter("EA_TC", "OUTPUT_1").getBindingNumberValue();
            output1visibilityOFF.Converter = new toolmanager.ToolTypeToVisibility();
            Output1OffImage.SetBinding(Image.VisibilityProperty, output1visibilityOFF);
            Binding output1visibilityON = tool.getParameter("EA_TC", "OUTPUT_1").getBindingNumberValue();
            output1visibilityON.Converter = new toolmanager.webInterfaceToVisibility();
            Output1OnImage.SetBinding(Image.VisibilityProperty, output1visibilityON);
            // The check box and the two images read the same OUTPUT_1 parameter.
            Output1CheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("EA_TC", "OUTPUT_1").getBindingNumberValue());

            Binding output2visibilityOFF = tool.getParameter("EA_TC", "OUTPUT_2").getBindingNumberValue();
            output2visibilityOFF.Converter = new toolmanager.ToolTypeToVisibility();
            Output2OffImage.SetBinding(Image.VisibilityProperty, output2visibilityOFF);
            Binding output2visibilityON = tool.getParameter("EA_TC", "OUTPUT_2").getBindingNumberValue();
            output2visibilityON.Converter = new toolmanager.webInterfaceToVisibility();
            Output2OnImage.SetBinding(Image.VisibilityProperty, output2visibilityON);
            Output2CheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("EA_TC", "OUTPUT_2").getBindingNumberValue());

            Binding output3visibilityOFF = tool.getParameter("EA_TC", "OUTPUT_3").getBindingNumberValue();
            output3visibilityOFF.Converter = new toolmanager.ToolTypeToVisibility();
            Output3OffImage.SetBinding(Image.VisibilityProperty, output3visibilityOFF);
            Binding output3visibilityON = tool.getParameter("EA_TC", "OUTPUT_3").getBindingNumberValue();
            output3visibilityON.Converter = new toolmanager.webInterfaceToVisibility();
            Output3OnImage.SetBinding(Image.VisibilityProperty, output3visibilityON);
            Output3CheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("EA_TC", "OUTPUT_3").getBindingNumberValue());

            Binding output4visibilityOFF = tool.getParameter("EA_TC", "OUTPUT_4").getBindingNumberValue();
            output4visibilityOFF.Converter = new toolmanager.ToolTypeToVisibility();
            Output4OffImage.SetBinding(Image.VisibilityProperty, output4visibilityOFF);
            Binding output4visibilityON = tool.getParameter("EA_TC", "OUTPUT_4").getBindingNumberValue();
            output4visibilityON.Converter = new toolmanager.webInterfaceToVisibility();
            Output4OnImage.SetBinding(Image.VisibilityProperty, output4visibilityON);
            Output4CheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("EA_TC", "OUTPUT_4").getBindingNumberValue());

            // The target and actual numbers come from STATE_TC, not EA_TC, even though they sit on
            // the test tab.
            TargetNumberTestTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("STATE_TC", "TOOL_NUMBER_TARGET").getBindigTextValue());
            ActualNumberTestTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("STATE_TC", "TOOL_NUMBER_ACTUAL").getBindigTextValue());

            // These three parameters belong to no data struct. They hold only what is typed on the
            // test tab, and Button_Click_1 copies their values into a new ENABLE_TC struct.
            programNumber = new ToolNumberParameter("PROGRAM_NUMBER", "0", "9999", "", "0", "1");
            screwsCount = new ToolNumberParameter("SCREWS_NUMBER", "0", "999", "", "0", "3");
            id = new ToolStringParameter(null, "ID", "20", "TEST_ID");
            ProgrammNumberTestTextBox.SetBinding(TextBox.TextProperty, programNumber.getBindigTextValue());
            NumberTextTestBox.SetBinding(TextBox.TextProperty, screwsCount.getBindigTextValue());
            IDTextTestBox.SetBinding(TextBox.TextProperty, id.getBindigTextValue());

            //test tool
        }
        #region Parameter

        private Boolean basicSettingsAdvanced { get; set; }

        /// <summary>
        /// Test-tab inputs created by the tool constructor. They stay null on a page built without
        /// a tool.
        /// </summary>
        private toolmanager.Parameter.ToolNumberParameter programNumber { get; set; }
        private toolmanager.Parameter.ToolNumberParameter screwsCount { get; set; }
        private toolmanager.Parameter.ToolStringParameter id { get; set; }

        /// <summary>
        /// Goes straight to the dependency property. WPF sets the property directly when it comes
        /// from XAML or a binding, so any logic added to this wrapper would not run in those cases.
        /// </summary>
        public String pageLabel
        {
            get { return (String)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }

        #endregion

        #region XAML Communication

        /// <summary>
        /// Reset request: ensures the tool has a RESET_TC struct, then marks it for writing. Unlike
        /// the enable and disable buttons, it works through this page's tool and its
        /// dataStructsHash, not through App.ccurrentTool.controlMessages.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (tool.dataStructsHash["RESET_TC"] == null)
            {
                DataStruct resetDataStruct = new DataStruct("RESET_TC");
                resetDataStruct.state = STATE.SYNCRONIZED;
                tool.dataStructsHash.Add("RESET_TC", resetDataStruct);
            }
            ((DataStruct)tool.dataStructsHash["RESET_TC"]).state = STATE.CHANGED;
            tool.environment.comThreadPermitWrite = true;
            tool.environment.estimateStructs += 1;
        }

        /// <summary>
        /// SelectionChanged is a routed event, so it also reaches this handler from the combo boxes
        /// and the inner parameter TabControl. Calls raised by those inner controls are ignored.
        /// </summary>
        private void SetupTabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any exception is swallowed, and flags already changed in this call keep their new
            // values.
            try
            {
                if (!ReferenceEquals(e.OriginalSource, sender)) return;
                // Both checks run on every call. Moving from the status tab to the test tab clears
                // readDateIsActive and sets readEAsIsActive in the same call.
                if (ToolStatusTabItem.IsSelected)
                {
                    if (tool != null)
                    {
                        // The flag is set before the work item is queued, so it is already true
                        // when StateUpdater starts on a pool thread. Each return to this tab
                        // queues another StateUpdater.
                        tool.environment.readDateIsActive = true;
                        ThreadPool.QueueUserWorkItem(new WaitCallback(toolmanager.Parameter.Tool.StateUpdater), tool);
                    }
                }
                else
                {
                    if (tool != null)
                    {
                        tool.environment.readDateIsActive = false;
                    }
                }
                if (TestEATabItem.IsSelected)
                {
                    if (tool != null)
                    {
                        // Same order as for the status tab: the flag first, then EAsUpdater is
                        // queued with the tool as its state argument.
                        tool.environment.readEAsIsActive = true;
                        ThreadPool.QueueUserWorkItem(new WaitCallback(toolmanager.Parameter.Tool.EAsUpdater), tool);
                    }
                }
                else
                {
                    if (tool != null)
                    {
                        tool.environment.readEAsIsActive = false;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sends the current EA_TC values as a control message. The clone is taken first, and then
        /// a pending CHANGED mark on the original is reset to SYNCRONIZED, so only the queued clone
        /// carries the CHANGED mark. The struct comes from this page's tool, but it goes onto
        /// App.ccurrentTool's queue. Only checking the box runs this handler.
        /// </summary>
        private void testActiveCheckBox_Checked(object sender, RoutedEventArgs e)
        {
            DataStruct original = (DataStruct)tool.dataStructsHash["EA_TC"];
            DataStruct controlDataStruct = (DataStruct)original.Clone();
            if (original.state == STATE.CHANGED)
            {
                original.state = STATE.SYNCRONIZED;
            }
            controlDataStruct.state = STATE.CHANGED;
            controlDataStruct.controlStruct = true;
            App.ccurrentTool.environment.comThreadPermitWrite = true;
            App.ccurrentTool.controlMessages.Enqueue(controlDataStruct);
        }

        /// <summary>
        /// Enable request: copies the three test-tab values into a new ENABLE_TC struct, which must
        /// already contain parameters named PROGRAM_NUMBER, SCREWS_NUMBER and ID. The struct is
        /// then queued on App.ccurrentTool with comThreadPermitWrite set.
        /// </summary>
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            DataStruct enable = new DataStruct("ENABLE_TC");
            enable.getGuiParameter("PROGRAM_NUMBER").numberValue = programNumber.numberValue;
            enable.getGuiParameter("SCREWS_NUMBER").numberValue = screwsCount.numberValue;
            enable.getGuiParameter("ID").textValue = id.textValue;
            enable.state = STATE.CHANGED;
            enable.controlStruct = true;
            App.ccurrentTool.environment.comThreadPermitWrite = true;
            App.ccurrentTool.controlMessages.Enqueue(enable);
        }

        /// <summary>
        /// Disable request carrying no values. Like the enable request, it is a new struct marked
        /// CHANGED and controlStruct, and it is queued rather than added to dataStructsHash.
        /// </summary>
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            DataStruct disable = new DataStruct("DISABLE_TC");
            disable.state = STATE.CHANGED;
            disable.controlStruct = true;
            App.ccurrentTool.environment.comThreadPermitWrite = true;
            App.ccurrentTool.controlMessages.Enqueue(disable);
        }
        #endregion

    }
}
