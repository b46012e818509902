/*
 * Constraint provider for assembly items that adds nothing to the base provider's behaviour.
 */
namespace ToolManager.Model.Validation.Assembly
{
	using global::ToolManager.Model.LibraryItems;

	internal class ConstraintProviderAssembly : ConstraintProviderBase
	{
		public ConstraintProviderAssembly(LibraryItem item)
		: base(item)
		{
		}
	}
}
