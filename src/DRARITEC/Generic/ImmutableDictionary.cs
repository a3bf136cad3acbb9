/*
 * Read-only view over the caller's Dictionary: it offers lookups, counts and enumeration but no
 * way to add or remove. It keeps the given instance, not a copy, so the caller's later changes
 * show through.
 */
using System.Collections;
using System.Collections.Generic;


namespace DRARITEC.Generic
{
	public class ImmutableDictionary<TKey, TValue> : IEnumerable
	{
		private readonly Dictionary<TKey, TValue> _innerDicionary;

		public ImmutableDictionary(Dictionary<TKey, TValue> innerDicionary)
		{
			_innerDicionary = innerDicionary;
		}

		public TValue this[TKey key]
		{
			// Throws KeyNotFoundException for a missing key; TryGetValue avoids that.
			get { return _innerDicionary[key]; }
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public bool ContainsKey(TKey key)
		{
			return _innerDicionary.ContainsKey(key);
		}

		public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
		{
			return _innerDicionary.GetEnumerator();
		}

		public bool TryGetValue(TKey key, out TValue value)
		{
			return _innerDicionary.TryGetValue(key, out value);
		}

		public ICollection<TKey> Keys
		{
			get { return _innerDicionary.Keys; }
		}

		public ICollection<TValue> Values
		{
			get { return _innerDicionary.Values; }
		}

		public int Count
		{
			get { return _innerDicionary.Count; }
		}
	}
}
