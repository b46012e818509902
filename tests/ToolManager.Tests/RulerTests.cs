using System;
using System.Linq;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.LibraryItems.Cutters.Mill;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Rendering;
using ToolManager.ViewModel.Ruler;
using Xunit;

namespace ToolManager.Tests
{
    /// <summary>
    /// CNC tool library (003, ToolManager.*): the dimension rulers the preview draws with an item,
    /// picked by the item's type and fed from its parameters and drawn values as ItemRender does.
    /// (Only rulers of solid and dashed lines and labels are checked here: the test-only WPF
    /// stand-in keeps the points of line geometry only.)
    /// </summary>
    public class RulerTests
    {
        private static Mill DrawnEndMill()
        {
            // EndMill is internal to the library: made by type, as the library makes its items.
            var mill = (Mill)LibraryItem.GenerateFromType(typeof(Mill).Assembly.GetType("ToolManager.Model.LibraryItems.Cutters.Mill.EndMill"));
            mill.GenerateShape();
            return mill;
        }

        private static Type[] RulerParameters(LibraryItem item) =>
            ItemRender.GenerateRulers(item, new PreviewRulerGenerator(ItemRender.ValueLookUp(item), 5)).Select(r => r.RulerParameter).ToArray();

        // Job: the preview's rulers of an end mill name the dimensions of its profile, each a
        // parameter the mill has.
        [Fact]
        public void EndMillRulersNameItsDimensions()
        {
            var mill = DrawnEndMill();

            var parameters = RulerParameters(mill);

            Assert.Equal(new[] { typeof(ShaftDiameter), typeof(FluteDiameter), typeof(ShoulderDiameter), typeof(ShoulderLength),
                typeof(BodyLength), typeof(TaperLength), typeof(FluteLength) }.OrderBy(t => t.Name), parameters.Distinct().OrderBy(t => t.Name));
            Assert.All(parameters, p => Assert.True(mill.Parameters.Has(p)));
        }

        // Job: the preview's rulers of a drill and of a tap (whose rulers read the ThreadHeight its
        // profile reports) name the dimensions of their profiles, each a parameter the item has.
        [Theory]
        [InlineData("CommonDrill", new[] { typeof(ShaftDiameter), typeof(FluteDiameter), typeof(BodyLength), typeof(ShoulderDiameter),
            typeof(ShoulderLength), typeof(TaperLength), typeof(FluteLength), typeof(TipAngle) })]
        [InlineData("TapRightHand", new[] { typeof(ShaftDiameter), typeof(FluteDiameter), typeof(BodyLength), typeof(ShoulderDiameter),
            typeof(ShoulderLength), typeof(TaperLength), typeof(TipAngle), typeof(ThreadPitch), typeof(FluteLength) })]
        public void DrillAndTapRulersNameTheirDimensions(string type, Type[] expected)
        {
            var item = LibraryItem.GenerateFromType(typeof(Mill).Assembly.GetType("ToolManager.Model.LibraryItems.Cutters.Drill." + type));
            item.GenerateShape();

            var parameters = RulerParameters(item);

            Assert.Equal(expected.OrderBy(t => t.Name), parameters.Distinct().OrderBy(t => t.Name));
            Assert.All(parameters, p => Assert.True(item.Parameters.Has(p)));
        }

        // The corner type is an enum parameter: the generator reads it as its number, so a
        // chamfered end mill gets its chamfer distance ruler first.
        [Fact]
        public void ChamferedEndMillAlsoGetsItsChamferDistanceRuler()
        {
            var mill = DrawnEndMill();
            mill.Parameters.Set<EndMillCornerType>(EEndMillCornerType.Chamfer);
            mill.Parameters.Set<ChamferDistance>(1.0);
            mill.GenerateShape();

            Assert.Equal(typeof(ChamferDistance), RulerParameters(mill).First());
        }
    }
}
