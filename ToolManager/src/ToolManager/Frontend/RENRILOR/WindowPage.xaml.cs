/*
 * Edits one measurement window of a tool by binding checkboxes and text boxes to the GUI
 * parameters of a DataStruct passed in with the tool. The window limits use WIN_ keys for force
 * and way, and the curve limits use CURV_ keys.
 */
using System.Windows;
using System.Windows.Controls;

using toolmanager.Parameter;

namespace toolmanager.Frontend.RENRILOR
{
    /// <summary>
    /// Interaction logic for WindowPage.xaml
    /// </summary>
    public partial class WindowPage : UserControl
    {
        public Parameter.Tool tool { get; set; }

        Parameter.DataStruct measWindow;
        public WindowPage()
        {
            InitializeComponent();
        }

        public WindowPage(Parameter.Tool tool, Parameter.DataStruct measWindow)
            : this()
        {
            this.tool = tool;
            this.measWindow = measWindow;
            // Both enable boxes bind IsChecked to number bindings, while every limit box below
            // uses text bindings.
            WindowCheckbox.SetBinding(CheckBox.IsCheckedProperty, measWindow.getGuiParameter("WINDOW_BIT").getBindingNumberValue());
            CurveCheckBox.SetBinding(CheckBox.IsCheckedProperty, measWindow.getGuiParameter("CURVE_BIT").getBindingNumberValue());

            Win0ForceMin.SetBinding(TextBox.TextProperty, measWindow.getGuiParameter("WIN_MIN_VALUE").getBindigTextValue()); 
            Win0ForceMax.SetBinding(TextBox.TextProperty, measWindow.getGuiParameter("WIN_MAX_VALUE").getBindigTextValue());

            Win0WayMin.SetBinding(TextBox.TextProperty, measWindow.getGuiParameter("WIN_MIN_TICS").getBindigTextValue());
            Win0WayMax.SetBinding(TextBox.TextProperty, measWindow.getGuiParameter("WIN_MAX_TICS").getBindigTextValue());

            // Force min reads CURV_Y2 and force max reads CURV_Y1, the reverse of the way pair
            // below, where X1 is min and X2 is max; keep this pairing when changing the bindings.
            Curve0ForceMin.SetBinding(TextBox.TextProperty, measWindow.getGuiParameter("CURV_Y2").getBindigTextValue());
            Curve0ForceMax.SetBinding(TextBox.TextProperty, measWindow.getGuiParameter("CURV_Y1").getBindigTextValue());

            Curve0WayMin.SetBinding(TextBox.TextProperty, measWindow.getGuiParameter("CURV_X1").getBindigTextValue());
            Curve0WayMax.SetBinding(TextBox.TextProperty, measWindow.getGuiParameter("CURV_X2").getBindigTextValue());

            // Only the minimum curve tolerance is bound.
            Curve0WayToleranceTextBox.SetBinding(TextBox.TextProperty, measWindow.getGuiParameter("CURV_TOLERANCE_MIN").getBindigTextValue());
        }
    }
}
