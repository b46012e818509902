/*
 * A second width parameter, keyed FWS, that stores one double as a length and is labelled from
 * Resources.FunctionalWidthSecondary.
 */
namespace ToolManager.Model.Parameters
{
    public class FunctionalWidthSecondary : ParameterDouble<FunctionalWidthSecondary>
    {
        public override string Keyword => "FWS";

        public FunctionalWidthSecondary()
        {
        }

        public FunctionalWidthSecondary(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.FunctionalWidthSecondary;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Dispatches to the visitor's overload for FunctionalWidthSecondary, keeping it apart from
        /// FunctionalWidth when a visitor processes parameters.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
