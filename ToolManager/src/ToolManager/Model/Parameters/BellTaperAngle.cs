/*
 * Declares an angle-measured double parameter keyed "BA". It reuses ParameterDouble for its value
 * and adds only naming, measurement kind and visitor dispatch.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class BellTaperAngle : ParameterDouble<BellTaperAngle>
    {
        public override string Keyword => "BA";
        public BellTaperAngle() { }
        public BellTaperAngle(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.BellTaperAngle;
        /// <summary>
        /// Tags the value as an angle rather than a length.
        /// </summary>
        public override EMeasurement Measurement => EMeasurement.Angle;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
