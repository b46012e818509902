/*
 * A double-valued tool parameter keyed FHD, tagged as a length and named through
 * Resources.FixingHoleDiameter.
 */
namespace ToolManager.Model.Parameters
{
    public class FixingHoleDiameter : ParameterDouble<FixingHoleDiameter>
    {
        public override string Keyword => "FHD";

        public FixingHoleDiameter()
        {
        }

        public FixingHoleDiameter(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.FixingHoleDiameter;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// The static type of this decides which Visit overload is called; the visitor's result is
        /// returned as is.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
