using System;
using ToolManager.Model.Enums;

namespace ToolManager.Model.Validation
{
    /// <summary>
    /// Marks a parameter as not applying while the condition is false; the message says why. The
    /// value itself is not tested.
    /// </summary>
    public class NonActiveConstraint : IConstraint
    {
        private readonly Func<bool> isActive;
        private readonly string message;

        public EMessageType Type => EMessageType.NonActive;

        public NonActiveConstraint(Func<bool> isActive, string message)
        {
            this.isActive = isActive;
            this.message = message;
        }

        public bool Satisfy(double valueToTest) => isActive();

        public string GetErrorMessage() => message;
    }
}
