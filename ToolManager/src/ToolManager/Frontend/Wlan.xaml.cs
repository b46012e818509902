/*
 * A WPF user control for editing a tool's wireless settings. Its text boxes, combo boxes and
 * channel check boxes are bound to the tool's parameters, and the SSID and key can be encrypted on
 * demand. The constructor that takes a Tool stores it and, by tool type, wires every control
 * either to the WLANSETUP and TOOLCONFIG sections or to the WLANA_PRIV, WLANC_PRIV, WLAND_PRIV and
 * TOOLDATAB_PRIV sections. Converters derive visibility, scan-list text and region-dependent
 * channels. The event handlers read the same tool: the encrypt buttons replace a value with a
 * "§"-prefixed hex string, the text-change handlers set the matching _AES flag from that prefix,
 * the barcode button builds a partly encrypted string for a DataMatrix window, and a band change
 * forces the region bindings to re-run. Every handler dereferences tool, so only a control built
 * with the Tool constructor is usable.
 */
using System;
using System.Collections.Generic;


using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

using System.Security.Cryptography;
using toolmanager.Parameter;
using toolmanager.Threads;
using toolmanager.Frontend;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaktionslogik für Wlan.xaml
    /// </summary>
    public partial class Wlan : UserControl
    {
        /// <summary>
        /// Registers pageLabel with "???" as its default, so a page that never sets it shows that
        /// text. WPF bindings and XAML setters go straight to GetValue and SetValue on this field,
        /// not through the pageLabel wrapper below, so any logic added to the wrapper would be
        /// skipped by them.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(string), typeof(Wlan), new UIPropertyMetadata("???"));

        /// <summary>
        /// The tool whose parameters every binding and handler reads. The Tool constructor assigns
        /// it before any binding is made; the parameterless constructor leaves it null.
        /// </summary>
        public Tool tool { get; set; }

        /// <summary>
        /// CLR wrapper over pageLabelProperty. Keep it to plain GetValue and SetValue calls, for
        /// the reason given at the registration.
        /// </summary>
        public string pageLabel
        {
            get
            {
                return (string)GetValue(pageLabelProperty);
            }
            set
            {
                SetValue(pageLabelProperty, value);
            }
        }

        /// <summary>
        /// Loads the XAML controls only. No bindings exist until the Tool constructor chains here
        /// and then wires them, because every binding needs the tool's parameters.
        /// </summary>
        public Wlan()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Binds one check box's Visibility to a three-input MultiBinding over HST_WLAN1, HST_WLAN2
        /// and REGION, in that order, and passes the given number to regionToVisibilityConverter as
        /// its parameter. Because REGION is an input, the box re-evaluates whenever the region
        /// changes, and also when BandComboBox_SelectionChanged raises a change on REGION. The
        /// method reads the tool field, so it must run after the constructor has assigned it.
        /// </summary>
        private void regionMultiBindingToCheckBox(CheckBox checkBox, int parameter)
        {
            MultiBinding wlanToCheckedChannelBinding = new MultiBinding();           
            wlanToCheckedChannelBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN1").getBindingNumberValue());
            wlanToCheckedChannelBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN2").getBindingNumberValue());
            wlanToCheckedChannelBinding.Bindings.Add(tool.getParameter("WLANSETUP", "REGION").getBindingNumberValue());        
            wlanToCheckedChannelBinding.Converter = new regionToVisibilityConverter();
            wlanToCheckedChannelBinding.ConverterParameter = parameter;
            checkBox.SetBinding(CheckBox.VisibilityProperty, wlanToCheckedChannelBinding);
        }
        /// <summary>
        /// Same wiring as regionMultiBindingToCheckBox, but for the NIET2 and RENRILOR parameter
        /// layout. The inputs are TOOLDATAB_PRIV WLAN, TOOLDATAB_PRIV WLAN1 and WLAND_PRIV REGION,
        /// in that order. The same regionToVisibilityConverter therefore sees two type values
        /// followed by a region, exactly as in the other layout.
        /// </summary>
        private void regionMultiBindingToCheckBoxPRIV(CheckBox checkBox, int parameter)
        {
            MultiBinding wlanToCheckedChannelBinding = new MultiBinding();          
            wlanToCheckedChannelBinding.Bindings.Add(tool.getParameter("TOOLDATAB_PRIV", "WLAN").getBindingNumberValue());
            wlanToCheckedChannelBinding.Bindings.Add(tool.getParameter("TOOLDATAB_PRIV", "WLAN1").getBindingNumberValue());            
            wlanToCheckedChannelBinding.Bindings.Add(tool.getParameter("WLAND_PRIV", "REGION").getBindingNumberValue());
            wlanToCheckedChannelBinding.Converter = new regionToVisibilityConverter();
            wlanToCheckedChannelBinding.ConverterParameter = parameter;
            checkBox.SetBinding(CheckBox.VisibilityProperty, wlanToCheckedChannelBinding);
        }

        /// <summary>
        /// Chains to the parameterless constructor so the XAML controls exist, then binds them to
        /// the tool's parameters. The tool type picks one of two parameter layouts: the first group
        /// reads everything from WLANSETUP and TOOLCONFIG, while NIET2 and RENRILOR read from the
        /// _PRIV sections. Any other type leaves every control unbound, showing its XAML defaults.
        /// </summary>
        public Wlan(Tool tool)
            : this()
        {
            // Any exception, for example from a getParameter lookup, ends the wiring at that point
            // and is only logged. The control is still created, with whatever bindings were made
            // before the failure.
            try
            {
                this.tool = tool;

                // Both branches bind the same set of controls, so a control added to the XAML must
                // be wired in each branch.
                switch (this.tool.toolType)
                {
                    case TOOL_TYPE.PROG3:                    
                    case TOOL_TYPE.TORQBEE:                
                    case TOOL_TYPE.ACCUTOOL:
                    case TOOL_TYPE.PROG5:
                    case TOOL_TYPE.IXLELIN:
                    case TOOL_TYPE.TORQUEFOX2:
                    case TOOL_TYPE.OPTIBLIND:
                    case TOOL_TYPE.PANASONIC:
                        // The SSID and key boxes bind through getBindigTextValue, while every
                        // combo box and check box below binds through getBindingNumberValue. These
                        // two text boxes show the values that Encrypt_Click later replaces with
                        // "§"-prefixed hex.
                        WPA_KeyTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "WPA_KEY").getBindigTextValue());
                        SSIDTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANSETUP", "SSID").getBindigTextValue());
                        BandComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANSETUP", "BAND").getBindingNumberValue());
                        ModeComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANSETUP", "NET_TYPE").getBindingNumberValue());
                        SignalStreightComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANSETUP", "SEND_POWER").getBindingNumberValue());
                        // Each CHANNEL_xx_yyy parameter feeds two check boxes, ChannelCheckBoxxx
                        // and ChannelCheckBoxyyy, so one stored value is shown in both channel
                        // lists. IsChecked binds two-way by default in WPF, so unless the returned
                        // Binding sets another mode, toggling either box updates the parameter the
                        // other one displays.
                        ChannelCheckBox01.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_01_036").getBindingNumberValue());
                        ChannelCheckBox36.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_01_036").getBindingNumberValue());
                        ChannelCheckBox02.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_02_040").getBindingNumberValue());
                        ChannelCheckBox40.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_02_040").getBindingNumberValue());
                        ChannelCheckBox03.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_03_044").getBindingNumberValue());
                        ChannelCheckBox44.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_03_044").getBindingNumberValue());
                        ChannelCheckBox04.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_04_048").getBindingNumberValue());
                        ChannelCheckBox48.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_04_048").getBindingNumberValue());
                        ChannelCheckBox05.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_05_052").getBindingNumberValue());
                        ChannelCheckBox52.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_05_052").getBindingNumberValue());
                        ChannelCheckBox06.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_06_056").getBindingNumberValue());
                        ChannelCheckBox56.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_06_056").getBindingNumberValue());
                        ChannelCheckBox07.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_07_060").getBindingNumberValue());
                        ChannelCheckBox60.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_07_060").getBindingNumberValue());
                        ChannelCheckBox08.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_08_064").getBindingNumberValue());
                        ChannelCheckBox64.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_08_064").getBindingNumberValue());
                        ChannelCheckBox09.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_09_100").getBindingNumberValue());
                        ChannelCheckBox100.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_09_100").getBindingNumberValue());
                        ChannelCheckBox10.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_10_104").getBindingNumberValue());
                        ChannelCheckBox104.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_10_104").getBindingNumberValue());
                        ChannelCheckBox11.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_11_108").getBindingNumberValue());
                        ChannelCheckBox108.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_11_108").getBindingNumberValue());
                        ChannelCheckBox12.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_12_112").getBindingNumberValue());
                        ChannelCheckBox112.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_12_112").getBindingNumberValue());
                        ChannelCheckBox13.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_13_116").getBindingNumberValue());
                        ChannelCheckBox116.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_13_116").getBindingNumberValue());
                        ChannelCheckBox14.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_14_120").getBindingNumberValue());
                        ChannelCheckBox120.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_14_120").getBindingNumberValue());
                        // From here on, each CHANNEL_NA_ parameter drives only one check box, the
                        // one named after its number.
                        ChannelCheckBox124.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_124").getBindingNumberValue());
                        ChannelCheckBox128.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_128").getBindingNumberValue());
                        ChannelCheckBox132.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_132").getBindingNumberValue());
                        ChannelCheckBox136.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_136").getBindingNumberValue());
                        ChannelCheckBox140.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_140").getBindingNumberValue());
                        ChannelCheckBox147.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_147").getBindingNumberValue());
                        ChannelCheckBox151.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_151").getBindingNumberValue());
                        ChannelCheckBox155.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_155").getBindingNumberValue());
                        ChannelCheckBox159.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_159").getBindingNumberValue());
                        ChannelCheckBox163.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANSETUP", "CHANNEL_NA_163").getBindingNumberValue());
                        // These boxes get a second, region-dependent binding on Visibility next to
                        // their IsChecked binding. The integer is what regionToVisibilityConverter
                        // receives as its parameter, so changing it changes the converter's input,
                        // not which box is affected.
                        regionMultiBindingToCheckBox(ChannelCheckBox12, 12);
                        regionMultiBindingToCheckBox(ChannelCheckBox13, 13);
                        regionMultiBindingToCheckBox(ChannelCheckBox14, 14);
                        regionMultiBindingToCheckBox(ChannelCheckBox120, 120);
                        regionMultiBindingToCheckBox(ChannelCheckBox124, 124);
                        regionMultiBindingToCheckBox(ChannelCheckBox128, 128);
                        regionMultiBindingToCheckBox(ChannelCheckBox147, 149);
                        regionMultiBindingToCheckBox(ChannelCheckBox151, 153);
                        regionMultiBindingToCheckBox(ChannelCheckBox155, 157);
                        regionMultiBindingToCheckBox(ChannelCheckBox159, 161);
                        regionMultiBindingToCheckBox(ChannelCheckBox163, 165);
                        // Both DFS combo boxes edit the same DSF_BACKUP_CHANNEL index. Which one
                        // is on screen is decided by the BAND bindings that follow.
                        DFSChannel_2_4GhzComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANSETUP", "DSF_BACKUP_CHANNEL").getBindingNumberValue());
                        DFSChannel_5_0GhzComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANSETUP", "DSF_BACKUP_CHANNEL").getBindingNumberValue());

                        // Each frequency group, a scan list plus its DFS combo box, gets its own
                        // Binding over BAND; the two Bindings differ only in the flag passed to
                        // NumberToVisibility. Within a group, one Binding instance is shared by
                        // two controls. WPF allows this because the binding is not modified after
                        // its first SetBinding.
                        Binding ch24VisibleBinding = tool.getParameter("WLANSETUP", "BAND").getBindingNumberValue();
                        ch24VisibleBinding.Converter = new NumberToVisibility(true);
                        ChannelScanList_2_4Ghz.SetBinding(ComboBox.VisibilityProperty, ch24VisibleBinding);
                        DFSChannel_2_4GhzComboBox.SetBinding(ComboBox.VisibilityProperty, ch24VisibleBinding);

                        Binding ch50VisibleBinding = tool.getParameter("WLANSETUP", "BAND").getBindingNumberValue();
                        ch50VisibleBinding.Converter = new NumberToVisibility(false);
                        ChannelScanList_5_0Ghz.SetBinding(ComboBox.VisibilityProperty, ch50VisibleBinding);
                        DFSChannel_5_0GhzComboBox.SetBinding(ComboBox.VisibilityProperty, ch50VisibleBinding);

                        // Builds the read-only text of the 2.4 GHz scan-list combo from the 14
                        // paired channel parameters, passed to scanListToText(0) in channel order.
                        // The converter sees the values only by position, so inserting, removing
                        // or reordering an input here changes which channel each position stands
                        // for.
                        MultiBinding scanListToText24GhzBinding = new MultiBinding();
                        scanListToText24GhzBinding.Converter = new scanListToText(0);
                        // ComboBox.Text binds two-way by default. OneWay stops typed or selected
                        // text from being pushed back through the converter into the channel
                        // parameters.
                        scanListToText24GhzBinding.Mode = System.Windows.Data.BindingMode.OneWay;
                        scanListToText24GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_01_036").getBindingNumberValue());
                        scanListToText24GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_02_040").getBindingNumberValue());
                        scanListToText24GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_03_044").getBindingNumberValue());
                        scanListToText24GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_04_048").getBindingNumberValue());
                        scanListToText24GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_05_052").getBindingNumberValue());
                        scanListToText24GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_06_056").getBindingNumberValue());
                        scanListToText24GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_07_060").getBindingNumberValue());
                        scanListToText24GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_08_064").getBindingNumberValue());
                        scanListToText24GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_09_100").getBindingNumberValue());
                        scanListToText24GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_10_104").getBindingNumberValue());
                        scanListToText24GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_11_108").getBindingNumberValue());
                        scanListToText24GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_12_112").getBindingNumberValue());
                        scanListToText24GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_13_116").getBindingNumberValue());
                        scanListToText24GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_14_120").getBindingNumberValue());
                        ChannelScanList_2_4Ghz.SetBinding(ComboBox.TextProperty, scanListToText24GhzBinding);

                        // The 5.0 GHz text is built from 26 inputs given to scanListToText(1):
                        // first the same 14 paired parameters in the same order, then 12
                        // CHANNEL_NA_ parameters from 124 to 171. The first 14 positions therefore
                        // match the 2.4 GHz binding, and the extra ones follow.
                        MultiBinding scanListToText50GhzBinding = new MultiBinding();
                        scanListToText50GhzBinding.Converter = new scanListToText(1);
                        scanListToText50GhzBinding.Mode = System.Windows.Data.BindingMode.OneWay;
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_01_036").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_02_040").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_03_044").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_04_048").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_05_052").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_06_056").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_07_060").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_08_064").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_09_100").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_10_104").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_11_108").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_12_112").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_13_116").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_14_120").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_124").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_128").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_132").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_136").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_140").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_147").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_151").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_155").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_159").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_163").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_167").getBindingNumberValue());
                        scanListToText50GhzBinding.Bindings.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_171").getBindingNumberValue());
                        ChannelScanList_5_0Ghz.SetBinding(ComboBox.TextProperty, scanListToText50GhzBinding);

                        // HST_WLAN1 and HST_WLAN2 go into wlanTypeToVisibilityConverter with
                        // parameter 1. The same visibility result is applied to
                        // EncryptionTypeComboBox and to DFSStackPanel, so the two show and hide
                        // together.
                        MultiBinding typeVisibilityBinding = new MultiBinding();
                        typeVisibilityBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN1").getBindingNumberValue());
                        typeVisibilityBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN2").getBindingNumberValue());
                        typeVisibilityBinding.Converter = new wlanTypeToVisibilityConverter();
                        typeVisibilityBinding.ConverterParameter = 1;
                        EncryptionTypeComboBox.SetBinding(ComboBox.VisibilityProperty, typeVisibilityBinding);
                        // All three encryption combo boxes bind SelectedIndex to the one KEY_TYPE
                        // parameter; only their visibility differs, through converter parameters
                        // 1, 2 and 3. Whichever box is shown therefore edits the same value, and a
                        // given index stores the same KEY_TYPE number whichever box it was picked
                        // in.
                        EncryptionTypeComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANSETUP", "KEY_TYPE").getBindingNumberValue());
                        DFSStackPanel.SetBinding(StackPanel.VisibilityProperty, typeVisibilityBinding);

                        // Same two type inputs, with converter parameter 2. This result controls
                        // EncryptionTypeComboBox1 and RegionStackPanel together.
                        MultiBinding typeVisibilityBinding2 = new MultiBinding();
                        typeVisibilityBinding2.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN1").getBindingNumberValue());
                        typeVisibilityBinding2.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN2").getBindingNumberValue());
                        typeVisibilityBinding2.Converter = new wlanTypeToVisibilityConverter();
                        typeVisibilityBinding2.ConverterParameter = 2;
                        EncryptionTypeComboBox1.SetBinding(ComboBox.VisibilityProperty, typeVisibilityBinding2);
                        EncryptionTypeComboBox1.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANSETUP", "KEY_TYPE").getBindingNumberValue());
                        RegionStackPanel.SetBinding(StackPanel.VisibilityProperty, typeVisibilityBinding2);

                        // Collects the ToolParameter objects that regionToCheckedChannels gets as
                        // its ConverterParameter: HST_WLAN1, HST_WLAN2 and BAND first, then the 14
                        // paired channels and nine CHANNEL_NA_ entries, 26 items in all. The
                        // converter receives the objects themselves, not bindings, so WPF does not
                        // watch them. A change to any of them alone does not re-run the converter.
                        List<ToolParameter> regionParameterForConverter = new List<ToolParameter>();
                        regionParameterForConverter.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN1"));
                        regionParameterForConverter.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN2"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "BAND"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_01_036"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_02_040"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_03_044"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_04_048"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_05_052"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_06_056"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_07_060"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_08_064"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_09_100"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_10_104"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_11_108"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_12_112"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_13_116"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_14_120"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_124"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_128"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_132"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_140"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_147"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_151"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_155"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_159"));
                        regionParameterForConverter.Add(tool.getParameter("WLANSETUP", "CHANNEL_NA_163"));
                        // RegionComboBox's SelectedIndex is bound to REGION through
                        // regionToCheckedChannels, with the list above as the converter parameter,
                        // so the converter runs whenever REGION changes. BAND appears only in the
                        // parameter list, so BandComboBox_SelectionChanged raises a change on
                        // REGION to make a band switch re-run the converter too.
                        Binding regionBinding = tool.getParameter("WLANSETUP", "REGION").getBindingNumberValue();
                        regionBinding.Converter = new regionToCheckedChannels();
                        regionBinding.ConverterParameter = regionParameterForConverter;
                        RegionComboBox.SetBinding(ComboBox.SelectedIndexProperty, regionBinding);

                        // Converter parameter 3 drives only EncryptionTypeComboBox2; no panel
                        // shares this visibility.
                        MultiBinding typeVisibilityBinding3 = new MultiBinding();
                        typeVisibilityBinding3.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN1").getBindingNumberValue());
                        typeVisibilityBinding3.Bindings.Add(tool.getParameter("TOOLCONFIG", "HST_WLAN2").getBindingNumberValue());
                        typeVisibilityBinding3.Converter = new wlanTypeToVisibilityConverter();
                        typeVisibilityBinding3.ConverterParameter = 3;
                        EncryptionTypeComboBox2.SetBinding(ComboBox.VisibilityProperty, typeVisibilityBinding3);
                        EncryptionTypeComboBox2.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANSETUP", "KEY_TYPE").getBindingNumberValue());

                        // WlanKeyStackPanel follows KEY_TYPE through KeyValueToVisibility. The key
                        // entry therefore shows or hides as the encryption type chosen in any of
                        // the three combo boxes changes.
                        Binding keyTypeBinding = tool.getParameter("WLANSETUP", "KEY_TYPE").getBindingNumberValue();
                        keyTypeBinding.Converter = new KeyValueToVisibility();
                        WlanKeyStackPanel.SetBinding(StackPanel.VisibilityProperty, keyTypeBinding);

                        break;
                    
                    // NIET2 and RENRILOR keep the same controls but spread their data over several
                    // sections. SSID and key come from WLANA_PRIV; radio settings, channels and
                    // key type from WLANC_PRIV; the region from WLAND_PRIV; and the type flags
                    // that decide visibility from TOOLDATAB_PRIV.
                    case TOOL_TYPE.NIET2:
                    case TOOL_TYPE.RENRILOR:  
                        WPA_KeyTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANA_PRIV", "WPA_KEY").getBindigTextValue());
                        SSIDTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("WLANA_PRIV", "SSID").getBindigTextValue());
                        BandComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANC_PRIV", "BAND").getBindingNumberValue());
                        ModeComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANC_PRIV", "NET_TYPE").getBindingNumberValue());
                        SignalStreightComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANC_PRIV", "SEND_POWER").getBindingNumberValue());
                        // Channel pairing is the same as in the first branch: one WLANC_PRIV
                        // parameter per pair of check boxes, then one per CHANNEL_NA_ box.
                        ChannelCheckBox01.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_01_036").getBindingNumberValue());
                        ChannelCheckBox36.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_01_036").getBindingNumberValue());
                        ChannelCheckBox02.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_02_040").getBindingNumberValue());
                        ChannelCheckBox40.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_02_040").getBindingNumberValue());
                        ChannelCheckBox03.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_03_044").getBindingNumberValue());
                        ChannelCheckBox44.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_03_044").getBindingNumberValue());
                        ChannelCheckBox04.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_04_048").getBindingNumberValue());
                        ChannelCheckBox48.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_04_048").getBindingNumberValue());
                        ChannelCheckBox05.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_05_052").getBindingNumberValue());
                        ChannelCheckBox52.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_05_052").getBindingNumberValue());
                        ChannelCheckBox06.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_06_056").getBindingNumberValue());
                        ChannelCheckBox56.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_06_056").getBindingNumberValue());
                        ChannelCheckBox07.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_07_060").getBindingNumberValue());
                        ChannelCheckBox60.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_07_060").getBindingNumberValue());
                        ChannelCheckBox08.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_08_064").getBindingNumberValue());
                        ChannelCheckBox64.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_08_064").getBindingNumberValue());
                        ChannelCheckBox09.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_09_100").getBindingNumberValue());
                        ChannelCheckBox100.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_09_100").getBindingNumberValue());
                        ChannelCheckBox10.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_10_104").getBindingNumberValue());
                        ChannelCheckBox104.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_10_104").getBindingNumberValue());
                        ChannelCheckBox11.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_11_108").getBindingNumberValue());
                        ChannelCheckBox108.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_11_108").getBindingNumberValue());
                        ChannelCheckBox12.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_12_112").getBindingNumberValue());
                        ChannelCheckBox112.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_12_112").getBindingNumberValue());
                        ChannelCheckBox13.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_13_116").getBindingNumberValue());
                        ChannelCheckBox116.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_13_116").getBindingNumberValue());
                        ChannelCheckBox14.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_14_120").getBindingNumberValue());
                        ChannelCheckBox120.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_14_120").getBindingNumberValue());
                        ChannelCheckBox124.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_NA_124").getBindingNumberValue());
                        ChannelCheckBox128.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_NA_128").getBindingNumberValue());
                        ChannelCheckBox132.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_NA_132").getBindingNumberValue());
                        ChannelCheckBox136.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_NA_136").getBindingNumberValue());
                        ChannelCheckBox140.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_NA_140").getBindingNumberValue());
                        ChannelCheckBox147.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_NA_147").getBindingNumberValue());
                        ChannelCheckBox151.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_NA_151").getBindingNumberValue());
                        ChannelCheckBox155.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_NA_155").getBindingNumberValue());
                        ChannelCheckBox159.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_NA_159").getBindingNumberValue());
                        ChannelCheckBox163.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("WLANC_PRIV", "CHANNEL_NA_163").getBindingNumberValue());                      
                        // As in the first branch, the 2.4 and 5.0 GHz DFS combo boxes both edit a
                        // single DSF_BACKUP_CHANNEL value, here taken from WLANC_PRIV.
                        DFSChannel_2_4GhzComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANC_PRIV", "DSF_BACKUP_CHANNEL").getBindingNumberValue());
                        DFSChannel_5_0GhzComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANC_PRIV", "DSF_BACKUP_CHANNEL").getBindingNumberValue());

                        // BAND visibility works as in the first branch, but reads WLANC_PRIV BAND.
                        Binding ch24VisibleBinding2 = tool.getParameter("WLANC_PRIV", "BAND").getBindingNumberValue();
                        ch24VisibleBinding2.Converter = new NumberToVisibility(true);
                        ChannelScanList_2_4Ghz.SetBinding(ComboBox.VisibilityProperty, ch24VisibleBinding2);
                        DFSChannel_2_4GhzComboBox.SetBinding(ComboBox.VisibilityProperty, ch24VisibleBinding2);

                        Binding ch50VisibleBinding2 = tool.getParameter("WLANC_PRIV", "BAND").getBindingNumberValue();
                        ch50VisibleBinding2.Converter = new NumberToVisibility(false);
                        ChannelScanList_5_0Ghz.SetBinding(ComboBox.VisibilityProperty, ch50VisibleBinding2);
                        DFSChannel_5_0GhzComboBox.SetBinding(ComboBox.VisibilityProperty, ch50VisibleBinding2);

                        // The scan-list texts use the same converters, input counts and order as
                        // the first branch: 14 inputs for 2.4 GHz and 26 for 5.0 GHz, here from
                        // WLANC_PRIV. Both layouts therefore produce their text the same way.
                        MultiBinding scanListToText24GhzBinding2 = new MultiBinding();
                        scanListToText24GhzBinding2.Converter = new scanListToText(0);
                        scanListToText24GhzBinding2.Mode = System.Windows.Data.BindingMode.OneWay;
                        scanListToText24GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_01_036").getBindingNumberValue());
                        scanListToText24GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_02_040").getBindingNumberValue());
                        scanListToText24GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_03_044").getBindingNumberValue());
                        scanListToText24GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_04_048").getBindingNumberValue());
                        scanListToText24GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_05_052").getBindingNumberValue());
                        scanListToText24GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_06_056").getBindingNumberValue());
                        scanListToText24GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_07_060").getBindingNumberValue());
                        scanListToText24GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_08_064").getBindingNumberValue());
                        scanListToText24GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_09_100").getBindingNumberValue());
                        scanListToText24GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_10_104").getBindingNumberValue());
                        scanListToText24GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_11_108").getBindingNumberValue());
                        scanListToText24GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_12_112").getBindingNumberValue());
                        scanListToText24GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_13_116").getBindingNumberValue());
                        scanListToText24GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_14_120").getBindingNumberValue());
                        ChannelScanList_2_4Ghz.SetBinding(ComboBox.TextProperty, scanListToText24GhzBinding2);

                        MultiBinding scanListToText50GhzBinding2 = new MultiBinding();
                        scanListToText50GhzBinding2.Converter = new scanListToText(1);
                        scanListToText50GhzBinding2.Mode = System.Windows.Data.BindingMode.OneWay;
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_01_036").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_02_040").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_03_044").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_04_048").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_05_052").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_06_056").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_07_060").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_08_064").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_09_100").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_10_104").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_11_108").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_12_112").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_13_116").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_14_120").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_124").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_128").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_132").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_136").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_140").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_147").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_151").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_155").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_159").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_163").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_167").getBindingNumberValue());
                        scanListToText50GhzBinding2.Bindings.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_171").getBindingNumberValue());
                        ChannelScanList_5_0Ghz.SetBinding(ComboBox.TextProperty, scanListToText50GhzBinding2);

                        // In this branch the region visibility is bound after the scan lists. The
                        // order has no effect, because each call targets only the Visibility of
                        // its own check box.
                        regionMultiBindingToCheckBoxPRIV(ChannelCheckBox12, 12);
                        regionMultiBindingToCheckBoxPRIV(ChannelCheckBox13, 13);
                        regionMultiBindingToCheckBoxPRIV(ChannelCheckBox14, 14);
                        regionMultiBindingToCheckBoxPRIV(ChannelCheckBox120, 120);
                        regionMultiBindingToCheckBoxPRIV(ChannelCheckBox124, 124);
                        regionMultiBindingToCheckBoxPRIV(ChannelCheckBox128, 128);
                        regionMultiBindingToCheckBoxPRIV(ChannelCheckBox147, 149);
                        regionMultiBindingToCheckBoxPRIV(ChannelCheckBox151, 153);
                        regionMultiBindingToCheckBoxPRIV(ChannelCheckBox155, 157);
                        regionMultiBindingToCheckBoxPRIV(ChannelCheckBox159, 161);
                        regionMultiBindingToCheckBoxPRIV(ChannelCheckBox163, 165);                        

                        // Here visibility comes from single parameters rather than the two-input
                        // MultiBinding. TOOLDATAB_PRIV WLAN, through NumberToVisibility(false),
                        // drives EncryptionTypeComboBox and DFSStackPanel together, as the
                        // parameter-1 binding does in the first branch.
                        Binding dataTypeVisibilityBinding1 = tool.getParameter("TOOLDATAB_PRIV", "WLAN").getBindingNumberValue();
                        dataTypeVisibilityBinding1.Converter = new NumberToVisibility(false);
                        EncryptionTypeComboBox.SetBinding(ComboBox.VisibilityProperty, dataTypeVisibilityBinding1);
                        EncryptionTypeComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANC_PRIV", "KEY_TYPE").getBindingNumberValue());
                        DFSStackPanel.SetBinding(StackPanel.VisibilityProperty, dataTypeVisibilityBinding1);

                        // TOOLDATAB_PRIV WLAN1 takes the place of the parameter-2 binding; it is
                        // applied further down to RegionStackPanel and EncryptionTypeComboBox1.
                        Binding dataTypeVisibilityBinding2 = tool.getParameter("TOOLDATAB_PRIV", "WLAN1").getBindingNumberValue();
                        dataTypeVisibilityBinding2.Converter = new NumberToVisibility(false);
                        // Same 26-item shape as regionParameterForConverter: the two
                        // TOOLDATAB_PRIV flags in the first two places, then WLANC_PRIV BAND and
                        // the channels. regionToCheckedChannels thus receives the same kind of
                        // list in both layouts.
                        List<ToolParameter> regionParameterForConverter2 = new List<ToolParameter>();
                        regionParameterForConverter2.Add(tool.getParameter("TOOLDATAB_PRIV", "WLAN"));
                        regionParameterForConverter2.Add(tool.getParameter("TOOLDATAB_PRIV", "WLAN1"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "BAND"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_01_036"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_02_040"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_03_044"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_04_048"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_05_052"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_06_056"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_07_060"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_08_064"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_09_100"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_10_104"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_11_108"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_12_112"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_13_116"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_14_120"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_124"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_128"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_132"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_140"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_147"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_151"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_155"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_159"));
                        regionParameterForConverter2.Add(tool.getParameter("WLANC_PRIV", "CHANNEL_NA_163"));
                        // The region value for this layout lives in WLAND_PRIV.
                        // regionMultiBindingToCheckBoxPRIV and BandComboBox_SelectionChanged use
                        // the same parameter for these tool types.
                        Binding regionBinding2 = tool.getParameter("WLAND_PRIV", "REGION").getBindingNumberValue();
                        regionBinding2.Converter = new regionToCheckedChannels();
                        regionBinding2.ConverterParameter = regionParameterForConverter2;
                        RegionComboBox.SetBinding(ComboBox.SelectedIndexProperty, regionBinding2);

                        // RegionStackPanel and EncryptionTypeComboBox1 share the WLAN1-derived
                        // visibility, just as they share the parameter-2 result in the first
                        // branch.
                        RegionStackPanel.SetBinding(StackPanel.VisibilityProperty, dataTypeVisibilityBinding2);
                        EncryptionTypeComboBox1.SetBinding(ComboBox.VisibilityProperty, dataTypeVisibilityBinding2);
                        // As in the first branch, all three encryption combo boxes bind to one
                        // KEY_TYPE, here in WLANC_PRIV.
                        EncryptionTypeComboBox1.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANC_PRIV", "KEY_TYPE").getBindingNumberValue());

                        Binding keyTypeBinding1 = tool.getParameter("WLANC_PRIV", "KEY_TYPE").getBindingNumberValue();
                        keyTypeBinding1.Converter = new KeyValueToVisibility();
                        WlanKeyStackPanel.SetBinding(StackPanel.VisibilityProperty, keyTypeBinding1);

                        RegionStackPanel.SetBinding(StackPanel.VisibilityProperty, dataTypeVisibilityBinding2);

                        // TOOLDATAB_PRIV WLAN2 takes the place of the parameter-3 binding and
                        // shows or hides only EncryptionTypeComboBox2.
                        Binding dataTypeVisibilityBinding3 = tool.getParameter("TOOLDATAB_PRIV", "WLAN2").getBindingNumberValue();
                        dataTypeVisibilityBinding3.Converter = new NumberToVisibility(false);
                        EncryptionTypeComboBox2.SetBinding(ComboBox.VisibilityProperty, dataTypeVisibilityBinding3);
                        EncryptionTypeComboBox2.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("WLANC_PRIV", "KEY_TYPE").getBindingNumberValue());

                        // These tool types get no barcode button. BarcodeButton_Click also returns
                        // early for any type outside the first group, so the collapsed button is
                        // not the only guard.
                        BarcodeButton.Visibility = System.Windows.Visibility.Collapsed;
                        break;
                    // Any other tool type leaves every control unbound. For it, the change
                    // handlers below do nothing and the barcode handler returns at once.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // Failures are logged through a ThreadingHelper named after this constructor.
                // Nothing is rethrown, so the caller gets a control that may be only partly wired.
                ThreadingHelper helper = new ThreadingHelper("Wlan.Wlan()", null, null);
                helper.addLog("Hat eine Ausnahme ausgelöst: " + ex.ToString());
            }
        }


        /// <summary>
        /// Shared click handler for the two encrypt buttons. It picks the SSID or WPA key parameter
        /// from the button's Name and the tool type, AES-encrypts the parameter's telegramValue,
        /// stores "§" plus the ciphertext as uppercase hex in textValue, and raises a textValue
        /// change. Example: a 5-character SSID becomes 5 bytes, zero-padded to one 16-byte block,
        /// giving 32 hex digits and a stored value of 33 characters.
        /// </summary>
        private void Encrypt_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The button is identified by its Name. Renaming EncryptSSID or EncryptWLANKEY in
                // the XAML leaves toolParameter null, so the next step throws and the exception is
                // only logged.
                string btn = ((Button)sender).Name;
                ToolParameter toolParameter = null;
                switch (btn)
                {
                    case "EncryptSSID":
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
                                toolParameter = tool.getParameter("WLANSETUP", "SSID");
                                break;
                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                                toolParameter = tool.getParameter("WLANA_PRIV", "SSID");
                                break;
                            default:
                                break;
                        }
                        break;
                    case "EncryptWLANKEY":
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
                                toolParameter = tool.getParameter("WLANSETUP", "WPA_KEY");
                                break;
                            case TOOL_TYPE.NIET2:
                            case TOOL_TYPE.RENRILOR:
                                toolParameter = tool.getParameter("WLANA_PRIV", "WPA_KEY");
                                break;
                            default:
                                break;
                        }
                        break;
                    default:
                        break;
                }


                // The plaintext is read from telegramValue; the result is written to textValue
                // further down.
                string text = toolParameter.telegramValue;

                // A value starting with "§" is taken as already encrypted and left alone, so
                // pressing the button twice does not encrypt the hex a second time. The test needs
                // at least two characters, so a lone "§" still goes on to be encrypted.
                if (text.Length > 1 && text.Substring(0, 1) == "§")    // bereits verschlüsselt
                {
                    return;
                }
                // Collects the hex digits of the ciphertext.
                String NEWSTRING = "";
                byte[] IV = new byte[] { 0x02, 0xE3, 0x6A, 0x2A, 0x18, 0xE0, 0x67, 0xF2, 0x26, 0xC3, 0xE9, 0xE4, 0x80, 0xB5, 0xBA, 0x26 };

                //Institut Security Key (ISK)
                byte[] ISK = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

                // A fresh Aes instance is configured on each click, so no cipher state carries
                // over between clicks.
                Aes MyAES = Aes.Create();

                MyAES.BlockSize = 128;
                MyAES.KeySize = 128;
                MyAES.Key = ISK;
                MyAES.IV = IV;
                MyAES.Mode = CipherMode.CBC;
                // Zero padding fills the plaintext with zero bytes up to the next multiple of 16,
                // and input that is already a multiple of 16 gets no extra block. A 16-character
                // value therefore encrypts to 16 bytes and 32 hex digits, while 17 characters give
                // 32 bytes and 64 digits.
                MyAES.Padding = PaddingMode.Zeros;

                // Create a encryptor to perfrom the stream transform.
                ICryptoTransform ICEncrypt = MyAES.CreateEncryptor(MyAES.Key, MyAES.IV);

                // Create the streams used for encryption.
                //create memory stream for encrypted data 

                byte[] DataArray;

                // Data flows StreamWriter to CryptoStream to MemoryStream. Leaving the
                // StreamWriter's using block closes the CryptoStream beneath it, which writes the
                // final padded block. MEncrypt therefore already holds the whole ciphertext when
                // ToArray is called inside the outer using; ToArray also works on a closed
                // MemoryStream.
                using (MemoryStream MEncrypt = new MemoryStream())
                {
                    // Create a CryptoStream using the MemoryStream and encryptor.
                    //create crypto stream for performing transformation

                    using (CryptoStream CSEncrypt = new CryptoStream(MEncrypt, ICEncrypt, CryptoStreamMode.Write))
                    {

                        // write the data to both the streams.

                        using (StreamWriter SWEncrypt = new StreamWriter(CSEncrypt, Encoding.GetEncoding(1252)))
                        {
                            // Encoding.GetEncoding(1252) stores one byte per character, so the
                            // plaintext byte count equals the character count used in the padding
                            // example. Characters outside that code page are mapped by the
                            // encoding's fallback before encryption.
                            SWEncrypt.Write(text);
                        }


                        //Return the encrypted data as an array of bytes. Note that ALL of the encrypted data has been successfully returned only after the encrypting CryptoStream has been closed. 
                        //not obvious from the Microsoft documentation (http://msdn.microsoft.com/en-us/library/h0bwbx64.aspx) that to  get the full length of the encrypted byte array, the 
                        //memory stream must be converted to an array AFTER the crypto stream is closed.

                        DataArray = MEncrypt.ToArray();

                        // Each byte becomes exactly two uppercase hex digits through X2; for
                        // example, 0x0A gives "0A". The hex string is therefore always twice the
                        // ciphertext length and can be split back into bytes two characters at a
                        // time.
                        for (int Counter = 0; Counter < DataArray.Length; Counter++)
                        {
                            NEWSTRING = NEWSTRING + DataArray[Counter].ToString("X2");
                        }

                    }
                }
                // The "§" prefix is the marker that the check above and both TextChanged handlers
                // look for. Without it, a second click would encrypt the hex again and the _AES
                // flag would stay 0.
                toolParameter.textValue = "§" + NEWSTRING;
                // Raised by hand so that anything bound to textValue picks up the new value. Once
                // the text box shows it, its TextChanged handler sets the _AES flag.
                toolParameter.OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("textValue"));

            }
            catch (Exception ex)
            {
                ThreadingHelper helper = new ThreadingHelper("Wlan.Encrypt_Click()", null, null);
                helper.addLog("Hat eine Ausnahme ausgelöst: " + ex.ToString());
            }

        }

        /// <summary>
        /// Keeps the SSID_AES flag in step with the SSID box: 1 when the text starts with character
        /// code 167, the "§" that Encrypt_Click prefixes, otherwise 0. The handler runs on every
        /// text change, so clearing the box or typing plain text resets the flag. The Length check
        /// stops an empty box from being indexed past its end.
        /// </summary>
        private void SSIDTextBox_TextChanged(object sender, TextChangedEventArgs e)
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
                    // The test reads the box's displayed text, not the parameter, so the flag
                    // follows what is on screen, including hand-typed text that begins with "§".
                    // The parameter section follows the tool type, matching the constructor's
                    // layout.
                    if (SSIDTextBox.Text.Length > 0 && SSIDTextBox.Text[0] == 167)
                    {
                        tool.getParameter("WLANSETUP", "SSID_AES").numberValue = 1;
                    }
                    else
                    {
                        tool.getParameter("WLANSETUP", "SSID_AES").numberValue = 0;
                    }
                    break;
                case TOOL_TYPE.NIET2:
                case TOOL_TYPE.RENRILOR:
                    if (SSIDTextBox.Text.Length > 0 && SSIDTextBox.Text[0] == 167)
                    {
                        tool.getParameter("WLANC_PRIV", "SSID_AES").numberValue = 1;
                    }
                    else
                    {
                        tool.getParameter("WLANC_PRIV", "SSID_AES").numberValue = 0;
                    }
                    break;
                // These tool types, like any other not listed above, leave the flag untouched.
                case TOOL_TYPE.TCB:
                case TOOL_TYPE.MV3:
                case TOOL_TYPE.SHORTY:
                case TOOL_TYPE.TC_SMALL:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Same rule as SSIDTextBox_TextChanged, applied to the WPA key box: PSK_AES is 1 only
        /// while WPA_KeyTextBox starts with "§" (code 167), otherwise 0.
        /// </summary>
        private void PSKTextBox_TextChanged(object sender, TextChangedEventArgs e)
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
                    // As for the SSID, the flag follows the text currently in WPA_KeyTextBox
                    // rather than the parameter's stored value.
                    if (WPA_KeyTextBox.Text.Length > 0 && WPA_KeyTextBox.Text[0] == 167)
                    {
                        tool.getParameter("WLANSETUP", "PSK_AES").numberValue = 1;
                    }
                    else
                    {
                        tool.getParameter("WLANSETUP", "PSK_AES").numberValue = 0;
                    }
                    break;
                case TOOL_TYPE.NIET2:
                case TOOL_TYPE.RENRILOR:
                    if (WPA_KeyTextBox.Text.Length > 0 && WPA_KeyTextBox.Text[0] == 167)
                    {
                        tool.getParameter("WLANC_PRIV", "PSK_AES").numberValue = 1;
                    }
                    else
                    {
                        tool.getParameter("WLANC_PRIV", "PSK_AES").numberValue = 0;
                    }
                    break;
                case TOOL_TYPE.TCB:
                case TOOL_TYPE.MV3:
                case TOOL_TYPE.SHORTY:
                case TOOL_TYPE.TC_SMALL:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Builds a semicolon-separated string from the WLANSETUP parameters and encrypts
        /// everything from the tenth parameter on, the same way as Encrypt_Click. It then packs the
        /// result with ComThread.pack and shows it in a DataMatrix window.
        /// </summary>
        private void BarcodeButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // The allowed list matches the first branch of the constructor, so a tool type
                // added there must also be added here to get a barcode.
                if (tool.toolType != TOOL_TYPE.PROG3 && tool.toolType != TOOL_TYPE.TORQBEE && tool.toolType != TOOL_TYPE.PROG5 && tool.toolType != TOOL_TYPE.IXLELIN && tool.toolType != TOOL_TYPE.ACCUTOOL && tool.toolType != TOOL_TYPE.TORQUEFOX2 && tool.toolType != TOOL_TYPE.OPTIBLIND && tool.toolType != TOOL_TYPE.PANASONIC)
                {
                    return;
                }

                // getOrderedParameterFromXML("WRITE_REQUEST") is called before TGparameter is
                // read, so the loop sees the list as that call leaves it. Each parameter's
                // position decides whether it is sent in plain text or encrypted.
                DataStruct dataStruct = ((DataStruct)tool.dataStructsHash["WLANSETUP"]);
                dataStruct.getOrderedParameterFromXML("WRITE_REQUEST");

                String barcode = "";

                String crypted = "";
                int cou = 0;
                // The first nine parameters (positions 0 to 8) go in plain text, each followed by
                // ";", except position 4, which is replaced by the fixed text WLANX. Positions 9
                // and above are collected into crypted. Example with twelve parameters p0 to p11:
                // barcode is "p0;p1;p2;p3;WLANX;p5;p6;p7;p8;" and crypted is "p9;p10;p11;" before
                // trimming.
                foreach (ToolParameter t in dataStruct.TGparameter)
                {
                    if (cou < 9)
                    {
                        if (cou == 4)
                        {
                            barcode += "WLANX;";
                        }
                        else
                        {
                            barcode += t.telegramValue + ";";
                        }
                    }
                    else
                    {
                        crypted += t.telegramValue + ";";
                    }
                    cou++;
                }
                // Drops the trailing ";", so the example's encrypted part becomes "p9;p10;p11".
                // With nine or fewer parameters crypted stays empty, and this guard keeps
                // Substring from getting a negative length.
                if (crypted.Length != 0)
                {
                    crypted = crypted.Substring(0, crypted.Length - 1);
                }

                byte[] IV = new byte[] { 0x02, 0xE3, 0x6A, 0x2A, 0x18, 0xE0, 0x67, 0xF2, 0x26, 0xC3, 0xE9, 0xE4, 0x80, 0xB5, 0xBA, 0x26 };

                //Institut Security Key (ISK)
                byte[] ISK = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

                // Same fixed IV, key, CBC mode and zero padding as Encrypt_Click, so both handlers
                // produce ciphertext the same way. Assigning the 16-byte key also sets the 128-bit
                // key size.
                Aes MyAES = Aes.Create();

                MyAES.BlockSize = 128;
                MyAES.Key = ISK;
                MyAES.IV = IV;
                MyAES.Mode = CipherMode.CBC;
                MyAES.Padding = PaddingMode.Zeros;


                // Create a encryptor to perfrom the stream transform.
                ICryptoTransform ICEncrypt =
                                    MyAES.CreateEncryptor(MyAES.Key, MyAES.IV);


                // Create the streams used for encryption.
                //create memory stream for encrypted data 
                using (MemoryStream MEncrypt = new MemoryStream())
                {
                    // Create a CryptoStream using the MemoryStream and encryptor.
                    //create crypto stream for performing transformation
                    using (CryptoStream CSEncrypt = new CryptoStream(MEncrypt, ICEncrypt, CryptoStreamMode.Write))
                    {


                        // write the data to both the streams.
                        using (StreamWriter SWEncrypt = new StreamWriter(CSEncrypt, Encoding.GetEncoding(1252)))
                        {
                            // Writes the characters of crypted through code page 1252, one byte
                            // each. The ciphertext length is that count rounded up to a multiple
                            // of 16.
                            SWEncrypt.Write(crypted.ToCharArray());
                        }


                        //Return the encrypted data as an array of bytes. Note that ALL of the encrypted data has been successfully returned only after the encrypting CryptoStream has been closed. 
                        //not obvious from the Microsoft documentation (http://msdn.microsoft.com/en-us/library/h0bwbx64.aspx) that to  get the full length of the encrypted byte array, the 
                        //memory stream must be converted to an array AFTER the crypto stream is closed.
                        byte[] DataArray = MEncrypt.ToArray();

                        String tmp_crypted = "";
                        // Hex-encodes the ciphertext, two uppercase digits per byte, and replaces
                        // crypted with the result. The plain values from position 9 on no longer
                        // appear in the output.
                        for (int Counter = 0; Counter < DataArray.Length; Counter++)
                        {
                            tmp_crypted = tmp_crypted + DataArray[Counter].ToString("X2");
                        }
                        crypted = tmp_crypted;

                    }

                }

                // The final layout is the nine plain fields, each ending in ";", followed by the
                // hex ciphertext and a closing ";". In the twelve-parameter example, the
                // 10-character "p9;p10;p11" pads to one block, so the plain prefix is followed by
                // 32 hex digits and ";".
                String send = barcode + crypted + ";";

                // send is passed by ref, so the DataMatrix window receives the string as pack
                // leaves it, not necessarily the one built above.
                ComThread.pack(ref send);
                DataMatrix dataMatrixForm = new DataMatrix(send);
                dataMatrixForm.Show();
            }
            catch (Exception ex)
            {
                ThreadingHelper helper = new ThreadingHelper("Wlan.BarcodeButton_Click()", null, null);
                helper.addLog("Hat eine Ausnahme ausgelöst: " + ex.ToString());
            }
        }

        /// <summary>
        /// Raises a numberValue change on the REGION parameter of the tool's layout without
        /// changing its value. BAND reaches regionToCheckedChannels only inside its
        /// ConverterParameter list, which WPF does not watch. This notification is what makes the
        /// region converter and the region visibility bindings re-run after a band switch.
        /// </summary>
        private void BandComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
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
                    tool.getParameter("WLANSETUP", "REGION").OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("numberValue"));
                    break;
                case TOOL_TYPE.NIET2:
                case TOOL_TYPE.RENRILOR:
                    tool.getParameter("WLAND_PRIV", "REGION").OnPropertyChanged(new System.ComponentModel.PropertyChangedEventArgs("numberValue"));
                    break;
                case TOOL_TYPE.TCB:
                case TOOL_TYPE.MV3:
                case TOOL_TYPE.SHORTY:
                case TOOL_TYPE.TC_SMALL:
                    break;
                default:
                    break;
            }
        }


    }
}
