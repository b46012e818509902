/*
 * Corner finish on a profile: rounded or chamfered; Round is the default.
 */
namespace ToolManager.Model.Enums.ParameterEnums
{
    public enum ECornerType
    {
        Round,
        Chamfer
    }
}
