/*
 * Looks up search text in the Exchange directory and hands the matches to a callback as address
 * lookups. LookupAddressesAsync queues the lookup through the base class's RunRequest, which runs
 * it in the command made by CreateRequestCommand. The work delegate and the completion delegate
 * share the captured resolvedNames variable, which the completion step turns into mailto
 * addresses.
 */
using RenriVel.Accounts;

namespace RenriVel.Protocols.Exchange
{
    using Mail;
    using Microsoft.Exchange.WebServices.Data;
    using System;
    using System.Linq;
    using System.Threading;
    using RenriVel.Commands;
    using RenriVel.Protocols.Common;

    internal class ExchangeAddressResolver : RequestIssuer
    {
        private readonly ExchangeAccount account;

        public ExchangeAddressResolver(ExchangeAccount account)
            : base(account)
        {
            this.account = account;
        }

        protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
        {
            return new ExchangeGenericCommand(account, action, cancellationToken, errorFormat, errorParams);
        }

        public void LookupAddressesAsync(AddressType addressType, string? searchText, CancellationToken cancellationToken, Action<CompletionEventArgs, AddressLookup[]> completed)
        {
            NameResolutionCollection? resolvedNames = null;

            // MailApp lookups are not handled here, so the callback runs at once with Aborted and
            // an empty array, and no request is queued.
            if (addressType == AddressType.MailApp)
            {
                completed(CompletionEventArgs.Aborted, []);
                return;
            }

            _ = RunRequest((a, c) =>
            {
                ExchangeService service = account.ExchangeService;

                // With null or empty search text no server call is made, so resolvedNames stays
                // null and the completion step reports an empty array.
                if (!string.IsNullOrEmpty(searchText))
                    resolvedNames = service.ResolveName(searchText, ResolveNameSearchLocation.DirectoryOnly, true);
            },
            cancellationToken, priority: OperationPriority.Normal, ce =>
            {
                if (resolvedNames != null)
                    completed(ce, resolvedNames.Select(n =>
                    {
                        // A name whose address does not form an absolute mailto URI becomes null
                        // and is filtered out. The display name comes from the contact and falls
                        // back to the mailbox name.
                        return Uri.TryCreate($"mailto:{n.Mailbox.Address}", UriKind.Absolute, out Uri uri) ? new AddressLookup(Schedule.Attendee.StandardAttendeeType.Individual, n.Contact?.DisplayName ?? n.Mailbox.Name, account, uri) : null;
                    }).Where(a => a != null).ToArray());
                else
                    completed(ce, []);
            }, string.Empty);
        }
    }
}
