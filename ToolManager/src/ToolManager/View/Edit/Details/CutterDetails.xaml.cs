/*
 * Code-behind for the cutter details view; it only builds its markup.
 */
namespace ToolManager.View.Edit.Details
{
  public partial class CutterDetails
  {
    public CutterDetails()
    {
      InitializeComponent();
    }
  }
}
