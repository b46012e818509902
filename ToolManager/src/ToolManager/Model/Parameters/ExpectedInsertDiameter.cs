/*
 * A tool parameter holding one double measured as a length, identified by EID and labelled from
 * Resources.ExpectedInsertDiameter.
 */
namespace ToolManager.Model.Parameters
{
    public class ExpectedInsertDiameter : ParameterDouble<ExpectedInsertDiameter>
    {
        public override string Keyword => "EID";

        public ExpectedInsertDiameter()
        {
        }

        /// <summary>
        /// Lets callers create the parameter with its value already in place.
        /// </summary>
        public ExpectedInsertDiameter(double value)
        {
            Value = value;
        }


        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.ExpectedInsertDiameter;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
