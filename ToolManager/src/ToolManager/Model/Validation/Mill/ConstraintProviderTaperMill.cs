/*
 * Validates taper mill parameters by combining helper sequences inherited from
 * ConstraintProviderCommonDrillMill with taper-specific rules. The corner radius ties the checks
 * together. It bounds flute diameter from below, cannot exceed half that diameter or the flute
 * length, and shoulder and flute lengths must each be at least as long as it. Each override is a
 * lazy iterator, so every related parameter is read only when enumeration reaches it.
 */
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Mill
{
    internal class ConstraintProviderTaperMill : ConstraintProviderCommonDrillMill
    {
        public ConstraintProviderTaperMill(Component component) : base(component)
        { }

        public override IEnumerable<IConstraint> Visit(FluteDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            var cornerRadius = Parameters.Get<CornerRadius>();

            // Flute diameter must be at least twice the corner radius, so a radius of 3 requires 6
            // or more. The text combines the corner radius label with "* 2".
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, 2 * cornerRadius,
                $"{Resources.CornerRadius} * 2" , parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShoulderDiameter parameter)
        {
            // Shoulder diameter delegates entirely to the common mill sequence.
            foreach (var constraint in CommonMillShoulderDiameter(parameter))
            {
                yield return constraint;
            }
        }

        public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
        {
            yield return LessThanHugeValue(parameter);
            // Corner radius uses GreaterEqualZero, unlike the diameters. Its upper limits mirror
            // the FluteDiameter rule, so a flute diameter of 6 allows a radius up to 3, and it
            // also may not exceed the flute length.
            yield return GreaterEqualZero(parameter);

            var fluteDiameter = Parameters.Get<FluteDiameter>();
            var fluteLength = Parameters.Get<FluteLength>();

            yield return new Constraint(EComparer.LessThanOrEqualTo, fluteDiameter / 2,
                Resources.HalfOfFluteDiameter, parameter);

            yield return new Constraint(EComparer.LessThanOrEqualTo, fluteLength,
                Resources.FluteLength, parameter);
        }

        public override IEnumerable<IConstraint> Visit(BodyLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (var constraint in CommonMillBodyLength(parameter))
            {
                yield return constraint;
            }
        }

        public override IEnumerable<IConstraint> Visit(ShoulderLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (var constraint in CommonMillShoulderLength(parameter))
            {
                yield return constraint;
            }
            
            // After the common shoulder checks, shoulder length must also be at least the corner
            // radius, matching the flute length rule below.
            var cornerRadius = Parameters.Get<CornerRadius>();

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerRadius,
                Resources.CornerRadius, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FluteLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (var constraint in CommonMillFluteLength(parameter))
            {
                yield return constraint;
            }
            var cornerRadius = Parameters.Get<CornerRadius>();

            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerRadius,
                Resources.CornerRadius, parameter);
        }


        public override IEnumerable<IConstraint> Visit(TaperAngle parameter)
        {
            yield return LessThanHugeValue(parameter);
            // Both bounds are strict, so the taper angle must lie strictly between 0° and 90°.
            yield return new Constraint(EComparer.LessThan, 90.0, "90°", parameter);
            yield return new Constraint(EComparer.GreaterThan, 0.0, "0°", parameter);
        }
    }
}
