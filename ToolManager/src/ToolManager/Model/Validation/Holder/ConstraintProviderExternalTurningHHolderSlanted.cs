/*
 * Supplies constraints for the slanted H holder on top of the H holder base, and no override calls
 * base.Visit. HeadLength is bounded by computed triangle heights. FunctionalWidth, UpperHeadWidth
 * and HeadWidth are bounded against each other and against the stored ShankWidth.
 */
using System.Collections.Generic;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
  internal class ConstraintProviderExternalTurningHHolderSlanted : ConstraintProviderExternalTurningHHolder
  {
    public ConstraintProviderExternalTurningHHolderSlanted(Component component) : base(component)
    {

    }

    public override IEnumerable<IConstraint> Visit(HeadLength parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterZero(parameter);

      double topFront = ComputationDictionary["HeightOfUpperTriangle"];
      double bottomFront = ComputationDictionary["HeightOfLowerTriangle"];
      // The upper and lower triangle heights add into one bound, for example 7 + 5 gives 12. It is
      // checked alongside the insert triangle height under the same label.
      double full = topFront + bottomFront;
      double frontInsert = ComputationDictionary["HeightOfInsertTriangle"];

      yield return new Constraint(Enums.EComparer.GreaterThanOrEqualTo, full, Resources.HeightOfHeadTriangle, parameter);
      yield return new Constraint(Enums.EComparer.GreaterThanOrEqualTo, frontInsert, Resources.HeightOfHeadTriangle, parameter);
    }


    public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
    {
      yield return LessThanHugeValue(parameter);

      double shank = Parameters.Get<ShankWidth>(0d);
      double head = Parameters.Get<HeadWidth>(0d);

      // FunctionalWidth gets GreaterThanOrEqualTo bounds from both ShankWidth and HeadWidth, while
      // HeadWidth and UpperHeadWidth are in turn bounded by FunctionalWidth.
      yield return new Constraint(Enums.EComparer.GreaterThanOrEqualTo, shank, Resources.ShankWidth, parameter);
      yield return new Constraint(Enums.EComparer.GreaterThanOrEqualTo, head, Resources.HeadWidth, parameter);
    }

    public override IEnumerable<IConstraint> Visit(UpperHeadWidth parameter)
    {
      yield return LessThanHugeValue(parameter);

      double head = Parameters.Get<FunctionalWidth>(0d);

      yield return new Constraint(Enums.EComparer.LessThanOrEqualTo, head, Resources.FunctionalWidth, parameter);
      yield return GreaterZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(HeadWidth parameter)
    {
      yield return LessThanHugeValue(parameter);

      // Here the positive check is yielded before the FunctionalWidth bound, the reverse of the
      // order in UpperHeadWidth.
      double head = Parameters.Get<FunctionalWidth>(0d);

      yield return GreaterZero(parameter);
      yield return new Constraint(Enums.EComparer.LessThanOrEqualTo, head, Resources.FunctionalWidth, parameter);
    }
  }
}
