/*
 * Base for synchronizers that mirror local items with Microsoft Graph items, with subclasses
 * supplying conversion, single-item requests, upload and delete. Downloads walk delta-query pages,
 * hand items to a caller-supplied callback in groups of up to 20, and store the current next or
 * delta link as the context's ContentVersionId. Single-item fetches go through Graph JSON
 * batching, which waits out throttling and retries, and turns missing items into "@removed"
 * placeholders. Uploads run one item at a time and write the server's id and version back before
 * committing. Repair deletes the local copies, downloads them again by id and runs them through a
 * Delta synchronize.
 */
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using Folder = RenriVel.Storage.Application.Folder;
using Microsoft.Graph.Models.ODataErrors;
using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Serialization;
using System.Buffers;
using System.Net;
using System.Net.Http.Json;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace RenriVel.Protocols.MSGraph;

/// <summary>
/// TGraphItem needs Entity and new() so that RunAsBatchCore can build a bare placeholder carrying
/// only an Id for items the server reports as not found.
/// </summary>
internal abstract class MSGraphItemSynchronizer<TItem, TStorageItem, TGraphItem> :
    ItemSynchronizer<TItem, TStorageItem>,
    IItemRepairSynchronizer
    where TItem : Item<TItem, TStorageItem>, IItemCreation<TItem, TStorageItem>, new()
    where TStorageItem : IRepositoryItemWithFolder, ICategorizableRepositoryItem
    where TGraphItem : Entity, new()
{
    protected abstract override void Delete(IItemDeleteContext<TItem> deleteContext, Folder folder, IEnumerable<TItem> items, CancellationToken cancellationToken);
    protected abstract IEnumerable<TItem> ConvertFromGraphItem(Folder folder, TGraphItem graphItem);
    protected abstract TGraphItem ConvertToGraphItem(TItem item);
    protected abstract Task<TGraphItem?> GetSingleItemAsync(Folder folder, string uniqueId, CancellationToken cancellationToken);
    protected abstract RequestInformation GetSingleItemRequest(Folder folder, string uniqueId);
    protected abstract Task<(TGraphItem UpdatedGraphItem, string[] AlternativeIds)> UploadItemAsync(Folder folder, TItem item, CancellationToken cancellationToken);

    protected virtual GraphServiceClient GraphServiceClient => MSGraphAccount.GraphServiceClient;
    protected virtual TextWriter? LoggingWriter => MSGraphAccount.LoggingWriter;
    protected Microsoft.Graph.Beta.Users.Item.UserItemRequestBuilder UserItemRequestBuilder => MSGraphAccount.UserItemRequestBuilder;

    /// <summary>
    /// Casts the base class's account field; the constructor only accepts an MSGraphAccount and
    /// passes it to the base.
    /// </summary>
    protected MSGraphAccount MSGraphAccount => (MSGraphAccount)account;

    protected MSGraphItemSynchronizer(MSGraphAccount account)
        : base(account)
    {
    }

    /// <summary>
    /// Sealed so that every request this synchronizer runs becomes a
    /// GenericMSGraphInterruptibleCommand bound to this account.
    /// </summary>
    protected sealed override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
    {
        return new GenericMSGraphInterruptibleCommand(MSGraphAccount, action, cancellationToken, errorFormat, errorParams);
    }

    /// <summary>
    /// IsFullSync is true only when no delta token was stored, meaning the request starts a fresh
    /// enumeration. The response itself may be null.
    /// </summary>
    protected async Task<(T? Response, bool IsFullSync)> GetDeltaResponseAsync<T>(RequestInformation request, string? deltaToken, ParsableFactory<T> factory, CancellationToken cancellationToken) where T : BaseDeltaFunctionResponse
    {
        return (await GraphServiceClient.RequestAdapter.SendAsync(request, factory, null, cancellationToken).ConfigureAwait(false), deltaToken is null);
    }

    /// <summary>
    /// The raw link is stored unchanged, so it must later parse through GetDeltaTokenInfo.
    /// </summary>
    protected void SaveDeltaQueryOption(IItemSynchronizeContext<TItem> synchronizeContext, string deltaUri)
    {
        synchronizeContext.ContentVersionId = deltaUri;
    }

    /// <summary>
    /// Splits a stored value of the form token#estimate#processed, using the last two '#' parts as
    /// numbers. Example: "A#B#120#40" gives token "A#B", estimate 120 and processed 40. "A#x" has
    /// fewer than three parts, so the whole string becomes the token with a null estimate and 0
    /// processed. A null, empty or non-string value gives a null token.
    /// </summary>
    protected static DeltaTokenInfo GetDeltaTokenInfo(object? contentVersionId)
    {
        if (contentVersionId is not string contentVersionIdString || contentVersionIdString.IsNullOrEmpty())
        {
            return new DeltaTokenInfo(null, null, 0);
        }

        var contentVersionIdParts = contentVersionIdString.Split('#');

        if (contentVersionIdParts.Length >= 3
            && int.TryParse(contentVersionIdParts[contentVersionIdParts.Length - 2], out var itemsCountEstimate)
            && int.TryParse(contentVersionIdParts[contentVersionIdParts.Length - 1], out var processedItems))
        {
            return new DeltaTokenInfo(
                string.Join("#", contentVersionIdParts, 0, contentVersionIdParts.Length - 2),
                itemsCountEstimate,
                processedItems);
        }

        return new DeltaTokenInfo(contentVersionIdString, null, 0);
    }

    /// <summary>
    /// The base stores only the link and ignores deltaTokenInfo and isSyncComplete; overrides
    /// receive both.
    /// </summary>
    protected virtual void SaveDeltaToken(IItemSynchronizeContext<TItem> synchronizeContext, string link, DeltaTokenInfo deltaTokenInfo, bool isSyncComplete)
    {
        SaveDeltaQueryOption(synchronizeContext, link);
    }

    /// <summary>
    /// Runs synchronously by blocking on the Graph calls. It follows next links until a delta link
    /// or a page with neither link appears, or until a null response comes back.
    /// </summary>
    protected void IterateDeltaPages<TDeltaResponse>(
        IItemSynchronizeContext<TItem> synchronizeContext,
        Folder folder,
        RequestInformation requestInfo,
        DeltaTokenInfo deltaTokenInfo,
        ParsableFactory<TDeltaResponse> parsableFactory,
        Func<TDeltaResponse, IEnumerable<TGraphItem>?> getItems,
        Action<IItemSynchronizeContext<TItem>, Folder, SynchronizationType, List<TGraphItem>, CancellationToken> synchronizeBatch,
        CancellationToken cancellationToken)
        where TDeltaResponse : BaseDeltaFunctionResponse
    {
        const int pageSize = 20;
        var synchronizationType = SynchronizationType.Full;
        var batch = new List<TGraphItem>(pageSize);

        // A null first response returns without touching the stored token.
        var (deltaResponse, isFullSync) = GetDeltaResponseAsync(requestInfo, deltaTokenInfo.DeltaToken, parsableFactory, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();

        if (deltaResponse is null)
        {
            return;
        }

        // When no token was stored, every batch is passed as Delta. When a token exists, only the
        // first batch is passed as Full, and each flush below switches to Delta.
        var reportProgress = !isFullSync;

        if (isFullSync)
        {
            synchronizationType = SynchronizationType.Delta;
        }

        do
        {
            // A page whose item collection is null is treated as empty.
            foreach (var graphItem in getItems(deltaResponse) ?? Array.Empty<TGraphItem>())
            {
                batch.Add(graphItem);

                // Items are flushed every 20. For example, a page of 45 items gives calls with 20,
                // 20 and then 5 at the check after the loop. The same list is cleared after each
                // call, so synchronizeBatch must not keep a reference to it.
                if (batch.Count >= pageSize)
                {
                    synchronizeBatch(synchronizeContext, folder, synchronizationType, batch, cancellationToken);
                    batch.Clear();
                    synchronizationType = SynchronizationType.Delta;
                }
            }

            if (batch.Count > 0)
            {
                synchronizeBatch(synchronizeContext, folder, synchronizationType, batch, cancellationToken);
                batch.Clear();
                synchronizationType = SynchronizationType.Delta;
            }

            // A delta link ends the enumeration. It is saved with isSyncComplete set to true,
            // after the context's Progress has been copied into the estimate when a token was
            // stored.
            if (!string.IsNullOrEmpty(deltaResponse.OdataDeltaLink))
            {
                if (reportProgress)
                {
                    deltaTokenInfo.ItemsCountEstimate = synchronizeContext.Progress;
                }

                SaveDeltaToken(synchronizeContext, deltaResponse.OdataDeltaLink, deltaTokenInfo, true);

                break;
            }

            // A page with neither link stops without saving anything new.
            if (string.IsNullOrEmpty(deltaResponse.OdataNextLink))
            {
                break;
            }

            // The next link is saved before that page is requested, so the stored value always
            // points at the first page not yet processed.
            SaveDeltaToken(synchronizeContext, deltaResponse.OdataNextLink, deltaTokenInfo, false);

            // The same RequestInformation is reused with its URL template replaced by the absolute
            // next link.
            requestInfo.UrlTemplate = deltaResponse.OdataNextLink;

            deltaResponse = GraphServiceClient.RequestAdapter.SendAsync(requestInfo, parsableFactory, null, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
        } while (deltaResponse is not null);
    }

    /// <summary>
    /// Parsed form of a stored ContentVersionId. Only ItemsCountEstimate can change after
    /// construction.
    /// </summary>
    protected sealed class DeltaTokenInfo
    {
        public DeltaTokenInfo(string? deltaToken, int? itemsCountEstimate, int processedItems)
        {
            DeltaToken = deltaToken;
            ItemsCountEstimate = itemsCountEstimate;
            ProcessedItems = processedItems;
        }

        public string? DeltaToken { get; }

        public int? ItemsCountEstimate { get; set; }

        public int ProcessedItems { get; }
    }

    /// <summary>
    /// The requests are copied to a list because positions in it serve as batch step ids and select
    /// the requests to retry.
    /// </summary>
    protected Task<IEnumerable<T>> RunAsBatch<T>(IEnumerable<RequestInformation> requests, CancellationToken cancellationToken)
        where T : Entity, new()
    {
        return RunAsBatchCore<T>(requests.ToList(), cancellationToken, 0);
    }

    private async Task<IEnumerable<T>> RunAsBatchCore<T>(List<RequestInformation> requestList, CancellationToken cancellationToken, int corruptionRetry)
        where T : Entity, new()
    {
        // An empty list gives an empty result, and so does a fifth consecutive OperationException,
        // which reaches this check with corruptionRetry at 5.
        if (requestList.Count == 0 || corruptionRetry >= 5)
        {
            return [];
        }

        // The collection splits the steps into batch requests of at most 20 each.
        var batchRequestContent = new BatchRequestContentCollection(GraphServiceClient, 20);

        var index = 0;

        foreach (var requestInfo in requestList)
        {
            var httpRequestMessage = await GraphServiceClient.RequestAdapter.ConvertToNativeRequestAsync<HttpRequestMessage>(requestInfo, default);

            // Step ids are the positions "0", "1" and so on, with no dependencies, so each
            // response maps back to requestList at the same position.
            var batchRequestStep = new BatchRequestStep(
                index.ToString(),
                httpRequestMessage,
                []);

            batchRequestContent.AddBatchRequestStep(batchRequestStep);
            index += 1;
        }

        try
        {
            var batchResponseContentCollection = await GraphServiceClient.Batch.PostAsync(batchRequestContent, cancellationToken).ConfigureAwait(false);

            var responsesStatusCodes = await batchResponseContentCollection.GetResponsesStatusCodesAsync().ConfigureAwait(false);

            var items = new List<T>();
            var throttledRequests = new List<RequestInformation>();
            var backoffSeconds = 0d;

            for (var position = 0; position < index; position++)
            {
                var responseId = position.ToString();

                responsesStatusCodes.TryGetValue(responseId, out var statusCode);

                // Throttled steps are collected for one retry round, which waits for the largest
                // Retry-After delta among them. For example, responses with 3 and 10 seconds lead
                // to a 10-second wait.
                if (statusCode == (HttpStatusCode)429)
                {
                    using var response = await batchResponseContentCollection.GetResponseByIdAsync(responseId).ConfigureAwait(false);
                    throttledRequests.Add(requestList[position]);

                    if (response.Headers.RetryAfter?.Delta is { } delta
                        && delta.TotalSeconds > backoffSeconds)
                    {
                        backoffSeconds = delta.TotalSeconds;
                    }

                    continue;
                }

                // Other client errors are logged with the item id and the Graph error code, then
                // dropped from the result.
                if (IsSkippableItemError(statusCode))
                {
                    using var response = await batchResponseContentCollection.GetResponseByIdAsync(responseId).ConfigureAwait(false);
                    var errorBody = response.Content is null
                        ? null
                        : await response.Content.ReadAsStringAsync(cancellationToken).ConfigureAwait(false);
                    LoggingWriter?.WriteLine($"MSGraph batch item skipped: id={GetItemId(requestList[position])}; status={(int)statusCode}; error={GetErrorCode(errorBody)}");

                    continue;
                }

                try
                {
                    var responseResult = await batchResponseContentCollection.GetResponseByIdAsync<T>(responseId).ConfigureAwait(false);

                    items.Add(responseResult);
                }
                catch (ServiceException ex) when (ex.ResponseStatusCode == 404)
                {
                    var requestInfo = requestList[position];
                    var uniqueId = GetItemId(requestInfo);

                    var item = new T
                    {
                        Id = uniqueId
                    };

                    item.AdditionalData["@removed"] = "true";

                    items.Add(item);
                }
            }

            if (throttledRequests.Count > 0)
            {
                // With no Retry-After header, the wait is 1 second.
                if (backoffSeconds <= 0)
                {
                    backoffSeconds = 1;
                }

                await Task.Delay(TimeSpan.FromSeconds(backoffSeconds), cancellationToken).ConfigureAwait(false);

                // The retry goes through RunAsBatch, so its corruption counter starts again at 0.
                // Throttled retries have no fixed upper count.
                var retriedItems = await RunAsBatch<T>(throttledRequests, cancellationToken).ConfigureAwait(false);

                items.AddRange(retriedItems);
            }

            return items;
        }
        catch (OperationException)
        {
            await Task.Delay(2000, cancellationToken).ConfigureAwait(false);

            return await RunAsBatchCore<T>(requestList, cancellationToken, corruptionRetry + 1);
        }
    }

    /// <summary>
    /// Treated as a change-key conflict when Graph reports "ErrorIrresolvableConflict" or the
    /// status is 412.
    /// </summary>
    protected static bool IsChangeKeyConflict(ODataError e)
        => e.Error?.Code == "ErrorIrresolvableConflict" || e.ResponseStatusCode == (int)HttpStatusCode.PreconditionFailed;

    /// <summary>
    /// Matches statuses from 400 to 499 except 401, 404 and 429, which are handled elsewhere. For
    /// example, 403 is skipped but 401 is not.
    /// </summary>
    private static bool IsSkippableItemError(HttpStatusCode statusCode)
        => statusCode is >= HttpStatusCode.BadRequest and < HttpStatusCode.InternalServerError
            and not (HttpStatusCode.Unauthorized or HttpStatusCode.NotFound or (HttpStatusCode)429);

    /// <summary>
    /// Returns error.code from a JSON body, or the whole body when that property is absent or the
    /// text is not JSON.
    /// </summary>
    private static string? GetErrorCode(string? errorBody)
    {
        if (string.IsNullOrEmpty(errorBody))
        {
            return null;
        }

        try
        {
            using var document = JsonDocument.Parse(errorBody);
            return document.RootElement.TryGetProperty("error", out var error) && error.TryGetProperty("code", out var code)
                ? code.GetString()
                : errorBody;
        }
        catch (JsonException)
        {
            return errorBody;
        }
    }

    /// <summary>
    /// Returns the value of the first of these path parameters present on the request, or null when
    /// none is present or the value is not a string.
    /// </summary>
    private string? GetItemId(RequestInformation request)
    {
        foreach (var name in new[] { "message%2Did", "event%2Did", "contact%2Did", "todoTask%2Did" })
        {
            if (request.PathParameters.TryGetValue(name, out var value))
            {
                return value as string;
            }
        }

        return null;
    }

    /// <summary>
    /// Blocks on the async upload, so the caller's thread waits for every item.
    /// </summary>
    protected sealed override void Upload(IItemUploadContext<TItem> uploadContext, Folder folder, IEnumerable<TItem> items, CancellationToken cancellationToken)
    {
        UploadAsync(uploadContext, folder, items, cancellationToken).ConfigureAwait(false).GetAwaiter().GetResult();
    }

    /// <summary>
    /// Items are uploaded one by one. If one fails, the items before it stay committed and the rest
    /// are not sent.
    /// </summary>
    private async Task UploadAsync(IItemUploadContext<TItem> uploadContext, Folder folder, IEnumerable<TItem> items, CancellationToken cancellationToken)
    {
        foreach (var item in items)
        {
            var (updatedGraphItem, alternativeMessageIds) = await UploadItemAsync(folder, item, cancellationToken).ConfigureAwait(false);

            // Runs against the server's returned item before the local item receives its new id
            // and version.
            await UploadAdditionalDataAsync(updatedGraphItem, item, cancellationToken).ConfigureAwait(false);

            // The item takes the server's id and version, the upload context records them, then
            // AfterUploadCommittedAsync runs.
            ((ISynchronizableRepositoryItem)item.DataObject).UniqueId = new(updatedGraphItem.Id);
            ((ISynchronizableRepositoryItem)item.DataObject).VersionId = GetVersionId(updatedGraphItem);
            uploadContext.Commit(item);
            await AfterUploadCommittedAsync(folder, item, updatedGraphItem, cancellationToken).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// Hook that runs after each item upload; it does nothing by default.
    /// </summary>
    protected virtual Task UploadAdditionalDataAsync(TGraphItem updatedGraphItem, TItem item, CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Hook that runs once the item is committed with its server id; it does nothing by default.
    /// </summary>
    protected virtual Task AfterUploadCommittedAsync(Folder folder, TItem item, TGraphItem updatedGraphItem, CancellationToken cancellationToken)
    {
        return Task.CompletedTask;
    }

    protected virtual Task PrepareDownloadedItemsAsync(Folder folder, IReadOnlyCollection<TGraphItem> graphItems, CancellationToken cancellationToken)
        => Task.CompletedTask;

    protected virtual bool IsRemoved(Folder folder, TGraphItem graphItem)
    {
        return graphItem.AdditionalData?.ContainsKey("@removed") ?? false;
    }

    /// <summary>
    /// The default version is the Graph item's ETag.
    /// </summary>
    protected virtual VersionId GetVersionId(TGraphItem graphItem) => (VersionId)FromMSGraphCommonConversion.GetETag(graphItem);

    public virtual bool SupportsRepair => true;

    /// <summary>
    /// Returns null when repair is unsupported or the account is offline, and 0 when no item of
    /// this synchronizer's type was given. Otherwise it returns the number of items that came back present, added up
    /// across all folders.
    /// </summary>
    public async Task<int?> RepairItemsAsync(IEnumerable<object> items)
    {
        if (!SupportsRepair || !account.IsOnline)
        {
            return null;
        }

        // Objects that are not TItem are ignored.
        var toDownload = items.OfType<TItem>().ToList();

        if (toDownload.Count == 0)
        {
            return 0;
        }

        var totalCount = 0;

        foreach (var folderGroup in toDownload.GroupBy(x => x.Folder))
        {
            var folder = folderGroup.Key;

            // Folders without a server id are skipped, and their items are neither removed nor
            // counted.
            if (folder.dataObject.UniqueId is null)
            {
                continue;
            }

            var folderItems = folderGroup.ToList();
            // Each item must already have a UniqueId; the null-forgiving access throws if one is
            // missing.
            var uniqueIds = folderItems.Select(x => ((ISynchronizableRepositoryItem)x.DataObject).UniqueId!.StringValue).ToList();

            // Local copies are removed before the download is queued, so ids that come back
            // removed or skipped stay absent locally.
            RemoveRepairedItems(folder, folderItems);

            // Runs as a normal-priority command without cancellation, using the search error
            // message on failure. Each folder's present-item count adds to the total.
            var count = await RunRequest<int>((status, cancellationToken) => DownloadRepairedItemsAsync(status, folder, uniqueIds, cancellationToken), CancellationToken.None, OperationPriority.Normal, Protocols.Resources.Protocols.Common.SearchError).ConfigureAwait(false);
            totalCount += count;
        }

        return totalCount;
    }

    /// <summary>
    /// Overridable so that subclasses can change how the local copies are dropped before download.
    /// </summary>
    protected virtual void RemoveRepairedItems(Folder folder, IReadOnlyCollection<TItem> items)
    {
        Repository.Remove(this, items.Select(item => item.DataObject));
    }

    /// <summary>
    /// Fetches every id in one batched run and synchronizes the results as a Delta pass. Example:
    /// for five ids where one returns 404 and one returns 403, four items come back, including one
    /// placeholder, and the result is 3.
    /// </summary>
    private async Task<int> DownloadRepairedItemsAsync(WorkerStatus status, Folder folder, IReadOnlyCollection<string> uniqueIds, CancellationToken cancellationToken)
    {
        var requests = uniqueIds.Select(uniqueId => GetSingleItemRequest(folder, uniqueId)).ToList();

        var downloadedItems = await RunAsBatch<TGraphItem>(requests, cancellationToken).ConfigureAwait(false);

        var downloadedItemList = downloadedItems.ToList();

        await PrepareDownloadedItemsAsync(folder, downloadedItemList, cancellationToken).ConfigureAwait(false);

        // The context is disposed when the method returns.
        using var synchronizeContext = CreateSynchronizeContext(status, folder, cancellationToken);

        synchronizeContext.Synchronize(
            SynchronizationType.Delta,
            downloadedItemList,
            graphItem => (UniqueId)graphItem.Id,
            GetVersionId,
            null,
            graphItem => IsRemoved(folder, graphItem),
            graphItems => graphItems.SelectMany(graphItem => ConvertFromGraphItem(folder, graphItem)),
            null);

        return downloadedItemList.Count(graphItem => !IsRemoved(folder, graphItem));
    }

    private ItemSynchronizeContext<TItem, TStorageItem> CreateSynchronizeContext(WorkerStatus status, Folder folder, CancellationToken cancellationToken)
    {
        // A subclass-provided context takes precedence. Otherwise the event, task and mail item
        // types get their own contexts, cast through object because the generic types match only
        // at run time.
        if (GetCustomSynchronizeContext(status, folder) is { } customSynchronizeContext)
        {
            return customSynchronizeContext;
        }

        if (typeof(TItem) == typeof(Storage.Application.Event.EventItem))
        {
            return (ItemSynchronizeContext<TItem, TStorageItem>)(object)new ScheduleItemSynchronizeContext<Storage.Application.Event.EventItem>(status, folder);
        }

        if (typeof(TItem) == typeof(Storage.Application.Task.TaskItem))
        {
            return (ItemSynchronizeContext<TItem, TStorageItem>)(object)new ScheduleItemSynchronizeContext<Storage.Application.Task.TaskItem>(status, folder);
        }

        if (typeof(TItem) == typeof(Storage.Application.Mail.MailItem))
        {
            return (ItemSynchronizeContext<TItem, TStorageItem>)(object)new MailItemSynchronizeContext(status, folder, cancellationToken);
        }

        return new ItemSynchronizeContext<TItem, TStorageItem>(status, folder);
    }
}
