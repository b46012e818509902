/*
 * A width parameter keyed SW that stores a single double as a length and takes its label from
 * Resources.
 */
namespace ToolManager.Model.Parameters
{
    public class ShankWidth : ParameterDouble<ShankWidth>
    {
        public override string Keyword => "SW";

        public ShankWidth()
        {
        }

        public ShankWidth(double value)
        {
            Value = value;
        }


        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.ShankWidth;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Returns the result of the visitor method picked at compile time for ShankWidth.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
