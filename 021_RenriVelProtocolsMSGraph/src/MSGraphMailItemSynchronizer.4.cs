/*
 * Synchronizes mail between a Microsoft Graph mailbox and the local mail store, and answers rule,
 * search, range and insert requests against the same mailbox. Most public methods wrap their Graph
 * work in RunNetworkCommandAsync or RunCancellableCommandAsync under an account or folder parent
 * id. The full download paths share one flow: GetMessagesAsync finds a folder's receivedDateTime
 * span and GetTimedMessagesAsync feeds message batches to a handler. Each batch is then re-fetched
 * in full through RunAsBatch, and its MIME content and attachments are pulled through a
 * SynchronizerBatch. Finally context.Synchronize matches items by Graph id and ETag, converting
 * new messages and calling UpdateMessage for existing ones. The shared converter field does all
 * Graph-to-local conversion.
 */
using System.Net;
using RenriVel.Accounts.Rules;
using RenriVel.Attachments;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.HtmlConversion;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using Message = Microsoft.Graph.Models.Message;
using Microsoft.Graph.Models.ODataErrors;
using Microsoft.Graph.Users.Item.MailFolders;
using Microsoft.Graph.Users.Item.Messages;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using Folder = RenriVel.Storage.Application.Folder;
using ItemCreator = System.Func<Microsoft.Graph.Models.Message, RenriVel.Storage.Application.Mail.MailItem>;

