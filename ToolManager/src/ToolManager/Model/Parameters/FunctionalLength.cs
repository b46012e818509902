/*
 * A length parameter keyed FUL that holds one double and, unlike most length parameters here, also
 * implements IMetaParameter.
 */
namespace ToolManager.Model.Parameters
{
    public class FunctionalLength : ParameterDouble<FunctionalLength>, IMetaParameter
    {
        public override string Keyword => "FUL";

        public FunctionalLength()
        {
        }

        public FunctionalLength(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.FunctionalLength;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Hands this object to the visitor's FunctionalLength overload and returns what it
        /// produces.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
