using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Commands;

namespace RenriVel.Storage.Application
{
	/// <summary>
	/// Represents a collection of items
	/// </summary>
	/// <typeparam name="TItem">Type of storage object</typeparam>
	/// <remarks>
	/// <para>This class implements the IItemCollection interface by delegating the element storage and inheriting synchronization functionality. 
    /// It fires events such as NewItems, RemovedItems and RefreshItems.</para>
	/// <para>Note that an IItemCollection represents a collection of items that are linked to a folder, 
    /// so the type of folder that contains the collection determines what kind of items it will contain.
	/// For example, for a mail folder the collection you get when calling GetItems will return a MailCollection and
    /// contain mail messages.</para>
	/// <para>If you enumerate IItemCollection, it will fill it up with stored items.
    /// In case of synchronizable folders (such as IMAP) it will try to synchronize the collection first.</para>
	/// </remarks>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public abstract class ItemCollection<TItem, TStorageItem> : IItemCollection<TItem>
		where TItem : Item<TItem, TStorageItem>, new()
		where TStorageItem : IRepositoryItemWithFolder, ICategorizableRepositoryItem
	{
		/// <summary>
        /// Folder object that owns this collection
		/// </summary>
		protected Folder folder;

        /// <summary>
        /// Storage source for items
        /// </summary>
        protected readonly IRepository<TStorageItem> itemRepository;

        /// <summary>
        /// Synchronizes item collection.
        /// </summary>
        /// <remarks>
        /// This object will be generic for IMAP and POP3 collections.
        /// </remarks>
        protected IItemSynchronizer<TStorageItem> itemSynchronizer;

        /// <summary>
        /// Context object used by item synchronizer.
        /// </summary>
        object itemSynchronizerContext;

        /// <summary>
        /// Initializes a new instance of the collection for the given folder.
        /// </summary>
        /// <param name="folder">Folder that owns the collection.</param>
        /// <param name="resourceType">Type of the folder's resources.</param>
        /// <param name="repository">Storage source for items.</param>
        internal ItemCollection(Folder folder, FolderType resourceType, IRepository<TStorageItem> repository)
        {
            this.folder = folder;
            itemRepository = repository;

            Folder accountFolder = folder.AccountFolder;
            if (accountFolder != null)
            {
                var synchronizableAccount = accountFolder.Account as ISynchronizableAccount;
                itemSynchronizer = synchronizableAccount == null ? null : synchronizableAccount.GetItemSynchronizer<TStorageItem>(folder, resourceType);
            }
        }

        /// <summary>
        /// Creates the corresponding strongly-typed item.
        /// </summary>
        /// <param name="storageItem">Storage item.</param>
        /// <returns>Strongly-typed item object.</returns>
        protected internal virtual TItem CreateItemObject(TStorageItem storageItem)
        {
            // The parameterless constructor binds the item to AllEnabledItems; it is then bound to
            // the storage item and the folder that holds it.
            var item = new TItem();
            item.DataObject = storageItem;
            item.Folder = GetItemFolder(storageItem);
            return item;
        }

        /// <summary>
        /// Creates the strongly-typed item of a storage item; false when none is made for it.
        /// </summary>
        protected bool TryCreateItemObject(TStorageItem storageItem, out TItem item)
        {
            item = CreateItemObject(storageItem);
            return item != null;
        }

        /// <summary>
        /// Field lists for the repository's Modify after a flags, folder or folder and synchronization folder change.
        /// </summary>
        protected static readonly string[] MODIFIED_FLAGS = { "flags" };
        protected static readonly string[] MODIFIED_FOLDER = { "folder" };
        protected static readonly string[] MODIFIED_FOLDER_SYNCFOLDER = { "folder", "syncFolder" };

        /// <summary>
        /// Gets the type of the items this collection holds.
        /// </summary>
        public abstract ItemType ItemType { get; }

        /// <summary>
        /// Gets strongly typed item's storage object.
        /// </summary>
        /// <param name="item">Strongly typed item.</param>
        /// <returns>Storage object.</returns>
        protected internal virtual TStorageItem CreateStorageObject(TItem item)
        {
            // this converts
            // 1) items moved/copied between accounts which cannot be unfiltered to "to be unfiltered" by default
            // 2) POP3 items to IMAP unless specifically moving to FallbackMailAccount

            // the destination folder account
            var destAccount = this.folder.AccountFolder.Account ?? Program.AccountManager.FallbackMailAccount;
            // The item's own data object is changed in place and returned; no copy is made.
            var dataObject = item.DataObject;

            // when moving to another folder, id will be changed as well
            dataObject.FolderId = folder.dataObject.Oid;

            // condition:
            // * item is not POP3 and either not a mail account item or an item of the fallback mail account, or
            // * destination account is not a mail account
            if ((!(item.Account is RenriVel.Protocols.Pop3.Pop3Account) && (!(item.Account is Accounts.Mail.MailAccount) || item.Account.Equals(Program.AccountManager.FallbackMailAccount)))
                ||
                 !(destAccount is Accounts.Mail.MailAccount)
                )
            {
                // convert IDs
                if (dataObject is IRepositoryItemWithAccount withAccount && !destAccount.Configuration.ConfigurationUID.Equals(withAccount.AccountId))
                {
                    withAccount.AccountId = destAccount.Configuration.ConfigurationUID;
                    // A new account must assign its own server ids, so the old unique and version
                    // ids are cleared.
                    dataObject.UniqueId = null;
                    dataObject.VersionId = null;
                }
            }

            return item.DataObject;
        }

        /// <summary>
        /// Gets the actual attachment size of the item.
        /// </summary>
        /// <param name="storageItem">The storage item.</param>
        /// <returns></returns>
        protected internal virtual long GetSize(TStorageItem storageItem)
        {
            // Zero here means no items count toward the 50 MB batch limit in AddRange unless a
            // subclass reports sizes.
            return 0;
        }

        /// <summary>
        /// Gets the storage item's folder object.
        /// </summary>
        /// <param name="storageItem">Storage item.</param>
        /// <returns>Storage item's folder object.</returns>
        protected internal virtual Folder GetItemFolder(TStorageItem storageItem)
        {
            // Items stored in this folder return this instance, avoiding a folder lookup by Oid.
            // Oids are per store: the id is looked up in this folder's account first (a filtered
            // folder reads the store of the folder it filters).
            if (storageItem.FolderId == folder.dataObject.Oid)
                return folder;
            return folder.Account?.FolderCache?.GetFolder(storageItem.FolderId) ?? Application.Folder.GetFolderObjectByOid(storageItem.FolderId);
        }

        /// <summary>
        /// Gets the item repository.
        /// </summary>
        public IRepository<TStorageItem> ItemRepository
        {
            get { return itemRepository; }
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="ItemCollection&lt;TItem, TStorageItem&gt;" /> is read-only.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if read-only; otherwise, <c>false</c>.
        /// </value>
        public bool IsReadOnly
        {
            get { return false; }
        }

		/// <summary>
		/// Gets the number of items in the collection.
		/// </summary>
		public virtual int Count
		{
			get
			{
                Synchronize();
                // The count follows the folder query after a background synchronize start, so it
                // can change on later reads.
                return (int)this.ItemRepository.GetCount(this.folder.Query?.Condition);
            }
        }

        /// <summary>
        /// Gets the number of items in the collection that also match <paramref name="condition"/>.
        /// </summary>
        public int GetCount(QueryCondition? condition)
        {
            Synchronize();
            QueryCondition? folderCondition = this.folder.Query?.Condition;
            return (int)this.ItemRepository.GetCount(folderCondition == null ? condition : BooleanQuery.MatchAll(folderCondition, condition));
        }

		/// <summary>
		/// Gets the folder object that holds this collection.
		/// </summary>
		public Folder Folder
		{
			get
			{
				return folder;
			}
		}

		/// <summary>
        /// Handles a folder query update operation.
        /// </summary>
        /// <param name="addQuery">Items to be added.</param>
        /// <param name="removeQuery">Items that are about to get removed.</param>
        /// <param name="scope">Event scope.</param>
        public void FolderQueryUpdating(QueryDefinition addQuery, QueryDefinition removeQuery, EventScope scope)
        {
            // Only removals are announced beforehand; additions are reported after the update.
            OnRemovingItems(scope, new ItemEventArgs<TItem>(GetEnumerator(removeQuery, false)));
        }

        /// <summary>
        /// Handles a folder query update operation.
        /// </summary>
        /// <param name="addQuery">Items to be added.</param>
        /// <param name="removeQuery">Items that have been removed.</param>
        /// <param name="scope">Event scope.</param>
        public void FolderQueryUpdated(QueryDefinition addQuery, QueryDefinition removeQuery, EventScope scope)
        {
            OnRemoveItems(scope, new ItemEventArgs<TItem>(GetEnumerator(removeQuery, false)));
            OnNewItems(scope, new ItemEventArgs<TItem>(GetEnumerator(addQuery, false)));
        }

        #region Move & Copy operations on lists of items

        /// <summary>
        /// Enumerates the storage objects of the given items.
        /// </summary>
        /// <param name="items">Items.</param>
        /// <returns>Storage objects of the items.</returns>
        protected IEnumerable<TStorageItem> EnumerateStorageItems(IEnumerable<TItem> items)
        {
            foreach (TItem item in items)
                yield return item.DataObject;
        }

        /// <summary>
        /// Hack: since move / copy between separate collections is tricky at best, we cover it here. 
        /// "itemsToPrepare" will be sorted by folders and grouped. At the end, an item collection for every folder
        /// will perform the requested operation (much like master and slave functions in file systems).
        /// It is very important not to mix up different item collections here: the given items are
        /// not part of the collection.
        /// </summary>
        /// <param name="items">The collection of items to perform operations on.</param>
        /// <param name="action">The action to execute.</param>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        protected void ExecutePerFolder(IEnumerable<TItem> items, PerFolderAction action)
        {
            // This method is only used for loops, hence if items is an IList (and of length 1) we don't create a dictionary.
            IReadOnlyList<TItem> itemsList = items as IReadOnlyList<TItem>;
            // A single-item list skips the grouping dictionary and hands the list straight to the
            // action together with its own folder's synchronizer.
            if (itemsList != null && itemsList.Count == 1)
            {
                // Ghost items are skipped here and in the grouped path below, so no action runs
                // for them.
                if (itemsList[0].IsGhost)
                    return;

                // Each group is handled by the collection of the folder that holds the items, not
                // by this collection, so the synchronizer passed to the action is the one of that
                // source folder.
                ItemCollection<TItem, TStorageItem> icol = (ItemCollection<TItem, TStorageItem>)itemsList[0].Folder.GetItems<TItem>();
                action(itemsList[0].Folder, itemsList, icol.ItemSynchronizer, new[] { itemsList[0].DataObject });
                return;
            }

            // Items are grouped by their current folder so the action runs once per source folder;
            // within a group the original item order is kept.
            Dictionary<Folder, List<TItem>> foldersAndItems = new Dictionary<Folder, List<TItem>>();
            List<TItem> listCreate;
            foreach (TItem item in items)
            {
                if (item.IsGhost)
                    continue;
                // get the folder
                Folder f = item.Folder;
                // see if we have ever come across this folder before
                if (!foldersAndItems.ContainsKey(f))
                    foldersAndItems[f] = listCreate = new List<TItem>();
                else
                    listCreate = foldersAndItems[f];

                // add the message
                listCreate.Add(item);
            }

            foreach (KeyValuePair<Folder, List<TItem>> pair in foldersAndItems)
            {
                ItemCollection<TItem, TStorageItem> icol = (ItemCollection<TItem, TStorageItem>)pair.Key.GetItems<TItem>();
                // The storage objects are enumerated lazily from the same list, so they stay in
                // step with "pair.Value" one to one.
                action(pair.Key, pair.Value, icol.ItemSynchronizer, this.EnumerateStorageItems(pair.Value));
            }
        }
        #endregion

        #region IItemCollection members
        #region Add
        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="item">Item to be added.</param>
        public void Add(TItem item)
        {
            Add(item, CancellationToken.None);
        }

        /// <summary>
        /// Adds an item to the collection unless the operation has been cancelled.
        /// </summary>
        public virtual void Add(TItem item, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            AddInternal(item, null);
        }

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="item">Item to be added.</param>
        /// <param name="storeCallback">Callback invoked once item is stored in the repository (before it is marked as stored).</param>
        internal virtual void AddInternal(TItem item, Action<IEnumerable<TStorageItem>> storeCallback)
        {
            using (EventScope eventScope = new EventScope())
            {
                lock (this.folder.instanceLock)
                {
                    if (!this.folder.IsPhysical)
                        throw new System.NotSupportedException();

                    if (this.folder.IsGhost)
                        throw new OperationException(Resources.Storage.Application_base.FolderHasBeenDeleted);

                    this.AddingItems(new[] { item });

                    var added = ItemRepository.Add<TStorageItem>(
                        eventScope,
                        new TStorageItem[] { this.CreateStorageObject(item) }
                        );
                    storeCallback?.Invoke(added);

                    foreach (var addedStorage in added)
                    {
                        item.DataObject = addedStorage;
                        item.Folder = this.GetItemFolder(addedStorage);

                        this.AddedItems(new[] { item });

                        if (ItemSynchronizer != null)
                            ItemSynchronizer.Add(item.Folder, new[] { item.DataObject });
                    }
                }
            }
        }

        /// <summary>
        /// Adds a range of items to the collection.
        /// </summary>
        /// <param name="items">Items to be added.</param>
        public void AddRange(IReadOnlyList<TItem> items)
        {
            AddRange(items, null, CancellationToken.None);
        }

        public void AddRange(IReadOnlyList<TItem> items, CancellationToken cancellationToken)
        {
            AddRange(items, null, cancellationToken);
        }

        /// <summary>
        /// Adds a range of items to the collection; <paramref name="uploadCompleted"/> is called when the
        /// synchronizer has finished uploading them.
        /// </summary>
        public virtual void AddRange(IReadOnlyList<TItem> items, Action<CompletionEventArgs> uploadCompleted, CancellationToken cancellationToken)
        {
            cancellationToken.ThrowIfCancellationRequested();
            using (EventScope eventScope = new EventScope())
            {
                lock (this.folder.instanceLock)
                {
                    var addedItems = new List<TStorageItem>();

                    if (!this.folder.IsPhysical)
                        throw new System.NotSupportedException();

                    if (this.folder.IsGhost)
                        throw new OperationException(Resources.Storage.Application_base.FolderHasBeenDeleted2);

                    this.AddingItems(items);

                    using (var itemEnum = items.GetEnumerator())
                    {
                        IEnumerable<TStorageItem> added;

                        var addList = new List<TStorageItem>();
                        // to avoid memory issues, we only pass up to 50 MB to the repository's Add() method
                        // We decided that we go only up to 50MB in order to avoid memory issues when adding.
                        // One must expect that the user knows what he does when adding more items (Add() extension methods)
                        long listSize = 0;
                        foreach (TItem item in items)
                        {
                            long size = GetSize(item.DataObject);
                            // A batch is flushed once adding the next item would reach 50 MB
                            // (52428800 bytes); the "listSize > 0" check keeps a single oversized
                            // item from being flushed as an empty batch, so it travels alone in
                            // the next batch. Example: items of 30 MB and 25 MB give two batches,
                            // one per item.
                            if (listSize > 0 && listSize + size >= 52428800)
                            {
                                added = this.ItemRepository.Add<TStorageItem>(eventScope, addList);

                                foreach (TStorageItem addedItem in added)
                                {
                                    // The repository returns stored objects in the order they were
                                    // passed, so this second enumerator walks the caller's items
                                    // in step with the results and swaps each item's data object
                                    // for the stored one; "items" must therefore yield the same
                                    // sequence on every enumeration.
                                    itemEnum.MoveNext();
                                    itemEnum.Current.DataObject = addedItem;
                                    itemEnum.Current.Folder = this.GetItemFolder(addedItem);
                                    addedItems.Add(addedItem);
                                }

                                addList.Clear();

                                listSize = 0;
                            }

                            listSize += size;

                            addList.Add(this.CreateStorageObject(item));
                        }


                        // The final batch holds whatever is left after the loop; with an empty
                        // "items" this passes an empty list to the repository.
                        added = this.ItemRepository.Add<TStorageItem>(eventScope, addList);

                        foreach (TStorageItem addedItem in added)
                        {
                            itemEnum.MoveNext();
                            itemEnum.Current.DataObject = addedItem;
                            itemEnum.Current.Folder = this.GetItemFolder(addedItem);
                            addedItems.Add(addedItem);
                        }
                    }

                    this.AddedItems(items);

                    // The loop only finds the first item's folder: one synchronizer call is made
                    // with every added storage object, and "break" ends the loop after that single
                    // call.
                    foreach (var item in items)
                    {
                        if (ItemSynchronizer != null)
                        {
                            try
                            {
                                ItemSynchronizer.Add(item.Folder, addedItems, uploadCompleted, cancellationToken);
                            }
                            catch
                            {
                                // When the server-side add throws, the local rows from every batch
                                // are removed again so the local store does not keep items the
                                // server never accepted, and the original exception is rethrown.
                                ItemRepository.Remove<TStorageItem>(eventScope, addedItems);
                                throw;
                            }
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region Remove
        /// <summary>
        /// Removes an item from the collection.
        /// </summary>
        /// <param name="item">Item to be removed.</param>
        /// <returns>Value indicating whether the item has been removed.</returns>
        public bool Remove(TItem item)
        {
            return Remove(item, CancellationToken.None);
        }

        public virtual bool Remove(TItem item, CancellationToken cancellationToken)
        {
            return RemoveRange(new TItem[] { item }, cancellationToken);
        }

        /// <summary>
        /// Removes a range of items from the collection.
        /// </summary>
        /// <param name="itemsToRemove">Items to be removed.</param>
        /// <returns>Value indicating whether the items have been removed.</returns>
        public bool RemoveRange(IReadOnlyList<TItem> itemsToRemove)
        {
            return RemoveRange(itemsToRemove, CancellationToken.None);
        }

        public virtual bool RemoveRange(IReadOnlyList<TItem> itemsToRemove, CancellationToken cancellationToken)
        {
            using (EventScope eventScope = new EventScope())
            {
                lock (this.folder.instanceLock)
                {
                    if (this.folder.IsGhost) 
                        throw new OperationException(Resources.Storage.Application_base.FolderHasBeenDeleted3);

                    this.ExecutePerFolder(
                        itemsToRemove,
                        (folder1, items, synchronizer, storageItems) =>
                        {
                            cancellationToken.ThrowIfCancellationRequested();
                            if (synchronizer == null || synchronizer.Remove(folder1, storageItems, null) == RemoveResult.Removed)
                                this.ItemRepository.Remove<TStorageItem>(eventScope, storageItems);
                        }
                        );

                    return true;
                }
            }
        }
        #endregion

        #region Copy
        /// <summary>
        /// Copies an item to another folder.
        /// </summary>
        /// <param name="item">Item to be copied.</param>
        /// <param name="destinationFolder">Destination folder.</param>
        public TItem Copy(TItem item, Folder destinationFolder)
        {
            return Copy(item, destinationFolder, CancellationToken.None);
        }

        public TItem Copy(TItem item, Folder destinationFolder, CancellationToken cancellationToken)
        {
            return CopyRange(new TItem[] { item }, destinationFolder, cancellationToken).FirstOrDefault();
        }

        public List<TItem> CopyRange(IReadOnlyList<TItem> itemsToCopy, Folder destinationFolder)
        {
            return CopyRange(itemsToCopy, destinationFolder, CancellationToken.None);
        }

        /// <summary>
        /// Copies a range of items to another folder.
        /// </summary>
        /// <param name="itemsToCopy">Items to be copied.</param>
        /// <param name="destinationFolder">Destination folder.</param>
        /// <param name="cancellationToken">Cancels the copy between batches.</param>
        /// <param name="additionalCategoryNamesToRemove">Category names dropped from the copies; may be null.</param>
        /// <returns>The copies, in the order of the items copied.</returns>
        public virtual List<TItem> CopyRange(IReadOnlyList<TItem> itemsToCopy, Folder destinationFolder, CancellationToken cancellationToken, List<string> additionalCategoryNamesToRemove = null)
        {
            var copies = new List<TItem>();
            if (this.folder.IsGhost)
                throw new OperationException(Resources.Storage.Application_base.FolderHasBeenDeleted4);
            if (destinationFolder.IsGhost)
                throw new OperationException(Resources.Storage.Application_base.DestinationFolderHasBeen);

            if (!destinationFolder.IsPhysical)
                throw new OperationException(Resources.Storage.Application_base.CannotAddItemsToVirtualFolder);

            try
            {
                var destinationFolderItems = (ItemCollection<TItem, TStorageItem>)destinationFolder.GetItems<TItem>();

                this.ExecutePerFolder(
                        itemsToCopy,
                        (folder1, items, synchronizer, storageItems) =>
                        {
                            // Copying between accounts needs the full body and attachments held
                            // locally first, because the clone is written to another account's
                            // store; the wait below blocks this thread until the synchronizer
                            // calls back.
                            if (synchronizer != null && destinationFolder.AccountFolder != folder1.AccountFolder)
                            {
                                using (var prefetchCompleted = new System.Threading.ManualResetEvent(false))
                                {
                                    Exception prefetchException = null;
                                    // prefetch before we can copy
                                    synchronizer.PrefetchItems(folder1, storageItems, PrefetchType.BodyAndAttachments, SynchronizationPriority.Foreground, cancellationToken,
                                        e => { prefetchCompleted.Set(); prefetchException = e.Exception; }
                                        );
                                    prefetchCompleted.WaitOne();                                    
                                    if (prefetchException != null)
                                        throw new OperationException(Resources.Storage.Application_base.PrefetchFailed, prefetchException);
                                }
                            }
                            // make copies
                            var itemClones = new List<KeyValuePair<TItem, TItem>>();
                            var repositoryItems = new List<RepositoryItemPair<TStorageItem>>();

                            bool pushEnumQueue = true;
                            using (var itemEnum = items.GetEnumerator())
                            {
                                while (pushEnumQueue)
                                {
                                    pushEnumQueue = itemEnum.MoveNext();
                                    
                                    if (pushEnumQueue)
                                    {
                                        var clonedItem = (TStorageItem)itemEnum.Current.DataObject.Copy();
                                        if (additionalCategoryNamesToRemove != null)
                                            clonedItem.CategoryNames.ExceptWith(additionalCategoryNamesToRemove);

                                        repositoryItems.Add(new RepositoryItemPair<TStorageItem>(clonedItem, itemEnum.Current.DataObject));
                                        itemClones.Add(new KeyValuePair<TItem, TItem>(itemEnum.Current, destinationFolderItems.CreateItemObject(clonedItem)));
                                    }

                                    // Copies are flushed in batches of 50, and once more at the
                                    // end when the enumerator is exhausted and some clones remain,
                                    // so an empty group flushes nothing.
                                    if (!pushEnumQueue && repositoryItems.Count > 0 || repositoryItems.Count >= 50)
                                    {
                                        cancellationToken.ThrowIfCancellationRequested();
                                        this.AdditionalPreCopyActions(folder1, itemClones, destinationFolder);

                                        if (synchronizer != null)
                                        {
                                            synchronizer.PreCopy(folder1, repositoryItems, destinationFolder);
                                        }

                                        // this will add the items to the repository
                                        destinationFolderItems.AddRange(itemClones.Select(i => i.Value).ToList());
                                        copies.AddRange(itemClones.Select(i => i.Value));

                                        this.AdditionalPostCopyActions(itemClones, destinationFolder);

                                        if (synchronizer != null)
                                        {
                                            for (int i = 0; i < repositoryItems.Count; i++)
                                            {
                                                // Update clone entity, since the ID, Oid, UniqueId will have changed
                                                repositoryItems[i] = new RepositoryItemPair<TStorageItem>(itemClones[i].Value.DataObject, repositoryItems[i].OriginalItem);
                                            }
                                            synchronizer.PostCopy(folder1, repositoryItems, destinationFolder);
                                        }

                                        itemClones.Clear();
                                        repositoryItems.Clear();
                                    }
                                }
                            }
                        }
                );
            }
            catch (MailExceptions.OperationException ex)
            {
                // Only OperationException is wrapped with the move message; any other exception
                // passes through unchanged.
                throw new OperationException(String.Format(RenriVel.Resources.Storage.Application_base.UnableToCompleteMoveOperation0, ex.Message), ex);
            }

            return copies;
        }
        
        /// <summary>
        /// Additional actions to perform before copy is complete.
        /// </summary>
        /// <param name="sourceFolder">Source folder.</param>
        /// <param name="itemClones">Cloned items.</param>
        /// <param name="destinationFolder">Destination folder.</param>
        protected virtual void AdditionalPreCopyActions(Folder sourceFolder,
            ICollection<KeyValuePair<TItem, TItem>> itemClones, 
            Folder destinationFolder)
        {
            // if a foreign folder, ids and what not must be changed
            if (destinationFolder.AccountFolder != sourceFolder.AccountFolder)
            {
                // Clones going to another account take that account's configuration id, or the
                // fallback mail account's when the destination folder has no account; server ids
                // are cleared so the destination assigns its own.
                var accountId = (destinationFolder.AccountFolder.Account ?? Program.AccountManager.FallbackMailAccount).Configuration.ConfigurationUID;
                foreach (var item in itemClones.Select(i => i.Value))
                {
                    // when stored, it is assigned a proper folder id
                    if (item.DataObject is IRepositoryItemWithAccount withAccount)
                        withAccount.AccountId = accountId;
                    item.DataObject.UniqueId = null;
                    item.DataObject.VersionId = null;
                }
            }
        }

        /// <summary>
        /// Performs actions needed after items are cloned.
        /// </summary>
        /// <param name="itemClones">Item clones.</param>
        /// <param name="destinationFolder">Destination folder.</param>
        protected virtual void AdditionalPostCopyActions(ICollection<KeyValuePair<TItem, TItem>> itemClones,
            Folder destinationFolder)
        {

        }
        #endregion

        #region Move
        /// <summary>
        /// Additional actions to perform on the moved items of one source folder before their new
        /// folder is written, in the move's event scope.
        /// </summary>
        /// <param name="eventScope">Event scope of the move.</param>
        /// <param name="sourceFolder">Source folder.</param>
        /// <param name="items">Items moved out of the source folder.</param>
        /// <param name="destinationFolder">Destination folder.</param>
        protected virtual void AdditionalPreMoveActions(EventScope eventScope, Folder sourceFolder, IReadOnlyList<TItem> items, Folder destinationFolder)
        {
        }

        /// <summary>
        /// Makes sure the whole item (body and attachments) is held locally.
        /// </summary>
        /// <param name="item">Item to download.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        protected virtual void EnsureDownloaded(TItem item, CancellationToken cancellationToken)
        {
            var synchronizer = ((ItemCollection<TItem, TStorageItem>)item.Folder.GetItems<TItem>()).ItemSynchronizer;
            if (synchronizer == null)
                return;

            using (var prefetchCompleted = new System.Threading.ManualResetEvent(false))
            {
                Exception prefetchException = null;
                synchronizer.PrefetchItems(item.Folder, new[] { item.DataObject }, PrefetchType.BodyAndAttachments, SynchronizationPriority.Foreground, cancellationToken,
                    e => { prefetchException = e.Exception; prefetchCompleted.Set(); });
                prefetchCompleted.WaitOne();
                if (prefetchException != null)
                    throw new OperationException(Resources.Storage.Application_base.PrefetchFailed, prefetchException);
            }
        }

        /// <summary>
        /// Archives items: each is downloaded completely and then moved to the archive folder.
        /// </summary>
        /// <param name="itemsToMove">Items to archive.</param>
        /// <param name="destinationFolder">Archive folder.</param>
        /// <param name="cancellationToken">Cancellation token.</param>
        public virtual void Archive(IReadOnlyList<TItem> itemsToMove, Folder destinationFolder, CancellationToken cancellationToken)
        {
            foreach (var item in itemsToMove)
            {
                cancellationToken.ThrowIfCancellationRequested();
                EnsureDownloaded(item, cancellationToken);
            }

            MoveRange(itemsToMove, destinationFolder, cancellationToken);
        }

        /// <summary>
        /// Moving within the same folder when only the categories change: updates only the categories.
        /// </summary>
        /// <param name="items">Items.</param>
        /// <param name="categoriesToRemove">Category names to drop.</param>
        /// <param name="categoryToAdd">Category name to add, or null.</param>
        protected virtual void MoveRangeUpdateCategoriesOnly(IReadOnlyList<TItem> items, List<string> categoriesToRemove, string? categoryToAdd)
        {
            if (categoriesToRemove.Count > 0)
                RemoveItemsCategories(items, categoriesToRemove);
            if (categoryToAdd != null)
                AddItemsCategories(items, new[] { categoryToAdd });
        }

        /// <summary>
        /// Moves an item to another folder.
        /// </summary>
        /// <param name="item">Item to be moved.</param>
        /// <param name="destinationFolder">Destination folder.</param>
        public void Move(TItem item, Folder destinationFolder)
        {
            Move(item, destinationFolder, CancellationToken.None);
        }

        public virtual void Move(TItem item, Folder destinationFolder, CancellationToken cancellationToken)
        {
            MoveRange(new TItem[] { item }, destinationFolder, cancellationToken);
        }

        public void MoveRange(IReadOnlyList<TItem> itemsToMove, Folder destinationFolder)
        {
            MoveRange(itemsToMove, destinationFolder, CancellationToken.None);
        }

        /// <summary>
        /// Moves one or more items to another folder using the synchronizer's PreMove and PostMove.
        /// </summary>
        /// <param name="itemsToMove">Items to be moved.</param>
        /// <param name="destinationFolder">Destination folder.</param>
        /// <param name="cancellationToken">Cancels the move between folders.</param>
        /// <param name="additionalCategoryNamesToRemove">Category names dropped from the moved items; may be null.</param>
        public virtual void MoveRange(IReadOnlyList<TItem> itemsToMove, Folder destinationFolder, CancellationToken cancellationToken, List<string> additionalCategoryNamesToRemove = null)
        {
            // Moving into the same folder only updates the categories to drop, and raises no move events.
            if (this.folder.Equals(destinationFolder))
            {
                if (additionalCategoryNamesToRemove != null)
                    MoveRangeUpdateCategoriesOnly(itemsToMove, additionalCategoryNamesToRemove, null);
                return;
            }

            using (EventScope eventScope = new EventScope())
            {
                lock (this.folder.instanceLock)
                {
                    if(this.folder.IsGhost)
                        throw new OperationException(Resources.Storage.Application_base.FolderHasBeenDeleted5);

                    if (destinationFolder.IsGhost)
                        throw new OperationException(Resources.Storage.Application_base.DestinationFolderHasBeen2);

                    if (!destinationFolder.IsPhysical)
                        throw new OperationException(Resources.Storage.Application_base.CannotAddItemsToVirtualFolder);

                    var destinationFolderItems = (ItemCollection<TItem, TStorageItem>)
                        destinationFolder.GetItems<TItem>();

                    this.ExecutePerFolder(
                        itemsToMove,
                        (folder1, items, synchronizer, storageItems) =>
                        {
                            // Items that already sit in the destination folder are left as they
                            // are.
                            if (folder1.Equals(destinationFolder)) return;
                            cancellationToken.ThrowIfCancellationRequested();
                            if (synchronizer != null)
                            {
                                MoveResult result;
                                try
                                {
                                    result = synchronizer.PreMove(folder1, storageItems, destinationFolder);
                                }
                                catch (MailExceptions.OperationException ex)
                                {
                                    throw new OperationException(String.Format(RenriVel.Resources.Storage.Application_base.UnableToCompleteMoveOperation0, ex.Message), ex);
                                }
                                // When the synchronizer cannot move on the server, the move falls
                                // back to copying into the destination and then removing the
                                // originals; the local move steps below are skipped for this
                                // folder.
                                if (result == MoveResult.DeleteAndCopy)
                                {
                                    this.CopyRange(items, destinationFolder, cancellationToken, additionalCategoryNamesToRemove);
                                    RemoveRange(items, cancellationToken);
                                    return;
                                }
                            }

                            // An account with a store of its own takes the items as new ones.
                            if (destinationFolderItems.ItemRepository != this.ItemRepository)
                            {
                                this.CopyRange(items, destinationFolder, cancellationToken, additionalCategoryNamesToRemove);
                                RemoveRange(items, cancellationToken);
                                return;
                            }

                            // Across accounts the account id, server unique id and version id must
                            // change, so the wider field list is written below; within one account
                            // only the folder is modified.
                            if (destinationFolder.AccountFolder != folder1.AccountFolder)
                            {
                                var accountId = (destinationFolder.AccountFolder.Account ?? Program.AccountManager.FallbackMailAccount).Configuration.ConfigurationUID;
                                foreach (var item in storageItems)
                                {
                                    // when stored, it is assigned a proper folder id
                                    if (item is IRepositoryItemWithAccount withAccount)
                                        withAccount.AccountId = accountId;
                                    item.UniqueId = null; // otherwise we will get a constraint failure on [oid, account, uniqueId]
                                    item.VersionId = null;
                                }
                            }

                            foreach (var item in items)
                            {
                                // The old folder id is kept in MoveFolderId before the folder id
                                // is overwritten.
                                item.DataObject.MoveFolderId = item.DataObject.FolderId;
                                item.DataObject.FolderId = destinationFolder.dataObject.Oid;
                                item.Folder = destinationFolder;
                                if (additionalCategoryNamesToRemove != null)
                                    item.DataObject.CategoryNames.ExceptWith(additionalCategoryNamesToRemove);
                            }

                            this.AdditionalPreMoveActions(eventScope, folder1, items, destinationFolder);

                            if (destinationFolder.AccountFolder != folder1.AccountFolder)
                            {
                                this.ItemRepository.Modify(eventScope, storageItems, additionalCategoryNamesToRemove != null ? new string[] { "folder", "account", "uniqueId", "versionId", "categoryNames" } : new string[] { "folder", "account", "uniqueId", "versionId" });
                            }
                            else
                            {
                                this.ItemRepository.Modify(eventScope, storageItems, additionalCategoryNamesToRemove != null ? new string[] { "folder", "categoryNames" } : new string[] { "folder" });
                            }

                            if (synchronizer != null)
                                synchronizer.PostMove(folder1, storageItems, destinationFolder);

                            // The destination's synchronizer is told of the new items only when it
                            // differs from the source's, since the source synchronizer already
                            // handled the server move.
                            if (destinationFolderItems.ItemSynchronizer != null
                                && destinationFolderItems.ItemSynchronizer != synchronizer)
                            {
                                destinationFolderItems.ItemSynchronizer.Add(destinationFolder, storageItems);
                            }
                        });
                }
            }
        }
        #endregion

        #region Prefetch
        /// <summary>
        /// Prefetches the specified items.
        /// </summary>
        /// <param name="itemsToPrefetch">Items to be prefetched.</param>
        /// <param name="prefetchType">Type of prefetch.</param>
        /// <param name="priority">Synchronization priority.</param>
        /// <param name="completed">
        /// Synchronization completion callback. 
        /// This may never be called in abortion scenarios if the item synchronizer doesn't support callbacks.
        /// </param>
        /// <summary>
        /// Prefetches the specified items; the task completes when every folder's synchronizer has
        /// reported back (at once when none of the items has a synchronizer).
        /// </summary>
        public System.Threading.Tasks.Task PrefetchAsync(IEnumerable<TItem> itemsToPrefetch, PrefetchType prefetchType, SynchronizationPriority priority, CancellationToken cancellationToken)
        {
            var tasks = new List<System.Threading.Tasks.Task>();
            this.ExecutePerFolder(itemsToPrefetch, (folder1, items, synchronizer, storageItems) =>
            {
                if (synchronizer != null)
                    tasks.Add(synchronizer.PrefetchItemsAsync(folder1, storageItems, prefetchType, priority, cancellationToken));
            });
            return System.Threading.Tasks.Task.WhenAll(tasks);
        }

        public void Prefetch(IEnumerable<TItem> itemsToPrefetch, PrefetchType prefetchType, SynchronizationPriority priority, Action<CompletionEventArgs> completed)
        {
            var itemsListList = new List<KeyValuePair<Folder, IEnumerable<TStorageItem>>>();
            this.ExecutePerFolder(itemsToPrefetch, (folder1, items, synchronizer, storageItems) =>
            {
                if (synchronizer != null)
                    itemsListList.Add(new KeyValuePair<Folder, IEnumerable<TStorageItem>>(folder1, storageItems));
            });
            if (itemsListList.Count > 0)
            {
                // The completion callback fires once, after the last folder's prefetch reports
                // back, and receives that last folder's event args; earlier results are not
                // combined.
                int completedCounter = itemsListList.Count;
                foreach (var item in itemsListList)
                {
                    var icol = (ItemCollection<TItem, TStorageItem>)item.Key.GetItems<TItem>();
                    icol.ItemSynchronizer.PrefetchItems(item.Key, item.Value, prefetchType, priority, CancellationToken.None, e =>
                    {
                        if (Interlocked.Decrement(ref completedCounter) == 0)
                        {
                            if (completed != null) completed(e);
                        }
                    });
                }
            }
            else if (completed != null)
                completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
        }
        #endregion
        [System.Diagnostics.CodeAnalysis.SuppressMessage( "Microsoft.Design", "CA1062:Validate arguments of public methods" )]
        public virtual bool Contains(TItem item)
        {
            // A physical folder owns its items outright, so membership is a folder comparison; a
            // virtual folder must ask the repository whether its query matches the item's id.
            if (this.folder.IsPhysical)
                return this.folder.Equals(item.Folder);

            return this.ItemRepository.GetCount(QueryDefinition.Merge(this.folder.Query,
                    new QueryDefinition(new FieldQuery<string>("id", item.DataObject.Oid.ToString(CultureInfo.InvariantCulture)), null, null)).Condition) != 0;
        }

		/// <summary>
        /// Returns an enumerator that iterates through the collection.
		/// </summary>
		public virtual IEnumerator<TItem> GetEnumerator()
        {
            Synchronize();

            foreach (TStorageItem item in this.ItemRepository.Find(this.folder.Query))
                yield return this.CreateItemObject(item);
		}

        internal virtual IEnumerator<TItem> GetEnumerator(QueryDefinition customQuery)
        {
            Synchronize();
            foreach (TStorageItem item in this.ItemRepository.Find(customQuery))
                yield return this.CreateItemObject(item);
        }

        internal virtual IEnumerator<TItem> GetEnumerator(QueryDefinition customQuery, bool invokeSynchronize)
        {
            if (invokeSynchronize)
                Synchronize();
            foreach (TStorageItem item in this.ItemRepository.Find(customQuery))
                yield return this.CreateItemObject(item);
        }

        /// <summary>
        /// The folder's items in the given order.
        /// </summary>
        public IEnumerable<TItem> OrderBy(OrderModifier order) => OrderByAndLimit(order, null);

        /// <summary>
        /// The folder's first items in the given order, at most <paramref name="limit"/> of them
        /// (all of them when null).
        /// </summary>
        public IEnumerable<TItem> OrderByAndLimit(OrderModifier order, int? limit)
        {
            Synchronize();
            foreach (TStorageItem item in this.ItemRepository.Find(this.folder.Query?.Condition, order, limit))
                yield return this.CreateItemObject(item);
        }

        /// <summary>
        /// The items that match the condition (see <see cref="GetEnumerator(QueryDefinition, bool)"/>).
        /// </summary>
        internal IEnumerator<TItem> GetEnumerator(QueryCondition condition, bool invokeSynchronize = true)
            => GetEnumerator(new QueryDefinition(condition), invokeSynchronize);

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// An IEnumerator object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public void Clear()
        {
            // must convert to list because otherwise we will deadlock
            List<TItem> items = new List<TItem>(this);

            if (items.Count > 0)
                this.RemoveRange(items);
        }
        #endregion

        #region Events
        /// <summary>
        /// Occurs when a new item has been added to the collection.
        /// </summary>
        /// <remarks>
        /// This event may be invoked by an asynchronous operation 
        /// or a different thread.</remarks>
        public event EventHandler<ItemEventArgs<TItem>> NewItems;

        /// <summary>
        /// Occurs when items are about to be removed from the collection.
        /// </summary>
        /// <remarks>
        /// This event may be invoked by an asynchronous operation 
        /// or a different thread.</remarks>
        public event EventHandler<ItemEventArgs<TItem>> RemovingItems;

        /// <summary>
        /// Occurs after items have been removed from the collection.
        /// </summary>
        /// <remarks>
        /// This event may be invoked by an asynchronous operation 
        /// or a different thread.</remarks>
        public event EventHandler<ItemEventArgs<TItem>> RemoveItems;

        /// <summary>
        /// Happens when stored items are updated with switches on <see cref="Item{TItem,TStorageItem}.State"/>.
        /// </summary>
        public event EventHandler<ItemPropertyChangedEventArgs<TItem>> RefreshItems;

		/// <summary>
		/// Gets a value indicating whether this collection has event handlers attached to it for new items.
		/// </summary>
		public bool HasNewItems
		{
			get { return this.NewItems != null; }
		}

		/// <summary>
		/// Gets a value indicating whether this collection has event handlers attached to it for removing items.
		/// </summary>
		public bool HasRemovingItems
		{
			get { return this.RemovingItems != null; }
		}

		/// <summary>
		/// Gets a value indicating whether this collection has event handlers attached to it for remove items.
		/// </summary>
		public bool HasRemoveItems
		{
			get { return this.RemoveItems != null; }
		}

		/// <summary>
		/// Gets a value indicating whether this collection has event handlers attached to it for refresh items.
		/// </summary>
		public bool HasRefreshItems
		{
			get { return this.RefreshItems != null; }
		}

		/// <summary>
		/// Raises the <see cref="E:RemoveItems" /> event.
		/// </summary>
		/// <param name="senderContext">The sender context.</param>
		/// <param name="e">The <see cref="RenriVel.Storage.Application.ItemEventArgs&lt;TItem&gt;"/> instance containing the event data.</param>
        protected internal void OnRemoveItems(object senderContext, ItemEventArgs<TItem> e)
		{
			// Empty event args are dropped so subscribers never see an empty notification.
			if (e.Items.Count == 0)
				return;

			// Inside an event scope the event is queued on the scope and delivered when the scope
			// finishes; otherwise it goes to the folder task queue, where the handler is read
			// again when the task runs.
			EventScope ev = senderContext as EventScope;
			if (ev != null)
			{
				if (RemoveItems != null)
					ev.Enqueue(RemoveItems, this, e);
				return;
			}
			Folder.taskQueue.Enqueue(delegate
			{
				if (RemoveItems != null)
					RemoveItems(this, e);
			});
		}

		/// <summary>
		/// Raises the <see cref="E:RemovingItems" /> event.
		/// </summary>
		/// <param name="senderContext">The sender context.</param>
		/// <param name="e">The <see cref="RenriVel.Storage.Application.ItemEventArgs&lt;TItem&gt;"/> instance containing the event data.</param>
        protected internal void OnRemovingItems(object senderContext, ItemEventArgs<TItem> e)
		{
			if (e.Items.Count == 0)
				return;

			EventScope ev = senderContext as EventScope;
			if (ev != null)
			{
				if (RemovingItems != null)
					ev.Enqueue(RemovingItems, this, e);
				return;
			}
			Folder.taskQueue.Enqueue(delegate
			{
				if (RemovingItems != null)
					RemovingItems(this, e);
			});
		}

		/// <summary>
		/// Raises the <see cref="E:NewItems" /> event.
		/// </summary>
		/// <param name="senderContext">The sender context.</param>
		/// <param name="e">The <see cref="RenriVel.Storage.Application.ItemEventArgs&lt;TItem&gt;"/> instance containing the event data.</param>
        protected internal void OnNewItems(object senderContext, ItemEventArgs<TItem> e)
		{
			if (e.Items.Count == 0)
				return;

			EventScope ev = senderContext as EventScope;
			if (ev != null)
			{
				if (NewItems != null)
					ev.Enqueue(NewItems, this, e);
				return;
			}
			Folder.taskQueue.Enqueue(delegate
			{
				if (NewItems != null)
					NewItems(this, e);
			});
		}

		/// <summary>
		/// Raises the <see cref="E:RefreshItems" /> event.
		/// </summary>
		/// <param name="senderContext">The sender context.</param>
		/// <param name="e">The e.</param>
        protected internal void OnRefreshItems(object senderContext, ItemPropertyChangedEventArgs<TItem> e)
		{
			if (e.Items.Count == 0)
				return;
			
			EventScope ev = senderContext as EventScope;
			if (ev != null)
			{
				if (RefreshItems != null)
					ev.Enqueue(RefreshItems, this, e);
				return;
			}
			Folder.taskQueue.Enqueue(delegate
			{
				if (RefreshItems != null)
					RefreshItems(this, e);
			});
		}
		#endregion

        #region Activation
        private Folder GetFolderToActivate()
        {
            Folder result = this.Folder;

            // A filter folder is activated through its topmost filter parent so activation and
            // locking happen on the physical folder; if that root is not physical, this folder is
            // used.
            while (result.FilterParent != null)
                result = result.FilterParent;

            if (result.IsPhysical)
                return result;
            else
                return this.Folder;
        }

        int activationCount;

        /// <summary>
        /// These code belows handle folder notifications and sync.
        /// When the first subscriber comes in, the event chain begins, and stops when the last subscriber leaves.
        /// This way no unneeded notifications are created.
        /// </summary>
        public void Activate(bool visual = false)
        {
            // get the parent folder when this is a virtual folder
            Folder theFolder = GetFolderToActivate();

            lock (theFolder.instanceLock)
            {
                // A visual activation (the folder is shown) moves the folder ahead in the sync queue.
                if (visual && ItemSynchronizer != null && theFolder.IsPhysical)
                    ItemSynchronizer.PrioritizeSync(theFolder);

                // Only the first activation subscribes to repository events and starts the
                // synchronizer; later calls just count.
                if (Interlocked.Increment(ref activationCount) != 1)
                    return;

                ItemRepository.AddedItems += new EventHandler<ItemEventArgs<TStorageItem>>(repository_AddedItems);
                ItemRepository.RemovingItems += new EventHandler<ItemEventArgs<TStorageItem>>(repository_RemovingItems);
                ItemRepository.RemovedItems += new EventHandler<ItemEventArgs<TStorageItem>>(repository_RemovedItems);
                ItemRepository.ModifyingItems += new EventHandler<ItemPropertyChangedEventArgs<TStorageItem>>(repository_ModifyingItems);
                ItemRepository.ModifiedItems += new EventHandler<ItemPropertyChangedEventArgs<TStorageItem>>(repository_ModifiedItems);

                if (theFolder.IsPhysical)
                    theFolder.Activate();

                ActivateInternal();
            }
        }

        /// <summary>
        /// Unsubscribes the collection for all inbound events.
        /// </summary>
        public void Deactivate(bool visual = false)
        {
            Folder theFolder = GetFolderToActivate();

            lock (theFolder.instanceLock)
            {
                if (visual && ItemSynchronizer != null && theFolder.IsPhysical)
                    ItemSynchronizer.DeprioritizeSync(theFolder);

                var count = Interlocked.Decrement(ref activationCount);
                // Only the last deactivation unsubscribes and clears the pending event stacks, so
                // stale entries cannot pair with later repository events.
                if (count == 0)
                {
                    DeactivateInternal();

                    if (theFolder.IsPhysical)
                        theFolder.Deactivate();

                    ItemRepository.AddedItems -= new EventHandler<ItemEventArgs<TStorageItem>>(repository_AddedItems);
                    ItemRepository.RemovedItems -= new EventHandler<ItemEventArgs<TStorageItem>>(repository_RemovedItems);
                    ItemRepository.RemovingItems -= new EventHandler<ItemEventArgs<TStorageItem>>(repository_RemovingItems);
                    ItemRepository.ModifiedItems -= new EventHandler<ItemPropertyChangedEventArgs<TStorageItem>>(repository_ModifiedItems);
                    ItemRepository.ModifyingItems -= new EventHandler<ItemPropertyChangedEventArgs<TStorageItem>>(repository_ModifyingItems);

                    lock (modifiedItemsStack)
                    {
                        this.modifiedItemsStack.Clear();
                    }
                    lock (removedItemsStack)
                    {
                        this.removedItemsStack.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this item collection is subscribed to notifications.
        /// </summary>
        public bool IsActive
        {
            get { return !Equals(activationCount, 0); }
        }

        /// <summary>
        /// Activates the subscription to notifications and event mapping.
        /// </summary>
        protected virtual void ActivateInternal()
        {
            
        }

        /// <summary>
        /// Deactivates the subscription to notifications and event mapping.
        /// </summary>
        protected virtual void DeactivateInternal()
        {
            
        }

        protected virtual List<TItem> FilterMembers(IEnumerable<TStorageItem> items)
        {
            List<TItem> array = new List<TItem>();
            List<ulong> selectedItems = new List<ulong>();
            // A ghost folder yields null, which the handlers treat as no matching items.
            if (this.folder.IsGhost)
                return null;
            foreach (var item in items)
            {
                selectedItems.Add(item.Oid);
            }

            // Without a query condition every given storage item is a member; otherwise the
            // repository is asked which of the given ids match the folder query.
            if (this.folder.Query == null || this.folder.Query.Condition == null)
            {
                foreach (var item in items)
                {
                    array.Add(CreateItemObject(item));
                }
            }
            else
            {
                foreach (var item in ItemRepository.Find(QueryDefinition.Merge(this.folder.Query, new QueryDefinition(new OidQuery(selectedItems)))))
                {
                    array.Add(CreateItemObject(item));
                }
            }

            // An empty result is returned as null so callers test one value for "nothing of ours".
            if (array.Count > 0)
                return array;
            else
                return null;
        }

        #endregion

        #region EventMapping

        /// <summary>
        /// Maps Repository events to item collection events.
        /// </summary>
        protected virtual void repository_AddedItems(object sender, ItemEventArgs<TStorageItem> e)
        {
            var filteredItems = this.FilterMembers(e.Items);
            if (filteredItems != null)
                this.OnNewItems(sender, new ItemEventArgs<TItem>(filteredItems));
        }

        /// <summary>
        /// Maps Repository events to item collection events.
        /// </summary>
        protected virtual void repository_RemovingItems(object sender, ItemEventArgs<TStorageItem> e)
        {
            var filteredItems = this.FilterMembers(e.Items);
            if (filteredItems != null)
            {
                // This is the nested Repository event registered when the event subscriber is called by an event above.							
                ItemEventArgs<TItem> filteredArgs = new ItemEventArgs<TItem>(filteredItems);
                // Every removing event pushes one entry, null when none of the items belong here,
                // so the matching removed event pops the right entry even when events nest.
                lock (this.removedItemsStack) removedItemsStack.Push(filteredArgs);
                this.OnRemovingItems(sender, filteredArgs);
            }
            else lock (this.removedItemsStack) this.removedItemsStack.Push(null);
        }

        /// <summary>
        /// Maps Repository events to item collection events.
        /// </summary>
        protected virtual void repository_RemovedItems(object sender, ItemEventArgs<TStorageItem> e)
        {
            ItemEventArgs<TItem> savedEvent;
            // The stack pairs each removed event with the last removing event not yet consumed; a
            // removed event without a pending entry is ignored.
            lock (this.removedItemsStack) savedEvent = this.removedItemsStack.Count > 0 ? this.removedItemsStack.Pop() : null;

            if (this.RemoveItems != null && savedEvent != null)
                this.OnRemoveItems(sender, savedEvent);
        }

        private void repository_ModifyingItems(object sender, ItemPropertyChangedEventArgs<TStorageItem> e)
        {
            List<TItem> filteredItems = this.FilterMembers(e.Items);
            // A null result is pushed too, keeping the stack paired with the modified event.
            this.RepositoryItemsMoving(sender, filteredItems);
        }

        /// <summary>
        /// Maps Repository events to item collection events.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RenriVel.Storage.Application.ItemPropertyChangedEventArgs&lt;TStorageItem&gt;"/> instance containing the event data.</param>
        protected virtual void repository_ModifiedItems(object sender, ItemPropertyChangedEventArgs<TStorageItem> e)
        {
            var filteredItems = this.FilterMembers(e.Items);

            if (filteredItems != null)
                this.OnRefreshItems(sender, new ItemPropertyChangedEventArgs<TItem>(e.PropertyNames, filteredItems));

            this.RepositoryItemsMoved(sender, filteredItems);
        }

        /// <summary>
        /// Invoked when items are being moved from collection.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="filteredItems">Items of this collection that are being modified.</param>
        protected void RepositoryItemsMoving(object sender, List<TItem> filteredItems)
        {
            lock (this.modifiedItemsStack)
            {
                if (filteredItems != null)
                {
                    ItemEventArgs<TItem> filteredArgs = new ItemEventArgs<TItem>(filteredItems);
                    this.modifiedItemsStack.Push(filteredArgs);
                }
                else
                    this.modifiedItemsStack.Push(null);
            }
        }

        /// <summary>
        /// Invoked when items are moved to the collection.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="filteredItems">Items of this collection after the modification.</param>
        protected void RepositoryItemsMoved(object sender, List<TItem> filteredItems)
        {
            ItemEventArgs<TItem> savedEvent;
            lock (this.modifiedItemsStack) savedEvent = this.modifiedItemsStack.Count > 0 ? this.modifiedItemsStack.Pop() : null;

            // Items matched both before and after the change: only those newly matching count as
            // added and those no longer matching as removed.
            if (filteredItems != null && savedEvent != null)
            {
                // when queries match items in both folders, we can resolve the move
                if (NewItems != null)
                {
                    var inserted = this.createDiffList(filteredItems, savedEvent.Items);
                    if (inserted.Count > 0)
                        OnNewItems(sender, new ItemEventArgs<TItem>(inserted));
                }

                if (RemoveItems != null)
                {
                    var removed = this.createDiffList(savedEvent.Items, filteredItems);
                    if (removed.Count > 0)
                    {
                        var removedEvent = new ItemEventArgs<TItem>(removed);
                        OnRemovingItems(sender, removedEvent);
                        OnRemoveItems(sender, removedEvent);
                    }
                }
            }
            else if (filteredItems != null)
            {
                this.OnNewItems(sender, new ItemEventArgs<TItem>(filteredItems));
            }
            else if (savedEvent != null)
            {
                // and this is when the move transfers the item from within this folder to another one, and we know it
                var removedEvent = new ItemEventArgs<TItem>(savedEvent.Items);
                OnRemovingItems(sender, removedEvent);
                OnRemoveItems(sender, removedEvent);
            }
        }

        private List<TItem> createDiffList(IList<TItem> items, IEnumerable<TItem> remove)
        {
            // Items are used as dictionary keys, so duplicates in "items" throw, and matching
            // relies on the items' own equality.
            Dictionary<TItem, object> dict = new Dictionary<TItem, object>(items.Count);

            // keys
            foreach (var item in items)
                dict.Add(item, null);

            // removed items
            foreach (var removeItem in remove)
                dict.Remove(removeItem);

            // values
            return new List<TItem>(dict.Keys);
        }
        #endregion

        #region Event stacks
        /// <summary>
        /// A stack that gets filled with a removed event before items are removed.
        /// A <c>null</c> entry indicates that no removed event has to be fired.
        /// </summary>
        protected Stack<ItemEventArgs<TItem>> removedItemsStack = new Stack<ItemEventArgs<TItem>>();
        /// <summary>
        /// A stack that gets filled with a modified event before items are modified.
        /// Any <c>null</c> entry indicates items moving into this collection. Any <c>non-null</c>
        /// entry indicates items moving out of this collection.
        /// </summary>
        protected Stack<ItemEventArgs<TItem>> modifiedItemsStack = new Stack<ItemEventArgs<TItem>>();
        #endregion

        #region Synchronization and Modification Support
        /// <summary>
        /// Gets synchronization provider for the collection.
        /// </summary>
        internal virtual IItemSynchronizer<TStorageItem> ItemSynchronizer
        {
            get
            {
                return itemSynchronizer;
            }
        }

        /// <summary>
        /// Gets or sets the item store sync context for this folder.
        /// </summary>
        public virtual object ItemSynchronizerContext
        {
            get
            {
                return itemSynchronizerContext;
            }
            set
            {
                itemSynchronizerContext = value;
            }
        }

        /// <summary>
        /// Collects the folders named by "folder" conditions, searching boolean queries
        /// recursively; ids that resolve to no folder are skipped, so duplicates may be returned.
        /// </summary>
        private static IEnumerable<Folder> AllFoldersInCondition(QueryCondition condition)
        {
            FieldQuery<ulong> query1 = condition as FieldQuery<ulong>;
            ListQuery query2;
            ListQuery<ulong> query3;
            BooleanQuery query4;

            if (query1 != null)
            {
                if (query1.Match == QueryMatchType.Equal && query1.Name.Equals("folder"))
                {
                    Folder folder = Application.Folder.GetFolderObjectByOid(Convert.ToUInt64(query1.Value));
                    if (folder != null)
                        yield return folder;
                }
            }
            else
            {
                query2 = condition as ListQuery;
                if (query2 != null)
                {
                    if (query2.Name.Equals("folder"))
                    {
                        foreach (var item in query2.Values)
                        {
                            Folder folder = Application.Folder.GetFolderObjectByOid(Convert.ToUInt64(item));
                            if (folder != null)
                                yield return folder;
                        }
                    }
                }
                else
                {
                    query3 = condition as ListQuery<ulong>;
                    if (query3 != null)
                    {
                        if (query3.Name.Equals("folder"))
                        {
                            foreach (var item in query3.Values)
                            {
                                Folder folder = Folder.GetFolderObjectByOid(item);
                                if (folder != null)
                                    yield return folder;
                            }
                        }
                    }
                    else
                    {
                        query4 = condition as BooleanQuery;
                        if (query4 != null)
                        {
                            foreach (var item in query4.Conditions)
                            {
                                foreach (var folder in AllFoldersInCondition(item))
                                {
                                    yield return folder;
                                }
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Performs synchronization with external sources, if they exist. Note that this operation might result
        /// in the triggering of events. For example, if new mail arrives for a particular service, invoking 
        /// this method will call the NewItems event after account's new mail command has finished.
        /// </summary>
        /// <remarks>
        /// In fact, what RenriVel will have done during synchronization is that it asked for any new mail or changes in the 
        /// folder list for that account.
        /// </remarks>
        public void Synchronize()
        {
            Synchronize(null);
        }

        /// <summary>
        /// Performs synchronization with external sources, if they exist. Note that this operation might result
        /// in the triggering of events. For example, if new mail arrives for a particular service, invoking 
        /// this method will call the NewItems event after account's new mail command has finished.
        /// </summary>
        /// <param name="completed">A callback invoked when the synchronization is finished.</param>
        /// <remarks>
        /// In fact, what RenriVel will have done during synchronization is that it asked for any new mail or changes in the 
        /// folder list for that account.
        /// </remarks>
        public void Synchronize(Action<CompletionEventArgs> completed)
        {
            Synchronize(SynchronizationPriority.Background, completed);
        }

        /// <summary>
        /// Performs synchronization with external sources, if they exist. Note that this operation might result
        /// in the triggering of events. For example, if new mail arrives for a particular service, invoking 
        /// this method will call the NewItems event after account's new mail command has finished.
        /// </summary>
        /// <param name="priority">Synchronization priority.</param>
        /// <param name="completed">A callback invoked when the synchronization is finished.</param>
        /// <remarks>
        /// In fact, what RenriVel will have done during synchronization is that it asked for any new mail or changes in the 
        /// folder list for that account.
        /// </remarks>
        public void Synchronize(SynchronizationPriority priority, Action<CompletionEventArgs> completed)
        {
            if (this.folder.IsPhysical)
            {
                // Folders flagged as deleted are not synchronized; the callback still reports
                // success.
                if (ItemSynchronizer != null && ((this.folder.dataObject.Flags & FolderFlags.Deleted) == 0))
                    ItemSynchronizer.Synchronize(folder, priority, completed);
                else if (completed != null)
                    completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
            }
            else
            {
                // virtual folders consist of real folders, and whenever we touch one of those, we need to synchronize it first
                // otherwise we will get an incomplete result set

                // the query might contain conditions in fact only for 1 account, or might be wide open for any folder - either way
                // we must pass folders that actually support this
                List<ItemCollection<TItem, TStorageItem>> itemCollections = new List<ItemCollection<TItem, TStorageItem>>();

                // A virtual folder without a query has no folders to synchronize, so completion is
                // reported at once.
                if (this.folder.Query == null)
                {
                    if (completed != null)
                        completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
                }
                else
                {
                    // Only folders that hold this item type, have a synchronizer and are not
                    // flagged deleted are synchronized; the callback fires once, after the last of
                    // them completes, with that one's args.
                    foreach (var item in AllFoldersInCondition(this.folder.Query.Condition))
                    {
                        if (item.SupportsItems<TItem>())
                        {
                            var itemCollection = (ItemCollection<TItem, TStorageItem>)item.GetItems<TItem>();
                            if (itemCollection.ItemSynchronizer != null && (item.dataObject.Flags & FolderFlags.Deleted) == 0)
                                itemCollections.Add(itemCollection);
                        }
                    }

                    if (itemCollections.Count > 0)
                    {
                        int completedCounter = itemCollections.Count;

                        foreach (var collection in itemCollections)
                        {
                            collection.ItemSynchronizer.Synchronize(collection.Folder, priority, e =>
                            {
                                if (Interlocked.Decrement(ref completedCounter) == 0)
                                {
                                    if (completed != null) completed(e);
                                }
                            });
                        }
                    }
                    else if (completed != null)
                        completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
                }
            }
        }
        #endregion

        #region Categories
        public virtual void AddItemsCategories(IReadOnlyList<TItem> items, IReadOnlyList<string> categoryNames)
        {
            UpdateItemsCategories(items, names => names.UnionWith(categoryNames));
        }

        public virtual void SetItemsCategories(IReadOnlyList<TItem> items, IReadOnlyList<string> categoryNames)
        {
            UpdateItemsCategories(items, names => { names.Clear(); names.UnionWith(categoryNames); });
        }

        public virtual void RemoveItemsCategories(IReadOnlyList<TItem> items, IReadOnlyList<string> categoryNames)
        {
            UpdateItemsCategories(items, names => names.ExceptWith(categoryNames));
        }

        public virtual void ClearItemsCategories(IReadOnlyList<TItem> items)
        {
            UpdateItemsCategories(items, names => names.Clear());
        }

        public virtual void RenameItemsCategory(IReadOnlyList<TItem> items, string oldCategoryName, string categoryName)
        {
            UpdateItemsCategories(items, names => { if (names.Remove(oldCategoryName)) names.Add(categoryName); });
        }

        /// <summary>
        /// Changes the category names of the items, stores them and passes the change to the synchronizers.
        /// </summary>
        private void UpdateItemsCategories(IReadOnlyList<TItem> items, Action<ISet<string>> change)
        {
            if (items.Count == 0)
                return;

            var fields = new[] { "categoryNames" };
            var itemsToModify = new ItemsToModify(items);
            using (EventScope eventScope = new EventScope())
            {
                foreach (var item in items)
                    change(item.DataObject.CategoryNames);
                ItemRepository.Modify(eventScope, itemsToModify.StorageItems, fields);
            }
            SynchronizeModify(itemsToModify, fields);
        }

        /// <summary>
        /// Gets a query condition matching the items with the given persistent ids (see <see cref="Item{TItem, TStorageItem}.GetPersistentId"/>).
        /// Collections whose items are found again by persistent id override this.
        /// </summary>
        public virtual QueryCondition GetItemsByPersistentIdsQuery(List<string> persistentItemIds)
        {
            throw new NotSupportedException();
        }
        #endregion

        #region Item Modification Support
        /// <summary>
        /// Provides a way of storing current and modified items for preparation of MIME writers and preparsers.
        /// </summary>
        public class ItemsToModify
        {
            private List<TItem> items;
            private Dictionary<ulong, TStorageItem> storageItems;

            /// <summary>
            /// Initializes a new instance of the <see cref="ItemsToModify"/> class.
            /// </summary>
            /// <param name="items">The items.</param>
            public ItemsToModify(IEnumerable<TItem> items)
            {
                this.items = new List<TItem>(items);
                this.storageItems = new Dictionary<ulong, TStorageItem>(this.items.Count);

                foreach (var item in this.items)
                {
                    // Snapshots of the storage objects are kept by Oid so the server modify can
                    // compare each changed object with its state before the change; duplicate Oids
                    // in the input throw here.
                    this.storageItems.Add(item.DataObject.Oid, (TStorageItem)item.DataObject.Copy());
                }
            }

            /// <summary>
            /// Gets the items supplied in the constructor.
            /// </summary>
            public IEnumerable<TItem> Items
            {
                get
                {
                    return this.items;
                }
            }

            /// <summary>
            /// Gets the storage items for each of the supplied items.
            /// </summary>
            public IEnumerable<TStorageItem> StorageItems
            {
                get
                {
                    foreach (var item in this.items)
                        yield return item.DataObject;
                }
            }

            /// <summary>
            /// Gets the repository pairs using the given changed storage items and the storage items supplied in the constructor.
            /// </summary>
            /// <param name="changedItems">The changed items.</param>
            /// <returns></returns>
            public IEnumerable<RepositoryItemPair<TStorageItem>> GetRepositoryPairs(IEnumerable<TStorageItem> changedItems)
            {
                foreach (var changedItem in changedItems)
                    yield return new RepositoryItemPair<TStorageItem>(changedItem, this.storageItems[changedItem.Oid]);
            }
        }
        /// <summary>
        /// Synchronizes modify on the server.
        /// </summary>
        /// <param name="itemsToModify">the items to modify.</param>
        internal void SynchronizeModify(ItemsToModify itemsToModify, string[] fields)
        {
            this.ExecutePerFolder(itemsToModify.Items, (folder, items, synchronizer, storageItems) =>
            {
                if (synchronizer != null)
                    synchronizer.Modify(folder, itemsToModify.GetRepositoryPairs(storageItems), fields);
            });
        }
        #endregion

        /// <summary>
        /// Called before items in the folder are added, for synchronizable folders.
        /// If addition to the remote server fails, addition will be rolled back.
        /// </summary>
        /// <param name="items">Items that are added.</param>
        protected virtual void AddingItems(IEnumerable<TItem> items)
        {
            
        }

        /// <summary>
        /// Called after items in the folder are added, for synchronizable folders.
        /// If addition to the remote server fails, addition will be rolled back.
        /// </summary>
        /// <param name="items">Items that are added.</param>
        protected virtual void AddedItems(IEnumerable<TItem> items)
        {
            
        }      

        protected IEnumerable<TStorageItem> EnumerateItemFromPairs(IEnumerable<RepositoryItemPair<TStorageItem>> source)
        {
            foreach (var item in source)
                yield return item.Item;
        }

        /// <summary>
        /// An action to execute per folder.
        /// Items and storageItems are the same, but the types are different, so we leave this up to the implementer to choose.
        /// </summary>
        /// <param name="folder"></param>
        /// <param name="items">items that are part of "folder"</param>
        /// <param name="synchronizer">synchronizer object of folder above</param>
        /// <param name="storageItems">storage items associated with items (see method ExecutePerFolder)</param>
        protected delegate void PerFolderAction(Folder folder, IReadOnlyList<TItem> items, IItemSynchronizer<TStorageItem> synchronizer, IEnumerable<TStorageItem> storageItems);
    }
}
