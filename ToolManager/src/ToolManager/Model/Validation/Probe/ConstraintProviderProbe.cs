/*
 * Yields constraints for a probe's flute diameter, shaft diameter and body length, overriding
 * those visitors from ConstraintProviderCommonDrillMill. Each of the three gets a huge-value check
 * and a positive-value check.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Probe
{
    internal class ConstraintProviderProbe : ConstraintProviderCommonDrillMill
    {
        public ConstraintProviderProbe(Component component)
          : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(FluteDiameter parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            yield return ConstraintProviderBase.GreaterZero(parameter);
            double bodyLength = this.Parameters.Get<BodyLength>(0.0);
            // LessThan is strict, so this bound excludes a flute diameter equal to the body
            // length, for example 10 and 10.
            yield return new Constraint(EComparer.LessThan, bodyLength, Resources.BodyLength, parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShaftDiameter parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            yield return ConstraintProviderBase.GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(BodyLength parameter)
        {
            yield return ConstraintProviderBase.LessThanHugeValue(parameter);
            yield return ConstraintProviderBase.GreaterZero(parameter);
        }
    }
}
