/*
 * Converts between an integer block index and a double offset at 19.2 units per block; the reverse
 * direction is clamped to blocks 0 to 3.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace toolmanager.Frontend.CustomControls
{
    public class MousePosToBlockConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (int)value * 19.2;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var result = (double)value;
            if (result > 57.6)
                result = 57.6;
            else if (result <= 0)
                result = 0;
            // Example: 30.0 / 19.2 = 1.5625, which rounds to block 2; above 57.6 clamps to block
            // 3, and 0 or less gives block 0.
            return (int)Math.Round(result / 19.2);
        }
    }
}
