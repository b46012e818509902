/*
 * A tool parameter that holds a geometry Point rather than a number, so its measurement is None.
 * It is keyed CTP and carries the IMetaParameter marker.
 */
using ToolManager.Model.Geometry;

namespace ToolManager.Model.Parameters
{
    public class CutterPoint : ParameterPoint<CutterPoint>, IMetaParameter
    {
        public override string Keyword => "CTP";

        public CutterPoint()
        {
        }

        public CutterPoint(Point value)
        {
            Value = value;
        }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);

        public override string Name => Resources.CutterPoint;
        public override Enums.EMeasurement Measurement => Enums.EMeasurement.None;

        /// <summary>
        /// Dispatches to the visitor's CutterPoint overload and passes back whatever that overload
        /// returns.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
