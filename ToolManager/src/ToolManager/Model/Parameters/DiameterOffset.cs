/*
 * Holds a diameter offset as a double parameter whose Measurement is Count, with value handling
 * and XML from ParameterDouble. It shares the keyword DO with CuttingDepthRadialMaximum, so
 * Keyword alone does not tell the two apart.
 */
using ToolManager.Events;
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class DiameterOffset : ParameterDouble<DiameterOffset>
    {
        public override string Keyword => "DO";

        public DiameterOffset() { }
        public DiameterOffset(double value) { Value = value; }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.DiameterOffset;
        public override EMeasurement Measurement => EMeasurement.Count;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
