/*
 * Builds the closed outline of a rhombus-shaped cutting insert with a central fixing hole from its
 * inscribed circle diameter, corner angle, corner radius and hole diameter. Each derived dimension
 * is also reported through the computationValue callback. The outline is laid out with one side on
 * x = 0 and the acute corner at the origin, drawn as lines and fillet arcs, then translated so the
 * upper acute corner sits at the origin.
 */
using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes.Enums;

namespace ToolManager.Model.Shapes
{
    public static partial class ShapeGenerator
    {
        /// <summary>
        /// The angle is in degrees and is the acute corner angle; the same corner radius is used
        /// for both the acute and the obtuse fillets.
        /// </summary>
        public static IShape GenerateRhombusInsertShape(Action<string, double> computationValue, double inscribedCircleDiameter, double cornerRadiusAcute,
            double fixingHoleDiameter, double angle)
        {
            List<IStroke> strokes = new List<IStroke>();
            computationValue("CornerAngle", angle);
            var alpha = angle.ToRad();
            var beta = Math.PI - alpha;
            // The distance between opposite sides equals the inscribed diameter, so side = d /
            // sin(alpha); for d = 12.7 and 80° this gives about 12.896.
            var sidelength = inscribedCircleDiameter / Math.Cos(Math.PI / 2 - alpha);
            // Vertical offset of the right side relative to the left, d·cot(alpha); for 12.7 and
            // 80° about 2.239, placing the corners at (0,0), (0,side), (d,h) and (d,side+h).
            var upperTriangleHeight = Math.Tan(Math.PI / 2 - alpha) * inscribedCircleDiameter;

            computationValue("AcuteCornerAngle", angle);
            computationValue("SideLength", sidelength);
            computationValue("UpperTriangleHeight", upperTriangleHeight);

            // Distance from a corner to each fillet tangent point, r / tan(alpha/2); for r = 0.8
            // and 80° about 0.953.
            var distancePhi = cornerRadiusAcute / Math.Tan(alpha / 2);
            // The x and y components follow the lower edge, whose unit direction is (sin alpha,
            // cos alpha).
            var xDistancePhi = Math.Cos(Math.PI / 2 - alpha) * distancePhi;
            var yDistancePhi = Math.Sin(Math.PI / 2 - alpha) * distancePhi;

            // Corner-to-centre distance minus the radius gives the distance from the corner vertex
            // to the middle of the fillet arc.
            var hypothenuse = Math.Sqrt(Math.Pow(distancePhi, 2) + Math.Pow(cornerRadiusAcute, 2)) - cornerRadiusAcute;
            var xCornerToRadius = Math.Cos(beta / 2) * hypothenuse;
            var yCornerToRadius = Math.Sin(beta / 2) * hypothenuse;

            computationValue("TangentIntersectLengthAcute", distancePhi);
            computationValue("HorizontalDistanceCornerToRadiusAcute", xCornerToRadius);
            computationValue("VerticalDistanceCornerToRadiusAcute", yCornerToRadius);

            var radius = cornerRadiusAcute;
            // The obtuse corners use the supplementary angle beta, so this tangent distance is
            // shorter; for 100° and r = 0.8 about 0.671.
            var distancePhi2 = radius / Math.Tan(beta / 2);
            var xDistancePhi2 = Math.Cos(Math.PI / 2 - alpha) * distancePhi2;
            var yDistancePhi2 = Math.Sin(Math.PI / 2 - alpha) * distancePhi2;

            var hypothenuse2 = Math.Sqrt(Math.Pow(distancePhi2, 2) + Math.Pow(radius, 2)) - radius;
            var xCornerToRadius2 = Math.Cos(alpha / 2) * hypothenuse2;
            var yCornerToRadius2 = Math.Sin(alpha / 2) * hypothenuse2;

            computationValue("HorizontalDistanceCornerToRadiusObtuse", xCornerToRadius2);
            computationValue("VerticalDistanceCornerToRadiusObtuse", yCornerToRadius2);

            computationValue("TangentIntersectLengthObtuse", distancePhi2);

            // The outline starts at (0, distancePhi), the upper tangent point of the lower-left
            // acute fillet, and runs up the left side.
            strokes.Add(new Line(0, sidelength - distancePhi2));
            strokes.Add(new Arc(new Point(xDistancePhi2, sidelength + yDistancePhi2), new Point(xCornerToRadius2, sidelength - yCornerToRadius2)));
            strokes.Add(new Line((inscribedCircleDiameter - fixingHoleDiameter) / 2, (sidelength + upperTriangleHeight) / 2, 0, false, true));
            // Two half arcs around the rhombus centre (d/2, (side+h)/2) form the fixing hole.
            strokes.Add(new Arc(new Point((inscribedCircleDiameter + fixingHoleDiameter) / 2, (sidelength + upperTriangleHeight) / 2),
                new Point(inscribedCircleDiameter / 2, (sidelength + upperTriangleHeight + fixingHoleDiameter) / 2), true, true, false, false));
            strokes.Add(new Arc(new Point((inscribedCircleDiameter - fixingHoleDiameter) / 2, (sidelength + upperTriangleHeight) / 2),
                new Point(inscribedCircleDiameter / 2, (sidelength + upperTriangleHeight - fixingHoleDiameter) / 2), true, true, false, false));
            // Returns to the end of the upper-left obtuse fillet before continuing along the upper
            // edge.
            strokes.Add(new Line(xDistancePhi2, sidelength + yDistancePhi2, 0, false, true));
            strokes.Add(new Line(inscribedCircleDiameter - xDistancePhi, sidelength + upperTriangleHeight - yDistancePhi));
            strokes.Add(new Arc(new Point(inscribedCircleDiameter, sidelength + upperTriangleHeight - distancePhi), new Point(inscribedCircleDiameter - xCornerToRadius,
                sidelength + upperTriangleHeight - yCornerToRadius), true, false, true, false));
            strokes.Add(new Line(inscribedCircleDiameter, upperTriangleHeight + distancePhi2));
            strokes.Add(new Arc(new Point(inscribedCircleDiameter - xDistancePhi2, upperTriangleHeight - yDistancePhi2), new Point(inscribedCircleDiameter - xCornerToRadius2,
                upperTriangleHeight + yCornerToRadius2), true, false, true, false));
            strokes.Add(new Line(xDistancePhi, yDistancePhi));
            // Closes the outline at its start point by filleting the lower-left acute corner.
            strokes.Add(new Arc(new Point(0, distancePhi), new Point(xCornerToRadius, yCornerToRadius), true, false, false, false));
            strokes.AddRange(GetUnstrokedLines(new[]
            {
                (inscribedCircleDiameter, sidelength + upperTriangleHeight),
                (0, distancePhi),
                (0, 0),
                (0, distancePhi),
            }));

            var shape = new Shape(new Point(0, distancePhi), EShapeType.Cutter, strokes, DefaultInsertExtrude(inscribedCircleDiameter / 3),
                    typeof(InscribedCircleDiameter), typeof(TheoreticalCuttingEdgeLength), typeof(CornerRadius), typeof(FixingHoleDiameter))
                .TranslateShape(-inscribedCircleDiameter, -sidelength - upperTriangleHeight, 0);
            return shape;
        }

    }
}
