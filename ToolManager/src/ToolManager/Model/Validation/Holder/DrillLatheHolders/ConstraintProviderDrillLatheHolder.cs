/*
 * Base provider for drill lathe holders, checked here only on shank length, which must be strictly
 * positive and below the shared huge-value limit. The cylindrical and square shank providers
 * inherit this check.
 */
using System.Collections.Generic;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder.DrillLatheHolders
{
    public class ConstraintProviderDrillLatheHolder : ConstraintProviderBase
    {
        public ConstraintProviderDrillLatheHolder(Component component)
            : base(component)
        {
        }


        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }
    }
}
