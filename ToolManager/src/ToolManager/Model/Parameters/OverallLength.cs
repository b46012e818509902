/*
 * A length parameter keyed OAL that stores a single double and reads its label from
 * Resources.OverallLength.
 */
namespace ToolManager.Model.Parameters
{
    public class OverallLength : ParameterDouble<OverallLength>
    {
        public override string Keyword => "OAL";

        public OverallLength()
        {
        }

        public OverallLength(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.OverallLength;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Dispatches by static type to the visitor's OverallLength overload and returns its
        /// result.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
