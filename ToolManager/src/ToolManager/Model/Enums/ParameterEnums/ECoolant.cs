/*
 * Coolant delivery modes; Disabled is value zero, so an unset field defaults to it.
 */
namespace ToolManager.Model.Enums.ParameterEnums
{
    public enum ECoolant
    {
        Disabled,
        Flood,
        Mist,
        ThroughCutter,
        Air,
        AirThroughCutter,
        Suction,
        FloodAndMist,
        FloodAndMistThroughCutter
    }
}
