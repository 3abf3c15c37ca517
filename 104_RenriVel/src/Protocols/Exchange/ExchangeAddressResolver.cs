/*
 * Looks up a search text in the Exchange directory and returns the matches as address lookups
 * through a callback. LookupAddressesAsync answers location lookups at once with Aborted. For
 * other types it queues a foreground request through the inherited RunRequest, which builds its
 * command through CreateRequestCommand. The work delegate fills a captured result collection, and
 * the completion delegate turns it into AddressLookup entries carrying mailto URIs.
 */
using System;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using Microsoft.Exchange.WebServices.Data;
using System.Threading;
using RenriVel.Schedule.Attendee;

namespace RenriVel.Protocols.Exchange
{
    [Serializable]
    internal class ExchangeAddressResolver : RequestIssuer
    {
        /// <summary>
        /// Excluded from serialization, so a deserialized instance holds null here; the same
        /// account is also handed to the base class.
        /// </summary>
        [NonSerialized]
        private readonly ExchangeAccount account;

        public ExchangeAddressResolver(ExchangeAccount account)
            : base(account)
        {
            this.account = account;
        }

        protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
        {
            return new ExchangeGenericCommand(this.account, action, cancellationToken, errorFormat, errorParams);
        }


        public void LookupAddressesAsync(AddressType addressType, string searchText, CancellationToken cancellationToken, Action<CompletionEventArgs, AddressLookup[]> completed)
        {
            // Shared by both delegates below: the work delegate writes it and the completion
            // delegate reads it. It stays null when the search text is empty or the work never
            // assigns it.
            NameResolutionCollection nameResolutionCollection = null;
            if (addressType == AddressType.LocationAddress)
            {
                // No request is issued here; the callback gets Aborted and a null array.
                completed(new CompletionEventArgs(CompletionStatus.Aborted), null);
                return;
            }

            this.RunRequest(
                delegate(WorkerStatus param0, CancellationToken param1)
                {
                    var service = this.account.ExchangeService;
                    if (!String.IsNullOrEmpty(searchText))
                    {
                        // Searches only the directory, without contact details; an empty or null
                        // search text skips the call entirely.
                        nameResolutionCollection = service.ResolveName(searchText, ResolveNameSearchLocation.DirectoryOnly, false);
                    }
                }, cancellationToken, OperationPriority.Foreground,
                delegate(CompletionEventArgs e)
                {
                    // A result yields one entry per match, for example Mailbox.Address "a@b"
                    // becoming "mailto:a@b". Cancellation without a result gives an empty array,
                    // and every other case gives null.
                    if (nameResolutionCollection != null)
                        completed(e, nameResolutionCollection.Select(n => new AddressLookup(StandardAttendeeType.None, n.Mailbox.Name, new[] { new Uri("mailto:" + n.Mailbox.Address) })).ToArray());
                    else if (e.CompletionStatus == CompletionStatus.Cancelled)
                        completed(e, new AddressLookup[0]);
                    else
                        completed(e, null);
                }, string.Empty);
        }
    }
}
