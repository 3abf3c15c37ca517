/*
 * Runs online searches for the Graph-backed mail synchronizer and ties the hits back to local
 * storage. One path searches the only configured folder, pages through every hit, groups hits by
 * their Graph folder, synchronizes each group locally and returns one id query per folder. Another
 * path walks each folder that has an online id and spends a shared result limit across them,
 * fetching full messages in a batch and converting them to mail items. A third splits given unique
 * ids into ones already stored and ones not yet stored, downloads the new ones and refreshes the
 * stored ones, all under the account's first folder.
 */
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using Microsoft.Graph;
using Microsoft.Graph.Models;
using Message = Microsoft.Graph.Models.Message;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.MSGraph
{
    internal partial class MSGraphMailItemSynchronizer
        : MSGraphItemSynchronizer<RenriVel.Storage.Application.Mail.MailItem, RenriVel.Storage.Mail.Data.IMailRepositoryItem, Microsoft.Graph.Models.Message>,
        RenriVel.Storage.Synchronization.IMailItemSynchronizer,
        RenriVel.Storage.Synchronization.IItemSynchronizer<RenriVel.Storage.Mail.Data.IMailRepositoryItem>,
        RenriVel.Storage.Synchronization.ISyncPriorityItemSynchronizer,
        RenriVel.Storage.Synchronization.IMailSearchSynchronizer,
        RenriVel.Storage.Synchronization.IOnlineSearchSynchronizer<RenriVel.Storage.Application.Mail.MailItem>
    {
        /// <summary>
        /// Enumerable.Single throws when the synchronizer holds no folder or more than one, so this
        /// search only runs for a single-folder synchronizer.
        /// </summary>
        public async Task<IReadOnlyList<QueryCondition>> SearchMeilisearchItemsOnlineAsync(
            WorkerStatus ws,
            string searchQuery,
            int limit,
            CancellationToken ct)
        {
            // Keep consistency: only support if exactly 1 folder
            var folder = Enumerable.Single(this.folders);

            // Full body search (scoped to the folder)
            var page = await this.UserItemRequestBuilder
                .MailFolders[folder.dataObject.UniqueId.ToString()]
                .Messages
                .GetAsync(rc =>
                {
                    // Ask for only what we need (makes response lighter + faster)
                    rc.QueryParameters.Select = new[] { "id", "parentFolderId" };

                    // Full-text search, quoted and escaped
                    rc.QueryParameters.Search = $"\"{searchQuery.Replace("\\", "\\\\").Replace("\"", "\\\"")}\"";

                    // Top only sets the page size; the page iterator below keeps following further
                    // pages, so the collected hits are not capped at limit. The search text is
                    // quoted with backslashes and quotes escaped, so a"b is sent as "a\"b".
                    rc.QueryParameters.Top = limit;
                }, ct);

            // A null first page means nothing to iterate, so an empty list is returned.
            if (page == null)
            {
                return Array.Empty<QueryCondition>();
            }

            // Collect all search hits over pages
            var foundMessages = new List<Message>();
            var pageIterator = PageIterator<Message, MessageCollectionResponse>
                .CreatePageIterator(this.GraphServiceClient, page, m =>
                {
                    foundMessages.Add(m);
                    // Returning true tells the iterator to keep going, so every hit on every page
                    // is collected.
                    return true;
                });

            await pageIterator.IterateAsync(ct);

            // Group by Graph folder id (ParentFolderId is the opaque Graph folder id)
            var result = new List<FolderIdAndUniqueIdQuery>(Math.Min(1024, limit));

            // Hits are grouped by ParentFolderId, so each group yields one query against one local
            // folder.
            foreach (var grp in foundMessages.GroupBy(i => i.ParentFolderId))
            {
                // Map Graph folder id -> your internal Folder (UID/Oid)
                var storageFolder = this.MSGraphAccount.FolderCache
                                    .GetFolderByUniqueId(grp.Key!);
                // Hits whose Graph folder is not in the folder cache are dropped from the result.
                if (storageFolder == null)
                    continue;

                var ids = grp.Select(i => i.Id!).ToList();

                // Make sure these messages are synchronized into the local repo
                var query = new RenriVel.Storage.Mail.Query.FolderIdAndUniqueIdQuery(storageFolder.Oid, ids);
                // Synchronization is awaited before the query is added, so the returned query can
                // be run against the local repository.
                await this.EnsureItemsSynchronizedAsync(ws, storageFolder, ids, query, ct)
                    .ConfigureAwait(false);

                result.Add(query);
            }

            return result;
        }

        public async Task<IReadOnlyList<MailItem>> SearchOnlineAsync(
            WorkerStatus ws, string searchQuery, int limit, CancellationToken ct)
        {
            // Initial capacity is capped at 1024, so a very large limit does not preallocate a
            // huge list.
            var result = new List<MailItem>(Math.Min(1024, limit));

            foreach (var folder in this.folders)
            {
                // Stops visiting folders once the shared limit is used up.
                if (result.Count >= limit)
                    break;

                // skip folders that have no online counterpart
                if (folder.dataObject.UniqueId == null)
                    continue;

                // With limit 50 and 30 items already found, this folder may add at most 20.
                var remaining = limit - result.Count;

                var foundMessages = await this.SearchMessagesAsync(folder, searchQuery, remaining, ct).ConfigureAwait(false);
                if (foundMessages.Count == 0)
                    continue;

                // Messages without an id are skipped; the rest become full-message requests sent
                // together in one batch.
                var requestInformationList = foundMessages.Where(m => m.Id != null).Select(m => CreateFullMessageRequest(m.Id)).ToList();

                var graphItemList = await RunAsBatch<Message>(requestInformationList, ct).ConfigureAwait(false);

                DownloadRawMimeContentWhenNeeded(graphItemList, ct);

                // One Graph message can convert into several mail items, so Take(remaining)
                // enforces the limit after conversion.
                result.AddRange(
                    graphItemList
                    .SelectMany(
                    m => ConvertFromGraphItem(folder, m)
                    ).Take(remaining));
            }

            return result;
        }

        public async Task<IReadOnlyCollection<MailItem>> SearchAndDownloadNewAndUpdatedItemsAsync(WorkerStatus status, IReadOnlyCollection<string> uniqueIds, CancellationToken cancellationToken)
        {
            // An empty id set returns early, before any repository lookup or download context is
            // created.
            if (uniqueIds.Count == 0)
            {
                return Array.Empty<MailItem>();
            }

            var existingMails = new UniqueIdQuery<string>(uniqueIds);
            var list = this.MSGraphAccount.ItemRepositories.MailRepository.Find(existingMails).ToList();
            var existingIds = list.Select(item => item.UniqueId.ToString()).ToHashSet();
            var existing = list.Select(item => new MailItem(FirstFolderInAccount, item)).ToList();
            // Ids are compared as strings, so an id counts as new only if its exact string form is
            // missing from the stored items.
            var newIds = uniqueIds.Where(id => !existingIds.Contains(id)).ToList();
            using var context = new MailItemSynchronizeContext(status, FirstFolderInAccount);
            var downloaded = await this.SearchAndDownloadNewItemsAsync(FirstFolderInAccount, synchronizationFlags, newIds, context, cancellationToken).ConfigureAwait(false);
            var updated = await this.SearchAndUpdateExistingItemsAsync(FirstFolderInAccount, status, existing, cancellationToken).ConfigureAwait(false);
            // New downloads come first in the returned list, followed by the refreshed existing
            // items.
            downloaded.AddRange(updated);
            return downloaded;
        }
    }
}
