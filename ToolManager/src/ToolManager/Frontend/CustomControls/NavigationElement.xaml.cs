/*
 * A breadcrumb entry in the main frame's navigation bar. Creating it with a page shows that page
 * in MainArea and appends the entry to the bar. Clicking the entry removes every entry after it,
 * shows its page again and switches off two activity flags of the current tool. All state is
 * shared through App.mainFrame.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace toolmanager.Frontend.CustomControls
{
    /// <summary>
    /// Interaction logic for NavigationElement.xaml
    /// </summary>
    public partial class NavigationElement : UserControl
    {
        /// <summary>
        /// "???" is shown when no binding supplies a label.
        /// </summary>
        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(string), typeof(NavigationElement), new UIPropertyMetadata("???"));
        public UserControl page { get; set; }
        public string pageLabel
        {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }

        public NavigationElement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Creating an entry navigates: it replaces the main area content and appends itself to the
        /// bar.
        /// </summary>
        public NavigationElement(UserControl page) : this()
        {
            this.page = page;
            App.mainFrame.MainArea.Children.Clear();
            App.mainFrame.MainArea.Children.Add(page);
            App.mainFrame.NavigationBar.Children.Add(this);

            // Binding setzen
            Binding textBlockBinding = new Binding("pageLabel");
            // The label comes from the page's pageLabel property; if the page has none, the
            // binding fails and the default "???" remains.
            textBlockBinding.Source = this.page;
            this.SetBinding(pageLabelProperty, textBlockBinding);
            // pageLabel is used as a resource key, so the text block shows the resource stored
            // under the label string.
            this.elementNameTextBlock.SetResourceReference(TextBlock.TextProperty, pageLabel);

            Binding elementNumberTextBlockBinding = new Binding("elementNumber");
            elementNumberTextBlockBinding.Source = this.page;
            this.elementNumberTextBlock.SetBinding(TextBlock.TextProperty, elementNumberTextBlockBinding);
            // The number panel is shown only when the page has an elementNumber property the
            // binding could resolve.
            if (this.elementNumberTextBlock.GetBindingExpression(TextBlock.TextProperty).Status == BindingStatus.Active)
                this.elementNumberPanel.Visibility = Visibility.Visible;
            else
                this.elementNumberPanel.Visibility = Visibility.Hidden;
        }

        public void Button_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Works from the end of the bar back to this entry, e.g. [A,B,C,D] with B clicked
                // becomes [A,B]. If this entry is not in the bar, every entry is removed.
                for (int i = App.mainFrame.NavigationBar.Children.Count - 1; i >= 0; i--)
                {
                    if (App.mainFrame.NavigationBar.Children[i] == this) break;
                    App.mainFrame.NavigationBar.Children.RemoveAt(i);
                }
                App.mainFrame.MainArea.Children.Clear();
                App.mainFrame.MainArea.Children.Add(page);
                // Navigating away switches off the current tool's adjustion and data-reading
                // activity.
                if (App.ccurrentTool != null)
                {
                    App.ccurrentTool.environment.adjustionIsActive = false;
                    App.ccurrentTool.environment.readDateIsActive = false;
                }
            }
            catch
            {
                // On any failure both areas are emptied rather than left half updated.
                App.mainFrame.NavigationBar.Children.Clear();
                App.mainFrame.MainArea.Children.Clear();
            }
        }
    } 
}
