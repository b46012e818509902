/*
 * Two WPF binding converters translate step data for display. One shifts a zero-based step number
 * to the one-based number shown and back. The other maps NextStepEnum values to positions 0 to 6
 * and back. Both unbox the incoming value as int, so a null or non-int value throws instead of
 * converting.
 */
using System.Windows;
using System.Windows.Controls;
using System;
using System.Windows.Interop;

namespace toolmanager.Frontend.IXLELIN
{
    public partial class StepPage : UserControl
    {
        #region Converter
        /// <summary>
        /// Display is one-based: a stored step 0 shows as 1, and an entered 3 is stored back as 2.
        /// </summary>
        public class stepNumberTostepNumberConv : System.Windows.Data.IValueConverter
        {
            public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return (int)value + 1;
            }
            public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                return (int)value - 1;
            }
        }
        #endregion
    }

    public class NextStepNumberToIndex : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Each enum value gets its own position from 0 to 6, and ConvertBack uses the same
            // table in reverse, so Stop goes to 3 and 3 returns Stop.
            switch ((int)value)
            {
                case (int)NextStepEnum.Abort:
                    return 0;
                case (int)NextStepEnum.Ok:
                    return 1;
                case (int)NextStepEnum.Start:
                    return 2;
                case (int)NextStepEnum.Stop:
                    return 3;
                case (int)NextStepEnum.Clamped:
                    return 4;
                case (int)NextStepEnum.Nio:
                    return 5;
                case (int)NextStepEnum.Loop:
                    return 6;
                // Values outside these cases land on position 0, the same slot as Abort, so they
                // read back as Abort.
                default:
                    return 0;
            }
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch ((int)value)
            {
                case 0:
                    return (int)NextStepEnum.Abort;
                case 1:
                    return (int)NextStepEnum.Ok;
                case 2:
                    return (int)NextStepEnum.Start;
                case 3:
                    return (int)NextStepEnum.Stop;
                case 4:
                    return (int)NextStepEnum.Clamped;
                case 5:
                    return (int)NextStepEnum.Nio;
                case 6:
                    return (int)NextStepEnum.Loop;
                // Any index other than 0 to 6, such as -1, also yields Abort.
                default:
                    return (int)NextStepEnum.Abort;
            }
        }

    }
}
