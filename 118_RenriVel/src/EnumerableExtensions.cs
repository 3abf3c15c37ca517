using System.Collections.Generic;

namespace RenriVel;

public static class EnumerableExtensions
{
    /// <summary>
    /// The only element of the sequence, or the default (null) when it holds none or several; unlike
    /// SingleOrDefault it never throws for several elements.
    /// </summary>
    public static T? SingleOrDefaultNoThrow<T>(this IEnumerable<T> source)
    {
        using var enumerator = source.GetEnumerator();
        if (!enumerator.MoveNext())
            return default;
        T single = enumerator.Current;
        return enumerator.MoveNext() ? default : single;
    }

    /// <summary>
    /// Splits the sequence into chunks of at most maxCount elements whose sizes add up to at most
    /// maxSize, whichever limit is reached first; an element larger than maxSize forms a chunk on
    /// its own.
    /// </summary>
    public static IEnumerable<T[]> ChunkWithSize<T>(this IEnumerable<T> source, int maxCount, System.Func<T, long> size, long maxSize)
    {
        var chunk = new List<T>(maxCount);
        long chunkSize = 0;
        foreach (T item in source)
        {
            long itemSize = size(item);
            if (chunk.Count > 0 && (chunk.Count >= maxCount || chunkSize + itemSize > maxSize))
            {
                yield return chunk.ToArray();
                chunk.Clear();
                chunkSize = 0;
            }
            chunk.Add(item);
            chunkSize += itemSize;
        }
        if (chunk.Count > 0)
            yield return chunk.ToArray();
    }

    /// <summary>
    /// The index of the first element that matches the predicate, or -1 when none does.
    /// </summary>
    public static int IndexOf<T>(this IEnumerable<T> source, System.Func<T, bool> predicate)
    {
        int index = 0;
        foreach (T item in source)
        {
            if (predicate(item))
                return index;
            index++;
        }
        return -1;
    }

    /// <summary>
    /// The sequence itself when it already is a read-only list, else its elements copied into one.
    /// </summary>
    public static IReadOnlyList<T> AsReadOnlyList<T>(this IEnumerable<T> source)
    {
        return source as IReadOnlyList<T> ?? new List<T>(source);
    }
}
