/*
 * Stores a Guid-valued parameter in XML by handing the value to the serializer's Guid routines;
 * derived types supply the concrete parameter kind through T.
 */
using System;
using System.Xml;

namespace ToolManager.Model.Parameters
{
	using global::ToolManager.Serialization;

	public abstract class ParameterGuid<T> : Parameter<Guid, T>
	where T : Parameter<Guid, T>, new()
	{
		public override void Serialize(XmlElement node, Serializer serializer)
		{
			if (serializer == null) throw new ArgumentNullException(nameof(serializer));
			serializer.SerializeGuid(node, Value);
		}

		public override void Deserialize(XmlElement node, Deserializer serializer)
		{
			Value = serializer.DeserializeGuid(node);
		}
	}
}
