using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace RenriVel.Storage.Views
{
    using Application;
    using Application.Mail;
    using RenriVel.Storage.Mail.Query;
    using Application.Contact;
    using Query;
    using Data;

    /// <summary>
    /// Class that implements the ReadOnlyObservableCollection interface to
    /// provide a read-only observable list of MailItem objects.
    /// </summary>
    /// <typeparam name="TItem"></typeparam>
    /// <typeparam name="TStorageItem"></typeparam>
    public class ItemCollectionView<TItem, TStorageItem> : BaseCollectionView<TItem>
        where TItem : Item<TItem, TStorageItem>, new ()
        where TStorageItem : class, IRepositoryItemWithFolder, ICategorizableRepositoryItem
    {
        #region Private Fields

        /// <summary>
        /// Flag if the collection view is virtual
        /// </summary>
        private readonly bool isVirtual;

        /// <summary>
        /// List of sort properties used for this filtered collection. This is
        /// constructed from the sort fields of the folder and the custom sort
        /// field added to this filtered view.
        /// </summary>
        private readonly List<string> sortProperties;

        /// <summary>
        /// The sort fields for this filtered collection view
        /// </summary>
        private readonly SortField[] sortFields;

        /// <summary>
        /// callback to create sort keys for this collection
        /// </summary>
        private readonly Func<TItem, SortKey> sortCallback;

        /// <summary>
        /// callback to filter items
        /// </summary>
        private readonly Func<TItem, bool> filterCallback;

        /// <summary>
        /// the collection of folder items.
        /// </summary>
        private readonly ItemCollection <TItem, TStorageItem> items;

        /// <summary>
        /// variable indicating if this collection has been disposed or not.
        /// </summary>
        /// <remarks>
        /// This flag must only be accessed while the listLock is taken.
        /// </remarks>
        private bool isDisposed;

        /// <summary>
        /// Lock object to synchronize access to the list.
        /// </summary>
        private readonly object listLock;

        /// <summary>
        /// A cancellation token that can be used to signal to the life time
        /// of the collection view, so that database queries and notification
        /// processing can be handled when it expires.
        /// </summary>
        private readonly CancellationToken cancellationToken;

        #endregion

        #region Constructor and Disposal

        /// <summary>
        /// Private constructor for a folder item collection.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="sortFields"></param>
        /// <param name="sortCallback"></param>
        /// <param name="dispatcher"></param>
        /// <param name="cancellationToken">cancellation token that signals if
        /// the item collection should be disposed in the background worker
        /// tasks.</param>
        /// <param name="filterCallback"></param>
        private ItemCollectionView(Folder folder, IUIDispatcher dispatcher,
            CancellationToken cancellationToken, SortField[] sortFields,
            Func<TItem, SortKey> sortCallback, Func<TItem, bool> filterCallback)
            : base(dispatcher, new SortKeyComparer(sortFields))
        {
            // Stored first because the item scans below stop early once this token is cancelled,
            // and the change handlers drop notifications after it is cancelled.
            this.cancellationToken = cancellationToken;

            // The flattened field names of all sort fields, kept sorted so folder_RefreshItems can
            // use BinarySearch to tell whether a changed property affects ordering.
            sortProperties = new List<string>();
            foreach (SortField f in sortFields)
            {
                sortProperties.AddRange(f.Fields);
            }
            // BinarySearch in folder_RefreshItems needs an ordinal-sorted list; with an unsorted
            // list a changed sort property could be missed and the item would keep its old
            // position.
            sortProperties.Sort();

            this.sortCallback = sortCallback;
            this.filterCallback = filterCallback;
            this.sortFields = sortFields;
            this.listLock = new object();

            // A ghost folder gets an empty view and no notifications; items stays null, so Dispose
            // skips unregistering.
            if (folder.IsGhost)
            {
                SetSortKeys(new List<SortKey>());
                return;
            }

            // The lock is held while registering and building the key list, so change handlers
            // fired by Activate wait until the initial keys are set.
            lock (this.listLock)
            {
                // Initialize the collection object list with the id's and objects from storage.
                items = (ItemCollection<TItem, TStorageItem>)folder.GetItems<TItem>();

                // register for notifications on the folder as soon as possible
                RegisterNotifications(items);

                // The key list is built in one of two ways: by the database for virtual views, or
                // from the item cache otherwise.
                List<SortKey> sortKeys;
                if (items is MailItemCollection ||
                    items is ContactItemCollection)
                {
                    // A view is virtual only when the database can produce the whole order. A
                    // filter, a custom sort callback or a Due sort field all need in-memory items,
                    // so any of them forces the non-virtual path.
                    if (filterCallback == null && sortCallback == null && !HasVirtualSortField(sortFields))
                    {
                        // Virtual views store object ids in their sort keys instead of items.
                        // GetValueFromSortKey then loads each item on demand through FindByOid.
                        isVirtual = true;

                        // make sure we are up to date with the items
                        items.Synchronize();

                        // FindOids returns keys for the folder query in the given sort order. The
                        // Sort call below still runs, which keeps the order consistent with
                        // SortKeyComparer.
                        sortKeys = items.ItemRepository.FindOids(folder.Query.Condition, this.cancellationToken, sortFields).ConvertAll(k => new SortKey(k.Oid, k.Keys));
                    }
                    else
                    {
                        // get the sort key for all items from the cache
                        sortKeys = new List<SortKey>();
                        foreach (TItem item in items)
                        {
                            // Cancellation leaves a partial key list, which is still sorted and
                            // set below.
                            if (cancellationToken.IsCancellationRequested)
                            {
                                break;
                            }

                            // skip deleted and filtered items
                            if (!IsFilteredOutItem(item))
                            {
                                sortKeys.Add(CreateSortKey(item));
                            }
                        }

                    }
                }
                else
                {
                    // get the sort key for all items from the cache
                    sortKeys = new List<SortKey>();
                    // Non-mail, non-contact collections are always built from the cache; no
                    // database query is made for them.
                    foreach (TItem item in items)
                    {
                        if (cancellationToken.IsCancellationRequested)
                        {
                            break;
                        }

                        // skip deleted and filtered items
                        if (!IsFilteredOutItem(item))
                        {
                            sortKeys.Add(CreateSortKey(item));
                        }
                    }
                }

                // Every path sorts with the same comparer that later inserts use, because
                // binary-search inserts need the list to be in that exact order.
                sortKeys.Sort(SortKeyComparer);

                SetSortKeys(sortKeys);
            }
        }

        /// <summary>
        /// Folder item collection constructor.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="dispatcher"></param>
        /// <param name="cancellationToken"></param>
        /// <param name="filterCallback"></param>
        /// <param name="sortCallback"></param>
        /// <param name="sortOrder"></param>
        internal ItemCollectionView(Folder folder, IUIDispatcher dispatcher,
            CancellationToken cancellationToken, Func<TItem, bool> filterCallback,
            Func<TItem, SortKey> sortCallback, SortField.SortOrder sortOrder)
            : this(folder, dispatcher, cancellationToken, new SortField[] { new SortField(string.Empty, sortOrder) }, sortCallback, filterCallback)
        { }

        /// <summary>
        /// Folder item collection constructor.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="dispatcher"></param>
        /// <param name="cancellationToken"></param>
        /// <param name="filterCallback"></param>
        /// <param name="sortFields"></param>
        internal ItemCollectionView(Folder folder, IUIDispatcher dispatcher,
            CancellationToken cancellationToken, Func<TItem, bool> filterCallback,
            SortField[] sortFields)
            : this(folder, dispatcher, cancellationToken, sortFields, null, filterCallback)
        { }

        /// <summary>
        /// Folder item collection constructor.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="dispatcher"></param>
        /// <param name="cancellationToken"></param>
        /// <param name="sortCallback"></param>
        /// <param name="sortOrder"></param>
        internal ItemCollectionView(Folder folder, IUIDispatcher dispatcher,
            CancellationToken cancellationToken, Func<TItem, SortKey> sortCallback,
            SortField.SortOrder sortOrder)
            : this(folder, dispatcher, cancellationToken, null, sortCallback, sortOrder)
        { }

        /// <summary>
        /// Folder item collection constructor.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="dispatcher"></param>
        /// <param name="cancellationToken"></param>
        /// <param name="sortFields"></param>
        internal ItemCollectionView(Folder folder, IUIDispatcher dispatcher,
            CancellationToken cancellationToken, SortField[] sortFields)
            : this(folder, dispatcher, cancellationToken, sortFields, null, null)
        { }

        /// <summary>
        /// Dispose function
        /// </summary>
        public override void Dispose()
        {
            // Dispose can run more than once. The isDisposed flag, read under listLock, makes sure
            // events are unregistered only once.
            lock (this.listLock)
            {
                if (items != null)
                {
                    if (isDisposed == false)
                    {
                        UnregisterNotifications(items);

                        isDisposed = true;
                    }
                }
            }

            base.Dispose();
        }
        #endregion

        #region Resort Items
        /// <summary>
        /// resorts the items within the folder item list object.
        /// </summary>
        public override void Resort()
        {
            // Virtual views are ordered by the database, so resorting does nothing for them.
            if (!isVirtual)
            {
                // Keys are rebuilt from the current items so that changed field values take
                // effect.
                var sortKeys = new List<SortKey>(Count);
                foreach (var item in this)
                {
                    sortKeys.Add(CreateSortKey(item));
                }

                sortKeys.Sort(SortKeyComparer);
                SetSortKeys(sortKeys);
            }
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Function to determine if an item should be filtered out or not
        /// </summary>
        /// <param name="item"></param>
        /// <returns>True if the item should not be inserted into the
        /// collection view, otherwise false.</returns>
        protected virtual bool IsFilteredOutItem(TItem item)
        {
            // Items without a data object skip the deleted check and go straight to the filter.
            if (item.DataObject != null)
            {
                TStorageItem obj = item.DataObject;

                // ignore deleted messages
                if ((obj.Flags & ItemFlags.Deleted) == ItemFlags.Deleted)
                {
                    return true;
                }
            }

            // When a filter callback is given, it replaces the base rule entirely; deleted items
            // are excluded before it runs.
            if (this.filterCallback != null)
            {
                return this.filterCallback(item);
            }

            return false;
        }

        /// <summary>
        /// Function to get the item from a sort key.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public override TItem GetValueFromSortKey(SortKey key)
        {
            if (isVirtual)
            {
                // A virtual key holds only the database id, so each lookup reads the object from
                // storage.
                var obj = items.ItemRepository.FindByOid((ulong)key.Oid);
                if (obj == null)
                {
                    // When the row is gone, an empty item is returned instead of null.
                    return new TItem();
                }
                return items.CreateItemObject(obj);
            }
            else
            {
                return base.GetValueFromSortKey(key);
            }
        }

        /// <summary>
        /// Function to create a sort key given an item object
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        public override SortKey CreateSortKey(TItem item)
        {
            // A custom sort callback builds the whole key, including its Value, and sortFields is
            // not consulted.
            if (sortCallback != null)
            {
                return sortCallback(item);
            }

            // There is one key per sort field, in the same order, because SortKeyComparer compares
            // Keys[i] using sortFields[i].
            IComparable[] keys = new IComparable[sortFields.Length];
            for (int i = 0; i < sortFields.Length; ++i)
            {
                keys[i] = item.GetKeyFromObject(sortFields[i]);
            }

            // Virtual keys carry the Oid so that SortKey.Oid can cast it back to ulong;
            // non-virtual keys carry the item itself.
            if (isVirtual)
            {
                var obj = item.DataObject;
                return new SortKey((IComparable)obj.Oid, keys);
            }
            else
            {
                return new SortKey(item, keys);
            }
        }

        /// <summary>
        /// Function to determine if one of the sort fields is from MailSort.Due.
        /// This determines if we create this as a virtual or non-virtual view because we
        /// do not want to use the Oid for virtual collection views because the sort value
        /// is not handled by SQLite.
        /// </summary>
        /// <param name="sortFields"></param>
        /// <returns></returns>
        private static bool HasVirtualSortField(SortField[] sortFields)
        {
            // Due values cannot be ordered by the SQLite query, so a Due sort field forces a
            // non-virtual view.
            foreach (var sortField in sortFields)
            {
                if (sortField == MailSort.Due)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Notifications

        /// <summary>
        /// Attaches the events to the appropriate storage object.
        /// </summary>
        /// <param name="items"></param>
        private void RegisterNotifications(IItemCollection<TItem> items)
        {
            // Handlers are attached before Activate so that no event raised during activation is
            // missed.
            items.NewItems += folder_NewItems;
            items.RemoveItems += folder_RemoveItems;
            items.RefreshItems += folder_RefreshItems;
            
            items.Activate();
        }

        /// <summary>
        /// Removes the event listeners from the storage object.
        /// </summary>
        /// <param name="items"></param>
        private void UnregisterNotifications(IItemCollection<TItem> items)
        {
            // Deactivate runs before the handlers are detached, the reverse of the order used in
            // RegisterNotifications.
            items.Deactivate();

            items.NewItems -= folder_NewItems;
            items.RemoveItems -= folder_RemoveItems;
            items.RefreshItems -= folder_RefreshItems;
        }

        /// <summary>
        /// event handler for the new items collection event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void folder_NewItems(object sender, ItemEventArgs<TItem> e)
        {
            // The cancellation check and the enqueue share listLock with Dispose, so events after
            // disposal are ignored.
            lock (this.listLock)
            {
                if (!this.cancellationToken.IsCancellationRequested)
                {
                    var eventArgs = new RenriVel.Collections.NotifyCollectionChangedEventArgs<TItem>(
                        RenriVel.Collections.NotifyCollectionChangedAction.Add, e.Items);
                    this.DispatcherQueue.Dispatch(
                        new UpdateAndNotifyDelegate(this.UpdateAndNotify), eventArgs);
                }
            }
        }

        /// <summary>
        /// event handler for the remove items collection event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void folder_RemoveItems(object sender, ItemEventArgs<TItem> e)
        {
            lock (this.listLock)
            {
                if (!this.cancellationToken.IsCancellationRequested)
                {
                    var eventArgs = new RenriVel.Collections.NotifyCollectionChangedEventArgs<TItem>(
                        RenriVel.Collections.NotifyCollectionChangedAction.Remove, e.Items);
                    this.DispatcherQueue.Dispatch(
                        new UpdateAndNotifyDelegate(this.UpdateAndNotify), eventArgs);
                }
            }
        }

        /// <summary>
        /// event handler for the refresh items collection event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void folder_RefreshItems(object sender, ItemPropertyChangedEventArgs<TItem> e)
        {
            lock (this.listLock)
            {
                if (!this.cancellationToken.IsCancellationRequested)
                {
                    RenriVel.Collections.NotifyCollectionChangedEventArgs<TItem> eventArgs;
                    bool isValueChanging = false;

                    // Without a custom callback, only changes to sort properties can move an item.
                    // A callback may depend on any property, so every change counts as a value
                    // change.
                    if (this.sortCallback == null)
                    {
                        foreach (string propertyName in e.PropertyNames)
                        {
                            if (this.sortProperties.BinarySearch(propertyName) >= 0)
                            {
                                isValueChanging = true;
                                break;
                            }
                        }
                    }
                    else
                    {
                        isValueChanging = true;
                    }

                    // Move means the item may need repositioning; Replace only
                    // refreshes it in place.
                    if (isValueChanging)
                    {
                        eventArgs = new RenriVel.Collections.NotifyCollectionChangedEventArgs<TItem>(
                            RenriVel.Collections.NotifyCollectionChangedAction.Move, e.Items, e.Items);
                    }
                    else
                    {
                        eventArgs = new RenriVel.Collections.NotifyCollectionChangedEventArgs<TItem>(
                            RenriVel.Collections.NotifyCollectionChangedAction.Replace, e.Items, e.Items);
                    }

                    this.DispatcherQueue.Dispatch(
                        new UpdateAndNotifyDelegate(this.UpdateAndNotify), eventArgs);
                }
            }
        }
        #endregion
    }
}
