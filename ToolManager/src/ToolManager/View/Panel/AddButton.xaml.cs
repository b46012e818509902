/*
 * Code-behind for the AddButton user control; it only loads its XAML.
 */
using System.Windows;
using System.Windows.Controls;
using ToolManager.Helpers;
using ToolManager.ViewModel.Panel;

namespace ToolManager.View.Panel
{
    public partial class AddButton : UserControl
    {
        public AddButton()
        {
            InitializeComponent();
        }
    }
}
