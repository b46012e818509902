/*
 * Declares a length-measured double parameter keyed "TIPL", supplying a keyword, resource label
 * and visitor dispatch over ParameterDouble.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class TipLength : ParameterDouble<TipLength>
    {
        /// <summary>
        /// Uses "TIPL" rather than "TL", which TaperLength already uses.
        /// </summary>
        public override string Keyword => "TIPL";
        public TipLength() { }
        public TipLength(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.TipLength;
        public override EMeasurement Measurement => EMeasurement.Length;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
