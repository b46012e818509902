/*
 * Holds the profile's X offset as a double parameter measured as a length. Storage, equality,
 * cloning and XML come from ParameterDouble, and ProfileDistanceEy holds the matching Y offset
 * under keyword PDEY.
 */
using ToolManager.Events;
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    /// <summary>
    /// <para>X Offset from the origin of the profile to the rotational axis.</para>
    /// <para>Unit: mm</para>
    /// </summary>
    public class ProfileDistanceEx : ParameterDouble<ProfileDistanceEx>
    {
        public override string Keyword => "PDEX";

        public ProfileDistanceEx() { }
        public ProfileDistanceEx(double value) { Value = value; }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.ProfileDistanceEx;

        public override EMeasurement Measurement => EMeasurement.Length;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
