/*
 * Declares a length-measured double parameter keyed "PR", adding a keyword, resource name and
 * visitor dispatch to ParameterDouble.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class ProfileRadius : ParameterDouble<ProfileRadius>
    {
        public override string Keyword => "PR";
        public ProfileRadius() { }
        public ProfileRadius(double value) { Value = value; }
        /// <summary>
        /// The serialized name is derived by ParameterNameSerializer from this instance.
        /// </summary>
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.ProfileRadius;
        public override EMeasurement Measurement => EMeasurement.Length;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
