/*
 * Adds no rules of its own; every constraint comes unchanged from
 * ConstraintProviderGroovingHolder.
 */
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Holder.GroovingHolders
{
    public class ConstraintProviderExternalGroovingHolder : ConstraintProviderGroovingHolder
    {
        public ConstraintProviderExternalGroovingHolder(Component component)
            : base(component)
        {
        }

    }
}
