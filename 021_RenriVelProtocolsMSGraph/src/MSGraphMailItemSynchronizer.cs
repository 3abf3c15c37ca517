/*
 * Synchronizes a local mail folder with its Microsoft Graph folder and runs server-side searches
 * against it. A sync pass reads the stored delta token and works out the limited time sync window.
 * That step may delete old local mail and schedule a backfill of an older range. The backfill
 * range is downloaded in batches, and then the delta pages are walked: each message not marked
 * removed is fetched in full and merged through the synchronize context. The window's lower bound
 * is kept as a tick count in the folder's properties and lowered batch by batch during backfill,
 * so an interrupted backfill resumes where it stopped. Search methods run as queued requests that
 * first set the shared folders or FirstFolderInAccount field the later work reads.
 */
namespace RenriVel.Protocols.MSGraph;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Contact;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Resources.Protocols;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Contact.Data;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Synchronization;

using Microsoft.Graph.Models;
using Storage = RenriVel.Storage;
using Microsoft.Graph.Users.Item.MailFolders.Item.Messages;
using Microsoft.Graph.Users.Item.MailFolders.Item.Messages.Delta;
using Microsoft.Kiota.Abstractions.Serialization;

internal partial class MSGraphMailItemSynchronizer : MSGraphItemSynchronizer<MailItem, IMailRepositoryItem, Message>, IMailItemSynchronizer, ISyncPriorityItemSynchronizer, IMailSearchSynchronizer, IOnlineSearchSynchronizer<MailItem>
{
    /// <summary>
    /// Key under which the limited sync token (a tick count, or long.MinValue for "keep
    /// everything") is stored in the folder's property dictionary.
    /// </summary>
    private const string LimitedSyncTokenProperty = "limitedSyncToken";

    private readonly ExtendedProperty lastVerbExecuted = new(PropertyType.Integer, 0x1081);
    private readonly ExtendedProperty lastVerbExecutionTime = new(PropertyType.SystemTime, 0x1082);

    private readonly ExtendedProperty messageFlagsProperty = new(PropertyType.Integer, 0x0E07);

    /// <summary>
    /// Named extended properties in the account's own property set, addressed by name rather than
    /// by a numeric tag.
    /// </summary>
    private readonly ExtendedProperty watchForReplyNotifyWhenRepliedProperty = new(PropertyType.SystemTime, MSGraphAccount.renriVelPropertyGuid, "WatchForReplyNotifyWhenReplied");
    private readonly ExtendedProperty watchForReplyNotifyWhenNotRepliedProperty = new(PropertyType.SystemTime, MSGraphAccount.renriVelPropertyGuid, "WatchForReplyNotifyWhenNotReplied");
    private readonly ExtendedProperty snoozeProperty = new(PropertyType.SystemTime, MSGraphAccount.renriVelPropertyGuid, "Snooze");
    private readonly ExtendedProperty notesProperty = new(PropertyType.String, MSGraphAccount.renriVelPropertyGuid, "Notes");
    private readonly ExtendedProperty pinnedRenewTimeProperty = new(PropertyType.SystemTime, 0x0F01);
    private readonly ExtendedProperty pinnedRenewTime2Property = new(PropertyType.SystemTime, 0x0F02);
    private readonly ExtendedProperty pinnedChangeTrackingProperty = new(PropertyType.Boolean, MSGraphAccount.renriVelPropertyGuid, "Pinned");

    /// <summary>
    /// Expand clause that lists attachments with only the fields given in the $select, so
    /// attachment content is not part of the response.
    /// </summary>
    private const string attachmentsExpand = $"attachments($select=microsoft.graph.fileAttachment/contentId,microsoft.graph.fileAttachment/contentLocation,id,isInline,contentType,name,size)";

    public MSGraphMailItemSynchronizer(MSGraphAccount account) : base(account) { }

    internal IMailClassifier MailClassifier => MSGraphAccount.MailClassifier;

