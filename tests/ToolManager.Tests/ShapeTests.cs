using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Helpers;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Cutters.Mill;
using ToolManager.Model.LibraryItems.Cutters.ThreadingInserts;
using ToolManager.Model.LibraryItems.Holders.BoringBars;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Shapes.Enums;
using ToolManager.ViewModel.Rendering;
using Xunit;

namespace ToolManager.Tests
{
    /// <summary>
    /// CNC tool library (003, ToolManager.*): the 2D profiles of the preview, through the
    /// generators the items call. (Rulers are WPF geometry, so none runs here.)
    /// </summary>
    public class ShapeTests
    {
        private static readonly Action<string, double> Ignore = (k, v) => { };

        private static void AssertPoint(double x, double y, Point actual)
        {
            Assert.Equal(x, actual.X, 6);
            Assert.Equal(y, actual.Y, 6);
        }

        private static Point End(Shape shape) => shape.strokes.Last().EndPoint;

        // Job: a rhombic turning insert (C, 80°) is drawn closed, with its acute cutting corner
        // on the origin and its extent the rhombus its inscribed circle implies.
        [Fact]
        public void RhombicTurningInsertProfileIsTheRhombusOfItsCircle()
        {
            double d = 12.7, angle = 80;
            var values = new Dictionary<string, double>();

            var shape = (Shape)ShapeGenerator.GenerateRhombusInsertShape((k, v) => values[k] = v, d, 0.8, 5.16, angle);

            Assert.Equal(shape.startPoint, End(shape));
            double side = d / Math.Sin(angle * Math.PI / 180), rise = d / Math.Tan(angle * Math.PI / 180);
            Assert.Equal(side, values["SideLength"], 6);
            var bounds = shape.GetBounds();
            AssertPoint(-d, -(side + rise), bounds.Item1);
            AssertPoint(0, 0, bounds.Item2);
        }

        // Job: an end mill's half profile: flute from the tip up FluteLength at half FluteDiameter,
        // then the shoulder (neck) up to ShoulderLength, then the shaft up to BodyLength, each back on the axis.
        [Fact]
        public void SlotMillProfileStacksFluteShoulderAndShaft()
        {
            // SlotMill is internal to the library: made by type, as the library makes its items.
            var mill = (Mill)LibraryItem.GenerateFromType(typeof(Mill).Assembly.GetType("ToolManager.Model.LibraryItems.Cutters.Mill.SlotMill"));
            mill.Parameters.Set<CornerType>(ECornerType.Chamfer);
            mill.Parameters.Set<TopCornerType>(ECornerType.Chamfer);
            mill.Parameters.Set<ChamferDistance>(0.0);
            mill.Parameters.Set<TopChamferDistance>(0.0);

            var parts = ShapeGenerator.GetSpiralMill(mill.Parameters, Ignore).Cast<Shape>().ToList();

            var flute = parts.Single(p => p.type == EShapeType.Cutter);
            var shoulder = parts.Single(p => p.type == EShapeType.MillShoulder);
            var shaft = parts.Single(p => p.type == EShapeType.MillShaft);
            AssertPoint(0, 0, flute.GetBounds().Item1);
            AssertPoint(10, 5, flute.GetBounds().Item2);
            // The neck runs at half ShoulderDiameter and steps out to the shaft at ShoulderLength.
            Assert.Equal(new[] { new Point(4, 5), new Point(4, 20), new Point(5, 20), new Point(0, 20) },
                shoulder.strokes.Select(st => st.EndPoint));
            AssertPoint(0, 20, shaft.GetBounds().Item1);
            AssertPoint(5, 60, shaft.GetBounds().Item2);
            Assert.All(parts, p => Assert.Equal(0, End(p).X, 6));
        }

        // Job: each drill, tap and probe type is drawn: its half profile runs from the axis to half
        // its widest diameter and from the tip to BodyLength, and it reports the value its rulers
        // or limits read (taps ThreadHeight, countersinks TipHeight).
        [Theory]
        [InlineData("Drill.CommonDrill", null)]
        [InlineData("Drill.CenterDrill", null)]
        [InlineData("Drill.SpotDrill", null)]
        [InlineData("Drill.Countersink", "TipHeight")]
        [InlineData("Drill.Counterbore", null)]
        [InlineData("Drill.TapLeftHand", "ThreadHeight")]
        [InlineData("Drill.TapRightHand", "ThreadHeight")]
        [InlineData("Probe.CommonProbe", null)]
        public void DrillTapAndProbeProfilesAreDrawnAndReportTheirRulerValues(string type, string key)
        {
            var item = LibraryItem.GenerateFromType(typeof(Mill).Assembly.GetType("ToolManager.Model.LibraryItems.Cutters." + type));

            var shape = (ShapeComposite)item.GenerateShape();

            Assert.NotEmpty(shape.Cast<Shape>().SelectMany(s => s.strokes));
            AssertPoint(0, 0, shape.GetBounds().Item1);
            AssertPoint(item.GetMaxWidth() / 2, item.Parameters.Get<BodyLength>(), shape.GetBounds().Item2);
            if (key != null)
                Assert.True(item.ComputationDictionary[item.Parameters.Get<ItemGuid>() + key] > 0);
        }

