/*
 * A tool parameter with one double length value, keyed FW, with FunctionalWidthSecondary (FWS) as
 * a separate parameter.
 */
namespace ToolManager.Model.Parameters
{
    public class FunctionalWidth : ParameterDouble<FunctionalWidth>
    {
        public override string Keyword => "FW";

        public FunctionalWidth()
        {
        }

        public FunctionalWidth(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.FunctionalWidth;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Calls the Visit overload chosen for FunctionalWidth at compile time and returns its
        /// result.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
