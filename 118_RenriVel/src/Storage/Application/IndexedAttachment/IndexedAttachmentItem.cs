/*
 * Builds and reads the search-index records of attachments. The static CreateCollectionFrom
 * methods load a stored parent (mail, event, task, contact or note) by oid and find its folder in
 * the account's folder cache. Through Create they then yield one record with oid 0 for each
 * attachment, with the live attachment attached. A record loaded from the store has no attachment
 * at first: FindAttachment loads the parent again by ParentItemId and matches
 * OriginalAttachmentId, which is the MIME part path for a mail and the attachment oid as text for
 * the other types. The properties read the record; Flags writes its change back inside an update.
 */
using System;

using RenriVel.Storage.IndexedAttachment;
using RenriVel.Storage.IndexedAttachment.Data;
using RenriVel.Storage.IndexedAttachment.Query;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Application.IndexedAttachment
{
	/// <summary>
	/// An attachment as indexed for search: wraps the stored record (<see cref="IIndexedAttachmentRepositoryItem"/>)
	/// with its file details and the copy of its parent item's subject, date, folder and sender or receiver.
	/// </summary>
	public class IndexedAttachmentItem : Item<IndexedAttachmentItem, IIndexedAttachmentRepositoryItem>, IItemCreation<IndexedAttachmentItem, IIndexedAttachmentRepositoryItem>
	{
		/// <summary>Wraps a stored attachment record of folder.</summary>
		public IndexedAttachmentItem(Folder folder, IIndexedAttachmentRepositoryItem dataObject)
			: base(folder, dataObject)
		{
		}

		/// <summary>An item not bound to a stored record yet.</summary>
		public IndexedAttachmentItem()
		{
		}

		public static IndexedAttachmentItem Create(Folder folder, IIndexedAttachmentRepositoryItem storageItem) => new IndexedAttachmentItem(folder, storageItem);

		/// <summary>
		/// The placeholder has no data object, so FindAttachment returns null for it.
		/// </summary>
		public static IndexedAttachmentItem CreatePlaceholder() => new IndexedAttachmentItem();

		/// <summary>
		/// The attachment this record was made from (a mail's MIME part or an item's attachment), for the
		/// indexer to read: set on the records made by the CreateCollectionFrom methods, found again in
		/// the stored parent item for a record loaded from the store.
		/// </summary>
		public RenriVel.Attachments.IAttachmentBase? Attachment
		{
			// ??= only keeps a found attachment; while FindAttachment returns null, each read
			// searches again.
			get => attachment ??= FindAttachment();
			private set => attachment = value;
		}

		private RenriVel.Attachments.IAttachmentBase? attachment;

		/// <summary>The parent's MIME part at the record's path (a mail), or its attachment of the record's oid.</summary>
		private RenriVel.Attachments.IAttachmentBase? FindAttachment()
		{
			// Records built by Create get a null folder, so this returns null for them; they
			// depend on the attachment set when they were created.
			if (dataObject == null || Folder?.Account is not RenriVel.Accounts.IAccountWithFolder account)
				return null;
			var repositories = account.ItemRepositories;
			// In each branch, a missing repository, a parent that is gone or a folder missing from
			// the cache gives null. An unknown ParentItemType takes the default branch and also
			// gives null.
			switch (ParentItemType)
			{
				case ItemType.Mail:
					var mail = repositories.MailRepository?.FindByOid(ParentItemId);
					var mailFolder = mail == null ? null : account.FolderCache.GetFolder(mail.FolderId);
					// A mail record stores the MIME part's Path, so the part is found again by
					// comparing paths; only MimePartAttachment parts are searched.
					return mailFolder == null ? null : System.Linq.Enumerable.FirstOrDefault(System.Linq.Enumerable.OfType<RenriVel.Mail.MimePartAttachment>(
						new RenriVel.Mail.MailView(new Mail.MailItem(mailFolder, mail)).Attachments), a => a.Path == OriginalAttachmentId);
				case ItemType.Event:
					var e = repositories.EventRepository?.FindByOid(ParentItemId);
					var eventFolder = e == null ? null : account.FolderCache.GetFolder(e.FolderId);
					return eventFolder == null ? null : ByOid(new Event.EventItem(eventFolder, e));
				case ItemType.Task:
					var t = repositories.TaskRepository?.FindByOid(ParentItemId);
					var taskFolder = t == null ? null : account.FolderCache.GetFolder(t.FolderId);
					return taskFolder == null ? null : ByOid(new Task.TaskItem(taskFolder, t));
				case ItemType.Contact:
					var c = repositories.ContactRepository?.FindByOid(ParentItemId);
					var contactFolder = c == null ? null : account.FolderCache.GetFolder(c.FolderId);
					return contactFolder == null ? null : ByOid(new Contact.ContactItem(contactFolder, c));
				case ItemType.Note:
					var n = repositories.NoteRepository?.FindByOid(ParentItemId);
					var noteFolder = n == null ? null : account.FolderCache.GetFolder(n.FolderId);
					return noteFolder == null ? null : ByOid(new Note.NoteItem(noteFolder, n));
				default:
					return null;
			}
		}

		/// <summary>
		/// The other item types store attachment.Oid.ToString(), so the match is on text: an
		/// attachment with oid 42 matches "42".
		/// </summary>
		private RenriVel.Attachments.IAttachmentBase? ByOid(RenriVel.Attachments.IAttachmentsItem item)
			=> System.Linq.Enumerable.FirstOrDefault(item.Attachments, a => a.Oid.ToString() == OriginalAttachmentId);

		/// <summary>New records for the attachments of the stored mail oid of account; none when it is gone.</summary>
		public static System.Collections.Generic.IEnumerable<IndexedAttachmentItem> CreateCollectionFromMail(RenriVel.Accounts.IAccountWithFolder account, ulong oid)
		{
			// A null MailRepository or a missing mail leaves storageItem null, so folder is null
			// as well and nothing is yielded.
			var storageItem = account.ItemRepositories.MailRepository?.FindByOid(oid);
			var folder = storageItem == null ? null : account.FolderCache.GetFolder(storageItem.FolderId);
			// This is an iterator, so the lookups only run when the caller enumerates the result.
			if (folder == null)
				yield break;

			var mail = new Mail.MailItem(folder, storageItem);
			// The other party: the first recipient of a sent mail, the sender of a received one.
			var person = mail.IsIncoming ? mail.Envelope.From : System.Linq.Enumerable.FirstOrDefault(mail.Envelope.To);
			// Only MIME part attachments become records; other attachments in the view are
			// skipped.
			foreach (var attachment in System.Linq.Enumerable.OfType<RenriVel.Mail.MimePartAttachment>(new RenriVel.Mail.MailView(mail).Attachments))
			{
				// Outgoing is true for a mail in the sent, outbox or draft folder. A path of null
				// is stored as empty, so it can only match a part whose Path is also null.
				yield return Create(attachment, attachment.FileName, attachment.Size, attachment.ContentType, attachment.Path ?? string.Empty,
					!mail.IsIncoming, person?.Name, person?.Address, ItemType.Mail, oid, mail.Envelope.Subject, mail.ReceivedDate, folder.Oid);
			}
		}

		public static System.Collections.Generic.IEnumerable<IndexedAttachmentItem> CreateCollectionFromEvent(RenriVel.Accounts.IAccountWithFolder account, ulong oid)
		{
			var storageItem = account.ItemRepositories.EventRepository?.FindByOid(oid);
			var folder = storageItem == null ? null : account.FolderCache.GetFolder(storageItem.FolderId);
			// Unlike the mail method, this runs the lookup at call time and returns an empty
			// collection when the event or its folder is missing. Events take their subject from
			// Summary and their date from Start.
			return folder == null ? [] : FromAttachments(new Event.EventItem(folder, storageItem), ItemType.Event, oid, i => i.Summary, i => i.Start);
		}

		public static System.Collections.Generic.IEnumerable<IndexedAttachmentItem> CreateCollectionFromTask(RenriVel.Accounts.IAccountWithFolder account, ulong oid)
		{
			var storageItem = account.ItemRepositories.TaskRepository?.FindByOid(oid);
			var folder = storageItem == null ? null : account.FolderCache.GetFolder(storageItem.FolderId);
			// Tasks take their subject from Summary and their date from Start, like events.
			return folder == null ? [] : FromAttachments(new Task.TaskItem(folder, storageItem), ItemType.Task, oid, i => i.Summary, i => i.Start);
		}

		public static System.Collections.Generic.IEnumerable<IndexedAttachmentItem> CreateCollectionFromContact(RenriVel.Accounts.IAccountWithFolder account, ulong oid)
		{
			var storageItem = account.ItemRepositories.ContactRepository?.FindByOid(oid);
			var folder = storageItem == null ? null : account.FolderCache.GetFolder(storageItem.FolderId);
			// Contacts take their subject from BaseCaption and their date from Created.
			return folder == null ? [] : FromAttachments(new Contact.ContactItem(folder, storageItem), ItemType.Contact, oid, i => i.BaseCaption, i => i.Created);
		}

		public static System.Collections.Generic.IEnumerable<IndexedAttachmentItem> CreateCollectionFromNote(RenriVel.Accounts.IAccountWithFolder account, ulong oid)
		{
			var storageItem = account.ItemRepositories.NoteRepository?.FindByOid(oid);
			var folder = storageItem == null ? null : account.FolderCache.GetFolder(storageItem.FolderId);
			// Notes take their subject from Title and their date from Created.
			return folder == null ? [] : FromAttachments(new Note.NoteItem(folder, storageItem), ItemType.Note, oid, i => i.Title, i => i.Created);
		}

		/// <summary>
		/// Builds the list at once. The subject and date delegates run for each attachment, and the
		/// folder oid comes from the parent item's folder. Outgoing and the sender or receiver
		/// fields stay null here, so Create stores them as null and empty.
		/// </summary>
		private static System.Collections.Generic.List<IndexedAttachmentItem> FromAttachments<T>(T item, ItemType type, ulong oid, Func<T, string?> subject, Func<T, DateTime> date)
			where T : RenriVel.Attachments.IAttachmentsItem, IItemWithFolder
		{
			var result = new System.Collections.Generic.List<IndexedAttachmentItem>();
			foreach (var attachment in item.Attachments)
			{
				result.Add(Create(attachment, attachment.Filename, attachment.Size, attachment.ContentType, attachment.Oid.ToString(),
					null, null, null, type, oid, subject(item), date(item), item.Folder.Oid));
			}
			return result;
		}

		private static IndexedAttachmentItem Create(RenriVel.Attachments.IAttachmentBase attachment, string name, long size, string contentType, string originalAttachmentId,
			bool? outgoing, string? senderReceiverDisplayName, string? senderReceiverEmailAddress, ItemType parentType, ulong parentId, string? parentSubject, DateTime parentDate, ulong parentFolderId)
		{
			// A null folder and oid 0 mark a record that is not yet bound to a stored one. A null
			// name, content type or person becomes an empty string, while the attachment id is
			// stored as given. The private Attachment setter stores the live attachment, so
			// FindAttachment is not needed for these records.
			return new IndexedAttachmentItem(null, new IndexedAttachmentRepositoryItem(0)
			{
				Name = name ?? string.Empty,
				Size = size,
				ContentType = contentType ?? string.Empty,
				OriginalAttachmentId = originalAttachmentId,
				Outgoing = outgoing,
				SenderReceiverDisplayName = senderReceiverDisplayName ?? string.Empty,
				SenderReceiverEmailAddress = senderReceiverEmailAddress ?? string.Empty,
				ParentItemType = (int)parentType,
				ParentItemId = parentId,
				ParentItemSubject = parentSubject ?? string.Empty,
				ParentItemDate = parentDate,
				ParentItemFolderId = parentFolderId,
			})
			{ Attachment = attachment };
		}

		public ulong Oid => dataObject.Oid;

		/// <summary>The repositories of the folder's account, which hold the record.</summary>
		public RenriVel.Accounts.IItemRepositories ItemRepositories => Folder?.ItemRepositories;

		public string Name => dataObject.Name;

		public long Size => dataObject.Size;

		public bool? Outgoing => dataObject.Outgoing;

		public string ContentType => dataObject.ContentType;

		/// <summary>Whether the attachment is an Outlook TNEF container (winmail.dat).</summary>
		public bool IsTNEF => string.Equals(ContentType, "application/ms-tnef", System.StringComparison.OrdinalIgnoreCase)
			|| string.Equals(ContentType, "application/vnd.ms-tnef", System.StringComparison.OrdinalIgnoreCase);

		public string OriginalAttachmentId => dataObject.OriginalAttachmentId;

		public string SenderReceiverDisplayName => dataObject.SenderReceiverDisplayName;

		public string SenderReceiverEmailAddress => dataObject.SenderReceiverEmailAddress;

		/// <summary>
		/// The stored int is cast without a check; a value outside ItemType ends in
		/// FindAttachment's default branch.
		/// </summary>
		public ItemType ParentItemType => (ItemType)dataObject.ParentItemType;

		public ulong ParentItemId => dataObject.ParentItemId;

		public string ParentItemSubject => dataObject.ParentItemSubject;

		public ulong ParentItemFolderId => dataObject.ParentItemFolderId;

		/// <summary>The folder of the parent item, null when it is not loaded.</summary>
		public Folder ParentItemFolder => Folder.GetFolderObjectByOid(dataObject.ParentItemFolderId);

		public DateTime ParentItemDate => dataObject.ParentItemDate;

		/// <summary>
		/// The setter writes only on a real change. The write is wrapped in BeginUpdate and
		/// EndUpdate, and UpdateField names the Flags field.
		/// </summary>
		public IndexedAttachmentFlags Flags
		{
			get => dataObject.Flags;
			set
			{
				if (dataObject.Flags != value)
				{
					BeginUpdate();
					dataObject.Flags = value;
					UpdateField(this, IndexedAttachmentRepositoryItem.FieldNames.Flags);
					EndUpdate();
				}
			}
		}

		public byte[] Thumbnail => dataObject.Thumbnail;

		public string Content => dataObject.Content;

		/// <summary>
		/// Attachment records keep no folder of their own (their FolderId reads 0): the item stays in
		/// the folder it was created for.
		/// </summary>
		protected override void VerifyFolderValue()
		{
		}

		/// <summary>
		/// A null field or an expression that is not listed gives the oid as a long, so the key is
		/// always set. Text keys are lowercased with the invariant culture, so sorting ignores
		/// case.
		/// </summary>
		public override IComparable GetKeyFromObject(SortField field)
		{
			if (field == null)
				return (long)dataObject.Oid;
			if (field.Expression == IndexedAttachmentSort.FileName.Expression)
				return Name.ToLowerInvariant();
			if (field.Expression == IndexedAttachmentSort.Size.Expression)
				return Size;
			// The raw stored int is the key, so item types sort by their number.
			if (field.Expression == IndexedAttachmentSort.ItemType.Expression)
				return dataObject.ParentItemType;
			if (field.Expression == IndexedAttachmentSort.SenderReceiverDisplayName.Expression)
				return SenderReceiverDisplayName.ToLowerInvariant();
			if (field.Expression == IndexedAttachmentSort.SenderReceiverEmailAddress.Expression)
				return SenderReceiverEmailAddress.ToLowerInvariant();
			if (field.Expression == IndexedAttachmentSort.Subject.Expression)
				return ParentItemSubject.ToLowerInvariant();
			if (field.Expression == IndexedAttachmentSort.Date.Expression)
				return ParentItemDate;
			// Records without an account sort under the empty name.
			if (field.Expression == IndexedAttachmentSort.Account.Expression)
				return Account?.Configuration.AccountName ?? string.Empty;
			return (long)dataObject.Oid;
		}

		/// <summary>
		/// Shows the file name, which Create stored as empty when the attachment had none.
		/// </summary>
		public override string ToString() => Name;
	}
}
