using System.Windows;
using System.Windows.Controls;

namespace ToolManager.View.Edit
{
  public partial class SaveCancelGrid
  {
    /// <summary>
    /// Only loads the markup; no handlers are defined in code.
    /// </summary>
    public SaveCancelGrid()
    {
      InitializeComponent();
    }
  }
}
