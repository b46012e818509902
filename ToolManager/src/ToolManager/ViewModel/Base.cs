using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using ToolManager.Helpers;

namespace ToolManager.ViewModel
{
    /// <summary>
    /// The dialog's stack of views: sub windows (Main, the editors) and the modals shown over them.
    /// Push shows a view model on top; Pop removes the top one and hands its callback the result.
    /// When the last one is popped the window closes with that result.
    /// </summary>
    public class Base : INotifyPropertyChanged
    {
        private static Base instance;

        public static Base Instance => instance ??= new Base();

        public static void ResetInstance() => instance = new Base();

        /// <summary>Takes the preferences and the window the stack is shown in.</summary>
        public static void Initialize(ToolManagerPreferences preferences, Window window)
        {
            Instance.Preferences = preferences;
            Instance.Window = window;
            window.DataContext = Instance;
        }

        private readonly List<(object viewModel, Action<bool> callback)> stack = new List<(object, Action<bool>)>();
        private bool closing;

        public ToolManagerPreferences Preferences { get; private set; }

        public Window Window { get; private set; }

        /// <summary>The top-most view model that is not a modal.</summary>
        public object SubWindow => stack.Select(e => e.viewModel).LastOrDefault(vm => vm is not IModal);

        /// <summary>The top of the stack when it is a modal, else null.</summary>
        public object Modal => stack.Count > 0 && stack[stack.Count - 1].viewModel is IModal ? stack[stack.Count - 1].viewModel : null;

        public string Title => (SubWindow as ISubWindow)?.ViewTitle;

        public event PropertyChangedEventHandler PropertyChanged;

        public void Push(object viewModel, Action<bool> callback)
        {
            stack.Add((viewModel, callback));
            Changed();
        }

        /// <summary>
        /// Removes the top view model and calls its callback with the result; the window closes
        /// with the result when nothing is left.
        /// </summary>
        public void Pop(bool result)
        {
            if (stack.Count == 0)
                return;
            var (_, callback) = stack[stack.Count - 1];
            stack.RemoveAt(stack.Count - 1);
            Changed();
            callback?.Invoke(result);
            if (stack.Count == 0 && Window != null && !closing)
            {
                if (Window.IsVisible)
                    Window.DialogResult = result;
                else
                    Window.Close();
            }
        }

        /// <summary>Pops the modals on top of the stack, down to the first sub window.</summary>
        public void PopAllModals(bool result)
        {
            while (stack.Count > 0 && stack[stack.Count - 1].viewModel is IModal)
                Pop(result);
        }

        /// <summary>
        /// The window is being closed: everything still on the stack is popped (top first), so
        /// each callback runs, Main's last.
        /// </summary>
        public void PopAll(bool result)
        {
            closing = true;
            while (stack.Count > 0)
                Pop(result);
        }

        private void Changed()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }
    }
}
