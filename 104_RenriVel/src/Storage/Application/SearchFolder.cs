/*
 * SearchFolder shows a set of monitored folders as one folder that has no parent. It does this by
 * setting RestrictionQuery from the monitored folders' query conditions, merged with the folder's
 * own search query. Each monitored folder gets weak handlers: property changes are raised again
 * from this folder, and query changes queue a refresh of the restriction. Folders made by
 * CreateFilteredFolder copy the base folder's monitored list, and add or remove folders whenever
 * the base folder does. The event, contact and task item collections activate the matching
 * collection of every monitored folder while they are active, including folders added later.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;

using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Task;
using RenriVel.Schedule.Recurrence;
using RenriVel.Utils;

namespace RenriVel.Storage.Application
{
    /// <summary>
    /// A SearchFolder is defined as set of other folders, the "monitored folders"
    /// which define the messages and subfolders of the folder. SearchFolders do not
    /// have parents.
    /// </summary>
    public class SearchFolder : Folder
    {
        /// <summary>
        /// Negation of the always-true condition; RefreshQuery uses it as the restriction while no
        /// folder is monitored, and the search query is then ignored.
        /// </summary>
        private static QueryDefinition emptyQuery = new QueryDefinition(new NotQuery(new TrueQuery()));
        /// <summary>
        /// Used as the aggregate part of the restriction as soon as any monitored folder has a null
        /// Query.
        /// </summary>
        private static QueryDefinition fullQuery = new QueryDefinition(new TrueQuery());

        /// <summary>
        /// The activated flag lets folders added or removed while this collection is active have
        /// their event collections activated or deactivated too. Example: activated with A and B,
        /// then C added, so C is activated; a later deactivate then reaches A, B and C through
        /// AggregatedFolders.
        /// </summary>
        private class SearchEventItemCollection : EventItemCollection
        {
            bool activated;

            internal SearchEventItemCollection(SearchFolder folder)
                : base(folder)
            {
                // These are plain subscriptions to the owning folder's own events, so they do not
                // keep any other object alive.
                folder.AddedMonitoredFolder += folder_AddedMonitoredFolder;
                folder.RemovedMonitoredFolder += folder_RemovedMonitoredFolder;
            }

            protected override void ActivateInternal()
            {
                activated = true;

                // AggregatedFolders returns a snapshot taken under the instance lock, so a folder
                // added or removed during this loop does not break the enumeration.
                foreach (Folder subFolder in ((SearchFolder)folder).AggregatedFolders)
                {
                    subFolder.EventItems.Activate();
                }

                // The monitored folders are activated before the base activation runs.
                base.ActivateInternal();
            }

            protected override void DeactivateInternal()
            {
                activated = false;

                foreach (Folder subFolder in ((SearchFolder)folder).AggregatedFolders)
                {
                    subFolder.EventItems.Deactivate();
                }

                base.DeactivateInternal();
            }

            void folder_AddedMonitoredFolder(object sender, FolderEventArgs e)
            {
                if (activated)
                {
                    e.Folder.EventItems.Activate();
                }
            }

            void folder_RemovedMonitoredFolder(object sender, FolderEventArgs e)
            {
                if (activated)
                {
                    e.Folder.EventItems.Deactivate();
                }
            }	
        }

        /// <summary>
        /// Follows the same activation pattern as SearchEventItemCollection, applied to
        /// ContactItems of each monitored folder.
        /// </summary>
        private class SearchContactItemCollection : ContactItemCollection
        {
            bool activated;

            internal SearchContactItemCollection(SearchFolder folder)
                : base(folder)
            {
                folder.AddedMonitoredFolder += folder_AddedMonitoredFolder;
                folder.RemovedMonitoredFolder += folder_RemovedMonitoredFolder;
            }

            protected override void ActivateInternal()
            {
                activated = true;

                foreach (Folder subFolder in ((SearchFolder)folder).AggregatedFolders)
                {
                    subFolder.ContactItems.Activate();
                }

                base.ActivateInternal();
            }

            protected override void DeactivateInternal()
            {
                activated = false;

                foreach (Folder subFolder in ((SearchFolder)folder).AggregatedFolders)
                {
                    subFolder.ContactItems.Deactivate();
                }

                base.DeactivateInternal();
            }

            void folder_AddedMonitoredFolder(object sender, FolderEventArgs e)
            {
                if (activated)
                {
                    e.Folder.ContactItems.Activate();
                }
            }

            void folder_RemovedMonitoredFolder(object sender, FolderEventArgs e)
            {
                if (activated)
                {
                    e.Folder.ContactItems.Deactivate();
                }
            }
        }

        /// <summary>
        /// Follows the same activation pattern as SearchEventItemCollection, applied to TaskItems
        /// of each monitored folder.
        /// </summary>
        private class SearchTaskItemCollection : TaskItemCollection
        {
            bool activated;

            internal SearchTaskItemCollection(SearchFolder folder)
                : base(folder)
            {
                folder.AddedMonitoredFolder += folder_AddedMonitoredFolder;
                folder.RemovedMonitoredFolder += folder_RemovedMonitoredFolder;
            }

            protected override void ActivateInternal()
            {
                activated = true;

                foreach (Folder subFolder in ((SearchFolder)folder).AggregatedFolders)
                {
                    subFolder.TaskItems.Activate();
                }

                base.ActivateInternal();
            }

            protected override void DeactivateInternal()
            {
                activated = false;

                foreach (Folder subFolder in ((SearchFolder)folder).AggregatedFolders)
                {
                    subFolder.TaskItems.Deactivate();
                }

                base.DeactivateInternal();
            }

            void folder_AddedMonitoredFolder(object sender, FolderEventArgs e)
            {
                if (activated)
                {
                    e.Folder.TaskItems.Activate();
                }
            }

            void folder_RemovedMonitoredFolder(object sender, FolderEventArgs e)
            {
                if (activated)
                {
                    e.Folder.TaskItems.Deactivate();
                }
            }
        }

        /// <summary>
        /// Holds weak references to the delegates attached to one monitored folder, so
        /// DetachFolderCallbacks can unsubscribe them later; each getter returns null once its
        /// target has been collected.
        /// </summary>
        protected class FolderCallbacks
        {
            WeakReference propertyChanged;
            WeakReference queryChanging;
            WeakReference queryChanged;

            /// <summary>
            /// Initializes a new instance of the FolderCallbacks class.
            /// </summary>
            /// <param name="propertyChanged"></param>
            /// <param name="queryChanging"></param>
            /// <param name="queryChanged"></param>
            public FolderCallbacks(PropertyChangedEventHandler[] propertyChanged,
                EventHandler<Folder.QueryChangeEventArgs> queryChanging,
                EventHandler<Folder.QueryChangeEventArgs> queryChanged)
            {
                // The property-changed handler is stored as the one-element array built in
                // AttachFolderCallbacks, not as the delegate itself.
                this.propertyChanged = new WeakReference(propertyChanged);
                this.queryChanging = new WeakReference(queryChanging);
                this.queryChanged = new WeakReference(queryChanged);
            }

            public PropertyChangedEventHandler[] PropertyChanged
            {
                get
                {
                    return this.propertyChanged.Target as PropertyChangedEventHandler[];
                }
            }

            public EventHandler<Folder.QueryChangeEventArgs> QueryChanging
            {
                get
                {
                    return this.queryChanging.Target as EventHandler<Folder.QueryChangeEventArgs>;
                }
            }

            public EventHandler<Folder.QueryChangeEventArgs> QueryChanged
            {
                get
                {
                    return this.queryChanged.Target as EventHandler<Folder.QueryChangeEventArgs>;
                }
            }
        }

        /// <summary>
        /// Notify when a folder has been added.
        /// </summary>
        protected event EventHandler<FolderEventArgs> AddedMonitoredFolder;
        /// <summary>
        /// Raised inside RemoveMonitoredFolder after the folder is detached and the query
        /// refreshed; filtered folders and the item collections listen to it.
        /// </summary>
        protected event EventHandler<FolderEventArgs> RemovedMonitoredFolder;

        /// <summary>
        /// aggregatedFolders and folderCallbacks are changed together under instanceLock, so a
        /// folder appears in both or in neither; the dictionary key check is what blocks
        /// duplicates.
        /// </summary>
        protected List<Folder> aggregatedFolders;
        protected Dictionary<Folder, FolderCallbacks> folderCallbacks;
        /// <summary>
        /// Extra filter merged into every restriction; the public constructor leaves it unset, and
        /// the filtered constructor sets it.
        /// </summary>
        private QueryDefinition searchQuery;
        protected TimeInterval[] boundaries;

        /// <summary>
        /// Initializes a new instance of the SearchFolder class.
        /// </summary>
        /// <param name="type"></param>
        public SearchFolder(FolderType type)
            : base(new RenriVel.Storage.Data.FolderRepositoryItem(0, "SearchFolder", '/', null, FolderFlags.NoInferiors, null, null, 0, 0, null, null, null))
        {
            // The folder type is stored as a long property; filtered folders copy it from their
            // base folder.
            this.dataObject.Properties.Add("type", (long)type);

            this.aggregatedFolders = new List<Folder>();
            this.folderCallbacks = new Dictionary<Folder, FolderCallbacks>();

            // Weak subscription to the static RemoveFolder event, with a lambda the helper can use
            // to detach the handler from that static event.
            Folder.RemoveFolder += 
                EventHandlerUtils.MakeWeak<FolderEventArgs>(Folder_RemoveFolder,
                    eh => Folder.RemoveFolder -= eh);

            // No folders are monitored yet, so this sets the restriction to emptyQuery.
            this.RefreshQuery();
        }

        /// <summary>
        /// Constructor for a searchfolder filtered from another search folder.
        /// </summary>
        /// <param name="baseFolder"></param>
        /// <param name="query"></param>
        private SearchFolder(SearchFolder baseFolder, QueryDefinition query)
            : base(new RenriVel.Storage.Data.FolderRepositoryItem(0, "FilteredSearchFolder", '/', null, FolderFlags.NoInferiors, null, null, 0, 0, null, null, null))
        {
            // The filtered constructor has the same type as its base and starts with a copy of the
            // base's monitored folders.
            this.dataObject.Properties.Add("type", (long)baseFolder.Type);

            // copy the aggregated folders and attach callbacks
            this.aggregatedFolders = new List<Folder>(baseFolder.aggregatedFolders);
            this.folderCallbacks = new Dictionary<Folder, FolderCallbacks>();
            // Callbacks for copied folders are attached directly; no AddedMonitoredFolder event is
            // raised and Synchronize is not called for them.
            foreach (Folder subFolder in aggregatedFolders)
            {
                this.folderCallbacks.Add(subFolder, AttachFolderCallbacks(subFolder));
            }

            // merge queries
            this.searchQuery = (query != null) ?
                QueryDefinition.Merge(query, baseFolder.searchQuery) :
                baseFolder.searchQuery;
            // Called only after searchQuery is set, so the merged filter is part of the first
            // restriction.
            this.RefreshQuery();

            // monitor base folder for additions and removals
            baseFolder.AddedMonitoredFolder +=
                EventHandlerUtils.MakeWeak<FolderEventArgs>(baseFolder_AddedMonitoredFolder,
                    eh => baseFolder.AddedMonitoredFolder -= eh);
            // Removals from the base go through RemoveMonitoredFolder, which ignores folders this
            // instance does not monitor.
            baseFolder.RemovedMonitoredFolder +=
                EventHandlerUtils.MakeWeak<FolderEventArgs>(baseFolder_RemovedMonitoredFolder,
                    eh => baseFolder.RemovedMonitoredFolder -= eh);
            Folder.RemoveFolder +=
                EventHandlerUtils.MakeWeak<FolderEventArgs>(Folder_RemoveFolder,
                    eh => Folder.RemoveFolder -= eh);
        }

        /// <inheritdoc />
        public void AddMonitoredFolder(Folder folder)
        {
            // Adding a folder that is already monitored returns early, with no event and no
            // Synchronize call.
            lock (this.instanceLock)
            {
                if (this.folderCallbacks.ContainsKey(folder))
                {
                    return;
                }

                // Attaching, query refresh and the event run inside one EventScope, the same kind
                // of scope whose queue aggregatedFolder_QueryChanged uses for deferred refreshes.
                using (EventScope scope = new EventScope())
                {
                    // monitor the folder
                    this.folderCallbacks.Add(folder, AttachFolderCallbacks(folder));
                    this.aggregatedFolders.Add(folder);

                    // The refresh comes before the event, so handlers already see the new
                    // RestrictionQuery.
                    this.RefreshQuery();

                    // raise event
                    if (this.AddedMonitoredFolder != null)
                    {
                        // Filtered folders built on this one react by adding the same folder, and
                        // active item collections activate its items.
                        this.AddedMonitoredFolder(this, new FolderEventArgs(folder));
                    }
                }
            }

            // ensure messages of subfolder are pulled in (async)
            folder.Synchronize();
        }

        /// <inheritdoc />
        public void RemoveMonitoredFolder(Folder folder)
        {
            FolderCallbacks callbacks;

            lock (instanceLock)
            {
                // A folder that is not monitored is ignored with no event.
                if (this.folderCallbacks.TryGetValue(folder, out callbacks))
                {
                    using (EventScope scope = new EventScope())
                    {
                        // stop monitoring the folder
                        this.folderCallbacks.Remove(folder);
                        this.aggregatedFolders.Remove(folder);
                        // Unsubscribes through the weakly held delegates; any that have already
                        // been collected are skipped.
                        DetachFolderCallbacks(folder, callbacks);

                        this.RefreshQuery();

                        // raise event
                        if (this.RemovedMonitoredFolder != null)
                        {
                            this.RemovedMonitoredFolder(this, new FolderEventArgs(folder));
                        }
                    }
                }
            }
        }
        
        /// <summary>
        /// Gets the collection of monitored folders.
        /// </summary>
        public System.Collections.Generic.ICollection<Folder> AggregatedFolders
        {
            get
            {
                ICollection<Folder> ret;
                lock (instanceLock)
                {
                    // Copied under the lock and wrapped read-only, so callers cannot change the
                    // list and do not see later additions.
                    List<Folder> subfolders = new List<Folder>(this.aggregatedFolders);
                    ret = subfolders.AsReadOnly();
                }
                return ret;
            }
        }

        /// <inheritdoc />
        public override Folder CreateFilteredFolder(QueryDefinition query)
        {
            // A null query makes the new folder reuse this folder's search query unchanged;
            // FilterParent links it back to this folder.
            return new SearchFolder(this, query) { FilterParent = this };
        }

        #region Events

        /// <summary>
        /// Subscribed only so that detaching stays symmetric; no work happens before a monitored
        /// folder's query changes.
        /// </summary>
        private void aggregatedFolder_QueryChanging(object sender, Folder.QueryChangeEventArgs e)
        {
        }

        private void aggregatedFolder_QueryChanged(object sender, Folder.QueryChangeEventArgs e)
        {
            // The refresh is queued on the event's scope, not run at once, so it happens when that
            // scope processes its queue.
            e.Scope.Enqueue(new MethodInvoker(delegate
            {
                this.RefreshQuery();
            }));
        }

        private FolderCallbacks AttachFolderCallbacks(Folder folder)
        {
            // A one-element array lets the unsubscribe lambda refer to the wrapper delegate, which
            // is only created on the next line; the same array is later stored in FolderCallbacks.
            PropertyChangedEventHandler[] propertyChangedDelegates = new PropertyChangedEventHandler[1];
            EventHandler<PropertyChangedEventArgs> propertyChangedEventHandler =
                EventHandlerUtils.MakeWeak<PropertyChangedEventArgs>(
                    folder_PropertyChanged,
                    eh => folder.PropertyChanged -= propertyChangedDelegates[0]);
            // The wrapper adapts the PropertyChangedEventHandler signature to the weak
            // EventHandler and passes null as the sender.
            propertyChangedDelegates[0] = delegate(object sender, PropertyChangedEventArgs e) { propertyChangedEventHandler(null, e); };
            folder.PropertyChanged += propertyChangedDelegates[0];


            EventHandler<Folder.QueryChangeEventArgs> queryChangingEventHandler =
                EventHandlerUtils.MakeWeak<Folder.QueryChangeEventArgs>(
                    aggregatedFolder_QueryChanging,
                    eh => folder.QueryChanging -= eh);
            folder.QueryChanging += queryChangingEventHandler;

            EventHandler<Folder.QueryChangeEventArgs> queryChangedEventHandler =
                EventHandlerUtils.MakeWeak<Folder.QueryChangeEventArgs>(
                    aggregatedFolder_QueryChanged,
                    eh => folder.QueryChanged -= eh);
            folder.QueryChanged += queryChangedEventHandler;

            // The three attached delegates are returned so RemoveMonitoredFolder can detach
            // exactly these instances.
            return new FolderCallbacks(propertyChangedDelegates, queryChangingEventHandler, queryChangedEventHandler);
        }

        private void DetachFolderCallbacks(
            Folder folder, FolderCallbacks callbacks)
        {
            PropertyChangedEventHandler[] propertyChanged = callbacks.PropertyChanged;
            // Each handler is removed only if its weak reference is still alive.
            if (propertyChanged != null)
            {
                folder.PropertyChanged -= propertyChanged[0];
            }

            EventHandler<Folder.QueryChangeEventArgs> queryChanging = callbacks.QueryChanging;
            if (queryChanging != null)
            {
                folder.QueryChanging -= queryChanging;
            }

            EventHandler<Folder.QueryChangeEventArgs> queryChanged = callbacks.QueryChanged;
            if (queryChanged != null)
            {
                folder.QueryChanged -= queryChanged;
            }
        }

        #endregion

        private void RefreshQuery()
        {
            // Example: monitored A with condition a and B with condition b gives
            // BooleanQuery(false, [a, b]) merged with searchQuery; if B has a null Query,
            // fullQuery is merged instead; with no folders, emptyQuery is used alone.
            if (this.AggregatedFolders.Count > 0)
            {
                QueryDefinition aggregateQuery;

                bool union = false;
                List<QueryCondition> conditions = new List<QueryCondition>(this.AggregatedFolders.Count);
                foreach (Folder subFolder in this.AggregatedFolders)
                {
                    // One folder without a query is enough to stop collecting conditions.
                    if (subFolder.Query == null)
                    {
                        union = true;
                        break;
                    }
                    conditions.Add(subFolder.Query.Condition);
                }

                if (union)
                {
                    aggregateQuery = SearchFolder.fullQuery;
                }
                else
                {
                    aggregateQuery = new QueryDefinition(new BooleanQuery(false, conditions.ToArray()));
                }

                // RestrictionQuery is reset on every change to the monitored set and on every
                // queued query change.
                this.RestrictionQuery = QueryDefinition.Merge(this.searchQuery, aggregateQuery);
            }
            else
            {
                this.RestrictionQuery = SearchFolder.emptyQuery;
            }
        }

        /// <inheritdoc />
        protected override ContactItemCollection CreateContactItemsCollection()
        {
            // Contact, event and task items come from the search-aware collections above, so
            // activation reaches the monitored folders.
            return new SearchContactItemCollection(this);
        }

        /// <inheritdoc />
        protected override EventItemCollection CreateEventItemsCollection()
        {
            return new SearchEventItemCollection(this);
        }

        /// <inheritdoc />
        protected override TaskItemCollection CreateTaskItemsCollection()
        {
            return new SearchTaskItemCollection(this);
        }

        private void folder_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A monitored folder's property change is raised again as a change of this folder.
            OnPropertyChanged(e);
        }

        /// <summary>
        /// Keeps a filtered folder's monitored set in step with its base folder's removals.
        /// </summary>
        private void baseFolder_RemovedMonitoredFolder(object sender, FolderEventArgs e)
        {
            this.RemoveMonitoredFolder(e.Folder);
        }

        /// <summary>
        /// Keeps a filtered folder's monitored set in step with its base folder's additions, which
        /// also triggers Synchronize on the added folder.
        /// </summary>
        private void baseFolder_AddedMonitoredFolder(object sender, FolderEventArgs e)
        {
            this.AddMonitoredFolder(e.Folder);
        }

        /// <summary>
        /// Every SearchFolder gets this static event; RemoveMonitoredFolder ignores folders that
        /// instance does not monitor.
        /// </summary>
        private void Folder_RemoveFolder(object sender, FolderEventArgs e)
        {
            // stop monitoring a folder that has been removed
            this.RemoveMonitoredFolder(e.Folder);
        }
    }
}
