/*
 * A double-valued length parameter keyed CDXI. Apart from its keyword, resource name and own type,
 * it is built the same way as CuttingDepthMaximum.
 */
namespace ToolManager.Model.Parameters
{
    public class CuttingDepthMaximumInsert : ParameterDouble<CuttingDepthMaximumInsert>
    {
        public override string Keyword => "CDXI";

        public CuttingDepthMaximumInsert()
        {
        }

        public CuttingDepthMaximumInsert(double value)
        {
            Value = value;
        }


        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.CuttingDepthMaximumInsert;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// visitor.Visit(this) is bound at compile time, so IParameterVisitor must offer an
        /// overload that accepts CuttingDepthMaximumInsert.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
