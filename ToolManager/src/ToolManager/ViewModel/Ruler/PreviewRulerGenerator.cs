/*
 * Builds the preview dimension rulers for each tool and insert shape. Most methods take the base
 * generator's rulers and append a corner-radius callout whose anchor point is computed from
 * parameter values read through GetValue. Each callout comes from the overridden
 * CreateCornerRadiusRuler, which draws an arrow at the anchor, then a dashed leader out toward a
 * bound placed RulerDistance away, then a text label at the leader's end. The spot drill and the
 * triangle threading insert instead return lists built from scratch. The parting insert rotates
 * every ruler by 180 degrees before returning.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes;
using ToolManager.Model.Shapes.Enums;
using ToolManager.Render;
using Point = ToolManager.Model.Geometry.Point;
using WpfPoint = System.Windows.Point;
using WpfVector = System.Windows.Vector;
using CornerRadius = ToolManager.Model.Parameters.CornerRadius;

namespace ToolManager.ViewModel.Ruler
{
    public class PreviewRulerGenerator : RulerGenerator
    {
        /// <summary>
        /// RulerDistance is the gap each callout below keeps between its anchor point and the bound
        /// where its leader and label end.
        /// </summary>
        public PreviewRulerGenerator(Func<string, double?> valueLookUp, double rulerDistance)
        {
            RulerDistance = rulerDistance;
            ValueLookup = valueLookUp;
        }

        /// <summary>
        /// Adds two callouts. The first is a CornerRadius callout at (w1, BodyLength - h1). The
        /// second, through isTopCornerRadius, is a TopCornerRadius callout at the flute edge, h5
        /// below BodyLength. Each bound sits RulerDistance right of its anchor's x, and
        /// RulerDistance above BodyLength or above the anchor.
        /// </summary>
        public override IList<Ruler> GenerateHighFeedMillRulers()
        {
            var vmRulers = base.GenerateHighFeedMillRulers();

            vmRulers.Add(CreateCornerRadiusRuler(
                new[] { new WpfPoint(GetValue("w1"), GetValue<BodyLength>() - GetValue("h1")) },
                new[] { -45.0 },
                new WpfPoint(GetValue("w1") + RulerDistance, GetValue<BodyLength>() + RulerDistance), ETextPosition.Bottom));

            vmRulers.Add(CreateCornerRadiusRuler(
                new[] { new WpfPoint(GetValue<FluteDiameter>() / 2.0, GetValue<BodyLength>() - GetValue("h5")) },
                new[] { -45.0 },
                new WpfPoint(GetValue<FluteDiameter>() / 2.0 + RulerDistance, GetValue<BodyLength>() - GetValue("h5") + RulerDistance), ETextPosition.Bottom, true));

            return vmRulers;
        }

        /// <summary>
        /// The anchor lies CornerRadiusX across and CornerRadiusY below BodyLength, and the leader
        /// is drawn at -50 degrees. The lens form repeats this at -60 degrees.
        /// </summary>
        public override IList<Ruler> GenerateBarrelFormRulers()
        {
            var vmRulers = base.GenerateBarrelFormRulers();

            vmRulers.Add(CreateCornerRadiusRuler(
                new[] { new WpfPoint(GetValue("CornerRadiusX"), GetValue<BodyLength>() - GetValue("CornerRadiusY")) },
                new[] { -50.0 },
                new WpfPoint(GetValue("CornerRadiusX") + RulerDistance, GetValue<BodyLength>() + RulerDistance), ETextPosition.Bottom));

            return vmRulers;
        }

        public override IList<Ruler> GenerateLensFormRulers()
        {
            var vmRulers = base.GenerateLensFormRulers();

            vmRulers.Add(CreateCornerRadiusRuler(
                new[] { new WpfPoint(GetValue("CornerRadiusX"), GetValue<BodyLength>() - GetValue("CornerRadiusY")) },
                new[] { -60.0 },
                new WpfPoint(GetValue("CornerRadiusX") + RulerDistance, GetValue<BodyLength>() + RulerDistance), ETextPosition.Bottom));

            return vmRulers;
        }

        /// <summary>
        /// Same pattern as the barrel form, but it reads the CornerThrough keys and uses a -45
        /// degree leader.
        /// </summary>
        public override IList<Ruler> GenerateOvalFormRulers()
        {
            var vmRulers = base.GenerateOvalFormRulers();

            vmRulers.Add(CreateCornerRadiusRuler(
                new[] { new WpfPoint(GetValue("CornerThroughX"), GetValue<BodyLength>() - GetValue("CornerThroughY")) },
                new[] { -45.0 },
                new WpfPoint(GetValue("CornerThroughX") + RulerDistance, GetValue<BodyLength>() + RulerDistance), ETextPosition.Bottom));

            return vmRulers;
        }

        public override IList<Ruler> GenerateBullNoseMillRulers()
        {
            var vmRulers = base.GenerateBullNoseMillRulers();

            var cornerRadius = GetValue<CornerRadius>();
            // x is how far the 45-degree point of a radius r arc lies in from both the flute edge
            // and BodyLength when the arc centre sits r in from each, computed as r - r·sin 45°.
            // For example, r = 2 gives x ≈ 0.586.
            var x = cornerRadius - Math.Sin(Math.PI / 4) * cornerRadius;

            vmRulers.Add(CreateCornerRadiusRuler(
                new[] { new WpfPoint(GetValue<FluteDiameter>() / 2.0 - x, GetValue<BodyLength>() - x) },
                new[] { -45.0 },
                new WpfPoint(GetValue<FluteDiameter>() / 2.0 + RulerDistance, GetValue<BodyLength>() + RulerDistance), ETextPosition.Bottom));

            return vmRulers;
        }

        public override IList<Ruler> GenerateEndMillRulers()
        {
            var vmRulers = base.GenerateEndMillRulers();

            // The corner callout is added only when the lookup returns exactly Bull.
            if (GetValue("EndMillCornerType") == (int)EEndMillCornerType.Bull)
            {
                // Uses the same 45-degree arc-point offset as the bull nose mill above.
                var cornerRadius = GetValue<CornerRadius>();
                var x = cornerRadius - Math.Sin(Math.PI / 4) * cornerRadius;

                vmRulers.Add(CreateCornerRadiusRuler(
                    new[] { new WpfPoint(GetValue<FluteDiameter>() / 2.0 - x, GetValue<BodyLength>() - x) },
                    new[] { -45.0 },
                    new WpfPoint(GetValue<FluteDiameter>() / 2.0 + RulerDistance, GetValue<BodyLength>() + RulerDistance), ETextPosition.Bottom));
            }

            return vmRulers;
        }

        public override IList<Ruler> GenerateChamferMillRulers()
        {
            // h1 is the radial step from tip radius to flute radius divided by tan of the taper
            // angle. For example, diameters 10 and 4 at 45 degrees give 3 / 1 = 3.
            var h1 = (GetValue<FluteDiameter>() - GetValue<TipDiameter>()) / 2.0 / Math.Tan(GetValue<TaperAngle>().ToRad());
            var vmRulers = base.GenerateChamferMillRulers();

            // The extra FluteDiameter ruler spans the full flute width at height BodyLength - h1
            // and is offset by twice RulerDistance plus BodyLength.
            vmRulers.Add(HorizontalCustomRuler<FluteDiameter>(new Point(-GetValue<FluteDiameter>() / 2.0, GetValue<BodyLength>() - h1, 0.0), new Point(GetValue<FluteDiameter>() / 2, GetValue<BodyLength>() - h1, 0.0), RulerDistance * 2 + GetValue<BodyLength>(), false));

            return vmRulers;
        }

        public override IList<Ruler> GenerateDoveMillRulers()
        {
            var vmRulers = base.GenerateDoveMillRulers();

            // The anchor lies on a radius r arc centred at (FluteDiameter/2 - r, BodyLength - r),
            // at the bisector angle (90 + taper)/2. Taper 0 gives 45 degrees, the bull-nose point.
            // Taper 30 with r = 2 gives 60 degrees and an offset from (FluteDiameter/2,
            // BodyLength) of (-0.27, -1).
            var radian = ((90d + GetValue<TaperAngle>()) / 2).ToRad();
            var point = new WpfPoint(GetValue<FluteDiameter>() / 2.0 - GetValue<CornerRadius>() + Math.Sin(radian) * GetValue<CornerRadius>(),
                        GetValue<BodyLength>() - GetValue<CornerRadius>() + Math.Cos(radian) * GetValue<CornerRadius>());

            vmRulers.Add(CreateCornerRadiusRuler(
                new[] { point },
                new[] { -45.0 },
                new WpfPoint(GetValue<FluteDiameter>() / 2.0 + RulerDistance, GetValue<BodyLength>() + RulerDistance), ETextPosition.Bottom));

            return vmRulers;
        }

        public override IList<Ruler> GenerateFaceMillRulers()
        {
            var vmRulers = base.GenerateFaceMillRulers();

            // maxDiameter is the larger of two values: the flute radius widened by tan(taper) over
            // FluteLength, and the shaft radius. The bound's x is placed beyond it. For example,
            // diameter 10, taper 10 degrees, length 20 and shaft 12 give max(8.53, 6) = 8.53.
            var maxDiameter = Math.Max(GetValue<FluteDiameter>() / 2.0 + Math.Tan(GetValue<TaperAngle>().ToRad()) * GetValue<FluteLength>(), GetValue<ShaftDiameter>() / 2.0);
            // The leader angle is (90 + taper)/2, negated when passed below. Taper 10 gives -50
            // degrees.
            var angle = (90 + GetValue<TaperAngle>()) / 2;

            // A zero or negative corner radius adds no callout. Otherwise the anchor comes
            // directly from ArcPointX and ArcPointY.
            if (GetValue<CornerRadius>() > 0.0)
            {
                vmRulers.Add(CreateCornerRadiusRuler(new[] { new WpfPoint(GetValue("ArcPointX"), GetValue("ArcPointY")), },
                                                      new[] { -angle },
                                                      new WpfPoint(maxDiameter + RulerDistance, GetValue<BodyLength>() + 2 * RulerDistance), ETextPosition.Bottom));
            }

            return vmRulers;
        }

        public override IList<Ruler> GenerateTaperMillRulers()
        {
            var vmRulers = base.GenerateTaperMillRulers();

            // Same computation and condition as the face mill above.
            var maxDiameter = Math.Max(GetValue<FluteDiameter>() / 2.0 + Math.Tan(GetValue<TaperAngle>().ToRad()) * GetValue<FluteLength>(), GetValue<ShaftDiameter>() / 2.0);
            var angle = (90 + GetValue<TaperAngle>()) / 2;

            if (GetValue<CornerRadius>() > 0.0)
            {
                vmRulers.Add(CreateCornerRadiusRuler(new[] { new WpfPoint(GetValue("ArcPointX"), GetValue("ArcPointY")), },
                                                      new[] { -angle },
                                                      new WpfPoint(maxDiameter + RulerDistance, GetValue<BodyLength>() + 2 * RulerDistance), ETextPosition.Bottom));
            }

            return vmRulers;
        }

        public override IList<Ruler> GenerateRadiusMillRulers()
        {
            var vmRulers = base.GenerateRadiusMillRulers();

            // dx and dy are equal, since r·cos 45° = r·sin 45°. The anchor is therefore offset
            // from (TipDiameter/2, BodyLength) by (r - dx, -dy). For example, r = 2 gives (+0.586,
            // -1.414).
            var dx = Math.Cos(45d.ToRad()) * GetValue<CornerRadius>();
            var dy = Math.Sin(45d.ToRad()) * GetValue<CornerRadius>();

            var point = new WpfPoint(GetValue<TipDiameter>() / 2.0 + (GetValue<CornerRadius>() - dx), GetValue<BodyLength>() - dy);

            vmRulers.Add(CreateCornerRadiusRuler(
                new[] { point },
                new[] { -45.0 },
                new WpfPoint(GetValue<TipDiameter>() / 2.0 + GetValue<CornerRadius>() + RulerDistance, GetValue<BodyLength>() + RulerDistance), ETextPosition.Bottom));

            return vmRulers;
        }

        public override IList<Ruler> GenerateSpotDrillRulers()
        {
            // The method returns a newly built list of seven rulers rather than extending the base
            // list.
            base.GenerateSpotDrillRulers();

            // A tip angle of 90 gives rightAngle 135 degrees and rightVector (-0.707, -0.707). The
            // matching leftAngle of -135 degrees gives leftVector (0.707, -0.707). Each tip corner
            // pairs one of these vectors with straight down.
            var rightAngle = (90 + GetValue<TipAngle>() / 2.0).ToRad();
            var leftAngle = (-90 - GetValue<TipAngle>() / 2.0).ToRad();
            var rightVector = new WpfVector(Math.Cos(rightAngle), -Math.Sin(rightAngle));
            var leftVector = new WpfVector(-Math.Cos(leftAngle), Math.Sin(leftAngle));
            var downVector = new WpfVector(0d, -1d);

            // The two angular pieces, anchored at ±TipDiameter/2 on BodyLength, are merged into
            // one TipAngle ruler with Union, which also drops duplicate elements.
            var angularBaseLength = new Ruler(typeof(TipAngle),
                                CreateAngular(new WpfPoint(-GetValue<TipDiameter>() / 2.0, GetValue<BodyLength>()), rightVector, downVector)
                                .Union(CreateAngular(new WpfPoint(GetValue<TipDiameter>() / 2.0, GetValue<BodyLength>()), downVector, leftVector)).ToList());

            // (FluteDiameter - TipDiameter)/2 is the radial step between flute and tip that is
            // handed to several default rulers. For example, diameters 10 and 4 give 3.
            return new List<Ruler>()
            {
                DefaultShaftDiameterRuler(),
                DefaultBodyLengthRuler((GetValue<FluteDiameter>() - GetValue<TipDiameter>()) / 2.0),
                DefaultShoulderLengthRuler((GetValue<FluteDiameter>() - GetValue<TipDiameter>()) / 2.0, 0.0),
                DefaultTaperLengthRuler(),
                DefaultFluteLengthRuler((GetValue<FluteDiameter>() - GetValue<TipDiameter>()) / 2.0, 0.0, 0.0),
                angularBaseLength,
                DefaultTipDiameterRuler(),
            };
        }

        protected override Ruler CreateCornerRadiusRuler(IEnumerable<WpfPoint> points, IEnumerable<double> angles, WpfPoint bound, ETextPosition textPosition = ETextPosition.Top, bool isTopCornerRadius = false)
        {
            // Only the first point and the first angle are used, and First throws on an empty
            // sequence. isTopCornerRadius picks TopCornerRadius instead of CornerRadius as the
            // ruler's parameter type.
            var point = points.First();
            var wpfTo = point;
            var angle = angles.First();
            var toolTip = isTopCornerRadius ? new Ruler(typeof(TopCornerRadius)) : new Ruler(typeof(CornerRadius));

            toolTip.Add(new Arrow(point, angle, RulerDistance));

            // dist2X and dist2Y are the lengths along the direction (cos angle, sin angle) needed
            // to move from the anchor to bound.X and to bound.Y respectively.
            var dist2X = (bound.X - point.X) / Math.Cos(angle.ToRad());
            var dist2Y = (bound.Y - point.Y) / Math.Sin(angle.ToRad());

            // Chooses where the leader stops. With angle -45 and bound (12, 52), anchor (10, 51)
            // gives dist2X ≈ 2.83 and dist2Y ≈ -1.41, so the first branch runs and ends at (11,
            // 52). Anchor (10, 48) gives dist2Y ≈ -5.66, so the else branch runs instead.
            if (dist2X > -dist2Y)
            {
                wpfTo = new WpfPoint(wpfTo.X - Math.Cos(angle.ToRad()) * dist2Y, bound.Y);
            }
            else
            {
                // sin(angle)·dist2Y equals bound.Y - point.Y up to rounding whenever the sine is
                // nonzero, so in that case this endpoint is the bound itself.
                wpfTo = new WpfPoint(bound.X, wpfTo.Y + Math.Sin(angle.ToRad()) * dist2Y);
            }

            // The arrow, dashes and text are added in that order, and the text sits at the
            // leader's end point.
            toolTip.Add(new Dashes(point, wpfTo));
            toolTip.Add(new Text(wpfTo, textPosition));

            return toolTip;
        }

        public override IList<Ruler> GenerateTriangleThreadingInsertRulers()
        {
            // Built from scratch. The first ruler is an InscribedCircleDiameter ruler across the
            // circle at ICCenterY, plus the circle itself with half that diameter as its radius.
            var vmRuler = HorizontalCustomRuler<InscribedCircleDiameter>(new Point(0.0, GetValue("ICCenterY")), new Point(GetValue<InscribedCircleDiameter>(), GetValue("ICCenterY")), GetValue<TheoreticalCuttingEdgeLength>() + RulerDistance * 2);
            var center = new Point(GetValue("ICCenterX"), GetValue("ICCenterY"));

            vmRuler.Add(CreateCircularRuler(center, GetValue<InscribedCircleDiameter>() / 2));

            // ProfileDistanceEx is measured between the thread start and the tooth point in local
            // coordinates, then translated by Thread1StartX and Thread1StartY.
            var vmRuler2 = HorizontalCustomRuler<ProfileDistanceEx>(new Point(GetValue("ThreadStartPointX"), GetValue("ThreadStartPointY")), new Point(GetValue("ThreadToothPointX"), GetValue("ThreadToothPointY")), GetValue("ThreadToothPointY") - RulerDistance);
            vmRuler2 = Transformer.TranslateRuler(vmRuler2, GetValue("Thread1StartX"), GetValue("Thread1StartY"));

            // ProfileDistanceEy starts as a vertical ruler from the origin, is rotated 120
            // degrees, and is then moved to y = ICCenterY and x = sqrt(L² - (L/2)²). That x equals
            // L·√3/2, the height of an equilateral triangle of side L; L = 16 gives ≈ 13.86.
            var vmRuler3 = VerticalLeftRuler<ProfileDistanceEy>(new Point(0d, 0d), new Point(GetValue("ThreadToothPointX"), GetValue("Thread1StartY") + GetValue("ThreadToothPointY")));
            vmRuler3 = Transformer.RotateRuler(vmRuler3, 120.0);
            vmRuler3 = Transformer.TranslateRuler(vmRuler3, Math.Sqrt(Math.Pow(GetValue<TheoreticalCuttingEdgeLength>(), 2.0) - Math.Pow(GetValue<TheoreticalCuttingEdgeLength>() / 2.0, 2.0)), GetValue("ICCenterY"));
            // These dashes are added after the rotation and translation, so their coordinates are
            // used as given. They run from Thread2Start to (TriangleWidth, ICCenterY) and on to
            // Thread2End.
            vmRuler3.Add(new Dashes(new Point(GetValue("Thread2StartX"), GetValue("Thread2StartY")).ToWPoint(), new Point(GetValue("TriangleWidth"), GetValue("ICCenterY")).ToWPoint()));
            vmRuler3.Add(new Dashes(new Point(GetValue("TriangleWidth"), GetValue("ICCenterY")).ToWPoint(), new Point(GetValue("Thread2EndX"), GetValue("Thread2EndY")).ToWPoint()));

            return new List<Ruler>()
            {
                vmRuler, vmRuler2, vmRuler3
            };
        }

        public override IList<Ruler> GenerateSingleEndedGroovingInsertRulers()
        {
            var vmRulers = base.GenerateSingleEndedGroovingInsertRulers();

            // The anchor x is InsertGaugeLength - CornerRadius + CircleTriangleHeight. The anchor
            // y is the negated inner expression. The bound is the anchor moved +RulerDistance in x
            // and -RulerDistance in y, for a +45 degree leader.
            var point = new WpfPoint(
                        GetValue<InsertGaugeLength>() - GetValue<CornerRadius>() + GetValue("CircleTriangleHeight"),
                        -(GetValue<InsertWidth>() / 2.0 - GetValue("CuttingOffset") - (GetValue<CornerRadius>() - GetValue("CircleTriangleHeight"))));

            vmRulers.Add(CreateCornerRadiusRuler(new[] { point },
                                                  new[] { 45.0 },
                                                  new WpfPoint(
                                                        GetValue<InsertGaugeLength>() - GetValue<CornerRadius>() + GetValue("CircleTriangleHeight") + RulerDistance,
                                                        -(GetValue<InsertWidth>() / 2.0 - GetValue("CuttingOffset") - (GetValue<CornerRadius>() - GetValue("CircleTriangleHeight")) + RulerDistance)), ETextPosition.Top));

            return vmRulers;
        }

        public override IList<Ruler> GenerateDoubleEndedGroovingInsertRulers()
        {
            var vmRulers = base.GenerateDoubleEndedGroovingInsertRulers();

            // Same anchor, bound and angle as the single-ended grooving insert.
            var point = new WpfPoint(
                    GetValue<InsertGaugeLength>() - GetValue<CornerRadius>() + GetValue("CircleTriangleHeight"),
                    -(GetValue<InsertWidth>() / 2.0 - GetValue("CuttingOffset") - (GetValue<CornerRadius>() - GetValue("CircleTriangleHeight"))));

            vmRulers.Add(CreateCornerRadiusRuler(new[] { point },
                                                  new[] { 45.0 },
                                                  new WpfPoint(
                                                        GetValue<InsertGaugeLength>() - GetValue<CornerRadius>() + GetValue("CircleTriangleHeight") + RulerDistance,
                                                        -(GetValue<InsertWidth>() / 2.0 - GetValue("CuttingOffset") - (GetValue<CornerRadius>() - GetValue("CircleTriangleHeight")) + RulerDistance)), ETextPosition.Top));

            return vmRulers;
        }

        public override IList<Ruler> GeneratePartingInsertStandardRulers()
        {
            var vmRulers = base.GeneratePartingInsertStandardRulers();

            var totalWidth = GetValue<InsertLength>();
            // 45 degree of the square
            var fortyFive = 45 - GetValue<CuttingEdgeAngleMajor>();
            // midCornerDistance is the diagonal of a RulerDistance square, RulerDistance·√2, so 5
            // gives ≈ 7.07. The bound lies that far from the anchor along the leader angle 45 -
            // CuttingEdgeAngleMajor. With a major angle of 0, the bound is the anchor plus (5,
            // -5).
            var midCornerDistance = Math.Sqrt(RulerDistance * RulerDistance + RulerDistance * RulerDistance);

            var topLeftCornerPoint = new WpfPoint(
                GetValue<CuttingWidth>() / 2.0 - GetValue("HorizontalDistanceToCornerObtuse"),
                -totalWidth + GetValue("VerticalDistanceToCornerObtuse") + GetValue("HeightOfCuttingEdgeAngleTriangle"));

            var cornerRadiusRulerTopLeft = CreateCornerRadiusRuler(new[] { topLeftCornerPoint },
                                                                    new[] { fortyFive },
                                                                    new WpfPoint(
                                                                            GetValue<CuttingWidth>() / 2.0 - GetValue("HorizontalDistanceToCornerObtuse") + Math.Cos(fortyFive.ToRad()) * midCornerDistance,
                                                                            -totalWidth + GetValue("VerticalDistanceToCornerObtuse") + GetValue("HeightOfCuttingEdgeAngleTriangle") - Math.Sin(fortyFive.ToRad()) * midCornerDistance), ETextPosition.Top);

            // Mirroring applies only to this corner callout. It happens before the 180-degree
            // rotation, which is then applied to every ruler, the base ones included.
            if (IsInsertFlipped())
            {
                cornerRadiusRulerTopLeft = Transformer.MirrorRuler(cornerRadiusRulerTopLeft, true, false);
            }

            vmRulers.Add(cornerRadiusRulerTopLeft);
            
            return vmRulers.Select(r => Transformer.RotateRuler(r, 180)).ToList();
        }

        public override IList<Ruler> GenerateTurningInsertKRulers()
        {
            var vmRulers = base.GenerateTurningInsertKRulers();

            // These two values are read from the same keys used in the point below. So the
            // horizontal pair and the vertical pair cancel, leaving the anchor at (SideLength +
            // SlopeHorizontal - TangentIntersectLengthAcute, -InsertWidth).
            var topLeftCornerVerticalDistance = GetValue("VerticalDistanceToCorner");
            var topLeftCornerHorizontalDistance = GetValue("HorizontalDistanceToCorner");

            var topLeftCornerPoint = new WpfPoint(
                                    GetValue("SideLength") + GetValue("SlopeHorizontal") - GetValue("TangentIntersectLengthAcute") + GetValue("HorizontalDistanceToCorner") - topLeftCornerHorizontalDistance,
                                    -GetValue("InsertWidth") + GetValue("VerticalDistanceToCorner") - topLeftCornerVerticalDistance);

            // The bound is RulerDistance along the 35-degree leader, as (cos, -sin). For example,
            // RulerDistance 5 adds (4.10, -2.87).
            const double angle = 35.0;
            vmRulers.Add(CreateCornerRadiusRuler(new[] { topLeftCornerPoint },
                                                  new[] { angle },
                                                  new WpfPoint(GetValue("SideLength") + GetValue("SlopeHorizontal") - GetValue("TangentIntersectLengthAcute") + GetValue("HorizontalDistanceToCorner") - topLeftCornerHorizontalDistance + RulerDistance * Math.Cos(angle.ToRad()),
                                                               -GetValue("InsertWidth") + GetValue("VerticalDistanceToCorner") - topLeftCornerVerticalDistance - RulerDistance * Math.Sin(angle.ToRad())), ETextPosition.Top));

            return vmRulers;
        }

        public override IList<Ruler> GenerateTurningInsertTRulers()
        {
            var vmRulers = base.GenerateTurningInsertTRulers();

            // With a 90-degree leader the bound is RulerDistance straight below the anchor in y,
            // and the leader ends there.
            var bottomRightCornerPoint = new WpfPoint(-GetValue("SideLength"), GetValue("DistanceCornerToRadiusAcute") - GetValue("Height"));

            vmRulers.Add(CreateCornerRadiusRuler(new[] { bottomRightCornerPoint },
                                                  new[] { 90.0 },
                                                  new WpfPoint(-GetValue("SideLength"), GetValue("DistanceCornerToRadiusAcute") - GetValue("Height") - RulerDistance), ETextPosition.Top));

            return vmRulers;
        }

        public override IList<Ruler> GenerateTurningInsertLRulers()
        {
            var vmRulers = base.GenerateTurningInsertLRulers();

            // 135-degree leader, with the bound moved RulerDistance back in both x and y from the
            // anchor.
            var midPoint = new WpfPoint(GetValue("HorizontalCornerToRadius"), -GetValue("CornerMidpointVertical"));

            vmRulers.Add(CreateCornerRadiusRuler(new[] { midPoint },
                                                  new[] { 135.0 },
                                                  new WpfPoint(GetValue("HorizontalCornerToRadius") - RulerDistance, -GetValue("CornerMidpointVertical") - RulerDistance), ETextPosition.Top));

            return vmRulers;
        }

        public override IList<Ruler> GenerateTurningInsertWRulers()
        {
            var vmRulers = base.GenerateTurningInsertWRulers();

            // The corner sits at the end of a SideLength edge tilted 10 degrees. For example,
            // SideLength 10 gives (-9.85, 1.74) before HeightToCorner - DistanceCornerToRadius is
            // subtracted in y.
            var bottomRightCornerHorizontal = -GetValue("SideLength") * Math.Cos(10d.ToRad());
            var bottomRightCornerVertical = GetValue("SideLength") * Math.Sin(10d.ToRad());

            var height = GetValue("HeightToCorner");
            var bottomRightCornerPoint = new WpfPoint(bottomRightCornerHorizontal, bottomRightCornerVertical - (height - GetValue("DistanceCornerToRadius")));

            vmRulers.Add(CreateCornerRadiusRuler(new[] { bottomRightCornerPoint },
                                                  new[] { 90.0 },
                                                  new WpfPoint(bottomRightCornerHorizontal, bottomRightCornerVertical - (height - GetValue("DistanceCornerToRadius")) - RulerDistance), ETextPosition.Top));
            return vmRulers;
        }

        protected override IList<Ruler> GenerateRhombusInsertRulers(double theoreticalCuttingEdgeRotation = 0.0)
        {
            var vmRulers = base.GenerateRhombusInsertRulers(theoreticalCuttingEdgeRotation);

            // The leader angle is CornerAngle/2 - 270. For example, CornerAngle 80 gives -230
            // degrees, the same direction as 130. The bound is the anchor moved RulerDistance back
            // in x and y.
            var leftPoint = new WpfPoint(
                            -GetValue<InscribedCircleDiameter>() + GetValue("HorizontalDistanceCornerToRadiusAcute"),
                            -GetValue("SideLength") - GetValue("UpperTriangleHeight") + GetValue("VerticalDistanceCornerToRadiusAcute"));
            vmRulers.Add(CreateCornerRadiusRuler(new[] { leftPoint },
                                                  new[] { GetValue("CornerAngle") / 2.0 - 270.0 },
                                                  new WpfPoint(-GetValue<InscribedCircleDiameter>() + GetValue("HorizontalDistanceCornerToRadiusAcute") - RulerDistance,
                    -GetValue("SideLength") - GetValue("UpperTriangleHeight") + GetValue("VerticalDistanceCornerToRadiusAcute") - RulerDistance), ETextPosition.Top));

            return vmRulers;
        }
    }
}
