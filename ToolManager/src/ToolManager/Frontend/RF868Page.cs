/*
 * Binds the radio configuration controls of a WPF page to the tool's RF868SETUP parameters. The
 * tool constructor first makes sure an RF868SETUP data struct exists in the tool's data-struct
 * table. It then binds text boxes to parameter text values, and combo boxes and check boxes to
 * number values. HayesValueToIndex maps the S228 value to a two-entry combo box index and back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using toolmanager.Parameter;
using System.Windows.Threading;
using System.Windows.Media.Animation;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for RF868Page.xaml
    /// </summary>
    public partial class RF868Page : UserControl
    {
        /// <summary>
        /// Set only by the tool constructor.
        /// </summary>
        Tool tool { set; get; }
        private List<ToolParameter> values { set; get; }
        public RF868Page()
        {
            InitializeComponent();
        }
        /// <summary>
        /// The data struct has to be present before the getParameter calls below, which is why the
        /// check comes first.
        /// </summary>
        public RF868Page(Tool tool) : this()
        {
            this.tool = tool;
            if(this.tool != null)
            {
                // Locking SyncRoot makes the lookup and the add one step for every caller that
                // takes the same lock, so RF868SETUP can't be added twice.
                lock(this.tool.dataStructsHash.SyncRoot)
                {
                    // When the lookup gives null, an RF868SETUP struct with null as its second
                    // argument is added.
                    if(this.tool.dataStructsHash["RF868SETUP"] == null)
                    {
                        this.tool.dataStructsHash.Add("RF868SETUP", new DataStruct("RF868SETUP", null));
                    }
                }
            }
            // Free-form fields use getBindigTextValue, so each text box edits its parameter as
            // text. The combo boxes bind SelectedIndex to the number value, so list positions must
            // match the stored values.
            RadioChannelTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("RF868SETUP", "S200").getBindigTextValue());
            RadioBaudRateComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("RF868SETUP", "S201").getBindingNumberValue());
            OutPutPowerComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("RF868SETUP", "S202").getBindingNumberValue());
            RadioCarrierCharTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("RF868SETUP", "S204").getBindigTextValue());
            SubBandComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("RF868SETUP", "S206").getBindingNumberValue());
            RadioWhiteCharTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("RF868SETUP", "S209").getBindigTextValue());
            /*Binding 21*/
            Binding hayesOverTheAirBinding = tool.getParameter("RF868SETUP", "S228").getBindingNumberValue();
            // S228 is not used as an index directly: the converter collapses it to 0 or 1 and maps
            // the index back to a stored value.
            hayesOverTheAirBinding.Converter = new HayesValueToIndex();
            HayesOverTheAirComboBox.SetBinding(ComboBox.SelectedIndexProperty, hayesOverTheAirBinding);
            OperationComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("RF868SETUP", "S220").getBindingNumberValue()); /*RF868_OPERATION*/
            RetriesTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("RF868SETUP", "S223").getBindigTextValue());//S_REG_223
            LBTComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("RF868SETUP", "S226").getBindingNumberValue());
            RandomWaitingComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("RF868SETUP", "S227").getBindingNumberValue());
            NetworkIDTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("RF868SETUP", "S250").getBindigTextValue());
            ClientAddressTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("RF868SETUP", "S252").getBindigTextValue());
            DefaultAddressTextBox.SetBinding(TextBox.TextProperty, tool.getParameter("RF868SETUP", "S256").getBindigTextValue());
            // The check boxes bind IsChecked to number values with no converter.
            HeaderCheckBox.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("RF868SETUP", "HEADER").getBindingNumberValue());
            CRCheckBox.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("RF868SETUP", "CARRIAGE_RETURN").getBindingNumberValue());
            NumericHeaderCheckBox.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("RF868SETUP", "NUMERIC_HEADER").getBindingNumberValue());
            AESCheckBox.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("RF868SETUP", "AES").getBindingNumberValue());
            StatusAnswerCheckBox.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("RF868SETUP", "STATUS_ANSWER").getBindingNumberValue());
            TwoByteNumericHeaderCheckBox.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("RF868SETUP", "TWO_BYTE_HEADER").getBindingNumberValue());
            SendAckHeaderCheckBox.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("RF868SETUP", "ACK").getBindingNumberValue());
            RSSICheckBox.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("RF868SETUP", "RSSI").getBindingNumberValue());
        }

    }

    /// <summary>
    /// Maps the S228 parameter to a two-item combo box index. Values above 1 select index 1, and
    /// anything else selects index 0. Index 1 is written back as 255 and any other index as 0, so a
    /// stored 1 shows as index 0 and becomes 0 on the next change.
    /// </summary>
    public class HayesValueToIndex: IValueConverter
    {
    
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (int)value > 1 ? 1 : 0; //NEVER automatically receive hayes message from My-Tool
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return ((int)value == 1) ? 255 : 0; 
        }
     }
}
