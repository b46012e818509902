/*
 * Models an L-shaped turning insert with a 55° corner, using the same corner maths as the K insert
 * but with no rotation in its child connection transform. Its corner radius sets the radius
 * compensation, the offset applied when it is mounted, and the tip position. The tip position also
 * depends on the rotation from the parent's "Cutter" connection. Defaults are corner radius 4,
 * edge length 19.05 and width 10.
 */
using System;
using System.ComponentModel;
using ToolManager.Extensions;
using ToolManager.Model.Enums;
using ToolManager.Model.Geometry;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation.Insert;
using ToolManager.Model.Enums.ParameterEnums;

namespace ToolManager.Model.LibraryItems.Cutters.TurningInsert
{
    public class TurningInsertL : TurningInsert, ICloneable<TurningInsertL>
    {
        public static double NoseAngle = 55; // in °
        
        public override string Keyword => "INSERT L";
        public override bool IsSupported => base.IsSupported && false;

        public override string Name => Resources.TurningInsertL;

        public override string ShapeCode => "L";

        public TurningInsertL()
        {
            ValidParameters.Add<CornerRadius>();
            ValidParameters.Add<TheoreticalCuttingEdgeLength>();
            ValidParameters.Add<InsertWidth>();

            
            HighlightedParameters.Add<CornerRadius>();
            HighlightedParameters.Add<InscribedCircleDiameter>();
            HighlightedParameters.Add<InsertWidth>();

            Parameters.Create<CornerRadius>(4);
            Parameters.Create<TheoreticalCuttingEdgeLength>(19.05);
            Parameters.Create<InsertWidth>(10);
        }

        public override double GetRadiusCompensation() => Parameters.Get<CornerRadius>();

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderTurningInsertL(this);

        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is TurningInsertL))
                throw new ArgumentException("Argument must be TurningInsertL");
            Absorb(other as TurningInsertL);
        }

        public override LibraryItem CloneAsBase() => Clone();

        public override double GetDepth()
        {
            // The L insert has no inscribed circle: a quarter of its edge, as the K insert it is drawn like.
            return Parameters.Get<TheoreticalCuttingEdgeLength>() / 4;
        }

        /// <summary>
        /// Cutter.Absorb replaces the new instance's default parameters with a clone of this
        /// insert's parameters and copies its Library.
        /// </summary>
        public TurningInsertL Clone()
        {
            TurningInsertL other = new TurningInsertL();
            other.Absorb(this);
            return other;
        }

        /// <summary>
        /// Shifts the insert by the radius across and by r / tan(27.5°) along the edge. The default
        /// r = 4 gives about (-4, -7.68, 0) with rotation 0.
        /// </summary>
        public override (Point, double) GetChildConnectionTransform(Component parent)
        {
            double radius = Parameters.Get<CornerRadius>();
            double offsetTargetPos = (radius / Math.Tan(55d.ToRad()/2));

            return (new Point(-radius, -offsetTargetPos, 0), 0);
        }

        /// <summary>
        /// Uses 55° directly, and the parent's "Cutter" connection must exist, with its rotation
        /// read in degrees. The hypotenuse 4 / sin 27.5° ≈ 8.66 reaches the arc centre, so at
        /// rotation 0 the tip is (4, 7.68 − 4 ≈ 3.68, 0).
        /// </summary>
        public override Point TipPointOffset(Component parent)
        {
            double r = Parameters.Get<CornerRadius>();
            double alpha = (55d).ToRad();
            double angle = parent.Connections["Cutter"].GetTransform(this).Item2.ToRad();

            double hypotenuse = r / Math.Sin(alpha / 2);

            return new Point(Math.Cos(Math.PI / 2 + angle - alpha / 2) * hypotenuse,
                Math.Sin(Math.PI / 2 + angle - alpha / 2) * hypotenuse - r, 0);
        }
    }
}
