/*
 * Builds flat outlines of tool-holder heads as ordered stroke lists, using the dimensions stored
 * on a Holder. Each head generator reads its parameters at index 0 and works out triangle heights,
 * widths and arc points by trigonometry, with angles in degrees turned into radians by ToRad. It
 * passes the derived values to the computationValue callback under fixed names before it builds
 * the strokes. The outline mostly starts and ends at the shank top, (0, shankLength), with x
 * across the head and y along the tool length. GenerateHeadTopAngleDefinedTurningHolder wraps its
 * strokes in a Shape and joins it with a square shank. The last helpers build a transparent
 * bounding rectangle and compute thread tooth heights.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes.Enums;

namespace ToolManager.Model.Shapes
{
    public static partial class ShapeGenerator
    {
        /// <summary>
        /// Draws a round-insert head whose arc radius comes from the gap between the two functional
        /// widths. The outline runs from the shank top to the left edge, along the gash, around the
        /// insert arc and back down the right side.
        /// </summary>
        public static List<IStroke> GenerateInsertRHeadShapeCDXDefined(Holder holder, Action<string, double> computationValue)
        {
            var actionEdgeThickness = holder.Parameters.Get<FunctionalWidthSecondary>(0);
            var cuttingDepthMaximum = holder.Parameters.Get<CuttingDepthMaximum>(0);
            var functionalWidth = holder.Parameters.Get<FunctionalWidth>(0);
            var gashLength = holder.Parameters.Get<HeadLength>(0);
            var shankLength = holder.Parameters.Get<ShankLength>(0);
            var headWidth = holder.Parameters.Get<HeadWidth>(0);

            // The head sits directly on the shank, so the tip y is shankLength plus the head
            // length, and the gash floor lies cuttingDepthMaximum below that tip.
            var totalLength = shankLength + gashLength;
            var gashHeight = gashLength - cuttingDepthMaximum;
            // The arc fills the space between the secondary width and the functional width, so its
            // diameter is their difference. For example, widths 20 and 12 give a radius of 4.
            var radius = (functionalWidth - actionEdgeThickness) / 2;

            // The derived radius is reported before any stroke is built, so callers receive it
            // even though it is only used in the geometry below.
            computationValue.Invoke("CircleRadius", radius);

            var strokes = new List<IStroke>
            {
                new Line(0, shankLength, 0, true),
            };
            strokes.AddRange(GetUnstrokedLines(
                (0, totalLength),
                (0, shankLength)
            ));
            strokes.AddRange(GetLines(
                (actionEdgeThickness, shankLength + gashHeight), 
                (actionEdgeThickness, totalLength - radius)
            ));
            // The arc runs from the right edge at (functionalWidth, totalLength - radius) to the
            // tip point (actionEdgeThickness + radius, totalLength). With widths 20 and 12 these
            // are (20, L-4) and (16, L).
            strokes.Add(new Arc(new Point(functionalWidth, totalLength - radius), new Point(actionEdgeThickness + radius, shankLength + gashLength)));
            strokes.AddRange(GetUnstrokedLines(
                (headWidth, totalLength),
                (functionalWidth, totalLength - radius)
            ));
            // The closing run goes down from the gash floor on the functional-width side, steps
            // out to headWidth at the shank top and returns to x = 0, which closes the outline at
            // its start point.
            strokes.AddRange(GetLines(
                (functionalWidth, shankLength + gashHeight),
                (headWidth, shankLength),
                (0, shankLength)
            ));
    
            return strokes;
        }

        /// <summary>
        /// Draws an external turning head with a slanted side, shaped by the cutting-edge angle and
        /// the insert angle, both in degrees. The back triangle is a 45° step whose height equals
        /// its width, and the front and upper triangles come from the angles left over in the
        /// triangle sums.
        /// </summary>
        public static List<IStroke> GenerateSideSlantedExternalTurningHolderHeadShape(
            Holder holder, 
            double toolCuttingEdgeAngle,
            double insertAngle,
            Action<string, double> computationValue) 
        {

            var functionalWidth = holder.Parameters.Get<FunctionalWidth>(0);
            var headLength = holder.Parameters.Get<HeadLength>(0);
            var shankLength = holder.Parameters.Get<ShankLength>(0);
            var upperHeadWidth = holder.Parameters.Get<UpperHeadWidth>(0);
            var shankWidth = holder.Parameters.Get<ShankWidth>(0);

            var totalLength = shankLength + headLength;
            var backTriangle = functionalWidth - upperHeadWidth;
            var backTriangleHeight = backTriangle;
            // The three angles of the front triangle add to 180°, and the upper triangle completes
            // a right angle. For example, a cutting-edge angle of 93 and an insert angle of 55
            // give a front angle of 32° and an upper angle of 3°.
            var frontTriangleAngle = 180 - toolCuttingEdgeAngle - insertAngle;
            var upperTriangleAngle = 90 - frontTriangleAngle - insertAngle;
            // The horizontal run from shankWidth out to functionalWidth is divided by tan(front
            // angle) to get the vertical height of the front slant.
            var frontTriangleHeight = (functionalWidth - shankWidth) / Math.Tan(frontTriangleAngle.ToRad());
            var upperTriangleHeight = upperHeadWidth * Math.Tan(upperTriangleAngle.ToRad());

            // The three heights are reported under fixed names before the strokes are built.
            computationValue.Invoke("HeightOfUpperTriangle", upperTriangleHeight);
            computationValue.Invoke("HeightOfBackTriangle", backTriangleHeight);
            computationValue.Invoke("HeightOfFrontTriangle", frontTriangleHeight);

            var strokes = new List<IStroke>
            {
                new Line(0, shankLength),
            };
            strokes.AddRange(GetLines(
                (0, totalLength - upperTriangleHeight - backTriangleHeight)
            ));
            strokes.AddRange(GetUnstrokedLines(
                (0, totalLength),
                (0, totalLength - upperTriangleHeight - backTriangleHeight)
            ));
            // The path climbs the back triangle to (backTriangle, ...), reaches the tip at
            // (functionalWidth, totalLength), drops along the front slant to shankWidth and then
            // runs down to the shank top.
            strokes.AddRange(GetLines(
                (0, totalLength - upperTriangleHeight - backTriangleHeight), 
                (backTriangle, totalLength - upperTriangleHeight),
                (functionalWidth, totalLength),
                (shankWidth, totalLength - frontTriangleHeight),
                (shankWidth, shankLength)   
            ));

            strokes.AddRange(GetUnstrokedLines(
                (functionalWidth, 0),
                (shankWidth, shankLength)
            ));
            strokes.AddRange(GetUnstrokedLines(
                (0, shankLength)
            ));
    
            return strokes;
        }

        /// <summary>
        /// Draws a head for a trigonometric (W-type) insert. Every edge has the same length,
        /// ExpectedCuttingEdgeLength, and its direction is set by angles offset from the
        /// cutting-edge angle in 20° steps, so each side splits into a dx and a dy.
        /// </summary>
        public static List<IStroke> GenerateInsertWSpecificExternalTurningHolderHeadShape(
            Holder holder, 
            double toolCuttingEdgeAngle,
            Action<string, double> computationValue) 
        {
            var shankLength = holder.Parameters.Get<ShankLength>(0);
            var headLength = holder.Parameters.Get<HeadLength>(0);
            var cuttingEdgeLength = holder.Parameters.Get<ExpectedCuttingEdgeLength>(0);

            var totalLength = shankLength + headLength;
            // The side angles depend on one another. For a cutting-edge angle of 95° they are 25°,
            // 5°, 95° and 115°, and for 60° they are 60°, 40°, 60° and 80°.
            var leftTriangleFrontTopAngle = 120 - toolCuttingEdgeAngle;
            var leftTriangleFrontBackAngle = leftTriangleFrontTopAngle - 20;
            var insertLength = cuttingEdgeLength;
            var leftTriangleFrontTopBackAngle = 100 - leftTriangleFrontBackAngle;
            var leftTriangleFrontTopBottomAngle = leftTriangleFrontTopBackAngle + 20;

            //long side dx, dy
            var rightTriangleBackDy = Math.Cos(leftTriangleFrontTopAngle.ToRad()) * insertLength;
            var rightTriangleBackDx = Math.Sin(leftTriangleFrontTopAngle.ToRad()) * insertLength;

            //short side dx, dy
            var rightTriangleBackTopDy = Math.Cos(leftTriangleFrontBackAngle.ToRad()) * insertLength;
            var rightTriangleBackTopDx = Math.Sin(leftTriangleFrontBackAngle.ToRad()) * insertLength;

            //short side dx, dy
            var leftTriangleFrontDy = toolCuttingEdgeAngle <= 70 ? Math.Cos(leftTriangleFrontTopBottomAngle.ToRad()) * insertLength : 0;
            var leftTriangleFrontDx = toolCuttingEdgeAngle <= 70 ? Math.Sin(leftTriangleFrontTopBottomAngle.ToRad()) * insertLength : 0;

            //long side dx, dy
            var leftTriangleFrontTopDy = Math.Cos(leftTriangleFrontTopBackAngle.ToRad()) * insertLength;
            var leftTriangleFrontTopDx = Math.Sin(leftTriangleFrontTopBackAngle.ToRad()) * insertLength;

            // The width is the sum of the four horizontal spans, because the outline walks across
            // the insert edges from x = 0 to the far right side.
            var functionalLength = rightTriangleBackDy + rightTriangleBackTopDy + leftTriangleFrontDy + leftTriangleFrontTopDy;

            // The names are swapped against the variables here. The Dx values are reported as
            // heights and the Dy values as widths, which matches how they are used as y and x
            // offsets in the strokes.
            computationValue.Invoke("HeightOfRightHeadBackTriangle", rightTriangleBackDx);
            computationValue.Invoke("HeightOfRightHeadBackTopTriangle", rightTriangleBackTopDx);
            computationValue.Invoke("HeightOfLeftHeadFrontTriangle", leftTriangleFrontDx);
            computationValue.Invoke("HeightOfLeftHeadFrontTopTriangle", leftTriangleFrontTopDx);

            computationValue.Invoke("WidthOfRightHeadBackTriangle", rightTriangleBackDy);
            computationValue.Invoke("WidthOfRightHeadBackTopTriangle", rightTriangleBackTopDy);
            computationValue.Invoke("WidthOfLeftHeadFrontTopTriangle", leftTriangleFrontTopDy);
            computationValue.Invoke("WidthOfLeftHeadFrontTriangle", leftTriangleFrontDy);
            computationValue.Invoke("FullWidth", functionalLength);
            // The total length is reported as FunctionalLength, and the summed horizontal span is
            // reported as FullWidth.
            computationValue.Invoke("FunctionalLength", totalLength);

            var strokes = new List<IStroke>
            {
                new Line(0, shankLength),
            };
            strokes.AddRange(GetLines(
                (0, totalLength - rightTriangleBackDx - rightTriangleBackTopDx)
            ));
            strokes.AddRange(GetUnstrokedLines(
                (0, totalLength),
                (0, totalLength - rightTriangleBackDx - rightTriangleBackTopDx)
            ));
            // The two back edges step up from the left side. The first ends at x =
            // rightTriangleBackDy, and the second reaches the tip row at totalLength.
            strokes.AddRange(GetLines(
                (rightTriangleBackDy, totalLength - rightTriangleBackTopDx), 
                (rightTriangleBackDy + rightTriangleBackTopDy, totalLength)
            ));     
            strokes.AddRange(GetUnstrokedLines(
                (functionalLength, totalLength),
                (rightTriangleBackDy + rightTriangleBackTopDy, totalLength)
            )); 
            // The front edges come down from the top corner to the right edge at x =
            // functionalLength, then the right edge runs down to the shank top and back to x = 0.
            strokes.AddRange(GetLines( 
                (functionalLength - leftTriangleFrontDy, totalLength - leftTriangleFrontTopDx),
                (functionalLength, totalLength - leftTriangleFrontDx - leftTriangleFrontTopDx),
                (functionalLength, shankLength),
                (0, shankLength)
            )); 

            return strokes;
        }

        /// <summary>
        /// Draws a square-insert (S-type) head. Below 90° the cutting edge is a slanted front
        /// corner. At 90° or more it becomes a top edge plus a notch on the right side.
        /// </summary>
        public static List<IStroke> GenerateInsertSSpecificExternalTurningHolderHeadShape(
            Holder holder, 
            double toolCuttingEdgeAngle,
            Action<string, double> computationValue) 
        {
            var shankLength = holder.Parameters.Get<ShankLength>(0);
            var headLength = holder.Parameters.Get<HeadLength>(0);
            var functionalWidth = holder.Parameters.Get<FunctionalWidth>(0);
            var headWidth = holder.Parameters.Get<HeadWidth>(0);

            var totalLength = shankLength + headLength;
            var backTriangleAngle = 90 - toolCuttingEdgeAngle;
            var frontHeight = functionalWidth;
            // The back slant height is tan(90° - angle) times the functional width, and it is zero
            // from 90° up. For example, 75° gives tan 15° × functionalWidth, about 0.268 ×
            // functionalWidth.
            var backHeight = toolCuttingEdgeAngle < 90 ? Math.Tan(backTriangleAngle.ToRad()) * frontHeight : 0;
            var difference = headWidth - functionalWidth;
            // Below 90° the front height comes from the head overhang times tan(angle). From 90°
            // up it is simply functionalWidth - headWidth, which is used as a fixed step in the
            // else branch.
            var frontTriangleHeight = toolCuttingEdgeAngle < 90 ? difference * Math.Tan(toolCuttingEdgeAngle.ToRad()) : functionalWidth - headWidth;

            computationValue.Invoke("FunctionalLength", totalLength);
            computationValue.Invoke("HeightOfHeadFrontTriangle", frontTriangleHeight);
            computationValue.Invoke("HeightOfHeadBackTriangle", backHeight);

            var strokes = new List<IStroke>
            {
                new Line(0, shankLength),
            };
            // An angle of exactly 90 falls into the else branch, as do all larger angles.
            if(toolCuttingEdgeAngle < 90)
            {
                strokes.AddRange(GetLines(
                    (0, totalLength - backHeight), 
                    (frontHeight, totalLength)
                    ));
                strokes.AddRange(GetUnstrokedLines(
                    (headWidth, totalLength),
                    (frontHeight, totalLength)
                ));
                strokes.AddRange(GetLines(
                    (headWidth, totalLength - frontTriangleHeight),
                    (headWidth, shankLength),
                    (0, shankLength)
                ));
            } else {
                strokes.AddRange(GetLines(
                    (0, totalLength),
                    (headWidth, totalLength)
                ));
                strokes.AddRange(GetUnstrokedLines(
                    (functionalWidth, totalLength),
                    (headWidth, totalLength)
                ));
                // The right side steps in by frontTriangleHeight twice, first to the
                // functional-width corner and then back to headWidth, before it runs down to the
                // shank.
                strokes.AddRange(GetLines(
                    (functionalWidth, totalLength - frontTriangleHeight), 
                    (headWidth, totalLength - 2 * frontTriangleHeight),
                    (headWidth, shankLength),
                    (0, shankLength)
                )); 
            }

            return strokes;
        }

        /// <summary>
        /// Draws a boring-bar head on a round shank. The width is measured from the bar axis, so
        /// the shank radius is added to the functional width, and the back slant is fixed at 60°.
        /// </summary>
        public static List<IStroke> GenerateSideSlantedBoringBarHeadShape(
            Holder holder, 
            double toolCuttingEdgeAngle,
            Action<string, double> computationValue) 
        {
            var functionalWidth = holder.Parameters.Get<FunctionalWidth>(0);
            var headLength = holder.Parameters.Get<HeadLength>(0);
            var shankLength = holder.Parameters.Get<ShankLength>(0);
            var cuttingDepthRadialMaximum = holder.Parameters.Get<CuttingDepthRadialMaximum>(0);
            var upperHeadWidth = holder.Parameters.Get<UpperHeadWidth>(0);
            var shankDiameter = holder.Parameters.Get<ShankDiameter>(0);
            var headTopAngle = holder.Parameters.Get<HeadTopAngle>(0);

            var shankRadius = shankDiameter / 2;
            var sweepLength = shankLength + headLength;
            var fullWidth = functionalWidth + shankRadius;
            // fullLength is the horizontal run of the back slant, which is the full width minus
            // the flat upper head width.
            var fullLength = fullWidth - upperHeadWidth;
            var backTriangleAngle = 60d;
            // These angles follow the same triangle sums as the external slanted head, but with
            // the head top angle in place of an insert angle.
            var frontTriangleAngle = 180 - toolCuttingEdgeAngle - headTopAngle;
            var upperTriangleAngle = 90 - frontTriangleAngle - headTopAngle;

            // A fixed 60° back angle gives a height of tan 60° ≈ 1.732 times the horizontal run.
            var backTriangleHeight = Math.Tan(backTriangleAngle.ToRad()) * fullLength;
            var frontTriangleHeight = cuttingDepthRadialMaximum / Math.Tan(frontTriangleAngle.ToRad());
            var upperTriangleHeight = upperHeadWidth * Math.Tan(upperTriangleAngle.ToRad());
            // This spans the whole functional width at the upper angle. It is only used to limit
            // middleHeight, while the strokes use upperTriangleHeight.
            var fronTriangleHeight = functionalWidth * Math.Tan(upperTriangleAngle.ToRad());
            // The stepped front face starts below the tip only when the head reaches beyond the
            // radial cutting depth past the shank radius. Otherwise the step drops straight to the
            // shank top.
            var frontHeight = functionalWidth - shankRadius > cuttingDepthRadialMaximum
                ? sweepLength - frontTriangleHeight
                : shankLength;
            // middleHeight takes the lower of two candidate heights, one from the full-width slant
            // and one from the back slant shifted by the shank radius through tan 60°.
            var middleHeight = Math.Min(
                sweepLength - fronTriangleHeight,
                sweepLength - upperTriangleHeight - backTriangleHeight + Math.Tan(backTriangleAngle.ToRad()) * shankRadius
            );

            computationValue.Invoke("HeightOfUpperTriangle", upperTriangleHeight);
            computationValue.Invoke("HeightOfBackTriangle", backTriangleHeight);
            computationValue.Invoke("HeightOfFrontTriangle", frontTriangleHeight);
            computationValue.Invoke("FrontHeight", frontHeight);
            computationValue.Invoke("MiddleHeight", middleHeight);
            computationValue.Invoke("FrontTriangleAngle", frontTriangleAngle);
            computationValue.Invoke("FullHeadWidth", fullWidth);
            computationValue.Invoke("UpperTriangleAngle", upperTriangleAngle);
            // This derived limit is the shank radius plus the horizontal run that the front height
            // spans at the upper angle. It is reported together with the other values.
            var functionalWidthMax = shankRadius + (frontTriangleHeight / Math.Tan(upperTriangleAngle.ToRad()));
            computationValue.Invoke("FunctionalWidthMax", functionalWidthMax);

            var strokes = new List<IStroke>
            {
                new Line(0, shankLength),
            };
            strokes.AddRange(GetLines(
                (0, sweepLength - upperTriangleHeight - backTriangleHeight)
            ));
            strokes.AddRange(GetUnstrokedLines(
                (0, sweepLength),
                (0, sweepLength - upperTriangleHeight - backTriangleHeight)
            ));
            strokes.AddRange(GetLines(
                (0, sweepLength - upperTriangleHeight - backTriangleHeight), 
                (fullLength, sweepLength - upperTriangleHeight),
                (fullWidth, sweepLength)
            ));   

            // This vertical run at fullWidth from y = 0 to the tip is added as unstroked lines,
            // apart from the drawn outline.
            strokes.AddRange(GetUnstrokedLines(
                (fullWidth, 0),
                (fullWidth, sweepLength)
            ));
            // The front face sits one radial cutting depth inside the full width. The outline then
            // steps in to the shank diameter and closes at the shank top.
            strokes.AddRange(GetLines(
                (fullWidth - cuttingDepthRadialMaximum, sweepLength - frontTriangleHeight),  
                (fullWidth - cuttingDepthRadialMaximum, frontHeight),
                (shankDiameter, frontHeight),
                (shankDiameter, shankLength),
                (0, shankLength)
            )); 

            return strokes;
        }

        /// <summary>
        /// Draws an angled boring-bar head whose height comes from the overall length rather than
        /// head plus shank. The front part between the head length and the full head length forms
        /// the front triangle.
        /// </summary>
        public static List<IStroke> GenerateAngledBoringBarHeadShape(
            Holder holder, 
            double toolCuttingEdgeAngle,
            Action<string, double> computationValue) 
        {
            var cuttingDepthRadialMaximum = holder.Parameters.Get<CuttingDepthRadialMaximum>(0);
            var functionalWidth = holder.Parameters.Get<FunctionalWidth>(0);
            var headLength = holder.Parameters.Get<HeadLength>(0);
            var shankLength = holder.Parameters.Get<ShankLength>(0);
            var headTopAngle = holder.Parameters.Get<HeadTopAngle>(0);
            var upperHeadWidth = holder.Parameters.Get<UpperHeadWidth>(0);
            var shankDiameter = holder.Parameters.Get<ShankDiameter>(0);
            var overallLength = holder.Parameters.Get<OverallLength>(0);

            var fullHeadLength = overallLength - shankLength;
            var fullWidth = shankDiameter / 2 + functionalWidth;
            var frontHeight = fullHeadLength - headLength;
            // The two branches meet in a single formula: from 90° up the angle is 100 - angle +
            // headTopAngle, and below 90° it is headTopAngle - (90 - angle).
            var frontTriangleAngle = toolCuttingEdgeAngle >= 90 ? 100 - toolCuttingEdgeAngle + headTopAngle : headTopAngle - (90 - toolCuttingEdgeAngle);
            var frontTriangleWidth = frontHeight / Math.Tan(frontTriangleAngle.ToRad());
            var backTriangleWidth = fullWidth - frontTriangleWidth - upperHeadWidth;
            // The back triangle is treated as a 45° step, so its height is taken equal to its
            // width.
            var backTriangleHeight = backTriangleWidth;
            // This is the tangent of the amount by which the angle exceeds 90°, times the radial
            // depth, so it is negative for angles under 90°. For example, 95° gives tan 5° ×
            // depth, about 0.0875 × depth.
            var cdrTriangleHeight = Math.Tan((toolCuttingEdgeAngle - 90).ToRad()) * cuttingDepthRadialMaximum;
            // The arc corner is square, with equal width and height. It is the shank radius plus
            // the cutting depth, minus the functional width.
            var arcHeight = shankDiameter / 2 + cuttingDepthRadialMaximum - functionalWidth;
            var arcWidth = arcHeight;

            computationValue.Invoke("HeightOfFrontTriangle", frontHeight);
            computationValue.Invoke("HeightOfBackTriangle", backTriangleHeight);
            computationValue.Invoke("WidthOfBackTriangle", backTriangleWidth);
            computationValue.Invoke("CdrxTriangleHeight", cdrTriangleHeight);
            computationValue.Invoke("WidthOfFrontTriangle", frontTriangleWidth);
            computationValue.Invoke("FrontTriangleAngle", frontTriangleAngle);
            computationValue.Invoke("FullHeadLength", fullHeadLength);

            var strokes = new List<IStroke>
            {
                new Line(0, shankLength),
            };
            strokes.AddRange(GetUnstrokedLines(
                (0, overallLength),
                (0, shankLength)
            ));
            // The outline climbs the back step to the top edge, runs along it and then follows the
            // front triangle down. It cuts in by the radial depth, corrected by the depth-triangle
            // height, and reaches the shank diameter through the square corner.
            strokes.AddRange(GetLines(
                (0, overallLength - backTriangleHeight), 
                (backTriangleWidth, overallLength),
                (fullWidth - frontTriangleWidth, overallLength),
                (shankDiameter / 2 + functionalWidth, overallLength - frontHeight),
                (shankDiameter / 2 + functionalWidth - cuttingDepthRadialMaximum, overallLength - frontHeight + cdrTriangleHeight), 
                (shankDiameter - arcWidth, shankLength + arcHeight),
                (shankDiameter, shankLength)
            ));   

            strokes.AddRange(GetUnstrokedLines(
                (fullWidth, shankLength), 
                (shankDiameter, shankLength)
            ));
            // The closing stroke is a Line built from a single point at the shank top, unlike the
            // two-coordinate Line that opens the list.
            strokes.Add(new Line(new Point(0, shankLength)));
    
            return strokes;
        }

        /// <summary>
        /// Draws a round-insert head located by the head top angle and the insert diameter, not by
        /// a width difference. Fixed 45°, 20° and 70° angles shape the back, upper and front parts
        /// around the insert circle.
        /// </summary>
        public static List<IStroke> GenerateInsertRHeadShapeHeadTopAngleDefined(
            Holder holder,
            Action<string, double> computationValue) 
        {
            var gashLength = holder.Parameters.Get<HeadLength>(0);
            var shankLength = holder.Parameters.Get<ShankLength>(0);
            var actionEdgeThickness = holder.Parameters.Get<FunctionalWidthSecondary>(0);
            var functionalWidth = holder.Parameters.Get<FunctionalWidth>(0);
            var insertWidth = holder.Parameters.Get<ExpectedInsertDiameter>(0);
            var headTopAngle = holder.Parameters.Get<HeadTopAngle>(0);
            var headWidth = holder.Parameters.Get<HeadWidth>(0);

            var radius = insertWidth / 2;
            var totalLength = gashLength + shankLength;
            // tan 45° is 1, so the back triangle height equals the secondary width.
            var headBackTriangleHeight = Math.Tan(45d.ToRad()) * actionEdgeThickness;

            //long side dx, dy
            var headTopTriangleDy = radius * Math.Cos(Math.PI / 2);
            var headTopTriangleDx = Math.Sin(Math.PI / 2) * radius;

            //long side dx, dy
            var headTopTriangleLongSideDy = Math.Cos(headTopAngle.ToRad()) * radius;
            var headTopTriangleLongSideDx = Math.Sin(headTopAngle.ToRad()) * radius;

            var headTopAngleAngle = 90 - headTopAngle;
            var headTopTriangleHeight = Math.Tan(headTopAngleAngle.ToRad()) * (functionalWidth - actionEdgeThickness);

            //long side dx, dy
            var upperHeadDy = (radius + headTopTriangleLongSideDy) * Math.Tan(headTopAngleAngle.ToRad()) - (radius - headTopTriangleLongSideDx);
            var backHeight = Math.Sin(20d.ToRad()) * radius;
            var upperBackHeight = Math.Cos(20d.ToRad()) * radius;
            // When the head width exactly equals the functional width the front height is 0.
            // Otherwise it is tan 70° times the overhang plus the part of the radius left beyond
            // the 20° point.
            var frontHeight = headWidth - functionalWidth == 0 ? 0 : Math.Tan(70d.ToRad()) * (functionalWidth - headWidth + (radius - upperBackHeight));

            // The arc start is held back by the smaller of two amounts, the circle's inset at 20°
            // and the width overhang. Its height is lowered by the smaller of backHeight and
            // frontHeight.
            var min = Math.Min(radius - upperBackHeight, functionalWidth - headWidth);
            var middleHeight = Math.Min(backHeight, frontHeight);

            computationValue.Invoke("HeightOfHeadBackTriangle", headBackTriangleHeight);
            computationValue.Invoke("HeightOfHeadTopTriangle", headTopTriangleHeight);
            computationValue.Invoke("HeightOfUpperHeadTopTriangle", upperHeadDy);
            computationValue.Invoke("InsertRHeightOfFrontTriangle", frontHeight);

            //down left, to right, arc
            var strokes = GetLines(
                (0, shankLength),
                (0, totalLength - headTopTriangleHeight + upperHeadDy - headBackTriangleHeight)
            );
            strokes.AddRange(GetUnstrokedLines(
                (0, totalLength), 
                (0, totalLength - headTopTriangleHeight + upperHeadDy - headBackTriangleHeight)
            ));
            strokes.AddRange(GetLines(
                (actionEdgeThickness, totalLength - headTopTriangleHeight + upperHeadDy),
                (functionalWidth - radius - headTopTriangleLongSideDy, totalLength - radius + headTopTriangleLongSideDx)
            ));
            strokes.AddRange(GetUnstrokedLines(
                (functionalWidth, totalLength + upperHeadDy), 
                (functionalWidth - radius - headTopTriangleLongSideDy, totalLength - radius + headTopTriangleLongSideDx)
            ));
            // The arc ends at the top of the insert circle. There headTopTriangleDx equals the
            // radius, so x becomes functionalWidth and y becomes about totalLength - radius + 0.
            strokes.Add(new Arc(new Point(functionalWidth - min, totalLength - radius - middleHeight), new Point(functionalWidth + headTopTriangleDx - radius, totalLength - radius + headTopTriangleDy)));
            strokes.AddRange(GetLines(
                (headWidth, totalLength - radius - frontHeight),
                (headWidth, shankLength),
                (0, shankLength)
            ));
            return strokes;
        }

        /// <summary>
        /// Builds a whole turning holder as a composite of a square shank and a head shape. Here
        /// toolCuttingAngle is used directly in Math.Tan, so it is taken in radians, while the head
        /// top angle is read in degrees and converted.
        /// </summary>
        public static IShape GenerateHeadTopAngleDefinedTurningHolder(
            double toolCuttingAngle, 
            Holder holder,
            Action<string, double> computationValue) 
        {
            var gashLength =  holder.Parameters.Get<HeadLength>(0);
            var headWidth =  holder.Parameters.Get<HeadWidth>(0);
            var headTopAngle =  holder.Parameters.Get<HeadTopAngle>(0).ToRad();
            var shankWidth =  holder.Parameters.Get<ShankWidth>(0);
            var shankLength =  holder.Parameters.Get<ShankLength>(0);
            var functionalWidth =  holder.Parameters.Get<FunctionalWidth>(0);

            var totalLength = gashLength + shankLength;
            // The cut height on the left is functionalWidth times the tangent of the full turn
            // minus both angles. Because the tangent has period π, this equals -tan(cutting angle
            // + head top angle) × functionalWidth.
            var headCuttingHeight = Math.Tan((360d.ToRad() - toolCuttingAngle - headTopAngle)) * functionalWidth;

            computationValue.Invoke("HeadCuttingHeight", headCuttingHeight);

            var baseWidthDifference = headWidth - functionalWidth;
            // The height of the right slant is the overhang beyond the functional width times
            // tan(cutting angle).
            var headTopHeight = Math.Tan(toolCuttingAngle) * baseWidthDifference;

            computationValue.Invoke("HeightToTopFromCuttingSide", headTopHeight);

            // The head width is passed as the shank's maxWidth, so the shank outline also gets an
            // unstroked bottom segment spanning the head width.
            var shank = GenerateSquareShank(shankLength, shankWidth, headWidth);

           var strokes = GetLines(
                (0, shankLength),
                (0, totalLength - headCuttingHeight)
            );
            strokes.AddRange(GetUnstrokedLines(
                (0, totalLength),
                (0, totalLength - headCuttingHeight)
            ));
            strokes.AddRange(GetLines(
                (functionalWidth, totalLength), 
                (headWidth, totalLength - headTopHeight)
            ));
            strokes.AddRange(GetUnstrokedLines(
                (headWidth, totalLength),
                (headWidth, totalLength - headTopHeight)
            ));
            strokes.AddRange(GetLines(
                (headWidth, shankLength),
                (shankWidth, shankLength),
                (0, shankLength)
            ));
            // The head shape starts at the shank top and carries a depth taken from the holder. It
            // lists the parameter types that drive its geometry.
            var headShape = new Shape(
                new Point(0, shankLength),
                EShapeType.TurningHolderHead,
                strokes,
                DefaultHolderExtrude(holder.GetDepth()),
                typeof(HeadTopAngle),
                typeof(HeadLength),
                typeof(HeadWidth),
                typeof(FunctionalWidth)
            );

            // Both parts are shifted left by half the shank width, so the shank is centred on x =
            // 0 and the head stays aligned with it.
            return new ShapeComposite
            {
                shank.TranslateShape(-shankWidth / 2, 0),
                headShape.TranslateShape(-shankWidth / 2, 0)
            };
        }
        /// <summary>
        /// Builds a rectangular shank outline from the origin, with its depth set to the shank
        /// width. The closing unstroked segment runs from maxWidth back to the origin, so with the
        /// default of 0 both its points coincide.
        /// </summary>
        public static IShape GenerateSquareShank(double shankLength, double shankWidth, double maxWidth = 0) 
        {
            return new Shape(
                new Point(0, 0), 
                EShapeType.TurningHolderShankExtrude,
                GetLines(
                    (0, shankLength),
                    (shankWidth, shankLength),
                    (shankWidth, 0),
                    (0, 0)
                ).Concat(GetUnstrokedLines(
                    (maxWidth, 0),
                    (0, 0)
                )).ToList(),
                DefaultHolderExtrude(shankWidth),
                typeof(ShankWidth),
                typeof(ShankLength)
            );
        }

        /// <summary>
        /// Builds a transparent rectangle with zero extrusion that marks the given width and height
        /// bounds. It starts at the minimum corner and goes around all four corners with unstroked
        /// lines only.
        /// </summary>
        public static IShape GenerateScalingBound(double minWidth, double maxWidth, double minHeight, double maxHeight) 
        {
            return new Shape(
                new Point(minWidth, minHeight), 
                EShapeType.Transparent,
                GetUnstrokedLines(
                     (minWidth, maxHeight),
                     (maxWidth, maxHeight),
                     (maxWidth, minHeight),
                     (minWidth, minHeight)
                ),
                DefaultHolderExtrude(0)
            );
        }

        /// <summary>
        /// Returns the thread tooth height for a thread standard and pitch, and throws
        /// ArgumentException for any standard not handled below. The corner radius is used only by
        /// the rounded ISO form.
        /// </summary>
        public static double GetToothHeight(EThreadStandard threadStandard, double threadPitch, bool isExternal, double cornerRadius = 0)
        {
            switch (threadStandard)
            {
                case EThreadStandard.ISOUnifiedFlat:
                    // The fundamental triangle height for a 60° profile is P / (2 tan 30°), and
                    // 5/8 of it is taken. For example, a pitch of 2 gives about 1.732 × 5 / 8 ≈
                    // 1.083.
                    return 5 * (threadPitch / (2 * Math.Tan(60d.ToRad() / 2))) / 8;
                case EThreadStandard.ISOUnifiedRound:
                    // External threads use a chord of a quarter pitch and internal threads an
                    // eighth, each halved and divided by the corner radius before Asin.
                    var angle = isExternal
                        ? Math.Asin((threadPitch / 4) / 2 / cornerRadius)
                        : Math.Asin((threadPitch / 8) / 2 / cornerRadius);
                    // When the corner radius is 0, or the ratio goes above 1, Asin gives NaN. The
                    // correction is then not finite and adds 0, which leaves the flat-form height.
                    var possibleError = Math.Tan(angle / 2) * cornerRadius;
                    var error = Math.Cos(Math.PI / 2 - angle) * possibleError;
                    return 5 * (threadPitch / (2 * Math.Tan(60d.ToRad() / 2))) / 8 + (error.IsFinite() ? error : 0);
                case EThreadStandard.WhitWorth:
                    // Whitworth depth is a fixed multiple of the pitch. For example, a pitch of 2
                    // gives about 1.2807.
                    return 0.64032738 * threadPitch;
                default:
                    throw new ArgumentException("Unexpected Thread Standard");
            }
        }
    }
}
