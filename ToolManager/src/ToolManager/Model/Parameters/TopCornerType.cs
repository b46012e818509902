/*
 * Holds a second ECornerType choice as a parameter keyed "TCTYPE", separate from CornerType. It
 * has its own value keywords but the same resource labels, and is stored through the serializer's
 * generic enum helpers like the other enum parameters.
 */
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class TopCornerType : Parameter<ECornerType, TopCornerType>, IEnumParameter
    {
        public override string Keyword => "TCTYPE";
        /// <summary>
        /// Chamfer gives "TCTYPEC" and any other value gives "TCTYPER", so these differ from
        /// CornerType's "CTYPEC" and "CTYPER".
        /// </summary>
        public override string ValueKeyword => Value == ECornerType.Chamfer ? "TCTYPEC" : "TCTYPER";
        public override string ValueName => Value == ECornerType.Chamfer ? Resources.Chamfer : Resources.Round;

        public TopCornerType() { }
        public TopCornerType(ECornerType value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.TopCornerType;
        public override EMeasurement Measurement => EMeasurement.None;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);

        public override void Serialize(System.Xml.XmlElement node, Serializer serializer)
        {
            serializer.SerializeEnumParameter(node, Value);
        }

        public override void Deserialize(System.Xml.XmlElement node, Deserializer serializer)
        {
            // Reads back as ECornerType, the same enum CornerType uses.
            Value = serializer.DeserializeEnumParameter<ECornerType>(node);
        }
    }
}
