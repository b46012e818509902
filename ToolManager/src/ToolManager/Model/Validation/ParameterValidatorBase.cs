using System.Collections.Generic;
using System.Linq;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation
{
    /// <summary>
    /// Checks an item's parameters against the limits its constraint provider gives. A parameter
    /// that passes has no error (null). Subclasses check list parameters their own way by
    /// overriding Visit.
    /// </summary>
    public class ParameterValidatorBase : ParameterVisitorLazy<ParameterError>
    {
        private Parameter current;

        protected LibraryItem Item { get; }
        protected ConstraintProviderBase ConstraintProvider { get; }

        public ParameterValidatorBase(LibraryItem item, ConstraintProviderBase constraintProvider)
        {
            Item = item;
            ConstraintProvider = constraintProvider;
        }

        /// <summary>The error of one parameter, or null when it passes.</summary>
        public ParameterError Validate(Parameter parameter)
        {
            var previous = current;
            current = parameter;
            try
            {
                return parameter.Accept(this);
            }
            finally
            {
                current = previous;
            }
        }

        /// <summary>Every parameter of the item that does not pass, with its error.</summary>
        public Dictionary<Parameter, ParameterError> ValidateAll()
        {
            var errors = new Dictionary<Parameter, ParameterError>();
            foreach (var parameter in Item.Parameters.Values.ToList())
            {
                var error = Validate(parameter);
                if (error != null)
                    errors[parameter] = error;
            }
            return errors;
        }

        /// <summary>
        /// A parameter type without its own Visit is checked against its constraints: numbers by
        /// value; for other values only the non-active constraints apply.
        /// </summary>
        protected override ParameterError DefaultValue()
        {
            if (current == null)
                return null;

            var constraints = current.Accept(ConstraintProvider) ?? Enumerable.Empty<IConstraint>();
            bool numeric = current.ObjectValue is double || current.ObjectValue is int;
            double value = numeric ? System.Convert.ToDouble(current.ObjectValue) : 0;

            var messages = new List<ErrorMessage>();
            foreach (var constraint in constraints)
            {
                if (constraint == null)
                    continue;
                if (!numeric && constraint.Type == EMessageType.Error)
                    continue;
                if (!constraint.Satisfy(value))
                    messages.Add(new ErrorMessage(constraint.Type, constraint.GetErrorMessage()));
            }

            return messages.Any() ? new ParameterError(messages) : null;
        }
    }
}