    protected override void Synchronize(IItemSynchronizeContext<MailItem> synchronizeContext, Storage.Application.Folder folder, CancellationToken cancellationToken)
    {
        // The stored token also carries the item count estimate and processed count written by
        // SaveDeltaToken.
        DeltaTokenInfo deltaTokenInfo = GetDeltaTokenInfo(synchronizeContext.ContentVersionId);

        // Must run before the delta request: it may reset deltaTokenInfo (passed by ref) and the
        // context's ContentVersionId, so the pass starts a full delta enumeration.
        LimitedSyncState limitedSyncState = PrepareLimitedSync(folder, synchronizeContext, ref deltaTokenInfo, cancellationToken);

        // Delta pages carry only stubs (id, read state, received time); the full message is
        // fetched per batch in the inner Synchronize.
        var request = UserItemRequestBuilder.MailFolders[folder.dataObject.UniqueId.ToString()].Messages.Delta.ToGetRequestInformation(config =>
        {
            config.QueryParameters.Select = ["id", "isRead", "receivedDateTime"];
        });

        // After a reset by PrepareLimitedSync the estimate is null, so a fresh server count is
        // taken here.
        InitializeMailSyncProgress(synchronizeContext, folder, deltaTokenInfo, cancellationToken);
        // Backfill runs before the delta pages, and the completed token is stored only after the
        // backfill loop has finished without throwing.
        BackfillLimitedSyncRange(synchronizeContext, folder, limitedSyncState, cancellationToken);
        CompleteLimitedSyncBackfill(folder, limitedSyncState);

        ParsableFactory<DeltaGetResponse> parsableFactory = DeltaGetResponse.CreateFromDiscriminatorValue;

        IterateDeltaPages(synchronizeContext, folder, request, deltaTokenInfo, parsableFactory, page => page.Value, (context, currentFolder, synchronizationType, messages, token) =>
        {
            Synchronize(context, currentFolder, synchronizationType, messages, limitedSyncState.StartDate, token);
        }, cancellationToken);

        // Ready is set only after every delta page has been applied; PrepareLimitedSync cleared it
        // at the start of the pass.
        if (limitedSyncState.StartDate.HasValue)
        {
            folder.LimitedSyncReady = true;
        }
    }

    protected override void SaveDeltaToken(IItemSynchronizeContext<MailItem> synchronizeContext, string link, DeltaTokenInfo deltaTokenInfo, bool isSyncComplete)
    {
        // A finished pass stores progress 0 so the next pass counts from zero; for example link L,
        // estimate 120 and progress 40 give "L#120#40", or "L#120#0" once complete.
        int progress = isSyncComplete ? 0 : synchronizeContext.Progress;
        synchronizeContext.ContentVersionId = $"{link}#{deltaTokenInfo.ItemsCountEstimate}#{progress}";
    }

