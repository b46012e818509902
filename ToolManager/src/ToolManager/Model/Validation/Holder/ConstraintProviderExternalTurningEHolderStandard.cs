/*
 * Supplies constraints for the standard E holder variant. Every override here starts with the
 * generic range helpers (below the huge-value limit, then positive or non-negative). Most then add
 * comparisons against computed geometry or against other stored parameters. No override calls
 * base.Visit, and ShankLength is left to the E holder base class.
 */
using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using ToolManager.Model.Enums;

namespace ToolManager.Model.Validation.Holder
{
  internal class ConstraintProviderExternalTurningEHolderStandard : ConstraintProviderExternalTurningEHolder
  {
    public ConstraintProviderExternalTurningEHolderStandard(Component component) : base(component)
    {

    }

    /// <summary>
    /// The dictionary reads sit between the two range checks, so under lazy enumeration they run
    /// only after the first constraint has been consumed.
    /// </summary>
    public override IEnumerable<IConstraint> Visit(HeadLength parameter)
    {
      yield return LessThanHugeValue(parameter);

      double heightHead = ComputationDictionary["HeadCuttingHeight"];
      double heightTop = ComputationDictionary["HeightToTopFromCuttingSide"];

      yield return GreaterZero(parameter);

      yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightHead, Resources.HeightOfHeadTriangle, parameter);
      yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightTop, Resources.HeightToTopFromCuttingSide, parameter);
    }

    public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(HeadWidth parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterZero(parameter);

      // ShankWidth is read with 0d passed as the default, and the LessThanOrEqualTo bound ties
      // head width to the current shank width.
      double shankWidth = Parameters.Get<ShankWidth>(0d);

      yield return new Constraint(EComparer.LessThanOrEqualTo, shankWidth, Resources.ShankWidth, parameter);
    }

    public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterZero(parameter);

      double headWidth = Parameters.Get<HeadWidth>(0d);

      yield return new Constraint(EComparer.LessThan, headWidth, Resources.HeadWidth, parameter);
    }

    /// <summary>
    /// This follows the same pattern as the D holder, but with a fixed 60° to 80° pair.
    /// </summary>
    public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterEqualZero(parameter);

      yield return new Constraint(EComparer.LessThanOrEqualTo, 80, "80°", parameter);
      yield return new Constraint(EComparer.GreaterThanOrEqualTo, 60, "60°", parameter);
    }
  }
}
