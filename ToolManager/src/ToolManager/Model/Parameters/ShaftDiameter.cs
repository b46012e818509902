/*
 * Declares a length-measured double parameter keyed "AD", with storage from ParameterDouble. "SD"
 * belongs to ShoulderDiameter, so this keyword does not follow the class name.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class ShaftDiameter : ParameterDouble<ShaftDiameter>
    {
        public override string Keyword => "AD";
        public ShaftDiameter() { }
        public ShaftDiameter(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.ShaftDiameter;
        public override EMeasurement Measurement => EMeasurement.Length;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
