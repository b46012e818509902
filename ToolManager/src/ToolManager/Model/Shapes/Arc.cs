using System;
using ToolManager.Model.Geometry;

namespace ToolManager.Model.Shapes
{
    /// <summary>
    /// A circular stroke from the previous stroke's end point through <see cref="ThroughPoint"/> to
    /// <see cref="EndPoint"/>; the circle is the one through these three points.
    /// </summary>
    public class Arc : IStroke
    {
        public Point EndPoint { get; }
        public Point ThroughPoint { get; }
        public bool IsStroked { get; }
        public bool IsCosmetic { get; }

        /// <summary>The arc is a cutting edge: its center can become the cutter point (marked by the profile code).</summary>
        public bool CanBeCuttingArc { get; }

        /// <summary>
        /// isClockwise and isSmallArc, which some drawing code passes, change nothing: the three
        /// points decide the arc.
        /// </summary>
        public Arc(Point endPoint, Point throughPoint, bool isStroked = true, bool isCosmetic = false, bool canBeCuttingArc = false, bool isClockwise = false, bool isSmallArc = false)
        {
            EndPoint = endPoint;
            ThroughPoint = throughPoint;
            IsStroked = isStroked;
            IsCosmetic = isCosmetic;
            CanBeCuttingArc = canBeCuttingArc;
        }

        /// <summary>
        /// The center of the circle through the start point, the through point and the end point.
        /// Collinear points have no such circle: the through point is returned.
        /// </summary>
        public Point GetCenter(Point startPoint)
        {
            double ax = startPoint.X, ay = startPoint.Y;
            double bx = ThroughPoint.X, by = ThroughPoint.Y;
            double cx = EndPoint.X, cy = EndPoint.Y;

            double d = 2 * (ax * (by - cy) + bx * (cy - ay) + cx * (ay - by));
            if (Math.Abs(d) < 1e-12)
                return ThroughPoint;

            double a2 = ax * ax + ay * ay, b2 = bx * bx + by * by, c2 = cx * cx + cy * cy;
            double ux = (a2 * (by - cy) + b2 * (cy - ay) + c2 * (ay - by)) / d;
            double uy = (a2 * (cx - bx) + b2 * (ax - cx) + c2 * (bx - ax)) / d;
            return new Point(ux, uy, startPoint.Z);
        }

        /// <summary>
        /// True when going start → through → end turns counterclockwise (positive cross product in
        /// the X/Y plane).
        /// </summary>
        public bool IsCounterClockwise(Point startPoint)
        {
            double cross = (ThroughPoint.X - startPoint.X) * (EndPoint.Y - ThroughPoint.Y)
                           - (ThroughPoint.Y - startPoint.Y) * (EndPoint.X - ThroughPoint.X);
            return cross > 0;
        }

        public override string ToString() => $"Arc through {ThroughPoint} to {EndPoint}";
    }
}
