/*
 * Runs a server-side mail search for the synchronizer's query and turns the hits into query
 * conditions for stored messages. If the server supports multi-search, one connection runs a
 * single command over the chosen folders. Otherwise each folder gets its own connection and a UID
 * search. For each folder, FolderResult splits the returned UIDs into messages already stored,
 * which FolderItemResult adds to the shared result list, and unstored ones, which are queued on
 * the folder for its next synchronization. Every folder draws on one shared result limit.
 */
using RenriVel.Attachments;
using RenriVel.Authentication;
using RenriVel.Commands;
using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;
using RenriVel.Utils;
using RenriVel.Utils.Text;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Imap;

internal partial class ImapMailSynchronizer : ItemSynchronizer<MailItem, IMailRepositoryItem>, IMailItemSynchronizer, ISyncPriorityItemSynchronizer, IMailSearchSynchronizer, IOnlineSearchSynchronizer<MailItem>, IItemRepairSynchronizer
{
    /// <summary>
    /// Returns the conditions collected in the result field, or null if the multi-search response
    /// fails or no physical Gmail folders are found. It reads and writes the fields folders, limit,
    /// result and foldersToSynchronize, so a second search on the same instance overwrites the
    /// first.
    /// </summary>
    async Task<IReadOnlyList<QueryCondition>?> SearchForIdsAsync(CancellationToken ct)
    {
        ct.ThrowIfCancellationRequested();

        try
        {
            if (loggingEnabled)
                TraceLog("SERVER SEARCH START", null, "SearchForIdsAsync");

            // The limit is lowered as hits are taken, so its starting value is kept for the
            // limit-reached log message. The flag is reset so that message appears once per
            // search.
            originalLimit = this.limit;
            limitReachedReported = false;
            result = null;

            ImapCapabilities capability = ImapCapabilities.MultiSearch;

            // With multi-search, the server is asked once for every folder, over one connection.
            if (ImapAccount.cachedCapabilities.HasCapability(ref capability))
            {
                // With no folders chosen, the search covers the account folder. That one-item list
                // is built once and cached.
                if (folders == null)
                    folders = onlyAccountFolderList ??= [ImapAccount.AccountFolder];

                ImapAccount account = ImapAccount;

                ConnectionContext? connectionContext = await ConnectionContext.CreateContextAsync(account).WaitAsync(ct).ConfigureAwait(false);

                BasicResponse response;
                IReadOnlyDictionary<string, SequenceSet?>? uids;

                try
                {
                    if (folders.Contains(ImapAccount.AccountFolder))
                    {
                        if (ImapAccount.BindingAccount is not global::RenriVel.Protocols.Imap.ImapAccount)
                        {
                            // In dedicated account, the user probably doesn't see non-physical folders, so we search everything
                            if (loggingEnabled)
                                TraceLog($"Searching for {this.searchQuery} in all folders...", null, "SearchForIdsAsync");

                            (response, uids) = await connectionContext.RunMultiSearchCommandAsync(this.searchQuery, this.limit).WaitAsync(ct).ConfigureAwait(false);
                        }
                        else
                        {
                            // The account is bound to an ImapAccount here, so the search is
                            // limited to the subtree under its account folder.
                            if (loggingEnabled)
                                TraceLog($"Searching for {this.searchQuery} in subfolders of: {ImapAccount.AccountFolder.ToLogString()}...", null, "SearchForIdsAsync");

                            (response, uids) = await connectionContext.RunMultiSearchCommandAsync(account.AccountFolder, true, this.searchQuery, this.limit).WaitAsync(ct).ConfigureAwait(false);
                        }
                    }
                    else if (folders.Count > 1)
                    {
                        // The first folder is tried as a common parent of the rest.
                        Folder parent = folders[0];

                        int j = 0;
                        // The subtree search is used only when TryIsPrefixOfAll succeeds and
                        // leaves j at the last index. Otherwise every folder is named explicitly.
                        if (TryIsPrefixOfAll(parent, folders, ref j) && j == folders.Count - 1)
                        {
                            if (loggingEnabled)
                                TraceLog($"Searching for {this.searchQuery} in: {parent.ToLogString()} and all of it's subfolders...", null, "SearchForIdsAsync");

                            (response, uids) = await connectionContext.RunMultiSearchCommandAsync(parent, true, this.searchQuery, this.limit).WaitAsync(ct).ConfigureAwait(false);
                        }
                        else
                        {
                            if (loggingEnabled)
                                TraceLog($"Searching for {this.searchQuery} in: {string.Join(", ", folders.Select(f => f.ToLogString()))}...", null, "SearchForIdsAsync");

                            (response, uids) = await connectionContext.RunMultiSearchCommandAsync((IEnumerable<Folder>)folders, this.searchQuery, this.limit).WaitAsync(ct).ConfigureAwait(false);
                        }
                    }
                    else
                    {
                        // Count is 0 or 1 here. FirstOrDefault keeps the log line working on an
                        // empty list.
                        if (loggingEnabled)
                            TraceLog($"Searching for {this.searchQuery} only in: {folders.FirstOrDefault()?.ToLogString()}...", null, "SearchForIdsAsync");

                        (response, uids) = await connectionContext.RunMultiSearchCommandAsync((IEnumerable<Folder>)folders, this.searchQuery, this.limit).WaitAsync(ct).ConfigureAwait(false);
                    }

                    // A failed response returns null, not an empty list. The connection is still
                    // disposed in the finally block.
                    if (!response)
                    {
                        if (loggingEnabled)
                            TraceLog("Search failed", null, "SearchForIdsAsync");

                        return null;
                    }

                    // Preallocation is capped: a limit of 50 reserves 50 slots, and a limit of
                    // 5000 reserves 1024.
                    result = new(Math.Min(1024, this.limit));
                    foldersToSynchronize = new(uids.Count);

                    // Response keys are resolved to account folders. Unknown folders and empty UID
                    // sets are dropped. Ordering by priority lets earlier folders use up the limit
                    // first.
                    foreach ((Folder? folder, SequenceSet folderUids)
                        in uids
                            .Select(kp => (ImapAccount.GetFolder(kp.Key), kp.Value!))
                            .Where(t => t.Item1 != null && !t.Item2.IsEmpty)
                            .OrderBy(t => GetFolderPriority(t.Item1!)))
                    {
                        // The limit is passed by reference, so each folder reduces what later
                        // folders can add.
                        FolderResult(folder!, folderUids, ImapAccount.GetFolderInfo(folder!), ref this.limit);
                    }

                    if (loggingEnabled)
                        TraceLog($"Search returned {result.Count} results", null, "SearchForIdsAsync");

                    return result;
                }
                finally
                {
                    if (connectionContext != null)
                        await connectionContext.DisposeAsync().ConfigureAwait(false);
                }
            }

            // Fallback without multi-search: an account-wide search is replaced by the Archive,
            // Sent and Trash special folders, where each exists.
            if (folders == null || folders.Contains(ImapAccount.AccountFolder))
            {
                #region Gmail optimization

                // The special-folder list is built on the first fallback search and reused
                // afterwards. Missing special folders are left out.
                if (onlyGmailFoldersList == null)
                {
                    onlyGmailFoldersList = [];

                    Folder? folder = ImapAccount.GetSpecialFolder(SpecialFolderType.Archive, false);
                    if (folder != null)
                        onlyGmailFoldersList.Add(folder);

                    folder = ImapAccount.GetSpecialFolder(SpecialFolderType.Sent, false);
                    if (folder != null)
                        onlyGmailFoldersList.Add(folder);

                    folder = ImapAccount.GetSpecialFolder(SpecialFolderType.Trash, false);
                    if (folder != null)
                        onlyGmailFoldersList.Add(folder);
                }

                // With none of the three special folders present there is nothing to search, so
                // the result is null.
                if (onlyGmailFoldersList.Count == 0)
                {
                    if (loggingEnabled)
                        TraceLog("WARNING: No physical Gmail folders found", null, "SearchForIdsAsync");

                    return null;
                }

                folders = onlyGmailFoldersList;

                #endregion
            }

            // The initial capacity of 3 matches the special-folder case. The list grows if more
            // folders are queued.
            result = new(Math.Min(1024, this.limit));
            foldersToSynchronize = new(3);

            foreach (Folder folder in folders.OrderBy(f => GetFolderPriority(f)))
            {
                // Non-physical folders are skipped with a warning and add nothing.
                if (!folder.IsPhysical)
                {
                    if (loggingEnabled)
                        TraceLog("WARNING: " + folder.ToLogString() + " is not physical", null, "SearchForIdsAsync");

                    continue;
                }
                
                if (loggingEnabled)
                    TraceLog($"Searching for {this.searchQuery} in: {folder.SpecialType.ToString()}...", null, "SearchForIdsAsync");

                // Each folder opens its own connection context, which is disposed before the next
                // folder is searched.
                ConnectionContext? connectionContext = await ConnectionContext.CreateContextAsync(ImapAccount, folder, false).WaitAsync(ct).ConfigureAwait(false);

                try
                {
                    BasicResponse response;
                    SequenceSet? uids;

                    (response, uids) = await connectionContext.RunUidSearchCommandAsync(this.searchQuery).WaitAsync(ct).ConfigureAwait(false);

                    // Only the UID set decides whether the folder contributes; a null or empty set
                    // adds nothing.
                    if (uids != null && !uids.IsEmpty)
                        FolderResult(folder, uids, connectionContext.FolderInfo, ref this.limit);
                }
                finally
                {
                    if (connectionContext != null)
                        await connectionContext.DisposeAsync().ConfigureAwait(false);
                }
            }

            if (loggingEnabled)
                TraceLog($"Search returned {result.Count} results", null, "SearchForIdsAsync");

            return result;
        }
        finally
        {
            // The end marker is logged on every exit, including null returns and exceptions.
            if (loggingEnabled)
                TraceLog("SERVER SEARCH END", null, "SearchForIdsAsync");
        }
    }

