using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using RenriVel.Accounts;
using RenriVel.Mail;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.UI.InAppNotifications;

namespace RenriVel.Protocols.Common
{
    /// <summary>
    /// The base of the synchronizable accounts that receive mail: classification of the received
    /// mail, prefetch of new mail and the reply-notification settings of the mail sent through
    /// servers that store the sent copy themselves.
    /// </summary>
    public abstract class SynchronizableMailAccount : SynchronizableAccount, ISynchronizableMailAccount
    {
        private readonly object replyNotificationLock = new object();
        private readonly HashSet<MessageId> replyNotificationMessageIds = new HashSet<MessageId>();

        protected SynchronizableMailAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IAccountConfiguration configuration, IInteractionController controller)
            : base(localDataStore, roamingDataStore, bindingAccount, configuration, controller)
        {
        }

        /// <summary>Gets whether received mail is classified locally, without the server.</summary>
        public virtual bool ClassifyOffline => true;

        /// <summary>Gets whether new mail in the inbox is downloaded whole as soon as it is listed.</summary>
        public virtual bool PrefetchNewMailsInInbox => true;

        /// <summary>
        /// Classifies the items with the account's classifier and saves their classification.
        /// </summary>
        public virtual Task ClassifyAsync(Folder folder, IEnumerable<IMailRepositoryItem> items, IProgress<int>? progress, CancellationToken cancellationToken)
        {
            var repository = ItemRepositories.MailRepository;
            if (repository == null || items == null)
                return Task.CompletedTask;

            var itemList = items as IReadOnlyList<IMailRepositoryItem> ?? items.ToList();
            return Task.Run(() =>
            {
                cancellationToken.ThrowIfCancellationRequested();
                repository.Classify(itemList);
                progress?.Report(itemList.Count);
            }, cancellationToken);
        }

        /// <summary>
        /// Remembers the Message-Id of a sent mail (the provided one, else the mail's own), so the
        /// reply notification follows the copy the server stores. Returns whether it was remembered,
        /// i.e. whether the Sent folder should be synchronized to fetch that copy.
        /// </summary>
        public bool StoreMessageIdReplyNotificationSettings(MailItem mailItem, MessageId providedId = null)
        {
            var messageId = providedId ?? mailItem?.MessageId;
            if (messageId == null)
                return false;

            lock (replyNotificationLock)
            {
                return replyNotificationMessageIds.Add(messageId);
            }
        }

        /// <summary>Called when the user dismissed an in-app notification of this account.</summary>
        public virtual void InAppNotificationDismissed(IAccountInAppNotification notification)
        {
        }

        /// <summary>Called when the user chose an action of an in-app notification of this account.</summary>
        public virtual void InAppNotificationActionExecuted(IAccountInAppNotification notification, string id, int index)
        {
        }
    }
}
