/*
 * Converts an int to a label from the main window's resources: 1 selects "ToolInfo_Label_0d" and
 * any other int selects "ToolInfo_Label_0c". Conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;


namespace toolmanager.Frontend.RENRILOR
{
    public class BngTypeToText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (((int) value) == 1)
                {
                    return App.mainWindow.FindResource("ToolInfo_Label_0d");
                }
                else
                {
                    return App.mainWindow.FindResource("ToolInfo_Label_0c");
                }
            }
            catch
            {
                // Reached when the value is null or not a boxed int, or when the resource lookup
                // throws; the label then reads "N/A".
                return "N/A";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
