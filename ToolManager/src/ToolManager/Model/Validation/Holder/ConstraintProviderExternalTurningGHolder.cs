/*
 * Supplies the G holder's constraints. Head length, shank width and shank length get the
 * huge-value and positive checks, and functional width is also tied to the current shank width.
 * Constraints are produced lazily as the caller enumerates each Visit result.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder;

internal class ConstraintProviderExternalTurningGHolder(Component component) : ConstraintProviderBase(component)
{
    public override IEnumerable<IConstraint> Visit(HeadLength parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);
        yield return GreaterZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);
        // Zero is accepted for functional width, unlike the strictly positive dimensions elsewhere
        // in this class.
        yield return GreaterEqualZero(parameter);

        // variable validation
        double shankWidth = Parameters.Get<ShankWidth>();
        // Shank width is read at enumeration time, so editing it moves this bound. With shank
        // width 25, for example, the GreaterThanOrEqualTo comparison needs a functional width of
        // 25 or more.
        yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankWidth, Resources.ShankWidth, parameter);
    }

    public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);
        yield return GreaterZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(ShankLength parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);
        yield return GreaterZero(parameter);
    }
}
