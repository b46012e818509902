/*
 * Models the 55° insert. Its constructor registers its parameters and fills in defaults, deriving
 * the inscribed circle from the edge length. The connection to a holder always uses the same
 * offset from the nose radius, and only the rotation depends on which boring bar is the parent.
 * The tip offset turns the corner distance by the angle the parent's "Cutter" connection reports.
 * Clone and AbsorbAsBase copy state between inserts of this exact type.
 */
using ToolManager.Model.Parameters;
using ToolManager.Extensions;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Insert;
using System.Collections.Generic;
using ToolManager.Model.Enums.ParameterEnums;
using System;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Holders.BoringBars;

namespace ToolManager.Model.LibraryItems.Cutters.TurningInsert
{
    public class TurningInsertD : TurningInsert, ICloneable<TurningInsertD>
    {
        /// <summary>
        /// Shared by every D insert, so assigning it changes the geometry of all of them.
        /// </summary>
        public static double NoseAngle = 55.0;
         public override string Keyword => "INSERT D";

        public override bool IsSupported => base.IsSupported;
        public override string Name => Resources.TurningInsertD;
        public override string ShapeCode => "D";

        public TurningInsertD() : base()
        {
            ValidParameters.Add<FixingHoleDiameter>();
            ValidParameters.Add<InscribedCircleDiameter>();
            ValidParameters.Add<CornerRadius>();
            ValidParameters.Add<TheoreticalCuttingEdgeLength>();

            HighlightedParameters.Add<CornerRadius>();
            HighlightedParameters.Add<InscribedCircleDiameter>();

            // Default values
            Parameters.Create<TheoreticalCuttingEdgeLength>(12);
            // Uses the edge length created just before it: 12 × cos 35° ≈ 9.83.
            Parameters.Create<InscribedCircleDiameter>(Parameters.Get<TheoreticalCuttingEdgeLength>(0.0) * Math.Cos(35.0.ToRad()));
            Parameters.Create<CornerRadius>(0.4);
            Parameters.Create<FixingHoleDiameter>(4.5);
        }
        public override double GetRadiusCompensation()
        {
            return Parameters.Get<CornerRadius>(0.0);
        }

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderTurningInsertD(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

     

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Null also fails the type test and throws ArgumentException.
            if (!(other is TurningInsertD))
                throw new ArgumentException($"Argument must be {nameof(TurningInsertD)}");

            Absorb(other as TurningInsertD);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public TurningInsertD Clone()
        {
            var copy = new TurningInsertD();
            // Absorb overwrites the defaults that the constructor gave the copy.
            copy.Absorb(this);

            return copy;
        }

        public override (Point, double) GetChildConnectionTransform(Component parent)
        {
            double noseRadius = Parameters.Get<CornerRadius>(0.0);
            // With radius 0.4: 0.4 / tan 27.5° ≈ 0.768.
            double dy = noseRadius / Math.Tan(NoseAngle.ToRad() / 2);

            // The rotation is −90 + 55 = −35° for BoringBarU, −100 + 55 = −45° for BoringBarY and
            // 0 for any other parent.
            if (parent is BoringBarU)
            {
                return (new Point(-noseRadius, -dy, 0), -90 + NoseAngle);
            }
            else if (parent is BoringBarY)
            {
                return (new Point(-noseRadius, -dy, 0), -100 + NoseAngle);
            }

            return (new Point(-noseRadius, -dy, 0), 0);
        }

        public override Point TipPointOffset(Component parent)
        {
            double noseRadius = Parameters.Get<CornerRadius>(0.0);
            // Assumes the parent has a connection under the "Cutter" key.
            double cutterAngle = parent.Connections["Cutter"].GetTransform(this).Item2.ToRad();

            // Distance from the arc centre to the sharp corner: 0.4 / sin 27.5° ≈ 0.866.
            var r = noseRadius / Math.Sin(NoseAngle.ToRad() / 2);
            
            // Under a BoringBarU (−35°) the direction is 90° − 35° − 27.5° = 27.5°, giving (0.768,
            // 0.4 − 0.4) = (0.768, 0).
            return new Point(Math.Cos(Math.PI / 2 + cutterAngle - NoseAngle.ToRad() / 2) * r,
                Math.Sin(Math.PI / 2 + cutterAngle - NoseAngle.ToRad() / 2) * r - noseRadius, 0);
        }

        /// <summary>
        /// The same three points are disabled whatever the parent is, in a new list each call.
        /// </summary>
        public override IList<ECutterPointIndex> GetDisabledCutterPointIndices(Component parent)
        {
            return new List<ECutterPointIndex>
            {
                ECutterPointIndex.TurningUpperLeft,
                ECutterPointIndex.TurningUp,
                ECutterPointIndex.TurningLeft,
                };
        }
    }
}
