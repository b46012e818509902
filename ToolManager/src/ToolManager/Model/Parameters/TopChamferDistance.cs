/*
 * Declares a length-measured double parameter keyed "TCD", distinct from ChamferDistance's "CD",
 * with value storage in ParameterDouble.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class TopChamferDistance : ParameterDouble<TopChamferDistance>
    {
        public override string Keyword => "TCD";
        public TopChamferDistance() { }
        public TopChamferDistance(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.TopChamferDistance;
        public override EMeasurement Measurement => EMeasurement.Length;
        /// <summary>
        /// Calls the TopChamferDistance overload, so visitors can tell it apart from
        /// ChamferDistance.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
