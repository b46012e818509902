using System;
using System.Xml;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters;

/// <summary>
/// Provides a default serialization implementation for <see cref="double" /> values
/// </summary>
/// <typeparam name="T">the deriving concrete class</typeparam>
public abstract class ParameterDouble<T> : Parameter<double, T> where T : Parameter<double, T>, new()
{
	/// <inheritdoc/>
	public override void Serialize(XmlElement node, Serializer serializer)
	{
		// A null serializer is rejected here, so the exception names the argument instead of
		// surfacing as a null reference inside the write.
		if (serializer == null) throw new ArgumentNullException(nameof(serializer));

		serializer.SerializeDouble(node, Value);
	}

	/// <inheritdoc/>
	public override void Deserialize(XmlElement node, Deserializer serializer)
	{
		Value = serializer.DeserializeDouble(node);
	}
}
