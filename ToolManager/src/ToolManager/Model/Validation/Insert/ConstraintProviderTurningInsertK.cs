/*
 * Yields validation constraints for one insert kind where the corner radius and the insert width
 * are tied to each other rather than to an inscribed circle. The radius is capped at a third of
 * the theoretical cutting edge length, and the width must be at least twice the radius. The other
 * parameters get only the base ceiling and a floor at zero, and the clearance angle is held to 0°
 * through 90°.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Insert
{
    internal class ConstraintProviderTurningInsertK : ConstraintProviderBase
    {
        public ConstraintProviderTurningInsertK(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
        {
            yield return LessThanHugeValue(parameter);

            // The ceiling is inclusive, so an edge length of 9 allows a radius of exactly 3. The
            // zero floor is yielded after this bound rather than before it.
            double previousValue = Parameters.Get<TheoreticalCuttingEdgeLength>();
            double maxRadius = previousValue / 3.0;

            yield return new Constraint(EComparer.LessThanOrEqualTo, maxRadius, Resources.AThirdOfTheTheoreticalCuttingEdgeLength, parameter);
            yield return GreaterEqualZero(parameter);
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
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 0.0, "0°", parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, 90, "90°", parameter);
        }

        public override IEnumerable<IConstraint> Visit(InsertWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            // The width must be at least the corner diameter: a radius of 0.8 needs a width of 1.6
            // or more, and a width equal to 1.6 is accepted.
            double minWidth = 2 * Parameters.Get<CornerRadius>();
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, minWidth, Resources.CornerDiameter, parameter);
        }
    }
}
