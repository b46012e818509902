using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters;
using ToolManager.Model.LibraryItems.Cutters.GroovingInserts;
using ToolManager.Model.LibraryItems.Cutters.PartingInserts;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.LibraryItems.Holders.GroovingHolders;
using ToolManager.Model.LibraryItems.Holders.PartingHolders;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes.Enums;

namespace ToolManager.Model.Shapes
{
    /// <summary>
    /// Parting and grooving inserts and holders, and the lathe cutter and holder drawn from free
    /// strokes. The frames and the values reported through computationValue are the ones their
    /// rulers measure.
    /// </summary>
    public static partial class ShapeGenerator
    {
        #region Polygons

        /// <summary>
        /// A closed outline through the vertices, starting and ending at the first one. A vertex
        /// with a radius is rounded by an arc tangent to both of its sides (the radius shrinks
        /// where a side is too short for it); the first vertex is never rounded.
        /// </summary>
        private static List<IStroke> GetPolygon(params (Point point, double radius)[] vertices)
        {
            var strokes = new List<IStroke>();
            for (int i = 1; i <= vertices.Length; i++)
            {
                var corner = vertices[i % vertices.Length].point;
                double radius = i < vertices.Length ? vertices[i].radius : 0;
                if (radius <= 0)
                {
                    strokes.Add(new Line(corner));
                    continue;
                }

                var previous = vertices[i - 1].point;
                var next = vertices[(i + 1) % vertices.Length].point;
                var toPrevious = new Vector(corner, previous);
                var toNext = new Vector(corner, next);
                double lengthPrevious = toPrevious.Magnitude(), lengthNext = toNext.Magnitude();
                var u1 = toPrevious * (1 / lengthPrevious);
                var u2 = toNext * (1 / lengthNext);
                double angle = Math.Acos(Math.Max(-1, Math.Min(1, Vector.DotProduct(u1, u2))));
                if (angle <= 1e-9 || Math.PI - angle <= 1e-9)
                {
                    strokes.Add(new Line(corner));
                    continue;
                }

                // The tangent points lie r / tan(angle/2) from the corner; the arc's middle lies on
                // the bisector, r short of the centre.
                double tangent = Math.Min(radius / Math.Tan(angle / 2), Math.Min(lengthPrevious, lengthNext));
                radius = tangent * Math.Tan(angle / 2);
                var bisector = u1 + u2;
                bisector = bisector * (1 / bisector.Magnitude());
                var middle = corner + bisector * (radius / Math.Sin(angle / 2) - radius);
                strokes.Add(new Line(corner + u1 * tangent));
                strokes.Add(new Arc(corner + u2 * tangent, middle, canBeCuttingArc: true));
            }

            return strokes;
        }

        private static Shape GetPolygonShape(EShapeType type, ITransformation transformation, Type[] inputs, params (Point point, double radius)[] vertices)
        {
            return new Shape(vertices[0].point, type, GetPolygon(vertices), transformation, inputs);
        }

        #endregion

        #region Inserts

        /// <summary>
        /// A parting insert seen from the front: symmetric about x = 0, InsertWidth wide at the top
        /// (y = 0) and CuttingWidth wide at its cutting end (y = -InsertLength). The cutting edge
        /// rises to the right by the cutting edge angle; both of its corners carry the corner radius.
        /// </summary>
        public static IShape GeneratePartingInsertShape(PartingInsert cutter, Action<string, double> computationValue)
        {
            var parameters = cutter.Parameters;
            return DataTypeHandler.SubTypeBasedInvoke<PartingInsert, IShape>(cutter.GetType(), cutter,
                t => new ShapeComposite(),
                partingInsertStandardInvoke: t =>
                {
                    double width = parameters.Get<InsertWidth>();
                    double cuttingWidth = parameters.Get<CuttingWidth>();
                    double length = parameters.Get<InsertLength>();
                    double cornerRadius = parameters.Get<CornerRadius>();
                    double angle = parameters.Get<CuttingEdgeAngleMajor>();

                    double edgeRise = cuttingWidth * Math.Tan(angle.ToRad());
                    computationValue("HeightOfCuttingEdgeAngleTriangle", edgeRise);

                    var leftCorner = new Point(-cuttingWidth / 2, -length);
                    var rightCorner = new Point(cuttingWidth / 2, -length + edgeRise);
                    var shape = GetPolygonShape(EShapeType.Cutter, DefaultInsertExtrude(cutter.GetDepth()),
                        new[] { typeof(InsertWidth), typeof(CuttingWidth), typeof(InsertLength), typeof(CornerRadius), typeof(CuttingEdgeAngleMajor) },
                        (new Point(-width / 2, 0), 0),
                        (leftCorner, cornerRadius),
                        (rightCorner, cornerRadius),
                        (new Point(width / 2, 0), 0));

                    // Where each corner's rounding is nearest to the sharp corner (the middle of its
                    // arc), as distances from that corner; the corner radius rulers point there.
                    var middles = shape.strokes.OfType<Arc>().Select(a => a.ThroughPoint).ToList();
                    var leftMiddle = middles.Count == 2 ? middles[0] : leftCorner;
                    var rightMiddle = middles.Count == 2 ? middles[1] : rightCorner;
                    computationValue("HorizontalDistanceToCornerAcute", leftMiddle.X - leftCorner.X);
                    computationValue("VerticalDistanceToCornerAcute", leftMiddle.Y - leftCorner.Y);
                    computationValue("HorizontalDistanceToCornerObtuse", rightCorner.X - rightMiddle.X);
                    computationValue("VerticalDistanceToCornerObtuse", rightMiddle.Y - rightCorner.Y);
                    return new ShapeComposite { shape };
                });
        }

