/*
 * Formats a constant divided by the int factor, times Display.calculateDisplayWay(1.0), to two
 * decimals. The constant is 300000.0 when a third value starts with "RB" and 246666.666…
 * otherwise.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using toolmanager.Parameter;

namespace toolmanager.Frontend.RENRILOR
{
    public class GearFactorToStrokeMulti : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                int factor = (int) value[0];
                if (value.Length > 2 && ((string) value[2]).Substring(0, 2) == "RB")
                {
                    return string.Format("{0:0.00}", 300000.0 / factor * Display.calculateDisplayWay(1.0));
                }
                else
                {
                    return string.Format("{0:0.00}", 246666.66666666666 / factor * Display.calculateDisplayWay(1.0));
                }
            }
            catch
            {
                // Failed casts, or a null or one-character third value, give "N/A". A zero factor
                // does not get here, because the division is floating-point.
                return "N/A";
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
