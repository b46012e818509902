/*
 * Gives an item a Guid identity. The parameterless constructor draws a new random Guid, so
 * DefaultMetric yields a different Guid on every access.
 */
using System;
using ToolManager.Events;
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class ItemGuid : ParameterGuid<ItemGuid>
    {
        public override string Keyword => "GUID";

        public ItemGuid()
        {
            Value = Guid.NewGuid();
        }

        public ItemGuid(Guid value)
        {
            Value = value;
        }

        /// <summary>
        /// Builds the copy straight from the current Guid, so a clone keeps the same identity
        /// without first drawing a new one.
        /// </summary>
        public override Parameter Clone()
        {
            return new ItemGuid(Value);
        }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.ItemGuid;
        public override EMeasurement Measurement => EMeasurement.None;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
