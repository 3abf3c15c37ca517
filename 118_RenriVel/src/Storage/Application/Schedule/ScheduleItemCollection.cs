/*
 * Manages stored schedule items (single, recurring series, occurrences and overridden instances),
 * adding recurrence-aware remove, copy, move, add, flag and category handling plus UID lookups for
 * iTIP processing. Bulk operations first group the requested items by their folder and expand each
 * recurring series with its non-deleted child records, found by the series' storage Oid; they then
 * act folder by folder. Occurrence items are kept out of repository batch calls. They are handled
 * by editing the parent series' exception or overridden recurrence-id arrays, or by updating the
 * occurrence object itself. Copy and move call each source collection's item synchronizer before
 * and after storage changes. UID lookups accept an item only if its folder chain reaches a default
 * calendar or undefined-type folder before a shared account root.
 */
using RenriVel.Accounts;
using RenriVel.Attachments;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Resources.Storage;
using RenriVel.Schedule;
using RenriVel.Schedule.Attendee;
using RenriVel.Schedule.Itip;
using RenriVel.Schedule.Recurrence;
using RenriVel.Schedule.TimeZone;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Schedule;
using RenriVel.Storage.Schedule.Data;
using RenriVel.Storage.Schedule.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.VObject.CalendarComponents;
using RenriVel.VObject.Properties;

namespace RenriVel.Storage.Application.Schedule;

using ScheduleObjectFlags = RenriVel.Storage.Schedule.ScheduleObjectFlags;

