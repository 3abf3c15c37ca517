namespace RenriVel.Storage.Data
{
	/// <summary>
	/// Defines the common members of synchronizable items.
	/// </summary>
	public interface ISynchronizableRepositoryItem : IRepositoryItem
	{
		/// <summary>
		/// Item flags.
		/// </summary>
		ItemFlags Flags { get; set; }

		/// <summary>
		/// Unique id.
		/// </summary>
		UniqueId UniqueId { get; set; }

		/// <summary>
		/// Version id.
		/// </summary>
		VersionId VersionId { get; set; }

		/// <summary>
		/// Synchronization flags.
		/// </summary>
		ulong SynchronizationFlags { get; set; }

		/// <summary>
		/// The original location of the item.
		/// </summary>
		ulong OldFolderId { get; set; }
	}
}
