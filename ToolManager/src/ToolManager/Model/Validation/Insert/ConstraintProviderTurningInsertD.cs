/*
 * Yields the per-parameter validation constraints for one insert kind through Visit overrides on
 * ConstraintProviderBase. Every parameter gets the huge-value ceiling and a zero floor, which is
 * inclusive only for corner radius and fixing hole diameter. The corner radius and the fixing hole
 * are further capped by the InscribedCircleDiameter parameter, which is read lazily at the point
 * the caller enumerates to that constraint.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Insert
{
    internal class ConstraintProviderTurningInsertD : ConstraintProviderBase
    {
        public ConstraintProviderTurningInsertD(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            // The limit is half the circle diameter, exclusive: a diameter of 9.525 caps the
            // radius below 4.7625.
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
            // The lower angle bound is a double literal and the upper one is the integer 90. Both
            // bounds are inclusive.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 0.0, "0°", parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, 90, "90°", parameter);
        }

        public override IEnumerable<IConstraint> Visit(FixingHoleDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            // This is an exclusive ceiling at the full circle diameter: a diameter of 6 lets a
            // hole of 5.9 pass and rejects 6.
            double previousValue = Parameters.Get<InscribedCircleDiameter>();
            yield return new Constraint(EComparer.LessThan, previousValue, Resources.InscribedCircleDiameter, parameter);
        }
    }
}
