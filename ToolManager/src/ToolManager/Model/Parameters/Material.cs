/*
 * Represents the tool material as an enum parameter. Each member has an export keyword and a
 * localized name, and XML stores the enum member itself.
 */
using System.Xml;
using ToolManager.Events;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class Material : Parameter<EMaterial, Material>, IEnumParameter
    {
        /// <summary>
        /// Keyword names the parameter as a whole; ValueKeyword below gives the per-material code.
        /// </summary>
        public override string Keyword => "MAT";

        /// <summary>
        /// Unspecified and any unlisted value both give DRALERIA.
        /// </summary>
        public override string ValueKeyword
        {
            get
            {
                switch (Value)
                {
                    case EMaterial.Adamantium: return "MTA";
                    case EMaterial.Carbide: return "MTCA";
                    case EMaterial.Ceramics: return "MTCE";
                    case EMaterial.HSS: return "MTH";
                    case EMaterial.TiCoated: return "MTT";
                    case EMaterial.Unspecified: return "DRALERIA";
                    default: return "DRALERIA"; // should not happen
                }
            }
        }

        /// <summary>
        /// Display name of the material. Unlisted values show as Unspecified, which matches the DRALERIA
        /// fallback.
        /// </summary>
        public override string ValueName
        {
            get
            {
                switch (Value)
                {
                    case EMaterial.Adamantium: return Resources.Adamantium;
                    case EMaterial.Carbide: return Resources.Carbide;
                    case EMaterial.Ceramics: return Resources.Ceramics;
                    case EMaterial.HSS: return Resources.HHS;
                    case EMaterial.TiCoated: return Resources.TiCoated;
                    case EMaterial.Unspecified: return Resources.Unspecified;
                    default: return Resources.Unspecified; // should not happen
                }
            }
        }
        /// <summary>
        /// The parameterless constructor leaves Value at the enum's default, the member whose
        /// underlying value is zero.
        /// </summary>
        public Material() { }
        public Material(EMaterial value) { Value = value; }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.Material;
        public override EMeasurement Measurement => EMeasurement.None;
        /// <summary>
        /// Dispatches to the visitor's overload for Material, so each visitor decides what to do
        /// with this parameter type.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// Writes the enum member rather than the keyword, so the saved form does not pass through
        /// the keyword table, where Unspecified and the fallback share a code.
        /// </summary>
        public override void Serialize(XmlElement node, Serializer serializer)
        {
            serializer.SerializeEnumParameter<EMaterial>(node, Value);
        }

        /// <summary>
        /// The Value setter skips the change events when the loaded material equals the current
        /// one.
        /// </summary>
        public override void Deserialize(XmlElement node, Deserializer serializer)
        {
            Value = serializer.DeserializeEnumParameter<EMaterial>(node);
        }
    }
}
