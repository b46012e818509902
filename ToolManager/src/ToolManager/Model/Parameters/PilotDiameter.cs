/*
 * A diameter parameter keyed PD, stored as a double length and labelled from
 * Resources.PilotDiameter.
 */
namespace ToolManager.Model.Parameters
{
    public class PilotDiameter : ParameterDouble<PilotDiameter>
    {
        public override string Keyword => "PD";

        public PilotDiameter()
        {
        }

        public PilotDiameter(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.PilotDiameter;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Length;

        /// <summary>
        /// Overload resolution on this selects the visitor's PilotDiameter method, and its result
        /// is returned.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
