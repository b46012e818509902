/*
 * Deep parting holders keep the parting holder rules and add one for overall width: it may be zero
 * or more, must stay under the huge-value bound, and must be strictly greater than the shank
 * width.
 */
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;
using ToolManager.Model.Enums;
using System.Collections.Generic;
using ToolManager.Helpers;
using ToolManager.Model.Validation;

namespace ToolManager.Model.Validation.Holder.PartingHolders
{
    public class ConstraintProviderDeepPartingHolder : ConstraintProviderPartingHolder
    {
        public ConstraintProviderDeepPartingHolder(Component component)
            : base(component)
        { }

        public override IEnumerable<IConstraint> Visit(OverallWidth parameter)
        {
            var shankWidth =
                Parameters.Get<ShankWidth>();

            yield return GreaterEqualZero(parameter);
            yield return LessThanHugeValue(parameter);
            yield return new Constraint(EComparer.GreaterThan, shankWidth, Resources.ShankWidth, parameter);
        }
    }
}
