using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Cutters.ThreadingInserts;
using ToolManager.Model.Parameters;
using ToolManager.Model.Shapes.Enums;

namespace ToolManager.Model.Shapes
{
    /// <summary>
    /// The building blocks the generators share: stroke lists from point lists, the default
    /// transformations, shanks, holder orientation, thread teeth and profile clean-up.
    /// </summary>
    public static partial class ShapeGenerator
    {
        #region Strokes

        /// <summary>
        /// Stroked lines to each point in turn; the first line starts wherever the outline is.
        /// </summary>
        public static List<IStroke> GetLines(params (double x, double y)[] points)
        {
            return points.Select(p => (IStroke)new Line(new Point(p.x, p.y), true, false)).ToList();
        }

        /// <summary>
        /// Lines that are part of the outline but not drawn: they trace a theoretical corner or a
        /// bound (so it counts for the extent) and come back.
        /// </summary>
        public static List<IStroke> GetUnstrokedLines(params (double x, double y)[] points)
        {
            return GetUnstrokedLines(points.Select(p => new Point(p.x, p.y)).ToArray());
        }

        public static List<IStroke> GetUnstrokedLines(params Point[] points)
        {
            return points.Select(p => (IStroke)new Line(p, false, false)).ToList();
        }

        #endregion

        #region Transformations

        /// <summary>A profile turned about the tool axis (Y), in the XY plane.</summary>
        public static Revolve DefaultRevolve()
        {
            return new Revolve { depth = 0 };
        }

        /// <summary>A holder outline extruded from the profile plane by its depth.</summary>
        public static Extrude DefaultHolderExtrude(double depth)
        {
            return new Extrude { from = 0, to = depth };
        }

        /// <summary>An insert outline extruded from the profile plane by its thickness.</summary>
        public static Extrude DefaultInsertExtrude(double depth)
        {
            return new Extrude { from = 0, to = depth };
        }

        /// <summary>
        /// A round bar: the outline is swept as an oval whose width runs along X from heightStart
        /// to heightEnd and whose depth runs along Z from 0 to depth.
        /// </summary>
        public static OvalArc DefaultBoringBarOvalArc(double heightStart, double heightEnd, double depth)
        {
            return new OvalArc
            {
                isYAligned = true,
                heightStart = heightStart,
                heightEnd = heightEnd,
                depthStart = 0,
                depthEnd = depth
            };
        }

        #endregion

        #region Shanks

        /// <summary>
        /// The cylindrical shank of a boring bar: from x = 0 to its diameter and from y = 0 to its
        /// length, swept round. As for the square shank, an unstroked line out to maxWidth makes the
        /// shank count as wide as the head.
        /// </summary>
        public static IShape GenerateBoringShank(double shankLength, double shankDiameter, double maxWidth = 0)
        {
            return GenerateCylindricalShank(shankLength, shankDiameter, maxWidth);
        }

        public static IShape GenerateCylindricalShank(double shankLength, double shankDiameter, double maxWidth = 0)
        {
            return new Shape(
                new Point(0, 0),
                EShapeType.TurningHolderShankRevolve,
                GetLines(
                    (0, shankLength),
                    (shankDiameter, shankLength),
                    (shankDiameter, 0),
                    (0, 0)
                ).Concat(GetUnstrokedLines(
                    (maxWidth, 0),
                    (0, 0)
                )).ToList(),
                DefaultBoringBarOvalArc(0, shankDiameter, shankDiameter),
                typeof(ShankDiameter),
                typeof(ShankLength)
            );
        }

        #endregion

        /// <summary>
        /// Holders are drawn right-handed; a holder whose Orientation is Left is mirrored in X.
        /// </summary>
        public static IShape HandleOrientation(IShape shape, ParameterContainer parameters)
        {
            if (shape != null && parameters.Has<Orientation>() && parameters.Get<Orientation>() == EOrientation.Left)
            {
                return Transformer.MirrorShape(shape, -1, 1, 1);
            }

            return shape;
        }

        /// <summary>
        /// Drops the points of a profile that add nothing: strokes that end where they start and
        /// line ends in the middle of a straight run (the next line goes on in the same direction
        /// with the same flags). Arcs are kept as they are.
        /// </summary>
        public static IShape CollapseRedundantPoints(Shape shape)
        {
            const double tolerance = 1e-9;
            var strokes = new List<IStroke>();
            var current = shape.startPoint;
            // The point where the last kept stroke started, to test whether a line goes straight on.
            Point lastStart = null;

            foreach (var stroke in shape.strokes)
            {
                if (Distance(current, stroke.EndPoint) < tolerance)
                    continue;

                if (stroke is Line line && strokes.Count > 0 && strokes[strokes.Count - 1] is Line previous
                    && previous.IsStroked == line.IsStroked && previous.IsCosmetic == line.IsCosmetic)
                {
                    var a = new Vector(lastStart, current);
                    var b = new Vector(current, line.EndPoint);
                    var cross = a.X * b.Y - a.Y * b.X;
                    if (Math.Abs(cross) < tolerance * a.Magnitude() * b.Magnitude() && Vector.DotProduct(a, b) > 0)
                    {
                        strokes[strokes.Count - 1] = line;
                        current = line.EndPoint;
                        continue;
                    }
                }

                strokes.Add(stroke);
                lastStart = current;
                current = stroke.EndPoint;
            }

            return new Shape(shape.startPoint, shape.type, strokes, shape.transformation, shape.ShapeInput)
            {
                Component = shape.Component
            };
        }

        private static double Distance(Point a, Point b) => new Vector(a, b).Magnitude();

        #region Threads

