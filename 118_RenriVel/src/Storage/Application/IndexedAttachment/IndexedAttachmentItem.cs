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

		public static IndexedAttachmentItem CreatePlaceholder() => new IndexedAttachmentItem();

		public ulong Oid => dataObject.Oid;

		/// <summary>The repositories of the folder's account, which hold the record.</summary>
		public RenriVel.Accounts.IItemRepositories ItemRepositories => Folder?.ItemRepositories;

		public string Name => dataObject.Name;

		public long Size => dataObject.Size;

		public bool? Outgoing => dataObject.Outgoing;

		public string ContentType => dataObject.ContentType;

		public string OriginalAttachmentId => dataObject.OriginalAttachmentId;

		public string SenderReceiverDisplayName => dataObject.SenderReceiverDisplayName;

		public string SenderReceiverEmailAddress => dataObject.SenderReceiverEmailAddress;

		public ItemType ParentItemType => (ItemType)dataObject.ParentItemType;

		public ulong ParentItemId => dataObject.ParentItemId;

		public string ParentItemSubject => dataObject.ParentItemSubject;

		public ulong ParentItemFolderId => dataObject.ParentItemFolderId;

		/// <summary>The folder of the parent item, null when it is not loaded.</summary>
		public Folder ParentItemFolder => Folder.GetFolderObjectByOid(dataObject.ParentItemFolderId);

		public DateTime ParentItemDate => dataObject.ParentItemDate;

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

		public override IComparable GetKeyFromObject(SortField field)
		{
			if (field == null)
				return (long)dataObject.Oid;
			if (field.Expression == IndexedAttachmentSort.FileName.Expression)
				return Name.ToLowerInvariant();
			if (field.Expression == IndexedAttachmentSort.Size.Expression)
				return Size;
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
			if (field.Expression == IndexedAttachmentSort.Account.Expression)
				return Account?.Configuration.AccountName ?? string.Empty;
			return (long)dataObject.Oid;
		}

		public override string ToString() => Name;
	}
}
