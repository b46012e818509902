/*
 * Defines the double parameter with keyword MPY, measured as a length, for the Y coordinate of a
 * mount's position.
 */
using System;

using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    /// <summary>
    /// Y coordinate of the point where a mount's model sits on the machine.
    /// </summary>
    public class MountPositionY : ParameterDouble<MountPositionY>
    {
        public override string Keyword => "MPY";

        public MountPositionY() : base() { }

        /// <summary>
        /// The base constructor runs first, then Value is set to the given coordinate.
        /// </summary>
        public MountPositionY(double value) : base()
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override String Name => Resources.MountPositionY;
        public override EMeasurement Measurement => EMeasurement.Length;

        /// <summary>
        /// Dispatches to the visitor's MountPositionY overload.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) { return visitor.Visit(this); }
    }
}
