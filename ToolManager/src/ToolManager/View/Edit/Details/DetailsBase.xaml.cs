/*
 * Code-behind for the shared details panel. Besides toggling the unit-system choice, it lets the
 * user browse for a file whose full path is stored as the library item's filename.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using ToolManager.ViewModel.Edit;

namespace ToolManager.View.Edit.Details
{
  public partial class DetailsBase
  {
    public DetailsBase()
    {
      InitializeComponent();
      // The metric/imperial choice is shown only for component editors, which have a unit system.
      DataContextChanged += (o, e) => UnitSystemChoice.Visibility = DataContext is ComponentEdit ? Visibility.Visible : Visibility.Collapsed;
    }

    private void BrowseButton_Click(object sender, RoutedEventArgs e)
    {
      var openFileDialog = new OpenFileDialog();
      bool? result = openFileDialog.ShowDialog();
      // ShowDialog returns a nullable bool, so a cancelled or closed dialog leaves the filename
      // unchanged.
      if (result == true)
      {
        if (DataContext is LibraryItemEdit vm)
        {
          string file = openFileDialog.FileName;
          vm.Filename = file;
        }
      }
    }
  }
}
