/*
 * A double-valued length parameter identified by the keyword LIG, labelled through
 * Resources.InsertGaugeLength.
 */
namespace ToolManager.Model.Parameters
{
    public class InsertGaugeLength : ParameterDouble<InsertGaugeLength>
    {
        public override string Keyword => "LIG";

        public InsertGaugeLength()
        {
        }

        public InsertGaugeLength(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.InsertGaugeLength;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Dispatches to the visitor's InsertGaugeLength overload and returns its result.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
