/*
 * Which view a ruler belongs to: edit, preview or assembly.
 */
namespace ToolManager.Model.Enums
{
    public enum ERulerContextType
    {
        Edit,
        Preview,
        Assembly
    }
}
