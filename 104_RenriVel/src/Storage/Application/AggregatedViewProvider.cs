namespace RenriVel.Storage.Application
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using Accounts;
    using Contact;
    using Conversation;
    using Event;
    using Mail;
    using Note;
    using Query;
    using Query.TextConversion;
    using RenriVel.Schedule.Recurrence;
    using Task;
    using Views;

    /// <summary>
    /// Represents a view provider that retrieves data from all accessible accounts.
    /// </summary>
    public class AggregatedViewProvider : IViewProvider
    {
        /// <summary>
        /// A list of aggregated folders per account that are combined to make up the aggregated folder.
        /// </summary>
        private readonly Dictionary<IAccountWithFolder, AggregatedFolder> cache2;

        /// <summary>
        /// A cache of folders based on a query that removes duplicate folders.
        /// </summary>
        private readonly Dictionary<Folder, Folder> cache;

        /// <summary>
        /// The search query.
        /// </summary>
        private QueryDefinition query;

        /// <summary>
        /// The version ID.
        /// </summary>
        private int versionId;

        /// <summary>
        /// A counter for views that are currently being used.
        /// </summary>
        private int liveViewsCounter;

        /// <summary>
        /// Initializes a new instance of the <see cref="AggregatedViewProvider"/> class.
        /// </summary>
        public AggregatedViewProvider()
        {
            this.cache = new Dictionary<Folder, Folder>();
            this.cache2 = new Dictionary<IAccountWithFolder, AggregatedFolder>();
        }

        /// <summary>
        /// Builds the cache.
        /// </summary>
        /// <param name="folders">The folders.</param>
        private void BuildCache(IEnumerable<Folder> folders)
        {
            // The lock on cache guards both dictionaries and liveViewsCounter; every method that
            // touches them takes it. Monitor locks are reentrant, so BuildCache can call Add,
            // which takes the same lock again.
            lock (this.cache)
            {
                this.cache2.Clear();
                this.cache.Clear();

                foreach (Folder folder in folders)
                {
                    // Add adds each folder again under the current Query, so the rebuilt entries
                    // match the new filter.
                    this.Add(folder);
                }
            }
        }

        /// <summary>
        /// Adds a search folder.
        /// Search folders cannot be cached because they can have different date intervals from parent folders.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <param name="parentQuery">The parent query.</param>
        private void AddSearchFolder(Folder folder, QueryDefinition parentQuery)
        {
            QueryTextAndFolders qtf = folder.QueryTextAndFolders;
            // Merge order is the provider query, then the folder's own query, then the saved
            // search text parsed for this folder's item type.
            QueryDefinition finalSearchQuery = QueryDefinition.Merge(QueryDefinition.Merge(this.Query, folder.Query), QueryTextConverter.StringToQuery(qtf.Text, folder.Type));

            if (parentQuery != null)
            {
                // When a saved search points at another saved search, the outer search's query is
                // merged in, so the inner results can only narrow.
                finalSearchQuery = QueryDefinition.Merge(finalSearchQuery, parentQuery);
            }

            // A null folder list means the search covers every account that supports the folder's
            // item type.
            if (qtf.Folders == null)
            {
                foreach (IAccountWithFolder account in Program.AccountManager.AccountsWithFolders.Where(a => a.SupportsItemType(folder.Type)))
                {
                    // The archive account is skipped unless the saved search asks for archives.
                    if (qtf.IncludeArchive || account != Program.AccountManager.ArchiveAccount)
                    {
                        if (!this.cache2.TryGetValue(account, out AggregatedFolder aggregatedFolder))
                        {
                            aggregatedFolder = new AggregatedFolder(account);
                            this.cache2.Add(account, aggregatedFolder);
                            // A new per-account entry changes FolderSet, so open views are stale.
                            // The version bump lets Add and Remove raise ViewVersionIdChanged.
                            this.versionId++;
                        }

                        // because this is aggregated, we should exclude trash and spam folder unless they are specified in query
                        // (we use folder ID instead of flag to make things faster)
                        QueryDefinition queryDefinition = finalSearchQuery;
                        // Each special folder is excluded only if the account has one. An account
                        // without a junk folder still has its trash excluded.
                        if (!qtf.IncludeTrashAndSpam)
                        {
                            Folder spamFolder = account.GetSpecialFolder(SpecialFolderType.JunkEmail);
                            if (spamFolder != null)
                            {
                                queryDefinition = QueryDefinition.Merge(queryDefinition, new QueryDefinition(new NotQuery(new FolderIdQuery(spamFolder.Oid))));
                            }

                            Folder trashFolder = account.GetSpecialFolder(SpecialFolderType.DeletedItems);
                            if (trashFolder != null)
                            {
                                queryDefinition = QueryDefinition.Merge(queryDefinition, new QueryDefinition(new NotQuery(new FolderIdQuery(trashFolder.Oid))));
                            }
                        }

                        if (!qtf.IncludeInternal)
                        {
                            // Internal folders are excluded by flag rather than by id, because an
                            // account may have any number of them.
                            queryDefinition = QueryDefinition.Merge(queryDefinition, new QueryDefinition(new NotQuery(new FolderFlagsQuery(FolderFlags.Internal))));
                        }

                        // Each account's search runs over its all-items folder, narrowed by the
                        // merged query.
                        aggregatedFolder.Add(account.FolderCache.AllItemFolder.CreateFilteredFolder(queryDefinition, false));
                    }
                }
            }
            else
            {
                ICollection<Folder> folders = qtf.Folders;
                if (qtf.IncludeArchive)
                {
                    // Union drops duplicates, so a folder listed both directly and as its own
                    // archive target is searched once. Folders with no archiving folder yield null
                    // and are filtered out.
                    folders = folders.Union(folders.Select(f => Program.AccountManager.GetArchivingFolder(f, false)).Where(f => f != null)).ToList();
                }

                foreach (Folder saveSearchFolder in folders.Where(f => f.QueryTextAndFolders != null))
                {
                    // Nested saved searches recurse with this search's merged query as their
                    // parent.
                    this.AddSearchFolder(saveSearchFolder, finalSearchQuery);
                }

                // Non-physical folders cannot be matched by folder id, so each one is filtered on
                // its own.
                foreach (Folder nonMailFolder in folders.Where(f => f.QueryTextAndFolders == null && !f.IsPhysical))
                {
                    if (!this.cache2.TryGetValue(nonMailFolder.Account, out AggregatedFolder aggregatedFolder))
                    {
                        aggregatedFolder = new AggregatedFolder(nonMailFolder.Account);
                        this.cache2.Add(nonMailFolder.Account, aggregatedFolder);
                        this.versionId++;
                    }

                    aggregatedFolder.Add(nonMailFolder.CreateFilteredFolder(finalSearchQuery, false));
                }

                // Physical folders are grouped per account into one filtered folder. For example,
                // three folders of one account become a single FolderIdQuery holding three Oids.
                foreach (var foldersPerAccount in folders.Where(f => f.QueryTextAndFolders == null && f.IsPhysical).GroupBy(f => f.Account))
                {
                    IAccountWithFolder account = foldersPerAccount.Key;
                    if (!this.cache2.TryGetValue(account, out AggregatedFolder aggregatedFolder))
                    {
                        aggregatedFolder = new AggregatedFolder(account);
                        this.cache2.Add(account, aggregatedFolder);
                        this.versionId++;
                    }

                    // A fresh all-items folder serves as the base. The FolderIdQuery below
                    // restricts it to the listed folders.
                    Folder all = new Folder(account, FolderType.AllItem, string.Empty);

                    QueryDefinition queryDefinition;
                    if (finalSearchQuery != null)
                    {
                        // Virtual items are excluded, and the saved search's limit and order carry
                        // over to the combined query.
                        queryDefinition = new QueryDefinition(
                            BooleanQuery.MatchAll(
                                new FolderIdQuery(foldersPerAccount.Select(f => f.Oid).ToArray()),
                                new NotQuery(new ItemFlagsQuery(ItemFlags.Virtual)),
                                finalSearchQuery.Condition),
                            finalSearchQuery.Limit,
                            finalSearchQuery.Order);
                    }
                    else
                    {
                        queryDefinition = new QueryDefinition(
                            BooleanQuery.MatchAll(
                                new FolderIdQuery(foldersPerAccount.Select(f => f.Oid).ToArray()),
                                new NotQuery(new ItemFlagsQuery(ItemFlags.Virtual))));
                    }

                    aggregatedFolder.Add(all.CreateFilteredFolder(queryDefinition, false));
                }
            }
        }

        /// <summary>
        /// This function notifies the parent that View Version ID has been changed so that the parent can reaload the view if needed.
        /// </summary>
        private void OnViewVersionIdChanged()
        {
            this.ViewVersionIdChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Adds the specified folder to the aggregated folders.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns><c>true</c> if folder was added; otherwise <c>false</c>.</returns>
        public bool Add(Folder folder)
        {
            bool result;
            int oldVersionId = this.versionId;
            lock (this.cache)
            {
                // Adding a folder that is already present changes nothing and returns false.
                if (!this.cache.ContainsKey(folder))
                {
                    // We have to add watcher before building cache because if actual folder is long, we cannot be sure the new items added during the build are already included in the data that was retrieved.
                    if (this.liveViewsCounter > 0)
                    {
                        this.ActivateFolder(folder);
                    }

                    if (folder.QueryTextAndFolders != null)
                    {
                        this.AddSearchFolder(folder, null);
                        // A null value marks a search folder. Remove relies on this to know the
                        // entry cannot be removed piece by piece.
                        this.cache.Add(folder, null);
                    }
                    else
                    {
                        IAccountWithFolder account = folder.Account;
                        // Without a provider query the folder is used as is, so its entry in cache
                        // maps to itself.
                        Folder filteredFolder = this.Query == null ? folder : folder.CreateFilteredFolder(this.Query, false);
                        if (!this.cache2.TryGetValue(account, out AggregatedFolder aggregatedFolder))
                        {
                            aggregatedFolder = new AggregatedFolder(account);
                            this.cache2.Add(account, aggregatedFolder);
                            this.versionId++;
                        }

                        aggregatedFolder.Add(filteredFolder);

                        this.cache.Add(folder, filteredFolder);
                    }

                    result = true;
                }
                else
                {
                    result = false;
                }
            }

            // The event is raised outside the lock, and only when a new per-account entry was
            // created.
            if (oldVersionId != this.versionId)
            {
                this.OnViewVersionIdChanged();
            }

            return result;
        }

        /// <summary>
        /// Removes the specified folder from the aggregated folders.
        /// </summary>
        /// <param name="folder">The folder.</param>
        /// <returns><c>true</c> if folder was removed; otherwise <c>false</c>.</returns>
        public bool Remove(Folder folder)
        {
            bool result;
            int oldVersionId = this.versionId;
            lock (this.cache)
            {
                // The value found here tells apart a search folder (null) from an ordinary one.
                if (this.cache.TryGetValue(folder, out Folder filteredFolder))
                {
                    this.cache.Remove(folder);

                    if (this.liveViewsCounter > 0)
                    {
                        this.DeactivateFolder(folder);
                    }

                    if (filteredFolder == null)
                    {
                        // it was a search folder, remove all.
                        this.BuildCache(this.cache.Keys.ToList());
                        this.versionId++;
                    }
                    else
                    {
                        IAccountWithFolder account = filteredFolder.Account;

                        if (this.cache2.TryGetValue(account, out AggregatedFolder aggregatedFolder))
                        {
                            // AggregatedFolder.Remove returns true when its list is now empty, not
                            // when something was removed. Only then is the account's entry
                            // dropped.
                            if (aggregatedFolder.Remove(filteredFolder))
                            {
                                this.cache2.Remove(account);
                                this.versionId++;
                            }
                        }
                    }

                    result = true;
                }
                else
                {
                    result = false;
                }
            }

            if (oldVersionId != this.versionId)
            {
                this.OnViewVersionIdChanged();
            }

            return result;
        }

        /// <summary>
        /// Clears the specified folders without notifing the parent provider that the provider has changed.
        /// </summary>
        private void ClearInternal()
        {
            lock (this.cache)
            {
                // Folders are deactivated only while views are live, matching the activation done
                // in Add and ViewCreated.
                if (this.liveViewsCounter > 0)
                {
                    foreach (Folder folder in this.cache.Keys)
                    {
                        this.DeactivateFolder(folder);
                    }
                }

                this.cache.Clear();
                this.cache2.Clear();
                // No event is raised here. Clear raises it itself, and ClearAndAdd leaves it to
                // Add.
                this.versionId++;
            }
        }

        /// <summary>
        /// Clears this instance of the provider.
        /// </summary>
        public void Clear()
        {
            this.ClearInternal();
            this.OnViewVersionIdChanged();
        }

        /// <summary>
        /// Clears the current folders from the provider and adds the specified folder.
        /// </summary>
        /// <param name="folder">The folder.</param>
        public void ClearAndAdd(Folder folder)
        {
            this.ClearInternal();
            this.Add(folder);
        }

        /// <summary>
        /// Gets the folder set.
        /// </summary>
        /// <value>The folder set.</value>
        private IEnumerable<Folder> FolderSet
        {
            get
            {
                lock (this.cache)
                {
                    // The combined folders are copied to an array under the lock, so views are
                    // built outside the lock from a stable list.
                    return this.cache2.Values.Select(af => af.Folder).ToArray();
                }
            }
        }

        /// <summary>
        /// Creates a contact view that can filter and sort items in folders.
        /// </summary>
        /// <param name="dispatcher">A UI dispatcher.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <param name="sortFields">A list of sort fields.</param>
        /// <returns>A <see cref="ICollectionView{T}"/> instance.</returns>
        public ICollectionView<ContactItem> CreateContactView(IUIDispatcher dispatcher, CancellationToken cancellationToken, params SortField[] sortFields)
        {
            SortKeyComparer comparer = new SortKeyComparer(sortFields);

            var result = new AggregatedCollectionView<ContactItem>(
                dispatcher, 
                (a, b) => comparer.Compare(a.SortKey, b.SortKey),
                new ContactItem(),
                true,
                this.FolderSet.Select(f => f.CreateContactView(dispatcher, cancellationToken, sortFields)));

            lock (this.cache)
            {
                // The view counter and the Disposed handler are set up under the same lock as
                // folder activation, so a concurrent Add sees a consistent counter.
                this.ViewCreated();

                result.Disposed += (_, _) =>
                {
                    this.ViewDisposed();
                };
            }

            return result;
        }

        /// <summary>
        /// Creates a mail view that can filter and sort items in folders.
        /// </summary>
        /// <param name="dispatcher">A UI dispatcher.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <param name="viewModifiers">view modifiers</param>
        /// <param name="sortFields">A list of sort fields.</param>
        /// <returns>A <see cref="ICollectionView{T}"/> instance.</returns>
        public ICollectionView<MailItem> CreateMailView(IUIDispatcher dispatcher, CancellationToken cancellationToken, ViewModifiers viewModifiers, params SortField[] sortFields)
        {
            SortKeyComparer comparer = new SortKeyComparer(sortFields);

            var result = new AggregatedCollectionView<MailItem>(
                dispatcher,
                (a, b) => comparer.Compare(a.SortKey, b.SortKey),
                new MailItem(),
                true,
                this.FolderSet.Select(f => f.CreateMailView(dispatcher, cancellationToken, viewModifiers, sortFields)));

            lock (this.cache)
            {
                this.ViewCreated();

                result.Disposed += (_, _) =>
                {
                    this.ViewDisposed();
                };
            }

            return result;
        }

        /// <summary>
        /// Creates a conversation view that can filter and sort items in folders.
        /// </summary>
        /// <param name="dispatcher">A UI dispatcher.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <param name="viewModifiers">view modifiers</param>
        /// <param name="sortFields">A list of sort fields.</param>
        /// <returns>A <see cref="ICollectionView{T}"/> instance.</returns>
        public ICollectionView<ConversationItem> CreateConversationView(IUIDispatcher dispatcher, CancellationToken cancellationToken, ViewModifiers viewModifiers, params SortField[] sortFields)
        {
            SortKeyComparer comparer = new SortKeyComparer(sortFields);

            var result = new AggregatedCollectionView<ConversationItem>(
                dispatcher,
                (a, b) => comparer.Compare(a.SortKey, b.SortKey),
                new ConversationItem(),
                true,
                this.FolderSet.Select(f => f.CreateConversationView(dispatcher, cancellationToken, viewModifiers, sortFields)));

            lock (this.cache)
            {
                this.ViewCreated();

                result.Disposed += (_, _) =>
                {
                    this.ViewDisposed();
                };
            }

            return result;
        }

        /// <summary>
        /// Creates a event view that can filter and sort items in folders.
        /// </summary>
        /// <param name="dispatcher">A UI dispatcher.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <param name="timeInterval">timeInterval</param>
        /// <param name="sortFields">A list of sort fields.</param>
        /// <returns>A <see cref="ICollectionView{T}"/> instance.</returns>
        public ICollectionView<EventItem> CreateEventView(IUIDispatcher dispatcher, CancellationToken cancellationToken, TimeInterval[] timeInterval, params SortField[] sortFields)
        {
            SortKeyComparer comparer = new SortKeyComparer(sortFields);

            AggregatedCollectionView<EventItem> result = new AggregatedCollectionView<EventItem>(
                dispatcher,
                (a, b) => comparer.Compare(a.SortKey, b.SortKey),
                new EventItem(),
                true,
                this.FolderSet.Select(f => f.CreateEventView(dispatcher, cancellationToken, timeInterval, sortFields)));

            lock (this.cache)
            {
                this.ViewCreated();

                result.Disposed += (_, _) =>
                {
                    this.ViewDisposed();
                };
            }

            return result;
        }

        /// <summary>
        /// Creates a task view that can filter and sort items in folders.
        /// </summary>
        /// <param name="dispatcher">A UI dispatcher.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <param name="timeInterval">timeInterval</param>
        /// <param name="occurrenceCount">The maximum number of occurrences used to expand a recurring item.</param>
        /// <param name="sortFields">A list of sort fields.</param>
        /// <returns>A <see cref="ICollectionView{T}"/> instance.</returns>
        public ICollectionView<TaskItem> CreateTaskView(IUIDispatcher dispatcher, CancellationToken cancellationToken, TimeInterval[] timeInterval, int occurrenceCount, params SortField[] sortFields)
        {
            SortKeyComparer comparer = new SortKeyComparer(sortFields);

            var result = new AggregatedCollectionView<TaskItem>(
                dispatcher, 
                (a, b) => comparer.Compare(a.SortKey, b.SortKey),
                new TaskItem(),
                true,
                this.FolderSet.Select(f => f.CreateTaskView(dispatcher, cancellationToken, timeInterval, occurrenceCount, sortFields)));

            lock (this.cache)
            {
                this.ViewCreated();

                result.Disposed += (_, _) =>
                {
                    this.ViewDisposed();
                };
            }

            return result;
        }

        /// <summary>
        /// Creates a note view that can filter and sort items in folders.
        /// </summary>
        /// <param name="dispatcher">A UI dispatcher.</param>
        /// <param name="cancellationToken">A cancellation token.</param>
        /// <param name="sortFields">A list of sort fields.</param>
        /// <returns>A <see cref="ICollectionView{T}"/> instance.</returns>
        public ICollectionView<NoteItem> CreateNoteView(IUIDispatcher dispatcher, CancellationToken cancellationToken, params SortField[] sortFields)
        {
            SortKeyComparer comparer = new SortKeyComparer(sortFields);

            var result = new AggregatedCollectionView<NoteItem>(
                dispatcher, 
                (a, b) => comparer.Compare(a.SortKey, b.SortKey),
                new NoteItem(),
                true,
                this.FolderSet.Select(f => f.CreateNoteView(dispatcher, cancellationToken, sortFields)));

            lock (this.cache)
            {
                this.ViewCreated();

                result.Disposed += (_, _) =>
                {
                    this.ViewDisposed();
                };
            }

            return result;
        }

        public ICollectionView<IndexedAttachment.IndexedAttachmentItem> CreateIndexedAttachmentView(IUIDispatcher dispatcher, CancellationToken cancellationToken, params SortField[] sortFields)
        {
            SortKeyComparer comparer = new SortKeyComparer(sortFields);

            var result = new AggregatedCollectionView<IndexedAttachment.IndexedAttachmentItem>(
                dispatcher,
                (a, b) => comparer.Compare(a.SortKey, b.SortKey),
                new IndexedAttachment.IndexedAttachmentItem(),
                true,
                this.FolderSet.Select(f => f.CreateIndexedAttachmentView(dispatcher, cancellationToken, sortFields)));

            lock (this.cache)
            {
                this.ViewCreated();

                result.Disposed += (_, _) =>
                {
                    this.ViewDisposed();
                };
            }

            return result;
        }

        /// <summary>
        /// Invoked when the value of the <see cref="IViewProvider.ViewVersionId"/> property has changed.
        /// </summary>
        public event EventHandler ViewVersionIdChanged;

        /// <summary>
        /// Gets the version id of the current view.
        /// </summary>
        /// <remarks>
        /// When the generated data of the provider changes, this value should change to indicate that
        /// new data has been generated.
        /// </remarks>
        public object ViewVersionId => this.versionId;

        /// <summary>
        /// Gets aggregated folders.
        /// </summary>
        /// <value>The aggregated folders.</value>
        public IEnumerable<Folder> AggregatedFolders => this.cache.Keys;

        /// <summary>
        /// Gets or sets the query.
        /// </summary>
        /// <value>The query.</value>
        public QueryDefinition Query
        {
            get
            {
                return this.query;
            }

            set
            {
                // Changing the query invalidates every filtered folder, so all added folders are
                // rebuilt. The version always changes, even if no per-account entry did.
                this.query = value;

                // clear aggregated folders. The set of folders might change
                this.BuildCache(this.cache.Keys.ToList());
                this.versionId++;
                this.OnViewVersionIdChanged();
            }
        }

        /// <summary>
        /// Called when a new view has been created.
        /// </summary>
        private void ViewCreated()
        {
            lock (this.cache)
            {
                // Only the first live view activates the folders. Later views share the same
                // watchers.
                if (++this.liveViewsCounter == 1)
                {
                    foreach (Folder folder in this.cache.Keys)
                    {
                        this.ActivateFolder(folder);
                    }
                }
            }
        }

        /// <summary>
        /// Called when a view has been disposed.
        /// </summary>
        private void ViewDisposed()
        {
            lock (this.cache)
            {
                this.liveViewsCounter--;

                // Folders stay active until the last live view is disposed.
                if (this.liveViewsCounter > 0)
                {
                    return;
                }

                if (this.liveViewsCounter < 0)
                {
                    // A negative counter means more disposals than creations were reported.
                    throw new InvalidOperationException();
                }

                foreach (Folder folder in this.cache.Keys)
                {
                    this.DeactivateFolder(folder);
                }
            }
        }

        private void ActivateFolder(Folder folder)
        {
            // Non-physical folders have no item stores of their own to watch.
            if (!folder.IsPhysical)
            {
                return;
            }

            if (folder.SupportsItems<ContactItem>())
            {
                folder.ContactItems.Activate();
            }

            if (folder.SupportsItems<EventItem>())
            {
                folder.EventItems.Activate();
            }

            if (folder.SupportsItems<TaskItem>())
            {
                folder.TaskItems.Activate();
            }

            if (folder.SupportsItems<MailItem>())
            {
                folder.MailItems.Activate();
            }

            if (folder.SupportsItems<NoteItem>())
            {
                folder.NoteItems.Activate();
            }
        }

        private void DeactivateFolder(Folder folder)
        {
            if (!folder.IsPhysical)
            {
                return;
            }

            if (folder.SupportsItems<ContactItem>())
            {
                folder.ContactItems.Deactivate();
            }

            if (folder.SupportsItems<EventItem>())
            {
                folder.EventItems.Deactivate();
            }

            if (folder.SupportsItems<TaskItem>())
            {
                folder.TaskItems.Deactivate();
            }

            if (folder.SupportsItems<MailItem>())
            {
                folder.MailItems.Deactivate();
            }

            if (folder.SupportsItems<NoteItem>())
            {
                folder.NoteItems.Deactivate();
            }
        }

        private class AggregatedFolder
        {
            private Folder aggregatedFolder;
            private List<Folder> folders;

            /// <summary>
            /// The combined folder is an all-items folder of the account, narrowed by a restriction
            /// query built from the member folders.
            /// </summary>
            public AggregatedFolder(IAccountWithFolder account)
            {
                this.aggregatedFolder = new Folder(account, FolderType.AllItem, string.Empty);
                this.folders = new List<Folder>();
            }

            public void Add(Folder folder)
            {
                this.folders.Add(folder);
                this.BuildAggregatedFolder();
            }

            public bool Remove(Folder folder)
            {
                if (this.folders.Remove(folder))
                {
                    this.BuildAggregatedFolder();
                }

                // The return value is true when no member folders remain, even if the given folder
                // was not in the list.
                return this.folders.Count == 0;
            }

            private void BuildAggregatedFolder()
            {
                // If any member folder is unfiltered, the account's whole content is shown.
                if (this.folders.Any(f => f.Query == null))
                {
                    // if one of the folders is not a search folder, display all item in this folder
                    this.aggregatedFolder.ChangeRestrictionQuery(null);
                }
                else
                {
                    // Otherwise the member conditions are OR-ed together. For example, members
                    // with conditions A and B give A OR B.
                    this.aggregatedFolder.ChangeRestrictionQuery(new QueryDefinition(BooleanQuery.MatchAny(this.folders.Select(f => f.Query.Condition).ToArray())));
                }
            }

            public Folder Folder => this.aggregatedFolder;
        }
    }
}
