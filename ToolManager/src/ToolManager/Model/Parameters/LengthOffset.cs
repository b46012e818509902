/*
 * Declares a double parameter keyed "LO" built on ParameterDouble, with its own resource name,
 * measurement tag and visitor hook.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class LengthOffset : ParameterDouble<LengthOffset>
    {
        public override string Keyword => "LO";
        public LengthOffset() { }
        public LengthOffset(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.LengthOffset;
        public override EMeasurement Measurement => EMeasurement.Count;
        /// <summary>
        /// Dispatches to the visitor's LengthOffset overload.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
