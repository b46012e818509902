/*
 * Reference point on a cutter: a turning center with four corners and four sides, then two milling
 * positions.
 */
namespace ToolManager.Model.Enums.ParameterEnums
{
    public enum ECutterPointIndex
    {
        TurningCenter,
        TurningUpperRight,
        TurningUpperLeft,
        TurningLowerLeft,
        TurningLowerRight,
        TurningRight,
        TurningUp,
        TurningLeft,
        TurningDown,

        MillingDown,
        MillingCenter
    }
}
