/*
 * A length parameter keyed LU that holds one double and is named through Resources.UsableLength.
 */
namespace ToolManager.Model.Parameters
{
    public class UsableLength : ParameterDouble<UsableLength>
    {
        public override string Keyword => "LU";

        public UsableLength()
        {
        }

        public UsableLength(double value)
        {
            Value = value;
        }


        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.UsableLength;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// The static type of this selects the visitor's UsableLength overload, and its result is
        /// returned.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
