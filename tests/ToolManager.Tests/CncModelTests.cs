using System;
using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Shapes;
using Xunit;

namespace ToolManager.Tests
{
    /// <summary>
    /// CNC tool library (003, ToolManager.*): the model core's jobs that are in the build.
    /// </summary>
    public partial class CncModelTests
    {
        // Job: a length stored in millimetres is shown in the item's unit system and comes back unchanged.
        [Fact]
        public void MetricValueShownInImperialAndBack()
        {
            // The unit system comes from a delegate, here fixed to imperial.
            var imperial = new ItemEditorContext(() => EUnitSystem.Imperial);
            EUnit internalUnit = EMeasurement.Length.GetInternalUnit();
            EUnit shown = imperial.GetInterfaceUnit(EMeasurement.Length);

            // 50.8 mm / 25.4 = 2 in.
            double inches = UnitConverter.Convert(50.8, internalUnit, shown);

            Assert.Equal(EUnit.Millimeters, internalUnit);
            Assert.Equal(EUnit.Inches, shown);
            Assert.Equal(2.0, inches, 10);
            Assert.Equal(50.8, UnitConverter.Convert(inches, shown, internalUnit), 10);
        }

        [Fact]
        public void HolderSegmentConvertsEveryDimension()
        {
            // All three dimensions are divided by 25.4: 25.4 → 1, 12.7 → 0.5, 254 → 10.
            var segment = UnitConverter.Convert(new HolderSegment(25.4, 12.7, 254), EUnit.Millimeters, EUnit.Inches);

            Assert.Equal(new HolderSegment(1, 0.5, 10), segment);
        }

        [Fact]
        public void CutterSegmentsKeepTheirKindWhenConverted()
        {
            // The arc's through point (12.7, 38.1) must also convert, to (0.5, 1.5).
            var strokes = new List<IStroke>
            {
                new Line(new Point(25.4, 50.8)),
                new Arc(new Point(0, 25.4), new Point(12.7, 38.1)),
            };

            var converted = UnitConverter.ConvertCutterSegments(strokes, EUnit.Millimeters, EUnit.Inches);

            Assert.IsType<Line>(converted[0]);
            Assert.Equal(new Point(1, 2), converted[0].EndPoint);
            var arc = Assert.IsType<Arc>(converted[1]);
            Assert.Equal(new Point(0, 1), arc.EndPoint);
            Assert.Equal(0.5, arc.ThroughPoint.X, 10);
            Assert.Equal(1.5, arc.ThroughPoint.Y, 10);
        }

        [Fact]
        public void ThreadPitchTurnsIntoThreadsPerInch()
        {
            var imperial = new ItemEditorContext(() => EUnitSystem.Imperial);
            var unit = imperial.GetInterfaceUnit(EMeasurement.ThreadPitch);

            Assert.Equal(EUnit.ThreadsPerInch, unit);
            // Threads per inch is a reciprocal rather than a scale: 25.4 / 1.5875 mm per thread =
            // 16.
            Assert.Equal(16.0, UnitConverter.Convert(1.5875, EUnit.MillimetersPerThread, unit), 10);
        }

        [Fact]
        public void ConvertingBetweenMeasurementsIsRefused()
        {
            // Length and angle are different measurements, so no conversion exists between them.
            Assert.Throws<ArgumentException>(() => UnitConverter.Convert(10.0, EUnit.Millimeters, EUnit.Degrees));
        }
    }
}
