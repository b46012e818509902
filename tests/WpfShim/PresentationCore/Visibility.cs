// Test-only stand-in for the part of WPF's PresentationCore the converters use (see the csproj).
namespace System.Windows
{
    public class UIElement { }

    public enum Visibility : byte
    {
        Visible = 0,
        Hidden = 1,
        Collapsed = 2
    }
}
