/*
 * A width parameter keyed UHW that stores a single double length and takes its label from
 * Resources.UpperHeadWidth.
 */
namespace ToolManager.Model.Parameters
{
    public class UpperHeadWidth : ParameterDouble<UpperHeadWidth>
    {
        public override string Keyword => "UHW";

        public UpperHeadWidth()
        {
        }

        public UpperHeadWidth(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.UpperHeadWidth;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Dispatches to the visitor overload for UpperHeadWidth and returns its result.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
