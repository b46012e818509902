/*
 * Defines a double parameter keyed "CPX" and measured as a length, adding its keyword, display
 * name, serialize name and visitor dispatch on top of ParameterDouble.
 */
using System;

using ToolManager.Containers;
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class CutterPointShiftX : ParameterDouble<CutterPointShiftX>
    {
        public override string Keyword => "CPX";

        public CutterPointShiftX() : base() { }

        /// <summary>
        /// Sets the value through the Value property after the base constructor has run.
        /// </summary>
        public CutterPointShiftX(double value) : base()
        {
            Value = value;
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override String Name => Resources.CutterPointShiftX;
        public override EMeasurement Measurement => EMeasurement.Length;

        /// <summary>
        /// Double dispatch: runs the visitor's overload for this exact type.
        /// </summary>
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) { return visitor.Visit(this); }
    }
}
