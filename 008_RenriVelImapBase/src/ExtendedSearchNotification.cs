/*
 * Parses the body of an untagged ESEARCH response into typed properties. The UTF-8 text is split
 * into space-separated words, with quoted strings and parenthesized groups kept whole. An optional
 * leading parenthesized correlator gives the tag, mailbox and UIDVALIDITY. The remaining words are
 * read as name/value pairs. Unknown or malformed items are skipped rather than rejected, so each
 * property stays null (or the set stays empty) when its item is absent.
 */
using System.Buffers;
using System.Globalization;

namespace RenriVel.Imap.Base;

/// <summary>
/// The ESEARCH response (RFC 4731, RFC 7377): "* ESEARCH (TAG "A1" [MAILBOX "m" UIDVALIDITY n])
/// [UID] [MIN n] [MAX n] [COUNT n] [ALL set] [PARTIAL (range set)] [MODSEQ n]".
/// </summary>
public sealed class ExtendedSearchNotification : Notification
{
    internal ExtendedSearchNotification(ReadOnlySequence<byte> line) : base("ESEARCH")
    {
        var text = line.GetUtf8String().Trim();
        // Starts empty so a response without ALL or PARTIAL still has a set to read.
        MessageNumbers = new SequenceSet();

        if (text.StartsWith("(", StringComparison.Ordinal))
        {
            var close = text.IndexOf(')');
            // The correlator runs up to the first ')'; with no ')' at all, the rest of the text is
            // taken as the correlator and nothing is left for the result items.
            var correlator = close < 0 ? text.Substring(1) : text.Substring(1, close - 1);
            text = close < 0 ? string.Empty : text.Substring(close + 1).Trim();
            var items = SplitWords(correlator);
            // Reads key/value pairs; a trailing key without a value is ignored, and unknown keys
            // are passed over.
            for (int i = 0; i + 1 < items.Count; i += 2)
            {
                var value = Unquote(items[i + 1]);
                switch (items[i].ToUpperInvariant())
                {
                    case "TAG": Tag = value; break;
                    case "MAILBOX": Mailbox = value; break;
                    case "UIDVALIDITY":
                        if (uint.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out var uidValidity))
                            UidValidity = uidValidity;
                        break;
                }
            }
        }

        var words = SplitWords(text);
        for (int i = 0; i < words.Count; i++)
        {
            var name = words[i].ToUpperInvariant();
            var value = i + 1 < words.Count ? words[i + 1] : null;
            switch (name)
            {
                case "UID":
                    Uid = true;
                    continue;
                // The guards mean an unparsable value falls to default, so that word is read as
                // the next item's name instead of being consumed.
                case "MIN" when uint.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out var min):
                    Minimum = min;
                    break;
                case "MAX" when uint.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out var max):
                    Maximum = max;
                    break;
                case "COUNT" when uint.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out var count):
                    Count = count;
                    break;
                case "MODSEQ" when ulong.TryParse(value, NumberStyles.None, CultureInfo.InvariantCulture, out var modSeq):
                    ModSeq = modSeq;
                    break;
                // ALL and PARTIAL both replace MessageNumbers, so whichever comes last wins.
                case "ALL" when value is not null:
                    MessageNumbers = new SequenceSet(value);
                    break;
                case "PARTIAL" when value is not null:
                    // "(range set)": the set follows the range inside the parentheses.
                    var inner = value.Trim('(', ')');
                    var space = inner.IndexOf(' ');
                    // For "(1:100 5,7)" the inner text is "1:100 5,7" and the set is "5,7"; a NIL
                    // set leaves the earlier set in place.
                    var set = space < 0 ? string.Empty : inner.Substring(space + 1).Trim();
                    if (set.Length > 0 && !set.Equals("NIL", StringComparison.OrdinalIgnoreCase))
                        MessageNumbers = new SequenceSet(set);
                    break;
                default:
                    continue;
            }
            // Skips the value word consumed by a matched item; UID and unknown words continue
            // without skipping, since they take no value.
            i++;
        }
    }

    /// <summary>The tag of the command this answers (null when the server gave none).</summary>
    public string? Tag { get; }

    /// <summary>The mailbox of a multi-mailbox search (RFC 7377).</summary>
    public string? Mailbox { get; }

    public uint? UidValidity { get; }

    /// <summary>True when the numbers are UIDs.</summary>
    public bool Uid { get; }

    public SequenceSet MessageNumbers { get; }

    public uint? Minimum { get; }

    public uint? Maximum { get; }

    public uint? Count { get; }

    public ulong? ModSeq { get; }

    /// <summary>Splits on spaces, keeping quoted strings and parenthesized groups whole.</summary>
    private static List<string> SplitWords(string text)
    {
        var words = new List<string>();
        int depth = 0, start = -1;
        bool quoted = false;
        // Runs one step past the end with a virtual space so the last word is flushed, e.g. "COUNT
        // 3" gives "COUNT" and "3".
        for (int i = 0; i <= text.Length; i++)
        {
            var c = i < text.Length ? text[i] : ' ';
            if (quoted)
            {
                // Skips the escaped character so a \" does not end the quoted string.
                if (c == '\\') i++;
                else if (c == '"') quoted = false;
                continue;
            }
            // Only spaces at depth zero split words, so "(1:10 4)" stays one word.
            if (c == ' ' && depth == 0)
            {
                if (start >= 0)
                    words.Add(text.Substring(start, i - start));
                start = -1;
                continue;
            }
            if (start < 0) start = i;
            if (c == '"') quoted = true;
            else if (c == '(') depth++;
            else if (c == ')') depth--;
        }
        return words;
    }

    private static string Unquote(string value)
        => value.Length >= 2 && value[0] == '"' && value[value.Length - 1] == '"'
            ? value.Substring(1, value.Length - 2).Replace("\\\"", "\"").Replace("\\\\", "\\")
            : value;
}
