/*
 * Defines a radius mill's parameter constraints as Visit overrides. The overrides combine
 * upper-bound and sign checks with the shared mill length rules from
 * ConstraintProviderCommonDrillMill. Corner radius is tied to both the flute length and the
 * shoulder length.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Mill
{
    internal class ConstraintProviderRadiusMill : ConstraintProviderCommonDrillMill
    {
        public ConstraintProviderRadiusMill(Component component) : base(component) { }


        public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
        {
            yield return LessThanHugeValue(parameter);
            // Corner radius must be strictly positive here, unlike the face mill, which accepts
            // zero. It also may not exceed the flute length, which is mirrored by the last check
            // in Visit(FluteLength).
            yield return GreaterZero(parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, Parameters.Get<FluteLength>(), Resources.FluteLength, parameter);
        }

        public override IEnumerable<IConstraint> Visit(TipDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(BodyLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (var constraint in CommonMillBodyLength(parameter))
                yield return constraint;
        }

        public override IEnumerable<IConstraint> Visit(ShoulderLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (var constraint in CommonMillShoulderLength(parameter))
                yield return constraint;
            var cornerRadius = Parameters.Get<CornerRadius>();
            // Shoulder length must be strictly greater than the corner radius, while the flute
            // length below only needs to be at least equal. For example, a radius of 3 with a
            // shoulder length of 3 fails, but a flute length of 3 passes.
            yield return new Constraint(EComparer.GreaterThan, cornerRadius, Resources.CornerRadius, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FluteLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (var constraint in CommonMillFluteLength(parameter))
                yield return constraint;
            var cornerRadius = Parameters.Get<CornerRadius>();
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerRadius, Resources.CornerRadius, parameter);
        }
    }
}