namespace RenriVel.Protocols.MSGraph
{
    internal partial class MSGraphMailItemSynchronizer :
        MSGraphItemSynchronizer<MailItem, IMailRepositoryItem, Message>,
        IMailItemSynchronizer,
        IItemSynchronizer<IMailRepositoryItem>,
        ISyncPriorityItemSynchronizer,
        IMailSearchSynchronizer,
        IOnlineSearchSynchronizer<MailItem>
    {
        /// <summary>
        /// Both priority hooks return false for every folder and touch no state, so callers learn
        /// that the sync order was not changed.
        /// </summary>
        bool global::RenriVel.Storage.Synchronization.ISyncPriorityItemSynchronizer.DeprioritizeSync(Folder folder) => false;
        bool global::RenriVel.Storage.Synchronization.ISyncPriorityItemSynchronizer.PrioritizeSync(Folder folder) => false;

        /// <summary>
        /// Reads the message rules of the inbox from Graph across all result pages, then reports
        /// them through the completed callback sorted by each server rule's Sequence.
        /// </summary>
        public Task GetRulesAsync(
            WorkerStatus? status,
            Action<CompletionEventArgs, IEnumerable<IRule>> completed,
            CancellationToken cancellationToken)
        {
            // Captured by both local functions: GetRules fills it page by page, and Completed
            // reads whatever it holds when the command completes.
            var rules = new List<MSGraphRule>();

            void Completed(CompletionEventArgs c)
            {
                // OrderBy is deferred, so the sorted sequence is built when the callback's
                // consumer enumerates it, not when Completed runs.
                completed.Invoke(
                    c,
                    rules.OrderBy(r => r.ServerRule.Sequence));
            }

            async Task GetRules(WorkerStatus? ws, CancellationToken ct)
            {
                // Rules are requested under the well-known folder name "inbox" rather than a
                // folder id. A null response skips paging and leaves the list empty.
                var request = await UserItemRequestBuilder.MailFolders["inbox"].MessageRules.GetAsync(cancellationToken: ct).ConfigureAwait(false);
                if (request != null)
                {
                    // The page iterator follows the OData next links. Because the callback returns
                    // true, iteration continues until every page has been read.
                    await PageIterator<MessageRule, MessageRuleCollectionResponse>.CreatePageIterator(
                        GraphServiceClient,
                        request,
                        r =>
                        {
                            rules.Add(new MSGraphRule(r, MSGraphAccount)); 
                            return true;
                        }).IterateAsync(ct).ConfigureAwait(false);
                }
            }

            // Runs under the account-level ParentId. The null-forgiving operator asserts that the
            // helper returns a task here.
            return this.RunNetworkCommandAsync(
                ParentId,
                GetRules,
                Completed,
                status,
                cancellationToken)!;
        }

        /// <summary>
        /// For a limited sync, measures the mail that lies before the folder's target date. It
        /// returns the number of messages received before that date, the newest such date, and the
        /// oldest message date in the folder.
        /// </summary>
        public Task<(int Count, DateTime? LatestDate, DateTime? EarliestDate)> PrepareFolderSynchronizationAsync(
            WorkerStatus? status,
            Storage.Application.Folder folder,
            CancellationToken ct)
        {
            async Task<(int Count, DateTime? LatestDate, DateTime? EarliestDate)> PrepareAsync(
                WorkerStatus? status,
                CancellationToken ct)
            {
                // Reading .Value requires the folder to already have a limited-sync target date.
                // Without one, this throws before any request is sent.
                var startDate = folder.LimitedSyncTargetDateUtc.Value;
                // The folder's stored UniqueId is used directly as the Graph mail folder id in
                // both queries below.
                var folderId = folder.dataObject.UniqueId.ToString();

                // First query: only receivedDateTime, one row, ascending order, which gives the
                // oldest message in the folder. An empty folder leaves earliestDate null.
                var message = await UserItemRequestBuilder.MailFolders[folderId].Messages.GetAsync(config =>
                {
                    config.QueryParameters.Select = ["receivedDateTime"];
                    config.QueryParameters.Top = 1;
                    config.QueryParameters.Orderby = ["receivedDateTime asc"];
                }, ct).ConfigureAwait(false);
                var earliestDate = message?.Value?.FirstOrDefault()?.ReceivedDateTime?.UtcDateTime;

                // Second query: the newest message strictly before the start date, with
                // $count=true and an eventual-consistency header, so the response also carries the
                // total number of matching messages.
                var result = await UserItemRequestBuilder.MailFolders[folderId].Messages.GetAsync(config =>
                {
                    config.QueryParameters.Select = ["receivedDateTime"];
                    config.QueryParameters.Top = 1;
                    config.QueryParameters.Orderby = ["receivedDateTime desc"];
                    // The "O" format writes an ISO 8601 round-trip timestamp, which the OData
                    // filter accepts as a date literal.
                    config.QueryParameters.Filter = $"receivedDateTime lt {startDate:O}";
                    config.QueryParameters.Count = true;
                    config.Headers.Add("ConsistencyLevel", "eventual");
                }, ct).ConfigureAwait(false);
                var latestDate = result?.Value?.FirstOrDefault()?.ReceivedDateTime?.UtcDateTime;
                // OdataCount is cast from long? to int?. When the server sends no count, the
                // result is -1 rather than null.
                var count = (int?)result?.OdataCount ?? -1;
                // If the target date precedes even the oldest message, nothing lies before it, so
                // the folder's target is reset and marked not ready. For example, oldest mail on
                // day 10 and target day 5 triggers the reset; target day 12 does not.
                if (earliestDate != null &&
                    startDate < earliestDate)
                {
                    folder.LimitedSyncTargetDateUtc = default(DateTime);
                    folder.LimitedSyncReady = false;
                }

                // The tuple is ordered count, latest, earliest. Count is -1 and either date is
                // null when the server returned nothing for it.
                return (count, latestDate, earliestDate);
            }

            // No completion handler is passed, so the result reaches the caller only as the task's
            // value.
            return this.RunNetworkCommandAsync(
                ParentId,
                PrepareAsync,
                default(CompletedHandler<(int Count, DateTime? LatestDate, DateTime? EarliestDate), CompletionEventArgs>),
                status,
                ct)!;
        }

        /// <summary>
        /// Passes the context's unsynced items to its SynchronizeAsync in LimitedSync mode. It
        /// supplies selectors for id, version and etag, a per-item request builder, and a batch
        /// step that patches each message's inference classification to Focused.
        /// </summary>
        public Task<IReadOnlyList<IMailRepositoryItem>> SynchronizePriorityItemsAsync(
            WorkerStatus? status,
            IPrioritySynchronizeContext<MailItem> synchronizeContext,
            CancellationToken cancellationToken)
        {
            // ToHashSet drops duplicate entries, so each unsynced item is requested at most once.
            var unSyncedMessages = synchronizeContext.UnSyncedItems.ToHashSet();
            var addMessages = new List<IMailRepositoryItem>();

            // Runs under the folder's parent id. On completion, the Completed event receives
            // addMessages and an empty second collection.
            return this.RunNetworkCommandAsync(
                synchronizeContext.Folder.dataObject.ParentId,
                HandleDownloadBatchAsync,
                (_, c) => Completed?.Invoke(c, addMessages, []),
                status,
                cancellationToken)!;

            async Task HandleDownloadBatchAsync(
                WorkerStatus? status,
                CancellationToken cancellationToken)
            {
                // An empty set skips the network work entirely, while the command still completes
                // normally.
                if (unSyncedMessages.Count > 0)
                {
                    await synchronizeContext.SynchronizeAsync(
                        SynchronizationType.LimitedSync,
                        unSyncedMessages,
                        m => m.UniqueId,
                        m => m.VersionId,
                        m => m.etag,
                        m =>
                        {
                            // Builds a GET request for the single message by its Id, which must be
                            // non-null. The query options shown are attached to that request.
                            var requestBuilder = MessageRequestBuilder[m.Id!];

                            // Only request information is built here; sending the requests is left
                            // to the context's SynchronizeAsync.
                            return requestBuilder.ToGetRequestInformation(r =>
                            {
                                r.QueryParameters.Select = ["receivedDateTime"];
                                r.QueryParameters.Top = 1;
                                r.QueryParameters.Orderby = ["receivedDateTime asc"];
                            });
                        },
                        mails => mails.Where(m => m.Id is not null).Select(m => MessageRequestBuilder[m.Id!].ToPatchRequestInformation(new()
                        {
                            InferenceClassification = InferenceClassificationType.Focused
                        })),
                        status,
                        cancellationToken).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Runs the same batch download pipeline as SynchronizeMailItemsAsync, but as a cancellable
        /// command under the folder's parent id. On completion it reports empty collections to the
        /// Completed event.
        /// </summary>
        public Task<IReadOnlyList<IMailRepositoryItem>> DownloadMailItemsAsync(
            WorkerStatus? status,
            ISynchronizeContext<MailItem> synchronizeContext,
            string rootFolderId,
            CancellationToken cancellationToken)
        {
            return this.RunCancellableCommandAsync(
                synchronizeContext.Folder.dataObject.ParentId,
                HandleDownloadBatchAsync,
                (_, c) => Completed?.Invoke(c, Array.Empty<IMailRepositoryItem>(), []),
                status,
                cancellationToken)!;

            async Task HandleDownloadBatchAsync(
                WorkerStatus? status,
                CancellationToken cancellationToken)
            {
                // The cast requires the passed context to also implement IItemSynchronizeContext;
                // any other implementation throws InvalidCastException here.
                var context = (IItemSynchronizeContext<MailItem>)synchronizeContext;
                var folder = context.Folder;

                // Called once per batch produced by GetMessagesAsync. Those messages are
                // re-fetched in full before being synchronized.
                async Task HandleBatch(IReadOnlyCollection<Message> batch)
                {
                    // The messages from the date-range pass carry little beyond their ids, so each
                    // one is requested again with CreateFullMessageRequest.
                    var requests = batch.Select(message => CreateFullMessageRequest(message.Id!));

                    // RunAsBatch skips null responses, so mails can hold fewer messages than the
                    // batch did.
                    var mails = (await RunAsBatch<Message>(requests, cancellationToken).ConfigureAwait(false)).ToList();

                    // This completes before Synchronize is called, so MIME content and attachments
                    // are fetched before items are matched.
                    DownloadRawMimeContentWhenNeeded(
                        mails,
                        cancellationToken);

                    // Matches on the Graph id as UniqueId and the ETag as VersionId. The
                    // parent-folder comparison, the conversion into MailItems and UpdateMessage
                    // supply the per-message checks, creation and updates.
                    context.Synchronize(
                        SynchronizationType.Sync,
                        mails,
                        m => (UniqueId)m.Id!,
                        m => (VersionId)FromMSGraphCommonConversion.GetETag(m),
                        default,
                        message => IsMessageMissingFromFolder(message, folder),
                        mails => mails.SelectMany(message => ConvertFromGraphItem(folder, message)),
                        (item, message) => UpdateMessage(folder, item, message, cancellationToken));
                }

                // HandleBatch is awaited for each batch in turn. If the folder's date span cannot
                // be found, it is never called.
                await GetMessagesAsync(rootFolderId, cancellationToken, HandleBatch).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Returns true exactly when the message's ParentFolderId equals the folder's UniqueId
        /// string, compared ordinally and therefore case-sensitively.
        /// </summary>
        internal static bool IsMessageMissingFromFolder(Message message, Folder mailFolder)
            => string.Equals(
                mailFolder.dataObject.UniqueId.ToString(),
                message.ParentFolderId,
                StringComparison.Ordinal);

        /// <summary>
        /// Finds the first and last receivedDateTime bounds of the folder, then hands them, the
        /// value 9 and the handler to GetTimedMessagesAsync, which delivers the batches.
        /// </summary>
        private async Task GetMessagesAsync(
            string rootFolderId,
            CancellationToken cancellationToken,
            Func<IReadOnlyCollection<Message>, Task> handler)
        {
            void DeltaRequestConfig(RequestConfiguration<Microsoft.Graph.Users.Item.MailFolders.Item.Messages.Delta.DeltaRequestBuilder.DeltaRequestBuilderGetQueryParameters> config)
            {
                config.QueryParameters.Select = ["receivedDateTime"];
                config.QueryParameters.Orderby = ["receivedDateTime asc"];
            }

            void MessagesRequestConfig(RequestConfiguration<Microsoft.Graph.Users.Item.MailFolders.Item.Messages.MessagesRequestBuilder.MessagesRequestBuilderGetQueryParameters> config)
            {
                config.QueryParameters.Select = ["receivedDateTime"];
                config.QueryParameters.Top = 1;
                config.QueryParameters.Orderby = ["receivedDateTime asc"];
            }

            // A delta query over the folder, ordered ascending by receivedDateTime. Its first
            // entry supplies the lower time bound.
            var earliestDeltaResult = await UserItemRequestBuilder.MailFolders[rootFolderId]
                .Messages
                .Delta
                .GetAsync(DeltaRequestConfig, cancellationToken: cancellationToken).ConfigureAwait(false);

            // If the delta response has a non-null but empty Value, First() throws
            // InvalidOperationException. A null Value yields a null bound instead.
            var earliestReceivedDateTime = earliestDeltaResult?.Value?.First().ReceivedDateTime;

            // Uses MessagesRequestConfig (top 1, ascending receivedDateTime). The single message
            // it returns supplies the time bound that is passed second.
            var latestMessageResult = await UserItemRequestBuilder.MailFolders[rootFolderId].Messages.GetAsync(MessagesRequestConfig, cancellationToken).ConfigureAwait(false);
            var latestMessage = latestMessageResult?.Value?.FirstOrDefault();

            // Any missing piece (no message, no date, or no delta bound) returns without calling
            // the handler, so no items are synchronized.
            if (latestMessage is null ||
                latestMessage.ReceivedDateTime is null ||
                earliestReceivedDateTime is null)
            {
                return;
            }

            await GetTimedMessagesAsync(
                rootFolderId,
                earliestReceivedDateTime.Value,
                latestMessage.ReceivedDateTime!.Value,
                9,
                cancellationToken,
                handler).ConfigureAwait(false);
        }

        /// <summary>
        /// Awaits the shared download pipeline directly, without a command wrapper, and returns the
        /// context's NewItems once all batches are done.
        /// </summary>
        public async Task<IReadOnlyList<MailItem>> SynchronizeMailItemsAsync(
            WorkerStatus? status,
            IItemSynchronizeContext<MailItem> synchronizeContext,
            string rootFolderId,
            CancellationToken cancellationToken)
        {
            var folder = synchronizeContext.Folder;

            async Task HandleBatch(IReadOnlyCollection<Message> batch)
            {
                // Each light message is re-requested in full, because the date-range pass returns
                // little beyond ids.
                var requests = batch.Select(message => CreateFullMessageRequest(message.Id!));

                var mails = (await RunAsBatch<Message>(requests, cancellationToken).ConfigureAwait(false)).ToList();

                DownloadRawMimeContentWhenNeeded(
                    mails,
                    cancellationToken);

                // Same matching as DownloadMailItemsAsync: Graph id, ETag, parent-folder check,
                // conversion for new messages and UpdateMessage for existing ones.
                synchronizeContext.Synchronize(
                        SynchronizationType.Sync,
                        mails,
                        m => (UniqueId)m.Id!,
                        m => (VersionId)FromMSGraphCommonConversion.GetETag(m),
                        default,
                        message => IsMessageMissingFromFolder(message, folder),
                        mails => mails.SelectMany(message => ConvertFromGraphItem(folder, message)),
                        (item, message) => UpdateMessage(folder, item, message, cancellationToken));
            }

            await GetMessagesAsync(rootFolderId, cancellationToken, HandleBatch).ConfigureAwait(false);

            // NewItems accumulates whatever Synchronize added across every batch handled above.
            return synchronizeContext.NewItems;
        }

        /// <summary>
        /// Drains the async stream from GetBatchResults into a list, in stream order, dropping null
        /// responses. Callers therefore cannot map results back to requests by position.
        /// </summary>
        private async Task<IEnumerable<T>> RunAsBatch<T>(IEnumerable<RequestInformation> requests, CancellationToken cancellationToken)
            where T : class, IParsable, new()
        {
            var messages = new List<T>();

            await foreach (var response in GetBatchResults<T>(requests, cancellationToken).ConfigureAwait(false))
            {
                if (response is null)
                {
                    continue;
                }

                messages.Add(response);
            }

            return messages;
        }

        /// <summary>
        /// One entry per downloaded Graph message. It holds the MailItems converted from that
        /// message and the Index of the item whose MIME DownloadBatchMimeAsync fetches.
        /// </summary>
        private sealed class MSGraphBatchMail
        {
            /// <summary>
            /// The array produced by converter.ConvertFrom, which may hold more than one item for a
            /// single message.
            /// </summary>
            public readonly MailItem[] Mails;

            public MSGraphBatchMail(int index, MailItem[] mails)
            {
                Index = index;
                Mails = mails;
            }

            public int Index { get; set; }

            public Task<Stream?> DownloadBatchMimeAsync(
                MSGraphMailItemSynchronizer synchronizer,
                CancellationToken cancellationToken)
            {
                // Index must fall inside Mails, or the array access throws
                // IndexOutOfRangeException.
                var message = Mails[Index];

                // The MIME stream is requested by the selected item's Id, which is asserted
                // non-null.
                return synchronizer.DownloadMessageMimeAsync(message.Id!, cancellationToken);
            }
        }

        /// <summary>
        /// Builds a SynchronizerBatch with one MSGraphBatchMail per message and binds each entry to
        /// its Graph message. It then runs the batch, with MimeMessageDownloaded as the completion
        /// handler.
        /// </summary>
        private void DownloadRawMimeContentWhenNeeded(
            IEnumerable<Message> messages,
            CancellationToken cancellationToken)
        {
            // Materializes the input once, so the Select and Zip below do not enumerate the source
            // sequence again.
            var messagesArray = messages as Message[] ?? messages.ToArray();
            var mimeMessageReaderBatch = new SynchronizerBatch<Stream?, MSGraphMailItemSynchronizer, MSGraphBatchMail, Message, Message?>
            {
                Completed = MimeMessageDownloaded,
                Synchronizer = this,
            };

            // Each message is converted with UTC times, Sent status and no folders. Each entry's
            // Index comes from BatchItems.Count at the time the entry is created.
            mimeMessageReaderBatch.BatchItems = messagesArray.Select(message => new MSGraphBatchMail(mimeMessageReaderBatch.BatchItems.Count, converter.ConvertFrom(FromTimeZone.Utc, message, SendStatus.Sent, Enumerable.Empty<Folder>(), cancellationToken)));
            // Initialize is called after BatchItems is assigned and before parameters are attached
            // and Run starts.
            mimeMessageReaderBatch.Initialize();

            // Zip pairs messages and batch items by position; if one side is longer, its extra
            // elements are ignored.
            messagesArray.Zip(mimeMessageReaderBatch.BatchItems, (message, batchItem) => new
            {
                message,
                batchItem,
            }).ForEach(o => o.batchItem.SetParam(o.message));

            // Run receives the caller's token. Once downloads finish, the batch calls
            // MimeMessageDownloaded with its items.
            mimeMessageReaderBatch.Run(cancellationToken);
        }

        /// <summary>
        /// Makes two passes over the same entries, skipping null ones. Every entry's mails go
        /// through DownloadAttachment(false) first, and only then through DownloadAttachment(true).
        /// </summary>
        private void MimeMessageDownloaded(IReadOnlyCollection<MSGraphBatchMail?> batchItems)
        {
            batchItems.Select(i => i?.Mails).WhereNotNull().ForEach(mails => DownloadAttachment(false).Invoke(mails));

            batchItems.Select(i => i?.Mails).WhereNotNull().ForEach(mails => DownloadAttachment(true).Invoke(mails));
        }

        private Task HandleInlineImages(
            Message message,
            Stream mimeStream)
        {
            return Task.CompletedTask;
        }
        
        /// <summary>
        /// Asks GetMailRanges for the range that lies beyond offset plus limit in this folder and
        /// returns it as a StackList. On an HTTP 408 it sends a plain user GET and waits one second
        /// before rethrowing.
        /// </summary>
        public async Task<IReadOnlyList<MailRange>> GetMailItemsRangeAsync(
            WorkerStatus? status,
            IItemSynchronizeContext<MailItem> synchronizeContext,
            string searchQuery,
            string messageIdHeaderPredicate,
            int offset,
            int limit,
            CancellationToken cancellationToken)
        {
            try
            {
                var stack = await GetMailRanges(searchQuery, messageIdHeaderPredicate, folders: [synchronizeContext.Folder], propertyFilter: default, offset, limit, cancellationToken).ConfigureAwait(false);

                var colStack = new StackList<MailRange, IList<MailRange>>();

                // The cast holds because GetMailRanges always returns an array, and arrays
                // implement IList.
                colStack.PushRange((IList<MailRange>)stack);

                return colStack;
            }
            catch (HttpRequestException exception)
            {
                // Only a RequestTimeout status gets the extra request and delay; every other HTTP
                // failure is rethrown at once.
                if (exception.StatusCode == HttpStatusCode.RequestTimeout)
                {
                    await this.RunNetworkCommandAsync(
                        ParentId,
                        async (_, ct) =>
                        {
                            try
                            {
                                // The response is discarded; only the request itself matters here.
                                await UserItemRequestBuilder.GetAsync(cancellationToken: ct).ConfigureAwait(false);
                            }
                            catch
                            {
                                // Can ignore errors if request is going in anyway.
                            }
                        },
                        (_, _) => Task.CompletedTask,
                        status,
                        cancellationToken).ConfigureAwait(false);
                    
                    // The delay honours the token, so a cancellation here throws
                    // TaskCanceledException in place of the original exception.
                    await Task.Delay(1000, cancellationToken).ConfigureAwait(false);
                }

                // A bare throw rethrows the original HttpRequestException with its stack trace
                // intact.
                throw;
            }
        }

        /// <summary>
        /// Runs a Graph search and reads pages until limit results are reached, building a
        /// SearchResultMailItem whose full item and body load lazily. It then synchronizes the
        /// results into the context and clears the context's item lists.
        /// </summary>
        public async Task<IReadOnlyList<MailItem>> SearchServerAsync(
            WorkerStatus? status,
            IItemSynchronizeContext<MailItem> synchronizeContext,
            string searchQuery,
            int offset,
            int limit,
            CancellationToken cancellationToken)
        {
            // Returns a RoutedBody around a downloader that runs only when the body is read. The
            // downloader fetches the message MIME, converts it with MsHtmlTransformer, and copies
            // the output into the target stream.
            IMimePart? BodyDownloaded(Message m)
            {
                var importance = converter.ToPriority(m.Importance);
                async Task ContentDownloader(Stream target, CancellationToken ct)
                {
                    // If cancellation was requested, it returns quietly, leaving target untouched
                    // rather than throwing.
                    if (ct.IsCancellationRequested)
                    {
                        return;
                    }

                    // A null MIME stream skips the whole conversion, so target stays empty.
                    var stream = await DownloadMessageMimeAsync(m.Id!, cancellationToken);
                    if (stream != null)
                    {
                        await using (stream)
                        {
                            if (ct.IsCancellationRequested)
                            {
                                return;
                            }

                            var htmlTransformer = new MsHtmlTransformer();

                            // The download is buffered in memory and rewound to position 0, so the
                            // transformer reads a seekable stream from its start.
                            using var memoryStream = new MemoryStream();

                            await stream.CopyToAsync(memoryStream, ct).ConfigureAwait(false);

                            memoryStream.Position = 0;

                            // A cache file is taken for this account and folder each time a body
                            // is downloaded.
                            var cacheFile = mailCacheFileProvider.GetMailCacheFileFromTemporaryStream(SynchronizationType.Sync, MailAccount.dataObject, synchronizeContext.Folder.dataObject);

                            var results = await htmlTransformer.TransformAsync(memoryStream!, true, cancellationToken).ConfigureAwait(false);

                            // The transformed result is written to a new stream with the message
                            // importance and the cache file. It is rewound to position 0 before
                            // being copied into target.
                            await using var resultStream = results.ToStream(null, importance, new MSGraphStreamConverter(), cacheFile);

                            resultStream.Position = 0L;

                            await resultStream.CopyToAsync(target, ct).ConfigureAwait(false);

                            return;
                        }
                    }
                }

                return new RoutedBody(ContentDownloader);
            }
            
            var requestInformation = UserItemRequestBuilder.Search.Query;
            
            requestInformation.QueryParameters.Search = searchQuery;
            // Requests enough rows to cover offset plus limit, clamped to 1..1000. For example,
            // offset 20 and limit 50 gives 70, offset 0 and limit 0 gives 1, and offset 900 and
            // limit 200 gives 1000.
            requestInformation.QueryParameters.Top = Math.Max(1, Math.Min(1000, limit + offset));
            requestInformation.QueryParameters.Orderby = ["receivedDateTime desc"];
            // These fields cover what GetItemCreator and the SearchResultMailItem initializer
            // read. A field left out here would arrive as null on every result.
            requestInformation.QueryParameters.Select =
                [
                    "bccRecipients",
                    "body",
                    "bodyPreview",
                    "ccRecipients",
                    "categories",
                    "conversationId",
                    "flag",
                    "from",
                    "id",
                    "hasAttachments",
                    "importance",
                    "inferenceClassification",
                    "internetMessageHeaders",
                    "internetMessageId",
                    "isDraft",
                    "isRead",
                    "receivedDateTime",
                    "replyTo",
                    "sender",
                    "sentDateTime",
                    "subject",
                    "toRecipients",
                ];
            
            // Filled across pages by CreateItemsFrom; the loop stops at the first page after which
            // it holds at least limit items.
            var mails = new List<MailItem>();
            
            // The page iterator yields one MessageCollectionResponse per page; the lambda passes
            // each response through unchanged.
            await foreach (var response in requestInformation.ToPageIterator<Message, MessageCollectionResponse>(
                               response =>
                               {
                                   return response;
                               }).ConfigureAwait(false))
            {
                // Value is asserted non-null for every page.
                var responses = response.Value!;
                
                // Builds a MailItem from a Graph message, taking its Body from the given
                // dictionary keyed by message id. A missing id or a missing entry leaves Body
                // null.
                ItemCreator GetItemCreator(IReadOnlyDictionary<string, IMimePart?> messages)
                {
                    return (Message m) =>
                    {
                        return new MailItem
                        {
                            Bcc = m.BccRecipients?.Where(recipient => recipient is not null && recipient.EmailAddress is not null).Select(recipient => new MailAddress(recipient.EmailAddress!.Name!, recipient.EmailAddress.Address!)).ToList() ?? [],
                            Body = m.Id is not null && messages.TryGetValue(m.Id, out var partialResult) ? partialResult : null,
                            BodyPreview = m.BodyPreview,
                            Cc = m.CcRecipients?.Where(recipient => recipient is not null && recipient.EmailAddress is not null).Select(recipient => new MailAddress(recipient.EmailAddress!.Name!, recipient.EmailAddress.Address!)).ToList() ?? [],
                            Flag = converter.ToFlagState(m.Flag),
                            UniqueId = m.Id!,
                            VersionId = FromMSGraphCommonConversion.GetETag(m),
                            HasAttachments = m.HasAttachments == true,
                            Headers = m.InternetMessageHeaders?.Where(r => r.Name is not null && r.Value is not null).Select(r =>
                            {
                                HeaderField headerValue;
                                // Only a MIME-Version header becomes a structured
                                // MimeVersionHeaderField; every other header is kept unstructured.
                                // The same rule applies in both header mappings.
                                if (r.Name == HeaderId.MimeVersion.ToHeaderName())
                                {
                                    headerValue = new MimeVersionHeaderField(r.Name, r.Value!);
                                }
                                else
                                {
                                    headerValue = new UnstructuredHeaderField(r.Name!, r.Value!);
                                }

                                var header = new Header(headerValue);

                                return header;
                            }).ToList() ?? [],
                            Importance = converter.ToPriority(m.Importance),
                            InternetMessageId = m.InternetMessageId?.Trim() is { Length: > 0 } id ? new MessageId(id) : null,
                            MessageFlags = converter.ToMessageFlags(m),
                            ParentId = m.ParentFolderId,
                            ReceivedDate = m.ReceivedDateTime?.UtcDateTime ?? default,
                            From = CreateMailAddress(m.From?.EmailAddress),
                            HtmlBody = m.ConversationId!,
                            Reminder = default,
                            ReplyTo = m.ReplyTo?.Select(CreateMailAddress).WhereNotNull().ToList() ?? [],
                            SendDate = m.SentDateTime?.UtcDateTime ?? default,
                            Sender = CreateMailAddress(m.Sender?.EmailAddress),
                            Subject = m.Subject,
                            Categories = m.Categories ?? [],
                            Sources = [],
                            Tags = [],
                            To = m.ToRecipients?.Where(r => r is not null && r.EmailAddress is not null).Select(recipient => new MailAddress(recipient.EmailAddress!.Name!, recipient.EmailAddress.Address!)).ToList() ?? [],
                        };
                    };
                }
                
                // The assembler keys bodies by message id. Its factory maps every message of the
                // current page to its BodyDownloaded part, and the result is used as the body
                // dictionary for GetItemCreator.
                var partialAssembler = new MailBodyAssembler<string>(
                    m => m,
                    _ => responses.ToDictionary(m => m.Id!, BodyDownloaded)); 
                
                // Headers, flag and InternetMessageId are set eagerly on the search result, while
                // the full MailItem is created on demand. Flag becomes High only for Flagged and
                // None otherwise.
                CreateItemsFrom(responses, searchQueryOptions: default, (m, _, _) => new SearchResultMailItem(m.Id, GetItemCreator(partialAssembler!))
                {
                    Headers = m.InternetMessageHeaders?.Where(r => r.Name is not null && r.Value is not null).Select(r =>
                    {
                        HeaderField headerValue;
                        if (r.Name == HeaderId.MimeVersion.ToHeaderName())
                        {
                            headerValue = new MimeVersionHeaderField(r.Name, r.Value!);
                        }
                        else
                        {
                            headerValue = new UnstructuredHeaderField(r.Name!, r.Value!);
                        }

                        var header = new Header(headerValue);

                        return header;
                    }).ToList() ?? [],
                    Flag = m.Flag?.FlagStatus switch
                    {
                        FollowupFlagStatus.Flagged => FlagStatus.High,
                        _ => FlagStatus.None,
                    },
                    InternetMessageId = m.InternetMessageId is { } id ? new MessageId(id) : null,
                }, mails, cancellationToken);

                // Checked once per page, so mails can end up to one page larger than limit.
                if (mails.Count >= limit)
                {
                    break;
                }
            }

            // Search results are already MailItems, so conversion is the identity. For an item
            // that already exists, the update callback throws InvalidOperationException if id,
            // importance, InternetMessageId, flags or subject differ.
            synchronizeContext.Synchronize(
                SynchronizationType.Sync,
                mails,
                m => m.UniqueId,
                m => m.VersionId,
                default,
                default,
                mails => mails,
                (item, mail) =>
                {
                    if (item.Id != mail.UniqueId ||
                        item.Importance != mail.Importance ||
                        item.InternetMessageId != mail.InternetMessageId ||
                        item.MessageFlags != mail.MessageFlags ||
                        item.Subject != mail.Subject)
                    {
                        throw new InvalidOperationException();
                    }
                });

            // Both lists are reset after synchronizing, so the method always returns an empty
            // list.
            synchronizeContext.NewItems = [];
            synchronizeContext.ExistingItems = [];

            return synchronizeContext.NewItems;
        }

        /// <summary>
        /// Inserts the item through InsertAsync and appends the result to NewItems. It returns a
        /// filter result holding both of the context's lists.
        /// </summary>
        public async Task<SynchronizeFilterResult<MailItem>> TryInsertFromSynchronizerAsync(
            WorkerStatus? status,
            IItemSynchronizeContext<MailItem> synchronizeContext,
            MailItem id,
            CancellationToken cancellationToken)
        {
            var mailItem = await InsertAsync(status, synchronizeContext, id, cancellationToken).ConfigureAwait(false);

            synchronizeContext.NewItems.Add(mailItem);

            return new SynchronizeFilterResult<MailItem>(synchronizeContext.NewItems, synchronizeContext.ExistingItems);

            // Runs as a network command: it checks that the server has the message, rebuilds it
            // from its MIME content, patches it, and converts the response for this folder.
            Task<MailItem> InsertAsync(
                WorkerStatus? status,
                IItemSynchronizeContext<MailItem> synchronizeContext,
                MailItem mailItem,
                CancellationToken cancellationToken)
            {
                async Task<MailItem> HandleInsert(
                    WorkerStatus? workerStatus,
                    CancellationToken cancellationToken)
                {
                    // The GET selects only IdName and serves as an existence check; a null
                    // response throws MailException.
                    var request = UserItemRequestBuilder
                        .Messages[mailItem.Id!];

                    var result = await request
                        .GetAsync(r => r.QueryParameters.Select = [IdName], cancellationToken).ConfigureAwait(false) ?? throw new MailException("Failed to insert mail.");

                    // The MIME content is parsed with MarkAsRead parameters, and
                    // ToUpdateGraphMessage turns the result into the patch body, including
                    // categories.
                    var mimeStreamContent = await DownloadMessageMimeAsync(mailItem.Id!, cancellationToken).ConfigureAwait(false);

                    var tuple = await converter.GetParameters(SynchronizationType.MarkAsRead, FromTimeZone.Utc, mimeStreamContent).ConfigureAwait(false);

                    var message = converter.ToUpdateGraphMessage(tuple.Parameters, synchronizeContext.Folder, mailItem, ignoreCategories: false);

                    // The parsed body is saved into a memory stream, which is then passed along
                    // with the patch message.
                    await using var ms = new MemoryStream();
                    await tuple.Parameters.Body.SaveAsync(ms, cancellationToken).ConfigureAwait(false);

                    await HandleInlineImages(message, ms).ConfigureAwait(false);

                    // A null PATCH response throws MailException. First() throws if the conversion
                    // yields no item.
                    var result2 = await request.PatchAsync(message, cancellationToken: cancellationToken).ConfigureAwait(false) ?? throw new MailException("Failed to update insert mail.");

                    return converter.ConvertFrom(synchronizeContext.Folder, result2, cancellationToken).First();
                }

                return this.RunNetworkCommandAsync(
                    ParentId,
                    HandleInsert,
                    default(CompletedHandler<MailItem, CompletionEventArgs>),
                    status,
                    cancellationToken)!;
            }
        }

        /// <summary>
        /// Reconciles the server message with the local item in up to three independent steps:
        /// patching InternetMessageId, moving the message, and sending it.
        /// </summary>
        private async Task UpdateMessage(
            Folder folder,
            IMailRepositoryItem item,
            Message message,
            CancellationToken cancellationToken)
        {
            // Patches only when the local id is non-empty, differs from the server value according
            // to EqualsDictionary, and the item has a UniqueId.
            if (item.InternetMessageId?.Id is { Length: > 0 } id &&
                !message.InternetMessageId.EqualsDictionary(id) &&
                item.UniqueId is { Length: > 0 } uniqueId)
            {
                var updateMessage = new Message
                {
                    InternetMessageId = id,
                };

                await UserItemRequestBuilder.Messages[uniqueId].PatchAsync(updateMessage, cancellationToken: cancellationToken).ConfigureAwait(false);
            }

            // The check compares against this folder's id, but the move targets the item's
            // ParentId, carried in a MailFolder that only holds that id.
            if (message.ParentFolderId != folder.dataObject.UniqueId.ToString())
            {
                var targetFolder = new Microsoft.Graph.Models.MailFolder
                {
                    Id = item.ParentId,
                };

                await UserItemRequestBuilder.Messages[message.Id!].Move.PostAsync(new Microsoft.Graph.Users.Item.Messages.Item.Move.MovePostRequestBody
                {
                    DestinationId = targetFolder.Id,
                }, cancellationToken: cancellationToken).ConfigureAwait(false);
            }

            // Sends the server draft only when the local item is not a draft and has both a
            // UniqueId and a VersionId.
            if (message.IsDraft == true &&
                item.SendStatus != SendStatus.Draft &&
                item.UniqueId is { Length: > 0 } uniqueId2 &&
                item.VersionId is { Length: > 0 })
            {
                await UserItemRequestBuilder.Messages[uniqueId2].Send.PostAsync(cancellationToken: cancellationToken).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// Sends one search request with Top clamped to 1..1000. It returns no range when the count
        /// is at most limit, and otherwise one MailRange starting at offset+limit with the
        /// remaining count.
        /// </summary>
        private async Task<IReadOnlyList<MailRange>> GetMailRanges(
            string? searchQuery,
            string messageIdHeaderPredicate,
            IReadOnlyList<Folder> folders,
            QueryFilter? propertyFilter,
            int offset,
            int limit,
            CancellationToken cancellationToken)
        {
            var requestBuilder = UserItemRequestBuilder.Search.Query;
            
            void MessagesRequestConfig(RequestConfiguration<Microsoft.Graph.Users.Item.Search.Query.QueryRequestBuilder.QueryRequestBuilderGetQueryParameters> config)
            {
                config.QueryParameters.Select = ["receivedDateTime"];
                config.QueryParameters.Top = Math.Max(1, Math.Min(1000, limit + offset));
                config.QueryParameters.Orderby = ["receivedDateTime desc"];
            }

            var message = await requestBuilder.GetAsync(MessagesRequestConfig, cancellationToken).ConfigureAwait(false);

            // Example: count 120, offset 20 and limit 50 gives MailRange(70, 50). A missing count
            // makes the subtraction null, so the second value becomes -1.
            return (int?)message?.OdataCount is { } c && c <= limit
                ? Array.Empty<MailRange>()
                : new[]
                {
                    new MailRange(offset + limit, (int?)message?.OdataCount - (offset + limit) ?? -1),
                };
        }

        /// <summary>
        /// Orders by ReceivedDate, falling back to SendDate, newest first, and converts the winner
        /// to UTC. An empty collection yields null.
        /// </summary>
        DateTime? ISynchronizableItemSynchronizer<MailItem, IMailRepositoryItem>.GetLatestItemTime(IReadOnlyCollection<MailItem> items)
        {
            return items.OrderByDescending(id => id.ReceivedDate ?? id.SendDate).FirstOrDefault() is { } mailItem
                ? (mailItem.ReceivedDate ?? mailItem.SendDate)?.ToUniversalTime()
                : null;
        }
        
        /// <summary>
        /// Orders by SendDate, falling back to ReceivedDate, then returns the first SendDate, or
        /// its ReceivedDate when SendDate equals default. An empty collection yields null, and no
        /// UTC conversion is applied.
        /// </summary>
        DateTime? ISynchronizableItemSynchronizer<MailItem, IMailRepositoryItem>.GetLatestItemTime(IReadOnlyCollection<IMailRepositoryItem> items)
        {
            return items
                .OrderByDescending(dt => dt.SendDate ?? dt.ReceivedDate)
                .Select(dt => dt.SendDate == default ? dt.ReceivedDate : dt.SendDate)
                .FirstOrDefault();
        }
    }
}
