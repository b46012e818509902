/*
 * Models a W-shaped turning insert with an 80° nose, with a default inscribed circle diameter of
 * 9.53 and corner radius of 0.2. Mounting offsets it by the corner radius and its tangent length,
 * adding a 20° turn only under an ExternalTurningLHolder. The tip offset is nonzero only under the
 * three W external turning holders tested in TipPointOffset, where it follows the rotation the
 * parent's "Cutter" connection gives this insert.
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
    public class TurningInsertW : TurningInsert, ICloneable<TurningInsertW>
    {
        public static double NoseAngle = 80; // in °
        
        public override string Keyword => "INSERT W";
        public override bool IsSupported => base.IsSupported;

        public override string ShapeCode => "W";
        public override string Name => Resources.TurningInsertW;
        

        public TurningInsertW()
        {
            ValidParameters.Add<FixingHoleDiameter>();
            ValidParameters.Add<InscribedCircleDiameter>();
            ValidParameters.Add<TheoreticalCuttingEdgeLength>();
            ValidParameters.Add<CornerRadius>();

            HighlightedParameters.Add<CornerRadius>();
            HighlightedParameters.Add<InscribedCircleDiameter>();


            Parameters.Create<InscribedCircleDiameter>(9.53);
            Parameters.Create<CornerRadius>(0.2);
            Parameters.Create<FixingHoleDiameter>(3.8);

            // InscribedCircleDiameter must be created before this call reads it. The edge length
            // is derived once here: 9.53 × 0.685 ≈ 6.53.
            Parameters.Create<TheoreticalCuttingEdgeLength>(
                Parameters.Get<InscribedCircleDiameter>() * 0.685);
        }

        public override double GetRadiusCompensation() => Parameters.Get<CornerRadius>();

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderTurningInsertW(this);

        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is TurningInsertW))
                throw new ArgumentException("Argument must be TurningInsertW");
            Absorb(other as TurningInsertW);
        }

        public override LibraryItem CloneAsBase() => Clone();

        public TurningInsertW Clone()
        {
            TurningInsertW other = new TurningInsertW();
            other.Absorb(this);
            return other;
        }
        

        public override Point TipPointOffset(Component parent)
        {
            if (parent is ExternalTurningAHolderW || parent is ExternalTurningDHolderW || parent is ExternalTurningEHolderW)
            {
                double r = Parameters.Get<CornerRadius>();
                // This is the rotation, in degrees, that the holder gives this insert, so the
                // parent must have a "Cutter" connection.
                double parentInsertAngle = parent.Connections["Cutter"].GetTransform(this).Item2;

                // The tip is taken on the corner arc at 100° minus that rotation, so a rotation of
                // 40 gives 60°.
                double optimalInsertAngle = 100 - parentInsertAngle;

                // With r = 0.2 and 60°, mappedX = 0.1 and mappedY = 0.2 − 0.173 ≈ 0.027, so the
                // tip is (-0.1, -0.027, 0). A rotation of 10 gives 90° and a zero offset.
                double mappedX = Math.Cos(optimalInsertAngle.ToRad()) * r;
                double mappedY = r - Math.Sin(optimalInsertAngle.ToRad()) * r;

                return new Point(-mappedX, -mappedY, 0);
            }
            // Any other parent leaves the tip at the connection point.
            return new Point(0,0,0);
        }

        public override (Point, double) GetChildConnectionTransform(Component parent)
        {
            double radius = Parameters.Get<CornerRadius>();
            double rotation = parent is ExternalTurningLHolder ? 20 : 0; // 20 bring the rhomb to the perfect position for positive and negative turning

            // r / tan(40°) is the tangent length of the corner arc: 0.2 / 0.839 ≈ 0.24, giving
            // (-0.2, -0.24, 0).
            double offsetTargetPos = (radius / Math.Tan(NoseAngle.ToRad()/2));

            return (new Point(-radius, -offsetTargetPos, 0), rotation);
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
