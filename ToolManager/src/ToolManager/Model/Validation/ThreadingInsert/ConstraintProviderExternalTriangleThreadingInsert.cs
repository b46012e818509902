/*
 * Yields the constraints that a corner radius on an external triangle threading insert must meet;
 * the other parameter checks come from ConstraintProviderTriangleThreadingInsert. Visit is an
 * iterator, so Parameters is read only while the caller enumerates it. A non-negative bound and
 * two NonActiveConstraint entries tied to the thread standard always come first, and size bounds
 * follow only for ISOUnifiedRound.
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
  public class ConstraintProviderExternalTriangleThreadingInsert : ConstraintProviderTriangleThreadingInsert
  {
    public ConstraintProviderExternalTriangleThreadingInsert(Component component) 
      : base(component)
    {
    }

    public override IEnumerable<IConstraint> Visit(CornerRadius parameter)
    {
      yield return GreaterEqualZero(parameter);

      var threadStandard = Parameters.GetParameter<ThreadStandard>();
      var mess1 = string.Format(Resources.XIsY, Resources.ThreadStandard, Resources.ISOUnifiedFlat);
      var mess2 = string.Format(Resources.XIsY, Resources.ThreadStandard, Resources.WhitWorth);
      // The lambdas read threadStandard.Value when they are invoked, so each is false only while
      // the standard is the one named in its message.
      Func<bool> pred1 = () => threadStandard.Value != EThreadStandard.ISOUnifiedFlat;
      Func<bool> pred2 = () => threadStandard.Value != EThreadStandard.WhitWorth;
      yield return new NonActiveConstraint(pred1, mess1);
      yield return new NonActiveConstraint(pred2, mess2);

      if (threadStandard.Value == EThreadStandard.ISOUnifiedRound)
      {    
        yield return LessThanHugeValue(parameter);
        // The lower bound is pitch / 8 / sin(ToRad(125) / 2), so a pitch of 2.0 gives 0.25 before
        // the division by the sine.
        var minValue = Parameters.Get<ThreadPitch>() / 8.0 / Math.Sin(125.0.ToRad() / 2.0);
        var unitSystem = new ItemEditorContext(() => Parameters.Get<ItemUnitSystem>(EUnitSystem.Metric)).GetInterfaceUnit(parameter.Measurement);
        yield return new Constraint(EComparer.GreaterThanOrEqualTo, minValue,
          UnitConverter.Convert(minValue, UnitHelper.GetInternalUnit(parameter.Measurement), unitSystem).ToString(), parameter);

        var inscribedCircleRadius = Parameters.Get<InscribedCircleDiameter>() / 2.0;
        // The upper bound is half the inscribed circle diameter, so a diameter of 9.525 allows a
        // radius of at most 4.7625.
        yield return new Constraint(EComparer.LessThanOrEqualTo, inscribedCircleRadius, Resources.InscribedCirlceRadius, parameter);
      }
    }
  }
}
