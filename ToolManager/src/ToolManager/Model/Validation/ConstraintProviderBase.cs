using System;
using System.Collections.Generic;
using System.Linq;
using ToolManager.Model.Enums;
using ToolManager.Model.LibraryItems;
using ToolManager.Model.Parameters;

namespace ToolManager.Model.Validation
{
    /// <summary>
    /// Gives the limits (constraints) of each parameter of an item. A parameter type that a
    /// subclass does not visit has no limits.
    /// </summary>
    public class ConstraintProviderBase : ParameterVisitorLazy<IEnumerable<IConstraint>>
    {
        /// <summary>Values at or above this are refused for every length and angle.</summary>
        public const double HugeValue = 1e6;

        protected LibraryItem Item { get; }

        protected ParameterContainer Parameters => Item.Parameters;

        /// <summary>
        /// Values the item's shape generator reports (heights of head triangles and the like), read by
        /// name. The shape is generated when a value is not there yet; a value the generator never
        /// reports reads as 0.
        /// </summary>
        protected ComputedValues ComputationDictionary { get; }

        public ConstraintProviderBase(LibraryItem item)
        {
            Item = item;
            ComputationDictionary = new ComputedValues(item);
        }

        protected override IEnumerable<IConstraint> DefaultValue() => Enumerable.Empty<IConstraint>();

        public static IConstraint LessThanHugeValue(Parameter parameter) =>
            new Constraint(EComparer.LessThan, HugeValue, HugeValue.ToString(System.Globalization.CultureInfo.CurrentCulture), parameter);

        public static IConstraint GreaterZero(Parameter parameter) =>
            new Constraint(EComparer.GreaterThan, 0, "0", parameter);

        public static IConstraint GreaterEqualZero(Parameter parameter) =>
            new Constraint(EComparer.GreaterThanOrEqualTo, 0, "0", parameter);

        /// <summary>
        /// The item's computed shape values, keyed as the item stores them: its guid followed by the
        /// name.
        /// </summary>
        public class ComputedValues
        {
            private readonly LibraryItem item;

            public ComputedValues(LibraryItem item)
            {
                this.item = item;
            }

            public double this[string key] => Invoke(key);

            public double Invoke(string key)
            {
                var dictionary = item.ComputationDictionary;
                var id = item.Parameters.Has<ItemGuid>() ? item.Parameters.Get<ItemGuid>(default(Guid)).ToString() : "";

                if (!dictionary.ContainsKey(id + key) && !dictionary.ContainsKey(key))
                    item.GenerateShape();

                if (dictionary.ContainsKey(id + key))
                    return dictionary[id + key];
                return dictionary[key];
            }
        }
    }
}
