/*
 * Wraps a dictionary and raises CollectionChanged after each change made through the wrapper: Add
 * for a new key, Replace with new and old pairs when the indexer overwrites a key, Remove with the
 * removed pair, and Reset on Clear. Reads, Keys, Values and enumeration go straight to the wrapped
 * dictionary. Changes made on the wrapped dictionary directly raise no event.
 */
using System.Collections;
using System.Collections.Generic;

namespace RenriVel.Collections
{
    /// <summary>
    /// A dictionary that tells of each change as a change of its key-value pairs. Made over an
    /// existing dictionary it works on that dictionary, so changes made through it are kept there.
    /// </summary>
    public class ObservableDictionary<TKey, TValue> : IDictionary<TKey, TValue>, INotifyCollectionChanged<KeyValuePair<TKey, TValue>>
    {
        private readonly IDictionary<TKey, TValue> dictionary;

        public ObservableDictionary()
            : this(new Dictionary<TKey, TValue>())
        {
        }

        public ObservableDictionary(IDictionary<TKey, TValue> dictionary)
        {
            // No copy is made: the caller's dictionary and this wrapper share the same pairs.
            this.dictionary = dictionary;
        }

        public event EventHandler<NotifyCollectionChangedEventArgs<KeyValuePair<TKey, TValue>>>? CollectionChanged;

        public TValue this[TKey key]
        {
            get => dictionary[key];
            set
            {
                // The lookup picks the action and keeps the old value. For example, setting "a"
                // from 1 to 2 sends Replace with new (a, 2) and old (a, 1), while a missing key
                // sends Add.
                if (dictionary.TryGetValue(key, out var oldValue))
                {
                    dictionary[key] = value;
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs<KeyValuePair<TKey, TValue>>(NotifyCollectionChangedAction.Replace,
                        new[] { new KeyValuePair<TKey, TValue>(key, value) }, new[] { new KeyValuePair<TKey, TValue>(key, oldValue) }));
                }
                else
                {
                    dictionary[key] = value;
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs<KeyValuePair<TKey, TValue>>(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
                }
            }
        }

        public ICollection<TKey> Keys => dictionary.Keys;
        public ICollection<TValue> Values => dictionary.Values;
        public int Count => dictionary.Count;
        public bool IsReadOnly => dictionary.IsReadOnly;

        public void Add(TKey key, TValue value)
        {
            dictionary.Add(key, value);
            // The event is raised only after the wrapped Add returns, so an Add that throws, as
            // Dictionary does on a duplicate key, raises nothing.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs<KeyValuePair<TKey, TValue>>(NotifyCollectionChangedAction.Add, new KeyValuePair<TKey, TValue>(key, value)));
        }

        public void Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);

        public bool Remove(TKey key)
        {
            // The value is read first because the event must carry the removed pair; a missing key
            // returns false without an event.
            if (!dictionary.TryGetValue(key, out var value) || !dictionary.Remove(key)) return false;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs<KeyValuePair<TKey, TValue>>(NotifyCollectionChangedAction.Remove, new KeyValuePair<TKey, TValue>(key, value)));
            return true;
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            // Whether the value must match as well as the key is left to the wrapped dictionary.
            if (!dictionary.Remove(item)) return false;
            OnCollectionChanged(new NotifyCollectionChangedEventArgs<KeyValuePair<TKey, TValue>>(NotifyCollectionChangedAction.Remove, item));
            return true;
        }

        public void Clear()
        {
            dictionary.Clear();
            // Reset carries no items, so handlers must reread the dictionary.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs<KeyValuePair<TKey, TValue>>(NotifyCollectionChangedAction.Reset));
        }

        public bool ContainsKey(TKey key) => dictionary.ContainsKey(key);
        public bool Contains(KeyValuePair<TKey, TValue> item) => dictionary.Contains(item);
        public bool TryGetValue(TKey key, out TValue value) => dictionary.TryGetValue(key, out value!);
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => dictionary.CopyTo(array, arrayIndex);
        public IEnumerator<KeyValuePair<TKey, TValue>> GetEnumerator() => dictionary.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        /// <summary>
        /// This is an overridable hook; the base version calls the handlers synchronously with this
        /// wrapper as sender.
        /// </summary>
        protected virtual void OnCollectionChanged(NotifyCollectionChangedEventArgs<KeyValuePair<TKey, TValue>> e) => CollectionChanged?.Invoke(this, e);
    }
}
