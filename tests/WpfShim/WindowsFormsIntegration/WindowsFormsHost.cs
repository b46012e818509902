// Test-only stand-in for WindowsFormsIntegration's WindowsFormsHost (see the csproj).
namespace System.Windows.Forms.Integration
{
    public class WindowsFormsHost { }
}
