/*
 * A WPF panel that shows and edits a tool's stored calibration and service data. The tool
 * constructor binds text boxes directly to TOOLSTORE parameters. It also joins pairs of 16-bit
 * parameter words through multi-value converters, turning them into a screws-left-until-service
 * figure and into the CalibrationDate, NextCalibrationDate and NextCalibrationDateTemp dependency
 * properties. Those properties hold counts of seconds since 1 January 2013. Display controls bind
 * to the properties through the nested converters, which show N/A for that epoch. The two button
 * handlers write back: one stores a new screw-count target from the entered interval, and the
 * other stamps today's date and commits the chosen next calibration date.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace toolmanager.Frontend.IXLELIN
{
    /// <summary>
    /// Interaktionslogik für Store1.xaml
    /// </summary>
    public partial class Store1 : UserControl
    {
        /// <summary>
        /// The DateTime.Now defaults are read once, when the type is initialised, and are shared by
        /// every instance until a binding supplies a value.
        /// </summary>
        public static readonly DependencyProperty CalibrationDateProperty = DependencyProperty.Register("CalibrationDate", typeof(DateTime), typeof(Store1), new PropertyMetadata(DateTime.Now));
        public static readonly DependencyProperty NextCalibrationDateProperty = DependencyProperty.Register("NextCalibrationDate", typeof(DateTime), typeof(Store1), new PropertyMetadata(DateTime.Now));
        public static readonly DependencyProperty NextCalibrationDateTempProperty = DependencyProperty.Register("NextCalibrationDateTemp", typeof(DateTime), typeof(Store1), new PropertyMetadata(DateTime.Now));
        public toolmanager.Parameter.Tool tool { get; set; }

        public DateTime NextCalibrationDate
        {
            get { return (DateTime)GetValue(NextCalibrationDateProperty); }
            set { SetValue(NextCalibrationDateProperty, value); }
        }
        public DateTime NextCalibrationDateTemp
        {
            get { return (DateTime)GetValue(NextCalibrationDateTempProperty); }
            set { SetValue(NextCalibrationDateTempProperty, value); }
        }
        public DateTime CalibrationDate
        {
            get { return (DateTime)GetValue(CalibrationDateProperty); }
            set { SetValue(CalibrationDateProperty, value); }
        }

        /// <summary>
        /// Only builds the XAML controls and sets no bindings, so without a tool every date keeps
        /// its default and every text box stays unbound.
        /// </summary>
        public Store1()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Chains to the parameterless constructor first so the named controls exist before
        /// SetBinding is called on them; each getParameter result is used directly, so the tool
        /// must supply every group and name listed here.
        /// </summary>
        public Store1(toolmanager.Parameter.Tool tool)
            : this()
        {
            this.tool = tool;
            ////*ADVANCED ADJUSTION*//
            AccuValueTextBox2.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSTORE", "ACCU_VALUE").getBindigTextValue());
            AccuOffsetTextBox2.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSTORE", "ACCU_OFFSET").getBindigTextValue());
            CurrentFactorTextBox2.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSTORE", "CURRENT_FACTOR").getBindigTextValue());
            CurrentOffsetTextBox2.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSTORE", "CURRENT_OFFSET").getBindigTextValue());
            TempFetFactorTextBox2.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSTORE", "TEMP_FET_FACTOR").getBindigTextValue());
            TempFetOffsetTextBox2.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSTORE", "TEMP_FET_OFFSET").getBindigTextValue());
            TempMotorFactorTextBox2.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSTORE", "TEMP_MOTOR_FACTOR").getBindigTextValue());
            TempMotorOffsetTextBox2.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSTORE", "TEMP_MOTOR_OFFSET").getBindigTextValue());

            // Inputs in order are the total screw count, then the low word (SERVICE_1_1) and the
            // high word (SERVICE_1_0) of the screw count at which service is due;
            // RestScrewTillService relies on this order.
            MultiBinding ss_help = new MultiBinding();
            ss_help.Bindings.Add(this.tool.getParameter("DIAGNOSIS", "ALL_SCREWS").getBindingNumberValue());
            ss_help.Bindings.Add(this.tool.getParameter("TOOLSTORE", "SERVICE_1_1").getBindingNumberValue());
            ss_help.Bindings.Add(this.tool.getParameter("TOOLSTORE", "SERVICE_1_0").getBindingNumberValue());
            ss_help.Converter = new RestScrewTillService();
            NextServiceAbsTextBlock.SetBinding(TextBlock.TextProperty, ss_help);
            // One-way so typing an interval does not change the parameter; the typed value reaches
            // the tool only when the service button handler parses it.
            Binding ss_int_help = this.tool.getParameter("TOOLSTORE", "SERVICE_1_INTERVAL").getBindingNumberValue();
            ss_int_help.Mode = BindingMode.OneWay;
            ServiceIntervalTextBox.SetBinding(TextBox.TextProperty, ss_int_help);

            // The _1 word is passed first and becomes the low 16 bits, the _0 word becomes the
            // high 16 bits; making everything two-way lets setting CalibrationDate split the date
            // back into both words.
            MultiBinding cal_act = new MultiBinding();
            cal_act.Bindings.Add(this.tool.getParameter("TOOLSTORE", "CAL_TIME_ACT_1").getBindingNumberValue());
            cal_act.Bindings.Add(this.tool.getParameter("TOOLSTORE", "CAL_TIME_ACT_0").getBindingNumberValue());
            cal_act.Converter = new parameterToDateTime();
            cal_act.Mode = BindingMode.TwoWay;
            ((Binding)cal_act.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)cal_act.Bindings[1]).Mode = BindingMode.TwoWay;
            SetBinding(Store1.CalibrationDateProperty, cal_act);

            // Shows CalibrationDate as a short date, or N/A while it still equals the 2013 epoch,
            // which is what two zero words produce.
            Binding cal_act_bind_help = new Binding("CalibrationDate");
            cal_act_bind_help.Source = this;
            cal_act_bind_help.Converter = new DateTimeToDate();
            CalibrationDateTextBlock.SetBinding(TextBlock.TextProperty, cal_act_bind_help);

            MultiBinding cal_next = new MultiBinding();
            cal_next.Bindings.Add(this.tool.getParameter("TOOLSTORE", "CAL_TIME_NEXT_1").getBindingNumberValue());
            cal_next.Bindings.Add(this.tool.getParameter("TOOLSTORE", "CAL_TIME_NEXT_0").getBindingNumberValue());
            cal_next.Converter = new parameterToDateTime();
            // Reads from the tool only; the explicit trigger keeps the binding in place while local
            // edits of NextCalibrationDate stay in the panel until Calibrated is pressed.
            cal_next.Mode = BindingMode.TwoWay;
            cal_next.UpdateSourceTrigger = UpdateSourceTrigger.Explicit;
            ((Binding)cal_next.Bindings[0]).Mode = BindingMode.OneWay;
            ((Binding)cal_next.Bindings[1]).Mode = BindingMode.OneWay;
            SetBinding(Store1.NextCalibrationDateProperty, cal_next);

            // A second binding to the same two words, fully two-way with the default trigger, so
            // assigning this property is what writes the next calibration date to the tool.
            MultiBinding cal_nexttemp = new MultiBinding();
            cal_nexttemp.Bindings.Add(this.tool.getParameter("TOOLSTORE", "CAL_TIME_NEXT_1").getBindingNumberValue());
            cal_nexttemp.Bindings.Add(this.tool.getParameter("TOOLSTORE", "CAL_TIME_NEXT_0").getBindingNumberValue());
            cal_nexttemp.Converter = new parameterToDateTime();
            cal_nexttemp.Mode = BindingMode.TwoWay;
            ((Binding)cal_nexttemp.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)cal_nexttemp.Bindings[1]).Mode = BindingMode.TwoWay;
            SetBinding(Store1.NextCalibrationDateTempProperty, cal_nexttemp);

            Binding cal_next_bind_help = new Binding("NextCalibrationDate");
            cal_next_bind_help.Source = this;
            cal_next_bind_help.Converter = new DateTimeToDate();
            NextCalibrationDateTextBlock.SetBinding(TextBlock.TextProperty, cal_next_bind_help);

            // With a PropertyChanged trigger a date picked here updates NextCalibrationDate at
            // once, which the text block and the days box then reflect.
            Binding cal_next_day_bind_help = new Binding("NextCalibrationDate");
            cal_next_day_bind_help.Source = this;
            cal_next_day_bind_help.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            NextCalibrationDatePicker.SetBinding(DatePicker.SelectedDateProperty, cal_next_day_bind_help);

            // Lets the user enter a day count instead of a date; DateTimeToDays turns it into
            // today's midnight plus that many days, and exceptions during the update are reported
            // as validation errors.
            Binding cal_next_year_bind_help = new Binding("NextCalibrationDate");
            cal_next_year_bind_help.Source = this;
            cal_next_year_bind_help.Mode = BindingMode.TwoWay;
            cal_next_year_bind_help.Converter = new DateTimeToDays();
            cal_next_year_bind_help.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            cal_next_year_bind_help.ValidatesOnExceptions = true;
            NextCalibrationInDaysTextBox.SetBinding(TextBox.TextProperty, cal_next_year_bind_help);

            // The factor box is bound to POTI_MIN_VALUE and the offset box to POTI_MAX_VALUE.
            PotiFactorTextBox2.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSTORE", "POTI_MIN_VALUE").getBindigTextValue());
            PotiOffsetTextBox2.SetBinding(TextBox.TextProperty, this.tool.getParameter("TOOLSTORE", "POTI_MAX_VALUE").getBindigTextValue());
        }

        public class DateTimeToDate : IValueConverter
        {
            #region IValueConverter Member

            public object Convert(object value, Type targetType,
                object parameter, System.Globalization.CultureInfo culture)
            {
                // Exact comparison including time, so only the epoch itself shows N/A; any other
                // value, even one second later, prints as a date.
                if (((DateTime)value) == new DateTime(2013, 1, 1))
                {
                    return "N/A";
                }
                else
                {
                    // The "d" format uses the current thread culture, not the culture argument
                    // passed to the converter.
                    return ((DateTime)value).ToString("d");
                }
            }

            public object ConvertBack(object value, Type targetType,
                object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
            #endregion
        }
        public class DateTimeToDays : IValueConverter
        {
            #region IValueConverter Member

            public object Convert(object value, Type targetType,
                object parameter, System.Globalization.CultureInfo culture)
            {
                // Midnight today, so the result counts whole calendar days regardless of the
                // current time of day.
                DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                // Days truncates toward zero: a date 10.5 days ahead gives 10, and one 12 hours in
                // the past gives 0.
                int diff = ((DateTime)value).Subtract(now).Days;
                if (((DateTime)value) == new DateTime(2013, 1, 1))
                {
                    return "N/A";
                }
                else
                {
                    // Overdue dates show 0 rather than a negative count.
                    if (diff < 0)
                    {
                        return "0";
                    }
                    else
                    {
                        return diff.ToString();
                    }
                }
            }

            public object ConvertBack(object value, Type targetType,
                object parameter, System.Globalization.CultureInfo culture)
            {

                DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                try
                {
                    // Parsed with the current culture; fractional days are allowed, so 1.5 gives
                    // tomorrow at noon, and negative input is clamped to today.
                    double addDays = double.Parse((string)value);
                    return now.AddDays(addDays >= 0 ? addDays : 0);
                }
                catch { return Binding.DoNothing; }
            }
            #endregion
        }
        public class RestScrewTillService : IMultiValueConverter
        {
            #region IValueConverter Member

            public object Convert(object[] value, Type targetType,
                object parameter, System.Globalization.CultureInfo culture)
            {
                int a;
                int b;
                int c;
                a = (int)value[0];
                b = (int)value[1];
                c = (int)value[2];
                // Due count minus screws done, e.g. c = 1, b = 9464 gives a target of 65536 + 9464
                // = 75000, and with a = 70000 the result is 5000.
                int res = (c << 16) + b - a;
                // Both words zero means no target is set, which is what the service handler writes
                // for an interval of 0.
                if (b == 0 && c == 0)
                    return "N/A";
                else if (res < 0)
                    return "0";

                return res.ToString();
            }

            public object[] ConvertBack(object value, Type[] targetTypes,
                object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
            #endregion
        }
        public class parameterToDateTime : IMultiValueConverter
        {
            #region IValueConverter Member

            public object Convert(object[] value, Type targetType,
                object parameter, System.Globalization.CultureInfo culture)
            {
                int a;
                int b;
                a = (int)value[0];
                b = (int)value[1];
                // The combined value counts seconds from 2013-01-01, converted to 100 ns ticks;
                // e.g. a = 20864, b = 1 gives 86400 s, i.e. 2013-01-02 00:00.
                return new DateTime((((long)b << 16) + a) * 10000000L + new DateTime(2013, 1, 1).Ticks);
            }

            public object[] ConvertBack(object value, Type[] targetTypes,
                object parameter, System.Globalization.CultureInfo culture)
            {
                DateTime start = new DateTime(2013, 1, 1);
                // Integer division drops any fraction of a second.
                long pt = (((DateTime)value).Ticks - start.Ticks) / 10000000;
                uint a = (uint)pt;
                // Low word first, then high word, matching the order the bindings were added in;
                // 86400 s splits into 20864 and 1.
                return new object[] { (int)(ushort)a, (int)(ushort)(a >> 16) };
            }
            #endregion
        }

        private void Service_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the text is not an integer, the empty catch means nothing is written at all.
                int period = int.Parse(ServiceIntervalTextBox.Text);
                tool.getParameter("TOOLSTORE", "SERVICE_1_INTERVAL").numberValue = period;
                if (period != 0)
                {
                    // The interval is counted in thousands of screws: with 70000 done and an
                    // interval of 5, the target is 75000, stored as low word 9464 and high word 1.
                    int st = tool.getParameter("DIAGNOSIS", "ALL_SCREWS").numberValue + period * 1000;
                    tool.getParameter("TOOLSTORE", "SERVICE_1_1").numberValue = (ushort)(st);
                    tool.getParameter("TOOLSTORE", "SERVICE_1_0").numberValue = (ushort)(st >> 16);
                }
                else
                {
                    // Clearing both words makes the remaining-count display show N/A.
                    tool.getParameter("TOOLSTORE", "SERVICE_1_1").numberValue = 0;
                    tool.getParameter("TOOLSTORE", "SERVICE_1_0").numberValue = 0;
                }
            }
            catch
            {
            }
        }

        private void Calibrated_Button_Click(object sender, RoutedEventArgs e)
        {
            // Copying the chosen next date into NextCalibrationDateTemp pushes it through the
            // two-way binding into CAL_TIME_NEXT. NextCalibrationDate's own binding never writes back, so
            // edits made in the date picker and the days box only reach the tool this way.
            NextCalibrationDateTemp = NextCalibrationDate;
            // Midnight today; the two-way CalibrationDate binding splits this into CAL_TIME_ACT_1
            // and CAL_TIME_ACT_0.
            CalibrationDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
        }
    }
}
