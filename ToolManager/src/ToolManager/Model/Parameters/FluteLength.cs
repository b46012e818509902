/*
 * Declares a length-measured double parameter keyed "FL"; only naming, the measurement tag and
 * visitor dispatch are defined here.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class FluteLength : ParameterDouble<FluteLength>
    {
        public override string Keyword => "FL";
        public FluteLength() { }
        public FluteLength(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        /// <summary>
        /// The display text comes from the Resources class and is separate from Keyword.
        /// </summary>
        public override string Name => Resources.FluteLength;
        public override EMeasurement Measurement => EMeasurement.Length;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
