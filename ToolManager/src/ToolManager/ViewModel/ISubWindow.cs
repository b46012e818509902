/*
 * A sub-window's title, its warning flag and the IDecision modal tied to it.
 */
using ToolManager.ViewModel.Modal;

namespace ToolManager.ViewModel
{
    public interface ISubWindow 
    {
        bool HasWarning { get; }

        IDecision Decision { get; }

        string ViewTitle { get; }
    }
}
