/*
 * Kind of message an IConstraint reports: Error or NonActive.
 */
namespace ToolManager.Model.Enums
{
    public enum EMessageType
    {
        Error,
        NonActive
    }
}
