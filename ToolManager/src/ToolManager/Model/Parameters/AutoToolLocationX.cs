/*
 * Defines a double parameter keyed "ATLX" and measured as a length, adding its keyword, display
 * name, serialize name and visitor dispatch on top of ParameterDouble.
 */
using System;

using ToolManager.Containers;
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class AutoToolLocationX : ParameterDouble<AutoToolLocationX>
    {
        public override string Keyword => "ATLX";

        public AutoToolLocationX() : base() { }

        public AutoToolLocationX(double value) : base()
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        /// <summary>
        /// Shows the same resource text as ToolLocationX, so only the keyword and type tell the two
        /// apart.
        /// </summary>
        public override String Name => Resources.ToolLocationX;
        public override EMeasurement Measurement => EMeasurement.Length;

        /// <summary>
        /// Double dispatch: runs the visitor's overload for this exact type.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) { return visitor.Visit(this); }
    }
}
