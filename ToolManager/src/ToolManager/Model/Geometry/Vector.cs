using System;

namespace ToolManager.Model.Geometry
{
    /// <summary>
    /// A direction or difference in the profile plane (Z for the depth).
    /// </summary>
    [Serializable]
    public record class Vector(double X, double Y, double Z = 0)
    {
        public Vector(Point from, Point to) : this(to.X - from.X, to.Y - from.Y, to.Z - from.Z)
        {
        }

        public double Magnitude() => Math.Sqrt(X * X + Y * Y + Z * Z);

        public static double DotProduct(Vector a, Vector b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;

        public static Vector operator *(Vector a, double f) => new Vector(a.X * f, a.Y * f, a.Z * f);
        public static Vector operator +(Vector a, Vector b) => new Vector(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
    }
}
