// Test-only stand-in: the WPF media types the CNC tool library's renderer derives from or keeps in
// fields, so that Mono can load every type of that assembly (see Controls.cs of the
// PresentationFramework stand-in), the line geometry of the ruler marks (Lines, Dashes, Text) and
// the path of their arrow heads (Arrow), so that a cutter's rulers can be generated; the path figures
// and segments an item is drawn with (bare) and the transforms of its rulers, so that an editor's
// preview can be updated.
namespace System.Windows.Media
{
    public abstract class PathSegment { }
    public sealed class LineSegment : PathSegment { public LineSegment(Point point, bool isStroked) { } }
    public sealed class ArcSegment : PathSegment
    {
        public ArcSegment(Point point, Size size, double rotationAngle, bool isLargeArc, SweepDirection sweepDirection, bool isStroked) { }
    }
    public enum SweepDirection { Counterclockwise, Clockwise }
    public sealed class PathFigure { public PathFigure(Point start, Collections.Generic.IEnumerable<PathSegment> segments, bool closed) { } }
    public abstract class Geometry
    {
        public Transform Transform { get; set; } = new MatrixTransform(Matrix.Identity);
        public Geometry Clone() => (Geometry)MemberwiseClone();
    }
    public class PathGeometry : Geometry
    {
        public PathGeometry() { }
        public PathGeometry(Collections.Generic.IEnumerable<PathFigure> figures) { }
    }
    public sealed class TransformGroup { }
    public abstract class GeneralTransform
    {
        public Point Transform(Point point) => ((Transform)this).Value.Transform(point);
    }
    public abstract class Transform : GeneralTransform
    {
        public abstract Matrix Value { get; }
    }
    public sealed class MatrixTransform : Transform
    {
        private readonly Matrix matrix;
        public MatrixTransform(Matrix matrix) { this.matrix = matrix; }
        public MatrixTransform(double m11, double m12, double m21, double m22, double offsetX, double offsetY)
            : this(new Matrix(m11, m12, m21, m22, offsetX, offsetY)) { }
        public override Matrix Value => matrix;
    }

    public sealed class LineGeometry : Geometry
    {
        public LineGeometry(Point startPoint, Point endPoint)
        {
            StartPoint = startPoint;
            EndPoint = endPoint;
        }

        public Point StartPoint { get; }
        public Point EndPoint { get; }
    }
}
