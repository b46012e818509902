/*
 * Holds a free-text description as a string parameter that starts empty rather than null, and
 * passes the text to XML as a single string.
 */
using System.Xml;
using ToolManager.Events;
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class Description : ParameterString<Description>
    {
        public override string Keyword => "DES";

        public Description() { Value = ""; }
        public Description(string value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.Description;
        public override EMeasurement Measurement => EMeasurement.None;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// Writes the text as it is, while Deserialize reads it back through the variant that
        /// checks for illegal symbols, so that check runs only when loading.
        /// </summary>
        public override void Serialize(XmlElement node, Serializer serializer)
        {
            serializer.SerializeString(node, Value);
        }

        public override void Deserialize(XmlElement node, Deserializer serializer)
        {
            Value = serializer.DeserializeStringCheckIllegalSymbols(node);
        }
    }
}
