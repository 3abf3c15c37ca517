// RenriVel.Collections.ConcurrentObservableDictionary, which the Matrix account configuration names (its key
// stores) but the first commit does not hold: a thread-safe dictionary that reports every change through
// INotifyCollectionChanged (Add, Replace, Remove, Reset), like ObservableDictionary, so the configuration can
// save itself when it changes.
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace RenriVel.Collections
{
    /// <summary>A thread-safe dictionary that reports its changes (after they are made, outside any lock).</summary>
    public class ConcurrentObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IReadOnlyDictionary<TKey, TValue>, INotifyCollectionChanged<KeyValuePair<TKey, TValue>>
    {
        /// <summary>
        /// Every read and write goes through this dictionary. Events are raised only after its call
        /// has returned, so a handler already sees the change applied.
        /// </summary>
        private readonly ConcurrentDictionary<TKey, TValue> dictionary;

        public ConcurrentObservableDictionary()
        {
            dictionary = new ConcurrentDictionary<TKey, TValue>();
        }

        /// <summary>Starts with a copy of the given entries.</summary>
        public ConcurrentObservableDictionary(IEnumerable<KeyValuePair<TKey, TValue>> items)
        {
            // Entries copied in here raise no Add events. A duplicate key among them makes the
            // ConcurrentDictionary constructor throw.
            dictionary = new ConcurrentDictionary<TKey, TValue>(items);
        }

        public event EventHandler<NotifyCollectionChangedEventArgs<KeyValuePair<TKey, TValue>>>? CollectionChanged;

        public TValue this[TKey key]
        {
            get => dictionary[key];
            set
            {
                // Filled in by the update delegate, which AddOrUpdate calls only when the key
                // already exists.
                bool replaced = false;
                TValue old = default!;
                // For example, setting ["a"] = 2 while "a" holds 1 raises Replace with new (a, 2)
                // and old (a, 1). Setting it while "a" is absent raises Add (a, 2).
                dictionary.AddOrUpdate(key, value, (_, existing) => { replaced = true; old = existing; return value; });
                if (replaced)
                    OnCollectionChanged(new(NotifyCollectionChangedAction.Replace, new[] { new KeyValuePair<TKey, TValue>(key, value) }, new[] { new KeyValuePair<TKey, TValue>(key, old) }));
                else
                    OnCollectionChanged(new(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
            }
        }

        public ICollection<TKey> Keys => dictionary.Keys;
        public ICollection<TValue> Values => dictionary.Values;
        IEnumerable<TKey> IReadOnlyDictionary<TKey, TValue>.Keys => dictionary.Keys;
        IEnumerable<TValue> IReadOnlyDictionary<TKey, TValue>.Values => dictionary.Values;
        public int Count => dictionary.Count;
        public bool IsReadOnly => false;

        /// <summary>Adds the entry; throws when the key is already there, like a dictionary.</summary>
        public void Add(TKey key, TValue value)
        {
            // Throws before raising any event, so a failed Add is never reported.
            if (!dictionary.TryAdd(key, value))
                throw new ArgumentException("An item with the same key has already been added.", nameof(key));
            OnCollectionChanged(new(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
        }

        public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

        public bool TryAdd(TKey key, TValue value)
        {
            // A key that is already present gives false, and no event is raised.
            if (!dictionary.TryAdd(key, value))
                return false;
            OnCollectionChanged(new(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
            return true;
        }

        public bool TryRemove(TKey key, out TValue value)
        {
            // The removed value is passed in the Remove event. The single-item event constructor
            // gives the index as -1.
            if (!dictionary.TryRemove(key, out value!))
                return false;
            OnCollectionChanged(new(NotifyCollectionChangedAction.Remove, new KeyValuePair<TKey, TValue>(key, value)));
            return true;
        }

        public bool Remove(TKey key) => TryRemove(key, out _);

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Removes only when both the key and the value match the pair. A key holding a
            // different value is left in place and nothing is raised.
            if (!((ICollection<KeyValuePair<TKey, TValue>>)dictionary).Remove(item))
                return false;
            OnCollectionChanged(new(NotifyCollectionChangedAction.Remove, item));
            return true;
        }

        public void Clear()
        {
            dictionary.Clear();
            // Reset carries no items, so listeners cannot learn what was removed. It is raised
            // even when the dictionary was already empty.
            OnCollectionChanged(new(NotifyCollectionChangedAction.Reset));
        }

        public bool ContainsKey(TKey key) => dictionary.ContainsKey(key);
        public bool Contains(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).Contains(item);
        public bool TryGetValue(TKey key, out TValue value) => dictionary.TryGetValue(key, out value!);
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => ((ICollection<KeyValuePair<TKey, TValue>>)dictionary).CopyTo(array, arrayIndex);
        /// <summary>
        /// Uses ConcurrentDictionary's enumerator, which does not throw when other threads change
        /// the dictionary during the loop.
        /// </summary>
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => dictionary.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => dictionary.GetEnumerator();

        /// <summary>
        /// Handlers run on whichever thread made the change. Several threads may raise events at
        /// once.
        /// </summary>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs<KeyValuePair<TKey, TValue>> e) => CollectionChanged?.Invoke(this, e);
    }
}
