/*
 * Declares a length-measured double parameter keyed "CRT", distinct from CornerRadius's "CR", on
 * top of ParameterDouble.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class TopCornerRadius : ParameterDouble<TopCornerRadius>
    {
        /// <summary>
        /// Unlike "TCTYPE" and "TCD", this keyword adds the T at the end.
        /// </summary>
        public override string Keyword => "CRT";
        public TopCornerRadius() { }
        public TopCornerRadius(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.TopCornerRadius;
        public override EMeasurement Measurement => EMeasurement.Length;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
