/*
 * Adds shank width checks for drill lathe holders with a square shank, requiring a strictly
 * positive width below the shared huge-value limit, alongside the inherited shank length checks.
 */
using System.Collections.Generic;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder.DrillLatheHolders
{
    public class ConstraintProviderSquareShankDrillLatheHolder : ConstraintProviderDrillLatheHolder
    {
        public ConstraintProviderSquareShankDrillLatheHolder(Component component)
            : base(component)
        {
        }
        
        public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }
    }
}
