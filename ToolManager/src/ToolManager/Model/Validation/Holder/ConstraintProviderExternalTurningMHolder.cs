/*
 * Supplies the M holder's constraints, with head rules like the standard H holder's but a head top
 * angle of 75 to 80 degrees. Head length must reach two heights from the computation dictionary,
 * head width is capped by shank width, and functional width must stay strictly below head width.
 * Shank width and length only need to be positive, and no rule here applies the huge-value check.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder;

internal class ConstraintProviderExternalTurningMHolder(Component component) : ConstraintProviderBase(component)
{
    public override IEnumerable<IConstraint> Visit(HeadLength parameter)
    {
        // Both keys are read when enumeration starts. The two height constraints are independent,
        // so head length has to meet the larger of the two.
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

        // LessThan is strict. With head width 12, for example, functional width must be below 12,
        // so equal widths fail.
        double headWidth = Parameters.Get<HeadWidth>();

        // variable validation
        yield return new Constraint(EComparer.LessThan, headWidth, Resources.HeadWidth, parameter);
    }

    public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
    {
        // default validation
        yield return GreaterZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(ShankLength parameter)
    {
        // default validation
        yield return GreaterZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
    {
        // default validation
        yield return GreaterEqualZero(parameter);
        yield return new Constraint(EComparer.LessThanOrEqualTo, 80, "80°", parameter);
        yield return new Constraint(EComparer.GreaterThanOrEqualTo, 75, "75°", parameter);
    }
}
