/*
 * Code-behind for an ItemsControl that only loads its XAML.
 */
using System.Windows.Controls;

namespace ToolManager.View
{
    public partial class PreviewItemRender : ItemsControl
    {
        public PreviewItemRender()
        {
            InitializeComponent();
        }
    }
}
