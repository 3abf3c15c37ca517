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
}
