/*
 * Keeps the sorted chat messages of one folder current. The public constructor loads the folder's
 * messages through ChatMessageItemCollection, indexes them by oid in messages, sorts their keys
 * and gives them to the base view. It then subscribes to the chat repository's add, remove and
 * modify events, and Dispose unsubscribes. Each handler compares the change against messages under
 * a lock. It then queues UpdateAndNotify with a change notification on DispatcherQueue, so the
 * base view is updated there rather than inside the handler.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenriVel.Collections;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;

namespace RenriVel.Storage.Application.IM
{
	using SortKey = RenriVel.Storage.Views.SortKey;

	/// <summary>
	/// The sorted chat messages of a folder, kept up to date from the changes of the chat message
	/// repository (added, removed and modified messages) on the dispatcher's thread.
	/// </summary>
	public sealed class ChatMessageCollectionView : BaseCollectionView<IMMessage>
	{
		/// <summary>
		/// Used when the caller passes an empty array, so messages then sort by time, oldest first.
		/// </summary>
		private static readonly SortField[] DefaultSortFields = { new SortField("time", SortField.SortOrder.Ascending) };

		private readonly ChatMessageItemCollection items;
		private readonly IRepository<IIMMessageRepositoryItem> repository;
		private readonly SortField[] sortFields;

		/// <summary>
		/// The messages shown, by oid, so that a modified message updates the instance shown.
		/// </summary>
		private readonly Dictionary<ulong, IMMessage> messages = new Dictionary<ulong, IMMessage>();

		public ChatMessageCollectionView(ChatMessageItemCollection items, IUIDispatcher dispatcher, CancellationToken cancellationToken, SortField[] sortFields)
			: this(items, dispatcher, sortFields.Length == 0 ? DefaultSortFields : sortFields)
		{
			var loaded = items.FindItems(null).ToList();
			// Checked only once, after the whole load. Cancelling then throws before any key is
			// built or any event subscribed, so nothing needs unsubscribing.
			cancellationToken.ThrowIfCancellationRequested();
			var sortKeys = new List<SortKey>(loaded.Count);
			foreach (var message in loaded)
			{
				// Indexed by oid so that later repository events, which carry only stored items,
				// can find the instance shown; a repeated oid keeps the last instance.
				messages[message.DataObject.Oid] = message;
				sortKeys.Add(CreateSortKey(message));
			}
			sortKeys.Sort(SortKeyComparer);
			SetSortKeys(sortKeys);

			// ItemRepository is null when the chat folder has no repositories. The view then stays
			// empty, since FindItems also returned nothing, and no event is subscribed.
			if (repository != null)
			{
				repository.AddedItems += Repository_AddedItems;
				repository.RemovedItems += Repository_RemovedItems;
				repository.ModifiedItems += Repository_ModifiedItems;
			}
		}

		private ChatMessageCollectionView(ChatMessageItemCollection items, IUIDispatcher dispatcher, SortField[] sortFields)
			: base(dispatcher, new RenriVel.Storage.Views.SortKeyComparer(sortFields))
		{
			this.items = items;
			this.repository = items.ItemRepository;
			this.sortFields = sortFields;
		}

		public override SortKey CreateSortKey(IMMessage item)
		{
			// Holds one key value per sort field, in the order of sortFields; with the default
			// fields a message's key holds just its time.
			return new SortKey(item, sortFields.Select(field => item.GetKeyFromObject(field)).ToArray());
		}

		public override void Dispose()
		{
			if (repository != null)
			{
				repository.AddedItems -= Repository_AddedItems;
				repository.RemovedItems -= Repository_RemovedItems;
				repository.ModifiedItems -= Repository_ModifiedItems;
			}
			base.Dispose();
		}

		/// <summary>
		/// The messages of the folder among the stored ones.
		/// </summary>
		private List<IMMessage> FindMembers(IEnumerable<IIMMessageRepositoryItem> storageItems)
		{
			// The event's items are not used directly: their oids are queried again through the
			// item collection, so only those matching the folder's query come back. An empty event
			// skips the query.
			var oids = storageItems.Select(storageItem => storageItem.Oid).ToList();
			return oids.Count == 0 ? new List<IMMessage>() : items.FindItems(new OidQuery(oids)).ToList();
		}

		private void Repository_AddedItems(object sender, ItemEventArgs<IIMMessageRepositoryItem> e)
		{
			var added = FindMembers(e.Items);
			if (added.Count == 0)
				return;
			lock (messages)
			{
				foreach (var message in added)
					messages[message.DataObject.Oid] = message;
			}
			DispatcherQueue.Dispatch(new UpdateAndNotifyDelegate(UpdateAndNotify), new NotifyCollectionChangedEventArgs<IMMessage>(NotifyCollectionChangedAction.Add, added));
		}

		private void Repository_RemovedItems(object sender, ItemEventArgs<IIMMessageRepositoryItem> e)
		{
			var removed = new List<IMMessage>();
			lock (messages)
			{
				foreach (var storageItem in e.Items)
				{
					// Oids that are not shown are ignored, so removing a message of another folder
					// dispatches nothing.
					if (messages.TryGetValue(storageItem.Oid, out var message))
					{
						messages.Remove(storageItem.Oid);
						removed.Add(message);
					}
				}
			}
			if (removed.Count > 0)
				DispatcherQueue.Dispatch(new UpdateAndNotifyDelegate(UpdateAndNotify), new NotifyCollectionChangedEventArgs<IMMessage>(NotifyCollectionChangedAction.Remove, removed));
		}

		private void Repository_ModifiedItems(object sender, ItemPropertyChangedEventArgs<IIMMessageRepositoryItem> e)
		{
			var members = FindMembers(e.Items).ToDictionary(message => message.DataObject.Oid);
			var added = new List<IMMessage>();
			var changed = new List<IMMessage>();
			var removed = new List<IMMessage>();
			lock (messages)
			{
				foreach (var storageItem in e.Items)
				{
					bool shown = messages.TryGetValue(storageItem.Oid, out var message);
					if (members.TryGetValue(storageItem.Oid, out var member))
					{
						if (shown)
						{
							// The shown instance keeps its identity and takes the new data object,
							// so the Replace notification names the same instance as both old and
							// new item.
							message.dataObject = member.dataObject;
							changed.Add(message);
						}
						else
						{
							messages[storageItem.Oid] = member;
							added.Add(member);
						}
					}
					else if (shown)
					{
						// The change took the message out of the folder's query.
						messages.Remove(storageItem.Oid);
						removed.Add(message);
					}
				}
			}
			// Removals are queued before replacements and additions, so the dispatcher receives
			// them in that order.
			if (removed.Count > 0)
				DispatcherQueue.Dispatch(new UpdateAndNotifyDelegate(UpdateAndNotify), new NotifyCollectionChangedEventArgs<IMMessage>(NotifyCollectionChangedAction.Remove, removed));
			if (changed.Count > 0)
				DispatcherQueue.Dispatch(new UpdateAndNotifyDelegate(UpdateAndNotify), new NotifyCollectionChangedEventArgs<IMMessage>(NotifyCollectionChangedAction.Replace, changed, changed));
			if (added.Count > 0)
				DispatcherQueue.Dispatch(new UpdateAndNotifyDelegate(UpdateAndNotify), new NotifyCollectionChangedEventArgs<IMMessage>(NotifyCollectionChangedAction.Add, added));
		}
	}
}
