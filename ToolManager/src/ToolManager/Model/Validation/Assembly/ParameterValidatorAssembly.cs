/*
 * Parameter validator for assembly items that passes the item and constraint provider unchanged to
 * the base.
 */
namespace ToolManager.Model.Validation.Assembly
{
	using global::ToolManager.Model.LibraryItems;

	internal class ParameterValidatorAssembly : ParameterValidatorBase
	{
		public ParameterValidatorAssembly(LibraryItem item, ConstraintProviderBase constraintProvider)
		: base(item, constraintProvider)
		{

		}
	}
}
