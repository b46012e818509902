/*
 * Turns mouse, wheel and keyboard input on the angle control into changes of the assembly editor's
 * angle. Pressing, dragging and releasing pass the pointer position and control size to the
 * editor, which computes the angle. The wheel steps the angle by the large increment. Each of
 * these clears the editor's text-box flag, while focusing the text box sets it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ToolManager.ViewModel.Edit;

namespace ToolManager.View.Edit
{
  public partial class OrientationSlider
  {
    /// <summary>
    /// Set on press, or on entering with the left button held; cleared on release or on leaving.
    /// Mouse moves change the angle only while it is set.
    /// </summary>
    private bool isPressed;

    public OrientationSlider()
    {
      InitializeComponent();
    }

    private void ComputePosition(object sender, MouseEventArgs e)
    {
      if (DataContext is AssemblyEdit edit)
      {
        // Mouse.GetPosition(this) gives the pointer relative to this control, so the editor can
        // place it within RenderSize.
        edit.ComputeAngle(Mouse.GetPosition(this), RenderSize);
        edit.TextChangedByTextBox = false;
      }
    }

    private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
    {
      isPressed = true;
      ComputePosition(sender, e);
    }

    private void Grid_MouseUp(object sender, MouseButtonEventArgs e)
    {
      isPressed = false;
      ComputePosition(sender, e);
    }

    private void Grid_MouseMove(object sender, MouseEventArgs e)
    {
      if (isPressed) ComputePosition(sender, e);
    }

    private void Grid_MouseLeave(object sender, MouseEventArgs e)
    {
      isPressed = false;
    }

    private void Grid_MouseEnter(object sender, MouseEventArgs e)
    {
      // Lets a drag that left the control continue if the pointer comes back with the button still
      // down.
      if (Mouse.LeftButton == MouseButtonState.Pressed) isPressed = true;
    }

    private void Grid_MouseWheel(object sender, MouseWheelEventArgs e)
    {
      if (DataContext is AssemblyEdit edit)
      {
        edit.TextChangedByTextBox = false;
        if (e.Delta < 0)
          edit.DecrementAngle(edit.LargeIncrement);
        else
          edit.IncrementAngle(edit.LargeIncrement);
      }
    }

    private void TextBox_GotFocus(object sender, RoutedEventArgs e)
    {
      var txtControl = sender as TextBox;
      // Selection is queued on the dispatcher, so it runs after the focus handling in progress.
      txtControl.Dispatcher.BeginInvoke(
        new Action(() => { txtControl.SelectAll(); }));

      if (DataContext is AssemblyEdit edit) edit.TextChangedByTextBox = true;
    }

    private void TextBox_LostFocus(object sender, RoutedEventArgs e)
    {
      // A box left empty resets the angle to zero.
      if (DataContext is AssemblyEdit edit && (sender as TextBox).Text == "")
        edit.Angle = 0;
    }

    private void TextBox_MouseDown(object sender, MouseEventArgs e)
    {
    }

    private void TextBox_KeyDown(object sender, KeyEventArgs e)
    {
      var txtControl = sender as TextBox;
      if (txtControl != null)
        if (e.Key == Key.Return && e.Key == Key.Return)
        {
          // Return moves focus to the next control, as Tab would.
          TraversalRequest traversalRequest = new TraversalRequest(FocusNavigationDirection.Next);
          txtControl.MoveFocus(traversalRequest);
        }
    }
  }
}
