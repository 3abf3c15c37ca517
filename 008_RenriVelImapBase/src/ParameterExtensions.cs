/*
 * Typed, bounds-checked reads and comparisons on a parsed IMAP parameter list, whose elements are
 * read here as ulong numbers, strings, nested lists or null. Each accessor returns false when the
 * index is past the end or the element has the wrong type, and the value-returning ones also give
 * a default value, so callers can probe optional positions without catching exceptions. Numeric
 * getters accept ulong elements only when they fit the target type, and the signed ones also parse
 * string elements. TryGetSequenceSet builds on TryGetUInt and TryGet to turn a number, '*' or an
 * 'n:*' form into a SequenceSet.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace RenriVel.Imap.Base
{
    public static class ParameterExtensions
    {
        public static bool TryGet<T>(this IReadOnlyList<object> list, in int index, [NotNullWhen(true)] out T value)
        {
            if (list.Count > index && list[index] is T val)
            {
                value = val;
                return true;
            }

            value = default;
            return false;
        }

        public static bool TryGetULong(this IReadOnlyList<object> list, in int index, out ulong value)
        {
            if (list.Count > index && list[index] is ulong val)
            {
                value = val;
                return true;
            }

            value = 0;
            return false;
        }

        /// <summary>
        /// Accepts a ulong up to int.MaxValue or a string that int.TryParse accepts; a ulong of
        /// 3000000000 is too large and a string of letters fails to parse, both giving false and 0.
        /// </summary>
        public static bool TryGetInt(this IReadOnlyList<object> list, in int index, out int value)
        {
            if (list.Count > index)
            {
                if (list[index] is ulong val && val <= int.MaxValue)
                {
                    value = (int)val;
                    return true;
                }
                else if (list[index] is string str && int.TryParse(str, out value))
                {
                    return true;
                }
            }

            value = 0;
            return false;
        }

        public static bool TryGetLong(this IReadOnlyList<object> list, in int index, out long value)
        {
            if (list.Count > index)
            {
                if (list[index] is ulong val && val <= long.MaxValue)
                {
                    value = (long)val;
                    return true;
                }
                else if (list[index] is string str && long.TryParse(str, out value))
                {
                    return true;
                }
            }

            value = 0;
            return false;
        }

        /// <summary>
        /// Unlike TryGetInt and TryGetLong, string elements are not parsed here; only ulong values
        /// up to uint.MaxValue count.
        /// </summary>
        public static bool TryGetUInt(this IReadOnlyList<object> list, in int index, out uint value)
        {
            if (list.Count > index && list[index] is ulong val && val <= uint.MaxValue)
            {
                value = (uint)val;
                return true;
            }

            value = 0;
            return false;
        }

        /// <summary>
        /// Turns the string element back into ASCII bytes and decodes them with WTF7Encoding; any
        /// non-ASCII character becomes '?' under Encoding.ASCII's default replacement.
        /// </summary>
        public static bool TryGetWTF7(this IReadOnlyList<object> list, in int index, [NotNullWhen(true)] out string value)
        {
            if (list.Count <= index || !(list[index] is string val))
            {
                value = null;
                return false;
            }

            // Strings of up to 1024 characters use a stack buffer to avoid a heap array; longer
            // ones get an allocated byte array.
            if (val.Length <= 1024)
            {
                Span<byte> chars = stackalloc byte[val.Length];
                System.Text.Encoding.ASCII.GetBytes(val.AsSpan(), chars);
                value = WTF7Encoding.Instance.GetString(chars);
            }
            else
            {
                value = WTF7Encoding.Instance.GetString(System.Text.Encoding.ASCII.GetBytes(val));
            }

            return true;
        }

        public static bool TryGetSequenceSet(this IReadOnlyList<object> list, in int index, out SequenceSet range)
        {
            // range holds an empty SequenceSet even when false is returned.
            range = new SequenceSet();

            if (TryGetUInt(list, index, out uint val))
            {
                range.Add(val);

                return true;
            }

            if (TryGet(list, index, out string str))
            {
                // A bare '*' means everything from 1 with no upper bound.
                if (str == "*")
                {
                    range = SequenceSet.CreateUnbounded(1);
                }
                else if (str.EndsWith(":*"))
                {
                    if (uint.TryParse(str.Substring(0, str.LastIndexOf(':')), out var begin))
                    {
                        range = SequenceSet.CreateUnbounded(begin);
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    // Any other string, such as a list of ranges, goes to CreateFromESearch.
                    range = SequenceSet.CreateFromESearch(str);
                }
                return true;
            }

            return false;
        }

        public static bool TryGetList(this IReadOnlyList<object> list, in int index, [MaybeNullWhen(false)] out IReadOnlyList<object> value)
        {
            return TryGet(list, index, out value);
        }

        public static bool TryMatchOrdinalIgnoreCase(this IReadOnlyList<object> list, in int index, string value)
        {
            return TryMatch(list, index, value, StringComparison.OrdinalIgnoreCase);
        }

        public static bool TryMatch(this IReadOnlyList<object> list, in int index, string value, StringComparison comparison)
        {
            if (list.Count > index && list[index] is string val)
            {
                return val.Equals(value, comparison);
            }

            return false;
        }

        public static bool TryMatch<T>(this IReadOnlyList<object> list, in int index, T value) where T : IEquatable<T>
        {
            if (list.Count > index && list[index] is T val)
            {
                return val.Equals(value);
            }

            return false;
        }

        /// <summary>
        /// True only when the index exists and that element is null; an index past the end gives
        /// false.
        /// </summary>
        public static bool TryMatchNil(this IReadOnlyList<object> list, in int index)
        {
            return list.Count > index && list[index] == null;
        }

        /// <summary>
        /// The callback runs only when the element is a list, and its result becomes the match
        /// result.
        /// </summary>
        public static bool TryMatchList(this IReadOnlyList<object> list, in int index, Func<IReadOnlyList<object>, bool> callback)
        {
            return list.TryGetList(index, out var value) && callback(value);
        }
    }
}
