using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Timers;
using RenriVel.Accounts;
using RenriVel.Collections;
using RenriVel.Resources.Storage.Application;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Application
{
	using Data;

	/// <summary>
	/// Represents an application item that is stored in a specific <see cref="Folder"/>.
	/// </summary>
	public abstract class Item<TItem, TStorageItem> : IComparable<TItem>, IComparable, ICategorizableItem, IInternalUpdatableItem, IItemWithFolder, IPersistentIdProviderForUndo
		where TItem : Item<TItem, TStorageItem>, new()
		where TStorageItem : IRepositoryItemWithFolder, ICategorizableRepositoryItem
    {
        #region Private Fields: Behavioral

        /// <summary>
        /// Folder the item is bound to. The constructors never leave it null, but the Folder setter
        /// can set it to null.
        /// </summary>
        protected Folder folder;

        /// <summary>
        /// Cached item collection of the current folder. It is recomputed whenever the Folder
        /// setter runs, so it always follows the folder field.
        /// </summary>
        private ItemCollection<TItem, TStorageItem> items;

        protected TStorageItem dataObject;

        #endregion

		#region Public Properties: Behavioral

		/// <summary>
		/// Gets the <see cref="MailAccount"/> this item is contained in.
		/// </summary>
		/// <value>Gets the <see cref="MailAccount"/> this item is contained in.</value>
		public virtual IAccount Account => Folder?.Account;

		/// <summary>
		/// Gets the configuration id of the account this item belongs to: the data object's own
		/// account id where the record keeps one, else the id of the folder's account.
		/// </summary>
		public virtual string AccountId => (dataObject as IRepositoryItemWithAccount)?.AccountId ?? Account?.Configuration.ConfigurationUID;

		/// <summary>
		/// Gets the category names of the underlying data object.
		/// </summary>
		public virtual ISynchronizedSet<string> CategoryNames => new DependentImmutableValueSet<string>(this, "categoryNames", dataObject.CategoryNames);

		/// <summary>
		/// Gets the item type the categories of this item belong to: the type of its folder's collection.
		/// </summary>
		public virtual ItemType CategoryParentType => Items.ItemType;

		/// <summary>
		/// Gets the account whose categories this item uses.
		/// </summary>
		public virtual IAccount CategoryAccount => Account;

		/// <summary>
		/// Gets the id that identifies this item across folders and sessions (undo, indexes).
		/// </summary>
		public virtual string GetPersistentId() => dataObject.UniqueId?.ToString();

		/// <summary>
		/// Gets the title shown for this item in lists and notifications.
		/// </summary>
		public virtual string? ItemTitle => ToString();

		#region Protected Constructors

		/// <summary>
		/// Initializes a new instance of Item with the specified Folders and data object.
		/// </summary>
		/// <param name="folder">The Folder of this Item.</param>
		/// <param name="dataObject">The storage instance underlying this item.</param>
		protected Item(Folder folder, TStorageItem dataObject)
			: base()
		{
			// A null folder falls back to Folder.AllEnabledItems, so Items and Repository can
			// resolve right after construction.
			folder = folder ?? Folder.AllEnabledItems;

            this.folder = folder;
            // The "as" cast yields null when the folder's collection is not an ItemCollection of
            // this pair of types, and Repository then returns null too.
            this.items = folder.GetItems<TItem>() as ItemCollection<TItem, TStorageItem>;
			this.dataObject = dataObject;

            // The debug guid counter is static and shared by every item type. The lock keeps
            // concurrent constructors from taking the same number.
            lock (staticLock)
            {
                this.guid = maxGuid++;
            }
		}

        /// <summary>
        /// Initializes a new instance of Item.
        /// </summary>
        protected Item()
            : base()
        {
            lock (staticLock)
            {
                this.guid = maxGuid++;
            }

            // The parameterless constructor, used by the new() constraint, binds to
            // AllEnabledItems and has no data object until DataObject is set.
            folder = Folder.AllEnabledItems;
        }

        [Conditional("UPDATE_DEBUG")]
        private void logUpdateCount(string key, string stacktrace)
        {
            // This only runs when UPDATE_DEBUG is defined. Placeholder 4 is the guid, printed
            // second. Newlines in the stack trace are flattened to "##" so each entry stays on one
            // trace line.
            Trace.WriteLine(string.Format("{0} id: {1,4}, guid: {4,4}, count: {2,2} ## {3}", 
                key, (dataObject != null) ? dataObject.Oid.ToString() : string.Empty, updateCount, stacktrace.Replace("\r\n", " ## "), guid));
        }

        internal virtual TStorageItem DataObject
        {
            get { return dataObject; }
            set { dataObject = value; }
        }

		#endregion

		/// <summary>
		/// Is the folder containing the items in memory.
		/// </summary>
		/// <value>Is the folder containing the items in memory.</value>
		public virtual Folder Folder
		{
			get
			{
				// The folder is re-resolved lazily, so a data object whose FolderId changed
				// elsewhere is moved into the right folder on the next read.
				VerifyFolderValue();
				return folder;
			}
			internal set
			{
				folder = value;
				// Setting a null folder also clears the item collection, so Items and Repository
				// then return null instead of throwing.
				items = folder != null ? folder.GetItems<TItem>() as ItemCollection<TItem, TStorageItem> : null;
			}
		}

		protected ItemCollection<TItem, TStorageItem> Items
		{
			get
			{
				// This goes through VerifyFolderValue so the collection matches the folder the
				// data object currently points at.
				VerifyFolderValue();
				return this.items;
			}
		}

		protected internal IRepository<TStorageItem> Repository
		{
			get
			{
				if (Items != null)
				{
					return Items.ItemRepository;
				}

				return null;
			}
		}

		public bool IsGhost
		{
			// Ghost items are ones whose storage flags carry Deleted and which are still held in
			// memory. Without a data object, an item is never a ghost.
			get { return dataObject != null && (dataObject.Flags & ItemFlags.Deleted) != 0; }
		}

		#endregion

		#region Public Methods: Non-Behavorial

		#region Object Implementation/Overrides

		/// <summary>
		/// Compares this item to another object instance and returns a value indicating whether one object is less than, equal to or greater than another. 
		/// </summary>
		/// <param name="other">An object to compare with this instance.</param>
		/// <exception cref="ArgumentException">An exception is thrown when the argument is not of the same item type as this instance.</exception>
		/// <returns>
		/// A signed number indicating the relative values of this instance and the value parameter.
		/// 	<list type="table">
		/// 		<listheader>
		/// 			<term>Value</term>
		/// 			<description>Description</description>
		/// 		</listheader>
		/// 		<item>
		/// 			<term>Less than zero</term>
		/// 			<description>This instance is less than value.</description>
		/// 		</item>
		/// 		<item>
		/// 			<term>Zero</term>
		/// 			<description>This instance is equal to value.</description>
		/// 		</item>
		/// 		<item>
		/// 			<term>Greater than zero</term>
		/// 			<description>This instance is greater than value.</description>
		/// 		</item>
		/// 	</list>
		/// </returns>
		public int CompareTo(object other)
		{
			// Only the exact item type is comparable. Null also fails this test and gives
			// ArgumentException.
			if (!(other is TItem))
			{
				throw new ArgumentException();
			}

			return CompareTo((TItem)other);
		}

		/// <summary>
		/// Compares this item to another item and returns a value indicating whether one object is less than, equal to or greater than another.
		/// </summary>
		/// <param name="other">An object to compare with this instance.</param>
		/// <returns>
		/// A signed number indicating the relative values of this instance and the value parameter.
		/// 	<list type="table">
		/// 		<listheader>
		/// 			<term>Value</term>
		/// 			<description>Description</description>
		/// 		</listheader>
		/// 		<item>
		/// 			<term>Less than zero</term>
		/// 			<description>This instance is less than value.</description>
		/// 		</item>
		/// 		<item>
		/// 			<term>Zero</term>
		/// 			<description>This instance is equal to value.</description>
		/// 		</item>
		/// 		<item>
		/// 			<term>Greater than zero</term>
		/// 			<description>This instance is greater than value.</description>
		/// 		</item>
		/// 	</list>
		/// </returns>
		public virtual int CompareTo(TItem other)
		{
			// The ordering is by storage oid only. Both data objects must be non-null.
			return dataObject.Oid.CompareTo(other.dataObject.Oid);
		}

		/// <summary>
		/// Determines whether the specified Object is equal to the current Object.
		/// </summary>
		/// <param name="obj">The Object to compare with the current Object.</param>
		/// <returns>
		/// <c>true</c> if the specified Object is equal to the current Object; otherwise, <c>false</c>.
		/// </returns>
		public override bool Equals(object obj)
		{
			TItem other = obj as TItem;
			if (other != null)
			{
				// Two wrappers with the same oid are equal even if they are different instances.
				// This matches GetHashCode.
				return (other.dataObject.Oid == dataObject.Oid);
			}

			return base.Equals(obj);
		}

		/// <summary>
		/// Serves as a hash function for a particular type.
		/// </summary>
		/// <returns>
		/// A hash code for the current Object.
		/// </returns>
		public override int GetHashCode()
		{
			// The oid is truncated to int. Different oids can share a hash, but equal oids always
			// do.
			return (int)this.dataObject.Oid;
		}

		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current object.
		/// </summary>
		/// <returns>
		/// A <see cref="System.String"/> that represents the current object.
		/// </returns>
		public override string ToString()
		{
			return this.dataObject.Oid.ToString(CultureInfo.InvariantCulture);
		}

		#endregion

		#endregion

		#region Batch Update

        protected object instanceLock = new object();

        /// <summary>
        /// Is the updateCount of the BeginUpdate/EndUpdate method calls.
        /// </summary>
        protected int updateCount;

        /// <summary>
        /// Is a list of pending operations to perform when EndUpdate is called.
        /// </summary>
        protected List<ItemUpdateAction> pendingOperations;

        /// <summary>
        /// Is the backup data object used for revert actions.
        /// </summary>
        protected TStorageItem oldDataObject;

		/// <summary>
		/// Gets a value indicating whether this event is in batch update mode.
		/// </summary>
		/// <value>If this property is <c>true</c> the event is in batch update mode, else if this property is <c>false</c> the event is not in batch update mode.</value>
		public bool InUpdate
		{
			get { return this.updateCount > 0; }
		}

		/// <summary>
		/// This method forces update validation and saving on the item to wait until the most external EndUpdate method is called.
		/// </summary>
		/// <remarks>Calls to this method may be nested, but each nested call must be mached by a corresponding call to EndUpdate.</remarks>
		public virtual void BeginUpdate()
		{
            // Only the outermost BeginUpdate takes the snapshot. Nested calls just deepen the
            // count, so the rollback copy reflects the state before the whole batch.
            lock (instanceLock)
            {
                // The implementation is pessimistic in that it will setup up a rollback/undo plan before updating

                if (++this.updateCount == 1)
                {
                    this.pendingOperations = new List<ItemUpdateAction>();
                    // The snapshot is the "old" half of the pair handed to the synchronizer, so it
                    // must be taken before any field is changed.
                    this.oldDataObject = this.dataObject != null ? (TStorageItem)this.dataObject.Copy() : default;
                }
            }
		}

		/// <summary>
		/// Ends the current batch update operation and calls item validation and item saving.
		/// </summary>
		/// <returns>Is true if EndUpdate actually called the validation method, else it is false.</returns>
		/// <exception cref="InvalidOperationException">Is thrown if EndUpdate is called without corresponding BeginUpdate calls.</exception>
		/// <remarks>Calls to this method may be nested, but each nested call must be mached by a corresponding call to EndUpdate.</remarks>
		public bool EndUpdate()
		{
			return EndUpdate(false, true);
		}

		/// <summary>
		/// Ends the current batch update operation; <paramref name="callSynchronizer"/> tells whether the
		/// changes are passed on to the folder's synchronizer (not when they came from it).
		/// </summary>
		public virtual bool EndUpdate(bool fromSynchronizer, bool callSynchronizer)
		{
            lock (instanceLock)
            {
                // Validation, update exceptions, or exceptions during update will result in our taking the item out of update state and
                // leaving it with changes - undo changes

                if (updateCount > 1)
                {
                    // An inner EndUpdate only unwinds one level. Validation, applying and sync
                    // wait for the outermost call, which is the only one to return true.
                    --updateCount;
                    return false;
                }

                if (updateCount < 1)
                {
                    // The count is still decremented before throwing, which drops it below zero. A
                    // later BeginUpdate then needs an extra call before it opens a batch.
                    --updateCount; // for value consistency
                    throw new InvalidOperationException();
                }

                try
                {
                    if (DataObject != null)
                    {
                        // Validate the values of this item before updating
                        Validate();

                        bool hasUpdate = false;
                        List<string> modifiedFields = new List<string>();

                        // Actions are taken from the front one at a time, so they run in the order
                        // they were recorded.
                        while (pendingOperations.Count > 0)
                        {
                            ItemUpdateAction action = pendingOperations[0];

                            switch (action.Operation)
                            {
                                case ItemUpdateOperation.Update:
                                    hasUpdate = true;
                                    Modify(action);
                                    modifiedFields.AddRange(action.Fields);
                                    break;

                                case ItemUpdateOperation.Add:
                                    hasUpdate = true;
                                    Add(action);
                                    // Add and Remove record marker field names rather than real
                                    // fields, so the synchronizer can tell relation changes from
                                    // field edits.
                                    modifiedFields.Add("dependentItemAdd");
                                    break;

                                case ItemUpdateOperation.Remove:
                                    hasUpdate = true;
                                    Remove(action);
                                    modifiedFields.Add("dependentItemRemove");
                                    break;

                                default:
                                    break;
                            }

                            pendingOperations.RemoveAt(pendingOperations.IndexOf(action));
                        }

                        EndUpdateInternal();

                        if (hasUpdate)
                        {
                            TStorageItem dataObject = DataObject;
                            // Items with oid 0 have not been stored yet, so there is nothing to
                            // sync. Sync runs only after every action and EndUpdateInternal have
                            // succeeded.
                            if (callSynchronizer && dataObject.Oid != 0 && Items != null && Items.ItemSynchronizer != null)
                            {
                                RepositoryItemPair<TStorageItem> itempair = new RepositoryItemPair<TStorageItem>(this.dataObject, this.oldDataObject);
                                Items.ItemSynchronizer.Modify(this.Folder, new RepositoryItemPair<TStorageItem>[] { itempair }, modifiedFields);
                            }
                        }
                    }
                
                }
                catch
                {
                    // Exception occurred so undo the updates
                    if (Repository != null)
                    {
                        // On failure the in-memory object is replaced with the repository's stored
                        // copy, or kept if Revert returns null. The exception is then rethrown to
                        // the caller.
                        dataObject = Repository.Revert(dataObject.Oid) ?? dataObject;
                    }

                    throw;
                }
                finally
                {
                    // Not in update anymore
                    --updateCount;

                    // The finally block always leaves update mode and drops the batch state, even
                    // after a failure, so a failed batch cannot leak into the next BeginUpdate.
                    this.oldDataObject = default;
                    this.pendingOperations = null;
                }

                return true;
            }
		}

		/// <summary>
		/// Ends the current batch update without storing it: the item goes back to its stored state.
		/// </summary>
		public void EndUpdateWithRevert()
		{
			lock (instanceLock)
			{
				if (updateCount > 1)
				{
					--updateCount;
					return;
				}

				try
				{
					if (Repository != null && dataObject != null)
						dataObject = Repository.Revert(dataObject.Oid) ?? dataObject;
				}
				finally
				{
					--updateCount;
					this.oldDataObject = default;
					this.pendingOperations = null;
				}
			}
		}

        /// <summary>
        /// This hook runs after all pending actions are applied and before sync, still inside the
        /// rollback try block.
        /// </summary>
        protected virtual void EndUpdateInternal()
        {
        }

        /// <summary>
        /// Validates the properties of this item.
        /// </summary>
        /// <remarks>
        /// Derived classes should implement this method to ensure that consistency checks during the update
        /// are performed and any invalid items are reset to valid values.
        /// </remarks>
        public virtual void Validate()
        {
        }

        protected virtual ItemUpdateAction CreateItemUpdateAction(object obj, ItemUpdateOperation operation, IEnumerable<string> fields)
        {
            return obj == (object)this && operation == ItemUpdateOperation.Update ? CreateItemUpdateAction(fields) : new ItemUpdateAction(obj, operation, fields);
        }

        protected virtual ItemUpdateAction CreateItemUpdateAction(IEnumerable<string> fields)
        {
            return new ItemUpdateAction(fields);
        }

        /// <summary>
        /// Records a set of <paramref name="fieldNames"/> of this item as modified.
        /// </summary>
        public void UpdateField(params string[] fieldNames)
        {
            UpdateField(this, fieldNames);
        }

        /// <summary>
        /// Records a set of <paramref name="fieldNames"/> as modified on the given <paramref name="modifiedObject"/>,
        /// assuming that the modified object's state has already been updated correctly.
        /// </summary>
        /// <param name="fieldNames">The names of the fields that changed.</param>
        /// <param name="modifiedObject">The object which is being modified.</param>
        /// <exception cref="InvalidOperationException">If called outside of a BeginUpdate/EndUpdate construct, this method will throw the exception.</exception>
        internal virtual void UpdateField(object modifiedObject, params string[] fieldNames)
        {
            lock (instanceLock)
            {
                if (this.pendingOperations != null)
                {
                    ItemUpdateAction newAction =
                        CreateItemUpdateAction(modifiedObject, ItemUpdateOperation.Update, fieldNames);

                    // Compatible actions are merged, so repeated edits of the same object produce
                    // one Update action. For example, fields {A} and then {A,B} become {A,B}.
                    ItemUpdateAction oldAction = (from action in pendingOperations
                                                  where newAction.IsCompatible(action)
                                                  select action).FirstOrDefault();

                    if (oldAction != null)
                    {
                        // There's already a similar action - update it with the union of the two actions' field change sets
                        foreach (string fieldName in fieldNames)
                        {
                            if (!oldAction.Fields.Contains(fieldName))
                            {
                                oldAction.Fields.Add(fieldName);
                            }
                        }
                    }
                    else
                    {
                        // No action exists for this particular item/operation combination, so just add this one
                        pendingOperations.Add(CreateItemUpdateAction(modifiedObject, ItemUpdateOperation.Update, fieldNames));
                    }
                }
                else
                {
                    throw new InvalidOperationException(RenriVel.Resources.Storage.Application.Contact.CannotChangeFieldOutside);
                }
            }
        }

        /// <summary>
        /// Records an add operation for the <paramref name="addedObject"/>,
        /// assuming that the modified object's state has already been updated correctly.
        /// </summary>
        /// <param name="addedObject">The object which was added.</param>
        /// <exception cref="InvalidOperationException">If called outside of a BeginUpdate/EndUpdate construct, this method will throw the exception.</exception>
        internal virtual void UpdateAdd(object addedObject)
        {
            lock (instanceLock)
            {
                if (this.pendingOperations != null)
                {
                    // Add and Remove are never merged. Each call records its own action, in order.
                    pendingOperations.Add(CreateItemUpdateAction(addedObject, ItemUpdateOperation.Add, null));
                }
                else
                {
                    throw new InvalidOperationException(RenriVel.Resources.Storage.Application.Contact.CannotChangeFieldOutside);
                }
            }
        }

        /// <summary>
        /// Records a remove operation for the <paramref name="removedObject"/>,
        /// assuming that the modified object's state has already been updated correctly.
        /// </summary>
        /// <param name="removedObject">The object which was removed.</param>
        /// <exception cref="InvalidOperationException">If called outside of a BeginUpdate/EndUpdate construct, this method will throw the exception.</exception>
        internal virtual void UpdateRemove(object removedObject)
        {
            lock (instanceLock)
            {
                if (this.pendingOperations != null)
                {
                    pendingOperations.Add(CreateItemUpdateAction(removedObject, ItemUpdateOperation.Remove, null));
                }
                else
                {
                    throw new InvalidOperationException(RenriVel.Resources.Storage.Application.Contact.CannotChangeFieldOutside);
                }
            }
        }

		/// <summary>
		/// Determines whether the <see cref="ItemUpdateAction.UpdatedObject"/> property in <paramref name="action"/> refers to the current instance.
		/// </summary>
		/// <param name="action">The action to verify.</param>
		/// <returns>Returns <see langword="true"/> if the action is applicable, otherwise <see langword="false"/> is returned. This should not 
		/// be returned if the action updates a <see cref="Relation"/> dependent on this item.</returns>
		/// <remarks>
		/// The default implementation returns <see langword="false"/>.
		/// </remarks>
		protected virtual bool ModifyThisObject(ItemUpdateAction action)
		{
			return false;
		}

		/// <summary>
		/// Applies the given <see cref="ItemUpdateAction"/> to the underlying data object.
		/// </summary>
		/// <param name="action">The action to apply.</param>
		protected virtual void Modify(ItemUpdateAction action)
		{
			// Field actions made by CreateItemUpdateAction(fields) name no object: they update this item.
			if (action.UpdatedObject == null || action.UpdatedObject is TItem || ModifyThisObject(action))
			{
                // An unsaved object (oid 0) only changes in memory. It is written when first
                // stored, so no Modify is sent to the repository.
                if (dataObject.Oid != 0)
                {
                    Repository.Modify(null, new TStorageItem[] {dataObject}, action.Fields);
                }
            }
			else
			{
				// An Update for an object this class cannot apply ends EndUpdate with an exception
				// and triggers a revert. Subclasses must route their dependent objects first.
				throw new NotImplementedException();
			}
		}

		protected virtual void Add(ItemUpdateAction action)
		{
			throw new NotImplementedException();
		}

		protected virtual void Remove(ItemUpdateAction action)
		{
			throw new NotImplementedException();
		}

		#endregion

		#region Public Properties: Behavorial

		/// <summary>
		/// Is the <see cref="Folder"/> that this item was moved to when it was last processed.
		/// </summary>
		/// <value>Gets the last <see cref="Folder"/> this item was moved to when it was last processed.</value>
		public Folder MoveFolder
		{
			get
			{
				// A MoveFolderId of 0 means no move was recorded, so this returns null.
				if (this.dataObject.MoveFolderId != 0)
				{
					return Folder.GetFolderObjectByOid(this.dataObject.MoveFolderId);
				}

				return null;
			}
		}

		#endregion

		#region Sorting

		/// <summary>
		/// Gets the value of this item for given <see cref="SortField"/>.
		/// </summary>
		/// <param name="field">The <see cref="SortField"/> whose value is returned.</param>
		/// <returns>Returns the value of the specified <see cref="SortField"/>.</returns>
		public abstract IComparable GetKeyFromObject(SortField field);

		#endregion

        #region Static helper methods

        /// <summary>
        /// Guid which is incremented for every new object reference.
        /// </summary>
        private static int maxGuid;

        /// <summary>
        /// Object used to control processing in static blocks.
        /// </summary>
        private static object staticLock = new object();

        /// <summary>
        /// Is the id of this object. It is unique for all contacts in the app domain for debug purposes.
        /// </summary>
        private int guid;

        protected virtual void VerifyFolderValue()
        {
            // The folder is resynced only when both the folder and the data object exist and their
            // ids disagree. Oids are per store: the folder's account is asked first. An unknown
            // FolderId falls back to AllEnabledItems.
            if (folder != null && dataObject != null && folder.dataObject.Oid != this.dataObject.FolderId)
            {
                Folder = folder.Account?.FolderCache?.GetFolder(this.dataObject.FolderId) ?? Folder.GetFolderObjectByOid(this.dataObject.FolderId) ?? Folder.AllEnabledItems;
            }
        }

        #endregion
    }
}
