/*
 * Represents the coolant mode as an enum parameter. Each mode maps to a short keyword code and a
 * localized display name, and XML holds the enum member through the shared enum serializer.
 */
using System.Xml;
using ToolManager.Events;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class Coolant : Parameter<ECoolant, Coolant>, IEnumParameter
    {
        public override string Keyword => "CO";

        /// <summary>
        /// Keyword code for the current mode, with one code per listed member. Any unlisted value
        /// falls back to CDI, the same code as Disabled, so unknown modes export exactly like
        /// Disabled.
        /// </summary>
        public override string ValueKeyword
        {
            get
            {
                switch (Value)
                {
                    case ECoolant.Air: return "CA";
                    case ECoolant.AirThroughCutter: return "CATC";
                    case ECoolant.Disabled: return "CDI";
                    case ECoolant.FloodAndMistThroughCutter: return "CFMTC";
                    case ECoolant.Flood: return "CF";
                    case ECoolant.FloodAndMist: return "CFM";
                    case ECoolant.Mist: return "CM";
                    case ECoolant.Suction: return "CS";
                    case ECoolant.ThroughCutter: return "CTC";
                    default: return "CDI";
                }
            }
        }

        /// <summary>
        /// Display name for the current mode. It uses the same Disabled fallback as ValueKeyword,
        /// so the shown name and the exported code agree for unlisted values.
        /// </summary>
        public override string ValueName
        {
            get
            {
                switch (Value)
                {
                    case ECoolant.Air: return Resources.Air;
                    case ECoolant.AirThroughCutter: return Resources.AirThroughCutter;
                    case ECoolant.Disabled: return Resources.Disabled;
                    case ECoolant.FloodAndMistThroughCutter: return Resources.FloodAndMistThroughCutter;
                    case ECoolant.Flood: return Resources.Flood;
                    case ECoolant.FloodAndMist: return Resources.FloodAndMist;
                    case ECoolant.Mist: return Resources.Mist;
                    case ECoolant.Suction: return Resources.Suction;
                    case ECoolant.ThroughCutter: return Resources.ThroughCutter;
                    default: return Resources.Disabled;
                }
            }
        }
        public Coolant() { }
        public Coolant(ECoolant value) { Value = value; }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.Coolant;
        public override EMeasurement Measurement => EMeasurement.None;
        /// <summary>
        /// Double dispatch: visitor.Visit(this) picks the overload for Coolant, so each visitor
        /// handles this parameter type in its own method.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor)
        {
            return visitor.Visit(this);
        }

        public override void Serialize(XmlElement node, Serializer serializer)
        {
            serializer.SerializeEnumParameter<ECoolant>(node, Value);
        }

        /// <summary>
        /// Value is assigned through the setter, which skips the change events when the read mode
        /// equals the current one.
        /// </summary>
        public override void Deserialize(XmlElement node, Deserializer serializer)
        {
            Value = serializer.DeserializeEnumParameter<ECoolant>(node);
        }
    }
}
