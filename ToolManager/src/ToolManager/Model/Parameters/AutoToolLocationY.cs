/*
 * Defines a double parameter keyed "ATLY" and measured as a length, adding its keyword, display
 * name, serialize name and visitor dispatch on top of ParameterDouble.
 */
using System;

using ToolManager.Containers;
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class AutoToolLocationY : ParameterDouble<AutoToolLocationY>
    {
        public override string Keyword => "ATLY";

        public AutoToolLocationY() : base() { }

        public AutoToolLocationY(double value) : base()
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        /// <summary>
        /// Shows the same resource text as ToolLocationY, so only the keyword and type tell the two
        /// apart.
        /// </summary>
        public override String Name => Resources.ToolLocationY;
        public override EMeasurement Measurement => EMeasurement.Length;

        /// <summary>
        /// Double dispatch: runs the visitor's overload for this exact type.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) { return visitor.Visit(this); }
    }
}
