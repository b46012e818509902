/*
 * Extends IDictionary<TKey1, TValue1> with a second lookup from TKey2 to TValue2, reached through
 * overloads taking TKey2 and members suffixed Back. AddBoth and RemoveBoth take a key for each
 * side, so one call names an entry in both lookups. GetEnumeratorBack exists because GetEnumerator
 * is already bound to the first side.
 */
using System.Collections.Generic;

namespace ToolManager.Model
{
    public interface ITwoWayDictionary<TKey1, TValue1, TKey2, TValue2> : IDictionary<TKey1, TValue1>
    {
        TValue2 this[TKey2 key] { get; set; }

        ICollection<TKey2> KeysBack { get; }
        ICollection<TValue2> ValuesBack { get; }
        int CountBack { get; }

        void AddBoth(TKey1 key1, TValue1 value1, TKey2 key2, TValue2 value2);
        void Add(TKey2 key, TValue2 value);
        void Add(KeyValuePair<TKey2, TValue2> item);

        bool Contains(KeyValuePair<TKey2, TValue2> item);

        bool ContainsKey(TKey2 key);

        void CopyTo(KeyValuePair<TKey2, TValue2>[] array, int arrayIndex);


        IEnumerator<KeyValuePair<TKey2, TValue2>> GetEnumeratorBack();

        bool RemoveBoth(TKey1 key1, TKey2 key2);
        bool Remove(TKey2 key);
        bool Remove(KeyValuePair<TKey2, TValue2> item);

        bool TryGetValue(TKey2 key, out TValue2 value);

    }
}
