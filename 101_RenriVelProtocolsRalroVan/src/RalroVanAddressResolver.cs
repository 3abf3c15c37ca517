/*
 * Serves address autocomplete lookups from an HTTP endpoint and removes remembered suggestions,
 * queuing both through the base class's RunRequest. LookupAddressesAsync runs a GET in a worker
 * action that stores the parsed list in a captured local. Its completion callback then turns each
 * entry with a valid mailto URI into an AddressLookup. RemoveAddressAsync sends one DELETE per
 * mailto address at background priority and ignores exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Net.Http.Json;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.RalroVan.Objects;

namespace RenriVel.Protocols.RalroVan
{
    internal class RalroVanAddressResolver : RequestIssuer
    {
        private RalroVanAccount RalroVanAccount => (RalroVanAccount)Account;

        private System.Net.Http.HttpClient HttpClient => RalroVanAccount.HttpClient;

        public RalroVanAddressResolver(RalroVanAccount account) : base(account) { }
        /// <summary>
        /// Builds the command for a request from this account plus the caller's action, token and
        /// error format.
        /// </summary>
        protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
            => new GenericRalroVanCommand(RalroVanAccount, action, cancellationToken, errorFormat, errorParams);

        public void LookupAddressesAsync(AddressType addressType, string searchText, CancellationToken cancellationToken, Action<CompletionEventArgs, AddressLookup[]> completed)
        {
            // Set by the worker action and read by the completion callback; if it stays null,
            // completion receives an empty array.
            List<Autocomplete> resolvedNames = null; 

            // Bcc lookups complete immediately as Aborted with no results, and no request is sent.
            if (addressType == AddressType.Bcc)
            {
                completed(CompletionEventArgs.Aborted, Array.Empty<AddressLookup>());
                return;
            }
            RunRequest(new Action<WorkerStatus, CancellationToken>(
                (w, ct) =>
                {
                    // Blocks on the async calls because the action is synchronous;
                    // ConfigureAwait(false) keeps the continuation off any captured context.
                    using var httpResponse = HttpClient.GetAsync($"emails/messages/autocomplete?include-gal=true&search={searchText}", ct).ConfigureAwait(continueOnCapturedContext: false).GetAwaiter().GetResult();
                    if (!httpResponse.IsSuccessStatusCode)
                    {
                        // A non-success status leaves resolvedNames null.
                        return;
                    }
                    resolvedNames = httpResponse.Content.ReadFromJsonAsync<List<Autocomplete>>(RalroVanJsonSourceGenerationContext.Default.ListAutocomplete, ct).ConfigureAwait(continueOnCapturedContext: false).GetAwaiter().GetResult();
                }),
                cancellationToken,
                OperationPriority.Foreground,
                new Action<CompletionEventArgs>(
                    e =>
                    {
                        if (resolvedNames != null)
                        {
                            completed(e, resolvedNames.Select(n => 
                            {
                                if (Uri.TryCreate("mailto:" + n.Email, UriKind.Absolute, out var uri))
                                {
                                    // The boolean argument is true only when IsForgettable equals
                                    // 1.
                                    return new AddressLookup(Schedule.Attendee.StandardAttendeeType.Individual, n.Full, n.IsForgettable == 1, RalroVanAccount, uri);
                                }
                                return null;
                            })
                            .Where(a => a != null).ToArray());
                            return;
                        }
                        completed(e, Array.Empty<AddressLookup>());
                    }), "{0}");
        }

        internal Task RemoveAddressAsync(AddressLookup address, CancellationToken cancellationToken)
        {
            return RunRequest(async (ws, cancellationTokenInner) => 
            {
                try
                {
                    foreach (var uri in address.Addresses)
                    {
                        if (uri.Scheme == "mailto")
                        {
                            await HttpClient.DeleteAsync("emails/messages/forget-auto-suggest/" + uri.OriginalString[7..], cancellationTokenInner).ConfigureAwait(continueOnCapturedContext: false);
                        }
                    }
                }
                catch
                {

                }
                return;
            }, cancellationToken, OperationPriority.Background, string.Empty);
        }
    }
}
