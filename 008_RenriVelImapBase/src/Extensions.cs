using System.Buffers;
using System.Buffers.Text;
using System.Globalization;
using System.IO.Pipelines;
using System.Text;

namespace RenriVel.Imap.Base;

/// <summary>
/// Reading and writing IMAP wire data (RFC 3501 / RFC 9051) over System.IO.Pipelines: response
/// lines, literal bytes, numbers and strings in byte sequences, quoted strings going out.
/// </summary>
internal static class Extensions
{
    private static readonly byte[] CRLF = { (byte)'\r', (byte)'\n' };

    #region Byte sequences

    public static string GetUtf8String(this in ReadOnlySequence<byte> sequence) => sequence.GetString(Encoding.UTF8);

    public static string GetString(this in ReadOnlySequence<byte> sequence, Encoding encoding)
    {
        if (sequence.IsEmpty)
            return string.Empty;
        if (sequence.IsSingleSegment)
            return encoding.GetString(sequence.First.Span);
        return encoding.GetString(sequence.ToArray());
    }

    /// <summary>
    /// Whether the bytes are the keyword, in any letter case (or, when the keyword says so, in
    /// its own mixed case).
    /// </summary>
    public static bool EqualsTo(this in ReadOnlySequence<byte> sequence, SequenceComparable keyword)
    {
        if (sequence.Length != keyword.Length)
            return false;

        var upper = keyword.UpperCase.Span;
        var lower = keyword.LowerCase.Span;
        var mixed = keyword.MixedCase.Span;
        int i = 0;
        foreach (var segment in sequence)
        {
            foreach (byte b in segment.Span)
            {
                if (b != upper[i] && b != lower[i] && !(keyword.UseMixedCase && b == mixed[i]))
                    return false;
                i++;
            }
        }

        return true;
    }

    /// <summary>
    /// Reads the whole sequence as an unsigned decimal number (RFC 3501 "number"): digits only.
    /// </summary>
    public static bool TryReadUnsignedLong(this in ReadOnlySequence<byte> sequence, out ulong value)
    {
        value = 0;
        if (sequence.IsEmpty || sequence.Length > 20)
            return false;

        foreach (var segment in sequence)
        {
            foreach (byte b in segment.Span)
            {
                if (b < (byte)'0' || b > (byte)'9')
                    return false;

                ulong next = value * 10 + (ulong)(b - '0');
                if (value > ulong.MaxValue / 10 || next < value)
                    return false;
                value = next;
            }
        }

        return true;
    }

    public static bool TryReadUnsignedInt(this in ReadOnlySequence<byte> sequence, out uint value)
    {
        if (sequence.TryReadUnsignedLong(out ulong longValue) && longValue <= uint.MaxValue)
        {
            value = (uint)longValue;
            return true;
        }

        value = 0;
        return false;
    }

    /// <summary>
    /// The index of the keyword the bytes are (see <see cref="EqualsTo"/>), -1 for none.
    /// </summary>
    public static int Switch(this SequenceComparable[] keywords, in ReadOnlySequence<byte> value)
    {
        for (int i = 0; i < keywords.Length; i++)
        {
            if (value.EqualsTo(keywords[i]))
                return i;
        }

        return -1;
    }

    /// <summary>
    /// Whether the bytes begin with the keyword, in any letter case.
    /// </summary>
    public static bool StartsWith(this in ReadOnlySequence<byte> sequence, SequenceComparable keyword)
        => sequence.Length >= keyword.Length && sequence.Slice(0, keyword.Length).EqualsTo(keyword);

    /// <summary>
    /// The bytes without the spaces at the start.
    /// </summary>
    public static ReadOnlySequence<byte> TrimStart(this in ReadOnlySequence<byte> sequence)
    {
        var reader = new SequenceReader<byte>(sequence);
        reader.AdvancePast((byte)' ');
        return sequence.Slice(reader.Position);
    }

    /// <summary>
    /// Whether the first byte is an ASCII character from first to last.
    /// </summary>
    public static bool FirstAsciiInRange(this in ReadOnlySequence<byte> sequence, char first, char last)
    {
        foreach (var segment in sequence)
        {
            if (!segment.IsEmpty)
                return segment.Span[0] >= first && segment.Span[0] <= last;
        }

        return false;
    }

