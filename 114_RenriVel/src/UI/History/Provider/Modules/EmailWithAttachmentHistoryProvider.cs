/*
 * Collects the attachments of mails that match a history request and returns them as a stream of
 * sorted collection views. LoadAsyncInternal builds one query from the request, runs it over every
 * mail account and yields one view per account. While doing so it sets aside mails that need a
 * cryptographic decoder. After all accounts are done, those mails are prefetched per folder,
 * decoded through the injected delegate and yielded together as one final view. ProcessMail turns
 * each readable mail into one item per attachment and numbers them with the shared orderId
 * counter.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Mail;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Views;
using RenriVel.UI.Mail;
using ItemFlags = RenriVel.Storage.ItemFlags;
using SortKey = RenriVel.Storage.Views.SortKey;

namespace RenriVel.UI.History.Provider.Modules;

public class EmailWithAttachmentHistoryProvider(
    AccountManager accountManager,
    EmailWithAttachmentHistoryProvider.CreateDecoderWithCallbacksAsync createDecoderWithCallbacksAsync)
    : BaseEmailHistoryProvider<AttachmentHistoryItem>(accountManager)
{
    /// <summary>
    /// Running position of each item across one whole load. LoadAsyncInternal resets it and
    /// ProcessMail advances it, so items in all views of a load get distinct, increasing numbers.
    /// </summary>
    private int orderId;

    public override IAsyncEnumerable<ICollectionView<AttachmentHistoryItem>> LoadAsync(
        HistoryRequest<AttachmentHistoryItem> request) => LoadAsyncInternal(request);

    private async IAsyncEnumerable<ICollectionView<AttachmentHistoryItem>> LoadAsyncInternal(
        HistoryRequest<AttachmentHistoryItem> request, [EnumeratorCancellation] CancellationToken token = default)
    {
        // Restarting the counter here makes numbering begin at 0 for every load, including the
        // final view of decoded mails.
        this.orderId = 0;

        List<string> myEmailAddresses = GetMyEmailAddresses();
        QueryCondition? query = BuildBaseQuery(request.Owner, request.ListIncoming, request.ListOutgoing,
            request.ListOthersConversations, request.ListWholeDomain, myEmailAddresses);

        // A null base query means the request selects nothing, so the stream ends without yielding
        // any view.
        if (query is null)
        {
            yield break;
        }

        // Limits matches to items flagged as having attachments, on top of the owner and direction
        // conditions.
        query = BooleanQuery.MatchAll(new ItemFlagsQuery(ItemFlags.HasAttachments), query);

        // The free-text filter is added only when it is non-empty and canonical search is
        // requested.
        if (!string.IsNullOrEmpty(request.Filter) && request.UseCanonicalSearch)
        {
            QueryCondition condition =
                QueryTextConverter.StringToQuery(request.Filter, ItemType.Mail)?.Condition;
            query = BooleanQuery.MatchAll(query, condition);
        }

        // Filled from inside each per-account Task.Run. Each run is awaited before the next one
        // starts, so two runs never write to the list at once.
        List<MailItem> cryptedMails = new();

        IEnumerator<IAccountWithFolder> accounts = this.accountManager.AccountsWithFolders
            .Where(a => (a.AccountType & AccountType.Mail) != 0).GetEnumerator();

        try
        {
            while (accounts.MoveNext())
            {
                IAccountWithFolder account = accounts.Current;
                token.ThrowIfCancellationRequested();

                BindableList<AttachmentHistoryItem> result = await Task.Run(() =>
                {
                    BindableList<AttachmentHistoryItem> results = new();

                    foreach (MailItem mail in account.FolderCache.AllItemFolder
                                 .CreateFilteredFolder(query, false).MailItems)
                    {
                        token.ThrowIfCancellationRequested();

                        // Mails that need decoding are not read here. They wait for the body
                        // prefetch and decoder step that follows the account loop.
                        if (DecoderFactory.IsDecoderNeeded(mail))
                        {
                            cryptedMails.Add(mail);
                        }
                        else
                        {
                            foreach (AttachmentHistoryItem item in ProcessMail(myEmailAddresses,
                                         request.Owner, mail, token))
                            {
                                results.Add(item);
                            }
                        }
                    }

                    return results;
                }).ConfigureAwait(false);

                // Yielded once per mail account, even when that account has no matches, so the
                // caller then receives an empty view.
                yield return new ListCollectionView<AttachmentHistoryItem>(result, request.Dispatcher,
                    i => new SortKey(i, []), (a, b) => a.Value.CompareTo(b.Value));
            }
        }
        finally
        {
            accounts.Dispose();
        }

        if (cryptedMails.Count > 0)
        {
            List<IGrouping<Folder, MailItem>> groups = cryptedMails.GroupBy(m => m.Folder).ToList();

            async Task Prefetch(IGrouping<Folder, MailItem> g)
            {
                // Completes when the prefetch callback fires or the token is cancelled.
                // Asynchronous continuations keep the awaiting code from running inside the
                // callback, and the token registration is removed when the method returns.
                var tcs = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                using var registration = token.Register(() => tcs.TrySetCanceled());
                g.Key.MailItems.Prefetch(g.AsReadOnlyList(), PrefetchType.Body,
                    SynchronizationPriority.Foreground, e => tcs.TrySetResult(true));
                await tcs.Task.ConfigureAwait(false);
            }

            // The messages are fetched at foreground priority in parallel, one request per folder,
            // before any message is decoded.
            await Task.WhenAll(groups.Select(Prefetch)).ConfigureAwait(false);

            async Task<ListCollectionView<AttachmentHistoryItem>> GetResult()
            {
                BindableList<AttachmentHistoryItem> results = new();

                foreach (MailItem mail in cryptedMails)
                {
                    token.ThrowIfCancellationRequested();

                    ICryptographicDecoder? decoder;

                    try
                    {
                        // A mail is skipped and adds no items if creating its decoder throws an
                        // IOException or returns null.
                        decoder = await createDecoderWithCallbacksAsync(mail);
                    }
                    catch (IOException)
                    {
                        continue;
                    }

                    if (decoder == null)
                    {
                        continue;
                    }

                    // Signed mails wait for signature checking to finish before their attachments
                    // are listed.
                    if (decoder.Info.IsSigned)
                    {
                        await decoder.Info.WaitForSignatureAsync(token);
                    }

                    // ProcessMail is lazy, so all of its items are copied into results here,
                    // before the decoder is disposed below.
                    foreach (AttachmentHistoryItem item in ProcessMail(myEmailAddresses, request.Owner, decoder,
                                 token))
                    {
                        results.Add(item);
                    }

                    (decoder as IDisposable)?.Dispose();
                }

                return new ListCollectionView<AttachmentHistoryItem>(results, request.Dispatcher,
                    i => new SortKey(i, []), (a, b) => a.Value.CompareTo(b.Value));
            }

            ListCollectionView<AttachmentHistoryItem> view = await Task.Run(GetResult).ConfigureAwait(false);

            yield return view;
        }
    }

    private IEnumerable<AttachmentHistoryItem> ProcessMail(IList<string> myEmailAddresses, HistoryOwner owner,
        IMail mail, CancellationToken cancellationToken)
    {
        // A mail whose From address is one of the user's own addresses counts as outgoing; any
        // other mail counts as incoming.
        HistoryItemDirection direction = myEmailAddresses.Contains(mail.Envelope.From.Address)
            ? HistoryItemDirection.Outgoing
            : HistoryItemDirection.Incoming;

        IEnumerable<Attachment> attachments = new MailView(mail).Attachments;

        // Numbers attachments within one mail from 0. For a mail with three attachments the items
        // get 0, 1 and 2, while orderId keeps rising across mails.
        int attachmentId = 0;

        foreach (Attachment attachment in attachments)
        {
            cancellationToken.ThrowIfCancellationRequested();

            // Falls back from the display name to the file name to an empty string, so the item
            // name is never null.
            string name = attachment.DisplayName ?? attachment.FileName ?? string.Empty;

            yield return new AttachmentHistoryItem(name, mail.Envelope.OriginationDate.ToLocalTime(), direction, mail,
                attachmentId, orderId++);

            attachmentId++;
        }
    }

    /// <summary>
    /// Supplies the decoder for a mail that needs one. The loader skips the mail when this returns
    /// null or throws IOException.
    /// </summary>
    public delegate Task<ICryptographicDecoder?> CreateDecoderWithCallbacksAsync(MailItem mail);
}
