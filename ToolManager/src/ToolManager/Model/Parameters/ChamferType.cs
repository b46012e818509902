/*
 * Wraps an EChamferType choice as a parameter keyed "CHTYPE". ValueKeyword and ValueName translate
 * the enum for output and display. The Serialize/Deserialize pair routes it through the
 * serializer's generic enum helpers, typed to EChamferType on read.
 */
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class ChamferType : Parameter<EChamferType, ChamferType>, IEnumParameter
    {
        public override string Keyword => "CHTYPE";
        /// <summary>
        /// SingleAngled maps to "CHTYPESA"; any other value falls through to "CHTYPEDA".
        /// </summary>
        public override string ValueKeyword => Value == EChamferType.SingleAngled ? "CHTYPESA" : "CHTYPEDA";
        public override string ValueName => Value == EChamferType.SingleAngled ? Resources.SingleAngled : Resources.DoubleAngled;

        public ChamferType() { }
        public ChamferType(EChamferType value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.ChamferType;
        public override EMeasurement Measurement => EMeasurement.None;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);

        public override void Serialize(System.Xml.XmlElement node, Serializer serializer)
        {
            serializer.SerializeEnumParameter(node, Value);
        }

        public override void Deserialize(System.Xml.XmlElement node, Deserializer serializer)
        {
            // The type argument selects the enum the helper returns, so it must stay EChamferType.
            Value = serializer.DeserializeEnumParameter<EChamferType>(node);
        }
    }
}
