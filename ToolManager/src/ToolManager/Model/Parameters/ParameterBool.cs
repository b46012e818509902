/*
 * A base class for bool parameters that writes Value through the serializer's bool helper and
 * reads it back into Value.
 */
using System.Xml;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    /// <summary>
    /// T names the subclass itself and must have a public parameterless constructor.
    /// </summary>
    public abstract class ParameterBool<T> : Parameter<bool, T> where T : Parameter<bool, T>, new()
    {
        public override void Serialize(XmlElement node, Serializer serializer)
        {
            serializer.SerializeBool(node, Value);
        }

        public override void Deserialize(XmlElement node, Deserializer serializer)
        {
            Value = serializer.DeserializeBool(node);
        }
    }
}
