/*
 * Shows a list of tools in a data grid as an overlay on the main window and blocks the caller
 * until the user picks one or aborts. The list constructor sorts the tools, wraps each in a
 * ToolListWrapper whose dependency properties feed the grid columns, and selects the first row.
 * Show then adds the control to the main grid and runs a nested dispatcher frame. The OK, abort
 * and double-click handlers set Result and end that frame, so Show returns with Result holding the
 * chosen tool or null.
 */
using System;
using System.Windows.Input;

namespace toolmanager.Frontend
{
    #region Using Directives

    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Threading;
    using System.Windows.Data;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using toolmanager.Parameter;

    #endregion

    /// <summary>
    /// Multi-value converter that combines several boolean bindings into one value and writes a
    /// single value back to all of them.
    /// </summary>
    public class progsToAllProgs : IMultiValueConverter
    {
        /// <summary>
        /// ConvertBack returns this many copies.
        /// </summary>
        private int elements;

        public progsToAllProgs(int elements)
        {
            this.elements = elements;
        }

        public object Convert(object[] value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns true only when every value is true, so an empty array gives true; each value
            // must be a boxed bool or the cast throws.
            bool output = true;
            foreach (object i in value)
            {
                if (!(bool)i)
                {
                    output = false;
                    break;
                }
            }
            return output;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Ignores targetTypes and puts the same value in each slot, e.g. elements 3 and value
            // false give {false, false, false}.
            object[] copies = new object[elements];
            for (int i = 0; i < elements; i++)
            {
                copies[i] = value;
            }
            return copies;
        }
    }

    /// <summary>
    /// Interaction logic for toolList.xaml
    /// </summary>
    public partial class ToolListDialog : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Same list instance the caller passed in; the constructor sorts it in place, and grid row
        /// indexes map straight onto it.
        /// </summary>
        private List<Tool> tools;
        /// <summary>
        /// Nested frame created by Show; the handlers set Continue to false to make Show return.
        /// </summary>
        private DispatcherFrame frame;

        /// <summary>
        /// Tool chosen by the user, or null after abort; read it once Show returns.
        /// </summary>
        public Tool Result { get; set; }

        public ToolListDialog()
        {
            InitializeComponent();
        }

        public ToolListDialog(List<Tool> tools)
            : this()
        {
            // needed because without InitializeComponent dialog will die
            this.tools = tools;

            //order to name
            this.tools.Sort(delegate(Tool tool1, Tool tool2)
            {
                // Orders by name length first, then by string CompareTo, so "COM3" (4 chars) comes
                // before "COM10" (5 chars) although plain string order would put it after.
                if (tool1.connection.name.Length < tool2.connection.name.Length)
                {
                    return -1;
                }
                else if (tool1.connection.name.Length > tool2.connection.name.Length)
                {
                    return 1;
                }
                else
                {
                    return tool1.connection.name.CompareTo(tool2.connection.name);
                }
            });

            // Wrappers are added in sorted order, so row i of the grid shows tools[i], which the
            // OK and double-click handlers rely on.
            ObservableCollection<ToolListWrapper> toolListWrapper = new ObservableCollection<ToolListWrapper>();
            foreach (var item in tools)
            {
                toolListWrapper.Add(new ToolListWrapper(item));
            }

            toolListDataGrid.ItemsSource = toolListWrapper;

            // An empty list leaves no row selected, so OK then sets Result to null.
            if (tools.Count != 0)
            {
                toolListDataGrid.SelectedIndex = 0;
            }
        }

        public void Show()
        {
            this.frame = new DispatcherFrame();
            App.mainWindow.MainGrid.Children.Add(this);
            // The previous background flag is saved so it can be restored after the dialog closes.
            bool oldBackgroundView = App.mainFrame.backGroundView;
            App.mainFrame.backGroundView = true;
            // wait a little bit for the animation to progress
            System.Threading.Thread.Sleep(200);
            // Runs a nested message loop that keeps the UI working while this call waits; it
            // returns once a handler sets frame.Continue to false.
            Dispatcher.PushFrame(this.frame);
            // Hiding and removing the control after the loop ends takes the overlay down before
            // control returns to the caller.
            this.Visibility = Visibility.Hidden;
            App.mainFrame.backGroundView = oldBackgroundView;
            App.mainWindow.MainGrid.Children.Remove(this);
        }

