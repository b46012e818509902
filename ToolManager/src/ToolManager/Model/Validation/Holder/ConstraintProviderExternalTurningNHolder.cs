/*
 * Supplies the N holder's shank checks, which only require shank width and length to be greater
 * than zero, with no huge-value limit.
 */
using System.Collections.Generic;
using ToolManager.Model.LibraryItems;

namespace ToolManager.Model.Validation.Holder;

internal class ConstraintProviderExternalTurningNHolder(Component component) : ConstraintProviderBase(component)
{
    public override IEnumerable<IConstraint> Visit(Parameters.ShankWidth parameter)
    {
        // default validation
        yield return GreaterZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(Parameters.ShankLength parameter)
    {
        // default validation
        yield return GreaterZero(parameter);
    }
}
