/*
 * Common parting holder rules: maximum cutting depth and shank width must each be strictly
 * positive and under the huge-value bound. The deep and medium parting providers build on these.
 */
using System.Collections.Generic;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder.PartingHolders
{
    public class ConstraintProviderPartingHolder : ConstraintProviderBase
    {
        public ConstraintProviderPartingHolder(Component component)
            : base(component)
        { }

        public override IEnumerable<IConstraint> Visit(CuttingDepthMaximum parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }
   }
}
