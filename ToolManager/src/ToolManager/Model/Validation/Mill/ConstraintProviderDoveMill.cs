/*
 * Supplies validation constraints for a Dove mill's parameters, with one lazily evaluated Visit
 * override per parameter type that reads other current values from Parameters. Flute and shaft
 * diameter get only the shared size checks. Corner radius, flute length and taper angle get extra
 * bounds derived from the flute radius and the taper angle. These trigonometric bounds are yielded
 * only when finite, so degenerate inputs drop the bound instead of producing an unusable limit.
 */
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using static System.Math;

namespace ToolManager.Model.Validation.Mill
{
    internal class ConstraintProviderDoveMill : ConstraintProviderCommonDrillMill
    {
        public ConstraintProviderDoveMill(Component component) : base(component) { }

        public override IEnumerable<IConstraint> Visit(FluteDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);

            var taperAngle = Parameters.Get<TaperAngle>();
            double radius = Parameters.Get<FluteDiameter>() / 2.0;
            // Angle of the cutting corner left by the taper: a 30° taper leaves a 60° corner.
            double cutAngle = 90.0 - taperAngle;
            // Largest radius that fits inside that corner: flute 10 and taper 30° give 5·tan(30°)
            // ≈ 2.887.
            var cornerRadiusMax = radius * Tan(cutAngle.ToRad() / 2d);
            // A non-finite maximum adds no upper bound; only the size checks above then apply.
            if (cornerRadiusMax.IsFinite()) {
                EUnit measurementUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric))
                        .GetInterfaceUnit(parameter.Measurement);
                yield return new Constraint(EComparer.LessThanOrEqualTo,
                                            cornerRadiusMax,
                                            UnitConverter.Convert(cornerRadiusMax, 
                                                                  UnitHelper.GetInternalUnit(parameter.Measurement),
                                                                  measurementUnit)
                                                         .ToString(),
                                            parameter);
            }
        }

        public override IEnumerable<IConstraint> Visit(BodyLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (var constraint in CommonMillBodyLength(parameter)) {
                yield return constraint;
            }
        }

        public override IEnumerable<IConstraint> Visit(ShoulderLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (var constraint in CommonMillShoulderLength(parameter)) {
                yield return constraint;
            }
        }

        public override IEnumerable<IConstraint> Visit(FluteLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (var constraint in CommonMillFluteLength(parameter)) {
                yield return constraint;
            }

            double radius = Parameters.Get<FluteDiameter>() / 2.0;
            var taperAngle = Parameters.Get<TaperAngle>();
            // Flute length at which the taper reaches the axis: radius 5 and taper 30° give
            // 5/tan(30°) ≈ 8.66. A zero taper divides by a zero tangent, the result is not finite,
            // and the bound is skipped.
            double fluteLength= radius / Tan(taperAngle.ToRad());
            if (fluteLength.IsFinite()) {
                EUnit measurementUnit = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric))
                        .GetInterfaceUnit(parameter.Measurement);
                // The comparison is strict, so the flute may never reach the full cone length.
                yield return new Constraint(EComparer.LessThan,
                                            fluteLength,
                                            UnitConverter.Convert(fluteLength, 
                                                                  UnitHelper.GetInternalUnit(parameter.Measurement),
                                                                  measurementUnit)
                                                         .ToString(),
                                            parameter);
            }

            // The flute must be at least one corner diameter long; this check runs even when the
            // cone bound was skipped.
            double cornerRadius = Parameters.Get<CornerRadius>();
            yield return new Constraint(EComparer.GreaterThanOrEqualTo,
                                        2 * cornerRadius,
                                        Resources.CornerDiameter,
                                        parameter);
        }

        public override IEnumerable<IConstraint> Visit(TaperAngle parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            var radius = Parameters.Get<FluteDiameter>() / 2.0;
            double fluteLength = Parameters.Get<FluteLength>();
            // Inverse of the flute-length bound: radius 5 and length 8.66 give about 30°. A zero
            // length with a nonzero radius gives 90°, while both being zero gives NaN and the
            // bound is skipped.
            var maxTaperAngle = Atan(radius / fluteLength).ToDeg();
            // This fixed upper limit applies whatever the geometry, so a taper of 90° or more is
            // always rejected.
            yield return new Constraint(EComparer.LessThan, 90.0, "90°", parameter);
            if (maxTaperAngle.IsFinite()) {
                yield return new Constraint(EComparer.LessThan, 
                                            maxTaperAngle, 
                                            maxTaperAngle.ToString(), 
                                            parameter);
            }
        }
    }
}
