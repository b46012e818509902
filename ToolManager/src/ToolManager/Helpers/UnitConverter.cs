/*
 * Converts numbers, holder segments and cutter profiles between units of the same measurement
 * kind. GetMeasurement puts each unit into a kind, and Convert rejects any pair whose kinds differ
 * before it picks a route. Lengths go through millimeters as a common base, while the speed, feed
 * and pitch kinds use a fixed table of direct unit pairs. The int, HolderSegment and stroke-list
 * overloads all pass their numbers through the double Convert, so its rules and exceptions apply
 * to them as well.
 */
using System;
using ToolManager.Model;
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Shapes;

namespace ToolManager.Helpers
{
    public static class UnitConverter
    {
        /// <summary>
        /// Maps a unit to its measurement kind; any unit not listed, Seconds among them, throws
        /// NotImplementedException, so Convert only accepts such a unit when both sides are the
        /// same.
        /// </summary>
        public static EMeasurement GetMeasurement(EUnit unit)
        {
            switch (unit)
            {
                case EUnit.Inches:
                case EUnit.Feet:
                case EUnit.Meters:
                case EUnit.Centimeters:
                case EUnit.Millimeters:
                    return EMeasurement.Length;
                case EUnit.Degrees:
                    return EMeasurement.Angle;
                case EUnit.Count:
                    return EMeasurement.Count;
                case EUnit.MetersPerMinute:
                case EUnit.FeetPerMinute:
                    return EMeasurement.CuttingSpeed;
                case EUnit.MillimetersPerMinute:
                case EUnit.InchesPerMinute:
                    return EMeasurement.Feedrate;
                case EUnit.MillimetersPerMinutePerRevolution:
                case EUnit.InchesPerMinutePerRevolution:
                    return EMeasurement.FeedPerRevolution;
                case EUnit.MillimetersPerMinutePerTooth:
                case EUnit.InchesPerMinutePerTooth:
                    return EMeasurement.FeedPerTooth;
                case EUnit.MillimetersPerThread:
                case EUnit.ThreadsPerInch:
                    return EMeasurement.ThreadPitch;
                case EUnit.RevolutionsPerMinute:
                    return EMeasurement.RevolutionsPerMinute;
                default:
                    throw new NotImplementedException();
            }
        }

