using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Views;

namespace RenriVel.Protocols.Gdata
{
	/// <summary>
	/// Provides functionality to synchronize items with the accounts.
	/// </summary>
	/// <typeparam name="TItem">The application item type.</typeparam>
	/// <typeparam name="TStorageItem">The storage item type.</typeparam>
	internal abstract class ItemSynchronizer<TItem, TStorageItem>: IItemSynchronizer<TStorageItem> where TItem: Item<TItem, TStorageItem>, new() where TStorageItem: IRepositoryItemWithFolder, IRepositoryItemWithAccount, ISynchronizableRepositoryItem
	{
		protected readonly GdataAccount account;
		protected SynchronizationQueue queue;
		protected object onlineLock;

		public ItemSynchronizer(GdataAccount account)
		{
			this.account = account;
			onlineLock = new object();
		}

		/// <summary>
		/// Gets the repository.
		/// </summary>
		/// <value>The repository</value>
		private IRepository<TStorageItem> Repository
		{
			// Reaches the repository through the typed item collection of the folder; the cast
			// assumes that collection is an ItemCollection of these types.
			get { return ((ItemCollection<TItem, TStorageItem>)Folder.AllItems.GetItems<TItem>()).ItemRepository; }
		}

		internal virtual void GoOnlinePrehook() {}
		internal virtual void GoOnlinePosthook() {}

		internal void GoOnline()
		{
			// Holds the lock for the whole pass so GoOffline cannot dispose the queue while
			// pending uploads and deletions are sent.
			lock (onlineLock)
			{
				// A new queue marks this synchronizer as online; Add, Modify and Remove compare it
				// with the current queue to tell their own writes apart.
				queue = new SynchronizationQueue(account, "Gdata");
				GoOnlinePrehook();

				// Find items that are added to the folder, but not synced
				var addedItems = new List<TStorageItem>(Repository.Find(new QueryDefinition
				(
					new BooleanQuery(true,
						new FieldQuery("account", account.Configuration.ConfigurationUID),
						new BooleanQuery(false, new FieldQuery("uniqueId", null), new FieldQuery("syncFlags", "1"))))));

				// Find items that have been deleted, but not yet transmitted to the server.
				var removedItems = new List<TStorageItem>(Repository.Find(new QueryDefinition
				(
					new BooleanQuery(true,
						new FieldQuery("account", account.Configuration.ConfigurationUID),
						new FlagsQuery((ulong)ItemFlags.Deleted)))));

				if (addedItems.Count > 0)
				{
					// Upload and Delete work on one folder at a time, so pending items are grouped
					// by folder first.
					foreach (var itemGroup in addedItems.GroupBy(item => item.FolderId))
					{
						Upload(Folder.GetFolderObjectByOid(itemGroup.Key), itemGroup);
					}
				}

				if (removedItems.Count > 0)
				{
					foreach (var itemGroup in removedItems.GroupBy(item => item.FolderId))
					{
						Delete(Folder.GetFolderObjectByOid(itemGroup.Key), itemGroup);
					}
				}

				GoOnlinePosthook();
			}
		}
		internal void GoOffline()
		{
			lock (onlineLock)
			{
				// Throws if GoOnline never ran, because queue is still null then.
				queue.Dispose();
				queue = null;
			}
		}

		public void Activate(Folder folder)
		{
		}

		public void Deactivate(Folder folder)
		{
		}

		public void Add(Folder folder, IEnumerable<TStorageItem> items)
		{
			// are we doing online?
			if (SynchronizationQueue.Current == queue && SynchronizationQueue.Current != null)
				return;

			Upload(folder, items);
		}

		public void Copy(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, Folder targetFolder)
		{
			foreach (var item in items)
			{
				// A copy is a new item for the server: clearing its ids and flags makes it upload
				// as new instead of touching the original.
				item.Item.SynchronizationFlags = 0;
				item.Item.UniqueId = null;
				item.Item.VersionId = null;
			}
		}

		public MoveResult Move(Folder folder, IEnumerable<TStorageItem> items, Folder targetFolder)
		{
			// The server has no move, so a move becomes a delete in the source and an add in the
			// target.
			return MoveResult.DeleteAndCopy;
		}

		public RemoveResult Remove(Folder folder, IEnumerable<TStorageItem> items)
		{
			// Even if we are not online, we need to update the items so that they don't get uploaded by the item syncronizer.
			foreach (ISynchronizableRepositoryItem item in items)
			{
				// Clearing the flag first keeps a pending change from uploading an item that is
				// about to be removed.
				item.SynchronizationFlags = 0;
			}

			Repository.Modify(items, new[] { "syncFlags" });

			// During our own queue the removal came from the server, so it completes at once.
			if (SynchronizationQueue.Current == queue && SynchronizationQueue.Current != null)
				return RemoveResult.Removed;

			foreach (ISynchronizableRepositoryItem item in items)
			{
				// Marked deleted but kept until the server confirms; GoOnline finds these through
				// the Deleted flag and retries.
				item.Flags |= ItemFlags.Deleted;
			}

			// We need to update the item so that it is not deleted, when we sync again.
			Repository.Modify(items, new[] { "flags" });

			Delete(folder, items);

			return RemoveResult.RemovePending;
		}

