/*
 * Turns a sequence or a single item into a read-only list over a fresh copy.
 */
using System.Collections.ObjectModel;

namespace RenriVel.Push.Extensions;

public static class CollectionExtensions
{
    public static IReadOnlyList<T> ToReadOnlyList<T>(this IEnumerable<T> source) => new ReadOnlyCollection<T>(list: source.ToList());

    /// <summary>
    /// A variable typed as List&lt;T&gt; or as an array binds to this overload, which gives a
    /// one-element list holding the collection itself.
    /// </summary>
    public static IReadOnlyList<T> ToReadOnlyList<T>(this T source) => source.ToEnumerable().ToReadOnlyList();

    public static IEnumerable<T> ToEnumerable<T>(this T item)
    {
        yield return item;
    }
}
