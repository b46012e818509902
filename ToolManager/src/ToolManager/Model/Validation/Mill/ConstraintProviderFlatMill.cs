/*
 * Supplies a flat mill's validation constraints through Visit overrides. Most overrides pair the
 * upper-bound and positivity checks with the shared mill rules from
 * ConstraintProviderCommonDrillMill. Only the taper length adds a cross-parameter check of its
 * own, which compares the shaft and flute diameters.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Mill
{
    internal class ConstraintProviderFlatMill : ConstraintProviderCommonDrillMill
    {
        public ConstraintProviderFlatMill(Component component) : base(component) { }

        public override IEnumerable<IConstraint> Visit(FluteDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        /// <summary>
        /// Shoulder diameter relies entirely on the shared rule set, and no huge-value check is
        /// added here, unlike the other overrides.
        /// </summary>
        public override IEnumerable<IConstraint> Visit(ShoulderDiameter parameter)
        {
            foreach (var constraint in CommonMillShoulderDiameter(parameter))
                yield return constraint;
        }

        public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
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
            foreach (var constraint in CommonMillTaperLength(parameter))
                yield return constraint;
            // Both diameters are read once, when enumeration reaches this point, and the lambda
            // below compares those captured locals. The NonActiveConstraint's predicate is true
            // only while the shaft and flute diameters differ. Its message names both diameters
            // through the XAndYAreEqual format.
            var shaftDiam = Parameters.Get<ShaftDiameter>();
            var fluteDiam = Parameters.Get<FluteDiameter>();
            var message = string.Format(Resources.XAndYAreEqual, Resources.ShaftDiameter, Resources.FluteDiameter);
            yield return new NonActiveConstraint(() => shaftDiam != fluteDiam, message);
        }
    }
}
