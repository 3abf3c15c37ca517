/*
 * Wraps a HashSet so each member runs under a lock on that private set, which makes each single
 * call atomic across threads. Enumeration and ForEach copy the items under the lock and then work
 * on the copy outside it, so the set may change meanwhile without disturbing them. Separate calls
 * made one after another are not one atomic step. ReplaceWith does its clear and refill under one
 * lock, so no reader sees the emptied set in between.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Collections
{
    /// <summary>
    /// A set guarded by a lock: every member takes the lock, and enumeration walks a snapshot, so
    /// the set may change while it is enumerated. Used for the category names of the composers.
    /// </summary>
    public class SimpleSynchronizedSet<T> : ISynchronizedSet<T>
    {
        /// <summary>
        /// This set is both the store and the lock object, and it is never handed out, so no
        /// outside code can take this lock.
        /// </summary>
        private readonly HashSet<T> values;

        public SimpleSynchronizedSet(IEqualityComparer<T> comparer)
        {
            values = new HashSet<T>(comparer);
        }

        public SimpleSynchronizedSet(IEnumerable<T> collection, IEqualityComparer<T> comparer)
        {
            // A null collection starts the set empty rather than throwing.
            values = new HashSet<T>(collection ?? Enumerable.Empty<T>(), comparer);
        }

        /// <summary>
        /// The comparer is read without the lock, since a HashSet's comparer is fixed at
        /// construction.
        /// </summary>
        public IEqualityComparer<T> Comparer => values.Comparer;

        public int Count { get { lock (values) return values.Count; } }

        public bool IsReadOnly => false;

        public bool Add(T item) { lock (values) return values.Add(item); }

        void ICollection<T>.Add(T item) => Add(item);

        public bool Remove(T item) { lock (values) return values.Remove(item); }

        public void Clear() { lock (values) values.Clear(); }

        public bool Contains(T item) { lock (values) return values.Contains(item); }

        /// <summary>
        /// This matches by the given comparer rather than the set's own, so it checks the items one
        /// by one instead of using the set's hashing.
        /// </summary>
        public bool Contains(T item, IEqualityComparer<T> comparer) { lock (values) return values.Contains(item, comparer); }

        public void CopyTo(T[] array, int arrayIndex) { lock (values) values.CopyTo(array, arrayIndex); }

        public void UnionWith(IEnumerable<T> other) { lock (values) values.UnionWith(other); }

        public void IntersectWith(IEnumerable<T> other) { lock (values) values.IntersectWith(other); }

        public void ExceptWith(IEnumerable<T> other) { lock (values) values.ExceptWith(other); }

        public void SymmetricExceptWith(IEnumerable<T> other) { lock (values) values.SymmetricExceptWith(other); }

        public bool IsSubsetOf(IEnumerable<T> other) { lock (values) return values.IsSubsetOf(other); }

        public bool IsSupersetOf(IEnumerable<T> other) { lock (values) return values.IsSupersetOf(other); }

        public bool IsProperSupersetOf(IEnumerable<T> other) { lock (values) return values.IsProperSupersetOf(other); }

        public bool IsProperSubsetOf(IEnumerable<T> other) { lock (values) return values.IsProperSubsetOf(other); }

        public bool Overlaps(IEnumerable<T> other) { lock (values) return values.Overlaps(other); }

        public bool SetEquals(IEnumerable<T> other) { lock (values) return values.SetEquals(other); }

        public HashSet<T> ToHashSet(IEqualityComparer<T> comparer) { lock (values) return new HashSet<T>(values, comparer); }

        public T[] ToArray() { lock (values) return values.ToArray(); }

        public List<T> ToList() { lock (values) return values.ToList(); }

        public List<U> ToList<U>(Func<T, U> select) { lock (values) return values.Select(select).ToList(); }

        public void ForEach(Action<T> action)
        {
            // Because it works on a snapshot, the action runs without the lock held, so it may
            // change the set or block without stalling other threads.
            foreach (T value in ToArray())
                action(value);
        }

        public void ReplaceWith(IEnumerable<T> other)
        {
            lock (values)
            {
                values.Clear();
                values.UnionWith(other);
            }
        }

        /// <summary>
        /// Unlike ForEach, the predicate runs while the lock is held, so other threads wait until
        /// it finishes.
        /// </summary>
        public bool All(Func<T, bool> predicate) { lock (values) return values.All(predicate); }

        /// <summary>
        /// Each enumeration gets its own array copy, taken under the lock.
        /// </summary>
        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)ToArray()).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
