/*
 * Provides constraint sequences for the parameters of one insert kind through Visit overrides on
 * ConstraintProviderBase. Every parameter is bounded above by LessThanHugeValue and below by zero;
 * that floor is inclusive for the corner radius and the fixing hole and strict otherwise. The
 * corner radius and the fixing hole diameter are further capped by the InscribedCircleDiameter
 * parameter, which is read lazily when enumeration reaches that constraint.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Insert
{
    internal class ConstraintProviderTurningInsertT : ConstraintProviderBase
    {
        public ConstraintProviderTurningInsertT(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            // The radius stays below half the circle diameter: a diameter of 9.525 allows radii
            // under 4.7625, and the label is built from the HalfOfX format.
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
            // The angle range is closed at both ends: 0° and 90° both pass.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 0.0, "0°", parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, 90, "90°", parameter);
        }

        public override IEnumerable<IConstraint> Visit(FixingHoleDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            // This is a strict cap at the full circle diameter: with 8 the hole may be 7.9 but not
            // 8.
            double inscribedCircleDiameter = Parameters.Get<InscribedCircleDiameter>();
            yield return new Constraint(EComparer.LessThan, inscribedCircleDiameter, Resources.InscribedCircleDiameter, parameter);
        }
    }
}
