/*
 * A solid ruler line between two points, which can be moved or scaled by a transform without
 * changing the original.
 */
using System.Windows;
using System.Windows.Media;

namespace ToolManager.Render
{
    /// <summary>
    /// A solid ruler line between two points.
    /// </summary>
    public class Lines : IRulerRenderElement
    {
        private Lines(Geometry data)
        {
            Data = data;
        }

        public Lines(Point startPoint, Point endPoint)
        {
            Data = new LineGeometry(startPoint, endPoint);
        }

        public Geometry Data { get; }

        public IRulerRenderElement Transform(MatrixTransform transform)
        {
            // Works on a clone and multiplies its existing transform by the new one, so repeated
            // transforms stack.
            Geometry data = Data.Clone();
            data.Transform = new MatrixTransform(Data.Transform.Value * transform.Value);
            return new Lines(data);
        }
    }
}
