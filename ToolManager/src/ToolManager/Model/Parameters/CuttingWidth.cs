/*
 * A length parameter holding a single double under the keyword CW, with its label read from
 * Resources.
 */
namespace ToolManager.Model.Parameters
{
    public class CuttingWidth : ParameterDouble<CuttingWidth>
    {
        public override string Keyword => "CW";

        public CuttingWidth()
        {
        }

        public CuttingWidth(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.CuttingWidth;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Selects the visitor's CuttingWidth overload through the static type of this and returns
        /// its result.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
