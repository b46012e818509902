/*
 * Whether a chamfer is cut at a single angle or two.
 */
namespace ToolManager.Model.Enums.ParameterEnums
{
    public enum EChamferType
    {
        SingleAngled,
        DoubleAngled
    }
}