/// <summary>
/// TItem must be a schedule item that this collection can build from an IScheduleRepositoryItem, so
/// repository records found by query can be turned into typed items through CreateItemObject or
/// TryCreateItemObject.
/// </summary>
public abstract class ScheduleItemCollection<TItem> : ItemCollection<TItem, IScheduleRepositoryItem>, ItipStore
    where TItem : ScheduleItem<TItem>, IItemCreation<TItem, IScheduleRepositoryItem>, new()
{
	internal ScheduleItemCollection(Folder folder, FolderType resourceType, IRepository<IScheduleRepositoryItem> repository) : base(folder, resourceType, repository)
	{
	}

	/// <summary>
	/// An occurrence counts as contained when its parent series is in the collection. If the
	/// occurrence's parent is missing or is not a TItem, the result is false.
	/// </summary>
	public override bool Contains(TItem folderItem)
	{
		if (folderItem.Type == RecurringItemType.Occurrence)
		{
			var parentItem = folderItem.ParentItem as TItem;
			return parentItem is not null && base.Contains(parentItem!);
		}
		else
		{
			return base.Contains(folderItem);
		}
	}

	public abstract IScheduleObject AddScheduleObject(IScheduleObject item);

	public abstract void RemoveScheduleObject(IEnumerable<IScheduleObject> items, bool addExceptions);
	
	/// <summary>
	/// The public overload notifies scheduling and records exceptions. RemoveRangeWithoutScheduling
	/// below still records exceptions, but suspends scheduling on the affected parent series.
	/// </summary>
	public override bool RemoveRange(IReadOnlyList<TItem> items, CancellationToken cancellationToken) => RemoveRange(items, cancellationToken, true, true);

	public bool RemoveRangeWithoutScheduling(IReadOnlyList<TItem> items, CancellationToken cancellationToken) => RemoveRange(items, cancellationToken, false, true);

	/// <summary>
	/// Works in stages, and their order matters. First, items are grouped per folder and series
	/// children are added. Next, scheduling runs on every gathered item, occurrences included, and
	/// occurrences are then dropped from the per-folder lists. After that, the parent series of
	/// each requested item is updated, unless the series is itself being removed. Last, the
	/// repository removal runs per folder. The method always returns true.
	/// </summary>
	protected bool RemoveRange(IReadOnlyList<TItem> items, CancellationToken cancellationToken, bool performScheduling, bool addExceptions)
	{
		// The scope is held for the whole removal and disposed on return, so every stage below
		// runs inside it.
		using var eventScope = new EventScope();

		var itemsPerFolder = new Dictionary<Folder, List<TItem>>();
		foreach (var item in items)
		{
			List<TItem>? folderItems = null;
			if (!itemsPerFolder.ContainsKey(item.Folder))
			{
				itemsPerFolder[item.Folder] = folderItems = [];
			}
			else
			{
				folderItems = itemsPerFolder[item.Folder];
			}

			folderItems.Add(item);

			// Removing a series must also remove its stored overridden instances. These are
			// queried by parent Oid and filed under the series' folder, even if they were not
			// requested.
			if (item.Type == RecurringItemType.Recurring)
			{
				var queryCondition = BooleanQuery.MatchAll(new ParentQuery(item.DataObject.Oid), new NotDeletedQuery());

				foreach (var storageItem in itemRepository.Find(queryCondition))
				{
					folderItems.Add(CreateItemObject(storageItem));
				}
			}
		}

		// Collected from the caller's list so that exception bookkeeping below can skip items
		// whose whole series is being deleted anyway.
		var removedRecurringItems = new List<IRecurringItem>();
		foreach (var item in items)
		{
			if (item.Type == RecurringItemType.Recurring)
			{
				removedRecurringItems.Add(item);
			}
		}

		foreach (var itemsCollection in itemsPerFolder)
		{
			// Items in a trash subfolder get no removal scheduling, because removal scheduling was
			// already run when they were moved there. Scheduling runs before occurrences are
			// filtered out, so occurrences are notified too.
			if (performScheduling && !itemsCollection.Key.IsTrashSubfolder)
			{
				foreach (var item in itemsCollection.Value)
				{
					item.SchedulingUpdateOnRemove();
					item.PerformScheduling();
				}
			}

			// Filters in place, and i advances only when an entry is kept. For example,
			// [Occurrence, Single, Occurrence] becomes [Single] after three iterations, so
			// occurrences never reach base.RemoveRange.
			for (var i = 0; i < itemsCollection.Value.Count;)
			{
				if (itemsCollection.Value[i].Type == RecurringItemType.Occurrence)
				{
					itemsCollection.Value.RemoveAt(i);
				}
				else
				{
					i++;
				}
			}
		}

		//Exception item to overriden
		foreach (var item in items)
		{
			// This loop iterates the caller's original list, which still contains occurrences,
			// because only the per-folder lists were filtered. Items without a TItem parent, such
			// as singles and series, are skipped.
			if (item.ParentItem is TItem parentItem && !removedRecurringItems.Contains(item.ParentItem))
			{
				// Without scheduling, the parent's scheduling is suspended around the recurrence
				// edits and resumed after them, so the series change does not trigger scheduling.
				if (!performScheduling)
				{
					parentItem.SuspendScheduling();
				}

				// Occurrence: only an exception id is added. Overridden with addExceptions: an
				// exception id is added and the overridden id is removed. Overridden without
				// addExceptions: only the overridden id is removed.
				var performOccurrenceOverridenException = item.Type == RecurringItemType.Occurrence || (addExceptions && item.Type == RecurringItemType.Overridden);

				var performExceptionOverriden = item.Type == RecurringItemType.Overridden;

				// When both arrays change, they are edited inside a single update on the parent,
				// closed by the matching EndUpdate below.
				if (performOccurrenceOverridenException && performExceptionOverriden)
				{
					parentItem.BeginUpdate();
				}

				if (performOccurrenceOverridenException)
				{
					// The array grows by one, and the occurrence's recurrence id is converted from
					// its own zone to the parent's start zone and marked Unspecified. For example,
					// exceptions [A, B] become [A, B, new]. The new id is appended last, without
					// re-sorting.
					var exceptionRecurrenceIdsArray = new DateTime[item.ParentItem!.Recurrence!.ExceptionRecurrenceIds.Length + 1];
					Array.Copy(item.ParentItem.Recurrence.ExceptionRecurrenceIds, exceptionRecurrenceIdsArray, item.ParentItem.Recurrence.ExceptionRecurrenceIds.Length);
					exceptionRecurrenceIdsArray[^1] = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeToTimeZone(
						item.RecurrenceIdTimeZone, item.RecurrenceId,
						item.ParentItem.StartTimeZone), DateTimeKind.Unspecified);

					item.ParentItem.Recurrence.ExceptionRecurrenceIds = exceptionRecurrenceIdsArray;
				}

				if (performExceptionOverriden)
				{
					// A null recurrence or an empty list leaves the parent untouched. The result
					// is one slot shorter, so exactly one entry must equal the converted id. For
					// example, [A, B, C] with B removed becomes [A, C]. DateTime equality compares
					// ticks only, so Kind does not affect the match.
					var overriddenRecurrenceIds = parentItem.Recurrence?.OverriddenRecurrenceIds ?? Array.Empty<DateTime>();
					if (overriddenRecurrenceIds.Length > 0)
					{
						var overriddenRecurrenceIdsArray = new DateTime[overriddenRecurrenceIds.Length - 1];
						for (int i = 0, ii = 0; i < overriddenRecurrenceIds.Length; i++)
						{
							if (overriddenRecurrenceIds[i] != TimeZoneConvert.ConvertTimeToTimeZone(item.RecurrenceIdTimeZone, item.RecurrenceId, item.ParentItem.StartTimeZone))
							{
								overriddenRecurrenceIdsArray[ii++] = overriddenRecurrenceIds[i];
							}
						}

						parentItem.Recurrence!.OverriddenRecurrenceIds = overriddenRecurrenceIdsArray;
					}
				}

				if (performOccurrenceOverridenException && performExceptionOverriden)
				{
					parentItem.EndUpdate();
				}

				if (!performScheduling)
				{
					parentItem.ResumeScheduling();
				}
			}
		}

		// Only the non-occurrence items remain here, including expanded children. A folder whose
		// requested items were all occurrences ends with an empty list and is skipped.
		foreach (var (_, currentItems) in itemsPerFolder)
		{
			if (currentItems.Count > 0)
			{
				base.RemoveRange(currentItems, cancellationToken);
			}
		}

		return true;
	}

	internal void ResetOverridden(TItem item, bool all)
	{
		// Deletes stored overridden children of the series. With all set, every child is deleted.
		// Otherwise only children whose UTC recurrence id falls outside [StartUtc, EndUtc) of the
		// item are deleted.
		var itemsToRemove = new List<IScheduleRepositoryItem>();

		var queryCondition = BooleanQuery.MatchAll([
				new ParentQuery(item.DataObject.Oid),
				new NotDeletedQuery(),
		]);

		foreach (var dataObject in ItemRepository.Find(queryCondition))
		{
			// The end is exclusive. With StartUtc on day 1 and EndUtc on day 10, children on day 1
			// are kept, while children on day 10 or day 12 are removed.
			if (all || (dataObject.RecurrenceIdUtc < item.StartUtc || dataObject.RecurrenceIdUtc >= item.EndUtc))
			{
				itemsToRemove.Add(dataObject);
			}
		}

		if (itemsToRemove.Any())
		{
			var itemRange = new List<TItem>();
			foreach (var dataObject in itemsToRemove)
			{
				// Records that cannot be turned into a TItem are skipped rather than failing the
				// reset.
				if (TryCreateItemObject(dataObject, out var itemToRemove))
				{
					itemRange.Add(itemToRemove);
				}
			}

			RemoveRange(itemRange);
		}
	}

	/// <summary>
	/// Throws when the managed (MDM) configuration of the source folder's account forbids moving or
	/// copying its items to local folders or to another account.
	/// </summary>
	private static void MDMCheckMoveOrCopyAllowed(IReadOnlyList<TItem> items, Folder destinationFolder, Folder sourceFolder, bool move)
	{
		// Moves or copies within one account are never restricted. For a different account, a
		// destination configuration UID of "Local Folders" or "Archive" selects the local-folders
		// permission, and any other UID selects the other-accounts permission.
		if (destinationFolder.Account == sourceFolder.Account)
			return;
		string configurationUID = destinationFolder.Account.Configuration.ConfigurationUID;
		bool allowed = configurationUID == "Local Folders" || configurationUID == "Archive"
			? sourceFolder.Account.IsMoveOrCopyToLocalFoldersAllowed<TItem>()
			: sourceFolder.Account.IsMoveOrCopyToOtherAccountsAllowed<TItem>();
		if (!allowed)
			throw new OperationException(move ? RenriVel.Resources.ManagedConfiguration.MovingItemsOutsideOfAccountNotAllowed : RenriVel.Resources.ManagedConfiguration.CopyingItemsOutsideOfAccountNotAllowed);
	}

	public override List<TItem> CopyRange(IReadOnlyList<TItem> items, Folder destinationFolder, CancellationToken cancellationToken, List<string>? additionalCategoryNamesToRemove = null)
	{
		// Ghost checks run before any grouping, so a deleted source or destination fails before
		// anything is cloned.
		if (folder.IsGhost) { throw new OperationException(Application_base.FolderHasBeenDeleted); }
		if (destinationFolder.IsGhost) { throw new OperationException(Application_base.DestinationFolderHasBeen); }

		var itemsPerFolder = new Dictionary<Folder, List<TItem>>();
		foreach (var item in items)
		{
			// Occurrences and overridden instances passed in directly are skipped. Overridden
			// instances are copied only through their series' expansion below. For example,
			// copying a series with two overridden children yields three clones.
			if (item.Type == RecurringItemType.Occurrence || item.Type == RecurringItemType.Overridden)
			{
				continue;
			}

			List<TItem>? folderItems = null;
			if (!itemsPerFolder.ContainsKey(item.Folder))
			{
				itemsPerFolder[item.Folder] = folderItems = [];
			}
			else
			{
				folderItems = itemsPerFolder[item.Folder];
			}

			folderItems.Add(item);

			if (item.Type == RecurringItemType.Recurring)
			{
				var queryCondition = BooleanQuery.MatchAll(
					new ParentQuery(item.DataObject.Oid),
					new NotDeletedQuery());

				foreach (var storageItem in ItemRepository.Find(queryCondition))
				{
					folderItems.Add(CreateItemObject(storageItem));
				}
			}
		}

		foreach (var (folder1, items1) in itemsPerFolder)
		{
			// The permission check runs for every source folder before any clone is created, so a
			// refusal leaves the destination unchanged.
			MDMCheckMoveOrCopyAllowed(items, destinationFolder, folder1, false);
		}

		// The destination must expose an item collection over IScheduleRepositoryItem, because
		// clones are built and added through it.
		if (destinationFolder.GetItems<TItem>() is not ItemCollection<TItem, IScheduleRepositoryItem> destinationCollection)
		{
			throw new InvalidOperationException("destinationFolder's items are not ItemCollection");
		}

		// Maps each source series to its clone. It is filled in pass 0 and read in pass 1 to
		// repoint each overridden clone at the cloned series.
		var masterItems = new Dictionary<IRecurringItem, TItem>();
		var clonedItems = new List<TItem>();

		/* Clone all the items in two iterations: first iteration creates new data containers for the clones,
		 * where the associated recurring items are not known yet and second iteration associates the associated
		 * recurring items (fir this we gather all the data containers of clones in the first step and update their
		 * parent to the data container of the clone associated with original item's parent).
		 */

		for (var step = 0; step < 2; step++)
		{
			foreach (var (sourceFolder, currentItems) in itemsPerFolder)
			{
				var itemPairs = new List<KeyValuePair<TItem, TItem>>();

				// Basically what we want to know is if we're copying within one and same schedule (if we have different accounts, it means
				// different schedules).
				var copyWithinSameAccount = Equals(sourceFolder.Account, destinationFolder.Account);

				var storageItemPairs = new List<RepositoryItemPair<IScheduleRepositoryItem>>();
				foreach (var item in currentItems)
				{
					// Pass 0 clones only singles and series, and pass 1 clones only overridden
					// children. Every series clone therefore exists before its children need its
					// Oid.
					if (step == 0 && item.Type != RecurringItemType.Recurring && item.Type != RecurringItemType.Single)
					{
						continue;
					}

					if (step == 1 && item.Type != RecurringItemType.Overridden)
					{
						continue;
					}

					// The storage clone is pointed at the destination folder and paired with its
					// source record for the synchronizer's PreCopy and PostCopy hooks.
					var itemClone = (IScheduleRepositoryItem)item.DataObject.Copy();
					itemClone.FolderId = destinationFolder.Oid;
					storageItemPairs.Add(new RepositoryItemPair<IScheduleRepositoryItem>(itemClone, item.DataObject));

					itemClone.FolderId = destinationFolder.Oid;

					TItem? clonedItem = default;
					if (item.Type == RecurringItemType.Recurring)
					{
						clonedItem = destinationCollection.CreateItemObject(itemClone);
						masterItems[item] = clonedItem;

						// The existing comment's rule applies: a copy inside the same account gets
						// a fresh UID so it does not collide with the source. A copy to another
						// account keeps the UID.
						if (copyWithinSameAccount)
						{
							clonedItem.ResetUid();
						}
					}
					else if (item.Type == RecurringItemType.Single)
					{
						clonedItem = destinationCollection.CreateItemObject(itemClone);
						if (copyWithinSameAccount)
						{
							clonedItem.ResetUid();
						}
					}
					else if (item.Type == RecurringItemType.Overridden)
					{
						if (item.ParentItem is not null)
						{
							// Overridden clones keep their UID, but take the cloned series'
							// storage Oid and ComponentUid so they attach to the new series rather
							// than the source.
							itemClone.ParentItem = masterItems[item.ParentItem].DataObject.Oid;
							itemClone.ComponentUid = masterItems[item.ParentItem].ComponentUid;

							clonedItem = destinationCollection.CreateItemObject(itemClone);
						}
					}

					if (clonedItem is not null)
					{
						// Attachments are re-added through AttachmentComposer. The listed category
						// names are removed only from the clone, and the source keeps them.
						foreach (var attachment in item.Attachments)
						{
							clonedItem.Attachments.Add(new AttachmentComposer(attachment));
						}

						if (additionalCategoryNamesToRemove != null)
						{
							foreach (var categoryName in additionalCategoryNamesToRemove)
							{
								clonedItem.CategoryNames.Remove(categoryName);
							}
						}

						itemPairs.Add(new KeyValuePair<TItem, TItem>(item, clonedItem));
					}
				}

				if (storageItemPairs.Count != 0)
				{
					var sourceItemCollection = sourceFolder.GetItems<TItem>() as ScheduleItemCollection<TItem>;
					// PreCopy is given every storage pair built in this pass for the folder,
					// before any clone is added to the destination.
					sourceItemCollection?.ItemSynchronizer?.PreCopy(sourceFolder, storageItemPairs, destinationFolder);

					if (itemPairs.Count > 0)
					{
						var itemsRange = itemPairs.Select(i => i.Value).ToList();

						//We will need all those CanUpdate checks done before any is added into destination, as we may need a Rollback.
						//In fact no failure expected since we expect all items to have been checked before. But playing safe here.
						foreach (var item in itemPairs.Select(i => i.Value))
						{
							// Validation runs on the whole batch before anything is added. On
							// failure, the clones already added by earlier passes or folders are
							// removed from the destination, and the exception is rethrown. The
							// current batch has not been added yet.
							try
							{
								item.Validate();
							}
							catch (Exception)
							{
								destinationCollection.RemoveRange(clonedItems, cancellationToken);
								throw;
							}
						}

						destinationCollection.AddRange(itemsRange);
						clonedItems.AddRange(itemsRange);

						AdditionalPostCopyActions(itemPairs, destinationFolder);
					}

					if (sourceItemCollection?.ItemSynchronizer is not null)
					{
						// Pairs are rewritten by position to point at the added clones' data
						// objects. This relies on storageItemPairs and itemPairs having been
						// filled in the same order, one entry each.
						for (var i = 0; i < storageItemPairs.Count; i++)
						{
							storageItemPairs[i] = new RepositoryItemPair<IScheduleRepositoryItem>(itemPairs[i].Value.DataObject, storageItemPairs[i].OriginalItem);
						}

						sourceItemCollection.ItemSynchronizer.PostCopy(sourceFolder, storageItemPairs, destinationFolder);
					}
				}
			}
		}

		return clonedItems;
	}

	/// <summary>
	/// Each source attachment object is added to its clone before the base pre-copy actions run.
	/// </summary>
	protected override void AdditionalPreCopyActions(Folder sourceFolder, ICollection<KeyValuePair<TItem, TItem>> itemClones, Folder destinationFolder)
	{
		foreach (KeyValuePair<TItem, TItem> kvp in itemClones)
		{
			foreach (IAttachment attachment in kvp.Key.Attachments)
			{
				kvp.Value.Attachments.Add(attachment);
			}
		}

		base.AdditionalPreCopyActions(sourceFolder, itemClones, destinationFolder);
	}

	public override void MoveRange(IReadOnlyList<TItem> items, Folder destinationFolder, CancellationToken cancellationToken, List<string>? additionalCategoryNamesToRemove = null)
	{
		// Moving into the same folder is a no-op.
		if (destinationFolder != folder)
		{
			using var eventScope = new EventScope();
			// The source folder's instance lock is held for the whole move, including the ghost
			// checks and all storage updates.
			using var lockScope = folder.instanceLock.EnterScope();

			var destinationItems = (ScheduleItemCollection<TItem>)destinationFolder.GetItems<TItem>();

			if (folder.IsGhost) { throw new OperationException(Application_base.FolderHasBeenDeleted); }
			if (destinationFolder.IsGhost) { throw new OperationException(Application_base.DestinationFolderHasBeen); }

			var itemsPerFolder = new Dictionary<Folder, List<TItem>>();
			foreach (var item in items)
			{
				if (item.Type == RecurringItemType.Occurrence || item.Type == RecurringItemType.Overridden)
				{
					continue;
				}

				List<TItem>? folderItems = null;
				if (!itemsPerFolder.ContainsKey(item.Folder))
				{
					itemsPerFolder[item.Folder] = folderItems = [];
				}
				else
				{
					folderItems = itemsPerFolder[item.Folder];
				}

				folderItems.Add(item);

				if (item.Type == RecurringItemType.Recurring)
				{
					// Series children are found by parent Oid through this collection's enumerator
					// and moved with their series, like in CopyRange.
					var selectedItems = GetEnumerator(BooleanQuery.MatchAll(
						new ParentQuery(item.DataObject.Oid),
						new NotDeletedQuery()), false);
					while (selectedItems.MoveNext())
					{
						folderItems.Add(selectedItems.Current);
					}
				}
			}

			foreach (var (folder1, items1) in itemsPerFolder)
			{
				MDMCheckMoveOrCopyAllowed(items, destinationFolder, folder1, true);
			}

			/*Before moving reccuranceItems (to trash) we need to remove their reminders.*/
			if (destinationFolder.IsTrashSubfolder)
			{
				// Items already in a trash subfolder are skipped, because their reminders were
				// cleared when they first went to trash.
				foreach (var folder in itemsPerFolder)
				{
					if (!folder.Key.IsTrashSubfolder)
					{
						foreach (var item in folder.Value)
						{
							item.SchedulingUpdateOnRemove();
							item.PerformScheduling();
						}
					}
				}
			}

			foreach (var currentItems in itemsPerFolder)
			{
				//we crate list of repoitories
				List<IScheduleRepositoryItem> storageItems = currentItems.Value.ConvertAll(item => item.DataObject);

				//the items created might belong to other folders - copy 
				ScheduleItemCollection<TItem> sourceFolderCollection = (ScheduleItemCollection<TItem>)currentItems.Key.GetItems<TItem>();

				//this variable determines if we move or copy and delete, default is moving(backend is the same folder)
				MoveResult moveResult = MoveResult.Moved;
				// Copy and delete is used when the accounts differ or the source and destination
				// collections use different synchronizer instances. When both sides share a
				// synchronizer, PreMove decides. With no synchronizer on either side, the result
				// stays Moved.
				if (!Equals(destinationFolder.Account, currentItems.Key.Account) || !ReferenceEquals(destinationItems.ItemSynchronizer, sourceFolderCollection.ItemSynchronizer))
				{
					//the items are created on other than destination folder so we would try to move, but backend is different so we copy and delete
					moveResult = MoveResult.DeleteAndCopy;
				}
				else if (sourceFolderCollection.ItemSynchronizer is not null)
				{
					moveResult = sourceFolderCollection.ItemSynchronizer.PreMove(currentItems.Key, storageItems, destinationFolder);
				}

				if (moveResult == MoveResult.DeleteAndCopy)
				{
					// The copy runs before the delete. The delete skips scheduling but still
					// records exceptions on surviving parent series.
					CopyRange(currentItems.Value, destinationFolder, cancellationToken, additionalCategoryNamesToRemove);
					//we must not use move because it regenerates uid if source is synced folder
					RemoveRange(currentItems.Value, cancellationToken, false, true);
				}
				else
				{
										var configurationId = destinationFolder.Account.Configuration.ConfigurationUID;
					// Worked case with a synchronizer: moving from folder 5 to 9 sets OldFolderId
					// from 0 to 5. Moving back to 5 resets it to 0. Moving 9 to 12 while it is 5
					// keeps 5.
					foreach (var item in currentItems.Value)
					{
						//check if it's really being moved before changinf the old folder id to avoid duplicates when moving items to a different mailbox and back
						if (sourceFolderCollection.ItemSynchronizer is not null)
						{
							if (item.DataObject.OldFolderId == 0)
							{
								item.DataObject.OldFolderId = item.DataObject.FolderId;
							}
							else if (item.DataObject.OldFolderId == destinationFolder.Oid)
							{
								item.DataObject.OldFolderId = 0;
							}
						}
              
						// MoveFolderId keeps the previous folder id while the event scope is
						// active. It is cleared by the action queued on the scope below.
						item.DataObject.MoveFolderId = item.DataObject.FolderId;

						item.DataObject.FolderId = destinationFolder.Oid;

						item.Folder = destinationFolder;
					}

					if (sourceFolderCollection.ItemSynchronizer is not null)
					{
						// The modification kind depends on whether the source folder has a
						// synchronizer, so synchronized folders report a different change type.
						ItemRepository.Modify(eventScope, storageItems, MODIFIED_FOLDER_SYNCFOLDER);
					}
					else
					{
						ItemRepository.Modify(eventScope, storageItems, MODIFIED_FOLDER);
					}

					eventScope.Enqueue(() =>
					{
						foreach (var item in currentItems.Value)
						{
							item.DataObject.MoveFolderId = 0;
						}

					});

					// PostMove runs after the repository has been modified, with the same storage
					// items passed to PreMove.
					sourceFolderCollection.ItemSynchronizer?.PostMove(currentItems.Key, storageItems, destinationFolder);
				}
			}
		}
	}

	protected override void AddedItems(IEnumerable<TItem> items)
	{
		// The base bookkeeping runs first. Then each new item saves its prototype attachments with
		// scheduling suspended, all inside an update that is closed without further notification.
		base.AddedItems(items);

		foreach (var item in items)
		{
			item.BeginUpdate();
			item.SuspendScheduling();
			((ScheduleAttachmentItemCollection<TItem>)item.Attachments).SavePrototypeAttachments();
			item.ResumeScheduling();

			// The IgnoreUpdatesOnAdd flag is consumed once: it is cleared on the storage object,
			// and initial scheduling runs in its place.
			if (item.Flags.HasFlag(ScheduleObjectFlags.IgnoreUpdatesOnAdd))
			{
				item.DataObject.Flags &= ~ScheduleObjectFlags.IgnoreUpdatesOnAdd;
				item.PerformInitialScheduling();
			}

			item.EndUpdate(false, false);
		}

		// New items with a parent are grouped by series, so each series is opened and closed once,
		// however many of its overridden instances were added.
		foreach (var itemGroup in items.Where(i => i.ParentItem is not null).GroupBy(i => i.ParentItem!))
		{
			var seriesItem = (TItem)itemGroup.Key;
			seriesItem.BeginUpdate();
			foreach (var item in itemGroup)
			{
				System.DateTime recurrenceId = DateTime.SpecifyKind(TimeZoneConvert.ConvertTimeToTimeZone(item.RecurrenceIdTimeZone, item.RecurrenceId, seriesItem.StartTimeZone), DateTimeKind.Unspecified);
				// BinarySearch assumes the array is sorted. A negative result is the complement of
				// the insertion point, and FindIndex also rejects an existing entry the search
				// missed. For example, in [Mar 1, Mar 8, Mar 22], inserting Mar 15 gives ~2, so
				// index 2 and [Mar 1, Mar 8, Mar 15, Mar 22].
				var index = Array.BinarySearch(seriesItem.Recurrence.OverriddenRecurrenceIds, recurrenceId);

				if (index < 0 && Array.FindIndex(seriesItem.Recurrence.OverriddenRecurrenceIds, i => i == recurrenceId) < 0)
				{
					index = ~index;
					var oldArray = seriesItem.Recurrence.OverriddenRecurrenceIds;
					var newArray = new DateTime[oldArray.Length + 1];
					if (index > 0)
					{
						Array.Copy(oldArray, 0, newArray, 0, index);
					}

					newArray[index] = recurrenceId;
					if (index < oldArray.Length)
					{
						Array.Copy(oldArray, index, newArray, index + 1, oldArray.Length - index);
					}

					seriesItem.Recurrence.OverriddenRecurrenceIds = newArray;

					// Once the overridden list changes, the series reminder is recomputed from its
					// earliest reminded occurrence, converted to local time.
					var resetNextReminder = TimeZoneConvert.ConvertTimeToLocalTimeZone(seriesItem.StartTimeZone, seriesItem.GetEarliestRemindedOccurrence());
					seriesItem.UpdateNextReminder(resetNextReminder, ReminderBoundaryType.Start, true, true);
				}
			}

			seriesItem.EndUpdate(false, false);
		}
	}

	protected internal override IScheduleRepositoryItem CreateStorageObject(TItem item)
	{
		var result = base.CreateStorageObject(item);

		// Response flags apply only in accounts that support invites, outside folders flagged
		// ExcludeFromInvites, and only when the user has an invited role.
		if (this.Folder.Account is ISchedulingAccount account && account.SupportsInvites && !Folder.Flags.HasFlag(FolderFlags.ExcludeFromInvites)
			&& AccountScheduleRole.GetRoleForAccount(item, account, out var attendee) != ScheduleUserRole.Independent)
		{
			if (attendee is not null)
			{
				//We should only show this flag if the attendee status is NeedsAction.<br/>
				//Calendar: In a Calendar item when the status is set to declined, we don't show the accept/reject flag
				if (attendee.PartStatus.PartStatus == StandardAttendeePartStatus.NeedsAction && attendee.Rsvp)
				{
					// Invitation is set only when the attendee still needs action and a reply
					// is requested, and never in browsable folders; a tentative status sets
					// ItemTentative instead.
					if (!Folder.Flags.HasFlag(FolderFlags.BrowsableFolder))
					{
						result.Flags |= ScheduleObjectFlags.Invitation;
					}
				}
				else if (attendee.PartStatus.PartStatus == StandardAttendeePartStatus.Tentative)
				{
					result.Flags |= ScheduleObjectFlags.ItemTentative;
				}
			}
			else if (item.OrganizerAddress != null && !Folder.Flags.HasFlag(FolderFlags.BrowsableFolder) && Folder.Account.Configuration.ConfigurationUID != "Local Folders")
			{
				//why should we put the Accept/Reject button on an event from an organizer that doesn't include us in the attendees?
				if (item.Attendees.Count > 0)
				{
					result.Flags |= ScheduleObjectFlags.Invitation;
				}
			}
		}

		// The storage record links to its series by the series' storage Oid, which CopyRange and
		// ResetOverridden later query by.
		if (item.ParentItem is not null)
		{
			result.ParentItem = ((TItem)item.ParentItem).DataObject.Oid;
		}

		return result;
	}

	/// <summary>
	/// Finds recurring series or non-recurring items
	/// </summary>
	/// <param name="uid"></param>
	/// <returns></returns>
	public IScheduleObject? FindScheduleObject(string uid)
	{
		// Looks only at singles and series with an empty method that are not deleted and not in
		// browsable folders. This folder is searched first, then all folders. An item is accepted
		// only when its account equals this folder's account, or when both accounts are null.
		var account = this.Folder.Account;
		var rangeQuerySet = BooleanQuery.MatchAll(new UidQuery(uid), new RecurringItemTypeQuery(RecurringItemType.Single, RecurringItemType.Recurring), new EmptyMethodQuery(), new NotDeletedQuery(), new NotQuery(new FolderFlagsQuery(FolderFlags.BrowsableFolder)));

		var queryCondition = BooleanQuery.MatchAll(new FolderIdQuery(this.Folder.dataObject.Oid), rangeQuerySet);

		// Both enumerators are disposed when the method returns, including on an early return from
		// inside the loop.
		using var itemsEnumerator = GetEnumerator(queryCondition, false);
		using var genericItemEnumerator = GetEnumerator(rangeQuerySet, false);

		foreach (var enumerator in new[] { itemsEnumerator, genericItemEnumerator })
		{
			while (enumerator.MoveNext())
			{
				var itemAccount = enumerator.Current.Folder.Account;
				if (account is not null || itemAccount is null)
				{
					if (account is null || account.Equals(itemAccount))
					{
						// The walk goes up through parent folders. The first DefaultCalendar or
						// Undefined folder accepts the item, and a SharedAccountRoot stops the
						// walk without a match.
						for (var itemFolder = enumerator.Current.Folder; itemFolder != null; itemFolder = itemFolder.ParentFolder)
						{
							var specialType = itemFolder.SpecialType;
							if ((specialType == SpecialFolderType.DefaultCalendar) || (specialType == SpecialFolderType.Undefined))
							{
								return enumerator.Current;
							}

							if (specialType == SpecialFolderType.SharedAccountRoot)
							{
								break;
							}
						}
					}
				}
			}
		}

		return null;
	}

	public IScheduleObject? FindScheduleObject(ScheduleComponent scheduleComponent)
	{
		// A component without RECURRENCE-ID targets the series or a single item. Otherwise its
		// recurrence id is converted to UTC with the component's own time zone and looked up as an
		// instance.
		if (scheduleComponent.RecurrenceId is null)
		{
			return FindScheduleObject((TextProperty)scheduleComponent.Uid);
		}

		var recurrenceIdUtc = TimeZoneConvert.ConvertTimeToUtc((DateTimeProperty)scheduleComponent.RecurrenceId!, ScheduleConvert.GetTimeZone((DateTimeProperty)scheduleComponent.RecurrenceId!));
		return FindScheduleObject((TextProperty)scheduleComponent.Uid, recurrenceIdUtc);
	}

	/// <summary>
	/// Finds all the items matching the given uid and return them ordered by the enter into the database. If there is no
	/// item matching the given uid an empty IEnumerable is returned.
	/// </summary>
	/// <param name="uid">The object uid that must be looked for.</param>
	/// <returns>Am IEnumerable with the items that match the given uid ordered by the enter into the database. If no
	/// item matches the given uid an empty IEnumerable is retyurned.</returns>
	/// <remarks>This method must search first for exact items.</remarks>
	public IEnumerable<IScheduleObject> FindAll(string uid)
	{
		// Unlike FindScheduleObject, the query has no item-type or browsable-folder filter. Each
		// matching item is yielded at most once, because the folder walk breaks right after
		// yielding. Records that cannot become items are skipped.
		var folderAccount = this.Folder.Account;
		var queryCondition = BooleanQuery.MatchAll(new UidQuery(uid), new EmptyMethodQuery(), new NotDeletedQuery());

		foreach (var storageItem in ItemRepository.Find(queryCondition))
		{
			if (TryCreateItemObject(storageItem, out var item))
			{
				var itemAccount = item.Folder.Account;
				if (folderAccount is not null || itemAccount is null)
				{
					if (folderAccount is null || folderAccount.Equals(itemAccount))
					{
						for (var itemFolder = item.Folder; itemFolder != null; itemFolder = itemFolder.ParentFolder)
						{
							var specialType = itemFolder.SpecialType;
							if ((specialType == SpecialFolderType.DefaultCalendar) || (specialType == SpecialFolderType.Undefined))
							{
								yield return item;
								break;
							}

							if (specialType == SpecialFolderType.SharedAccountRoot)
							{
								break;
							}
						}
					}
				}
			}
		}
	}

	public IEnumerable<IScheduleObject> Find(string uid)
	{
		var folderAccount = this.Folder.Account;
		// The folder's own query condition narrows the search when there is one. No account or
		// folder-type filter is applied, so every non-deleted item with the UID matching that
		// condition is yielded.
		var queryCondition = BooleanQuery.MatchAll(new UidQuery(uid), new NotDeletedQuery(), Folder.Query?.Condition ?? new TrueQuery());

		foreach(var storageItem in ItemRepository.Find(queryCondition))
		{
			if (TryCreateItemObject(storageItem, out var item))
			{
				yield return item;
			}
		}
	}

	/// <summary>
	/// Wraps the single item in an array so both overloads share the abstract batch removal.
	/// </summary>
	public void RemoveScheduleObject(IScheduleObject item, bool addExceptions) => RemoveScheduleObject(new[] { item }, addExceptions);

	/// <summary>
	/// Requests a forced foreground synchronization. The completion callback is invoked regardless
	/// of the result passed to it.
	/// </summary>
	void ItipStore.Synchronize(Action? completed) => Synchronize(SynchronizationPriority.ForegroundForced, _ => completed?.Invoke());

	private IScheduleObject? FindScheduleObject(string uid, DateTime recurrenceIdUtc)
	{
		var account = this.Folder.Account;
		// A stored instance (an overridden record) whose UID and UTC recurrence id match is
		// returned first, using the same account and folder-chain rules as the series lookup.
		var queryCondition = BooleanQuery.MatchAll(new UidQuery(uid, recurrenceIdUtc), new EmptyMethodQuery(), new NotDeletedQuery());

		using (var itemEnumerator = GetEnumerator(queryCondition, false))
		{
			while (itemEnumerator.MoveNext())
			{
				var itemAccount = itemEnumerator.Current.Folder.Account;
				if (account is not null || itemAccount is null)
				{
					if (account is null || account.Equals(itemAccount))
					{
						for (var itemFolder = itemEnumerator.Current.Folder; itemFolder != null; itemFolder = itemFolder.ParentFolder)
						{
							var specialType = itemFolder.SpecialType;
							if ((specialType == SpecialFolderType.DefaultCalendar) || (specialType == SpecialFolderType.Undefined))
							{
								return itemEnumerator.Current;
							}

							if (specialType == SpecialFolderType.SharedAccountRoot)
							{
								break;
							}
						}
					}
				}
			}
		}

		// With no stored instance, the series is searched for a generated occurrence at that time.
		// The UTC id is converted to the series' start zone, and occurrences are generated over a
		// one-tick window, passing the overridden ids. For example, 14:00 UTC in a UTC+2 series
		// gives the window [16:00, 16:00 + 1 tick).
		if (FindScheduleObject(uid) is TItem itemSeries && itemSeries.Type == RecurringItemType.Recurring && itemSeries.Recurrence is not null)
		{
			var resetNextReminder = TimeZoneConvert.ConvertTimeFromUtc(itemSeries.StartTimeZone, recurrenceIdUtc);
			foreach (var valueNextReminder in itemSeries.Recurrence.GenerateOccurrences(new[] { new TimeInterval(resetNextReminder, resetNextReminder.AddTicks(1)) }, itemSeries.Recurrence.OverriddenRecurrenceIds, 1, false, true))
			{
				if (valueNextReminder.Equals(resetNextReminder))
				{
					return itemSeries.CreateOccurrenceItem(valueNextReminder);
				}
			}
		}

		return null;
	}

	private void SetFlags(IEnumerable<TItem> items, ScheduleObjectFlags addFlags, ScheduleObjectFlags removeFlags)
	{
		// Occurrences are updated one by one through their Flags setter. All other items go
		// through a single batched repository update per folder.
		var recurringItems = items.Where(i => i.Type == RecurringItemType.Occurrence).ToList();
		var otherItems = items.Where(i => i.Type != RecurringItemType.Occurrence).ToList();

		//except for recurring items we update all other at once because they are all stored in same DateTime recurrence
		if (recurringItems.Count > 0)
		{
			foreach (var item in recurringItems)
			{
				item.Flags = (item.Flags & ~removeFlags) | addFlags;
			}
		}

		if (otherItems.Count > 0)
		{
			ExecutePerFolder(otherItems, (folder1, items1, synchronizer, storageItems) =>
			{
				var updatedItems = new List<RepositoryItemPair<IScheduleRepositoryItem>>();

				foreach (var storageItem in storageItems)
				{
					// Following the pair layout used in CopyRange, the live storage object is the
					// item that receives the new flags, and the copy keeps its earlier state as
					// the original for the synchronizer.
					var pair = new RepositoryItemPair<IScheduleRepositoryItem>(
						storageItem,
						((IRepositoryItem)storageItem).Copy() as IScheduleRepositoryItem);

					pair.Item.Flags |= addFlags;
					pair.Item.Flags &= ~removeFlags;
					updatedItems.Add(pair);
				}

				// The event scope is disposed before the synchronizer is told about the change.
				using (var eventScope = new EventScope())
				{
					ItemRepository.Modify(eventScope, updatedItems.Select(p => p.Item), MODIFIED_FLAGS);
				}

				if (synchronizer is not null)
				{
					synchronizer.Modify(folder1, updatedItems, MODIFIED_FLAGS);
				}
			});
		}
	}

	public override void AddItemsCategories(IReadOnlyList<TItem> items, IReadOnlyList<string> categoryNames)
	{
		var itemsToAddCategoriesInDataBase = new List<TItem>();
		foreach (var item in items)
		{
			// Items that already have every requested category are skipped. For example, adding
			// [Red] to an item with {Red} does nothing, while adding [Red, Blue] includes it.
			// Occurrences are updated on the item inside an update, and the rest are batched to
			// the base.
			if (categoryNames.Any(c => !item.CategoryNames.Contains(c)))
			{
				if (item.Type == RecurringItemType.Occurrence)
				{
					item.BeginUpdate();
					item.CategoryNames.UnionWith(categoryNames);
					item.EndUpdate();
				}
				else
				{
					itemsToAddCategoriesInDataBase.Add(item);
				}
			}
		}

		if(itemsToAddCategoriesInDataBase.Count > 0)
		{
			base.AddItemsCategories(itemsToAddCategoriesInDataBase, categoryNames);
		}
	}

	public override void SetItemsCategories(IReadOnlyList<TItem> items, IReadOnlyList<string> categoryNames)
	{
		var itemsToSetCategoriesInDataBase = new List<TItem>();
		foreach (var item in items)
		{
			// Only items whose set differs from the requested one are touched, in any order, so
			// {Red, Blue} against [Blue, Red] is skipped.
			if (!item.CategoryNames.SetEquals(categoryNames))
			{
				if (item.Type == RecurringItemType.Occurrence)
				{
					item.BeginUpdate();
					item.CategoryNames.ReplaceWith(categoryNames);
					item.EndUpdate();
				}
				else
				{
					itemsToSetCategoriesInDataBase.Add(item);
				}
			}
		}

		if(itemsToSetCategoriesInDataBase.Count > 0)
		{
			base.SetItemsCategories(itemsToSetCategoriesInDataBase, categoryNames);
		}
	}

	public override void RemoveItemsCategories(IReadOnlyList<TItem> items, IReadOnlyList<string> categoryNames)
	{
		var itemsToRemoveCategoriesInDataBase = new List<TItem>();
		foreach (var item in items)
		{
			// Only items holding at least one of the named categories are changed, so removing
			// [Green] from {Red} does nothing.
			if (categoryNames.Any(c => item.CategoryNames.Contains(c)))
			{
				if (item.Type == RecurringItemType.Occurrence)
				{
					item.BeginUpdate();
					item.CategoryNames.ExceptWith(categoryNames);
					item.EndUpdate();
				}
				else
				{
					itemsToRemoveCategoriesInDataBase.Add(item);
				}
			}
		}

		if(itemsToRemoveCategoriesInDataBase.Count > 0)
		{
			base.RemoveItemsCategories(itemsToRemoveCategoriesInDataBase, categoryNames);
		}
	}

	public override void ClearItemsCategories(IReadOnlyList<TItem> items)
	{
		var itemsToClearCategoriesInDataBase = new List<TItem>();
		foreach (var item in items)
		{
			// Items with no categories are skipped. Occurrences are cleared directly on the item,
			// without the update wrapping used by the other category methods.
			if (item.CategoryNames.Count > 0)
			{
				if (item.Type == RecurringItemType.Occurrence)
				{
					item.CategoryNames.Clear();
				}
				else
				{
					itemsToClearCategoriesInDataBase.Add(item);
				}
			}
		}

		if(itemsToClearCategoriesInDataBase.Count > 0)
		{
			base.ClearItemsCategories(itemsToClearCategoriesInDataBase);
		}
	}

	/// <summary>
	/// The persistent ids of schedule items are their UIDs, so the lookup builds a UID query from
	/// the whole list.
	/// </summary>
	public override QueryCondition GetItemsByPersistentIdsQuery(List<string> itemsPersistentIds) => new UidQuery(itemsPersistentIds);
}
