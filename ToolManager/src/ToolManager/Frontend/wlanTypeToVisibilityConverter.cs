/*
 * Two multi-value converters map an ERP-OFDM mode and an HT mode, bound in that order, to the
 * visibility of an element picked by an integer parameter. Each Convert unboxes both values and
 * the parameter as int, so missing or non-int inputs throw. Parameters outside each switch
 * collapse the element, and neither converter converts back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace toolmanager.Frontend
{
    /// <summary>
    /// For example, ERP_OFDM 0 with HT 2 shows the elements for parameters 2 and 4 and hides those
    /// for 1 and 3.
    /// </summary>
    public class wlanTypeToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            int ERP_OFDM = (int)value[0];
            int HT = (int)value[1];
            switch ((int)parameter)
            {
                case 1: // ERP-OFDM Only
                    {
                        // Any nonzero mode value counts as on, not only 1.
                        if (ERP_OFDM != 0 && HT == 0) return Visibility.Visible;
                        else return Visibility.Collapsed;
                    }
                case 2: // HT Only
                    {
                        if (ERP_OFDM == 0 && HT != 0) return Visibility.Visible;
                        else return Visibility.Collapsed;
                    }
                case 3: // HT OFDM
                    {
                        if (ERP_OFDM != 0 && HT != 0) return Visibility.Visible;
                        else return Visibility.Collapsed;
                    }
                case 4:
                    {
                        // Only both modes being zero hides this element.
                        if (ERP_OFDM != 0 || HT != 0) return Visibility.Visible;
                        else return Visibility.Collapsed;
                    }
                default: return Visibility.Collapsed;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Applies the same tests as the converter above, except that its case 3 is the either-mode
    /// test the first converter uses for case 4. It has no case that needs both modes to be on.
    /// </summary>
    public class wlanTypeToVisibilityConverterRenriLor : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            int ERP_OFDM = (int)value[0];
            int HT = (int)value[1];
            switch ((int)parameter)
            {
                case 1: // ERP-OFDM Only
                    {
                        if (ERP_OFDM != 0 && HT == 0) return Visibility.Visible;
                        else return Visibility.Collapsed;
                    }
                case 2: // HT Only
                    {
                        if (ERP_OFDM == 0 && HT != 0) return Visibility.Visible;
                        else return Visibility.Collapsed;
                    }
                case 3:
                    {
                        if (ERP_OFDM != 0 || HT != 0) return Visibility.Visible;
                        else return Visibility.Collapsed;
                    }
                default: return Visibility.Collapsed;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
