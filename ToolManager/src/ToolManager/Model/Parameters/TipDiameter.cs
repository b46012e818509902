/*
 * Declares a length-measured double parameter keyed "TD"; the ParameterDouble base holds the
 * value.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class TipDiameter : ParameterDouble<TipDiameter>
    {
        public override string Keyword => "TD";
        public TipDiameter() { }
        public TipDiameter(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.TipDiameter;
        /// <summary>
        /// Tagged Length, the same kind as the other diameters.
        /// </summary>
        public override EMeasurement Measurement => EMeasurement.Length;
        /// <summary>
        /// Visit(this) picks the TipDiameter overload.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
