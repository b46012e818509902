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

        /// <param name="isConstruction">a construction (cosmetic) line: drawn as a help line, not as outline</param>
        public Line(Point endPoint, bool isStroked = true, bool isConstruction = false)
        {
            EndPoint = endPoint;
            IsStroked = isStroked;
            IsCosmetic = isConstruction;
        }

        public Line(double x, double y, double z = 0, bool isStroked = true, bool isConstruction = false)
            : this(new Point(x, y, z), isStroked, isConstruction)
        {
        }

        public override string ToString() => $"Line to {EndPoint}";
    }
}
