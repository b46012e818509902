/*
 * Declares an integer parameter keyed "NT" on ParameterInt, tagged as a count rather than a length
 * or angle.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class NumberOfTeeth : ParameterInt<NumberOfTeeth>
    {
        public override string Keyword => "NT";
        public NumberOfTeeth() { }
        /// <summary>
        /// Takes an int, so a fractional tooth count cannot be passed here.
        /// </summary>
        public NumberOfTeeth(int value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.NumberOfTeeth;
        public override EMeasurement Measurement => EMeasurement.Count;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
