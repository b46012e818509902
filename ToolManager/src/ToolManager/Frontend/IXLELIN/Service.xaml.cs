/*
 * A WPF service panel that shows and edits a tool's maintenance data by binding its text boxes to
 * the tool's parameters. The constructor picks its parameter set by firmware version: at or above
 * Tool.storeVersion it uses the TOOLSTORE group, otherwise the TOOLCONFIG group.
 * Service_Button_Click writes to the same parameters under the same version test, so the two must
 * be changed together. The next-service screw count is stored as two 16-bit words that
 * RestScrewTillService puts back together, and the nested converters also turn a
 * seconds-since-2013 word pair into dates.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using toolmanager.Parameter;

namespace toolmanager.Frontend.IXLELIN
{
    /// <summary>
    /// Lógica de interacción para Service.xaml
    /// </summary>
    public partial class Service : UserControl
    {
        /// <summary>
        /// Set only by the one-argument constructor; the parameterless one leaves it null, and
        /// every click handler reads it.
        /// </summary>
        public Tool tool { get; set; }


        public Service()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so that InitializeComponent creates the named
        /// controls before any binding below is attached to them.
        /// </summary>
        public Service(Tool tool) : this()
        {
            this.tool = tool;

           

            AllScrewsCounterTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("DIAGNOSIS", "ALL_SCREWS").getBindingNumberValue());

            // Hidden still reserves the panel's layout space, unlike Collapsed, so the page layout
            // is the same at every runlevel.
            if (App.mainFrame.runlevel == RUNLEVEL.MANUFACTURER)
            {
                ChangeCounterAllStackPanel.Visibility = Visibility.Visible;
            }
            else
            {
                ChangeCounterAllStackPanel.Visibility = Visibility.Hidden;
            }
           

            ServiceAbsTextBlock.SetBinding(TextBlock.TextProperty, this.tool.getParameter("DIAGNOSIS", "ALL_SCREWS").getBindingNumberValue());

                   
               
                
                    // The version test is repeated in Service_Button_Click. Both places must pick
                    // the same parameters, or the page shows one set while the button writes the
                    // other.
                    if (tool.compareFWVersion(Tool.storeVersion) >= 0)
                    {
                        MultiBinding NextScrewToService = new MultiBinding();
                        // Binding order matters: RestScrewTillService reads index 0 as the current
                        // count, index 1 as the low word and index 2 as the high word.
                        NextScrewToService.Bindings.Add(this.tool.getParameter("DIAGNOSIS", "ALL_SCREWS").getBindingNumberValue());
                        NextScrewToService.Bindings.Add(this.tool.getParameter("TOOLSTORE", "SERVICE_1_1").getBindingNumberValue());
                        NextScrewToService.Bindings.Add(this.tool.getParameter("TOOLSTORE", "SERVICE_1_0").getBindingNumberValue());
                        NextScrewToService.Converter = new RestScrewTillService();
                        NextServiceAbsTextBlock.SetBinding(TextBox.TextProperty, NextScrewToService);
                                               
                        Binding ServiceIntervalBinding = this.tool.getParameter("TOOLSTORE", "SERVICE_1_INTERVAL").getBindingNumberValue();
                        // OneWay keeps typing in the box from writing to the parameter; the value
                        // reaches the tool only through Service_Button_Click.
                        ServiceIntervalBinding.Mode = BindingMode.OneWay;
                        ServiceIntervalTextBox.SetBinding(TextBox.TextProperty, ServiceIntervalBinding);

                    }
                    else
                    {
                        MultiBinding NextScrewToService = new MultiBinding();
                        NextScrewToService.Bindings.Add(this.tool.getParameter("DIAGNOSIS", "ALL_SCREWS").getBindingNumberValue());
                        // Same layout as the newer branch, with KI_4 as the low word and KP_4 as
                        // the high word.
                        NextScrewToService.Bindings.Add(this.tool.getParameter("TOOLCONFIG", "KI_4").getBindingNumberValue());
                        NextScrewToService.Bindings.Add(this.tool.getParameter("TOOLCONFIG", "KP_4").getBindingNumberValue());
                        NextScrewToService.Converter = new RestScrewTillService();
                        NextServiceAbsTextBlock.SetBinding(TextBox.TextProperty, NextScrewToService);
                        
                        Binding ServiceIntervalBinding = this.tool.getParameter("TOOLCONFIG", "KI_5").getBindingNumberValue();
                        ServiceIntervalBinding.Mode = BindingMode.OneWay;
                        ServiceIntervalTextBox.SetBinding(TextBox.TextProperty, ServiceIntervalBinding);
                    }
                 
            ServiceIntervalTextBox1.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSTORE", "COUNT_MAX_CLEAN_CHUCK").getBindingNumberValue());
            ServiceIntervalTextBox2.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSTORE", "COUNT_MAX_SERVICE").getBindingNumberValue());
            ServiceIntervalTextBox3.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSTORE", "COUNT_MAX_SERVICE_BLOCK").getBindingNumberValue());

            EmptyContainterCounterTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSETUP", "PARAM_47").getBindingNumberValue());
            // Unlike its neighbours, this parameter is bound through its text value, not its
            // number value.
            TimetoEmptyMinTextBox.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSETUP", "PARAM_58").getBindigTextValue());
            // Each Binding instance carries its own converter, so the same TOOL_SHAPE parameter is
            // bound twice: with the flag true for these two controls, and with false for
            // changeThreadPin below.
            Binding toolshape = this.tool.getParameter("TOOLSETUP", "TOOL_SHAPE").getBindingNumberValue(); 

            toolshape.Converter = new NumberToVisibility(true);
            EmptyBagStackPanel.SetBinding(StackPanel.VisibilityProperty, toolshape);
            changeJawsTextBlock.SetBinding(StackPanel.VisibilityProperty, toolshape);
            
            Binding toolshape1 = this.tool.getParameter("TOOLSETUP", "TOOL_SHAPE").getBindingNumberValue();
            toolshape1.Converter = new NumberToVisibility(false);
            changeThreadPin.SetBinding(StackPanel.VisibilityProperty, toolshape1);

            Binding ServiceCounterBinding1 = this.tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_1").getBindingNumberValue();
            ServiceCounterTextBox1.SetBinding(TextBox.TextProperty, ServiceCounterBinding1);

            Binding ServiceCounterBinding2 = this.tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_2").getBindingNumberValue();
            ServiceCounterTextBox2.SetBinding(TextBox.TextProperty, ServiceCounterBinding2);

            Binding ServiceCounterBinding3 = this.tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_3").getBindingNumberValue(); 
            ServiceCounterTextBox3.SetBinding(TextBox.TextProperty, ServiceCounterBinding3);
           

            
        }

        /// <summary>
        /// Shows a date in the "d" short-date pattern. The reference instant 2013-01-01 00:00 is
        /// shown as "N/A" and not as a real date.
        /// </summary>
        public class DateTimeToDate : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                if ((DateTime)value == new DateTime(2013, 1, 1, 0, 0, 0))
                {
                    return "N/A";
                }
                return ((DateTime)value).ToString("d");
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Shows the whole days from today's midnight to the given date. Past dates give "0", and
        /// the 2013-01-01 reference gives "N/A".
        /// </summary>
        public class DateTimeToDays : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                DateTime dtNow = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                // Because today is cut to midnight, a value of tomorrow 00:00 gives 1.
                // TimeSpan.Days truncates toward zero, so a part day in the past gives 0, not -1.
                int days = ((DateTime)value).Subtract(dtNow).Days;
                if ((DateTime)value != new DateTime(2013, 1, 1, 0, 0, 0))
                {

                    if (days < 0)
                    {
                        return "0"; 
                    }

                    return days.ToString();
                }
                    return "N/A";
            }

            /// <summary>
            /// Turns a typed day count back into a date measured from today's midnight. Negative
            /// counts are raised to 0, so "3" gives three days from today and "-2" gives today.
            /// </summary>
            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {

                DateTime dtNow = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);

                try
                {

                    double d = Double.Parse((string)value);
                    return dtNow.AddDays((d >= 0) ? d : 0);
                }
                catch
                {
                    // DoNothing leaves the source untouched when the text is not a number or the
                    // date add fails.
                    return Binding.DoNothing;
                }

            }
           
        }

        /// <summary>
        /// Joins the two 16-bit words into the screw count at which service is due, then subtracts
        /// the current count. With high 1, low 500 and current 66000: 65536 + 500 - 66000 = 36.
        /// </summary>
        public class RestScrewTillService : IMultiValueConverter
        {
            public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                int screwsAll = (int)value[0];		//actual screws counter
                int timeStamp1 = (int)value[1];		//number of screws at next service
                int timeStamp2 = (int)value[2];
              

                // The difference is computed before the zero test, but when both words are 0 the
                // result is discarded.
                int screwsService = (timeStamp2 << 16) + timeStamp1 - screwsAll;
                
                
                // Both words 0 is the value Service_Button_Click writes for a zero interval, so it
                // is shown as "N/A".
                if (timeStamp1 == 0 && timeStamp2 == 0)
                {
                    return "N/A"; 
                }

                // A count already past the service point is shown as "0", not as a negative
                // number.
                if (screwsService < 0)
                {
                    return "0";
                }

                    return screwsService.ToString();
            }

            public Object[] ConvertBack(Object value, System.Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }    
        }

        /// <summary>
        /// Treats the two words as seconds since 2013-01-01 00:00, high word times 65536 plus low
        /// word, at 10,000,000 ticks per second. For example, msw 1 and lsw 0 give 65536 s, which
        /// is 2013-01-01 18:12:16.
        /// </summary>
        public class parameterToDateTime : IMultiValueConverter
        {
            public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                int lsw = (int)value[0];
                int msw = (int)value[1];

                return new DateTime(((long)msw << 16) * 10000000L + lsw * 10000000L + new DateTime(2013, 1, 1, 0, 0, 0).Ticks);
            }

            public Object[] ConvertBack(Object value, System.Type[] targetTypes, Object parameter, System.Globalization.CultureInfo culture)
            {
                // The inverse: whole seconds since the reference, with any fraction of a second
                // dropped by the integer division, then split into the low and high 16 bits.
                uint data = (uint)((((DateTime)value).Ticks - new DateTime(2013, 1, 1, 0, 0, 0).Ticks) / 10000000L);
                return new Object[2] { (int)(ushort)(data), (int)(ushort)(data >> 16) };
            }
        }

        /// <summary>
        /// Stores the typed interval, then sets the next-service point to the current count plus
        /// interval × 1000, split into words. With a count of 70000 and interval 5: 75000 becomes
        /// low 9464 and high 1, and the converter then shows 5000.
        /// </summary>
        private void Service_Button_Click(object sender, RoutedEventArgs e)
        {
            if (tool.compareFWVersion(Tool.storeVersion) >= 0)
            {
                try
                {
                    // A non-numeric entry throws here and the empty catch swallows it, so no
                    // parameter is written.
                    int value = int.Parse(ServiceIntervalTextBox.Text);
                    tool.getParameter("TOOLSTORE", "SERVICE_1_INTERVAL").numberValue = value;
                    // A zero interval clears both words, which the converter shows as "N/A".
                    if (value != 0)
                    {
                        int rest_value = tool.getParameter("DIAGNOSIS", "ALL_SCREWS").numberValue + value * 1000;
                        // The ushort casts keep the low and high 16 bits, the same split that
                        // RestScrewTillService reverses.
                        tool.getParameter("TOOLSTORE", "SERVICE_1_1").numberValue = (ushort)(rest_value);
                        tool.getParameter("TOOLSTORE", "SERVICE_1_0").numberValue = (ushort)(rest_value >> 16);
                    }
                    else
                    {
                        tool.getParameter("TOOLSTORE", "SERVICE_1_1").numberValue = 0;
                        tool.getParameter("TOOLSTORE", "SERVICE_1_0").numberValue = 0;
                    }
                }
                catch { };
            }
            else
            {
                try
                {
                    int value = int.Parse(ServiceIntervalTextBox.Text);
                    tool.getParameter("TOOLCONFIG", "KI_5").numberValue = value;
                    if (value != 0)
                    {
                        int rest_value = tool.getParameter("DIAGNOSIS", "ALL_SCREWS").numberValue + value * 1000;
                        tool.getParameter("TOOLCONFIG", "KI_4").numberValue = (ushort)(rest_value);
                        tool.getParameter("TOOLCONFIG", "KP_4").numberValue = (ushort)(rest_value >> 16);
                    }
                    else
                    {
                        tool.getParameter("TOOLCONFIG", "KI_4").numberValue = 0;
                        tool.getParameter("TOOLCONFIG", "KP_4").numberValue = 0;
                    }
                }
                catch { };

            }
        }

        /// <summary>
        /// Runs only when the confirmation dialog returns OK. It marks every data struct of the
        /// tool as synchronized, then queues a FORMAT control message that carries program number 2
        /// and the current total screw count.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Dialog dlgClearCounter = new Dialog(DIALOGTYPE.OK_ABBR, App.mainWindow.FindResource("Service_Label_13") as string,  App.mainWindow.FindResource("Service_Label_IXLELIN_14") as string);
            dlgClearCounter.Show();
            if (dlgClearCounter.Result == DIALOGRESULT.OK)
            {
                // Changes only the local state flags; no parameter values are touched.
                foreach (System.Collections.DictionaryEntry dictionaryEntry in this.tool.dataStructsHash)
                {
                    ((DataStruct)dictionaryEntry.Value).state = STATE.SYNCRONIZED;
                }

                DataStruct data = new DataStruct("FORMAT", null);
                data.state = STATE.CHANGED;
                data.controlStruct = true;
                // The message is queued on App.ccurrentTool, not on this panel's tool field. Its
                // two parameters are filled in after it is queued.
                App.ccurrentTool.controlMessages.Enqueue(data);
                data.getGuiParameter("OPT_PROG_NUMBER").numberValue = 0X2;
                data.getGuiParameter("OPT_RESERVE0").numberValue = tool.getParameter("DIAGNOSIS", "ALL_SCREWS").numberValue;

            }
        }

        /// <summary>
        /// Each counter button writes 1 to its own SERVA_PRIV service counter, the one bound to the
        /// matching text box in the constructor.
        /// </summary>
        private void ButtonCounter1_Click(object sender, RoutedEventArgs e)
        {
            tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_1").numberValue = 1;
        }

        private void ButtonCounter2_Click(object sender, RoutedEventArgs e)
        {
            tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_2").numberValue = 1;
        }

        private void ButtonCounter3_Click(object sender, RoutedEventArgs e)
        {
            tool.getParameter("SERVA_PRIV", "SERVICE_COUNTER_3").numberValue = 1;
        }

        
    }

}
