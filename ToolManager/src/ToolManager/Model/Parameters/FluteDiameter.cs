/*
 * Declares a length-measured double parameter keyed "D", adding a keyword, resource name and
 * visitor dispatch to the ParameterDouble base.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class FluteDiameter : ParameterDouble<FluteDiameter>
    {
        public override string Keyword => "D";
        public FluteDiameter() { }
        public FluteDiameter(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.FluteDiameter;
        public override EMeasurement Measurement => EMeasurement.Length;
        /// <summary>
        /// Visit(this) binds to the FluteDiameter overload.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
