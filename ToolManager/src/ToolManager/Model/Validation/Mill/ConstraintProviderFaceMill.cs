/*
 * Builds the validation constraints for a face mill's geometry parameters, with one Visit override
 * per parameter type. Each override is an iterator, so its constraints are produced lazily.
 * Sibling values such as tip diameter or corner radius are read from Parameters only when
 * enumeration reaches that line. Every override starts with its range checks and then adds
 * cross-parameter comparisons. Some overrides also splice in the shared mill length rules from
 * ConstraintProviderCommonDrillMill.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Mill
{
    internal class ConstraintProviderFaceMill : ConstraintProviderCommonDrillMill
    {
        public ConstraintProviderFaceMill(Component component) : base(component) {}

        public override IEnumerable<IConstraint> Visit(TipDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
            var shaftDiameter = Parameters.Get<FluteDiameter>();
            // Tip diameter is compared with the flute diameter, which is held in the local named
            // shaftDiameter. Visit(FluteDiameter) states the stronger opposite bound, which also
            // includes the corner radius.
            yield return new Constraint(EComparer.LessThanOrEqualTo, shaftDiameter, Resources.FluteDiameter, parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(FluteDiameter parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
            var tipDiameter = Parameters.Get<TipDiameter>();
            var cornerRadius = Parameters.Get<CornerRadius>();
            // Flute diameter must leave room for a corner radius on each side of the tip. For
            // example, with tip 10 and corner radius 1 the flute diameter must be at least 10 + 2
            // * 1 = 12.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, tipDiameter + 2 * cornerRadius, Resources.TipDiameterAndCornerChamfer, parameter);
        }

        public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
        {
            yield return LessThanHugeValue(parameter);
            // Zero is accepted here, unlike the radius mill, so a face mill may have no corner
            // radius at all.
            yield return GreaterEqualZero(parameter);
            var tipDiameter = Parameters.Get<TipDiameter>();
            var fluteLength = Parameters.Get<FluteLength>();
            // The radius is capped at half the tip diameter, so a tip of 10 allows at most 5. The
            // next constraint also caps it at the flute length.
            yield return new Constraint(EComparer.LessThanOrEqualTo, tipDiameter / 2.0, Resources.HalfOfTipDiameter, parameter);
            yield return new Constraint(EComparer.LessThanOrEqualTo, fluteLength, Resources.FluteLength, parameter);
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
            var cornerRadius = Item.Parameters.Get<CornerRadius>();
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerRadius, Resources.CornerRadius, parameter);
        }

        public override IEnumerable<IConstraint> Visit(FluteLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            foreach (var constraint in CommonMillFluteLength(parameter))
                yield return constraint;
            var cornerRadius = Item.Parameters.Get<CornerRadius>();
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, cornerRadius, Resources.CornerRadius, parameter);
            // The chamfer height is not a stored parameter. The named computation evaluates it at
            // the moment enumeration reaches this line, and the flute length must be at least that
            // height.
            var chamferDist = ComputationDictionary.Invoke("FluteHeightAfterChamfer");
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, chamferDist, Resources.ChamferDistance, parameter);
        }

        public override IEnumerable<IConstraint> Visit(TaperAngle parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterEqualZero(parameter);
            // The angle must stay strictly below 90, and the constraint uses the literal text
            // "90°" as its label instead of a resource string.
            yield return new Constraint(EComparer.LessThan, 90.0, "90°", parameter);
        }
    }
}