    private void InitializeMailSyncProgress(IItemSynchronizeContext<MailItem> synchronizeContext, Storage.Application.Folder folder, DeltaTokenInfo deltaTokenInfo, CancellationToken cancellationToken)
    {
        if (!deltaTokenInfo.ItemsCountEstimate.HasValue)
        {
            // Blocks on the async count request; a null count is taken as 0 and flushed so
            // progress reporting has a total.
            var countResponse = UserItemRequestBuilder.MailFolders[folder.dataObject.UniqueId.ToString()].Messages.Count.GetAsync(cancellationToken: cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
            deltaTokenInfo.ItemsCountEstimate = countResponse ?? 0;
            synchronizeContext.ItemCountEstimate = deltaTokenInfo.ItemsCountEstimate.Value;
            synchronizeContext.FlushProgress();
        }
        else
        {
            synchronizeContext.ItemCountEstimate = deltaTokenInfo.ItemsCountEstimate.Value;
            // Resumes the processed count saved in the token, so a restarted pass does not report
            // progress from zero.
            synchronizeContext.Progress = deltaTokenInfo.ProcessedItems;
            synchronizeContext.FlushProgress();
        }
    }

    internal Task<(int syncedFolderCount, DateTime? limitedSyncStartDate, DateTime? limitedSyncEndDate)> LimitedSyncEndRangeCheckAsync(Storage.Application.Folder folder, CancellationToken cancellationToken)
    {
        // The context carries the folder and synchronizer into the request callback, which runs
        // later on the account's request queue.
        var context = new EndRangeCheckContext();
        context.folder = folder;
        context.synchronizer = this;

        // Without a target date or with limited sync off, -1 and two nulls are returned at once
        // and no request is made.
        if (context.folder.LimitedSyncTargetDateUtc is not DateTime || !MSGraphAccount.LimitedTimeSyncEnabled)
        {
            return Task.FromResult((-1, default(DateTime?), default(DateTime?)));
        }

        // Runs at foreground priority; failures are reported with the common search error text.
        return RunRequest<(int, DateTime?, DateTime?)>(context.CheckEndRangeAsync, cancellationToken, OperationPriority.Foreground, Protocols.Resources.Protocols.Common.SearchError);
    }

    private LimitedSyncState PrepareLimitedSync(
        Storage.Application.Folder folder,
        IItemSynchronizeContext<MailItem> synchronizeContext,
        ref DeltaTokenInfo deltaTokenInfo,
        CancellationToken cancellationToken)
    {
        // If limited time sync is disabled, a token left from a previous run is cleared when it holds no
        // end date; otherwise its end date is returned so the remaining range can still be backfilled.
        if (!MSGraphAccount.LimitedTimeSyncEnabled)
        {
            // With limited sync off, a stored token other than long.MinValue yields an end date,
            // so the whole range before it is still backfilled once; CompleteLimitedSyncBackfill
            // then removes the token, because the completed token is null.
            long? disabledToken = GetLimitedSyncToken(folder);

            if (disabledToken.HasValue)
            {
                DateTime? disabledEndDate = GetBackfillEndDate(disabledToken.Value);

                if (!disabledEndDate.HasValue)
                {
                    SetLimitedSyncToken(folder, null);
                    return new LimitedSyncState(null, null, null, null);
                }

                return new LimitedSyncState(null, null, disabledEndDate, null);
            }

            return new LimitedSyncState(null, null, null, null);
        }

        // Mark the folder as not ready until backfill/delta sync completes.
        folder.LimitedSyncReady = false;

        DateTime? target = folder.LimitedSyncTargetDateUtc;
        // The newest allowed cutoff: today's UTC midnight minus the configured window, e.g. a
        // 30-day window gives midnight 30 days ago.
        DateTime max = DateTime.UtcNow.Date.Add(MSGraphAccount.LimitedSyncWindow.Negate());

        // A target of DateTime.MinValue keeps all messages.
        DateTime? minDate = target == DateTime.MinValue ? null :
                            target.HasValue && target.Value.Date < max.Date ? target.Value.Date : RemoveOldMails(folder, max, cancellationToken);

        DateTime? deletedMessagesMinDate = minDate;

        // Convert to a tick-based token for persistence.
        long token = target == DateTime.MinValue ? long.MinValue :
                     target.HasValue && target.Value.Date < max.Date ? target.Value.Date.Ticks : max.Ticks;

        long? existingToken = GetLimitedSyncToken(folder);
        // Compares the stored and the new lower bound to decide between a delta reset, a backfill
        // or nothing.
        LimitedSyncTransition transition = GetLimitedSyncTransition(existingToken, token);

        // A reset clears both the context's stored token and the local copy, so the delta pass and
        // progress start fresh.
        if (transition.ResetDeltaToken)
        {
            synchronizeContext.ContentVersionId = null;
            deltaTokenInfo = new DeltaTokenInfo(null, null, 0);
        }

        // While a backfill is pending, the stored token keeps the old bound. It is lowered by
        // SaveBackfillProgress and replaced by CompleteLimitedSyncBackfill, so an interruption
        // leaves the remaining range to redo.
        if (!transition.CompletedLimitedSyncToken.HasValue && token != existingToken)
        {
            SetLimitedSyncToken(folder, token);
        }

        return new LimitedSyncState(deletedMessagesMinDate, transition.BackfillStartDate, transition.BackfillEndDate,
            transition.CompletedLimitedSyncToken);
    }

    internal static LimitedSyncTransition GetLimitedSyncTransition(long? existingToken, long newToken)
    {
        // With no stored token there is nothing to backfill; the delta token is reset so a full
        // pass runs under the new window.
        if (existingToken == null)
        {
            return new LimitedSyncTransition(true, null, null, null);
        }

        // The window moved back, e.g. the stored bound is 60 days ago and the new one 90 days ago.
        // Messages between 90 and 60 days ago are backfilled, and the new bound is stored once
        // that finishes. long.MinValue gives no start date, so everything older than the stored
        // bound is fetched.
        if (newToken < existingToken.Value)
        {
            return new LimitedSyncTransition(false, GetBackfillStartDate(newToken), GetBackfillEndDate(existingToken.Value), newToken);
        }

        // An equal or newer bound needs no backfill; PrepareLimitedSync then just stores the new
        // token if it differs.
        return new LimitedSyncTransition(false, null, null, null);
    }

    /// <summary>
    /// long.MinValue means no lower limit, so it maps to null instead of a date.
    /// </summary>
    private static DateTime? GetBackfillStartDate(long token)
    {
        if (token == long.MinValue)
        {
            return null;
        }

        return new DateTime(token, DateTimeKind.Utc);
    }

    private static DateTime? GetBackfillEndDate(long token)
    {
        if (token == long.MinValue)
        {
            return null;
        }

        return new DateTime(token, DateTimeKind.Utc);
    }

    private static long? GetLimitedSyncToken(Storage.Application.Folder folder)
    {
        // Only a long value counts as a token; a missing key or a value of another type reads as
        // no token.
        if (folder.dataObject.Properties.TryGetValue(LimitedSyncTokenProperty, out object? value) &&
            value is long token)
        {
            return token;
        }

        return null;
    }

    private static void SetLimitedSyncToken(Storage.Application.Folder folder, long? token)
    {
        IDictionary<string, object> properties = folder.dataObject.Properties;

        // An unchanged value, or removing a key that is not there, returns early so the folder row
        // is not rewritten.
        if (token is long current)
        {
            if (properties.TryGetValue(LimitedSyncTokenProperty, out object? previous) &&
                previous is long previousToken &&
                previousToken == current)
            {
                return;
            }

            properties[LimitedSyncTokenProperty] = current;
        }
        else if (!properties.Remove(LimitedSyncTokenProperty))
        {
            return;
        }

        // Persists only the properties column of the folder record.
        folder.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, "properties");
    }

