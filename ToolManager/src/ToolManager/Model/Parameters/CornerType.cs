/*
 * Holds an ECornerType choice as a parameter keyed "CTYPE", translating it to a value keyword and
 * resource label and storing it through the serializer's enum helpers. TopCornerType wraps the
 * same enum with its own keywords, so the two stay distinct parameters.
 */
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class CornerType : Parameter<ECornerType, CornerType>, IEnumParameter
    {
        public override string Keyword => "CTYPE";
        /// <summary>
        /// Chamfer yields "CTYPEC"; every other value, not just Round, yields "CTYPER".
        /// </summary>
        public override string ValueKeyword => Value == ECornerType.Chamfer ? "CTYPEC" : "CTYPER";
        /// <summary>
        /// Uses the same test as ValueKeyword, so the label and keyword always agree.
        /// </summary>
        public override string ValueName => Value == ECornerType.Chamfer ? Resources.Chamfer : Resources.Round;

        public CornerType() { }
        public CornerType(ECornerType value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.CornerType;
        public override EMeasurement Measurement => EMeasurement.None;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);

        public override void Serialize(System.Xml.XmlElement node, Serializer serializer)
        {
            serializer.SerializeEnumParameter(node, Value);
        }

        public override void Deserialize(System.Xml.XmlElement node, Deserializer serializer)
        {
            Value = serializer.DeserializeEnumParameter<ECornerType>(node);
        }
    }
}
