/*
 * Adds assembly-drawing rulers on top of the base ruler generator. Each shape override first gets
 * the base class's rulers and then appends one more, mostly a corner-radius pointer whose anchor
 * point is built from parameter values read through GetValue. Milling holders get only a
 * total-length ruler. The overridden CreateCornerRadiusRuler draws an arrow at the corner, a
 * dashed leader out to the edge of a bounding point offset by RulerDistance, and a label at the
 * leader's end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ToolManager.Extensions;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes.Enums;
using ToolManager.Render;
using Point = System.Windows.Point;
using CornerRadius = ToolManager.Model.Parameters.CornerRadius;

namespace ToolManager.ViewModel.Ruler
{
    public class AssemblyRulerGenerator : RulerGenerator
    {        
        /// <summary>
        /// Keeps the lookup function and ruler spacing in the inherited ValueLookup and
        /// RulerDistance properties; RulerDistance sets every offset used below.
        /// </summary>
        public AssemblyRulerGenerator( Func<string, double?> valueLookUp, double rulerDistance )
        {           
            RulerDistance = rulerDistance;
            ValueLookup = valueLookUp;
        }

        public override IList<Ruler> GenerateHighFeedMillRulers()
        {
            var rulers = base.GenerateHighFeedMillRulers();
            // Two rulers are added here. The first points at (w1, BodyLength - h1). The second is
            // flagged as a top corner radius, points at (FluteDiameter/2, BodyLength - h5), and
            // has its bound offset diagonally by RulerDistance from that same point.
            rulers.Add(CreateCornerRadiusRuler(new[] { new Point(GetValue("w1"), GetValue<BodyLength>() - GetValue("h1")) }, new[] { -45d }, new Point(GetValue("w1") + RulerDistance, GetValue<BodyLength>() + RulerDistance), ETextPosition.Bottom));
            rulers.Add(CreateCornerRadiusRuler(new[] { new Point(GetValue<FluteDiameter>() / 2, GetValue<BodyLength>() - GetValue("h5")) }, new[] { -45d }, new Point(GetValue<FluteDiameter>() / 2 + RulerDistance, GetValue<BodyLength>() - GetValue("h5") + RulerDistance), ETextPosition.Bottom, true));
            return rulers;
        }

        public override IList<Ruler> GenerateBarrelFormRulers()
        {
            var rulers = base.GenerateBarrelFormRulers();
            // The anchor is inset from BodyLength by CornerRadiusY, while the bound's height is
            // taken from BodyLength rather than from the anchor.
            rulers.Add(CreateCornerRadiusRuler(new[] { new Point(GetValue("CornerRadiusX"), GetValue<BodyLength>() - GetValue("CornerRadiusY")) }, new[] { -45d }, new Point(GetValue("CornerRadiusX") + RulerDistance, GetValue<BodyLength>() + RulerDistance), ETextPosition.Bottom));
            return rulers;
        }

        public override IList<Ruler> GenerateLensFormRulers()
        {
            var rulers = base.GenerateLensFormRulers();
            rulers.Add(CreateCornerRadiusRuler(new[] { new Point(GetValue("CornerRadiusX"), GetValue<BodyLength>() - GetValue("CornerRadiusY")) }, new[] { -45d }, new Point(GetValue("CornerRadiusX") + RulerDistance, GetValue<BodyLength>() + RulerDistance), ETextPosition.Bottom));
            return rulers;
        }

        public override IList<Ruler> GenerateOvalFormRulers()
        {
            var rulers = base.GenerateOvalFormRulers();
            // This is the same pattern as the barrel and lens forms, but it reads the
            // CornerThroughX and CornerThroughY values instead.
            rulers.Add(CreateCornerRadiusRuler(new[] { new Point(GetValue("CornerThroughX"), GetValue<BodyLength>() - GetValue("CornerThroughY")) }, new[] { -45d }, new Point(GetValue("CornerThroughX") + RulerDistance, GetValue<BodyLength>() + RulerDistance), ETextPosition.Bottom));
            return rulers;
        }

        public override IList<Ruler> GenerateBullNoseMillRulers()
        {
            var rulers = base.GenerateBullNoseMillRulers();
            var radius = GetValue<CornerRadius>();
            // The offset is r(1 - sin 45°), so subtracting it from the sharp corner (D/2, L) gives
            // the point 45° around the arc. For example, r = 2 gives about 0.586, so the point
            // lies that far in along both axes.
            var cornerRadiusRelative = radius - Math.Sin(45d.ToRad()) * radius;
            rulers.Add(CreateCornerRadiusRuler(new[] { new Point(GetValue<FluteDiameter>() / 2 - cornerRadiusRelative, GetValue<BodyLength>() - cornerRadiusRelative) }, new[] { -45d }, new Point(GetValue<FluteDiameter>() / 2 + RulerDistance, GetValue<BodyLength>() + RulerDistance)));
            return rulers;
        }

        public override IList<Ruler> GenerateEndMillRulers()
        {
            // The base rulers are always returned, and the corner ruler is added only in the
            // branch below.
            var rulers = base.GenerateEndMillRulers();
            // Only the Bull corner type has a rounded corner to mark.
            if (GetValue("EndMillCornerType") == (int)EEndMillCornerType.Bull)
            {
                var radius = GetValue<CornerRadius>();
                var cornerRadiusRelative = radius - Math.Sin(45d.ToRad()) * radius;
                rulers.Add(CreateCornerRadiusRuler(new[] { new Point(GetValue<FluteDiameter>() / 2 - cornerRadiusRelative, GetValue<BodyLength>() - cornerRadiusRelative) }, new[] { -45d }, new Point(GetValue<FluteDiameter>() / 2 + RulerDistance, GetValue<BodyLength>() + RulerDistance), ETextPosition.Bottom));
            }
            return rulers;
        }

        public override IList<Ruler> GenerateChamferMillRulers()
        {
            // The axial length of the chamfer is the radial step (D - d)/2 divided by tan(taper
            // angle). For example, D = 10, d = 4 and 45° gives 3, so the diameter ruler sits at
            // BodyLength - 3.
            var mantelLength = (GetValue<FluteDiameter>() - GetValue<TipDiameter>()) / 2 / Math.Tan(GetValue<TaperAngle>().ToRad());
            var rulers = base.GenerateChamferMillRulers();
            rulers.Add(HorizontalCustomRuler<FluteDiameter>(new Model.Geometry.Point(-GetValue<FluteDiameter>() / 2d, GetValue<BodyLength>() - mantelLength, 0d), new Model.Geometry.Point(GetValue<FluteDiameter>() / 2d, GetValue<BodyLength>() - mantelLength, 0d), RulerDistance * 2 + GetValue<BodyLength>()));
            return rulers;
        }

        public override IList<Ruler> GenerateDoveMillRulers()
        {
            var rulers = base.GenerateDoveMillRulers();
            // The angle is the mean of 90° and the taper angle, which bisects the corner. For
            // example, a taper of 30° gives 60°. The arc centre (D/2 - r, L - r) is then shifted
            // by (sin, cos) of that angle times r.
            double angle = ((90 + GetValue<TaperAngle>()) / 2).ToRad();
            var centerOfCorner = new Point(GetValue<FluteDiameter>() / 2 - GetValue<CornerRadius>() + Math.Sin(angle) * GetValue<CornerRadius>(), GetValue<BodyLength>() - GetValue<CornerRadius>() + Math.Cos(angle) * GetValue<CornerRadius>());
            rulers.Add(CreateCornerRadiusRuler(new[] { centerOfCorner }, new[] { -45d }, new Point(GetValue<FluteDiameter>() / 2 + RulerDistance, GetValue<BodyLength>() + RulerDistance)));
            return rulers;
        }

        public override IList<Ruler> GenerateFaceMillRulers()
        {
            var rulers = base.GenerateFaceMillRulers();
            // The bound's X lies past whichever is wider: the flute radius widened by the taper
            // over the flute length, or the shaft radius.
            var widthForHeightMeasurement = Math.Max(GetValue<FluteDiameter>() / 2 + Math.Tan(GetValue<TaperAngle>().ToRad()) * GetValue<FluteLength>(), GetValue<ShaftDiameter>() / 2);
            var startAngle = (90 + GetValue<TaperAngle>()) / 2;
            // With a zero or negative corner radius, no corner ruler is added and only the base
            // rulers are returned.
            if (GetValue<CornerRadius>() > 0)
            {
                rulers.Add(CreateCornerRadiusRuler(new[] { new Point(GetValue("ArcPointX"), GetValue("ArcPointY")) }, new[] { -startAngle }, new Point(widthForHeightMeasurement + RulerDistance, GetValue<BodyLength>() + 2 * RulerDistance)));
            }
            return rulers;
        }

        public override IList<Ruler> GenerateTaperMillRulers()
        {
            var rulers = base.GenerateTaperMillRulers();
            // The calculation matches the face mill: the bound clears the widest part, and the
            // arrow angle is the negated bisector of 90° and the taper.
            var widthForHeightMeasurement = Math.Max(GetValue<FluteDiameter>() / 2 + Math.Tan(GetValue<TaperAngle>().ToRad()) * GetValue<FluteLength>(), GetValue<ShaftDiameter>() / 2);
            var startAngle = (90 + GetValue<TaperAngle>()) / 2;
            if (GetValue<CornerRadius>() > 0)
            {
                rulers.Add(CreateCornerRadiusRuler(new[] { new Point(GetValue("ArcPointX"), GetValue("ArcPointY")) }, new[] { -startAngle }, new Point(widthForHeightMeasurement + RulerDistance, GetValue<BodyLength>() + 2 * RulerDistance)));
            }
            return rulers;
        }

        public override IList<Ruler> GenerateRadiusMillRulers()
        {
            var rulers = base.GenerateRadiusMillRulers();
            var xDifference = Math.Cos(45d.ToRad()) * GetValue<CornerRadius>();
            var yDifference = Math.Sin(45d.ToRad()) * GetValue<CornerRadius>();
            // The arc starts at the tip radius, so the 45° point is r - r cos 45° out from
            // TipDiameter/2 and r sin 45° below BodyLength.
            var centerOfCornerRadius = new Point(GetValue<TipDiameter>() / 2 + (GetValue<CornerRadius>() - xDifference), GetValue<BodyLength>() - yDifference);
            rulers.Add(CreateCornerRadiusRuler(new[] { centerOfCornerRadius }, new[] { -45d }, new Point(GetValue<TipDiameter>() / 2 + GetValue<CornerRadius>() + RulerDistance, GetValue<BodyLength>() + RulerDistance)));
            return rulers;
        }

        public override IList<Ruler> GenerateMillingHolderRulers()
        {
            // The base list is replaced rather than extended, so this returns exactly one ruler.
            return new List<Ruler>()
                       {
                           DefaultMillingHolderTotalLengthRuler()
                       };
        }

        protected override Ruler CreateCornerRadiusRuler(IEnumerable<Point> points, IEnumerable<double> angles, Point bound, ETextPosition textPosition = ETextPosition.Center, bool isTopCornerRadius = false)
        {
            // Only the first point and the first angle are used. First() throws
            // InvalidOperationException if either sequence is empty.
            var centerOfCorner = points.First();
            var pointOnBorder = centerOfCorner;
            var angle = angles.First();
            // The flag picks which parameter type the ruler is tied to: TopCornerRadius or
            // CornerRadius.
            var ruler = isTopCornerRadius ? new Ruler(typeof(TopCornerRadius)) : new Ruler(typeof(CornerRadius));

            ruler.Add(new Arrow(centerOfCorner, angle, RulerDistance));

            // Each ratio is the distance along the arrow direction needed to reach bound.X or
            // bound.Y. Take centre (5, 18), bound (7, 21) and -45°: horizontalRatio is 2/0.707 ≈
            // 2.83 and verticalRatio is 3/-0.707 ≈ -4.24.
            var horizontalRatio = (bound.X - centerOfCorner.X) / Math.Cos(angle.ToRad());
            var verticalRatio = (bound.Y - centerOfCorner.Y) / Math.Sin(angle.ToRad());

            // In that example 2.83 > -4.24, so the leader ends at (5 + 0.707·4.24, 21) = (8, 21)
            // on the bound's height.
            if (horizontalRatio > verticalRatio)
            {
                pointOnBorder = new Point(pointOnBorder.X - Math.Cos(angle.ToRad()) * verticalRatio, bound.Y);
            }
            else
            {
                // In this branch the end point is pinned to bound.X, and its Y is shifted by
                // sin(angle) times verticalRatio.
                pointOnBorder = new Point(bound.X, pointOnBorder.Y + Math.Sin(angle.ToRad()) * verticalRatio);
            }

            ruler.Add(new Dashes(centerOfCorner, pointOnBorder, true));
            // The label sits at the leader's end with the chosen text position, and its text is
            // left empty here.
            ruler.Add(new Text(pointOnBorder, textPosition, ""));

            return ruler;
        }
    }
}
