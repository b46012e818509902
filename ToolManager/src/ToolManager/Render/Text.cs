using System.Windows;
using System.Windows.Media;
using ToolManager.Model.Shapes.Enums;

namespace ToolManager.Render
{
    /// <summary>
    /// A label of the ruler overlay. Its geometry is only the anchor point: the label itself
    /// (given here, or filled in by the view with the parameter's value) is placed at the anchor on
    /// the side TextPosition names, so transforming a ruler moves the label but never mirrors or
    /// scales its letters.
    /// </summary>
    public class Text : IRulerRenderElement
    {
        public Text(Point anchorPoint, ETextPosition textPosition, string content = "")
        {
            AnchorPoint = anchorPoint;
            TextPosition = textPosition;
            Content = content;
            Data = new LineGeometry(anchorPoint, anchorPoint);
        }

        public Point AnchorPoint { get; }

        public ETextPosition TextPosition { get; }

        public string Content { get; }

        public Geometry Data { get; }

        public IRulerRenderElement Transform(MatrixTransform transform)
        {
            return new Text(transform.Transform(AnchorPoint), TextPosition, Content);
        }
    }
}
