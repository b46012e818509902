/*
 * Registers the Chart control's dependency properties and defines WPF value converters used in its
 * bindings. Apart from chartMode's default and the separate label callback, every chart flag
 * routes changes through the shared chartModeChangedCallback, so flipping any one trace flag
 * re-runs the same handler. The converters turn raw integer settings into small index values and,
 * for most of them, back again: multi-value converters read their inputs by position, so the
 * binding's order of sources matters. One converter builds a result label from text resources
 * found through App.mainWindow. CultureAwareBinding makes converters receive the user's current
 * culture.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Printing;
using System.Globalization;
using toolmanager;




 
namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for Chart.xaml
    /// </summary>
    public partial class Chart : UserControl
    {
        #region "Dependency Properties"
        /// <summary>
        /// Bound text shows "???" until a label is assigned.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty =
            DependencyProperty.Register("pageLabel", 
            typeof(string), typeof(Chart), new UIPropertyMetadata("???"));

        /// <summary>
        /// chartMode starts at 1; any change calls chartModeChangedCallback, the same handler used
        /// by every flag below except showLables.
        /// </summary>
        public static readonly DependencyProperty chartModeProperty =
            DependencyProperty.Register("chartMode", typeof(int), typeof(Chart),
            new PropertyMetadata(1, new PropertyChangedCallback(chartModeChangedCallback)));
        /// <summary>
        /// The bool flags get no explicit default, so WPF gives them the type default, false; each
        /// change calls chartModeChangedCallback.
        /// </summary>
        public static readonly DependencyProperty torqueOnProperty =
            DependencyProperty.Register("torqueOn", typeof(bool), typeof(Chart),
            new PropertyMetadata(new PropertyChangedCallback(chartModeChangedCallback)));
        /// <summary>
        /// Registered under the name "torqueOn2", which bindings must use, not the field name.
        /// </summary>
        public static readonly DependencyProperty torqueOnProperty2 =
            DependencyProperty.Register("torqueOn2", typeof(bool), typeof(Chart),
            new PropertyMetadata(new PropertyChangedCallback(chartModeChangedCallback)));
        public static readonly DependencyProperty angleOnProperty =
            DependencyProperty.Register("angleOn", typeof(bool), typeof(Chart),
            new PropertyMetadata(new PropertyChangedCallback(chartModeChangedCallback)));
        public static readonly DependencyProperty angleOnProperty2 =
            DependencyProperty.Register("angleOn2", typeof(bool), typeof(Chart),
            new PropertyMetadata(new PropertyChangedCallback(chartModeChangedCallback)));
        public static readonly DependencyProperty speedOnProperty =
            DependencyProperty.Register("speedOn", typeof(bool), typeof(Chart),
            new PropertyMetadata(new PropertyChangedCallback(chartModeChangedCallback)));
        public static readonly DependencyProperty currentOnProperty =
            DependencyProperty.Register("currentOn", typeof(bool), typeof(Chart),
            new PropertyMetadata(new PropertyChangedCallback(chartModeChangedCallback)));
        public static readonly DependencyProperty currentOnProperty2 =
            DependencyProperty.Register("currentOn2", typeof(bool), typeof(Chart),
            new PropertyMetadata(new PropertyChangedCallback(chartModeChangedCallback)));
        public static readonly DependencyProperty voltageOnProperty =
            DependencyProperty.Register("voltageOn", typeof(bool), typeof(Chart),
            new PropertyMetadata(new PropertyChangedCallback(chartModeChangedCallback)));

        /// <summary>
        /// Same handler as the other flags; the name is used as registered.
        /// </summary>
        public static readonly DependencyProperty MDIOnProperty =
            DependencyProperty.Register("MDIOn", typeof(bool), typeof(Chart), 
            new PropertyMetadata(new PropertyChangedCallback(chartModeChangedCallback)));

        public static readonly DependencyProperty superPosOnProperty =
            DependencyProperty.Register("superPosOn", typeof(bool), typeof(Chart),
            new PropertyMetadata(new PropertyChangedCallback(chartModeChangedCallback)));
        /// <summary>
        /// Registered with the spelling "showLables", which bindings must match; it uses
        /// showLabelsChangedCallback instead of the chart mode handler.
        /// </summary>
        public static readonly DependencyProperty showLablesProperty =
            DependencyProperty.Register("showLables", typeof(bool), typeof(Chart),
            new PropertyMetadata(new PropertyChangedCallback(showLabelsChangedCallback)));
        #endregion




    }

    /// <summary>
    /// Builds one label from positional int values: [0] number, [1] program, [2] status, then one
    /// or two counts. With five values and status 0, (12, 3, 0, 5, 8) becomes "12 Prg:03(5/8) "
    /// followed by the OK_Text resource.
    /// </summary>
    public class screwNumberAndProgramConverter : IMultiValueConverter
    {
        public object Convert(object[] value,Type targetType, 
            object parameter, CultureInfo culture)
        {

            // Exactly five values select the "(a/b)" form; any other count falls to the
            // single-count form below.
            if (value.Length == 5)
            {
                // Status 0 appends OK_Text and status 1 appends NOK_Text; any other status gives
                // only the number plus " n/a" and ignores the rest. Each value must be a boxed int
                // or the cast throws.
                switch ((int)value[2])
                {
                    case 0:
                        // The "00" format pads the program number to two digits, so 3 prints as
                        // "03".
                        return (int)value[0] + " Prg:" + String.Format("{0:00}", (int)value[1]) + "(" + (int)value[3] + 
                            "/" + (int)value[4] + ") " + 
                            (string)App.mainWindow.FindResource("OK_Text");
                    case 1:
                        return (int)value[0] + " Prg:" + String.Format("{0:00}", (int)value[1]) + "(" + (int)value[3] + 
                            "/" + (int)value[4] + ") " +
                            (string)App.mainWindow.FindResource("NOK_Text");
                    default:
                        return (int)value[0] + " n/a";

                }
            }
            else
            {
                // This branch reads value[3], so it needs at least four values unless the status
                // makes it return early.
                switch ((int)value[2])
                {
                    case 0:
                        return (int)value[0] + " Prg:" + String.Format("{0:00}", (int)value[1]) +
                            "(" + (int)value[3] + ") " +
                            (string)App.mainWindow.FindResource("OK_Text");
                    case 1:
                        return (int)value[0] + " Prg:" + String.Format("{0:00}", (int)value[1]) +
                            "(" + (int)value[3] + ") " +
                            (string)App.mainWindow.FindResource("NOK_Text");
                    default:
                        return (int)value[0] + " n/a";

                }
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            // One-way only; a two-way binding through this converter throws on write-back.
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Without this, a binding's converter culture comes from the target element's language rather
    /// than the user's regional settings.
    /// </summary>
    public class CultureAwareBinding : Binding
    {
        public CultureAwareBinding()
        {
            this.ConverterCulture = CultureInfo.CurrentCulture;
        }

        public CultureAwareBinding(string path) : base(path)
        {
            this.ConverterCulture = CultureInfo.CurrentCulture;
        }
    }

    /// <summary>
    /// Counts how many inputs equal 1 and returns the count as text: (1, 0, 1, 2) gives "2". Each
    /// input must be a boxed int.
    /// </summary>
    public class ProgRecordToCount : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType,
            object parameter, CultureInfo culture)
        {
            byte currentValue = 0;
            for(byte i=0;i<value.Length;i++)
            {
                if((int)(value[i])==1)
                {
                    currentValue += 1;
                }
            }

            return currentValue.ToString();

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Maps a mode in value[0] to an index; value[1] is read only when the mode is 2, where it
    /// picks one of several indices. Unknown combinations give -1.
    /// </summary>
    public class StopModeToIndex : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Trace: (2, 650) gives 4, and ConvertBack(4) returns {2, 650}, so the two directions
            // round-trip. Mode 1 gives 3 whatever value[1] holds.
            switch ((int)(value[0]))
            {
                case 1: return 3;
                case 2:
                    switch((int)value[1])
                    {
                        case 0: return 6;
                        case 500: return 5;
                        case 650: return 4;
                        case 790: return 2;
                        default: return -1;
                    }
                case 3: return 1;
                 case 4: return 0;
                case 6: return 7;
                case 7: return 8;
                default: return -1;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            object[] returnValue;

            // ConvertBack(3) yields {1, 1}, but Convert ignores the second value for mode 1, so
            // the round trip still holds. Any unknown index, including -1, falls back to {0, 0}.
            switch((int)value)
            {
                case 0:
                    returnValue = new object[] { 4, 0 };
                    break;
                case 1:
                    returnValue = new object[] { 3, 0 };
                    break;
                case 2:
                    returnValue = new object[] { 2, 790 };
                    break;
                case 3:
                    returnValue = new object[] { 1, 1 };
                    break;
                case 4:
                    returnValue = new object[] { 2, 650 };
                    break;
                case 5:
                    returnValue = new object[] { 2, 500 };
                    break;
                case 6:
                    returnValue = new object[] { 2, 0 };
                    break;
                case 7:
                    returnValue = new object[] { 6, 0 };
                    break;
                case 8:
                    returnValue = new object[] { 7, 0 };
                    break;
                default:
                    returnValue = new object[] { 0, 0 };
                    break;
            }
            return returnValue;
        }
    }

    /// <summary>
    /// Same mapping as StopModeToIndex except that mode 2 uses 780 instead of 790 for index 2, and
    /// there is no mode 7 or index 8, so those fall to -1 and {0, 0}.
    /// </summary>
    public class StopModeToIndexMaxon : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType,
            object parameter, CultureInfo culture)
        {
            switch ((int)(value[0]))
            {
                case 1: return 3;
                case 2:
                    switch ((int)value[1])
                    {
                        case 0: return 6;
                        case 500: return 5;
                        case 650: return 4;
                        case 780: return 2;
                        default: return -1;
                    }
                case 3: return 1;
                case 4: return 0;
                case 6: return 7;
                default: return -1;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            object[] returnValue;

            switch ((int)value)
            {
                case 0:
                    returnValue = new object[] { 4, 0 };
                    break;
                case 1:
                    returnValue = new object[] { 3, 0 };
                    break;
                case 2:
                    returnValue = new object[] { 2, 780 };
                    break;
                case 3:
                    returnValue = new object[] { 1, 1 };
                    break;
                case 4:
                    returnValue = new object[] { 2, 650 };
                    break;
                case 5:
                    returnValue = new object[] { 2, 500 };
                    break;
                case 6:
                    returnValue = new object[] { 2, 0 };
                    break;
                case 7:
                    returnValue = new object[] { 6, 0 };
                    break;
                default:
                    returnValue = new object[] { 0, 0 };
                    break;
            }
            return returnValue;
        }
    }

    /// <summary>
    /// Maps control mode 0 to index 0 and mode 2 to index 1; any other mode gives -1.
    /// </summary>
    public class ControlModeToIndex : IValueConverter
    {
        public object Convert(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            switch((int)value)
            {
                case 0: return 0;
                case 2: return 1;
                default: return -1;
            }
        }

        public object ConvertBack(object value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Inverse of Convert: index 1 goes back to mode 2, and index 0, -1 or anything else
            // goes to mode 0.
            switch ((int)value)
            {
                case 0:
                    return 0;
                case 1:
                    return 2;
                default:
                    return 0;
            }
        }
    }

    /// <summary>
    /// Reads three int flags: [0] gates everything, then [1] wins over [2].
    /// </summary>
    public class StartAbortToIndex : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // The else clauses bind to the inner if, so when value[0] is 1 the result is 2, 3 or
            // 1, and 0 is returned only when value[0] is not 1. (1, 1, 1) gives 2 because value[1]
            // is tested first.
            if ((int)value[0] == 1)
            if ((int)value[1] == 1)
                return 2;
            else if ((int)value[2] == 1)
                return 3;
            else return 1;
            return 0;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            object[] returnValue;

            // Indices 0 to 3 rebuild the flag triple that Convert maps to that index, so each
            // round-trips.
            switch ((int)value)
            {
                case 0:
                    returnValue = new object[] { 0, 0, 0 };
                    break;
                case 1:
                    returnValue = new object[] { 1, 0, 0 };
                    break;
                case 2:
                    returnValue = new object[] { 1, 1, 0 };
                    break;
                case 3:
                    returnValue = new object[] { 1, 0, 1 };
                    break;
                default:
                    returnValue = new object[] { 0, 0 };
                    break;

            }
            return returnValue;
        }
    }

    /// <summary>
    /// A nonzero value[1] gives 2 whatever value[0] is. Otherwise value[0] chooses 0 when it is
    /// zero and 1 for any other value.
    /// </summary>
    public class MSwitchToIndex : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType,
            object parameter, CultureInfo culture)
        {
            if ((int)value[1] == 0)
            {
                return ((int)value[0] == 0) ? 0 : 1;
            }
            else
            {
                return 2;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            object[] returnValue;

            // Index 2 rebuilds {0, 1}. Convert gives 2 for any nonzero second value, so a source
            // of (1, 1) comes back as (0, 1).
            switch ((int)value)
            {
                case 0:
                    returnValue = new object[] { 0, 0 };
                    break;
                case 1:
                    returnValue = new object[] { 1, 0 };
                    break;
                case 2:
                    returnValue = new object[] { 0, 1 };
                    break;
                default:
                    returnValue = new object[] {0, 0 };
                    break;

            }
            return returnValue;
        }
    }

    /// <summary>
    /// Turns int inputs into a bool array of a size fixed at construction, with 1 as true. Inputs
    /// beyond count cannot be stored, and slots beyond value.Length stay false.
    /// </summary>
    public class Int32ArrayToBooleanArray : IMultiValueConverter
    {
        private int count;

        public Int32ArrayToBooleanArray(int count)
        {
            this.count = count;
        }

        public object Convert(object[] value, Type targetType,
            object parameter, CultureInfo culture)
        {
            // Sized by count, not by value.Length, so the array always has count slots.
            bool[] returnValue = new bool[count];
            for (byte i = 0; i < value.Length; i++)
            {
                // Only an exact 1 is true; 0, 2 or -1 all become false.
                returnValue[i] = ((int)(value[i])==1)?true:false;
            }
            return returnValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            object[] returnValue = new object[count];
            // The incoming value must be a bool array with at least count entries; each true
            // becomes 1 and each false 0.
            bool[] boolValue = (bool[])value;
            for(byte i=0;i<count;i++)
            {
                returnValue[i] = (boolValue[i] == true)?1:0;
            }
            return returnValue;
        }
    }
}
