/*
 * A diameter parameter for the shank, keyed DMM, holding one double tagged as a length.
 */
namespace ToolManager.Model.Parameters
{
    public class ShankDiameter : ParameterDouble<ShankDiameter>
    {
        public override string Keyword => "DMM";

        public ShankDiameter()
        {
        }

        public ShankDiameter(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.ShankDiameter;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Calls the Visit overload for ShankDiameter, chosen from the static type of this, and
        /// returns its result.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
