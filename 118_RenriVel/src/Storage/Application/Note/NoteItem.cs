using System;
using System.Collections.Generic;
using RenriVel.Attachments;
using RenriVel.Note;
using RenriVel.Storage.Application.Attachment;
using RenriVel.Storage.Data;
using RenriVel.Storage.Note.Data;
using RenriVel.Storage.Query;
using RenriVel.VObject;

namespace RenriVel.Storage.Application.Note
{
	/// <summary>
	/// A note stored in a folder: title, body, privacy class, categories and attachments, with the
	/// vNote it was read from or written as.
	/// </summary>
	public class NoteItem : Item<NoteItem, INoteRepositoryItem>, INote, IItemCreation<NoteItem, INoteRepositoryItem>
	{
		private AttachmentItemCollection<NoteItem, INoteRepositoryItem>? attachments;

		/// <summary>Wraps a stored note of folder.</summary>
		internal NoteItem(Folder folder, INoteRepositoryItem storageItem)
			: base(folder, storageItem)
		{
		}

		/// <summary>A new, empty note.</summary>
		public NoteItem()
		{
			dataObject = new NoteRepositoryItem(0)
			{
				Uid = Guid.NewGuid().ToString(),
				Title = string.Empty,
				Body = string.Empty,
				Created = DateTime.UtcNow,
				LastModified = DateTime.UtcNow,
			};
		}

		/// <summary>
		/// A new note copied from item. A NoteComposer passes on the server ids it carries;
		/// copyAttachments also adds the item's attachments.
		/// </summary>
		public NoteItem(INote item, bool copyAttachments)
			: this(item, (item as NoteComposer)?.UniqueId, (item as NoteComposer)?.VersionId, copyAttachments)
		{
		}

		/// <summary>A new note copied from item, carrying the server's unique and version ids.</summary>
		public NoteItem(INote item, UniqueId? uniqueId, VersionId? versionId, bool copyAttachments)
		{
			var categoryNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			foreach (string name in item.CategoryNames)
				categoryNames.Add(name);

			dataObject = new NoteRepositoryItem(0, categoryNames)
			{
				Uid = string.IsNullOrEmpty(item.Uid) ? Guid.NewGuid().ToString() : item.Uid,
				Title = item.Title ?? string.Empty,
				PrivacyClass = item.PrivacyClass!,
				Created = item.Created == DateTime.MinValue ? DateTime.UtcNow : item.Created,
				LastModified = item.LastModified == DateTime.MinValue ? DateTime.UtcNow : item.LastModified,
				Body = item.Body ?? string.Empty,
				vNote = item.vNote!,
				UniqueId = uniqueId!,
				VersionId = versionId!,
			};

			if (copyAttachments)
			{
				foreach (IAttachment attachment in item.Attachments)
					Attachments.Add(attachment);
			}
		}

		public static NoteItem Create(Folder folder, INoteRepositoryItem storageItem) => new NoteItem(folder, storageItem);

		public static NoteItem CreatePlaceholder() => new NoteItem();

		public RenriVel.Accounts.IAccountWithFolder? Account => Folder.Account;

		public ItemFlags Flags => dataObject.Flags;

		public string Uid => dataObject.Uid;

		public string? Title
		{
			get => dataObject.Title;
			set
			{
				if (Title != value)
				{
					BeginUpdate();
					dataObject.Title = value!;
					UpdateField(NoteRepositoryItem.FieldNames.Title);
					EndUpdate();
				}
			}
		}

		public string? PrivacyClass
		{
			get => dataObject.PrivacyClass;
			set
			{
				if (PrivacyClass != value)
				{
					BeginUpdate();
					dataObject.PrivacyClass = value!;
					UpdateField(NoteRepositoryItem.FieldNames.PrivacyClass);
					EndUpdate();
				}
			}
		}

		public DateTime Created => dataObject.Created;

		public DateTime LastModified => dataObject.LastModified;

		public string? Body
		{
			get => dataObject.Body;
			set
			{
				if (Body != value)
				{
					BeginUpdate();
					dataObject.Body = value!;
					UpdateField(NoteRepositoryItem.FieldNames.Body);
					EndUpdate();
				}
			}
		}

		public bool HasAttachments => (Flags & ItemFlags.HasAttachments) != 0;

		public ICollection<IAttachment> Attachments
		{
			get
			{
				attachments ??= new(this);
				return attachments;
			}
		}

		/// <summary>The vNote this note was read from, or one made from its current values.</summary>
		public NoteBase OriginalvNote => dataObject.vNote ?? NoteConvert.CreatevNoteFromNoteItem(this);

		public NoteBase? vNote => dataObject.vNote;

		/// <summary>
		/// Runs on every committed update. LastModified is stamped unless the caller set it
		/// explicitly, and the attachment flag follows the attachment list.
		/// </summary>
		protected override void Modify(ItemUpdateAction action)
		{
			if (!action.Fields.Contains(NoteRepositoryItem.FieldNames.LastModified))
			{
				dataObject.LastModified = DateTime.UtcNow;
				UpdateField(NoteRepositoryItem.FieldNames.LastModified);
			}

			if (action.Fields.Contains("attachments"))
			{
				var flags = attachments != null && attachments.Count > 0
					? dataObject.Flags | ItemFlags.HasAttachments
					: dataObject.Flags & ~ItemFlags.HasAttachments;
				if (flags != dataObject.Flags)
				{
					dataObject.Flags = flags;
					UpdateField(NoteRepositoryItem.FieldNames.Flags);
				}
			}

			base.Modify(action);
		}

		public override IComparable? GetKeyFromObject(SortField? field)
		{
			if (field == null)
				return ToString();

			if (field.Expression.Equals(NoteSort.Title.Expression))
				return Title ?? string.Empty;

			if (field.Expression.Equals(NoteSort.Created.Expression))
				return Created;

			if (field.Expression.Equals(NoteSort.LastModified.Expression))
				return LastModified;

			if (field.Expression.Equals(NoteSort.Body.Expression))
				return Body ?? string.Empty;

			if (field.Expression.Equals(NoteSort.HasAttachments.Expression))
				return (long)(Flags & ItemFlags.HasAttachments);

			throw new NotImplementedException();
		}
	}
}
