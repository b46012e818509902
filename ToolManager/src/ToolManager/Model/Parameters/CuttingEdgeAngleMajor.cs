/*
 * An angle parameter stored as a double and identified by the keyword PSIR. Its label comes from
 * Resources.CuttingEdgeAngleMajor.
 */
namespace ToolManager.Model.Parameters
{
    public class CuttingEdgeAngleMajor : ParameterDouble<CuttingEdgeAngleMajor>
    {
        public override string Keyword => "PSIR";

        public CuttingEdgeAngleMajor()
        {
        }

        public CuttingEdgeAngleMajor(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.CuttingEdgeAngleMajor;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Angle;

        /// <summary>
        /// Double dispatch: the visitor's overload for this exact class runs, and its TRet is
        /// returned unchanged.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
