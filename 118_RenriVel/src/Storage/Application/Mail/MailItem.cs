using System;
using System.Collections.Generic;
using System.Linq;

using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Application.Mail
{
	using MailDownloadState = RenriVel.Storage.Mail.MailDownloadState;

	/// <summary>
	/// A mail message stored in a folder: wraps the stored message (<see cref="IMailRepositoryItem"/>)
	/// with its envelope, MIME structure, flags, dates and categories.
	/// </summary>
	public class MailItem : Item<MailItem, IMailRepositoryItem>, IItemCreation<MailItem, IMailRepositoryItem>, IFlaggedItem, IItemWithFolder, ICommunicationItem, IMail, IMailMessageItem, ITodoItem
	{
		// In the to-do list a flagged mail is an open item; clearing its flag completes it.
		string ITodoItem.Summary { get => Subject; set => throw new NotSupportedException(); }
		DateTime ITodoItem.Due => Date;
		DateTime ITodoItem.Date2 => Date;
		bool ITodoItem.DateOnly => false;
		bool ITodoItem.IsCompleted { get => !Flagged; set => Flagged = !value; }

		/// <summary>Wraps a stored message of folder.</summary>
		public MailItem(Folder folder, IMailRepositoryItem dataObject)
			: base(folder, dataObject)
		{
		}

		/// <summary>An item not bound to a stored message yet.</summary>
		public MailItem()
		{
		}

		/// <summary>
		/// A new message not stored yet, from a composed or parsed mail (downloaded as far as its parts hold their content), shown from
		/// its received date, flagged HasAttachments when its parts hold attachments (as the list and
		/// the attachment indexer read it); adding it to a folder's items stores it.
		/// </summary>
		public MailItem(IMail mail, string accountId, DateTime receivedDate, long operationsPerformed, TimeSpan editTime, DateTime sendAfter,
			UniqueId uniqueId, VersionId versionId, IEnumerable<string> categoryNames, MailClassification classification = MailClassification.None)
		{
			dataObject = new MailRepositoryItem(0, mail.Envelope, mail.MimeStructure,
				mail.MimeStructure != null && new MailView(mail).Attachments.Count > 0 ? MailFlags.HasAttachments : MailFlags.None, mail.Size, operationsPerformed, editTime,
				accountId, 0, uniqueId, versionId, 0, 0, receivedDate, DateTime.MinValue, DateTime.MinValue, mail.MimeStructure?.GetDownloadState() ?? MailDownloadState.FullyDownloaded,
				null, sendAfter, categoryNames ?? Enumerable.Empty<string>(), receivedDate, classification);
		}

		public MailItem(IMail mail, IAccount account, DateTime receivedDate, long operationsPerformed, TimeSpan editTime, DateTime sendAfter,
			UniqueId uniqueId, VersionId versionId, IEnumerable<string> categoryNames, MailClassification classification = MailClassification.None)
			: this(mail, account?.Configuration.ConfigurationUID, receivedDate, operationsPerformed, editTime, sendAfter, uniqueId, versionId, categoryNames, classification)
		{
		}

		public MailItem(IMail mail, string accountId, DateTime receivedDate, UniqueId uniqueId = null, VersionId versionId = null,
			IEnumerable<string> categoryNames = null, MailClassification classification = MailClassification.None)
			: this(mail, accountId, receivedDate, 0L, TimeSpan.Zero, DateTime.MinValue, uniqueId, versionId, categoryNames, classification)
		{
		}

		/// <summary>A new imported message not bound to an account, received at receivedDate.</summary>
		public MailItem(IMail mail, DateTime receivedDate)
			: this(mail, (string)null, receivedDate)
		{
		}

		/// <summary>
		/// A new message from a mail; a stored message is copied with its account, dates, state and
		/// categories, to be stored again (in another folder or store).
		/// </summary>
		public MailItem(IMail mail)
			: this(mail, (mail as MailItem)?.AccountId, (mail as MailItem)?.ReceivedDate ?? DateTime.UtcNow, (mail as MailItem)?.OperationsPerformed ?? 0L,
				(mail as MailItem)?.EditTime ?? TimeSpan.Zero, (mail as MailItem)?.SendAfter ?? DateTime.MinValue, null, null,
				(mail as MailItem)?.dataObject.CategoryNames, (mail as MailItem)?.Classification ?? MailClassification.None)
		{
			if (mail is MailItem source)
			{
				dataObject.Flags = source.Flags;
				dataObject.ReplyDate = source.ReplyDate;
				dataObject.ForwardDate = source.ForwardDate;
				dataObject.ShowAfterDate = source.ShowAfterDate;
				dataObject.DownloadState = source.DownloadState;
				dataObject.Notes = source.Notes;
			}
		}

		/// <summary>
		/// A new message like this one under another subject: the other headers, the body, the state,
		/// the reply watch and the notes are kept. The caller stores it in place of this one.
		/// </summary>
		public MailItem CreateNewWithSubject(string subject)
		{
			var envelope = new MailEnvelope(Envelope.OriginationDate, subject, Envelope.From, Envelope.Sender, Envelope.ReplyTo, Envelope.To, Envelope.CC,
				Envelope.Bcc, Envelope.InReplyTo, Envelope.References, Envelope.MessageId, Envelope.Importance);
			// The composer writes the envelope's fields itself and keeps the other headers.
			var mailItem = new MailItem(new MailComposer(envelope, Headers, MimeStructure), AccountId, ReceivedDate, OperationsPerformed, EditTime,
				SendAfter, null, null, dataObject.CategoryNames, Classification);
			mailItem.dataObject.Flags = Flags;
			mailItem.dataObject.ReplyDate = ReplyDate;
			mailItem.dataObject.ForwardDate = ForwardDate;
			mailItem.dataObject.ShowAfterDate = ShowAfterDate;
			mailItem.dataObject.NotifyWhenReplied = NotifyWhenReplied;
			mailItem.dataObject.NotifyWhenNotReplied = NotifyWhenNotReplied;
			mailItem.dataObject.Notes = Notes;
			return mailItem;
		}

		/// <summary>Sets the time after which the queued message is sent.</summary>
		public void UpdateSendAfter(DateTime sendAfter) => SendAfter = sendAfter;

		public static MailItem Create(Folder folder, IMailRepositoryItem storageItem) => new MailItem(folder, storageItem);

		public static MailItem CreatePlaceholder() => new MailItem();

		/// <summary>The account the message belongs to: the account of its folder.</summary>
		public override IAccount Account => Folder?.Account;

		public ulong Oid => dataObject.Oid;

		public override string AccountId => dataObject.AccountId;

		public IMailEnvelope Envelope => dataObject.Envelope;

		public IMimePart Structure => dataObject.Structure;

		public IMimePart MimeStructure => Structure;

		/// <summary>The headers of the message: those of its top MIME part.</summary>
		public MailHeaderDictionary Headers => Structure?.Headers;

		public long OperationsPerformed => dataObject.OperationsPerformed;

		public TimeSpan EditTime => dataObject.EditTime;

		/// <summary>The name the folder of the message is shown under.</summary>
		public string DisplayFolderName => Folder?.DisplayName;

		/// <summary>Set when the shown message was found to load a tracking pixel.</summary>
		public bool HasTrackingPixel
		{
			get => (Flags & MailFlags.TrackingPixelDetected) != 0;
			set => SetFlag(MailFlags.TrackingPixelDetected, value);
		}

		public bool IsSigned => (Flags & MailFlags.IsSigned) != 0;

		/// <summary>Not uploaded (no unique id on the server yet), moved since uploaded, or neither (Unknown).</summary>
		public MailSyncState SyncState => dataObject.UniqueId == null ? MailSyncState.NotUploaded
			: dataObject.OldFolderId != 0 ? MailSyncState.Moved : MailSyncState.Unknown;

		public string Subject => Envelope?.Subject ?? string.Empty;

		public MailAddress From => Envelope?.From;

		public MessageId MessageId => Envelope?.MessageId;

		public long Size => dataObject.Size;

		public DateTime ReceivedDate => dataObject.ReceivedDate;

		/// <summary>The origination date of the message, or its received date when the envelope has none.</summary>
		public DateTime Date => Envelope != null && Envelope.OriginationDate != DateTime.MinValue ? Envelope.OriginationDate : ReceivedDate;

		public MailDownloadState DownloadState
		{
			get => dataObject.DownloadState;
			set
			{
				if (dataObject.DownloadState != value)
				{
					BeginUpdate();
					dataObject.DownloadState = value;
					UpdateField(this, "downloadState");
					EndUpdate();
				}
			}
		}

		public MailFlags Flags
		{
			get => dataObject.Flags;
			set
			{
				if (dataObject.Flags != value)
				{
					BeginUpdate();
					dataObject.Flags = value;
					UpdateField(this, "flags");
					EndUpdate();
				}
			}
		}

		private void SetFlag(MailFlags flag, bool value)
		{
			Flags = value ? Flags | flag : Flags & ~flag;
		}

		public bool IsUnread
		{
			get => (Flags & MailFlags.HasBeenRead) == 0;
			set => SetFlag(MailFlags.HasBeenRead, !value);
		}

		public bool Flagged
		{
			get => (Flags & MailFlags.Flagged) != 0;
			set => SetFlag(MailFlags.Flagged, value);
		}

		public bool HasAttachments => (Flags & MailFlags.HasAttachments) != 0;

		/// <summary>The flags the icon column shows: read, replied to and forwarded; None for an unread message.</summary>
		public MailFlags ActionFlags => Flags & (MailFlags.HasBeenRead | MailFlags.RepliedTo | MailFlags.Forwarded);

		public bool IsEncrypted => (Flags & MailFlags.IsEncrypted) != 0;

		/// <summary>The folder of the message.</summary>
		public Folder Parent => Folder;

		public bool HasSendingFailed
		{
			get => (Flags & MailFlags.SendingFailed) != 0;
			set => SetFlag(MailFlags.SendingFailed, value);
		}

		/// <summary>The URL of the message on its server (for BURL), null when its structure has none.</summary>
		public Uri GetUrl() => (Structure as IMimePartWithUrl)?.GetUrl();

		public bool IsDraft => Folder?.SpecialType == SpecialFolderType.Draft;

		/// <summary>True unless the message lies in the sent, outbox or draft folder.</summary>
		public bool IsIncoming
		{
			get
			{
				var type = Folder?.SpecialType;
				return type != SpecialFolderType.Sent && type != SpecialFolderType.Outbox && type != SpecialFolderType.Draft;
			}
		}

		public string Summary => Subject;

		public DateTime ReplyDate
		{
			get => dataObject.ReplyDate;
			set
			{
				BeginUpdate();
				dataObject.ReplyDate = value;
				UpdateField(this, "replyDate");
				EndUpdate();
			}
		}

		public DateTime ForwardDate
		{
			get => dataObject.ForwardDate;
			set
			{
				BeginUpdate();
				dataObject.ForwardDate = value;
				UpdateField(this, "forwardDate");
				EndUpdate();
			}
		}

		public DateTime SendAfter
		{
			get => dataObject.SendAfter;
			set
			{
				BeginUpdate();
				dataObject.SendAfter = value;
				UpdateField(this, "sendAfter");
				EndUpdate();
			}
		}

		public DateTime ShowAfterDate
		{
			get => dataObject.ShowAfterDate;
			set
			{
				BeginUpdate();
				dataObject.ShowAfterDate = value;
				UpdateField(this, "showAfterDate");
				EndUpdate();
			}
		}

		public bool IsSnoozed => ShowAfterDate > DateTime.UtcNow;

		/// <summary>Hides the mail until the given time (local or UTC).</summary>
		public void Snooze(DateTime until) => ShowAfterDate = until.ToUniversalTime();

		/// <summary>Hides the mail until the given time, or shows it again at once when null.</summary>
		public void Snooze(DateTime? until) { if (until is DateTime time) Snooze(time); else Unsnooze(); }

		/// <summary>Shows the mail again at once, as if it was never snoozed.</summary>
		public void Unsnooze() => ShowAfterDate = ReceivedDate;

		/// <summary>True when the mail's account allows no changes.</summary>
		public bool IsReadOnly => Folder?.IsReadOnly == true;

		/// <summary>Snoozed at some time: shown from a later time than it was received.</summary>
		public bool EverSnoozed => ShowAfterDate > ReceivedDate;

		/// <summary>A message waiting in the outbox can have its send time changed.</summary>
		public bool CanChangeSendAfter => Folder?.SpecialType == SpecialFolderType.Outbox;

		public bool IsPinned
		{
			get => (Flags & MailFlags.Pinned) != 0;
			set => SetFlag(MailFlags.Pinned, value);
		}

		/// <summary>The user's own notes on the message.</summary>
		public string Notes
		{
			get => dataObject.Notes;
			set
			{
				BeginUpdate();
				dataObject.Notes = value;
				UpdateField(this, "notes");
				SetFlag(MailFlags.HasNotes, !string.IsNullOrEmpty(value));
				EndUpdate();
			}
		}

		public bool HasNotes => !string.IsNullOrEmpty(Notes);

		/// <summary>Watch for reply: the time from which a reply is reported.</summary>
		public DateTime? NotifyWhenReplied
		{
			get => dataObject.NotifyWhenReplied;
			set
			{
				BeginUpdate();
				dataObject.NotifyWhenReplied = value;
				UpdateField(this, "notifyWhenReplied");
				EndUpdate();
			}
		}

		/// <summary>Watch for reply: the time at which the user is reminded when no reply came.</summary>
		public DateTime? NotifyWhenNotReplied
		{
			get => dataObject.NotifyWhenNotReplied;
			set
			{
				BeginUpdate();
				dataObject.NotifyWhenNotReplied = value;
				UpdateField(this, "notifyWhenNotReplied");
				EndUpdate();
			}
		}

		public bool HasAnyNotification => NotifyWhenReplied.HasValue || NotifyWhenNotReplied.HasValue;

		/// <summary>Stops watching the message for a reply.</summary>
		public void ClearNotifications()
		{
			BeginUpdate();
			NotifyWhenReplied = null;
			NotifyWhenNotReplied = null;
			EndUpdate();
		}

		public MailClassification Classification
		{
			get => dataObject.Classification;
			set
			{
				BeginUpdate();
				dataObject.Classification = value;
				UpdateField(this, "classification");
				EndUpdate();
			}
		}

		public ConversationId? ConversationId => dataObject.ConversationId;

		public bool IsFlagged => Flagged;

		public bool IsRecent => (Flags & MailFlags.Recent) != 0;

		/// <summary>Whether the message is an iMIP message (a calendar invitation or reply).</summary>
		public bool ContainsImip => (Flags & MailFlags.Imip) != 0;

		// A single message stores no invitation dates and no preview text; only the conversation
		// summary (IConversationRepositoryItem) keeps them.
		DateTime IMailMessageItem.ImipDate => DateTime.MinValue;

		DateTime IMailMessageItem.ImipEndDate => DateTime.MinValue;

		public string Preview => string.Empty;

		MailClassification? IMailMessageItem.Classification => Classification;

		public override IComparable GetKeyFromObject(SortField field)
		{
			if (field == null)
				return (long)dataObject.Oid;
			if (field.Expression == MailSort.Subject.Expression)
				return Subject.ToLowerInvariant();
			if (field.Expression == MailSort.Size.Expression)
				return Size;
			if (field.Expression == MailSort.ReceivedDate.Expression)
				return ReceivedDate;
			if (field.Expression == MailSort.OriginationDate.Expression)
				return Date;
			if (field.Expression == MailSort.HasAttachments.Expression)
				return (long)(Flags & MailFlags.HasAttachments);
			if (field.Expression == MailSort.Flagged.Expression)
				return Flagged;
			if (field.Expression == MailSort.HasBeenRead.Expression)
				return IsUnread;
			if (field.Expression == MailSort.ShowAfterDate.Expression)
				return ShowAfterDate;
			if (field.Expression == MailSort.SendAfterDate.Expression)
				return SendAfter;
			return (long)dataObject.Oid;
		}

		public override string ToString() => Subject;
	}
}
