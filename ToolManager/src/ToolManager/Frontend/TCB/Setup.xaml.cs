/*
 * Builds a settings control for a tool, with update, RF868 and WLAN tabs whose fields are tied to
 * the tool's parameter store through WPF data bindings. The constructor that takes a Tool does all
 * the wiring in order. It shows or hides tabs by the application's run level, makes sure a
 * WLANSETUP data struct exists in the tool's hash table, and binds two data grids to data structs
 * looked up by key. It then binds each WLAN text box, combo box and check box to a WLANSETUP
 * parameter. The BAND parameter switches between the 2.4 GHz and 5.0 GHz channel controls through
 * NumberToVisibility converters, and two multi-bindings fold the per-channel flags into summary
 * text through scanListToText. The finalizer clears two activity flags on the tool's environment
 * when the control is finalized.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using toolmanager.Parameter;

namespace toolmanager.Frontend.TCB
{
    /// <summary>
    /// Interaction logic for SetupPage.xaml
    /// </summary>
    public partial class Setup : UserControl
    {

        #region pageLabel

        /// <summary>
        /// Registered as a dependency property so XAML can bind to the page caption; it reads "???"
        /// until the Tool constructor assigns a label key.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(string), typeof(Setup), new UIPropertyMetadata("???"));
        /// <summary>
        /// The wrapper only forwards to GetValue and SetValue; WPF bindings and XAML set the
        /// dependency property directly, so logic added here would be skipped for those writes.
        /// </summary>
        public string pageLabel { get { return (string)GetValue(pageLabelProperty); } set { SetValue(pageLabelProperty, value); } }
        private static void PropertyChangedCallback(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            Setup me = (Setup)obj;
        }
        #endregion

        /// <summary>
        /// Set only by the Tool constructor; it stays null after the parameterless constructor,
        /// which is why the finalizer checks it before use.
        /// </summary>
        private Tool tool { get; set; }
        private bool basicSettingsAdvanced { get; set; }

        /// <summary>
        /// Runs on the garbage collector's finalizer thread, not the UI thread. Both null checks
        /// are needed because a control made by the parameterless constructor has no tool, and a
        /// tool may have no environment.
        /// </summary>
        ~Setup()
        {
            if (tool == null || tool.environment == null)
                return;
            tool.environment.adjustionIsActive = false;
            tool.environment.readDateIsActive = false;
        }

        /// <summary>
        /// Loads the elements declared in XAML and nothing more, so no bindings exist and the
        /// finalizer returns early for this instance.
        /// </summary>
        public Setup()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so the named tab items and controls
        /// used below already exist when this body starts.
        /// </summary>
        public Setup(Tool tool)
            : this()
        {
            this.tool = tool;
            // Each tab page receives the same Tool instance, so all pages read and write one
            // shared parameter store.
            UpdateTabItem.Content = new UpdatePage(tool);
            RF868TabItem.Content = new RF868Page(tool);
            
            pageLabel = "Setup_Label_00";

              // In every listed run level the WLAN and RF868 tabs are made visible, and the
              // parameter tab is visible only for MANUFACTURER. A run level that no case covers
              // keeps the visibilities declared in XAML. Hidden still reserves layout space,
              // unlike Collapsed.
              switch (App.mainFrame.runlevel)
            {
                case RUNLEVEL.PROGRAMMER:
                    WlanTabItem.Visibility = Visibility.Visible;
                    RF868TabItem.Visibility = Visibility.Visible;
                    ParameterTab.Visibility = Visibility.Hidden;
               
                    break;
                case RUNLEVEL.ADMINISTRATOR:
                    WlanTabItem.Visibility = Visibility.Visible;
                    RF868TabItem.Visibility = Visibility.Visible;
                    ParameterTab.Visibility = Visibility.Hidden;
                   
                   break;
                case RUNLEVEL.NET_ADMINISTRATOR:
                    WlanTabItem.Visibility = Visibility.Visible;
                    RF868TabItem.Visibility = Visibility.Visible;
                    ParameterTab.Visibility = Visibility.Hidden;
                  
                     break;
                case RUNLEVEL.GAUGING:
                    WlanTabItem.Visibility =Visibility.Visible;
                    RF868TabItem.Visibility = Visibility.Visible;
                    ParameterTab.Visibility = Visibility.Hidden;
                  
                    break;
                case RUNLEVEL.SERVICE:
                    WlanTabItem.Visibility = Visibility.Visible;
                    RF868TabItem.Visibility = Visibility.Visible;
                    ParameterTab.Visibility = Visibility.Hidden;
                  
                    break;
                case RUNLEVEL.MANUFACTURER:
                    WlanTabItem.Visibility = Visibility.Visible;
                    RF868TabItem.Visibility = Visibility.Visible;
                    ParameterTab.Visibility = Visibility.Visible;
                    break;

            }
            
            

            
            if (this.tool != null)
            {
                // Locking on SyncRoot keeps the check and the insert together, so another thread
                // using the same hash cannot add the key between them.
                lock (tool.dataStructsHash.SyncRoot)
                {
                        // The check relies on the indexer returning null for an absent key; adding
                        // the empty WLANSETUP struct gives the WLAN grid binding below a source
                        // object.
                        if (this.tool.dataStructsHash["WLANSETUP"] == null)
                                this.tool.dataStructsHash.Add("WLANSETUP", new DataStruct("WLANSETUP", null));

                        if (this.tool.dataStructsHash["WLANSETUP"] == null)
                            this.tool.dataStructsHash.Add("WLANSETUP", new DataStruct("WLANSETUP", null));

                    }
            }

            // The grid's ItemsSource follows the struct's parameterDemo member. If the lookup or
            // cast throws, the empty catch leaves the grid unbound and construction goes on to the
            // WLAN bindings.
            try
            {
                Binding readWritePointBinding = new Binding("parameterDemo");
                readWritePointBinding.Source = (DataStruct)tool.dataStructsHash["RF868SETUP"];
                dataGridRF868.SetBinding(DataGrid.ItemsSourceProperty, readWritePointBinding);
            }
            catch
            {
            }
            // Same pattern for the WLAN grid; the struct created above means this lookup finds an
            // entry even on a tool that had none.
            try
            {
                Binding readWritePointBinding = new Binding("parameterDemo");
                readWritePointBinding.Source = (DataStruct)tool.dataStructsHash["WLANSETUP"];
                dataGridWLAN.SetBinding(DataGrid.ItemsSourceProperty, readWritePointBinding);
            }
            catch
            {
            }

            pageLabel = "Setup_Label_00";

            // The key and SSID are bound as text values, while every other field below uses the
            // numeric binding of its parameter.
            this.WPA_KeyTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "WPA_KEY").getBindigTextValue());
            this.SSIDTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "SSID").getBindigTextValue());

            this.Own_IP_ATextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "OWN_IP_A").getBindingNumberValue());
            this.Own_IP_BTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "OWN_IP_B").getBindingNumberValue());
            this.Own_IP_CTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "OWN_IP_C").getBindingNumberValue());
            this.Own_IP_DTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "OWN_IP_D").getBindingNumberValue());
            this.Own_PortTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "OWN_PORT").getBindingNumberValue());
            this.Server_IP_ATextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "SERVER_IP_A").getBindingNumberValue());
            this.Server_IP_BTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "SERVER_IP_B").getBindingNumberValue());
            this.Server_IP_CTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "SERVER_IP_C").getBindingNumberValue());
            this.Server_IP_DTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "SERVER_IP_D").getBindingNumberValue());
            this.Server_PortTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "SERVER_PORT").getBindingNumberValue());
            // The lookup uses the exact key string, so the GATEAWAY spelling here must match the
            // key stored in the tool's parameter set.
            this.Gateway_ATextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "GATEAWAY_A").getBindingNumberValue());
            this.Gateway_BTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "GATEAWAY_B").getBindingNumberValue());
            this.Gateway_CTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "GATEAWAY_C").getBindingNumberValue());
            this.Gateway_DTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "GATEAWAY_D").getBindingNumberValue());
            this.Subnet_Mask_ATextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "SUBNET_MASK_A").getBindingNumberValue());
            this.Subnet_Mask_BTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "SUBNET_MASK_B").getBindingNumberValue());
            this.Subnet_Mask_CTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "SUBNET_MASK_C").getBindingNumberValue());
            this.Subnet_Mask_DTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "SUBNET_MASK_D").getBindingNumberValue());


            // SelectedIndex is bound to the raw number, so a stored value of 0 selects the first
            // item declared in XAML. The item order in each combo box must therefore match the
            // numeric codes the parameters use.
            this.BandComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANSETUP", "BAND").getBindingNumberValue());
            this.ModeComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANSETUP", "NET_TYPE").getBindingNumberValue());
            this.SignalStreightComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANSETUP", "SEND_POWER").getBindingNumberValue());
            this.NetProtocolComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANSETUP", "CONNECT_MODE").getBindingNumberValue());
            // Each CHANNEL_nn_mmm parameter drives two check boxes, here 01 and 36. Ticking either
            // box writes the same stored flag, so its partner changes with it.
            this.ChannelCheckBox01.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_01_036").getBindingNumberValue());
            this.ChannelCheckBox36.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_01_036").getBindingNumberValue());
            this.ChannelCheckBox02.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_02_040").getBindingNumberValue());
            this.ChannelCheckBox40.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_02_040").getBindingNumberValue());
            this.ChannelCheckBox03.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_03_044").getBindingNumberValue());
            this.ChannelCheckBox44.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_03_044").getBindingNumberValue());
            this.ChannelCheckBox04.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_04_048").getBindingNumberValue());
            this.ChannelCheckBox48.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_04_048").getBindingNumberValue());
            this.ChannelCheckBox05.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_05_052").getBindingNumberValue());
            this.ChannelCheckBox52.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_05_052").getBindingNumberValue());
            this.ChannelCheckBox06.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_06_056").getBindingNumberValue());
            this.ChannelCheckBox56.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_06_056").getBindingNumberValue());
            this.ChannelCheckBox07.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_07_060").getBindingNumberValue());
            this.ChannelCheckBox60.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_07_060").getBindingNumberValue());
            this.ChannelCheckBox08.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_08_064").getBindingNumberValue());
            this.ChannelCheckBox64.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_08_064").getBindingNumberValue());
            this.ChannelCheckBox09.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_09_100").getBindingNumberValue());
            this.ChannelCheckBox100.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_09_100").getBindingNumberValue());
            this.ChannelCheckBox10.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_10_104").getBindingNumberValue());
            this.ChannelCheckBox104.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_10_104").getBindingNumberValue());
            this.ChannelCheckBox11.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_11_108").getBindingNumberValue());
            this.ChannelCheckBox108.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_11_108").getBindingNumberValue());
            this.ChannelCheckBox12.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_12_112").getBindingNumberValue());
            this.ChannelCheckBox112.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_12_112").getBindingNumberValue());
            this.ChannelCheckBox13.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_13_116").getBindingNumberValue());
            this.ChannelCheckBox116.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_13_116").getBindingNumberValue());
            this.ChannelCheckBox14.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_14_120").getBindingNumberValue());
            this.ChannelCheckBox120.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_14_120").getBindingNumberValue());

            // Channels 124 to 163 have one check box each, because no low-numbered channel shares
            // their parameter.
            this.ChannelCheckBox124.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_124").getBindingNumberValue());
            this.ChannelCheckBox128.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_128").getBindingNumberValue());
            this.ChannelCheckBox132.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_132").getBindingNumberValue());
            this.ChannelCheckBox136.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_136").getBindingNumberValue());
            this.ChannelCheckBox140.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_140").getBindingNumberValue());
            this.ChannelCheckBox147.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_147").getBindingNumberValue());
            this.ChannelCheckBox151.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_151").getBindingNumberValue());
            this.ChannelCheckBox155.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_155").getBindingNumberValue());
            this.ChannelCheckBox159.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_159").getBindingNumberValue());
            this.ChannelCheckBox163.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_163").getBindingNumberValue());

            // Both DFS combo boxes edit the same DSF_BACKUP_CHANNEL value. The band bindings below
            // show only one of them at a time, so the stored index is read against whichever list
            // is visible.
            this.DFSChannel_2_4GhzComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANSETUP", "DSF_BACKUP_CHANNEL").getBindingNumberValue());
            this.DFSChannel_5_0GhzComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANSETUP", "DSF_BACKUP_CHANNEL").getBindingNumberValue());

            // NumberToVisibility(true) turns the BAND value into a visibility for the 2.4 GHz
            // channel summary and DFS combo box. One Binding object can serve both targets because
            // each SetBinding call creates its own binding expression.
            Binding VisibilityBind2_4;
            VisibilityBind2_4 = tool.getParameter("WLANSETUP", "BAND").getBindingNumberValue();
            VisibilityBind2_4.Converter = new NumberToVisibility(true);
            this.ChannelScanList_2_4Ghz.SetBinding(ComboBox.VisibilityProperty, VisibilityBind2_4);
            this.DFSChannel_2_4GhzComboBox.SetBinding(ComboBox.VisibilityProperty, VisibilityBind2_4);

            // This gets its own binding with the converter argument false, so the 5.0 GHz controls
            // take the opposite visibility from the 2.4 GHz pair as BAND changes.
            Binding VisibilityBind5_0;
            VisibilityBind5_0 = tool.getParameter("WLANSETUP", "BAND").getBindingNumberValue();
            VisibilityBind5_0.Converter = new NumberToVisibility(false);
            this.ChannelScanList_5_0Ghz.SetBinding(ComboBox.VisibilityProperty, VisibilityBind5_0);
            this.DFSChannel_5_0GhzComboBox.SetBinding(ComboBox.VisibilityProperty, VisibilityBind5_0);

            // A MultiBinding passes its child values to the converter in the order they are added,
            // so the channel list below must keep this order for scanListToText(0) to match each
            // flag to its channel. OneWay means the combo box text never writes back into the
            // channel parameters.
            MultiBinding mbinding2_4 = new MultiBinding();
            mbinding2_4.Converter = new scanListToText(0);
            mbinding2_4.Mode = BindingMode.OneWay;
            mbinding2_4.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_01_036").getBindingNumberValue());
            mbinding2_4.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_02_040").getBindingNumberValue());
            mbinding2_4.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_03_044").getBindingNumberValue());
            mbinding2_4.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_04_048").getBindingNumberValue());
            mbinding2_4.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_05_052").getBindingNumberValue());
            mbinding2_4.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_06_056").getBindingNumberValue());
            mbinding2_4.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_07_060").getBindingNumberValue());
            mbinding2_4.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_08_064").getBindingNumberValue());
            mbinding2_4.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_09_100").getBindingNumberValue());
            mbinding2_4.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_10_104").getBindingNumberValue());
            mbinding2_4.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_11_108").getBindingNumberValue());
            mbinding2_4.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_12_112").getBindingNumberValue());
            mbinding2_4.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_13_116").getBindingNumberValue());
            mbinding2_4.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_14_120").getBindingNumberValue());

            // The combo box shows the converter's summary of the 14 shared channel flags as its
            // text.
            this.ChannelScanList_2_4Ghz.SetBinding(ComboBox.TextProperty, mbinding2_4);

            // The 5.0 GHz summary takes 24 values: the same 14 shared flags in the same order,
            // followed by the 10 CHANNEL_NA flags, all read by scanListToText(1).
            MultiBinding mbinding5_0 = new MultiBinding();
            mbinding5_0.Converter = new scanListToText(1);
            mbinding5_0.Mode = BindingMode.OneWay;
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_01_036").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_02_040").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_03_044").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_04_048").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_05_052").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_06_056").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_07_060").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_08_064").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_09_100").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_10_104").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_11_108").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_12_112").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_13_116").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_14_120").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_124").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_128").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_132").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_136").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_140").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_147").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_151").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_155").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_159").getBindingNumberValue());
            mbinding5_0.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_163").getBindingNumberValue());
            // Neither the 167 nor the 171 parameter has a check box or a place in the
            // multi-binding above, so writing 0 here is the only thing this control does with
            // them. Any value loaded earlier is overwritten each time the control is built.
            tool.getParameter("WLANSETUP", "CHANNEL_NA_167").numberValue = 0;      // wird immer auf 0 gesetzt
            tool.getParameter("WLANSETUP", "CHANNEL_NA_171").numberValue = 0;      // wird immer auf 0 gesetzt


            // The binding is attached only after all 24 child bindings have been added, so the
            // converter first runs with the full set of values.
            this.ChannelScanList_5_0Ghz.SetBinding(ComboBox.TextProperty, mbinding5_0);

        }

        

    }
}
