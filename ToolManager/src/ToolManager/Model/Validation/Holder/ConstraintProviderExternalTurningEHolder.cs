/*
 * Base constraint provider for E holders, which defines only the ShankLength checks: below the
 * huge-value limit and greater than zero.
 */
using System.Collections.Generic;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder
{
  internal class ConstraintProviderExternalTurningEHolder : ConstraintProviderBase
  {
    public ConstraintProviderExternalTurningEHolder(Component component) : base(component)
    {

    }

    public override IEnumerable<IConstraint> Visit(ShankLength parameter)
    {
      yield return LessThanHugeValue(parameter);
      yield return GreaterZero(parameter);
    }
  }
}