		public virtual void Modify(Folder folder, IEnumerable<RepositoryItemPair<TStorageItem>> items, IEnumerable<string> fields)
		{
			// are we doing online?
			if (SynchronizationQueue.Current == queue && SynchronizationQueue.Current != null)
				return;

			var storageFields = false;

			foreach (var name in fields)
			{
				// A change to status alone is local state and is not uploaded.
				if (name != "status")
				{
					storageFields = true;
					break;
				}
			}
            
			if (!storageFields)
				return;

			var updatedItems = new List<TStorageItem>();
			foreach (var item in items)
			{
				// Flag 1 marks the item as changed but not uploaded; GoOnline picks it up again if
				// this upload does not finish.
				item.Item.SynchronizationFlags |= 1;
				updatedItems.Add(item.Item);
			}

			Repository.Modify(updatedItems, new[] { "syncFlags" });

			Upload(folder, updatedItems);
		}

		public void PrefetchItems(Folder folder, IEnumerable<TStorageItem> items, PrefetchType prefetchType, SynchronizationPriority priority, Action<CompletionEventArgs> completed)
		{
			if (folder == null)
				throw new ArgumentNullException("folder");
			if (items == null)
				throw new ArgumentNullException("items");
			if (completed == null)
				throw new ArgumentNullException("completed");

			// Items arrive whole with the feed, so there is nothing to prefetch and completion is
			// reported at once.
			completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
		}

		protected abstract void Delete(Folder folder, IEnumerable<TStorageItem> items);
		protected abstract void Upload(Folder folder, IEnumerable<TStorageItem> items);

		/// <summary>
		/// Stores the items in batches.
		/// </summary>
		protected void StoreItems<T>(Folder folder, T[] newItems, Func<T[], TItem[]> getItems)
		{
			var addItems = folder.GetItems<TItem>();
			var currentItems = new List<T>();

			foreach (var item in newItems)
			{
				currentItems.Add(item);
				// Adds in batches of ten, so 25 items become calls of 10, 10 and 5.
				if (currentItems.Count == 10)
				{
					addItems.AddRange(getItems(currentItems.ToArray()));
					currentItems.Clear();
				}
			}

			if (currentItems.Count > 0)
			{
				addItems.AddRange(getItems(currentItems.ToArray()));
			}
		}

		protected void RemoveItems(Folder folder, ulong[] obsoleteItems)
		{
			Repository.Remove(new List<TStorageItem>(Repository.Find(new QueryDefinition
			(
				new IntegerListQuery("id", obsoleteItems)))));
		}

		protected IEnumerable<TFeedItem> FetchFeed<TFeedItem, TFeed>(WorkerStatus status, TFeed feed, Func<TFeed, IList<TFeedItem>> getItems,
			Func<TFeed, string> getNextPageToken, Func<string, TFeed> getNextFeed)
		{
			// Lazy paging: the next page is requested only after the caller has used every item of
			// the current one.
			while (true)
			{
				var items = getItems(feed);

				if (items != null)
				{
					// Maximum grows page by page because the total is unknown until the last page;
					// progress restarts at each page.
					status.ProgressMaximum += items.Count;
					status.Progress = 0;

					foreach (var item in items)
					{
						yield return item;
					}
				}

				var nextPageToken = getNextPageToken(feed);
				if (nextPageToken == null)
					break;

				feed = getNextFeed(nextPageToken);
			}
		}

		protected enum SynchronizationType
		{
			Slow,
			Incremental
		}