        /// <summary>
        /// The teeth of a thread profile on an insert edge. The edge runs from startPoint to
        /// endPoint; toothPoint is the tip of the first tooth, its distance from the edge the tooth
        /// height. Further teeth follow one pitch apart towards the start (towards the end when
        /// isReversed). Each tooth has the flank angle of the standard (60°, Whitworth 55°) and a
        /// tip rounded by cornerRadius where the flanks are long enough. The strokes run from the
        /// start to the end point.
        /// </summary>
        public static List<IStroke> GenerateThreadTeeth(Point startPoint, Point toothPoint, Point endPoint, EThreadStandard threadStandard,
            double threadPitch, bool isExternal, int teethCount, double cornerRadius = 0, bool isReversed = false)
        {
            var edge = new Vector(startPoint, endPoint);
            var length = edge.Magnitude();
            var u = length > 0 ? edge * (1 / length) : new Vector(1, 0);
            double halfFlank = (threadStandard == EThreadStandard.WhitWorth ? 55d : 60d).ToRad() / 2;

            var tips = Enumerable.Range(0, Math.Max(teethCount, 1))
                .Select(k => toothPoint + u * ((isReversed ? k : -k) * threadPitch))
                .OrderBy(tip => Vector.DotProduct(new Vector(startPoint, tip), u))
                .ToList();

            var strokes = new List<IStroke>();
            foreach (var tip in tips)
            {
                // The foot of the tip on the edge, and the unit vector from the tip back to it.
                var foot = startPoint + u * Vector.DotProduct(new Vector(startPoint, tip), u);
                var toEdge = new Vector(tip, foot);
                var height = toEdge.Magnitude();
                var n = height > 0 ? toEdge * (1 / height) : new Vector(-u.Y, u.X);
                var halfBase = height * Math.Tan(halfFlank);

                strokes.Add(new Line(foot + u * -halfBase));

                // Tangent points of the tip radius lie r / tan(half angle) from the tip on each flank.
                var flankLength = height / Math.Cos(halfFlank);
                var tangentDistance = cornerRadius / Math.Tan(halfFlank);
                if (cornerRadius > 0 && tangentDistance < flankLength)
                {
                    var leftFlank = new Vector(tip, foot + u * -halfBase) * (1 / flankLength);
                    var rightFlank = new Vector(tip, foot + u * halfBase) * (1 / flankLength);
                    var middle = tip + n * (cornerRadius / Math.Sin(halfFlank) - cornerRadius);
                    strokes.Add(new Line(tip + leftFlank * tangentDistance));
                    strokes.Add(new Arc(tip + rightFlank * tangentDistance, middle, canBeCuttingArc: true));
                }
                else
                {
                    strokes.Add(new Line(tip));
                }

                strokes.Add(new Line(foot + u * halfBase));
            }

            strokes.Add(new Line(endPoint));
            return strokes;
        }

        /// <summary>
        /// A multi-point thread milling insert: a bar InsertLength long (x from -InsertLength/2 to
        /// InsertLength/2) and InsertWidth wide (y from 0 down to -InsertWidth) whose right end is
        /// slanted by half the width, with as many thread teeth as pitches fit along its lower
        /// edge and the fixing hole in its middle. The caller centres it by moving it
        /// half the width to the left; the reported X values are in this frame.
        /// </summary>
        public static IShape GenerateMultiPointThreadMillingInsert(ThreadingInsert cutter, Action<string, double> computationValue, bool isExternal)
        {
            var parameters = cutter.Parameters;
            double length = parameters.Get<InsertLength>();
            double width = parameters.Get<InsertWidth>();
            double pitch = parameters.Get<ThreadPitch>();
            double cornerRadius = parameters.Get<CornerRadius>();
            double fixingHoleDiameter = parameters.Get<FixingHoleDiameter>();
            EThreadStandard threadStandard = parameters.Get<ThreadStandard>(EUnitSystem.Metric);

            double toothHeight = GetToothHeight(threadStandard, pitch, isExternal, cornerRadius);
            double triangleWidth = width / 2;
            int teethCount = pitch > 0 ? (int)Math.Floor(length / pitch) : 0;

            computationValue("TriangleWidth", triangleWidth);
            computationValue("TriangleHeight", width);
            computationValue("ToothHeight", toothHeight);
            computationValue("CenterY", -width / 2);

            var lowerLeft = new Point(-length / 2, -width);
            var lowerRight = new Point(length / 2, -width);
            var strokes = new List<IStroke>();
            if (teethCount > 0)
            {
                // The first tooth is half a pitch in from the left end; the others follow to the right.
                strokes.AddRange(GenerateThreadTeeth(lowerLeft, new Point(-length / 2 + pitch / 2, -width - toothHeight), lowerRight,
                    threadStandard, pitch, isExternal, teethCount, cornerRadius, true));
            }
            else
            {
                strokes.Add(new Line(lowerRight));
            }

            strokes.AddRange(GetLines((length / 2 - triangleWidth, 0), (-length / 2, 0), (-length / 2, -width)));

            // The fixing hole, reached and left by unstroked lines like the other inserts' holes.
            double r = fixingHoleDiameter / 2;
            strokes.Add(new Line(new Point(-r, -width / 2), false, true));
            strokes.Add(new Arc(new Point(r, -width / 2), new Point(0, -width / 2 - r), true, true, false, false));
            strokes.Add(new Arc(new Point(-r, -width / 2), new Point(0, -width / 2 + r), true, true, false, false));
            strokes.Add(new Line(lowerLeft, false, true));

            return new Shape(lowerLeft, EShapeType.Cutter, strokes, DefaultInsertExtrude(cutter.GetDepth()),
                typeof(InsertLength), typeof(InsertWidth), typeof(FixingHoleDiameter), typeof(ThreadStandard),
                typeof(ThreadPitch), typeof(CornerRadius));
        }

        #endregion
    }
}
