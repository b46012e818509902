/*
 * Adds head rules for the standard H holder on top of the inherited shank checks. Head length must
 * clear two heights read from the computation dictionary. Head width is capped by shank width, and
 * functional width must stay below head width. The head top angle is confined to 95 to 100
 * degrees. The width rules form a chain built from current values: functional width < head width ≤
 * shank width.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder;

internal class ConstraintProviderExternalTurningHHolderStandard(Component component) : ConstraintProviderExternalTurningHHolder(component)
{
    public override IEnumerable<IConstraint> Visit(HeadLength parameter)
    {
        // Both dictionary reads happen on the first enumeration step, before any constraint is
        // yielded.
        double headCuttingHeight = ComputationDictionary["HeadCuttingHeight"];
        double heightToTopFromCuttingSide = ComputationDictionary["HeightToTopFromCuttingSide"];

        // default validation
        yield return GreaterZero(parameter);

        // constant validation
        yield return new Constraint(EComparer.GreaterThanOrEqualTo, headCuttingHeight, Resources.HeightOfHeadTriangle, parameter);
        yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightToTopFromCuttingSide, Resources.HeightToTopFromCuttingSide, parameter);
    }

    public override IEnumerable<IConstraint> Visit(HeadWidth parameter)
    {
        double shankWidth = Parameters.Get<ShankWidth>();

        // default validation
        yield return new Constraint(EComparer.LessThanOrEqualTo, shankWidth, Resources.ShankWidth, parameter);
        yield return GreaterZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
    {
        // default validation
        yield return GreaterZero(parameter);

        double headWidth = Parameters.Get<HeadWidth>();

        // variable validation
        yield return new Constraint(EComparer.LessThan, headWidth, Resources.HeadWidth, parameter);
    }

    public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
    {
        // default validation
        yield return GreaterEqualZero(parameter);
        yield return new Constraint(EComparer.LessThanOrEqualTo, 100, "100°", parameter);
        // Combined with the 100 bound, this leaves 95 to 100 inclusive. Any angle that passes both
        // also passes the GreaterEqualZero check above.
        yield return new Constraint(EComparer.GreaterThanOrEqualTo, 95, "95°", parameter);
    }
}
