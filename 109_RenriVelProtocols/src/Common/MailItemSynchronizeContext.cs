/*
 * Stores mail items received during synchronization into the folder, adjusting each message as it
 * passes into the base store. Folder type decides the extra flags and the conversation kind.
 * Inbox-like folders may mark messages as recent, based on the account creation time and the
 * previous sync finish time. After the base store returns, iMIP messages found on the way are
 * processed. New visible messages in Inbox or Spam are then passed to the binding account.
 */
using System;
using System.Buffers;
using System.Threading;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Schedule.Imip;
using RenriVel.Utils.Threading;
using System.Collections.Generic;
using System.Linq;

namespace RenriVel.Protocols.Common
{
	/// <summary>
	/// A mail item context with extra mail item handling.
	/// </summary>
	public class MailItemSynchronizeContext : ItemSynchronizeContext<MailItem, IMailRepositoryItem>
    {
        private readonly CancellationToken cancellationToken;

        /// <summary>
        /// Only messages newly stored in these folder types are reported to the binding account at
        /// the end of StoreItems.
        /// </summary>
        private readonly SpecialFolderType[] FolderTypesToRaiseOnReceivedMessage = [ SpecialFolderType.Spam, SpecialFolderType.Inbox ];

        public MailItemSynchronizeContext(WorkerStatus workerStatus, Folder folder, CancellationToken cancellationToken = default)
            : base(workerStatus, folder)
        { 
            // Kept so that iMIP processing of received messages can be cancelled by the caller of
            // the synchronization.
            this.cancellationToken = cancellationToken;
        }

        protected override long GetSize(MailItem item)
        {
            return item.Size;
        }

        protected override void StoreItems(SynchronizationType synchronizationType, IEnumerable<MailItem> newItems, Dictionary<UniqueId, VersionId> uniqueIdToVersionId, Dictionary<UniqueId, ulong>? uniqueIdToOid)
        {
            List<MailItem> newItemsList = [];
            List<MailItem>? imipMessagesList = null;
            // Messages in Draft or Outbox get IgnoreWhenComposingCount added to their flags;
            // elsewhere nothing is added, since default is no flags.
            MailFlags mailFlags = Folder.SpecialType is SpecialFolderType.Draft or SpecialFolderType.Outbox
                    ? MailFlags.IgnoreWhenComposingCount : default;
            // The kind set here is applied to every stored item, overwriting any kind an existing
            // conversation id already had.
            ConversationKind ckind = Folder.SpecialType switch
            {
                SpecialFolderType.Trash => ConversationKind.Deleted,
                SpecialFolderType.Spam => ConversationKind.Spam,
                _ => ConversationKind.Undefined
            };
            // One shared instance with no Id string, given to every item that arrives without a
            // usable conversation id.
            ConversationId conversationId = new(null, ckind);

            bool folderSupportsRecent = false;
            // With the limit at MaxValue no received date can exceed it, so recent marking stays
            // off unless the account settings below enable it.
            DateTime recentMessagesTimeLimit = DateTime.MaxValue;
            if (Folder.SpecialType is SpecialFolderType.Inbox or SpecialFolderType.Spam or SpecialFolderType.LowPriorityInbox)
            {
                if (Folder.Account is SynchronizableMailAccount account
                    && account.Controller.MarkMessagesRecent)
                {
                    // The lower bound starts at the account creation time, so messages received
                    // before the account existed are never marked recent.
                    recentMessagesTimeLimit = account.Configuration.CreationTime;

                    // Check dataObject for last finished-time
                    // Mark messages as recent if received later than 5 seconds before the previous sync finished
                    if (Folder.dataObject.Properties.TryGetValue("lastSyncFinishedAt", out long lastSyncFinishedAt))
                    {
                        // The stored value is read as UTC ticks; if the last sync finished at T,
                        // the limit becomes T minus 5 seconds, and it replaces the creation time
                        // only when it is later.
                        DateTime t = new DateTime(lastSyncFinishedAt, DateTimeKind.Utc).AddSeconds(-5);
                        if (t > recentMessagesTimeLimit)
                        {
                            recentMessagesTimeLimit = t;
                        }
                    }
                    folderSupportsRecent = true;
                }
            }

            // Null items are dropped, and the Select body runs lazily, once per item, as the
            // sequence is enumerated; the two lists below are filled only for items the base store
            // walks through.
            base.StoreItems(synchronizationType, newItems.Where(i => i is not null).Select(i =>
            {
                i.DataObject.Flags |= mailFlags;
                if (ImipProcessor.IsImipByHeader(i))
                {
                    imipMessagesList ??= [];
                    imipMessagesList.Add(i);
                }
                // Notifications are kept only on drafts; every other stored message has them
                // cleared.
                if (i.HasAnyNotification && !i.Flags.HasFlag(MailFlags.Draft))
                {
                    i.ClearNotifications();
                }
                // A null conversation id or one whose Id is empty or whitespace gets the shared
                // folder-level id; a real id keeps its Id but takes the folder's kind.
                if (string.IsNullOrWhiteSpace(i.DataObject.ConversationId?.Id))
                {
                    i.DataObject.ConversationId = conversationId;
                }
                else
                {
                    i.DataObject.ConversationId.Kind = ckind;
                }

                // Hidden, deleted and draft messages are still stored, but they are neither marked
                // recent nor counted as new.
                if (((i.DataObject.Flags &
                    (MailFlags.Hidden | MailFlags.Deleted | MailFlags.Draft)) != 0)
                    == false)
                {
                    if (folderSupportsRecent && i.ReceivedDate > recentMessagesTimeLimit)
                    {
                        i.DataObject.Flags |= MailFlags.Recent;
                    } 
                    newItemsList.Add(i);
                }
                return i;
            }), uniqueIdToVersionId, uniqueIdToOid);

            // The list is created only once a message header identifies it as iMIP, so a null list
            // means there is nothing to process.
            if (imipMessagesList is not null)
            {
                using var synchronizationContext = new ThreadSynchronizerContext();
                foreach (var i in imipMessagesList)
                {
                    ImipProcessor.ProcessReceivedMailItem(i, cancellationToken);
                }
            }

            if (newItemsList.Count > 0 && FolderTypesToRaiseOnReceivedMessage.Contains(Folder.SpecialType))
            {
                using var synchronizationContext = new ThreadSynchronizerContext(waitForComplete: false);
                // Without a binding account nothing is reported and the method ends here.
                if (AccountUtils.GetBindingAccount<BindingAccountBase>(Folder.Account) is not BindingAccountBase account)
                    return;
                account.OnReceivedMessages(Folder.Account, newItemsList);
            }
        }
    }
}
