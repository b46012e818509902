/*
 * A double-valued length parameter identified by the keyword LS and named through
 * Resources.ShankLength.
 */
namespace ToolManager.Model.Parameters
{
    public class ShankLength : ParameterDouble<ShankLength>
    {
        public override string Keyword => "LS";

        public ShankLength()
        {
        }

        public ShankLength(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.ShankLength;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Hands this object to the visitor's ShankLength overload and returns its result.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
