using System;

using ToolManager.Containers;
using ToolManager.Extensions;
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    /// <summary>
    /// View angle parameter stored as an int; the Value setter below reduces it to a quarter turn
    /// within a single turn.
    /// </summary>
    public class MachineViewAngle : ParameterInt<MachineViewAngle>
    {
        public override string Keyword => "MVA";

        public MachineViewAngle() : base() { }

        public MachineViewAngle(int value) : base()
        {
            Value = value;
        }

        /// <summary>
        /// Routing constructor assignments through this override means the constructor also applies
        /// the normalization.
        /// </summary>
        public override int Value
        {
            get
            {
                return base.Value;
            }
            set
            {
                // The value is reduced by Mod(360) and rounded up to a quarter turn, for example
                // 450 is stored as 90 and 45 as 90.
                int cutValue = value.Mod(360);
                int remainder = cutValue.Mod(90);
                base.Value = (remainder == 0 ? cutValue : cutValue + 90 - remainder);
            }
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override String Name => Resources.AssemblyOrientation;
        public override EMeasurement Measurement => EMeasurement.Angle;

        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor) { return visitor.Visit(this); }
    }
}
