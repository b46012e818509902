/*
 * Code-behind for the assembly design view; it only builds its markup.
 */
using System.Windows;
using System.Windows.Controls;
using ToolManager.ViewModel;

namespace ToolManager.View.Edit.Design
{
  public partial class AssemblyDesign
  {
    public AssemblyDesign()
    {
      InitializeComponent();
    }
  }
}
