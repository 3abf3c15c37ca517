/*
 * Wraps an attachment repository record as an IAttachment owned by a contact, event or task item.
 * It either wraps an existing record or builds a new one from another attachment. A new record
 * takes that attachment's metadata and content bytes, is linked to the parent's Oid and gets Oid
 * 0. The Filename and Description setters change the record inside the parent's BeginUpdate and
 * EndUpdate calls, naming the changed field through UpdateField. Modify writes the record to the
 * attachment repository, with the field list taken from the update action, only when its Oid is
 * nonzero.
 */
using System;
using System.IO;
using RenriVel.Attachments;
using RenriVel.Mail.Streams;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Attachment.Data;
using RenriVel.Storage.Data;
using RenriVel.Utils;

namespace RenriVel.Storage.Application.Attachment
{
    public class AttachmentItem<TItem, TStorageItem> : IAttachment
        where TItem : Item<TItem, TStorageItem>, IAttachmentsItem, new()
        where TStorageItem : class, IRepositoryItemWithFolder, IRepositoryItemWithAccount, ISynchronizableRepositoryItem
    {
        internal TItem parentItem;

        /// <summary>
        /// Backing repository record: every property reads through it, and the setters change it
        /// before reporting to the parent.
        /// </summary>
        internal AttachmentRepositoryItem dataObject;

        public AttachmentItem(AttachmentRepositoryItem storageItem, TItem parentItem)
        {
            this.dataObject = storageItem;

            this.parentItem = parentItem;
        }

        public AttachmentItem(IAttachment attachment, TItem parentItem)
        {
            ScatteredMemoryStream scatteredStream = new ScatteredMemoryStream();

            // The source content stream is copied into a scattered memory stream, whose ToArray
            // result becomes the new record's content.
            Utils.Utils.CopyStream(attachment.ContentStream, scatteredStream);

            this.parentItem = parentItem;

            // Oid 0 marks a record that has not been stored yet; Modify skips such records.
            this.dataObject = new AttachmentRepositoryItem(0, parentItem.DataObject.Oid, GetItemType(typeof(TItem)), attachment.AttachmentType, attachment.Filename, attachment.Size, attachment.Description, attachment.ReferenceUri, scatteredStream.ToArray());
        }

        /// <summary>
        /// Matches the exact type only, so a subclass of ContactItem, EventItem or TaskItem, like
        /// any other type, throws NotImplementedException.
        /// </summary>
        internal static AttachmentsItemType GetItemType(Type type)
        {
            if (type == typeof(ContactItem))
            {
                return AttachmentsItemType.Contact;
            }
            else if (type == typeof(EventItem))
            {
                return AttachmentsItemType.Event;
            }
            else if (type == typeof(TaskItem))
            {
                return AttachmentsItemType.Task;
            }

            throw new NotImplementedException();
        }

        public AttachmentType AttachmentType { get { return dataObject.AttachmentType; } }

        public string Filename
        {
            get { return dataObject.Filename; }
            set
            {
                // An equal value skips the whole update bracket, so setting the same filename
                // reports no change to the parent.
                if (Filename != value)
                {
                    parentItem.BeginUpdate();

                    dataObject.Filename = value;

                    // The field name "filename" tells the parent which column of this attachment
                    // changed.
                    parentItem.UpdateField(this, "filename");

                    parentItem.EndUpdate();
                }
            }
        }

        public long Size { get { return dataObject.Size; } }

        public string Description
        {
            get { return dataObject.Description; }
            set
            {
                // As with Filename, an unchanged description leaves the parent untouched.
                if (Description != value)
                {
                    parentItem.BeginUpdate();

                    dataObject.Description = value;

                    parentItem.UpdateField(this, "description");

                    parentItem.EndUpdate();
                }
            }
        }

        public Stream ContentStream { get { return dataObject.ContentStream; } }

        public string ReferenceUri { get { return dataObject.ReferenceUri; } }

        public IAttachmentsItem ParentItem { get { return parentItem; } }

        internal void Modify(ItemUpdateAction action)
        {
            // A record with Oid 0 has never been stored, so nothing is sent to the repository for
            // it.
            if (this.dataObject.Oid != 0)
            {
                RepositoryFactory.AttachmentRepository.Modify(new AttachmentRepositoryItem[] { dataObject }, action.Fields);
            }
        }
    }
}
