/*
 * An enum-valued tool parameter keyed IO that stores an EOrientation. It exposes the value both as
 * a short code and as a Resources label, and writes and reads it through the serializer's enum
 * helpers, not the numeric ones.
 */
using System.Xml;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class InsertOrientation : Parameter<EOrientation, InsertOrientation>, IEnumParameter
    {
        public override string Keyword => "IO";
        /// <summary>
        /// Only Left yields OL, and every other EOrientation value yields OR; ValueName uses the
        /// same test, so the code and the label always agree.
        /// </summary>
        public override string ValueKeyword => Value == EOrientation.Left ? "OL" : "OR";
        public override string ValueName => Value == EOrientation.Left ? Resources.Left : Resources.Right;

        public InsertOrientation()
        {
        }

        public InsertOrientation(EOrientation value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.InsertOrientation;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.None;

        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);

        /// <summary>
        /// Writes Value into node through SerializeEnumParameter.
        /// </summary>
        public override void Serialize(XmlElement node, Serializer serializer)
        {
            serializer.SerializeEnumParameter(node, Value);
        }

        /// <summary>
        /// Replaces Value with the EOrientation that the generic enum helper reads back from node.
        /// </summary>
        public override void Deserialize(XmlElement node, Deserializer serializer)
        {
            Value = serializer.DeserializeEnumParameter<EOrientation>(node);
        }
    }
}
