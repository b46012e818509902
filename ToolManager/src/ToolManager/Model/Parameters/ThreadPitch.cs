/*
 * Declares a double parameter keyed "TP" whose measurement kind is ThreadPitch, neither Length nor
 * Angle, with storage from ParameterDouble.
 */
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class ThreadPitch : ParameterDouble<ThreadPitch>
    {
        public override string Keyword => "TP";
        public ThreadPitch() { }
        public ThreadPitch(double value) { Value = value; }
        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.ThreadPitch;
        /// <summary>
        /// The only parameter here tagged ThreadPitch.
        /// </summary>
        public override EMeasurement Measurement => EMeasurement.ThreadPitch;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) => visitor.Visit(this);
    }
}
