/*
 * Shows and edits a tool's calibration dates and two tool-setup switches in a WPF user control.
 * The tool constructor binds three DateTime dependency properties to pairs of 16-bit tool
 * parameters through parameterToDateTime. It takes the pairs from TOOLSTORE or TOOLCONFIG
 * depending on the tool's firmware version, then binds the text blocks, date picker and days box
 * to those properties. NextCalibrationDate only reads its parameters. The parameters are written
 * through CalibrationDate and NextCalibrationDateTemp, which the Calibrated button sets.
 */
using System;
using System.Globalization;
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using toolmanager.Parameter;
using System.Windows.Threading;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for MFU.xaml
    /// </summary>
    public partial class MFU : UserControl
    {
        /// <summary>
        /// The default is DateTime.Now read once when the class registers the property, so every
        /// instance shares that same moment until the tool constructor's binding supplies a value.
        /// </summary>
        public static readonly DependencyProperty CalibrationDateProperty = DependencyProperty.Register(
            "CalibrationDate", typeof(DateTime), typeof(MFU), new PropertyMetadata(DateTime.Now));

        public static readonly DependencyProperty NextCalibrationDateProperty = DependencyProperty.Register(
            "NextCalibrationDate", typeof(DateTime), typeof(MFU), new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// Set only by the tool constructor; the parameterless constructor leaves it null and
        /// creates no bindings.
        /// </summary>
        public Tool tool { get; set; }

        public MFU()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds all bindings in code, so it relies on the chained constructor's
        /// InitializeComponent having created the named controls first.
        /// </summary>
        public MFU(Tool tool) : this()
        {
            this.tool = tool;

            MultiBinding CalibrationDateBinding = new MultiBinding();
            // Firmware at or above Tool.storeVersion keeps the dates in TOOLSTORE; older firmware
            // uses the TOOLCONFIG parameters named in the trailing comments. The same test picks
            // the parameters for each of the three date bindings below.
            if (tool.compareFWVersion(Tool.storeVersion) >= 0)
            {
                // Order matters: parameterToDateTime reads the first child as the low 16 bits, so
                // the _1 parameter is the low word and _0 the high word.
                CalibrationDateBinding.Bindings.Add(tool.getParameter("TOOLSTORE", "CAL_TIME_ACT_1").getBindingNumberValue());
                CalibrationDateBinding.Bindings.Add(tool.getParameter("TOOLSTORE", "CAL_TIME_ACT_0").getBindingNumberValue());
            }
            else
            {
                CalibrationDateBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "KI_3").getBindingNumberValue()); //WD2: TOOLCONFIG RESERVE_3020_06   KI_3
                CalibrationDateBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "KP_3").getBindingNumberValue()); //WD2: TOOLCONFIG RESERVE_3020_03   KP_3
            }
            CalibrationDateBinding.Converter = new parameterToDateTime();
            // Both the MultiBinding and its child bindings must be TwoWay so that setting
            // CalibrationDate runs ConvertBack and writes both parameters.
            CalibrationDateBinding.Mode = BindingMode.TwoWay;
            ((Binding)CalibrationDateBinding.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)CalibrationDateBinding.Bindings[1]).Mode = BindingMode.TwoWay;
            SetBinding(CalibrationDateProperty, CalibrationDateBinding);
            Binding CalibrationDateTextBlockBinding = new Binding("CalibrationDate");
            CalibrationDateTextBlockBinding.Source = this;
            // Shows the date as short-date text, or N/A when both parameters are zero.
            CalibrationDateTextBlockBinding.Converter = new DateTimeToDate();
            CalibrationDateTextBlock.SetBinding(TextBlock.TextProperty, CalibrationDateTextBlockBinding);


            MultiBinding NextCalibrationDateBinding = new MultiBinding();
            if (tool.compareFWVersion(Tool.storeVersion) >= 0)
            {
                NextCalibrationDateBinding.Bindings.Add(tool.getParameter("TOOLSTORE", "CAL_TIME_NEXT_1").getBindingNumberValue());
                NextCalibrationDateBinding.Bindings.Add(tool.getParameter("TOOLSTORE", "CAL_TIME_NEXT_0").getBindingNumberValue());
            }
            else
            {
                NextCalibrationDateBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "K_SCAL_3").getBindingNumberValue()); //WD2: TOOLCONFIG RESERVE_3021_03   K_SCAL_3
                NextCalibrationDateBinding.Bindings.Add(tool.getParameter("TOOLCONFIG", "KD_3").getBindingNumberValue()); //WD2: TOOLCONFIG RESERVE_3020_00   KD_3
            }
            
            NextCalibrationDateBinding.Converter = new parameterToDateTime();
            // OneWay: this property reflects the stored next date but never writes it back; writes
            // go through NextCalibrationDateTemp.
            NextCalibrationDateBinding.Mode = BindingMode.OneWay;
            ((Binding)NextCalibrationDateBinding.Bindings[0]).Mode = BindingMode.OneWay;
            ((Binding)NextCalibrationDateBinding.Bindings[1]).Mode = BindingMode.OneWay;
            SetBinding(NextCalibrationDateProperty, NextCalibrationDateBinding);

            /* a workaround to read NextCalibrationDate before the user hited on "Save to Tool" after "Calibrated" */
            MultiBinding NextCalibrationDateBindingTemp = new MultiBinding();
            if (tool.compareFWVersion(Tool.storeVersion) >= 0)
            {
                NextCalibrationDateBindingTemp.Bindings.Add(tool.getParameter("TOOLSTORE", "CAL_TIME_NEXT_1").getBindingNumberValue());
                NextCalibrationDateBindingTemp.Bindings.Add(tool.getParameter("TOOLSTORE", "CAL_TIME_NEXT_0").getBindingNumberValue());
            }
            else
            {
                NextCalibrationDateBindingTemp.Bindings.Add(tool.getParameter("TOOLCONFIG", "K_SCAL_3").getBindingNumberValue()); //WD2: TOOLCONFIG RESERVE_3021_03   K_SCAL_3
                NextCalibrationDateBindingTemp.Bindings.Add(tool.getParameter("TOOLCONFIG", "KD_3").getBindingNumberValue()); //WD2: TOOLCONFIG RESERVE_3020_00   KD_3
            }
            NextCalibrationDateBindingTemp.Converter = new parameterToDateTime();
            NextCalibrationDateBindingTemp.Mode = BindingMode.TwoWay;
            ((Binding)NextCalibrationDateBindingTemp.Bindings[0]).Mode = BindingMode.TwoWay;
            ((Binding)NextCalibrationDateBindingTemp.Bindings[1]).Mode = BindingMode.TwoWay;
            // Binds the same parameter pair as NextCalibrationDate, but TwoWay, so copying a date
            // into NextCalibrationDateTemp pushes it to the tool parameters.
            SetBinding(NextCalibrationDateTempProperty, NextCalibrationDateBindingTemp);

            Binding NextCalibrationDateTextBlockBinding = new Binding("NextCalibrationDate");
            NextCalibrationDateTextBlockBinding.Source = this;
            NextCalibrationDateTextBlockBinding.Converter = new DateTimeToDate();
            NextCalibrationDateTextBlock.SetBinding(TextBlock.TextProperty, NextCalibrationDateTextBlockBinding);

            Binding NextCalibrationDatePickerBinding = new Binding("NextCalibrationDate");
            NextCalibrationDatePickerBinding.Source = this;
            // PropertyChanged makes a picked date update NextCalibrationDate at once, which
            // refreshes the text block and the days box.
            NextCalibrationDatePickerBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            NextCalibrationDatePicker.SetBinding(DatePicker.SelectedDateProperty, NextCalibrationDatePickerBinding);

            Binding NextCalibrationInDaysTextBoxBinding = new Binding("NextCalibrationDate");
            NextCalibrationInDaysTextBoxBinding.Source = this;
            NextCalibrationInDaysTextBoxBinding.Mode = BindingMode.TwoWay;
            // Typing a day count sets NextCalibrationDate to today plus that many days; the box
            // shows the days left, clamped at 0.
            NextCalibrationInDaysTextBoxBinding.Converter = new DateTimeToDays();
            NextCalibrationInDaysTextBoxBinding.UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged;
            // Parse failures never reach this validation, because DateTimeToDays.ConvertBack
            // catches them and returns Binding.DoNothing.
            NextCalibrationInDaysTextBoxBinding.ValidatesOnExceptions = true;
            NextCalibrationInDaysTextBox.SetBinding(TextBox.TextProperty, NextCalibrationInDaysTextBoxBinding);

            // The lock checkbox is bound straight to the number value of RESERVE_045_10, with no
            // converter.
            Binding LockToolMFUBinding = tool.getParameter("TOOLSETUP", "RESERVE_045_10").getBindingNumberValue();
            CheckBoxLockToolMFU.SetBinding(ToggleButton.IsCheckedProperty, LockToolMFUBinding);

            

            // The checkbox is bound only for TORQBEE or IXLELIN tools at firmware V2_2_6_11 or
            // later; for any other tool it is hidden and left unbound.
            if ((tool.toolType == TOOL_TYPE.TORQBEE || tool.toolType == TOOL_TYPE.IXLELIN) && tool.compareFWVersion(Tool.V2_2_6_11) >= 0)
            { 
                MFUSerComCheckBox.SetBinding(ToggleButton.IsCheckedProperty, tool.getParameter("TOOLSETUP", "RESERVE_028_04").getBindingNumberValue());
            }
            else
            {
                MFUSerComCheckBox.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Setting NextCalibrationDateTemp runs its TwoWay binding and writes the current next date
        /// into the parameter pair; setting CalibrationDate does the same for the
        /// actual-calibration pair.
        /// </summary>
        private void Calibrated_Button_Click(object sender, RoutedEventArgs e)
        {
            NextCalibrationDateTemp = NextCalibrationDate; // workaround to read back NextCalibrationDate
            // The time is cut to midnight, so a click at 15:40 stores 00:00 of the same day.
            CalibrationDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0,0,0);
        }

        /// <summary>
        /// Formats a DateTime for the date text blocks; it works one way only, since ConvertBack
        /// throws.
        /// </summary>
        public class DateTimeToDate : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // The fixed base date is what parameterToDateTime yields when both parameters are
                // 0, so an unset date shows N/A.
                if ((DateTime)value == new DateTime(2013, 1, 1, 0, 0, 0))
                {
                    return "N/A";
                }
                // Uses the short date pattern of the current culture.
                return ((DateTime)value).ToString("d");
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                throw new NotImplementedException();
            }
        }
                
        /// <summary>
        /// Converts between the next calibration date and the days-from-today text box.
        /// </summary>
        public class DateTimeToDays : IValueConverter
        {
            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                // Days truncates toward zero against today's midnight: today plus 3 days at 00:00
                // gives 3, a time later today gives 0, and yesterday gives -1, which is shown as
                // 0.
                int days = ((DateTime)value).Subtract(today).Days;

                if ((DateTime)value != new DateTime(2013, 1, 1, 0, 0, 0))
                {
                    if (days < 0) { return "0"; }
                    return days.ToString();
                }
                return "N/A";
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                DateTime today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
                try
                {
                    // double.Parse follows the current culture, and fractions are kept: 1.5 gives
                    // today plus 36 hours. Empty or non-numeric text is caught below and leaves
                    // the date unchanged.
                    double days = double.Parse((string)value);
                    // Negative counts clamp to today.
                    return today.AddDays(days >= 0 ? days : 0);
                }
                catch
                {
                    return Binding.DoNothing;
                }   
            }            
        }

        /// <summary>
        /// Computes a remaining count from three ints: the limit is TILL_SERV_HI_HI as the high 16
        /// bits plus TILL_SERV_HI, minus TILL_SERV_OLD.
        /// </summary>
        public class RestScrewTillService : IMultiValueConverter
        {
            public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
            {
                int TILL_SERV_OLD = (int)value[0];
                int TILL_SERV_HI = (int)value[1];
                int TILL_SERV_HI_HI = (int)value[2];
                // Example: HI_HI=1, HI=10, OLD=20 gives 65536 + 10 - 20 = 65526.
                int RestScrewTill = (TILL_SERV_HI_HI << 16) + TILL_SERV_HI - TILL_SERV_OLD;

                // When both limit words are zero, the result is N/A; a count already past the
                // limit shows 0.
                if (TILL_SERV_HI == 0 && TILL_SERV_HI_HI == 0) { return "N/A"; }
                if (RestScrewTill < 0) { return "0"; }
                return RestScrewTill.ToString();
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Maps two 16-bit parameters to a DateTime counted in whole seconds from the fixed base
        /// date, and back.
        /// </summary>
        public class parameterToDateTime : IMultiValueConverter
        {
            public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
            {
                int parameterLow = (int)value[0];
                int parameterHigh = (int)value[1];
                // Seconds = (high << 16) + low, computed as long; multiplying by 10,000,000 gives
                // ticks of 100 ns, added to the base date's ticks. Example: low=0, high=1 is 65536
                // s, 18 h 12 min 16 s after the base date.
                long parameterValue = (long)parameterHigh << 16;
                parameterValue = parameterValue + parameterLow;
                parameterValue = parameterValue * 10000000;
                parameterValue = parameterValue + new DateTime(2013, 1, 1, 0, 0, 0).Ticks;
                DateTime dateTime = new DateTime(parameterValue);
                return dateTime;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                // Sub-second parts are dropped by the integer division. The second count is then
                // split into two ushorts, e.g. 65541 s gives low 5 and high 1, returned in the
                // same order as the child bindings.
                uint val = (uint)((((DateTime)value).Ticks - new DateTime(2013, 1, 1, 0, 0, 0).Ticks) / 10000000);
                int parameterLow = (int)(ushort)val;
                int parameterHigh = (int)(ushort)(val >> 16);
                object[] objects = new object[2];
                objects[0] = parameterLow;
                objects[1] = parameterHigh;
                return objects;
            }
        }


        /// <summary>
        /// Carries the write path for the next calibration date; its TwoWay binding is set in the
        /// tool constructor.
        /// </summary>
        public static readonly DependencyProperty NextCalibrationDateTempProperty = DependencyProperty.Register(
            "NextCalibrationDateTemp", typeof(DateTime), typeof(MFU), new PropertyMetadata(DateTime.Now));

        /// <summary>
        /// Mirrors the stored next date and is the source for the text block, the date picker and
        /// the days box.
        /// </summary>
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
    }
}
