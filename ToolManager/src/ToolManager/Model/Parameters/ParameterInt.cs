using System.Xml;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters;

/// <summary>
/// Provides a default serialization implementation for <see cref="int" /> values
/// </summary>
/// <typeparam name="T">the deriving concrete class</typeparam>
public abstract class ParameterInt<T> : Parameter<int, T> where T : Parameter<int, T>, new()
{
	/// <inheritdoc/>
	public override void Serialize(XmlElement node, Serializer serializer)
	{
		serializer.SerializeInt(node, Value);
	}

	/// <inheritdoc/>
	public override void Deserialize(XmlElement node, Deserializer serializer)
	{
		// This replaces Value with what DeserializeInt reads. It must mirror SerializeInt so that
		// a saved value loads back unchanged.
		Value = serializer.DeserializeInt(node);
	}
}
