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
        private Dashes(Geometry data, bool isOutline)
        {
            Data = data;
            IsOutline = isOutline;
        }

        public Dashes(Geometry data) : this(data, false)
        {
        }

        /// <summary>
        /// isOutline marks a guide that traces the outline of the item (a theoretical corner, a
        /// bound) rather than leading a dimension to its ruler line.
        /// </summary>
        public Dashes(Point startPoint, Point endPoint, bool isOutline = false)
            : this(new LineGeometry(startPoint, endPoint), isOutline)
        {
        }

        public Geometry Data { get; }

        public bool IsOutline { get; }

        public IRulerRenderElement Transform(MatrixTransform transform)
        {
            Geometry data = Data.Clone();
            data.Transform = new MatrixTransform(Data.Transform.Value * transform.Value);
            return new Dashes(data, IsOutline);
        }
    }
}