        /// <summary>
        /// A grooving insert lying along X: its body is InsertWidth wide (y = ±InsertWidth/2) and
        /// InsertGaugeLength long; the last CuttingDepthMaximumInsert of it (of both ends for a
        /// double-ended insert) is the cutting part, CuttingWidth wide with rounded corners.
        /// </summary>
        public static IShape GenerateGroovingInsertShape(GroovingInsert cutter, Action<string, double> computationValue)
        {
            var parameters = cutter.Parameters;
            double width = parameters.Get<InsertWidth>();
            double cuttingWidth = parameters.Get<CuttingWidth>();
            double length = parameters.Get<InsertGaugeLength>();
            double depth = parameters.Get<CuttingDepthMaximumInsert>();
            double cornerRadius = parameters.Get<CornerRadius>();
            var inputs = new[] { typeof(InsertWidth), typeof(CuttingWidth), typeof(InsertGaugeLength), typeof(CuttingDepthMaximumInsert), typeof(CornerRadius) };

            // How far the cutting edge lies inside the body's side (negative when it is wider), and
            // how far the middle of a rounded tip corner lies from the corner circle's centre
            // along each axis.
            computationValue("CuttingOffset", (width - cuttingWidth) / 2);
            computationValue("CircleTriangleHeight", cornerRadius * Math.Sin(Math.PI / 4));

            return new ShapeComposite { DataTypeHandler.SubTypeBasedInvoke<GroovingInsert, IShape>(cutter.GetType(), cutter,
                t => new ShapeComposite(),
                singleEndedGroovingInsertInvoke: t => GetPolygonShape(EShapeType.Cutter, DefaultInsertExtrude(cutter.GetDepth()), inputs,
                    (new Point(0, -width / 2), 0),
                    (new Point(length - depth, -width / 2), 0),
                    (new Point(length - depth, -cuttingWidth / 2), 0),
                    (new Point(length, -cuttingWidth / 2), cornerRadius),
                    (new Point(length, cuttingWidth / 2), cornerRadius),
                    (new Point(length - depth, cuttingWidth / 2), 0),
                    (new Point(length - depth, width / 2), 0),
                    (new Point(0, width / 2), 0)),
                doubleEndedGroovingInsertInvoke: t => GetPolygonShape(EShapeType.Cutter, DefaultInsertExtrude(cutter.GetDepth()), inputs,
                    (new Point(depth, -width / 2), 0),
                    (new Point(length - depth, -width / 2), 0),
                    (new Point(length - depth, -cuttingWidth / 2), 0),
                    (new Point(length, -cuttingWidth / 2), cornerRadius),
                    (new Point(length, cuttingWidth / 2), cornerRadius),
                    (new Point(length - depth, cuttingWidth / 2), 0),
                    (new Point(length - depth, width / 2), 0),
                    (new Point(depth, width / 2), 0),
                    (new Point(depth, cuttingWidth / 2), 0),
                    (new Point(0, cuttingWidth / 2), cornerRadius),
                    (new Point(0, -cuttingWidth / 2), cornerRadius),
                    (new Point(depth, -cuttingWidth / 2), 0))) };
        }

        /// <summary>
        /// The outline given as strokes: the first stroke's end point is where the outline starts.
        /// </summary>
        public static IShape GenerateCustomLatheCutterShape(CustomLatheTool cutter, Action<string, double> computationValue)
        {
            var strokes = cutter.Parameters.GetCutterSegments<CuttingSegments>();
            if (strokes == null || strokes.Count == 0)
                return new ShapeComposite();

            return new ShapeComposite { new Shape(strokes[0].EndPoint, EShapeType.Cutter, strokes.Skip(1).ToList(),
                DefaultInsertExtrude(cutter.GetDepth()), typeof(CuttingSegments)) };
        }

