/*
 * Declares one indexed attachment record: its own metadata, a copy of its parent item's type, id,
 * subject, date and folder, a flag set, and read-only thumbnail and text, on top of the folder,
 * synchronization and category contracts.
 */
using RenriVel.Mail;
using RenriVel.Storage.Data;
using System;

namespace RenriVel.Storage.IndexedAttachment.Data
{
    public interface IIndexedAttachmentRepositoryItem : IRepositoryItemWithFolder, ISynchronizableRepositoryItem, ICategorizableRepositoryItem
    {
        string Name { get; set; }

        long Size { get; set; }

        bool? Outgoing { get; set; }

        string ContentType { get; set; }

        string OriginalAttachmentId { get; set; }

        string SenderReceiverDisplayName { get; set; }

        string SenderReceiverEmailAddress { get; set; }

        int ParentItemType { get; set; }

        ulong ParentItemId { get; set; }

        string ParentItemSubject { get; set; }

        ulong ParentItemFolderId { get; set; }

        DateTime ParentItemDate { get; set; }

        IndexedAttachmentFlags Flags { get; set; }

        byte[] Thumbnail { get; }

        string Content { get; }

        /// <summary>
        /// Write-only through this interface, so callers can supply addresses but cannot read them
        /// back.
        /// </summary>
        MailAddressCollection Addresses { set; }
    }
}
