/*
 * Keeps the attachment list for one owner, fed in batches by a history provider and merged, sorted
 * and filtered on a background worker. Setting Owner, TextFilter or TypeFilter, or an account
 * change, runs reloadItems. That builds a new request object, clears queued batches and the list,
 * raises ListEmpty and hands the request to the provider. Each batch for the current request is
 * queued and starts the worker, which drains the queue, merges and re-sorts, chooses the filtered
 * or full list as Items and raises ListUpdated. When a run finishes with nothing pending,
 * ListComplete is raised with the stored completion args. instanceLock and reference checks
 * against the current request keep results of a replaced request from being published.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using RenriVel.Filters;
using RenriVel.Mail;
using RenriVel.UI.History.Provider;
using RenriVel.UI.History.Provider.Modules;
using RenriVel.Storage.Views;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Storage.Query.TextConversion;

namespace RenriVel.UI.History
{
    /// <summary>
    /// Derived classes supply the UI-thread marshalling through InvokeOnUIThread and IsOnUIThread;
    /// both account-change reloads and Dispatch go through them.
    /// </summary>
    public abstract class AttachmentHistoryBase : IAttachmentHistory, IUIDispatcher, IDisposable
    {
        private string filter = string.Empty;
        private AttachmentHistoryFilterFlags filterOut;
        /// <summary>
        /// The current request; every handler compares incoming results with it by reference, so
        /// batches and completions from a replaced request are dropped.
        /// </summary>
        private HistoryRequest<AttachmentHistoryItem> request;
        private HistoryOwner owner;
        private readonly Lock instanceLock = new();
        /// <summary>
        /// Starts true so the first finished worker run schedules one more pass; reloadItems and
        /// filterChanged set it again.
        /// </summary>
        private bool refilter = true;
        private HistoryCompletedEventArgs<AttachmentHistoryItem> historyCompleted;
        private readonly BackgroundWorker worker;

        /// <summary>
        /// The list exposed through Items: either listItems itself or listFilteredItems, replaced
        /// as a whole rather than edited in place.
        /// </summary>
        private List<AttachmentHistoryItem> activeItems;
        private List<AttachmentHistoryItem> listItems;
        private List<AttachmentHistoryItem> listFilteredItems;

        private readonly AttachmentHistoryComparer itemComparer;
        /// <summary>
        /// Provider batches waiting for the worker; filled under instanceLock by the NewItems
        /// handler and cleared on every reload.
        /// </summary>
        private readonly Queue<IEnumerable<AttachmentHistoryItem>> providerItemQueue = new Queue<IEnumerable<AttachmentHistoryItem>>();
        private readonly HistoryProvider<AttachmentHistoryItem> historyProvider;
        private readonly AccountManager accountManager;
        private readonly EmailWithAttachmentHistoryProvider.CreateDecoderWithCallbacksAsync createDecoderWithCallbacksAsync;

        protected abstract void InvokeOnUIThread(Action action);
        protected abstract bool IsOnUIThread();

        public AttachmentHistoryBase(AccountManager accountManager, EmailWithAttachmentHistoryProvider.CreateDecoderWithCallbacksAsync createDecoderWithCallbacksAsync)
        {
            activeItems = new List<AttachmentHistoryItem>();
            listItems = new List<AttachmentHistoryItem>();
            listFilteredItems = new List<AttachmentHistoryItem>();

            // Date ascending by default; the comparer's Sorted flag starts false, so the first
            // worker run sorts even when no items have arrived.
            itemComparer = new AttachmentHistoryComparer(HistorySortOrder.Ascending, AttachmentHistorySortType.Date);

            historyProvider = new HistoryProvider<AttachmentHistoryItem>();
            historyProvider.NewItems += historyProvider_AttachmentHistoryUpdated;
            historyProvider.WorkCompleted += historyProvider_WorkCompleted;

            worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += worker_getWork;
            worker.RunWorkerCompleted += worker_workDone;

            accountManager.Accounts.CollectionChanged += Accounts_CollectionChanged;

            this.accountManager = accountManager;
            this.createDecoderWithCallbacksAsync = createDecoderWithCallbacksAsync;
        }

        private void Accounts_CollectionChanged(object sender, NotifyCollectionChangedEventArgs<RenriVel.Accounts.IAccount> e)
        {
            // Reloading is marshalled to the UI thread, so the request is rebuilt there rather
            // than on whichever thread raised the account change.
            InvokeOnUIThread(reloadItems);
        }

        public event EventHandler ListEmpty;
        public event EventHandler ListUpdated;
        public event EventHandler ListComplete;
        public event EventHandler BeforeCollectionUpdate;
        public event EventHandler AfterCollectionUpdate;

        protected virtual void OnListEmpty(EventArgs e)
        {
            if (ListEmpty != null)
            {
                ListEmpty(this, e);
            }
        }

        protected virtual void OnListUpdated(EventArgs e)
        {
            if (ListUpdated != null)
            {
                ListUpdated(this, e);
            }
        }

        protected virtual void OnListComplete(EventArgs e)
        {
            if (ListComplete != null)
            {
                ListComplete(this, e);
            }
        }

        /// <summary>
        /// Empty batches are ignored. A non-empty batch for the current request is queued and
        /// starts the worker if it is idle; a busy worker picks the batch up in the pass
        /// worker_workDone schedules.
        /// </summary>
        private void historyProvider_AttachmentHistoryUpdated(object sender, HistoryItemsEventArgs<AttachmentHistoryItem> e)
        {
            using (instanceLock.EnterScope())
            {
                if (object.ReferenceEquals(e.Request,request))
                {
                    if (e.Items.Count >0)
                    {
                        providerItemQueue.Enqueue(e.Items);
                        tryRunWorker();
                    }
                }
            }
        }

        /// <summary>
        /// Only stores the completion args; ListComplete is raised later by worker_workDone, once
        /// no queued batches or sorting remain.
        /// </summary>
        private void historyProvider_WorkCompleted(object sender, HistoryCompletedEventArgs<AttachmentHistoryItem> e)
        {
            using (instanceLock.EnterScope())
            {
                if (object.ReferenceEquals(request,e.Request))
                {
                    historyCompleted = e;
                    tryRunWorker();
                }
            }
        }

        private void worker_getWork(object sender, DoWorkEventArgs e)
        {
            // The request is captured before the lock; if a reload replaced it in between, the run
            // is cancelled without touching the lists.
            HistoryRequest<AttachmentHistoryItem> workRequest = request;
            BackgroundWorker worker = (BackgroundWorker)sender;
            using (instanceLock.EnterScope())
            {
                if (!object.ReferenceEquals(workRequest, request))
                {
                    e.Cancel = true;
                    return;
                }
            }
            if (worker.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            List<AttachmentHistoryItem> newItems = new List<AttachmentHistoryItem>();
            bool modified = false;
            IEnumerable<AttachmentHistoryItem> items;
            // Drains every queued batch into one list, so several batches cost a single sort.
            do
            {
                if (providerItemQueue.Count > 0)
                {
                    items = providerItemQueue.Dequeue();
                }
                else
                {
                    items = null;
                }
                if (items != null)
                {
                    newItems.AddRange(items);
                }
            }
            while (items != null);
            if (newItems.Count > 0)
            {
                // New items are combined with the existing ones and the comparer is flagged
                // unsorted, so the merged list is always re-sorted. Example: 3 listed items plus
                // batches of 2 and 4 give 9 items sorted together.
                newItems.AddRange(listItems);
                itemComparer.Sorted = false;
                modified = true;
            }
            if (!itemComparer.Sorted)
            {
                itemComparer.Sorted = true;
                // With no new items, a changed sort setting re-sorts a copy of listItems, so the
                // list currently exposed through Items is not reordered in place.
                if (newItems.Count == 0)
                {
                    newItems = new List<AttachmentHistoryItem>(listItems);
                }
                newItems.Sort(itemComparer);
                modified = true;
            }
            if (modified)
            {
                // A fresh list replaces listItems; the previous instance, which may still be
                // referenced as activeItems, is left as it was.
                listItems = new List<AttachmentHistoryItem>(newItems);
            }
            using (instanceLock.EnterScope())
            {
                // IsFiltered also counts type flags, but CreateFilteredItems applies only the
                // text; with flags set and no text it returns listItems itself.
                if (IsFiltered)
                {
                    listFilteredItems = CreateFilteredItems(TextFilter);
                    activeItems = listFilteredItems;
                }
                else
                {
                    activeItems = listItems;
                }
                // ListUpdated is raised only if no reload replaced the request during this run; it
                // is raised from the worker thread, with the DoWorkEventArgs as event args.
                if (object.ReferenceEquals(workRequest, request))
                {
                    OnListUpdated(e);
                }
            }
        }

        /// <summary>
        /// Keeps items whose Filename contains, ignoring case in the current culture, any value of
        /// a query condition that has no keys; conditions with keys are skipped. If the filter
        /// tokenizes into a single key-less value "pdf", then "Report.PDF" matches and "notes.txt"
        /// does not.
        /// </summary>
        private List<AttachmentHistoryItem> CreateFilteredItems(string tempFilter)
        {
            if (string.IsNullOrEmpty(tempFilter))
            {
                return listItems;
            }
            List<Token> queryTokens = QueryTextConverter.TokenizeSearch(tempFilter);

            List<string> subjectSequences = new List<string>();
            foreach (QueryTextConverter.ConditionKeysValuesPair pair in QueryTextConverter.TokensToKeysValuesPairs(queryTokens))
            {
                if (pair.Keys.Length == 0)
                {
                    subjectSequences.AddRange(pair.Values.Select(t => t.Value));
                }
            }
            // A filter made only of keyed conditions leaves no text to match, so the whole list is
            // returned.
            if(0 == subjectSequences.Count)
            {
                return listItems;
            }
            List<AttachmentHistoryItem> resultList = new List<AttachmentHistoryItem>();
            foreach (AttachmentHistoryItem item in listItems)
            {
                foreach (string seq in subjectSequences)
                {
                    if (item.Filename.Contains(seq, StringComparison.CurrentCultureIgnoreCase))
                    {
                        resultList.Add(item);
                        // The break keeps an item from being added twice when several values match
                        // it.
                        break;
                    }
                }
            }
            return resultList;
        }

        private void worker_workDone(object sender, RunWorkerCompletedEventArgs e)
        {
            using (instanceLock.EnterScope())
            {
                // Another pass starts if batches arrived, a sort setting changed, or a reload set
                // refilter during the run; refilter is cleared first so it causes only one extra
                // pass.
                if (providerItemQueue.Count > 0 || !itemComparer.Sorted || refilter)
                {
                    refilter = false;
                    tryRunWorker();
                }
                else
                {
                    // The stored completion is raised only after a pass that leaves nothing
                    // pending, and only if it belongs to the current request.
                    if (historyCompleted != null && object.ReferenceEquals(historyCompleted.Request, request))
                    {
                        OnListComplete(historyCompleted);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the request from the owner and filter settings; with no owner the request
        /// becomes null and the provider gets no work.
        /// </summary>
        private void reloadItems()
        {
            using (instanceLock.EnterScope())
            {
                HistoryOwner tempOwner = this.owner;
                AttachmentHistoryFilterFlags tempFilterOut = this.filterOut;
            
                if (tempOwner != null)
                {
                    // ExcludeOutgoing and ExcludeIncoming turn their direction off when set, while
                    // IncludeOtherPeopleConversations and IncludeWholeDomain turn their option on
                    // when set. Flags holding only ExcludeIncoming give outgoing true, incoming
                    // false and both include options false.
                    request = new HistoryRequest<AttachmentHistoryItem>(this, [new EmailWithAttachmentHistoryProvider(accountManager, createDecoderWithCallbacksAsync)],
                                tempOwner, filter, (tempFilterOut & AttachmentHistoryFilterFlags.ExcludeOutgoing) == 0, (tempFilterOut & AttachmentHistoryFilterFlags.ExcludeIncoming) == 0,
                                (tempFilterOut & AttachmentHistoryFilterFlags.IncludeOtherPeopleConversations) != 0,
                                (tempFilterOut & AttachmentHistoryFilterFlags.IncludeWholeDomain) != 0, UseCanonicalSearch);
                }
                else
                {
                    request = null;
                }

                // Batches and the completion of the old request are discarded before the new
                // request reaches the provider.
                providerItemQueue.Clear();
                this.historyCompleted = null;

                this.listItems = new List<AttachmentHistoryItem>();
                this.activeItems = listItems;
                
                OnListEmpty(EventArgs.Empty);

                // A running worker is only asked to cancel; setting refilter below makes its
                // completion handler start another pass for the new request.
                tryCancelWorker();
                
                historyProvider.Request = request;
                refilter = true;
            }
        }

        /// <summary>
        /// Starts the worker only when it is idle; work that arrives while it runs is picked up
        /// through worker_workDone.
        /// </summary>
        private void tryRunWorker()
        {
            if (!worker.IsBusy)
            {
                worker.RunWorkerAsync();
            }
        }
        private void tryCancelWorker()
        {
            if (worker.IsBusy)
            {
                worker.CancelAsync();
            }
        }

        /// <summary>
        /// Filter text and flags are part of the request, so a change reloads from the provider
        /// instead of only refiltering loaded items.
        /// </summary>
        private void filterChanged()
        {
            refilter = true;
            reloadItems();
        }

        [DefaultValue(false)]
        public bool UseCanonicalSearch { get;set; }
        
        [DefaultValue("")]
        public string TextFilter
        {
            get
            {
                return filter;
            }
            set
            {
                // Assigning the current value does nothing, so it causes no reload.
                if (filter != value)
                {
                    filter = value;
                    filterChanged();
                }
            }
        }

        public AttachmentHistoryFilterFlags TypeFilter
        {
            get
            {
                return filterOut;
            }
            set
            {
                if (filterOut != value)
                {
                    filterOut = value;

                    filterChanged();
                }
            }
        }

        public List<AttachmentHistoryItem> Items
        {
            get
            {
                return activeItems;
            }
        }

        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public HistoryOwner Owner
        {
            get
            {
                return owner;
            }
            set
            {
                if (owner != value)
                {
                    owner = value;
                    reloadItems();
                }
            }
        }

        public AttachmentHistorySortType SortType
        {
            get
            {
                return itemComparer.SortType;
            }
            set
            {
                itemComparer.SortType = value;
                // The comparer clears Sorted only when the value actually changes, so setting the
                // same sort type starts no worker; with no request nothing is sorted.
                if (!itemComparer.Sorted && request != null)
                {
                    tryRunWorker();
                }
            }
        }

        public HistorySortOrder SortOrder
        {
            get
            {
                return itemComparer.SortOrder;
            }
            set
            {
                itemComparer.SortOrder = value;
                if (!itemComparer.Sorted && request != null)
                {
                    tryRunWorker();
                }
            }
        }

        public bool IsFiltered
        {
            get
            {
                // Any flag value above zero counts as filtered, including the Include options that
                // widen the search.
                return (filterOut > 0 || !string.IsNullOrEmpty(filter));
            }
        }


        /// <summary>
        /// Detaches from account changes and disposes the provider.
        /// </summary>
        public virtual void Dispose()
        {
            accountManager.Accounts.CollectionChanged -= Accounts_CollectionChanged;
            historyProvider.Dispose();
        }

        #region IUIDispatcher Members

        /// <summary>
        /// Runs the delegate on the UI thread with BeforeCollectionUpdate raised before it and
        /// AfterCollectionUpdate after; DynamicInvoke binds the parameters by position.
        /// </summary>
        public void Dispatch(Delegate methodDelegate, params Object[] parameters)
        {
            InvokeOnUIThread(() =>
            {
                if (BeforeCollectionUpdate != null)
                {
                    BeforeCollectionUpdate(this, EventArgs.Empty);
                }

                methodDelegate.DynamicInvoke(parameters);

                if (AfterCollectionUpdate != null)
                {
                    AfterCollectionUpdate(this, EventArgs.Empty);
                }

            });
        }

        /// <summary>
        /// True when the caller is already on the UI thread, as reported by the derived class.
        /// </summary>
        public bool CheckAccess()
        {
            return IsOnUIThread();
        }

        #endregion
    }
}