        #endregion

        #region Holders

        /// <summary>
        /// Parting holders, right-handed with the shank centred on x = 0 (a left-handed one is
        /// mirrored). The medium holder carries its blade on top of the shank's right edge; the
        /// deep holder is a plate OverallWidth wider than its shank, standing from y = 0 to
        /// OverallLength, with the blade CuttingDepthMaximum above the plate at its right edge.
        /// </summary>
        public static IShape GeneratePartingHolderShape(PartingHolder holder, Action<string, double> computationValue)
        {
            var parameters = holder.Parameters;
            return HandleOrientation(DataTypeHandler.SubTypeBasedInvoke<PartingHolder, IShape>(holder.GetType(), holder,
                t => new ShapeComposite(),
                squareShankDeepPartingHolderInvoke: t =>
                {
                    double shankWidth = parameters.Get<ShankWidth>();
                    double shankLength = parameters.Get<ShankLength>();
                    double overallWidth = parameters.Get<OverallWidth>();
                    double overallLength = parameters.Get<OverallLength>();
                    double cuttingDepth = parameters.Get<CuttingDepthMaximum>();
                    double insertWidth = parameters.Get<ExpectedInsertWidth>();

                    double handWidth = overallWidth + shankWidth;
                    double shankOffsetX = -handWidth / 2 + shankWidth;
                    double shankOffsetY = (overallLength - shankLength) / 2;
                    double bladeOffsetX = handWidth / 2 - insertWidth;
                    computationValue("HandWidth", handWidth);
                    computationValue("ShankOffsetX", shankOffsetX);
                    computationValue("ShankHandLengthOffset", shankOffsetY);
                    computationValue("BladeOffsetX", bladeOffsetX);

                    var shank = GenerateSquareShank(shankLength, shankWidth).TranslateShape(-handWidth / 2, shankOffsetY);
                    var plate = GetPolygonShape(EShapeType.TurningHolderHead, DefaultHolderExtrude(holder.GetDepth()),
                        new[] { typeof(OverallWidth), typeof(OverallLength), typeof(CuttingDepthMaximum), typeof(ExpectedInsertWidth) },
                        (new Point(shankOffsetX, 0), 0),
                        (new Point(handWidth / 2, 0), 0),
                        (new Point(handWidth / 2, overallLength + cuttingDepth), 0),
                        (new Point(bladeOffsetX, overallLength + cuttingDepth), 0),
                        (new Point(bladeOffsetX, overallLength), 0),
                        (new Point(shankOffsetX, overallLength), 0));
                    return new ShapeComposite { shank, plate };
                },
                squareShankMediumPartingHolderInvoke: t =>
                {
                    double shankWidth = parameters.Get<ShankWidth>();
                    double shankLength = parameters.Get<ShankLength>();
                    double cuttingDepth = parameters.Get<CuttingDepthMaximum>();
                    double insertWidth = parameters.Get<ExpectedInsertWidth>();

                    var shank = GenerateSquareShank(shankLength, shankWidth).TranslateShape(-shankWidth / 2, 0);
                    var blade = GetPolygonShape(EShapeType.TurningHolderHead, DefaultHolderExtrude(holder.GetDepth()),
                        new[] { typeof(CuttingDepthMaximum), typeof(ExpectedInsertWidth) },
                        (new Point(shankWidth / 2 - insertWidth, shankLength), 0),
                        (new Point(shankWidth / 2, shankLength), 0),
                        (new Point(shankWidth / 2, shankLength + cuttingDepth), 0),
                        (new Point(shankWidth / 2 - insertWidth, shankLength + cuttingDepth), 0));
                    return new ShapeComposite { shank, blade };
                }), parameters);
        }

