/*
 * Base grooving rules: maximum cutting depth may be zero, but insert width and functional width
 * must be strictly positive, and all three must stay under the huge-value bound. Parameters
 * without an override here use ConstraintProviderBase's Visit.
 */
using System.Collections.Generic;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder.GroovingHolders
{
    public class ConstraintProviderGroovingHolder : ConstraintProviderBase
    {
        public ConstraintProviderGroovingHolder(Component component)
            : base(component)
        { }

        public override IEnumerable<IConstraint> Visit(CuttingDepthMaximum parameter)
        {
            // GreaterEqualZero rather than GreaterZero, so a depth of 0 passes.
            yield return GreaterEqualZero(parameter);
            yield return LessThanHugeValue(parameter);

        }

        public override IEnumerable<IConstraint> Visit(ExpectedInsertWidth parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(FunctionalWidth parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

    }
}
