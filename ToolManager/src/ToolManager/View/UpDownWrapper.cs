using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ToolManager.Model.Parameters;
using ToolManager.ViewModel.Edit;

namespace ToolManager.View
{
    /// <summary>
    /// A parameter's input as it stands in a design view: its name and the editor's input control
    /// for it, found by this element's Name in the editor's Parameters (or as the editor's property
    /// of that name). Without such an input it is collapsed.
    /// </summary>
    public class DoubleUpDownWrapper : ContentControl
    {
        public DoubleUpDownWrapper()
        {
            DataContextChanged += (s, e) => Attach();
            Loaded += (s, e) => Attach();
        }

        public UpDownField Field { get; private set; }

        private void Attach()
        {
            var input = FindInput(DataContext, Name);
            if (input == Field?.Input)
                return;
            if (Field != null)
                Field.Children.Clear();
            if (input == null)
            {
                Field = null;
                Content = null;
                Visibility = Visibility.Collapsed;
                return;
            }
            (input.Parent as System.Windows.Controls.Panel)?.Children.Remove(input);
            Field = new UpDownField(input);
            Content = Field;
            Visibility = Visibility.Visible;
        }

        private static Control FindInput(object context, string name)
        {
            if (context == null || string.IsNullOrEmpty(name))
                return null;
            if (context.GetType().GetProperty("Parameters")?.GetValue(context) is IDictionary<string, object> parameters
                && parameters.TryGetValue(name, out var entry) && entry is Control control)
                return control;
            return context.GetType().GetProperty(name)?.GetValue(context) as Control;
        }
    }

    /// <summary>The integer form: the same lookup, for the editor's integer inputs.</summary>
    public class IntegerUpDownWrapper : DoubleUpDownWrapper
    {
    }

    /// <summary>The parameter's name beside its input.</summary>
    public class UpDownField : DockPanel
    {
        public UpDownField(Control input)
        {
            Input = input;
            var label = new TextBlock { Text = ParameterName(input), MinWidth = 160, VerticalAlignment = VerticalAlignment.Center };
            SetDock(label, Dock.Left);
            Children.Add(label);
            Children.Add(input);
        }

        public Control Input { get; }

        private static string ParameterName(Control input)
        {
            Type type = (input as LibraryItemEdit.DoubleUpDown)?.ParameterType ?? (input as LibraryItemEdit.IntegerUpDown)?.ParameterType;
            return type != null && Activator.CreateInstance(type) is Parameter parameter ? parameter.Name : input.Name;
        }
    }
}
