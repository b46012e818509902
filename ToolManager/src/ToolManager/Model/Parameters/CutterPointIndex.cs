/*
 * Represents the cutter point index as an enum parameter. Each member has an export keyword and a
 * display name, and XML stores the enum member itself.
 */
using System.Xml;
using ToolManager.Events;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    /// <summary>
    /// <para>
    /// Index of the insert's/drill's point that is the 'cutting point'.
    /// Determines the origin of the cutting profile for cutting operations like G1, G2 and G12.
    /// </para>
    /// <para><see cref="ECutterPointIndex"/></para>
    /// </summary>
    public class CutterPointIndex : Parameter<ECutterPointIndex, CutterPointIndex>, IEnumParameter
    {
        /// <summary>
        /// Keyword names the parameter as a whole; the per-value codes come from ValueKeyword.
        /// </summary>
        public override string Keyword => "CPI";
        /// <summary>
        /// Maps members to keywords T0 to T8 for export, and the mapping is not one-to-one.
        /// TurningDown and MillingDown both give T8, and TurningCenter and MillingCenter both give
        /// T0, so the keyword alone cannot restore the member. The codes are not in member order:
        /// Left is T7, Up is T6 and Right is T5. Unlisted values give CPI0.
        /// </summary>
        public override string ValueKeyword
        {
            get
            {
                switch (Value)
                {
                    case ECutterPointIndex.TurningUpperRight: return "T1";
                    case ECutterPointIndex.TurningUpperLeft: return "T2";
                    case ECutterPointIndex.TurningLowerLeft: return "T3";
                    case ECutterPointIndex.TurningLowerRight: return "T4";
                    case ECutterPointIndex.TurningLeft: return "T7";
                    case ECutterPointIndex.TurningUp: return "T6";
                    case ECutterPointIndex.TurningRight: return "T5";
                    case ECutterPointIndex.TurningDown:
                    case ECutterPointIndex.MillingDown: return "T8";
                    case ECutterPointIndex.TurningCenter:
                    case ECutterPointIndex.MillingCenter: return "T0";
                    default: return "CPI0"; // should not happen
                }
            }
        }

        /// <summary>
        /// Display names keep every member apart, including the milling and turning members that
        /// share a keyword. An unlisted value shows as MillingCenter.
        /// </summary>
        public override string ValueName
        {
            get
            {
                switch (Value)
                {
                    case ECutterPointIndex.MillingCenter: return Resources.MillingCenter;
                    case ECutterPointIndex.TurningUpperRight: return Resources.UpperRight;
                    case ECutterPointIndex.TurningUpperLeft: return Resources.UpperLeft;
                    case ECutterPointIndex.TurningLowerLeft: return Resources.LowerLeft;
                    case ECutterPointIndex.TurningLowerRight: return Resources.LowerRight;
                    case ECutterPointIndex.TurningLeft: return Resources.Left;
                    case ECutterPointIndex.TurningUp: return Resources.Up;
                    case ECutterPointIndex.TurningRight: return Resources.Right;
                    case ECutterPointIndex.TurningDown: return Resources.Down;
                    case ECutterPointIndex.TurningCenter: return Resources.Center;
                    case ECutterPointIndex.MillingDown: return Resources.MillingDown;
                    default: return Resources.MillingCenter;
                }
            }
        }
        public CutterPointIndex() { }
        public CutterPointIndex(ECutterPointIndex value) { Value = value; }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.CutterPointIndex;
        public override EMeasurement Measurement => EMeasurement.None;

        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor)
        {
            return visitor.Visit(this);
        }

        /// <summary>
        /// Saves the enum member rather than ValueKeyword, which lets the members that share T0 or
        /// T8 survive a save and reload.
        /// </summary>
        public override void Serialize(XmlElement node, Serializer serializer)
        {
            serializer.SerializeEnumParameter<ECutterPointIndex>(node, Value);
        }

        /// <summary>
        /// Assigning through Value raises ParameterChanged and BaseParameterChanged only when the
        /// loaded member differs from the current one.
        /// </summary>
        public override void Deserialize(XmlElement node, Deserializer serializer)
        {
            Value = serializer.DeserializeEnumParameter<ECutterPointIndex>(node);
        }
    }
}
