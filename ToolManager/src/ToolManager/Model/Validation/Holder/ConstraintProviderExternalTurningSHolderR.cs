/*
 * Builds the constraints for the S holder R variant, whose head geometry depends on the expected
 * insert diameter; half of that diameter is used as the radius of a tangential circle. Head length
 * gets two lower bounds, one from computed triangle heights and one from trigonometry on the
 * widths and that radius. The secondary functional width and the insert diameter are capped by
 * geometry that uses the head top angle and fixed 45 degree terms. Functional width and the shank
 * rules come from the S holder base.
 */
namespace ToolManager.Model.Validation.Holder
{
    using ToolManager.Model.Enums;
    using ToolManager.Model.LibraryItems;
    using ToolManager.Model.Parameters;
    using System;
    using System.Collections.Generic;

    internal class ConstraintProviderExternalTurningSHolderR : ConstraintProviderExternalTurningSHolder
    {
        public ConstraintProviderExternalTurningSHolderR(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            double functionalWidth = this.Parameters.Get<FunctionalWidth>();
            double radiusOfCircleTangential = this.Parameters.Get<ExpectedInsertDiameter>() / 2;
            double headWidth = this.Parameters.Get<HeadWidth>();
            // cos 20° ≈ 0.9397, so the circle's horizontal reach from its centre is about 0.94 of
            // the radius.
            double cosBetaZero = Math.Cos((20d / 180d) * Math.PI);
            double widthForCenterCircleTangential = cosBetaZero * radiusOfCircleTangential;

            double heightOfHeadTopTriangle = ComputationDictionary.Invoke("HeightOfHeadTopTriangle");
            double heightOfUpperHeadTopTriangle = ComputationDictionary.Invoke("HeightOfUpperHeadTopTriangle");
            double heightOfHeadBackTriangle = ComputationDictionary.Invoke("HeightOfHeadBackTriangle");

            // Exact double equality picks the zero branch only when the widths match exactly.
            // Otherwise tan 70° ≈ 2.747 scales the width gap plus the small offset r − 0.94r; for
            // example, functional width 25, head width 20 and diameter 12 (r = 6) give 2.747 × (5
            // + 0.362) ≈ 14.73.
            double minimumFrontHeadHeight = functionalWidth - headWidth == 0 ? 0 : Math.Tan(70 * (Math.PI / 180)) * ((functionalWidth - headWidth) + (radiusOfCircleTangential - widthForCenterCircleTangential));
            // The upper head top triangle height is subtracted from the head top triangle height
            // before the back triangle height is added.
            double minimumBackHeadHeight = heightOfHeadTopTriangle - heightOfUpperHeadTopTriangle + heightOfHeadBackTriangle;
            // Adding the radius gives the front bound: about 20.73 with the numbers above, and
            // just the radius when the widths are equal.
            double frontMinimumHeight = minimumFrontHeadHeight + radiusOfCircleTangential;

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, minimumBackHeadHeight, Resources.HeightOfHeadTriangle, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, frontMinimumHeight, Resources.HeightOfHeadTriangle, parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            double shankWidth = this.Parameters.Get<ShankWidth>();
            double functionalWidth = this.Parameters.Get<FunctionalWidth>();

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankWidth, Resources.ShankWidth, parameter);

            yield return new Constraint(EComparer.LessThanOrEqualTo, functionalWidth, Resources.FunctionalWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidthSecondary parameter)
        {
            double functionalWidth = this.Parameters.Get<FunctionalWidth>();
            double radiusOfCircleTangential = this.Parameters.Get<ExpectedInsertDiameter>() / 2;
            double headTopAngle = this.Parameters.Get<HeadTopAngle>();
            // The head top angle is converted from degrees to radians. HeadTopAngle's own
            // constraints keep it between 45 and 90, so the cosine lies between 0 and about 0.707.
            double cosJ4 = Math.Cos((headTopAngle / 180) * Math.PI);
            double width = cosJ4 * radiusOfCircleTangential;

            // The cap is the functional width minus the radius and the radius's projection; for
            // example, width 25, r = 6 and angle 60° (cos 0.5, projection 3) allow at most 16.
            yield return new Constraint(EComparer.LessThanOrEqualTo, functionalWidth - (radiusOfCircleTangential + width), Resources.UpperHeadWidth, parameter);
            yield return GreaterEqualZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            yield return new Constraint(EComparer.LessThanOrEqualTo, 90, "90°", parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 45, "45°", parameter);
        }

        public override IEnumerable<IConstraint> Visit(ExpectedInsertDiameter parameter)
        {
            double functionalWidth = this.Parameters.Get<FunctionalWidth>();
            // The radius comes from the ExpectedInsertDiameter stored in Parameters.
            double radiusOfCircleTangential = this.Parameters.Get<ExpectedInsertDiameter>() / 2;

            double heightOfHeadBackTriangle = ComputationDictionary.Invoke("HeightOfHeadBackTriangle");
            // With sin 45° ≈ 0.7071, x is the back triangle height minus about 0.293 of the
            // radius. Since tan 45° is 1, QP equals x up to rounding. For example, back height 10
            // and r = 6 give about 8.24, so with functional width 25 the outline cap is about
            // 16.76.
            double x = heightOfHeadBackTriangle - (radiusOfCircleTangential - (radiusOfCircleTangential * Math.Sin((45d / 180d) * Math.PI)));
            double QP = x / Math.Tan((45d / 180d) * Math.PI);

            yield return new Constraint(EComparer.LessThanOrEqualTo, functionalWidth - QP, Resources.OutlineOfHolder, parameter);
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            // A second upper bound keeps the diameter no greater than the functional width itself.
            yield return new Constraint(EComparer.LessThanOrEqualTo, functionalWidth, Resources.FunctionalWidth, parameter);
        }
    }
}
