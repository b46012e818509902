/*
 * Code-behind for the mount editor view; its constructor only loads the XAML-defined content.
 */
using System.Windows;
using System.Windows.Controls;
using ToolManager.ViewModel;
using ToolManager.ViewModel.Edit;

namespace ToolManager.View.Edit.Design
{
    public partial class MountDesign : UserControl
    {
        public MountDesign()
        {
            InitializeComponent();
        }
    }
}
