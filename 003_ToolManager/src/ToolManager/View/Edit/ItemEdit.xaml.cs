using System.Windows.Controls;
using ToolManager.ViewModel.Edit;

namespace ToolManager.View.Edit
{
    /// <summary>
    /// The view of an item editor: details, parameter inputs, the drawing and, for mounts, the 3D
    /// viewer (STLVisualize). It tells its editor which view shows it.
    /// </summary>
    public partial class ItemEdit : UserControl
    {
        public ItemEdit()
        {
            InitializeComponent();
            DataContextChanged += (s, e) =>
            {
                if (e.NewValue is LibraryItemEdit edit)
                    edit.View = this;
            };
        }
    }
}
