/*
 * Holds the shared constraints for the S holder variants. Functional width must be positive and is
 * compared against shank width; shank width and length must be positive and below the huge-value
 * cap. Both subclasses inherit these three overrides unchanged.
 */
namespace ToolManager.Model.Validation.Holder
{
    using ToolManager.Model.Enums;
    using ToolManager.Model.LibraryItems;
    using ToolManager.Model.Parameters;
    using System.Collections.Generic;

    internal class ConstraintProviderExternalTurningSHolder : ConstraintProviderBase
    {
        public ConstraintProviderExternalTurningSHolder(Component component)
            : base(component)
        {
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            // This is read before the first yield, so it runs on the first MoveNext.
            double shankWidth = this.Parameters.Get<ShankWidth>();

            yield return GreaterZero(parameter);
            yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankWidth, Resources.ShankWidth, parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }
    }
}
