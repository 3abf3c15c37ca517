// The core of the CalDAV Synchronizer whose commands stand in 109's CalDav/Synchronizer.cs: the account it
// serves, its online state and queue (taken from the account while online), and the address lookup
// that CalDavAccount hands to it.
using System;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Commands;

namespace RenriVel.Protocols.CalDav
{
    public partial class Synchronizer
    {
        private readonly CalDavAccount account;
        private readonly object onlineLock = new object();
        private volatile ISynchronizationQueue queue;
        private bool online;

        public Synchronizer(CalDavAccount account)
        {
            this.account = account;
        }

        internal CalDavAccount Account => account;

        /// <summary>Takes the account's queue; commands may be queued from now on.</summary>
        public void GoOnline()
        {
            lock (onlineLock)
            {
                queue = account.Queue;
                online = true;
            }
        }

        /// <summary>Under the online lock, so no caller holding it sees the queue go away.</summary>
        public void GoOffline()
        {
            lock (onlineLock)
            {
                online = false;
                queue = null;
            }
        }

        public void LookupAddressesAsync(AddressType addressType, string searchText, CancellationToken cancellationToken, Action<CompletionEventArgs, AddressLookup[]> completed)
        {
            // && binds tighter than ||, so a search text shorter than 3 characters skips the
            // lookup only when the type is not LocationAddress. Each remaining condition skips the
            // lookup on its own.
            if (searchText.Length < 3 &&
                addressType != AddressType.LocationAddress ||
                account.CalDavConfiguration.PrincipalUri == null ||
                (account.CalDavConfiguration.DavOptions & DavOptions.CalendarServerPrincipalPropertySearch) == 0 ||
                (account.CalDavConfiguration.HackOptions & HackOptions.NoAddressLookup) != 0)
            {
                // A skipped lookup still reports RanToCompletion with an empty array.
                completed(new CompletionEventArgs(CompletionStatus.RanToCompletion), new AddressLookup[0]);
                return;
            }

            using (OnlineLock onlineLock = new OnlineLock(this))
            {
                if (!onlineLock.IsOnline)
                {
                    // When offline, the result is the same empty success as a skipped lookup.
                    completed(new CompletionEventArgs(CompletionStatus.RanToCompletion), new AddressLookup[0]);
                    return;
                }

                LookupAddressesCommand command = new LookupAddressesCommand(this, addressType, searchText);
                cancellationToken.Register(() => command.Abort());
                command.Completed += (sender, eventArgs) =>
                {
                    completed(eventArgs, command.Lookups != null ? command.Lookups : new AddressLookup[0]);
                };
                queue.AddCommand(command);
            }
        }
    }
}
