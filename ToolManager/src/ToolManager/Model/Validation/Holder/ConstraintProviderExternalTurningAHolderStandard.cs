/*
 * Extends the standard A holder rules by reusing the parent provider's constraints and adding a
 * geometry bound and range checks for the head parameters. Each Visit is an iterator, so parameter
 * reads and computation-dictionary lookups run only when a caller enumerates the result.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder;

internal class ConstraintProviderExternalTurningAHolderStandard(Component component) : ConstraintProviderExternalTurningAHolder(component)
{
    public override IEnumerable<IConstraint> Visit(HeadLength parameter)
    {
        // Parent constraints are yielded first, so callers see them before the head-triangle
        // height bound added below.
        foreach (var constraint in base.Visit(parameter))
        {
            yield return constraint;
        }
        double headTopAngle = Parameters.Get<HeadTopAngle>();
        double headWidth = Parameters.Get<HeadWidth>();

        double upperTriangle = ComputationDictionary["HeightOfUpperTriangle"];

        // constant validation
        yield return new Constraint(EComparer.GreaterThanOrEqualTo, upperTriangle, Resources.HeightOfHeadTriangle, parameter);
    }

    public override IEnumerable<IConstraint> Visit(HeadWidth parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);
        yield return GreaterZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
    {
        // default validation
        yield return LessThanHugeValue(parameter);
        yield return GreaterEqualZero(parameter);
        // Together with GreaterEqualZero this keeps the head top angle between 0 and 90 inclusive.
        yield return new Constraint(EComparer.LessThanOrEqualTo, 90, "90°", parameter);
    }
}
