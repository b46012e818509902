/*
 * A length parameter keyed EL that holds one double, kept as a separate type from
 * ExpectedCuttingEdgeLength, which is keyed EEL.
 */
namespace ToolManager.Model.Parameters
{
    public class TheoreticalCuttingEdgeLength : ParameterDouble<TheoreticalCuttingEdgeLength>
    {
        public override string Keyword => "EL";

        public TheoreticalCuttingEdgeLength()
        {
        }

        public TheoreticalCuttingEdgeLength(double value)
        {
            Value = value;
        }


        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.TheoreticalCuttingEdgeLength;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Dispatches to the visitor's TheoreticalCuttingEdgeLength overload, so visitors can treat
        /// it apart from the expected edge length.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
