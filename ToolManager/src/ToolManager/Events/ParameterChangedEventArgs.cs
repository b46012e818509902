using System;
using ToolManager.Model.Parameters;

namespace ToolManager.Events
{
    /// <summary>
    /// Untyped change of a parameter: the parameter and its old and new values, boxed. The old
    /// value is null when the parameter was just created.
    /// </summary>
    public class BaseParameterChangedEventArgs : EventArgs
    {
        public Parameter Parameter { get; }
        public object OldValue { get; }
        public object NewValue { get; }

        public BaseParameterChangedEventArgs(Parameter parameter, object oldValue, object newValue)
        {
            Parameter = parameter;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }

    /// <summary>
    /// Typed change of a parameter of type SubT holding values of type T.
    /// </summary>
    public class ParameterChangedEventArgs<T, SubT> : EventArgs
    {
        public SubT Parameter { get; }
        public T OldValue { get; }
        public T NewValue { get; }

        public ParameterChangedEventArgs(SubT parameter, T oldValue, T newValue)
        {
            Parameter = parameter;
            OldValue = oldValue;
            NewValue = newValue;
        }
    }
}
