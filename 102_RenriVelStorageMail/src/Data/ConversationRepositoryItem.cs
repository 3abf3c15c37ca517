/*
 * Holds a conversation summary as one repository item: read, flag and attachment state, senders
 * and recipients, category names, dates, preview data and folder ids, all passed in through one
 * constructor. Callers in the same assembly can change most properties, while the flagged, iMIP,
 * notes, unread and recent states can be set by any caller. The folder and synchronization members
 * are implemented explicitly. The folder ids and flags read as zero, the unique id comes from the
 * conversation id, and every setter among them throws NotSupportedException. Copy builds a new
 * item with new collections, so adding or removing entries on the copy leaves the source's lists
 * and sets unchanged.
 */
using System;
using System.Collections.Generic;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Mail.Data
{
    public class ConversationRepositoryItem : RepositoryItem, IConversationRepositoryItem
    {
        /// <summary>
        /// Backing field for CategoryNames. The constructor stores the caller's set as given, so
        /// its comparer is the caller's choice, while Copy always rebuilds it with
        /// OrdinalIgnoreCase.
        /// </summary>
        private ISet<string> categoryNames;

        /// <summary>
        /// Stores every argument unchanged and does no validation. lastReplyNotificationMessage
        /// becomes ReplyNotification. Copy passes values in this exact parameter order, so a new
        /// field must be added to both places in the same position.
        /// </summary>
        public ConversationRepositoryItem(ulong oid, ConversationId conversationId, bool isUnread, bool isRecent,
            bool isFlagged, bool hasAttachments, bool hasSignedMessages, bool hasEncryptedMessages, bool hasPinnedMessages,
            DateTime? lastReplyNotificationMessage, bool hasNotRepliedNotificationMessages, bool hasSnoozedMessages,
            bool hasTrackingPixelMessages, IList<ConversationPerson> senders, IList<ConversationPerson> recipients,
            ISet<string> categoryNames, MailClassification classification, string subject, DateTime date, DateTime receivedDate, long messageCount, IList<ulong> folders, DateTime showAfterDate,
            ulong previewOid, bool previewIsReadOrSnoozed, DateTime previewReceivedDate, string preview, bool containsImip, DateTime imipDate, DateTime imipEndDate, bool hasNotes, MailSyncState syncState) :
            base(oid)
        {
            ConversationId = conversationId;
	        IsUnread = isUnread;
            IsRecent = isRecent;
            IsFlagged = isFlagged;
            HasAttachments = hasAttachments;
            HasSignedMessages = hasSignedMessages;
            HasEncryptedMessages = hasEncryptedMessages;
            HasPinnedMessages = hasPinnedMessages;
            ReplyNotification = lastReplyNotificationMessage;
            HasNotRepliedNotificationMessages = hasNotRepliedNotificationMessages;
            HasSnoozedMessages = hasSnoozedMessages;
            HasTrackingPixelMessages = hasTrackingPixelMessages;
            Senders = senders;
            Recipients = recipients;
            this.categoryNames = categoryNames;
            Classification = classification;
            Subject = subject;
            Date = date;
            ReceivedDate = receivedDate;
            MessageCount = messageCount;
            Folders = folders;
            ShowAfterDate = showAfterDate;
            PreviewOid = previewOid;
            PreviewIsReadOrSnoozed = previewIsReadOrSnoozed;
            PreviewReceivedDate = previewReceivedDate;
            Preview = preview;
            ContainsImip = containsImip;
            ImipDate = imipDate;
            ImipEndDate = imipEndDate;
            HasNotes = hasNotes;
            SyncState = syncState;
        }
        
        public ConversationId ConversationId { get; private set; }

        public DateTime Date { get; internal set; }

        public DateTime ReceivedDate { get; internal set; }

        public DateTime ShowAfterDate { get; internal set; }
        
        public DateTime ImipDate { get; internal set; }
        
        public DateTime ImipEndDate { get; internal set; }

        public bool HasAttachments { get; internal set; }

        public bool HasSignedMessages { get; internal set; }
        
        public bool HasEncryptedMessages { get; internal set; }
        
        public bool HasPinnedMessages { get; internal set; }

        public DateTime? ReplyNotification { get; internal set; }

        public bool HasNotRepliedNotificationMessages { get; internal set; }

        public bool HasSnoozedMessages { get; internal set; }

        public bool HasTrackingPixelMessages { get; internal set; }

        /// <summary>
        /// Unlike the internal setters above, these five states can be changed by any caller,
        /// including on an item returned by Copy.
        /// </summary>
        public bool IsFlagged { get; set; }
        
        public bool ContainsImip { get; set; }

        public bool HasNotes { get; set; }
        
        public bool IsUnread { get; set; }
        public bool IsRecent { get; set; }

        public IList<ConversationPerson> Senders { get; internal set; }

        public IList<ConversationPerson> Recipients { get; internal set; }

        public ISet<string> CategoryNames
        {
            get => categoryNames;
            internal set => categoryNames = value;
        }

        public MailClassification Classification { get; internal set; }

        public string Subject { get; private set; }

        public long MessageCount { get; internal set; }

        public IList<ulong> Folders { get; internal set; }

        public ulong PreviewOid { get; internal set; }

        public DateTime PreviewReceivedDate { get; internal set; }

        public bool PreviewIsReadOrSnoozed { get; internal set; }

        public string Preview { get; internal set; }

        public MailSyncState SyncState { get; internal set; }

        /// <summary>
        /// A conversation keeps its folders in Folders, so this single folder id always reads 0 and
        /// assigning it throws; MoveFolderId behaves the same way.
        /// </summary>
        ulong IRepositoryItemWithFolder.FolderId
        {
            get { return 0UL; }
            set { throw new NotSupportedException(); }
        }

        ulong IRepositoryItemWithFolder.MoveFolderId
        {
            get { return 0UL; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The flags always read as 0, so any flag test against this interface sees no bits set.
        /// </summary>
        ItemFlags ISynchronizableRepositoryItem.Flags
        {
            get { return 0; }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// The string form of ConversationId is cast to UniqueId. The null-conditional operator
        /// passes null to that cast when ConversationId is null.
        /// </summary>
        UniqueId ISynchronizableRepositoryItem.UniqueId
        {
            get { return (UniqueId)ConversationId?.ToString(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// VersionId, SynchronizationFlags and OldFolderId have no value for a conversation, so
        /// both reading and writing them throw.
        /// </summary>
        VersionId ISynchronizableRepositoryItem.VersionId
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        ulong ISynchronizableRepositoryItem.SynchronizationFlags
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        ulong ISynchronizableRepositoryItem.OldFolderId
        {
            get { throw new NotSupportedException(); }
            set { throw new NotSupportedException(); }
        }

        /// <summary>
        /// Copies the scalar values directly. Senders, Recipients, CategoryNames and Folders go
        /// into new List and HashSet instances, but the ConversationPerson objects are shared with
        /// the source. All four collections must be non-null, because these constructors throw
        /// ArgumentNullException on null. The copied category set ignores case, so names such as
        /// "Work" and "work" collapse into one entry.
        /// </summary>
        public override IRepositoryItem Copy()
        {
            return new ConversationRepositoryItem(
                Oid,
                ConversationId,
                IsUnread,
	            IsRecent,
                IsFlagged,
                HasAttachments,
                HasSignedMessages,
                HasEncryptedMessages,
                HasPinnedMessages,
                ReplyNotification,
                HasNotRepliedNotificationMessages,
                HasSnoozedMessages,
                HasTrackingPixelMessages,
                new List<ConversationPerson>(Senders),
                new List<ConversationPerson>(Recipients),
                new HashSet<string>(CategoryNames, StringComparer.OrdinalIgnoreCase),
                Classification,
                Subject,
                Date,
                ReceivedDate,
                MessageCount,
                new List<ulong>(Folders),
                ShowAfterDate,
                PreviewOid,
                PreviewIsReadOrSnoozed,
                PreviewReceivedDate,
                Preview,
                ContainsImip,
                ImipDate,
                ImipEndDate,
                HasNotes,
                SyncState);
        }
    }
}
