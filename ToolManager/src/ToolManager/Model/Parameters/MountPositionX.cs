/*
 * Defines the double parameter with keyword MPX, measured as a length, for the X coordinate of a
 * mount's position.
 */
using System;

using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    /// <summary>
    /// X coordinate of the point where a mount's model sits on the machine.
    /// </summary>
    public class MountPositionX : ParameterDouble<MountPositionX>
    {
        public override string Keyword => "MPX";

        public MountPositionX() : base() { }

        /// <summary>
        /// The base constructor runs first, then Value is set to the given coordinate.
        /// </summary>
        public MountPositionX(double value) : base()
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override String Name => Resources.MountPositionX;
        public override EMeasurement Measurement => EMeasurement.Length;

        /// <summary>
        /// Dispatches to the visitor's MountPositionX overload.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) { return visitor.Visit(this); }
    }
}
