/*
 * Extends ISet with conversion, projection, iteration and whole-set replacement operations.
 */
namespace RenriVel.Collections
{
    public interface ISynchronizedSet<T> : ISet<T>
    {
        IEqualityComparer<T> Comparer { get; }

        HashSet<T> ToHashSet(IEqualityComparer<T> comparer);

        T[] ToArray();

        List<T> ToList();

        /// <summary>
        /// Returns the results of select applied to the elements.
        /// </summary>
        List<U> ToList<U>(Func<T, U> select);

        void ForEach(Action<T> action);

        void ReplaceWith(IEnumerable<T> other);

        bool All(Func<T, bool> predicate);

        /// <summary>
        /// Membership test with a caller-supplied comparer.
        /// </summary>
        bool Contains(T item, IEqualityComparer<T> comparer);
    }
}
