using System;
using System.Collections.Generic;
using System.Linq;

namespace ToolManager.Containers
{
    /// <summary>
    /// A set of types derived from T, each marked as allowed. Asking by type never throws: a type
    /// counts as compatible when it, or one of its base types, was added.
    /// </summary>
    [Serializable]
    public class CompatibilityDictionary<T> : IEnumerable<KeyValuePair<Type, bool>>
    {
        private readonly Dictionary<Type, bool> types = new Dictionary<Type, bool>();

        public void Add<TSub>() where TSub : T => Add(typeof(TSub));

        public void Add(Type type)
        {
            if (!typeof(T).IsAssignableFrom(type))
                throw new ArgumentException($"{type.Name} is not a {typeof(T).Name}");
            types[type] = true;
        }

        public bool Remove<TSub>() where TSub : T => types.Remove(typeof(TSub));

        /// <summary>True when the type or one of its base types was added.</summary>
        public bool this[Type type] => type != null && types.Keys.Any(t => t.IsAssignableFrom(type));

        /// <summary>True only for a type added itself.</summary>
        public bool ContainsKey(Type type) => type != null && types.ContainsKey(type);

        public bool Contains<TSub>() where TSub : T => ContainsKey(typeof(TSub));

        public ICollection<Type> Keys => types.Keys;

        public int Count => types.Count;

        public IEnumerator<KeyValuePair<Type, bool>> GetEnumerator() => types.GetEnumerator();

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
