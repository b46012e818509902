/*
 * WPF value converter that reports whether a bound integer equals the numberValue of the
 * ToolParameter given at construction, and maps a boolean back to that number.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using toolmanager.Parameter;

namespace toolmanager.Frontend
{
    public class StandardProgramNumberToBoolean : IValueConverter
    {
        private ToolParameter programNumber = null;

        public StandardProgramNumberToBoolean(ToolParameter programNumber)
        {
            this.programNumber = programNumber;
        }

        public StandardProgramNumberToBoolean()
        {
        }

        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (((int)value) == this.programNumber.numberValue)
            {
                return true;
            }
            return false;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // True gives back the stored number and false gives back 1. With numberValue 5, true
            // gives 5 and false gives 1.
            if ((bool)value == true)
            {
                return this.programNumber.numberValue;
            }
            return 1;
        }
    }
}
