/*
 * Exposes a stored attachment record as an IAttachment tied to its parent item, with every
 * property read through to the record. The second constructor turns any IAttachment into a new
 * record: it copies the attachment's fields, uses Oid 0 and the parent's Oid, and gets the item
 * kind from TItem. ContentId is always null.
 */
using RenriVel.Attachments;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Attachment;
using RenriVel.Storage.Attachment.Data;
using RenriVel.Storage.Data;
using System;
using System.IO;

namespace RenriVel.Storage.Application.Attachment;

using AttachmentsItemType = RenriVel.Storage.Attachment.AttachmentsItemType;

public class AttachmentItem<TItem, TStorageItem>(AttachmentRepositoryItem storageItem, TItem parentItem)
    : IAttachment
    where TItem : Item<TItem, TStorageItem>, IItemCreation<TItem, TStorageItem>, IAttachmentsItem, new()
    where TStorageItem : class, IRepositoryItemWithFolder, ISynchronizableRepositoryItem, ICategorizableRepositoryItem
{
    /// <summary>
    /// Public and writable. Each property reads dataObject on every call, so assigning a new record
    /// here changes what all of them return.
    /// </summary>
    public TItem parentItem = parentItem;
    public AttachmentRepositoryItem dataObject = storageItem;

    /// <summary>
    /// GetItemType runs before the chained constructor, so an unsupported TItem throws here before
    /// anything is built.
    /// </summary>
    public AttachmentItem(IAttachment attachment, TItem parentItem)
        : this(new AttachmentRepositoryItem(0, parentItem.DataObject.Oid, GetItemType(typeof(TItem)),
                attachment.AttachmentType, attachment.Filename, attachment.Size, attachment.Description, attachment.ReferenceUri,
                attachment.ContentStream, attachment.ContentType), parentItem)
    { }

    internal static AttachmentsItemType GetItemType(Type type)
    {
        // Types are matched exactly with ==, so a subclass of a listed type does not match. Any
        // type not listed throws NotImplementedException.
        return type == typeof(ContactItem) ? AttachmentsItemType.Contact :
               type == typeof(EventItem) ? AttachmentsItemType.Event :
               type == typeof(TaskItem) ? AttachmentsItemType.Task :
               type == typeof(NoteItem) ? AttachmentsItemType.Note :
               type == typeof(IM.IMMessage) ? AttachmentsItemType.Chat :
               throw new NotImplementedException();
    }

    #region IAttachment implementation

    /// <inheritdoc/>
    public AttachmentType AttachmentType => dataObject.AttachmentType;

    /// <inheritdoc/>
    public string Filename => dataObject.Filename;

    /// <inheritdoc/>
    public long Size => dataObject.Size;

    /// <inheritdoc/>
    public string Description => dataObject.Description;

    /// <inheritdoc/>
    public Stream? ContentStream => dataObject.ContentStream;

    /// <inheritdoc/>
    public string ReferenceUri => dataObject.ReferenceUri;

    /// <inheritdoc/>
    public IAttachmentsItem ParentItem => parentItem;

    /// <inheritdoc/>
    public string ContentType => dataObject.ContentType;

    /// <summary>
    /// Unique identifier for this attachment object.
    /// </summary>
    public UInt64 Oid => dataObject.Oid;

    /// <inheritdoc/>
    public string? ContentId => null;
    #endregion
}
