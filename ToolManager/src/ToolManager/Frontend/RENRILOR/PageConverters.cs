using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace toolmanager.Frontend.RENRILOR
{
    public class ControlMethodToVisibilityConverter : IValueConverter
    {
        // Control method 0 runs without a minimal turn speed.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value != 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ValueToForceSymbol : IValueConverter
    {
        // SMALER_AS_CURRENT set: the step ends below the limit.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value != 0) ? "<" : ">";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class showContorolModeStrokeSpeed : IMultiValueConverter
    {
        // DMS present, CURRENT_BIT, TICKS_BIT: stroke speed needs the way ticks.
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value[2] != 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class showContorolModeForceSpeed : IMultiValueConverter
    {
        // DMS present, CURRENT_BIT, TICKS_BIT: force speed needs a force source (DMS or current).
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value[0] != 0 || (int)value[1] != 0) ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class SnToSnString : IValueConverter
    {
        // The tool serial number with eight digits, e.g. 1234 gives "00001234".
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value).ToString("D8");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class SpindleNumberKombiToSpindelText1 : IValueConverter
    {
        // The type text names the spindle first: "<spindle>-<rest>" shows "<spindle>".
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((string)value ?? string.Empty).Split('-')[0].Trim();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class ToolTypeIndexToMaxForce : IMultiValueConverter
    {
        // CURRENT_SWITCH_F as number and as text: a tool type is selected (not 0) shows its text.
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value[0] != 0) ? (string)value[1] : "N/A";
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}

namespace toolmanager.Frontend.RENRILOR.CustomControls
{
    public class indexToPlusOneStringConverter : IValueConverter
    {
        // A 0-based element number shown from 1.
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value + 1).ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class valueToBooleanInvert : IValueConverter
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

    public class measEndToVisibility : IMultiValueConverter
    {
        /// <summary>
        /// SWITCH_END of the step before the previous one, of the previous step and of this step:
        /// a step can be switched on or off when the previous step is still reached and either
        /// the previous step or this one is the last.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            return (int)value[0] == 0 && ((int)value[1] != 0 || (int)value[2] != 0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class stepsToStepsCountConveter : IMultiValueConverter
    {
        // The SWITCH_END flags of the steps: the program runs up to the first step that ends it.
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            for (int i = 0; i < value.Length; i++)
            {
                if ((int)value[i] != 0)
                    return (i + 1).ToString();
            }
            return value.Length.ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    public class standardProgramToVisibility : IValueConverter
    {
        // The favourite mark shows on the program PROG_EXE names (the parameter is its number).
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((int)value == System.Convert.ToInt32(parameter)) ? Visibility.Visible : Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
