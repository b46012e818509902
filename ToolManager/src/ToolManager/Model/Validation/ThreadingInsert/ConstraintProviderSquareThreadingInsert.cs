/*
 * Supplies the bounds for the geometry of a square threading insert, with one Visit iterator for
 * each parameter type it checks. Every parameter must stay below the huge-value limit. Width and
 * hole diameter are checked against other values read from Parameters, and together they form a
 * strict chain.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.ThreadingInsert
{
  public class ConstraintProviderSquareThreadingInsert : ConstraintProviderBase
  {
    public ConstraintProviderSquareThreadingInsert(Component component) 
      : base(component)
    {
    }

    /// <summary>
    /// Width must be strictly positive and strictly less than the theoretical cutting edge length.
    /// </summary>
    public override IEnumerable<IConstraint> Visit(InsertWidth parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterZero(parameter);
      
      var tcel = Parameters.Get<TheoreticalCuttingEdgeLength>();
      yield return new Constraint(EComparer.LessThan, tcel, Resources.TheoreticalCuttingEdgeLength, parameter);
    }

    /// <summary>
    /// Zero is allowed for the hole diameter, but it must stay strictly below the width, so hole
    /// &lt; width &lt; edge length.
    /// </summary>
    public override IEnumerable<IConstraint> Visit(FixingHoleDiameter parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterEqualZero(parameter);

      var insertWidth = Parameters.Get<InsertWidth>();
      yield return new Constraint(EComparer.LessThan, insertWidth, Resources.InsertWidth, parameter);
    }

    /// <summary>
    /// Edge length and profile distance get only range checks and no cross-parameter limits.
    /// </summary>
    public override IEnumerable<IConstraint> Visit(TheoreticalCuttingEdgeLength parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterEqualZero(parameter);
    }

    public override IEnumerable<IConstraint> Visit(ProfileDistanceEx parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterEqualZero(parameter);
    }
  }
}
