using System;
using System.Collections.Generic;
using System.Linq;

using RenriVel.Accounts;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Mail.Query;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Application.Conversation
{
	/// <summary>
	/// A mail conversation shown in a folder: wraps the stored conversation summary
	/// (<see cref="IConversationRepositoryItem"/>) and reaches its messages through the folder.
	/// </summary>
	public class ConversationItem : IItemWithFolder, IFlaggedItem, ICategorizableItem, IMailMessageItem
	{
		private Folder folder;
		private IConversationRepositoryItem dataObject;

		/// <summary>Wraps a stored conversation shown in folder.</summary>
		public ConversationItem(Folder folder, IConversationRepositoryItem dataObject)
		{
			this.folder = folder;
			this.dataObject = dataObject;
		}

		/// <summary>An item not bound to a stored conversation yet.</summary>
		public ConversationItem()
		{
		}

		internal IConversationRepositoryItem DataObject
		{
			get => dataObject;
			set => dataObject = value;
		}

		/// <summary>The folder the conversation is shown in.</summary>
		public Folder Folder => folder;

		public Folder Parent => folder;

		public bool IsGhost => folder == null || folder.IsGhost;

		public IAccountWithFolder Account => folder?.Account;

		public string AccountId => Account?.Configuration?.ConfigurationUID;

		public ulong Oid => dataObject.Oid;

		public ConversationId ConversationId => dataObject.ConversationId;

		public string Subject => dataObject.Subject ?? string.Empty;

		public DateTime Date => dataObject.Date;

		public DateTime ReceivedDate => dataObject.ReceivedDate;

		public DateTime ShowAfterDate => dataObject.ShowAfterDate;

		public long MessageCount => dataObject.MessageCount;

		public IList<ConversationPerson> Senders => dataObject.Senders;

		public IList<ConversationPerson> Recipients => dataObject.Recipients;

		public ISet<string> CategoryNames => dataObject.CategoryNames;

		// A copy of the conversation's tags; a tag is set or cleared on its messages.
		RenriVel.Collections.ISynchronizedSet<string> ICategorizableItem.CategoryNames => new RenriVel.Collections.SimpleSynchronizedSet<string>(dataObject.CategoryNames, StringComparer.OrdinalIgnoreCase);

		ItemType ICategorizableItem.CategoryParentType => ItemType.Mail;

		IAccount ICategorizableItem.CategoryAccount => Account;

		public MailClassification Classification => dataObject.Classification;

		public string Preview => dataObject.Preview;

		public bool HasAttachments => dataObject.HasAttachments;

		public bool IsSigned => dataObject.HasSignedMessages;

		public bool IsEncrypted => dataObject.HasEncryptedMessages;

		public bool IsPinned => dataObject.HasPinnedMessages;

		public bool IsSnoozed => dataObject.HasSnoozedMessages;

		/// <summary>Snoozed at some time: shown from a later time than it was received.</summary>
		public bool EverSnoozed => ShowAfterDate > ReceivedDate;

		public bool HasSignedMessages => dataObject.HasSignedMessages;

		public bool HasEncryptedMessages => dataObject.HasEncryptedMessages;

		public bool HasTrackingPixel => dataObject.HasTrackingPixelMessages;

		public bool ContainsImip => dataObject.ContainsImip;

		public bool HasNotes => dataObject.HasNotes;

		public bool IsUnread => dataObject.IsUnread;

		public bool IsFlagged => dataObject.IsFlagged;

		IAccount IMailMessageItem.Account => Account;

		MailClassification? IMailMessageItem.Classification => Classification;

		public bool IsRecent => dataObject.IsRecent;

		public DateTime ImipDate => dataObject.ImipDate;

		public DateTime ImipEndDate => dataObject.ImipEndDate;

		public MailSyncState SyncState => dataObject.SyncState;

		/// <summary>The reply notification of the conversation's messages; null when none is requested.</summary>
		public DateTime? NotifyWhenReplied => dataObject.ReplyNotification;

		/// <summary>
		/// Whether a message of the conversation is flagged; setting it flags or unflags every
		/// message of the conversation in the folder.
		/// </summary>
		public bool Flagged
		{
			get => IsFlagged;
			set
			{
				foreach (var mail in MailItems)
					mail.Flagged = value;
				dataObject.IsFlagged = value;
			}
		}

		/// <summary>The messages of the conversation within the folder.</summary>
		public IEnumerable<MailItem> MailItems =>
			folder == null
				? Enumerable.Empty<MailItem>()
				: folder.CreateFilteredFolder(new ConversationIdQuery(ConversationId), false).MailItems;

		/// <summary>A conversation is the same whichever folder shows it.</summary>
		public override bool Equals(object obj) =>
			obj is ConversationItem other && Equals(other.ConversationId, ConversationId);

		public override int GetHashCode() => ConversationId.GetHashCode();

		public override string ToString() => Subject;
	}
}
