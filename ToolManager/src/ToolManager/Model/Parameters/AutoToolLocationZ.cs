/*
 * Defines a double parameter keyed "ATLZ" and measured as a length, adding its keyword, display
 * name, serialize name and visitor dispatch on top of ParameterDouble.
 */
using System;

using ToolManager.Containers;
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class AutoToolLocationZ : ParameterDouble<AutoToolLocationZ>
    {
        public override string Keyword => "ATLZ";

        public AutoToolLocationZ() : base() { }

        public AutoToolLocationZ(double value) : base()
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        /// <summary>
        /// Shows the same resource text as ToolLocationZ, so only the keyword and type tell the two
        /// apart.
        /// </summary>
        public override String Name => Resources.ToolLocationZ;
        public override EMeasurement Measurement => EMeasurement.Length;

        /// <summary>
        /// Double dispatch: runs the visitor's overload for this exact type.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) { return visitor.Visit(this); }
    }
}
