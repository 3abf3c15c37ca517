/*
 * Merges folders from several accounts into one source of sorted collection views for contacts,
 * mail, conversations, events, tasks, notes and indexed attachments. Add and Remove keep two maps
 * under a lock on cache. The first maps each added folder to the live folder built for it. The
 * second maps each account to an AggregatedFolder whose combined virtual folder feeds one child
 * view per account. Search folders are expanded by AddSearchFolder into filtered folders spread
 * across accounts, and the provider-wide Query narrows every live folder. versionId rises whenever
 * the per-account entries or the query change, and a live-view counter activates physical folders'
 * item collections while any view exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Conversation;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.IndexedAttachment;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Filter;
using RenriVel.Storage.Query;
using RenriVel.Storage.Query.TextConversion;
using RenriVel.Storage.Views;
using RenriVel.Schedule.Recurrence;

namespace RenriVel.Storage.Application
{
    /// <summary>
    /// CreateFilteredViewProvider returns a new instance with a merged query rather than changing
    /// this one.
    /// </summary>
    public class AggregatedViewProvider : IViewProvider, IFilterableViewProvider
    {
        private readonly AccountManager accountManager;

        /// <summary>
        /// One entry per account that currently contributes folders. FolderSet turns its values
        /// into the folders the views are built on, and creating or dropping an entry bumps
        /// versionId.
        /// </summary>
        private readonly Dictionary<IAccountWithFolder, AggregatedFolder> cache2;

        /// <summary>
        /// Maps every folder passed to Add to the folder actually placed in an AggregatedFolder.
        /// That is the folder itself, a copy filtered by Query, or null for a search folder. Its
        /// key set is what BuildCache replays, and the dictionary also serves as the lock object
        /// for all mutable state here.
        /// </summary>
        private readonly Dictionary<Folder, Folder> cache;

        private QueryDefinition query;

        /// <summary>
        /// Number of views created and not yet disposed. While it is above zero, every physical
        /// folder added through Add has its item collections activated.
        /// </summary>
        private int liveViewsCounter;

        /// <summary>
        /// Only ever increases. Consumers compare it through ViewVersionId to tell that the account
        /// layout or the query has changed.
        /// </summary>
        private int versionId = 0;

        public AggregatedViewProvider(AccountManager accountManager)
        {
            this.accountManager = accountManager;
            cache = new Dictionary<Folder, Folder>();
            cache2 = new Dictionary<IAccountWithFolder, AggregatedFolder>();
        }

        /// <summary>
        /// Rebuilds both maps from scratch by replaying Add for each given folder, for changes that
        /// cannot be undone entry by entry. Callers pass a copied list because cache is cleared
        /// before the loop. Add takes the same lock again, which C# monitors allow on the same
        /// thread.
        /// </summary>
        private void BuildCache(IEnumerable<Folder> folders)
        {
            lock (cache)
            {
                cache2.Clear();
                cache.Clear();
                foreach (Folder folder in folders)
                    Add(folder);
            }
        }

        /// <summary>
        /// Expands a search folder into filtered folders inside the per-account entries.
        /// parentQuery carries the combined query of an enclosing search folder when this one is
        /// reached through another's folder list, so nested searches inherit the outer query.
        /// </summary>
        private void AddSearchFolder(Folder folder, QueryDefinition parentQuery)
        {
            QueryTextAndFolders queryTextAndFolders = folder.QueryTextAndFolders;
            // The provider query, the folder's own query and the parsed search text are merged in
            // that order. The folder's type is passed to the converter along with the text.
            QueryDefinition query = QueryDefinition.Merge(QueryDefinition.Merge(Query, folder.Query), QueryTextConverter.StringToQuery(queryTextAndFolders.Text, (FolderType)folder.Type));

            if (parentQuery != null)
                query = QueryDefinition.Merge(query, parentQuery);

            // With no folder list, the search covers every account that supports the folder's item
            // type, each through its all-items folder.
            if (queryTextAndFolders.Folders == null)
            {
                // Search all folders.
                foreach (IAccountWithFolder account in accountManager.AccountsWithFolders
                    .Where((IAccountWithFolder a) => AccountUtils.SupportsItemType(a, folder.Type)))
                {
                    // The archive account is skipped unless the search asks for archived items.
                    if (!queryTextAndFolders.IncludeArchive && account == accountManager.ArchiveAccount)
                        continue;

                    AggregatedFolder parentFolder;
                    if (!cache2.TryGetValue(account, out parentFolder))
                    {
                        parentFolder = new AggregatedFolder(account);
                        cache2.Add(account, parentFolder);
                        versionId++;
                    }

                    // Per-account copy of the query, so exclusions built from this account's
                    // special folders do not carry over to the next account.
                    QueryDefinition filterQueryDefinition = query;

                    // Junk and deleted-items folders are excluded by id only when the account has
                    // them; a missing special folder adds no condition.
                    if (!queryTextAndFolders.IncludeTrashAndSpam)
                    {
                        Folder junkEmailFolder = account.GetSpecialFolder(SpecialFolderType.JunkEmail, false);
                        if (junkEmailFolder != null)
                            filterQueryDefinition = QueryDefinition.Merge(filterQueryDefinition,
                                new QueryDefinition(new NotQuery(new FolderIdQuery(junkEmailFolder.Oid))));

                        Folder deletedItemsFolder = account.GetSpecialFolder(SpecialFolderType.DeletedItems, false);
                        if (deletedItemsFolder != null)
                            filterQueryDefinition = QueryDefinition.Merge(filterQueryDefinition,
                                new QueryDefinition(new NotQuery(new FolderIdQuery(deletedItemsFolder.Oid))));
                    }

                    // Items in folders flagged Internal are excluded unless the search asks for
                    // them.
                    if (!queryTextAndFolders.IncludeInternal)
                    {
                        filterQueryDefinition = QueryDefinition.Merge(filterQueryDefinition, new QueryDefinition(new NotQuery(new FolderFlagsQuery(FolderFlags.Internal))));
                    }

                    parentFolder.Add(
                        account.FolderCache.AllItemFolder.CreateFilteredFolder(filterQueryDefinition, false));
                }
            }
            else
            {
                // Search linked folders.
                IReadOnlyList<Folder> folders = queryTextAndFolders.Folders;
                
                // Adds each listed folder's archiving counterpart where one exists, and Union
                // drops duplicates. For example, [A, B] where only A has an archiving folder A2
                // becomes [A, B, A2].
                if (queryTextAndFolders.IncludeArchive)
                    folders = folders.Union(folders.Select((Folder f) => accountManager.GetArchivingFolder(f, false)).Where((Folder f) => f != null).Cast<Folder>()).ToList();

                // Linked search folders recurse with this combined query as their parentQuery.
                foreach (Folder f in folders.Where((Folder f) => f.QueryTextAndFolders != null))
                    AddSearchFolder(f, query);

                // Non-physical plain folders are filtered one by one with the combined query and
                // added to their own account's entry.
                foreach (Folder f in folders.Where((Folder f) => f.QueryTextAndFolders == null && !f.IsPhysical))
                {
                    AggregatedFolder parentFolder;
                    if (!cache2.TryGetValue(f.Account, out parentFolder))
                    {
                        parentFolder = new AggregatedFolder(f.Account);
                        cache2.Add(f.Account, parentFolder);
                        versionId++;
                    }

                    parentFolder.Add(f.CreateFilteredFolder(query, false));
                }

                // Physical folders are grouped by account so each account gets one filtered folder
                // instead of one per folder. For example, F1 and F2 in account X plus F3 in Y
                // yield two filtered folders, with X's restricted to the ids of F1 and F2.
                foreach (IGrouping<IAccountWithFolder, Folder> fConnection in folders.Where((Folder f) => f.QueryTextAndFolders == null && f.IsPhysical).GroupBy((Folder f) => f.Account))
                {
                    IAccountWithFolder account = fConnection.Key;
                    AggregatedFolder parentFolder;
                    if (!cache2.TryGetValue(account, out parentFolder))
                    {
                        parentFolder = new AggregatedFolder(account);
                        cache2.Add(account, parentFolder);
                        versionId++;
                    }

                    // The virtual all-items folder only serves as a base; the folder-id condition
                    // below restricts it to the grouped folders.
                    Folder virtualFolder = new Folder(account, FolderType.All, "");

                    QueryDefinition filterQueryDefinition;
                    // Items flagged IsMessage are excluded in both branches. When a query exists,
                    // its condition joins the match-all, and its limit and order are carried over.
                    if (query != null)
                    {
                        filterQueryDefinition = new QueryDefinition(

                            BooleanQuery.MatchAll(
                                new FolderIdQuery(fConnection.Select((Folder f) => f.Oid).ToArray()),
                                new NotQuery(new ItemFlagsQuery(ItemFlags.IsMessage)),
                                query.Condition
                            ),
                       query.Limit, query.Order);
                    }
                    else
                    {
                        filterQueryDefinition = new QueryDefinition(

                             BooleanQuery.MatchAll(
                                new FolderIdQuery(fConnection.Select((Folder f) => f.Oid).ToArray()),
                                new NotQuery(new ItemFlagsQuery(ItemFlags.IsMessage))
                             )
                         );
                    }
                    parentFolder.Add(virtualFolder.CreateFilteredFolder(filterQueryDefinition, false));
                }
            }
        }

        /// <summary>
        /// Every caller invokes this after releasing the lock, so handlers run without holding
        /// cache.
        /// </summary>
        private void OnViewVersionIdChanged()
        {
            ViewVersionIdChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Returns false for a folder already present. A new folder is activated first when views
        /// are live. The event fires only if versionId moved, which happens when a new per-account
        /// entry was created. Adding two folders of the same account therefore bumps it once, on
        /// the first.
        /// </summary>
        public bool Add(Folder folder)
        {
            bool added;

            int oldVersionId = versionId;

            lock (cache)
            {
                if (!cache.ContainsKey(folder))
                {
                    if (liveViewsCounter > 0)
                        ActivateFolder(folder);

                    // A search folder is stored with a null value, and Remove reads that null as
                    // the signal to rebuild everything.
                    if (folder.QueryTextAndFolders != null)
                    {
                        AddSearchFolder(folder, null);
                        cache.Add(folder, null);
                    }
                    else
                    {
                        IAccountWithFolder account = folder.Account;

                        // Without a provider query the folder itself is aggregated; otherwise a
                        // filtered copy is used. Remove later finds that copy through the stored
                        // value.
                        Folder liveFolder = this.Query == null ? folder : folder.CreateFilteredFolder(this.Query, false);

                        AggregatedFolder parentFolder;
                        if (!cache2.TryGetValue(account, out parentFolder))
                        {
                            parentFolder = new AggregatedFolder(account);
                            cache2.Add(account, parentFolder);
                            versionId++;
                        }
                       
                        parentFolder.Add(liveFolder);
                        cache.Add(folder, liveFolder);
                    }
                    added = true;
                }
                else
                {
                    added = false;
                }
            }

            if (oldVersionId != versionId)
                OnViewVersionIdChanged();

            return added;
        }

        /// <summary>
        /// Returns false for an unknown folder. The version is compared before and after so the
        /// event is raised once, after the lock is released.
        /// </summary>
        public bool Remove(Folder folder)
        {
            bool removed;

            int oldVersionId = versionId;

            lock (cache)
            {
                Folder liveFolder;
                if (cache.TryGetValue(folder, out liveFolder))
                {
                    cache.Remove(folder);

                    if (liveViewsCounter > 0)
                        DeactivateFolder(folder);

                    // A search folder's filtered folders are scattered across accounts and not
                    // tracked individually. So the remaining folders are replayed from scratch and
                    // the version is bumped regardless of what changed.
                    if (liveFolder == null)
                    {
                        BuildCache(cache.Keys.ToList());
                        versionId++;
                    }
                    else
                    {
                        IAccountWithFolder account = liveFolder.Account;
                        AggregatedFolder aggregatedFolder;
                        if (cache2.TryGetValue(account, out aggregatedFolder))
                        {
                            // AggregatedFolder.Remove reports true once its list is empty. The
                            // account then drops out of FolderSet and the version changes.
                            if (aggregatedFolder.Remove(liveFolder))
                            {
                                cache2.Remove(account);
                                versionId++;
                            }
                        }
                    }
                    removed = true;
                }
                else
                {
                    removed = false;
                }
            }

            if (oldVersionId != versionId)
                OnViewVersionIdChanged();

            return removed;
        }

        /// <summary>
        /// Deactivation runs before clearing because once cache is empty the folders to deactivate
        /// can no longer be found. The version is always bumped, and raising the event is left to
        /// the caller.
        /// </summary>
        private void ClearInternal()
        {
            lock (cache)
            {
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
        /// Clears without raising the event. Add compares against the version after the clear, so
        /// it raises the event only if it creates a per-account entry itself.
        /// </summary>
        public void ClearAndAdd(Folder folder)
        {
            ClearInternal();
            Add(folder);
        }

        /// <summary>
        /// Snapshot copied into an array under the lock, so later changes to the maps do not alter
        /// an enumeration already handed to a view.
        /// </summary>
        private IEnumerable<Folder> FolderSet
        {
            get
            {
                lock (cache)
                {
                    return cache2.Values.Select((AggregatedFolder af) => af.Folder).ToArray();
                }
            }
        }

        /// <summary>
        /// Builds one child contact view per account folder and merges them into a single view
        /// ordered by comparing each item's sort key with the requested sort fields. The view
        /// counts as live from creation until its Disposed event, which the handler turns into
        /// ViewDisposed.
        /// </summary>
        public ICollectionView<ContactItem> CreateContactView(IUIDispatcher dispatcher, System.Threading.CancellationToken cancellationToken, params SortField[] sortFields)
        {
            SortKeyComparer sortKeyComparer = new SortKeyComparer(sortFields);

            AggregatedCollectionView<ContactItem> aggregatedCollectionView = new AggregatedCollectionView<ContactItem>(dispatcher, (AggregatedCollectionView<ContactItem>.AggregatedItem a, AggregatedCollectionView<ContactItem>.AggregatedItem b) => sortKeyComparer.Compare(a.SortKey, b.SortKey), new ContactItem(), true, FolderSet.Select((Folder f) => f.CreateContactView(dispatcher, cancellationToken, sortFields)));

            lock (cache)
            {
                this.ViewCreated();
                aggregatedCollectionView.Disposed += delegate
                {
                    ViewDisposed();
                };
            }

            return aggregatedCollectionView;
        }

        /// <summary>
        /// Same pattern as CreateContactView, passing the view modifiers to each per-account mail
        /// view.
        /// </summary>
        public ICollectionView<MailItem> CreateMailView(IUIDispatcher dispatcher, System.Threading.CancellationToken cancellationToken, ViewModifiers viewModifiers, params SortField[] sortFields)
        {
            SortKeyComparer sortKeyComparer = new SortKeyComparer(sortFields);

            AggregatedCollectionView<MailItem> aggregatedCollectionView = new AggregatedCollectionView<MailItem>(dispatcher, (AggregatedCollectionView<MailItem>.AggregatedItem a, AggregatedCollectionView<MailItem>.AggregatedItem b) => sortKeyComparer.Compare(a.SortKey, b.SortKey), new MailItem(), true, FolderSet.Select((Folder f) => f.CreateMailView(dispatcher, cancellationToken, viewModifiers, sortFields)));

            lock (cache)
            {
                ViewCreated();
                aggregatedCollectionView.Disposed += delegate
                {
                    ViewDisposed();
                };
            }

            return aggregatedCollectionView;
        }

        /// <summary>
        /// Same pattern for conversations, with view modifiers forwarded to every account's view.
        /// </summary>
        public ICollectionView<ConversationItem> CreateConversationView(IUIDispatcher dispatcher, System.Threading.CancellationToken cancellationToken, ViewModifiers viewModifiers, params SortField[] sortFields)
        {
            SortKeyComparer sortKeyComparer = new SortKeyComparer(sortFields);

            AggregatedCollectionView<ConversationItem> aggregatedCollectionView = new AggregatedCollectionView<ConversationItem>(dispatcher, (AggregatedCollectionView<ConversationItem>.AggregatedItem a, AggregatedCollectionView<ConversationItem>.AggregatedItem b) => sortKeyComparer.Compare(a.SortKey, b.SortKey), new ConversationItem(), true, FolderSet.Select((Folder f) => f.CreateConversationView(dispatcher, cancellationToken, viewModifiers, sortFields)));

            lock (cache)
            {
                ViewCreated();
                aggregatedCollectionView.Disposed += delegate
                {
                    ViewDisposed();
                };
            }

            return aggregatedCollectionView;
        }

        /// <summary>
        /// Same pattern for events; each account's view receives the same time intervals.
        /// </summary>
        public ICollectionView<EventItem> CreateEventView(IUIDispatcher dispatcher, System.Threading.CancellationToken cancellationToken, TimeInterval[] timeInterval, params SortField[] sortFields)
        {
            SortKeyComparer sortKeyComparer = new SortKeyComparer(sortFields);

            AggregatedCollectionView<EventItem> aggregatedCollectionView = new AggregatedCollectionView<EventItem>(dispatcher, (AggregatedCollectionView<EventItem>.AggregatedItem a, AggregatedCollectionView<EventItem>.AggregatedItem b) => sortKeyComparer.Compare(a.SortKey, b.SortKey), new EventItem(), true, FolderSet.Select((Folder f) => f.CreateEventView(dispatcher, cancellationToken, timeInterval, sortFields)));

            lock (cache)
            {
                ViewCreated();
                aggregatedCollectionView.Disposed += delegate
                {
                    ViewDisposed();
                };
            }

            return aggregatedCollectionView;
        }

        /// <summary>
        /// Same pattern for tasks; the time intervals and occurrence count go unchanged to every
        /// account's view.
        /// </summary>
        public ICollectionView<TaskItem> CreateTaskView(IUIDispatcher dispatcher, System.Threading.CancellationToken cancellationToken, TimeInterval[] timeInterval, int occurrenceCount, params SortField[] sortFields)
        {
            SortKeyComparer sortKeyComparer = new SortKeyComparer(sortFields);

            AggregatedCollectionView<TaskItem> aggregatedCollectionView = new AggregatedCollectionView<TaskItem>(dispatcher, (AggregatedCollectionView<TaskItem>.AggregatedItem a, AggregatedCollectionView<TaskItem>.AggregatedItem b) => sortKeyComparer.Compare(a.SortKey, b.SortKey), new TaskItem(), true, FolderSet.Select((Folder f) => f.CreateTaskView(dispatcher, cancellationToken, timeInterval, occurrenceCount, sortFields)));

            lock (cache)
            {
                ViewCreated();
                aggregatedCollectionView.Disposed += delegate
                {
                    ViewDisposed();
                };
            }

            return aggregatedCollectionView;
        }

        /// <summary>
        /// Same pattern for notes.
        /// </summary>
        public ICollectionView<NoteItem> CreateNoteView(IUIDispatcher dispatcher, System.Threading.CancellationToken cancellationToken, params SortField[] sortFields)
        {
            SortKeyComparer sortKeyComparer = new SortKeyComparer(sortFields);

            AggregatedCollectionView<NoteItem> aggregatedCollectionView = new AggregatedCollectionView<NoteItem>(dispatcher, (AggregatedCollectionView<NoteItem>.AggregatedItem a, AggregatedCollectionView<NoteItem>.AggregatedItem b) => sortKeyComparer.Compare(a.SortKey, b.SortKey), new NoteItem(), true, FolderSet.Select((Folder f) => f.CreateNoteView(dispatcher, cancellationToken, sortFields)));

            lock (cache)
            {
                ViewCreated();
                aggregatedCollectionView.Disposed += delegate
                {
                    ViewDisposed();
                };
            }

            return aggregatedCollectionView;
        }

        /// <summary>
        /// Same pattern for indexed attachments. ActivateFolder has no case for this item type.
        /// </summary>
        public ICollectionView<IndexedAttachmentItem> CreateIndexedAttachmentView(IUIDispatcher dispatcher, System.Threading.CancellationToken cancellationToken, params SortField[] sortFields)
        {
            var sortKeyComparer = new SortKeyComparer(sortFields);

            var aggregatedCollectionView = new AggregatedCollectionView<IndexedAttachmentItem>(dispatcher, (AggregatedCollectionView<IndexedAttachmentItem>.AggregatedItem a, AggregatedCollectionView<IndexedAttachmentItem>.AggregatedItem b) => sortKeyComparer.Compare(a.SortKey, b.SortKey), new IndexedAttachmentItem(), true, FolderSet.Select((Folder f) => f.CreateIndexedAttachmentView(dispatcher, cancellationToken, sortFields)));

            lock (cache)
            {
                ViewCreated();
                aggregatedCollectionView.Disposed += delegate
                {
                    ViewDisposed();
                };
            }

            return aggregatedCollectionView;
        }

        /// <summary>
        /// Boxed current version. Two values read at different times differ only if the layout or
        /// query changed in between.
        /// </summary>
        public object ViewVersionId => versionId;

        /// <summary>
        /// Returns the live key collection of cache: the folders as passed to Add, not their
        /// expanded or filtered forms.
        /// </summary>
        public IEnumerable<Folder> AggregatedFolders => cache.Keys;

        /// <summary>
        /// Setting the query rebuilds every per-account entry, because each live folder was
        /// filtered with the old query. It then bumps the version and raises the event even if no
        /// entry changed.
        /// </summary>
        public QueryDefinition Query
        {
            get { return query; }
            set
            {
                query = value;
                BuildCache(cache.Keys.ToList());
                versionId++;
                OnViewVersionIdChanged();
            }
        }

        /// <summary>
        /// Only the transition from zero to one live view activates folders; later views rely on
        /// that activation.
        /// </summary>
        private void ViewCreated()
        {
            lock (cache)
            {
                int num = liveViewsCounter + 1;
                liveViewsCounter = num;
                if (num == 1)
                {
                    foreach (Folder folder in cache.Keys)
                        ActivateFolder(folder);
                }
            }
        }

        /// <summary>
        /// The new provider gets the merged query before any folder is added, so each Add filters
        /// with it directly. It receives the originally added folders, and search folders are
        /// expanded again there.
        /// </summary>
        public IViewProvider CreateFilteredViewProvider(QueryDefinition queryDefinition)
        {
            AggregatedViewProvider aggregatedViewProvider = new AggregatedViewProvider(accountManager)
            {
                Query = QueryDefinition.Merge(this.Query, queryDefinition)
            };

            foreach (Folder folder in AggregatedFolders)
                aggregatedViewProvider.Add(folder);
            return aggregatedViewProvider;
        }

        /// <summary>
        /// When the counter reaches zero, all cached folders are deactivated. A negative counter
        /// means more disposals than creations, and the method throws.
        /// </summary>
        private void ViewDisposed()
        {
            lock (cache)
            {
                liveViewsCounter--;
                if (liveViewsCounter > 0)
                    return;

                if (liveViewsCounter < 0)
                    throw new InvalidOperationException();

                foreach (Folder folder in cache.Keys)
                    DeactivateFolder(folder);
            }
        }

        /// <summary>
        /// Only physical folders own item collections to activate. Each of the five item types
        /// checked here is activated separately, and only if the folder supports it.
        /// </summary>
        private void ActivateFolder(Folder folder)
        {
            if (!folder.IsPhysical)
                return;

            if (folder.SupportsItems<ContactItem>())
                folder.ContactItems.Activate(false);
            if (folder.SupportsItems<EventItem>())
                folder.EventItems.Activate(false);
            if (folder.SupportsItems<TaskItem>())
                folder.TaskItems.Activate(false);
            if (folder.SupportsItems<MailItem>())
                folder.MailItems.Activate(false);
            if (folder.SupportsItems<NoteItem>())
                folder.NoteItems.Activate(false);
        }

        /// <summary>
        /// Mirror of ActivateFolder for the same five item types, again skipping non-physical
        /// folders.
        /// </summary>
        private void DeactivateFolder(Folder folder)
        {
            if (!folder.IsPhysical)
                return;

            if (folder.SupportsItems<ContactItem>())
                folder.ContactItems.Deactivate(false);
            if (folder.SupportsItems<EventItem>())
                folder.EventItems.Deactivate(false);
            if (folder.SupportsItems<TaskItem>())
                folder.TaskItems.Deactivate(false);
            if (folder.SupportsItems<MailItem>())
                folder.MailItems.Deactivate(false);
            if (folder.SupportsItems<NoteItem>())
                folder.NoteItems.Deactivate(false);
        }

        public event EventHandler ViewVersionIdChanged;

        /// <summary>
        /// Collects the live folders of one account and exposes a single virtual all-items folder
        /// restricted to their combined conditions.
        /// </summary>
        private class AggregatedFolder
        {
            private readonly Folder aggregatedFolder;

            private readonly List<Folder> folders;

            public AggregatedFolder(IAccountWithFolder account)
            {
                aggregatedFolder = new Folder(account, FolderType.All, "");
                folders = new List<Folder>();
            }

            public void Add(Folder folder)
            {
                folders.Add(folder);
                BuildAggregatedFolder();
            }

            /// <summary>
            /// Returns whether the list is now empty. This is true even when the folder was not
            /// found in an already empty list.
            /// </summary>
            public bool Remove(Folder folder)
            {
                if (folders.Remove(folder))
                    BuildAggregatedFolder();
                return folders.Count == 0;
            }

            /// <summary>
            /// Rebuilt on every change. If any member has no query, the restriction is set to null
            /// instead of combined. Otherwise the members' conditions are joined with MatchAny, so
            /// members with conditions A and B give MatchAny(A, B).
            /// </summary>
            private void BuildAggregatedFolder()
            {
                if (folders.Any((Folder f) => f.Query == null))
                    aggregatedFolder.ChangeRestrictionQuery(null);
                else
                    aggregatedFolder.ChangeRestrictionQuery(new QueryDefinition(BooleanQuery.MatchAny(folders.Select((Folder f) => f.Query?.Condition).Where((QueryCondition c) => c != null).Cast<QueryCondition>().ToArray())));
            }

            public Folder Folder
            {
                get
                {
                    return aggregatedFolder;
                }
            }
        }
    }
}
