// Test-only stand-in: the WPF media types the CNC tool library's renderer derives from or keeps in
// fields, so that Mono can load every type of that assembly (see Controls.cs of the
// PresentationFramework stand-in).
namespace System.Windows.Media
{
    public abstract class PathSegment { }
    public abstract class Geometry { }
    public class PathGeometry : Geometry { }
    public sealed class TransformGroup { }
}
