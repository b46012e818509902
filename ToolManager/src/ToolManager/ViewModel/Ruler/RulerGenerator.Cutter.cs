/*
 * Builds the lists of dimension rulers drawn on tool previews for cutters (countersinks, spot
 * drills, taps) and for milling and turning holders. Each method reads parameter values with
 * GetValue<T>() or GetValue("name") and derives corner points, offsets and arc directions from
 * them. It then combines Default*Ruler helpers with custom vertical, horizontal and angular rulers
 * into a new list in display order. Shank-based holders put the shank's centre line at x = 0, so
 * its left edge is -ShankWidth / 2 and head corners sit at width minus ShankWidth / 2. Custom
 * rulers receive IsHolderFlipped(); arcs made with CreateAngular are mirrored separately with
 * Transformer.MirrorRuler.
 */
using ToolManager.Extensions;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Render;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ToolManager.Helpers;
using Point = ToolManager.Model.Geometry.Point;
using Vector = System.Windows.Vector;

namespace ToolManager.ViewModel.Ruler
{
    public abstract partial class RulerGenerator
    {
        public virtual IList<Ruler> GenerateCounterSinkRulers()
        {
            // The tip is a full cone, so half the flute diameter is its base radius.
            var tipRadius = GetValue<FluteDiameter>() / 2;
            // Axial length of the cone is radius / tan(half tip angle): FluteDiameter 10 and
            // TipAngle 90 give 5 / tan(45°) = 5. A TipAngle of 0 makes the tangent 0, and the
            // double division gives infinity.
            var firstToBodyJointZ = tipRadius / Math.Tan((GetValue<TipAngle>() / 2).ToRad());

            // The same half flute diameter is the offset argument for the body, shoulder and flute
            // length rulers.
            return new List<Ruler>
            {
                DefaultShaftDiameterRuler(),
                DefaultFluteDiameterRuler(firstToBodyJointZ),
                DefaultBodyLengthRuler(GetValue<FluteDiameter>() / 2),
                DefaultShoulderDiameterRuler(GetValue<FluteLength>()),
                DefaultShoulderLengthRuler(GetValue<FluteDiameter>() / 2),
                DefaultFluteLengthRuler(GetValue<FluteDiameter>() / 2),
                DefaultTipAngleRuler(),
            };
        }

        public virtual IList<Ruler> GenerateSpotDrillRulers()
        {
            // The spot drill tip is a truncated cone ending in a flat of TipDiameter, so only the
            // radial step (FluteDiameter - TipDiameter) / 2 is divided by tan(half angle): 10, 2
            // and 90° give 4 / 1 = 4.
            var firstToBodyJointZ = (GetValue<FluteDiameter>() - GetValue<TipDiameter>()) / 2 / Math.Tan(GetValue<TipAngle>().ToRad() / 2);
            // The left flank direction sits at 90° plus half the tip angle; TipAngle 90 gives
            // 135°, and with y negated the vector is about (-0.707, -0.707).
            var normalVectorAngleFromX = (90 + GetValue<TipAngle>() / 2).ToRad();
            // The mirrored angle -135° with both components sign-flipped gives about (0.707,
            // -0.707), the right flank reflected across the vertical axis.
            var normalVectorAngleFromXR = (-90 - GetValue<TipAngle>() / 2).ToRad();
            var normal = new Vector(Math.Cos(normalVectorAngleFromX), -Math.Sin(normalVectorAngleFromX));
            var normalR = new Vector(-Math.Cos(normalVectorAngleFromXR), Math.Sin(normalVectorAngleFromXR));
            // Both half arcs meet the straight-down direction, so each spans TipAngle / 2 and
            // together they show the full tip angle.
            var direction = new Vector(0, -1);

            // Two half arcs start at the edges of the flat tip, at ±TipDiameter / 2 and height
            // BodyLength. LINQ Union joins their elements and drops duplicates before they are
            // wrapped in one TipAngle ruler.
            var tipAngleR = new Ruler(
                typeof(TipAngle),
                CreateAngular(new System.Windows.Point(-GetValue<TipDiameter>() / 2, GetValue<BodyLength>()), normal, direction).Union(
                    CreateAngular(new System.Windows.Point(GetValue<TipDiameter>() / 2, GetValue<BodyLength>()), direction, normalR)).ToList());

            // Flute diameter uses the truncated-cone length computed above. The body, shoulder and
            // flute length rulers get the radial step instead.
            return new List<Ruler>
            {
                DefaultShaftDiameterRuler(),
                DefaultFluteDiameterRuler(firstToBodyJointZ),
                DefaultBodyLengthRuler((GetValue<FluteDiameter>() - GetValue<TipDiameter>()) / 2),
                DefaultShoulderDiameterRuler(GetValue<FluteLength>()),
                DefaultShoulderLengthRuler((GetValue<FluteDiameter>() - GetValue<TipDiameter>()) / 2),
                DefaultTaperLengthRuler(),
                DefaultFluteLengthRuler((GetValue<FluteDiameter>() - GetValue<TipDiameter>()) / 2),
                tipAngleR,
                DefaultTipDiameterRuler()
            };
        }

