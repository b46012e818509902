/*
 * Declares an angle-measured double parameter keyed "AT" on ParameterDouble, adding its own name
 * and visitor dispatch.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class TipAngle : ParameterDouble<TipAngle>
    {
        public override string Keyword => "AT";
        public TipAngle() { }
        public TipAngle(double value) { Value = value; }
        /// <summary>
        /// The serialized name comes from ParameterNameSerializer rather than Keyword.
        /// </summary>
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.TipAngle;
        public override EMeasurement Measurement => EMeasurement.Angle;
        /// <summary>
        /// Dispatches to the visitor's TipAngle overload.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
