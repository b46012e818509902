/*
 * Binds the controls of a WLAN roaming settings page to the parameters of a Tool, choosing the
 * parameter set by its toolType. One group of models reads everything from WLANSETUP and
 * TOOLCONFIG. NIET2 and RENRILOR read from several *_PRIV sections and use another converter.
 * Panel visibility follows ROAMING_ACTIVE and, through multi-bindings over two WLAN values, a
 * per-panel converter parameter. Bindings are set only in the Tool constructor, so the
 * parameterless constructor leaves every control unbound.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using toolmanager.Parameter;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaktionslogik für Roaming.xaml
    /// </summary>
    public partial class Roaming : UserControl
    {
        #region DependencyProperties

        /// <summary>
        /// Backs pageLabel; the page shows "???" until a label is set.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(string), typeof(Roaming), new UIPropertyMetadata("???"));

        #endregion DependencyProperties
        
        #region PROPERTIES

        /// <summary>
        /// Set by the constructor before any binding is built, since every binding reads its
        /// parameters from it.
        /// </summary>
        public Tool tool
        {
            get;
            set;
        }

        private System.Security.Cryptography.X509Certificates.X509Certificate2 certificateCA
        {
            get;
            set;
        }

        private System.Security.Cryptography.X509Certificates.X509Certificate2 certificateCAIntermediate
        {
            get;
            set;
        }

        private System.Security.Cryptography.X509Certificates.X509Certificate2 certificateClient
        {
            get;
            set;
        }

        public String pageLabel
        {
            get { return (String)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }
        #endregion PROPERTIES

        /// <remarks>Wird bei der Erzeugung über XAML benutzt.</remarks>
        public Roaming()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Konstruktor
        /// </summary>
        public Roaming(Tool tool)
            : this()
        {
            // The empty catch swallows any exception raised while building bindings. Bindings set
            // before the failing call stay in place, later ones are never set, and no error is
            // reported.
            try
            {
                this.tool = tool;
                // Tool types without a case here get no bindings at all.
                switch (this.tool.toolType)
                {
                    case TOOL_TYPE.PROG3:
                    case TOOL_TYPE.TORQBEE:
                    case TOOL_TYPE.ACCUTOOL:
                    case TOOL_TYPE.PROG5:
                    case TOOL_TYPE.IXLELIN:
                    case TOOL_TYPE.TORQUEFOX2:
                    case TOOL_TYPE.OPTIBLIND:
                    case TOOL_TYPE.LORVOLIN:
                        // Only models in this group also bind the Best Roaming check box; the
                        // NIET2/RENRILOR branch below leaves it unbound.
                        RoamingActiveCheckBox.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, this.tool.getParameter("WLANSETUP", "ROAMING_ACTIVE").getBindingNumberValue());
                        {
                            // Fetched again so that a converter can be attached. Through
                            // valueToVisibility, the visibility of RoamingStackPanel then follows
                            // the same ROAMING_ACTIVE value as the check box.
                            var b = this.tool.getParameter("WLANSETUP", "ROAMING_ACTIVE").getBindingNumberValue();
                            b.Converter = new CustomControls.valueToVisibility();

                            RoamingStackPanel.SetBinding(System.Windows.Controls.StackPanel.VisibilityProperty, b);
                        }
                        BestRoamingCheckBox.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, this.tool.getParameter("WLANSETUP", "ROAMING_BEST").getBindingNumberValue());
                        // Text boxes bind through getBindigTextValue, while check boxes and
                        // visibility bind through getBindingNumberValue.
                        RoamingThresholdTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "ROAM_THRESHOLD").getBindigTextValue());
                        RoamingHysteresisTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "ROAM_HYSTERESIS").getBindigTextValue());
                        BGScanThresholdTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "BGSCAN_THRESHOLD").getBindigTextValue());
                        BGScanDeltaTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "BGSCAN_RSSI_TOLERANCE_THRESHOLD").getBindigTextValue());
                        BGScanPeriodTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "BGSCAN_PERIODICITY").getBindigTextValue());
                        BGAciveScanDurationTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "BGSCAN_ACTIV_SCAN_DURATION").getBindigTextValue());
                        BGPassivScanDurationTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANSETUP", "BGSCAN_PASIV_SCAN_DURATION").getBindigTextValue());

                        {
                            // HST_WLAN1 and HST_WLAN2 are passed in that order, so
                            // wlanTypeToVisibilityConverter sees both WLAN values at once.
                            // ConverterParameter 2 selects its rule for the detailed roaming
                            // panel.
                            var b = new MultiBinding();
                            b.Bindings.Add(this.tool.getParameter("TOOLCONFIG", "HST_WLAN1").getBindingNumberValue());
                            b.Bindings.Add(this.tool.getParameter("TOOLCONFIG", "HST_WLAN2").getBindingNumberValue());
                            b.Converter = new wlanTypeToVisibilityConverter();
                            b.ConverterParameter = 2;

                            this.RoamingDetailedStackPanel.SetBinding(StackPanel.VisibilityProperty, b);
                        }

                        {
                            // Uses the same two inputs as above, but ConverterParameter 3 decides
                            // the visibility of RoamingBestPanel instead.
                            var b = new MultiBinding();
                            b.Bindings.Add(this.tool.getParameter("TOOLCONFIG", "HST_WLAN1").getBindingNumberValue());
                            b.Bindings.Add(this.tool.getParameter("TOOLCONFIG", "HST_WLAN2").getBindingNumberValue());
                            b.Converter = new wlanTypeToVisibilityConverter();
                            b.ConverterParameter = 3;

                            this.RoamingBestPanel.SetBinding(StackPanel.VisibilityProperty, b);
                        }

                     break;

                    case TOOL_TYPE.NIET2:
                    case TOOL_TYPE.RENRILOR:
                        // In this group, ROAMING_ACTIVE and the roaming thresholds come from
                        // WLANC_PRIV instead of WLANSETUP.
                        RoamingActiveCheckBox.SetBinding(System.Windows.Controls.Primitives.ToggleButton.IsCheckedProperty, this.tool.getParameter("WLANC_PRIV", "ROAMING_ACTIVE").getBindingNumberValue());
                        {
                            var b = this.tool.getParameter("WLANC_PRIV", "ROAMING_ACTIVE").getBindingNumberValue();
                            b.Converter = new CustomControls.valueToVisibility();

                            RoamingStackPanel.SetBinding(System.Windows.Controls.StackPanel.VisibilityProperty, b);
                        }

                        RoamingThresholdTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANC_PRIV", "ROAM_THRESHOLD").getBindigTextValue());
                        RoamingHysteresisTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANC_PRIV", "ROAM_HYSTERESIS").getBindigTextValue());

                        // The background scan values are spread over WLANF_PRIV, WLAND_PRIV and
                        // WLANH_PRIV, so each control has to keep its own section name when these
                        // lines are edited.
                        BGScanThresholdTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANF_PRIV", "BGSCAN_THRESHOLD").getBindigTextValue());
                        BGScanDeltaTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLAND_PRIV", "BGSCAN_RSSI_TOLERANCE_THRESHOLD").getBindigTextValue());
                        BGScanPeriodTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANF_PRIV", "BGSCAN_PERIODICITY").getBindigTextValue());
                        BGAciveScanDurationTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANH_PRIV", "BGSCAN_ACTIV_SCAN_DURATION").getBindigTextValue());
                        BGPassivScanDurationTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("WLANH_PRIV", "BGSCAN_PASIV_SCAN_DURATION").getBindigTextValue());

                        {
                            // Feeds WLAN1 and WLAN2 from TOOLDATAB_PRIV into
                            // wlanTypeToVisibilityConverterRenriLor with parameters 1 and 2. These
                            // values belong to that converter and do not carry over to the 2 and 3
                            // used with wlanTypeToVisibilityConverter above.
                            var b = new MultiBinding();
                            b.Bindings.Add(this.tool.getParameter("TOOLDATAB_PRIV", "WLAN1").getBindingNumberValue());
                            b.Bindings.Add(this.tool.getParameter("TOOLDATAB_PRIV", "WLAN2").getBindingNumberValue());
                            b.Converter = new wlanTypeToVisibilityConverterRenriLor();
                            b.ConverterParameter = 1;

                            this.RoamingDetailedStackPanel.SetBinding(StackPanel.VisibilityProperty, b);
                        }

                        {
                            // Second panel of this group: parameter 2 drives RoamingBestPanel,
                            // while parameter 1 above drives the detailed panel.
                            var b = new MultiBinding();
                            b.Bindings.Add(this.tool.getParameter("TOOLDATAB_PRIV", "WLAN1").getBindingNumberValue());
                            b.Bindings.Add(this.tool.getParameter("TOOLDATAB_PRIV", "WLAN2").getBindingNumberValue());
                            b.Converter = new wlanTypeToVisibilityConverterRenriLor();
                            b.ConverterParameter = 2;

                            this.RoamingBestPanel.SetBinding(StackPanel.VisibilityProperty, b);
                        }
                        break;
                }


            }
            catch
            {
            }
        }
    }
}
