/*
 * Supplies the C holder's shank checks, keeping shank width and shank length below the huge-value
 * limit and above zero. Parameters not overridden here get whatever ConstraintProviderBase
 * returns.
 */
using System.Collections.Generic;
using ToolManager.Model.LibraryItems;

namespace ToolManager.Model.Validation.Holder;

internal class ConstraintProviderExternalTurningCHolder(Component component) : ConstraintProviderBase(component)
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
