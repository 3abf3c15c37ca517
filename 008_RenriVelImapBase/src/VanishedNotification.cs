/*
 * Parses a VANISHED response: a leading "(EARLIER)" sets Earlier and is cut along with the
 * following whitespace, so "(EARLIER) 3:5" parses "3:5" as MessageNumbers.
 */
using System.Buffers;

namespace RenriVel.Imap.Base
{
    public sealed class VanishedNotification : Notification
    {
        private static readonly SequenceComparable EARLIER = (SequenceComparable)"(EARLIER)";

        public bool Earlier { get; }

        public SequenceSet MessageNumbers { get; }

        internal VanishedNotification(ReadOnlySequence<byte> line) : base("VANISHED")
        {
            if (line.StartsWith(EARLIER))
            {
                Earlier = true;

                // Nine is the byte length of "(EARLIER)".
                line = line.Slice(9).TrimStart();
            }

            MessageNumbers = SequenceSet.ParseFrom(line);
        }
    }
}
