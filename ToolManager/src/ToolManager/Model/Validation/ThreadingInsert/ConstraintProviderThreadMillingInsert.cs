/*
 * Validates the dimensions of a thread milling insert, and the multi-point providers inherit these
 * overloads. Each Visit is an iterator that pairs a range check with bounds taken from other
 * parameters, so length, width, pitch and hole diameter are read as the caller enumerates. Length
 * is tied to pitch, hole diameter and width. Width and hole diameter are tied to each other.
 */
using System;
using System.Collections.Generic;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.ThreadingInsert
{
  public class ConstraintProviderThreadMillingInsert : ConstraintProviderBase
  {
    public ConstraintProviderThreadMillingInsert(Component component)
      : base(component)
    {
      
    }

    /// <summary>
    /// The length must be positive, at least four times the pitch (a pitch of 1.5 needs at least
    /// 6.0), and strictly greater than both the hole diameter and the width.
    /// </summary>
    public override IEnumerable<IConstraint> Visit(InsertLength parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterZero(parameter);

      var threadPitch = Parameters.Get<ThreadPitch>();
      yield return new Constraint(EComparer.GreaterThanOrEqualTo, 4 * threadPitch,
        $"4 * {Resources.ThreadPitch}", parameter);

      var holeDia = Parameters.Get<FixingHoleDiameter>();
      yield return new Constraint(EComparer.GreaterThan, holeDia, Resources.FixingHoleDiameter, parameter);

      // Halving here and doubling below gives the full width, so a width of 10 yields a bound of
      // 10, even though the label says TriangleWidth.
      var insertWidth = Parameters.Get<InsertWidth>() / 2.0;
      yield return new Constraint(EComparer.GreaterThan, 2 * insertWidth,
        $"2 * {Resources.TriangleWidth}", parameter);
    }

    public override IEnumerable<IConstraint> Visit(InsertWidth parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterZero(parameter);

      var holeDia = Parameters.Get<FixingHoleDiameter>();
      yield return new Constraint(EComparer.GreaterThan, holeDia, Resources.FixingHoleDiameter, parameter);
    }

    /// <summary>
    /// Pitch gets no cross-parameter bound, so other limits that depend on it are checked only when
    /// those parameters are visited.
    /// </summary>
    public override IEnumerable<IConstraint> Visit(ThreadPitch parameter)
    {
      yield return GreaterZero(parameter);
      yield return LessThanHugeValue(parameter);
    }

    public override IEnumerable<IConstraint> Visit(FixingHoleDiameter parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterEqualZero(parameter);

      var insertWidth = Parameters.Get<InsertWidth>();
      // sqrt(2·(w/2)²)/2 is w/(2√2), and doubling it gives w/√2, so a width of 10 caps the hole
      // diameter at about 7.07.
      var iscRadius = Math.Sqrt(Math.Pow(insertWidth / 2.0, 2.0) + Math.Pow(insertWidth / 2.0, 2.0)) / 2.0;
      yield return new Constraint(EComparer.LessThanOrEqualTo, 2 * iscRadius,
        Resources.FixingHoleDiameter, parameter);
    }
  }
}
