/*
 * Holds an item number as an integer parameter measured as a count. Value storage, equality and
 * XML come from ParameterInt, so this class supplies only the NUM keyword, names and visitor hook.
 */
using ToolManager.Events;
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    /// <summary>
    /// Identifies an item by number.
    /// </summary>
    public class ItemNumber : ParameterInt<ItemNumber>
    {
        public override string Keyword => "NUM";

        public ItemNumber() { }
        public ItemNumber(int value) { Value = value; }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.ItemNumber;
        public override EMeasurement Measurement => EMeasurement.Count;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
