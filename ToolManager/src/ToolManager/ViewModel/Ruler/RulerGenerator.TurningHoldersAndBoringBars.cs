/*
 * Builds the lists of dimension rulers drawn on external turning holders and boring bars, with one
 * virtual method per holder or bar style. Each method reads parameter values through GetValue,
 * either by parameter type or by string name, and works out ruler end points in a frame where y
 * runs along the tool length and the shank's left edge sits at minus half the shank width or
 * diameter. Many styles only forward a style-specific angle to shared builders such as
 * DefaultHeadTopAngleHolderRulers, InsertSSpecificExternalTurningHolderRulers,
 * SideSlantedExternalTurningHolderRulers, AngledBoringBarRulers and SideSlantedBoringBarRulers.
 * Custom horizontal and vertical rulers take IsHolderFlipped() as a flag and are placed
 * RulerDistance beyond the geometry. Rulers built by hand (angular, circular or rotated) are
 * mirrored afterwards with MirrorRuler(true, false) when the holder is flipped. The methods only
 * read values and build new lists, so the order in which they are called does not matter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using Point = System.Windows.Point;
using Vector = System.Windows.Vector;

namespace ToolManager.ViewModel.Ruler
{
    public abstract partial class RulerGenerator
    {
        /// <summary>
        /// Builds the K-style holder rulers: the shank rulers, an upper head width ruler, an
        /// angular ruler for HeadTopAngle, and custom rulers for HeadLength, ExpectedInsertWidth
        /// and FunctionalWidth, ending with the total length ruler.
        /// </summary>
        public virtual IList<Ruler> GenerateHolderKRulers()
        {
            // Sets the y of the head end as shank length plus head length, for example 100 + 30 =
            // 130; the head and insert points below are offsets from this line.
            var pointOnHeadBottom = GetValue<ShankLength>() + GetValue<HeadLength>();
            // The angle's vertex is the insert corner at the functional width edge. The first ray
            // points left and 15° up (at 165°), and the second points left and down at 165° +
            // HeadTopAngle, so the arc spans exactly HeadTopAngle. With 90°, for example, the rays
            // lie at 165° and 255°.
            var bottomRuler = new Ruler(typeof(HeadTopAngle), CreateAngular(
                new Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2, pointOnHeadBottom - GetValue("HeightOfInsertTriangle")),
                new Vector(-Math.Cos(15d.ToRad()), Math.Sin(15d.ToRad())),
                new Vector(-Math.Cos((GetValue<HeadTopAngle>() - 15).ToRad()), -Math.Sin((GetValue<HeadTopAngle>() - 15).ToRad())),
                0));
            // CreateAngular takes no flip flag, so a flipped holder needs this ruler mirrored by
            // hand. The custom rulers below get IsHolderFlipped() as an argument instead.
            if (IsHolderFlipped()) bottomRuler = bottomRuler.MirrorRuler(true, false);

            // The list order sets the order of the rulers handed to callers. The HeadLength ruler
            // runs from the head end at the insert's inner edge down to the shank end, and is
            // placed RulerDistance to the right of the functional width edge.
            return new List<Ruler>()
            {
                DefaultShankLengthRuler(),
                DefaultShankWidthRuler(),
                DefaultUpperHeadWidthRuler(GetValue<FunctionalWidth>() - GetValue<ExpectedInsertWidth>(), 0),

                bottomRuler,

                VerticalCustomRuler<HeadLength>(new Model.Geometry.Point(
                        GetValue<FunctionalWidth>() - GetValue<ExpectedInsertWidth>() - GetValue<ShankWidth>() / 2, pointOnHeadBottom),
                    new Model.Geometry.Point(GetValue<FunctionalWidth>() - GetValue("WidthOfHeadTop") - GetValue<ShankWidth>() / 2,
                        GetValue<ShankLength>()),
                    GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2 + RulerDistance,
                    IsHolderFlipped()),
                HorizontalCustomRuler<ExpectedInsertWidth>(new Model.Geometry.Point(
                        GetValue<FunctionalWidth>() - GetValue<ExpectedInsertWidth>() - GetValue<ShankWidth>() / 2,
                        pointOnHeadBottom),
                    new Model.Geometry.Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2,
                        pointOnHeadBottom - GetValue("HeightOfInsertTriangle")),
                    pointOnHeadBottom + RulerDistance, IsHolderFlipped()),

                HorizontalCustomRuler<FunctionalWidth>(new Model.Geometry.Point(-GetValue<ShankWidth>() / 2,
                        pointOnHeadBottom - GetValue("HeightOfHeadTriangle")),
                    new Model.Geometry.Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2,
                        pointOnHeadBottom - GetValue("HeightOfInsertTriangle")),
                    pointOnHeadBottom + RulerDistance, IsHolderFlipped()),
                DefaultHolderTotalLengthRuler(),
            };
        }

        /// <summary>
        /// Builds the SR-style holder rulers: the two shank rulers followed by whatever
        /// InsertRHolderGS returns.
        /// </summary>
        public virtual IList<Ruler> GenerateHolderSRRulers()
        {
            var list = new List<Ruler>()
            {
                DefaultShankLengthRuler(),
                DefaultShankWidthRuler(),
            };

            // AddRange keeps the shank rulers first and the insert-specific rulers after them.
            list.AddRange(InsertRHolderGS());

            return list;
        }

        /// <summary>
        /// Builds the S-style standard holder rulers from the head end y and the height of the back
        /// head triangle.
        /// </summary>
        public virtual IList<Ruler> GenerateHolderSStandardRulers()
        {
            var headHeight = GetValue<HeadLength>() + GetValue<ShankLength>();
            // The back corner of the head lies this far below the head end; both functional width
            // rulers start from that corner on the left shank edge.
            var headBottomHeight = GetValue("HeightOfHeadBackTriangle");

            var list = new List<Ruler>()
            {
                DefaultShankLengthRuler(),
                DefaultShankWidthRuler(),
            };

            // The step in x between the primary and secondary functional widths, for example 25 −
            // 20 = 5.
            var yStartOffset = GetValue<FunctionalWidth>() - GetValue<FunctionalWidthSecondary>();
            // tan(45°) is 1, so the 45° chamfer drops in y by the same amount as yStartOffset,
            // which is 5 in the example.
            var yFlatEndOffset = yStartOffset * Math.Tan(45d.ToRad());
            // HeadLength runs from the head end at the start of the chamfer down to the shank end
            // at the functional width edge. It sits RulerDistance right of that edge.
            list.Add(VerticalCustomRuler<HeadLength>(new Model.Geometry.Point(GetValue<FunctionalWidth>() - yStartOffset - GetValue<ShankWidth>() / 2, headHeight),
                new Model.Geometry.Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2, GetValue<ShankLength>()),
                GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2 + RulerDistance, IsHolderFlipped()));
            // FunctionalWidthSecondary spans from the left shank edge at the back corner to the
            // secondary width at the head end. It is drawn RulerDistance above the head end.
            list.Add(HorizontalCustomRuler<FunctionalWidthSecondary>(new Model.Geometry.Point(-GetValue<ShankWidth>() / 2, headHeight - headBottomHeight),
                new Model.Geometry.Point(GetValue<FunctionalWidthSecondary>() - GetValue<ShankWidth>() / 2, headHeight),
                headHeight + RulerDistance, IsHolderFlipped()));
            // FunctionalWidth ends at the foot of the 45° chamfer, which is yFlatEndOffset below
            // the head end, and it shares its baseline with the secondary ruler.
            list.Add(HorizontalCustomRuler<FunctionalWidth>(new Model.Geometry.Point(-GetValue<ShankWidth>() / 2, headHeight - headBottomHeight),
                new Model.Geometry.Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2, headHeight - yFlatEndOffset),
                headHeight + RulerDistance, IsHolderFlipped()));
            list.Add(DefaultHolderTotalLengthRuler());

            return list;
        }

        /// <summary>
        /// Forwards 63° as radians to the shared head-top-angle holder builder.
        /// </summary>
        public virtual IList<Ruler> GenerateHolderNStandardRulers()
        {
            return DefaultHeadTopAngleHolderRulers(63d.ToRad());
        }

        /// <summary>
        /// Builds the NS holder rulers from the S-insert builder at 45. Unlike the head-top-angle
        /// builders, this one receives the angle without a ToRad() call.
        /// </summary>
        public virtual IList<Ruler> GenerateHolderNSRulers()
        {
            var list = new List<Ruler>();
            list.AddRange(InsertSSpecificExternalTurningHolderRulers(45.0));
            return list;
        }

        /// <summary>
        /// Same head-top-angle builder as the N standard style, but at 50°.
        /// </summary>
        public virtual IList<Ruler> GenerateHolderMRulers()
        {
            return DefaultHeadTopAngleHolderRulers(50d.ToRad());
        }

        /// <summary>
        /// Builds the O standard holder rulers: the shank rulers followed by those from
        /// InsertRHolderADO.
        /// </summary>
        public virtual IList<Ruler> GenerateHolderOStandardRulers()
        {
            var list = new List<Ruler>()
            {
                DefaultShankLengthRuler(),
                DefaultShankWidthRuler(),
            };

            list.AddRange(InsertRHolderADO());

            return list;
        }

        /// <summary>
        /// The O slanted, Q, P slanted and T slanted styles all take their rulers from the same
        /// side-slanted builder.
        /// </summary>
        public virtual IList<Ruler> GenerateHolderOSlantedRulers()
        {
            var list = new List<Ruler>();
            list.AddRange(SideSlantedExternalTurningHolderRulers());
            return list;
        }

        public virtual IList<Ruler> GenerateHolderQRulers()
        {
            var list = new List<Ruler>();
            list.AddRange(SideSlantedExternalTurningHolderRulers());
            return list;
        }

        /// <summary>
        /// Uses the S-insert builder at 85, passed without ToRad().
        /// </summary>
        public virtual IList<Ruler> GenerateHolderXRulers()
        {
            var list = new List<Ruler>();
            list.AddRange(InsertSSpecificExternalTurningHolderRulers(85));
            return list;
        }

        /// <summary>
        /// Uses the S-insert builder at 135, passed without ToRad().
        /// </summary>
        public virtual IList<Ruler> GenerateHolderZRulers()
        {
            var list = new List<Ruler>();
            list.AddRange(InsertSSpecificExternalTurningHolderRulers(135));
            return list;
        }

        public virtual IList<Ruler> GenerateHolderPSlantedRulers()
        {
            var list = new List<Ruler>();
            list.AddRange(SideSlantedExternalTurningHolderRulers());
            return list;
        }

        /// <summary>
        /// Forwards 62.5° as radians to the head-top-angle holder builder.
        /// </summary>
        public virtual IList<Ruler> GenerateHolderPStandardRulers()
        {
            return DefaultHeadTopAngleHolderRulers(62.5.ToRad());
        }

        /// <summary>
        /// Builds the R-style holder rulers, with a fixed 75° head top angle and custom rulers for
        /// HeadLength and HeadWidth.
        /// </summary>
        public virtual IList<Ruler> GenerateHolderRRulers()
        {
            // The y of the head end, as shank length plus head length.
            var heightOfHead = GetValue<HeadLength>() + GetValue<ShankLength>();
            // HeadLength runs from the head end, inset by the front triangle's width, down to the
            // shank end at the head width edge. HeadWidth spans from the back corner on the left
            // shank edge, which lies both top and back triangle heights below the head end, to the
            // front corner.
            return new List<Ruler>()
            {
                DefaultShankWidthRuler(),
                DefaultShankLengthRuler(),
                VerticalCustomRuler<HeadLength>(
                    new Model.Geometry.Point(GetValue<HeadWidth>() - GetValue("WidthOfHeadFrontTriangle") - GetValue<ShankWidth>() / 2, heightOfHead),
                    new Model.Geometry.Point(GetValue<HeadWidth>() - GetValue<ShankWidth>() / 2, GetValue<ShankLength>()),
                    GetValue<HeadWidth>() - GetValue<ShankWidth>() / 2 + RulerDistance, IsHolderFlipped()),
                DefaultHeadTopAngleRuler(75d.ToRad()),
                DefaultUpperHeadWidthRuler(GetValue<FunctionalWidth>(), GetValue("HeightOfHeadTopTriangle")),
                DefaultFunctionalWidthValueDefinedRuler(GetValue("HeightOfHeadTopTriangle") + GetValue("HeightOfHeadBackTriangle")),

                HorizontalCustomRuler<HeadWidth>(new Model.Geometry.Point(-GetValue<ShankWidth>() / 2,
                        heightOfHead - GetValue("HeightOfHeadTopTriangle") - GetValue("HeightOfHeadBackTriangle")),
                    new Model.Geometry.Point(GetValue<HeadWidth>() - GetValue<ShankWidth>() / 2,
                        heightOfHead - GetValue("HeightOfHeadFrontTriangle")),
                    heightOfHead + RulerDistance, IsHolderFlipped()),
                DefaultHolderTotalLengthRuler(),
            };
        }

        /// <summary>
        /// Builds the T standard holder rulers. The head end y comes from the FunctionalLength
        /// value here, not from shank length plus head length.
        /// </summary>
        public virtual IList<Ruler> GenerateHolderTStandardRulers()
        {
            double functionalLength = GetValue("FunctionalLength");

            // The HeadLength ruler sits at whichever of FunctionalWidth and HeadWidth reaches
            // farther right. For example, with widths 32 and 28 and shank width 20 it sits at 32 −
            // 10 + RulerDistance, so it clears both edges.
            return new List<Ruler>()
            {
                DefaultShankWidthRuler(),
                DefaultShankLengthRuler(),
                VerticalCustomRuler<HeadLength>(new Model.Geometry.Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2, functionalLength),
                    new Model.Geometry.Point(GetValue<HeadWidth>() - GetValue<ShankWidth>() / 2, functionalLength - GetValue<HeadLength>()),
                    Math.Max(GetValue<FunctionalWidth>(), GetValue<HeadWidth>()) - GetValue<ShankWidth>() / 2 + RulerDistance, IsHolderFlipped()),
                HorizontalCustomRuler<HeadWidth>(new Model.Geometry.Point(-GetValue<ShankWidth>() / 2,
                        functionalLength - GetValue("HeightOfHeadBackTriangle")),
                    new Model.Geometry.Point(GetValue<HeadWidth>() - GetValue<ShankWidth>() / 2,
                        functionalLength - GetValue("HeightOfHeadFrontTriangle")),
                    functionalLength + RulerDistance, IsHolderFlipped()),
                HorizontalCustomRuler<FunctionalWidth>(new Model.Geometry.Point(-GetValue<ShankWidth>() / 2,
                        functionalLength - GetValue("HeightOfHeadBackTriangle")),
                    new Model.Geometry.Point(GetValue<FunctionalWidth>() - GetValue<ShankWidth>() / 2,
                        functionalLength),
                    functionalLength + RulerDistance, IsHolderFlipped()),

                DefaultHolderTotalLengthRuler(),
            };
        }

        /// <summary>
        /// Same side-slanted builder as the O slanted, Q and P slanted styles.
        /// </summary>
        public virtual IList<Ruler> GenerateHolderTSlantedRulers()
        {
            var list = new List<Ruler>();
            list.AddRange(SideSlantedExternalTurningHolderRulers());
            return list;
        }

        /// <summary>
        /// Builds the L-style holder rulers. The head length offset combines the front triangle's
        /// width and shank width, minus functional width, and the head top angle is fixed at 95°.
        /// </summary>
        public virtual IList<Ruler> GenerateHolderLRulers()
        {

            return new List<Ruler>()
            {
                DefaultShankWidthRuler(),
                DefaultShankLengthRuler(),
                DefaultHeadLengthRuler(GetValue("WidthOfHeadFrontTriangle") + GetValue<ShankWidth>() - GetValue<FunctionalWidth>()),

                DefaultHeadTopAngleRuler(95d.ToRad()),
                DefaultUpperHeadWidthRuler(GetValue<FunctionalWidth>(), GetValue("HeightOfHeadTopTriangle")),
                DefaultFunctionalWidthValueDefinedRuler(GetValue("HeightOfHeadTopTriangle") + GetValue("HeightOfHeadBackTriangle")),

                DefaultHolderTotalLengthRuler(),
            };
        }

        /// <summary>
        /// Builds the V-style holder rulers, offsetting head length by the functional width and
        /// functional width by the back triangle's height.
        /// </summary>
        public virtual IList<Ruler> GenerateHolderVRulers()
        {

            return new List<Ruler>()
            {
                DefaultShankWidthRuler(),
                DefaultShankLengthRuler(),
                DefaultHeadLengthRuler(GetValue<FunctionalWidth>()),
                DefaultFunctionalWidthValueDefinedRuler(GetValue("HeightOfHeadBackTriangle")),

                DefaultHolderTotalLengthRuler(),
            };
        }

        /// <summary>
        /// Builds the F-style boring bar rulers, measured from the shank diameter rather than the
        /// shank width.
        /// </summary>
        public virtual IList<Ruler> GenerateBoringBarFRulers()
        {
            // Horizontal inset of the blade's lower left corner, as tan(90° − HeadTopAngle) ×
            // HeadLength. For example, with an 80° angle and length 40: tan(10°) × 40 ≈ 7.05.
            double bladeLeftBottomOffset = Math.Tan((90 - GetValue<HeadTopAngle>()).ToRad()) * GetValue<HeadLength>();
            // The slope angle drops from 70° when UpperHeadWidth equals HeadWidth, giving an
            // offset of 0, toward 45° as UpperHeadWidth nears 0, giving an offset of HeadWidth.
            // For example, HeadWidth 20 and UpperHeadWidth 10 give 70 − 12.5 = 57.5° and
            // tan(57.5°) × 10 ≈ 15.7. HeadWidth must be nonzero for the angle to be finite.
            double bottomRightChokeOffset = Math.Tan((70 - 25 / GetValue<HeadWidth>() * (GetValue<HeadWidth>() - GetValue<UpperHeadWidth>())).ToRad())
                                            * (GetValue<HeadWidth>() - GetValue<UpperHeadWidth>());

            // The final HeadWidth ruler starts bottomRightChokeOffset below the head end on the
            // left shank edge and ends at the head width edge on the head end.
            return new List<Ruler>()
            {
                DefaultHeadLengthRuler(bladeLeftBottomOffset),
                DefaultHeadWidthRuler((90d).ToRad()),
                DefaultUpperHeadWidthRuler(GetValue<HeadWidth>(), 0),
                DefaultShankLengthRuler(),
                DefaultShankDiameterRuler(),
                DefaultHeadSideAngleRuler(),
                HorizontalCustomRuler<HeadWidth>(new Model.Geometry.Point(-GetValue<ShankDiameter>() / 2, GetValue<HeadLength>() + GetValue<ShankLength>() -
                                                                                                                 bottomRightChokeOffset),
                    new Model.Geometry.Point(GetValue<HeadWidth>() - GetValue<ShankDiameter>() / 2, GetValue<HeadLength>() + GetValue<ShankLength>()),
                    GetValue<HeadLength>() + GetValue<ShankLength>() + RulerDistance, IsHolderFlipped()),
                DefaultHolderTotalLengthRuler(),
            };
        }

        /// <summary>
        /// The X, Y and L angled boring bars all use the angled builder at 95. The P angled bar
        /// uses it at 62.5.
        /// </summary>
        public virtual IList<Ruler> GenerateBoringBarXRulers()
        {
            var rulers = new List<Ruler>();
            rulers.AddRange(AngledBoringBarRulers(95));
            return rulers;
        }

        public virtual IList<Ruler> GenerateBoringBarYRulers()
        {
            var list = new List<Ruler>();
            list.AddRange(AngledBoringBarRulers(95));
            return list;
        }

        public virtual IList<Ruler> GenerateBoringBarPAngledRulers()
        {
            var list = new List<Ruler>();
            list.AddRange(AngledBoringBarRulers(62.5));
            return list;
        }

        /// <summary>
        /// Side-slanted boring bar builder at 117.5; the Q style uses it at 107.5.
        /// </summary>
        public virtual IList<Ruler> GenerateBoringBarPSlantedRulers()
        {
            var list = new List<Ruler>();
            list.AddRange(SideSlantedBoringBarRulers(117.5));

            return list;
        }

        /// <summary>
        /// Builds the S-style boring bar rulers around a round insert whose circle touches the
        /// functional width edge and the FunctionalLength line.
        /// </summary>
        public virtual IList<Ruler> GenerateBoringBarSRulers()
        {
            var bottomBarDimensions = new List<Ruler>()
            {
                DefaultHolderTotalLengthRuler(),
                DefaultShankLengthRuler(),
                DefaultShankDiameterRuler(),
            };

            // Half the expected insert diameter. It sets both the insert centre and the y where
            // the width rulers start.
            double insertRadius = GetValue<ExpectedInsertDiameter>() / 2;
            // Clamped at zero, so an UpperHeadWidth larger than FunctionalWidth never moves the
            // blade's lower left point above FunctionalLength.
            double bladeBottomLeft = Math.Max(0, GetValue<FunctionalWidth>() - GetValue<UpperHeadWidth>());

            bottomBarDimensions.Add(HorizontalCustomRuler<FunctionalWidth>(
                new Model.Geometry.Point(GetValue<FunctionalWidth>(), GetValue("FunctionalLength") - insertRadius),
                new Model.Geometry.Point(0, GetValue("FunctionalLength") - bladeBottomLeft),
                GetValue("FunctionalLength") + RulerDistance, IsHolderFlipped()
            ));
            bottomBarDimensions.Add(HorizontalCustomRuler<UpperHeadWidth>(
                new Model.Geometry.Point(GetValue<FunctionalWidth>(), GetValue("FunctionalLength") - insertRadius),
                new Model.Geometry.Point(GetValue<FunctionalWidth>() - GetValue<UpperHeadWidth>(), GetValue("FunctionalLength")),
                GetValue("FunctionalLength") + RulerDistance, IsHolderFlipped()
            ));
            // HeadLength runs from BottomWidth on the FunctionalLength line down to half the shank
            // diameter at the shank end. It is placed RulerDistance beyond the functional width.
            bottomBarDimensions.Add(VerticalCustomRuler<HeadLength>(
                new Model.Geometry.Point(GetValue("BottomWidth"),
                    GetValue("FunctionalLength")),
                new Model.Geometry.Point(GetValue<ShankDiameter>() / 2, GetValue<ShankLength>()),
                GetValue<FunctionalWidth>() + RulerDistance, IsHolderFlipped()
                ));

            // The insert centre lies one radius in from both the functional width edge and the
            // FunctionalLength line. For example, diameter 12, width 20 and length 150 give centre
            // (14, 144) and a diameter ruler from x 8 to x 20.
            double insertCenterY = GetValue("FunctionalLength") - insertRadius;
            double insertCenterX = GetValue<FunctionalWidth>() - insertRadius;
            // Built unflipped because the circular ruler added next has no flip flag.
            var insertDiameterRuler = HorizontalCustomRuler<ExpectedInsertDiameter>(
                new Model.Geometry.Point(insertCenterX - insertRadius, insertCenterY),
                new Model.Geometry.Point(insertCenterX + insertRadius, insertCenterY),
                GetValue("FunctionalLength") + RulerDistance, false
                );
            var insertCenter = new Model.Geometry.Point(insertCenterX, insertCenterY);
            // The circle becomes part of the same ruler as the diameter line, so the single mirror
            // below flips both together.
            insertDiameterRuler.Add(CreateCircularRuler(insertCenter, insertRadius));
            if (IsHolderFlipped())
            {
                insertDiameterRuler = insertDiameterRuler.MirrorRuler(true, false);
            }
            bottomBarDimensions.Add(insertDiameterRuler);

            return bottomBarDimensions;
        }

        /// <summary>
        /// Builds the K-style boring bar rulers, including a cutting edge ruler tilted along the
        /// insert's edge.
        /// </summary>
        public virtual IList<Ruler> GenerateBoringBarKRulers()
        {
            var list = new List<Ruler>()
            {
                DefaultHolderTotalLengthRuler(),
                DefaultShankLengthRuler(),
                DefaultShankDiameterRuler(),
            };
            // Clamped at zero, as with the S-style bar, so the blade's top right point never rises
            // above FunctionalLength.
            double bladeTopRightOffset = Math.Max(0, GetValue<FunctionalWidth>() - GetValue<UpperHeadWidth>());

            list.Add(HorizontalCustomRuler<FunctionalWidth>(new Model.Geometry.Point(GetValue<FunctionalWidth>(), GetValue("FunctionalLength") -
                                                                                                                  GetValue("HeightOfHeadFrontTriangle")),
                new Model.Geometry.Point(0, GetValue("FunctionalLength") - bladeTopRightOffset),
                GetValue("FunctionalLength") + RulerDistance, IsHolderFlipped()));
            list.Add(HorizontalCustomRuler<UpperHeadWidth>(new Model.Geometry.Point(GetValue<FunctionalWidth>(), GetValue("FunctionalLength") - GetValue("HeightOfHeadFrontTriangle")),
                new Model.Geometry.Point(GetValue<FunctionalWidth>() - GetValue<UpperHeadWidth>(), GetValue("FunctionalLength")),
                GetValue("FunctionalLength") + RulerDistance, IsHolderFlipped()));
            list.Add(VerticalCustomRuler<HeadLength>(new Model.Geometry.Point(GetValue("BottomWidth"), GetValue("FunctionalLength")),
                new Model.Geometry.Point(GetValue<HeadWidth>() - GetValue<ShankDiameter>() / 2, GetValue<ShankLength>()),
                GetValue<FunctionalWidth>() + RulerDistance, IsHolderFlipped()));

            // HeadWidth spans from the front corner, both front triangle heights below
            // FunctionalLength, across to the left shank edge at the back triangle's height.
            list.Add(HorizontalCustomRuler<HeadWidth>(
                new Model.Geometry.Point(GetValue<HeadWidth>() - GetValue<ShankDiameter>() / 2,
                    GetValue("FunctionalLength") - GetValue("HeightOfHeadFrontTriangle") - GetValue("HeightOfHeadFrontBottomTriangle")),
                new Model.Geometry.Point(-GetValue<ShankDiameter>() / 2,
                    GetValue("FunctionalLength") - GetValue("HeightOfHeadBackTriangle")),
                GetValue("FunctionalLength") + RulerDistance, IsHolderFlipped()));
            // The cutting edge starts on the FunctionalLength line, inset by the front triangle's
            // width from the functional width edge. It also serves as the pivot for the rotation
            // below.
            var point2 = new Model.Geometry.Point(
                GetValue<FunctionalWidth>() - GetValue("WidthOfHeadFrontTriangle"),
                GetValue("FunctionalLength"));
            // Drawn first as a horizontal segment of ExpectedCuttingEdgeLength and unflipped,
            // because the rotation and mirror are applied by hand afterwards.
            var cuttingEdgeRuler = HorizontalCustomRuler<ExpectedCuttingEdgeLength>(
                point2,
                new Model.Geometry.Point(GetValue<FunctionalWidth>() - GetValue("WidthOfHeadFrontTriangle") +
                                         GetValue<ExpectedCuttingEdgeLength>(), GetValue("FunctionalLength")),
                GetValue("FunctionalLength") + RulerDistance, false);
            // Turns the segment by −15 about its start point (passed without ToRad()) before any
            // mirroring, so the pivot stays in unflipped coordinates.
            cuttingEdgeRuler = cuttingEdgeRuler.RotateRuler(-15, point2);
            if (IsHolderFlipped())
            {
                cuttingEdgeRuler = cuttingEdgeRuler.MirrorRuler(true, false);
            }
            list.Add(cuttingEdgeRuler);
            return list;
        }

        public virtual IList<Ruler> GenerateBoringBarLAngledRulers()
        {
            var list = new List<Ruler>();
            list.AddRange(AngledBoringBarRulers(95));
            return list;
        }

        public virtual IList<Ruler> GenerateBoringBarQRulers()
        {
            var list = new List<Ruler>();
            list.AddRange(SideSlantedBoringBarRulers(107.5));
            return list;
        }

        /// <summary>
        /// Same layout as the L-style holder, with ShankDiameter in place of ShankWidth in the head
        /// length offset and in the shank ruler.
        /// </summary>
        public virtual IList<Ruler> GenerateBoringBarLStandardRulers()
        {
            return new List<Ruler>()
            {
                DefaultShankDiameterRuler(),
                DefaultShankLengthRuler(),
                DefaultHeadLengthRuler(GetValue("WidthOfHeadFrontTriangle") + GetValue<ShankDiameter>() - GetValue<FunctionalWidth>()),

                DefaultHeadTopAngleRuler(95d.ToRad()),
                DefaultUpperHeadWidthRuler(GetValue<FunctionalWidth>(), GetValue("HeightOfHeadTopTriangle")),
                DefaultFunctionalWidthValueDefinedRuler(GetValue("HeightOfHeadTopTriangle") + GetValue("HeightOfHeadBackTriangle")),

                DefaultHolderTotalLengthRuler(),
            };
        }

        /// <summary>
        /// Builds the M-style boring bar rulers from cached values, so each parameter is read once.
        /// </summary>
        public virtual IList<Ruler> GenerateBoringBarMRulers()
        {
            double functionalWidth = GetValue<FunctionalWidth>();
            double shankDiameter = GetValue<ShankDiameter>();
            double shankLength = GetValue<ShankLength>();
            double functionalLength = GetValue("FunctionalLength");
            // Vertical rise of a 50° edge across the functional width. For example, width 20 gives
            // tan(50°) × 20 ≈ 23.84, so the FunctionalWidth ruler starts that far below
            // FunctionalLength at x = 0.
            double horizontalRulerHeight = Math.Tan(50d.ToRad()) * functionalWidth;

            return new List<Ruler>()
            {
                DefaultShankDiameterRuler(),
                DefaultShankLengthRuler(),
                VerticalCustomRuler<HeadLength>(new Model.Geometry.Point(functionalWidth, functionalLength),
                    new Model.Geometry.Point(shankDiameter / 2, shankLength),
                    functionalWidth + RulerDistance, IsHolderFlipped()),
                HorizontalCustomRuler<FunctionalWidth>(new Model.Geometry.Point(0, functionalLength - horizontalRulerHeight),
                    new Model.Geometry.Point(functionalWidth, functionalLength),
                    functionalLength + RulerDistance, IsHolderFlipped()),

                DefaultHolderTotalLengthRuler(),
            };
        }
    }
}
