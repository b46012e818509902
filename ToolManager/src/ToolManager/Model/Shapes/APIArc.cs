/*
 * An IStroke arc described by its center, end point and turning direction; the constructor marks
 * it stroked and not cosmetic, and CenterPoint is a public field that stays writable afterwards.
 */
using ToolManager.Model.Geometry;

namespace ToolManager.Model.Shapes
{
    public class APIArc : IStroke
    {
        public Point CenterPoint;
        public Point EndPoint { get; }
        public Point ThroughPoint { get; }

        public bool IsCounterClockWise { get; }
        public bool IsCosmetic { get; }
        public bool IsStroked { get; }


        public APIArc(Point centerPoint, Point endPoint, bool isCounterClockWise)
        {
            CenterPoint = centerPoint;
            EndPoint = endPoint;
            IsCounterClockWise = isCounterClockWise;
            IsCosmetic = false;
            IsStroked = true;
        }
    }
}
