using System.Buffers;

namespace RenriVel.Imap.Base;

/// <summary>
/// What is left to parse of one response line read from the connection (without its CRLF),
/// together with the position just after the line's CRLF in the reader's buffer. Slicing keeps
/// that end, so however far a parser got, <c>reader.AdvanceTo(line)</c> consumes the whole line.
/// </summary>
public readonly struct LineSequence
{
    public LineSequence(ReadOnlySequence<byte> sequence, SequencePosition lineEnd)
    {
        Sequence = sequence;
        LineEnd = lineEnd;
    }

    /// <summary>
    /// The unparsed rest of the line.
    /// </summary>
    public ReadOnlySequence<byte> Sequence { get; }

    /// <summary>
    /// The position after the line's CRLF: where the reader is advanced to once the line is done.
    /// </summary>
    public SequencePosition LineEnd { get; }

    public bool IsEmpty => Sequence.IsEmpty;

    public long Length => Sequence.Length;

    public SequencePosition Start => Sequence.Start;

    public SequencePosition End => Sequence.End;

    public ReadOnlySpan<byte> FirstSpan => Sequence.First.Span;

    /// <summary>
    /// The first byte as a character, '\0' when the line is used up.
    /// </summary>
    public char FirstAsciiChar
    {
        get
        {
            foreach (var segment in Sequence)
            {
                if (!segment.IsEmpty)
                    return (char)segment.Span[0];
            }

            return '\0';
        }
    }

    public LineSequence Slice(long start) => new(Sequence.Slice(start), LineEnd);

    public LineSequence Slice(SequencePosition start) => new(Sequence.Slice(start), LineEnd);

    public LineSequence Slice(long start, long length) => new(Sequence.Slice(start, length), LineEnd);

    /// <summary>
    /// Skips the spaces at the start.
    /// </summary>
    public LineSequence TrimStart()
    {
        var reader = new SequenceReader<byte>(Sequence);
        reader.AdvancePast((byte)' ');
        return Slice(reader.Position);
    }

    /// <summary>
    /// Whether the line goes on with the given ASCII text, letter case ignored (IMAP keywords are
    /// case-insensitive).
    /// </summary>
    public bool StartsWith(string prefix)
    {
        if (Sequence.Length < prefix.Length)
            return false;

        var reader = new SequenceReader<byte>(Sequence);
        foreach (char c in prefix)
        {
            reader.TryRead(out byte b);
            if (char.ToUpperInvariant((char)b) != char.ToUpperInvariant(c))
                return false;
        }

        return true;
    }

    public bool StartsWith(ReadOnlySpan<byte> prefix)
    {
        if (Sequence.Length < prefix.Length)
            return false;

        var reader = new SequenceReader<byte>(Sequence);
        foreach (byte p in prefix)
        {
            reader.TryRead(out byte b);
            if (AsciiUpper(b) != AsciiUpper(p))
                return false;
        }

        return true;
    }

    public bool StartsWith(ReadOnlyMemory<byte> prefix) => StartsWith(prefix.Span);

    internal bool StartsWith(SequenceComparable prefix) => StartsWith(prefix.Source);

    public string GetUtf8String() => Sequence.GetUtf8String();

    public bool TryReadUnsignedInt(out uint value) => Sequence.TryReadUnsignedInt(out value);

    public bool TryReadUnsignedLong(out ulong value) => Sequence.TryReadUnsignedLong(out value);

    public override string ToString() => GetUtf8String();

    public static implicit operator ReadOnlySequence<byte>(LineSequence line) => line.Sequence;

    private static byte AsciiUpper(byte b) => b >= (byte)'a' && b <= (byte)'z' ? (byte)(b - 32) : b;
}
