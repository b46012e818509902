using System.Windows;
using System.Windows.Input;
using ToolManager.Render;

namespace ToolManager.View
{
    /// <summary>
    /// Mouse input on a drawn shape goes to its render item, which raises Clicked, DoubleClicked
    /// or MouseOver (an item that is not interactable raises none).
    /// </summary>
    public partial class PreviewItemRender
    {
        private void RenderItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!(((FrameworkElement)sender).DataContext is RenderItem item))
                return;
            if (e.ClickCount == 2)
                item.OnDoubleClicked();
            else
                item.OnClicked();
        }

        private void RenderItem_MouseEnter(object sender, MouseEventArgs e) => SetMouseOver(sender, true);

        private void RenderItem_MouseLeave(object sender, MouseEventArgs e) => SetMouseOver(sender, false);

        private static void SetMouseOver(object sender, bool isMouseOver)
        {
            if (((FrameworkElement)sender).DataContext is RenderItem item)
                item.IsMouseOver = isMouseOver;
        }
    }
}
