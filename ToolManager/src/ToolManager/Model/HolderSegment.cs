/*
 * Holds the three measures of one holder segment and compares segments by those values. The hash
 * is built from the same three, so equal segments hash alike.
 */
using System;

namespace ToolManager.Model
{
    /// <summary>
    /// One conical piece of a milling holder's body: the diameter at its top, at its bottom, and
    /// its length. Compared by value.
    /// </summary>
    [Serializable]
    public class HolderSegment : IEquatable<HolderSegment>
    {
        public double UpperDiameter { get; set; }
        public double LowerDiameter { get; set; }
        public double Length { get; set; }

        public HolderSegment(double upperDiameter, double lowerDiameter, double length)
        {
            UpperDiameter = upperDiameter;
            LowerDiameter = lowerDiameter;
            Length = length;
        }

        public static HolderSegment CreateHolderSegment(double upperDiameter, double lowerDiameter, double length)
        {
            return new HolderSegment(upperDiameter, lowerDiameter, length);
        }

        /// <summary>
        /// Doubles are compared exactly, so a length of 0.1 + 0.2 and one of 0.3 count as
        /// different.
        /// </summary>
        public bool Equals(HolderSegment other)
        {
            return other is not null
                   && UpperDiameter == other.UpperDiameter
                   && LowerDiameter == other.LowerDiameter
                   && Length == other.Length;
        }

        public override bool Equals(object obj) => Equals(obj as HolderSegment);

        /// <summary>
        /// The properties are settable, so changing one after the segment is a key in a dictionary
        /// or set changes its hash there.
        /// </summary>
        public override int GetHashCode() => (UpperDiameter, LowerDiameter, Length).GetHashCode();

        /// <summary>
        /// For example, "20 / 16 x 35" for upper 20, lower 16 and length 35.
        /// </summary>
        public override string ToString() => $"{UpperDiameter} / {LowerDiameter} x {Length}";
    }
}
