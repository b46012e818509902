/*
 * Hand of a tool, right or left; Right is the zero default.
 */
namespace ToolManager.Model.Enums.ParameterEnums
{
    public enum EOrientation
    {
        Right,
        Left
    }
}
