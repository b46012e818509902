/*
 * Maps a kind of measurement to the unit shown in the editor. It chooses metric or imperial units
 * by asking a caller-supplied delegate for the current unit system. The delegate is called on
 * every lookup, so a change of unit system takes effect on the next call without rebuilding the
 * context. Number formatting is fixed at five digits without trailing zeros, whatever the unit.
 */
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;

namespace ToolManager.Helpers
{
    public class ItemEditorContext : DialogBindingContext
    {
        /// <summary>
        /// Takes no arguments, so whatever state decides the unit system must be captured by the
        /// provider itself.
        /// </summary>
        public delegate EUnitSystem UnitSystemProvider();

        private readonly UnitSystemProvider method;

        /// <summary>
        /// The delegate is stored as given and only invoked by GetInterfaceUnit, so a null delegate
        /// fails there rather than here.
        /// </summary>
        public ItemEditorContext(UnitSystemProvider method)
        {
            this.method = method;
        }

        public EUnit GetInterfaceUnit(EMeasurement measure)
        {
            switch (method())
            {
                // The default label shares the Metric section, so any unit system value other than
                // Imperial yields metric units.
                default:
                case EUnitSystem.Metric: return Metric(measure);
                case EUnitSystem.Imperial: return Imperial(measure);
            }
        }

        /// <summary>
        /// Covers the same measurements as Metric. Only the length-based units differ: inches, feet
        /// per minute and threads per inch replace millimetres, metres per minute and millimetres
        /// per thread. Time, angle, count and RPM are shared.
        /// </summary>
        private EUnit Imperial(EMeasurement measure)
        {
            switch (measure)
            {
                case EMeasurement.Length: return EUnit.Inches;
                case EMeasurement.Time: return EUnit.Seconds;
                case EMeasurement.Angle: return EUnit.Degrees;
                // None is treated as a plain count.
                case EMeasurement.None:
                case EMeasurement.Count: return EUnit.Count;
                case EMeasurement.RevolutionsPerMinute: return EUnit.RevolutionsPerMinute;
                case EMeasurement.CuttingSpeed: return EUnit.FeetPerMinute;
                case EMeasurement.Feedrate: return EUnit.InchesPerMinute;
                case EMeasurement.FeedPerTooth: return EUnit.InchesPerMinutePerTooth;
                case EMeasurement.FeedPerRevolution: return EUnit.InchesPerMinutePerRevolution;
                case EMeasurement.ThreadPitch: return EUnit.ThreadsPerInch;
                // Any measurement not listed throws NotImplementedException, so each EMeasurement
                // member needs a case in both Imperial and Metric.
                default: throw new System.NotImplementedException();
            }
        }

        private EUnit Metric(EMeasurement measure)
        {
            switch (measure)
            {
                case EMeasurement.Length: return EUnit.Millimeters;
                case EMeasurement.Time: return EUnit.Seconds;
                case EMeasurement.Angle: return EUnit.Degrees;
                case EMeasurement.None:
                case EMeasurement.Count: return EUnit.Count;
                case EMeasurement.RevolutionsPerMinute: return EUnit.RevolutionsPerMinute;
                case EMeasurement.CuttingSpeed: return EUnit.MetersPerMinute;
                case EMeasurement.Feedrate: return EUnit.MillimetersPerMinute;
                case EMeasurement.FeedPerTooth: return EUnit.MillimetersPerMinutePerTooth;
                case EMeasurement.FeedPerRevolution: return EUnit.MillimetersPerMinutePerRevolution;
                case EMeasurement.ThreadPitch: return EUnit.MillimetersPerThread;
                default: throw new System.NotImplementedException();
            }
        }

        /// <summary>
        /// Returns 5 for every unit; the argument is not read.
        /// </summary>
        public int NumberOfDigits(EUnit unit)
        {
            return 5;
        }

        /// <summary>
        /// Returns false for every unit; the argument is not read.
        /// </summary>
        public bool TrailingZero(EUnit unit)
        {
            return false;
        }
    }
}
