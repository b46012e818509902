// Test-only stand-in: the WPF types the CNC tool library's views and view models derive from or
// keep in fields, as bare types, so that Mono can load every type of that assembly (its host API
// lists them through Assembly.GetTypes and Type.IsAssignableFrom), and the bases and field types of
// toolmanager.App, whose static log target every ThreadingHelper reads, and of toolmanager.Frontend.Chart,
// whose static new_Chart the curve maths call, and the members the com thread names. No view is created in a test.
namespace System.Windows
{
    public class Window : Controls.ContentControl
    {
        // named by the CNC dialog's Base.Pop, which closes the window when the last view is popped; tests show none
        public bool? DialogResult { get; set; }
        public void Close() { }
    }
    public class FrameworkElement : UIElement
    {
        // named by the com thread's error paths (a dialog text), so Mono can compile the method; no test calls it
        public object FindResource(object resourceKey) { throw new NotSupportedException("test-only WPF stand-in"); }
    }
    public class Application { }

    // the CNC dialog's Main view model keeps the preview's column width
    public struct GridLength
    {
        public GridLength(double value, GridUnitType type) { }
    }
    public enum GridUnitType { Auto, Pixel, Star }

    public class RoutedPropertyChangedEventArgs<T> : EventArgs { }

    public delegate void RoutedPropertyChangedEventHandler<T>(object sender, RoutedPropertyChangedEventArgs<T> e);
}

namespace System.Windows.Controls
{
    public class Control : FrameworkElement { }
    public class ContentControl : Control { }
    public class UserControl : ContentControl { }
    public class Border { }
    public class TextBlock { }
    public class ItemsControl : Control { }
    public class ListBox : ItemsControl { }
    public class TabControl : ItemsControl { }
    public class DataGrid : ItemsControl { }
    public class Panel { }
    public class Grid : Panel { }
    public class ColumnDefinition { }
    public class DockPanel : Panel { }
    public class StackPanel : Panel { }
    public class TextBox : Control { }
    public class Button : ContentControl { }
    public class RadioButton : Primitives.ToggleButton { }
    public class ContextMenu : ItemsControl { }
    public class ComboBox : ItemsControl { }
    public class ComboBoxItem : ContentControl { }
    public class CheckBox : Primitives.ToggleButton { }
    public class DataGridTextColumn { }
    public class Image : FrameworkElement { }
    public class ScrollViewer : ContentControl { }
}

namespace System.Windows.Controls.Primitives
{
    public class ToggleButton : ContentControl { }
}

namespace System.Windows.Media.Animation
{
    public class Storyboard { }
}

namespace System.Windows.Markup
{
    public interface IStyleConnector
    {
        void Connect(int connectionId, object target);
    }
}

namespace System.Windows.Documents
{
    public class FixedDocument { }
}
