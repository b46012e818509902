/*
 * A named, settable value of type PrimT tagged with its EMeasurement.
 */
using ToolManager.Model.Enums;

namespace ToolManager.Model.Parameters
{
    public interface IParameter<PrimT>
    {
        PrimT Value { get; set; }
        EMeasurement Measurement { get; }
        string Name { get; }
    }
}
