/*
 * Code-behind for a component tree node. A left-button double-click on a node bound to a component
 * node view model runs that node's double-click command.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static ToolManager.ViewModel.Data.AssemblyVM;

namespace ToolManager.View.Edit
{
  public partial class AssemblyComponentTree
  {
    public AssemblyComponentTree()
    {
      InitializeComponent();
    }

    private void StackPanel_MouseDown(object sender,
      MouseButtonEventArgs e)
    {
      if (DataContext is ComponentNodeVM vm &&
          e.ChangedButton == MouseButton.Left)
      {
        if (e.ClickCount == 2)
        {
          vm.DoubleClickCommand.Execute(null);
          // Marking the event handled stops the double-click from bubbling further.
          e.Handled = true;
        }
      }
    }
  }
}
