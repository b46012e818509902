/*
 * Holds the shared constraints for the O holder variants: shank width and shank length must each
 * be positive and below the huge-value cap, independent of other parameters.
 */
namespace ToolManager.Model.Validation.Holder
{
    using ToolManager.Model.LibraryItems;
    using ToolManager.Model.Parameters;
    using System.Collections.Generic;

    internal class ConstraintProviderExternalTurningOHolder : ConstraintProviderBase
    {
        public ConstraintProviderExternalTurningOHolder(Component component)
            : base(component)
        {
        }

        /// <summary>
        /// Both subclasses inherit this override and the ShankLength one unchanged.
        /// </summary>
        public override IEnumerable<IConstraint> Visit(ShankWidth parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }

        public override IEnumerable<IConstraint> Visit(ShankLength parameter)
        {
            yield return LessThanHugeValue(parameter);
            yield return GreaterZero(parameter);
        }
    }
}
