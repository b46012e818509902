/*
 * Four WPF multi-value converters turn bound source values into a value for a single target and,
 * for three of them, turn it back. The two step converters read an int flag in value[0] and a step
 * code in value[1]. They map these to a selection index from 0 to 6, where index 0 stands for code
 * -2 and index k stands for code k-1. The other two converters pass a string through or combine
 * four ints into a bool.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Xaml;
using System.Windows.Threading;
using System.Globalization;


namespace toolmanager.Frontend.RENRILOR
{
    public class NextStepIOValueToIndex : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A flag of 1 forces index 0 whatever the step code is. Every cast here needs boxed
            // ints, or it throws InvalidCastException.
            if ((int)value[0] == 1) { return 0;}
            // Codes 0 to 5 shift up by one, so {0, 3} gives 4. Code -2 and any code outside 0 to 5
            // fall to index 0.
            switch((int)value[1])
            {
                case -2:
					return 0;
				case 0:
					return 1;
				case 1:
					return 2;
				case 2:
					return 3;
				case 3:
					return 4;
				case 4:
					return 5;
				case 5:
					return 6;
				default:
					return 0;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            int intValue = (int)value;
            // The parameter must be a boxed int, because a plain string from XAML would fail this
            // cast. Its sign only chooses which flag is written back for index 0.
            if ((int)parameter < 0)
            {
                switch (intValue)
                {
                    case 0:
                        // With a negative parameter, index 0 sets the flag to 1, the value that
                        // makes Convert return 0.
                        return new object[] { 1, -2 };
                    case 1:
                        return new object[] { 0, 0 };
                    case 2:
                        return new object[] { 0, 1 };
                    case 3:
                        return new object[] { 0, 2 };
                    case 4:
                        return new object[] { 0, 3 };
                    case 5:
                        return new object[] { 0, 4 };
                    case 6:
                        return new object[] { 0, 5 };
                    default:
                        return new object[] { 1, -2 };
                }

            }
            else
            {
                switch (intValue)
                {
                    case 0:
                        // Index 1 to 6 gives flag 0 and code index-1 in both branches, so 4 gives
                        // {0, 3} and round-trips through Convert.
                        return new object[] { 0, -2 };
                    case 1:
                        return new object[] { 0, 0 };
                    case 2:
                        return new object[] { 0, 1 };
                    case 3:
                        return new object[] { 0, 2 };
                    case 4:
                        return new object[] { 0, 3 };
                    case 5:
                        return new object[] { 0, 4 };
                    case 6:
                        return new object[] { 0, 5 };
                    default:
                        return new object[] { 0, -2 };
                }
            }
        }
    }

    public class NextStepNIOValueToIndex : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This converter works the other way from the first one: flag 0 forces index 0, and
            // flag 1 lets the step code choose.
            if ((int)value[0] == 0) { return 0; }
            switch ((int)value[1])
            {
                case -2:
                    return 0;
                case 0:
                    return 1;
                case 1:
                    return 2;
                case 2:
                    return 3;
                case 3:
                    return 4;
                case 4:
                    return 5;
                case 5:
                    return 6;
                default:
                    return 0;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            int intValue = (int)value;
            // Nonzero indexes always write flag 1, for example 3 gives {1, 2}. Index 0 and any
            // unknown index clear the flag and write code -2.
            switch (intValue)
            {
                case 0:
                    return new object[] { 0, -2 };
                case 1:
                    return new object[] { 1, 0 };
                case 2:
                    return new object[] { 1, 1 };
                case 3:
                    return new object[] { 1, 2 };
                case 4:
                    return new object[] { 1, 3 };
                case 5:
                    return new object[] { 1, 4 };
                case 6:
                    return new object[] { 1, 5 };
                default:
                    return new object[] { 0, -2 };
            }
        }
    }

    public class MaxToLimitToIndex : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string maxRefToLimit = (string)value[0];
            string curLimitSelect = (string)value[1];
            // The result is only the first source string, and value[1] has no effect on it.
            return maxRefToLimit;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // The selected value is written back unchanged to both sources.
            return new object[] { value, value};
        }
    }

    public class ValuesToUnscrewMode : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int minEnabled = (int)value[0];
            int maxEnabled = (int)value[1];
            int nominalRes = (int)value[2];
            int finalRes = (int)value[3];
            // It returns true only when both enable flags equal 1 and value[3] is greater than
            // value[2]. For example, {1, 1, 10, 12} gives true, while {1, 0, 10, 12} or {1, 1, 12,
            // 12} give false.
            if (minEnabled == 1 && maxEnabled == 1 && finalRes > nominalRes) { return true; }
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any binding that uses this converter must not push values back, because ConvertBack
            // always throws.
            throw new NotSupportedException();
        }
    }

}
