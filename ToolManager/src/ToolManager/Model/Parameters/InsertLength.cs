/*
 * A length parameter with keyword INSL that stores one double and takes its name from
 * Resources.InsertLength.
 */
namespace ToolManager.Model.Parameters
{
    public class InsertLength : ParameterDouble<InsertLength>
    {
        public override string Keyword => "INSL";

        public InsertLength()
        {
        }

        public InsertLength(double value)
        {
            Value = value;
        }


        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.InsertLength;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// The visitor method for InsertLength is picked at compile time from the static type of
        /// this.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
