/*
 * Ruler drawing as WPF Geometry that Transform maps through a matrix.
 */
using System.Windows.Media;

namespace ToolManager.Render
{
    public interface IRulerRenderElement
    {
        Geometry Data { get; }

        IRulerRenderElement Transform(MatrixTransform transform);
    }
}
