/*
 * One stroke given by an end point and a through point, plus cosmetic and stroked flags.
 */
using ToolManager.Model.Geometry;

namespace ToolManager.Model.Shapes
{
    public interface IStroke
    {
        Point EndPoint { get; }
        Point ThroughPoint { get; }

        bool IsCosmetic { get; }
        bool IsStroked { get; }
    }
}
