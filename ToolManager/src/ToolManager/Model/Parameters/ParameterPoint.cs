/*
 * Stores a Point-valued parameter in XML through the serializer's point-parameter routines, which
 * decide how the point is laid out in the element; derived types supply the concrete parameter
 * kind through T.
 */
using System;
using System.Xml;

namespace ToolManager.Model.Parameters
{
	using global::ToolManager.Model.Geometry;
	using global::ToolManager.Serialization;

	public abstract class ParameterPoint<T> : Parameter<Point, T>
	where T : Parameter<Point, T>, new()
	{
		public override void Serialize(XmlElement node, Serializer serializer)
		{
			if (serializer == null) throw new ArgumentNullException(nameof(serializer));
			serializer.SerializePointParameter(node, Value);
		}

		public override void Deserialize(XmlElement node, Deserializer serializer)
		{
			Value = serializer.DeserializePointParameter(node);
		}
	}
}
