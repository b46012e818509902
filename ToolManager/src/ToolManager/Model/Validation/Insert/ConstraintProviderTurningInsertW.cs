/*
 * Yields validation constraints for one insert kind through Visit overrides, starting each
 * sequence with the huge-value ceiling and a zero floor. The floor allows zero only for corner
 * radius and fixing hole diameter. The corner radius and the fixing hole are also capped from the
 * InscribedCircleDiameter parameter, which is fetched lazily during enumeration. The fixing hole's
 * cap here sits a little below the circle diameter rather than at it.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Insert
{
    internal class ConstraintProviderTurningInsertW : ConstraintProviderBase
    {
        public ConstraintProviderTurningInsertW(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            // The radius must be strictly below half the circle diameter: 8 gives a limit of 4,
            // and 4 itself fails.
            double previousValue = Parameters.Get<InscribedCircleDiameter>();
            yield return new Constraint(EComparer.LessThan, previousValue / 2.0,
                                        string.Format(Resources.HalfOfX,
                                                      Resources.InscribedCircleDiameter), parameter);
        }

        public override IEnumerable<IConstraint> Visit(InscribedCircleDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(Thickness parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(TheoreticalCuttingEdgeLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ClearanceAngleMajor parameter)
        {
            yield return LessThanHugeValue(parameter);
            // Both angle limits, 0° and 90°, are inclusive.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 0.0, "0°", parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, 90, "90°", parameter);
        }

        public override IEnumerable<IConstraint> Visit(FixingHoleDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            double previousValue = Parameters.Get<InscribedCircleDiameter>();
            // Dividing by 1.01 leaves a margin of about one percent below the circle: a diameter
            // of 10.1 caps the hole strictly below 10. The label still names only the inscribed
            // circle diameter, so the shown text does not include that margin.
            yield return new Constraint(EComparer.LessThan, previousValue / 1.01, Resources.InscribedCircleDiameter, parameter);
        }
    }
}
