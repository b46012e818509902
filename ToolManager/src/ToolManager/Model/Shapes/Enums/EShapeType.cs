/*
 * Kind of drawn shape: turning holder parts, mill holder, shaft and shoulder, cutter, or
 * transparent.
 */
namespace ToolManager.Model.Shapes.Enums
{
    public enum EShapeType
    {
        TurningHolderShankExtrude,
        TurningHolderShankRevolve,
        TurningHolderHead,
        MillHolder,
        MillShaft,
        MillShoulder,
        Cutter,
        Transparent
    }
}
