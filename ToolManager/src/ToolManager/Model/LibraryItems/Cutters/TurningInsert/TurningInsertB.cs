/*
 * Describes a B-shaped turning insert with width, length and fixing-hole parameters, whose
 * defaults are 8, 20 and 4. Its geometry is flat: it has no radius compensation, and both the
 * child connection transform and the tip offset sit at the origin with no rotation. Placement
 * therefore depends only on the holder's connection. Copying goes through Clone, which builds a
 * fresh instance with default parameters and then lets Cutter.Absorb replace them with a clone of
 * the source's parameter set and its Library.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using ToolManager.Extensions;
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation.Insert;
using ToolManager.Model.Enums.ParameterEnums;

namespace ToolManager.Model.LibraryItems.Cutters.TurningInsert
{
    public class TurningInsertB : TurningInsert, ICloneable<TurningInsertB>
    {
        public static double NoseAngle = 50; // in °
        
        public override string Keyword => "INSERT B";
        public override bool IsSupported => base.IsSupported && false;

        public override string Name => Resources.TurningInsertB;
        public override string ShapeCode => "B";

        public TurningInsertB()
        {
            ValidParameters.Add<InsertLength>();
            ValidParameters.Add<FixingHoleDiameter>();
            ValidParameters.Add<InsertWidth>();

            HighlightedParameters.Add<InsertWidth>();
            HighlightedParameters.Add<InsertLength>();
            HighlightedParameters.Add<InsertWidth>();

            Parameters.Create<InsertWidth>(8);
            Parameters.Create<InsertLength>(20);
            Parameters.Create<FixingHoleDiameter>(4);

            
        }

        public override double GetRadiusCompensation() => 0;

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderTurningInsertB(this);

        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);
        
        /// <summary>
        /// Only a TurningInsertB is accepted. Any other item raises ArgumentException before Absorb
        /// runs, and so does null, because the type test fails for it.
        /// </summary>
        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is TurningInsertB))
                throw new ArgumentException("Argument must be TurningInsertB");
            Absorb(other as TurningInsertB);
        }

        public override LibraryItem CloneAsBase() => Clone();

        public TurningInsertB Clone()
        {
            TurningInsertB other = new TurningInsertB();
            other.Absorb(this);
            return other;
        }

        public override (Point, double) GetChildConnectionTransform(Component parent)
        {
            return (new Point(0, 0, 0), 0);
        }

        /// <summary>
        /// Depth is a quarter of the insert length, so the default 20 gives 5.
        /// </summary>
        public override double GetDepth()
        {
            return Parameters.Get<InsertLength>() / 4;
        }

        public override Point TipPointOffset(Component parent)
        {
            return new Point(0, 0, 0);
        }

        /// <summary>
        /// A new list is built on each call. The upper-left, up and left turning points are blocked
        /// whichever parent is passed.
        /// </summary>
        public override IList<ECutterPointIndex> GetDisabledCutterPointIndices(Component parent)
        {
            return new List<ECutterPointIndex>
            {
            ECutterPointIndex.TurningUpperLeft, ECutterPointIndex.TurningUp, ECutterPointIndex.TurningLeft
            };
        }
    }
}
