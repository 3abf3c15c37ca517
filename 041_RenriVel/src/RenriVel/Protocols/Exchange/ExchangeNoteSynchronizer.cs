/*
 * Converts notes between the local note store and Exchange items, and re-downloads damaged notes.
 * On download, the folder-based ConvertApplicationData fetches the fields listed in GetPropertySet
 * and turns each item into one NoteItem through CreatePayloadFromExchange. On upload, the other
 * ConvertApplicationData overload creates or binds the server item and copies the note onto it
 * with UpdateEmailMessageFromNoteItem. ConvertApplicationDataAttachments then replaces the
 * attachments, saves the item, and reads back the server timestamps if they are missing.
 * RepairItemsAsync removes the local copies of the chosen notes and downloads them again, folder
 * by folder.
 */
#nullable disable
using RenriVel.Accounts.AccessControl;
using RenriVel.Attachments;
using RenriVel.Commands;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Synchronization;
using Microsoft.Exchange.WebServices.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Exchange;

internal class ExchangeNoteSynchronizer : ExchangeItemSynchronizer<NoteItem, Storage.Note.Data.INoteRepositoryItem>, IItemRepairSynchronizer
{
	/// <summary>
	/// Reports that this synchronizer supports repair, which RepairItemsAsync provides.
	/// </summary>
	bool global::RenriVel.Storage.Synchronization.IItemRepairSynchronizer.SupportsRepair => true;

	public ExchangeNoteSynchronizer(ExchangeAccount account)
		: base(account) { }

	protected override IEnumerable<NoteItem> ConvertApplicationData(ExchangeService service, Storage.Application.Folder folder, Item item, CancellationToken cancellationToken)
	{
		// Each Exchange item yields exactly one NoteItem.
		yield return new NoteItem(CreatePayloadFromExchange(item), false);
	}

	protected override Item ConvertApplicationData(ExchangeService service, NoteItem item, Func<NoteItem, IEnumerable<NoteItem>> getChildren, out List<string> additionalProperties)
	{
		additionalProperties = [];

		Item exchangeItem;
		// A null UniqueId means the note has no server item yet, so an empty one is created.
		// Otherwise the existing item is bound with only its attachments and creation time loaded,
		// so that the attachment list can be cleared later and the DateTimeCreated check after
		// saving can succeed.
		if (item.DataObject.UniqueId == null)
		{
			exchangeItem = new Item(service);
		}
		else
		{
			exchangeItem = Item.Bind(service, new ItemId((string)item.DataObject.UniqueId), new PropertySet(ItemSchema.Attachments, ItemSchema.DateTimeCreated));
		}
		UpdateEmailMessageFromNoteItem(item, exchangeItem);

		return exchangeItem;
	}

	/// <summary>
	/// The same fields are fetched for every itemClass. Attachments must be included because
	/// CreatePayloadFromExchange enumerates them.
	/// </summary>
	protected override PropertySet GetPropertySet(ExchangeService service, string itemClass)
	{
		return new PropertySet(
			ItemSchema.Subject,
			ItemSchema.Body,
			ItemSchema.DateTimeCreated,
			ItemSchema.LastModifiedTime,
			ItemSchema.Attachments,
			ItemSchema.Categories);
	}

	public static RenriVel.Note.NoteComposer CreatePayloadFromExchange(Item note)
	{
		// Uid gets a fresh urn:uuid on every download. The server identity is kept in UniqueId,
		// and the ChangeKey is kept as VersionId.
		var item = new RenriVel.Note.NoteComposer
		{
			Created = note.DateTimeCreated,
			Uid = "urn:uuid:" + Guid.NewGuid().ToString(),
			LastModified = note.LastModifiedTime,
			Title = note.Subject ?? string.Empty,
			Body = GetBody(note),
			UniqueId = note.Id.UniqueId,
			VersionId = note.Id.ChangeKey,
		};

		if (note.Categories is not null)
		{
			// Undoes the substitution made in UpdateEmailMessageFromNoteItem by turning look-alike
			// characters back into ASCII. For example, "Work，Home" becomes "Work,Home".
			item.CategoryNames.ReplaceWith(note.Categories.Select(a => a.Replace('，', ',').Replace('﹔', ';')));
		}

		// Only file attachments are read. An attachment whose Load throws ServiceResponseException
		// becomes null and is filtered out, so one failing attachment does not drop the whole
		// note.
		foreach (var attachmentItem in note.Attachments.OfType<FileAttachment>().Select(a =>
		{
			var contentStream = new Streams.ScatteredMemoryStream();
			try
			{
				a.Load(contentStream);
			}
			catch (ServiceResponseException)
			{
				return null;
			}
			// Rewinds the stream so that readers start from the first byte.
			contentStream.Position = 0;

			return new AttachmentComposer(AttachmentType.Local, a.Name, a.Id, contentStream, null, a.ContentType);
		}).Where(a => a is not null).Cast<AttachmentComposer>())
		{
			item.Attachments.Add(attachmentItem);
		}

		return item;
	}

