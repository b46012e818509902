/*
 * Supplies constraints for the W variant of the D holder through visitor overrides that yield
 * IConstraint objects lazily. No override here calls base.Visit, so each one starts from its own
 * range checks. HeadLength and ShankWidth also add comparisons against values read from
 * ComputationDictionary.
 */
using ToolManager.Model.Parameters;
using System.Collections.Generic;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Enums;

namespace ToolManager.Model.Validation.Holder
{
  internal class ConstraintProviderExternalTurningDHolderW : ConstraintProviderExternalTurningDHolder
  {
    public ConstraintProviderExternalTurningDHolderW(Component component) : base(component)
    {

    }

    public override IEnumerable<IConstraint> Visit(HeadLength parameter)
    {
      yield return GreaterEqualZero(parameter);

      double backHeightOfRightHolder = ComputationDictionary["HeightOfRightHeadBackTriangle"];
      double topHeightOfRightHolder = ComputationDictionary["HeightOfRightHeadBackTopTriangle"];
      double leftFrontHeightOfHolder = ComputationDictionary["HeightOfLeftHeadFrontTriangle"];
      double topOfLeftFrontHeightOfHolder = ComputationDictionary["HeightOfLeftHeadFrontTopTriangle"];

      // Each bound sums two stacked triangle heights, for example a back height of 6 and a top
      // height of 2 give 8. Both sums carry the same resource label.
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

      // ShankWidth is compared against the computed FullWidth but labelled with the HeadWidth
      // resource.
      double width = ComputationDictionary["FullWidth"];
      yield return new Constraint(EComparer.LessThanOrEqualTo, width, Resources.HeadWidth, parameter);
    }
  }
}
