/*
 * Shows and edits a tool's stored calibration and service values by binding on-screen controls to
 * parameters of the tool passed to the constructor. Several values are kept in the tool as pairs
 * of 16-bit words: a count or a number of seconds since 1 Jan 2013, split into a low and a high
 * word. The nested converters join those pairs into one value for display, and parameterToDateTime
 * also splits a date back into a pair. The date dependency properties sit between the parameters
 * and the visible controls. The two button handlers write new service and calibration values
 * straight into the tool parameters.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using toolmanager.Parameter;
using System.Globalization;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for Store.xaml
    /// </summary>
    public partial class Store : UserControl
    {
        /// <summary>
        /// The default DateTime.Now is evaluated once, when the property is registered, so it is
        /// only a placeholder until the bindings set in the constructor supply real values.
        /// </summary>
        public static readonly DependencyProperty CalibrationDateProperty = DependencyProperty.Register("CalibrationDate", typeof(DateTime), typeof(Store), new PropertyMetadata(DateTime.Now));
        public static readonly DependencyProperty NextCalibrationDateProperty = DependencyProperty.Register("NextCalibrationDate", typeof(DateTime), typeof(Store), new PropertyMetadata(DateTime.Now));
        /// <summary>
        /// Bound two-way to the same CAL_TIME_NEXT words as NextCalibrationDate; assigning it is
        /// what writes a new next-calibration date back into the tool.
        /// </summary>
        public static readonly DependencyProperty NextCalibrationDateTempProperty = DependencyProperty.Register("NextCalibrationDateTemp", typeof(DateTime), typeof(Store), new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// Set only by the Store(Tool) constructor; the button handlers read it, so the
        /// parameterless constructor leaves them with no tool.
        /// </summary>
        public Tool tool { get; set; }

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

        public Store()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chaining to this() runs InitializeComponent first, so the named controls exist before
        /// any binding is attached to them.
        /// </summary>
        public Store(Tool tool)
            : this()
        {
            this.tool = tool;

            AccuValueTextBox2.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "ACCU_VALUE").getBindigTextValue());
            AccuOffsetTextBox2.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "ACCU_OFFSET").getBindigTextValue());
            CurrentFactorTextBox2.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "CURRENT_FACTOR").getBindigTextValue());
            CurrentOffsetTextBox2.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "CURRENT_OFFSET").getBindigTextValue());
            TempFetFactorTextBox2.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "TEMP_FET_FACTOR").getBindigTextValue());
            TempFetOffsetTextBox2.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "TEMP_FET_OFFSET").getBindigTextValue());
            TempMotorFactorTextBox2.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "TEMP_MOTOR_FACTOR").getBindigTextValue());
            TempMotorOffsetTextBox2.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "TEMP_MOTOR_OFFSET").getBindigTextValue());

            //service
            MultiBinding mvb = new MultiBinding();
            // Order matters: RestScrewTillService reads index 0 as the screw total, 1 as the low
            // word and 2 as the high word of the service target.
            mvb.Bindings.Add(tool.getParameter("DIAGNOSIS", "ALL_SCREWS").getBindingNumberValue());
            mvb.Bindings.Add(tool.getParameter("TOOLSTORE", "SERVICE_1_1").getBindingNumberValue());
            mvb.Bindings.Add(tool.getParameter("TOOLSTORE", "SERVICE_1_0").getBindingNumberValue());
            mvb.Converter = new RestScrewTillService();
            NextServiceAbsTextBlock.SetBinding(TextBlock.TextProperty, mvb);

            // OneWay, so typing in the box changes no parameter; the value is only written when
            // Service_Button_Click parses it.
            Binding b = tool.getParameter("TOOLSTORE", "SERVICE_1_INTERVAL").getBindingNumberValue();
            b.Mode = BindingMode.OneWay;
            ServiceIntervalTextBox.SetBinding(TextBox.TextProperty, b);

            // The _1 word is bound first because parameterToDateTime takes index 0 as the low
            // word; being two-way, assigning CalibrationDate splits the date back into both words.
            MultiBinding mvbCAL = new MultiBinding();
            mvbCAL.Bindings.Add(tool.getParameter("TOOLSTORE", "CAL_TIME_ACT_1").getBindingNumberValue());
            mvbCAL.Bindings.Add(tool.getParameter("TOOLSTORE", "CAL_TIME_ACT_0").getBindingNumberValue());
            mvbCAL.Converter = new parameterToDateTime();
            mvbCAL.Mode = BindingMode.TwoWay;
            ((Binding)mvbCAL.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)mvbCAL.Bindings[1]).Mode = BindingMode.TwoWay;
            SetBinding(CalibrationDateProperty, mvbCAL);

            // Text shown for CalibrationDate; DateTimeToDate turns the 2013 epoch (both words
            // zero) into "N/A".
            Binding bCAL = new Binding("CalibrationDate");
            bCAL.Source = this;
            bCAL.Converter = new DateTimeToDate();
            CalibrationDateTextBlock.SetBinding(TextBlock.TextProperty, bCAL);

            // OneWay from the tool; the date picker and days box below edit NextCalibrationDate,
            // and that value only reaches the tool when Calibrated_Button_Click copies it into
            // NextCalibrationDateTemp.
            MultiBinding mvbCAL1T = new MultiBinding();
            mvbCAL1T.Bindings.Add(tool.getParameter("TOOLSTORE", "CAL_TIME_NEXT_1").getBindingNumberValue());
            mvbCAL1T.Bindings.Add(tool.getParameter("TOOLSTORE", "CAL_TIME_NEXT_0").getBindingNumberValue());
            mvbCAL1T.Converter = new parameterToDateTime();
            mvbCAL1T.Mode = BindingMode.OneWay;
            ((Binding)mvbCAL1T.Bindings[0]).Mode = BindingMode.OneWay;
            ((Binding)mvbCAL1T.Bindings[1]).Mode = BindingMode.OneWay;
            SetBinding(NextCalibrationDateProperty, mvbCAL1T);

            MultiBinding mvbCAL2T = new MultiBinding();
            mvbCAL2T.Bindings.Add(tool.getParameter("TOOLSTORE", "CAL_TIME_NEXT_1").getBindingNumberValue());
            mvbCAL2T.Bindings.Add(tool.getParameter("TOOLSTORE", "CAL_TIME_NEXT_0").getBindingNumberValue());
            mvbCAL2T.Converter = new parameterToDateTime();
            mvbCAL2T.Mode = BindingMode.TwoWay;
            ((Binding)mvbCAL2T.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)mvbCAL2T.Bindings[1]).Mode = BindingMode.TwoWay;
            SetBinding(NextCalibrationDateTempProperty, mvbCAL2T);

            Binding bCAL1Text = new Binding("NextCalibrationDate");
            bCAL1Text.Source = this;
            bCAL1Text.Converter = new DateTimeToDate();
            NextCalibrationDateTextBlock.SetBinding(TextBlock.TextProperty, bCAL1Text);

            // SelectedDate is nullable and NextCalibrationDate is a plain DateTime;
            // PropertyChanged pushes each pick at once, so the text block and days box refresh
            // immediately.
            Binding bCAL1Pick = new Binding("NextCalibrationDate");
            bCAL1Pick.Source = this;
            bCAL1Pick.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            NextCalibrationDatePicker.SetBinding(DatePicker.SelectedDateProperty, bCAL1Pick);

            // Two-way through DateTimeToDays, so typing "30" sets NextCalibrationDate to today
            // plus 30 days; ValidatesOnExceptions marks the box as invalid if setting the value
            // throws.
            Binding bCAL1TDates = new Binding("NextCalibrationDate");
            bCAL1TDates.Source = this;
            bCAL1TDates.Mode = BindingMode.TwoWay;
            bCAL1TDates.Converter = new DateTimeToDays();
            bCAL1TDates.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            bCAL1TDates.ValidatesOnExceptions = true;
            NextCalibrationInDaysTextBox.SetBinding(TextBox.TextProperty, bCAL1TDates);

            //Position Adjustment
            PotiFactorTextBox2.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "POTI_MIN_VALUE").getBindigTextValue());
            PotiOffsetTextBox2.SetBinding(TextBox.TextProperty, tool.getParameter("TOOLSTORE", "POTI_MAX_VALUE").getBindigTextValue());
        }

        /// <summary>
        /// Writes the interval and then stores a service target of the current screw total plus
        /// interval × 1000, split into a low and a high 16-bit word; an interval of 0 clears the
        /// target, which RestScrewTillService shows as "N/A".
        /// </summary>
        private void Service_Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the text is not a valid int, Parse throws before anything is written and the
                // empty catch leaves all parameters unchanged.
                int i = int.Parse(ServiceIntervalTextBox.Text);
                tool.getParameter("TOOLSTORE", "SERVICE_1_INTERVAL").numberValue = i;
                if (i != 0)
                {
                    // Example: ALL_SCREWS 70000 with interval 5 gives 75000, stored as low word
                    // 9464 (75000 − 65536) and high word 1.
                    int next = tool.getParameter("DIAGNOSIS", "ALL_SCREWS").numberValue + i * 1000;
                    tool.getParameter("TOOLSTORE", "SERVICE_1_1").numberValue = (ushort)next;
                    tool.getParameter("TOOLSTORE", "SERVICE_1_0").numberValue = (ushort)(next >> 16);
                }
                else
                {
                    tool.getParameter("TOOLSTORE", "SERVICE_1_1").numberValue = 0;
                    tool.getParameter("TOOLSTORE", "SERVICE_1_0").numberValue = 0;
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// The copy goes first so that the next date chosen in the picker or days box is written to
        /// the tool; the calibration date is then set to today at midnight, which the two-way
        /// binding writes into CAL_TIME_ACT.
        /// </summary>
        private void Calibrated_Button_Click(object sender, RoutedEventArgs e)
        {
            NextCalibrationDateTemp = NextCalibrationDate;
            CalibrationDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
        }

        /// <summary>
        /// Formats a date with the culture's short date pattern ("d"), except the 2013-01-01 epoch,
        /// which stands for an all-zero pair of words.
        /// </summary>
        public class DateTimeToDate : IValueConverter
        {
            public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
            {
                if ((DateTime)value == new DateTime(2013, 1, 1, 0, 0, 0))
                    return "N/A";
                else
                    return ((DateTime)value).ToString("d");
            }

            public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Turns a date into whole days from today's midnight: in 10 days gives "10", any past date
        /// "0", the epoch "N/A".
        /// </summary>
        public class DateTimeToDays : IValueConverter
        {
            public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
            {
                DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                int i = ((DateTime)value).Subtract(now).Days;
                if ((DateTime)value == new DateTime(2013, 1, 1, 0, 0, 0))
                    return "N/A";
                else if (i < 0)
                    return "0";
                else
                    return i.ToString();
            }

            /// <summary>
            /// Parses the typed number of days and returns today's midnight plus that many days,
            /// with negative numbers clamped to 0; text that cannot be parsed returns
            /// Binding.DoNothing, so the source is left unchanged.
            /// </summary>
            public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
            {
                DateTime now = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                try
                {
                    Double result = Double.Parse((String)value);
                    return now.AddDays(result >= 0 ? result : 0);
                }
                catch
                {
                    return Binding.DoNothing;
                }

            }
        }

        /// <summary>
        /// Returns how many screws remain until the service target; with target 66036 (high 1, low
        /// 500) and total 66000 it shows "36", a total already past the target shows "0", and a
        /// zero target shows "N/A".
        /// </summary>
        public class RestScrewTillService : IMultiValueConverter
        {

            public Object Convert(Object[] value, Type targetType, Object parameter, CultureInfo culture)
            {
                Int32 AllScrews = (Int32)value[0];
                Int32 low = (Int32)value[1];
                Int32 high = (Int32)value[2];
                Int32 serviceTarget = (high << 16) + low;
                Int32 result = serviceTarget - AllScrews;
                if (low == 0 && high == 0)
                    return "N/A";
                else if (result < 0)
                    return "0";
                else
                    return result.ToString();
            }

            public object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Joins a low and a high word into a count of seconds since 2013-01-01 and converts it to
        /// a DateTime (10,000,000 ticks per second).
        /// </summary>
        public class parameterToDateTime : IMultiValueConverter
        {

            public Object Convert(Object[] value, Type targetType, Object parameter, CultureInfo culture)
            {
                Int32 low = (Int32)value[0];
                Int32 high = (Int32)value[1];
                UInt32 h = (UInt32)high << 16;
                // Example: high 1 and low 0 give 65536 seconds, which is 2013-01-01 18:12:16.
                long a = (h + low) * 10000000;
                return new DateTime(a + new DateTime(2013, 1, 1, 0, 0, 0).Ticks);


            }

            public object[] ConvertBack(Object value, Type[] targetTypes, Object parameter, CultureInfo culture)
            {
                // Fractions of a second are truncated; the seconds are then split as low word
                // first and high word second, matching the order the bindings were added.
                UInt32 a = (UInt32)((((DateTime)value).Ticks - new DateTime(2013, 1, 1, 0, 0, 0).Ticks) / 10000000);
                return new object[] { (Int32)(UInt16)a, (Int32)(UInt16)(a >> 16) };
            }
        }
    }
}
