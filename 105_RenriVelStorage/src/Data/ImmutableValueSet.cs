using System;
using System.Collections.Generic;

namespace RenriVel.Storage.Data
{
    /// <summary>
    /// The set form of <see cref="ImmutableValueCollection{TValue}"/> (an item's category names):
    /// each value is kept once under the comparer of the map it is built on, with its stored ID, and
    /// Commit removes and saves as there.
    /// </summary>
    public class ImmutableValueSet<TValue> : ImmutableValueCollection<TValue>, ISet<TValue> where TValue : class
    {
        private readonly IEqualityComparer<TValue> comparer;

        public ImmutableValueSet(Dictionary<TValue, ulong> valueMap) : base(valueMap)
        {
            this.comparer = valueMap.Comparer;
        }

        /// <summary>
        /// Each value equal under comparer is stored once, at its first occurrence.
        /// </summary>
        public static ImmutableValueSet<TValue> From(IEnumerable<TValue> values, Func<TValue, ulong> storeValue, IEqualityComparer<TValue> comparer)
        {
            var valueDictionary = new Dictionary<TValue, ulong>(comparer);
            foreach (TValue value in values)
            {
                if (!valueDictionary.ContainsKey(value))
                {
                    valueDictionary[value] = storeValue(value);
                }
            }
            return new ImmutableValueSet<TValue>(valueDictionary);
        }

        /// <summary>
        /// A value already in the set keeps its stored ID.
        /// </summary>
        bool ISet<TValue>.Add(TValue item)
        {
            if (Contains(item))
            {
                return false;
            }
            Add(item);
            return true;
        }

        public void UnionWith(IEnumerable<TValue> other)
        {
            foreach (TValue value in other)
            {
                ((ISet<TValue>)this).Add(value);
            }
        }

        public void IntersectWith(IEnumerable<TValue> other)
        {
            var keep = new HashSet<TValue>(other, comparer);
            foreach (TValue value in this)
            {
                if (!keep.Contains(value))
                {
                    Remove(value);
                }
            }
        }

        public void ExceptWith(IEnumerable<TValue> other)
        {
            foreach (TValue value in other)
            {
                Remove(value);
            }
        }

        public void SymmetricExceptWith(IEnumerable<TValue> other)
        {
            foreach (TValue value in new HashSet<TValue>(other, comparer))
            {
                if (!Remove(value))
                {
                    Add(value);
                }
            }
        }

        public bool IsSubsetOf(IEnumerable<TValue> other) => Snapshot().IsSubsetOf(other);
        public bool IsSupersetOf(IEnumerable<TValue> other) => Snapshot().IsSupersetOf(other);
        public bool IsProperSupersetOf(IEnumerable<TValue> other) => Snapshot().IsProperSupersetOf(other);
        public bool IsProperSubsetOf(IEnumerable<TValue> other) => Snapshot().IsProperSubsetOf(other);
        public bool Overlaps(IEnumerable<TValue> other) => Snapshot().Overlaps(other);
        public bool SetEquals(IEnumerable<TValue> other) => Snapshot().SetEquals(other);

        private HashSet<TValue> Snapshot() => new HashSet<TValue>(this, comparer);
    }
}
