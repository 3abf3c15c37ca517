using System;
using System.Collections.Generic;

namespace RenriVel.Collections
{
	/// <summary>
	/// A cache of at most <see cref="Capacity"/> entries; adding one more drops the entry used
	/// least recently. Reading or setting an entry makes it the most recently used. Dropped values
	/// are only let go, not disposed, since a caller may still be showing them. Not thread-safe.
	/// </summary>
	public class LruCache<TKey, TValue>
	{
		private readonly Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>> entries;
		private readonly LinkedList<KeyValuePair<TKey, TValue>> order = new LinkedList<KeyValuePair<TKey, TValue>>();

		public LruCache(int capacity)
		{
			if (capacity <= 0)
				throw new ArgumentOutOfRangeException(nameof(capacity));

			Capacity = capacity;
			entries = new Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>>(capacity);
		}

		public int Capacity { get; }

		public bool TryGetValue(TKey key, out TValue value)
		{
			if (entries.TryGetValue(key, out LinkedListNode<KeyValuePair<TKey, TValue>> node))
			{
				order.Remove(node);
				order.AddFirst(node);
				value = node.Value.Value;
				return true;
			}

			value = default!;
			return false;
		}

		/// <summary>
		/// Adds the entry or replaces the value of the key.
		/// </summary>
		public void Set(TKey key, TValue value)
		{
			if (entries.TryGetValue(key, out LinkedListNode<KeyValuePair<TKey, TValue>> node))
			{
				order.Remove(node);
				node.Value = new KeyValuePair<TKey, TValue>(key, value);
				order.AddFirst(node);
				return;
			}

			if (entries.Count >= Capacity)
			{
				LinkedListNode<KeyValuePair<TKey, TValue>> last = order.Last!;
				order.RemoveLast();
				entries.Remove(last.Value.Key);
			}

			entries.Add(key, order.AddFirst(new KeyValuePair<TKey, TValue>(key, value)));
		}
	}
}
