// Replacement for MemoryExtensions.Count<T>(ReadOnlySpan<T>, T) (.NET 8 BCL member that net48 and the
// System.Memory package lack): the number of elements of the span equal to the value.
namespace System
{
    internal static class SpanCountExtensions
    {
        public static int Count<T>(this ReadOnlySpan<T> span, T value) where T : IEquatable<T>
        {
            int count = 0;
            foreach (T item in span)
            {
                if (item.Equals(value))
                    count++;
            }
            return count;
        }
    }
}
