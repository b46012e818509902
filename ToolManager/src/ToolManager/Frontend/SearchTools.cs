/*
 * Code-behind for the SearchTools user control; its constructor only loads the markup through
 * InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace toolmanager.Frontend
{
    /// <summary>
    /// Interaction logic for SearchTools.xaml
    /// </summary>
    public partial class SearchTools : UserControl
    {
        public SearchTools()
        {
            InitializeComponent();
        }
    }
}
