/*
 * A thickness parameter keyed THI, holding one double tagged as a length and named from Resources.
 */
namespace ToolManager.Model.Parameters
{
    public class Thickness : ParameterDouble<Thickness>
    {
        public override string Keyword => "THI";

        public Thickness()
        {
        }

        public Thickness(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.Thickness;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Calls the visitor's Thickness overload and returns its result.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
