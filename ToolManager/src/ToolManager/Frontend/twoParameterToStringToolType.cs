/*
 * Builds a displayed tool type string from a part number and a suffix in a multi-binding. Part
 * numbers whose first dash segment is A, P, S, X or N get an "AB" prefix when the next segment
 * starts with MCA, MTA or CTA, and a "TB-" prefix otherwise; all others pass through unchanged.
 */
using System.Windows.Data;
using System.Globalization;
using System;

namespace toolmanager.Frontend
{
    public class twoParameterToStringToolType : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string, or a first segment with no dash after it such as "A",
            // throws and yields "undefined".
            try
            {
                // The suffix "AK" is dropped and any other suffix is appended directly, so "P-XY"
                // and "3" give "P-XY3", which becomes "TB-P-XY3".
                string partNumber = (string)value[0] + (((string)value[1] != "AK") ? (string)value[1] : "");
                string[] termParts = partNumber.Split('-');
                string res;
                if (termParts[0] == "A" || termParts[0] == "P" || termParts[0] == "S" || termParts[0] == "X" || termParts[0] == "N")
                {
                    if (termParts[1].Length >= 3)
                    {
                        if ((termParts[1].Substring(0, 3) == "MCA") || (termParts[1].Substring(0, 3) == "MTA") || (termParts[1].Substring(0, 3) == "CTA"))
                        {
                            // No dash follows "AB", so "A-MCA12" becomes "ABA-MCA12".
                            res = "AB" + partNumber;
                        }
                        else res = "TB-" + partNumber;
                    }
                    else res = "TB-" + partNumber;
                }
                else res = partNumber;
                return res;
            }
            catch { return "undefined"; }
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }
}
