/*
 * Two center drill styles, Plain and Bell; Plain is value zero.
 */
namespace ToolManager.Model.Enums.ParameterEnums
{
    public enum ECenterDrillType
    {
        Plain,
        Bell
    }
}
