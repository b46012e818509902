using System.Windows;
using System.Windows.Media;

namespace ToolManager.Render
{
    /// <summary>
    /// A dashed guide of the ruler overlay: a line from a measured point to its ruler line, or any
    /// geometry drawn dashed (the circle of a radius ruler).
    /// </summary>
    public class Dashes : IRulerRenderElement
    {
        public Dashes(Geometry data)
        {
            Data = data;
        }

        /// <summary>
        /// A dashed line between two points. The flag some ruler code passes with its guides
        /// changes nothing in how they are drawn.
        /// </summary>
        public Dashes(Point startPoint, Point endPoint, bool isOutline = false)
            : this(new LineGeometry(startPoint, endPoint))
        {
        }

        public Geometry Data { get; }

        public IRulerRenderElement Transform(MatrixTransform transform)
        {
            Geometry data = Data.Clone();
            data.Transform = new MatrixTransform(Data.Transform.Value * transform.Value);
            return new Dashes(data);
        }
    }
}
