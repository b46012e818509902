/*
 * A tool parameter that holds one double, tagged as an angle and identified by the short code CAM.
 */
namespace ToolManager.Model.Parameters
{
    public class ClearanceAngleMajor : ParameterDouble<ClearanceAngleMajor>
    {
        public override string Keyword => "CAM";

        public ClearanceAngleMajor()
        {
        }

        public ClearanceAngleMajor(double value)
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.ClearanceAngleMajor;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.Angle;

        /// <summary>
        /// Because this is statically a ClearanceAngleMajor, visitor.Visit(this) picks that class's
        /// overload and returns the visitor's result.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
