/*
 * Holds an ordered IStroke list as the list parameter keyed "SHOS". Like the other stroke-list
 * parameters, it is stored through the serializer's cutter-segment helpers.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.Shapes;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class ShoulderSegments : Parameter<List<IStroke>, ShoulderSegments>, IListParameter
    {
        public override string Keyword => "SHOS";

        /// <summary>
        /// An empty list on construction keeps Value non-null until something replaces it.
        /// </summary>
        public ShoulderSegments() { Value = new List<IStroke>(); }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.ShoulderSegments;
        public override EMeasurement Measurement => EMeasurement.Length;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);

        public override void Serialize(System.Xml.XmlElement node, Serializer serializer)
        {
            // Hands the whole list to SerializeCutterSegments.
            serializer.SerializeCutterSegments(node, Value);
        }

        public override void Deserialize(System.Xml.XmlElement node, Deserializer serializer)
        {
            // Replaces Value with the list the helper returns.
            Value = serializer.DeserializeCutterSegments(node);
        }
    }
}
