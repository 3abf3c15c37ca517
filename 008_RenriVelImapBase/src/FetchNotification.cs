/*
 * Turns an untagged FETCH or UIDFETCH response into a case-insensitive dictionary of item names
 * and values, plus an optional UID and parse error. ParseFromInputAsync hands the line and
 * PipeReader to ListParameter.ParseInputAsync and walks the result as name/value pairs, moving UID
 * into its own property. If parsing throws ImapFormatException, it records a short error and tries
 * to recover the UID. It then drains any literals announced at line ends, so the reader ends past
 * the response. Context lets the list parser stream literals through a caller's handler and keeps
 * the lists pushed so far. The TryGet helpers read extension items out of Parts.
 */
using System.Buffers;
using System.Runtime.CompilerServices;
using System.IO.Pipelines;

using RenriVel.Utils.Text;
using RenriVel.Utils.Buffers;
using RenriVel.Imap.Base.Notifications;

namespace RenriVel.Imap.Base;

public sealed class FetchNotification : MessageNumberNotification
{
    /// <summary>
    /// Bytes that end an atom inside a FETCH list; ParseUid uses them to find where tokens start
    /// and end.
    /// </summary>
    private static readonly ReadOnlyMemory<byte> DELIMITERS = new byte[] { (byte)' ', (byte)')', (byte)'(' };

    /// <summary>
    /// Built only when a literal handler is supplied. Stack grows with PushListParameter and
    /// shrinks from its top with PopListParameter, so index 0 holds the first list pushed.
    /// </summary>
    public class Context : NotificationContext
    {
        private readonly Connection.LiteralParameterHandlerDelegate? _literalParameterHandler;

        public Context(uint messageNumber, string keyword, Connection.LiteralParameterHandlerDelegate literalParameterHandler)
        {
            _literalParameterHandler = literalParameterHandler;
            MessageNumber = messageNumber;
            Keyword = keyword;
            stack = [];
        }

        public uint MessageNumber { get; }
        public string Keyword { get; }
        private List<IReadOnlyList<object>> stack { get; }
        public IReadOnlyList<IReadOnlyList<object>> Stack => stack;

        /// <summary>
        /// The constructor's parameter is non-nullable, which is why the field is read with the
        /// null-forgiving operator.
        /// </summary>
        internal override Connection.LiteralParameterHandlerDelegate LiteralParameterHandler => _literalParameterHandler!;

        internal override void PushListParameter(IReadOnlyList<object> parameter)
        {
            stack.Add(parameter);
        }

        internal override void PopListParameter()
        {
            // Throws on an empty stack, so each pop must match an earlier push.
            stack.RemoveAt(stack.Count - 1);
        }

        public bool IsFETCH => Keyword.Equals("FETCH", StringComparison.OrdinalIgnoreCase);
        public bool IsUIDFETCH => Keyword.Equals("UIDFETCH", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Reads the first pushed list as name/value pairs and stops at the first name that is not
        /// a string. It returns the value after "UID" only when that value is a ulong within uint
        /// range. For example, ["UID", 42UL, ...] gives 42, while a UID of 5000000000 gives null.
        /// </summary>
        public uint? Uid
        {
            get
            {
                if (stack.Count == 0)
                {
                    return null;
                }

                var list = stack[0];

                // The bound Count - 1 guarantees that list[i + 1] exists; a trailing name with no
                // value is not examined.
                for (int i = 0; i < list.Count - 1; i += 2)
                {
                    if (list[i] is not string name)
                    {
                        break;
                    }
                    else if (name.Equals("UID", StringComparison.OrdinalIgnoreCase) && list[i + 1] is ulong uidAsUlong && uidAsUlong <=  uint.MaxValue)
                    {
                        return (uint)uidAsUlong;
                    }
                }

                return null;
            }
        }
    }

    #region Properties

    /// <summary>
    /// Keys compare case-insensitively, and a name with no value maps to null. UID is kept out of
    /// Parts whenever its value fits in a uint.
    /// </summary>
    public Dictionary<string, object?> Parts { get; }

    /// <summary>
    /// For UIDFETCH this starts as the message number; a UID item, or recovery after an error,
    /// overrides it.
    /// </summary>
    public uint? Uid { get; set; }

    /// <summary>
    /// Null on success; otherwise it holds the exception message followed by up to 100 bytes of the
    /// input where parsing stopped.
    /// </summary>
    public string? ParseError { get; private set; }

    #endregion

