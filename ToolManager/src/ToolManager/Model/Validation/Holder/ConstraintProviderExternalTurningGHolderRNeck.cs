/*
 * Supplies constraints for the neck form of the R G holder. HeadLength adds a circle-radius bound
 * to the base G holder constraints. It also adds an outline bound derived from head length, back
 * triangle height, maximum cutting depth and shank width. FunctionalWidthSecondary and
 * CuttingDepthMaximum are checked against FunctionalWidth, HeadLength and the computed
 * CircleRadius.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
  internal class ConstraintProviderExternalTurningGHolderRNeck : ConstraintProviderExternalTurningGHolder
  {
    public ConstraintProviderExternalTurningGHolderRNeck(Component component) : base(component)
    {

    }

    public override IEnumerable<IConstraint> Visit(HeadLength parameter)
    {
      foreach (IConstraint item in base.Visit(parameter))
        yield return item;

      double backHeightOfHolder = ComputationDictionary["HeightOfHeadBackTriangle"];
      double depthOfCut = Parameters.Get<CuttingDepthMaximum>(0d);
      double holderLength = Parameters.Get<HeadLength>(0d);

      double holderBody = Parameters.Get<ShankWidth>(0d);

      // The stored head length itself enters the bound that head length is checked against.
      double maxHeightInCut = Math.Max(holderLength, backHeightOfHolder + depthOfCut);

      double radius = ComputationDictionary["CircleRadius"];

      // tan 45° is 1, so this subtracts the shank width. For example, a head length of 30, back
      // height of 8 and depth of 12 give max(30, 20) = 30, and a shank of 16 leaves 14.
      double minHeight = maxHeightInCut - Math.Tan(45 * Math.PI / 180) * holderBody;

      yield return new Constraint(EComparer.GreaterThanOrEqualTo, radius, Resources.CircleRadius, parameter);
      yield return new Constraint(EComparer.GreaterThan, minHeight, Resources.OutlineOfHolder, parameter);
    }

    public override IEnumerable<IConstraint> Visit(FunctionalWidthSecondary parameter)
    {
      double width = Parameters.Get<FunctionalWidth>(0d);
      yield return GreaterEqualZero(parameter);

      yield return new Constraint(EComparer.LessThan, width, Resources.FunctionalWidth, parameter);
    }

    public override IEnumerable<IConstraint> Visit(CuttingDepthMaximum parameter)
    {
      double holderLength = Parameters.Get<HeadLength>(0d);
      double radius = ComputationDictionary["CircleRadius"];

      yield return GreaterZero(parameter);
      yield return LessThanHugeValue(parameter);

      // Depth is compared with HeadLength, and strictly with CircleRadius.
      yield return new Constraint(EComparer.LessThanOrEqualTo, holderLength, Resources.HeadLength, parameter);
      yield return new Constraint(EComparer.GreaterThan, radius, Resources.CircleRadius, parameter);
    }
  }
}
