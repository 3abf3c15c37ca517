/*
 * Reduces a result sequence to at most one pair, returning an empty name with a null stream or an
 * empty array when nothing matched.
 */
namespace RenriVel.Push.DataAccess;

public static class EnumerableExtensions
{
    public static (string, Stream?) SingleOrEmpty(this IEnumerable<(string, Stream?)> collection)
    {
        var col = collection.ToArray();

        // The whole sequence is enumerated first; two or more elements make Single throw
        // InvalidOperationException.
        return !col.Any()
            ? (string.Empty, null)
            : col.Single();
    }

    public static (string, byte[]) SingleOrEmpty(this IEnumerable<(string, byte[])> collection)
    {
        var col = collection.ToArray();

        return !col.Any()
            ? (string.Empty, Array.Empty<byte>())
            : col.Single();
    }
}
