/*
 * Converts bound values into display values for the WPF frontend. It turns a thread state into a
 * brush, a screw number and step progress into one label, two doubles into their sum, an integer
 * status into OK or NOK text, and a zero-based index into a one-based one. It also turns reason
 * bit masks into comma-separated lists of resource texts. Every text comes from
 * App.mainWindow.FindResource, so the main window must exist and hold the keys before any
 * converter runs. The switch-off converter and the second NIO converter take a bool[] parameter:
 * reversedJob first, clsorrib second. These flags choose between alternative keys for the same
 * bit, and every ConvertBack throws.
 */
using System;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using System.Globalization;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Turns a Threads.THREAD_STATE into a brush so that terminated threads show in red.
    /// </summary>
    public class threadStateToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed directly to THREAD_STATE, so a null or a boxed value of an
            // unrelated type, such as a string, throws instead of falling back to black. Only
            // TERMINATED gets red; every other state gets black.
            if ((toolmanager.Threads.THREAD_STATE)value == toolmanager.Threads.THREAD_STATE.TERMINATED)
            {
                return Brushes.Red;
            }
            else
            {
                return Brushes.Black;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Because this throws, a TwoWay or OneWayToSource binding that uses this converter
            // fails when the target pushes a value back. The same holds for every ConvertBack in
            // this file.
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Builds one label from two bound integers: the screw number and its step progress in percent.
    /// </summary>
    public class screwNumberAndProgressConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {


            // value[0] and value[1] must both be boxed ints, or the unboxing casts throw. Example:
            // 3 and 45 give "3  45%". 3 and 100 give "3  ", two trailing spaces and no percentage.
            // Any progress other than exactly 100, including values above it, is printed with a
            // percent sign.
            return (((int)value[0]).ToString() + "  " +                    //Schrauben schr Nummer ermitteln
                    (((int)value[1] == 100)
                    ? "" //Fortschritt 100  bedeutet schraube vollständig abgeschlossen
                    : (((int)value[1]).ToString() + "%")));                 //Schrittfortschritt


     

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Adds two bound doubles into one total.
    /// </summary>
    public class tTotalConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
          
            // Both values must be boxed doubles. A boxed int or float fails the unboxing cast even
            // though it is numeric. Example: 1.5 and 2.25 give 3.75. A NaN on either side makes
            // the total NaN.
            return (double)value[0] + (double)value[1];
            

        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Turns an integer status into the OK or NOK resource text.
    /// </summary>
    public class statusToTextConterver : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any non-zero status counts as OK, negative numbers included; only 0 yields the NOK
            // text. Example: -1 and 5 both show OK_Text, and 0 shows NOK_Text.
            if ((int)value != 0)
            {
                // FindResource throws when the key is in no reachable resource dictionary. The
                // string cast fails if the resource stored under the key is not a string.
                return (string)App.mainWindow.FindResource("OK_Text");      //beim Einstecken des Objekts in ein MultiValueConverter Objekt ist es wichtig, dass das Objekt auch IValueConverter implementiert
            }
            else
            {
                return (string)App.mainWindow.FindResource("NOK_Text");     //beim Einstecken des Objekts in ein MultiValueConverter Objekt ist es wichtig, dass das Objekt auch IValueConverter implementiert
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    /// <summary>
    /// Uses the same test as statusToTextConterver with the two texts swapped: non-zero shows
    /// NOK_Text and 0 shows OK_Text.
    /// </summary>
    public class statusToTextConterverInverted : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // As above, the value must be a boxed int; a null or another boxed type throws at the
            // cast before any text is looked up.
            if ((int)value != 0)
            {
                return (string)App.mainWindow.FindResource("NOK_Text");     //beim Einstecken des Objekts in ein MultiValueConverter Objekt ist es wichtig, dass das Objekt auch IValueConverter implementiert
            }
            else
            {
                return (string)App.mainWindow.FindResource("OK_Text");      //beim Einstecken des Objekts in ein MultiValueConverter Objekt ist es wichtig, dass das Objekt auch IValueConverter implementiert
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    /// <summary>
    /// Shows a zero-based integer as one-based: 0 becomes 1 and 4 becomes 5.
    /// </summary>
    public class Int32plusOneConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // In C#'s default unchecked context int.MaxValue wraps to int.MinValue. A boxed
            // non-int value throws at the unboxing cast.
            return (int)value+1;     
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    /// <summary>
    /// Turns a switch-off reason bit mask into a comma-separated list of resource texts, one entry
    /// for each recognised set bit.
    /// </summary>
    public class switchOffreasonBitsToText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Each SWITCHOFF_REASON member is used as a bit index and tested as 1 << index. The
            // output lists the texts in the order of the checks in this method. A value of 0
            // yields an empty string.
            int reason = (int)value;
            // Each block adds ", " only if res already holds text, so a single reason gets no
            // separator. With N_ERROR and CCW both set the result is the SwitchOffReason_0 text,
            // then ", ", then the SwitchOffReason_4 text.
            string res = "";

            // The parameter must be a bool[] with at least two entries. A null or shorter array
            // throws here, before any bit is examined.
            bool reversedJob = ((bool[])parameter)[0];
            // When clsorrib is true it takes precedence over reversedJob for the N_REACHED,
            // M_REACHED and OVERCURRENT bits. The other flag-dependent bits look at reversedJob
            // only.
            bool clsorrib = ((bool[])parameter)[1];

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.N_ERROR))) != 0)
            {
                res += (res != "" ? ", " : "");
                // A key is looked up only when its bit is set. A missing key therefore throws only
                // for masks that contain that bit, which can hide a missing resource until such a
                // mask arrives.
                res += (string)App.mainWindow.FindResource("SwitchOffReason_0");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.N_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                // With clsorrib set, this bit reuses the SwitchOffReason_5 key that
                // N_LOWER_LIMIT_REACHED also shows, so editing that resource changes both entries.
                if (clsorrib)
                {
                    res += (string)App.mainWindow.FindResource("SwitchOffReason_5");
                }
                else
                {
                    // Without clsorrib, reversedJob chooses the plain key and false chooses the
                    // IXLELIN variant. The same three-way choice recurs for M_REACHED and
                    // OVERCURRENT below.
                    if (reversedJob)
                        res += (string)App.mainWindow.FindResource("SwitchOffReason_1");
                    else
                        res += (string)App.mainWindow.FindResource("SwitchOffReason_IXLELIN_1");
                }
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.M_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                if (clsorrib)
                {
                    // Reuses the SwitchOffReason_6 key that is also shown for
                    // N_UPPER_LIMIT_REACHED.
                    res += (string)App.mainWindow.FindResource("SwitchOffReason_6");
                }
                else
                {
                    if (reversedJob)
                        res += (string)App.mainWindow.FindResource("SwitchOffReason_2");
                    else
                        res += (string)App.mainWindow.FindResource("SwitchOffReason_IXLELIN_2");
                }
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.OVERCURRENT))) != 0)
            {
                res += (res != "" ? ", " : "");
                if (clsorrib)
                {
                    // Under clsorrib, OVERCURRENT has a key of its own rather than sharing one
                    // with a limit bit.
                    res += (string)App.mainWindow.FindResource("SwitchOffReason_Current_3");
                }
                else
                {
                    if (reversedJob)
                        res += (string)App.mainWindow.FindResource("SwitchOffReason_3");
                    else
                        res += (string)App.mainWindow.FindResource("SwitchOffReason_IXLELIN_3");
                }
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.CCW))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_4");
            }

            // N_LOWER_LIMIT_REACHED through M_ANG_UPPER_LIMIT_REACHED use fixed keys 5 to 8 and
            // ignore both flags.
            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.N_LOWER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_5");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.N_UPPER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_6");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.M_ANG_LOWER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_7");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.M_ANG_UPPER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_8");
            }

            // M_UPPER_LIMIT_REACHED, M_LOWER_LIMIT_REACHED and M_MAX_DIFF_REACHED switch between
            // the plain key and the IXLELIN key on reversedJob alone; clsorrib plays no part.
            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.M_UPPER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += reversedJob
                       ? (string)App.mainWindow.FindResource("SwitchOffReason_9")
                       : (string)App.mainWindow.FindResource("SwitchOffReason_IXLELIN_9");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.M_LOWER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += reversedJob
                       ? (string)App.mainWindow.FindResource("SwitchOffReason_10")
                       : (string)App.mainWindow.FindResource("SwitchOffReason_IXLELIN_10");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.OVERCURRENT_3))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_11");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.CAL_FACT_DIFFERENT))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_12");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.PRESET_OVERTORQUE))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_13");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.PRESET_UNDERTORQUE))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_14");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.M_MAX_DIFF_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += reversedJob
                       ? (string)App.mainWindow.FindResource("SwitchOffReason_15")
                       : (string)App.mainWindow.FindResource("SwitchOffReason_IXLELIN_15");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.M_TOTAL_LOWER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_16");
            }

            // Here the non-reversed alternative is an RB key rather than an IXLELIN key. The A_
            // limit bits and AREA_TORQUE_UPPER_LIMIT_REACHED below follow the same pattern.
            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.M_TOTAL_UPPER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += reversedJob
                       ? (string)App.mainWindow.FindResource("SwitchOffReason_17")
                       : (string)App.mainWindow.FindResource("SwitchOffReason_RB_17");
            }
            // POWER_FAILED and the two angle-area bits map to fixed keys 18 to 20.
            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.POWER_FAILED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_18");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.PRESET_ANGLE_AREA_UNDEREXISTED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_19");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.PRESET_ANGLE_AREA_OVEREXISTED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_20");
            }

            // Key numbers jump from 20 to 27 here, while keys 21 to 26 appear further down for the
            // tool and error bits. Resource numbers therefore do not follow the order of the
            // checks.
            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.A_UPPER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (reversedJob
                       ? (string)App.mainWindow.FindResource("SwitchOffReason_27")
                       : (string)App.mainWindow.FindResource("SwitchOffReason_RB_27"));
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.A_LOWER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (reversedJob
                       ? (string)App.mainWindow.FindResource("SwitchOffReason_28")
                       : (string)App.mainWindow.FindResource("SwitchOffReason_RB_28"));
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.AREA_TORQUE_UPPER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (reversedJob
                       ? (string)App.mainWindow.FindResource("SwitchOffReason_29")
                       : (string)App.mainWindow.FindResource("SwitchOffReason_RB_29"));
            }

            // This is the only check in this converter that reads application state besides
            // resources, and App.ccurrentTool must be non-null or the toolType access throws.
            // OPTIBLIND with reversedJob shows SwitchOffReason_RB_29, and any other tool with
            // reversedJob shows SwitchOffReason_29a. Without reversedJob, both cases show
            // SwitchOffReason_RB_30.
            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.AREA_TORQUE_LOWER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += ( App.ccurrentTool.toolType == Parameter.TOOL_TYPE.OPTIBLIND ? (reversedJob
                       ? (string)App.mainWindow.FindResource("SwitchOffReason_RB_29")
                       : (string)App.mainWindow.FindResource("SwitchOffReason_RB_30") )
                       : (reversedJob 
                       ? (string)App.mainWindow.FindResource("SwitchOffReason_29a")
                       : (string)App.mainWindow.FindResource("SwitchOffReason_RB_30")));
            }

            // OVERHEATED_TOOL through TIGHTEN_ERROR each map to one fixed key, SwitchOffReason_21
            // to _26 in check order.
            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.OVERHEATED_TOOL))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_21");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.TOOL_ROTATE_METER_ERROR))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_22");
            }
            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.BATCH_COUNT_OVERFLOW))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_23");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.TIME_OUT_ERROR))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_24");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.PLAIN_FITTING_ERROR))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_25");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.SWITCHOFF_REASON.TIGHTEN_ERROR))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_26");
            }
            // Catches every bit outside ALL_MASK at once. Any number of such bits adds the
            // SwitchOffReason_RB_31 text a single time, so these bits are reported without being
            // named one by one.
            if ((reason & ~(int)(toolmanager.IOData.SWITCHOFF_REASON.ALL_MASK)) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("SwitchOffReason_RB_31");
            }

            // Returns the joined text, or an empty string when none of the checks matched.
            return res;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    /// <summary>
    /// Turns an NIO reason bit mask into text with no parameter, so no job flag or tool type
    /// affects which keys are chosen.
    /// </summary>
    public class NIOreasonBitsToText : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Uses the same bit-index convention and ", " joining as switchOffreasonBitsToText,
            // and the text again follows the order of the checks.
            int reason = (int)value;
            string res = "";

            // N_ERROR through M_LOWER_LIMIT_REACHED map one to one onto NioReason_0 to _10.
            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.N_ERROR))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_0");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.N_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_1");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.M_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_2");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.OVERCURRENT))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_3");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.CCW))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_4");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.N_LOWER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_5");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.N_UPPER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_6");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.M_ANG_LOWER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_7");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.M_ANG_UPPER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_8");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.M_UPPER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_9");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.M_LOWER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_10");
            }

            // OVERCURRENT_3 has no resource text in this converter. It is shown as the lower-case
            // hexadecimal value of its single bit with a 0x prefix, so a bit index of 11 would
            // read 0x800.
            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.OVERCURRENT_3))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += string.Format("0x{0:x}", 1 << (int)(toolmanager.IOData.NIO_REASON.OVERCURRENT_3));
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.CAL_FACT_DIFFERENT))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_12");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.PRESET_OVERTORQUE))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_13");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.PRESET_UNDERTORQUE))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_14");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.M_MAX_DIFF_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_15");
            }
            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.M_TOTAL_LOWER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_16");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.M_TOTAL_UPPER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_17");
            }
            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.POWER_FAILED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_18");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.PRESET_ANGLE_AREA_UNDEREXISTED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_19");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.PRESET_ANGLE_AREA_OVEREXISTED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_20");
            }

            // The two A_ limit bits use NioReason_21 and _22, so resource numbers here diverge
            // from the SwitchOffReason numbering for the same bits.
            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.A_UPPER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_21");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.A_LOWER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_22");
            }

            // Both AREA_TORQUE bits, and later TOOL_ROTATE_METER_ERROR, BATCH_COUNT_OVERFLOW,
            // TIME_OUT_ERROR and PLAIN_FITTING_ERROR, are likewise shown as raw hex values.
            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.AREA_TORQUE_UPPER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += string.Format("0x{0:x}", (1 << (int)(toolmanager.IOData.NIO_REASON.AREA_TORQUE_UPPER_LIMIT_REACHED)));
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.AREA_TORQUE_LOWER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += string.Format("0x{0:x}", (1 << (int)(toolmanager.IOData.NIO_REASON.AREA_TORQUE_LOWER_LIMIT_REACHED)));
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.OVERHEATED_TOOL))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_23");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.TOOL_ROTATE_METER_ERROR))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += string.Format("0x{0:x}", (1 << (int)(toolmanager.IOData.NIO_REASON.TOOL_ROTATE_METER_ERROR)));
            }
            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.BATCH_COUNT_OVERFLOW))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += string.Format("0x{0:x}", (1 << (int)(toolmanager.IOData.NIO_REASON.BATCH_COUNT_OVERFLOW)));
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.TIME_OUT_ERROR))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += string.Format("0x{0:x}", (1 << (int)(toolmanager.IOData.NIO_REASON.TIME_OUT_ERROR)));
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.PLAIN_FITTING_ERROR))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += string.Format("0x{0:x}", (1 << (int)(toolmanager.IOData.NIO_REASON.PLAIN_FITTING_ERROR)));
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.TIGHTEN_ERROR))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_24");
            }
            // Bits outside ALL_MASK add one fixed entry. int.MinValue formatted with x gives its
            // two's-complement text, 0x80000000, whichever stray bits were actually set.
            if ((reason & ~(int)(toolmanager.IOData.NIO_REASON.ALL_MASK)) != 0)
            {
                res += (res != "" ? ", " : "");
                res += string.Format("0x{0:x}", int.MinValue);
            }

            // An empty result means no checked bit was set.
            return res;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
    /// <summary>
    /// Builds the fullest NIO text from two bound values: the NIO reason mask and a second mask,
    /// privreason, whose low three bytes each form a separate group. The bool[] parameter chooses
    /// between key variants as in switchOffreasonBitsToText.
    /// </summary>
    public class NIOreasonBitsToText2 : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // value[0] must be a boxed int. value[1] is unboxed as int and then reinterpreted as
            // uint, so in the default unchecked context -1 becomes 0xFFFFFFFF with every group bit
            // set.
            int reason = (int)value[0];
            uint privreason = (uint)(int)value[1];

            // Parameter rules match switchOffreasonBitsToText: a bool[] of at least two entries,
            // reversedJob first and clsorrib second.
            bool reversedJob = ((bool[])parameter)[0];
            bool clsorrib = ((bool[])parameter)[1];

            string res = "";

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.N_ERROR))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_0");
            }

            // clsorrib maps N_REACHED and M_REACHED onto NioReason_5 and _6, the keys the N limit
            // bits also use. Without it, reversedJob chooses between the plain key and the IXLELIN
            // key.
            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.N_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                if (clsorrib)
                {
                    res += (string)App.mainWindow.FindResource("NioReason_5");
                }
                else
                {
                    if (reversedJob)
                        res += (string)App.mainWindow.FindResource("NioReason_1");
                    else
                        res += (string)App.mainWindow.FindResource("NioReason_IXLELIN_1");
                }
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.M_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                if (clsorrib)
                {
                    res += (string)App.mainWindow.FindResource("NioReason_6");
                }
                else
                {
                    if (reversedJob)
                        res += (string)App.mainWindow.FindResource("NioReason_2");
                    else
                        res += (string)App.mainWindow.FindResource("NioReason_IXLELIN_2");
                }
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.OVERCURRENT))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_3");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.CCW))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_4");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.N_LOWER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_5");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.N_UPPER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_6");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.M_ANG_LOWER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_7");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.M_ANG_UPPER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_8");
            }

            // M_UPPER_LIMIT_REACHED and M_LOWER_LIMIT_REACHED depend on reversedJob alone.
            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.M_UPPER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (reversedJob
                        ? (string)App.mainWindow.FindResource("NioReason_9")
                        : (string)App.mainWindow.FindResource("NioReason_IXLELIN_9"));
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.M_LOWER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (reversedJob
                        ? (string)App.mainWindow.FindResource("NioReason_10")
                        : (string)App.mainWindow.FindResource("NioReason_IXLELIN_10"));
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.OVERCURRENT_3))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += string.Format("0x{0:x}", 1 << (int)(toolmanager.IOData.NIO_REASON.OVERCURRENT_3));
            }

            // CAL_FACT_DIFFERENT follows the three-way rule. clsorrib gives NioReason_14a;
            // otherwise reversedJob gives NioReason_12 and false gives NioReason_IXLELIN_12.
            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.CAL_FACT_DIFFERENT))) != 0)
            {
                res += (res != "" ? ", " : "");
                if (clsorrib)
                {
                    res += (string)App.mainWindow.FindResource("NioReason_14a");
                }
                else
                {
                    if (reversedJob)
                        res += (string)App.mainWindow.FindResource("NioReason_12");
                    else
                        res += (string)App.mainWindow.FindResource("NioReason_IXLELIN_12");
                }
            }

            // With clsorrib set, PRESET_OVERTORQUE shows NioReason_14, the key PRESET_UNDERTORQUE
            // uses just below.
            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.PRESET_OVERTORQUE))) != 0)
            {
                res += (res != "" ? ", " : "");
                if (clsorrib)
                {
                    res += (string)App.mainWindow.FindResource("NioReason_14");
                }
                else
                {
                    if (reversedJob)
                        res += (string)App.mainWindow.FindResource("NioReason_13");
                    else
                        res += (string)App.mainWindow.FindResource("NioReason_IXLELIN_13");
                }
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.PRESET_UNDERTORQUE))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_14");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.M_MAX_DIFF_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_15");
            }
            // Unlike NIOreasonBitsToText, M_TOTAL_LOWER_LIMIT_REACHED here has an IXLELIN variant
            // when reversedJob is false.
            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.M_TOTAL_LOWER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += reversedJob
                       ? (string)App.mainWindow.FindResource("NioReason_16")
                       : (string)App.mainWindow.FindResource("NioReason_IXLELIN_16");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.M_TOTAL_UPPER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_17");
            }
            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.POWER_FAILED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_18");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.PRESET_ANGLE_AREA_UNDEREXISTED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_19");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.PRESET_ANGLE_AREA_OVEREXISTED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_20");
            }

            // A_UPPER_LIMIT_REACHED gains an IXLELIN variant here, while A_LOWER_LIMIT_REACHED
            // keeps its single key.
            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.A_UPPER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (reversedJob
                       ? (string)App.mainWindow.FindResource("NioReason_21")
                       : (string)App.mainWindow.FindResource("NioReason_IXLELIN_21"));
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.A_LOWER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_22");
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.AREA_TORQUE_UPPER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += string.Format("0x{0:x}", (1 << (int)(toolmanager.IOData.NIO_REASON.AREA_TORQUE_UPPER_LIMIT_REACHED)));
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.AREA_TORQUE_LOWER_LIMIT_REACHED))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += string.Format("0x{0:x}", (1 << (int)(toolmanager.IOData.NIO_REASON.AREA_TORQUE_LOWER_LIMIT_REACHED)));
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.OVERHEATED_TOOL))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_23");
            }

            // TOOL_ROTATE_METER_ERROR gets the NioReason_26 text here, where NIOreasonBitsToText
            // shows only its hex value.
            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.TOOL_ROTATE_METER_ERROR))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_26");
            }
            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.BATCH_COUNT_OVERFLOW))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += string.Format("0x{0:x}", (1 << (int)(toolmanager.IOData.NIO_REASON.BATCH_COUNT_OVERFLOW)));
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.TIME_OUT_ERROR))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += string.Format("0x{0:x}", (1 << (int)(toolmanager.IOData.NIO_REASON.TIME_OUT_ERROR)));
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.PLAIN_FITTING_ERROR))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += string.Format("0x{0:x}", (1 << (int)(toolmanager.IOData.NIO_REASON.PLAIN_FITTING_ERROR)));
            }

            if ((reason & (1 << (int)(toolmanager.IOData.NIO_REASON.TIGHTEN_ERROR))) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReason_24");
            }
            // Stray bits outside ALL_MASK show NioReason_31 when reversedJob is true and the fixed
            // 0x80000000 text otherwise.
            if ((reason & ~(int)(toolmanager.IOData.NIO_REASON.ALL_MASK)) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (reversedJob
                        ? (string)App.mainWindow.FindResource("NioReason_31")
                        : string.Format("0x{0:x}", int.MinValue));
            }
            // The low byte of privreason forms group 1. The header is written whenever any of its
            // eight bits is set, but only bits 0 to 4 add detail. A mask of 0x20 therefore leaves
            // only the NioReasonPRIV_15a header and " 1: " with nothing after it.
            if ((privreason & 0xff) != 0)
            {
                res += (res != "" ? ", " : "");
                // The header ends in a space, so the detail list follows directly with no leading
                // comma.
                res += (string)App.mainWindow.FindResource("NioReasonPRIV_15a") + " 1: ";
                // resT is joined separately, so its first entry gets no ", " even though res is
                // already non-empty.
                string resT = "";
                if ((privreason & (1 << 0)) != 0)
                {
                    resT += (resT != "" ? ", " : "");
                    resT += (string)App.mainWindow.FindResource("NioReasonPRIV_18");
                }

                // Bits 1 and 2 follow the three-way rule with clsorrib checked first. Bits 3 and 4
                // below look at reversedJob only and choose a TORQBEE key when it is true.
                if ((privreason & (1 << 1)) != 0)
                {
                    resT += (resT != "" ? ", " : "");
                    if (clsorrib)
                    {
                        resT += (string)App.mainWindow.FindResource("NioReasonPRIV_16a");
                    }
                    else
                    {
                        if (reversedJob)
                            resT += (string)App.mainWindow.FindResource("NioReason_TORQBEE_16");
                        else
                            resT += (string)App.mainWindow.FindResource("NioReasonPRIV_16");
                    }
                }

                if ((privreason & (1 << 2)) != 0)
                {
                    resT += (resT != "" ? ", " : "");
                    if (clsorrib)
                    {
                        resT += (string)App.mainWindow.FindResource("NioReasonPRIV_17a");
                    }
                    else
                    {
                        if (reversedJob)
                            resT += (string)App.mainWindow.FindResource("NioReason_TORQBEE_17");
                        else
                            resT += (string)App.mainWindow.FindResource("NioReasonPRIV_17");
                    }
                }

                if ((privreason & (1 << 3)) != 0)
                {
                    resT += (resT != "" ? ", " : "");
                    resT += reversedJob
                            ? (string)App.mainWindow.FindResource("NioReason_TORQBEE_19")
                            : (string)App.mainWindow.FindResource("NioReasonPRIV_19");
                }

                if ((privreason & (1 << 4)) != 0)
                {
                    resT += (resT != "" ? ", " : "");
                    resT += reversedJob
                            ? (string)App.mainWindow.FindResource("NioReason_TORQBEE_20")
                            : (string)App.mainWindow.FindResource("NioReasonPRIV_20");
                }
                // The group text is appended after all five bits are checked, so group 1 entries
                // always come before group 2.
                res += resT;
            }

            // The second byte is group 2 and repeats the group 1 checks shifted by eight: bit 8
            // mirrors bit 0 and bit 9 mirrors bit 1, up to bit 12. Example: 0x0102 gives header 1
            // with the bit-1 text, then ", ", then header 2 with the NioReasonPRIV_18 text.
            if ((privreason & 0xff00) != 0)
            {
                res += (res != "" ? ", " : "");
                res += (string)App.mainWindow.FindResource("NioReasonPRIV_15a") + " 2: ";
                string resT = "";
                if ((privreason & (1 << 8)) != 0)
                {
                    resT += (resT != "" ? ", " : "");
                    resT += (string)App.mainWindow.FindResource("NioReasonPRIV_18");
                }

                if ((privreason & (1 << 9)) != 0)
                {
                    resT += (resT != "" ? ", " : "");
                    if (clsorrib)
                    {
                        resT += (string)App.mainWindow.FindResource("NioReasonPRIV_16a");
                    }
                    else
                    {
                        if (reversedJob)
                            resT += (string)App.mainWindow.FindResource("NioReason_TORQBEE_16");
                        else
                            resT += (string)App.mainWindow.FindResource("NioReasonPRIV_16");
                    }
                }

                if ((privreason & (1 << 10)) != 0)
                {
                    resT += (resT != "" ? ", " : "");
                    if (clsorrib)
                    {
                        resT += (string)App.mainWindow.FindResource("NioReasonPRIV_17a");
                    }
                    else
                    {
                        if (reversedJob)
                            resT += (string)App.mainWindow.FindResource("NioReason_TORQBEE_17");
                        else
                            resT += (string)App.mainWindow.FindResource("NioReasonPRIV_17");
                    }
                }

                if ((privreason & (1 << 11)) != 0)
                {
                    resT += (resT != "" ? ", " : "");
                    resT += reversedJob
                            ? (string)App.mainWindow.FindResource("NioReason_TORQBEE_19")
                            : (string)App.mainWindow.FindResource("NioReasonPRIV_19");
                }

                if ((privreason & (1 << 12)) != 0)
                {
                    resT += (resT != "" ? ", " : "");
                    resT += reversedJob
                            ? (string)App.mainWindow.FindResource("NioReason_TORQBEE_20")
                            : (string)App.mainWindow.FindResource("NioReasonPRIV_20");
                }
                res += resT;
            }

            // The third byte is a group whose header and texts are fixed German strings rather
            // than resources, so swapping or editing the resource dictionaries does not change
            // them. Only bits 16 to 19 add detail, though any bit in the byte writes the header.
            if ((privreason & 0xff0000) != 0)
            {
                res += (res != "" ? ", " : "");
                // The header and the space are added in two steps, so the details follow with no
                // comma in the same way as the resource-based groups.
                res += "R-Winkel:";
                res += " ";

                string resT = "";
                if ((privreason & (1 << 16)) != 0)
                {
                    resT += (resT != "" ? ", " : "");
                    resT += "unvollständige Grafik für obere Grenze";
                }

                if ((privreason & (1 << 17)) != 0)
                {
                    resT += (resT != "" ? ", " : "");
                    resT += "unvollständige Grafik für untere Grenze";
                }

                if ((privreason & (1 << 18)) != 0)
                {
                    resT += (resT != "" ? ", " : "");
                    resT += "Grenze unterschritten";
                }

                if ((privreason & (1 << 19)) != 0)
                {
                    resT += (resT != "" ? ", " : "");
                    resT += "Grenze überschritten";
                }
                // As in the other groups, the detail list is joined separately and appended once,
                // after the header.
                res += resT;
            }
            // Bits 24 to 31 of privreason are tested by none of the checks and never appear in the
            // text.
            return res;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
