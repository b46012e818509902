/*
 * Holds a unitless string parameter keyed "MFILE" and replaces the base XML handling. The value is
 * written as a plain string, and it is read back through the deserializer's method that checks for
 * illegal symbols.
 */
using System;
using System.Xml;
using ToolManager.Containers;
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class MountFile : ParameterString<MountFile>
    {
        public override string Keyword => "MFILE";

        /// <summary>
        /// The default instance starts with an empty string rather than null.
        /// </summary>
        public MountFile() : base()
        {
            Value = "";
        }

        public MountFile(string value) : base()
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override String Name => Resources.MountFile;
        public override EMeasurement Measurement => EMeasurement.None;

        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) { return visitor.Visit(this); }

        /// <summary>
        /// Writes only Value into the given node, using the serializer's string format.
        /// </summary>
        public override void Serialize(XmlElement node, Serializer serializer)
        {
            serializer.SerializeString(node, Value);
        }

        public override void Deserialize(XmlElement node, Deserializer serializer)
        {
            // The read value goes through an illegal-symbol check, while Serialize writes it
            // unchecked.
            Value = serializer.DeserializeStringCheckIllegalSymbols(node);
        }

    }
}
