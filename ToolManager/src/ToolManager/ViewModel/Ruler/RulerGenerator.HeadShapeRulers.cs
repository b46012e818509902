/*
 * Builds the dimension rulers drawn on holder and boring-bar head shapes. Each method reads typed
 * parameters and named geometry values through GetValue and returns a list of rulers. Linear
 * rulers run between two points at a given offset coordinate, usually the part's edge plus
 * RulerDistance. The custom horizontal and vertical rulers receive IsHolderFlipped directly.
 * Angular rulers and rotated rulers are built unflipped and mirrored afterwards through
 * Transformer. Points use x across the head and y along the tool's length.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;

namespace ToolManager.ViewModel.Ruler
{
    public abstract partial class RulerGenerator
    {
        #region Boringbar
        /// <summary>
        /// κ, the tool cutting edge angle in degrees, sets one arm of the head-top angle ruler.
        /// </summary>
        protected List<Ruler> AngledBoringBarRulers(double toolCuttingEdgeAngle)
        {
            List<Ruler> rulers = [];
            double heightOfFrontTriangle = GetValue("HeightOfFrontTriangle");
            double frontTriangleAngle = GetValue("FrontTriangleAngle");

            // Clamps the start of the functional width ruler so it never lies above the overall
            // length. For example, OverallLength 150, HeightOfBackTriangle 10 and ShankDiameter 20
            // give 150, while a back triangle height of 5 gives 155, which is clamped to 150.
            double y = Math.Min(GetValue<OverallLength>() - GetValue("HeightOfBackTriangle") + GetValue<ShankDiameter>() / 2,
                                GetValue<OverallLength>());

            // Measured from x = 0 to the front triangle's corner, drawn above the top at
            // OverallLength + RulerDistance.
            rulers.Add(HorizontalCustomRuler<FunctionalWidth>(new(0, y, 0),
                                                              new(GetValue<FunctionalWidth>(),
                                                                  GetValue<OverallLength>() - heightOfFrontTriangle, 0),
                                                              GetValue<OverallLength>() + RulerDistance,
                                                              IsHolderFlipped()));
            rulers.Add(HorizontalCustomRuler<UpperHeadWidth>(new(GetValue("WidthOfBackTriangle") - GetValue<ShankDiameter>() / 2,
                                                                 GetValue<OverallLength>(), 0),
                                                             new(GetValue("WidthOfBackTriangle") - GetValue<ShankDiameter>() / 2 + GetValue<UpperHeadWidth>(),
                                                                 GetValue<OverallLength>(), 0),
                                                             GetValue<OverallLength>() + RulerDistance,
                                                             IsHolderFlipped()));
            rulers.Add(DefaultShankLengthRuler());
            rulers.Add(DefaultShankDiameterRuler());

            // Spans from the head's outer corner inward by CuttingDepthRadialMaximum and down by
            // CdrxTriangleHeight. The ruler sits RulerDistance below the lower of the two points.
            rulers.Add(HorizontalCustomRuler<CuttingDepthRadialMaximum>(new(GetValue<FunctionalWidth>(), GetValue<OverallLength>() - heightOfFrontTriangle, 0),
                                                    new(GetValue<FunctionalWidth>() - GetValue<CuttingDepthRadialMaximum>(),
                                                        GetValue<OverallLength>() - heightOfFrontTriangle + GetValue("CdrxTriangleHeight"), 0),
                                                    GetValue<OverallLength>() - heightOfFrontTriangle + GetValue("CdrxTriangleHeight") - RulerDistance,
                                                    IsHolderFlipped()));
            // Runs from the front corner down to the shank's side at ShankLength, so it spans the
            // head's length. It is offset to the right of FunctionalWidth.
            rulers.Add(VerticalCustomRuler<HeadLength>(new(GetValue<FunctionalWidth>(), GetValue<OverallLength>() - heightOfFrontTriangle, 0),
                                       new(GetValue<ShankDiameter>() / 2, GetValue<ShankLength>(), 0),
                                       GetValue<FunctionalWidth>() + RulerDistance,
                                       IsHolderFlipped()));
            // OverallLength and TotalLength below use the same points and offset, so the two
            // rulers coincide.
            rulers.Add(VerticalCustomRuler<OverallLength>(new(GetValue<FunctionalWidth>() - GetValue("WidthOfFrontTriangle"), GetValue<OverallLength>(), 0),
                                                          new(GetValue<ShankDiameter>() / 2, 0, 0),
                                                          GetValue<FunctionalWidth>() + RulerDistance,
                                                          IsHolderFlipped()));

            // The arms start at the front corner. The κ arm uses angle κ−90, so for κ = 95 it
            // points along (−cos 5°, sin 5°) ≈ (−0.996, 0.087). The second arm follows
            // FrontTriangleAngle. The radius is three ruler distances, which keeps the arc clear
            // of the linear rulers.
            Ruler headTopRuler = new(typeof(HeadTopAngle),CreateAngular(new(GetValue<FunctionalWidth>(), GetValue<OverallLength>() - heightOfFrontTriangle),
                                                new(-Math.Cos((toolCuttingEdgeAngle - 90).ToRad()), Math.Sin((toolCuttingEdgeAngle - 90).ToRad())),
                                                new(-Math.Cos((frontTriangleAngle).ToRad()), Math.Sin((frontTriangleAngle).ToRad())),
                                                RulerDistance * 3));
            // CreateAngular takes no flip flag, so a flipped holder's angle ruler is mirrored here
            // instead.
            if (IsHolderFlipped())
            {
                headTopRuler = Transformer.MirrorRuler(headTopRuler, true, false);
            }
            rulers.Add(headTopRuler);
            rulers.Add(VerticalCustomRuler<TotalLength>(new(GetValue<FunctionalWidth>() - GetValue("WidthOfFrontTriangle"), GetValue<OverallLength>(), 0),
                                                        new(GetValue<ShankDiameter>() / 2, 0, 0),
                                                        GetValue<FunctionalWidth>() + RulerDistance,
                                                        IsHolderFlipped()));
            return rulers;
        }
        #endregion
        #region MillingFlat
        /// <summary>
        /// Uses the same layout as the angled bar, but its corner sits at TotalLength and its κ arm
        /// uses 90−κ. For example, κ = 75 gives (−cos 15°, sin 15°) ≈ (−0.966, 0.259).
        /// </summary>
        protected List<Ruler> SideSlantedBoringBarRulers(double toolCuttingEdgeAngle)
        {
            List<Ruler> rulers =
            [
                DefaultShankDiameterRuler(),
                DefaultShankLengthRuler(),
                DefaultHolderTotalLengthRuler(),
                DefaultUpperHeadWidthRuler(GetValue<FunctionalWidth>() + GetValue<ShankDiameter>() / 2,
                                           GetValue("HeightOfUpperTriangle")),
                VerticalCustomRuler<HeadLength>(new(GetValue<FunctionalWidth>(), GetValue<TotalLength>(), 0),
                                                new(GetValue<ShankDiameter>() / 2, GetValue<ShankLength>(), 0),
                                                GetValue<FunctionalWidth>() + RulerDistance,
                                                IsHolderFlipped()),
                HorizontalCustomRuler<CuttingDepthRadialMaximum>(new(GetValue<FunctionalWidth>(), GetValue<TotalLength>(), 0),
                                                        new(GetValue<FunctionalWidth>() - GetValue<CuttingDepthRadialMaximum>(), GetValue("FrontHeight"), 0),
                                                        GetValue("FrontHeight") - RulerDistance,
                                                        IsHolderFlipped()),
                HorizontalCustomRuler<FunctionalWidth>(new(0, GetValue("MiddleHeight"), 0),
                                                     new(GetValue<FunctionalWidth>(), GetValue<TotalLength>(), 0),
                                                     GetValue<TotalLength>() + RulerDistance,
                                                     IsHolderFlipped())
            ];
            Ruler headTopRuler = new(typeof(HeadTopAngle),CreateAngular(new(GetValue<FunctionalWidth>(), GetValue<TotalLength>()),
                                                new(-Math.Cos((90.0 - toolCuttingEdgeAngle).ToRad()), Math.Sin((90.0 - toolCuttingEdgeAngle).ToRad())),
                                                new(-Math.Cos((GetValue("FrontTriangleAngle") - 90).ToRad()), Math.Sin((GetValue("FrontTriangleAngle") - 90).ToRad())),
                                                RulerDistance * 3));
            if (IsHolderFlipped())
            {
                headTopRuler = Transformer.MirrorRuler(headTopRuler, true, false);
            }
            rulers.Add(headTopRuler);
            return rulers;
        }
        /// <summary>
        /// Uses only default rulers. The functional width ruler is positioned using the combined
        /// heights of the upper and back triangles.
        /// </summary>
        protected List<Ruler> SideSlantedExternalTurningHolderRulers()
        {
            return
            [
            DefaultShankWidthRuler(),
                DefaultShankLengthRuler(),
                DefaultHeadLengthRuler(0),
                DefaultFunctionalWidthValueDefinedRuler(GetValue("HeightOfUpperTriangle")
                                                        +GetValue("HeightOfBackTriangle")),
                DefaultUpperHeadWidthRuler(GetValue<FunctionalWidth>(),GetValue("HeightOfUpperTriangle")),
                DefaultHolderTotalLengthRuler()
            ];
        }
        protected List<Ruler> InsertWSpecificExternalTurningHolderRulers(double toolCuttingEdgeAngle)
        {
            List<Ruler> rulers =
            [
                DefaultShankWidthRuler(),
                DefaultShankLengthRuler()
            ];
            // Derives the rotation that lays the cladding ruler along the insert edge. For
            // example, κ = 93 gives 180 − 93 − 80 = 7 degrees.
            double insertAngle = 180 - toolCuttingEdgeAngle - 80;
            // The corner where both cutting-edge rulers meet, also used as the pivot for rotating
            // them.
            Point PointOfAngle = new(GetValue("WidthOfRightHeadBackTriangle")
                                    + GetValue("WidthOfRightHeadBackTopTriangle")
                                    - GetValue<ShankWidth>() / 2, GetValue(nameof(FunctionalLength)));
            rulers.Add(VerticalCustomRuler<HeadLength>(PointOfAngle, new Point(GetValue("FullWidth") - GetValue<ShankWidth>() / 2, GetValue<ShankLength>()),
                                    GetValue("FullWidth") - GetValue<ShankWidth>() / 2 + RulerDistance, IsHolderFlipped()));
            // Shares the HeadLength ruler's offset, so both vertical rulers line up in one column.
            rulers.Add(VerticalCustomRuler<TotalLength>(PointOfAngle, new Point(GetValue("TopWidth"), 0),
                                    GetValue("FullWidth") - GetValue<ShankWidth>() / 2 + RulerDistance, IsHolderFlipped()));

            // Starts at the corner and extends ExpectedCuttingEdgeLength toward smaller x before
            // it is rotated.
            Ruler Cladding = HorizontalCustomRuler<ExpectedCuttingEdgeLength>(PointOfAngle,
                        new(GetValue("WidthOfRightHeadBackTriangle") + GetValue("WidthOfRightHeadBackTopTriangle") - GetValue<ShankWidth>() / 2 - GetValue<ExpectedCuttingEdgeLength>(),
                            GetValue(nameof(FunctionalLength))), GetValue(nameof(FunctionalLength)) + RulerDistance);
            // Mirrors the cladding ruler, with the edge length added toward larger x.
            Ruler Grooving = HorizontalCustomRuler<ExpectedCuttingEdgeLength>(PointOfAngle,
                        new(GetValue("WidthOfRightHeadBackTriangle") + GetValue("WidthOfRightHeadBackTopTriangle")- + GetValue<ShankWidth>() / 2 + GetValue<ExpectedCuttingEdgeLength>(),
                            GetValue(nameof(FunctionalLength))), GetValue(nameof(FunctionalLength)) + RulerDistance);

            // Each ruler is rotated about the corner, by the insert angle and by −κ respectively.
            // The flip comes after the rotation so that the mirrored angles come out reversed as
            // well.
            Cladding = Transformer.RotateRuler(Cladding, insertAngle, PointOfAngle);
            Grooving = Transformer.RotateRuler(Grooving, -toolCuttingEdgeAngle, PointOfAngle);
            if (IsHolderFlipped())
            {
                Cladding = Transformer.MirrorRuler(Cladding, true, false);
                Grooving = Transformer.MirrorRuler(Grooving, true, false);
            }
            rulers.Add(Cladding);

            rulers.Add(Grooving);
            return rulers;
        }
        protected List<Ruler> InsertSSpecificExternalTurningHolderRulers(double toolCuttingEdgeAngle)
        {
            List<Ruler> rulers =
            [
                DefaultShankWidthRuler(),
                DefaultShankLengthRuler(),
                DefaultHolderTotalLengthRuler(),
            ];
            // Values are read once and reused, because several points share them.
            double functionalWidth = GetValue<FunctionalWidth>();
            double functionalLength = GetValue(nameof(FunctionalLength));
            double heightOfHeadFrontTriangle = GetValue("HeightOfHeadFrontTriangle");
            double shankWidth = GetValue<ShankWidth>();
            double headWidth = GetValue<Model.Parameters.HeadWidth>();
            // The κ < 90 test decides which of the two outer corners lies at the full
            // FunctionalLength. For example, κ = 75 puts the functional width point at
            // FunctionalLength and lowers the head width point by HeightOfHeadFrontTriangle; κ ≥
            // 90 swaps the two.
            Point point2 = toolCuttingEdgeAngle < 90 ? new(functionalWidth - shankWidth / 2, functionalLength)
                                                     : new(functionalWidth - shankWidth / 2, functionalLength - heightOfHeadFrontTriangle);
            Point point3 = toolCuttingEdgeAngle < 90 ? new(headWidth - shankWidth / 2, functionalLength - heightOfHeadFrontTriangle)
                                                     : new(headWidth - shankWidth / 2, functionalLength);
            rulers.Add(VerticalCustomRuler<HeadLength>(
                new(GetValue("BottomWidth"), functionalLength),
                new(headWidth - shankWidth / 2, GetValue<ShankLength>()),
                Math.Max(headWidth, functionalWidth) - GetValue<ShankWidth>() / 2 + RulerDistance,
                IsHolderFlipped()));
            // FunctionalWidth and HeadWidth end at the same left point, where the head back
            // triangle starts, and share one offset above the head.
            rulers.Add(HorizontalCustomRuler<FunctionalWidth>(point2,
                new(-shankWidth / 2, functionalLength - GetValue("HeightOfHeadBackTriangle")),
                functionalLength + RulerDistance,
                IsHolderFlipped()));
            rulers.Add(HorizontalCustomRuler<Model.Parameters.HeadWidth>(point3,
                new(-shankWidth / 2, functionalLength - GetValue("HeightOfHeadBackTriangle")),
                functionalLength + RulerDistance,
                IsHolderFlipped()));
            return rulers;
        }
        #endregion
    }
}
