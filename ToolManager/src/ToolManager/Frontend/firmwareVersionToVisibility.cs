/*
 * Shows an element only when a tool's dotted firmware version string reaches a minimum version
 * passed as an int array parameter. The string is parsed into four numbers, which are compared
 * part by part from the left.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows;

namespace toolmanager.Frontend
{
    public class firmwareVersionToVisibility : IValueConverter
    {
        public Object Convert(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            int[] minVersion = (int[])parameter;
            int[] ToolVersion = new int[4];
            try
            {
                byte index = 0;
                string[] toolVersionString = ((string)value).Split('.');
                foreach (string s in toolVersionString)
                {
                    int x = 0;
                    // A part that fails to parse stays 0, so "2.x.5" compares as 2.0.5.0.
                    if (Int32.TryParse(s, out x)) ToolVersion[index] = x;
                    index++;
                }
            }
            catch
            {
                ToolVersion = new int[4];
            }
            for (int i = 0; i < minVersion.Length && i < ToolVersion.Length; i++)
            {
                if (minVersion[i] > ToolVersion[i]) return Visibility.Collapsed;
                else if (minVersion[i] < ToolVersion[i]) return Visibility.Visible;
            }
            return Visibility.Visible;
        }
        public Object ConvertBack(Object value, Type targetType, Object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
