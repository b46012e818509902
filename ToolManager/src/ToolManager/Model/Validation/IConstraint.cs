/*
 * A check on a double: Satisfy tests it, while GetErrorMessage and Type describe the message.
 */
using ToolManager.Model.Enums;

namespace ToolManager.Model.Validation
{
    public interface IConstraint 
    {
        string GetErrorMessage();

        bool Satisfy(double valueToTest);

        EMessageType Type { get; }
    }
}
