/*
 * Presents a changing set of folders, saved-search folders among them, as one source of merged,
 * sorted item views. Source folders are the keys of cache. For each account, an AggregatedFolder
 * folds that account's offline folders into one synthetic folder whose restriction ORs their
 * queries, or merges them into a single folder-id query, while online-only folders stay separate.
 * Each Create*View call first rebuilds relative-time searches, then asks every folder in FolderSet
 * for its own view and merges those views with a comparer on SortKey. Changes to the folder set or
 * to Query bump versionId and raise ViewVersionIdChanged, and a live-view count keeps physical
 * source folders activated while views are open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Schedule.Recurrence;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Filter;
using RenriVel.Storage.Application.IndexedAttachment;
using RenriVel.Storage.Mail.Query;

namespace RenriVel.Storage.Application
{
    /// <summary>
    /// Changes to cache, cache2, relativeQueryFolders and liveViewsCounter are all made while
    /// holding the lock on cache. Events are raised after that lock is released, except in the
    /// Query setter.
    /// </summary>
    public class AggregatedViewProvider : IViewProvider, IFilterableViewProvider, IViewProviderWithAccounts
    {
        /// <summary>
        /// Per-account bucket. Offline folders are combined into one restricted synthetic folder,
        /// and online-only folders are kept as separate entries so that each produces its own view.
        /// </summary>
        private class AggregatedFolder
        {
            /// <summary>
            /// Synthetic folder accepting every item type; its restriction query is rebuilt
            /// whenever the offline folder list changes.
            /// </summary>
            private readonly Folder aggregatedFolder;
            /// <summary>
            /// Offline (not OnlineOnly) filtered folders whose queries are ORed into
            /// aggregatedFolder.
            /// </summary>
            private readonly List<Folder> folders;
            /// <summary>
            /// OnlineOnly folders, yielded individually by the Folder property instead of being
            /// merged into the restriction.
            /// </summary>
            private readonly List<Folder> onlineFolders = new List<Folder>();
            
            public AggregatedFolder(IAccountWithFolder account)
            {
                aggregatedFolder = new Folder(account, FolderType.Mail | FolderType.Contact | FolderType.Event | FolderType.Task | FolderType.Note | FolderType.IndexedAttachment | FolderType.Chat, "");
                folders = new List<Folder>();
            }

            public void Add(Folder folder)
            {
                // Online-only folders are not part of the combined restriction query.
                if (folder.Flags.HasFlag(FolderFlags.OnlineOnly))
                {
                    onlineFolders.Add(folder);
                    // aggregatedFolder is always yielded by the Folder property. While only
                    // online-only folders exist, it gets a NOT TRUE restriction, which matches
                    // nothing, so it adds no items of its own.
                    if (folders.Count == 0)
                        aggregatedFolder.ChangeRestrictionQuery(new QueryDefinition(new NotQuery(new TrueQuery())));
                }
                else
                {
                    folders.Add(folder);
                    // Any offline addition replaces the match-nothing restriction set above with a
                    // query built from all offline folders.
                    BuildAggregatedFolder();
                }
            }

            /// <summary>
            /// Returns true once both lists are empty, which tells the caller to drop this account
            /// from cache2. A folder that is in neither list is ignored.
            /// </summary>
            public bool Remove(Folder folder)
            {
                if (folders.Remove(folder))
                    BuildAggregatedFolder();
                onlineFolders.Remove(folder);
                return folders.Count + onlineFolders.Count == 0;
            }

            /// <summary>
            /// Recomputes aggregatedFolder's restriction from the current offline folders.
            /// </summary>
            private void BuildAggregatedFolder()
            {
                // One folder without a query clears the restriction entirely instead of taking
                // part in the OR.
                if (folders.Any(f => f.Query == null))
                {
                    aggregatedFolder.ChangeRestrictionQuery(null);
                    return;
                }

                // Null conditions are dropped, so a folder whose query has no condition does not
                // add a term to the OR.
                QueryCondition[] queries = folders.Select(f => f.Query.Condition).Where(c => c != null).Cast<QueryCondition>().ToArray();
                // Prefers one merged FolderIdQuery AND common-residual condition, and falls back
                // to ORing every condition when the queries cannot be merged.
                aggregatedFolder.ChangeRestrictionQuery(new QueryDefinition(TryConsolidateFolderQueries(queries) ?? BooleanQuery.MatchAny(queries)));
            }

            /// <summary>
            /// Attempts to merge queries that all share a FolderIdQuery match-all wrapper into a single combined
            /// query with union FolderIds. Returns null when the queries can't be safely consolidated.
            /// </summary>
            private static QueryCondition? TryConsolidateFolderQueries(QueryCondition[] queries)
            {
                // Zero or one query gives nothing to merge, so the caller uses MatchAny on the
                // array as it is.
                if (queries.Length <= 1)
                    return null;

                List<ulong>? combinedFolderIds = null;
                List<QueryCondition>? commonResidual = null;

                foreach (QueryCondition query in queries)
                {
                    // One query without a leading folder-id filter makes the whole set
                    // unmergeable.
                    if (!TryExtractFolderIdAndResidual(query, out IReadOnlyCollection<ulong> folderIds, out List<QueryCondition> residual))
                        return null;

                    if (commonResidual == null)
                    {
                        commonResidual = residual;
                        combinedFolderIds = new List<ulong>(folderIds);
                    }
                    else
                    {
                        // Residuals must match in count and order, position by position via
                        // Equals. The same conditions in a different order do not merge.
                        if (residual.Count != commonResidual.Count)
                            return null;
                        for (int i = 0; i < residual.Count; i++)
                        {
                            if (!residual[i].Equals(commonResidual[i]))
                                return null;
                        }
                        // Ids are appended without removing duplicates. Example:
                        // MatchAll(FolderId[1], NotDeleted, Q) and MatchAll(FolderId[5,6],
                        // NotDeleted, Q) give ids [1,5,6] and residual [NotDeleted, Q].
                        combinedFolderIds!.AddRange(folderIds);
                    }
                }

                // Only reached with queries.Length >= 2, so both are set. The check guards the
                // nullable flow.
                if (combinedFolderIds == null || commonResidual == null)
                    return null;

                // The result is MatchAll(FolderId(all ids), residual...), the same shape
                // AddSearchFolder builds for grouped physical folders.
                QueryCondition[] newConditions = new QueryCondition[commonResidual.Count + 1];
                newConditions[0] = new FolderIdQuery(combinedFolderIds.ToArray());
                for (int i = 0; i < commonResidual.Count; i++)
                    newConditions[i + 1] = commonResidual[i];
                return BooleanQuery.MatchAll(newConditions);
            }

            /// <summary>
            /// Splits a query into its folder ids and its other AND terms. It succeeds for a bare
            /// FolderIdQuery (empty residual) or for a match-all BooleanQuery that contains a
            /// FolderIdQuery.
            /// </summary>
            private static bool TryExtractFolderIdAndResidual(QueryCondition query, out IReadOnlyCollection<ulong> folderIds, out List<QueryCondition> residual)
            {
                folderIds = Array.Empty<ulong>();
                residual = new List<QueryCondition>();

                if (query is BooleanQuery booleanQuery && booleanQuery.IsMatchAll)
                {
                    FolderIdQuery? fiq = null;
                    residual = new List<QueryCondition>(booleanQuery.Conditions.Count - 1);
                    foreach (QueryCondition condition in booleanQuery.Conditions)
                    {
                        // Only the first FolderIdQuery is extracted. Any later ones stay in the
                        // residual and must then match exactly across queries.
                        if (condition is FolderIdQuery nested && fiq == null)
                            fiq = nested;
                        else
                            residual.Add(condition);
                    }
                    // A match-all with no FolderIdQuery falls through to return false.
                    if (fiq != null)
                    {
                        folderIds = fiq.Values;
                        return true;
                    }
                }
                else if (query is FolderIdQuery folderIdQuery)
                {
                    folderIds = folderIdQuery.Values;
                    residual = new List<QueryCondition>();
                    return true;
                }

                return false;
            }

            /// <summary>
            /// Yields the synthetic offline folder first, then each online-only folder. FolderSet
            /// builds one view per yielded folder.
            /// </summary>
            public IEnumerable<Folder> Folder
            {
                get
                {
                    yield return aggregatedFolder;
                    foreach (Folder f in onlineFolders)
                        yield return f;
                }
            }
        }

        /// <summary>
        /// Expands a saved-search folder into filtered folders in the per-account buckets. Nested
        /// search folders recurse with the combined query passed as parentQuery. versionId is
        /// bumped only when a new account bucket is created.
        /// </summary>
        private void AddSearchFolder(Folder folder, QueryCondition parentQuery, bool versionChange = true)
        {
            QueryTextAndFolders queryTextAndFolders = folder.QueryTextAndFolders;
            // ANDs the provider's Query, the search folder's own query condition, and the
            // condition parsed from its text for its item type. This local query shadows the field
            // of the same name for the rest of the method.
            QueryCondition query = BooleanQuery.MatchAll(Query, folder.Query?.Condition, RenriVel.Storage.Query.TextConversion.QueryTextConverter.StringToQuery(queryTextAndFolders.Text, (ItemType)folder.Type, out bool hasRelativeTime)?.Condition);
            // Text with relative time is remembered so RecreateRelativeFolders can reparse it each
            // time a view is created.
            if (hasRelativeTime)
                relativeQueryFolders.Add(folder);

            // When recursing from an enclosing search folder, its combined query is ANDed in as
            // well.
            if (parentQuery != null)
                query = BooleanQuery.MatchAll(query, parentQuery);

            // No explicit folder list means the search spans every account that supports the
            // folder's item type, through each account's all-items folder.
            if (queryTextAndFolders.Folders == null)
            {
                foreach (IAccountWithFolder wAccount in accountManager.AccountsWithFolders.Where(a => a.SupportsItemType((ItemType)folder.Type)))
                {
                    // The archive account is skipped unless the search asks to include the
                    // archive.
                    if (!queryTextAndFolders.IncludeArchive && wAccount == accountManager.ArchiveAccount)
                        continue;

                    // Creating a bucket changes the shape of FolderSet, so it counts as a version
                    // change when versionChange is set.
                    if (!cache2.TryGetValue(wAccount, out AggregatedFolder accountAggregatedFolder))
                    {
                        accountAggregatedFolder = new AggregatedFolder(wAccount);
                        cache2.Add(wAccount, accountAggregatedFolder);
                        if (versionChange)
                            versionId++;
                    }

                    QueryCondition q = query;
                    // Trash and spam are excluded by folder id only if they already exist; create:
                    // false avoids creating them just to exclude them.
                    if (!queryTextAndFolders.IncludeTrashAndSpam)
                    {
                        Folder trash = wAccount.GetSpecialFolder(SpecialFolderType.Trash, create: false);
                        if (trash != null)
                            q = BooleanQuery.MatchAll(q, new NotQuery(new FolderIdQuery(trash.Oid)));
                        Folder spam = wAccount.GetSpecialFolder(SpecialFolderType.Spam, create: false);
                        if (spam != null)
                            q = BooleanQuery.MatchAll(q, new NotQuery(new FolderIdQuery(spam.Oid)));
                    }

                    // Internal folders are filtered out by folder flag unless requested.
                    if (!queryTextAndFolders.IncludeInternal)
                        q = BooleanQuery.MatchAll(q, new NotQuery(new FolderFlagsQuery(FolderFlags.Internal)));

                    // Goes into the offline list unless the filtered folder carries OnlineOnly.
                    accountAggregatedFolder.Add(wAccount.FolderCache.AllItemFolder.CreateFilteredFolder(q));
                }
                return;
            }

            IReadOnlyList<Folder> folders = queryTextAndFolders.Folders;
            // Each listed folder's archiving counterpart, when one exists, is added. Union keeps
            // the list free of duplicates.
            if (queryTextAndFolders.IncludeArchive)
                folders = folders.Union(folders.Select(f => accountManager.GetArchivingFolder(f, create: false)).Where(f => f is not null).Cast<Folder>()).ToList();

            // Nested search folders recurse with this query as their parent condition, so their
            // own query is ANDed with this one.
            foreach (Folder f in folders.Where(f => f.QueryTextAndFolders != null))
            {
                AddSearchFolder(f, query, versionChange);
            }

            // Non-physical, non-search folders are filtered one by one by the combined query.
            foreach (Folder f in folders.Where(f => f.QueryTextAndFolders == null && !f.IsPhysical))
            {
                IAccountWithFolder account = f.Account;
                if (!cache2.TryGetValue(account, out AggregatedFolder accountAggregatedFolder))
                {
                    accountAggregatedFolder = new AggregatedFolder(account);
                    cache2.Add(account, accountAggregatedFolder);
                    if (versionChange)
                        versionId++;
                }
                accountAggregatedFolder.Add(f.CreateFilteredFolder(query));
            }

            var physicalFolders = folders.Where(f => f.QueryTextAndFolders == null && f.IsPhysical);

            // Offline physical folders of one account are merged into a single FolderId filter.
            // That gives the FolderId-first MatchAll shape that TryConsolidateFolderQueries can
            // merge with other entries.
            foreach (var accountFolders in physicalFolders.Where(f => !f.Flags.HasFlag(FolderFlags.OnlineOnly)).GroupBy(f => f.Account))
            {
                IAccountWithFolder account = accountFolders.Key;
                if (!cache2.TryGetValue(account, out AggregatedFolder accountAggregatedFolder))
                {
                    accountAggregatedFolder = new AggregatedFolder(account);
                    cache2.Add(account, accountAggregatedFolder);
                    if (versionChange)
                        versionId++;
                }
                // Throwaway synthetic folder whose only purpose is to carry the folder-id
                // restriction through CreateFilteredFolder.
                Folder qfolder = new Folder(account, FolderType.Mail | FolderType.Contact | FolderType.Event | FolderType.Task | FolderType.Note | FolderType.IndexedAttachment | FolderType.Chat, "");
                QueryCondition q;
                // NotDeletedQuery is added on this path only. Filtered folders on the other paths
                // do not get it here.
                if (query != null)
                    q = BooleanQuery.MatchAll(new FolderIdQuery(accountFolders.Select(f => f.Oid).ToArray()), new NotDeletedQuery(), query);
                else
                    q = BooleanQuery.MatchAll(new FolderIdQuery(accountFolders.Select(f => f.Oid).ToArray()), new NotDeletedQuery());
                accountAggregatedFolder.Add(qfolder.CreateFilteredFolder(q));
            }

            // Online-only physical folders stay separate so they are yielded individually.
            foreach (Folder f in physicalFolders.Where(f => f.Flags.HasFlag(FolderFlags.OnlineOnly)))
            {
                IAccountWithFolder account = f.Account;
                if (!cache2.TryGetValue(account, out AggregatedFolder accountAggregatedFolder))
                {
                    accountAggregatedFolder = new AggregatedFolder(account);
                    cache2.Add(account, accountAggregatedFolder);
                    if (versionChange)
                        versionId++;
                }
                accountAggregatedFolder.Add(f.CreateFilteredFolder(query));
            }
        }

        private readonly AccountManager accountManager;
        /// <summary>
        /// Backing field of Query. Every non-search folder added while it is set is wrapped by
        /// CreateFilteredFolder with it.
        /// </summary>
        private QueryCondition query;
        /// <summary>
        /// Incremented on each visible change; exposed boxed through ViewVersionId so consumers can
        /// compare snapshots.
        /// </summary>
        private int versionId;
        /// <summary>
        /// Account to bucket map. Its values are flattened by FolderSet into the folders that
        /// produce views.
        /// </summary>
        private readonly Dictionary<IAccountWithFolder, AggregatedFolder> cache2;
        /// <summary>
        /// Source folder to filtered folder. Search folders map to null because their contributions
        /// are spread over several accounts.
        /// </summary>
        private readonly Dictionary<Folder, Folder> cache;
        /// <summary>
        /// Search folders whose text used relative time; they are rebuilt on each view creation.
        /// </summary>
        private readonly HashSet<Folder> relativeQueryFolders = new HashSet<Folder>();
        public event EventHandler ViewVersionIdChanged;
        /// <summary>
        /// Number of undisposed views. Source folders are activated while it is above zero.
        /// </summary>
        private int liveViewsCounter;

        public AggregatedViewProvider(AccountManager accountManager)
        {
            this.accountManager = accountManager;
            cache = new Dictionary<Folder, Folder>();
            cache2 = new Dictionary<IAccountWithFolder, AggregatedFolder>();
        }

        /// <summary>
        /// Each initial folder goes through Add, so versionId counts the additions before any
        /// listener can subscribe.
        /// </summary>
        public AggregatedViewProvider(AccountManager accountManager, IEnumerable<Folder> folders) : this(accountManager)
        {
            foreach (Folder i in folders)
                Add(i, versionChange: true);
        }

        /// <summary>
        /// Rebuilds both maps from scratch by re-adding the given folders, under the current Query.
        /// Add's versionChange: true means versionId advances for re-added folders.
        /// </summary>
        private void BuildCache(IEnumerable<Folder> folders)
        {
            lock (cache)
            {
                cache2.Clear();
                cache.Clear();
                foreach (Folder f in folders)
                    Add(f, versionChange: true);
            }
        }

        private void OnViewVersionIdChanged()
        {
            if (ViewVersionIdChanged != null)
                ViewVersionIdChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns false if the folder is already a key. The event is raised after the lock is
        /// released, and only if versionId moved.
        /// </summary>
        public bool Add(Folder folder, bool versionChange = true)
        {
            bool added = false;
            // The snapshot is taken before the lock; comparing against it afterwards decides
            // whether to raise the event.
            int current = versionId;
            lock (cache)
            {
                if (!cache.ContainsKey(folder))
                {
                    // A folder added while views are live is activated at once to match the
                    // already active ones.
                    if (liveViewsCounter > 0)
                        ActivateFolder(folder);
                    if (folder.QueryTextAndFolders != null)
                    {
                        AddSearchFolder(folder, null, versionChange);
                        // The null value marks a search folder so Remove knows to rebuild
                        // everything.
                        cache.Add(folder, null);
                    }
                    else
                    {
                        IAccountWithFolder account = folder.Account;
                        // With no provider Query the folder itself is stored, not a filtered copy.
                        Folder f = Query != null ? folder.CreateFilteredFolder(Query) : folder;
                        if (!cache2.TryGetValue(account, out AggregatedFolder accountAggregatedFolder))
                        {
                            accountAggregatedFolder = new AggregatedFolder(account);
                            cache2.Add(account, accountAggregatedFolder);
                        }
                        accountAggregatedFolder.Add(f);
                        cache.Add(folder, f);
                        if (versionChange)
                            versionId++;
                    }
                    added = true;
                }
            }
            // Nested calls (BuildCache inside Remove or the Query setter) may already have raised
            // the event for their own changes.
            if (current != versionId)
                OnViewVersionIdChanged();
            return added;
        }

        /// <summary>
        /// Returns false if the folder was never added. Removing a search folder rebuilds all
        /// buckets from the remaining keys.
        /// </summary>
        public bool Remove(Folder folder, bool versionChange = true)
        {
            bool removed = false;
            int current = versionId;
            lock (cache)
            {
                if (cache.TryGetValue(folder, out Folder aggregatedFolder))
                {
                    cache.Remove(folder);
                    if (liveViewsCounter > 0)
                        DeactivateFolder(folder);
                    // Search folder contributions cannot be traced back to individual entries, so
                    // the remaining keys are re-added from empty maps. BuildCache's own Adds can
                    // advance versionId even when versionChange is false.
                    if (aggregatedFolder == null)
                    {
                        BuildCache(cache.Keys.ToList());
                        if (versionChange)
                            versionId++;
                    }
                    else
                    {
                        IAccountWithFolder account = aggregatedFolder.Account;
                        // The bucket is found by the filtered folder's account. An emptied bucket
                        // is dropped so FolderSet no longer yields its empty synthetic folder.
                        if (cache2.TryGetValue(account, out AggregatedFolder mailAggregatedFolder))
                        {
                            if (versionChange)
                                versionId++;
                            if (mailAggregatedFolder.Remove(aggregatedFolder))
                                cache2.Remove(account);
                        }
                    }
                    removed = true;
                }
            }
            if (current != versionId)
                OnViewVersionIdChanged();
            return removed;
        }

        /// <summary>
        /// Remove then Add reparses each relative-time search folder so its conditions reflect the
        /// moment the view is created. Removing one triggers a full BuildCache.
        /// </summary>
        private void RecreateRelativeFolders()
        {
            foreach (Folder f in relativeQueryFolders)
            {
                Remove(f, versionChange: false);
                Add(f, versionChange: false);
            }
        }

        /// <summary>
        /// Active source folders are deactivated before the maps are emptied, because
        /// liveViewsCounter is kept and later additions are activated against it.
        /// </summary>
        private void ClearInternal()
        {
            lock (cache)
            {
                relativeQueryFolders.Clear();
                if (liveViewsCounter > 0)
                {
                    foreach (Folder folder in cache.Keys)
                        DeactivateFolder(folder);
                }
                cache.Clear();
                cache2.Clear();
                versionId++;
            }
        }

        public void Clear()
        {
            ClearInternal();
            OnViewVersionIdChanged();
        }

        /// <summary>
        /// The event comes only from Add, and only if Add itself moved versionId.
        /// </summary>
        public void ClearAndAdd(Folder folder) { 
            ClearInternal();
            Add(folder, versionChange: true);
        }

        /// <summary>
        /// Snapshot taken under the lock. View creation enumerates it outside the lock, so
        /// concurrent changes affect only later views.
        /// </summary>
        internal IEnumerable<Folder> FolderSet
        {
            get
            {
                lock (cache)
                {
                    return cache2.Values.SelectMany((AggregatedFolder af) => af.Folder).ToArray();
                }
            }
        }

        public ICollectionView<RenriVel.Storage.Application.Contact.ContactItem> CreateContactView(IUIDispatcher dispatcher, CancellationToken cancellationToken, params SortField[] sortFields)
        {
            // Done before FolderSet is read so the merged view sees rebuilt relative-time folders.
            RecreateRelativeFolders();
            SortKeyComparer sortComparer = new SortKeyComparer(reverseNullComparision: true, sortFields);
            // One view per folder in FolderSet, merged by comparing SortKey with the same sort
            // fields. The contact comparer alone passes reverseNullComparision: true.
            var result = new AggregatedCollectionView<RenriVel.Storage.Application.Contact.ContactItem>(dispatcher, (a, b) => sortComparer.Compare(a.SortKey, b.SortKey), new RenriVel.Storage.Application.Contact.ContactItem(), loadItem: true, FolderSet.Select(f => f.CreateContactView(dispatcher, cancellationToken, sortFields)));
            lock (cache)
            {
                // Registered under the lock. The Disposed handler decrements the counter, and the
                // last disposal deactivates the source folders.
                ViewCreated();
                result.Disposed += delegate { ViewDisposed(); };
            }
            return result;
        }

        public ICollectionView<MailItem> CreateMailView(IUIDispatcher dispatcher, CancellationToken cancellationToken, ViewModifiers viewModifiers, params SortField[] sortFields)
        {
            RecreateRelativeFolders();
            List<SortField> sortFieldList = sortFields.ToList();
            // The pinned sort is added to the merging comparer; each folder view gets the original
            // sort fields and adds the same pinned sort from the view modifiers.
            if (viewModifiers.PinnedPosition != PinnedItemsPosition.None)
                sortFieldList.Insert(0, viewModifiers.PinnedPosition == PinnedItemsPosition.End ? MailSort.Pinned : MailSort.Pinned.ReverseDirection());
            SortKeyComparer sortComparer = new SortKeyComparer(sortFieldList.ToArray());
            // Per-folder views receive the unmodified sortFields; only the merging comparer uses
            // sortFieldList.
            var result = new AggregatedCollectionView<MailItem>(dispatcher, (a, b) => sortComparer.Compare(a.SortKey, b.SortKey), new MailItem(), loadItem: true, FolderSet.Select(f => f.CreateMailView(dispatcher, cancellationToken, viewModifiers, sortFields)));
            lock (cache)
            {
                ViewCreated();
                result.Disposed += delegate { ViewDisposed(); };
            }
            return result;
        }

        public ICollectionView<ConversationItem> CreateConversationView(IUIDispatcher dispatcher, CancellationToken cancellationToken, ViewModifiers viewModifiers, params SortField[] sortFields)
        {
            RecreateRelativeFolders();
            List<SortField> sortFieldList = sortFields.ToList();
            // Same pinned-first or pinned-last handling as mail, keyed on whether a conversation
            // has pinned messages.
            if (viewModifiers.PinnedPosition != PinnedItemsPosition.None)
                sortFieldList.Insert(0, viewModifiers.PinnedPosition == PinnedItemsPosition.End ? ConversationSort.HasPinnedMessages : ConversationSort.HasPinnedMessages.ReverseDirection());
            SortKeyComparer sortComparer = new SortKeyComparer(sortFieldList.ToArray());
            var result = new AggregatedCollectionView<ConversationItem>(dispatcher, (a, b) => sortComparer.Compare(a.SortKey, b.SortKey), new RenriVel.Storage.Application.Conversation.ConversationItem(), loadItem: true, FolderSet.Select(f => f.CreateConversationView(dispatcher, cancellationToken, viewModifiers, sortFields)));
            lock (cache)
            {
                ViewCreated();
                result.Disposed += delegate { ViewDisposed(); };
            }
            return result;
        }

        public ICollectionView<RenriVel.Storage.Application.Event.EventItem> CreateEventView(IUIDispatcher dispatcher, CancellationToken cancellationToken, TimeInterval[] timeInterval, params SortField[] sortFields)
        {
            RecreateRelativeFolders();
            SortKeyComparer sortComparer = new SortKeyComparer(sortFields);
            // Event and task views pass the requested time intervals to each folder view. The
            // merge itself only reorders by SortKey.
            var result = new AggregatedCollectionView<RenriVel.Storage.Application.Event.EventItem>(dispatcher, (a, b) => sortComparer.Compare(a.SortKey, b.SortKey), new RenriVel.Storage.Application.Event.EventItem(), loadItem: true, FolderSet.Select(f => f.CreateEventView(dispatcher, cancellationToken, timeInterval, sortFields)));
            lock (cache)
            {
                ViewCreated();
                result.Disposed += delegate { ViewDisposed(); };
            }
            return result;
        }

        public ICollectionView<RenriVel.Storage.Application.Task.TaskItem> CreateTaskView(IUIDispatcher dispatcher, CancellationToken cancellationToken, TimeInterval[] timeInterval, params SortField[] sortFields)
        {
            RecreateRelativeFolders();
            SortKeyComparer sortComparer = new SortKeyComparer(sortFields);
            var result = new AggregatedCollectionView<RenriVel.Storage.Application.Task.TaskItem>(dispatcher, (a, b) => sortComparer.Compare(a.SortKey, b.SortKey), new RenriVel.Storage.Application.Task.TaskItem(), loadItem: true, FolderSet.Select(f => f.CreateTaskView(dispatcher, cancellationToken, timeInterval, sortFields)));
            lock (cache)
            {
                ViewCreated();
                result.Disposed += delegate { ViewDisposed(); };
            }
            return result;
        }

        public ICollectionView<RenriVel.Storage.Application.Note.NoteItem> CreateNoteView(IUIDispatcher dispatcher, CancellationToken cancellationToken, params SortField[] sortFields)
        {
            RecreateRelativeFolders();
            SortKeyComparer sortComparer = new SortKeyComparer(sortFields);
            var result = new AggregatedCollectionView<RenriVel.Storage.Application.Note.NoteItem>(dispatcher, (a, b) => sortComparer.Compare(a.SortKey, b.SortKey), new RenriVel.Storage.Application.Note.NoteItem(), loadItem: true, FolderSet.Select(f => f.CreateNoteView(dispatcher, cancellationToken, sortFields)));
            lock (cache)
            {
                ViewCreated();
                result.Disposed += delegate { ViewDisposed(); };
            }
            return result;
        }

        public ICollectionView<RenriVel.Storage.Application.IM.IMMessage> CreateChatMessageView(IUIDispatcher dispatcher, CancellationToken cancellationToken, params SortField[] sortFields)
        {
            RecreateRelativeFolders();
            SortKeyComparer sortComparer = new SortKeyComparer(sortFields);
            var result = new AggregatedCollectionView<RenriVel.Storage.Application.IM.IMMessage>(dispatcher, (a, b) => sortComparer.Compare(a.SortKey, b.SortKey), new RenriVel.Storage.Application.IM.IMMessage(), loadItem: true, FolderSet.Select(f => f.CreateChatMessageView(dispatcher, cancellationToken, sortFields)));
            lock (cache)
            {
                ViewCreated();
                result.Disposed += delegate { ViewDisposed(); };
            }
            return result;
        }

        public ICollectionView<IndexedAttachmentItem> CreateIndexedAttachmentView(IUIDispatcher dispatcher, CancellationToken cancellationToken, params SortField[] sortFields)
        {
            RecreateRelativeFolders();
            SortKeyComparer sortComparer = new SortKeyComparer(sortFields);
            var result = new AggregatedCollectionView<IndexedAttachmentItem>(dispatcher, (a, b) => sortComparer.Compare(a.SortKey, b.SortKey), new IndexedAttachmentItem(), loadItem: true, FolderSet.Select(f => f.CreateIndexedAttachmentView(dispatcher, cancellationToken, sortFields)));
            lock (cache)
            {
                ViewCreated();
                result.Disposed += delegate { ViewDisposed(); };
            }
            return result;
        }

        /// <summary>
        /// Boxed int. Consumers detect changes by comparing two reads.
        /// </summary>
        public object ViewVersionId => versionId;

        public IEnumerable<Folder> AggregatedFolders
        {
            get { lock (cache) { return cache.Keys.ToList(); } }
        }

        /// <summary>
        /// Derived from FolderSet, so it lists only accounts that currently have a bucket.
        /// </summary>
        public ISet<IAccount> Accounts => FolderSet.Select(f => f.Account).ToHashSet<IAccount>();

        public QueryCondition Query
        {
            get => query;
            set
            {
                lock (cache)
                {
                    query = value;
                    // Re-adding every key applies the new query to each filtered folder and search
                    // expansion. The event is raised while the lock is still held.
                    BuildCache(cache.Keys.ToList());
                    versionId++;
                    OnViewVersionIdChanged();
                }
            }
        }
        private void ViewCreated()
        {
            lock (cache)
            {
                // Only the 0 to 1 transition activates, so nested views do not activate folders
                // twice.
                if (++liveViewsCounter == 1)
                {
                    foreach (Folder folder in cache.Keys)
                        ActivateFolder(folder);
                }
            }
        }

        public IViewProvider CreateFilteredViewProvider(QueryCondition query)
        {
            // Query is set on the empty provider before folders are added, so every added folder
            // is filtered by the combined condition. The copy does not follow later changes to
            // this provider.
            AggregatedViewProvider viewProvider = new AggregatedViewProvider(accountManager)
            {
                Query = BooleanQuery.MatchAll(Query, query)
            };

            foreach (Folder folder in AggregatedFolders)
                viewProvider.Add(folder);

            return viewProvider;
        }

        private void ViewDisposed()
        {
            lock (cache)
            {
                liveViewsCounter--;
                if (liveViewsCounter > 0)
                    return;
                // Reaching below zero means Disposed ran more often than views were created.
                if (liveViewsCounter < 0)
                    throw new InvalidOperationException();
                foreach (Folder folder in cache.Keys)
                    DeactivateFolder(folder);
            }
        }

        /// <summary>
        /// Only physical folders own item collections to activate. Contact, event, task, mail and
        /// note collections are activated when the folder supports them.
        /// </summary>
        private void ActivateFolder(Folder folder)
        {
            if (!folder.IsPhysical)
                return;

            if (folder.SupportsItems<RenriVel.Storage.Application.Contact.ContactItem>())
                folder.ContactItems.Activate();

            if (folder.SupportsItems<RenriVel.Storage.Application.Event.EventItem>())
                folder.EventItems.Activate();

            if (folder.SupportsItems<RenriVel.Storage.Application.Task.TaskItem>())
                folder.TaskItems.Activate();

            if (folder.SupportsItems<MailItem>())
                folder.MailItems.Activate();

            if (folder.SupportsItems<RenriVel.Storage.Application.Note.NoteItem>())
                folder.NoteItems.Activate();
        }

        /// <summary>
        /// Mirrors ActivateFolder collection by collection, so each activation has a matching
        /// deactivation.
        /// </summary>
        private void DeactivateFolder(Folder folder)
        {
            if (!folder.IsPhysical)
                return;

            if (folder.SupportsItems<RenriVel.Storage.Application.Contact.ContactItem>())
                folder.ContactItems.Deactivate();

            if (folder.SupportsItems<RenriVel.Storage.Application.Event.EventItem>())
                folder.EventItems.Deactivate();

            if (folder.SupportsItems<RenriVel.Storage.Application.Task.TaskItem>())
                folder.TaskItems.Deactivate();

            if (folder.SupportsItems<MailItem>())
                folder.MailItems.Deactivate();

            if (folder.SupportsItems<RenriVel.Storage.Application.Note.NoteItem>())
                folder.NoteItems.Deactivate();
        }
    }
}
