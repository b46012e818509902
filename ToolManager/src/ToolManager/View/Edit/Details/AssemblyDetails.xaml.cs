/*
 * Code-behind for the assembly details view. Its down and up buttons step the assembly editor's
 * angle by the small increment.
 */
using System.Windows;
using ToolManager.ViewModel.Edit;

namespace ToolManager.View.Edit.Details
{
  public partial class AssemblyDetails
  {
    public AssemblyDetails()
    {
      InitializeComponent();
    }

    private void Button_Click_Down(object sender, RoutedEventArgs e)
    {
      if (DataContext is AssemblyEdit edit)
      {
        edit.DecrementAngle(edit.SmallIncrement);
        // Clearing the flag records that this change came from a button, not from typing in the
        // text box.
        edit.TextChangedByTextBox = false;
      }
    }

    private void Button_Click_Up(object sender, RoutedEventArgs e)
    {
      if (DataContext is AssemblyEdit edit)
      {
        edit.IncrementAngle(edit.SmallIncrement);
        edit.TextChangedByTextBox = false;
      }
    }
  }
}
