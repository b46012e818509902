using ToolManager.Model.Geometry;

namespace ToolManager.Model.Shapes
{
    /// <summary>
    /// A straight stroke from the previous stroke's end point to <see cref="EndPoint"/>.
    /// </summary>
    public class Line : IStroke
    {
        public Point EndPoint { get; }

        /// <summary>A line has no intermediate point; its end point stands in.</summary>
        public Point ThroughPoint => EndPoint;

        public bool IsStroked { get; }
        public bool IsCosmetic { get; }

        public Line(Point endPoint, bool isStroked = true, bool isCosmetic = false)
        {
            EndPoint = endPoint;
            IsStroked = isStroked;
            IsCosmetic = isCosmetic;
        }

        public Line(double x, double y, double z = 0, bool isStroked = true, bool isCosmetic = false)
            : this(new Point(x, y, z), isStroked, isCosmetic)
        {
        }

        public override string ToString() => $"Line to {EndPoint}";
    }
}
