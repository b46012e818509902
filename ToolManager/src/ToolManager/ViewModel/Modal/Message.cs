/*
 * View model of a modal that only shows a header and a text. Its single OK command pops the modal
 * with a true result.
 */
using System.Windows.Input;
using ToolManager.Commands;

namespace ToolManager.ViewModel.Modal
{
    /// <summary>A message to acknowledge.</summary>
    public class Message : IModal
    {
        public Message(string headerTitle, string text)
        {
            HeaderTitle = headerTitle;
            Text = text;
            OkCommand = new CallbackCommand(_ => true, _ => Base.Instance.Pop(true));
        }

        public string HeaderTitle { get; }
        public string Text { get; }
        public int Width => 450;
        public int Height => 200;
        public ICommand OkCommand { get; }
    }
}
