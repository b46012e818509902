/*
 * Describes an external square threading insert: the constructor seeds default parameters such as
 * a 5 fixing hole, one tooth and a 1.75 pitch, and the overrides give its name, keyword and shape
 * code. Copying builds a fresh instance with those defaults and has it absorb the source.
 */
using System;
using ToolManager.Extensions;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Parameters;
using ToolManager.Model.Geometry;
using static ToolManager.Model.Enums.ParameterEnums.EUnitSystem;
using ToolManager.Model.Shapes;

namespace ToolManager.Model.LibraryItems.Cutters.ThreadingInserts
{
    public class ExternalSquareThreadingInsert : SquareThreadingInsert
    {
        public ExternalSquareThreadingInsert()
        {
            Parameters.Create<FixingHoleDiameter>(5);
            Parameters.Create<NumberOfThreadTeeth>(1);
            Parameters.Create<TheoreticalCuttingEdgeLength>(20);
            Parameters.Create<ThreadStandard>(EThreadStandard.ISOUnifiedRound);
            Parameters.Create<ProfileDistanceEx>(3.2);
            Parameters.Create<InsertWidth>(12.7);
            Parameters.Create<ThreadPitch>(1.75);
        }

        public override string Name => Resources.ExternalSquareThreadingInsert;
        public override string Keyword => "E SQUARE TINSERT";

        public override string ShapeCode => "S_E";
        public override void AbsorbAsBase(LibraryItem other)
        {
            // A null argument also fails this check, so null throws ArgumentException instead of
            // reaching Absorb.
            if (!(other is ExternalSquareThreadingInsert))
            {
                throw new ArgumentException("Argument must be ExternalSquareThreadingInsert");
            }

            Absorb(other as ExternalSquareThreadingInsert);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        /// <summary>
        /// The clone starts from the constructor defaults and then takes this insert's state
        /// through Absorb.
        /// </summary>
        public ExternalSquareThreadingInsert Clone()
        {
            var clone = new ExternalSquareThreadingInsert();
            clone.Absorb(this);
            return clone;
        }
    }
}
