using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Runtime.CompilerServices;
using RenriVel.Mail;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Backup;
using RenriVel.Storage.Data;

namespace RenriVel.Storage.Mail.Data
{
    /// <summary>
    /// Store for mail items, their MIME parts, conversations, reply reminders, tags and
    /// classification.
    /// </summary>
    public interface IMailRepository : IRepository<IMailRepositoryItem>, IRepositoryBase, IDisposable,
        ICompactable, IBackupCapableRepository
    {
        event EventHandler<ItemEventArgs<IMailRepositoryItem>>? AttachmentDownloaded;
        /// <summary>
        /// Raised with the item and the conversation whose reply reminder changed.
        /// </summary>
        event EventHandler<(IMailRepositoryItem item, ConversationId conversationId)>?
            ReplyNotificationConversationUpdated;
        event EventHandler<ConversationId>? SnoozedConversationUpdated;

        /// <summary>
        /// Part-level setters address a part by its name within the item.
        /// </summary>
        void SetPartSynchronizationKey(IMailRepositoryItem item, string name, object synchronizationKey);
        void SetPartHeader(IMailRepositoryItem item, string name, Stream header);
        /// <summary>
        /// The encoded flag records whether the stream still carries its transfer encoding.
        /// </summary>
        void SetPartContent(IMailRepositoryItem item, string name, Stream content, bool encoded);
        void EnableGmailOptimization(ulong allItemsFolderId);
        /// <summary>
        /// The lists are passed as delegates so the current settings are read each time they are
        /// needed.
        /// </summary>
        void SetTagsFilterSettings(Func<IReadOnlyList<string>> blacklist, Func<IReadOnlyList<string>> whitelist);
        void RemoveAllMessageBodies();
        /// <summary>
        /// Returns the number of messages whose flag was set.
        /// </summary>
        int SetHasServerTagsFlagForMessagesWithTags();
        /// <summary>
        /// Either date may be null, so a reminder can cover only the replied case or only the
        /// not-replied case.
        /// </summary>
        void StoreReplyNotificationMessageId(string messageId, DateTime? notifyWhenReplied,
            DateTime? notifyWhenNotReplied);
        int PartSizeLimit { get; }
        IEnumerable<MailAddress> FindMailAddresses(string part);

        /// <summary>
        ///     Saves the classification for the specified items.
        /// </summary>
        /// <param name="items">The items to classify.</param>
        void Classify(IEnumerable<IMailRepositoryItem> items);

        /// <summary>
        ///     Saves a new classification on the specified items. This member overrides
        ///     any existing classifications on the specified items.
        /// </summary>
        /// <param name="items">The items to classify.</param>
        /// <param name="classification">The new classification to store.</param>
        void Classify(IEnumerable<IMailRepositoryItem> items,
            MailClassification classification);

        /// <summary>
        /// Enables the retrieval of <see cref="IConversationRepositoryItem"/> instance for the specified <paramref name="conversationId"/>.
        /// </summary>
        /// <param name="conversationId">The conversation identifier whose associated <see cref="IConversationRepositoryItem" /> should be retrieved.</param>
        /// <returns>The <see cref="IConversationRepositoryItem"/> instance with the specified <paramref name="conversationId"/>, or <c>null</c> if no such conversation exists.</returns>
        IConversationRepositoryItem? FindConversation(ConversationId conversationId);

        /// <summary>
        /// Attempts to find the part with the specified name.
        /// </summary>
        /// <param name="item">The repository item</param>
        /// <param name="name">The name of the part to retrieve.</param>
        /// <param name="part">When this method returns, contains the part with the specified <paramref name="name"/>, if it was found; otherwise <c>null</c>.</param>
        /// <returns><c>true</c> if the part with the specified <paramref name="name"/> was found; otherwise <c>false</c>.</returns>
        bool TryFindPart(IMailRepositoryItem item, string name, [NotNullWhen(true)] out IStoredMimePart? part);
    }
}

namespace RenriVel.Storage.Mail
{
    /// <summary>
    /// Describes different mail conversation types
    /// </summary>
    public enum ConversationKind : int
    {
        /// <summary>
        /// Stored as int values; renumbering them would change the meaning of existing data.
        /// </summary>
        Undefined = 0,
        Deleted = 1,
        Spam = 2,
        // The conversations of sent mail, grouped with the replies they belong to.
        Grouped = 3,
        // Conversations whose id the mail server gave.
        Server = 4
    }

    /// <summary>
    /// Describes the type of recipient address.
    /// </summary>
    [Flags]
    public enum MailAddressType
    {

        /// <summary>
        /// An address specified in the From field.
        /// </summary>
        From = 2,

        /// <summary>
        /// An address specified in the Sender field.
        /// </summary>
        Sender = 4,

        /// <summary>
        /// An address specified in the Reply-To field.
        /// </summary>
        ReplyTo = 8,

        /// <summary>
        /// An address specified in the To field.
        /// </summary>
        To = 16,

        /// <summary>
        /// An address specified in the Cc field.
        /// </summary>
        Cc = 32,

        /// <summary>
        /// An address specified in the Bcc field.
        /// </summary>
        Bcc = 64
    }

    /// <summary>
    /// Represents a mail's sync state.
    /// </summary>
    public enum MailSyncState
    {
        /// <summary>
        /// Indicates an unknown state.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// The mail is in step with the server; every state above it is pending.
        /// </summary>
        Synchronized = 0,

        /// <summary>
        /// The mail has not been uploaded to the server.
        /// </summary>
        NotUploaded = 1,

        /// <summary>
        /// The mail has been moved to another folder after it was uploaded.
        /// </summary>
        Moved = 2
    }

}
