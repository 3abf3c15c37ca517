/*
 * Parses a QUOTAROOT response into a folder name and a single quota root, both read with
 * FolderNameParameter from the same line. Each is optional: an empty line leaves both unset, and
 * only the first root after the name is read. The constructor turns a missing value into an empty
 * string, so neither property is null.
 */
using System;
using System.IO.Pipelines;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Imap.Base
{
    public sealed class QuotaRootNotification : Notification
    {
        public string Name { get; }

        public string QuotaRoot { get; }

        private QuotaRootNotification(string name, string quotaRoot) : base("QUOTAROOT")
        {
            Name = name ?? string.Empty;
            QuotaRoot = quotaRoot ?? string.Empty;
        }

        internal static async ValueTask<QuotaRootNotification> ParseFromInputAsync(LineSequence line, PipeReader reader,
            CancellationToken cancellationToken)
        {
            string name = null;
            string quotaRoot = null;

            if (!line.IsEmpty)
            {
                var (str, lln) = await FolderNameParameter.ParseInputAsync(reader, line, cancellationToken)
                    .ConfigureAwait(false);
                name = str;
                line = lln;

                line = line.TrimStart();

                if (!line.IsEmpty)
                {
                    (quotaRoot, line) = await FolderNameParameter.ParseInputAsync(reader, line, cancellationToken)
                        .ConfigureAwait(false);
                }
            }

            // Reports the consumed position to the pipe reader whichever branches ran.
            reader.AdvanceTo(line);

            return new QuotaRootNotification(name, quotaRoot);
        }
    }
}
