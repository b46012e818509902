/*
 * Yields the corner radius constraints for an external multi-point thread milling insert and
 * inherits the length, width, pitch and hole checks from ConstraintProviderThreadMillingInsert.
 * The method is an iterator that reads the thread standard, pitch and insert width from Parameters
 * during enumeration. The ISOUnifiedRound branch uses the same pitch / 8 minimum as the external
 * triangle provider. Its upper bound is the insert width rather than an inscribed-circle radius.
 */
using System;
using System.Collections.Generic;
using ToolManager.Extensions;
using ToolManager.Helpers;
using ToolManager.Model.Enums.ParameterEnums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using Constraint = ToolManager.Model.Validation.Constraint;

namespace ToolManager.Model.Validation.ThreadingInsert
{
  public class ConstraintProviderMultiPointExternalThreadMillingInsert : ConstraintProviderThreadMillingInsert
  {
    public ConstraintProviderMultiPointExternalThreadMillingInsert(Component component) : base(component)
    {
    }

    public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
    {
      yield return GreaterEqualZero(parameter);

      var threadStandard = Parameters.GetParameter<ThreadStandard>();
      var mess1 = string.Format(Resources.XIsY, Resources.ThreadStandard, Resources.ISOUnifiedFlat);
      var mess2 = string.Format(Resources.XIsY, Resources.ThreadStandard, Resources.WhitWorth);
      Func<bool> pred1 = () => threadStandard.Value != EThreadStandard.ISOUnifiedFlat;
      Func<bool> pred2 = () => threadStandard.Value != EThreadStandard.WhitWorth;
      yield return new NonActiveConstraint(pred1, mess1);
      yield return new NonActiveConstraint(pred2, mess2);

      // Only this standard gets size limits; the two NonActiveConstraint entries above cover the
      // flat and WhitWorth standards.
      if (threadStandard.Value == EThreadStandard.ISOUnifiedRound)
      {
        yield return LessThanHugeValue(parameter);
        var minValue = Parameters.Get<ThreadPitch>() / 8.0 / Math.Sin(125.0.ToRad() / 2.0);
        var unitSystem = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
        yield return new Constraint(EComparer.GreaterThanOrEqualTo, minValue,
          UnitConverter.Convert(minValue, UnitHelper.GetInternalUnit(parameter.Measurement), unitSystem).ToString(), parameter);

        // The insert width limits the radius inclusively, so a width of 6.0 allows a radius of
        // exactly 6.0.
        var insertWidth = Parameters.Get<InsertWidth>();
        yield return new Constraint(EComparer.LessThanOrEqualTo, insertWidth, Resources.InsertWidth, parameter);
      }
    }
  }
}
