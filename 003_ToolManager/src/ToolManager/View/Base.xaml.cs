using System.Windows;

namespace ToolManager.View
{
    /// <summary>
    /// The dialog window: shows the top sub window of ViewModel.Base (Main or an editor) and, over
    /// it, the top modal.
    /// </summary>
    public partial class Base : Window
    {
        public Base()
        {
            InitializeComponent();
        }
    }
}
