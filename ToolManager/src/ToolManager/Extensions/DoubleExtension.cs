using System;
using ToolManager.Helpers;
using ToolManager.Model.Enums;

namespace ToolManager.Extensions
{
    /// <summary>
    /// Angle, rounding and unit helpers on numbers, used by the profiles and the validation.
    /// </summary>
    public static class DoubleExtension
    {
        /// <summary>Degrees to radians.</summary>
        public static double ToRad(this double degrees) => degrees * Math.PI / 180.0;

        /// <summary>Radians to degrees.</summary>
        public static double ToDeg(this double radians) => radians * 180.0 / Math.PI;

        public static double ToRad(this int degrees) => ((double)degrees).ToRad();

        public static double Round(this double value, int digits) => Math.Round(value, digits);

        public static bool IsFinite(this double value) => !double.IsNaN(value) && !double.IsInfinity(value);

        /// <summary>Converts a value between two units (see <see cref="UnitConverter"/>).</summary>
        public static double Convert(this double value, EUnit from, EUnit to) => UnitConverter.Convert(value, from, to);

        /// <summary>The mathematical modulo: the result has the sign of the divisor (-90 mod 360 = 270).</summary>
        public static int Mod(this int value, int divisor) => ((value % divisor) + divisor) % divisor;

        /// <summary>Pairs each element with its position (0 for the first).</summary>
        public static System.Collections.Generic.IEnumerable<Tuple<T, int>> WithIndex<T>(this System.Collections.Generic.IEnumerable<T> source)
        {
            int index = 0;
            foreach (var item in source)
                yield return Tuple.Create(item, index++);
        }

        /// <summary>Passes the value into a function, so a call chain can go on.</summary>
        public static TOut Pipe<TIn, TOut>(this TIn value, Func<TIn, TOut> func) => func(value);
    }
}
