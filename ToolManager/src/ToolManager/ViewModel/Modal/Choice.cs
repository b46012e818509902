using System.Windows.Input;
using ToolManager.Commands;

namespace ToolManager.ViewModel.Modal
{
    /// <summary>A question with Yes and No; the answer is the result of the pushing callback.</summary>
    public class Choice : IDecision
    {
        public Choice(string message, string headerTitle)
        {
            Message = message;
            HeaderTitle = headerTitle;
            YesCommand = new CallbackCommand(_ => true, _ => Base.Instance.Pop(true));
            NoCommand = new CallbackCommand(_ => true, _ => Base.Instance.Pop(false));
        }

        public string Message { get; }
        public string HeaderTitle { get; }
        public int Width => 450;
        public int Height => 200;
        public ICommand YesCommand { get; }
        public ICommand NoCommand { get; }
    }
}
