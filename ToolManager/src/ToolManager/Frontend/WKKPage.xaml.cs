/*
 * A WPF user control that shows and edits the tool's "SENSOR:86:0" data block. The constructor
 * makes sure the block exists in the tool's shared hash, sets OPT_STEP_NUMBER according to a
 * firmware comparison, and binds the block's parameters to the controls. VALUE_0 to VALUE_67 feed
 * both the grid and the chart. Two later ranges of values are shown as ASCII text, and the read
 * button and Ctrl+V paste then act on the same block and list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using toolmanager.Parameter;
using System.Globalization;
using System.Windows.Markup;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for WKKPage.xaml
    /// </summary>

    public partial class WKKPage : UserControl
    {
        /// <summary>
        /// Tool whose dataStructsHash and parameters this page reads and writes; set only by the
        /// parameterized constructor.
        /// </summary>
        private Tool tool { get; set; }
        /// <summary>
        /// Parameters shown in the grid and the chart; both controls share this one list, so edits
        /// and pastes reach each of them.
        /// </summary>
        private List<ToolParameter> values { get; set; }
        /// <summary>
        /// The fill loop stops at paramCount - 2, so the value 70 yields 68 entries, VALUE_0 to
        /// VALUE_67.
        /// </summary>
        private int paramCount { get; set; }

        public WKKPage()
        {
            InitializeComponent();
        }

        public WKKPage(Tool tool) : this()
        {
            
            this.tool = tool;

            values = new List<ToolParameter>();
            paramCount = 70;

            // The existence check and the Add share one lock on the hash's SyncRoot, so two
            // callers cannot both see the key missing and both add it.
            lock (tool.dataStructsHash.SyncRoot)
            {
                if (tool.dataStructsHash["SENSOR:86:0"] == null)
                {
                    DataStruct dataStruct = new DataStruct("SENSOR:86:0");

                    // A block created here starts as SYNCRONIZED, and that is also the state
                    // written back when the constructor ends.
                    dataStruct.state = STATE.SYNCRONIZED;
                    tool.dataStructsHash.Add("SENSOR:86:0", dataStruct);
                }
            }
            // The state is saved here and assigned back at the end of the constructor, so whatever
            // state the block has after the writes and bindings below is replaced by this value.
            STATE initialState = ((DataStruct)tool.dataStructsHash["SENSOR:86:0"]).state;

            // A comparison result of zero or more sets OPT_STEP_NUMBER to 99; a negative result
            // sets it to 70.
            if (tool.compareFWVersion(Tool.sensorData) >= 0)
            {
                tool.getParameter("SENSOR:86:0", "OPT_STEP_NUMBER").numberValue = 99;
            }
            else
            {
                tool.getParameter("SENSOR:86:0", "OPT_STEP_NUMBER").numberValue = 70;
            }

            // With paramCount at 70, i runs from 0 to 67, adding 68 parameters in index order;
            // VALUE_68 to VALUE_70 are not used by this page.
            for (int i = 0; i < paramCount - 2; i++)
            {
                values.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + i));
            }

            HeadTypeComboBox.SetBinding(ComboBox.SelectedIndexProperty, tool.getParameter("SENSOR:86:0", "ANGLE_HEAD_TYPE").getBindingNumberValue());
            HallFailDetectionCheckBox.SetBinding(CheckBox.IsCheckedProperty, tool.getParameter("SENSOR:86:0", "HALL_FAIL_DETECT").getBindingNumberValue());

            dataGridWKK.ItemsSource = values;
            valChart.DataSource = values;
            // The chart plots each list entry's numberValue in list order.
            valChart.Series["Values"].YValueMembers = "numberValue";

            // Sixteen values, VALUE_71 to VALUE_86, are combined in order and turned into one
            // string, one character per value, for VersionTextBlock.
            var mb1 = new MultiBinding();
            mb1.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 71).getBindingNumberValue());
            mb1.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 72).getBindingNumberValue());
            mb1.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 73).getBindingNumberValue());
            mb1.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 74).getBindingNumberValue());
            mb1.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 75).getBindingNumberValue());
            mb1.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 76).getBindingNumberValue());
            mb1.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 77).getBindingNumberValue());
            mb1.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 78).getBindingNumberValue());
            mb1.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 79).getBindingNumberValue());
            mb1.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 80).getBindingNumberValue());
            mb1.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 81).getBindingNumberValue());
            mb1.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 82).getBindingNumberValue());
            mb1.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 83).getBindingNumberValue());
            mb1.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 84).getBindingNumberValue());
            mb1.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 85).getBindingNumberValue());
            mb1.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 86).getBindingNumberValue());
            mb1.Converter = new SensorValuesToText();
            VersionTextBlock.SetBinding(TextBlock.TextProperty, mb1);

            // Twelve values, VALUE_87 to VALUE_98, are turned into text for SNTextBlock in the
            // same way.
            var mb2 = new MultiBinding();
            mb2.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 87).getBindingNumberValue());
            mb2.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 88).getBindingNumberValue());
            mb2.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 89).getBindingNumberValue());
            mb2.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 90).getBindingNumberValue());
            mb2.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 91).getBindingNumberValue());
            mb2.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 92).getBindingNumberValue());
            mb2.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 93).getBindingNumberValue());
            mb2.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 94).getBindingNumberValue());
            mb2.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 95).getBindingNumberValue());
            mb2.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 96).getBindingNumberValue());
            mb2.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 97).getBindingNumberValue());
            mb2.Bindings.Add(tool.getParameter("SENSOR:86:0", "VALUE_" + 98).getBindingNumberValue());
            mb2.Converter = new SensorValuesToText();
            SNTextBlock.SetBinding(TextBlock.TextProperty, mb2);
            
            ((DataStruct)tool.dataStructsHash["SENSOR:86:0"]).state = initialState;
        }



        /// <summary>
        /// Joins the bound values, one ASCII character per value. Every element must be a boxed
        /// int, or the foreach cast throws. A zero becomes 63 ('?'). For example, 65, 0, 66 gives
        /// "A?B".
        /// </summary>
        public class SensorValuesToText : IMultiValueConverter
        {
            public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                string s = "";

                foreach (int v in value)
                    s += System.Text.Encoding.ASCII.GetString(new byte[] { (byte)((v == 0) ? 63 : v)});

                return s;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
            {
                // The bindings are one-way from parameters to text, so converting back is not
                // supported.
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Sets the block to UNKNOWN and decrements completeStructs. If the key is missing, nothing
        /// happens.
        /// </summary>
        private void ReadButton_Click(object sender, RoutedEventArgs e)
        {
            var dataStruct = (DataStruct)tool.dataStructsHash["SENSOR:86:0"];
            if (dataStruct != null)
            {
                tool.environment.completeStructs--;
                dataStruct.state = STATE.UNKNOWN;
            }
        }

        /// <summary>
        /// On Ctrl+V, each clipboard line that parses as an integer is written to the next list
        /// entry in order. Trailing '\r' is accepted as whitespace, lines that do not parse are
        /// skipped without using up an index, and lines beyond the list's length are ignored. For
        /// example, "10\r\nabc\r\n20" sets entry 0 to 10 and entry 1 to 20. Any exception is
        /// swallowed, so a failed paste leaves the lines already applied in place.
        /// </summary>
        private void dataGrid1_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.V && (Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
            {
                try
                {
                    string[] s = Clipboard.GetText().Split('\n');
                    int j = 0;
                    foreach (string str in s)
                    {
                        int i = 0;
                        if (Int32.TryParse(str, out i) && j < values.Count)
                        {
                            values[j++].numberValue = i;
                        }
                    }
                }
                catch (Exception) { }
            }
        }
    }
}