    /// <summary>
    /// The uids set is changed in place. For example, the server returns {10,11,12} and 10 and 12
    /// are stored locally. The two stored oids go to the result, and {11} is saved as the folder's
    /// ServerSearchMessages.
    /// </summary>
    void FolderResult(Folder folder, SequenceSet uids, FolderInfo folderInfo, ref int limit)
    {
        // Capacity is capped at 1024 even for large UID sets.
        List<ulong> existingOids = new((int)Math.Min(1024u, uids.Count));

        // The local search covers only the stored messages of the folder with the server's UIDs.
        folder.ItemRepositories.MailRepository.IterateOids(key =>
        {
            // The first sort key holds the UID. Each local match is
            // removed from uids, so only unsynchronised UIDs are left afterwards.
            uint uid = Convert.ToUInt32(key.Keys[0], CultureInfo.InvariantCulture);
            uids.Remove(uid);
            existingOids.Add(key.Oid);
        },
        new FolderIdAndUniqueIdQuery(folder.dataObject.Oid, uids.Select(x => (ulong)x).ToList()),
        new SortField("uniqueId", SortField.SortOrder.Ascending));

        // Skipped when nothing is stored locally, so no empty oid query is added.
        if (existingOids.Count > 0)
        {
            FolderItemResult(folder, folderInfo, existingOids, ref this.limit);
        }

        // Unsynchronised UIDs are queued only while some limit remains. Once the limit is used up,
        // they are not recorded on the folder.
        if (uids.Count > 0 && this.limit > 0)
        {
            // The UIDs left are downloaded by the folder's next synchronization.
            folderInfo.SynchronizationProperties.ServerSearchMessages = uids;
            // The list is created here if the field is still unset.
            if (foldersToSynchronize != null)
                foldersToSynchronize.Add(folder);
            else
                foldersToSynchronize = [ folder ];
        }
    }

    /// <summary>
    /// Adds the stored hits of the folder to the result as one oid query, taking no more than the
    /// limit left, which it lowers by the hits taken; reaching the limit is logged once.
    /// </summary>
    void FolderItemResult(Folder folder, FolderInfo folderInfo, List<ulong> existingOids, ref int limit)
    {
        // Oids come in ascending UID order, so the lowest UIDs are kept. With limit 3 and 5 oids,
        // the first 3 are taken and the limit becomes 0. A limit of 0 or below takes none.
        var taken = existingOids.Count > limit ? existingOids.GetRange(0, Math.Max(0, limit)) : existingOids;
        if (taken.Count > 0)
            result!.Add(new MailOidQuery(taken));
        // Only the hits actually taken are subtracted, so with limit 0 and 4 oids the limit stays
        // 0.
        limit -= taken.Count;

        // The flag is reset at the start of each search, so this line is logged at most once per
        // search, naming the first folder that reached the limit.
        if (limit <= 0 && !limitReachedReported)
        {
            limitReachedReported = true;
            if (loggingEnabled)
                TraceLog($"Search results limit reached ({originalLimit})", $"folder: {folder.ToLogString()}", "SearchForIdsAsync");
        }
    }
}
