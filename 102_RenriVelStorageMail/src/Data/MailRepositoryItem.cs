/*
 * Stored mail record. The envelope, structure, size, operation count, edit time, received date and
 * category set are captured at construction, and the rest is settable state the store keeps. The
 * short constructor delegates to the full one with oid 0, a show-after date equal to the received
 * date, and MailClassification.None. PersistedConversationId is fixed to the conversation id given
 * at construction, so comparing it with ConversationId shows whether the conversation changed
 * before saving. Flags is shared with the ISynchronizableRepositoryItem view through enum casts.
 */
using System;
using System.Collections.Generic;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Mail.Data
{
    /// <summary>
    /// A stored mail message record: envelope, MIME structure and the state the store keeps with it.
    /// Copy gives a detached record (own category set) with the same oid.
    /// </summary>
    public class MailRepositoryItem : RepositoryItem, IMailRepositoryItem
    {
        private readonly IMailEnvelope envelope;
        private readonly IMimePart structure;
        private readonly long size;
        private readonly long operationsPerformed;
        private readonly TimeSpan editTime;
        private readonly DateTime receivedDate;
        /// <summary>
        /// A HashSet built from the given names, so duplicates collapse and the caller's sequence
        /// is not shared; CategoryNames exposes this same set, and changes to it change the item.
        /// </summary>
        private readonly ISet<string> categoryNames;

        /// <summary>
        /// Example: a message received at 09:00 gets oid 0, ShowAfterDate 09:00 and no
        /// classification.
        /// </summary>
        public MailRepositoryItem(IMailEnvelope envelope, IMimePart structure, MailFlags flags, long size, long operationsPerformed,
            TimeSpan editTime, string accountId, ulong folderId, UniqueId uniqueId, VersionId versionId, ulong synchronizationFlags,
            ulong oldFolderId, DateTime receivedDate, DateTime replyDate, DateTime forwardDate, MailDownloadState downloadState,
            ConversationId? conversationId, DateTime sendAfter, IEnumerable<string> categoryNames)
            : this(0, envelope, structure, flags, size, operationsPerformed, editTime, accountId, folderId, uniqueId, versionId,
                synchronizationFlags, oldFolderId, receivedDate, replyDate, forwardDate, downloadState, conversationId, sendAfter,
                categoryNames, receivedDate, MailClassification.None)
        {
        }

        /// <summary>
        /// A new message is shown from its received date (it is not snoozed) and has no
        /// classification yet, unless given.
        /// </summary>
        public MailRepositoryItem(ulong oid, IMailEnvelope envelope, IMimePart structure, MailFlags flags, long size, long operationsPerformed,
            TimeSpan editTime, string accountId, ulong folderId, UniqueId uniqueId, VersionId versionId, ulong synchronizationFlags,
            ulong oldFolderId, DateTime receivedDate, DateTime replyDate, DateTime forwardDate, MailDownloadState downloadState,
            ConversationId? conversationId, DateTime sendAfter, IEnumerable<string> categoryNames, DateTime showAfterDate,
            MailClassification classification)
            : base(oid)
        {
            this.envelope = envelope;
            this.structure = structure;
            this.Flags = flags;
            this.size = size;
            this.operationsPerformed = operationsPerformed;
            this.editTime = editTime;
            this.AccountId = accountId;
            this.FolderId = folderId;
            this.UniqueId = uniqueId;
            this.VersionId = versionId;
            this.SynchronizationFlags = synchronizationFlags;
            this.OldFolderId = oldFolderId;
            this.receivedDate = receivedDate;
            this.ReplyDate = replyDate;
            this.ForwardDate = forwardDate;
            this.DownloadState = downloadState;
            this.ConversationId = conversationId;
            // Set once here and never changed; only ConversationId follows later edits.
            this.PersistedConversationId = conversationId;
            this.SendAfter = sendAfter;
            // The HashSet constructor throws ArgumentNullException when categoryNames is null.
            this.categoryNames = new HashSet<string>(categoryNames);
            this.ShowAfterDate = showAfterDate;
            this.Classification = classification;
        }

        public IMailEnvelope Envelope => this.envelope;

        public IMimePart Structure => this.structure;

        public MailFlags Flags { get; set; }

        /// <summary>
        /// The same bits seen as the item flags every stored item has (Deleted, HasAttachments...).
        /// </summary>
        ItemFlags ISynchronizableRepositoryItem.Flags
        {
            // The cast keeps the same bit pattern, so both views read and write one stored value.
            get => (ItemFlags)this.Flags;
            set => this.Flags = (MailFlags)value;
        }

        public long Size => this.size;

        public long OperationsPerformed => this.operationsPerformed;

        public TimeSpan EditTime => this.editTime;

        public string AccountId { get; set; }

        public ulong FolderId { get; set; }

        /// <summary>
        /// Not taken by either constructor, so it starts at 0; Copy carries it over explicitly.
        /// </summary>
        public ulong MoveFolderId { get; set; }

        public UniqueId UniqueId { get; set; }

        public VersionId VersionId { get; set; }

        public ulong SynchronizationFlags { get; set; }

        public ulong OldFolderId { get; set; }

        public DateTime ReceivedDate => this.receivedDate;

        public DateTime ReplyDate { get; set; }

        public DateTime ForwardDate { get; set; }

        public MailDownloadState DownloadState { get; set; }

        public ConversationId? ConversationId { get; set; }

        public ConversationId? PersistedConversationId { get; }

        public DateTime SendAfter { get; set; }

        public DateTime ShowAfterDate { get; set; }

        public MailClassification Classification { get; set; }

        public ISet<string> CategoryNames => this.categoryNames;

        public DateTime? NotifyWhenReplied { get; set; }

        public DateTime? NotifyWhenNotReplied { get; set; }

        public string Notes { get; set; }

        /// <summary>
        /// Envelope and structure are shared by reference, while the category set is rebuilt by the
        /// constructor. Members the constructor does not take are copied through the initializer.
        /// </summary>
        public override IRepositoryItem Copy()
        {
            // The copy has no oid, so it stores as a new item (as the other stored items' copies do).
            return new MailRepositoryItem(0, this.envelope, this.structure, this.Flags, this.size, this.operationsPerformed,
                this.editTime, this.AccountId, this.FolderId, this.UniqueId, this.VersionId, this.SynchronizationFlags, this.OldFolderId,
                this.receivedDate, this.ReplyDate, this.ForwardDate, this.DownloadState, this.ConversationId, this.SendAfter,
                this.categoryNames, this.ShowAfterDate, this.Classification)
            {
                MoveFolderId = this.MoveFolderId,
                NotifyWhenReplied = this.NotifyWhenReplied,
                NotifyWhenNotReplied = this.NotifyWhenNotReplied,
                Notes = this.Notes
            };
        }
    }
}
