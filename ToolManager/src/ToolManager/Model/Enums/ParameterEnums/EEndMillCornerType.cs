/*
 * Corner shape of an end mill tip: ball, bull, chamfer or flat.
 */
namespace ToolManager.Model.Enums.ParameterEnums
{
    public enum EEndMillCornerType
    {
        Ball,
        Bull,
        Chamfer,
        Flat
    }
}
