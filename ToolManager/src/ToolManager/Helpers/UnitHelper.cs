/*
 * Turns internally stored values into display text and supplies the unit tables behind that text.
 * FormatDisplayValue reads the interface unit, digit count and trailing-zero setting from the
 * DialogBindingContext. It then converts the value from the unit GetInternalUnit names, using
 * UnitConverter, formats it with FormatNumber and appends the symbol from FormatUnit.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Interop;
using ToolManager.Model;
using ToolManager.Model.Enums;
using ToolManager.ViewModel;

namespace ToolManager.Helpers
{
    public static class UnitHelper
    {
        /// <summary>
        /// The symbol follows the number with no space: 12.7 stored as millimeters, shown in inches
        /// with 3 digits and trailing zeroes, gives 0.5 and then "0.50in".
        /// </summary>
        public static string FormatDisplayValue(EMeasurement measurement, double dbl, DialogBindingContext context)
        {
            var unit = context.GetInterfaceUnit(measurement);
            var pattern = FormatUnit(unit);
            var precision = context.NumberOfDigits(unit);
            var trailingZeroes = context.TrailingZero(unit);

            return FormatNumber(UnitConverter.Convert(dbl, GetInternalUnit(measurement), context.GetInterfaceUnit(measurement)), precision, trailingZeroes) + pattern;
        }

        public static string FormatNumber(double value, int decimalCount, bool hasTrailingZeroes)
        {
            string scientificForm;

            // Zero and values of magnitude at least 0.01 use the invariant ToString; smaller ones
            // use the "#.##E+0" pattern, so 0.00123 becomes "1.23E-3".
            if (Math.Abs(value) >= 0.01 || value == 0)
                scientificForm = value.ToString(CultureInfo.InvariantCulture);
            else
                scientificForm = string.Format(CultureInfo.InvariantCulture, "{0:#.##E+0}", value);
            
            var numberParts = new[] { "", "", "" };
            var group = 0;
            // Splits the text into an integer part, a fractional part beginning with '.', and an
            // exponent part beginning with 'E'; a minus sign stays in the integer part.
            foreach (var character in scientificForm)
            {
                if (character == '.')
                    group = 1;
                else if (character == 'E')
                    group = 2;
                numberParts[group] += character;
            }

            // decimalCount counts the '.' itself, and extra digits are cut rather than rounded:
            // ".14159" with 3 becomes ".14", giving "3.14".
            if (numberParts[1].Count() > decimalCount)
                numberParts[1] = numberParts[1].Substring(0, decimalCount);

            // With trailing zeroes, a missing fraction is started with '.' and padded to
            // decimalCount characters: 2 with 3 becomes "2.00".
            if (hasTrailingZeroes)
                if (numberParts[1].Count() < decimalCount)
                {
                    if (numberParts[1].Length == 0)
                        numberParts[1] = ".";
                    numberParts[1] = numberParts[1].PadRight(decimalCount, '0');
                }

            return numberParts[0] + numberParts[1] + numberParts[2];
        }

        public static double ToDeg(double radians)
        {
            return radians / (Math.PI / 180.0);
        }

        public static double ToRad(double degrees)
        {
            return (Math.PI / 180.0) * degrees;
        }

        /// <summary>
        /// Gives the unit each measurement kind is stored in; None shares Count with the Count
        /// kind, and unlisted kinds throw NotImplementedException.
        /// </summary>
        public static EUnit GetInternalUnit(this EMeasurement measurement)
        {
            switch (measurement)
            {
                case EMeasurement.Length:
                    return EUnit.Millimeters;
                case EMeasurement.Time:
                    return EUnit.Seconds;
                case EMeasurement.Angle:
                    return EUnit.Degrees;
                case EMeasurement.None:
                case EMeasurement.Count:
                    return EUnit.Count;
                case EMeasurement.RevolutionsPerMinute:
                    return EUnit.RevolutionsPerMinute;
                case EMeasurement.CuttingSpeed:
                    return EUnit.MetersPerMinute;
                case EMeasurement.Feedrate:
                    return EUnit.MillimetersPerMinute;
                case EMeasurement.FeedPerTooth:
                    return EUnit.MillimetersPerMinutePerTooth;
                case EMeasurement.FeedPerRevolution:
                    return EUnit.MillimetersPerMinutePerRevolution;
                case EMeasurement.ThreadPitch:
                    return EUnit.MillimetersPerThread;
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Gives the display symbol for each unit; Count has an empty symbol, so counts show as a
        /// bare number, and unlisted units throw NotImplementedException.
        /// </summary>
        public static string FormatUnit(this EUnit unit)
        {
            switch (unit)
            {
                case EUnit.Inches:
                    return "in";
                case EUnit.Feet:
                    return "ft";
                case EUnit.Meters:
                    return "m";
                case EUnit.Centimeters:
                    return "cm";
                case EUnit.Millimeters:
                    return "mm";
                case EUnit.Degrees:
                    return "°";
                case EUnit.Count:
                    return "";
                case EUnit.MetersPerMinute:
                    return "m/min";
                case EUnit.MillimetersPerMinute:
                    return "mm/min";
                case EUnit.FeetPerMinute:
                    return "ft/min";
                case EUnit.InchesPerMinute:
                    return "in/min";
                case EUnit.MillimetersPerMinutePerRevolution:
                    return "mm/rev";
                case EUnit.MillimetersPerMinutePerTooth:
                    return "mm/t";
                case EUnit.MillimetersPerThread:
                    return "mm/rev";
                case EUnit.ThreadsPerInch:
                    return "tpi";
                case EUnit.InchesPerMinutePerRevolution:
                    return "in/rev";
                case EUnit.InchesPerMinutePerTooth:
                    return "in/t";
                case EUnit.RevolutionsPerMinute:
                    return "rpm";
                case EUnit.Seconds:
                    return "s";
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
