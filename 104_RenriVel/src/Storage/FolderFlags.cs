using System;

namespace RenriVel.Storage
{
	/// <summary>
	/// Bit field indcating folder flags based on imap mailbox flags. RFC 3501
	/// </summary>
	/// <remarks>
	/// Storage specific flags, which are all under value 65536
	/// </remarks>
	[Flags]
	public enum FolderFlags
	{
		//
		// Flags indicating inferiors capabilities.
		//

		/// <summary>
		/// Folder has no inferiors
		/// </summary>
		NoInferiors          = (1 << 0),
		/// <summary>
		/// Folder has only one inferior type (if folder contains subfolders)
		/// </summary>
		UniqueInferiorType   = (1 << 1),

		//
		// Flags indicating selection capabilities.
		//

		/// <summary>
		/// Mailbox is not selectable by users.
		/// </summary>
		NoSelect          = (1 << 2),

		//
		// Storage specific flags (which are all under value 65536)
		//

		/// <summary>
		/// Indicates that folder is internal.
		/// </summary>
		Internal             = (1 << 3),
		/// <summary>
		/// Indicates that folder contains unseen messages.
		/// </summary>
		HasUnseen            = (1 << 4),
		/// <summary>
		/// Indicates that folder has not been created on server
		/// </summary>
		FailedToCreate       = (1 << 5),
		/// <summary>
		/// Indicates that folder's messages are not included in searches.
		/// </summary>
		ExcludeFromHistory    = (1 << 6),
		/// <summary>
		/// Indicates that folder messages are not included in to-do items.
		/// </summary>
		ExcludeFromToDo    = (1 << 7),
		/// <summary>
		/// Indicates that folder messages are not included in reminders.
		/// </summary>
		ExcludeFromReminders    = (1 << 8),
		/// <summary>
		/// Further exclusion flags, all kept below 65536 with the other storage-specific flags.
		/// </summary>
		ExcludeFromAllContacts = (1 << 9),
		ExcludeFromCalendarTasks = (1 << 10),
		/// <summary>
		/// Marks the archive folder; also below 65536.
		/// </summary>
		Archive = (1 << 11),

		/// <summary>
		/// Indicates whether folder is marked as deleted.
		/// </summary>
		Deleted = (1 << 16),
	}
}
