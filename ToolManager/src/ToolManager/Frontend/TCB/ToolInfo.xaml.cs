/*
 * A WPF user control that shows a tool's type and serial number, with a setup button that opens a
 * Setup view for the same tool. It also holds a converter that formats serial numbers. The
 * constructor that takes a tool makes sure the tool has an "RF868SETUP" data struct before it
 * binds a text block to that struct's "HEADER_TOOL_SN" parameter. Its date dependency properties
 * have no code path here that sets them.
 */
namespace toolmanager.Frontend.TCB {
  using System.Windows.Controls;
  using System;
  using System.Windows;
  using System.Windows.Data;
  using toolmanager.Parameter;

  /// <summary>
  /// Interaktionslogik fuer ToolInfo.xaml
  /// </summary>
  public partial class ToolInfo : UserControl {
    #region Commands and Properties
    public Tool tool {
      get;
      set;
    }
    /// <summary>
    /// Until the tool constructor assigns a label, pageLabel reads "???".
    /// </summary>
    public static readonly DependencyProperty pageLabelProperty = DependencyProperty.Register ("pageLabel", typeof (string), typeof (ToolInfo), new UIPropertyMetadata ("???"));
    public string pageLabel {
      get { return (string)GetValue (pageLabelProperty); }
      set { SetValue (pageLabelProperty, value); }
    }
    /// <summary>
    /// DateTime.Now is evaluated once, when the static fields are initialized, so every instance
    /// shares that one default rather than its own creation time.
    /// </summary>
    public static readonly DependencyProperty CalibrationDateProperty =
           DependencyProperty.Register ("CalibrationDate", typeof (DateTime), typeof(ToolInfo), new PropertyMetadata(DateTime.Now));

    public DateTime NextCalibrationDate {
      get { return (DateTime)GetValue (NextCalibrationDateProperty); }
      set { SetValue (NextCalibrationDateProperty, value); }
    }

    public static readonly DependencyProperty NextCalibrationDateProperty =
           DependencyProperty.Register ("NextCalibrationDate", typeof (DateTime), typeof(ToolInfo), new PropertyMetadata(DateTime.Now));

    public DateTime CalibrationDate {
      get { return (DateTime)GetValue (CalibrationDateProperty); }
      set { SetValue (CalibrationDateProperty, value); }
    }

    public DateTime FirmwareDate {
      get { return (DateTime)GetValue (FirmwareDateProperty); }
      set { SetValue (FirmwareDateProperty, value); }
    }

    public static readonly DependencyProperty FirmwareDateProperty =
           DependencyProperty.Register ("FirmwareDate", typeof (DateTime), typeof(ToolInfo), new PropertyMetadata(DateTime.Now));

    #endregion


    #region Constructor
    public ToolInfo() {
      InitializeComponent ();
    }

    /// <summary>
    /// Chaining to this() runs InitializeComponent first, which creates the named elements used
    /// below. The tool must be non-null because its hash is locked and read.
    /// </summary>
    public ToolInfo(Tool tool) : this() {
      this.tool = tool;

      #region additionally by runlevel
      // Only EVALUATOR hides the setup button; every other listed level shows it, and an unlisted
      // level keeps the XAML setting.
      switch (App.mainFrame.runlevel) {
        case RUNLEVEL.EVALUATOR:
          setupButton.Visibility = Visibility.Collapsed;
          break;
        case RUNLEVEL.PROGRAMMER:
          setupButton.Visibility = Visibility.Visible;
          break;
        case RUNLEVEL.ADMINISTRATOR:
          setupButton.Visibility = Visibility.Visible;
          break;
        case RUNLEVEL.NET_ADMINISTRATOR:
          setupButton.Visibility = Visibility.Visible;
          break;
        case RUNLEVEL.GAUGING:
          setupButton.Visibility = Visibility.Visible;
          break;
        case RUNLEVEL.SERVICE:
          setupButton.Visibility = Visibility.Visible;
          break;
        case RUNLEVEL.MANUFACTURER:
          setupButton.Visibility = Visibility.Visible;
          break;
      }     

      TextBlock18.Text = "10";
      TextBlock20.Text = "1";

      #endregion

      #region
      // Holding SyncRoot makes the null check and the Add one step for code that locks the same
      // root, so two such threads cannot both add the key.
      lock (this.tool.dataStructsHash.SyncRoot) {
        if (this.tool.dataStructsHash["RF868SETUP"] == null) {
          this.tool.dataStructsHash.Add("RF868SETUP", new DataStruct("RF868SETUP", null));
        }
      }
      TextBlock01.Text = tool.toolType.ToString ();   // get tool type
      // The parameter is looked up in the "RF868SETUP" struct ensured above, and the text block is
      // bound to it rather than assigned once.
      TextBlock03.SetBinding(TextBlock.TextProperty, tool.getParameter("RF868SETUP", "HEADER_TOOL_SN").getBindigTextValue());

      pageLabel = "ToolInfo_Nav_Element_Label";
      #endregion
    }

    #endregion

    #region "Events"

    private void Button_Click_Setup (object sender, RoutedEventArgs e) {
      // Setup is given the same tool instance this control displays.
      new toolmanager.Frontend.CustomControls.NavigationElement(new toolmanager.Frontend.TCB.Setup(tool));
    }
    #endregion

  }

  public class ToolSNToFormatToolSN : IValueConverter {

    /// <summary>
    /// For example, 4711 becomes "00004711", and a number longer than eight digits prints in full.
    /// The value must be a boxed int or the cast throws.
    /// </summary>
    public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
      //format tool s/n to 8 digits with leading zeros
      return string.Format("{0:00000000}", (int)value);
    }

    /// <summary>
    /// Returning Binding.DoNothing makes the binding one-way in effect, so edits never flow back to
    /// the source.
    /// </summary>
    public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture) {
      return Binding.DoNothing;
    }
  }

}
