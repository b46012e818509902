/*
 * A width parameter stored as a double length under keyword HW, named from Resources.HeadWidth.
 */
namespace ToolManager.Model.Parameters
{
    public class HeadWidth : ParameterDouble<HeadWidth>
    {
        public override string Keyword => "HW";

        public HeadWidth()
        {
        }

        public HeadWidth(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.HeadWidth;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Returns the result of the visitor overload selected for HeadWidth.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
