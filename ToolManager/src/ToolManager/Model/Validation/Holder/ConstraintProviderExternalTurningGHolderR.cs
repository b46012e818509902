/*
 * Supplies constraints for the R variant of the G holder, whose checks depend on the expected
 * insert diameter. HeadLength extends the base G holder constraints with two cutting-height
 * bounds. HeadWidth, HeadTopAngle, ExpectedInsertDiameter and FunctionalWidthSecondary build their
 * own lists. Several bounds derive from the insert radius, which is half the stored
 * ExpectedInsertDiameter, combined with computed triangle heights or with FunctionalWidth.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using ToolManager.Model.Enums;

namespace ToolManager.Model.Validation.Holder
{
  internal class ConstraintProviderExternalTurningGHolderR : ConstraintProviderExternalTurningGHolder
  {
    public ConstraintProviderExternalTurningGHolderR(Component component) : base(component)
    {

    }

    public override IEnumerable<IConstraint> Visit(HeadLength parameter)
    {
      foreach (IConstraint item in base.Visit(parameter))
        yield return item;

      // The radius is half the stored diameter, for example 10 gives 5.
      double toolcuttingRadius = Parameters.Get<ExpectedInsertDiameter>(0d) / 2;
      double heightTopTriangle = ComputationDictionary["HeightOfHeadTopTriangle"];
      double heightOfTopTriangle = ComputationDictionary["HeightOfUpperHeadTopTriangle"];
      double heightBackTriangle = ComputationDictionary["HeightOfHeadBackTriangle"];
      double heightZFrontTriangle = ComputationDictionary["InsertRHeightOfFrontTriangle"];

      // For example, a top triangle of 12 minus an upper top triangle of 4 plus a back triangle of
      // 6 gives 14. The insert-based bound below would be a front triangle of 3 plus a radius of
      // 5, which gives 8.
      double cuttingHeight = heightTopTriangle - heightOfTopTriangle + heightBackTriangle;
      double correctCuttingHeight = heightZFrontTriangle + toolcuttingRadius;

      yield return new Constraint(EComparer.GreaterThanOrEqualTo, cuttingHeight, Resources.HeightOfHeadTriangle, parameter);
      yield return new Constraint(EComparer.GreaterThanOrEqualTo, correctCuttingHeight, Resources.HeightOfHeadTriangle, parameter);
    }

    public override IEnumerable<IConstraint> Visit(HeadWidth parameter)
    {
      yield return LessThanHugeValue(parameter);

      double shankWidth = Parameters.Get<ShankWidth>(0d);
      double head = Parameters.Get<FunctionalWidth>(0d);

      yield return new Constraint(EComparer.GreaterThanOrEqualTo, shankWidth, Resources.ShankWidth, parameter);
      yield return new Constraint(EComparer.LessThanOrEqualTo, head, Resources.FunctionalWidth, parameter);
    }

    public override IEnumerable<IConstraint> Visit(HeadTopAngle parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterEqualZero(parameter);

      yield return new Constraint(EComparer.LessThanOrEqualTo, 90, "90°", parameter);
      yield return new Constraint(EComparer.GreaterThanOrEqualTo, 45, "45°", parameter);
    }

    public override IEnumerable<IConstraint> Visit(ExpectedInsertDiameter parameter)
    {
      // The radius is read from the stored parameters, not from the visited parameter object.
      double toolcuttingRadius = Parameters.Get<ExpectedInsertDiameter>(0d) / 2;
      double toolcuttingFunctionalWidth = Parameters.Get<FunctionalWidth>(0d);

      // tan 45° is 1 and sin 45° is about 0.707, so a back height of 6 and a radius of 5 give 6 -
      // 5 + 3.54 = 4.54. A FunctionalWidth of 20 then gives a bound of 15.46.
      double correctSecondaryHoleRadius = (
        ComputationDictionary["HeightOfHeadBackTriangle"]
        - toolcuttingRadius
        + toolcuttingRadius * Math.Sin(45 * Math.PI / 180)
      )
      /
      Math.Tan(45 * Math.PI / 180);

      yield return new Constraint(EComparer.LessThanOrEqualTo, toolcuttingFunctionalWidth - correctSecondaryHoleRadius, Resources.OutlineOfHolder, parameter);
      yield return LessThanHugeValue(parameter);
      yield return GreaterZero(parameter);

      yield return new Constraint(EComparer.LessThanOrEqualTo, toolcuttingFunctionalWidth, Resources.FunctionalWidth, parameter);
    }

    public override IEnumerable<IConstraint> Visit(FunctionalWidthSecondary parameter)
    {
      double toolcuttingFunctionalWidth = Parameters.Get<FunctionalWidth>(0d);
      yield return GreaterEqualZero(parameter);

      double toolcuttingRadius = Parameters.Get<ExpectedInsertDiameter>(0d) / 2;

      // This is the cosine of HeadTopAngle in degrees times the radius, for example 60° and a
      // radius of 5 give 2.5.
      double correctFirstHoleDiameter = Math.Cos(Parameters.Get<HeadTopAngle>(0d) * Math.PI / 180) * toolcuttingRadius;

      // With a FunctionalWidth of 20, the bound is 20 - (5 + 2.5) = 12.5, labelled with the
      // UpperHeadWidth resource.
      yield return new Constraint(EComparer.LessThanOrEqualTo, toolcuttingFunctionalWidth - (toolcuttingRadius + correctFirstHoleDiameter), Resources.UpperHeadWidth, parameter);
    }
  }
}
