/*
 * Header title plus integer width and height for a modal view.
 */
namespace ToolManager.ViewModel
{
    public interface IModal
    {
        string HeaderTitle { get; }
        int Width { get; }
        int Height { get; }
    }
}
