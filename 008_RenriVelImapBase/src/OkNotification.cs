using System;
using System.Buffers;
using RenriVel.Imap.Base.Properties;

#pragma warning disable CA1720

namespace RenriVel.Imap.Base
{
    /// <summary>
    /// Untagged OK reply, optionally carrying a bracketed response code before the human-readable
    /// text.
    /// </summary>
    public sealed class OkNotification : Notification
    {
        public IResponseCode ResponseCode { get; }

        public string MessageText { get; }

        internal OkNotification(in ReadOnlySequence<byte> line) : base("OK")
        {
            var reader = new SequenceReader<byte>(line);

            // No '[' means no response code; the whole line becomes the message text and
            // ResponseCode stays null.
            if (!reader.TryAdvanceTo((byte)'[', advancePastDelimiter: true))
            {
                MessageText = line.GetUtf8String();
                return;
            }

            var start = reader.Position;

            if (!reader.TryAdvanceTo((byte)']', advancePastDelimiter: true))
            {
                throw new InvalidOperationException(Properties.Resources.IMAPProtocolError);
            }

            // Skips to the last ']' so a code whose arguments themselves contain ']' is kept
            // whole.
            while (reader.TryAdvanceTo((byte)']', advancePastDelimiter: true))
            {
                //end is at the last ]
            }

            // Steps back over the final ']' so the code slice ends before it.
            reader.Rewind(1);

            var end = reader.Position;

            var code = line.Slice(start, end);
            ResponseCode = Base.ResponseCode.Parse(code);

            // Drops the spaces between ']' and the text so MessageText does not start with blanks.
            reader.AdvancePast((byte)' ');

            var text = line.Slice(reader.Position);

            MessageText = text.GetUtf8String();
        }
    }
}
