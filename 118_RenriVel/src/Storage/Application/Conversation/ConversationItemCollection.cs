using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Application.Conversation
{
	/// <summary>
	/// The mail conversations of a folder: one for each conversation id among the folder's messages,
	/// composed by the mail repository from all messages of the conversation. Messages without a
	/// conversation id belong to no conversation.
	/// </summary>
	public class ConversationItemCollection : IEnumerable<ConversationItem>
	{
		private readonly Folder folder;

		/// <summary>
		/// The folder the folder was filtered from that has an account, or the folder itself.
		/// </summary>
		private readonly Folder accountFolder;

		private int activationCount;

		public ConversationItemCollection(Folder folder)
		{
			this.folder = folder;
			accountFolder = folder;
			while (accountFolder.Account == null && accountFolder.FilterParent != null)
				accountFolder = accountFolder.FilterParent;
		}

		internal IMailRepository MailRepository => accountFolder.ItemRepositories?.MailRepository;

		/// <summary>
		/// The folder's query joined with the condition.
		/// </summary>
		private QueryCondition GetCondition(QueryCondition condition)
		{
			var folderCondition = folder.Query?.Condition;
			if (folderCondition == null)
				return condition;
			return condition == null ? folderCondition : BooleanQuery.MatchAll(folderCondition, condition);
		}

		/// <summary>
		/// The conversation ids of the folder's messages that match the condition, in the order of the
		/// first message of each.
		/// </summary>
		private IEnumerable<ConversationId> FindConversationIds(QueryCondition condition, OrderModifier order = null)
		{
			var repository = MailRepository;
			if (repository == null)
				return Enumerable.Empty<ConversationId>();
			return repository.Find(GetCondition(condition), order)
				.Select(mail => mail.ConversationId)
				.Where(conversationId => conversationId != null)
				.Distinct();
		}

		internal IEnumerable<ConversationItem> FindItems(QueryCondition condition, OrderModifier order = null)
		{
			var repository = MailRepository;
			foreach (var conversationId in FindConversationIds(condition, order))
			{
				var dataObject = repository.FindConversation(conversationId);
				if (dataObject != null)
					yield return new ConversationItem(folder, dataObject);
			}
		}

		/// <summary>
		/// The number of conversations of the folder.
		/// </summary>
		public int Count => FindConversationIds(null).Count();

		/// <summary>
		/// The number of conversations with an unread message that is not snoozed.
		/// </summary>
		public int CountUnseen => FindConversationIds(UnreadAndNotSnoozedQuery.Query).Count();

		/// <summary>
		/// Whether a message of a conversation of the folder matches the condition.
		/// </summary>
		public bool HasAny(QueryCondition condition) => FindConversationIds(condition).Any();

		/// <summary>
		/// The conversations of the folder, ordered by the order of their messages (a conversation
		/// stands where its first message in that order stands).
		/// </summary>
		public IEnumerable<ConversationItem> OrderBy(OrderModifier order) => FindItems(null, order);

		public IEnumerator<ConversationItem> GetEnumerator() => FindItems(null).GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

		#region Change notification

		/// <summary>
		/// Raised while the collection is active when conversations of the folder change: with
		/// "messageCount" when a message is added to or removed from one, else with the names of the
		/// message properties that changed.
		/// </summary>
		public event EventHandler<ItemPropertyChangedEventArgs<ConversationItem>> RefreshItems;

		/// <summary>
		/// Starts following the changes of the folder's messages; each call needs its
		/// <see cref="Deactivate"/>.
		/// </summary>
		public void Activate()
		{
			var repository = MailRepository;
			if (repository == null || System.Threading.Interlocked.Increment(ref activationCount) != 1)
				return;
			repository.AddedItems += Repository_AddedItems;
			repository.RemovedItems += Repository_RemovedItems;
			repository.ModifiedItems += Repository_ModifiedItems;
		}

		public void Deactivate()
		{
			var repository = MailRepository;
			if (repository == null || System.Threading.Interlocked.Decrement(ref activationCount) != 0)
				return;
			repository.AddedItems -= Repository_AddedItems;
			repository.RemovedItems -= Repository_RemovedItems;
			repository.ModifiedItems -= Repository_ModifiedItems;
		}

		private void Repository_AddedItems(object sender, ItemEventArgs<IMailRepositoryItem> e)
		{
			// Only the added messages that the folder holds change its conversations.
			var oids = e.Items.Select(mail => mail.Oid).ToList();
			OnRefreshItems(FindConversationIds(new OidQuery(oids)), new[] { "messageCount" });
		}

		private void Repository_RemovedItems(object sender, ItemEventArgs<IMailRepositoryItem> e)
		{
			// The removed messages are gone from the folder's query; their conversations are told
			// when they are still in the folder.
			var conversationIds = e.Items.Select(mail => mail.ConversationId).Where(conversationId => conversationId != null).Distinct().ToList();
			if (conversationIds.Count > 0)
				OnRefreshItems(conversationIds.Where(conversationId => FindConversationIds(new ConversationIdQuery(conversationId)).Any()), new[] { "messageCount" });
		}

		private void Repository_ModifiedItems(object sender, ItemPropertyChangedEventArgs<IMailRepositoryItem> e)
		{
			var oids = e.Items.Select(mail => mail.Oid).ToList();
			OnRefreshItems(FindConversationIds(new OidQuery(oids)), e.PropertyNames);
		}

		private void OnRefreshItems(IEnumerable<ConversationId> conversationIds, ICollection<string> propertyNames)
		{
			var handler = RefreshItems;
			var repository = MailRepository;
			if (handler == null || repository == null)
				return;
			// One event for each conversation, as the listeners look for the one they show.
			foreach (var conversationId in conversationIds.ToList())
			{
				var dataObject = repository.FindConversation(conversationId);
				if (dataObject != null)
					handler(this, new ItemPropertyChangedEventArgs<ConversationItem>(propertyNames, new ConversationItem(folder, dataObject)));
			}
		}

		#endregion
	}
}
