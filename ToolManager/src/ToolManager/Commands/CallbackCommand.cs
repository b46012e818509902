using System;
using System.Windows.Input;

namespace ToolManager.Commands
{
    /// <summary>
    /// An ICommand made of two callbacks: whether it can run with a parameter, and what it does.
    /// WPF asks again whether it can run whenever the command manager suggests a requery.
    /// </summary>
    public class CallbackCommand : ICommand
    {
        private readonly Func<object, bool> canExecute;
        private readonly Action<object> execute;

        public CallbackCommand(Func<object, bool> canExecute, Action<object> execute)
        {
            this.canExecute = canExecute;
            this.execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        public bool CanExecute(object parameter) => canExecute?.Invoke(parameter) ?? true;

        public void Execute(object parameter) => execute?.Invoke(parameter);
    }
}
