using System.Collections.Generic;

namespace RenriVel.Storage.Data;

/// <summary>
/// Joins sequences of strings.
/// </summary>
public static class StringEnumerableExtensions
{
    /// <summary>
    /// Joins the elements with the separator between each two; an empty sequence gives "".
    /// </summary>
    public static string JoinElements(this IEnumerable<string> elements, string separator)
    {
        return string.Join(separator, elements);
    }
}
