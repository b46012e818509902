/*
 * Declares a length parameter keyed "BD". Its double value and storage come from ParameterDouble,
 * and this class adds only identity, display name and visitor dispatch.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class BellDiameter : ParameterDouble<BellDiameter>
    {
        public override string Keyword => "BD";
        public BellDiameter() { }
        public BellDiameter(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.BellDiameter;
        public override EMeasurement Measurement => EMeasurement.Length;
        /// <summary>
        /// Dispatches to the visitor's BellDiameter overload.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
