/*
 * A double-valued length parameter keyed EEL, separate from TheoreticalCuttingEdgeLength, which is
 * keyed EL.
 */
namespace ToolManager.Model.Parameters
{
    public class ExpectedCuttingEdgeLength : ParameterDouble<ExpectedCuttingEdgeLength>
    {
        public override string Keyword => "EEL";

        public ExpectedCuttingEdgeLength()
        {
        }

        public ExpectedCuttingEdgeLength(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.ExpectedCuttingEdgeLength;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Overload resolution on this sends the call to the visitor method for
        /// ExpectedCuttingEdgeLength, and that method's result is returned.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
