using System.Xml;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters;

/// <summary>
/// Provides a default serialization implementation for <see cref="string" /> values
/// </summary>
/// <typeparam name="T">the deriving concrete class</typeparam>
public abstract class ParameterString<T> : Parameter<string, T> where T : Parameter<string, T>, new()
{
	/// <inheritdoc/>
	public override void Serialize(XmlElement node, Serializer serializer)
	{
		// Writes Value through SerializeString. Deserialize must read it back with the matching
		// DeserializeString so that the text round-trips.
		serializer.SerializeString(node, Value);
	}

	/// <inheritdoc/>
	public override void Deserialize(XmlElement node, Deserializer serializer)
	{
		Value = serializer.DeserializeString(node);
	}
}
