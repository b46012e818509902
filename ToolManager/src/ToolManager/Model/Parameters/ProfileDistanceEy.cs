/*
 * Holds the profile's Y offset as a double parameter measured as a length. Storage, equality,
 * cloning and XML come from ParameterDouble, and ProfileDistanceEx holds the matching X offset
 * under keyword PDEX.
 */
using ToolManager.Events;
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    /// <summary>
    /// <para>Y Offset from the origin of the profile to the rotational axis.</para>
    /// <para>Unit: mm</para>
    /// </summary>
    public class ProfileDistanceEy : ParameterDouble<ProfileDistanceEy>
    {
        public override string Keyword => "PDEY";

        public ProfileDistanceEy() { }
        public ProfileDistanceEy(double value) { Value = value; }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.ProfileDistanceEy;

        public override EMeasurement Measurement => EMeasurement.Length;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
