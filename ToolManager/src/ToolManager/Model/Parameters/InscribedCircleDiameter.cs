/*
 * A length parameter keyed ICD that holds a single double diameter value and reads its label from
 * Resources.
 */
namespace ToolManager.Model.Parameters
{
    public class InscribedCircleDiameter : ParameterDouble<InscribedCircleDiameter>
    {
        public override string Keyword => "ICD";

        public InscribedCircleDiameter()
        {
        }

        public InscribedCircleDiameter(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.InscribedCircleDiameter;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Because this has static type InscribedCircleDiameter, the matching Visit overload is
        /// chosen and its result returned.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
