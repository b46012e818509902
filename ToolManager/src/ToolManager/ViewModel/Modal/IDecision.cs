/*
 * A modal offering yes and no commands on top of IModal's title and size.
 */
using System.Windows.Input;

namespace ToolManager.ViewModel.Modal
{
    public interface IDecision : IModal
    {
        ICommand NoCommand { get; }
        ICommand YesCommand { get; }
    }
}
