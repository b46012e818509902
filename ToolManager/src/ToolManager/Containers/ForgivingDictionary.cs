/*
 * Only the new indexer forgives; code holding an IDictionary or Dictionary reference uses the base
 * indexer and still throws.
 */
using System;
using System.Collections.Generic;

namespace ToolManager.Containers
{
    /// <summary>
    /// A dictionary whose indexer returns default(TValue) for a missing key instead of throwing.
    /// </summary>
    [Serializable]
    public class ForgivingDictionary<TKey, TValue> : Dictionary<TKey, TValue>
    {
        public ForgivingDictionary()
        {
        }

        public ForgivingDictionary(IDictionary<TKey, TValue> other) : base(other)
        {
        }

        public ForgivingDictionary(IEnumerable<(TKey, TValue)> pairs)
        {
            // A repeated key throws, as Add does.
            foreach (var (key, value) in pairs)
                Add(key, value);
        }

        public new TValue this[TKey key]
        {
            // A null key gives default rather than an exception.
            get => key != null && TryGetValue(key, out var value) ? value : default;
            set => base[key] = value;
        }
    }
}