    /// <summary>
    /// Words that come back in nearly every FETCH, LIST or BODYSTRUCTURE response: one string each
    /// instead of a new one per response.
    /// </summary>
    private static readonly string[] KnownImapWords =
    {
        "UID", "FLAGS", "INTERNALDATE", "RFC822.SIZE", "ENVELOPE", "BODY", "BODYSTRUCTURE", "MODSEQ",
        "\\Seen", "\\Answered", "\\Flagged", "\\Deleted", "\\Draft", "\\Recent",
        "\\HasChildren", "\\HasNoChildren", "\\Noselect", "\\NonExistent", "\\Subscribed",
        "TEXT", "PLAIN", "HTML", "CHARSET", "UTF-8", "7BIT", "8BIT", "BASE64", "QUOTED-PRINTABLE",
        "MIXED", "ALTERNATIVE", "RELATED", "ATTACHMENT", "INLINE", "APPLICATION", "IMAGE", "MESSAGE",
        "RFC822", "BOUNDARY", "NAME", "FILENAME",
    };

    private static readonly byte[][] KnownImapWordBytes = Array.ConvertAll(KnownImapWords, Encoding.ASCII.GetBytes);

    /// <summary>
    /// Gives the shared string when the bytes are exactly one of the common words.
    /// </summary>
    public static bool IsKnownImapWord(this in ReadOnlySequence<byte> sequence, out string? word)
    {
        if (sequence.Length <= 20)
        {
            Span<byte> bytes = stackalloc byte[(int)sequence.Length];
            sequence.CopyTo(bytes);
            for (int i = 0; i < KnownImapWordBytes.Length; i++)
            {
                if (bytes.SequenceEqual(KnownImapWordBytes[i]))
                {
                    word = KnownImapWords[i];
                    return true;
                }
            }
        }

        word = null;
        return false;
    }

    extension<T>(ReadOnlySequence<T> sequence)
    {
        /// <summary>
        /// The first segment's span (ReadOnlySequence.FirstSpan of .NET Core).
        /// </summary>
        public ReadOnlySpan<T> FirstSpan => sequence.First.Span;
    }

    #endregion

    #region Decoding

    // Decoder's span overloads of .NET Core, over the pointer overloads net48 has.

    public static unsafe int GetCharCount(this Decoder decoder, ReadOnlySpan<byte> bytes, bool flush)
    {
        fixed (byte* b = bytes)
            return decoder.GetCharCount(b, bytes.Length, flush);
    }

    public static unsafe int GetChars(this Decoder decoder, ReadOnlySpan<byte> bytes, Span<char> chars, bool flush)
    {
        fixed (byte* b = bytes)
        fixed (char* c = chars)
            return decoder.GetChars(b, bytes.Length, c, chars.Length, flush);
    }

    #endregion

    #region Reading from the connection

    /// <summary>
    /// Waits for a whole line and returns it without its CRLF. The reader is left where it was;
    /// <see cref="AdvanceTo(PipeReader, in LineSequence)"/> consumes the line when the caller is
    /// done with it. A connection that ends in the middle of a line gives what is there.
    /// </summary>
    public static async ValueTask<LineSequence> ReadLineAsync(this PipeReader reader, CancellationToken cancellationToken)
    {
        while (true)
        {
            ReadResult result = await reader.ReadAsync(cancellationToken).ConfigureAwait(false);
            ReadOnlySequence<byte> buffer = result.Buffer;

            SequencePosition? lf = buffer.PositionOf((byte)'\n');
            if (lf != null)
            {
                var line = buffer.Slice(0, lf.Value);
                if (!line.IsEmpty && line.Slice(line.Length - 1).First.Span[0] == (byte)'\r')
                    line = line.Slice(0, line.Length - 1);
                return new LineSequence(line, buffer.GetPosition(1, lf.Value));
            }

            if (result.IsCompleted || result.IsCanceled)
            {
                if (result.IsCanceled)
                    throw new OperationCanceledException(cancellationToken);
                if (buffer.IsEmpty)
                    throw new EndOfStreamException();
                return new LineSequence(buffer, buffer.End);
            }

            // Nothing consumed, all examined: wait for more bytes.
            reader.AdvanceTo(buffer.Start, buffer.End);
        }
    }

    /// <summary>
    /// Consumes the line, its CRLF included.
    /// </summary>
    public static void AdvanceTo(this PipeReader reader, in LineSequence line) => reader.AdvanceTo(line.LineEnd);

