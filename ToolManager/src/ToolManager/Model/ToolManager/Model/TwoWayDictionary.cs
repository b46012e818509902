/*
 * Keeps two unrelated dictionaries side by side, a forward one keyed by TKey1 and a backward one
 * keyed by TKey2, and the argument types of each overload pick the side it uses. Nothing links an
 * entry on one side to an entry on the other. The Both methods call both sides in turn, and every
 * other member touches one side only. Counts, keys, values and enumeration are likewise reported
 * separately for each side.
 */
using System.Collections.Generic;

namespace ToolManager.Model
{
	public class TwoWayDictionary<TKey1, TValue1, TKey2, TValue2> : ITwoWayDictionary<TKey1, TValue1, TKey2, TValue2>
	{
		private readonly IDictionary<TKey1, TValue1> backingDictionaryForward = new Dictionary<TKey1, TValue1>();
		private readonly IDictionary<TKey2, TValue2> backingDictionaryBackward = new Dictionary<TKey2, TValue2>();

		/// <summary>
		/// Reading a missing key returns default(TValue1) instead of throwing; writing adds or
		/// overwrites on the forward side only.
		/// </summary>
		public TValue1 this[TKey1 key]
		{
			get => ContainsKey(key) ? backingDictionaryForward[key] : default(TValue1);
			set => backingDictionaryForward[key] = value;
		}

		public TValue2 this[TKey2 key]
		{
			get => ContainsKey(key) ? backingDictionaryBackward[key] : default(TValue2);
			set => backingDictionaryBackward[key] = value;
		}

		public ICollection<TKey1> Keys => backingDictionaryForward.Keys;

		public ICollection<TKey2> KeysBack => backingDictionaryBackward.Keys;

		public ICollection<TValue1> Values => backingDictionaryForward.Values;

		public ICollection<TValue2> ValuesBack => backingDictionaryBackward.Values;

		/// <summary>
		/// Count covers only the forward side and CountBack only the backward one, and the two may
		/// differ.
		/// </summary>
		public int Count => backingDictionaryForward.Count;
		public int CountBack => backingDictionaryBackward.Count;

		public bool IsReadOnly => backingDictionaryForward.IsReadOnly && backingDictionaryBackward.IsReadOnly;

		/// <summary>
		/// If the backward Add throws on a duplicate key2, the forward entry already added stays,
		/// so the sides can end up uneven.
		/// </summary>
		public void AddBoth(TKey1 key1, TValue1 value1, TKey2 key2, TValue2 value2)
		{
			backingDictionaryForward.Add(key1, value1);
			backingDictionaryBackward.Add(key2, value2);
		}

		public void Add(TKey1 key, TValue1 value)
		{
			backingDictionaryForward.Add(key, value);
		}

		public void Add(TKey2 key, TValue2 value)
		{
			backingDictionaryBackward.Add(key, value);
		}

		public void AddBoth(KeyValuePair<TKey1, TValue1> item1, KeyValuePair<TKey2, TValue2> item2)
		{
			backingDictionaryForward.Add(item1);
			backingDictionaryBackward.Add(item2);
		}

		public void Add(KeyValuePair<TKey1, TValue1> item)
		{
			backingDictionaryForward.Add(item);
		}

		public void Add(KeyValuePair<TKey2, TValue2> item)
		{
			backingDictionaryBackward.Add(item);
		}

		public void Clear()
		{
			backingDictionaryForward.Clear();
			backingDictionaryBackward.Clear();
		}

		public bool Contains(KeyValuePair<TKey1, TValue1> item)
		{
			return backingDictionaryForward.Contains(item);
		}

		public bool Contains(KeyValuePair<TKey2, TValue2> item)
		{
			return backingDictionaryBackward.Contains(item);
		}

		public bool ContainsKey(TKey1 key)
		{
			return backingDictionaryForward.ContainsKey(key);
		}
		public bool ContainsKey(TKey2 key)
		{
			return backingDictionaryBackward.ContainsKey(key);
		}

		public void CopyTo(KeyValuePair<TKey1, TValue1>[] array, int arrayIndex)
		{
			backingDictionaryForward.CopyTo(array, arrayIndex);
		}

		public void CopyTo(KeyValuePair<TKey2, TValue2>[] array, int arrayIndex)
		{
			backingDictionaryBackward.CopyTo(array, arrayIndex);
		}

		/// <summary>
		/// Enumerates forward pairs; GetEnumeratorBack gives the backward ones.
		/// </summary>
		public IEnumerator<KeyValuePair<TKey1, TValue1>> GetEnumerator()
		{
			return backingDictionaryForward.GetEnumerator();
		}

		public IEnumerator<KeyValuePair<TKey2, TValue2>> GetEnumeratorBack()
		{
			return backingDictionaryBackward.GetEnumerator();
		}

		/// <summary>
		/// The &amp;&amp; short-circuits, so when key1 is absent, key2 is not removed and false is
		/// returned.
		/// </summary>
		public bool RemoveBoth(TKey1 key1, TKey2 key2)
		{ return Remove(key1) && Remove(key2); }

		public bool Remove(TKey1 key)
		{
			return backingDictionaryForward.Remove(key);
		}

		public bool Remove(TKey2 key)
		{
			return backingDictionaryBackward.Remove(key);
		}

		public bool Remove(KeyValuePair<TKey1, TValue1> item)
		{
			return backingDictionaryForward.Remove(item);
		}

		public bool Remove(KeyValuePair<TKey2, TValue2> item)
		{
			return backingDictionaryBackward.Remove(item);
		}

		public bool TryGetValue(TKey1 key, out TValue1 value)
		{
			return backingDictionaryForward.TryGetValue(key, out value);
		}

		public bool TryGetValue(TKey2 key, out TValue2 value)
		{
			return backingDictionaryBackward.TryGetValue(key, out value);
		}

		/// <summary>
		/// Only the generic forward enumerator works: a foreach on the concrete type binds to the
		/// public GetEnumerator, while enumerating through the non-generic interface throws.
		/// </summary>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			throw new System.NotSupportedException("IEnumerable.GetEnumerator is not supported of TwoWayDictionary.");
		}
	}
}
