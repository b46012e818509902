/*
 * Declares a length-measured double parameter keyed "SD", with value storage in ParameterDouble
 * and its own name and visitor hook.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class ShoulderDiameter : ParameterDouble<ShoulderDiameter>
    {
        public override string Keyword => "SD";
        public ShoulderDiameter() { }
        public ShoulderDiameter(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.ShoulderDiameter;
        public override EMeasurement Measurement => EMeasurement.Length;
        /// <summary>
        /// Binds to the visitor's ShoulderDiameter overload.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
