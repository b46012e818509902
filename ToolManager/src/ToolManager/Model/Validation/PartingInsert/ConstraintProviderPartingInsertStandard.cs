/*
 * Yields validation constraints for a standard parting insert, whose corner radius, insert length,
 * cutting width, insert width and major cutting-edge angle are tied together. Each visitor reads
 * the related parameters through Parameters.Get with 0.0 passed as the default, or reads a
 * computed head-triangle height from the ComputationDictionary. It then yields comparisons against
 * bounds derived from them, along with the shared sign and huge-value checks.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.PartingInsert
{
    public class ConstraintProviderPartingInsertStandard : ConstraintProviderBase
    {
        public ConstraintProviderPartingInsertStandard(Component component)
          : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
        {
            double il = this.Parameters.Get<InsertLength>(0.0);
            double cw = this.Parameters.Get<CuttingWidth>(0.0);
            double cuttingEdgeAngle = this.Parameters.Get<CuttingEdgeAngleMajor>(0.0);
            yield return ConstraintProviderBase.GreaterEqualZero(parameter);
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            // A fifth of the insert length is a strict LessThan bound, so an insert length of 20
            // gives 4.
            yield return new Constraint(EComparer.LessThan, il / 5.0, Resources.AFifthOfInsertLength, parameter);
            // The tenth-of-cutting-width bound is added only when the major cutting-edge angle is
            // positive; at an angle of 0 only the insert-length bound applies.
            if (cuttingEdgeAngle > 0.0)
                yield return new Constraint(EComparer.LessThan, cw / 10.0, Resources.ATenthOfCuttingWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(InsertLength parameter)
        {
            double cornerRadius = this.Parameters.Get<CornerRadius>(0.0);
            double cw = this.Parameters.Get<CuttingWidth>(0.0);
            double cuttingEdgeAngle = this.Parameters.Get<CuttingEdgeAngleMajor>(0.0);
            double headTriangleHeight = this.ComputationDictionary.Invoke("HeightOfCuttingEdgeAngleTriangle");
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerRadius * 2.0, Resources.CornerDiameter, parameter);
            // The computed triangle height is doubled before the comparison, so a height of 1.5
            // gives a bound of 3.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 2.0 * headTriangleHeight, Resources.HeightOfHeadTriangle, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cw, Resources.CuttingWidth, parameter);
            yield return ConstraintProviderBase.GreaterZero(parameter);
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(CuttingWidth parameter)
        {
            double insertWidth = this.Parameters.Get<InsertWidth>(0.0);
            double cornerRadius = this.Parameters.Get<CornerRadius>(0.0);
            // Only the larger of the corner diameter and the insert width becomes the lower bound:
            // a corner radius of 0.4 and an insert width of 3 give 0.8 against 3, so 3 is chosen.
            // When the two are equal, the insert-width branch is taken.
            if (2.0 * cornerRadius > insertWidth)
                yield return new Constraint(EComparer.GreaterThanOrEqualTo, 2.0 * cornerRadius, Resources.CornerDiameter, parameter);
            else
                yield return new Constraint(EComparer.GreaterThanOrEqualTo, insertWidth, Resources.InsertWidth, parameter);
            // Twice the insert width is the upper bound, so an insert width of 3 caps the cutting
            // width at 6.
            yield return new Constraint(EComparer.LessThanOrEqualTo, 2.0 * insertWidth, Resources.TwoTimesInsertWidth, parameter);
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(CuttingEdgeAngleMajor parameter)
        {
            yield return ConstraintProviderBase.GreaterEqualZero(parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, 20.0, "20 degrees", parameter);
        }

        public override IEnumerable<IConstraint> Visit(InsertWidth parameter)
        {
            yield return ConstraintProviderBase.GreaterZero(parameter);
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
        }
    }
}
