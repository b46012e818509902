using System;

namespace ToolManager.Model.Geometry
{
    /// <summary>
    /// An immutable 2D/3D point of the tool profiles (Z is 0 for plain profile points).
    /// A record class, so points compare by value, allow `with` and can be null.
    /// </summary>
    [Serializable]
    public record class Point(double X, double Y, double Z = 0)
    {
        /// <summary>The origin.</summary>
        public Point() : this(0, 0, 0)
        {
        }

        public Point SetX(double x) => this with { X = x };
        public Point SetY(double y) => this with { Y = y };
        public Point AddX(double dx) => this with { X = X + dx };
        public Point AddY(double dy) => this with { Y = Y + dy };

        public System.Windows.Point ToWPoint() => new System.Windows.Point(X, Y);

        public static Point operator +(Point a, Point b) => new Point(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        public static Point operator -(Point a, Point b) => new Point(a.X - b.X, a.Y - b.Y, a.Z - b.Z);

        /// <summary>Scales each coordinate by the matching component of the vector.</summary>
        public static Point operator *(Point a, Vector v) => new Point(a.X * v.X, a.Y * v.Y, a.Z * v.Z);
        /// <summary>The point transformed by a 2D affine matrix (Z kept).</summary>
        public static Point operator *(Point a, System.Windows.Media.Matrix m) =>
            new Point(a.X * m.M11 + a.Y * m.M21 + m.OffsetX, a.X * m.M12 + a.Y * m.M22 + m.OffsetY, a.Z);

        public static Point operator +(Point a, Vector v) => new Point(a.X + v.X, a.Y + v.Y, a.Z + v.Z);
    }
}
