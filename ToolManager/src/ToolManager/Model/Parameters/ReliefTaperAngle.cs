/*
 * Declares an angle-measured double parameter keyed "RTA" on ParameterDouble, adding naming and
 * visitor dispatch.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class ReliefTaperAngle : ParameterDouble<ReliefTaperAngle>
    {
        public override string Keyword => "RTA";
        public ReliefTaperAngle() { }
        public ReliefTaperAngle(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.ReliefTaperAngle;
        /// <summary>
        /// Marked Angle, like the other taper-angle parameters here.
        /// </summary>
        public override EMeasurement Measurement => EMeasurement.Angle;
        /// <summary>
        /// Visit(this) selects the ReliefTaperAngle overload.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
