using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation.Mill
{
    /// <summary>
    /// Defines the <see cref="ParameterValidatorCustomTool" />.
    /// </summary>
    // ReSharper disable once UnusedMember.Global
    internal class ParameterValidatorCustomTool : ParameterValidatorBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterValidatorCustomTool"/> class.
        /// </summary>
        /// <param name="component">The <see cref="Component"/>.</param>
        /// <param name="constraintProvider">The <see cref="ConstraintProviderBase"/>.</param>
        public ParameterValidatorCustomTool(Component component, ConstraintProviderBase constraintProvider)
          : base(component, constraintProvider)
        {
        }

        /// <summary>
        /// Do not Validate.
        /// </summary>
        /// <param name="parameter">The parameter<see cref="HolderSegments"/>.</param>
        /// <returns>The <see cref="ParameterError"/>.</returns>
        public override ParameterError Visit(HolderSegments parameter)
        {
            // A null result reports no error, so holder segments are never flagged whatever they
            // contain. This override does not use the constraint provider.
            return null;
        }
    }
}
