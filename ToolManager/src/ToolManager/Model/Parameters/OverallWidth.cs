/*
 * A double-valued width parameter keyed OAW, tagged as a length and named from Resources.
 */
namespace ToolManager.Model.Parameters
{
    public class OverallWidth : ParameterDouble<OverallWidth>
    {
        public override string Keyword => "OAW";

        public OverallWidth()
        {
        }

        public OverallWidth(double value)
        {
            Value = value;
        }


        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.OverallWidth;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Returns whatever the visitor's OverallWidth overload produces for this instance.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
