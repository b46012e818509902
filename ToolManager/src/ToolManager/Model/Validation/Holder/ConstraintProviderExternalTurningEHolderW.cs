/*
 * Supplies constraints for the W variant of the E holder, and its three overrides match the D
 * holder W variant line for line. No override calls base.Visit. As a result, HeadLength gets only
 * a non-negative check plus the triangle bounds, with no huge-value limit.
 */
using System.Collections.Generic;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using ToolManager.Model.Enums;

namespace ToolManager.Model.Validation.Holder
{
  internal class ConstraintProviderExternalTurningEHolderW : ConstraintProviderExternalTurningEHolder
  {
    public ConstraintProviderExternalTurningEHolderW(Component component) : base(component)
    {

    }

    public override IEnumerable<IConstraint> Visit(HeadLength parameter)
    {
      yield return GreaterEqualZero(parameter);

      double backHeightOfRightHolder = ComputationDictionary["HeightOfRightHeadBackTriangle"];
      double topHeightOfRightHolder = ComputationDictionary["HeightOfRightHeadBackTopTriangle"];
      double leftFrontHeightOfHolder = ComputationDictionary["HeightOfLeftHeadFrontTriangle"];
      double topOfLeftFrontHeightOfHolder = ComputationDictionary["HeightOfLeftHeadFrontTopTriangle"];

      // heightTop adds the right back and back-top triangle heights, and heightTopFrontTriangle
      // adds the left front and front-top heights, for example 5 + 3 gives 8.
      double heightTop = (topHeightOfRightHolder + backHeightOfRightHolder);
      double heightTopFrontTriangle = (topOfLeftFrontHeightOfHolder + leftFrontHeightOfHolder);

      yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightTop, Resources.HeightOfTopTriangles, parameter);
      yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightTopFrontTriangle, Resources.HeightOfTopTriangles, parameter);
    }

    public override IEnumerable<IConstraint> Visit(ExpectedCuttingEdgeLength parameter)
    {
      yield return GreaterZero(parameter);
      yield return LessThanHugeValue(parameter);
    }

    public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
    {
      yield return GreaterZero(parameter);
      yield return LessThanHugeValue(parameter);

      // FullWidth comes from ComputationDictionary and is labelled with the HeadWidth resource.
      double width = ComputationDictionary["FullWidth"];
      yield return new Constraint(EComparer.LessThanOrEqualTo, width, Resources.HeadWidth, parameter);
    }
  }
}
