/*
 * Adds shank diameter checks for drill lathe holders with a cylindrical shank: the diameter must
 * be strictly positive and below the shared huge-value limit. Shank length checks come from the
 * drill lathe holder base provider.
 */
using System.Collections.Generic;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder.DrillLatheHolders
{
    public class ConstraintProviderCylindricalShankDrillLatheHolder : ConstraintProviderDrillLatheHolder
    {
        public ConstraintProviderCylindricalShankDrillLatheHolder(Component component)
            : base(component)
        {
        }


        public override IEnumerable<IConstraint> Visit(ShankDiameter parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }
    }
}