        public virtual IList<Ruler> GenerateTapRightRulers()
        {
            // Thread height is read by string key rather than by parameter type.
            var tipAngle = GetValue<TipAngle>();
            var tipRadius = GetValue<FluteDiameter>() / 2;
            var threadHeight = GetValue("ThreadHeight");
            // At 180° or more the tip is treated as flat and the chamfer has no radial drop.
            // Otherwise the chamfer drops from the flute radius to the thread root.
            var firstToBodyJointZ = tipAngle < 180 ? tipRadius - threadHeight : 0;
            // Converts the radial drop to axial length: FluteDiameter 10, ThreadHeight 1 and
            // TipAngle 120 give 4 / tan(60°) ≈ 2.309. With a flat tip the drop is 0, so the result
            // is 0.
            var firstToBodyJointZ2 = firstToBodyJointZ / Math.Tan((tipAngle / 2.0).ToRad());
            // The ruler is typed ThreadPitch. Both ends lie at the thread-root x on the left side
            // and are exactly one ThreadPitch apart axially, starting just above the chamfer. It
            // is placed RulerDistance outside the left flute edge.
            var tipAngleR = VerticalCustomRuler<ThreadPitch>(
                new Point(-GetValue<FluteDiameter>() / 2 + threadHeight, GetValue<BodyLength>() - firstToBodyJointZ2, 0),
                new Point(-GetValue<FluteDiameter>() / 2 + threadHeight, GetValue<BodyLength>() - GetValue<ThreadPitch>() - firstToBodyJointZ2, 0),
                -GetValue<FluteDiameter>() / 2 - RulerDistance);
            // Flute diameter is offset by half a pitch plus the chamfer length. The length rulers
            // use thread height plus the radial drop.
            return new List<Ruler>
            {
                DefaultShaftDiameterRuler(),
                DefaultFluteDiameterRuler(GetValue<ThreadPitch>() / 2 + firstToBodyJointZ2),
                DefaultBodyLengthRuler(threadHeight + firstToBodyJointZ),
                DefaultShoulderDiameterRuler(GetValue<FluteLength>()),
                DefaultShoulderLengthRuler(threadHeight + firstToBodyJointZ),
                DefaultTaperLengthRuler(),
                DefaultTipAngleRuler(),
                tipAngleR,
                DefaultFluteLengthRuler(threadHeight + firstToBodyJointZ)
            };
        }

        public virtual IList<Ruler> GenerateTapLeftRulers()
        {
            // Left-hand taps reuse the right-hand set unchanged, so any change there applies to
            // both.
            return GenerateTapRightRulers();
        }

        public virtual IList<Ruler> GenerateMillingHolderRulers()
        {
            // Milling holders get only the overall length ruler.
            return new List<Ruler>() { DefaultMillingHolderTotalLengthRuler() };
        }

        public virtual IList<Ruler> GenerateCylindricalShankDrillLatheHolderRulers()
        {
            // Cylindrical shanks are dimensioned by diameter; the square-shank variant below uses
            // width instead.
            return new List<Ruler>()
            {
                DefaultShankLengthRuler(),
                DefaultShankDiameterRuler(),
                DefaultHolderTotalLengthRuler(),
            };
        }

        public virtual IList<Ruler> GenerateSquareShankDrillLatheHolderRulers()
        {
            return new List<Ruler>()
            {
                DefaultShankLengthRuler(),
                DefaultShankWidthRuler(),
                DefaultHolderTotalLengthRuler(),
            };
        }
        public virtual IList<Ruler> GenerateHolderARRulers()
        {
            // Shank rulers come first, followed by the insert rulers from InsertRHolderADO. The CR
            // and DR variants build the same list.
            var rulers = new List<Ruler>()
            {
                DefaultShankLengthRuler(),
                DefaultShankWidthRuler()
            };
            rulers.AddRange(InsertRHolderADO());

            return rulers;
        }

