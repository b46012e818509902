/*
 * Supplies constraints for the standard G holder. HeadLength extends the base G holder constraints
 * with a total cutting height. HeadTopAngle and UpperHeadWidth build their own lists. The angle is
 * bounded below by a value derived from the computed back angle and by a fixed 60°, and above by a
 * fixed 90°.
 */
using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
  internal class ConstraintProviderExternalTurningGHolderStandard : ConstraintProviderExternalTurningGHolder
  {
    public ConstraintProviderExternalTurningGHolderStandard(Component component) : base(component)
    {

    }

    public override IEnumerable<IConstraint> Visit(HeadLength parameter)
    {
      foreach (IConstraint item in base.Visit(parameter))
        yield return item;

      double topAngleCuttingHeight = ComputationDictionary["HeightOfHeadTopAngleTriangle"];
      // The total height is the back triangle height plus the top-angle triangle height.
      double heightOfTotalCutting = ComputationDictionary["HeightOfHeadBackTriangle"] + topAngleCuttingHeight;

      yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightOfTotalCutting, Resources.HeightOfHeadTriangle, parameter);
    }

    public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
    {
      yield return LessThanHugeValue(parameter);

      double backHeadAngle = ComputationDictionary["HeadBackAngle"]; 
      // For example, a back angle of 25 gives a lower bound of 65, which is tighter than the fixed
      // 60° bound.
      double minAngle = 90 - backHeadAngle;

      EUnit converted = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric))
        .GetInterfaceUnit(parameter.Measurement);

      // Only the label is converted to the interface unit, and the compared value stays in the
      // internal unit.
      yield return new Constraint(EComparer.GreaterThanOrEqualTo, minAngle, UnitConverter.Convert(minAngle, UnitHelper.GetInternalUnit(parameter.Measurement), converted).ToString(), parameter);
      yield return new Constraint(EComparer.GreaterThanOrEqualTo, 60, "60°", parameter);
      yield return new Constraint(EComparer.LessThanOrEqualTo, 90, "90°", parameter);
    }

    public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
    {
      yield return LessThanHugeValue(parameter);

      double head = Parameters.Get<FunctionalWidth>(0d);

      yield return new Constraint(EComparer.LessThanOrEqualTo, head, Resources.FunctionalWidth, parameter);
      yield return GreaterZero(parameter);
    }
  }
}
