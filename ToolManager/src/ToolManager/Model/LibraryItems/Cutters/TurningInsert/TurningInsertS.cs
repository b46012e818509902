/*
 * Models the 90° insert. Its defaults give equal edge length and inscribed circle. The holder
 * connection places the insert back from the nose arc with no rotation for any parent. The tip
 * offset turns the corner distance by the angle the parent's "Cutter" connection reports, except
 * under ExternalTurningZHolder, which uses a fixed offset along x. Clone and AbsorbAsBase copy
 * state between inserts of this exact type.
 */
using ToolManager.Extensions;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Insert;
using System;
using System.Collections.Generic;
using ToolManager.Model.Enums.ParameterEnums;

namespace ToolManager.Model.LibraryItems.Cutters.TurningInsert
{
    public class TurningInsertS : TurningInsert, ICloneable<TurningInsertS>
    {
        /// <summary>
        /// Shared by every S insert, so assigning it changes all their geometry.
        /// </summary>
        public static double NoseAngle = 90.0;
        public override string Keyword => "INSERT S";

        public override bool IsSupported => base.IsSupported;
        public override string ShapeCode => "S";
        public override string Name => Resources.TurningInsertS;

        public TurningInsertS() : base()
        {
            ValidParameters.Add<FixingHoleDiameter>();
            ValidParameters.Add<InscribedCircleDiameter>();
            ValidParameters.Add<TheoreticalCuttingEdgeLength>();
            ValidParameters.Add<CornerRadius>();

            HighlightedParameters.Add<CornerRadius>();
            HighlightedParameters.Add<InscribedCircleDiameter>();

            // Default values
            Parameters.Create<InscribedCircleDiameter>(7.94);
            Parameters.Create<CornerRadius>(0.8);
            Parameters.Create<FixingHoleDiameter>(3.5);
            // Matches the inscribed circle default of 7.94.
            Parameters.Create<TheoreticalCuttingEdgeLength>(7.94);
        }
        public override double GetRadiusCompensation()
        {
            return Parameters.Get<CornerRadius>(0.0);
        }

        /// <summary>
        /// A new provider is created on every access.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderTurningInsertS(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Null also fails the type test and throws ArgumentException.
            if (!(other is TurningInsertS))
                throw new ArgumentException($"Argument must be {nameof(TurningInsertS)}");

            Absorb(other as TurningInsertS);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public TurningInsertS Clone()
        {
            var copy = new TurningInsertS();
            // Absorb replaces the constructor defaults on the copy.
            copy.Absorb(this);

            return copy;
        }

        public override (Point, double) GetChildConnectionTransform(Component parent)
        {
            double noseRadius = Parameters.Get<CornerRadius>(0.0);
            // tan 45° is 1, so dy equals the nose radius: with radius 0.8 the offset is (−0.8,
            // −0.8) and the rotation 0.
            double dy = noseRadius / Math.Tan(NoseAngle.ToRad() / 2);
            
            return (new Point(-noseRadius, -dy, 0), 0.0);
        }

        public override Point TipPointOffset(Component parent)
        {
            double noseRadius = Parameters.Get<CornerRadius>(0.0);
            double noseAngle = NoseAngle.ToRad();
            // This is read before the holder check, so even a Z holder must expose a "Cutter"
            // connection.
            double cutterAngle = parent.Connections["Cutter"].GetTransform(this).Item2.ToRad();
            // r = 0.8 / sin 45° ≈ 1.131.
            double r = noseRadius / Math.Sin(noseAngle / 2);
            // At 90° this hypotenuse, √2 × 0.8 ≈ 1.131, equals r, so a = 1.131 − 0.8 ≈ 0.331.
            double hypotenuse = Math.Sqrt(Math.Pow(noseRadius, 2) + Math.Pow(noseRadius, 2));
            double a = hypotenuse - noseRadius;

            if (parent is ExternalTurningZHolder)
            {
                // The cutter angle is ignored here, and the offset lies only along x.
                return new Point(a, 0, 0);
            }
            
            // With a cutter angle of 0 the direction is 90° − 45° = 45°, giving (0.8, 0.8 − 0.8) =
            // (0.8, 0).
            return new Point(Math.Cos(Math.PI / 2 + cutterAngle - noseAngle / 2) * r, Math.Sin(Math.PI / 2 + cutterAngle - noseAngle/2) * r - noseRadius, 0);
        }

        /// <summary>
        /// The parent is not consulted, and a new list is built each call.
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
