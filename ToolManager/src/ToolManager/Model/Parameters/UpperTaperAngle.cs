/*
 * Declares an angle-measured double parameter keyed "UTA", adding a keyword, resource name and
 * visitor dispatch to ParameterDouble.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class UpperTaperAngle : ParameterDouble<UpperTaperAngle>
    {
        public override string Keyword => "UTA";
        public UpperTaperAngle() { }
        public UpperTaperAngle(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.UpperTaperAngle;
        /// <summary>
        /// Tagged Angle, like TaperAngle and ReliefTaperAngle.
        /// </summary>
        public override EMeasurement Measurement => EMeasurement.Angle;
        /// <summary>
        /// Dispatches to the UpperTaperAngle overload.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
