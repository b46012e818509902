/*
 * Builds the rulers for editing tool and insert drawings. Each override first takes the rulers
 * from its RulerGenerator base method, then appends extra rulers, mostly corner-radius ones, whose
 * arrow positions come from named or typed parameter values read through GetValue. Almost all
 * corner-radius rulers go through CreateCornerRadiusRuler, which pairs each corner point with a
 * direction angle and places an Arrow and its ArrowText there. The RulerDistance given to the
 * constructor is passed to every Arrow and added into most bound points. Appended rulers follow
 * the base ones in each returned list, and the parting insert also mirrors and rotates its result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes.Enums;
using ToolManager.Render;
using CornerRadius = ToolManager.Model.Parameters.CornerRadius;

namespace ToolManager.ViewModel.Ruler
{
    /// <summary>
    /// Based on current ToolManager, create the RenderableRuler 
    /// </summary>
    public class EditRulerGenerator : RulerGenerator
    {
        /// <summary>
        /// Stores the value lookup and ruler distance on the base properties before any Generate
        /// method runs. All arrow geometry below depends on both being set.
        /// </summary>
        public EditRulerGenerator(Func<string, double?> valueLookUp, double rulerDistance)
        {
            RulerDistance = rulerDistance;
            ValueLookup = valueLookUp;
        }

        /// <summary>
        /// Builds one ruler holding an Arrow and an ArrowText for each corner point. Both elements
        /// use that point's angle, and every arrow gets RulerDistance. Callers pass angles in
        /// degrees, for example -45 for the right-hand corner and -135 for its mirror on the left.
        /// </summary>
        protected override Ruler CreateCornerRadiusRuler(IEnumerable<Point> points, IEnumerable<double> angles, Point bound = default(Point), ETextPosition textPosition = ETextPosition.Center, bool isTopCornerRadius = false)
        {
            // The ruler's type tag decides which parameter the ruler measures. The flag selects
            // TopCornerRadius, and any other call is tagged with CornerRadius.
            var rulerBase = isTopCornerRadius
                                ? new Ruler(typeof(TopCornerRadius))
                                : new Ruler(typeof(Model.Parameters.CornerRadius));
            // Zip pairs points and angles by position and stops at the shorter sequence, so an
            // extra point or angle is silently dropped. Empty input gives a ruler with no
            // elements.
            foreach (Tuple<Point, double> tuple in points.Zip(angles, Tuple.Create))
            {
                rulerBase.Add(new Arrow(tuple.Item1, tuple.Item2, RulerDistance));
                rulerBase.Add(ArrowText(tuple.Item1, tuple.Item2));
            }

            return rulerBase;
        }

        #region Applications

        #region MillRulers

        #region HighFeedMill

        public override IList<Ruler> GenerateHighFeedMillRulers()
        {
            // The base rulers come first, and the corner-radius rulers are appended after them.
            var rulers = base.GenerateHighFeedMillRulers();

            // Lower corner at (w1, BodyLength - h1) with its arrow at -45°. The bound is offset
            // from (w1, BodyLength) by RulerDistance on both axes.
            rulers.Add(CreateCornerRadiusRuler(new[] { new Point(GetValue("w1"), GetValue<BodyLength>() - GetValue("h1")) }, new[] { -45d }, new Point(GetValue("w1") + RulerDistance, GetValue<BodyLength>() + RulerDistance), ETextPosition.Bottom));
            // The true flag tags this second ruler as TopCornerRadius. Its corner sits at half the
            // flute diameter, h5 below BodyLength.
            rulers.Add(CreateCornerRadiusRuler(new[] { new Point(GetValue<FluteDiameter>() / 2, GetValue<BodyLength>() - GetValue("h5")) }, new[] { -45d }, new Point(GetValue<FluteDiameter>() / 2 + RulerDistance, GetValue<BodyLength>() - GetValue("h5") + RulerDistance), ETextPosition.Bottom, true));

            return rulers;
        }

        #endregion

        #region BarrelForm

        public override IList<Ruler> GenerateBarrelFormRulers()
        {
            var rulers = base.GenerateBarrelFormRulers();

            // Same layout as the lens form: one corner at (CornerRadiusX, BodyLength -
            // CornerRadiusY), arrow at -45°, text at the bottom.
            rulers.Add(CreateCornerRadiusRuler(new[] { new Point(GetValue("CornerRadiusX"), GetValue<BodyLength>() - GetValue("CornerRadiusY")) }, new[] { -45d }, new Point(GetValue("CornerRadiusX") + RulerDistance, GetValue<BodyLength>() + RulerDistance), ETextPosition.Bottom));
            return rulers;
        }

        #endregion

        #region LensForm

        public override IList<Ruler> GenerateLensFormRulers()
        {
            var rulers = base.GenerateLensFormRulers();

            rulers.Add(CreateCornerRadiusRuler(new[] { new Point(GetValue("CornerRadiusX"), GetValue<BodyLength>() - GetValue("CornerRadiusY")) }, new[] { -45d }, new Point(GetValue("CornerRadiusX") + RulerDistance, GetValue<BodyLength>() + RulerDistance), ETextPosition.Bottom));
            return rulers;
        }

        #endregion

        #region OvalForm

        public override IList<Ruler> GenerateOvalFormRulers()
        {
            var rulers = base.GenerateOvalFormRulers();

            // The corner point comes from the CornerThroughX/CornerThroughY values instead of the
            // CornerRadius pair used by the barrel and lens forms.
            rulers.Add(CreateCornerRadiusRuler(new[] { new Point(GetValue("CornerThroughX"), GetValue<BodyLength>() - GetValue("CornerThroughY")) }, new[] { -45d }, new Point(GetValue("CornerThroughX") + RulerDistance, GetValue<BodyLength>() + RulerDistance), ETextPosition.Bottom));
            return rulers;
        }

        #endregion

        #region BullNoseMill

        public override IList<Ruler> GenerateBullNoseMillRulers()
        {
            var rulers = base.GenerateBullNoseMillRulers();

            // Finds the midpoint of the corner arc. The arc's centre is at (D/2 - r, BodyLength -
            // r), and the point 45° along it is the centre plus r·(sin 45°, sin 45°).
            double cornerRadius = GetValue<Model.Parameters.CornerRadius>();
            // prop1 = r·(1 - sin 45°) ≈ 0.293·r, the inset of that arc midpoint from the outer
            // corner. For r = 2, prop1 ≈ 0.586.
            var prop1 = cornerRadius - (Math.Sin(Math.PI / 4) * cornerRadius);
            // The two corners are mirrored in X. The arrows at -45° and -135° are mirrored the
            // same way.
            rulers.Add(CreateCornerRadiusRuler(
                       new[]
                           {
                               new Point((GetValue<FluteDiameter>() / 2) - prop1, GetValue<BodyLength>() - prop1),
                               new Point((-GetValue<FluteDiameter>() / 2) + prop1, GetValue<BodyLength>() - prop1)
                           },
                       new[] { -45d, -135d }));
            return rulers;
        }

        #endregion

        #region EndMill

        public override IList<Ruler> GenerateEndMillRulers()
        {
            var rulers = base.GenerateEndMillRulers();
            // The corner-radius ruler is added only when the lookup returns exactly Bull. Any other
            // value leaves the base rulers unchanged.
            if (GetValue("EndMillCornerType") == (int)EEndMillCornerType.Bull)
            {
                double cornerRadius = GetValue<Model.Parameters.CornerRadius>();
                // Same arc-midpoint inset as the bull-nose mill, r·(1 - sin 45°).
                var prop = cornerRadius - (Math.Sin(Math.PI / 4) * cornerRadius);
                rulers.Add(CreateCornerRadiusRuler(
                           new[]
                               {
                                   new Point((GetValue<FluteDiameter>() / 2) - prop, GetValue<BodyLength>() - prop),
                                   new Point((-GetValue<FluteDiameter>() / 2) + prop, GetValue<BodyLength>() - prop)
                               },
                           new[] { -45d, -135d }));
            }

            return rulers;
        }

        #endregion

        #region ChamferMill

        public override IList<Ruler> GenerateChamferMillRulers()
        {
            // prop is the axial length of the taper between the flute and tip diameters: half the
            // diameter difference divided by tan of the taper angle. For D = 10, d = 4 and a 45°
            // taper, tan is 1, so prop = 3. It is computed before the base call and feeds the
            // flute-diameter ruler.
            var prop = (GetValue<FluteDiameter>() - GetValue<TipDiameter>()) / 2 / Math.Tan(GetValue<TaperAngle>().ToRad());
            var rulers = base.GenerateChamferMillRulers();

            rulers.Add(DefaultFluteDiameterRuler(prop));
            return rulers;
        }

        #endregion

        #region DoveMill

        public override IList<Ruler> GenerateDoveMillRulers()
        {
            var rulers = base.GenerateDoveMillRulers();

            // The half-angle (90 + taper) / 2 bisects the corner arc. A taper of 0 gives 45°,
            // which places the point like the bull-nose case; a taper of 30 gives 60°.
            var angle = ((90 + GetValue<TaperAngle>()) / 2).ToRad();
            // Starts at the arc centre (D/2 - r, BodyLength - r) and moves r along the bisecting
            // angle, using sin for X and cos for Y.
            var point = new Point((GetValue<FluteDiameter>() / 2) - GetValue<CornerRadius>() + (Math.Sin(angle) * GetValue<CornerRadius>()),
                                  GetValue<BodyLength>() - GetValue<CornerRadius>() + (Math.Cos(angle) * GetValue<CornerRadius>()));
            // The left corner reuses the right one with X negated.
            rulers.Add(CreateCornerRadiusRuler(
                       new[]
                           {
                               point,
                               new Point(-point.X, point.Y)
                           },
                       new[] { -45d, -135d }));
            return rulers;
        }

        #endregion

        #region FaceMill

        public override IList<Ruler> GenerateFaceMillRulers()
        {
            var rulers = base.GenerateFaceMillRulers();
            // d2 is the same bisecting half-angle. The arrows at -d2 and d2 - 180 are reflections
            // of each other across the vertical axis. For example, a taper of 30 gives -60° and
            // -120°.
            double d2 = (90 + GetValue<TaperAngle>()) / 2;
            // The arc point is read directly from ArcPointX/ArcPointY and mirrored in X.
            rulers.Add(CreateCornerRadiusRuler(new[]
                                                   {
                                                       new Point(GetValue("ArcPointX"), GetValue("ArcPointY")), 
                                                       new Point(-GetValue("ArcPointX"), GetValue("ArcPointY"))
                                                   }, new[] { -d2, d2 - 180 }));

            return rulers;
        }

        #endregion

        #region TaperMill

        public override IList<Ruler> GenerateTaperMillRulers()
        {
            var rulers = base.GenerateTaperMillRulers();
            // Identical construction to the face mill, including the half-angle d2 and the
            // mirrored ArcPoint corners.
            double d2 = (90 + GetValue<TaperAngle>()) / 2;
            rulers.Add(CreateCornerRadiusRuler(new[]
                                                   {
                                                       new Point(GetValue("ArcPointX"), GetValue("ArcPointY")), 
                                                       new Point(-GetValue("ArcPointX"), GetValue("ArcPointY"))
                                                   }, new[] { -d2, d2 - 180 }));

            return rulers;
        }

        #endregion

        #region RadiusMill

        public override IList<Ruler> GenerateRadiusMillRulers()
        {
            var rulers = base.GenerateRadiusMillRulers();
            // width and height are both r·cos 45° = r·sin 45°. For r = 2, both are about 1.414.
            double width = Math.Cos(45d.ToRad()) * GetValue<CornerRadius>();
            double height = Math.Sin(45d.ToRad()) * GetValue<CornerRadius>();

            // Measures from the tip diameter outward, where the other mills measure inward from
            // the flute diameter. X is d/2 + (r - width), and Y sits height below BodyLength.
            var point = new Point((GetValue<TipDiameter>() / 2) + (GetValue<CornerRadius>() - width),
                                  GetValue<BodyLength>() - height);
            rulers.Add(CreateCornerRadiusRuler(
                       new[]
                           {
                               point,
                               new Point(-point.X, point.Y)
                           },
                       new[] { -45d, -135d }));
            return rulers;
        }

        #endregion

        #region SlotMill

        public override IList<Ruler> GenerateSlotMillRulers()
        {
            var rulers = base.GenerateSlotMillRulers();
            // Lower corner inset, r·(1 - sin 45°), as in the bull-nose mill.
            var prop = GetValue<CornerRadius>() - (Math.Sin(Math.PI / 4) * GetValue<CornerRadius>());
            var point = new Point((GetValue<FluteDiameter>() / 2) - prop,
                                  GetValue<BodyLength>() - prop);

            // The bound's X is the wider of the flute and shaft half-diameters plus RulerDistance.
            rulers.Add(CreateCornerRadiusRuler(
                       new[]
                           {
                               point,
                               new Point(-point.X, point.Y)
                           },
                       new[] { -45d, -135d }, new Point(Math.Max(GetValue<FluteDiameter>() / 2, GetValue<ShaftDiameter>() / 2) + RulerDistance, GetValue<BodyLength>() + RulerDistance)));
            // prop is reused for the top corner radius, computed with the same inset formula.
            prop = GetValue<TopCornerRadius>() - (Math.Sin(Math.PI / 4) * GetValue<TopCornerRadius>());
            // The upper corner lies at the flute's far end: FluteLength above BodyLength, offset
            // by prop back toward the flute.
            var point2 = new Point((GetValue<FluteDiameter>() / 2) - prop,
                                   GetValue<BodyLength>() - GetValue<FluteLength>() + prop);
            var point3 = new Point(-point2.X, point2.Y);
            // Built inline rather than through CreateCornerRadiusRuler. The elements are the same,
            // but the arrows point at +45° and +135° because this corner faces the opposite way
            // from the lower one.
            rulers.Add(new Ruler(typeof(TopCornerRadius), new List<IRulerRenderElement>
            {
                new Arrow(point2, 45d, RulerDistance),
                new Arrow(point3, 135d, RulerDistance),
                ArrowText(point2, 45),
                ArrowText(point3, 135)
            }));
            return rulers;
        }

        #endregion

        #endregion

        #region TurningInsert

        #region K

        public override IList<Ruler> GenerateTurningInsertKRulers()
        {
            var rulers = base.GenerateTurningInsertKRulers();

            // horizontal and vertical hold the same lookups that the point expressions read again.
            double vertical = GetValue("VerticalDistanceToCorner");
            double horizontal = GetValue("HorizontalDistanceToCorner");

            // With those repeated lookups, p1 works out to (-2·horizontal, -2·vertical).
            var p1 = new Point(-GetValue("HorizontalDistanceToCorner") - horizontal, -GetValue("VerticalDistanceToCorner") - vertical);//point corner 1
            // The added and subtracted corner distances cancel, so p2 = (SideLength +
            // SlopeHorizontal - TangentIntersectLengthAcute, -InsertWidth).
            var p2 = new Point(GetValue("SideLength") + GetValue("SlopeHorizontal") - GetValue("TangentIntersectLengthAcute") + GetValue("HorizontalDistanceToCorner") - horizontal, -GetValue("InsertWidth") + GetValue("VerticalDistanceToCorner") - vertical);//point corner 3


            // The angles -145° and 35° differ by 180°, so the two arrows point in opposite
            // directions.
            rulers.Add(CreateCornerRadiusRuler(
                       new[]
                           {
                               p1,
                               p2
                           },
                       new[] { -35d - 110, 35d }));
            return rulers;
        }

        #endregion

        #region T

        public override IList<Ruler> GenerateTurningInsertTRulers()
        {
            var rulers = base.GenerateTurningInsertTRulers();
            // CornerAngle goes to Math.Cos and Math.Sin without ToRad, so the lookup value is used
            // as radians.
            var p1 = new Point(-GetValue("TangentIntersectLength") * Math.Cos(GetValue("CornerAngle")),
                               -GetValue("TangentIntersectLength") * Math.Sin(GetValue("CornerAngle")) + GetValue("DistanceCornerToRadiusAcute"));////point
            // p2.x = -p1.x - 2·SideLength. p1 and p2 share a Y, so the two are symmetric about x =
            // -SideLength, and p3 lies on that line.
            var p2 = new Point((GetValue("TangentIntersectLength") * Math.Cos(GetValue("CornerAngle"))) - (GetValue("SideLength") * 2),
                               -GetValue("TangentIntersectLength") * Math.Sin(GetValue("CornerAngle")) + GetValue("DistanceCornerToRadiusAcute"));//point
            var p3 = new Point(-GetValue("SideLength"), GetValue("DistanceCornerToRadiusAcute") - GetValue("Height"));////point
            // One arrow per corner: -45°, 225° and straight up at 90° for the lower corner p3.
            rulers.Add(CreateCornerRadiusRuler(
                       new[]
                           {
                               p1,
                               p2,
                               p3
                           },
                       new[] { -45d, 180 + 45, 90 }, new Point(GetValue("SideLength") / 2 + RulerDistance, RulerDistance)));

            return rulers;
        }

        #endregion

        #region L

        public override IList<Ruler> GenerateTurningInsertLRulers()
        {
            var rulers = base.GenerateTurningInsertLRulers();

            double cornerRadius = GetValue<CornerRadius>();
            double insertWidth = GetValue<InsertWidth>();
            double theoreticalCuttingEdgeLength = GetValue<TheoreticalCuttingEdgeLength>();
            

            // The four corners form a rectangle. p1/p2 share X, p3/p4 share the X mirrored about
            // TheoreticalCuttingEdgeLength / 2, p2/p3 share the upper Y and p1/p4 the lower Y.
            var p1 = new Point(GetValue("HorizontalCornerToRadius"),
                               -GetValue("CornerMidpointVertical"));////point corner
            var p2 = new Point(GetValue("HorizontalCornerToRadius"),
                               insertWidth - cornerRadius - GetValue("VerticalCornerToRadius"));//point corner alt
            var p3 = new Point(theoreticalCuttingEdgeLength - GetValue("HorizontalCornerToRadius"),
                               insertWidth - cornerRadius - GetValue("VerticalCornerToRadius"));////point corner
            var p4 = new Point(theoreticalCuttingEdgeLength - GetValue("HorizontalCornerToRadius"),
                               -GetValue("CornerMidpointVertical"));//point corner alt

            // Angles follow the points: 135° and 225° on the left, -45° and 45° on the right.
            rulers.Add(CreateCornerRadiusRuler(
                       new[]
                           {
                               p1,
                               p2,
                               p3,
                               p4
                           },
                       new[] { 180.0 - 45, 180 + 45, -45, 45 }, new Point(RulerDistance, RulerDistance)));

            return rulers;
        }

        #endregion

        #region W

        public override IList<Ruler> GenerateTurningInsertWRulers()
        {
            var rulers = base.GenerateTurningInsertWRulers();

            // (sx, sy) is SideLength along a direction 10° above the negative X axis. It serves as
            // the reference corner for the other points.
            double sx = -GetValue("SideLength") * Math.Cos(10d.ToRad());
            double sy = GetValue("SideLength") * Math.Sin(10d.ToRad());
            double height = GetValue("HeightToCorner");

            // p1 and p2 share a Y and are mirrored about x = sx. The 10° offset along the side and
            // the 30° offset toward the radius change sign between them.
            var p1 = new Point(sx + GetValue("SideLengthToCorner") * Math.Cos(10d.ToRad()) - GetValue("DistanceCornerToRadius") * Math.Cos(30d.ToRad()),
                               sy - (GetValue("SideLengthToCorner") * Math.Sin(10d.ToRad())) - GetValue("DistanceCornerToRadius") * Math.Sin(30d.ToRad()));//point
            var p2 = new Point(sx - (GetValue("SideLengthToCorner") * Math.Cos(10d.ToRad())) + GetValue("DistanceCornerToRadius") * Math.Cos(30d.ToRad()),
                               sy - (GetValue("SideLengthToCorner") * Math.Sin(10d.ToRad())) - GetValue("DistanceCornerToRadius") * Math.Sin(30d.ToRad()));//point
            // p3 lies straight below the reference on x = sx, at HeightToCorner minus
            // DistanceCornerToRadius.
            var p3 = new Point(sx, sy - (height - GetValue("DistanceCornerToRadius")));////point

            rulers.Add(CreateCornerRadiusRuler(
                       new[]
                           {
                               p1,
                               p2,
                               p3
                           },
                       new[] { -45d, 180 + 45, 90 }, new Point((GetValue("SideLength")) / 2 + RulerDistance, RulerDistance)));

            return rulers;
        }

        #endregion

        #region ForImprove

        #region Rhombus

        protected override IList<Ruler> GenerateRhombusInsertRulers(double theoreticalCuttingEdgeRotation = 0)
        {
            var rulers = base.GenerateRhombusInsertRulers(theoreticalCuttingEdgeRotation);

            // p1/p2 are the acute corners and p3/p4 the obtuse ones. Each uses the matching
            // Horizontal/Vertical distance pair.
            var p1 = new Point(-GetValue("HorizontalDistanceCornerToRadiusAcute"),
                               -GetValue("VerticalDistanceCornerToRadiusAcute"));////point bounding 1
            var p2 = new Point(-GetValue<InscribedCircleDiameter>() + GetValue("HorizontalDistanceCornerToRadiusAcute"),
                               -GetValue("SideLength") - GetValue("UpperTriangleHeight") + GetValue("VerticalDistanceCornerToRadiusAcute"));////point bounding 2
            var p3 = new Point(-GetValue<InscribedCircleDiameter>() + GetValue("HorizontalDistanceCornerToRadiusObtuse"),
                               -GetValue("UpperTriangleHeight") - GetValue("VerticalDistanceCornerToRadiusObtuse"));////point bounding 3
            var p4 = new Point(-GetValue("HorizontalDistanceCornerToRadiusObtuse"),
                               -GetValue("SideLength") + GetValue("VerticalDistanceCornerToRadiusObtuse"));////point bounding 4
            // The angles are CornerAngle/2 minus 90, 270, 180 and 0, spaced 90° apart so that each
            // opposite pair points opposite ways. A CornerAngle of 80 gives -50, -230 (≡130), -140
            // and 40.
            rulers.Add(CreateCornerRadiusRuler(
                       new[]
                           {
                               p1,p2,p3,p4
                           }, new[] { (GetValue("CornerAngle"))/2 - 90, (GetValue("CornerAngle"))/2 - 270, (GetValue("CornerAngle"))/2 - 180, (GetValue("CornerAngle")) / 2 }, new Point(RulerDistance, RulerDistance)));
            return rulers;
        }

        #endregion

        #endregion

        #endregion

        #region GroovingInsert

        #region SingleEnded

        public override IList<Ruler> GenerateSingleEndedGroovingInsertRulers()
        {
            var rulers = base.GenerateSingleEndedGroovingInsertRulers();

            // The corner X is the gauge length less the radius plus CircleTriangleHeight. p2 is p1
            // reflected across the X axis.
            var p1 = new Point(GetValue<InsertGaugeLength>() - GetValue<CornerRadius>() + GetValue("CircleTriangleHeight"),
                               GetValue<InsertWidth>() / 2 - GetValue("CuttingOffset") - (GetValue<CornerRadius>() - GetValue("CircleTriangleHeight")));////point b5
            var p2 = new Point(GetValue<InsertGaugeLength>() - GetValue<CornerRadius>() + GetValue("CircleTriangleHeight"),
                               -(GetValue<InsertWidth>() / 2 - GetValue("CuttingOffset") - (GetValue<CornerRadius>() - GetValue("CircleTriangleHeight"))));////point b4

            // The -45° and 45° arrows mirror each other across the X axis, as the points do.
            rulers.Add(CreateCornerRadiusRuler(
                       new[]
                           {
                               p1, p2
                           }, new[] { -45d, 45d }, new Point(RulerDistance, RulerDistance)));

            return rulers;
        }

        #endregion

        #region DoubleEnded

        public override IList<Ruler> GenerateDoubleEndedGroovingInsertRulers()
        {
            var rulers = base.GenerateDoubleEndedGroovingInsertRulers();

            var p1 = new Point(GetValue<InsertGaugeLength>() - GetValue<CornerRadius>() + GetValue("CircleTriangleHeight"),
                               GetValue<InsertWidth>() / 2 - GetValue("CuttingOffset") - (GetValue<CornerRadius>() - GetValue("CircleTriangleHeight")));////point b9
            var p2 = new Point(GetValue<InsertGaugeLength>() - GetValue<CornerRadius>() + GetValue("CircleTriangleHeight"),
                               -(GetValue<InsertWidth>() / 2 - GetValue("CuttingOffset") - (GetValue<CornerRadius>() - GetValue("CircleTriangleHeight"))));////point b8
            // p3/p4 use X = r - CircleTriangleHeight, which mirrors p1/p2's X about
            // InsertGaugeLength / 2, giving a corner at each end.
            var p3 = new Point(GetValue<CornerRadius>() - GetValue("CircleTriangleHeight"),
                               -(GetValue<InsertWidth>() / 2 - GetValue("CuttingOffset") - (GetValue<CornerRadius>() - GetValue("CircleTriangleHeight"))));////point b6
            var p4 = new Point(GetValue<CornerRadius>() - GetValue("CircleTriangleHeight"),
                               GetValue<InsertWidth>() / 2 - GetValue("CuttingOffset") - (GetValue<CornerRadius>() - GetValue("CircleTriangleHeight")));////point b7

            // Angles -45, 45, 135 and -135 pair with b9, b8, b6 and b7, each pointing away from
            // the insert at its corner.
            rulers.Add(CreateCornerRadiusRuler(
                       new[]
                           {
                               p1, p2, p3, p4
                           }, new[] { -45d, 45, 45 + 90, -135 }, new Point(RulerDistance, RulerDistance)));

            return rulers;
        }

        #endregion

        #endregion

        #region PartingInsert

        #region Standard

        public override IList<Ruler> GeneratePartingInsertStandardRulers()
        {
            var rulers = base.GeneratePartingInsertStandardRulers();

            double length = GetValue<InsertLength>();

            // p1 is the acute corner on the left half of the cutting width. p2 is the obtuse
            // corner on the right, raised by the cutting-edge-angle triangle height.
            var p1 = new Point(-GetValue<CuttingWidth>() / 2 + GetValue("HorizontalDistanceToCornerAcute"),
                               -length + GetValue("VerticalDistanceToCornerAcute")); //corner 1
            var p2 = new Point(GetValue<CuttingWidth>() / 2 - GetValue("HorizontalDistanceToCornerObtuse"),
                               -length + GetValue("VerticalDistanceToCornerObtuse") + GetValue("HeightOfCuttingEdgeAngleTriangle"));// corner 4

            // The second arrow's angle tilts by CuttingEdgeAngleMajor. For example, a 10° angle
            // gives 35°.
            var rulerVAngleLeft = CreateCornerRadiusRuler(
                                  new[]
                                      {
                                          p1,
                                          p2
                                      }, new[] { 180 - 45, 45 - GetValue<CuttingEdgeAngleMajor>() }, new Point(GetValue("HorizontalDistanceToCornerAcute") / 2 + RulerDistance, RulerDistance));

            // The mirror is applied to this corner ruler only, before it joins the list. The base
            // rulers are not mirrored here.
            if (IsInsertFlipped()) rulerVAngleLeft = Transformer.MirrorRuler(rulerVAngleLeft, true, false);

            rulers.Add(rulerVAngleLeft);

            // Every ruler, base and appended, is rotated 180° after the mirror step. Select with
            // ToList returns a new list in the same order.
            return rulers.Select(r => Transformer.RotateRuler(r, 180)).ToList();
        }

        #endregion

        #endregion

        #endregion
    }
}
