/*
 * Supplies the validation constraints for one holder type by overriding one Visit method per
 * parameter type. Shank width and shank length must each be above zero and below the huge-value
 * bound, and all other parameters keep ConstraintProviderBase's rules.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
    class ConstraintProviderExternalTurningPHolder : ConstraintProviderBase
    {
        public ConstraintProviderExternalTurningPHolder(Component component)
            : base(component)
        { }

        public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }
    }
}
