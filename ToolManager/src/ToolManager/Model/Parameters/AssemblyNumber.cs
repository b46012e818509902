/*
 * Holds an ordered list of assembly number strings as a parameter. The list is written to and read
 * from one XML element as a single separated string, and two lists are compared element by element
 * rather than by list reference.
 */
using System.Collections.Generic;
using System.Xml;
using ToolManager.Events;
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class AssemblyNumber : Parameter<List<string>, AssemblyNumber>, IListParameter
    {
        public override string Keyword => "ANUM";

        /// <summary>
        /// The same separator is passed to both Serialize and Deserialize, so a written list splits
        /// back at the same character.
        /// </summary>
        private char serializeSeparator = ',';

        public AssemblyNumber()
        {
            Value = new List<string>();
        }
        /// <summary>
        /// The given list is stored by reference through the Value setter, so later in-place edits
        /// by the caller change this parameter without raising ParameterChanged.
        /// </summary>
        public AssemblyNumber(List<string> value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.AssemblyNumber;
        public override EMeasurement Measurement => EMeasurement.None;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor)
        {
            return visitor.Visit(this);
        }

        public override void Serialize(XmlElement node, Serializer serializer)
        {
            serializer.SerializeListOfStrings(node, Value, serializeSeparator);
        }

        public override void Deserialize(XmlElement node, Deserializer deserializer)
        {
            Value = deserializer.DeserializeListOfStrings(node, serializeSeparator);
        }

        /// <summary>
        /// Two lists of assembly numbers are equal when they hold the same numbers in the same order.
        /// </summary>
        public override bool ValueEquals(List<string> other)
        {
            if (Value == null || other == null) return Value == other;
            return System.Linq.Enumerable.SequenceEqual(Value, other);
        }
    }
}
