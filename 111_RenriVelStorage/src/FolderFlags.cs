using System;

namespace RenriVel.Storage
{
	/// <summary>
	/// Defines meta information for a folder.
	/// </summary>
	[Flags]
	public enum FolderFlags : long
	{
		/// <summary>
		/// The folder can not contain sub folders.
		/// </summary>
		None=0,

		NoInferiors=1,

		/// <summary>
		/// The folder can not contain sub folders that aren't of the same type. The inferiors attribute still needs to be checked for <see cref="NoInferiors"/> flag.
		/// </summary>
		UniqueInferiorType=2,

		/// <summary>
		/// The folder can't be selected.
		/// </summary>
		NoSelect=4,

		/// <summary>
		/// Internal folder that is used by the application for system purposes.
		/// </summary>
		Internal=8,

		/// <summary>
		/// The folder has unseen items.
		/// </summary>
		HasUnseen=16,

		/// <summary>
		/// The folder creation failed.
		/// </summary>
		FailedToCreate=32,

		/// <summary>
		/// The folder should be excluded from history.
		/// </summary>
		ExcludeFromHistory=64,

		/// <summary>
		/// The folder should be excluded from to do lists.
		/// </summary>
		ExcludeFromToDo=128,

		/// <summary>
		/// The folder should be excluded from reminders.
		/// </summary>
		ExcludeFromReminders=256,

		/// <summary>
		/// The folder should be excluded from all contact lists.
		/// </summary>
		ExcludeFromAllContacts=512,

		/// <summary>
		/// The folder should be excluded from calendar tasks.
		/// </summary>
		ExcludeFromCalendarTasks=1024,

		// A folder that can be renamed although it is a special one (the Gmail top folder).
		AllowsRename=2048,

		/// <summary>
		/// The folder should be excluded from invites.
		/// </summary>
		ExcludeFromInvites=4096,

		/// <summary>
		/// The folder should be excluded from the calendar in the sidebar.
		/// </summary>
		ExcludeFromSidebarCalendar=8192,

		/// <summary>
		/// The folder is online only.
		/// </summary>
		OnlineOnly=16384,

		/// <summary>
		/// The folder is read only.
		/// </summary>
		ReadOnly=32768,

		/// <summary>
		/// The folder has been deleted by the server since last synchronization.
		/// </summary>
		Deleted=65536,

		/// <summary>
		/// A folder with no stored content of its own (a search folder, or a holder of such folders).
		/// </summary>
		Virtual=131072,

		/// <summary>
		/// A holder folder whose subfolders keep their items where they are stored (the search folder holders).
		/// </summary>
		TransparentStorage=262144,

		/// <summary>
		/// A CalDAV folder that held calendars in earlier versions; the account looks for its home set there first.
		/// </summary>
		Calendar=524288,
		ContainsMailAccount=1048576,
		// A folder messages can be appended to but not read from.
		WriteOnly=8388608,
		/// <summary>
		/// The server allows subfolders under this folder (IMAP: it has no \NoInferiors).
		/// </summary>
		SubfolderCreationAllowed=16777216,
		/// <summary>
		/// Local changes of the folder are not uploaded to the server.
		/// </summary>
		PreventUpdate=33554432,
		/// <summary>
		/// Synchronization of the folder is suspended.
		/// </summary>
		SynchronizationSuspended=67108864,
		/// <summary>
		/// Synchronization of the folder was suspended because it kept repeating without progress.
		/// </summary>
		SynchronizationSuspiciousLoop=134217728,
		/// <summary>
		/// The folder has not been synchronized yet.
		/// </summary>
		NotSynchronized=268435456,
		/// <summary>
		/// The folder is hidden from the folder views and not synchronized.
		/// </summary>
		Hidden=536870912,
		/// <summary>
		/// The folder does not exist on the server (a placeholder of the local tree).
		/// </summary>
		NonExistent=1073741824,

		/// <summary>
		/// A folder of another user's mailbox opened for browsing (its invitations are not the user's).
		/// </summary>
		BrowsableFolder=2097152,

		/// <summary>
		/// A folder shared to the user by another user (left out of the all-contacts view).
		/// </summary>
		IsSharedFolder=4194304,

		/// <summary>
		/// A contact folder whose contacts are put together from other data; their details are
		/// loaded before a contact is shown.
		/// </summary>
		SmartContactFolder=2147483648,

		/// <summary>
		/// A folder of leads: contacts that are not yet the user's own (no search highlighting).
		/// </summary>
		Leads=4294967296
	}
}
