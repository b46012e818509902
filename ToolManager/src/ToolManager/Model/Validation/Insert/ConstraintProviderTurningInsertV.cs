/*
 * Builds the per-parameter validation constraints for one insert kind, each returned as a lazy
 * iterator. Every parameter gets the huge-value ceiling and a zero floor, which is strict except
 * for the corner radius and the fixing hole. Those two are also held below values derived from the
 * InscribedCircleDiameter parameter. That parameter is read when enumeration reaches the bound,
 * not when Visit is called.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Insert
{
    internal class ConstraintProviderTurningInsertV : ConstraintProviderBase
    {
        public ConstraintProviderTurningInsertV(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            // The radius must stay below half the inscribed circle diameter: 6.35 caps it below
            // 3.175.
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
            // The clearance angle is limited to the closed range from 0° to 90°.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 0.0, "0°", parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, 90, "90°", parameter);
        }

        public override IEnumerable<IConstraint> Visit(FixingHoleDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            // The hole must be smaller than the circle diameter itself: a diameter of 12.7 lets
            // 12.6 pass and rejects 12.7.
            double inscribedCircleDiameter = Parameters.Get<InscribedCircleDiameter>();
            yield return new Constraint(EComparer.LessThan, inscribedCircleDiameter, Resources.InscribedCircleDiameter, parameter);
        }
    }
}