        private void Ok_Button_Click(object sender, RoutedEventArgs e)
        {
            // Takes Result from the selected row, or null when no row is selected.
            int index = toolListDataGrid.SelectedIndex;
            this.Result = (index >= 0 && this.tools != null && index < this.tools.Count) ? this.tools[index] : null;
            frame.Continue = false;
        }

        private void Abort_Button_Click(object sender, RoutedEventArgs e)
        {
            // Null in Result marks a cancelled dialog.
            this.Result = null;
            frame.Continue = false;
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            string checkBoxName = ((CheckBox)sender).Name;
        }

        private void toolListDataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Double-clicks without a valid selected row are ignored and the dialog stays open.
            if (toolListDataGrid.SelectedIndex < 0 || this.tools == null || toolListDataGrid.SelectedIndex >= this.tools.Count)
            {
                return;
            }
            this.Result = this.tools[toolListDataGrid.SelectedIndex];
            frame.Continue = false;
        }
    }
    /// <summary>
    /// Wrapper class for Dialog listbox
    /// </summary>
    public class ToolListWrapper : UserControl
    {
        /// <summary>
        /// Backing properties for the grid columns; "???" and "N/A" show until the constructor sets
        /// a value.
        /// </summary>
        public static readonly DependencyProperty InterfaceProperty =
            DependencyProperty.Register("interface", typeof(string), typeof(ToolListWrapper), new UIPropertyMetadata("???"));
        public static readonly DependencyProperty ToolTypeProperty =
            DependencyProperty.Register("toolType", typeof(string), typeof(ToolListWrapper), new UIPropertyMetadata("???"));
        public static readonly DependencyProperty SNProperty =
            DependencyProperty.Register("sN", typeof(string), typeof(ToolListWrapper), new UIPropertyMetadata("???"));
        public static readonly DependencyProperty StateProperty =
            DependencyProperty.Register("state", typeof(string), typeof(ToolListWrapper), new UIPropertyMetadata("N/A"));

        public Tool tool { get; set; }

        public string Interface
        {
            get { return (string)GetValue(InterfaceProperty); }
            set { SetValue(InterfaceProperty, value); }
        }
        public string toolType
        {
            get { return (string)GetValue(ToolTypeProperty); }
            set { SetValue(ToolTypeProperty, value); }
        }
        public string sN
        {
            get { return (string)GetValue(SNProperty); }
            set { SetValue(SNProperty, value); }
        }
        public string state
        {
            get { return (string)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public ToolListWrapper() : base() {}

        public ToolListWrapper(Tool tool) : this()
        {
            if (tool != null)
            {
                this.tool = tool;
            }
            // conToolType is split on ':' into a type part and an optional numeric state part;
            // Split always yields at least one element, so the first length check always passes.
            string[] info = tool.connection.conToolType.Split(':');
            if (info.Length >= 1)
            {
                // Two known type codes get display names; any other code is shown unchanged.
                if (info[0] == "PROG4")
                {
                    this.toolType = "TorqBee";
                }
                else if (info[0] == "RENRILOR")
                {
                    this.toolType = "RenriLor";
                }
                else
                {
                    this.toolType = info[0];
                }
            }
            if (info.Length >= 2)
            {
                int num;
                // A state that is not an integer keeps the "N/A" default; e.g. "ABC:0" takes its
                // state from ToolList_Label_5 and "ABC:7" from ToolList_Label_6.
                bool parse = int.TryParse(info[1], out num);
                if (parse)
                {
                    if (num == 0)
                    {
                        this.state = (string)App.mainWindow.FindResource("ToolList_Label_5");
                    }
                    else
                    {
                        this.state = (string)App.mainWindow.FindResource("ToolList_Label_6");
                    }
                }

            }
            this.Interface = tool.connection.name;
            this.sN = tool.toolSerienNumber;
        }
    }
}
