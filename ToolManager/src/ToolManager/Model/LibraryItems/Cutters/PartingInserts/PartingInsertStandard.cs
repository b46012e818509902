/*
 * Models a standard parting insert and derives its tip position from the insert's length, widths,
 * corner radius, major cutting edge angle and orientation. The orientation of both the insert and
 * its parent holder sets the sign of the X offset, so a mirrored pairing lands on the opposite
 * side. The connection transform uses only length and corner radius and never rotates. Cloning
 * builds a default instance and then calls Absorb with this one as its source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Extensions;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;
using System.Windows.Media.Media3D;
using ToolManager.Model.Geometry;
using ToolManager.Model.Validation.PartingInsert;
using ToolManager.Model.LibraryItems.Holders.PartingHolders;

namespace ToolManager.Model.LibraryItems.Cutters.PartingInserts
{
    public class PartingInsertStandard : PartingInsert, ICloneable<PartingInsertStandard>
    {
        /// <summary>
        /// Defaults are corner radius 0.2, length 9, cutting width 3.1, insert width 2.8, edge
        /// angle 0 and Left orientation.
        /// </summary>
        public PartingInsertStandard() : base()
        {
            HighlightedParameters.Add<CornerRadius>();
            HighlightedParameters.Add<CuttingWidth>();
            HighlightedParameters.Add<CuttingEdgeAngleMajor>();
            HighlightedParameters.Add<InsertLength>();

            Parameters.Create<CornerRadius>(0.2);
            Parameters.Create<InsertLength>(9);
            Parameters.Create<CuttingWidth>(3.1);
            Parameters.Create<InsertWidth>(2.8);
            Parameters.Create<CuttingEdgeAngleMajor>(0);
            Parameters.Create<InsertOrientation>(EOrientation.Left);
        }

        public override string Name => Resources.PartingInsert;

        public override string Keyword => "STANDARD PINSERT";

        public override string ShapeCode => "N/A";

        /// <summary>
        /// Null or any other item type throws ArgumentException before Absorb is called.
        /// </summary>
        public override void AbsorbAsBase(LibraryItem other)
        {
            if (!(other is PartingInsertStandard))
                throw new ArgumentException("Argument must be PartingInsertStandard");

            Absorb(other as PartingInsertStandard);
        }

        public override LibraryItem CloneAsBase() => Clone();

        public PartingInsertStandard Clone()
        {
            PartingInsertStandard newInsert = new PartingInsertStandard();
            newInsert.Absorb(this);
            return newInsert;
        }

        public override double GetRadiusCompensation() => Parameters.Get(CornerRadius.DefaultMetric);

        /// <summary>
        /// With the defaults the connection point is (0, 9 / 2 - 0.2) = (0, 4.3), and the angle is
        /// 0 for every parent.
        /// </summary>
        public override (Point, double) GetChildConnectionTransform(Component parent) => (new Point(0, Parameters.Get(InsertLength.DefaultMetric) / 2 - Parameters.Get(CornerRadius.DefaultMetric)), 0);

        public override Point TipPointOffset(Component parent)
        {
            //This is the distance from the Turning centre to the tip point
            double l = Parameters.Get(InsertLength.DefaultMetric);
            double s = Parameters.Get(CuttingWidth.DefaultMetric);
            double r = Parameters.Get(CornerRadius.DefaultMetric);
            double w = Parameters.Get(InsertWidth.DefaultMetric);
            // a is the side sign: a Left insert gives -1 and anything else gives 1. A Left parent
            // then flips it, so a Left insert in a Left holder gives 1.
            int a = (Parameters.Get(InsertOrientation.DefaultMetric) == EOrientation.Left) ? -1 : 1;
            a = (parent.Parameters.Get<Orientation>(EUnitSystem.Metric) == EOrientation.Left) ? -a : a;
            double gamma = Parameters.Get(CuttingEdgeAngleMajor.DefaultMetric);

            // The "a" in the comment below is the taper angle from Atan, not the sign variable a.
            // Angles are kept in degrees and converted around the Math calls. Defaults: atan(0.15
            // / 4.5) is about 1.91, so beta is about 88.09.
            double horizontalLeg = l / 2;
            //b = 90 - a - gamma
            double beta = 90 - ((Math.Atan((s / 2 - w / 2) / horizontalLeg)).ToDeg() + gamma);
            // x is the corner radius divided by the tangent of half of beta, which is about 0.2 /
            // 0.967 = 0.207 with the defaults.
            double x = r / Math.Tan(beta.ToRad() / 2);

            // With gamma 0, verticalT is 0 and horizontalT equals x.
            double verticalT = Math.Sin(gamma.ToRad()) * x;
            double horizontalT = Math.Cos(gamma.ToRad()) * x;

            // When gamma is 0, radiusOffset, xOffsetRadius and yOffsetRadius are all 0, so only
            // the tangent terms move the tip.
            double radiusOffset = (Math.Sin(gamma.ToRad()) * r);
            double xOffsetRadius = (Math.Cos(gamma.ToRad()) * radiusOffset);

            double yOffsetRadius = Math.Tan(gamma.ToRad() * 0.6) * xOffsetRadius;

            // Defaults with a = -1 give X = -1 * (-1.55 + 0.207 - 0), about 1.343, and Y = -(9 - 0
            // + 0) = -9.
            return new Point(a * (-s / 2 + horizontalT - xOffsetRadius), -(l - verticalT + yOffsetRadius));
        }

        public override bool IsSupported => base.IsSupported;

        public override ConstraintProviderBase ConstraintProvider => new ConstraintProviderPartingInsertStandard(this);

        public override ParameterValidatorBase ParameterValidator => new ParameterValidatorBase(this, ConstraintProvider);

        /// <summary>
        /// The list is the same for every parent; of the indices named in this document, only
        /// TurningLowerLeft is left out.
        /// </summary>
        public override IList<ECutterPointIndex> GetDisabledCutterPointIndices(Component parent)
        {
            return new List<ECutterPointIndex>()
            {
                ECutterPointIndex.TurningUpperLeft,
                ECutterPointIndex.TurningUp,
                ECutterPointIndex.TurningLeft,
                ECutterPointIndex.TurningCenter,
                ECutterPointIndex.TurningRight,
                ECutterPointIndex.TurningUpperRight,
                ECutterPointIndex.TurningDown,
                ECutterPointIndex.TurningLowerRight,
            };
        }
    }
}
