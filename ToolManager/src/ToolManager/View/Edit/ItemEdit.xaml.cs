using System.Windows.Controls;
using ToolManager.ViewModel.Edit;

namespace ToolManager.View.Edit
{
    /// <summary>
    /// The view of an item editor: details, parameter inputs, the drawing and, for mounts, the 3D
    /// viewer (STLVisualize). It tells its editor which view shows it and how large the drawing is.
    /// </summary>
    public partial class ItemEdit : UserControl
    {
        public ItemEdit()
        {
            InitializeComponent();
            DataContextChanged += (s, e) =>
            {
                if (e.NewValue is LibraryItemEdit edit)
                {
                    edit.View = this;
                    edit.Render.SetDimensions(Visualize.ActualWidth, Visualize.ActualHeight);
                }
            };
            // The drawing follows the size of its area.
            Visualize.SizeChanged += (s, e) =>
                (DataContext as LibraryItemEdit)?.Render.SetDimensions(Visualize.ActualWidth, Visualize.ActualHeight);
        }
    }
}
