using System;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Mail.Data
{
    /// <summary>
    /// A stored mail message: its envelope, its MIME structure and the state kept with it
    /// (flags, dates, download state, conversation, classification, categories).
    /// </summary>
    public interface IMailRepositoryItem : IRepositoryItemWithFolder, ISynchronizableRepositoryItem, ICategorizableRepositoryItem
    {
        /// <summary>
        /// Gets the message envelope.
        /// </summary>
        IMailEnvelope Envelope { get; }

        /// <summary>
        /// Gets the message body hierarchy of parts.
        /// </summary>
        IMimePart Structure { get; }

        /// <summary>
        /// Gets or sets the state of the message.
        /// </summary>
        new MailFlags Flags { get; set; }

        /// <summary>
        /// Gets the size of the complete message.
        /// </summary>
        long Size { get; }

        /// <summary>
        /// Count of operations performed on the message.
        /// </summary>
        long OperationsPerformed { get; }

        /// <summary>
        /// Total time spent editing the message.
        /// </summary>
        TimeSpan EditTime { get; }

        /// <summary>
        /// The account the message belongs to.
        /// </summary>
        string AccountId { get; set; }

        /// <summary>
        /// Time the message was received.
        /// </summary>
        DateTime ReceivedDate { get; }

        /// <summary>
        /// Times the user last replied to or forwarded the message.
        /// </summary>
        DateTime ReplyDate { get; set; }

        DateTime ForwardDate { get; set; }

        /// <summary>
        /// How much of the message has been downloaded from the server.
        /// </summary>
        MailDownloadState DownloadState { get; set; }

        /// <summary>
        /// The conversation the message belongs to, or null.
        /// </summary>
        ConversationId? ConversationId { get; set; }

        /// <summary>
        /// The conversation id the item was created or loaded with, before any unsaved change of ConversationId.
        /// </summary>
        ConversationId? PersistedConversationId { get; }

        /// <summary>
        /// Time after which a queued message may be sent.
        /// </summary>
        DateTime SendAfter { get; set; }

        /// <summary>
        /// Time from which the message is shown (a snoozed message is hidden until then).
        /// </summary>
        DateTime ShowAfterDate { get; set; }

        /// <summary>
        /// Classification of the message (primary, social, promotions...).
        /// </summary>
        MailClassification Classification { get; set; }

        /// <summary>
        /// Watch-for-reply times (ReplyNotifications): remind when a reply comes, or when none came by then.
        /// </summary>
        DateTime? NotifyWhenReplied { get; set; }

        DateTime? NotifyWhenNotReplied { get; set; }

        /// <summary>
        /// The user's own notes on the message (the "notes" column).
        /// </summary>
        string Notes { get; set; }
    }
}
