/*
 * Describes a length parameter holding one double, the Z coordinate of a mount's position, keyed
 * "MPZ"; its display name comes from resources and its serialized name from
 * ParameterNameSerializer.
 */
using System;

using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    /// <summary>
    /// Z coordinate of the point where a mount's model sits on the machine.
    /// </summary>
    public class MountPositionZ : ParameterDouble<MountPositionZ>
    {
        public override string Keyword => "MPZ";

        public MountPositionZ() : base() { }

        /// <summary>
        /// Value is assigned after the base constructor has run, so it wins over anything the base
        /// sets.
        /// </summary>
        public MountPositionZ(double value) : base()
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override String Name => Resources.MountPositionZ;
        public override EMeasurement Measurement => EMeasurement.Length;

        /// <summary>
        /// Because this is typed as MountPositionZ here, the visitor's MountPositionZ overload is
        /// chosen.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) { return visitor.Visit(this); }
    }
}
