using System;
using System.Collections;
using System.Collections.Generic;

namespace RenriVel.Collections
{
    /// <summary>
    /// A dictionary that holds its values through weak references, so a value that nothing else
    /// holds may be collected; its entry then reads as missing and is dropped when met.
    /// </summary>
    public class WeakDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        private readonly Dictionary<TKey, WeakReference> items;

        public WeakDictionary()
        {
            this.items = new Dictionary<TKey, WeakReference>();
        }

        public WeakDictionary(int capacity)
        {
            this.items = new Dictionary<TKey, WeakReference>(capacity);
        }

        public TValue this[TKey key]
        {
            get => this.TryGetValue(key, out var value) ? value : throw new KeyNotFoundException();
            set
            {
                lock (this.items)
                {
                    this.items[key] = new WeakReference(value);
                }
            }
        }

        public void Add(TKey key, TValue value)
        {
            lock (this.items)
            {
                // A key whose value was collected counts as free.
                if (this.items.TryGetValue(key, out var reference) && reference.IsAlive)
                {
                    throw new ArgumentException("An item with the same key has already been added.", nameof(key));
                }

                this.items[key] = new WeakReference(value);
            }
        }

        public bool TryGetValue(TKey key, out TValue value)
        {
            lock (this.items)
            {
                if (this.items.TryGetValue(key, out var reference))
                {
                    if (reference.Target is TValue target)
                    {
                        value = target;
                        return true;
                    }

                    this.items.Remove(key);
                }
            }

            value = default!;
            return false;
        }

        /// <summary>
        /// Returns the live value for the key, or creates, stores and returns a new one.
        /// </summary>
        public TValue GetValue(TKey key, Func<TKey, TValue> createValue)
        {
            lock (this.items)
            {
                if (this.TryGetValue(key, out var value))
                {
                    return value;
                }

                value = createValue(key);
                this.items[key] = new WeakReference(value);
                return value;
            }
        }

        public bool ContainsKey(TKey key) => this.TryGetValue(key, out _);

        public bool Remove(TKey key)
        {
            lock (this.items)
            {
                return this.items.Remove(key);
            }
        }

        public void Clear()
        {
            lock (this.items)
            {
                this.items.Clear();
            }
        }

        /// <summary>
        /// Enumerates a snapshot of the entries whose values are still alive.
        /// </summary>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            var alive = new List<KeyValuePair<TKey, TValue>>();
            lock (this.items)
            {
                foreach (var pair in this.items)
                {
                    if (pair.Value.Target is TValue value)
                    {
                        alive.Add(new KeyValuePair<TKey, TValue>(pair.Key, value));
                    }
                }
            }

            return alive.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }
}
