/*
 * Reads the text after NO and splits it into an optional bracketed response code and a readable
 * message.
 */
using System.Buffers;

namespace RenriVel.Imap.Base;

public sealed class NoNotification : Notification
{
    public IResponseCode? ResponseCode { get; }

    public string? MessageText { get; }

    /// <summary>
    /// A '[' anywhere in the line starts the code; without one, the whole line is the message. For
    /// example, "[UNAVAILABLE] Server maintenance" yields the code text UNAVAILABLE and the message
    /// "Server maintenance". A '[' with no closing ']' throws.
    /// </summary>
    internal NoNotification(in ReadOnlySequence<byte> line)
        : base("NO")
    {
        SequenceReader<byte> parser = new(line);

        // "[UNAVAILABLE] Server maintenance"
        if (!parser.TryAdvanceTo((byte)'[', true))
        {
            MessageText = line.GetUtf8String();
            return;
        }

        if (!parser.TryReadTo(out ReadOnlySequence<byte> code, (byte)']', true))
        {
            throw new InvalidOperationException(Properties.Resources.IMAPProtocolError);
        }

        ResponseCode = Base.ResponseCode.Parse(in code);
        _ = parser.AdvancePast((byte)' ');

        ReadOnlySequence<byte> message = line.Slice(parser.Position);
        MessageText = message.GetUtf8String();
    }
}
