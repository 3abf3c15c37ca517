namespace RenriVel.Storage
{
	using System;

	/// <summary>
	/// Defines flags of mail address.
	/// </summary>
	[Flags]
	public enum MailAddressType
	{
		/// <summary>
		/// Email is flagged "From"
		/// </summary>
		From = 0x0002,
		/// <summary>
		/// Email is flagged "Sender"
		/// </summary>
		Sender = 0x0004,
		/// <summary>
		/// Email is flagged "ReplyTo"
		/// </summary>
		ReplyTo = 0x0008,
		/// <summary>
		/// Email is flagged "To"
		/// </summary>
		To = 0x0010,
		/// <summary>
		/// Email is flagged "Cc"
		/// </summary>
		Cc = 0x0020,
		/// <summary>
		/// Email is flagged "Bcc"
		/// </summary>
		Bcc = 0x0040,
	}

	/// <summary>
	/// Describes download state of emails.
	/// </summary>
	public enum MailDownloadState : int
	{
		/// <summary>
		/// State is not set.
		/// </summary>
		Unspecified = 0,
		/// <summary>
		/// Only headers are downloaded
		/// </summary>
		NotDownloaded = 1,
		/// <summary>
		/// Body is downloaded
		/// </summary>
		BodyDownloaded = 2,
		/// <summary>
		/// Full mail source is downloaded
		/// </summary>
		FullyDownloaded = 3,
	}

	/// <summary>
	/// Stored per message; values from 0x10000 up line up with ItemFlags Deleted and
	/// HasAttachments, so these bits must not be reused.
	/// </summary>
	[Flags]
	public enum MailFlags : long
	{
		None = 0,
		/// <summary>
		/// A local bit outside 068's server-managed masks: the message was sent from here.
		/// </summary>
		Sent = 0x00000001,
		HasBeenRead = 0x00000002,
		Flagged = 0x00000004,
		Forwarded = 0x00000008,
		RepliedTo = 0x00000010,
		DispositionNotified = 0x00000020,
		Delivered = 0x00000080,
		DisplayUnsafeContent = 0x00000100,
		/// <summary>
		/// A marker bit used by sync; it must not be given another meaning, as it is persisted.
		/// </summary>
		SyncHack = 0x00000200,
		DontSend = 0x00000400,
		DontMoveToSent = 0x00000800,
		/// <summary>
		/// A copy kept but not to be shown (set by the crypto compose process).
		/// </summary>
		DontShow = 0x00800000,
		DontKeepCopies = 0x00000040,
		MeetingRequestResponseSent = 0x01000000,
		/// <summary>
		/// The message waits in the outbox until its SendAfter time.
		/// </summary>
		SendAfter = 0x08000000,
		/// <summary>
		/// The message carries PGP/MIME parts that stand in for its attachments.
		/// </summary>
		SpecialAttachments = 0x20000000,
		/// <summary>
		/// Marks the messages the Keybook certificate service handled.
		/// </summary>
		Reserved1 = 0x100000000,
		SchedulingProcessed = 0x00001000,
		MarkForDownload = 0x00002000,
		RequestDsn = 0x00004000,
		SieveRedirectedMessage = 0x00008000,
		/// <summary>
		/// Same bit value as ItemFlags.Deleted, so flag checks common to all items work.
		/// </summary>
		Deleted = 0x00010000,
		HasAttachments = 0x00020000,
		MapiCreatedMail = 0x00080000,
		SendingFailed = 0x00100000,
		/// <summary>
		/// Same bit value as ItemFlags.Snoozed: the message is hidden until its snooze time.
		/// </summary>
		Snoozed = 0x00200000,
		/// <summary>
		/// Same bit value as ItemFlags.Recent: the message is new since the user last looked.
		/// </summary>
		Recent = 0x00400000,
		/// <summary>
		/// The message is signed / encrypted; the bits MailSort.IsSigned and IsEncrypted read
		/// (IsEncrypted also 105's ItemFlags.IsEncrypted).
		/// </summary>
		IsSigned = 0x02000000,
		IsEncrypted = 0x04000000,
		/// <summary>
		/// The message loads a tracking pixel; the bit MailSort.TrackingPixel reads.
		/// </summary>
		TrackingPixelDetected = 0x40000000,
		/// <summary>
		/// The message has notes; the bit MailSort.Notes reads.
		/// </summary>
		HasNotes = 0x80000000,
		/// <summary>
		/// The IMAP \Draft flag; inside 068's server-managed masks (0x8302102BE).
		/// </summary>
		Draft = 0x10000000,
		/// <summary>
		/// The $Pinned keyword; the bit MailSort's Pinned field reads.
		/// </summary>
		Pinned = 0x800000000,
		/// <summary>
		/// The message was answered to all its recipients (reply all).
		/// </summary>
		AnsweredAll = 0x200000000,
		/// <summary>
		/// A read receipt (disposition notification) is requested for the message being sent.
		/// </summary>
		RequestReadReceipt = 0x400000000,
		/// <summary>
		/// The flags that have an IMAP system flag or keyword (068's ImapFlags).
		/// </summary>
		MaskServerSupported = Deleted | HasBeenRead | Flagged | RepliedTo | Draft | Forwarded | DispositionNotified | Delivered | Pinned,
		// The states the IMAP synchronizer keeps of its own (free bits):
		// the server's $Important keyword;
		Important = 0x100000000000,
		// the body is kept in the local cache only (never stored on the server);
		Cached = 0x200000000000,
		// a received-only label set (Gmail), known from the folder's permanent flags;
		ReceivedOnly = 0x400000000000,
		// the message was classified (categorized) after its upload;
		Categorized = 0x800000000000,
		// the message carries labels of its own (Gmail), not only its folder's;
		OwnLabels = 0x1000000000000,
		// a new message that asks for a notification;
		Notify = 0x2000000000000,
		// a message that the composing count (unread/new counters while composing) skips;
		IgnoreWhenComposingCount = 0x4000000000000,
		// a message that is not shown in the lists (e.g. a draft being edited);
		Hidden = 0x8000000000000,
		// in a folder's permanent flags: the server accepts any new keyword (\*).
		AnyCustomTag = 0x10000000000000,
		// a message composed in this application (sent or draft);
		Incoming = 0x20000000000000,
		// a message composed through the compose window (the user agent);
		Agent = 0x40000000000000,
		// an iMIP (calendar invitation) message;
		Imip = 0x80000000000000,
		// a disposition notification (MDN) for a message judged junk, kept in the spam folder;
		JunkMDN = 0x100000000000000,
		// a message queued here to go out (a Sieve redirect placed in Sent for Send to pick up);
		Outgoing = 0x10000000000,
		// a message found by a search on the server, not synchronized into its folder;
		IsSearchedRemotely = 0x20000000000,
		// a message to be sent with a limited MIME structure only (deleted instead of returned to Drafts);
		SendOnlyLimitedMime = 0x40000000000,
		// a message the AI assistant has already analyzed;
		WasAnalyzed = 0x80000000000,
	}

	/// <summary>
	/// Describes different message types.
	/// </summary>
	public enum MailType : int
	{
		/// <summary>
		/// Message type is not known.
		/// </summary>
		Undefined = 0,
		/// <summary>
		/// This message is inbox message.
		/// </summary>
		Received = 1,
		/// <summary>
		/// This message is sent message.
		/// </summary>
		Sent = 2,
		/// <summary>
		/// Message is in outbox awaiting sending.
		/// </summary>
		Outbox = 3,
		/// <summary>
		/// Message is in trash folder.
		/// </summary>
		Deleted = 4,
		/// <summary>
		/// Message is a draft message.
		/// </summary>
		Draft = 5,
		/// <summary>
		/// Message is a receipt message.
		/// </summary>
		Receipt = 6
	}
}
