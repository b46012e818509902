/*
 * Moves keyboard focus through a tab's numeric fields. GetNextFocusField picks the field after the
 * focused one. SelectField switches to the tab first if needed, then focuses that field.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Threading;
using static System.Linq.Enumerable;

namespace ToolManager.View.Edit
{
  public static class ParameterIterationUtil
  {
    public static DoubleUpDownWrapper GetNextFocusField(string[] fields,
      List<DoubleUpDownWrapper> wrapperList)
    {
      // Only enabled wrappers whose names appear in fields count, kept in wrapper-list order.
      var fieldsArray = wrapperList
        .Where(f => f.IsEnabled && fields.Contains(f.Name)).ToArray();

      for (var i = 0; i < fieldsArray.Length; i++)
      {
        if (fieldsArray[i].IsKeyboardFocusWithin)
        {
          // Hidden fields are skipped. If no visible field follows the focused one, the search
          // falls back to the first visible field, so focus wraps around.
          var next = fieldsArray.Skip(i + 1).FirstOrDefault(e => e.IsVisible);
          if (next != null) return next;
        }
      }

      return fieldsArray.FirstOrDefault(f => f.IsVisible);
    }

    public static void SelectField(TabItem tab, string[] fields,
      TabControl tabs, List<DoubleUpDownWrapper> wrapperList)
    {
      if (tabs.SelectedItem == tab)
      {
        Dispatcher.CurrentDispatcher.Invoke(() =>
        {
          GetNextFocusField(fields, wrapperList)?.Field.Input
            .Focus();
        });
      }
      else
      {
        tabs.SelectedItem = tab;

        // When the tab has just changed, the search is not run at once. After a 1 ms delay it is
        // queued on the tab control's dispatcher.
        System.Threading.Tasks.Task.Delay(1).ContinueWith(t =>
        {
          System.Threading.Tasks.Task.Run(() =>
          {
            return tabs.Dispatcher.BeginInvoke(new Action(() =>
            {
              GetNextFocusField(fields, wrapperList)?.Field.Input
                .Focus();
            }));
          });
        });
      }
    }
  }
}
