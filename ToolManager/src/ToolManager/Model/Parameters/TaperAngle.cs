/*
 * Declares an angle-measured double parameter keyed "A" on ParameterDouble; this class adds its
 * keyword, resource name and visitor dispatch.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class TaperAngle : ParameterDouble<TaperAngle>
    {
        public override string Keyword => "A";
        public TaperAngle() { }
        public TaperAngle(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.TaperAngle;
        public override EMeasurement Measurement => EMeasurement.Angle;
        /// <summary>
        /// Routes to the visitor's TaperAngle overload.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
