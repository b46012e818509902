/*
 * Holds an ECenterDrillType choice as a tool parameter keyed "CDT". ValueKeyword and ValueName map
 * the enum to a value keyword and a display label. Serialize and Deserialize are overridden so the
 * enum is written and read back through the serializer's paired enum helpers.
 */
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class CenterDrillType : Parameter<ECenterDrillType, CenterDrillType>, IEnumParameter
    {
        public override string Keyword => "CDT";
        /// <summary>
        /// Only Bell gives "CDB"; every other value, including one not declared in the enum, gives
        /// "CDP".
        /// </summary>
        public override string ValueKeyword => Value == ECenterDrillType.Bell ? "CDB" : "CDP";
        public override string ValueName => Value == ECenterDrillType.Bell ? Resources.Bell : Resources.Plain;

        public CenterDrillType() { }
        public CenterDrillType(ECenterDrillType value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.CenterDrillType;
        public override EMeasurement Measurement => EMeasurement.None;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);

        public override void Serialize(System.Xml.XmlElement node, Serializer serializer)
        {
            serializer.SerializeEnumParameter(node, Value);
        }

        public override void Deserialize(System.Xml.XmlElement node, Deserializer serializer)
        {
            Value = serializer.DeserializeEnumParameter<ECenterDrillType>(node);
        }
    }
}
