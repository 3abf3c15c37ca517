/*
 * Parses a QUOTA response into a quota root name and a list of resource usage and limit entries.
 * FolderNameParameter reads the root; then, if anything is left after trimming, ListParameter
 * reads a flat list that is taken three elements at a time as resource name, usage and limit.
 * Without a list, or with fewer than three elements, the shared empty list is used.
 */
using System;
using System.Collections.Generic;
using System.IO.Pipelines;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Imap.Base
{
    public sealed class QuotaNotification : Notification
    {
        /// <summary>
        /// Shared by every notification that has no quota entries; entries are only ever added to a
        /// newly created list.
        /// </summary>
        private static readonly List<Quota> EMPTY_LIST = new List<Quota>(0);

        public class Quota
        {
            public Quota(string name, ulong usage, ulong limit)
            {
                Name = name;
                Usage = usage;
                Limit = limit;
            }

            public string Name { get; }

            public ulong Usage { get; }

            public ulong Limit { get; }
        }

        public IReadOnlyList<Quota> Quotas { get; }

        public string QuotaRoot { get; }

        private QuotaNotification(string quotaRoot, IReadOnlyList<Quota> quotas) : base("QUOTA")
        {
            QuotaRoot = quotaRoot;
            Quotas = quotas;
        }

        internal static async ValueTask<QuotaNotification> ParseFromInputAsync(LineSequence line, PipeReader reader,
            CancellationToken cancellationToken)
        {
            List<Quota> quotas = EMPTY_LIST;

            var (quotaRoot, lln) = await FolderNameParameter.ParseInputAsync(reader, line, cancellationToken)
                .ConfigureAwait(false);
            line = lln;

            line = line.TrimStart();

            if (!line.IsEmpty)
            {
                var (list, llnn) = await ListParameter
                    .ParseInputAsync(reader, line, cancellationToken)
                    .ConfigureAwait(false);
                line = llnn;

                if (list != null && list.Count > 2)
                {
                    // E.g. ("STORAGE" 10 512) gives one Quota named STORAGE with usage 10 and
                    // limit 512; a triple whose first element is not a string, or whose numbers
                    // are not ulong, is skipped.
                    quotas = new List<Quota>(list.Count / 3);

                    for (var i = 0; i < list.Count; i += 3)
                    {
                        if (!(list[i] is string resource))
                        {
                            continue;
                        }

                        if (list[i + 1] is ulong usage && list[i + 2] is ulong limit)
                        {
                            quotas.Add(new Quota(resource, usage, limit));
                        }
                    }
                }
            }

            // Marks the input consumed up to where parsing stopped in the line, before the
            // notification is built.
            reader.AdvanceTo(line);

            return new QuotaNotification(quotaRoot, quotas);
        }
    }
}
