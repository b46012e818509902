/*
 * Four WPF multi-value converters turn groups of bound values into one control value, and some
 * turn it back. Two map a mode flag plus a next-tool number (-2 or 0 to 5) onto a list index from
 * 0 to 6, and split the index back into that pair. One passes a string through, and one derives a
 * boolean from four integers. Each Convert casts its inputs directly, so the bound values must
 * already be boxed ints or strings, in the binding's order.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace toolmanager.Frontend.IXLELIN
{
    // IO next Step to ToolIndex
    public class NextStepIOValueToIndex : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int IOModeValue = (int)value[0];
            int nextTool = (int)value[1];

            // A mode value of 1 forces index 0. Otherwise next tool n maps to index n+1 (for
            // example, 3 gives 4), and -2 or any unlisted number gives 0.
            if (IOModeValue == 1)
                return 0;

            switch (nextTool)
            {
                case -2: return 0;
                case 0: return 1;
                case 1: return 2;
                case 2: return 3;
                case 3: return 4;
                case 4: return 5;
                case 5: return 6;
                default: return 0;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            int index = (int)value;
            // The converter parameter must be a boxed int, or this cast throws. Its sign only
            // decides the mode written back for index 0: 1 when it is negative, 0 otherwise.
            int convParam = (int)parameter;

            // Index i from 1 to 6 becomes mode 0 with next tool i-1 (for example, 4 gives {0, 3}).
            // Index 0, or any index outside 0 to 6, becomes next tool -2.
            if (convParam < 0)
                switch (index)
                {
                    case 0: return new object[] { 1, -2 };
                    case 1: return new object[] { 0, 0 };
                    case 2: return new object[] { 0, 1 };
                    case 3: return new object[] { 0, 2 };
                    case 4: return new object[] { 0, 3 };
                    case 5: return new object[] { 0, 4 };
                    case 6: return new object[] { 0, 5 };
                    default: return new object[] { 1, -2 };
                }
            else
                switch (index)
                {
                    case 0: return new object[] { 0, -2 };
                    case 1: return new object[] { 0, 0 };
                    case 2: return new object[] { 0, 1 };
                    case 3: return new object[] { 0, 2 };
                    case 4: return new object[] { 0, 3 };
                    case 5: return new object[] { 0, 4 };
                    case 6: return new object[] { 0, 5 };
                    default: return new object[] { 0, -2 };
                }
        }
    }

    // NextStep NIO to ToolIndex
    public class NextStepNIOValueToIndex : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int outValue = (int)value[0];
            int nextTool = (int)value[1];

            // This is the opposite sense to the IO converter: a first value of 0 forces index 0,
            // and any other value lets next tool n pick index n+1.
            if (outValue == 0)
                return 0;

            switch (nextTool)
            {
                case -2: return 0;
                case 0: return 1;
                case 1: return 2;
                case 2: return 3;
                case 3: return 4;
                case 4: return 5;
                case 5: return 6;
                default: return 0;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            int index = (int)value;


            // Index i from 1 to 6 writes {1, i-1}, so choosing any tool sets the first value to 1.
            // For example, {1, 2} converts to 3, and 3 converts back to {1, 2}.
            switch (index)
            {
                case 0: return new object[] { 0, -2 };
                case 1: return new object[] { 1, 0 };
                case 2: return new object[] { 1, 1 };
                case 3: return new object[] { 1, 2 };
                case 4: return new object[] { 1, 3 };
                case 5: return new object[] { 1, 4 };
                case 6: return new object[] { 1, 5 };
                default: return new object[] { 0, -2 };
            }
        }
    }

    public class MaxToLimitToIndex : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string torqueMax = (string)value[0];
            string torqueLimit = (string)value[1];

            // Only the first string is displayed.
            return torqueMax;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The edited value is written to both bound sources.
            return new object[] { value, value };
        }
    }

    public class ValuesToUnscrewMode : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int confirmInput = (int)value[0];
            int btnShowAdvanced = (int)value[1];
            int torqueLimit = (int)value[2];
            int torqueAngleWindowInt = (int)value[3];

            // The result is true only when both flags equal 1 and the fourth value is strictly
            // greater than the third. For example, 50 against 50 gives false.
            if (confirmInput == 1 && btnShowAdvanced == 1 && torqueAngleWindowInt > torqueLimit)
                return true;

            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // This converter is one-way only; a two-way binding would throw here.
            throw new NotSupportedException();
        }
    }
}