        /// <summary>
        /// Grooving holders, right-handed with the shank centred on x = 0 (a left-handed one is
        /// mirrored). The head reaches FunctionalWidth to the right and ends in a blade
        /// ExpectedInsertWidth wide and CuttingDepthMaximum deep: on top of a square-shank holder,
        /// sideways at the tip of a cylindrical (internal) one, whose head narrows to
        /// UpperHeadWidth behind the axis over its usable length.
        /// </summary>
        public static IShape GenerateGroovingHolderShape(GroovingHolder holder, Action<string, double> computationValue)
        {
            var parameters = holder.Parameters;
            return HandleOrientation(DataTypeHandler.SubTypeBasedInvoke<GroovingHolder, IShape>(holder.GetType(), holder,
                t => new ShapeComposite(),
                squareShankGroovingHolderInvoke: t =>
                {
                    double shankWidth = parameters.Get<ShankWidth>();
                    double shankLength = parameters.Get<ShankLength>();
                    double headLength = parameters.Get<HeadLength>();
                    double functionalWidth = parameters.Get<FunctionalWidth>();
                    double cuttingDepth = parameters.Get<CuttingDepthMaximum>();
                    double insertWidth = parameters.Get<ExpectedInsertWidth>();
                    double top = shankLength + headLength;

                    // The back of the head falls at 45° from the blade's foot towards the shank.
                    double backTriangleHeight = Math.Max(0, Math.Min(functionalWidth - insertWidth, headLength - cuttingDepth));
                    computationValue("HeightOfBackTriangle", backTriangleHeight);

                    double left = -shankWidth / 2, right = functionalWidth - shankWidth / 2;
                    var shank = GenerateSquareShank(shankLength, shankWidth, functionalWidth).TranslateShape(left, 0);
                    var head = GetPolygonShape(EShapeType.TurningHolderHead, DefaultHolderExtrude(holder.GetDepth()),
                        new[] { typeof(HeadLength), typeof(FunctionalWidth), typeof(CuttingDepthMaximum), typeof(ExpectedInsertWidth) },
                        (new Point(left, shankLength), 0),
                        (new Point(right, shankLength), 0),
                        (new Point(right, top), 0),
                        (new Point(right - insertWidth, top), 0),
                        (new Point(right - insertWidth, top - cuttingDepth), 0),
                        (new Point(left, top - cuttingDepth - backTriangleHeight), 0));
                    return new ShapeComposite { shank, head };
                },
                cylindricalShankGroovingHolderInvoke: t =>
                {
                    double shankDiameter = parameters.Get<ShankDiameter>();
                    double shankLength = parameters.Get<ShankLength>();
                    double headLength = parameters.Get<HeadLength>();
                    double functionalWidth = parameters.Get<FunctionalWidth>();
                    double cuttingDepth = parameters.Get<CuttingDepthMaximum>();
                    double insertWidth = parameters.Get<ExpectedInsertWidth>();
                    double upperHeadWidth = parameters.Get<UpperHeadWidth>();
                    double usableLength = parameters.Get<UsableLength>();
                    double top = shankLength + headLength;

                    // The back of the head's tip is cut at 45° over the upper head width.
                    double upperBackTriangleHeight = Math.Max(0, Math.Min(upperHeadWidth, usableLength));
                    computationValue("HeightOfUpperBackTriangle", upperBackTriangleHeight);
                    // Below the usable length the back widens at 45° from the upper head width to
                    // the shank radius.
                    double lowerBackTriangleHeight = Math.Max(0, shankDiameter / 2 - upperHeadWidth);
                    computationValue("HeightOfLowerBackTriangle", lowerBackTriangleHeight);

                    var shank = GenerateBoringShank(shankLength, shankDiameter, functionalWidth + shankDiameter / 2).TranslateShape(-shankDiameter / 2, 0);
                    var head = GetPolygonShape(EShapeType.TurningHolderHead, DefaultBoringBarOvalArc(0, functionalWidth, holder.GetDepth()),
                        new[] { typeof(HeadLength), typeof(FunctionalWidth), typeof(CuttingDepthMaximum), typeof(ExpectedInsertWidth), typeof(UpperHeadWidth), typeof(UsableLength) },
                        (new Point(-shankDiameter / 2, shankLength), 0),
                        (new Point(shankDiameter / 2, shankLength), 0),
                        (new Point(shankDiameter / 2, top - usableLength), 0),
                        (new Point(functionalWidth - cuttingDepth, top - insertWidth), 0),
                        (new Point(functionalWidth, top - insertWidth), 0),
                        (new Point(functionalWidth, top), 0),
                        (new Point(0, top), 0),
                        (new Point(-upperHeadWidth, top - upperBackTriangleHeight), 0),
                        (new Point(-upperHeadWidth, top - usableLength), 0),
                        (new Point(-shankDiameter / 2, top - usableLength - lowerBackTriangleHeight), 0));
                    return new ShapeComposite { shank, head };
                }), parameters);
        }

        /// <summary>
        /// The holder outline given as strokes: the first stroke's end point is where it starts.
        /// </summary>
        public static IShape GenerateCustomLatheHolderShape(CustomLatheHolder holder, Action<string, double> computationValue)
        {
            var strokes = holder.Parameters.GetCutterSegments<LatheHolderSegments>();
            if (strokes == null || strokes.Count == 0)
                return new ShapeComposite();

            return new ShapeComposite { HandleOrientation(new Shape(strokes[0].EndPoint, EShapeType.TurningHolderShankExtrude, strokes.Skip(1).ToList(),
                DefaultHolderExtrude(holder.GetDepth()), typeof(LatheHolderSegments)), holder.Parameters) };
        }

        #endregion
    }
}
