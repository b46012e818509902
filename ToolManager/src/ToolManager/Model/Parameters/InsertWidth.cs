/*
 * A width parameter keyed IW that holds one double, tagged as a length and labelled from
 * Resources.InsertWidth.
 */
namespace ToolManager.Model.Parameters
{
    public class InsertWidth : ParameterDouble<InsertWidth>
    {
        public override string Keyword => "IW";

        public InsertWidth()
        {
        }

        public InsertWidth(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.InsertWidth;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Calls the visitor's InsertWidth overload and returns its result.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
