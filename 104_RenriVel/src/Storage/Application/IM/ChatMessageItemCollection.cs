using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Application.IM
{
	/// <summary>
	/// The chat messages of a folder: the messages of the folder's account stored in the folder, or for
	/// a filtered folder those of its chat folder that match the filter.
	/// </summary>
	public class ChatMessageItemCollection
	{
		private readonly Folder folder;

		/// <summary>
		/// The chat folder the folder was filtered from, or the folder itself.
		/// </summary>
		private readonly Folder chatFolder;

		public ChatMessageItemCollection(Folder folder)
		{
			this.folder = folder;
			chatFolder = folder;
			while (chatFolder.FilterParent != null)
				chatFolder = chatFolder.FilterParent;
		}

		/// <summary>
		/// The chat message repository of the folder's account.
		/// </summary>
		public IRepository<IIMMessageRepositoryItem> ItemRepository => chatFolder.ItemRepositories?.IMMessageRepository;

		private IIMAccount Account => chatFolder.Account as IIMAccount;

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

		public ulong GetCount(QueryCondition condition) => ItemRepository?.GetCount(GetCondition(condition)) ?? 0;

		/// <summary>
		/// The message of the folder with the protocol's unique id; null when there is none.
		/// </summary>
		/// <param name="uniqueId">The protocol's id of the message.</param>
		/// <param name="loadFullItem">Whether the message is to be loaded with everything stored for it;
		/// a chat message is stored in one row, so it is loaded whole either way.</param>
		public IMMessage FindItemByUniqueId(string uniqueId, bool loadFullItem = true)
		{
			var storageItem = ItemRepository?.Find(GetCondition(new UniqueIdQuery<string>(uniqueId)), null, 1).FirstOrDefault();
			return storageItem == null ? null : new IMMessage(Account, storageItem);
		}

		/// <summary>
		/// The messages of the folder that match the condition (all of them for null).
		/// </summary>
		internal IEnumerable<IMMessage> FindItems(QueryCondition condition)
		{
			return ItemRepository?.Find(GetCondition(condition)).Select(storageItem => new IMMessage(Account, storageItem)) ?? Enumerable.Empty<IMMessage>();
		}

		/// <summary>
		/// Stores the message in the folder.
		/// </summary>
		public void Add(IMMessage item)
		{
			item.dataObject.FolderId = chatFolder.dataObject.Oid;
			item.dataObject = ItemRepository.Add(this, new[] { item.dataObject }).First();
		}

		/// <summary>
		/// Removes the stored message.
		/// </summary>
		public bool Remove(IMMessage item)
		{
			if (item.dataObject.Oid == 0)
				return false;
			ItemRepository.Remove(this, new[] { item.dataObject });
			return true;
		}
	}
}
