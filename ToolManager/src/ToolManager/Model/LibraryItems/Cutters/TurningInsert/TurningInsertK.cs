/*
 * Models a K-shaped turning insert with a 55° nose, whose corner radius drives both how it sits in
 * a holder and where its tip lies. GetChildConnectionTransform offsets the insert by the corner
 * radius and by that radius's tangent length, turned -90°. TipPointOffset reads the rotation the
 * parent's "Cutter" connection gives this insert and finds the tip from the rounded corner.
 * Defaults are width 10, corner radius 0.5 and edge length 19, and the corner radius doubles as
 * the radius compensation.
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
    public class TurningInsertK : TurningInsert, ICloneable<TurningInsertK>
    {
        public static double NoseAngle = 55; // in °
        
        public override string Keyword => "INSERT K";
        public override bool IsSupported => base.IsSupported;

        public override string Name => Resources.TurningInsertK;

        public override string ShapeCode => "K";

        public TurningInsertK()
        {
            ValidParameters.Add<TheoreticalCuttingEdgeLength>();
            ValidParameters.Add<CornerRadius>();
            ValidParameters.Add<InsertWidth>();

            HighlightedParameters.Add<CornerRadius>();
            HighlightedParameters.Add<TheoreticalCuttingEdgeLength>();
            HighlightedParameters.Add<InsertWidth>();

            Parameters.Create<InsertWidth>(10);
            Parameters.Create<CornerRadius>(0.5);
            Parameters.Create<TheoreticalCuttingEdgeLength>(19);
        }

        public override double GetRadiusCompensation() => Parameters.Get<CornerRadius>();

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderTurningInsertK(this);

        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is TurningInsertK))
                throw new ArgumentException("Argument must be TurningInsertK");
            Absorb(other as TurningInsertK);
        }

        public override LibraryItem CloneAsBase() => Clone();

        public TurningInsertK Clone()
        {
            TurningInsertK other = new TurningInsertK();
            other.Absorb(this);
            return other;
        }

        /// <summary>
        /// r / tan(55°/2) is the distance from the sharp corner to where the corner arc meets an
        /// edge. For the default r = 0.5 it is about 0.96, so the result is (-0.5, -0.96, 0) turned
        /// -90°.
        /// </summary>
        public override (Point, double) GetChildConnectionTransform(Component parent)
        {
            double radius = Parameters.Get<CornerRadius>();
            double offsetTargetPos = radius / Math.Tan(NoseAngle.ToRad() / 2);

            return (new Point(-radius, -offsetTargetPos, 0), -90);
        }

        public override double GetDepth()
        {
            return Parameters.Get<TheoreticalCuttingEdgeLength>() / 4;
        }

        public override Point TipPointOffset(Component parent)
        {
            double r = Parameters.Get<CornerRadius>();
            double alpha = NoseAngle.ToRad();
            // The parent must expose a "Cutter" connection. Item2 of the transform it gives for
            // this insert is taken in degrees and converted to radians.
            double angle = parent.Connections["Cutter"].GetTransform(this).Item2.ToRad();

            // r / sin(α/2) is the distance from the sharp corner to the centre of the corner arc:
            // 0.5 / sin 27.5° ≈ 1.08.
            double hypotenuse = r / Math.Sin(alpha / 2);

            // The arc centre lies at π/2 + angle − α/2 from the corner, and subtracting r moves
            // down onto the arc. At angle 0 this gives (0.5, 0.96 − 0.5 ≈ 0.46, 0), which is x = r
            // and y = the connection offset minus r.
            return new Point(Math.Cos(Math.PI / 2 + angle - alpha / 2) * hypotenuse,
                Math.Sin(Math.PI / 2 + angle - alpha / 2) * hypotenuse - r, 0);
        }
        
        public override IList<ECutterPointIndex> GetDisabledCutterPointIndices(Component parent)
        {
            return new List<ECutterPointIndex>
            {
            ECutterPointIndex.TurningUpperLeft, ECutterPointIndex.TurningUp, ECutterPointIndex.TurningLeft
            };
        }
        
        
    }
}
