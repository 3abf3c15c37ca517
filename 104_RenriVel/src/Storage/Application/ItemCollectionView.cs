/*
 * Keeps a sorted list of sort keys for the items matched by a folder's query and exposes it as a
 * read-only list that builds item objects on demand from the repository. Each sort key holds an
 * object id plus one key per sort field. The constructor loads the ids once, sorts them with
 * KeyComparer and subscribes to the item collection's add, remove and refresh events. Each handler
 * turns its event into a change event and, when a dispatcher is set and the calling thread lacks
 * access, hands it to the dispatcher. UpdateAndNotify then edits the sorted list under listLock
 * and raises CollectionChanged in batches of adjacent positions. Dispose unsubscribes and
 * deactivates the item collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using RenriVel.Collections;
using RenriVel.Storage.Query;
using RenriVel.Storage.Data;
using RenriVel.Storage.Views;

namespace RenriVel.Storage.Application
{
	/// <summary>
	/// A read-only IItemCollection implementation that is a sorted view over an ItemCollection. Used to present data in the UI.
	/// </summary>
	public sealed class ItemCollectionView<TItem, TStorageItem> : IItemCollectionView<TItem> where TItem : Item<TItem, TStorageItem>, new() where TStorageItem : class, IRepositoryItemWithFolder, ICategorizableRepositoryItem
	{
		/// <summary>
		/// Folder whose query condition selects the ids; a ghost folder leaves the view empty.
		/// </summary>
		private readonly Folder folder;
		/// <summary>
		/// Item collection of the folder and source of the add, remove and refresh events; it stays
		/// null for a ghost folder, which is why Dispose checks it.
		/// </summary>
		private readonly ItemCollection<TItem, TStorageItem> items;

		/// <summary>
		/// May be null, in which case every change is applied on the thread that raised it.
		/// </summary>
		private readonly IUIDispatcher dispatcher;

		/// <summary>
		/// Position i in this array matches position i in each SortKey's Keys, both in
		/// CreateSortKey and in KeyComparer.
		/// </summary>
		private readonly SortField[] sortFields;
		
		/// <summary>
		/// Field names of all sort fields, sorted in the constructor so that folder_RefreshItems
		/// can use BinarySearch on them.
		/// </summary>
		private readonly List<string> sortProperties;
		private readonly IComparer<SortKey> comparer;

		/// <summary>
		/// Guards sortedIds between the change handling, the indexer, Count, IndexOf and the
		/// snapshots taken by the enumerators.
		/// </summary>
		private readonly object listLock;
		/// <summary>
		/// Sort keys in comparer order; an entry's position here is the item's index in the view.
		/// </summary>
		private readonly List<SortKey> sortedIds;

		/// <summary>
		/// Returned by the indexer when the repository no longer holds an object for a listed id.
		/// </summary>
		private readonly TItem ghostItem;

		/// <summary>
		/// Taken from the item collection; null for a ghost folder.
		/// </summary>
		private readonly IRepository<TStorageItem> repository;

		internal ItemCollectionView(Folder folder, IUIDispatcher dispatcher, SortField[] sortFields)
		{
			this.folder = folder;
			this.dispatcher = dispatcher;

			listLock = new object();

			this.sortFields = sortFields;
			comparer = new KeyComparer(this.sortFields);

			ghostItem = new TItem();

			sortProperties = new List<string>();
			foreach (SortField sort in this.sortFields)
				sortProperties.AddRange(sort.Fields);
			// BinarySearch on this list is only valid once it is sorted; without the sort, changed
			// sort properties could be missed and the items would not be re-placed.
			sortProperties.Sort();

			lock (listLock)
			{
				if (!folder.IsGhost)
				{
					items = (ItemCollection<TItem, TStorageItem>) this.folder.GetItems<TItem>();
					items.NewItems += new EventHandler<ItemEventArgs<TItem>>(folder_NewItems);
					items.RemoveItems += new EventHandler<ItemEventArgs<TItem>>(folder_RemoveItems);
					items.RefreshItems += new EventHandler<ItemPropertyChangedEventArgs<TItem>>(folder_RefreshItems);
					items.Activate();

					repository = items.ItemRepository;
					
					// Re-sorting puts the loaded keys in exactly KeyComparer's order, which every
					// later BinarySearch in this class relies on.
					sortedIds = Repository.FindOids(this.folder.Query.Condition, CancellationToken.None, this.sortFields);
					sortedIds.Sort(comparer);
				}
				else
				{
					sortedIds = new List<SortKey>();
				}
			}
		}
		
		private IRepository<TStorageItem> Repository
		{
			get
			{
				return repository;
			}
		}

		/// <summary>
		/// Builds the key an item would have now, reading one value per sort field in sortFields
		/// order and pairing them with the item's Oid; after a property change this can differ from
		/// the key stored in sortedIds.
		/// </summary>
		private SortKey CreateSortKey(TItem item)
		{
			IComparable[] keys = new IComparable[sortFields.Length];
			for (int i = 0; i < sortFields.Length; i++)
				keys[i] = item.GetKeyFromObject(sortFields[i]);

			return new SortKey(item.DataObject.Oid, keys);
		}

		#region NotifyCollectionChanged specific helper classes

		private delegate void UpdateAndNotifyDelegate(NotifyCollectionChangedEventArgs<TItem> changeEvent);

		#endregion

		/// <summary>
		/// Applies a change to sortedIds and raises CollectionChanged, all under listLock. Items
		/// whose positions form one contiguous run go out as a single event, and a gap flushes the
		/// batch and starts a new one.
		/// </summary>
		private void UpdateAndNotify(NotifyCollectionChangedEventArgs<TItem> changeEvent)
		{
			lock (listLock)
			{
				if (changeEvent.Action == NotifyCollectionChangedAction.Replace)
				{
					int firstIndex = -1;
					List<TItem> items = new List<TItem>();

					foreach (TItem item in changeEvent.OldItems)
					{
						// Find a place for the item
						int index = sortedIds.BinarySearch(CreateSortKey(item), comparer);
						// A failed binary search means the stored key no longer matches the item's
						// current values, so the item is found by Oid with a linear scan; -1 from
						// that means it is not in the view and it is skipped.
						if (index < 0)
							index = sortedIds.FindIndex(i => i.Oid == item.DataObject.Oid);

						if (index != -1 && CollectionChanged != null)
						{
							if (firstIndex != -1)
							{
								// The batch covers positions firstIndex to firstIndex +
								// items.Count; an index outside that range, e.g. 9 while a batch
								// starting at 4 holds 2 items, ends the run and raises it as one
								// Replace event.
								if (index < firstIndex || index > firstIndex + items.Count)
								{
									CollectionChanged(this, new NotifyCollectionChangedEventArgs<TItem>(
										changeEvent.Action,
										items,
										items,
										firstIndex));

									items.Clear();
									firstIndex = -1;
								}
							}

							if (firstIndex == -1)
								firstIndex = index;

							// Inserting at the offset keeps the batch in view order even when the
							// old items arrive unsorted.
							items.Insert(index - firstIndex, item);
						}
					}

					// Raises the batch that is still open after the loop.
					if (CollectionChanged != null)
						CollectionChanged(this, new NotifyCollectionChangedEventArgs<TItem>(
							changeEvent.Action,
							items,
							items,
							firstIndex));
				}
				else if (changeEvent.Action == NotifyCollectionChangedAction.Move)
				{
					// A Move means a sort property changed, so each item is taken out and put back
					// at the position its new key sorts to.
					foreach (TItem item in changeEvent.OldItems)
					{
						// Remove item from sortedIds list, update the key
						int index = sortedIds.FindIndex(i => i.Oid == item.DataObject.Oid);
						if (index != -1)
						{
							sortedIds.RemoveAt(index);

							SortKey key = CreateSortKey(item);
							int newIndex = sortedIds.BinarySearch(key, comparer);
							// With the old entry removed, the new key is not found, so
							// BinarySearch returns the complement of its insertion point; e.g. -3
							// gives position 2.
							sortedIds.Insert(~newIndex, key);

							// One event per item, carrying the item, its new position and its old
							// position.
							if (CollectionChanged != null)
								CollectionChanged(this, new NotifyCollectionChangedEventArgs<TItem>(
									NotifyCollectionChangedAction.Move,
									item,
									~newIndex,
									index));
						}
					}
				}
				else
				{
					// Remove and Add: old items are taken out first, then new ones are inserted,
					// and each part is batched by adjacent positions.
					if (changeEvent.OldItems != null)
					{
						int firstIndex = -1;
						List<TItem> items = new List<TItem>();

						foreach (TItem item in changeEvent.OldItems)
						{
							// Remove from sortedIds, send notification
							int index = sortedIds.BinarySearch(CreateSortKey(item), comparer);
							if (index < 0)
								index = sortedIds.FindIndex(i => i.Oid == item.DataObject.Oid);

							if (index != -1)
							{
								if (CollectionChanged != null)
								{
									// Each removal shifts later entries up, so the next item of an
									// ascending run is found at firstIndex itself and the next
									// item of a descending run at firstIndex - 1; any other index
									// flushes the batch.
									if (firstIndex != -1 && firstIndex != index + 1 && firstIndex != index)
									{
										CollectionChanged(this, new NotifyCollectionChangedEventArgs<TItem>(
											NotifyCollectionChangedAction.Remove,
											items,
											firstIndex));

										items.Clear();
										firstIndex = -1;
									}

									// Removing positions 3, 4 and 5 in that order finds each item
									// at 3 and appends it. Removing 5, 4 and 3 finds them at 5,
									// then 4, then 3, prepends each and moves firstIndex down.
									// Both give one Remove event at 3 with three items.
									if (firstIndex == index || firstIndex == -1)
									{
										items.Add(item);
										if (firstIndex == -1)
											firstIndex = index;
									}
									else
									{
										items.Insert(0, item);
										firstIndex--;
									}
								}

								// The entry is removed whether or not anyone listens; only the
								// batching depends on a subscriber.
								sortedIds.RemoveAt(index);
							}
						}

						if (CollectionChanged != null)
							CollectionChanged(this, new NotifyCollectionChangedEventArgs<TItem>(
								NotifyCollectionChangedAction.Remove,
								items,
								firstIndex));
					}

					if (changeEvent.NewItems != null)
					{
						int firstIndex = -1;
						List<TItem> items = new List<TItem>();

						foreach (TItem item in changeEvent.NewItems)
						{
							// Add to sortedIds, send notification
							SortKey key = CreateSortKey(item);
							// A non-negative result is an insertion point; an exact match means an
							// equal key is already listed, becomes negative here, and the item is
							// skipped.
							int index = ~sortedIds.BinarySearch(key, comparer);
							if (index >= 0)
							{
								if (CollectionChanged != null)
								{
									if (firstIndex != -1)
									{
										// Same contiguity test as for Replace; since each key is
										// inserted before the next search, items landing at 2 and
										// then 3 form one batch starting at 2.
										if (index < firstIndex || index > firstIndex + items.Count)
										{
											CollectionChanged(this, new NotifyCollectionChangedEventArgs<TItem>(
												NotifyCollectionChangedAction.Add,
												items,
												firstIndex));

											items.Clear();
											firstIndex = -1;
										}
									}

									if (firstIndex == -1)
										firstIndex = index;

									items.Insert(index - firstIndex, item);
								}

								sortedIds.Insert(index, key);
							}
						}

						if (CollectionChanged != null)
							CollectionChanged(this, new NotifyCollectionChangedEventArgs<TItem>(
								NotifyCollectionChangedAction.Add,
								items,
								firstIndex));
					}
				}
			}
		}

		/// <summary>
		/// Wraps the added items in an Add change and, when a dispatcher is set and the caller
		/// lacks access, runs UpdateAndNotify through the dispatcher, so the list change and the
		/// event happen on the dispatcher's thread.
		/// </summary>
		private void folder_NewItems(object sender, ItemEventArgs<TItem> e)
		{
			NotifyCollectionChangedEventArgs<TItem> changeEvent = new NotifyCollectionChangedEventArgs<TItem>(
				NotifyCollectionChangedAction.Add,
				e.Items);

			if (dispatcher != null && !dispatcher.CheckAccess())
				dispatcher.Dispatch(new UpdateAndNotifyDelegate(UpdateAndNotify), changeEvent);
			else
				UpdateAndNotify(changeEvent);
		}

		/// <summary>
		/// Same route as folder_NewItems, with a Remove change.
		/// </summary>
		private void folder_RemoveItems(object sender, ItemEventArgs<TItem> e)
		{
			NotifyCollectionChangedEventArgs<TItem> changeEvent = new NotifyCollectionChangedEventArgs<TItem>(
				NotifyCollectionChangedAction.Remove,
				e.Items);

			if (dispatcher != null && !dispatcher.CheckAccess())
				dispatcher.Dispatch(new UpdateAndNotifyDelegate(UpdateAndNotify), changeEvent);
			else
				UpdateAndNotify(changeEvent);
		}

		/// <summary>
		/// Raises at most one change per refresh: the loop acts on the first property outside the
		/// ignored names and then stops, and if every property is ignored nothing is raised.
		/// </summary>
		private void folder_RefreshItems(object sender, ItemPropertyChangedEventArgs<TItem> e)
		{
			// A replace only is performed for items that are not structural
			// and for property changes that do not affect sorting (i.e. RemoteId, Flags, etc.)
			foreach (string propertyName in e.PropertyNames)
			{
				if (!propertyName.Equals("versionId") && 
					!propertyName.Equals("syncFlags") &&
					!propertyName.StartsWith("partContent:") &&
					!propertyName.StartsWith("partHeader:"))
				{
					bool reset = false;
					// Once triggered, every changed name is checked against the sort properties,
					// ignored ones included; any match makes it a Move so the items are re-placed,
					// otherwise a Replace that keeps their positions.
					foreach (string name in e.PropertyNames)
					{
						if (sortProperties.BinarySearch(name) >= 0)
						{
							reset = true;
							break;
						}
					}

					NotifyCollectionChangedEventArgs<TItem> changeEvent = reset ?
						new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Move, e.Items, e.Items) :
						new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Replace, e.Items, e.Items);

					if (dispatcher != null && !dispatcher.CheckAccess())
						dispatcher.Dispatch(new UpdateAndNotifyDelegate(UpdateAndNotify), changeEvent);
					else
						UpdateAndNotify(changeEvent);

					break;
				}
			}
		}

		#region IList<TItem>

		/// <summary>
		/// Uses the item's current key, so an item whose sort values differ from its stored key is
		/// reported as -1 even while it is listed.
		/// </summary>
		public int IndexOf(TItem item)
		{
			lock (listLock)
			{
				int index = sortedIds.BinarySearch(CreateSortKey(item), comparer);

				return index < 0 ? -1 : index;
			}
		}

		public void Insert(int index, TItem item)
		{
			throw new NotSupportedException();
		}

		public void RemoveAt(int index)
		{
			throw new NotSupportedException();
		}

		public TItem this[int index]
		{
			get
			{
				lock (listLock)
				{
					// Looks the object up on every access; if it is gone from the repository, the
					// shared ghostItem is returned instead.
					TStorageItem dataObject = Repository.FindByOid(sortedIds[index].Oid);
					return dataObject == null ? ghostItem : items.CreateItemObject(dataObject);
				}
			}
			set
			{
				throw new NotSupportedException();
			}
		}

		public void Add(TItem item)
		{
			throw new NotSupportedException();
		}

		public void Clear()
		{
			throw new NotSupportedException();
		}

		public bool Contains(TItem item)
		{
			return IndexOf(item) >= 0;
		}

		public void CopyTo(TItem[] array, int arrayIndex)
		{
			throw new NotSupportedException();
		}

		public int Count
		{
			get
			{
				lock (listLock)
					return sortedIds.Count;
			}
		}
		
		public bool IsReadOnly
		{
			get
			{
				return true;
			}
		}

		public bool Remove(TItem item)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Copies the keys under the lock and enumerates the copy outside it, so changes during
		/// enumeration neither wait for it nor alter it; each item is read from the repository when
		/// it is yielded.
		/// </summary>
		public IEnumerator<TItem> GetEnumerator()
		{
			SortKey[] keys;

			lock (listLock)
			{
				keys = sortedIds.ToArray();
			}

			foreach (SortKey key in keys)
				yield return items.CreateItemObject(Repository.FindByOid(key.Oid));
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion // IList<TItem>

		#region INotifyCollectionChanged<TItem>

		public event EventHandler<NotifyCollectionChangedEventArgs<TItem>> CollectionChanged;

		#endregion // INotifyCollectionChanged<TItem>

		#region IDisposable
		
		/// <summary>
		/// Stops the item collection and removes all three handlers; a ghost folder has nothing to
		/// release.
		/// </summary>
		public void Dispose()
		{
			lock (listLock)
			{
				if (items != null)
				{
					items.Deactivate();
					items.NewItems -= folder_NewItems;
					items.RemoveItems -= folder_RemoveItems;
					items.RefreshItems -= folder_RefreshItems;
				}
			}
		}

		#endregion // IDisposable

		#region Resorting

		/// <summary>
		/// Re-sorts only when some sort field has a LocalizationCallback, since the stored keys
		/// never change and only those fields pass them through a function when compared; a Reset
		/// event follows.
		/// </summary>
		public void Resort()
		{
			bool fireEvent = false;
			foreach(SortField field in sortFields)
				if (field.LocalizationCallback != null)
				{
					sortedIds.Sort(comparer);
					fireEvent = true;
					break;
				}

			if (CollectionChanged != null && fireEvent)
				CollectionChanged(this, new NotifyCollectionChangedEventArgs<TItem>(NotifyCollectionChangedAction.Reset));
		}

		#endregion // Resorting

		/// <summary>
		/// Ids in view order, from a snapshot taken under the lock.
		/// </summary>
		public IEnumerable<UInt64> ObjectIds
		{
			get
			{
				SortKey[] keys;

				lock (listLock)
				{
					keys = sortedIds.ToArray();
				}

				foreach (SortKey key in keys)
					yield return key.Oid;
			}
		}

		/// <summary>
		/// A live non-generic view of this list for data binding.
		/// </summary>
		public System.Collections.IList AsNonGeneric() => new RenriVel.Common.UI.Controls.ControlDataGrid.NonGenericList<TItem>(this);

		/// <summary>
		/// A read-only wrapper over the live list, not a copy, so it reflects later changes; it is
		/// created without taking the lock.
		/// </summary>
		public IList<SortKey> SortKeys
		{
			get
			{
				return sortedIds.AsReadOnly();
			}
		}

		/// <summary>
		/// Orders SortKeys field by field, in sortFields order.
		/// </summary>
		private class KeyComparer : Comparer<SortKey>
		{
			private readonly SortField[] sortFields;
			
			public KeyComparer(params SortField[] sortFields)
			{
				this.sortFields = sortFields;
			}

			public override int Compare(SortKey x, SortKey y)
			{
				for (int i = 0; i < sortFields.Length; i++)
				{
					SortField field = sortFields[i];
					int result = 0;

					// A field with a LocalizationCallback is compared on the callback's result,
					// not on the stored key.
					IComparable left = field.LocalizationCallback == null ? x.Keys[i] : field.LocalizationCallback(x.Keys[i]);
					IComparable right = field.LocalizationCallback == null ? y.Keys[i] : field.LocalizationCallback(y.Keys[i]);

					if (left is string)
						// Ignore case when comparing strings
						result = String.Compare(left as string, right as string, true);
					else
						result = left.CompareTo(right);

					// The first field that differs decides; Descending negates the result, e.g.
					// dates 1 and 2 give -1 ascending and 1 descending.
					if (result != 0)
						return field.Sort == SortField.SortOrder.Descending ? -result : result;
				}

				// If dataobject keys are equal, sort by OID, so we always get a stable list
				return (int)(x.Oid - y.Oid);
			}
		}
	}
}
