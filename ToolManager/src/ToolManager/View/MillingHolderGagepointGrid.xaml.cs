/*
 * Grid subclass whose content is defined in XAML and loaded in the constructor.
 */
using System.Windows.Controls;

namespace ToolManager.View
{
    public partial class MillingHolderGagepointGrid : Grid
    {
        public MillingHolderGagepointGrid()
        {
            InitializeComponent();
        }
    }
}
