/*
 * Code-behind for the list of holder segments, where each row has upper, lower and length text
 * boxes. When the milling holder editor reports a clicked render item, the selected row is
 * scrolled into view and focused, and repeated clicks on the same row cycle focus through its
 * boxes. An added segment gets its upper box focused. Row hover and wheel input feed back into the
 * editor.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using ToolManager.ViewModel.Edit;

namespace ToolManager.View.Edit
{
  public partial class SegmentList
  {
    public SegmentList()
    {
      InitializeComponent();

      // Handlers attach each time the data context becomes a milling holder editor.
      // lastSelectedIdx and textBoxIdx are captured and shared by both closures.
      DataContextChanged += (o, e) =>
      {
        if (DataContext is MillingHolderEdit edit)
        {
          int lastSelectedIdx = -1;
          int textBoxIdx = 0;

          edit.RenderItemClicked += (oo, idx) =>
          {
            if (List.SelectedIndex == -1) return;
            List.ScrollIntoView(List.SelectedItem);

            // The container lookup runs at idle priority, after pending layout work.
            Dispatcher.BeginInvoke((Action)(() =>
            {
              ListBoxItem listBoxItem =
                List.ItemContainerGenerator.ContainerFromItem(
                  List.SelectedItem) as ListBoxItem;

              // If the row has no container yet, the list is laid out and scrolled again before a
              // second lookup. A second miss gives up.
              if (listBoxItem == null)
              {
                List.UpdateLayout();
                List.ScrollIntoView(List.SelectedItem);

                listBoxItem =
                  List.ItemContainerGenerator.ContainerFromItem(
                    List.SelectedItem) as ListBoxItem;
              }

              if (listBoxItem == null) return;
              ContentPresenter contentPresenter =
                this.FindVisualChild<ContentPresenter>(listBoxItem);

              // A repeat click on the same row advances the cycle: textBoxIdx 1 focuses the lower
              // box, 2 the length box, and 3 % 3 = 0 the upper box again.
              if (List.SelectedIndex == lastSelectedIdx)
              {
                switch (++textBoxIdx % 3)
                {
                  case 0:
                    this.FindElementByName<TextBox>(contentPresenter,
                        "UpperTextBox")
                      ?.Focus();
                    break;
                  case 1:
                    this.FindElementByName<TextBox>(contentPresenter,
                        "LowerTextBox")
                      ?.Focus();
                    break;
                  case 2:
                    this.FindElementByName<TextBox>(contentPresenter,
                        "LengthTextBox")
                      ?.Focus();
                    break;
                }
              }
              else
              {
                // A different row restarts the cycle at the upper box.
                lastSelectedIdx = List.SelectedIndex;
                textBoxIdx = 0;
                this.FindElementByName<TextBox>(contentPresenter,
                    "UpperTextBox")
                  ?.Focus();
              }
            }), DispatcherPriority.SystemIdle);
          };

          edit.ItemAdded += (oo, ee) =>
          {
            List.ScrollIntoView(List.SelectedItem);
            // Recording the new row means the next click on it counts as a repeat and advances the
            // cycle.
            lastSelectedIdx = List.SelectedIndex;

            Dispatcher.BeginInvoke((Action)(() =>
            {
              // The container is taken by index Items.Count - 1, the last row, whose upper box
              // then gets focus.
              ListBoxItem listBoxItem =
                List.ItemContainerGenerator.ContainerFromIndex(
                    List.Items.Count - 1) as
                  ListBoxItem;

              if (listBoxItem == null)
              {
                List.UpdateLayout();
                List.ScrollIntoView(List.SelectedItem);

                listBoxItem =
                  List.ItemContainerGenerator.ContainerFromIndex(
                      List.Items.Count - 1) as
                    ListBoxItem;
              }

              if (listBoxItem == null) return;
              ContentPresenter contentPresenter =
                this.FindVisualChild<ContentPresenter>(
                  listBoxItem);
              this.FindElementByName<TextBox>(contentPresenter,
                  "UpperTextBox")
                ?.Focus();
            }), DispatcherPriority.SystemIdle);
          };
        }
      };
    }

    /// <summary>
    /// Depth-first search for the first visual descendant of type T with the given name. Each child
    /// is checked before its own subtree. Returns null for a null element or when nothing matches.
    /// </summary>
    private T FindElementByName<T>(FrameworkElement element, string sChildName)
      where T : FrameworkElement
    {
      if (element == null)
        return default(T);

      int childNum = VisualTreeHelper.GetChildrenCount(element);
      T fe = default(T);

      for (int i = 0; i < childNum; i++)
      {
        if (!(VisualTreeHelper.GetChild(element, i) is FrameworkElement
          child)) continue;
        if (child is T && child.Name.Equals(sChildName))
        {
          fe = (T)child;
          break;
        }

        // Search in the child nodes.
        fe = FindElementByName<T>(child, sChildName);
        if (fe != null)
          break;
      }

      return fe;
    }

    /// <summary>
    /// Depth-first search returning the first visual descendant of the given type, checking each
    /// child before descending into it. Returns null when there is none.
    /// </summary>
    private childItem FindVisualChild<childItem>(DependencyObject obj)
      where childItem : DependencyObject
    {
      for (int i = 0; i < VisualTreeHelper.GetChildrenCount(obj); i++)
      {
        DependencyObject child = VisualTreeHelper.GetChild(obj, i);
        if (child != null && child is childItem)
          return (childItem)child;

        childItem childOfChild = FindVisualChild<childItem>(child);
        if (childOfChild != null)
          return childOfChild;
      }

      return null;
    }

    /// <summary>
    /// A field of a segment that loses the focus runs that segment's focus-lost command with the
    /// box as parameter.
    /// </summary>
    private void UpperTextBox_LostFocus(object sender, RoutedEventArgs e)
    {
      ((MillingHolderEdit.Segment)(sender as TextBox).DataContext).UpperFocusLostCommand.Execute(sender);
    }

    private void LowerTextBox_LostFocus(object sender, RoutedEventArgs e)
    {
      ((MillingHolderEdit.Segment)(sender as TextBox).DataContext).LowerFocusLostCommand.Execute(sender);
    }

    private void LengthTextBox_LostFocus(object sender, RoutedEventArgs e)
    {
      ((MillingHolderEdit.Segment)(sender as TextBox).DataContext).LengthFocusLostCommand.Execute(sender);
    }

    /// <summary>
    /// Selecting all on focus lets typing replace the whole value.
    /// </summary>
    private void TextBox_GotFocus(object sender, RoutedEventArgs e)
    {
      (sender as TextBox).SelectAll();
      e.Handled = true;
    }

    /// <summary>
    /// Clicking into the box also selects its whole text.
    /// </summary>
    private void TextBox_PreviewMouseUp(object sender,
      MouseButtonEventArgs e)
    {
      (sender as TextBox).SelectAll();
    }

    /// <summary>
    /// Focusing any element inside a row selects that row, so SelectedIndex follows keyboard
    /// navigation.
    /// </summary>
    private void ListBoxItem_PreviewGotKeyboardFocus(object sender,
      KeyboardFocusChangedEventArgs e)
    {
      (sender as ListBoxItem).IsSelected = true;
    }

    /// <summary>
    /// The row's index tells the editor which holder segment to highlight; leaving the row clears
    /// the highlight.
    /// </summary>
    private void ListBoxItem_MouseEnter(object sender, MouseEventArgs e)
    {
      var idx =
        List.ItemContainerGenerator.IndexFromContainer(
          sender as ListBoxItem);
      (DataContext as MillingHolderEdit)?.SetHolderSegmentMouseOver(idx,
        true);
    }

    private void ListBoxItem_MouseLeave(object sender, MouseEventArgs e)
    {
      var idx =
        List.ItemContainerGenerator.IndexFromContainer(
          sender as ListBoxItem);
      (DataContext as MillingHolderEdit)?.SetHolderSegmentMouseOver(idx,
        false);
    }

    private void TextBox_PreviewMouseWheel(object sender,
      MouseWheelEventArgs e)
    {
      // The wheel steps a numeric entry by 1, for example "5" becomes 4 or 6. A step that would go
      // below 1 or above 80000 is dropped, and non-numeric text is left unchanged.
      var tb = (TextBox)sender;
      if (double.TryParse(tb.Text, out var num))
      {
        double res;
        if (e.Delta < 0)
        {
          res = num - 1;
          if (res < 1)
            return;
        }
        else
        {
          res = num + 1;
          if (res > 80000)
            return;
        }

        tb.Text = res.ToString();
      }
    }
  }
}
