/*
 * Validates a milling holder's segment list as a whole, building error messages directly instead
 * of constraints. Each rule is tested independently and adds one message, so a single call can
 * report several problems at once.
 */
using System.Collections.Generic;
using System.Linq;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.LibraryItems.Holders;
using ToolManager.Model.Parameters;
using ToolManager.Model.Validation;

namespace ToolManager.Model.Validation.Holder
{
    /// <summary>
    /// Parameter Validator for the milling holder issue.
    /// </summary>
    public class ParameterValidatorMillingHolder : ParameterValidatorBase
    {
        public const double MillingHolderUpperBound = 80000;

        public ParameterValidatorMillingHolder(Component component, ConstraintProviderBase constraintProvider) : base(component, constraintProvider)
        {
        }

        /// <summary>
        /// Returns null when every rule passes, and otherwise a ParameterError holding all
        /// collected messages. Each per-segment rule adds at most one message, however many
        /// segments break it.
        /// </summary>
        public override ParameterError Visit(HolderSegments parameter)
        {
            List<ErrorMessage> messages = new List<ErrorMessage>();

            // On an empty list every Any check is false, so only the count rule below reports.
            if (parameter.Value.Any(seg => seg.LowerDiameter <= 0))
                messages.Add(new ErrorMessage(EMessageType.Error, Resources.HolderSegmentLowerDiameterMustBeGreaterThanZero));
            if (parameter.Value.Any(seg => seg.UpperDiameter <= 0))
                messages.Add(new ErrorMessage(EMessageType.Error, Resources.HolderSegmentUpperDiameterMustbeGreaterThanZero));
            if (parameter.Value.Any(seg => seg.Length <= 0))
                messages.Add(new ErrorMessage(EMessageType.Error, Resources.HolderSegmentLengthMustBeGreaterThanZero));
            // A count equal to MillingHolder.MaxHolderSegments is allowed; only a count above it
            // fails.
            if (parameter.Value.Count > MillingHolder.MaxHolderSegments)
                messages.Add(new ErrorMessage(EMessageType.Error, string.Format(Resources.NumberOfHolderSegmentsMustBeLessThan, MillingHolder.MaxHolderSegments)));
            if (parameter.Value.Count == 0)
                messages.Add(new ErrorMessage(EMessageType.Error, string.Format(Resources.NumberOfHolderSegmentsMustBeGreaterThan, 0)));
            // Diameters and length have an upper limit of 1e6; a segment with length 0 and upper
            // diameter 2e6 produces two messages from the same call.
            if (parameter.Value.Any(seg => seg.UpperDiameter > 1e6))
                messages.Add(new ErrorMessage(EMessageType.Error, string.Format(Resources.HolderSegmentUpperDiameterMustbeLessThanHugeValue, 1e6)));
            if (parameter.Value.Any(seg => seg.LowerDiameter > 1e6))
                messages.Add(new ErrorMessage(EMessageType.Error, string.Format(Resources.HolderSegmentLowerDiameterMustbeLessThanHugeValue, 1e6)));
            if (parameter.Value.Any(seg => seg.Length > 1e6))
                messages.Add(new ErrorMessage(EMessageType.Error, string.Format(Resources.HolderSegmentLengthMustbeLessThanHugeValue, 1e6)));

            if (messages.Any())
                return new ParameterError(messages);

            return null;
        }

    }
}
