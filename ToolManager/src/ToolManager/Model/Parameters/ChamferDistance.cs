/*
 * Declares a length-measured double parameter keyed "CD", with naming and visitor dispatch layered
 * on ParameterDouble.
 */
using ToolManager.Model.Enums;

namespace ToolManager.Model.Parameters
{
    public class ChamferDistance : ParameterDouble<ChamferDistance>
    {
        public override string Keyword => "CD";
        public ChamferDistance() { }
        public ChamferDistance(double value) { Value = value; }
        /// <summary>
        /// The serialized name comes from ParameterNameSerializer, not from Keyword.
        /// </summary>
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.ChamferDistance;
        public override EMeasurement Measurement => EMeasurement.Length;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
