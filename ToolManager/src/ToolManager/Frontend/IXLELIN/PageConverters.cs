using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace toolmanager.Frontend.IXLELIN
{
    public class AccuVoltageToIndex : IValueConverter
    {
        // ACCU_VOLTAGE in 10 mV like the voltage limits AccuVoltageComboBox_SelectionChanged
        // writes: 1440 (14.4 V) is entry 0, 1800 (18 V) entry 1.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value >= 1800) ? 1 : 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value == 1) ? 1800 : 1440;
        }
    }

    public class CheckOkToBackground : IValueConverter
    {
        // A value out of its limits (checkOk false) turns red; otherwise the control keeps the
        // background passed as parameter.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (bool)value ? parameter : Brushes.Red;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ColumnSapleRateToTimeFrame : IMultiValueConverter
    {
        // GRAPHIC_COLUMN (columns) times GRAPHIC_RATE (ms per column) in seconds, e.g. 500 and 2
        // give "1 s".
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            return (((int)value[0] * (int)value[1]) / 1000.0).ToString("0.###") + " s";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class SampleRateToSelectedIndex : IValueConverter
    {
        public static readonly int[] rates = { 1, 2, 5, 10, 20, 50, 100 };

        // GRAPHIC_RATE (ms) to its position in the rate list; an unlisted rate selects nothing.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Array.IndexOf(rates, (int)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int index = (int)value;
            return (index >= 0 && index < rates.Length) ? rates[index] : Binding.DoNothing;
        }
    }

    public class GrafikParameterToIndex : IValueConverter
    {
        // GRAPHIC_COLUMN in hundreds: 100 columns is entry 0, 1000 columns entry 9.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value / 100 - 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value + 1) * 100;
        }
    }

    public class ComModulToIndex : IValueConverter
    {
        // COM_MODUL numbers the modules from 0; an unknown (negative) one selects nothing.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value >= 0) ? (int)value : -1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value >= 0) ? (int)value : Binding.DoNothing;
        }
    }

    public class ComModulToVisibility : IMultiValueConverter
    {
        // COM_MODUL, MANUAL_MODE_ON: the communication tab needs a module and automatic mode.
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value[0] != 0 && (int)value[1] == 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ForceValueToPixel : IValueConverter
    {
        public const int adcRange = 4096;
        public const double scaleWidth = 400;

        // A 12-bit ADC value to the x position on a 400 pixel scale.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int adc = Math.Max(0, Math.Min(adcRange, (int)value));
            return adc * scaleWidth / adcRange;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class LedModeToEnabled : IValueConverter
    {
        // LED modes 0 (off) and 1 (on) have no time; blinking modes (2 and up) have one.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value >= 2) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class NumberToBooleanInv : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((bool)value) ? 0 : 1;
        }
    }

    public class NumberToFill : IValueConverter
    {
        // A LED slot (0..7): bit 0 red, bit 1 green, bit 2 blue; 0 is an unlit slot.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            int slot = (int)value & 7;
            if (slot == 0)
                return Brushes.DarkGray;
            return new SolidColorBrush(Color.FromRgb((byte)((slot & 1) != 0 ? 255 : 0), (byte)((slot & 2) != 0 ? 255 : 0), (byte)((slot & 4) != 0 ? 255 : 0)));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class SnTextToSnString : IValueConverter
    {
        // The serial number as the tool sends it may be padded; it is shown and written trimmed.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((string)value ?? string.Empty).Trim(' ', '\0');
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((string)value ?? string.Empty).Trim();
        }
    }

    public class ToolShapeToBoolean : IValueConverter
    {
        // Bit 0 of TOOL_SHAPE_BITS; writing keeps the other bits.
        private int lastValue;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            lastValue = (int)value;
            return (lastValue & 1) != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((bool)value) ? (lastValue | 1) : (lastValue & ~1);
        }
    }

    public class ValueToEnable : IValueConverter
    {
        // Enabled when the value's state (set or not) equals the bool parameter.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value != 0) == (bool)parameter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ValueToTextDecPoint1 : IValueConverter
    {
        // Tenths as text with one decimal: 25 gives "2.5" (in the current culture); back as well.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value / 10.0).ToString("0.0", culture);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)Math.Round(double.Parse((string)value, culture) * 10);
        }
    }

    public class currentToVisibility : IValueConverter
    {
        // TORQUE_SOURCE 0 is the force sensor, others the motor current; the parameter true
        // marks a force control, false a current control.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (((int)value == 0) == (bool)parameter) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class displayModeBitsConverter : IMultiValueConverter
    {
        public const int locIndex = 3;

        // DISPLAY_MODE, LOC_ACTIVE: the display modes are entries 0..2, LOC the last entry.
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value[1] != 0) ? locIndex : (int)value[0];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            int index = (int)value;
            if (index == locIndex)
                return new object[] { Binding.DoNothing, 1 };
            return new object[] { index, 0 };
        }
    }

    public class displayNIOScannConverter : IMultiValueConverter
    {
        // SCANNER, NIO_ACK: acknowledging a NIO on the scanner needs both.
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value[0] != 0 && (int)value[1] != 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class displayNIOScanConverterTB : IMultiValueConverter
    {
        // As displayNIOScannConverter, but keeps the place (the check box sits on a canvas).
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value[0] != 0 && (int)value[1] != 0) ? Visibility.Visible : Visibility.Hidden;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class multiplticatorToIndexConverter : IValueConverter
    {
        // The force multiplicator -3..n is entry mult+3, as MultiplicatorComboBox_SelectionChanged
        // takes it back (SelectedIndex - 3).
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value + 3;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value - 3;
        }
    }

    public class factorToFloatFactorConverter : IMultiValueConverter
    {
        // Multiplicator, ANGULAR_GEAR_RATIO (per mille, 0 = none): the resulting force factor.
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            int angular = (int)value[1];
            double factor = Math.Pow(10, (int)value[0]) * (angular != 0 ? angular / 1000.0 : 1);
            return factor.ToString("0.#####", culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class estimatedSpeedConverter : IMultiValueConverter
    {
        /// <summary>
        /// Multiplicator, ANGULAR_GEAR_RATIO, GEAR_RATIO_FACTOR: the speed one increment stands
        /// for, computed as StepPage.CalcDecPointPosition does (factor 0 = not set).
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            int waittime = (int)value[0];
            int angulargear = (int)value[1];
            int ggear = (int)value[2];
            double resolut = 60.0 * 1000 * 125000.0 / 48000 / 8;
            if (ggear != 0)
                resolut = resolut / ggear * 100;
            if (angulargear != 0)
                resolut = resolut / angulargear * 1000;
            if (waittime != 0)
                resolut /= Math.Pow(10d, waittime);
            return resolut.ToString("0.###", culture);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class operatingModeToIndex : IMultiValueConverter
    {
        /// <summary>
        /// AUTOFREE_TRIGGER, AUTOFREE_TIME_BIT, SCANNER, MODUL_PRESENT to the operating mode:
        /// 0 normal, 1 autofree by trigger, 2 autofree by time, 3 scanner, 4 radio module,
        /// 5 scanner and radio module.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            bool scanner = (int)value[2] != 0;
            bool modul = (int)value[3] != 0;
            if (scanner && modul)
                return 5;
            if (modul)
                return 4;
            if (scanner)
                return 3;
            if ((int)value[1] != 0)
                return 2;
            if ((int)value[0] != 0)
                return 1;
            return 0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            switch ((int)value)
            {
                case 1: return new object[] { 1, 0, 0, 0 };
                case 2: return new object[] { 0, 1, 0, 0 };
                case 3: return new object[] { 0, 0, 1, 0 };
                case 4: return new object[] { 0, 0, 0, 1 };
                case 5: return new object[] { 0, 0, 1, 1 };
                default: return new object[] { 0, 0, 0, 0 };
            }
        }
    }

    public class radioPresentConverter : IMultiValueConverter
    {
        // ZIG_BEE, 868MHZ, HST_WLAN1, HST_WLAN2, RESERVE04: the first one set is the entry;
        // none set is entry 5 ("no radio").
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            for (int i = 0; i < value.Length; i++)
            {
                if ((int)value[i] != 0)
                    return i;
            }
            return 5;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            object[] flags = new object[targetTypes.Length];
            for (int i = 0; i < flags.Length; i++)
                flags[i] = ((int)value == i) ? 1 : 0;
            return flags;
        }
    }

    public class rivetTypeToIndex : IMultiValueConverter
    {
        // TOOL_SHAPE, RIVET_BOX: 0 without shape, 1 with shape, 2 with shape and rivet box.
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((int)value[0] == 0)
                return 0;
            return ((int)value[1] != 0) ? 2 : 1;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            switch ((int)value)
            {
                case 1: return new object[] { 1, 0 };
                case 2: return new object[] { 1, 1 };
                default: return new object[] { 0, 0 };
            }
        }
    }

    public class scannerBitsToIndex : IMultiValueConverter
    {
        // RESERVE_018_08 (scanner kind), HST_SCANNER: entry 0 is "no scanner", then the kinds.
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((int)value[1] == 0)
                return 0;
            return 1 + (int)value[0];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            int index = (int)value;
            if (index <= 0)
                return new object[] { 0, 0 };
            return new object[] { index - 1, 1 };
        }
    }

    public class wlanModulToVisibility : IMultiValueConverter
    {
        // Shown when one of the two modules is present.
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value[0] != 0 || (int)value[1] != 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class wlanModulToSelected : IMultiValueConverter
    {
        // A tab whose module is missing is deselected; with a module the selection is left as is.
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            if ((int)value[0] != 0 || (int)value[1] != 0)
                return Binding.DoNothing;
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class twoParameterToString : IMultiValueConverter
    {
        public const int servoTypeLength = 2;

        // TOOL_TYPE and SERVO_TYPE in one text; the last two characters are the servo type.
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            return (string)value[0] + (string)value[1];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            string text = (string)value ?? string.Empty;
            if (text.Length < servoTypeLength)
                throw new FormatException("The tool type needs the " + servoTypeLength + " characters of the servo type.");
            return new object[] { text.Substring(0, text.Length - servoTypeLength), text.Substring(text.Length - servoTypeLength) };
        }
    }

    /// <summary> The derived tool type text of TOOL_TYPE and SERVO_TYPE. </summary>
    public class toolTypeConverter : twoParameterToStringToolType
    {
    }

    /// <summary> The derived tool type text of TOOL_TYPE and SERVO_TYPE. </summary>
    public class twoParameterToToolType : twoParameterToStringToolType
    {
    }

    public class valueToFloatConverter : IValueConverter
    {
        // A whole number as a floating point value and back (rounded).
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (float)(int)value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)Math.Round(System.Convert.ToDouble(value, culture));
        }
    }

    public class valueToInvertValue : IValueConverter
    {
        // A flag shown inverted on a button: 0 is on; switching on writes 0, off writes 1.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value == 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((bool)value) ? 0 : 1;
        }
    }
}
