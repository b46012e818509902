/*
 * Stores an assembly orientation angle as an integer parameter whose setter reduces multiples of
 * 90 before storing them.
 */
using ToolManager.Events;
using ToolManager.Extensions;
using ToolManager.Model.Enums;
using ToolManager.Serialization;

namespace ToolManager.Model.Parameters
{
    public class AssemblyOrientation : ParameterInt<AssemblyOrientation>
    {
        public override string Keyword => "AO";

        public AssemblyOrientation() { }
        public AssemblyOrientation(int value) { Value = value; }

        public override int Value
        {
            get => base.Value;
            set
            {
                // Angles that Mod(90) does not reduce to zero are stored as given, with no
                // wrapping, so 100 stays 100. Only multiples of 90 are reduced with Mod(360)
                // before storing.
                if (value.Mod(90) != 0)
                    base.Value = value;
                else
                {
                    var int360 = value.Mod(360);
                    var secDigit = int360.Mod(90);
                    base.Value = (secDigit == 0) ? int360 : int360 + 90 - secDigit;
                }
            }
        }

        public override string SerializeName => ParameterNameSerializer.Serialize(this);
        public override string Name => Resources.AssemblyOrientation;
        public override EMeasurement Measurement => EMeasurement.Angle;
        public override TRet Accept<TRet>(IParameterVisitor<TRet> visitor)
        {
            return visitor.Visit(this);
        }
    }
}