	public static void UpdateEmailMessageFromNoteItem(RenriVel.Note.INote noteItem, Item message)
	{
		message.Subject = noteItem.Title;
		message.Body = new MessageBody(
			BodyType.HTML,
			noteItem.Body);

		// Replaces ',' and ';' in category names with look-alike characters and removes NUL
		// characters. For example, "a;b" is stored as "a﹔b". The NUL removal is not reversed on
		// download.
		message.Categories = new StringList(
			noteItem.CategoryNames.ToList(c => c.Replace(',', '，').Replace(';', '﹔').Replace("\0", string.Empty)));
		message.ItemClass = "IPM.StickyNote";
		// Only EmailMessage instances are marked read and given the extended integer property. A
		// plain Item skips this step.
		if (message is EmailMessage emailMessage)
		{
			emailMessage.IsRead = true;
			emailMessage.SetExtendedProperty(new ExtendedPropertyDefinition(0xE07, MapiPropertyType.Integer), 4);
		}
	}

	protected override IEnumerable<string> ConvertApplicationDataAttachments(ExchangeService service, NoteItem item, Item exchangeItem, Func<NoteItem, IEnumerable<NoteItem>> getChildren, CancellationToken cancellationToken)
	{
		base.ConvertApplicationDataAttachments(service, item, exchangeItem, getChildren, cancellationToken);

		// Clearing and re-adding keeps the server's attachment set identical to the local list.
		// This relies on the attachments loaded when the item was bound.
		exchangeItem.Attachments.Clear();
		foreach (var attachment in item.Attachments)
		{
			exchangeItem.Attachments.AddFileAttachment(attachment.Filename, attachment.ContentStream);
		}

		exchangeItem.Update(ConflictResolutionMode.AutoResolve, true);
		// If the creation time was not loaded, as with a newly created Item, the item is bound
		// again to copy the server timestamps into the note. The method then returns the names of
		// the two local fields it changed.
		if (!exchangeItem.TryGetProperty(ItemSchema.DateTimeCreated, out _))
		{
			var newItem = Item.Bind(service, exchangeItem.Id, new PropertySet(ItemSchema.DateTimeCreated, ItemSchema.LastModifiedTime));
			item.DataObject.Created = newItem.DateTimeCreated;
			item.DataObject.LastModified = newItem.LastModifiedTime;
			return ["created", "lastModified"];
		}
		return [];
	}

	/// <summary>
	/// Returns null when offline; otherwise returns the summed count of notes re-downloaded. Only
	/// items with a UniqueId go into itemIds. Every per-folder search receives the whole id list,
	/// after that folder's local copies have been removed.
	/// </summary>
	public async Task<int?> RepairItemsAsync(IEnumerable<object> items)
	{
		if (!account.IsOnline)
		{
			return default;
		}

		var repairedCount = 0;
		var service = ((ExchangeAccount)account).ExchangeService;
		var repairItems = items.OfType<NoteItem>().ToList();
		var itemIds = repairItems.Where(u => u.DataObject.UniqueId is not null).Select(u => new ItemId(u.DataObject.UniqueId.ToString()!)).ToList();

		foreach (var folderItem in repairItems.GroupBy(i => i.Folder).ToList())
		{
			account.ItemRepositories.NoteRepository?.Remove(this, folderItem.Select(i => i.DataObject));
			repairedCount += await RunRequest((status, cancellationToken) =>
			{
				var context = new ItemSynchronizeContext<NoteItem, Storage.Note.Data.INoteRepositoryItem>(status, folderItem.Key);
				return System.Threading.Tasks.Task.FromResult(SearchAndDownloadNewItems(folderItem.Key, 0, service, itemIds, context, cancellationToken).Count);
			}, CancellationToken.None, OperationPriority.Normal, Protocols.Resources.Protocols.Common.SearchError);
		}

		return repairedCount;
	}
}
