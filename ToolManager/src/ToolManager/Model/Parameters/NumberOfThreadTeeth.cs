/*
 * Declares an integer count parameter keyed "NTT", separate from NumberOfTeeth's "NT", with value
 * storage in ParameterInt.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class NumberOfThreadTeeth : ParameterInt<NumberOfThreadTeeth>
    {
        public override string Keyword => "NTT";
        public NumberOfThreadTeeth() { }
        public NumberOfThreadTeeth(int value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.NumberOfThreadTeeth;
        public override EMeasurement Measurement => EMeasurement.Count;
        /// <summary>
        /// Calls the visitor's NumberOfThreadTeeth overload, so visitors handle it apart from
        /// NumberOfTeeth.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
