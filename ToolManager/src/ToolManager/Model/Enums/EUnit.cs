/*
 * Units grouped by quantity: lengths, angle, count, cutting speeds and feedrates, feeds per
 * revolution, tooth or thread, spindle speed and time. Values are implicit, so inserting a member
 * renumbers every later one.
 */
namespace ToolManager.Model.Enums
{
    public enum EUnit
    {
        Inches,
        Feet,
        Meters,
        Centimeters,
        Millimeters,

        Degrees,

        Count,

        MetersPerMinute,
        MillimetersPerMinute,
        FeetPerMinute,
        InchesPerMinute,

        MillimetersPerMinutePerRevolution,
        MillimetersPerMinutePerTooth,
        MillimetersPerThread,
        ThreadsPerInch,

        InchesPerMinutePerRevolution,
        InchesPerMinutePerTooth,

        RevolutionsPerMinute,

        Seconds
    }
}
