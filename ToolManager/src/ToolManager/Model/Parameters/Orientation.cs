/*
 * An enum tool parameter keyed O that holds an EOrientation. It uses the same OL/OR value codes
 * and Left/Right labels as InsertOrientation, and differs only in keyword, name and visitor
 * overload.
 */
using System.Xml;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class Orientation : Parameter<EOrientation, Orientation>, IEnumParameter
    {
        public override string Keyword => "O";
        /// <summary>
        /// Left maps to OL, and any other value, not just Right, maps to OR; ValueName applies the
        /// same comparison.
        /// </summary>
        public override string ValueKeyword => Value == EOrientation.Left ? "OL" : "OR";
        public override string ValueName => Value == EOrientation.Left ? Resources.Left : Resources.Right;

        public Orientation()
        {
        }

        public Orientation(EOrientation value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.Orientation;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.None;

        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);

        /// <summary>
        /// Writes Value through SerializeEnumParameter; Deserialize reads it back with the matching
        /// generic helper for EOrientation.
        /// </summary>
        public override void Serialize(XmlElement node, Serializer serializer)
        {
            serializer.SerializeEnumParameter(node, Value);
        }

        public override void Deserialize(XmlElement node, Deserializer serializer)
        {
            Value = serializer.DeserializeEnumParameter<EOrientation>(node);
        }
    }
}
