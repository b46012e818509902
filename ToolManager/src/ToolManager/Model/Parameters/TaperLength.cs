/*
 * Declares a length-measured double parameter keyed "TL" built on ParameterDouble, with its own
 * resource name and visitor hook.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class TaperLength : ParameterDouble<TaperLength>
    {
        public override string Keyword => "TL";
        public TaperLength() { }
        public TaperLength(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.TaperLength;
        public override EMeasurement Measurement => EMeasurement.Length;
        /// <summary>
        /// Dispatches to the visitor's TaperLength overload.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
