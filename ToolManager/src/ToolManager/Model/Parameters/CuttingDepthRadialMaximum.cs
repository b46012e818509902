/*
 * Holds the maximum radial cutting depth as a double parameter measured as a length. Storage,
 * equality, cloning and XML handling come from ParameterDouble, and this class adds only its
 * keyword, names and visitor entry point.
 */
using ToolManager.Events;
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class CuttingDepthRadialMaximum : ParameterDouble<CuttingDepthRadialMaximum>
    {
        public override string Keyword => "DO";

        public CuttingDepthRadialMaximum() { }
        public CuttingDepthRadialMaximum(double value) { Value = value; }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.CuttingDepthRadialMaximum;

        public override EMeasurement Measurement => EMeasurement.Length;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
