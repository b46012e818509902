/*
 * A length parameter holding one double under the keyword PL, with its display name from
 * Resources.
 */
namespace ToolManager.Model.Parameters
{
    public class PilotLength : ParameterDouble<PilotLength>
    {
        public override string Keyword => "PL";

        public PilotLength()
        {
        }

        public PilotLength(double value)
        {
            Value = value;
        }


        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.PilotLength;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Dispatches to the visitor's PilotLength overload and returns its result.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
