/*
 * Declares a length-measured double parameter keyed "CR". The class adds only a keyword, resource
 * name, measurement tag and visitor dispatch to ParameterDouble.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class CornerRadius : ParameterDouble<CornerRadius>
    {
        public override string Keyword => "CR";
        public CornerRadius() { }
        public CornerRadius(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.CornerRadius;
        public override EMeasurement Measurement => EMeasurement.Length;
        /// <summary>
        /// Routes to the visitor's CornerRadius overload, chosen by this class's static type.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
