/*
 * A tool parameter for one double, tagged as a length, with the keyword CDX and its display name
 * taken from Resources.
 */
namespace ToolManager.Model.Parameters
{
    public class CuttingDepthMaximum : ParameterDouble<CuttingDepthMaximum>
    {
        public override string Keyword => "CDX";

        public CuttingDepthMaximum()
        { }
        /// <summary>
        /// Sets the value at construction, instead of assigning Value after calling the
        /// parameterless constructor.
        /// </summary>
        public CuttingDepthMaximum(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.CuttingDepthMaximum;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
