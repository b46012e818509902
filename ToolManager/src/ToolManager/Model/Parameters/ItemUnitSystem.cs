/*
 * Records an EUnitSystem choice, metric or imperial, as a parameter keyed "US". It maps the choice
 * to a value keyword and resource label and stores it through the serializer's enum helpers.
 */
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class ItemUnitSystem : Parameter<EUnitSystem, ItemUnitSystem>, IEnumParameter
    {
        public override string Keyword => "US";
        /// <summary>
        /// Metric gives "UM"; any other value gives "UI".
        /// </summary>
        public override string ValueKeyword => Value == EUnitSystem.Metric ? "UM" : "UI";
        public override string ValueName => Value == EUnitSystem.Metric ? Resources.Metric : Resources.Imperial;

        public ItemUnitSystem() { }
        public ItemUnitSystem(EUnitSystem value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.ItemUnitSystem;
        /// <summary>
        /// Tagged None because the value is a choice, not a quantity.
        /// </summary>
        public override EMeasurement Measurement => EMeasurement.None;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);

        public override void Serialize(System.Xml.XmlElement node, Serializer serializer)
        {
            serializer.SerializeEnumParameter(node, Value);
        }

        public override void Deserialize(System.Xml.XmlElement node, Deserializer serializer)
        {
            // The returned enum replaces Value outright.
            Value = serializer.DeserializeEnumParameter<EUnitSystem>(node);
        }
    }
}
