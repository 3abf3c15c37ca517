using System;

namespace RenriVel.Storage
{
	namespace Application
	{
		/// <summary>
		/// Flags so a folder may hold more than one kind of item; Root is 0x01, and ItemType leaves
		/// that bit unused.
		/// </summary>
		[Flags]
		public enum FolderType
		{
			Root    = 0x01,
			Mail    = 0x02,
			Contact = 0x04,
			Event   = 0x08,
			Task    = 0x10
		}

		/// <summary>
		/// Defines possible operations on items that can be performed in collection.
		/// </summary>
		public enum ItemUpdateOperation
		{
			/// <summary>
			/// Item was added.
			/// </summary>
			Add,
			/// <summary>
			/// Item was removed.
			/// </summary>
			Remove,
			/// <summary>
			/// Item was updated.
			/// </summary>
			Update
		}

		/// <summary>
		/// Offline synchronization mode priorities down to up. E.g. body is downloaded when headers
		/// and header information is processed when headers only option is used.
		/// </summary>
		public enum OfflineSynchronizationMode
		{
			/// <summary>
			/// Offline storage is turned off and messages are stored online-mode only.
			/// </summary>
			None = 0,
			/// <summary>
			/// Downloads message headers and few bytes of bodies.
			/// </summary>
			Headers,
			/// <summary>
			/// Downloads message headers and message bodies.
			/// </summary>
			Body,
			/// <summary>
			/// Downloads message body, attachments and embedded images.
			/// </summary>
			BodyAndAttachments
		}
		/// <summary>
		/// Describes availability of offline storage synchronization settings.
		/// </summary>
		public enum OfflineSynchronizationScope
		{
			/// <summary>
			/// Offline storage synchronization is performed for this folder only.
			/// </summary>
			Folder = 0,
			/// <summary>
			/// Offline storage synchronization is performed for all child folders, all children to leaves.
			/// </summary>
			FolderAndSubfolders,
		}

		/// <summary>
		/// Values line up with FolderType bits, so an ItemType can be tested directly against a
		/// folder type.
		/// </summary>
		[Flags]
		public enum ItemType
		{
			Mail    = 0x02,
			Contact = 0x04,
			Event   = 0x08,
			Task    = 0x10,

			/// <summary>
			/// All four kinds combined: 0x02|0x04|0x08|0x10 = 0x1E.
			/// </summary>
			All = ItemType.Mail | ItemType.Contact | ItemType.Event | ItemType.Task,
			None = 0x0
		}

		/// <summary>
		/// Defines which types of mailboxes are supported.
		/// </summary>
		public enum SpecialFolderType
		{
			/// <summary>
			/// Root folder (roof of collectings).
			/// </summary>
			AccountRoot = 0,
			/// <summary>
			/// Inbox foler.
			/// </summary>
			Inbox = 1,
			/// <summary>
			/// Outbox folder solely used by Outlook.
			/// </summary>
			Outbox = 2,
			/// <summary>
			/// Sent folder, where sent messages are stored.
			/// </summary>
			Sent = 3,
			/// <summary>
			/// Trash folder. Deleted folder or Recycle bin.
			/// </summary>
			Trash = 4,
			/// <summary>
			/// Messages that were never sent.
			/// </summary>
			Draft = 5,
			/// <summary>
			/// Spam folder containing messages considered to be spam.
			/// </summary>
			Spam = 6,
			/// <summary>
			/// Explicit values because they are persisted; new types must take the next free
			/// number.
			/// </summary>
			DefaultCalendar = 7,
			DefaultTasks = 8,
			DefaultContacts = 9,
			Archive = 10,
			Undefined = 11,
			/// <summary>
			/// Storage interface is not prepared for this folder format. Implemented as server-store reference.
			/// </summary>
			SharedAccountRoot = 12,
			/// <summary>
			/// Storageinterface is not prepared for this folder format. Implemented as server-store reference.
			/// </summary>
			UserRoot = 13,
			/// <summary>
			/// Virtual views rather than real mailboxes.
			/// </summary>
			Unread = 14,
			Flagged = 15,
			InvitationBox = 16
		}
	}
}
