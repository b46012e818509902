using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace toolmanager.Frontend
{
    public class InverseBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(bool)value;
        }
    }

    public class inverseBoolean : IValueConverter
    {
        // A number parameter shown as a check box the other way round: 0 is checked.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((bool)value) ? 0 : 1;
        }
    }

    public class NumberToVisibility : IValueConverter
    {
        private bool inverted;

        /// <summary>
        /// Non-zero shows the element, zero collapses it; inverted turns this round.
        /// </summary>
        public NumberToVisibility(bool inverted)
        {
            this.inverted = inverted;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (((int)value != 0) != inverted) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class NumberToVisibilityHidden : IValueConverter
    {
        // The bool parameter is the value state that shows the element: true shows it for
        // non-zero, false for zero. Otherwise it is hidden and keeps its place in the layout.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (((int)value != 0) == (bool)parameter) ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class KeyValueToVisibility : IValueConverter
    {
        // Key type 0 means no key, so the key input is only shown for the other types.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value != 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ProgressBarValueToVisibility : IValueConverter
    {
        // Progress 100 (the idle value of a tool) hides the bar; any running value shows it.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value < 100) ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class SampleRateToSelectedIndex_1 : IValueConverter
    {
        // FIND_CYCLES_COUNT counts from 1, the combo box from 0.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value - 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value + 1;
        }
    }

    public class SecondsToTime : IValueConverter
    {
        // 3725 seconds give "01:02:05".
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return TimeSpan.FromSeconds((int)value).ToString(@"hh\:mm\:ss");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class VINDeviderConverter : IValueConverter
    {
        /// <summary>
        /// Splits the VIN text in two halves: parameter true gives the first half, false the
        /// second. An odd length puts the extra character into the first half.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string vin = (string)value ?? string.Empty;
            int half = (vin.Length + 1) / 2;
            return (bool)parameter ? vin.Substring(0, half) : vin.Substring(half);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class dateTimeToTextDateConverterFull : IValueConverter
    {
        // Long date pattern in the current thread culture.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((DateTime)value).ToString("D");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class dateTimeToTextTimeConverterFull : IValueConverter
    {
        // Long time pattern (with seconds) in the current thread culture.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((DateTime)value).ToString("T");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class diff2ParameterMultiConverter : IMultiValueConverter
    {
        // The remaining count: the first value minus the second. Further values are ignored.
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value[0] - (int)value[1]).ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class scanListToText : IMultiValueConverter
    {
        private static readonly int[] channels50Ghz = { 36, 40, 44, 48, 52, 56, 60, 64, 100, 104, 108, 112, 116, 120, 124, 128, 132, 136, 140, 147, 151, 155, 159, 163, 167, 171 };
        private int band;

        /// <summary>
        /// band 0: the set flags name 2.4 GHz channels 1, 2, …; band 1: the 5 GHz channels their
        /// parameters are named after (CHANNEL_01_036 … CHANNEL_NA_171), in that order.
        /// </summary>
        public scanListToText(int band)
        {
            this.band = band;
        }

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = string.Empty;
            for (int i = 0; i < value.Length; i++)
            {
                if ((int)value[i] != 0)
                {
                    text += (text.Length > 0 ? ", " : "") + (band == 0 ? i + 1 : channels50Ghz[i]).ToString();
                }
            }
            return text;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class showLanguageToVisibility : IValueConverter
    {
        private byte bit;

        public showLanguageToVisibility(byte bit)
        {
            this.bit = bit;
        }

        // A language is offered when its bit is set in the showLanguage mask.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (((int)value & (1 << bit)) != 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class valueToMinusOneValue : IValueConverter
    {
        // Stored numbers count from 1, list positions from 0; 0 and below select nothing (-1).
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value > 0) ? (int)value - 1 : -1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value + 1;
        }
    }

    public class valueToRealMinusOneValue : IValueConverter
    {
        // A 1-based row number to a 0-based index and back, without any clamping.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value - 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value + 1;
        }
    }

    public class ValueToTextHexValue : IValueConverter
    {
        // One byte as two upper-case hex digits, e.g. 171 gives "AB".
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value).ToString("X2");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class splitStringInTwo : IValueConverter
    {
        // Text with a line break in two parts; the parameter picks part 0 or 1 ("" if absent).
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string[] parts = ((string)value ?? string.Empty).Split(new[] { "\r\n", "\n" }, 2, StringSplitOptions.None);
            int index = (int)parameter;
            return index < parts.Length ? parts[index] : string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class splitStringInTwoVisibility : IValueConverter
    {
        // The second line is shown only when the text has one.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = (string)value ?? string.Empty;
            return (text.Contains("\n")) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class toolStateToLockImageVisibility : IValueConverter
    {
        // The parameter picks the image: 0 is the padlock clicked to unlock (MainFrame's
        // LockImage0), shown while the tool is LOCKED; 1 is shown while it is UNLOCKED.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool locked = (Parameter.TOOL_STATE)value == Parameter.TOOL_STATE.LOCKED;
            return (locked == ((int)parameter == 0)) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class applyChangesToEnable : IValueConverter
    {
        // Apply is enabled while the tool has changes not written yet (serialThreadChangesToApply).
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    public class CheckboxToValue : IValueConverter
    {
        // A flag parameter on a check box: set is checked; unchecking writes 0, checking 1.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((bool)value) ? 1 : 0;
        }
    }

    public class port78Converter : IMultiValueConverter
    {
        // The digital values of port 7 and port 8 side by side, e.g. "512 / 498", and back.
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value[0]).ToString() + " / " + ((int)value[1]).ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            string[] parts = ((string)value ?? string.Empty).Split('/');
            return new object[] { int.Parse(parts[0].Trim()), int.Parse(parts[1].Trim()) };
        }
    }

    public class firmwareDateTextToDateTime : IValueConverter
    {
        // The firmware's build date as its compiler writes it ("Mar  5 2014"), or an ISO or
        // dotted date; a text that isn't a date leaves FirmwareDate unchanged.
        private static readonly string[] formats = { "MMM d yyyy", "MMM dd yyyy", "yyyy-MM-dd", "dd.MM.yyyy", "d.M.yyyy" };

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = System.Text.RegularExpressions.Regex.Replace(((string)value ?? string.Empty).Trim(), @"\s+", " ");
            DateTime date;
            if (DateTime.TryParseExact(text, formats, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
                return date;
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}

namespace toolmanager
{
    public class NetProtocolToIndex : IValueConverter
    {
        // The protocols are numbered from 1 on the tool, the combo box counts from 0.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value - 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value + 1;
        }
    }

    public class ToolTypeToVisibility : IValueConverter
    {
        // Shown while the value is 0 (an "off" image, settings of tool type 0).
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value == 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class webInterfaceToVisibility : IValueConverter
    {
        // Shown while the value is set (an "on" image, login fields of the web interface).
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value != 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
