using System.Collections.Generic;
using System.Linq;

namespace RenriVel
{
    /// <summary>
    /// Enumerates items together with their position, for <c>foreach (var (item, i) in items.WithIndex())</c>.
    /// </summary>
    public static class EnumerableIndexExtensions
    {
        public static IEnumerable<(T item, int index)> WithIndex<T>(this IEnumerable<T> source)
        {
            return source.Select((item, index) => (item, index));
        }
    }
}
