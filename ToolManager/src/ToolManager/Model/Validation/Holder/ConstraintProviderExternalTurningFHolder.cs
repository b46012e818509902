/*
 * Supplies constraints for F holders directly on top of the shared provider base. Each override
 * yields the generic range helpers. HeadLength, HeadWidth, HeadTopAngle and UpperHeadWidth also
 * add comparisons against computed geometry, other stored parameters or fixed 80° and 90° limits.
 */
using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using ToolManager.Model.Enums;
using ToolManager.Model.Enums.ParameterEnums;

namespace ToolManager.Model.Validation.Holder
{
  internal class ConstraintProviderExternalTurningFHolder : ConstraintProviderBase
  {
    public ConstraintProviderExternalTurningFHolder(Component component) : base(component)
    {

    }

    public override IEnumerable<IConstraint> Visit(HeadLength parameter)
    {
      yield return LessThanHugeValue(parameter);

      double heightHead = ComputationDictionary["HeightOfHeadBackTriangle"];

      yield return GreaterZero(parameter);

      yield return new Constraint(EComparer.GreaterThanOrEqualTo, heightHead, Resources.HeightOfHeadTriangle, parameter);
    }

    public override IEnumerable<IConstraint> Visit(HeadWidth parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterZero(parameter);
      double shankWidth = Parameters.Get<ShankWidth>(0d);

      // The head width bound adds the computed front triangle width to the shank width, for
      // example 4 + 20 gives 24.
      double value = ComputationDictionary["WidthOfHeadFrontTriangle"] + shankWidth;

      // The unit system falls back to Metric when none is stored, and it decides the interface
      // unit used for the label.
      EUnit converted = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric))
        .GetInterfaceUnit(parameter.Measurement);

      // The constraint keeps the internal-unit value, while its label is that same value converted
      // to the interface unit and turned into a string.
      yield return new Constraint(EComparer.GreaterThanOrEqualTo, value, UnitConverter.Convert(value, UnitHelper.GetInternalUnit(parameter.Measurement), converted).ToString(), parameter);
      yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankWidth, Resources.ShankWidth, parameter);
    }

    public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(ShankLength parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterEqualZero(parameter);

      yield return new Constraint(EComparer.LessThanOrEqualTo, 90, "90°", parameter);
      yield return new Constraint(EComparer.GreaterThanOrEqualTo, 80, "80°", parameter);
    }

    public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
    {
      yield return LessThanHugeValue(parameter);

      double head = Parameters.Get<HeadWidth>(0d);

      // UpperHeadWidth is bounded by HeadWidth, and the non-negative check comes after this
      // comparison in the yielded order.
      yield return new Constraint(EComparer.LessThanOrEqualTo, head, Resources.HeadWidth, parameter);
      yield return GreaterEqualZero(parameter);
    }
  }
}
