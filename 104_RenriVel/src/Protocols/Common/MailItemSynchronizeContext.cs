/*
 * Mail variant of the synchronizing context: it sizes StoreItems batches by message size and
 * stamps items that arrive with an undefined type with a type chosen from the folder's special
 * role. After storing into an Inbox, it passes the stored messages to
 * AccountManager.OnReceivedMessages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Application;
using RenriVel.Accounts;

namespace RenriVel.Protocols.Common
{
    class MailItemSynchronizeContext : ItemSynchronizeContext<MailItem, IMailRepositoryItem>
    {
        /// <summary>
        /// Chosen once in the constructor; it is Undefined for any folder role not listed in the
        /// switch.
        /// </summary>
        MailType defaultMessageType;

        public MailItemSynchronizeContext(Folder folder)
            : base(folder)
        {
            DetectMailItemType();
        }

        protected override long GetSize(MailItem item)
        {
            // Makes the base 10 MiB batch limit apply to mail.
            return item.Size;
        }

        private void DetectMailItemType()
        {
            // Set options
            switch (Folder.SpecialType)
            {
                case SpecialFolderType.Outbox:
                    this.defaultMessageType = MailType.Outbox;
                    break;

                case SpecialFolderType.Trash:
                    this.defaultMessageType = MailType.Deleted;
                    break;

                case SpecialFolderType.Draft:
                    this.defaultMessageType = MailType.Draft;
                    break;

                case SpecialFolderType.Inbox:
                    this.defaultMessageType = MailType.Received;
                    break;

                case SpecialFolderType.Sent:
                    this.defaultMessageType = MailType.Sent;
                    break;

                default:
                    // Debug.WriteLine is compiled only into debug builds.
                    System.Diagnostics.Debug.WriteLine(Folder.AccountFolder.Path + " -> " + Folder.FullName);
                    this.defaultMessageType = MailType.Undefined;
                    break;
            }
        }

        MailItem FixType(MailItem item)
        {
            // Items that already have a type, or folders with no default, pass through unchanged;
            // otherwise a copy with the default type keeps the flags, reply and forward dates, ids
            // and categories.
            if (item.Type != MailType.Undefined || defaultMessageType == MailType.Undefined)
                return item;

            return new MailItem(item, item.Account, defaultMessageType, item.ReceivedDate, item.DataObject.UniqueId, item.DataObject.VersionId, item.Categories)
            {
                Flags = item.Flags,
                ReplyDate = item.ReplyDate,
                ForwardDate = item.ForwardDate
            };
        }

        protected override void StoreItems(SynchronizationType synchronizationType, IEnumerable<MailItem> newItems)
        {
            List<MailItem> newItemsList = new List<MailItem>();

            // newItemsList fills as the base enumerates the sequence, so it is complete only after
            // base.StoreItems returns, which is why the notification comes after it.
            base.StoreItems(synchronizationType, newItems.Select(i =>
            {
                MailItem result = FixType(i);
                newItemsList.Add(result);
                return result;
            }));

            if (Folder.SpecialType == SpecialFolderType.Inbox)
            {
                AccountManager.Instance.OnReceivedMessages(Folder.AccountFolder.Account, newItemsList);
            }
        }
    }
}
