/*
 * Builds the constraint sequences for one insert kind. Each Visit override yields the
 * LessThanHugeValue ceiling and a floor at zero. The floor is strict, except for the corner radius
 * and the fixing hole, which may be zero. The corner radius and the fixing hole diameter also get
 * a ceiling taken from the current InscribedCircleDiameter. That value is read when the sequence
 * is enumerated, so the bound follows the circle diameter as it stands at that moment.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Insert
{
    internal class ConstraintProviderTurningInsertC : ConstraintProviderBase
    {
        public ConstraintProviderTurningInsertC(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            // The radius must stay strictly below half the circle diameter, so 12.7 gives a limit
            // of 6.35; the label is the formatted HalfOfX resource, not the number.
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
            // The clearance angle is held to 0° through 90°, with both ends allowed and fixed
            // degree labels.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 0.0, "0°", parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, 90, "90°", parameter);
        }

        public override IEnumerable<IConstraint> Visit(FixingHoleDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            // The fixing hole must be strictly smaller than the inscribed circle itself, so a
            // circle diameter of 0 rejects every hole, including 0.
            double previousValue = Parameters.Get<InscribedCircleDiameter>();
            yield return new Constraint(EComparer.LessThan, previousValue, Resources.InscribedCircleDiameter, parameter);
        }
    }
}
