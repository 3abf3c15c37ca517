namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Interface for repository item with folder.
	/// </summary>
	public interface IRepositoryItemWithFolder : ISynchronizableRepositoryItem
	{
		/// <summary>
		/// Oid of the folder that holds the item.
		/// </summary>
		ulong FolderId { get; set; }

		/// <summary>
		/// Oid of the folder the item is moved to.
		/// </summary>
		ulong MoveFolderId { get; set; }
	}
}
