/*
 * Multi-value converter that returns true for every input and converts back to the pair 0, 0,
 * keeping the second bound value as a FrameworkElement between calls.
 */
using System;
using System.Windows.Data;
using System.Windows.Controls;
using System.Windows;

namespace toolmanager.Frontend.RENRILOR
{
    public class ElementNumberToChecked : IMultiValueConverter
    {
        FrameworkElement element;
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            element = (FrameworkElement)value[1];
            string name = ((CheckBox)element).Content.ToString();
            return true;
        }

        /// <summary>
        /// Convert must run first, because element is only assigned there and is cast to CheckBox
        /// here.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            string name = ((CheckBox)element).Content.ToString();
            return new object[] { 0, 0 };
        }
    }
}
