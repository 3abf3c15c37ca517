using System;

namespace RenriVel.Utils.Text
{
    /// <summary>
    /// A hash of text that stays the same across runs and runtimes (string.GetHashCode does not),
    /// for picking a colour or bucket by name.
    /// </summary>
    public static class DeterministicHash
    {
        /// <summary>
        /// FNV-1a over the UTF-16 code units, with the sign bit cleared so the result is never
        /// negative.
        /// </summary>
        public static int GetDeterministicHashCode(this ReadOnlySpan<char> value)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in value)
                {
                    hash = (hash ^ c) * 16777619;
                }
                return (int)(hash & 0x7FFFFFFF);
            }
        }
    }
}
