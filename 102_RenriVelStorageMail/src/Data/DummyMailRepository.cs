/*
 * Provides an IMailRepository that has no storage behind it, reached through the shared static
 * Value instance. Its reply-notification and snooze events discard any subscriber, and its filter
 * and optimization settings are ignored. Calls that would read or write mail data throw
 * NotImplementedException. SetPartContent raises AttachmentDownloaded before it throws.
 */
using System;
using RenriVel.Storage.Data;
using RenriVel.Mail;
using System.Collections.Generic;
using RenriVel.HtmlConversion;
using System.IO;
using RenriVel.Attachments;
using RenriVel.Mail.Classification;
using RenriVel.Streams;
using System.Diagnostics.CodeAnalysis;
using RenriVel.Utils.Text;

namespace RenriVel.Storage.Mail.Data
{
    /// <summary>
    /// Dummy <see cref="IMailRepository"/> without any storage behind it.
    /// </summary>
    public class DummyMailRepository : DummyRepository<IMailRepositoryItem>, IMailRepository
    {
        /// <summary>
        /// A fixed limit of 1000000000, which is not checked anywhere in this class.
        /// </summary>
        public int PartSizeLimit { get; } = 1000000000;

        /// <summary>
        /// Protected, so outside code uses Value or a subclass instead of creating its own
        /// instance.
        /// </summary>
        protected DummyMailRepository()
        {
        }

        /// <summary>
        /// new hides the base class's static Value, so this exposes a DummyMailRepository typed as
        /// IMailRepository.
        /// </summary>
        public new static IMailRepository Value = new DummyMailRepository();
        public event EventHandler<ItemEventArgs<IMailRepositoryItem>> AttachmentDownloaded;
        /// <summary>
        /// Empty add and remove accessors mean subscribing has no effect and the event is never
        /// raised.
        /// </summary>
        public event EventHandler<(IMailRepositoryItem, ConversationId)> ReplyNotificationConversationUpdated
        {
            add { }
            remove { }
        }

        public event EventHandler<ConversationId> SnoozedConversationUpdated
        {
            add { }
            remove { }
        }

        void IMailRepository.EnableGmailOptimization(ulong allItemsFolderId)
        {
        }

        public void SetTagsFilterSettings(Func<IReadOnlyList<string>> blacklist, Func<IReadOnlyList<string>> whitelist)
        {
        }

        void IMailRepository.SetPartContent(IMailRepositoryItem item, string name, Stream content, bool encoded)
        {
            // The event is raised first, so subscribers are notified even though the call then
            // throws.
            this.AttachmentDownloaded?.Invoke(this, new ItemEventArgs<IMailRepositoryItem>(item));
            throw new NotImplementedException();
        }

        void IMailRepository.SetPartHeader(IMailRepositoryItem item, string name, Stream header)
        {
            throw new NotImplementedException();
        }

        void IMailRepository.SetPartSynchronizationKey(IMailRepositoryItem item, string name, object synchronizationKey)
        {
            throw new NotImplementedException();
        }

        void IMailRepository.RemoveAllMessageBodies()
        {
            throw new NotImplementedException();
        }

        int IMailRepository.SetHasServerTagsFlagForMessagesWithTags()
        {
            throw new NotImplementedException();
        }

        void IMailRepository.StoreReplyNotificationMessageId(string messageId, DateTime? notifyWhenReplied, DateTime? notifyWhenNotReplied)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Throws instead of returning false, so callers cannot use this as a plain "not found"
        /// lookup.
        /// </summary>
        public bool TryFindPart(IMailRepositoryItem item, string name, [NotNullWhen(true)] out IStoredMimePart part)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<MailAddress> FindMailAddresses(string part)
        {
            throw new NotImplementedException();
        }

        public void Classify(IEnumerable<IMailRepositoryItem> items)
        {
            throw new NotImplementedException();
        }

        public void Classify(IEnumerable<IMailRepositoryItem> items, MailClassification classification)
        {
            throw new NotImplementedException();
        }

        public IConversationRepositoryItem FindConversation(ConversationId conversationId)
        {
            throw new NotImplementedException();
        }
    }
}