    private static void SaveBackfillProgress(Storage.Application.Folder folder, IReadOnlyCollection<Message> synchronizedMessages)
    {
        // Min over nullable dates skips nulls and gives null for an empty batch or one with no
        // dates, and then nothing is saved.
        DateTimeOffset? oldestSynchronizedMessageDate = synchronizedMessages.Min(message => message.ReceivedDateTime);

        // Progress is saved only while a token is stored; after the token was removed, the
        // backfill leaves no mark.
        if (oldestSynchronizedMessageDate == null || GetLimitedSyncToken(folder) is not long currentToken)
        {
            return;
        }

        SetLimitedSyncToken(folder, GetBackfillProgressToken(currentToken, oldestSynchronizedMessageDate.Value.UtcDateTime));
    }

    internal static long GetBackfillProgressToken(long currentToken, DateTime oldestSynchronizedReceivedDate)
    {
        // The token only moves down. One second is added because the stub filter compares whole
        // seconds with "lt": oldest 10:00:00.4 gives 10:00:01.4, whose filter "lt 10:00:01" still
        // includes messages received within 10:00:00.
        return Math.Min(currentToken, oldestSynchronizedReceivedDate.AddSeconds(1).Ticks);
    }

    private static void CompleteLimitedSyncBackfill(Storage.Application.Folder folder, LimitedSyncState limitedSyncState)
    {
        // Nothing was backfilled, so the stored token is left as it is.
        if (!limitedSyncState.BackfillEndDate.HasValue)
        {
            return;
        }

        // A null completed token (the limited-sync-off case) removes the property.
        SetLimitedSyncToken(folder, limitedSyncState.CompletedLimitedSyncToken);
    }

