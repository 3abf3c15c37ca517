/*
 * Keeps a sorted view of a folder's conversations in step with its mail repository. The public
 * constructor indexes each conversation by the string form of its id and builds its sort key. It
 * then sorts the keys, hands them to the base view and subscribes to the repository's added,
 * removed and modified events. Each event is reduced to the affected conversation ids, which are
 * looked up again in the folder. The shared dictionary is changed under its lock, and the changes
 * are dispatched as remove, replace and add notifications. Dispose drops the subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenriVel.Collections;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;
using RenriVel.Storage.Views;

namespace RenriVel.Storage.Application.Conversation
{
	using SortKey = RenriVel.Storage.Views.SortKey;

	/// <summary>
	/// The sorted mail conversations of a folder, kept up to date from the changes of the folder's
	/// messages on the dispatcher's thread.
	/// </summary>
	public sealed class ConversationCollectionView : BaseCollectionView<ConversationItem>
	{
		/// <summary>
		/// Used when the caller passes no sort fields: received date with its direction reversed.
		/// </summary>
		private static readonly SortField[] DefaultSortFields = { ConversationSort.ReceivedDate.ReverseDirection() };

		private readonly ConversationItemCollection items;
		private readonly IMailRepository repository;
		private readonly SortField[] sortFields;

		/// <summary>
		/// The conversations shown, by conversation id, so that a changed conversation updates the
		/// instance shown.
		/// </summary>
		private readonly Dictionary<string, ConversationItem> conversations = new Dictionary<string, ConversationItem>();

		/// <summary>
		/// The chained private constructor runs first, so repository and sortFields are set before
		/// this body. A cancellation thrown while indexing leaves the view without repository
		/// handlers.
		/// </summary>
		public ConversationCollectionView(ConversationItemCollection items, IUIDispatcher dispatcher, CancellationToken cancellationToken, SortField[] sortFields)
			: this(items, dispatcher, sortFields.Length == 0 ? DefaultSortFields : sortFields)
		{
			var sortKeys = new List<SortKey>();
			foreach (var conversation in items)
			{
				cancellationToken.ThrowIfCancellationRequested();
				// Keyed by the same string that CreateSortKey stores as the key's value, which
				// GetValueFromSortKey relies on.
				conversations[conversation.ConversationId.ToString()] = conversation;
				sortKeys.Add(CreateSortKey(conversation));
			}
			sortKeys.Sort(SortKeyComparer);
			SetSortKeys(sortKeys);

			if (repository != null)
			{
				repository.AddedItems += Repository_ChangedItems;
				repository.RemovedItems += Repository_ChangedItems;
				repository.ModifiedItems += Repository_ChangedItems;
			}
		}

		private ConversationCollectionView(ConversationItemCollection items, IUIDispatcher dispatcher, SortField[] sortFields)
			: base(dispatcher, new RenriVel.Storage.Views.SortKeyComparer(sortFields))
		{
			this.items = items;
			this.repository = items.MailRepository;
			this.sortFields = sortFields;
		}

		public override SortKey CreateSortKey(ConversationItem item)
		{
			// The key's value is the conversation id string, and its parts follow sortFields
			// order, one value per field.
			return new SortKey(item.ConversationId.ToString(), sortFields.Select(field => GetKey(item, field)).ToArray());
		}

		public override ConversationItem GetValueFromSortKey(SortKey key)
		{
			lock (conversations)
			{
				// If a key's conversation has been removed from the dictionary, the indexer throws
				// KeyNotFoundException.
				return conversations[(string)key.Value];
			}
		}

		/// <summary>
		/// The value of a conversation for a sort field of <see cref="ConversationSort"/>.
		/// </summary>
		private static IComparable GetKey(ConversationItem item, SortField field)
		{
			var dataObject = item.DataObject;
			if (field.Equals(ConversationSort.EverSnoozed))
				return dataObject.ShowAfterDate <= dataObject.ReceivedDate;
			switch (field.Fields[0])
			{
				// Each person counts by display name, or by address when the name is empty.
				case "senders": return string.Join(",", dataObject.Senders.Select(person => string.IsNullOrEmpty(person.Address.Name) ? person.Address.Address : person.Address.Name));
				case "recipients": return string.Join(",", dataObject.Recipients.Select(person => string.IsNullOrEmpty(person.Address.Name) ? person.Address.Address : person.Address.Name));
				case "subject": return dataObject.Subject ?? string.Empty;
				case "hasAttachments": return dataObject.HasAttachments;
				case "hasSignedMessages": return dataObject.HasSignedMessages;
				case "hasEncryptedMessages": return dataObject.HasEncryptedMessages;
				case "isPinned": return dataObject.HasPinnedMessages;
				case "isUnread": return dataObject.IsUnread;
				case "isFlagged": return dataObject.IsFlagged;
				case "date": return dataObject.Date;
				case "receivedDate": return dataObject.ReceivedDate;
				case "messageCount": return dataObject.MessageCount;
				case "showAfterDate": return dataObject.ShowAfterDate;
				// Sorting the names makes the key independent of the set's enumeration order.
				case "categoryNames": return string.Join(",", dataObject.CategoryNames.OrderByDescending(name => name));
				case "account": return item.AccountId ?? string.Empty;
				// An unsupported field fails here, when the first sort key is built in the
				// constructor.
				default: throw new NotSupportedException($"Conversations cannot be sorted by {field.Fields[0]}.");
			}
		}

		public override void Dispose()
		{
			// Detaching the handlers stops later repository changes from reaching a disposed view.
			if (repository != null)
			{
				repository.AddedItems -= Repository_ChangedItems;
				repository.RemovedItems -= Repository_ChangedItems;
				repository.ModifiedItems -= Repository_ChangedItems;
			}
			base.Dispose();
		}

		/// <summary>
		/// Brings the conversations of the changed messages up to date: a conversation of the folder
		/// is added or refreshed, one no longer in the folder is removed.
		/// </summary>
		private void Repository_ChangedItems(object sender, ItemEventArgs<IMailRepositoryItem> e)
		{
			// Messages without a conversation are skipped and repeats collapse, so three changed
			// messages of one conversation give one id.
			var conversationIds = e.Items.Select(mail => mail.ConversationId).Where(conversationId => conversationId != null).Distinct().ToList();
			if (conversationIds.Count == 0)
				return;
			// A conversation missing from this result is no longer in the folder and is removed
			// below.
			var members = items.FindItems(new ConversationIdQuery(conversationIds)).ToDictionary(conversation => conversation.ConversationId.ToString());
			var added = new List<ConversationItem>();
			var changed = new List<ConversationItem>();
			var removed = new List<ConversationItem>();
			// This is the same lock GetValueFromSortKey takes, so lookups never see a half-applied
			// batch.
			lock (conversations)
			{
				foreach (var conversationId in conversationIds.Select(conversationId => conversationId.ToString()))
				{
					bool shown = conversations.TryGetValue(conversationId, out var conversation);
					if (members.TryGetValue(conversationId, out var member))
					{
						if (shown)
						{
							// The shown instance keeps its identity and only takes the new data,
							// so the Replace event names the object already in the view.
							conversation.DataObject = member.DataObject;
							changed.Add(conversation);
						}
						else
						{
							conversations[conversationId] = member;
							added.Add(member);
						}
					}
					else if (shown)
					{
						conversations.Remove(conversationId);
						removed.Add(conversation);
					}
				}
			}
			// The dictionary is already updated here. The view itself changes later, when the
			// dispatcher runs these, in the order remove, replace, add.
			if (removed.Count > 0)
				DispatcherQueue.Dispatch(new UpdateAndNotifyDelegate(UpdateAndNotify), new NotifyCollectionChangedEventArgs<ConversationItem>(NotifyCollectionChangedAction.Remove, removed));
			if (changed.Count > 0)
				DispatcherQueue.Dispatch(new UpdateAndNotifyDelegate(UpdateAndNotify), new NotifyCollectionChangedEventArgs<ConversationItem>(NotifyCollectionChangedAction.Replace, changed, changed));
			if (added.Count > 0)
				DispatcherQueue.Dispatch(new UpdateAndNotifyDelegate(UpdateAndNotify), new NotifyCollectionChangedEventArgs<ConversationItem>(NotifyCollectionChangedAction.Add, added));
		}
	}
}
