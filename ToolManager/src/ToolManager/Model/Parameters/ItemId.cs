/*
 * Holds an item identifier as a string parameter keyed "ID". It starts empty and is written and
 * read as a single string through the serializer.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;
using System.Xml;

namespace ToolManager.Model.Parameters
{
    public class ItemId : ParameterString<ItemId>
    {
        public override string Keyword => "ID";

        /// <summary>
        /// Starts at an empty string so Value is not null when no constructor argument is given.
        /// </summary>
        public ItemId() { Value = ""; }
        public ItemId(string value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.ItemId;
        public override EMeasurement Measurement => EMeasurement.None;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);

        public override void Serialize(XmlElement node, Serializer serializer)
        {
            serializer.SerializeString(node, Value);
        }

        public override void Deserialize(XmlElement node, Deserializer serializer)
        {
            // Reading goes through DeserializeStringCheckIllegalSymbols, while writing uses plain
            // SerializeString.
            Value = serializer.DeserializeStringCheckIllegalSymbols(node);
        }
    }
}
