using System.Windows;
using System.Windows.Controls;
using toolmanager.Frontend.CustomControls;
using toolmanager.Parameter;

namespace toolmanager.Frontend.TC_SMALL
{
    /// <summary>
    /// The start page of a TC_SMALL tool, as TCB.ToolInfo is for TCB tools: the tool's type, name
    /// and serial number from its VERSION struct, and the way on to its setup, the only page
    /// this tool has.
    /// </summary>
    public partial class ToolInfo : UserControl
    {
        public Tool tool { get; set; }

        public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register("pageLabel", typeof(string), typeof(ToolInfo), new UIPropertyMetadata("???"));
        public string pageLabel
        {
            get { return (string)GetValue(pageLabelProperty); }
            set { SetValue(pageLabelProperty, value); }
        }

        public ToolInfo()
        {
            InitializeComponent();
        }

        public ToolInfo(Tool tool) : this()
        {
            this.tool = tool;

            // As on the other tool pages, an evaluator may look but not set up.
            setupButton.Visibility = (App.mainFrame.runlevel == RUNLEVEL.EVALUATOR) ? Visibility.Collapsed : Visibility.Visible;

            ToolTypeTextBlock.Text = tool.toolType.ToString();
            ToolNameTextBlock.SetBinding(TextBlock.TextProperty, tool.getParameter("VERSION", "TOOL_TYPE").getBindigTextValue());
            SerialNumberTextBlock.SetBinding(TextBlock.TextProperty, tool.getParameter("VERSION", "HEADER_TOOL_SN").getBindigTextValue());

            pageLabel = "ToolInfo_Nav_Element_Label";
        }

        private void Button_Click_Setup(object sender, RoutedEventArgs e)
        {
            new NavigationElement(new Setup(tool));
        }
    }
}
