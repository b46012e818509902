/*
 * Holds an ordered list of HolderSegment items as the list parameter keyed "HS". The list is
 * serialized through dedicated holder-segment helpers and compared by its own ValueEquals.
 */
using System.Collections.Generic;
using System.Linq;
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class HolderSegments : Parameter<List<HolderSegment>, HolderSegments>, IListParameter
    {
        public override string Keyword => "HS";

        public HolderSegments() { Value = new List<HolderSegment>(); }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.HolderSegments;
        public override EMeasurement Measurement => EMeasurement.Length;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);

        public override void Serialize(System.Xml.XmlElement node, Serializer serializer)
        {
            serializer.SerializeHolderSegments(node, Value);
        }

        public override void Deserialize(System.Xml.XmlElement node, Deserializer serializer)
        {
            Value = serializer.DeserializeHolderSegments(node);
        }

        /// <summary>
        /// Compares element by element in order. For example, [a, b] against [b, a] is false and
        /// two empty lists are true. A null on either side, even when both are null, is false.
        /// </summary>
        public override bool ValueEquals(List<HolderSegment> other)
        {
            if (Value == null || other == null) return false;
            // This length check keeps the indexed loop inside other's bounds.
            if (Value.Count() != other.Count()) return false;

            for (var i = 0; i < Value.Count; i++)
            {
                if (!Value[i].Equals(other[i])) return false;
            }
            return true;
        }
    }
}
