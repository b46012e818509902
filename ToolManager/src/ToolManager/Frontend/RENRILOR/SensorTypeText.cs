/*
 * Returns the first value as text when the second is the int 1, and "N/A" for any other int. The
 * casts are not guarded, so values of other types throw.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace toolmanager.Frontend.RENRILOR
{
    public class SensorTypeText : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = (string) value[0];
            if ((int) value[1] == 1)
            {
                return text;
            }
            else
            {
                return "N/A";
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
