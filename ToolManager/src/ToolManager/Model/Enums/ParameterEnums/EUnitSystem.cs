/*
 * Metric or imperial units for an item; Metric is the zero default.
 */
namespace ToolManager.Model.Enums.ParameterEnums
{
    public enum EUnitSystem 
    {
        Metric,
        Imperial
    }
}
