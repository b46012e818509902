/*
 * Defines the list parameter with keyword LHS, which holds the strokes of a custom lathe holder's
 * outline and is measured as a length. XML reading and writing reuse the serializer's
 * cutter-segment routines.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.Shapes;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    /// <summary>
    /// The outline strokes of a custom lathe holder, drawn by the user.
    /// </summary>
    public class LatheHolderSegments : Parameter<List<IStroke>, LatheHolderSegments>, IListParameter
    {
        public override string Keyword => "LHS";

        /// <summary>
        /// Each instance gets its own new list, so two parameters never start out sharing one list.
        /// </summary>
        public LatheHolderSegments() { Value = new List<IStroke>(); }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.LatheHolderSegments;
        public override EMeasurement Measurement => EMeasurement.Length;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);

        public override void Serialize(System.Xml.XmlElement node, Serializer serializer)
        {
            serializer.SerializeCutterSegments(node, Value);
        }

        public override void Deserialize(System.Xml.XmlElement node, Deserializer serializer)
        {
            // Replaces Value with the list read from the node rather than adding to the current
            // one.
            Value = serializer.DeserializeCutterSegments(node);
        }
    }
}
