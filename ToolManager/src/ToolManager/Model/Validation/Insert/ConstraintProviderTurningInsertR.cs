/*
 * Supplies validation constraints for one insert kind with four overridden parameters. The
 * inscribed circle diameter and thickness must be positive and below the huge-value ceiling, and
 * the clearance angle lies in 0° through 90°. The fixing hole diameter may be zero but must stay
 * under the inscribed circle diameter. No corner radius or cutting edge length override appears
 * here.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Insert
{
    internal class ConstraintProviderTurningInsertR : ConstraintProviderBase
    {
        public ConstraintProviderTurningInsertR(Component component)
            : base(component)
        {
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

        public override IEnumerable<IConstraint> Visit(ClearanceAngleMajor parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 0.0, "0°", parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, 90, "90°", parameter);
        }

        public override IEnumerable<IConstraint> Visit(FixingHoleDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            // The bound is strict: with a circle diameter of 6, a hole of 6 fails and 5.9 passes.
            double previousValue = Parameters.Get<InscribedCircleDiameter>();
            yield return new Constraint(EComparer.LessThan, previousValue, Resources.InscribedCircleDiameter, parameter);
        }
    }
}
