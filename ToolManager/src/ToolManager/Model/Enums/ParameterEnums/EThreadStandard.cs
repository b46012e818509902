/*
 * Thread form standards, three in all; ISOUnifiedFlat is the default.
 */
namespace ToolManager.Model.Enums.ParameterEnums
{
    public enum EThreadStandard
    {
        ISOUnifiedFlat,
        ISOUnifiedRound,
        WhitWorth
    }
}
