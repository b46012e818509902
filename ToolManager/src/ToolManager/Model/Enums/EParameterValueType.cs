/*
 * Primitive kind of a parameter's value: integer, double, string or enum.
 */
namespace ToolManager.Model.Enums
{
    public enum EParameterValueType
    {
        Integer,
        Double,
        String,
        Enum
    }
}
