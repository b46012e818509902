/*
 * Selects which of three tool dimensions a filter applies to.
 */
namespace ToolManager.Model.Enums
{
    public enum EFilterType
    {
        FluteDiameter,
        TipAngle,
        CornerRadius
    }
}
