/*
 * Builds the dimension rulers drawn over tool outlines: fixed sets for single- and double-ended
 * grooving inserts, the shared drawing primitives, and default rulers for common tool parameters.
 * Each ruler reads parameter values through GetValue/TryGetValue, which query ValueLookup by a
 * parameter type's simple name or by a raw string key. It then turns two measured points into a
 * ruler line plus dashed extension lines (CreateHorizontal/CreateVertical → CreateLinear) or into
 * an angular ruler (CreateAngular). The result is wrapped in a Ruler tagged with the parameter
 * type, optionally mirrored through Transformer.MirrorRuler, and given an empty-string Text
 * element at the ruler's midpoint.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes.Enums;
using ToolManager.Render;
using Point = ToolManager.Model.Geometry.Point;
using CornerRadius = ToolManager.Model.Parameters.CornerRadius;
using Vector = System.Windows.Vector;

namespace ToolManager.ViewModel.Ruler
{
    public abstract partial class RulerGenerator
    {
        /// <summary>
        /// Returns four rulers in this order: insert length, maximum cutting depth, cutting width
        /// and insert width. The horizontal ones share a ruler line at InsertWidth/2 +
        /// RulerDistance, so their labels sit on one row. The right end of the length and depth
        /// rulers is lowered by CuttingOffset + CornerRadius. For example, with InsertWidth 4,
        /// CuttingOffset 0.5 and CornerRadius 0.2, that end sits at y = 2 − 0.7 = 1.3, while the
        /// dashes still rise to y = 2 + RulerDistance.
        /// </summary>
        public virtual IList<Ruler> GenerateSingleEndedGroovingInsertRulers()
        {
            return new List<Ruler>
            {
                //insert length ruler
                HorizontalCustomRuler<InsertGaugeLength>
                (
                    new Point(0, GetValue<InsertWidth>() / 2 ,0),
                    new Point(GetValue<InsertGaugeLength>(), GetValue<InsertWidth>() / 2 - GetValue("CuttingOffset") - GetValue<CornerRadius>(), 0),  
                    GetValue<InsertWidth>() / 2 + RulerDistance
                ),

                //cutting depth maximum ruler
                HorizontalCustomRuler<CuttingDepthMaximumInsert>
                (
                    new Point(GetValue<InsertGaugeLength>() - GetValue<CuttingDepthMaximumInsert>(), GetValue<InsertWidth>() / 2, 0),
                    new Point(GetValue<InsertGaugeLength>(), GetValue<InsertWidth>() / 2 - GetValue("CuttingOffset") - GetValue<CornerRadius>(), 0),
                    GetValue<InsertWidth>() / 2 + RulerDistance
                ),

                //Cutting width ruler
                VerticalCustomRuler<CuttingWidth>
                (
                    new Point(GetValue<InsertGaugeLength>() - GetValue<CornerRadius>(), GetValue<InsertWidth>() / 2 - GetValue("CuttingOffset"), 0),
                    new Point(GetValue<InsertGaugeLength>() - GetValue<CornerRadius>(), -(GetValue<InsertWidth>() / 2 - GetValue("CuttingOffset")), 0),
                    GetValue<InsertGaugeLength>() + RulerDistance
                ),

               //Insert width ruler
                VerticalCustomRuler<InsertWidth>
                (
                    new Point(0, GetValue<InsertWidth>() / 2, 0),
                    new Point(0,  -GetValue<InsertWidth>() / 2, 0),
                    -RulerDistance
                ),
            };
        }

        /// <summary>
        /// Like the single-ended set, but the maximum cutting depth is measured at both ends. The
        /// length ruler starts at the lowered cutting edge instead of the insert corner. The insert
        /// width ruler is placed at x = CuttingDepthMaximumInsert instead of x = 0. Any missing
        /// required value throws KeyNotFoundException from GetValue before the list is returned.
        /// </summary>
        public virtual IList<Ruler> GenerateDoubleEndedGroovingInsertRulers()
        {
            var list = new List<Ruler>
            {
                //insert length ruler
                HorizontalCustomRuler<InsertGaugeLength>
                (
                    new Point(0, GetValue<InsertWidth>() / 2 - GetValue("CuttingOffset") - GetValue<CornerRadius>(), 0),
                    new Point(GetValue<InsertGaugeLength>(), GetValue<InsertWidth>() / 2 - GetValue("CuttingOffset") - GetValue<CornerRadius>(), 0),
                    GetValue<InsertWidth>() / 2 + RulerDistance
                ),
            };

            //cutting depth maximum start ruler
            var rulerLeft = HorizontalCustomRuler<CuttingDepthMaximumInsert>
                (
                    new Point(GetValue<CuttingDepthMaximumInsert>(), GetValue<InsertWidth>() / 2, 0),
                    new Point(0, GetValue<InsertWidth>() / 2 - GetValue("CuttingOffset") - GetValue<CornerRadius>(), 0),
                    GetValue<InsertWidth>() / 2 + RulerDistance
                );

            //cutting depth maximum end ruler
            var rulerRight = HorizontalCustomRuler<CuttingDepthMaximumInsert>
                (
                    new Point(GetValue<InsertGaugeLength>() - GetValue<CuttingDepthMaximumInsert>(), GetValue<InsertWidth>() / 2, 0),
                    new Point(GetValue<InsertGaugeLength>(), GetValue<InsertWidth>() / 2 - GetValue("CuttingOffset") - GetValue<CornerRadius>(), 0),
                    GetValue<InsertWidth>() / 2 + RulerDistance
                );

            // The left and right depth rulers are appended after the length ruler, giving the
            // order length, left depth, right depth, cutting width, insert width.
            list.Add(rulerLeft);
            list.Add(rulerRight);

            list.Add(
                //Cutting width ruler
                VerticalCustomRuler<CuttingWidth>
                (
                    new Point(GetValue<InsertGaugeLength>() - GetValue<CornerRadius>(), GetValue<InsertWidth>() / 2 - GetValue("CuttingOffset"), 0),
                    new Point(GetValue<InsertGaugeLength>() - GetValue<CornerRadius>(), -(GetValue<InsertWidth>() / 2 - GetValue("CuttingOffset")), 0),
                    GetValue<InsertGaugeLength>() + RulerDistance
                ));

            // The points stand at x = CuttingDepthMaximumInsert, but the ruler line is still at x
            // = −RulerDistance, so the dashes span that gap to the left.
            list.Add(
               //Insert width ruler
                VerticalCustomRuler<InsertWidth>
                (
                    new Point(GetValue<CuttingDepthMaximumInsert>(), GetValue<InsertWidth>() / 2, 0),
                    new Point(GetValue<CuttingDepthMaximumInsert>(), -GetValue<InsertWidth>() / 2, 0),
                    -RulerDistance
                ));

            return list;
        }

        #region Primitives

        /// <summary>
        /// Projects both points onto the horizontal line y = rulerPositionY; the ruler line joins
        /// the projections and each dash joins a projection to its point. For start (−5, 0), end
        /// (5, 0) and rulerPositionY −10, the line runs from (−5, −10) to (5, −10), with dashes up
        /// to y = 0.
        /// </summary>
        protected IList<IRulerRenderElement> CreateHorizontal(Point startPoint, Point endPoint, double rulerPositionY)
        {
            return CreateLinear(
                new System.Windows.Point(startPoint.X, rulerPositionY),
                new System.Windows.Point(startPoint.X, startPoint.Y),
                new System.Windows.Point(endPoint.X, rulerPositionY),
                new System.Windows.Point(endPoint.X, endPoint.Y));
        }

        /// <summary>
        /// Mirror of CreateHorizontal: both points are projected onto the vertical line x =
        /// rulerPositionX, and dashes run horizontally back to the measured points.
        /// </summary>
        protected IList<IRulerRenderElement> CreateVertical(Point startPoint, Point endPoint, double rulerPositionX)
        {
            return CreateLinear(
               new System.Windows.Point(rulerPositionX, startPoint.Y),
               new System.Windows.Point(startPoint.X, startPoint.Y),
               new System.Windows.Point(rulerPositionX, endPoint.Y),
               new System.Windows.Point(endPoint.X, endPoint.Y));
        }

        /// <summary>
        /// Returns exactly three elements: one Lines element between the two ruler-line points, and
        /// one Dashes element from each ruler-line point to its measured point. The callers pass
        /// start/end as top/bottom, so "top" does not guarantee the larger y.
        /// </summary>
        protected IList<IRulerRenderElement> CreateLinear(System.Windows.Point topPoint, System.Windows.Point topPointDashes, System.Windows.Point bottomPoint, System.Windows.Point bottomPointDashes)
        {
            return new List<IRulerRenderElement>
            {
                new Lines(topPoint, bottomPoint),
                new Dashes(topPoint, topPointDashes),
                new Dashes(bottomPoint, bottomPointDashes)

            };
        }

        /// <summary>
        /// Degrees are converted by ToRad before Math.Cos/Sin. With angle 0, both vectors equal (0,
        /// −1), the same as vertical, so each angular part shows 0°. With angle 10, left is about
        /// (−0.174, −0.985) and right about (0.174, −0.985): mirror images tilted outward. Each
        /// corner gets its own angular ruler against vertical, and Union merges both element lists
        /// into one Ruler tagged BellTaperAngle or TaperAngle.
        /// </summary>
        protected Ruler CreateTaperAngleRuler(System.Windows.Point leftCorner, System.Windows.Point rightCorner, bool isBell = false)
        {
            var angle = isBell ? GetValue<BellTaperAngle>() : GetValue<TaperAngle>();
            var leftRad = (90 + angle).ToRad();
            var rightRad = (-90 - angle).ToRad();

            var leftVector = new Vector(Math.Cos(leftRad), -Math.Sin(leftRad));
            var rightVector = new Vector(-Math.Cos(rightRad), Math.Sin(rightRad));

            var vertical = new Vector(0, -1);

            return new Ruler(isBell? typeof(BellTaperAngle) : typeof(TaperAngle), CreateAngular(leftCorner, leftVector, vertical)
                .Union(CreateAngular(rightCorner, vertical, rightVector)).ToList());
        }

        /// <summary>
        /// Draws an arc-style angle ruler from startPoint along two directions. Each direction gets
        /// a dash out to the arrow tip, a short line segment, and an arrow at the middle of that
        /// segment, plus one text label with the rounded angle between the directions.
        /// </summary>
        protected IList<IRulerRenderElement> CreateAngular(System.Windows.Point startPoint, Vector leftVector, Vector rightVector, double rulerLength = 0)
        {
            // A length of exactly 0, whether passed or defaulted, means three RulerDistances.
            if (rulerLength == 0)
                rulerLength = RulerDistance * 3;

            // Vector is a struct, so normalising changes only these parameter copies, not the
            // caller's vectors.
            leftVector.Normalize();
            rightVector.Normalize();
            // With RulerDistance 10 and the default length, rulerLength goes from 30 to 25 and
            // offset is 5. The segment then runs from 25 to 30 along each vector, and the arrow
            // sits at 27.5.
            rulerLength -= RulerDistance / 2d;
            var offset = RulerDistance / 2d;
            var leftPoint = startPoint + (leftVector * rulerLength);
            var leftPointArrow = startPoint + (leftVector * (rulerLength + offset));
            var rightPoint = startPoint + (rightVector * rulerLength);
            var rightPointArrow = startPoint + (rightVector * (rulerLength + offset));
            // Vector.AngleBetween returns signed degrees. The ±90 turns each arrow's rotation
            // perpendicular to its direction, on opposite sides for left and right.
            var angleL = Vector.AngleBetween(leftVector, new Vector(1, 0)) - 90;
            var angleR = Vector.AngleBetween(rightVector, new Vector(1, 0)) + 90;
            var angleBetween = Vector.AngleBetween(leftVector, rightVector);
            // Despite the name, this is the mean of angleL and angleR: min + (max − min)/2. It
            // sets the direction in which the label is pushed from the midpoint between the arrow
            // tips.
            var maxAngle = Math.Min(angleL, angleR) + ((Math.Max(angleL, angleR) - Math.Min(angleL, angleR)) / 2);
            // Math.Round defaults to banker's rounding, so 2.5 shows as "2°" and 3.5 as "4°". Abs
            // hides the sign of the angle.
            var angleString = Math.Abs((Math.Round(angleBetween))).ToString() + "°";
            // The label is moved 0.3 × rulerLength from the midpoint of the two arrow tips. The y
            // term is subtracted, matching the −sin convention used for the direction vectors.
            var angleTextPoint = new System.Windows.Point(((leftPointArrow.X + rightPointArrow.X) / 2) + 0.3 * rulerLength * Math.Cos(maxAngle.ToRad()), ((leftPointArrow.Y + rightPointArrow.Y) / 2) - (0.3 * rulerLength * Math.Sin(maxAngle.ToRad())));

            return new List<IRulerRenderElement>
            {
                new Lines(leftPoint, leftPointArrow),
                new Lines(rightPoint, rightPointArrow),
                new Dashes(startPoint, leftPointArrow),
                new Dashes(startPoint, rightPointArrow),
                new Arrow(leftPointArrow - ((leftPointArrow - leftPoint) / 2), angleL, RulerDistance),
                new Arrow(rightPointArrow - ((rightPointArrow - rightPoint) / 2), angleR, RulerDistance),
                new Text(angleTextPoint, ETextPosition.Center, angleString)

            };
        }

        /// <summary>
        /// Equal X and Y radii make the dashed EllipseGeometry a circle around the converted
        /// centre.
        /// </summary>
        protected IRulerRenderElement CreateCircularRuler(Point centerPoint, double radius)
        {
            return new Dashes(new EllipseGeometry(ToWPoint(centerPoint), radius, radius));
        }

        /// <summary>
        /// Builds a horizontal ruler with its line at y = height. Mirroring applies only to the
        /// line and dash elements created so far. The label is added afterwards, and its x is
        /// negated separately when isFlipped so it matches the mirrored side. isBottom compares
        /// only a.Y with height to choose the label anchor.
        /// </summary>
        protected Ruler HorizontalCustomRuler<T>(Point a, Point b, double height, bool isFlipped = false)
        {
            var renderElements = CreateHorizontal(a, b, height);
            var representation = new Ruler(typeof(T), renderElements);

            if (isFlipped)
                representation = Transformer.MirrorRuler(representation, true, false);

            var isBottom = a.Y < height;
            var textPoint = new System.Windows.Point(isFlipped ? -(a.X + b.X) / 2 : (a.X + b.X) / 2, height);
            representation.Add(HorizontalText(textPoint, isBottom));

            return representation;
        }

        /// <summary>
        /// Vertical counterpart of HorizontalCustomRuler. The line sits at x = `x`, and the label
        /// is placed at (±x, midpoint of a.Y and b.Y), negated when flipped. Comparing a.X with x
        /// chooses between the RightCenter and LeftCenter anchors.
        /// </summary>
        protected Ruler VerticalCustomRuler<T>(Point a, Point b, double x, bool isFlipped = false)
        {
            var renderElements = CreateVertical(a, b, x);
            var representation = new Ruler(typeof(T), renderElements);

            if (isFlipped)
                representation = Transformer.MirrorRuler(representation, true, false);

            var isRight = a.X < x;
            var textPoint = new System.Windows.Point(isFlipped ? -x : x, (a.Y + b.Y) / 2);
            representation.Add(VerticalText(textPoint, isRight));

            return representation;
        }

        /// <summary>
        /// The placement uses an exact equality test. Points at y = 0 get a ruler RulerDistance
        /// below them, and any other y, including negative values, puts it RulerDistance above a.Y.
        /// b.Y is ignored for placement.
        /// </summary>
        protected Ruler HorizontalRuler<T>(Point a, Point b)
        {
            var rulerPositionY = a.Y == 0 ? a.Y - RulerDistance : a.Y + RulerDistance;

            return HorizontalCustomRuler<T>(a, b, rulerPositionY);
        }

        /// <summary>
        /// The ruler goes RulerDistance to the left of the more negative x of the two points, so
        /// neither dash crosses the line.
        /// </summary>
        protected Ruler VerticalLeftRuler<T>(Point a, Point b)
        {
            return VerticalCustomRuler<T>(a, b, Math.Min(a.X, b.X) - RulerDistance);
        }

        /// <summary>
        /// The ruler goes RulerDistance to the right of the larger x of the two points.
        /// </summary>
        protected Ruler VerticalRightRuler<T>(Point a, Point b)
        {
            return VerticalCustomRuler<T>(a, b, Math.Max(a.X, b.X) + RulerDistance);
        }

        /// <summary>
        /// The label text is empty here; only its anchor position and alignment are decided.
        /// </summary>
        protected Text HorizontalText(System.Windows.Point textPoint, bool isBottom)
        {
            return new Text(textPoint, isBottom ? ETextPosition.CenterBottom : ETextPosition.CenterTop, "");
        }

        protected Text VerticalText(System.Windows.Point textPoint, bool isRight)
        {
            return new Text(textPoint, isRight ? ETextPosition.RightCenter : ETextPosition.LeftCenter, "");
        }

        /// <summary>
        /// A single cross mark of size RulerDistance/2 at the point, tagged with T.
        /// </summary>
        protected Ruler CrossRuler<T>(Point point)
        {
            return new Ruler(typeof(T), new List<IRulerRenderElement>
            {
                new Cross(new System.Windows.Point(point.X, point.Y), RulerDistance / 2)
            });
        }

        protected System.Windows.Point ToWPoint(Point p)
        {
            return new System.Windows.Point(p.X, p.Y);
        }

        /// <summary>
        /// The key is typeof(T).Name, the simple type name without namespace. A missing value
        /// throws a KeyNotFoundException without a message, which aborts the whole generate call.
        /// </summary>
        protected double GetValue<T>()
        {
            var value = ValueLookup(typeof(T).Name);

            if (!value.HasValue)
                throw new KeyNotFoundException();

            return (double)value;
        }

        /// <summary>
        /// String keys cover values that have no parameter type in this file, such as
        /// "CuttingOffset" and "MaxWidth".
        /// </summary>
        protected double GetValue(string s)
        {
            var value = ValueLookup(s);

            if (!value.HasValue)
                throw new KeyNotFoundException();

            return (double)value;
        }

        /// <summary>
        /// Returns 0 for a missing value, so an absent value and a stored 0 look the same. Callers
        /// use TryGetValue only as a presence test (&gt; 0 or == 0) and then read strictly through
        /// GetValue.
        /// </summary>
        protected double TryGetValue<T>()
        {
            return ValueLookup(typeof(T).Name).GetValueOrDefault();
        }

        protected double TryGetValue(string s)
        {
            return ValueLookup(s).GetValueOrDefault();
        }

        /// <summary>
        /// Creates centred, thin, 14-unit black text in the Futura typeface, formatted with the
        /// current culture and left-to-right flow.
        /// </summary>
        protected FormattedText FormatText(string textValue)
        {
            var txt = new FormattedText(textValue,
                CultureInfo.CurrentCulture,
                FlowDirection.LeftToRight,
                new Typeface("Futura"),
                14,
                Brushes.Black)
            { TextAlignment = TextAlignment.Center };

            txt.SetFontWeight(FontWeights.Thin);

            return txt;
        }
        #endregion

        #region Default Rulers

        /// <summary>
        /// Both points lie at y = 0, so HorizontalRuler places this ruler RulerDistance below the
        /// shaft.
        /// </summary>
        protected Ruler DefaultShaftDiameterRuler()
        {
            return HorizontalRuler<ShaftDiameter>
                (
                   new Point(-GetValue<ShaftDiameter>() / 2, 0, 0),
                   new Point(GetValue<ShaftDiameter>() / 2, 0, 0)
                );
        }

        /// <summary>
        /// The measured points drop by verticalOffset, but the ruler line stays at BodyLength +
        /// RulerDistance. A larger offset therefore only lengthens the dashes.
        /// </summary>
        protected Ruler DefaultFluteDiameterRuler(double verticalOffset = 0)
        {
            return HorizontalCustomRuler<FluteDiameter>
                (
                    new Point(-GetValue<FluteDiameter>() / 2, (GetValue<BodyLength>() - verticalOffset), 0),
                    new Point(GetValue<FluteDiameter>() / 2, (GetValue<BodyLength>() - verticalOffset), 0),
                    RulerDistance + GetValue<BodyLength>()
                );
        }

        /// <summary>
        /// Same layout as the flute diameter ruler, using ShoulderDiameter for the width.
        /// </summary>
        protected Ruler DefaultShoulderDiameterRuler(double verticalOffset = 0)
        {
            return HorizontalCustomRuler<ShoulderDiameter>
                (
                    new Point(-GetValue<ShoulderDiameter>() / 2, GetValue<BodyLength>() - verticalOffset, 0),
                    new Point(GetValue<ShoulderDiameter>() / 2, GetValue<BodyLength>() - verticalOffset, 0),
                    RulerDistance + GetValue<BodyLength>()
                );
        }
        /// <summary>
        /// Measures from the top flute edge (x = FluteDiameter/2 − bottomOffset, y = BodyLength)
        /// down to the shaft edge at y = 0. The line sits right of centre at MaxWidth/2 +
        /// RulerDistance, so it stays clear of the widest part.
        /// </summary>
        protected Ruler DefaultBodyLengthRuler(double bottomOffset = 0)
        {
            return VerticalCustomRuler<BodyLength>
                (
                    new Point(GetValue<FluteDiameter>() / 2 - bottomOffset, GetValue<BodyLength>(), 0),
                    new Point(GetValue<ShaftDiameter>() / 2, 0, 0),
                    RulerDistance + GetValue("MaxWidth") / 2
                );
        }

        /// <summary>
        /// Falls back to the shaft diameter when ShoulderDiameter is missing or not positive. The
        /// ruler sits on the left, mirroring the body length ruler at −(MaxWidth/2 +
        /// RulerDistance).
        /// </summary>
        protected Ruler DefaultShoulderLengthRuler(double bottomOffset = 0, double topOffset = 0)
        {
            var diameter = TryGetValue<ShoulderDiameter>() > 0 ? GetValue<ShoulderDiameter>() : GetValue<ShaftDiameter>();

            return VerticalCustomRuler<ShoulderLength>
                (
                    new Point(-GetValue<FluteDiameter>() / 2 + bottomOffset, GetValue<BodyLength>(), 0),
                    new Point(-diameter / 2 + topOffset, GetValue<BodyLength>() - GetValue<ShoulderLength>(), 0),
                    -RulerDistance - GetValue("MaxWidth") / 2
                );
        }

        /// <summary>
        /// Spans FluteLength downward from BodyLength − offsetY along the left flute edge. The top
        /// and bottom x values can be shifted independently.
        /// </summary>
        protected Ruler DefaultFluteLengthRuler(double bottomOffsetX = 0, double topOffsetX = 0, double offsetY = 0)
        {
            return VerticalCustomRuler<FluteLength>
                (
                     new Point(-GetValue<FluteDiameter>() / 2 + bottomOffsetX, GetValue<BodyLength>() - offsetY, 0),
                     new Point(-GetValue<FluteDiameter>() / 2 + topOffsetX, GetValue<BodyLength>() - GetValue<FluteLength>() - offsetY, 0),
                     -RulerDistance - GetValue<FluteDiameter>() / 2
                );
        }

        /// <summary>
        /// Starts where the shoulder ends (BodyLength − ShoulderLength) and spans TaperLength
        /// further down. VerticalLeftRuler keeps the line left of both diameters.
        /// </summary>
        protected Ruler DefaultTaperLengthRuler()
        {
            return VerticalLeftRuler<TaperLength>
                (
                    new Point(-GetValue<ShoulderDiameter>() / 2, GetValue<BodyLength>() - GetValue<ShoulderLength>(), 0),
                    new Point(-GetValue<ShaftDiameter>() / 2, GetValue<BodyLength>() - GetValue<ShoulderLength>() - GetValue<TaperLength>(), 0)
                );
        }

        protected Ruler DefaultTipDiameterRuler()
        {
            return HorizontalRuler<TipDiameter>
                (
                    new Point(-GetValue<TipDiameter>() / 2, GetValue<BodyLength>(), 0),
                    new Point(GetValue<TipDiameter>() / 2, GetValue<BodyLength>(), 0)
                );
        }

        /// <summary>
        /// Uses half the tip diameter when one is present and positive, otherwise half the flute
        /// diameter. The two corners are ±(that half + xOffset) at BodyLength − yOffset.
        /// </summary>
        protected Ruler DefaultTaperAngleRuler(double xOffset = 0, double yOffset = 0)
        {
            var diameter = (TryGetValue<TipDiameter>() > 0 ? GetValue<TipDiameter>() : GetValue<FluteDiameter>()) / 2;

            return CreateTaperAngleRuler
                (
                   new System.Windows.Point(-diameter - xOffset, GetValue<BodyLength>() - yOffset),
                   new System.Windows.Point(diameter + xOffset, GetValue<BodyLength>() - yOffset)
                );
        }

        /// <summary>
        /// Both points lie on the chamfer: one is ChamferDistance right of the left flute edge at
        /// the top, and the other is ChamferDistance down on the edge itself. The ruler therefore
        /// shows the chamfer's vertical extent.
        /// </summary>
        protected Ruler DefaultChamferDistanceRuler(double yOffset = 0)
        {
            return VerticalLeftRuler<ChamferDistance>
                (
                    new Point(-GetValue<FluteDiameter>() / 2 + GetValue<ChamferDistance>(), GetValue<BodyLength>() - yOffset, 0),
                    new Point(-GetValue<FluteDiameter>() / 2, GetValue<BodyLength>() - GetValue<ChamferDistance>() - yOffset, 0)
                );
        }

        /// <summary>
        /// The points sit half a pitch inside the left flute edge and span one pitch down from
        /// BodyLength. For pitch 1.5, they are at x = −FluteDiameter/2 + 0.75.
        /// </summary>
        protected Ruler DefaultThreadPitchRuler()
        {
            var offset = GetValue<ThreadPitch>() / 2;

            return VerticalCustomRuler<ThreadPitch>
                (
                     new Point(-GetValue<FluteDiameter>() / 2 + offset, GetValue<BodyLength>(), 0),
                     new Point(-GetValue<FluteDiameter>() / 2 + offset, GetValue<BodyLength>() - GetValue<ThreadPitch>(), 0),
                     -GetValue<FluteDiameter>() / 2 - RulerDistance
                );
        }

        /// <summary>
        /// The directions lie at 90 ± TipAngle/2 degrees, with y taken as −sin. For TipAngle 118,
        /// the left direction is about (−0.857, −0.515) and the right is (0.857, −0.515), symmetric
        /// about (0, −1). CreateAngular then labels the angle between them, which equals TipAngle
        /// for values below 180.
        /// </summary>
        protected Ruler DefaultTipAngleRuler()
        {
            var center = new System.Windows.Point(0, GetValue<BodyLength>());
            var leftRad = (90 + GetValue<TipAngle>() / 2).ToRad();
            var rightRad = (90 - GetValue<TipAngle>() / 2).ToRad();

            var leftVector = new Vector(Math.Cos(leftRad), -Math.Sin(leftRad));
            var rightVector = new Vector(Math.Cos(rightRad), -Math.Sin(rightRad));

            return new Ruler(typeof(TipAngle), CreateAngular
                (
                    center, leftVector, rightVector
                ));
        }
        /// <summary>
        /// The start width takes the first non-zero of FunctionalWidth, HeadWidth, ShankWidth and
        /// ShankDiameter; the end width skips FunctionalWidth. Subtracting diameter/2 measures x
        /// from the shank centre. For HeadWidth 25 and ShankDiameter 20, both points are at x = 15
        /// and the ruler at 15 + RulerDistance. The ruler spans y from ShankLength to ShankLength +
        /// HeadLength.
        /// </summary>
        protected Ruler DefaultHeadLengthRuler(double bottomOffsetX = 0)
        {
            var start = TryGetValue<FunctionalWidth>() == 0 ? TryGetValue<HeadWidth>() == 0 ? TryGetValue<ShankWidth>() == 0 ? GetValue<ShankDiameter>() : GetValue<ShankWidth>() : GetValue<HeadWidth>() : GetValue<FunctionalWidth>();
            var end = TryGetValue<HeadWidth>() == 0 ? TryGetValue<ShankWidth>() == 0 ? GetValue<ShankDiameter>() : GetValue<ShankWidth>() : GetValue<HeadWidth>();
            var diameter = TryGetValue<ShankDiameter>() == 0 ? GetValue<ShankWidth>() : GetValue<ShankDiameter>();

            return VerticalCustomRuler<HeadLength>
              (
                  new Point(start - diameter / 2, GetValue<HeadLength>() + GetValue<ShankLength>(), 0),
                  new Point(end - diameter / 2 - bottomOffsetX, GetValue<ShankLength>(), 0),
                  Math.Max(end, start) - diameter / 2 + RulerDistance,
                  IsHolderFlipped()
              );

        }

        /// <summary>
        /// cuttingAngle is used directly in Math.Tan, so it must be given in radians, while
        /// HeadTopAngle is converted from degrees. The ends drop below the head top by tan(π −
        /// cuttingAngle − HeadTopAngle) × funcWidth and tan(cuttingAngle) × (HeadWidth −
        /// funcWidth). When funcWidth falls back to HeadWidth, the end drop is 0.
        /// </summary>
        protected Ruler DefaultHeadWidthRuler(double cuttingAngle)
        {
            var funcWidth = TryGetValue<FunctionalWidth>() == 0 ? TryGetValue<HeadWidth>() == 0 ? TryGetValue<ShankWidth>() == 0 ? GetValue<ShankDiameter>() : GetValue<ShankWidth>() : GetValue<HeadWidth>() : GetValue<FunctionalWidth>();
            var yOffsetStart = Math.Tan(Math.PI - cuttingAngle - GetValue<HeadTopAngle>().ToRad()) * funcWidth;
            var widthRemainder = GetValue<HeadWidth>() - funcWidth;
            var yOffsetEnd = Math.Tan(cuttingAngle) * widthRemainder;
            var diameter = TryGetValue<ShankDiameter>() == 0 ? GetValue<ShankWidth>() : GetValue<ShankDiameter>();

            return HorizontalCustomRuler<HeadWidth>
               (
                   new Point(-diameter / 2, GetValue<HeadLength>() + GetValue<ShankLength>() - yOffsetStart, 0),
                   new Point(GetValue<HeadWidth>() - diameter / 2, GetValue<HeadLength>() + GetValue<ShankLength>() - yOffsetEnd, 0),
                   GetValue<HeadLength>() + GetValue<ShankLength>() + RulerDistance,
                   IsHolderFlipped()
               );
        }

        /// <summary>
        /// Spans UpperHeadWidth ending at the given width, shifted by half the shank size. Only the
        /// start point drops by offsetY; the end stays at the head top, HeadLength + ShankLength.
        /// </summary>
        protected Ruler DefaultUpperHeadWidthRuler(double width, double offsetY = 0)
        {
            var diameter = TryGetValue<ShankDiameter>() == 0 ? GetValue<ShankWidth>() : GetValue<ShankDiameter>();

            return HorizontalCustomRuler<UpperHeadWidth>
                (
                     new Point(width - GetValue<UpperHeadWidth>() - diameter / 2, GetValue<HeadLength>() + GetValue<ShankLength>() - offsetY, 0),
                     new Point(width - diameter / 2, GetValue<HeadLength>() + GetValue<ShankLength>(), 0),
                     GetValue<HeadLength>() + GetValue<ShankLength>() + RulerDistance,
                     IsHolderFlipped()
                );
        }
        #endregion
    }
}
