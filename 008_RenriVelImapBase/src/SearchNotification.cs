/*
 * Parses a SEARCH response's message numbers; text from the first '(' on is left out, so "2 5 (X
 * 9)" passes only "2 5 " to SequenceSet.ParseFrom.
 */
using System.Buffers;

namespace RenriVel.Imap.Base
{
    public sealed class SearchNotification : Notification
    {
        public SequenceSet MessageNumbers { get; }

        internal SearchNotification(ReadOnlySequence<byte> line) : base("SEARCH")
        {
            var reader = new SequenceReader<byte>(line);

            if (reader.TryReadTo(out ReadOnlySequence<byte> value, (byte)'(', advancePastDelimiter: true))
            {
                MessageNumbers = SequenceSet.ParseFrom(value);
            }
            else
            {
                MessageNumbers = SequenceSet.ParseFrom(line);
            }
        }
    }
}
