using System;
using System.Text;

namespace RenriVel.Utils.Text
{
    /// <summary>
    /// A per-thread cache of one StringBuilder, so code that builds many short strings reuses one
    /// buffer: Acquire takes it (or a new one), Release or GetStringAndRelease gives it back.
    /// </summary>
    public static class StringBuilderCache
    {
        // Builders larger than this are not kept, so one long string does not pin a large buffer.
        private const int MaxBuilderSize = 4096;

        [ThreadStatic]
        private static StringBuilder? cachedInstance;

        public static StringBuilder Acquire(int capacity = 16)
        {
            if (capacity <= MaxBuilderSize)
            {
                StringBuilder? sb = cachedInstance;
                if (sb != null && capacity <= sb.Capacity)
                {
                    cachedInstance = null;
                    sb.Clear();
                    return sb;
                }
            }

            return new StringBuilder(capacity);
        }

        public static void Release(StringBuilder sb)
        {
            if (sb.Capacity <= MaxBuilderSize)
            {
                cachedInstance = sb;
            }
        }

        public static string GetStringAndRelease(this StringBuilder sb)
        {
            string result = sb.ToString();
            Release(sb);
            return result;
        }
    }

    /// <summary>
    /// Appends several strings in one call.
    /// </summary>
    public static class StringBuilderAppendExtensions
    {
        /// <summary>
        /// Appends everything the reader still holds, read in blocks.
        /// </summary>
        public static StringBuilder AppendReaderContent(this StringBuilder sb, System.IO.TextReader reader)
        {
            var buffer = new char[4096];
            int read;
            while ((read = reader.Read(buffer, 0, buffer.Length)) > 0)
                sb.Append(buffer, 0, read);
            return sb;
        }

        public static StringBuilder Append(this StringBuilder sb, string? s0, string? s1)
            => sb.Append(s0).Append(s1);

        public static StringBuilder Append(this StringBuilder sb, string? s0, string? s1, string? s2)
            => sb.Append(s0).Append(s1).Append(s2);

        public static StringBuilder Append(this StringBuilder sb, string? s0, string? s1, string? s2, string? s3)
            => sb.Append(s0).Append(s1).Append(s2).Append(s3);

        public static StringBuilder Append(this StringBuilder sb, string? s0, string? s1, string? s2, string? s3, string? s4)
            => sb.Append(s0).Append(s1).Append(s2).Append(s3).Append(s4);
    }
}
