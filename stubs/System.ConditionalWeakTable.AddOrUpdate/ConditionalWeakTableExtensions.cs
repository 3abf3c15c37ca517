// Replacement for ConditionalWeakTable<TKey, TValue>.AddOrUpdate (.NET Core 2.0+ BCL member that net48 lacks and
// no package serves): the value for the key is replaced, or added when the key has none yet.
namespace System.Runtime.CompilerServices
{
    internal static class ConditionalWeakTableExtensions
    {
        public static void AddOrUpdate<TKey, TValue>(this ConditionalWeakTable<TKey, TValue> table, TKey key, TValue value)
            where TKey : class where TValue : class
        {
            lock (table)
            {
                table.Remove(key);
                table.Add(key, value);
            }
        }
    }
}