        public virtual IList<Ruler> GenerateHolderAWRulers()
        {
            // Unlike the R variants, no shank rulers are added here. The whole list comes from the
            // W-specific helper, and AW, DW and EW differ only in its numeric argument.
            var rulers = new List<Ruler>();
            rulers.AddRange(InsertWSpecificExternalTurningHolderRulers(90));
            return rulers;
        }
        public virtual IList<Ruler> GenerateHolderAStandardRulers()
        {
            // HeadLength ruler on the head's right edge, from the top of the head down to the
            // shank end. It is offset RulerDistance to the right.
            var headHeightR = VerticalCustomRuler<HeadLength>(
                new Point(GetValue<HeadWidth>() - GetValue<ShankWidth>() / 2, GetValue<HeadLength>() + GetValue<ShankLength>(), 0),
                new Point(GetValue<HeadWidth>() - GetValue<ShankWidth>() / 2, GetValue<ShankLength>(), 0),
                GetValue<HeadWidth>() - GetValue<ShankWidth>() / 2 + RulerDistance, IsHolderFlipped());
            // Spans from the shank's left edge, lowered by HeightOfUpperTriangle, to the head's
            // top-right corner. It is placed RulerDistance above the head.
            var headWidthR = HorizontalCustomRuler<HeadWidth>(
                new Point(-GetValue<ShankWidth>() / 2, GetValue<ShankLength>() + GetValue<HeadLength>() - GetValue("HeightOfUpperTriangle"), 0),
                new Point(GetValue<HeadWidth>() - GetValue<ShankWidth>() / 2, GetValue<ShankLength>() + GetValue<HeadLength>(), 0),
                GetValue<HeadLength>() + GetValue<ShankLength>() + RulerDistance, IsHolderFlipped());
            // The arc sits at the top-right corner between straight down and a direction at 90° -
            // HeadTopAngle. HeadTopAngle 30 gives about (-0.5, -0.866), which is 30° from (0, -1),
            // so the arc spans exactly HeadTopAngle.
            var topAngle = new Ruler(typeof(HeadTopAngle),
                CreateAngular(new System.Windows.Point(GetValue<HeadWidth>() - GetValue<ShankWidth>() / 2, GetValue<ShankLength>() + GetValue<HeadLength>()),
                new Vector(0, -1),
                new Vector(-Math.Cos((90 - GetValue<HeadTopAngle>()).ToRad()), -Math.Sin((90 - GetValue<HeadTopAngle>()).ToRad()))));

            // The arc uses raw coordinates and gets no flip flag, so it must be mirrored here to
            // match the flipped custom rulers.
            if (IsHolderFlipped())
            {
                topAngle = Transformer.MirrorRuler(topAngle, true, false);
            }
            return new List<Ruler>()
            {
                DefaultShankLengthRuler(),
                DefaultShankWidthRuler(),
                headHeightR,
                headWidthR,
                topAngle,
                DefaultHolderTotalLengthRuler(),
            };
        }

        public virtual IList<Ruler> GenerateHolderBRulers()
        {
            // 75° converted to radians; E passes π/3 (60°) and H passes 2π/9 (40°) to the same
            // helper.
            return DefaultHeadTopAngleHolderRulers(75.0.ToRad());
        }

        public virtual IList<Ruler> GenerateHolderCStandardRulers()
        {
            // Head length ruler with a zero offset plus the shank and total-length rulers.
            return new List<Ruler>()
            {
                DefaultHeadLengthRuler(0),
                DefaultShankLengthRuler(),
                DefaultShankWidthRuler(),
                DefaultHolderTotalLengthRuler()
            };
        }
        public virtual IList<Ruler> GenerateHolderCRRulers()
        {
            var rulers = new List<Ruler>()
            {
                DefaultShankLengthRuler(),
                DefaultShankWidthRuler()
            };
            rulers.AddRange(InsertRHolderADO());

            return rulers;
        }
        public virtual IList<Ruler> GenerateHolderDRRulers()
        {
            var rulers = new List<Ruler>()
            {
                DefaultShankLengthRuler(),
                DefaultShankWidthRuler()
            };
            rulers.AddRange(InsertRHolderADO());

            return rulers;
        }

        public virtual IList<Ruler> GenerateHolderDWRulers()
        {
            var rulers = new List<Ruler>();
            rulers.AddRange(InsertWSpecificExternalTurningHolderRulers(45));
            return rulers;
        }

