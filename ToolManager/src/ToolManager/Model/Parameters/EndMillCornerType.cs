/*
 * Represents the end mill corner geometry as an enum parameter. Each of the four shapes gets an
 * export keyword and a localized name, and XML stores the enum member.
 */
using System.Xml;
using ToolManager.Events;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    /// <summary>
    /// <para>Geometry type of the cutter diameter corner. Only relevant for EndMills.</para>
    /// <para><see cref="EEndMillCornerType"/></para>
    /// </summary>
    public class EndMillCornerType : Parameter<EEndMillCornerType, EndMillCornerType>, IEnumParameter
    {
        public EndMillCornerType() { }
        public EndMillCornerType(EEndMillCornerType value) { Value = value; }

        public override string Keyword => "EMCT";

        /// <summary>
        /// Ball, Bull, Chamfer and Flat each get their own keyword; anything else exports as FEM,
        /// the same as Flat.
        /// </summary>
        public override string ValueKeyword
        {
            get
            {
                switch (Value)
                {
                    case EEndMillCornerType.Ball: return "BEM";
                    case EEndMillCornerType.Bull: return "BNEM";
                    case EEndMillCornerType.Chamfer: return "CEM";
                    case EEndMillCornerType.Flat: return "FEM";
                    default: return "FEM";
                }
            }
        }

        /// <summary>
        /// Display name with the same Flat fallback as ValueKeyword, so an unlisted value is both
        /// shown and exported as a flat end mill.
        /// </summary>
        public override string ValueName
        {
            get
            {
                switch (Value)
                {
                    case EEndMillCornerType.Ball: return Resources.Ball;
                    case EEndMillCornerType.Bull: return Resources.Bull;
                    case EEndMillCornerType.Chamfer: return Resources.Chamfer;
                    case EEndMillCornerType.Flat: return Resources.Flat;
                    default: return Resources.Flat;
                }
            }
        }


        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.EndMillCornerType;
        public override EMeasurement Measurement => EMeasurement.None;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// Reads the enum member back through the Value setter; an equal member raises no change
        /// events.
        /// </summary>
        public override void Deserialize(XmlElement node, Deserializer serializer)
        {
            Value = serializer.DeserializeEnumParameter<EEndMillCornerType>(node);
        }

        /// <summary>
        /// Saves the enum member, not the keyword, so the XML form does not depend on the keyword
        /// table above.
        /// </summary>
        public override void Serialize(XmlElement node, Serializer serializer)
        {
            serializer.SerializeEnumParameter<EEndMillCornerType>(node, Value);
        }
    }
}
