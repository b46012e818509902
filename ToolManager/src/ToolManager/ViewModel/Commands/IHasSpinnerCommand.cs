/*
 * Gives a spinner its ICommand; internal, so visible only within this assembly.
 */
using System.Windows.Input;

namespace ToolManager.ViewModel.Commands
{
    internal interface IHasSpinnerCommand
    {
        ICommand SpinnerCommand { get; }
    }
}