        public virtual IList<Ruler> GenerateHolderDStandardRulers()
        {
            // The vertical ruler runs from the cutting tip at FunctionalWidth down to the head's
            // right edge at the shank end. It is placed to the right of HeadWidth.
            var headHeightR = VerticalCustomRuler<HeadLength>(
                new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2, GetValue<HeadLength>() + GetValue<ShankLength>(), 0),
                new Point(GetValue<HeadWidth>() - GetValue<ShankWidth>() / 2, GetValue<ShankLength>(), 0),
                GetValue<HeadWidth>() - GetValue<ShankWidth>() / 2 + RulerDistance, IsHolderFlipped());
            // Both ends are lowered from the head top by separately named heights:
            // HeadCuttingHeight on the left and HeightToTopFromCuttingSide on the right.
            var headWidthR = HorizontalCustomRuler<HeadWidth>(new Point(-GetValue<ShankWidth>() / 2, GetValue<ShankLength>() + GetValue<HeadLength>() - GetValue("HeadCuttingHeight"), 0),
                new Point(GetValue<HeadWidth>() - GetValue<ShankWidth>() / 2, GetValue<ShankLength>() + GetValue<HeadLength>() - GetValue("HeightToTopFromCuttingSide"), 0),
                GetValue<HeadLength>() + GetValue<ShankLength>() + RulerDistance, IsHolderFlipped());
            // The first direction points at -45°. The second is the reverse of 135° -
            // HeadTopAngle, which is 315° - HeadTopAngle, so the arc spans HeadTopAngle.
            // HeadTopAngle 90° gives (0.707, -0.707) and (-0.707, -0.707).
            var topAngle = new Ruler(typeof(HeadTopAngle),
                CreateAngular(new System.Windows.Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2, GetValue<ShankLength>() + GetValue<HeadLength>()),
                new Vector((Math.Cos(45.0.ToRad())), -Math.Sin(45.0.ToRad())),
                new Vector(-Math.Cos((Math.PI - (45.0.ToRad()) - GetValue<HeadTopAngle>().ToRad())), -Math.Sin((Math.PI - (45.0.ToRad()) - GetValue<HeadTopAngle>().ToRad())))));
            // As with the A holder, only the angular ruler needs explicit mirroring.
            if (IsHolderFlipped())
            {
                topAngle = ToolManager.Helpers.Transformer.MirrorRuler(topAngle, true, false);
            }
            return new List<Ruler>()
            {
                DefaultShankLengthRuler(),
                DefaultShankWidthRuler(),
                headHeightR,
                headWidthR,
                topAngle,
                DefaultHolderTotalLengthRuler(),
            };
        }

        public virtual IList<Ruler> GenerateHolderEStandardRulers()
        {
            return DefaultHeadTopAngleHolderRulers((Math.PI * 1) / 3);
        }

        public virtual IList<Ruler> GenerateHolderEWRulers()
        {
            var rulers = new List<Ruler>();
            rulers.AddRange(InsertWSpecificExternalTurningHolderRulers(60));
            return rulers;
        }

        public virtual IList<Ruler> GenerateHolderFRulers()
        {
            // Horizontal run of the head side: tan(90° - HeadTopAngle) × HeadLength. HeadTopAngle
            // 45 and HeadLength 30 give 30.
            var headSideLength = Math.Tan((90.0 - GetValue<HeadTopAngle>()).ToRad()) * GetValue<HeadLength>();
            // Despite its name this is a length. The angle falls 25° / HeadWidth for each unit
            // that UpperHeadWidth is narrower: HeadWidth 25 and UpperHeadWidth 20 give 65°, and
            // tan(65°) × 5 ≈ 10.72.
            var sideAngle = Math.Tan((70.0 - (25.0 / GetValue<HeadWidth>()) * (GetValue<HeadWidth>() - GetValue<UpperHeadWidth>())).ToRad()) * (GetValue<HeadWidth>() - GetValue<UpperHeadWidth>());
            return new List<Ruler>()
            {
                DefaultHeadLengthRuler(headSideLength),
                DefaultHeadWidthRuler(Math.PI / 2),
                DefaultUpperHeadWidthRuler(GetValue<HeadWidth>()),
                DefaultShankLengthRuler(),
                DefaultShankWidthRuler(),
                DefaultHeadSideAngleRuler(),
                HorizontalCustomRuler<HeadWidth>(
                    new Point(-GetValue<ShankWidth>() / 2, GetValue<HeadLength>() + GetValue<ShankLength>() - sideAngle, 0),
                    new Point(GetValue<HeadWidth>() - GetValue<ShankWidth>() / 2, GetValue<HeadLength>() + GetValue<ShankLength>(), 0),
                    GetValue<HeadLength>() + GetValue<ShankLength>() + RulerDistance, IsHolderFlipped()),
                DefaultHolderTotalLengthRuler()
            };
        }

        public virtual IList<Ruler> GenerateHolderGStandardRulers()
        {
            // Same falling-angle rule as the F holder, based on FunctionalWidth: 20 and
            // UpperHeadWidth 10 give 70 - 1.25 × 10 = 57.5°.
            var angleG = 70.0 - (25.0 / GetValue<FunctionalWidth>()) * (GetValue<FunctionalWidth>() - GetValue<UpperHeadWidth>());
            // UpperHeadWidth 10 with HeadTopAngle 45 gives 10 / tan(45°) = 10.
            var sideLength = GetValue<UpperHeadWidth>() / Math.Tan(GetValue<HeadTopAngle>().ToRad());
            // tan(57.5°) × (20 - 10) ≈ 15.70, so the FunctionalWidth ruler below gets about 25.70
            // for these numbers.
            var heightToFunctionalWidth = Math.Tan(angleG.ToRad()) * (GetValue<FunctionalWidth>() - GetValue<UpperHeadWidth>());
            return new List<Ruler>()
            {
                VerticalCustomRuler<HeadLength>(
                    new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2, GetValue<HeadLength>() + GetValue<ShankLength>(), 0),
                    new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2, GetValue<ShankLength>(), 0),
                    GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2 + RulerDistance, IsHolderFlipped()),
                DefaultUpperHeadWidthRuler(GetValue<FunctionalWidth>(), sideLength),
                DefaultShankLengthRuler(),
                DefaultShankWidthRuler(),
                DefaultHeadTopAngleRuler(Math.PI / 2),
                DefaultFunctionalWidthValueDefinedRuler(sideLength + heightToFunctionalWidth),
                DefaultHolderTotalLengthRuler()
            };
        }
        public virtual IList<Ruler> GenerateHolderGRNeckRulers()
        {
            // Functional length replaces ShankLength + HeadLength as the y of the cutting tip for
            // every ruler in this method.
            var functionalLength = GetValue("FunctionalLength");
            var Rs = new List<Ruler>()
            {
                DefaultShankWidthRuler(),
                DefaultShankLengthRuler(),
            };
            // Half the difference between the two functional widths: 20 and 16 give 2. It shifts
            // the tip point inward and down.
            var delta = (GetValue<FunctionalWidth>() - GetValue<FunctionalWidthSecondary>()) / 2;
            // Both width rulers start at the same left point on the shank edge, below the tip by
            // CuttingDepthMaximum plus HeightOfHeadBackTriangle.
            Rs.Add(HorizontalCustomRuler<FunctionalWidth>(new Point(-GetValue<ShankWidth>() / 2, functionalLength - GetValue<CuttingDepthMaximum>() - GetValue("HeightOfHeadBackTriangle"), 0), new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2, functionalLength - delta, 0), functionalLength + RulerDistance, IsHolderFlipped()));
            Rs.Add(HorizontalCustomRuler<FunctionalWidthSecondary>(new Point(-GetValue<ShankWidth>() / 2, functionalLength - GetValue<CuttingDepthMaximum>() - GetValue("HeightOfHeadBackTriangle"), 0), new Point(GetValue<FunctionalWidthSecondary>() - GetValue<ShankWidth>() / 2, functionalLength - GetValue<CuttingDepthMaximum>(), 0), functionalLength + RulerDistance, IsHolderFlipped()));
            // Runs from the tip at functionalLength to a point HeadLength below it on the
            // FunctionalWidth edge.
            Rs.Add(VerticalCustomRuler<HeadLength>(
                new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2 - delta, functionalLength, 0),
                new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2, functionalLength - GetValue<HeadLength>(), 0),
                GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2 + RulerDistance, IsHolderFlipped()));
            // Measures from the tip down to the secondary-width corner at CuttingDepthMaximum. It
            // is positioned from the shank's left edge.
            Rs.Add(VerticalCustomRuler<CuttingDepthMaximum>(
                 new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2 - delta, functionalLength, 0),
                 new Point(GetValue<FunctionalWidthSecondary>() - GetValue<ShankWidth>() / 2, functionalLength - GetValue<CuttingDepthMaximum>(), 0),
                 -GetValue<ShankWidth>() / 2 + RulerDistance, IsHolderFlipped()));
            // Total length runs from y = 0 at the TopWidth x up to the tip and sits RulerDistance
            // beyond MaxWidth.
            Rs.Add(VerticalCustomRuler<TotalLength>(
                new Point(GetValue("TopWidth"), 0, 0),
                new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2 - delta, functionalLength, 0),
                GetValue("MaxWidth") + RulerDistance, IsHolderFlipped())
            );
            return Rs;
        }
        public virtual IList<Ruler> GenerateHolderGRRulers()
        {
            var rulers = new List<Ruler>()
            {
                DefaultShankWidthRuler(),
                DefaultShankLengthRuler()
            };
            // Shank rulers are followed by those returned by InsertRHolderGS.
            rulers.AddRange(InsertRHolderGS());
            return rulers;
        }
        public virtual IList<Ruler> GenerateHolderHStandardRulers()
        {
            return DefaultHeadTopAngleHolderRulers((2 * Math.PI) / 9);
        }

        public virtual IList<Ruler> GenerateHolderHSlantedRulers()
        {
            (double, double) slantedAngle = (45.0.ToRad(), 72.5.ToRad());
            // UpperHeadWidth 10 gives 10 / tan(72.5°) ≈ 3.15.
            var sideHeight = GetValue<UpperHeadWidth>() / Math.Tan(slantedAngle.Item2);

            return new List<Ruler>()
            {
                DefaultHeadLengthRuler(0),
                HorizontalCustomRuler<HeadWidth>(
                    new Point(-GetValue<ShankWidth>() / 2, GetValue<HeadLength>() + GetValue<ShankLength>() - sideHeight - (GetValue<FunctionalWidth>() - GetValue<UpperHeadWidth>()) / Math.Tan(slantedAngle.Item1), 0),
                    new Point(GetValue<HeadWidth>() - GetValue<ShankWidth>() / 2, GetValue<ShankLength>() + GetValue<HeadLength>() - GetValue("HeightOfInsertTriangle"), 0),
                    GetValue<HeadLength>() + GetValue<ShankLength>() + RulerDistance, IsHolderFlipped()),
                DefaultShankLengthRuler(),
                DefaultShankWidthRuler(),
                DefaultUpperHeadWidthRuler(GetValue<FunctionalWidth>(), sideHeight),
                DefaultFunctionalWidthValueDefinedRuler(sideHeight + (GetValue<FunctionalWidth>() - GetValue<UpperHeadWidth>()) / Math.Tan(slantedAngle.Item1)),
                DefaultHolderTotalLengthRuler()
            };
        }

        public virtual IList<Ruler> GenerateHolderJRulers()
        {
            // Falling-angle rule with a 60° base and 45° / FunctionalWidth slope: 20 and 10 give
            // 60 - 22.5 = 37.5°.
            var angleH = 60.0 - (45.0 / GetValue<FunctionalWidth>()) * (GetValue<FunctionalWidth>() - GetValue<UpperHeadWidth>());
            // HeadTopAngle 45 and UpperHeadWidth 10 give tan(42°) × 10 ≈ 9.00.
            var headSideLength = Math.Tan((90.0 - GetValue<HeadTopAngle>() - 3.0).ToRad()) * GetValue<UpperHeadWidth>();
            // An x offset despite its name: tan(3°) × HeadLength, so HeadLength 30 gives about
            // 1.57. It moves the lower end of the HeadLength ruler left.
            var tipHeight = Math.Tan((3.0).ToRad()) * GetValue<HeadLength>();
            // tan(37.5°) × 10 ≈ 7.67, so the FunctionalWidth ruler gets about 16.67 with these
            // values.
            var offsetLength = Math.Tan((angleH).ToRad()) * (GetValue<FunctionalWidth>() - GetValue<UpperHeadWidth>());
            return new List<Ruler>()
            {
                VerticalCustomRuler<HeadLength>(
                    new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2, GetValue<HeadLength>() + GetValue<ShankLength>(), 0),
                    new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2 - tipHeight, GetValue<ShankLength>(), 0),
                    GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2 + RulerDistance, IsHolderFlipped()),
                DefaultShankLengthRuler(),
                DefaultShankWidthRuler(),
                DefaultUpperHeadWidthRuler(GetValue<FunctionalWidth>(), headSideLength),
                DefaultFunctionalWidthValueDefinedRuler(headSideLength + offsetLength),
                DefaultHeadTopAngleRuler((93.0).ToRad()),
                DefaultHolderTotalLengthRuler()
            };
        }

    }
}
