using ToolManager.Model.Enums;

namespace ToolManager.Model.Validation
{
    /// <summary>
    /// One validation message about a parameter: an error, or a note that the parameter does not
    /// apply (NonActive).
    /// </summary>
    public class ErrorMessage
    {
        public EMessageType Type { get; }
        public string Message { get; }

        public ErrorMessage(EMessageType type, string message)
        {
            Type = type;
            Message = message;
        }

        public override string ToString() => Message;
    }
}
