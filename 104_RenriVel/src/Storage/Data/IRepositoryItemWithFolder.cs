namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Describes requirements for storage items that are mapped
	/// to a specific folder.
	/// </summary>
	public interface IRepositoryItemWithFolder : IRepositoryItem
	{
		/// <summary>
		/// Gets or sets the folder instance unique identifier.
		/// </summary>
		ulong FolderId { get; set;}

		/// <summary>
		/// Gets or sets the unique identifier of a folder that is used as the source folder during
		/// a pending move operation.
		/// </summary>
		ulong MoveFolderId { get; set;}
	}
}
