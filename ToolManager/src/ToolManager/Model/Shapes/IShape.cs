/*
 * A shape bound to a settable Component, exposing its input and its bounds as a pair of points.
 */
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems;

namespace ToolManager.Model.Shapes
{
    public interface IShape
    {
        Component Component { get; set; }

        IShapeInput ShapeInput { get; }

        System.Tuple<Point, Point> GetBounds();
    }
}
