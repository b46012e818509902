/*
 * Builds one row of a chart setup: an even number binds window limits and hides the orientation
 * checkbox, and an odd number binds curve points, tolerance and orientation. The parameterized
 * constructor first runs the default one, which creates a fallback data structure and loads its
 * parameters from XML. The row label is a dependency property so it can be bound, and
 * updateTextStrings refreshes the number text boxes.
 */
using System.Windows;
using System.Windows.Controls;

using toolmanager.Parameter;

namespace toolmanager.Frontend
{
  public class ChartRenriLorSetupWrapper : UserControl
  {
    public DataStruct dataStruct { get; set; }
    public ToolParameter elementIsEnabledparam { get; set; }
    public ToolParameter wayMinValueParam { get; set; }
    public ToolParameter wayMaxValueParam { get; set; }
    public ToolParameter forceMinValueParam { get; set; }
    public ToolParameter forceMaxValueParam { get; set; }
    public ToolParameter toleranceValueParam { get; set; }
    public ToolParameter orientationValueParam { get; set; }
    public Visibility orientationCheckBoxVisible { get; set; }
    public bool isEnabled { get; set; }

    public ChartRenriLorSetupWrapper()
    {
      dataStruct = new DataStruct("WINDOWA_PRIV:" + "0" + ":" + "0", null);
      dataStruct.getParameterFromXML();
    }

    public ChartRenriLorSetupWrapper(int number, DataStruct dataStruct, bool isEnabled)
      : this()
    {
      if (dataStruct != null)
      {
        this.dataStruct = dataStruct;
      }
      this.isEnabled = isEnabled;
      // Points the parameter back at the field, so that when null was passed, every lookup below
      // reads the fallback structure built by the default constructor.
      dataStruct = this.dataStruct;

      // Each window and curve pair shares an index: number 0 gives window 1 and number 1 gives
      // curve 1, while 4 gives window 3 because 4 / 2 + 1 = 3.
      if (number % 2 == 0)
      {
        elementName = (string)App.mainWindow.FindResource("Chart_Label_PRIV_8") + " " + (number / 2 + 1).ToString();
        elementIsEnabledparam = dataStruct.getGuiParameter("WINDOW_BIT");
        wayMinValueParam = dataStruct.getGuiParameter("WIN_MIN_TICS");
        wayMaxValueParam = dataStruct.getGuiParameter("WIN_MAX_TICS");
        forceMinValueParam = dataStruct.getGuiParameter("WIN_MIN_VALUE");
        forceMaxValueParam = dataStruct.getGuiParameter("WIN_MAX_VALUE");
        // Windows have no tolerance, so a string placeholder stands in for it; updateTextStrings
        // then skips it because it is not a number parameter.
        toleranceValueParam = new ToolStringParameter(null, "", "0", "");
        orientationCheckBoxVisible = Visibility.Hidden;
      }
      else
      {
        elementName = (string)App.mainWindow.FindResource("Chart_Label_PRIV_9") + " " + (number / 2 + 1).ToString();
        elementIsEnabledparam = dataStruct.getGuiParameter("CURVE_BIT");
        wayMinValueParam = dataStruct.getGuiParameter("CURV_X1");
        wayMaxValueParam = dataStruct.getGuiParameter("CURV_X2");
        forceMinValueParam = dataStruct.getGuiParameter("CURV_Y1");
        forceMaxValueParam = dataStruct.getGuiParameter("CURV_Y2");
        toleranceValueParam = dataStruct.getGuiParameter("CURV_TOLERANCE_MIN");
        // Only curves set orientationValueParam, so for windows it stays null.
        orientationValueParam = dataStruct.getGuiParameter("CURVE_ORIENTATION_BIT");
        orientationCheckBoxVisible = Visibility.Visible;
      }
    }

    public static readonly DependencyProperty ElementNameProperty =
    DependencyProperty.Register("ElementName", typeof(string),
      typeof(ChartRenriLorSetupWrapper), new UIPropertyMetadata(""));
    public string elementName
    {
      get { return (string)GetValue(ElementNameProperty); }
      set { SetValue(ElementNameProperty, value); }
    }

    public void updateTextStrings()
    {
      // Each way and force parameter is null-checked and then cast directly to a number parameter,
      // while tolerance is type-tested at 90 because it may be the string placeholder.
      if (wayMinValueParam != null)
      {
        ((ToolNumberParameter)wayMinValueParam).updateTextBoxString();
      }
      if (wayMaxValueParam != null)
      {
        ((ToolNumberParameter)wayMaxValueParam).updateTextBoxString();
      }
      if (forceMinValueParam != null)
      {
        ((ToolNumberParameter)forceMinValueParam).updateTextBoxString();
      }
      if (forceMaxValueParam != null)
      {
        ((ToolNumberParameter)forceMaxValueParam).updateTextBoxString();
      }
      if (toleranceValueParam is ToolNumberParameter)
      {
        ((ToolNumberParameter)toleranceValueParam).updateTextBoxString();
      }
    }

  }
}
