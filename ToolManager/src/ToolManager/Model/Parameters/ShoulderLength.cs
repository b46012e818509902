/*
 * Declares a length-measured double parameter keyed "SL", adding only identity, a label and
 * visitor dispatch to ParameterDouble.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class ShoulderLength : ParameterDouble<ShoulderLength>
    {
        public override string Keyword => "SL";
        public ShoulderLength() { }
        /// <summary>
        /// Sets the value after the base constructor has run.
        /// </summary>
        public ShoulderLength(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.ShoulderLength;
        public override EMeasurement Measurement => EMeasurement.Length;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
