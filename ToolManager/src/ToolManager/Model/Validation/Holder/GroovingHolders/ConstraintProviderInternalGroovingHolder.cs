/*
 * Overrides the dimension checks of an internal grooving holder so that shank length, usable
 * length and head length must be strictly positive and below the shared huge-value limit. Shank
 * diameter is the exception: it uses the non-strict GreaterEqualZero, so a diameter of zero
 * passes.
 */
using System.Collections.Generic;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;


namespace ToolManager.Model.Validation.Holder.GroovingHolders
{
    public class ConstraintProviderInternalGroovingHolder : ConstraintProviderGroovingHolder
    {
        public ConstraintProviderInternalGroovingHolder(Component component)
            : base(component)
        {
        }


        public override IEnumerable<IConstraint> Visit(ShankDiameter parameter)
        {
            yield return GreaterEqualZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(UsableLength parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }

        public override IEnumerable<IConstraint> Visit(HeadLength parameter)
        {
            yield return GreaterZero(parameter);
            yield return LessThanHugeValue(parameter);
        }
    }
}
