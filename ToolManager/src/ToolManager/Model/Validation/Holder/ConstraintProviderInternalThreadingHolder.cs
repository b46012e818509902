/*
 * Constraints for an internal threading holder: head length, shank diameter and shank length must
 * be positive and under the huge-value bound. Functional width has the same checks and must also
 * reach at least half the shank diameter.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
    class ConstraintProviderInternalThreadingHolder : ConstraintProviderBase
    {
        public ConstraintProviderInternalThreadingHolder(Component component)
            : base(component)
        { }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankDiameter parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);

            var shankDiameter = Parameters.Get<ShankDiameter>();
            // Half the diameter is the shank radius, so a shank diameter of 16 requires a
            // functional width of at least 8.
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankDiameter / 2, Resources.ShankRadius,
                parameter);
        }
    }
}
