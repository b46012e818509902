// Test-only stand-in for the part of WPF's PresentationCore the converters use (see the csproj), and
// the base and property metadata of the program's Tool (a FrameworkElement whose dependency properties
// the chart maths' tool is built with; WindowsBase's DependencyObject is Mono's).
namespace System.Windows
{
    public class UIElement : DependencyObject
    {
        // named by the CNC dialog's Base.Pop (see Window)
        public bool IsVisible => false;
    }

    public class UIPropertyMetadata : PropertyMetadata
    {
        public UIPropertyMetadata(object defaultValue) : base(defaultValue) { }
    }

    public enum Visibility : byte
    {
        Visible = 0,
        Hidden = 1,
        Collapsed = 2
    }
}
