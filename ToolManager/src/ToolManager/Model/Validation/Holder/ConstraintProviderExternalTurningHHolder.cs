/*
 * Supplies the H holder's shank checks, keeping shank width and length below the huge-value limit
 * and above zero. ConstraintProviderExternalTurningHHolderStandard inherits these checks and adds
 * head rules.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;

namespace ToolManager.Model.Validation.Holder;

internal class ConstraintProviderExternalTurningHHolder(Component component) : ConstraintProviderBase(component)
{
    public override IEnumerable<IConstraint> Visit(Parameters.ShankWidth parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);
        yield return GreaterZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(Parameters.ShankLength parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);
        yield return GreaterZero(parameter);
    }
}
