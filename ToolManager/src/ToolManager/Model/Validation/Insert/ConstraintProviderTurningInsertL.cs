/*
 * Provides per-parameter constraint sequences for one insert kind whose cross-parameter rules both
 * rest on CornerRadius: the theoretical cutting edge length and the insert width must each be at
 * least twice the radius. The corner radius and the fixing hole diameter may be zero, while
 * thickness and edge length must be positive. Nothing here bounds the fixing hole by another
 * parameter.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Insert
{
    internal class ConstraintProviderTurningInsertL : ConstraintProviderBase
    {
        public ConstraintProviderTurningInsertL(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
        {
            yield return LessThanHugeValue(parameter);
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

            // The radius is read lazily, when enumeration reaches this point; a radius of 1.2
            // demands an edge length of at least 2.4.
            double radius = Parameters.Get<CornerRadius>();
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 2 * radius, Resources.CornerDiameter, parameter);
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
        }

        public override IEnumerable<IConstraint> Visit(InsertWidth parameter)
        {
            // This is the same corner-diameter floor as for the edge length, but here it is
            // yielded ahead of the positivity and huge-value checks, so it comes first in this
            // sequence.
            double minLength = 2 * Parameters.Get<CornerRadius>();
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, minLength, Resources.CornerDiameter, parameter);

            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }
    }
}
