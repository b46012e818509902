/*
 * An angle-valued parameter keyed HAT that stores a double and takes its display name from
 * Resources.
 */
namespace ToolManager.Model.Parameters
{
    public class HeadTopAngle : ParameterDouble<HeadTopAngle>
    {
        public override string Keyword => "HAT";

        public HeadTopAngle()
        {
        }

        public HeadTopAngle(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.HeadTopAngle;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Angle;

        /// <summary>
        /// Sends the call to the visitor's HeadTopAngle overload, so that visitor sees the value as
        /// an angle parameter.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
