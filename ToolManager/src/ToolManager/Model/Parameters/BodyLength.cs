/*
 * Declares a length-measured double parameter keyed "BL". The ParameterDouble base holds the
 * value, and this class supplies the keyword, names and visitor hook.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class BodyLength : ParameterDouble<BodyLength>
    {
        public override string Keyword => "BL";
        public BodyLength() { }
        /// <summary>
        /// Sets Value after base construction; the parameterless form leaves Value at whatever the
        /// base sets.
        /// </summary>
        public BodyLength(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.BodyLength;
        public override EMeasurement Measurement => EMeasurement.Length;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