        // Job: a boring bar (L, angled 95°) is its round shank up to ShankLength and a closed head
        // from there to OverallLength reaching FunctionalWidth past the axis.
        [Fact]
        public void BoringBarShankAndHeadReachTheirLengths()
        {
            var bar = new BoringBarLAngled();
            double shankLength = 165, diameter = 24, overall = 202.9, functionalWidth = 22;

            var shank = (Shape)ShapeGenerator.GenerateBoringShank(shankLength, diameter, functionalWidth + diameter / 2);
            var head = new Shape(new Point(0, shankLength), EShapeType.TurningHolderHead,
                ShapeGenerator.GenerateAngledBoringBarHeadShape(bar, 95, Ignore), ShapeGenerator.DefaultHolderExtrude(0));

            Assert.Equal(shank.startPoint, End(shank));
            AssertPoint(0, 0, shank.GetBounds().Item1);
            AssertPoint(functionalWidth + diameter / 2, shankLength, shank.GetBounds().Item2);
            Assert.Equal(head.startPoint, End(head));
            AssertPoint(0, shankLength, head.GetBounds().Item1);
            AssertPoint(diameter / 2 + functionalWidth, overall, head.GetBounds().Item2);
        }

        // Job: a multi-point thread milling insert carries one tooth per pitch along its length,
        // the first half a pitch in from its end, each ToothHeight below its edge.
        [Fact]
        public void ThreadMillingInsertHasOneToothPerPitch()
        {
            var insert = new MultiPointExternalThreadMillingInsert();
            insert.Parameters.Set<ThreadStandard>(EThreadStandard.ISOUnifiedFlat);
            insert.Parameters.Set<CornerRadius>(0.0);
            insert.Parameters.Set<InsertLength>(21.0);
            insert.Parameters.Set<InsertWidth>(10.0);
            insert.Parameters.Set<ThreadPitch>(3.0);
            var values = new Dictionary<string, double>();

            var shape = (Shape)ShapeGenerator.GenerateMultiPointThreadMillingInsert(insert, (k, v) => values[k] = v, true);

            double toothHeight = ShapeGenerator.GetToothHeight(EThreadStandard.ISOUnifiedFlat, 3.0, true);
            Assert.Equal(toothHeight, values["ToothHeight"], 9);
            var tips = shape.strokes.Where(s => s.IsStroked && Math.Abs(s.EndPoint.Y + 10 + toothHeight) < 1e-9)
                .Select(s => Math.Round(s.EndPoint.X, 6)).ToList();
            Assert.Equal(new[] { -9.0, -6.0, -3.0, 0.0, 3.0, 6.0, 9.0 }, tips);
            Assert.Equal(shape.startPoint, End(shape));
        }

