/*
 * Holds a file name as a string parameter that starts empty rather than null. This class does no
 * path handling of its own.
 */
using System.Xml;
using ToolManager.Events;
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class Filename : ParameterString<Filename>
    {
        public override string Keyword => "FILE";

        public Filename() { Value = ""; }
        public Filename(string value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.Filename;
        public override EMeasurement Measurement => EMeasurement.None;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor)
        {
            return visitor.Visit(this);
        }

        public override void Serialize(XmlElement node, Serializer serializer)
        {
            serializer.SerializeString(node, Value);
        }

        /// <summary>
        /// Loading goes through the illegal-symbol check, while Serialize writes the string
        /// unchanged, so the check only runs on text read from XML.
        /// </summary>
        public override void Deserialize(XmlElement node, Deserializer serializer)
        {
            Value = serializer.DeserializeStringCheckIllegalSymbols(node);
        }
    }
}
