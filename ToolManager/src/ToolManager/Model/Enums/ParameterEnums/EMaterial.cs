/*
 * Cutter material grades; HSS is value zero, so it, not Unspecified, is the default.
 */
namespace ToolManager.Model.Enums.ParameterEnums
{
    public enum EMaterial
    {
        HSS,
        TiCoated,
        Carbide,
        Ceramics,
        Adamantium,
        Unspecified
    }
}
