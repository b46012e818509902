/*
 * Supplies validation constraints for the standard D holder variant by overriding visitor methods
 * per parameter type, and each override yields IConstraint objects lazily. HeadLength, HeadWidth
 * and FunctionalWidth first pass through every constraint that the base D holder class yields.
 * They then add comparisons against computed geometry or against other stored parameters.
 * HeadTopAngle does not call base and yields only its own checks.
 */
using ToolManager.Model.Parameters;
using System.Collections.Generic;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Enums;

namespace ToolManager.Model.Validation.Holder
{
  internal class ConstraintProviderExternalTurningDHolderStandard : ConstraintProviderExternalTurningDHolder
  {
    public ConstraintProviderExternalTurningDHolderStandard(Component component) : base(component)
    {

    }

    /// <summary>
    /// Because this is an iterator, the two ComputationDictionary reads run only when a caller
    /// enumerates past the base constraints.
    /// </summary>
    public override IEnumerable<IConstraint> Visit(HeadLength parameter)
    {
      foreach (IConstraint constraint in base.Visit(parameter))
        yield return constraint;

      double cuttingHeight = ComputationDictionary["HeadCuttingHeight"];
      double heightToTop = ComputationDictionary["HeightToTopFromCuttingSide"];

      yield return new Constraint(EComparer.GreaterThanOrEqualTo, cuttingHeight, Resources.HeightOfHeadTriangle, parameter);
      yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightToTop, Resources.HeightToTopFromCuttingSide, parameter);
    }

    public override IEnumerable<IConstraint> Visit(HeadWidth parameter)
    {
      foreach (IConstraint constraint in base.Visit(parameter))
        yield return constraint;

      double shank = Parameters.Get<ShankWidth>(0d);

      yield return new Constraint(EComparer.LessThanOrEqualTo, shank, Resources.ShankWidth, parameter);
    }

    public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
    {
      foreach (IConstraint constraint in base.Visit(parameter))
        yield return constraint;

      double head = Parameters.Get<HeadWidth>(0d);

      yield return new Constraint(EComparer.LessThan, head, Resources.HeadWidth, parameter);
    }

    /// <summary>
    /// With no base call, this yields only the generic range checks plus fixed 80° and 90° limits
    /// that carry literal labels instead of resource strings.
    /// </summary>
    public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterEqualZero(parameter);

      yield return new Constraint(EComparer.LessThanOrEqualTo, 90, "90°", parameter);
      yield return new Constraint(EComparer.GreaterThanOrEqualTo, 80, "80°", parameter);
    }
  }
}