    /// <summary>
    /// Fills the memory with the next bytes of the connection (the data of a literal).
    /// </summary>
    public static async ValueTask ReadToMemoryAsync(this PipeReader reader, Memory<byte> memory, CancellationToken cancellationToken)
    {
        while (!memory.IsEmpty)
        {
            ReadResult result = await reader.ReadAsync(cancellationToken).ConfigureAwait(false);
            ReadOnlySequence<byte> buffer = result.Buffer;
            int count = (int)Math.Min(buffer.Length, memory.Length);
            buffer.Slice(0, count).CopyTo(memory.Span);
            memory = memory.Slice(count);
            reader.AdvanceTo(buffer.GetPosition(count));

            if (!memory.IsEmpty && (result.IsCompleted || result.IsCanceled))
                throw new EndOfStreamException();
        }
    }

    /// <summary>
    /// Copies the next size bytes of the connection into the stream.
    /// </summary>
    public static async ValueTask ReadToStreamAsync(this PipeReader reader, Stream stream, long size, CancellationToken cancellationToken)
    {
        while (size > 0)
        {
            ReadResult result = await reader.ReadAsync(cancellationToken).ConfigureAwait(false);
            ReadOnlySequence<byte> buffer = result.Buffer;
            var part = buffer.Slice(0, Math.Min(buffer.Length, size));
            foreach (var segment in part)
            {
#if NETFRAMEWORK
                var array = segment.ToArray();
                await stream.WriteAsync(array, 0, array.Length, cancellationToken).ConfigureAwait(false);
#else
                await stream.WriteAsync(segment, cancellationToken).ConfigureAwait(false);
#endif
            }

            size -= part.Length;
            reader.AdvanceTo(part.End);

            if (size > 0 && (result.IsCompleted || result.IsCanceled))
                throw new EndOfStreamException();
        }
    }

    #endregion

    #region Writing to the connection

    public static void WriteAsciiChar(this PipeWriter writer, char c)
    {
        var span = writer.GetSpan(1);
        span[0] = (byte)c;
        writer.Advance(1);
    }

    public static void WriteAscii(this PipeWriter writer, string text)
    {
        var span = writer.GetSpan(text.Length);
        for (int i = 0; i < text.Length; i++)
            span[i] = (byte)text[i];
        writer.Advance(text.Length);
    }

    public static void WriteNewLine(this PipeWriter writer) => writer.Write(CRLF);

    /// <summary>
    /// Writes a command argument: numbers in decimal, a sequence set or other value by its text,
    /// a special parameter by its own output.
    /// </summary>
    public static async Task WriteObjectAsync(this PipeWriter writer, object? value, CancellationToken cancellationToken, ILiteralCompletion? literalCompletion = null)
    {
        switch (value)
        {
            case null:
                writer.WriteAscii("NIL");
                break;
            case SpecialParameter special:
                await special.OutputAsync(writer, literalCompletion, cancellationToken).ConfigureAwait(false);
                break;
            case uint or ulong or int or long or ushort or byte:
                writer.WriteAscii(Convert.ToString(value, CultureInfo.InvariantCulture)!);
                break;
            default:
                writer.Write(Encoding.UTF8.GetBytes(value.ToString() ?? string.Empty));
                break;
        }
    }

    /// <summary>
    /// Writes a quoted string (RFC 3501, 4.3), '"' and '\' escaped. A value of maxLength characters
    /// or more, or one holding a line break, cannot be quoted and goes as a non-synchronizing
    /// literal (RFC 7888) instead, as there is no go-ahead to wait for here.
    /// </summary>
    public static async Task WriteImapQuotedStringAsync(this PipeWriter writer, Encoding encoding, string value, int escapes, CancellationToken cancellationToken, int maxLength)
    {
        if (value.Length >= maxLength || value.IndexOf('\r') >= 0 || value.IndexOf('\n') >= 0)
        {
            byte[] data = encoding.GetBytes(value);
            writer.WriteAscii("{" + data.Length.ToString(CultureInfo.InvariantCulture) + "+}");
            writer.WriteNewLine();
            writer.Write(data);
            await writer.FlushAsync(cancellationToken).ConfigureAwait(false);
            return;
        }

        var builder = new StringBuilder(value.Length + escapes + 2);
        builder.Append('"');
        foreach (char c in value)
        {
            if (c == '"' || c == '\\')
                builder.Append('\\');
            builder.Append(c);
        }

        builder.Append('"');
        writer.Write(encoding.GetBytes(builder.ToString()));
        await Task.CompletedTask.ConfigureAwait(false);
    }

    #endregion
}