    /// <summary>Gmail's message id (X-GM-MSGID) as text; false when the FETCH has none.</summary>
    public bool TryGetMsgId([System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out string? msgId) => TryGetText("X-GM-MSGID", out msgId);

    /// <summary>
    /// The thread id as text: Gmail's X-GM-THRID, else the RFC 8474 THREADID ("THREADID (T1)");
    /// false when the FETCH has neither.
    /// </summary>
    public bool TryGetThreadId([System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out string? threadId)
    {
        if (TryGetText("X-GM-THRID", out threadId))
            return true;

        // THREADID arrives as a one-element list, so THREADID (T1) gives "T1". Any other shape
        // gives null, and the method returns false.
        threadId = Parts.TryGetValue("THREADID", out var value) && value is IReadOnlyList<object> list && list.Count == 1 ? list[0]?.ToString() : null;
        return !string.IsNullOrEmpty(threadId);
    }

    /// <summary>The message's MODSEQ (RFC 7162, "MODSEQ (n)"); false when the FETCH has none.</summary>
    public bool TryGetModSeq(out long modSeq)
    {
        modSeq = 0;
        // Parsed with NumberStyles.None, so a sign, a space or a value above long.MaxValue returns
        // false and leaves modSeq at 0.
        return Parts.TryGetValue("MODSEQ", out var value) && value is IReadOnlyList<object> list && list.Count == 1
            && long.TryParse(list[0]?.ToString(), System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out modSeq);
    }

    /// <summary>
    /// True when the FETCH carries the message's Gmail labels (X-GM-LABELS), as the server's
    /// answer to a STORE does; such an answer is taken as handled.
    /// </summary>
    public bool FetchLabels() => Parts.ContainsKey("X-GM-LABELS");

    private bool TryGetText(string name, [System.Diagnostics.CodeAnalysis.NotNullWhen(true)] out string? text)
    {
        // An item that is present but whose value is null, or whose text is empty, still reports
        // false.
        text = Parts.TryGetValue(name, out var value) ? value?.ToString() : null;
        return !string.IsNullOrEmpty(text);
    }

    #region Constructors

    private FetchNotification(uint messageNumber, string keyword, Dictionary<string, object?> parts, uint? uid, string? error)
        : base(messageNumber, keyword)
    {
        Parts = parts;
        Uid = uid;
        ParseError = error;
    }

    internal static async ValueTask<FetchNotification> ParseFromInputAsync(
        uint messageNumber,
        string keyword,
        LineSequence line,
        PipeReader reader,
        Connection.LiteralParameterHandlerDelegate? literalParameterHandler,
        CancellationToken cancellationToken)
    {
        // A repeated item name keeps the last value written.
        var parts = new Dictionary<string, object?>(StringComparer.OrdinalIgnoreCase);
        // In a UIDFETCH response the number is taken as the UID.
        uint? uid = keyword == "UIDFETCH" ? messageNumber : null;
        string? error = null;

        // The Context exists only when there is a handler for its LiteralParameterHandler to
        // return.
        var context = literalParameterHandler is not null ? new Context(messageNumber, keyword, literalParameterHandler) : null;

        try
        {
            // The remainder replaces line, so the final AdvanceTo consumes exactly what the list
            // parser read, including any following lines.
            var (list, remainder) = await ListParameter.ParseInputAsync(reader, line, cancellationToken, catchUid: true, context).ConfigureAwait(false);
            line = remainder;

            if (list is not null)
            {
                // Items come in name/value pairs, and a non-string in a name slot ends the walk.
                // For example, (FLAGS (\Seen) UID 7) gives Parts["FLAGS"] and uid 7.
                for (int i = 0; i < list.Count - 1; i += 2)
                {
                    if (list[i] is not string name)
                    {
                        break;
                    }

                    if (name.Equals("UID", StringComparison.OrdinalIgnoreCase) && list[i + 1] is ulong uidAsUlong && uidAsUlong <= uint.MaxValue)
                    {
                        uid = (uint)uidAsUlong;
                        continue;
                    }

                    parts[name] = list[i + 1];
                }

                if (list.Count % 2 == 1)
                {
                    // odd number of elements in the list
                    // which means that parsing ended
                    // at <keyword> string with no value
                    if (list[list.Count - 1] is string keywordAlone)
                    {
                        parts[keywordAlone] = null;
                    }
                }
            }
        }
        catch (ImapFormatException ife)
        {
            // Keeps the first line as it was before parsing, so the code can tell later whether
            // the failure stayed on that line.
            var preParse = line;

            // The exception carries the input position where parsing stopped, and the reads below
            // continue from there.
            line = ife.Input;

            var snippet = line.Sequence;
            // Caps the snippet at 100 bytes so that a long body does not flood the error text.
            if (snippet.Length > 100)
            {
                snippet = snippet.Slice(0, 100);
            }

            error = ife.Message + " at " + snippet.GetUtf8String();

            // it's probably too late to make this
            // gather the arbitrary data, but let's give it a try

            if (ife.Data["UID"] is uint knownUid)
            {
                uid = knownUid;
            }
            else
            {
                // The UID is guessed from raw text only when the failing input ends where the
                // first line ended, that is, when no later line has been read in.
                if (line.End.Equals(preParse.End) && ParseUid(line, out var guessUid))
                {
                    uid = guessUid;
                }
            }

            // Each line ending in {n} announces an n-byte literal. The header line is consumed,
            // the literal is read and thrown away in chunks from a pooled buffer of at most 65536
            // bytes, and the next line is read. This repeats until a line carries no literal
            // header.
            while (ParseLiteralHeader(line, out uint len))
            {
                // Marks the header line as consumed before reading the literal bytes that follow
                // it.
                reader.AdvanceTo(line);

                if (len > 0)
                {
                    using (Utils.Buffers.ArrayPoolExtensions.Rent(ArrayPool<byte>.Shared, (int)Math.Min(len, 65536), out var literalBuffer))
                    {
                        while (len > 0)
                        {
                            // For example, len 150000 with a 65536-byte buffer reads 65536, then
                            // 65536, then 18928.
                            var mem = literalBuffer.AsMemory(0, (int)Math.Min(len, literalBuffer.Length));
                            await reader.ReadToMemoryAsync(mem, cancellationToken).ConfigureAwait(false);
                            len -= (uint)mem.Length;
                        }
                    }
                }

                // The line after a literal may itself end in another literal header, which keeps
                // the loop going.
                line = await reader.ReadLineAsync(cancellationToken).ConfigureAwait(false);
            }
        }

        // Both the success path and the recovered-error path end here, advancing the reader past
        // what was consumed.
        reader.AdvanceTo(line);

        return new FetchNotification(messageNumber, keyword, parts, uid, error);
    }

    #endregion

    /// <summary>
    /// Scans a raw line for a UID item without the list parser. After each space or parenthesis, a
    /// token that starts with U, is exactly "UID" and is followed by a space is taken as the name.
    /// The next token, up to a delimiter or the end of the line, is read as the number. For
    /// example, "* 3 FETCH (FLAGS () UID 812)" yields 812.
    /// </summary>
    internal static bool ParseUid(LineSequence line, out uint uid)
    {
        var reader = new SequenceReader<byte>((ReadOnlySequence<byte>)line);

        while (reader.TryAdvanceToAny(DELIMITERS.Span, advancePastDelimiter: true))
        {
            if (reader.TryPeek(out byte peek) && (peek == (byte)'U' || peek == (byte)'u'))
            {
                if (reader.TryReadTo(out ReadOnlySequence<byte> candidate, (byte)' ', advancePastDelimiter: true))
                {
                    if (candidate.Length == 3 && "UID".Equals(candidate.GetUtf8String(), StringComparison.OrdinalIgnoreCase))
                    {
                        if (reader.TryReadToAny(out ReadOnlySequence<byte> uidBytes, DELIMITERS.Span, advancePastDelimiter: true))
                        {
                            return uidBytes.TryReadUnsignedInt(out uid);
                        }
                        else if (reader.Remaining < 16) // all that's left shall fit in stackalloc in TryReadUnsignedInt()
                        {
                            // The UID is the last token of the line, with no delimiter after it.
                            var tail = reader.Sequence;
                            tail = tail.Slice(reader.Position);

                            return tail.TryReadUnsignedInt(out uid);
                        }
                        else
                        {
                            // A trailing token of 16 bytes or more is rejected instead of being
                            // parsed.
                            uid = 0;
                            return false;
                        }
                    }
                }
            }
        }

        uid = 0;
        return false;
    }

    /// <summary>
    /// Recognizes a line ending in {digits}, the IMAP literal announcement, by reading backward
    /// from the last byte. A missing brace, no digits, or a value above uint.MaxValue returns false
    /// with len 0.
    /// </summary>
    internal static bool ParseLiteralHeader(LineSequence line, out uint len)
    {
        if (line.Length > 2)
        {
            // start reading at the end of the line and rewind from there
            var reader = new SequenceReader<byte>((ReadOnlySequence<byte>)line);

            // i need to keep check that "{" is on the line and read nothing more
            reader.Advance(line.Length);
            // Steps back onto the last byte of the line.
            reader.Rewind(1);

            if (reader.TryPeek(out byte peek) && peek == (byte)'}')
            {
                // it is reasonably safe to assume that what is before the "}" is a series of digits that form a number hopefully below 4.2 billions
                reader.Rewind(1);

                ulong result = 0;
                ulong exp = 1;

                while (reader.Consumed > 1)
                {
                    if (!reader.TryPeek(out peek) || peek < (byte)'0' || peek > (byte)'9')
                    {
                        break;
                    }

                    // Digits are read from least significant upward: "{123}" gives 3·1 + 2·10 +
                    // 1·100 = 123.
                    result += (byte)(peek - (byte)'0') * exp;

                    if (result > uint.MaxValue)
                    {
                        // we do not allow literal streaming for values higher than 4.2 billions
                        // because we cannot distinguish them from the plain old fun
                        // it will show up as parse error with an appropriate log message, at least
                        len = 0;
                        return false;
                    }

                    reader.Rewind(1);

                    exp *= 10;
                }

                // If exp is still 1, no digit was read, as in "{}".
                if (exp > 1) // have been at least one digit
                {
                    if (reader.TryPeek(out peek) && peek == (byte)'{')
                    {
                        // result was checked against uint.MaxValue inside the loop, so the cast
                        // keeps the full value.
                        len = (uint)result;
                        return true;
                    }
                }
            }
        }

        len = 0;
        return false;
    }
}
