/*
 * Builds an X-shaped marker geometry for the ruler renderer and lets it be moved by a matrix
 * without changing the original. The public constructor draws four spokes out from a center point.
 * Transform wraps a transformed clone through the private constructor.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace ToolManager.Render
{
    public class Cross : IRulerRenderElement
    {
        /// <summary>
        /// Used by Transform to wrap a geometry that already carries its combined transform,
        /// without rebuilding the spokes.
        /// </summary>
        private Cross(Geometry data)
        {
            Data = data;
        }

        /// <summary>
        /// size is the full tip-to-tip width, so each spoke is half of it, drawn at 45°, 135°, 225°
        /// and -45°. Y is subtracted because the WPF y axis points down, so positive angles go
        /// up-right on screen. With size 10 and center (0,0), the first spoke ends at about (3.54,
        /// -3.54). Outward segments are stroked and the returns to the center are not, so only four
        /// spokes show. The figure is left open.
        /// </summary>
        public Cross(Point centerPoint,double size)
        {
            double rot = Math.PI / 4;
            size = size / 2;
            Data = new PathGeometry(
                               new PathFigure[]
                               {
                                   new PathFigure(centerPoint,
                                                            new[]
                                                            {
                                                                new LineSegment(new Point(centerPoint.X + (Math.Cos(rot) * size),
                                                                                          centerPoint.Y - (Math.Sin(rot) * size)),
                                                                                true),
                                                                new LineSegment(centerPoint,false),
                                                                new LineSegment(new Point(centerPoint.X + Math.Cos(rot + Math.PI / 2) * size,
                                                                                          centerPoint.Y - Math.Sin(rot + Math.PI / 2) * size),
                                                                                true),
                                                                new LineSegment(centerPoint,false),
                                                                new LineSegment(new Point(centerPoint.X + Math.Cos(rot + Math.PI) * size,
                                                                                          centerPoint.Y - Math.Sin(rot + Math.PI) * size),
                                                                                true),
                                                                new LineSegment(centerPoint,false),
                                                                new LineSegment(new Point(centerPoint.X + Math.Cos(rot - Math.PI / 2) * size,
                                                                                          centerPoint.Y - Math.Sin(rot - Math.PI / 2) * size),
                                                                                true),
                                                                new LineSegment(centerPoint,false),
                                                            },false)
                               });
        }

        public Geometry Data { get; }



        /// <summary>
        /// The existing transform is multiplied by the given matrix, so the old transform applies
        /// first and the new one after it. Only the clone gets the combined matrix, and this
        /// instance stays unchanged.
        /// </summary>
        public IRulerRenderElement Transform(MatrixTransform transform)
        {
            Geometry data = Data.Clone();
            data.Transform = new MatrixTransform(Data.Transform.Value * transform.Value);
            return new Cross(data);
        }
    }
}
