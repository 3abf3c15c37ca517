/*
 * Connects the generic item synchronizer to Exchange Web Services. It pages folder changes through
 * SyncFolderItems, loads full properties in size-capped batches per item class, and hands the
 * converted items to the synchronize context. It also deletes and moves items on the server and
 * commits each result through the supplied context. Subclasses supply the property sets and the
 * conversions in both directions, and can opt into partial updates, attachments and invitation
 * handling. The remaining helpers map sensitivity to schedule classes and write Exchange
 * properties only when their values differ.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using RenriVel.Storage.Application;
using System.Threading;
using RenriVel.Protocols.Common;
using RenriVel.Commands;
using Microsoft.Exchange.WebServices.Data;
using RenriVel.Storage.Data;
using RenriVel.Schedule;
using RenriVel.Utils;
using Folder = RenriVel.Storage.Application.Folder;

namespace RenriVel.Protocols.Exchange
{
	/// <summary>
	/// Base for Exchange synchronizers of one item type; the storage type must carry folder,
	/// account and sync metadata so ids and change keys can be written back.
	/// </summary>
	abstract class ExchangeItemSynchronizer<TItem, TStorageItem> : ItemSynchronizer<TItem, TStorageItem>
		where TItem : Item<TItem, TStorageItem>, new()
		where TStorageItem : class, IRepositoryItemWithFolder, IRepositoryItemWithAccount, ISynchronizableRepositoryItem
	{

		/// <summary>
		/// When false, Synchronize passes null as the update callback, so UpdateApplicationData is
		/// never called from there.
		/// </summary>
		protected virtual bool SupportsPartialUpdates { get { return false; } }

		protected abstract PropertySet GetPropertySet(ExchangeService service, string itemClass);

		protected abstract IEnumerable<TItem> ConvertApplicationData(ExchangeService service, Microsoft.Exchange.WebServices.Data.Item item, CancellationToken cancellationToken);

		protected abstract Microsoft.Exchange.WebServices.Data.Item ConvertApplicationData(ExchangeService service, TItem item, Func<TItem, IEnumerable<TItem>> getChildren);

		protected ExchangeItemSynchronizer(ExchangeAccount account)
			: base(account) { }

		protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
		{
			// The cast holds because the only constructor accepts an ExchangeAccount.
			return new ExchangeGenericInterruptibleCommand((ExchangeAccount)base.account, action, cancellationToken, errorFormat, errorParams);
		}

		protected override void Delete(IItemDeleteContext<TItem> deleteContext, Folder folder, IEnumerable<TItem> items, CancellationToken cancellationToken)
		{
			// Grouping by ShouldSendInvitations lets one DeleteItems call use a single
			// cancellation mode. For example, three items answering true, false and true make two
			// calls.
			foreach (var group in items.GroupBy(i => ShouldSendInvitations(i)))
			{
				List<ItemId> ids = group.Select(i => new ItemId(i.DataObject.UniqueId)).ToList();
				if (ids.Count > 0)
				{
					ExchangeService service = ((ExchangeAccount)base.account).ExchangeService;

					// Deleted items go to Deleted Items rather than being purged. Cancellations
					// are sent to all attendees, with a copy saved, only for the true group. For
					// tasks, only the given occurrence is affected.
					service.DeleteItems(ids, DeleteMode.MoveToDeletedItems, group.Key ? new SendCancellationsMode?(SendCancellationsMode.SendToAllAndSaveCopy) : new SendCancellationsMode?(SendCancellationsMode.SendToNone), new AffectedTaskOccurrence?(AffectedTaskOccurrence.SpecifiedOccurrenceOnly));
					// Commits run only after DeleteItems returns, so if the call throws, no item
					// in that group is committed.
					foreach (TItem i in group)
						deleteContext.Commit(i);
				}
			}
		}

		protected virtual void CommitUpload(IItemUploadContext<TItem> uploadContext, Folder folder, TItem item, Microsoft.Exchange.WebServices.Data.Item exchangeItem, bool wasNew)
		{
			// Default commit reports no extra data; overrides can use the server item and wasNew.
			uploadContext.Commit(item, new string[0]);
		}

		protected virtual void CommitMove(IItemMoveContext<TItem> moveContext, Folder folder, TItem item, Microsoft.Exchange.WebServices.Data.Item exchangeItem)
		{
			moveContext.Commit(item);
		}

		/// <summary>
		/// Defaults to true, so every deletion sends cancellations unless a subclass overrides
		/// this.
		/// </summary>
		protected virtual bool ShouldSendInvitations(TItem item) { return true; }

		protected override bool SupportsMove { get { return true; } }

		protected override void Move(IItemMoveContext<TItem> moveContext, Folder folder, IEnumerable<TItem> items, Folder targetFolder, CancellationToken cancellationToken)
		{
			ExchangeService service = ((ExchangeAccount)base.account).ExchangeService;

			foreach (TItem item in items)
			{
				try
				{
					// Binding with IdOnly fetches just the handle needed to call Move.
					Microsoft.Exchange.WebServices.Data.Item originalExchangeItem = Microsoft.Exchange.WebServices.Data.Item.Bind(service, new ItemId(item.DataObject.UniqueId), PropertySet.IdOnly);

					Microsoft.Exchange.WebServices.Data.Item movedItem = originalExchangeItem.Move(new FolderId(targetFolder.dataObject.UniqueId));
					// A null result from Move makes the item fall back to moveContext.Upload
					// instead of being committed as moved.
					if (movedItem != null)
					{
						// The moved item has a new id and change key; storing them before
						// CommitMove keeps the local record pointing at the server copy.
						item.DataObject.UniqueId = movedItem.Id.UniqueId;
						item.DataObject.VersionId = movedItem.Id.ChangeKey;
						CommitMove(moveContext, folder, item, movedItem);
					}
					else
						moveContext.Upload(item);
				}
				catch (ServiceResponseException ex)
				{
					// A wrong-server-version error also falls back to upload. Any other error
					// propagates and leaves the remaining items in the loop unprocessed.
					if (ex.ErrorCode == ServiceError.ErrorWrongServerVersion)
						moveContext.Upload(item);
					else
						throw;
				}
			}
		}

		protected virtual void ConvertApplicationDataAttachments(ExchangeService service, TItem item, Microsoft.Exchange.WebServices.Data.Item exchangeItem, Func<TItem, IEnumerable<TItem>> getChildren) {}

		protected virtual void UpdateApplicationData(ExchangeService service, TItem item, ItemChange itemChange) {}

		/// <summary>
		/// Swallowing ServiceObjectPropertyException keeps one unparsable item from aborting its
		/// whole batch.
		/// </summary>
		IEnumerable<TItem> ConvertApplicationDataAndSkipUnparsable(ExchangeService service, Microsoft.Exchange.WebServices.Data.Item item, CancellationToken cancellationToken)
		{
			var converted = new List<TItem>();
			try
			{
				converted.AddRange(ConvertApplicationData(service, item, cancellationToken));
			}
			catch(ServiceObjectPropertyException) { }
            return converted;
		}

		/// <summary>
		/// A lazy iterator, so server loads happen only as the context enumerates it. Changes
		/// without an Item are skipped. Grouping by ItemClass lets each batch use the property set
		/// for its class.
		/// </summary>
		IEnumerable<TItem> ChangesToItems(ExchangeService service, IEnumerable<ItemChange> changes, CancellationToken cancellationToken)
		{
			foreach (var changeBlock in changes.Where(c => c.Item != null).GroupBy(c => c.Item.ItemClass))
			{
				long requestSize = 0;
				var queuedItems = new List<Microsoft.Exchange.WebServices.Data.Item>();
				foreach (ItemChange change in changeBlock)
				{
					long itemSize;
					try
					{
						// Size may not be available on the item; it then counts as zero toward the
						// batch limit.
						itemSize = change.Item.Size;
					}
					catch (ServiceObjectPropertyException)
					{
						itemSize = 0;
					}

					// Batches stay under 10485760 bytes. For example, sizes of 6, 3 and 4 MB queue
					// the first two (9 MB), flush them at the third, and start a new batch with 4
					// MB. An oversized item still goes alone into an empty batch.
					if (queuedItems.Count == 0 || requestSize + itemSize < 10485760L)
					{
						queuedItems.Add(change.Item);
						requestSize += itemSize;
					}
					else
					{
						// Cancellation is checked before each server round trip, not while items
						// are yielded.
						if (cancellationToken.IsCancellationRequested)
							throw new CommandAbortedException();

						service.LoadPropertiesForItems(queuedItems, GetPropertySet(service, changeBlock.Key));
						foreach (Microsoft.Exchange.WebServices.Data.Item changedItem in queuedItems)
							foreach (TItem item in ConvertApplicationDataAndSkipUnparsable(service, changedItem, cancellationToken))
								yield return item;

						// The item that did not fit starts the next batch, and its size resets the
						// running total.
						queuedItems.Clear();
						queuedItems.Add(change.Item);
						requestSize = itemSize;
					}
				}

				if (queuedItems.Count > 0)
				{
					if (cancellationToken.IsCancellationRequested)
						throw new CommandAbortedException();

					// The final batch is converted only when the whole load reports Success;
					// otherwise its items yield nothing.
					if (service.LoadPropertiesForItems(queuedItems, GetPropertySet(service, changeBlock.Key)).OverallResult == ServiceResult.Success)
						foreach (Microsoft.Exchange.WebServices.Data.Item changedItem in queuedItems)
							foreach (TItem item in ConvertApplicationDataAndSkipUnparsable(service, changedItem, cancellationToken))
								yield return item;
				}
			}
		}

		protected override void Synchronize(IItemSynchronizeContext<TItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
		{
			// A stored ContentVersionId is the previous sync state; without one, the first page
			// runs as a slow sync.
			string syncState = folder.dataObject.ContentVersionId as string;
            ExchangeService service = ((ExchangeAccount)base.account).ExchangeService;
			bool moreChanges = true;
			bool firstAttempt = true;
			SynchronizationType syncType = folder.dataObject.ContentVersionId != null ? SynchronizationType.Incremental : SynchronizationType.Slow;

			Action<TItem, ItemChange> updateProperties = null;
			if (SupportsPartialUpdates)
				updateProperties = (TItem i, ItemChange c) =>
				{
					// Read-flag changes need no reload; other changes load the full property set
					// before patching the item.
					if (c.ChangeType != ChangeType.ReadFlagChange)
						c.Item.Load(GetPropertySet(service, c.Item.ItemClass));
					UpdateApplicationData(service, i, c);
					if (cancellationToken.IsCancellationRequested)
						throw new CommandAbortedException();
				};

			while (moreChanges)
			{
				if (cancellationToken.IsCancellationRequested)
					throw new CommandAbortedException();

				try
				{
					// Only id, size and class are requested here, at most 512 changes per call;
					// full properties come later from ChangesToItems.
					ChangeCollection<ItemChange> changes = service.SyncFolderItems(new FolderId(folder.dataObject.UniqueId), new PropertySet(BasePropertySet.IdOnly, ItemSchema.Size, ItemSchema.ItemClass), null, 512, SyncFolderItemsScope.NormalItems, syncState);
					synchronizeContext.ItemCountEstimate += changes.Count;
					// Items are keyed by UniqueId, and the stored version is compared with the
					// ChangeKey. A read-flag change always counts as changed, and Delete changes
					// mark removals.
					synchronizeContext.Synchronize(syncType, changes, c => c.ItemId.UniqueId, (c, v) => c.ChangeType == ChangeType.ReadFlagChange || !object.Equals(c.ItemId.ChangeKey, v.ToString()), c => c.ChangeType == ChangeType.Delete, c => ChangesToItems(service, c, cancellationToken), updateProperties);

					// Saving the sync state after each page lets the next page, or a later run,
					// resume from it.
					synchronizeContext.ContentVersionId = syncState = changes.SyncState;
					moreChanges = changes.MoreChangesAvailable;
					// Only the first page can be a slow sync; later pages continue incrementally.
					syncType = SynchronizationType.Incremental;
					firstAttempt = false;
				}
				catch (ServiceResponseException ex)
				{
					// An invalid sync state on the first page restarts the loop as a slow sync
					// from a null state. After any page has succeeded, the same error is rethrown.
					if (ex.Response.ErrorCode == ServiceError.ErrorInvalidSyncStateData && firstAttempt)
					{
						syncType = SynchronizationType.Slow;
						syncState = null;
						moreChanges = true;
					}
					else
						throw;
				}
			}
		}

		/// <summary>
		/// Text bodies are returned as they are and HTML bodies are converted to plain text. A
		/// missing body, any other body type, or a null result gives an empty string.
		/// </summary>
		protected static string GetBody(Microsoft.Exchange.WebServices.Data.Item item)
		{
			string body = string.Empty;
			if (item.Body != null)
			{
				if (item.Body.BodyType == BodyType.Text)
					body = item.Body.Text ?? string.Empty;
				else if (item.Body.BodyType == BodyType.HTML)
					body = RenriVel.Utils.Text.MakePlainText(item.Body.Text) ?? string.Empty;
			}
			return body;
		}

		/// <summary>
		/// Personal maps to Public; Normal and any unlisted value map to None.
		/// </summary>
		protected static ScheduleClass SensitivityToScheduleClass(Sensitivity sensitivity)
		{
			switch (sensitivity)
			{
				case Sensitivity.Normal:
					return new ScheduleClass(StandardScheduleClass.None);
				case Sensitivity.Personal:
					return new ScheduleClass(StandardScheduleClass.Public);
				case Sensitivity.Private:
					return new ScheduleClass(StandardScheduleClass.Private);
				case Sensitivity.Confidential:
					return new ScheduleClass(StandardScheduleClass.Confidential);
				default:
					return new ScheduleClass(StandardScheduleClass.None);
			}
		}

		/// <summary>
		/// Inverse of SensitivityToScheduleClass, so each of the four listed values round-trips,
		/// for example Personal to Public and back to Personal.
		/// </summary>
		protected static Sensitivity ScheduleClassToSensitivity(ScheduleClass scheduleClass)
		{
			switch (scheduleClass.Class)
			{
				case StandardScheduleClass.None:
					return Sensitivity.Normal;
				case StandardScheduleClass.Public:
					return Sensitivity.Personal;
				case StandardScheduleClass.Private:
					return Sensitivity.Private;
				case StandardScheduleClass.Confidential:
					return Sensitivity.Confidential;
				default:
					return Sensitivity.Normal;
			}
		}

		/// <summary>
		/// object.Equals on DateTime ignores Kind, so equal ticks with a different Kind (for
		/// example Utc against Local) still call the setter.
		/// </summary>
		protected void UpdateProperty<TExchangeItem>(TExchangeItem exchangeItem, PropertyDefinitionBase property, Action<TExchangeItem, DateTime> setProperty, DateTime newValue)
			where TExchangeItem : Microsoft.Exchange.WebServices.Data.Item
		{
			object value;
			if (exchangeItem.TryGetProperty(property, out value) && object.Equals(value, newValue))
				if (((DateTime)value).Kind == newValue.Kind)
					return;

			setProperty(exchangeItem, newValue);
		}

		/// <summary>
		/// The setter is skipped only when the property is present on the item and equal; an absent
		/// property is always written.
		/// </summary>
		protected void UpdateProperty<TExchangeItem, TValue>(TExchangeItem exchangeItem, PropertyDefinitionBase property, Action<TExchangeItem, TValue> setProperty, TValue newValue)
			where TExchangeItem : Microsoft.Exchange.WebServices.Data.Item
		{
			object value;
			if (exchangeItem.TryGetProperty(property, out value) && object.Equals(value, newValue))
				return;

			setProperty(exchangeItem, newValue);
		}

		/// <summary>
		/// Sets are materialized before the callbacks run, and removals come first. For example,
		/// old {a, b} and new {b, c} remove a, then add c.
		/// </summary>
		protected void UpdateListProperty<T>(IEnumerable<T> old, IEnumerable<T> @new, Action<T> @add, Action<T> @remove, IEqualityComparer<T> equalityComparer)
		{
			foreach (T item in old.Except(@new, equalityComparer).ToArray())
				@remove(item);
			foreach (T item in @new.Except(old, equalityComparer).ToArray())
				@add(item);
		}
	}
}