    ///<summary>Removes mails older than the given date from the folder, within the limits of the
    ///limited sync settings, and returns the date before which mails are removed.</summary>
    private DateTime RemoveOldMails(Storage.Application.Folder folder, DateTime max, CancellationToken cancellationToken)
    {
        // Blocks on the controller for the per-folder keep rules.
        var limitation = account.Controller.GetLimitedSyncMinNumberOfMessagesToKeepInFolderAsync(folder, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();

        // A rule keeping int.MaxValue messages means nothing is deleted, and the cutoff stays at
        // max.
        if (limitation != null &&
            limitation.Any(l => l.Count == int.MaxValue))
        {
            return max;
        }

        // Without rules everything older than the cutoff is deleted; with conversations enabled,
        // whole conversations are deleted.
        if (limitation == null ||
            limitation.Length == 0)
        {
            return account.Controller.ConversationsEnabled ? RemoveOldConversationsByDate(folder, max, cancellationToken) : RemoveOldMailsByDate(folder, max);
        }

        // Only the rule without a condition is applied here; its count and condition decide how
        // many recent messages survive.
        var generalCriteria = limitation.First(l => l.Condition == null);

        return account.Controller.ConversationsEnabled
            ? RemoveOldConversationsByDate(folder, max, cancellationToken, generalCriteria.Count, generalCriteria.Condition)
            : RemoveOldMailsByDate(folder, max, generalCriteria.Count, generalCriteria.Condition);
    }

    private DateTime RemoveOldMailsByDate(Storage.Application.Folder folder, DateTime max, int keepItemsCount = 0, QueryCondition? query = null)
    {
        var orderingProperty = new SortField("receivedDate", SortField.SortOrder.Descending);

        QueryCondition folderFilter = new FolderIdQuery(folder.Oid);
        folderFilter = query == null ? folderFilter : BooleanQuery.MatchAll(folderFilter, query);

        // keepItemsCount + 1 items are read so "more than keep" can be seen; int.MaxValue gets no
        // limit, which also avoids overflowing the + 1.
        var limit = keepItemsCount >= int.MaxValue ? (int?)null : keepItemsCount + 1;
        var items = folder.ItemRepositories.MailRepository.Find(folderFilter, new OrderModifier(orderingProperty), limit);

        // The oldest of the newest keep+1 items lowers the cutoff. For example, keep 2, cutoff 30
        // days ago and items 1, 5 and 40 days old give a cutoff of 40 days ago; with three items
        // found, messages up to that date are removed.
        var minDate = items.Any() ? items.Min(i => i.ReceivedDate) : max;

        max = minDate < max ? minDate : max;

        if (items.Count() > keepItemsCount)
        {
            // The deletion query is folder-wide and ignores the rule's condition; only the count
            // check above uses it.
            var messagesToDelete = folder.ItemRepositories.MailRepository.Find(BooleanQuery.MatchAll(new FolderIdQuery(folder.Oid), new ReceivedDateQuery(DateTime.MinValue, max)));
            folder.ItemRepositories.MailRepository.Remove(messagesToDelete);
        }

        return max;
    }

    private DateTime RemoveOldConversationsByDate(Storage.Application.Folder folder, DateTime max, CancellationToken cancellationToken, int keepItemsCount = 0, QueryCondition? query = null)
    {
        var orderingProperty = new SortField("receivedDate", SortField.SortOrder.Descending);

        QueryCondition folderFilter = new FolderIdQuery(folder.Oid);
        folderFilter = query == null ? folderFilter : BooleanQuery.MatchAll(folderFilter, query);

        // Same counting scheme as RemoveOldMailsByDate, applied to conversations instead of single
        // messages.
        var limit = keepItemsCount >= int.MaxValue ? (int?)null : keepItemsCount + 1;
        var conversations = folder.ItemRepositories.ConversationRepository.Find(folderFilter, new OrderModifier(orderingProperty), limit);
        cancellationToken.ThrowIfCancellationRequested();

        var minDate = conversations.Any() ? conversations.Min(i => i.ReceivedDate) : max;

        max = minDate < max ? minDate : max;

        if (conversations.Count() > keepItemsCount)
        {
            // this deletes all if asked to delete because of keepItemsCount also, hence the check above for count
            foreach (var conversation in folder.ItemRepositories.ConversationRepository.Find(BooleanQuery.MatchAll(new FolderIdQuery(folder.Oid), new ReceivedDateQuery(default(DateTime), max))))
            {
                // Every message of a conversation is removed, looked up by conversation id alone,
                // not by folder.
                var messages = folder.ItemRepositories.MailRepository.Find(new ConversationIdQuery(conversation.ConversationId));
                folder.ItemRepositories.MailRepository.Remove(messages);
                cancellationToken.ThrowIfCancellationRequested();
            }
        }

        return max;
    }

    private void BackfillLimitedSyncRange(
        IItemSynchronizeContext<MailItem> synchronizeContext,
        Storage.Application.Folder folder,
        LimitedSyncState limitedSyncState,
        CancellationToken cancellationToken)
    {
        // The context lets each batch call back into the inner Synchronize with the same folder,
        // sync context and token.
        var context = new BackfillContext();
        context.synchronizer = this;
        context.cancellationToken = cancellationToken;
        context.synchronizeContext = synchronizeContext;
        context.folder = folder;

        if (!limitedSyncState.BackfillEndDate.HasValue)
        {
            return;
        }

        // Stubs come newest first, 20 per batch (five per 100-item page); stubs without an id are
        // dropped before batching.
        foreach (IReadOnlyList<Message> messageBatch in GetBackfillMessageStubs(context.folder, limitedSyncState.BackfillStartDate, limitedSyncState.BackfillEndDate.Value, context.cancellationToken)
            .Where(message => !message.Id.IsNullOrEmpty())
            .Chunk(20))
        {
            context.cancellationToken.ThrowIfCancellationRequested();
            context.SynchronizeBatch(messageBatch);
            // Saving after each batch lowers the stored token to just above the oldest message
            // done, so an interruption resumes below it.
            SaveBackfillProgress(context.folder, messageBatch);
        }
    }

    /// <summary>
    /// Applies one batch of delta stubs: removed messages pass as tombstones, messages received before the
    /// limited sync start date are left out (so a full pass drops them locally), the rest are downloaded whole.
    /// </summary>
    private void Synchronize(IItemSynchronizeContext<MailItem> synchronizeContext, Storage.Application.Folder folder,
        SynchronizationType synchronizationType, List<Message> messages, DateTime? limitedSyncStartDate, CancellationToken cancellationToken)
    {
        // An empty page does not change progress or call the context.
        if (messages.Count == 0)
            return;

        var graphItems = new List<Message>();
        var requests = new List<Microsoft.Kiota.Abstractions.RequestInformation>();
        foreach (var message in messages)
        {
            if (message.AdditionalData?.ContainsKey("@removed") == true)
                graphItems.Add(message);
            else if (limitedSyncStartDate is not DateTime startDate || message.ReceivedDateTime is not DateTimeOffset received || received.UtcDateTime >= startDate)
                requests.Add(CreateFullMessageRequest(message.Id!));
        }

        if (requests.Count > 0)
        {
            // Blocks on the batch request; raw MIME content is fetched afterwards for the messages
            // that need it.
            var downloaded = RunAsBatch<Message>(requests, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult().ToList();
            DownloadRawMimeContentWhenNeeded(downloaded, cancellationToken);
            graphItems.AddRange(downloaded);
        }

        // Progress only advances while it stays within the estimate.
        if (synchronizeContext.ItemCountEstimate >= synchronizeContext.Progress + messages.Count)
            synchronizeContext.Progress += messages.Count;

        // Ids become UniqueId values; a message counts as deleted when its data holds "@removed",
        // and conversion may yield any number of items per message.
        synchronizeContext.Synchronize(synchronizationType, graphItems,
            m => (UniqueId)m.Id,
            GetVersionId,
            null,
            m => m.AdditionalData?.ContainsKey("@removed") == true,
            m => m.SelectMany(message => ConvertFromGraphItem(folder, message)),
            null);
    }

    /// <summary>
    /// The id and received date of the folder's messages received before endDate (and from startDate on, when
    /// given), newest first, page by page.
    /// </summary>
    private IEnumerable<Message> GetBackfillMessageStubs(Storage.Application.Folder folder, DateTime? startDate, DateTime endDate, CancellationToken cancellationToken)
    {
        // The iterator is lazy: no request is sent until the caller starts enumerating, and each
        // later page is fetched on demand.
        var messagesRequestBuilder = UserItemRequestBuilder.MailFolders[folder.dataObject.UniqueId.ToString()].Messages;
        // Dates are sent in UTC to whole seconds, and the end is exclusive ("lt") while the start
        // is inclusive ("ge").
        string filter = $"receivedDateTime lt {endDate.ToUniversalTime():yyyy-MM-ddTHH:mm:ssZ}";
        if (startDate is DateTime start)
            filter += $" and receivedDateTime ge {start.ToUniversalTime():yyyy-MM-ddTHH:mm:ssZ}";

        var page = messagesRequestBuilder.GetAsync(config =>
        {
            config.QueryParameters.Select = ["id", "receivedDateTime"];
            config.QueryParameters.Filter = filter;
            config.QueryParameters.Orderby = ["receivedDateTime desc"];
            config.QueryParameters.Top = 100;
        }, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();

        while (page?.Value != null)
        {
            foreach (var message in page.Value)
                yield return message;

            // A page without a next link ends the sequence; a null page or a page without values
            // also stops the loop.
            if (string.IsNullOrEmpty(page.OdataNextLink))
                yield break;

            page = messagesRequestBuilder.WithUrl(page.OdataNextLink).GetAsync(cancellationToken: cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
        }
    }

    /// <summary>
    /// The state of one backfill of the limited sync range: each batch of stubs is downloaded whole and merged into
    /// the folder as a delta.
    /// </summary>
    private sealed class BackfillContext
    {
        public MSGraphMailItemSynchronizer synchronizer = null!;
        public CancellationToken cancellationToken;
        public IItemSynchronizeContext<MailItem> synchronizeContext = null!;
        public Storage.Application.Folder folder = null!;

        /// <summary>
        /// A null start date means no backfilled message is left out by the date check in the inner
        /// Synchronize.
        /// </summary>
        public void SynchronizeBatch(IReadOnlyList<Message> messageBatch)
            => synchronizer.Synchronize(synchronizeContext, folder, SynchronizationType.Delta, messageBatch.ToList(), null, cancellationToken);
    }

    /// <summary>
    /// The end range check of the limited sync: how many messages the server holds before the folder's target
    /// date, the newest of them and the oldest message of the folder. When the server holds nothing as old as the
    /// target date, the target is reset and the folder marked not ready.
    /// </summary>
    private sealed class EndRangeCheckContext
    {
        public Storage.Application.Folder folder = null!;
        public MSGraphMailItemSynchronizer synchronizer = null!;

        public async Task<(int, DateTime?, DateTime?)> CheckEndRangeAsync(WorkerStatus status, CancellationToken cancellationToken)
        {
            // The caller has already checked that the target date is set.
            var startDate = folder.LimitedSyncTargetDateUtc!.Value;
            var messagesRequestBuilder = synchronizer.UserItemRequestBuilder.MailFolders[folder.dataObject.UniqueId.ToString()].Messages;

            var oldest = await messagesRequestBuilder.GetAsync(config =>
            {
                config.QueryParameters.Select = ["receivedDateTime"];
                config.QueryParameters.Orderby = ["receivedDateTime asc"];
                config.QueryParameters.Top = 1;
            }, cancellationToken).ConfigureAwait(false);
            // Null when the folder holds no messages on the server.
            DateTime? oldestMailDate = oldest?.Value?.FirstOrDefault()?.ReceivedDateTime?.UtcDateTime;

            var latest = await messagesRequestBuilder.GetAsync(config =>
            {
                config.QueryParameters.Select = ["receivedDateTime"];
                config.QueryParameters.Filter = $"receivedDateTime lt {startDate.ToUniversalTime():yyyy-MM-ddTHH:mm:ssZ}";
                config.QueryParameters.Orderby = ["receivedDateTime desc"];
                config.QueryParameters.Top = 1;
                // Count asks the server for the total matching the filter, not just the one item
                // returned.
                config.QueryParameters.Count = true;
            }, cancellationToken).ConfigureAwait(false);
            DateTime? latestMailDate = latest?.Value?.FirstOrDefault()?.ReceivedDateTime?.UtcDateTime;
            int itemCountServer = (int)(latest?.OdataCount ?? 0);

            // With no oldest date the lifted comparison is false, so an empty folder keeps its
            // target.
            if (startDate < oldestMailDate)
            {
                folder.LimitedSyncTargetDateUtc = default(DateTime);
                folder.LimitedSyncReady = false;
            }

            return (itemCountServer, latestMailDate, oldestMailDate);
        }
    }

    // The state of the running search request (requests run one at a time on the account queue): the folders
    // searched, and the folder that ids asked for by SearchAndDownloadOrVerifyUnreadAsync are downloaded into.
    private IReadOnlyList<Storage.Application.Folder> folders = Array.Empty<Storage.Application.Folder>();
    private Storage.Application.Folder FirstFolderInAccount = null!;

    // Items downloaded by a search carry no synchronization flags of their own.
    private const ulong synchronizationFlags = 0;

    public Task<IReadOnlyList<MailItem>> SearchForItemsAsync(IReadOnlyList<Storage.Application.Folder> folders, QueryCondition condition, int limit, CancellationToken cancellationToken)
    {
        string? searchQuery = GetSearchText(condition);
        if (searchQuery == null)
            return Task.FromResult<IReadOnlyList<MailItem>>(Array.Empty<MailItem>());

        return RunRequest<IReadOnlyList<MailItem>>((ws, ct) =>
        {
            // Set inside the callback, so the field changes only when the queued request runs.
            this.folders = folders;
            return SearchOnlineAsync(ws, searchQuery, limit, ct);
        }, cancellationToken, OperationPriority.Foreground, Protocols.Resources.Protocols.Common.SearchError);
    }

    /// <summary>
    /// Searches each folder with a server id on the server (Graph answers a search in one request, so there is no
    /// slow search to report) and returns the queries of the hits, synchronized locally first.
    /// </summary>
    public Task<IReadOnlyList<QueryCondition>> SearchForIdsAsync(IReadOnlyList<Storage.Application.Folder> folders, QueryCondition condition, int limit, bool notifyIfServerSearchIsSlow, CancellationToken cancellationToken)
    {
        string? searchQuery = GetSearchText(condition);
        if (searchQuery == null)
            return Task.FromResult<IReadOnlyList<QueryCondition>>(Array.Empty<QueryCondition>());

        return RunRequest<IReadOnlyList<QueryCondition>>(async (ws, ct) =>
        {
            var result = new List<QueryCondition>();
            // Folders without a server id are skipped. The field is set to one folder per search,
            // and the limit applies per folder, so the result can exceed it.
            foreach (var folder in folders.Where(f => f.dataObject.UniqueId != null))
            {
                this.folders = [folder];
                result.AddRange(await SearchMeilisearchItemsOnlineAsync(ws, searchQuery, limit, ct).ConfigureAwait(false));
            }
            return result;
        }, cancellationToken, OperationPriority.Foreground, Protocols.Resources.Protocols.Common.SearchError);
    }

    /// <summary>
    /// Downloads the unknown ids into the folder and downloads the known ones again, so their unread state is the
    /// server's.
    /// </summary>
    public Task<IReadOnlyCollection<MailItem>> SearchAndDownloadOrVerifyUnreadAsync(Storage.Application.Folder folder, object[] uniqueIds, CancellationToken cancellationToken)
    {
        return RunRequest<IReadOnlyCollection<MailItem>>((ws, ct) =>
        {
            // Set when the queued request runs, before the download work that reads it.
            FirstFolderInAccount = folder;
            // Ids arrive as objects and are passed on in their string form.
            return SearchAndDownloadNewAndUpdatedItemsAsync(ws, uniqueIds.Select(id => id.ToString()!).ToList(), ct);
        }, cancellationToken, OperationPriority.Foreground, Protocols.Resources.Protocols.Common.SearchError);
    }

    /// <summary>
    /// The words of the text conditions (fields, body, attachment names, addresses) of a search, for Graph's
    /// full-text search; null when the condition holds none.
    /// </summary>
    private static string? GetSearchText(QueryCondition condition)
    {
        var words = new List<string>();
        void Collect(QueryCondition c)
        {
            // The kind of a BooleanQuery is ignored, so all words become one search; types not
            // listed add nothing.
            switch (c)
            {
                case BooleanQuery booleanQuery:
                    foreach (var child in booleanQuery.Conditions)
                        Collect(child);
                    break;
                case FieldQuery<string> fieldQuery when !string.IsNullOrWhiteSpace(fieldQuery.Value):
                    words.Add(fieldQuery.Value);
                    break;
                case Storage.Mail.Query.MailAddressQuery addressQuery when !string.IsNullOrWhiteSpace(addressQuery.Address ?? addressQuery.DisplayName):
                    words.Add(addressQuery.Address ?? addressQuery.DisplayName);
                    break;
                case FuzzyMailAddressQuery fuzzyQuery when !string.IsNullOrWhiteSpace(fuzzyQuery.DisplayNameOrAddress):
                    words.Add(fuzzyQuery.DisplayNameOrAddress);
                    break;
            }
        }

        Collect(condition);
        // Repeats are removed and order kept, e.g. "report", "budget", "report" gives "report
        // budget".
        return words.Count == 0 ? null : string.Join(" ", words.Distinct());
    }

    /// <summary>The ids of the folder's messages found by Graph's full-text search, at most limit.</summary>
    private async Task<List<Message>> SearchMessagesAsync(Storage.Application.Folder folder, string searchQuery, int limit, CancellationToken cancellationToken)
    {
        var page = await UserItemRequestBuilder.MailFolders[folder.dataObject.UniqueId.ToString()].Messages.GetAsync(rc =>
        {
            rc.QueryParameters.Select = ["id"];
            // Backslashes are doubled before quotes are escaped, so added escapes are not doubled
            // again; x"y becomes "x\"y".
            rc.QueryParameters.Search = $"\"{searchQuery.Replace("\\", "\\\\").Replace("\"", "\\\"")}\"";
            rc.QueryParameters.Top = limit;
        }, cancellationToken).ConfigureAwait(false);
        // Only the first page is read, and Take caps the result at limit again.
        return page?.Value?.Take(limit).ToList() ?? new List<Message>();
    }

    /// <summary>Downloads the ids the query does not find in the local store yet.</summary>
    private async Task EnsureItemsSynchronizedAsync(WorkerStatus status, Storage.Application.Folder folder, IReadOnlyCollection<string> ids, QueryCondition query, CancellationToken cancellationToken)
    {
        // The query decides what counts as stored; only ids missing from its result are
        // downloaded.
        var stored = folder.ItemRepositories.MailRepository.Find(query).Select(item => item.UniqueId.ToString()).ToHashSet();
        var missing = ids.Where(id => !stored.Contains(id)).ToList();
        if (missing.Count == 0)
            return;

        // The context is disposed when the method returns, after the download has finished.
        using var context = new MailItemSynchronizeContext(status, folder);
        await SearchAndDownloadNewItemsAsync(folder, synchronizationFlags, missing, context, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Downloads the messages with the given ids into the folder through the synchronize context and returns the
    /// items added, with the given synchronization flags.
    /// </summary>
    private async Task<List<MailItem>> SearchAndDownloadNewItemsAsync(Storage.Application.Folder folder, ulong synchronizationFlags, IReadOnlyCollection<string> ids, IItemSynchronizeContext<MailItem> synchronizeContext, CancellationToken cancellationToken)
    {
        var result = new List<MailItem>();
        if (ids.Count == 0)
            return result;

        // One batch request with a full-message request per id.
        var graphItems = (await RunAsBatch<Message>(ids.Select(CreateFullMessageRequest).ToList(), cancellationToken).ConfigureAwait(false)).ToList();
        DownloadRawMimeContentWhenNeeded(graphItems, cancellationToken);
        // Raises the estimate by the number of messages actually returned.
        synchronizeContext.ItemCountEstimate += graphItems.Count;
        // Nothing is treated as deleted. The result list is filled inside the conversion callback,
        // so it holds what the context hands to conversion.
        synchronizeContext.Synchronize(SynchronizationType.Incremental, graphItems, m => (UniqueId)m.Id, GetVersionId, null, m => false, messages =>
        {
            var converted = messages.SelectMany(m => ConvertFromGraphItem(folder, m)).ToList();
            foreach (var item in converted)
                item.DataObject.SynchronizationFlags |= synchronizationFlags;
            result.AddRange(converted);
            return converted;
        });
        return result;
    }

    /// <summary>Downloads the stored messages again and updates them in the folder; returns the items updated.</summary>
    private async Task<List<MailItem>> SearchAndUpdateExistingItemsAsync(Storage.Application.Folder folder, WorkerStatus status, IReadOnlyCollection<MailItem> existing, CancellationToken cancellationToken)
    {
        var result = new List<MailItem>();
        if (existing.Count == 0)
            return result;

        // Each stored item is fetched again by its server id, so read state and other fields come
        // from the server.
        var graphItems = (await RunAsBatch<Message>(existing.Select(i => CreateFullMessageRequest(i.DataObject.UniqueId.ToString()!)).ToList(), cancellationToken).ConfigureAwait(false)).ToList();
        DownloadRawMimeContentWhenNeeded(graphItems, cancellationToken);
        // A separate context is used and disposed here, unlike SearchAndDownloadNewItemsAsync,
        // which takes the caller's context.
        using var context = new MailItemSynchronizeContext(status, folder);
        context.Synchronize(SynchronizationType.Incremental, graphItems, m => (UniqueId)m.Id, GetVersionId, null, m => false, messages =>
        {
            var converted = messages.SelectMany(m => ConvertFromGraphItem(folder, m)).ToList();
            result.AddRange(converted);
            return converted;
        });
        return result;
    }
}
