/*
 * Read model of a conversation, aggregated over its messages: dates, flags such as attachments,
 * signing, encryption, pinning, snoozing and tracking pixels, people, categories, the folders
 * involved, and a preview taken from the message named by PreviewOid. Most members are read-only;
 * IsFlagged, ContainsImip, HasNotes, IsUnread and IsRecent have setters, so those states can be
 * changed on the item itself.
 */
using System;
using System.Collections.Generic;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Mail.Data
{
    /// <summary>
    /// Summary of a whole conversation as the mail repository gives it out: aggregate flags, people,
    /// categories and a preview of one message (PreviewOid).
    /// </summary>
    public interface IConversationRepositoryItem : IRepositoryItemWithFolder, ISynchronizableRepositoryItem
    {
        ConversationId ConversationId { get; }
        DateTime Date { get; }
        DateTime ReceivedDate { get; }
        DateTime ShowAfterDate { get; }
        DateTime ImipDate { get; }
        DateTime ImipEndDate { get; }
        bool HasAttachments { get; }
        bool HasSignedMessages { get; }
        bool HasEncryptedMessages { get; }
        bool HasPinnedMessages { get; }
        /// <summary>
        /// Nullable, so a conversation can carry no reply-notification time at all.
        /// </summary>
        DateTime? ReplyNotification { get; }
        bool HasNotRepliedNotificationMessages { get; }
        bool HasSnoozedMessages { get; }
        bool HasTrackingPixelMessages { get; }
        bool IsFlagged { get; set; }
        bool ContainsImip { get; set; }
        bool HasNotes { get; set; }
        bool IsUnread { get; set; }
        bool IsRecent { get; set; }
        IList<ConversationPerson> Senders { get; }
        IList<ConversationPerson> Recipients { get; }
        ISet<string> CategoryNames { get; }
        MailClassification Classification { get; }
        string Subject { get; }
        /// <summary>
        /// A count over the whole conversation, separate from the single message shown in the
        /// preview.
        /// </summary>
        long MessageCount { get; }
        IList<ulong> Folders { get; }
        ulong PreviewOid { get; }
        DateTime PreviewReceivedDate { get; }
        bool PreviewIsReadOrSnoozed { get; }
        string Preview { get; }
        MailSyncState SyncState { get; }
    }
}
