/*
 * Maps each key to a set of values, with each set held as an inner dictionary whose keys are the
 * members and whose values are unused nulls. Every public method goes through the private indexer,
 * which creates and stores an empty set for an unseen key, so even lookups add entries.
 */
using System.Collections.Generic;

namespace RenriVel.Collections
{
    public class DictionaryOfSets<TKeyItem, TValueItem>
    {
        private Dictionary<TKeyItem, Dictionary<TValueItem, object>> storage;

        public DictionaryOfSets()
        {
            storage = new Dictionary<TKeyItem, Dictionary<TValueItem, object>>();
        }

        public void AddItem(TKeyItem key, TValueItem value)
        {
            var set = this[key];
            // Assigning by index instead of calling Add makes adding a duplicate value a silent
            // no-op rather than an exception.
            set[value] = null;
        }

        public bool RemoveItem(TKeyItem key, TValueItem value)
        {
            var set = this[key];
            return set.Remove(value);
        }

        public IEnumerable<TValueItem> GetItems(TKeyItem key)
        {
            foreach (TValueItem item in this[key].Keys)
            {
                yield return item;
            }
        }

        public bool Contains(TKeyItem key, TValueItem value)
        {
            return this[key].ContainsKey(value);
        }

        /// <summary>
        /// Sets are never removed from storage, even after RemoveItem empties one.
        /// </summary>
        private Dictionary<TValueItem, object> this[TKeyItem key]
        {
            get
            {
                Dictionary<TValueItem, object> result = null;
                if (!storage.TryGetValue(key, out result))
                {
                    result = new Dictionary<TValueItem, object>();
                    storage.Add(key, result);
                }
                return result;
            }
        }
    }
}
