/*
 * Represents the thread profile standard as an enum parameter. Each member has an export keyword
 * and a localized name, and XML stores the enum member.
 */
using System.Xml;
using ToolManager.Events;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    /// <summary>
    /// <para>Profile type of the thread.</para>
    /// <para><see cref="EThreadStandard"/></para>
    /// </summary>
    public class ThreadStandard : Parameter<EThreadStandard, ThreadStandard>, IEnumParameter
    {
        public ThreadStandard() { }
        public ThreadStandard(EThreadStandard value) { Value = value; }
        public override string Keyword => "TS";

        /// <summary>
        /// Three standards have their own keywords; every other value, including any member not
        /// listed, exports as TMT.
        /// </summary>
        public override string ValueKeyword
        {
            get
            {
                switch (Value)
                {
                    case EThreadStandard.ISOUnifiedFlat: return "TIF";
                    case EThreadStandard.ISOUnifiedRound: return "TIR";
                    case EThreadStandard.WhitWorth: return "TWW";
                    default: return "TMT";
                }
            }
        }

        /// <summary>
        /// The display fallback is the ISO unified flat name, so an unlisted value shows that name
        /// while ValueKeyword gives TMT rather than TIF.
        /// </summary>
        public override string ValueName
        {
            get
            {
                switch (Value)
                {
                    case EThreadStandard.ISOUnifiedFlat: return Resources.ISOUnifiedFlat;
                    case EThreadStandard.ISOUnifiedRound: return Resources.ISOUnifiedRound;
                    case EThreadStandard.WhitWorth: return Resources.WhitWorth;
                    default: return Resources.ISOUnifiedFlat;
                }
            }
        }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.ThreadStandard;
        public override EMeasurement Measurement => EMeasurement.None;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// Reading assigns through the Value setter, which raises the change events only if the
        /// loaded standard differs.
        /// </summary>
        public override void Deserialize(XmlElement node, Deserializer serializer)
        {
            Value = serializer.DeserializeEnumParameter<EThreadStandard>(node);
        }

        /// <summary>
        /// Saves the enum member, so the keyword table does not affect what is written.
        /// </summary>
        public override void Serialize(XmlElement node, Serializer serializer)
        {
            serializer.SerializeEnumParameter<EThreadStandard>(node, Value);
        }
    }
}
