/*
 * Writes the IMAP fetch item `BODY.PEEK[part]` into a `PipeWriter`, optionally followed by a
 * `<offset.size>` partial range. It reserves one span, fills it byte by byte and advances once, so
 * the returned task is already complete. For example, part "1.2" with offset 0 and size 1024 gives
 * `BODY.PEEK[1.2]<0.1024>`.
 */
using System;
using System.Buffers.Text;
using System.IO.Pipelines;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Imap.Base;

public sealed class BodyPeekParameter : SpecialParameter
{
    private static readonly ReadOnlyMemory<byte> BODY_PEEK = Encoding.ASCII.GetBytes("BODY.PEEK[");

    private readonly string part;
    private readonly int offset, size;
    private readonly bool hasChunk;

    public BodyPeekParameter(string part)
    {
        // A null part becomes empty, so the output is `BODY.PEEK[]`.
        this.part = part ?? string.Empty;
    }

    public BodyPeekParameter(string part, int offset, int size)
    {
        this.part = part ?? string.Empty;

        this.offset = offset;
        this.size = size;

        // Only this constructor sets the flag, so only here is the `<offset.size>` suffix written.
        hasChunk = true;
    }

    public override string ToString() => $"BODY.PEEK[{part}]{(hasChunk ? $"<{offset}.{size}>" : "")}";

    internal override Task OutputAsync(PipeWriter writer, ILiteralCompletion? literalCompletion = null, CancellationToken cancellationToken = default)
    {
        int count = BODY_PEEK.Length;

        // The 23 extra bytes cover '<', '.' and '>' plus ten digits each for two non-negative
        // ints.
        Span<byte> span = writer.GetSpan(BODY_PEEK.Length + part.Length + 1 + (hasChunk ? 23 : 0));

        BODY_PEEK.Span.CopyTo(span);

        // ASCII writes one byte per char, so the reserved part.Length bytes are enough.
        int written = Encoding.ASCII.GetBytes(part.AsSpan(), span[count..]);
        count += written;

        span[count++] = (byte) ']';

        if (hasChunk)
        {
            span[count++] = (byte) '<';

            Utf8Formatter.TryFormat(offset, span[count..], out written);
            count += written;

            span[count++] = (byte) '.';

            Utf8Formatter.TryFormat(size, span[count..], out written);
            count += written;

            span[count++] = (byte) '>';
        }

        writer.Advance(count);

        return Task.CompletedTask;
    }
}
