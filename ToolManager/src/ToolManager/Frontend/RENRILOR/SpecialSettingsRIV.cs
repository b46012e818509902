/*
 * Two WPF multi-value converters turn bound values into display text. ToolTypeIndexToText looks up
 * a localized label in the main window's resources by an integer code in the second binding value.
 * SensorNumberKombiToSSensorText1 strips a fixed ten-character prefix from a string in the first
 * binding value when the second value equals 1. Both converters read App.mainWindow, so they work
 * only after the main window exists and its resources are loaded. Neither converts back: each
 * ConvertBack throws NotSupportedException, so the bindings must run from source to target only.
 */
using System;
using System.Runtime.CompilerServices;
using System.Net.Mail;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Data;
using System.Windows.Controls.Primitives;
using System.Xml.Serialization;
using System.Windows.Xps.Serialization;

namespace toolmanager.Frontend.RENRILOR
{
    #region Converter
    /// <summary>
    /// Maps an integer code to a label string. The codes form three bands, 0–23, 30–47 and 60–77,
    /// and any other value yields an empty string.
    /// </summary>
    public class ToolTypeIndexToText : System.Windows.Data.IMultiValueConverter
    {
        /// <summary>
        /// Only value[1] is read, and value[0] and the parameter are ignored. The array must still
        /// hold at least two elements, or indexing value[1] throws IndexOutOfRangeException.
        /// </summary>
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The unboxing cast needs value[1] to be a boxed int. A long, a string or
            // DependencyProperty.UnsetValue, which can arrive while a binding is being set up,
            // throws InvalidCastException instead of reaching the default case.
            switch ((int)value[1])
            {
                // FindResource searches the window's resource tree and then the application
                // resources, and it throws if the key is missing. Every key here must therefore
                // exist in the loaded dictionaries, and the string cast also requires each
                // resource to be a string.
                case 0: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14a");
                case 1: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14b");
                case 2: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14c");
                case 3: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14d");
                case 4: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14e");
                case 5: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14f");
                case 6: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14g");
                case 7: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14h");
                case 8: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14j");
                case 9: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14i");
                case 10: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14k");
                case 11: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14l");
                case 12: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14m");
                case 13: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14n");
                case 14: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14o");
                case 15: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14p");
                case 16: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14r");
                case 17: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14s");
                case 18: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14t");
                case 19: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14u");
                case 20: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14v");
                case 21: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14w");
                case 22: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14x");
                case 23: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14y");
                // Codes 24 to 29 have no case and fall through to the default empty string, so
                // this band starts again at 30.
                case 30: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14aa");
                case 31: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14ab");
                case 32: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14ac");
                case 33: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14ad");
                case 34: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14ae");
                case 35: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14af");
                case 36: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14ag");
                case 37: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14ah");
                case 38: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14aj");
                case 39: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14ai");
                case 40: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14ak");
                case 41: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14al");
                case 42: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14am");
                case 43: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14an");
                case 44: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14ao");
                case 45: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14ap");
                case 46: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14ar");
                case 47: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14as");
                // Codes 48 to 59 likewise have no case and return an empty string.
                case 60: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14ba");
                case 61: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14bb");
                case 62: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14bc");
                case 63: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14bd");
                case 64: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14be");
                case 65: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14bf");
                case 66: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14bg");
                case 67: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14bh");
                case 68: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14bj");
                case 69: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14bi");
                case 70: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14bk");
                case 71: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14bl");
                case 72: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14bm");
                case 73: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14bn");
                case 74: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14bo");
                case 75: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14bp");
                case 76: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14br");
                case 77: return (string)App.mainWindow.FindResource("BasicSettings_Label__PRIV_14bs");
                // Unknown codes, including negatives and anything above 77, give an empty label
                // rather than an exception, so the bound text simply shows blank.
                default: return ""; 
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Returns the text that follows the fixed prefix of a sensor number string. It returns "N/A"
    /// when the entry is not flagged or the text is too short to hold the prefix.
    /// </summary>
    public class SensorNumberKombiToSSensorText1 : System.Windows.Data.IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // This cast runs outside the try block, so a non-string value[0] throws
            // InvalidCastException to the binding. A null passes the cast and is caught later,
            // during Substring.
            string kombiN = (string)value[0];

            // value[1] acts as a flag. Only exactly 1 enables the prefix removal, any other int
            // gives "N/A", and a non-int throws on the unboxing cast.
            if ((int)value[1] == 1)
            {
                // remove the KOMBI prefix = 10 chars
                try
                {
                    // Example: a 14-character string returns its last 4 characters. A string of
                    // exactly 10 characters returns an empty string, not "N/A".
                    kombiN = kombiN.Substring(10, kombiN.Length - 10);
                }
                catch (Exception)
                {
                    // Reached for strings shorter than 10 characters, through
                    // ArgumentOutOfRangeException, and for null, through NullReferenceException,
                    // so both display as N/A.
                    kombiN = "N/A";
                }
                return kombiN;
            }
            else
            {
                return "N/A";
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
    #endregion
}
