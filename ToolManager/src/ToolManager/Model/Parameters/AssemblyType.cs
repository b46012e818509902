/*
 * Wraps the assembly type enum as a parameter. Each member maps to a fixed keyword string and a
 * localized display name, and XML holds the enum itself through the shared enum serializer rather
 * than either string.
 */
using System.Xml;
using ToolManager.Events;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class AssemblyType : Parameter<EAssemblyType, AssemblyType>, IMetaParameter, IEnumParameter
    {
        public override string Keyword => "ATYPE";
        /// <summary>
        /// Keyword form of the current value, separate from Keyword, which names the parameter
        /// itself. None has its own keyword, and any value not listed falls back to the milling
        /// keyword.
        /// </summary>
        public override string ValueKeyword
        {
            get
            {
                switch (Value)
                {
                    case EAssemblyType.Milling: return "ISO_MILLING";
                    case EAssemblyType.Turning: return "ISO_TURNING";
                    case EAssemblyType.Boring: return "ISO_BORING";
                    case EAssemblyType.Threading: return "ISO_THREADING";
                    case EAssemblyType.Parting: return "ISO_PARTING";
                    case EAssemblyType.Grooving: return "ISO_GROOVING";
                    case EAssemblyType.LatheDrilling: return "ISO_LATHE_DRILLING";
                    case EAssemblyType.None: return "NONE";
                    default: return "ISO_MILLING";
                }
            }
        }

        /// <summary>
        /// Localized name shown for the value. Its fallback matches ValueKeyword's, so an unlisted
        /// value both displays and exports as milling.
        /// </summary>
        public override string ValueName
        {
            get
            {
                switch (Value)
                {
                    case EAssemblyType.Milling: return Resources.Milling;
                    case EAssemblyType.Turning: return Resources.Turning;
                    case EAssemblyType.Boring: return Resources.Boring;
                    case EAssemblyType.Threading: return Resources.Threading;
                    case EAssemblyType.Parting: return Resources.Parting;
                    case EAssemblyType.Grooving: return Resources.Grooving;
                    case EAssemblyType.LatheDrilling: return Resources.LatheDrilling;
                    case EAssemblyType.None: return Resources.None;
                    default: return Resources.Milling;
                }
            }
        }
        public AssemblyType() { }
        public AssemblyType(EAssemblyType value) { Value = value; }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.AssemblyType;
        public override EMeasurement Measurement => EMeasurement.None;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// Writes the enum member, not ValueKeyword, so the saved form does not pass through the
        /// keyword or display tables above.
        /// </summary>
        public override void Serialize(XmlElement node, Serializer serializer)
        {
            serializer.SerializeEnumParameter<EAssemblyType>(node, Value);
        }

        /// <summary>
        /// Assigns through the Value setter, so a read value that differs from the current one
        /// raises ParameterChanged and then BaseParameterChanged.
        /// </summary>
        public override void Deserialize(XmlElement node, Deserializer serializer)
        {
            Value = serializer.DeserializeEnumParameter<EAssemblyType>(node);
        }
    }
}