		protected void Synchronize<T>(SynchronizationType synchronizationType, Folder folder, IEnumerable<T> items, object folderVersionId,
			Func<T, object> getUniqueId, Func<T, object> getVersionId, Func<T, bool> isDeleted,
			Action<Folder, ulong[]> removeItems, Action<Folder, T[]> storeItems, string versionIdName)
		{
			// store the items that are to be removed, because they are no longer on the server or have been changed there.
			var obsoleteItems = new List<ulong>();

			// find items that have been synchronized with the server
			var query = new BooleanQuery(true, folder.Query.Condition, new NotQuery(new FieldQuery("uniqueId", null)));

			// Find duplicate items. Their may have been duplicates created during the development, where event instances had the same unique id.
			var oids = Repository.FindOids(query, new[] { new SortField("uniqueId"), new SortField("versionId") });
			// Maps unique id to its oldest local row; the second key holds the version id.
			var dictionary = new Dictionary<object, SortKey>();
			var duplicateOids = new List<ulong>();

			foreach (var oidWithKey in oids)
			{
				// the keys are sorted with version id last, so this will delete the oldest if any are duplicates.
				if (dictionary.ContainsKey(oidWithKey.Keys[0]))
				{
					duplicateOids.Add(oidWithKey.Oid);
				}
				else
				{
					// The first row seen for an id is kept, later rows with the same id are
					// removed as duplicates.
					dictionary.Add(oidWithKey.Keys[0], oidWithKey);
				}
			}

			if (duplicateOids.Count > 0)
			{
				var duplicateItems = new List<TStorageItem>(Repository.Find(new QueryDefinition
				(
					new IntegerListQuery("id", duplicateOids))));
				Repository.Remove(duplicateItems);
			}

			var insertItems = new List<T>();

			// A slow pass gets the whole server list: anything left in the dictionary afterwards
			// is no longer on the server unchanged.
			if (synchronizationType == SynchronizationType.Slow)
			{
				// take a look at all items to see if their ids are present in the folder.
				foreach (var item in items)
				{
					// if they are deleted, there is nothing to do in slow mode.
					if (isDeleted(item))
						continue;

					SortKey oidWithKey;
					if (!dictionary.TryGetValue(getUniqueId(item), out oidWithKey))
					{
						insertItems.Add(item);
						continue;
					}

					// check if item has been changed.
					if (!Equals(getVersionId(item), oidWithKey.Keys[1]))
					{
						// A changed item is inserted again; its old local row stays in the
						// dictionary and is removed below.
						insertItems.Add(item);
						continue;
					}

					// Removing the entry keeps an unchanged local row out of the obsolete list.
					dictionary.Remove(oidWithKey.Keys[0]);
				}

				// remove the local items, that were not seen unchanged on the server.
				if (dictionary.Count > 0)
				{
					foreach (var oidWithKey in dictionary.Values)
					{
						obsoleteItems.Add(oidWithKey.Oid);
					}
				}
			}
			else
			{
				// take a look at all items to see if their ids are present in the folder
				foreach (var item in items)
				{
					SortKey oidWithKey;
					// An incremental pass gets only changes, so local rows not mentioned are left
					// alone.
					if (dictionary.TryGetValue(getUniqueId(item), out oidWithKey))
					{
						// take a look at the deleted flag, if the item is deleted: delete the item
						if (isDeleted(item))
						{
							obsoleteItems.Add(oidWithKey.Oid);
						}
						// check if item has been changed.
						else if (!Equals(getVersionId(item), oidWithKey.Keys[1]))
						{
							obsoleteItems.Add(oidWithKey.Oid);
							insertItems.Add(item);
						}
						continue;
					}

					// don't add already deleted items.
					if (!isDeleted(item))
						insertItems.Add(item);
				}
			}

			if (obsoleteItems.Count > 0)
			{
				// Old rows are removed before new ones are stored, so a changed item never exists
				// twice with the same unique id.
				removeItems(folder, obsoleteItems.ToArray());
			}

			// store the items, we haven't seen locally yet.
			if (insertItems.Count > 0)
			{
				storeItems(folder, insertItems.ToArray());
			}

			// update the folder properties, if neccessary.
			object lastTag;
			account.AccountFolder.dataObject.Properties.TryGetValue(versionIdName, out lastTag);

			// The folder version is written only when it changed, saving a repository write per
			// pass.
			if (!Equals(lastTag, folderVersionId))
			{
				account.AccountFolder.dataObject.Properties[versionIdName] = folderVersionId;
				RenriVel.Storage.Data.RepositoryFactory.FolderRepository.ModifyItem(account.AccountFolder.dataObject, "properties");
			}
		}

		public void Synchronize(Folder folder, SynchronizationPriority priority, Action<CompletionEventArgs> completed)
		{
			// Offline: report Aborted so callers do not treat the folder as up to date.
			if (queue == null)
			{
				if (completed != null)
				{
					completed(new CompletionEventArgs(CompletionStatus.Aborted));
				}

				return;
			}

			// Only a forced foreground request reaches the server; any other priority reports
			// success without doing anything.
			if (priority != SynchronizationPriority.ForegroundForced)
			{
				if (completed != null)
				{
					completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
				}

				return;
			}

			SynchronizeInt(folder, priority, c =>
			{
				if (c.CompletionStatus == CompletionStatus.RanToCompletion)
				{
					// update the folder properties, if necessary.
					folder.dataObject.Properties["lastUpdated"] = DateTime.UtcNow.Ticks;
					RenriVel.Storage.Data.RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, "properties");
				}

				if (completed != null)
				{
					completed(c);
				}
			});
		}

		protected abstract void SynchronizeInt(Folder folder, SynchronizationPriority priority, Action<CompletionEventArgs> completed);
    }
}
