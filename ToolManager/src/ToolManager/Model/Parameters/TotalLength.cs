/*
 * A length parameter keyed TTL that stores one double and also implements IMetaParameter, like
 * FunctionalLength.
 */
namespace ToolManager.Model.Parameters
{
    public class TotalLength : ParameterDouble<TotalLength>, IMetaParameter
    {
        public override string Keyword => "TTL";

        public TotalLength()
        {
        }

        public TotalLength(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.TotalLength;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Overload resolution on this sends the call to the visitor method for TotalLength, whose
        /// result is returned.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
