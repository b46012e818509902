/*
 * A length parameter holding one double, identified by keyword HL and named from
 * Resources.HeadLength.
 */
namespace ToolManager.Model.Parameters
{
    public class HeadLength : ParameterDouble<HeadLength>
    {
        public override string Keyword => "HL";

        public HeadLength()
        {
        }

        public HeadLength(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.HeadLength;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Overload resolution on this picks the visitor's HeadLength method, and its result is
        /// returned.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
