/*
 * Builds a page of WPF controls for further WLAN options: one checkbox and seven text fields, each
 * bound to a parameter in the tool's WLANSETUP group. As on the address page, the tool constructor
 * runs the parameterless one so the XAML controls exist. It binds only for the listed tool types
 * and discards any exception, which keeps the bindings made before the exception.
 */
using System.Windows;
using System.Windows.Controls;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaktionslogik für WlanExperimental.xaml
    /// </summary>
    public partial class WlanExperimental : UserControl
    {

        /// <summary>
        /// pageLabel returns the default "???" until it is set or bound.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(string), typeof(WlanExperimental), new UIPropertyMetadata("???"));
       


        public WlanExperimental()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Tool being shown; setting it after construction does not rebind any control.
        /// </summary>
        public Parameter.Tool tool { get; set; }


        public WlanExperimental(Parameter.Tool tool)
            : this()
        {
            try
            {
                this.tool = tool;

                // Only these tool types get bindings. NIET2 and RENRILOR, which the address page
                // supports, show empty controls here.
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
                        // The parameter key in each call, not the control name, decides the value
                        // shown: the checkbox follows SSID_BC_ACTIVE, the KEEP_IDLE through
                        // LAST_BSSID_BLOCK_TIME boxes follow SERVER_UDP_A to D, and the remaining
                        // three boxes follow DEFAULT_DSN_A to C.
                        this.DROP_NET_ON_LINK_LOSS_CheckBox.SetBinding(CheckBox.IsCheckedProperty, this.tool.getParameter("WLANSETUP", "SSID_BC_ACTIVE").getBindingNumberValue());
                        // The text fields use the text binding, while the checkbox above uses the
                        // numeric one.
                        this.KEEP_IDLE_TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "SERVER_UDP_A").getBindigTextValue());
                        this.KEEP_INTERVAL_TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "SERVER_UDP_B").getBindigTextValue());
                        this.KEEP_COUNT_TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "SERVER_UDP_C").getBindigTextValue());
                        this.LAST_BSSID_BLOCK_TIME_TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "SERVER_UDP_D").getBindigTextValue());
                        this.FAST_SCAN_TIMEOUT_TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "DEFAULT_DSN_A").getBindigTextValue());
                        this.GOOD_RSSI_TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "DEFAULT_DSN_B").getBindigTextValue());
                        this.BAD_RSSI_TextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "DEFAULT_DSN_C").getBindigTextValue());
                        break;
                }
            }
            catch
            {
                /* non-necessary values in device - irrelevant */
            }

        }



        public string pageLabel
        {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        } 
    }
}
