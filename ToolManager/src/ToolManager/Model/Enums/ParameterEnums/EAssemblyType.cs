/*
 * Operation an assembly is set up for, with None as the last value.
 */
namespace ToolManager.Model.Enums.ParameterEnums
{
    public enum EAssemblyType
    {
        Milling,
        Turning,
        Boring,
        Threading,
        Parting,
        Grooving,
        LatheDrilling,
        None
    }
}
