/*
 * A length parameter keyed EIW that stores a single double, with its display name supplied by
 * Resources.
 */
namespace ToolManager.Model.Parameters
{
    public class ExpectedInsertWidth : ParameterDouble<ExpectedInsertWidth>
    {
        public override string Keyword => "EIW";

        public ExpectedInsertWidth()
        {
        }

        public ExpectedInsertWidth(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.ExpectedInsertWidth;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Runs the visitor's ExpectedInsertWidth overload and returns its result, so each visitor
        /// handles this type on its own.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
