/*
 * WPF value converters that turn integer tool and barcode parameters into visibility, enable
 * flags, selection indexes and horizontal offsets for the UI, and most of them turn those values
 * back again. The two offset converters multiply an integer position by 9.6 to get a double and
 * divide by 9.6 with rounding on the way back. Their ConvertBack methods read a
 * List<ToolParameter> passed as the converter parameter, clamp the result and can also write to
 * those ToolParameter objects, so a conversion can change the parameters it reads.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using System.Diagnostics;
using toolmanager.Parameter;

namespace toolmanager.Frontend.CustomControls
{
    /// <summary>
    /// Reads values[0] as pn and values[1] as number, and the converter parameter must be a boxed
    /// bool or the cast throws. With parameter false: pn 0 and number 5 gives Visible, pn 1500
    /// gives Hidden, and pn 1000 or pn 5 gives Collapsed.
    /// </summary>
    public class ProgramNumberToVisibility2 : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int pn = (int)value[0];
            int number = (int)value[1];
            // In this branch the result is only Collapsed or Visible, for example pn 5 with number
            // 3 gives Visible and pn 1000 gives Collapsed.
            if ((bool)parameter) //Invalid cases
                return ((pn == 0 || pn >= 1000 || number == -2) ? Visibility.Collapsed : Visibility.Visible);

            //Valid Cases
            if ((pn == 0) && (number != -2))
                return Visibility.Visible;

            // Hidden keeps the element's layout space, while Collapsed removes it.
            if (pn > 1000)
                return Visibility.Hidden;

            return Visibility.Collapsed;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            new Threads.ThreadingHelper("Barcode:ProgramNumberToVisibility").addLog("NotImplementedException ausgelöst");
            throw new NotImplementedException();
        }
    }


    /// <summary>
    /// Only exactly 1 gives true, so 0, 2 and -1 all disable.
    /// </summary>
    public class valueToEnable : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (int)value == 1 ? true : false; 
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            new Threads.ThreadingHelper("Barcode:valueToEnable").addLog("NotImplementedException ausgelöst");
            throw new NotImplementedException();
        }
    }


    /// <summary>
    /// Any non-zero value gives true, negative ones included.
    /// </summary>
    public class valueToEnableScann : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return (int)value == 0 ? false : true;
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            new Threads.ThreadingHelper("Barcode:valueToEnableScann").addLog("NotImplementedException ausgelöst");
            throw new NotImplementedException();
        }
    }


    /// <summary>
    /// Convert reads only values[0] and lowers values above 1000 by 900, so 1005 becomes 105.
    /// ConvertBack raises values of 100 or more by 900, so 105 becomes 1005 again, and the
    /// parameter must be a ToolParameter that supplies the second value.
    /// </summary>
    public class pogramIndexToAction:IMultiValueConverter
    {
        
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int tmp = (int)value[0];
            if (tmp > 1000)
                return tmp - 1000 + 100;
            return tmp;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            int val = (int)value;
            int numberValue = ((ToolParameter)parameter).numberValue;
            if (val == 0)
            {
                // A zero selection keeps a second value of -1 as -1 and turns every other number
                // into 0.
                return new object[2] { val, numberValue == -1 ? -1 : 0 };
            }
            // For a non-zero selection a number of 0 or below becomes 1, so val 7 with numberValue
            // -1 gives {7, 1}.
            if (numberValue <= 0)
                numberValue = 1;
            if (val < 100)
            {
                return new object[2] { val, numberValue };
            }
            return new object[2]{val + 1000 - 100, numberValue};
        }
    }
    /// <summary>
    /// Convert maps -1, -2 and -3 to 1, 2 and 3, and every other value to 0. ConvertBack maps 1 to
    /// 3 back to the negative codes.
    /// </summary>
    public class ScrewsTonoticeIdCheckedNew : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch ((int)value)
            {
                case -1:
                    return 1;
                    
                case -2:
                    return 2;
                case -3:
                    return 3;
                default:
                    return 0;
            }
        }
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            switch ((int)value)
            {
                case 1:
                    return -1;
                    
                case 2:
                    return -2;
                case 3:
                    return -3;
                default:
                    // Any other choice takes the parameter's stored number, floored at 0:
                    // numberValue -2 gives 0, numberValue 12 gives 12. The parameter must be a
                    // ToolNumberParameter here.
                    return (((ToolNumberParameter)parameter).numberValue) < 0 ? 0 : ((ToolNumberParameter)parameter).numberValue;
                    
            }

        }

    }

    /// <summary>
    /// Convert passes values[0] through as the text. ConvertBack pairs the text with its length, so
    /// "AB12" gives {"AB12", 4}.
    /// </summary>
    public class BarcodeParamsToTextEnhanced : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            string code = (string)value[0];
            int length = (int)value[1];
            return code;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            string converted = (string)value;
            return new object[2] { converted, converted.Length };
        }
    }

    /// <summary>
    /// The parameter, when given, is a List&lt;ToolParameter&gt; whose first entry is the start
    /// position and whose optional second entry is the length.
    /// </summary>
    public class PosToMousePosEnhanced : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter != null)
            {
                ToolParameter startParam = (((List<ToolParameter>)parameter)[0]);
                // With start 2 and value 3 the offset is (2 + 3) * 9.6 = 48.0.
                return (startParam.numberValue + (int)value) * 9.6; // parameter posStart.numberValue
            }
            return ((int)value) * 9.6 + 1;


        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter != null)
            {
                List<ToolParameter> list = (List<ToolParameter>)parameter;
                ToolParameter startParam = list[0];
                int maxLength = 64;
                try //falls posEnd nicht existiert (muss nichtmal ein Bug sein, liegt an initialisierunsreihenfolge)
                {
                    maxLength = list[1].numberValue - 1; //da POS zwischen 0 und (LEN-1) sein kann
                }
                catch { }

                // The incoming value must be a boxed double. The offset is rounded back to a
                // position and made relative to the start, so 48.0 with start 2 gives 5 - 2 = 3.
                int newPos = (int)Math.Round(((double)value) / 9.6);
                newPos -= startParam.numberValue;

                //wenn newPos zu groß, dann "nach links schieben"
                if (newPos + startParam.numberValue > maxLength)
                {
                    // Keeps start plus position at or below maxLength: with maxLength 63, start 60
                    // and position 10, the position becomes 3.
                    newPos = maxLength - startParam.numberValue;
                }


                if (newPos < 0)
                {
                    newPos = 0;
                }

                //assure sensible values
                if (startParam.name == "CODE_DISP_START_POS" && newPos > 9)
                {
                    // For this start parameter, any position beyond 9 is moved into the start
                    // itself, which is written to the shared parameter: start 2 and position 12
                    // make start 5 and return 9.
                    startParam.numberValue += newPos - 9;
                    newPos -= newPos - 9;
                }



                return newPos;
            }
            // Without a parameter there is no clamping, and 49.0 gives Round(5.104) = 5.
            return (int)Math.Round(((double)value) / 9.6);
               
        }
    }

    /// <summary>
    /// ConvertBack moves the start while keeping the end fixed, with newLen = len + startPos -
    /// newPosition. For example, start 10, length 5 and 115.2 pixels give position 12 and length 3.
    /// </summary>
    public class StartPosToMousePos : IMultiValueConverter
    {

        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int x =(int)value[0];
            return x * 9.6;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            List<ToolParameter> list = (List<ToolParameter>)parameter;
            int startPos = list[0].numberValue;
            int len = list[1].numberValue;
            int expLen = 0;
            try
            {
                expLen = list[2].numberValue + list[3].numberValue;
            }
            catch
            {
                // With fewer than four list entries expLen is -1, so the check below only rejects
                // positions below 0.
                expLen = -1;
            }
            int newPosition = (int)Math.Round(((double)value) / 9.6);
            int newLen = len + startPos - newPosition;
            Trace.WriteLine("newPosition: " + newPosition.ToString() + "   newLen:  "+newLen.ToString()+"   value:  "+((value != null) ? value.ToString() : null));
            // A new position must be at least one past list[2] + list[3]. If that sum is 4,
            // position 4 keeps the old start and length, and position 5 is accepted.
            if (newPosition - expLen < 1)
                return new object[2] { startPos, len };

            //wenn newLen zu groß, oder neue Position > gültige Maxima --> setze auf Maximum
            if (startPos == 65) //Barcode inaktiv!!
            {
                // Both writes below go to the shared length parameter before the fixed pair {64,
                // 0} is returned.
                list[1].numberValue = 0;
                list[1].numberValue = 0 + 1; //ensures changed event will be fired!
                return new object[2] { 64, 0 };
            }

            if(list[1].name == "CODE_DISP_LEN" && newLen > 9)
            {
                
                // The returned length is capped at 9, and the length parameter itself is written
                // through 0 to 8.
                newLen = 9;
                list[1].numberValue = 0; //ensures changed event will be fired!
                list[1].numberValue = 8; //ensures changed event will be fired!
            }
           

            

            // If the position or the length comes out negative, the current start and length are
            // kept.
            if (newPosition >= 0 && newLen >= 0)
                return new object[2] { newPosition, newLen };
            return new object[2] { startPos, len };
            
        }
    }
}
