/*
 * Keeps a set of values, each mapped to a stored id where 0 means not yet saved, and remembers the
 * ids of saved values that were removed. Add, Remove and Clear change only in-memory state. Commit
 * then passes the pending ids to a removal callback and saves every value whose id is 0, storing
 * the returned id. Operations on the map lock the dictionary.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Storage.Data
{
    public class ImmutableValueCollection<TValue> : ICollection<TValue> where TValue : class
    {
        /// <summary>
        /// Maps each value to its stored id; 0 marks a value added since the last Commit.
        /// </summary>
        private Dictionary<TValue, ulong> values;
        /// <summary>
        /// Ids of saved values that were removed or cleared, held until the next Commit passes them
        /// to removeIds.
        /// </summary>
        private List<ulong> removedIds = new List<ulong>();

        public ImmutableValueCollection(Dictionary<TValue, ulong> valueMap)
        {
            if(valueMap == null)
            {
                throw new ArgumentNullException("valueMap");
            }

            // The supplied dictionary is kept as is, not copied.
            this.values = valueMap;
        }

        public static ImmutableValueCollection<TValue> From(IEnumerable<TValue> values, Func<TValue, ulong> storeValue)
        {
            Dictionary<TValue, ulong> valueDictionary = new Dictionary<TValue, ulong>();

            foreach(TValue value in values)
            {
                // Duplicates in the input are stored once; storeValue runs only for the first
                // occurrence.
                if (!valueDictionary.ContainsKey(value))
                {
                    valueDictionary[value] = storeValue(value);
                }
            }
            
            return new ImmutableValueCollection<TValue>(valueDictionary);
        }

        public void Add(TValue item)
        {
            lock (values)
            {
                // Id 0 queues the item for saving. An item already present also gets id 0, so
                // Commit saves it again.
                values[item] = 0;
            }
        }

        public void Clear()
        {
            lock (values)
            {
                // Only nonzero ids are queued; unsaved values are simply dropped.
                removedIds.AddRange(values.Values.Where((v) => v != 0));
                values.Clear();
            }
        }

        public bool Contains(TValue item)
        {
            lock (values)
            {
                return values.ContainsKey(item);
            }
        }

        public void CopyTo(TValue[] array, int arrayIndex)
        {
            lock (values)
            {
                foreach (TValue value in values.Keys)
                {
                    // The array must have room for Count items from arrayIndex, or the indexer
                    // throws partway through.
                    array[arrayIndex++] = value;
                }
            }
        }

        public int Count { get
            {
                lock (values)
                {
                    return values.Count;
                }
            }
        }

        public bool IsReadOnly { get { return false; } }

        public bool Remove(TValue item)
        {
            lock (values)
            {
                ulong id;
                if (values.TryGetValue(item, out id))
                {
                    // An unsaved value has no stored id to delete.
                    if (id != 0)
                    {
                        removedIds.Add(id);
                    }

                    return values.Remove(item);
                }

                return false;
            }
        }

        public IEnumerator<TValue> GetEnumerator()
        {
            lock (values)
            {
                // Returns an enumerator over a copy, so the collection can change while a caller
                // iterates.
                return new List<TValue>(values.Keys).GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Commit(Action<ulong[]> removeIds, Func<TValue, ulong> saveValue)
        {
            lock (values)
            {
                // Removals run before saves. For example, with removed ids [5, 7] and one new
                // value, removeIds gets [5, 7] once and then saveValue is called once.
                if(removedIds.Count > 0)
                {
                    removeIds(removedIds.ToArray());
                    removedIds.Clear();
                }
                
                // The new values are copied to an array first, so the dictionary is not changed
                // while it is being enumerated.
                TValue[] newValues = values.Where((v) => v.Value == 0).Select((v) => v.Key).ToArray();
                if (newValues.Length != 0)
                {
                    foreach (TValue value in newValues)
                    {
                        values[value] = saveValue(value);
                    }
                }
            }
        }
    }
}
