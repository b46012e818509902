using System;
using System.Windows;
using System.Windows.Media;

namespace ToolManager.Render
{
    /// <summary>
    /// A filled arrow head on the ruler overlay. Its tip sits on the given point and it points
    /// along the given angle in degrees (0 to the right, counterclockwise positive; like Cross, the
    /// y part is subtracted).
    /// </summary>
    public class Arrow : IRulerRenderElement
    {
        private Arrow(Geometry data)
        {
            Data = data;
        }

        /// <summary>
        /// The head is size/2 long and size/3 wide at its base.
        /// </summary>
        public Arrow(Point tipPoint, double angle, double size)
        {
            double rad = angle * Math.PI / 180;
            var direction = new Vector(Math.Cos(rad), -Math.Sin(rad));
            var normal = new Vector(-direction.Y, direction.X);
            var basePoint = tipPoint - direction * (size / 2);

            Data = new PathGeometry(
                new PathFigure[]
                {
                    new PathFigure(tipPoint,
                        new[]
                        {
                            new LineSegment(basePoint + normal * (size / 6), true),
                            new LineSegment(basePoint - normal * (size / 6), true),
                        }, true)
                });
        }

        public Geometry Data { get; }

        public IRulerRenderElement Transform(MatrixTransform transform)
        {
            Geometry data = Data.Clone();
            data.Transform = new MatrixTransform(Data.Transform.Value * transform.Value);
            return new Arrow(data);
        }
    }
}
