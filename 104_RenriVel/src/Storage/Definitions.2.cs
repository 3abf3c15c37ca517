namespace RenriVel.Storage
{
	using System;

	/// <summary>
	/// Defines types of items that can hold attachments.
	/// </summary>
	public enum AttachmentsItemType
	{
		/// <summary>
		/// Explicit numbers because the values are persisted.
		/// </summary>
		Contact = 0,
		Event = 1,
		Task = 2,
	}

	/// <summary>
	/// Bit enumeration of flags that are stored in attendee object.
	/// </summary>
	[Serializable]
	[Flags]
	public enum AttendeeObjectFlags
	{
		/// <summary>
		/// Bit 0x0004 marks that a reply is requested; the value is persisted.
		/// </summary>
		Rsvp = 0x0004,
	}

	/// <summary>
	/// Bit enumeration of flags that are stored in category object.
	/// </summary>
	[Serializable]
	[Flags]
	public enum CategoryObjectFlags
	{
		Default = 0x0000,
		Label = 0x0001,
		Localize = 0x0002,
		System = 0x0004,
		NeverUsed = 0x0008,
		/// <summary>
		/// The high bits 0x1000 to 0x8000 mark the item kinds a category applies to; the low bits
		/// are category attributes.
		/// </summary>
		Email = 0x1000,
		Task = 0x2000,
		Calednar = 0x4000,
		Contact = 0x8000,
	}

	/// <summary>
	/// Bit enumeration of flags that are stored in category relationship.
	/// </summary>
	[Serializable]
	[Flags]
	public enum CategoryRelationshipFlags
	{
		Default = 0x0000,
		Label = 0x0001,
		Category = 0x0002,
	}

	/// <summary>
	/// Bit enumeration of flags that are stored in contact object.
	/// </summary>
	[Serializable]
	[Flags]
	public enum ContactObjectFlags
	{
		/// <summary>
		/// Shares bit values with ItemFlags, so common checks apply to contacts.
		/// </summary>
		Deleted = 0x00010000,
		HasAttachments = 0x00020000,
		Private = 0x00040000,
	}

	/// <summary>
	/// Bit enumeration of flags common to stored items.
	/// </summary>
	[Flags]
	public enum ItemFlags : long
	{
		/// <summary>
		/// Common item bits start at 0x10000, above each type's own flags, so both fit in one
		/// stored value.
		/// </summary>
		Deleted = 0x00010000,
		HasAttachments = 0x00020000,
		Private = 0x00040000,
		/// <summary>
		/// Mail items: the same bits as MailFlags.Snoozed and MailFlags.Recent.
		/// </summary>
		Snoozed = 0x00200000,
		Recent = 0x00400000,
		/// <summary>
		/// Mail items: the bit of MailFlags.Sent (sent from here).
		/// </summary>
		Sent = 0x00000001,
		/// <summary>
		/// Mail items: the read bit, MailFlags.HasBeenRead.
		/// </summary>
		Read = 0x00000002,
		/// <summary>
		/// Mail items: the flag bit, MailFlags.Flagged.
		/// </summary>
		Flagged = 0x00000004,
		/// <summary>
		/// Mail items: the message is encrypted, MailFlags.IsEncrypted.
		/// </summary>
		IsEncrypted = 0x04000000,
		/// <summary>
		/// Mail items: the bits of MailFlags.IsSigned, TrackingPixelDetected, HasNotes and Pinned
		/// (the bits MailSort reads).
		/// </summary>
		Signed = 0x02000000,
		TrackingPixelDetected = 0x40000000,
		HasNote = 0x80000000,
		Pinned = 0x800000000,
		/// <summary>
		/// Notes: set on invalidated items (DbNoteRepository). Contacts: an avatar lookup is tried.
		/// </summary>
		Modified = 0x1000000000,
		HasAvatar = 0x2000000000,
		WatchForReply = 0x4000000000,
		SnoozeTrigger = 0x8000000000,
		/// <summary>
		/// The same bit as MailFlags.Incoming.
		/// </summary>
		Incoming = 0x20000000000000,
		/// <summary>
		/// Mail items: an iMIP message (a calendar invitation or reply), the bit of MailFlags.Imip.
		/// </summary>
		Imip = 0x80000000000000,
		None = 0,
	}

	/// <summary>
	/// Bit enumeration of flags that are stored in security profile object.
	/// </summary>
	[Serializable]
	[Flags]
	public enum SecurityProfileObjectFlags
	{
		/// <summary>
		/// Persisted bits matching the ISecurityProfile boolean settings.
		/// </summary>
		DefaultProfile = 0x0001,
		SignOutgoingMessage = 0x0002,
		EncryptOutgoingMessage = 0x0004,
		SendCertificatesWithSignedMessage = 0x0008,
	}
}
