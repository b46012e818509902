/*
 * Models the 60° insert. Its constructor derives the edge length from the inscribed circle. The
 * holder connection uses a 30° rotation by default and 0° for a set of listed holders, and
 * ExternalTurningCHolder centres the insert on its edge. The tip offset adds half the nose angle
 * to the angle reported by the parent's "Cutter" connection. Clone and AbsorbAsBase copy state
 * between inserts of this exact type.
 */
using System;
using ToolManager.Extensions;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Geometry;
using ToolManager.Model.LibraryItems.Holders.BoringBars;
using ToolManager.Model.LibraryItems.Holders.ExternalTurningHolders;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using ToolManager.Model.Validation.Insert;
using System.Collections.Generic;

namespace ToolManager.Model.LibraryItems.Cutters.TurningInsert
{
    public class TurningInsertT : TurningInsert, ICloneable<TurningInsertT>
    {

        /// <summary>
        /// Shared by every T insert, so assigning it changes the geometry of all of them.
        /// </summary>
        public static double NoseAngle = 60.0;
        public override string Keyword => "INSERT T";
        public override bool IsSupported => base.IsSupported;
        public override string ShapeCode => "T";
        public override string Name => Resources.TurningInsertT;

        public TurningInsertT() : base()
        {
                ValidParameters.Add<FixingHoleDiameter>();
                ValidParameters.Add<InscribedCircleDiameter>();
                ValidParameters.Add<TheoreticalCuttingEdgeLength>();
                ValidParameters.Add<CornerRadius>();
                
                HighlightedParameters.Add<CornerRadius>();
                HighlightedParameters.Add<InscribedCircleDiameter>();
                
                // Default values
                Parameters.Create<InscribedCircleDiameter>(6.35);
                Parameters.Create<CornerRadius>(0.4);
                Parameters.Create<FixingHoleDiameter>(2.8);
                // Reads the inscribed circle created above, so the order matters: 6.35 / tan 30° ≈
                // 11.0.
                Parameters.Create<TheoreticalCuttingEdgeLength>(Parameters.Get<InscribedCircleDiameter>(0.0) / Math.Tan(NoseAngle.ToRad() / 2));
        }
        public override double GetRadiusCompensation()
        {
            return Parameters.Get<CornerRadius>(0.0);
        }

        /// <summary>
        /// Each access builds a new provider.
        /// </summary>
        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderTurningInsertT(this);
        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        

        public override void AbsorbAsBase(LibraryItem other)
        {
            // Null also fails the type test and throws ArgumentException.
            if (!(other is TurningInsertT))
                throw new ArgumentException($"Argument must be {nameof(TurningInsertT)}");

            Absorb(other as TurningInsertT);
        }

        public override LibraryItem CloneAsBase()
        {
            return Clone();
        }

        public TurningInsertT Clone()
        {
            var copy = new TurningInsertT();
            // Absorb overwrites the copy's constructor defaults.
            copy.Absorb(this);

            return copy;
        }

        public override (Point, double) GetChildConnectionTransform(Component parent)
        {
            double noseRadius = Parameters.Get<CornerRadius>(0.0);
            double cuttingEdgeLength = Parameters.Get<TheoreticalCuttingEdgeLength>(0.0);
            // dx is returned as the rotation in degrees, 30 unless a holder check below resets it
            // to 0.
            double dx = 30.0;
            // With radius 0.4: 0.4 / tan 30° ≈ 0.693.
            double dy = noseRadius / Math.Tan(NoseAngle.ToRad() / 2);

            // This check runs first: x is half the edge length, so the defaults give (−5.5, −0.4)
            // with no rotation.
            if (parent is ExternalTurningCHolder)
            {
                dx = 0.0;
                return (new Point(-cuttingEdgeLength / 2, -noseRadius, 0), dx);
            }
            // These parents get the same offset as the default case but no rotation.
            if (parent is BoringBarF || parent is BoringBarU || parent is ExternalTurningFHolder)
            {
                dx = 0.0;
                return (new Point(-dy, -noseRadius, 0), dx);
            }
            
            return (new Point(-dy, -noseRadius, 0), dx);
        }
        public override Point TipPointOffset(Component parent)
        {
            
            double noseRadius = Parameters.Get<CornerRadius>(0.0);
            double noseAngle = NoseAngle.ToRad();
            // Assumes the parent exposes a "Cutter" connection.
            double cutterAngle = parent.Connections["Cutter"].GetTransform(this).Item2.ToRad();
            // r = 0.4 / sin 30° = 0.8.
            var r = noseRadius / Math.Sin(noseAngle / 2);
           
            // With a cutter angle of 0 this gives (0.8 cos 30°, 0.8 sin 30° − 0.4) ≈ (0.693, 0).
            return new Point(Math.Cos(cutterAngle + noseAngle/2) * r,
                Math.Sin(cutterAngle + noseAngle/2) * r - noseRadius, 0);
        }
        /// <summary>
        /// The same three points are disabled for every parent, in a new list each call.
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
