namespace ToolManager.Model.Geometry
{
    /// <summary>
    /// How a 2D profile shape becomes a solid: turned about the axis (Revolve), pushed along Z
    /// (Extrude) or swept as an oval arc (OvalArc).
    /// </summary>
    public interface ITransformation
    {
    }

    /// <summary>The profile turned about the tool axis; depth is its Z position.</summary>
    public class Revolve : ITransformation
    {
        public double depth;
    }

    /// <summary>The profile extruded along Z from <see cref="from"/> to <see cref="to"/>.</summary>
    public class Extrude : ITransformation
    {
        public double from;
        public double to;
    }

    /// <summary>
    /// The profile swept along an oval arc: heights along Y (or X when isYAligned), depths along Z.
    /// </summary>
    public class OvalArc : ITransformation
    {
        public bool isYAligned;
        public double heightStart;
        public double heightEnd;
        public double depthStart;
        public double depthEnd;
    }
}