        public static double Convert(double value, EUnit sourceUnit, EUnit destinationUnit)
        {
            // Equal units return the value untouched before GetMeasurement runs; this is the only
            // way Seconds gets through, and Count, Degrees and RevolutionsPerMinute, each alone in
            // its kind, never need more than this.
            if (sourceUnit == destinationUnit)
                return value;

            var sourceMeasurement = GetMeasurement(sourceUnit);
            var destinationMeasurement = GetMeasurement(destinationUnit);

            // Mixing kinds, for example Inches to Degrees, throws ArgumentException with no
            // message.
            if (sourceMeasurement != destinationMeasurement)
                throw new ArgumentException();

            switch (sourceMeasurement)
            {
                // Lengths convert in two steps, source to millimeters and then millimeters to
                // destination: 2 in becomes 50.8 mm, then 50.8 / 10 = 5.08 cm.
                case EMeasurement.Length:
                    var millimeters = 0.0;
                    switch (sourceUnit)
                    {
                        case EUnit.Inches:
                            millimeters = value * 25.4;
                            break;
                        case EUnit.Feet:
                            millimeters = value * 304.8;
                            break;
                        case EUnit.Meters:
                            millimeters = value * 1000;
                            break;
                        case EUnit.Centimeters:
                            millimeters = value * 10;
                            break;
                        case EUnit.Millimeters:
                            millimeters = value;
                            break;
                        default:
                            throw new NotImplementedException();
                    }

                    switch (destinationUnit)
                    {
                        case EUnit.Inches:
                            return millimeters / 25.4;
                        case EUnit.Feet:
                            return millimeters / 304.8;
                        case EUnit.Meters:
                            return millimeters / 1000;
                        case EUnit.Centimeters:
                            return millimeters / 10;
                        case EUnit.Millimeters:
                            return millimeters;
                        default:
                            throw new NotImplementedException();
                    }

                // Non-length kinds arrive here only as two different units of one kind; each pair
                // is matched explicitly, and any pair not listed throws NotImplementedException.
                default:
                    // Cutting speed uses the factor 3.281 in both directions: 100 ft/min gives 100
                    // / 3.281 ≈ 30.48 m/min.
                    if (sourceUnit == EUnit.FeetPerMinute && destinationUnit == EUnit.MetersPerMinute)
                        return value / 3.281;
                    if (sourceUnit == EUnit.MetersPerMinute && destinationUnit == EUnit.FeetPerMinute)
                        return value * 3.281;
                    // Feedrate, feed per revolution and feed per tooth all scale by 25.4,
                    // multiplying when the source is in inches and dividing when it is in
                    // millimeters.
                    if (sourceUnit == EUnit.InchesPerMinute && destinationUnit == EUnit.MillimetersPerMinute)
                        return value * 25.4;
                    if (sourceUnit == EUnit.MillimetersPerMinute && destinationUnit == EUnit.InchesPerMinute)
                        return value / 25.4;
                    if (sourceUnit == EUnit.InchesPerMinutePerRevolution && destinationUnit == EUnit.MillimetersPerMinutePerRevolution)
                        return value * 25.4;
                    if (sourceUnit == EUnit.MillimetersPerMinutePerRevolution && destinationUnit == EUnit.InchesPerMinutePerRevolution)
                        return value / 25.4;
                    if (sourceUnit == EUnit.InchesPerMinutePerTooth && destinationUnit == EUnit.MillimetersPerMinutePerTooth)
                        return value * 25.4;
                    if (sourceUnit == EUnit.MillimetersPerMinutePerTooth && destinationUnit == EUnit.InchesPerMinutePerTooth)
                        return value / 25.4;
                    // Pitch and threads per inch are reciprocals, so both directions compute 25.4
                    // / value: 8 tpi gives 3.175 mm and 3.175 mm gives 8 tpi; a value of 0 yields
                    // infinity from the double division.
                    if (sourceUnit == EUnit.MillimetersPerThread && destinationUnit == EUnit.ThreadsPerInch)
                        return 25.4 / value;
                    if (sourceUnit == EUnit.ThreadsPerInch && destinationUnit == EUnit.MillimetersPerThread)
                        return 25.4 / value;
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Converts through the double overload and casts back, which truncates toward zero: 1 in
        /// becomes 25 mm, not 25.4.
        /// </summary>
        public static int Convert(int value, EUnit sourceUnit, EUnit destinationUnit)
        {
            return (int)Convert((double)value, sourceUnit, destinationUnit);
        }

        /// <summary>
        /// Builds a new segment with both diameters and the length converted, leaving the input
        /// segment as it was.
        /// </summary>
        public static HolderSegment Convert(HolderSegment value, EUnit sourceUnit, EUnit destinationUnit)
        {
            return new HolderSegment(
                Convert(value.UpperDiameter, sourceUnit, destinationUnit),
                Convert(value.LowerDiameter, sourceUnit, destinationUnit),
                Convert(value.Length, sourceUnit, destinationUnit));
        }

        /// <summary>
        /// Returns a new list in which each Line and Arc is rebuilt from its converted points;
        /// strokes of any other type, APIArc included, are not carried over, and the input list is
        /// not changed.
        /// </summary>
        public static System.Collections.Generic.List<IStroke> ConvertCutterSegments(System.Collections.Generic.List<IStroke> segments, EUnit sourceUnit, EUnit destinationUnit)
        {
            var newSegments = new System.Collections.Generic.List<IStroke>();
            foreach (IStroke stroke in segments)
            {
                if (stroke is Line)
                {
                    var segment = (Line)stroke;
                    newSegments.Add(new Line(Convert(segment.EndPoint.X, sourceUnit, destinationUnit), Convert(segment.EndPoint.Y, sourceUnit, destinationUnit), 0, true, false));
                }
                else if (stroke is Arc)
                {
                    var arc = (Arc)stroke;
                    var newEndPoint = new Point(Convert(arc.EndPoint.X, sourceUnit, destinationUnit), Convert(arc.EndPoint.Y, sourceUnit, destinationUnit));
                    var newThroughPoint = new Point(Convert(arc.ThroughPoint.X, sourceUnit, destinationUnit), Convert(arc.ThroughPoint.Y, sourceUnit, destinationUnit));
                    newSegments.Add(new Arc(newEndPoint, newThroughPoint, true, false, false, false));
                }
            }
            return newSegments;
        }
    }
}
