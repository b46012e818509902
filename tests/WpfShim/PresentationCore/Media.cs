// Test-only stand-in: the WPF media types the CNC tool library's renderer derives from or keeps in
// fields, so that Mono can load every type of that assembly (see Controls.cs of the
// PresentationFramework stand-in), and the line geometry of the ruler marks (Lines, Dashes, Text)
// and the path of their arrow heads (Arrow), so that a cutter's rulers can be generated.
namespace System.Windows.Media
{
    public abstract class PathSegment { }
    public abstract class Geometry { }
    public class PathGeometry : Geometry
    {
        public PathGeometry(Collections.Generic.IEnumerable<PathFigure> figures) { }
    }

    public sealed class PathFigure
    {
        public PathFigure(Point start, Collections.Generic.IEnumerable<PathSegment> segments, bool closed) { }
    }

    public sealed class LineSegment : PathSegment
    {
        public LineSegment(Point point, bool isStroked) { }
    }
    public sealed class TransformGroup { }
    public sealed class MatrixTransform { }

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
