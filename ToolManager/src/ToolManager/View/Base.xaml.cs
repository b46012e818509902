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
            // Closing the window leaves the tool manager: the views still open are popped, so
            // the callback Main was pushed with runs.
            Closing += (s, e) => ViewModel.Base.Instance.PopAll(DialogResult ?? true);
        }
    }
}
