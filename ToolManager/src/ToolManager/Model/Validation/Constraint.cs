/*
 * A single limit on a parameter's value: Satisfy compares a tested value with Limit using
 * Comparer, and GetErrorMessage builds the matching message from the parameter's name and Label.
 * The two methods switch over the same six comparers.
 */
using System;
using ToolManager.Model.Enums;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation
{
    /// <summary>
    /// A limit on a parameter's value: the value compared with the limit must hold. The label names
    /// the limit in the message (another parameter's name, or the limit as text).
    /// </summary>
    public class Constraint : IConstraint
    {
        public EComparer Comparer { get; }
        public double Limit { get; }
        public string Label { get; }
        public Parameter Parameter { get; }

        /// <summary>
        /// Every constraint of this class is reported as an error, whatever its comparer.
        /// </summary>
        public EMessageType Type => EMessageType.Error;

        public Constraint(EComparer comparer, double limit, string label, Parameter parameter)
        {
            Comparer = comparer;
            Limit = limit;
            Label = label;
            Parameter = parameter;
        }

        public bool Satisfy(double valueToTest)
        {
            // For example, GreaterThan with Limit 0 refuses 0 and accepts 0.001; Equal and
            // NotEqual compare the doubles exactly.
            switch (Comparer)
            {
                case EComparer.GreaterThan: return valueToTest > Limit;
                case EComparer.GreaterThanOrEqualTo: return valueToTest >= Limit;
                case EComparer.LessThan: return valueToTest < Limit;
                case EComparer.LessThanOrEqualTo: return valueToTest <= Limit;
                case EComparer.Equal: return valueToTest == Limit;
                case EComparer.NotEqual: return valueToTest != Limit;
                // A comparer outside the six cases throws here, while GetErrorMessage falls back
                // to the not-equal message for it.
                default: throw new ArgumentOutOfRangeException(nameof(Comparer));
            }
        }

        public string GetErrorMessage()
        {
            string format;
            switch (Comparer)
            {
                case EComparer.GreaterThan: format = Resources.XMustBeGreaterThanY; break;
                case EComparer.GreaterThanOrEqualTo: format = Resources.XMustBeGreaterThanOrEqualToY; break;
                case EComparer.LessThan: format = Resources.XMustBeLessThanY; break;
                case EComparer.LessThanOrEqualTo: format = Resources.XMustBeLessThanOrEqualToY; break;
                case EComparer.Equal: format = Resources.XMustBeEqualToY; break;
                default: format = Resources.XMustNotBeEqualToY; break;
            }
            // A null Parameter formats as an empty name; Label fills the place where the message
            // names the limit.
            return string.Format(format, Parameter?.Name, Label);
        }
    }
}
