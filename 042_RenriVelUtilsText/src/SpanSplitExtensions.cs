using System;

namespace RenriVel.Utils.Text
{
    /// <summary>
    /// Receives one part of a split span: the part, its number among the parts passed on, and
    /// where it starts in the whole text.
    /// </summary>
    public delegate void SpanSplitAction(ReadOnlySpan<char> value, int index, int start);

    /// <summary>
    /// Splits a span at a separator without allocating strings, handing each part to a callback.
    /// </summary>
    public static class SpanSplitExtensions
    {
        public static void SplitVoid(this ReadOnlySpan<char> text, char separator, StringSplitOptions options, SpanSplitAction action)
        {
            bool removeEmpty = (options & StringSplitOptions.RemoveEmptyEntries) != 0;
            int index = 0;
            int start = 0;
            while (true)
            {
                int found = text.Slice(start).IndexOf(separator);
                int end = found < 0 ? text.Length : start + found;
                var part = text.Slice(start, end - start);
                if (!(removeEmpty && part.IsEmpty))
                {
                    action(part, index++, start);
                }

                if (found < 0)
                {
                    break;
                }

                start = end + 1;
            }
        }
    }
}
