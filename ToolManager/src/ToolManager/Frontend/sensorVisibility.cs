/*
 * Decides the visibility of sensor-related elements from two bound integer flags, each counting as
 * set only when it equals 1. The integer converter parameter picks one of three rules, and any
 * other value leaves the element visible.
 */
using System.Windows.Data;
using System;
using System.Globalization;
using toolmanager.Parameter;
using System.Windows;
using System.Windows.Controls;

namespace toolmanager.Frontend
{
    public class sensorVisibility : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // Both values and the parameter must be boxed ints, or the unboxing casts throw.
            bool ST = ((int)value[0] == 1) ? true : false;
            bool SP = ((int)value[1] == 1) ? true : false;
            switch ((int)parameter)
            {
                // Rule 0 hides only when the second flag is set and the first is not.
                case 0:
                    if (ST) return Visibility.Visible;
                    else if (SP) return Visibility.Collapsed;
                    else return Visibility.Visible;

                // Rule 1 shows only when the second flag is set.
                case 1:
                    if (SP) return Visibility.Visible;
                    else return Visibility.Collapsed;

                // Rule 2 hides only when both flags are set.
                case 2:
                    if (ST)
                    {
                        if (SP) return Visibility.Collapsed;
                        else return Visibility.Visible;
                    }
                    else return Visibility.Visible;

                default: return Visibility.Visible;
            }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
