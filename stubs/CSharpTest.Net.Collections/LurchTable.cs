// Replacement for CSharpTest.Net.Collections' LurchTable (no package is served here): a thread-safe
// dictionary with a size limit that drops the oldest entry (in insertion, modification or access
// order) once the limit is passed. Only the members the code calls.
using System.Collections.Generic;

namespace CSharpTest.Net.Collections
{
    /// <summary>Which order decides the oldest entry of a <see cref="LurchTable{TKey, TValue}"/>.</summary>
    public enum LurchTableOrder
    {
        None,
        Access,
        Modified,
        Insertion
    }

    public class LurchTable<TKey, TValue>
    {
        private readonly LurchTableOrder order;
        private readonly int limit;
        private readonly Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>> entries;
        private readonly LinkedList<KeyValuePair<TKey, TValue>> age = new LinkedList<KeyValuePair<TKey, TValue>>();
        private readonly object sync = new object();

        public LurchTable(LurchTableOrder ordering, int limit, IEqualityComparer<TKey> comparer)
        {
            order = ordering;
            this.limit = limit;
            entries = new Dictionary<TKey, LinkedListNode<KeyValuePair<TKey, TValue>>>(comparer);
        }

        public int Count
        {
            get { lock (sync) return entries.Count; }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (sync)
            {
                if (!entries.TryGetValue(key, out var node))
                {
                    value = default;
                    return false;
                }

                if (order == LurchTableOrder.Access)
                {
                    age.Remove(node);
                    age.AddLast(node);
                }
                value = node.Value.Value;
                return true;
            }
        }

        public bool TryAdd(TKey key, TValue value)
        {
            lock (sync)
            {
                if (entries.ContainsKey(key))
                    return false;

                entries.Add(key, age.AddLast(new KeyValuePair<TKey, TValue>(key, value)));
                if (order != LurchTableOrder.None)
                {
                    while (entries.Count > limit && age.First != null)
                    {
                        entries.Remove(age.First.Value.Key);
                        age.RemoveFirst();
                    }
                }
                return true;
            }
        }
    }
}
