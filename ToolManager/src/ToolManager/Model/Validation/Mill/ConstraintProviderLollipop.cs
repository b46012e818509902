/*
 * Produces the constraints for a lollipop mill, whose diameters and lengths are linked by mirrored
 * comparisons. Shoulder diameter sits at or below both the shaft and flute diameters, and each of
 * these rules is stated again from the other parameter's Visit. Flute diameter and shoulder length
 * are linked in the same mirrored way. Length rules reuse the shared mill helpers, while taper
 * length gets its own bound from body and shoulder length.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Mill
{
    internal class ConstraintProviderLollipop : ConstraintProviderCommonDrillMill
    {
        public ConstraintProviderLollipop(Component component) : base(component) { }

        public override IEnumerable<IConstraint> Visit(FluteDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            var shoulderLength = Parameters.Get<ShoulderLength>();
            var shoulderDiameter = Parameters.Get<ShoulderDiameter>();
            // Flute diameter may not exceed the shoulder length, the counterpart of the check in
            // Visit(ShoulderLength). It also may not drop below the shoulder diameter, the
            // counterpart of Visit(ShoulderDiameter).
            yield return new Constraint(EComparer.LessThanOrEqualTo, shoulderLength, Resources.ShoulderLength, parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shoulderDiameter, Resources.ShoulderDiameter, parameter);
        }
        public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            var shoulderDiameter = Parameters.Get<ShoulderDiameter>();
            // Mirrors the shaft-diameter bound in Visit(ShoulderDiameter), so an equal shaft and
            // shoulder diameter is accepted from both sides.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shoulderDiameter, Resources.ShoulderDiameter, parameter);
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
            var fluteDiameter = Parameters.Get<FluteDiameter>();
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, fluteDiameter, Resources.FluteDiameter, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FluteLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (var constraint in CommonMillFluteLength(parameter))
                yield return constraint;
        }

        public override IEnumerable<IConstraint> Visit(TaperLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
            var bodyLength = Parameters.Get<BodyLength>();
            var shoulderLength = Parameters.Get<ShoulderLength>();
            // The taper must fit strictly inside the part of the body not taken by the shoulder.
            // For example, a body of 50 and a shoulder of 20 allow any taper below 30. The label
            // joins both resource names with a minus sign.
            yield return new Constraint(EComparer.LessThan, bodyLength - shoulderLength, $"{Resources.BodyLength} - {Resources.ShoulderLength}", parameter);
            var shaftDiameter = Parameters.Get<ShaftDiameter>();
            var shoulderDiameter = Parameters.Get<ShoulderDiameter>();
            var message = string.Format(Resources.XAndYAreEqual, Resources.ShaftDiameter, Resources.ShoulderDiameter);
            // Uses the same pattern as the flat mill's taper check, but compares the shaft and
            // shoulder diameters instead. The lambda closes over the two values read just above.
            yield return new NonActiveConstraint(() => shaftDiameter != shoulderDiameter, message);
        }

        public override IEnumerable<IConstraint> Visit(ShoulderDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            var shaftDiameter = Parameters.Get<ShaftDiameter>();
            // Shoulder diameter must be at most both the shaft and the flute diameter, so equal
            // diameters pass both checks.
            yield return new Constraint(EComparer.LessThanOrEqualTo, shaftDiameter, Resources.ShaftDiameter, parameter);
            var fluteDiameter = Parameters.Get<FluteDiameter>();
            yield return new Constraint(EComparer.LessThanOrEqualTo, fluteDiameter, Resources.FluteDiameter, parameter);
        }
    }
}