        // Job: every mill type offered draws its cutter, an end mill by its corner type with its
        // tip as wide as its bottom width, and reports the values its rulers and constraints read
        // (its defaults valid).
        [Theory]
        [InlineData("ChamferMill", null, "IsSingleAngled")]
        [InlineData("DoveMill", null, "FluteTopRadius", "TaperStartX", "TaperStartY")]
        [InlineData("FaceMill", null, "FluteHeightAfterChamfer", "ArcPointX", "ArcPointY")]
        [InlineData("EndMill", EEndMillCornerType.Ball)]
        [InlineData("EndMill", EEndMillCornerType.Bull)]
        [InlineData("EndMill", EEndMillCornerType.Chamfer)]
        [InlineData("EndMill", EEndMillCornerType.Flat)]
        public void MillProfilesHaveStrokesAndTheValuesTheirRulersRead(string type, EEndMillCornerType? cornerType, params string[] values)
        {
            var mill = (Mill)LibraryItem.GenerateFromType(typeof(Mill).Assembly.GetType("ToolManager.Model.LibraryItems.Cutters.Mill." + type));
            if (cornerType != null)
            {
                mill.Parameters.Set<EndMillCornerType>(cornerType.Value);
                mill.Parameters.Set<CornerRadius>(1.0);
                mill.Parameters.Set<ChamferDistance>(1.0);
            }

            var parts = ((ShapeComposite)mill.GenerateShape()).Cast<Shape>().ToList();

            Assert.All(parts, p => Assert.NotEmpty(p.strokes));
            var flute = parts.Single(p => p.type == EShapeType.Cutter);
            var points = flute.strokes.Select(st => st.EndPoint).Append(flute.startPoint).ToList();
            double tip = points.Max(p => p.Y);
            Assert.Equal(mill.GetBottomWidth() / 2, points.Where(p => Math.Abs(p.Y - tip) < 1e-9).Max(p => p.X), 6);
            var lookUp = ItemRender.ValueLookUp(mill);
            Assert.All(values, v => Assert.True(lookUp(v) is double d && !double.IsNaN(d), v));
            Assert.DoesNotContain(mill.ParameterValidator.ValidateAll().Values.SelectMany(e => e.Messages), m => m.Type == Model.Enums.EMessageType.Error);
        }

        // The face mill's taper leans TaperAngle from the axis, as its taper-angle ruler measures
        // it: past the corner arc its run across over its rise is tan TaperAngle.
        [Fact]
        public void FaceMillTaperLeansTaperAngleFromTheAxis()
        {
            var mill = (Mill)LibraryItem.GenerateFromType(DataTypeHandler.GetLibraryItemType("FaceMill"));
            mill.Parameters.Set<TaperAngle>(30.0);
            mill.Parameters.Set<CornerRadius>(2.0);
            mill.Parameters.Set<FluteLength>(10.0);

            var flute = ((ShapeComposite)mill.GenerateShape()).Cast<Shape>().Single(p => p.type == EShapeType.Cutter);

            int taper = flute.strokes.FindIndex(st => Math.Abs(st.EndPoint.X - 25) < 1e-9);
            Point from = flute.strokes[taper - 1].EndPoint, to = flute.strokes[taper].EndPoint;
            Assert.Equal(Math.Tan(30.0 * Math.PI / 180), Math.Abs((to.X - from.X) / (to.Y - from.Y)), 9);
            Assert.Equal(mill.Parameters.Get<BodyLength>() - to.Y, (double)ItemRender.ValueLookUp(mill)("FluteHeightAfterChamfer"), 9);
        }

        // Job: the custom tools take their sizes from their outlines, also from an outline edited
        // after a first preview; the custom mill's stroke X values are radii, so its maximum and
        // top widths are twice them.
        [Fact]
        public void CustomToolsTakeTheirSizesFromTheEditedOutline()
        {
            var latheTool = new CustomLatheTool();
            latheTool.GenerateShape();
            latheTool.Parameters.Set<CuttingSegments>(new List<IStroke>
            {
                new Line(new Point(0, 0)), new Line(new Point(8, 0)), new Line(new Point(8, 30)), new Line(new Point(0, 30)), new Line(new Point(0, 0)),
            });
            var mill = new CustomTool();
            mill.GenerateShape();
            mill.Parameters.Set<CuttingSegments>(new List<IStroke> { new Line(new Point(8, 0)), new Line(new Point(8, 25)), new Line(new Point(0, 25)) });

            latheTool.GenerateShape();
            mill.GenerateShape();

            Assert.Equal(8.0, latheTool.Parameters.Get<InsertWidth>(), 6);
            Assert.Equal(30.0, latheTool.Parameters.Get<InsertLength>(), 6);
            Assert.Equal(16.0, mill.Parameters.Get<FluteDiameter>(), 6);
            Assert.Equal(16.0, mill.GetMaxWidth(), 6);
            Assert.Equal(10.0, mill.GetTopWidth(), 6);
        }

        // Job: a turning assembly (holder and insert) reports where its functional length ruler
        // ends: across at its cutter point, along at its functional length.
        [Fact]
        public void TurningAssemblyReportsTheTipOfItsFunctionalLengthRuler()
        {
            var assembly = new Assembly(EAssemblyType.Turning);

            assembly.GenerateShape();

            var lookUp = ItemRender.ValueLookUp(assembly);
            Assert.Equal(assembly.Parameters.Get<CutterPoint>().X, lookUp("TipRulerX"));
            Assert.Equal(assembly.Parameters.Get<FunctionalLength>(), lookUp("TipRulerY"));
        }
    }
}
