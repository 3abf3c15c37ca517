/*
 * Parses a STATUS response: the mailbox name, then an optional list of attribute and value pairs
 * that fill nullable counters. Attributes that are absent, unrecognised, or carry an out-of-range
 * value stay null. Whatever path the parse takes, the finally block hands the pipe reader the
 * position reached in the line.
 */
using System;
using System.IO.Pipelines;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Imap.Base
{
    public sealed class StatusNotification : Notification
    {
        public uint? Unseen { get; }

        public uint? Messages { get; }

        public long? HighestModSeq { get; }

        public uint? UidValidity { get; }

        public uint? UidNext { get; }

        public uint? AppendLimit { get; }

        public string Path { get; private set; }

        private StatusNotification(
            string path,
            uint? unseen = null,
            uint? messages = null,
            uint? uidnext = null,
            long? modseq = null,
            uint? uidvalidity = null,
            uint? appendLimit = null) : base("STATUS")
        {
            Path = path;
            Unseen = unseen;
            Messages = messages;
            UidNext = uidnext;
            UidValidity = uidvalidity;
            HighestModSeq = modseq;
            AppendLimit = appendLimit;
        }

        internal static async ValueTask<StatusNotification> ParseFromInputAsync(LineSequence line, PipeReader reader,
            CancellationToken cancellationToken)
        {
            try
            {
                var (name, lln) = await FolderNameParameter
                    .ParseInputAsync(reader, line, cancellationToken)
                    .ConfigureAwait(false);
                line = lln;

                line = line.TrimStart();

                if (line.IsEmpty)
                {
                    // A name with no list after it yields a notification with every counter null.
                    return new StatusNotification(name);
                }

                var (statuses, lln2) = await ListParameter
                    .ParseInputAsync(reader, line, cancellationToken)
                    .ConfigureAwait(false);
                line = lln2;

                // A null list also ends with only the name set.
                if (statuses != null)
                {
                    uint? unseen = null;
                    uint? messages = null;
                    uint? uidnext = null;
                    long? modseq = null;
                    uint? uidvalidity = null;
                    uint? appendLimit = null;

                    // Walks name/value pairs and stops one short of the end, so each name has a
                    // following slot; e.g. ("MESSAGES" 231 "UIDNEXT" 44292) sets messages to 231
                    // and uidnext to 44292.
                    for (var i = 0; i < statuses.Count - 1; i++)
                    {
                        // A non-string in a name slot is skipped one step at a time.
                        if (!(statuses[i] is string str))
                        {
                            continue;
                        }

                        // Moves to the value belonging to this name.
                        i++;

                        switch (statuses[i])
                        {
                            case ulong val:
                                // UNSEEN and APPENDLIMIT clamp oversized values to uint.MaxValue.
                                // MESSAGES, UIDNEXT and UIDVALIDITY values of uint.MaxValue or
                                // more, and HIGHESTMODSEQ values of long.MaxValue or more, match
                                // no branch and reach the else. That branch steps i back so the
                                // value slot is checked again as a possible name.
                                if (str.Equals("UNSEEN", StringComparison.OrdinalIgnoreCase))
                                {
                                    unseen = val < uint.MaxValue ? (uint)val : uint.MaxValue;
                                }
                                else if (str.Equals("MESSAGES", StringComparison.OrdinalIgnoreCase) &&
                                         val < uint.MaxValue)
                                {
                                    messages = (uint)val;
                                }
                                else if (str.Equals("UIDNEXT", StringComparison.OrdinalIgnoreCase) && val < uint.MaxValue)
                                {
                                    uidnext = (uint)val;
                                }
                                else if (str.Equals("HIGHESTMODSEQ", StringComparison.OrdinalIgnoreCase) &&
                                         val < long.MaxValue)
                                {
                                    modseq = (long)val;
                                }
                                else if (str.Equals("UIDVALIDITY", StringComparison.OrdinalIgnoreCase) &&
                                         val < uint.MaxValue)
                                {
                                    uidvalidity = (uint)val;
                                }
                                else if (str.Equals("APPENDLIMIT", StringComparison.OrdinalIgnoreCase))
                                {
                                    appendLimit = val < uint.MaxValue ? (uint)val : uint.MaxValue;
                                }
                                else
                                {
                                    //Unknown property, maybe an extension?
                                    i--;
                                }

                                break;

                            // A value that is not a ulong also steps back, so the next pass reads
                            // that value slot as a possible name.
                            default:
                                //Unknown property
                                i--;
                                break;
                        }
                    }

                    return new StatusNotification(name, unseen, messages, uidnext, modseq, uidvalidity, appendLimit);
                }

                return new StatusNotification(name);
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions, so the reader always
                // learns how far the line was consumed.
                reader.AdvanceTo(line);
            }
        }
    }
}
