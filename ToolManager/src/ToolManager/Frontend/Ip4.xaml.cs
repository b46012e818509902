/*
 * Builds a page of WPF controls that show and edit a tool's network settings: own address and
 * ports, server address and port, gateway, subnet mask, connection mode, DHCP flag, host name and
 * the six MAC bytes. The constructor that takes a Parameter.Tool first runs the parameterless one
 * so the XAML controls exist. It then binds each control to a parameter fetched by group and key
 * through tool.getParameter. The tool type decides which groups are read: one set of types reads
 * everything from WLANSETUP, NIET2 and RENRILOR read from several _PRIV groups, and any other type
 * gets no bindings. pageLabel is a separate string that the hosting code can set or bind.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaktionslogik für Ip4.xaml
    /// </summary>
    public partial class Ip4 : UserControl
    {
        /// <summary>
        /// Registered as a dependency property so pageLabel can be bound or styled; until something
        /// sets it, the getter returns the default "???".
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(string), typeof(Ip4), new UIPropertyMetadata("???"));

       

        /// <summary>
        /// Parameterless constructor used when the control is created from XAML;
        /// InitializeComponent creates the named controls that the tool constructor then binds.
        /// </summary>
        public Ip4()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The tool whose parameters the page shows. It is a plain property with no change
        /// notification, so assigning a different tool after construction does not rebind any
        /// control.
        /// </summary>
        public Parameter.Tool tool { get; set; }


        /// <summary>
        /// Runs this() first, because SetBinding on the named controls needs them to exist. A null
        /// tool throws at the switch and is swallowed by the catch, leaving every control unbound.
        /// </summary>
        public Ip4(Parameter.Tool tool)
            : this()
        {
            // Any exception from a lookup or a binding ends the whole setup: bindings already made
            // stay, the rest of the branch is skipped, and the exception is discarded.
            try
            {
            this.tool = tool;

            // Tool types not listed in either case fall through the switch with no bindings, so
            // the page shows the controls' XAML defaults.
            switch (this.tool.toolType)
            {
                case Parameter.TOOL_TYPE.PROG3:
                case Parameter.TOOL_TYPE.TORQBEE:
                case Parameter.TOOL_TYPE.ACCUTOOL:
                case Parameter.TOOL_TYPE.PROG5:
                case Parameter.TOOL_TYPE.IXLELIN:
                case Parameter.TOOL_TYPE.TORQUEFOX2:
                case Parameter.TOOL_TYPE.OPTIBLIND:
                case Parameter.TOOL_TYPE.PANASONIC:
                    // Each IP address and mask is split into four octet parameters, A to D, and
                    // each octet is bound to its own TextBox through the numeric binding.
                    this.Own_IP_ATextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "OWN_IP_A").getBindingNumberValue());
                    this.Own_IP_BTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "OWN_IP_B").getBindingNumberValue());
                    this.Own_IP_CTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "OWN_IP_C").getBindingNumberValue());
                    this.Own_IP_DTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "OWN_IP_D").getBindingNumberValue());
                    this.Own_PortTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "OWN_PORT").getBindingNumberValue());
                    // Own_Port1TextBox shows OWN_UDP_PORT, while Own_PortTextBox above it shows
                    // OWN_PORT.
                    this.Own_Port1TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "OWN_UDP_PORT").getBindingNumberValue());
                    this.Server_IP_ATextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "SERVER_IP_A").getBindingNumberValue());
                    this.Server_IP_BTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "SERVER_IP_B").getBindingNumberValue());
                    this.Server_IP_CTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "SERVER_IP_C").getBindingNumberValue());
                    this.Server_IP_DTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "SERVER_IP_D").getBindingNumberValue());
                    this.Server_PortTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "SERVER_PORT").getBindingNumberValue());
                    this.Gateway_ATextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "GATEAWAY_A").getBindingNumberValue());
                    this.Gateway_BTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "GATEAWAY_B").getBindingNumberValue());
                    this.Gateway_CTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "GATEAWAY_C").getBindingNumberValue());
                    this.Gateway_DTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "GATEAWAY_D").getBindingNumberValue());
                    this.Subnet_Mask_ATextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "SUBNET_MASK_A").getBindingNumberValue());
                    this.Subnet_Mask_BTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "SUBNET_MASK_B").getBindingNumberValue());
                    this.Subnet_Mask_CTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "SUBNET_MASK_C").getBindingNumberValue());
                    this.Subnet_Mask_DTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "SUBNET_MASK_D").getBindingNumberValue());
                    // CONNECT_MODE is used directly as the combo box index, so a stored 0 selects
                    // the first entry and 1 the second, in the order of the XAML items.
                    this.NetProtocolComboBox.SetBinding(ComboBox.SelectedIndexProperty, this.tool.getParameter("WLANSETUP", "CONNECT_MODE").getBindingNumberValue());
                    // The checkbox and the client name panel below both follow DHCP_ACTIVE.
                    this.DHCPCheckBox.SetBinding(CheckBox.IsCheckedProperty, this.tool.getParameter("WLANSETUP", "DHCP_ACTIVE").getBindingNumberValue());
         
                    // A second Binding is taken for the panel so that valueToVisibility can be set
                    // on it before it is attached; WPF does not allow a Binding to be changed once
                    // it is in use.
                    Binding ipVisibilityBd = this.tool.getParameter("WLANSETUP", "DHCP_ACTIVE").getBindingNumberValue();
                    ipVisibilityBd.Converter = new CustomControls.valueToVisibility();
                    this.ClientNameStackPanel.SetBinding(StackPanel.VisibilityProperty, ipVisibilityBd);

                    // The host name uses the text binding rather than the numeric one used by the
                    // address fields.
                    this.HostNAMETextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "HOST_NAME_OWN").getBindigTextValue());
                    // One variable is reused for all six MAC bytes. Each step takes the Binding
                    // returned for the next byte and sets the hex converter on it before attaching
                    // it, because a Binding cannot be changed after it is in use.
                    Binding binding = null;
                    binding = this.tool.getParameter("WLANSETUP", "MAC_A").getBindingNumberValue();
                    binding.Converter = new ValueToTextHexValue();
                    // MAC bytes go to TextBlocks, so they are only shown and cannot be edited on
                    // this page.
                    MacA_TextBlock.SetBinding(TextBlock.TextProperty, binding);
                    binding = this.tool.getParameter("WLANSETUP", "MAC_B").getBindingNumberValue();
                    binding.Converter = new ValueToTextHexValue();
                    MacB_TextBlock.SetBinding(TextBlock.TextProperty, binding);
                    binding = this.tool.getParameter("WLANSETUP", "MAC_C").getBindingNumberValue();
                    binding.Converter = new ValueToTextHexValue();
                    MacC_TextBlock.SetBinding(TextBlock.TextProperty, binding);
                    binding = this.tool.getParameter("WLANSETUP", "MAC_D").getBindingNumberValue();
                    binding.Converter = new ValueToTextHexValue();
                    MacD_TextBlock.SetBinding(TextBlock.TextProperty, binding);
                    binding = this.tool.getParameter("WLANSETUP", "MAC_E").getBindingNumberValue();
                    binding.Converter = new ValueToTextHexValue();
                    MacE_TextBlock.SetBinding(TextBlock.TextProperty, binding);
                    binding = this.tool.getParameter("WLANSETUP", "MAC_F").getBindingNumberValue();
                    binding.Converter = new ValueToTextHexValue();
                    MacF_TextBlock.SetBinding(TextBlock.TextProperty, binding);
                    break;
                // These types fill the same controls as above, but from several groups: own
                // address and ports from WLAND_PRIV, server address from WLANE_PRIV, server port
                // and MAC bytes from WLANF_PRIV, gateway from WLANH_PRIV, subnet mask from
                // WLANG_PRIV, connection mode and DHCP from WLANC_PRIV, and host name from
                // WLANB_PRIV.
                case Parameter.TOOL_TYPE.NIET2:
                case Parameter.TOOL_TYPE.RENRILOR:
                    
                    this.Own_IP_ATextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLAND_PRIV", "OWN_IP_A").getBindingNumberValue());
                    this.Own_IP_BTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLAND_PRIV", "OWN_IP_B").getBindingNumberValue());
                    this.Own_IP_CTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLAND_PRIV", "OWN_IP_C").getBindingNumberValue());
                    this.Own_IP_DTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLAND_PRIV", "OWN_IP_D").getBindingNumberValue());
                    this.Own_PortTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLAND_PRIV", "OWN_PORT").getBindingNumberValue());
                    this.Own_Port1TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLAND_PRIV", "OWN_UDP_PORT").getBindingNumberValue());
                    this.Server_IP_ATextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANE_PRIV", "SERVER_IP_A").getBindingNumberValue());
                    this.Server_IP_BTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANE_PRIV", "SERVER_IP_B").getBindingNumberValue());
                    this.Server_IP_CTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANE_PRIV", "SERVER_IP_C").getBindingNumberValue());
                    this.Server_IP_DTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANE_PRIV", "SERVER_IP_D").getBindingNumberValue());
                    this.Server_PortTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANF_PRIV", "SERVER_PORT").getBindingNumberValue());
                    this.Gateway_ATextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANH_PRIV", "GATEAWAY_A").getBindingNumberValue());
                    this.Gateway_BTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANH_PRIV", "GATEAWAY_B").getBindingNumberValue());
                    this.Gateway_CTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANH_PRIV", "GATEAWAY_C").getBindingNumberValue());
                    this.Gateway_DTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANH_PRIV", "GATEAWAY_D").getBindingNumberValue());
                    this.Subnet_Mask_ATextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANG_PRIV", "SUBNET_MASK_A").getBindingNumberValue());
                    this.Subnet_Mask_BTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANG_PRIV", "SUBNET_MASK_B").getBindingNumberValue());
                    this.Subnet_Mask_CTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANG_PRIV", "SUBNET_MASK_C").getBindingNumberValue());
                    this.Subnet_Mask_DTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANG_PRIV", "SUBNET_MASK_D").getBindingNumberValue());
                    this.NetProtocolComboBox.SetBinding(ComboBox.SelectedIndexProperty, this.tool.getParameter("WLANC_PRIV", "CONNECT_MODE").getBindingNumberValue());
                    this.DHCPCheckBox.SetBinding(CheckBox.IsCheckedProperty, this.tool.getParameter("WLANC_PRIV", "DHCP_ACTIVE").getBindingNumberValue());

                    // As in the first branch, the visibility binding is a separate Binding that
                    // carries the converter.
                    Binding ipVisibilityBind = this.tool.getParameter("WLANC_PRIV", "DHCP_ACTIVE").getBindingNumberValue();
                    ipVisibilityBind.Converter = new CustomControls.valueToVisibility();
                    this.ClientNameStackPanel.SetBinding(StackPanel.VisibilityProperty, ipVisibilityBind);

                    this.HostNAMETextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANB_PRIV", "HOST_NAME_OWN").getBindigTextValue());
                    Binding macBinding = null;
                    macBinding = this.tool.getParameter("WLANF_PRIV", "MAC_A").getBindingNumberValue();
                    macBinding.Converter = new ValueToTextHexValue();
                    MacA_TextBlock.SetBinding(TextBlock.TextProperty, macBinding);
                    macBinding = this.tool.getParameter("WLANF_PRIV", "MAC_B").getBindingNumberValue();
                    macBinding.Converter = new ValueToTextHexValue();
                    MacB_TextBlock.SetBinding(TextBlock.TextProperty, macBinding);
                    macBinding = this.tool.getParameter("WLANF_PRIV", "MAC_C").getBindingNumberValue();
                    macBinding.Converter = new ValueToTextHexValue();
                    MacC_TextBlock.SetBinding(TextBlock.TextProperty, macBinding);
                    macBinding = this.tool.getParameter("WLANF_PRIV", "MAC_D").getBindingNumberValue();
                    macBinding.Converter = new ValueToTextHexValue();
                    MacD_TextBlock.SetBinding(TextBlock.TextProperty, macBinding);
                    macBinding = this.tool.getParameter("WLANF_PRIV", "MAC_E").getBindingNumberValue();
                    macBinding.Converter = new ValueToTextHexValue();
                    MacE_TextBlock.SetBinding(TextBlock.TextProperty, macBinding);
                    macBinding = this.tool.getParameter("WLANF_PRIV", "MAC_F").getBindingNumberValue();
                    macBinding.Converter = new ValueToTextHexValue();
                    MacF_TextBlock.SetBinding(TextBlock.TextProperty, macBinding);
                    break;
            }
            }
            catch
            {
                /* non-necessary values in device - irrelevant */
            }
        }


        /// <summary>
        /// Wrapper over pageLabelProperty; reads and writes go through GetValue and SetValue, so
        /// bindings and the registered default apply.
        /// </summary>
        public string pageLabel
        {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        } 
    }
}
