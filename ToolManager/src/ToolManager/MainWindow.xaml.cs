using System.Windows;

namespace toolmanager
{
    /// <summary>
    /// The main window: MainFrame and every overlay dialog are children of MainGrid.
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }
    }
}
