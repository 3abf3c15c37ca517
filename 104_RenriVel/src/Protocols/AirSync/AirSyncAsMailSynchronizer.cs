using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

using RenriVel.Accounts;
using RenriVel.Categories;
using RenriVel.Common;
using RenriVel.Mail;
using RenriVel.Protocols.AirSync.ApplicationData;
using RenriVel.Protocols.AirSync.Protocol;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Utils;

namespace RenriVel.Protocols.AirSync {
    /// <summary>
    /// Mail synchronizer that gets messages as plain MIME through standard Sync options. Local
    /// drafts, and sent items in the Sent folder, are never uploaded.
    /// </summary>
    internal class AirSyncAsMailSynchronizer : AirSyncMailSynchronizer {
        public AirSyncAsMailSynchronizer(AirSyncAccount account)
            : base(account) {}

        protected override bool ShouldUpload(Folder folder, MailItem item) {
            if(item.Type == MailType.Draft && folder.SpecialType == SpecialFolderType.Draft)
            {
                return false;
            }

            // Sent-type items placed in the Sent folder are only removed from the local list and
            // are not uploaded.
            if(item.Type == MailType.Sent || item.Type == MailType.Receipt ||
               item.Type == MailType.Outbox) {
                if(folder.SpecialType == SpecialFolderType.Sent) {
                    folder.MailItems.Remove(item);
                    return false;
                }
            }

            // Any other combination of item type and folder is rejected as unsupported.
            throw new MailExceptions.OperationException(new NotSupportedException().Message);
        }

        protected override XmlSerializer CreateApplicationDataSerializer() {
            return new XmlSerializer(typeof(Email));
        }

        protected override object ConvertApplicationData(
            MailItem item, Func<MailItem, IEnumerable<MailItem>> getChildren, Version version) {
            // Only existing server items can be changed. Null is returned for new items.
            if(item.DataObject.UniqueId == null) {
                return null;
            }
            
            Email asItem = new Email();
            asItem.Read = item.IsUnread ? 0 : 1;
            asItem.Flag = item.Flagged ?
                new EmailFlag { FlagStatus = 2, FlagType = "Flag for follow up" } :
                new EmailFlag { FlagStatus = 0 };
            // LastVerbExecuted is sent only when the major version is above 14, and -1 is used
            // otherwise. The version argument must not be null.
            if(version.Major > 14) {
                if((item.Flags & MailFlags.RepliedTo) != 0 &&
                   ((item.Flags & MailFlags.Forwarded) == 0 || item.ReplyDate > item.ForwardDate)) {
                    asItem.LastVerbExecuted = 1;
                    asItem.LastVerbExecutionTime = item.ReplyDate;
                } else if((item.Flags & MailFlags.Forwarded) != 0) {
                    asItem.LastVerbExecuted = 3;
                    asItem.LastVerbExecutionTime = item.ForwardDate;
                }
            } else {
                asItem.LastVerbExecuted = -1;
            }
            return asItem;
        }

        protected override IEnumerable<MailItem> ConvertApplicationData(
            string serverId, object applicationData, CancellationToken cancellationToken) {
            Email email = (Email)applicationData;
            if(email.MIMEData != null) {
                MailItem item = new MailItem(
                    new MailParser(Encoding.UTF8.GetBytes(email.MIMEData)),
                    account, MailType.Undefined, email.DateReceived, serverId,
                    String.Empty, null);
                UpdateApplicationData(item, applicationData);

                yield return item;
            }
        }

        protected override void UpdateApplicationData(MailItem item, object applicationData) {
            Email email = (Email)applicationData;
            item.BeginUpdate();
            item.Flagged = email.Flag != null;
            item.IsUnread = email.Read == 0;
            // Verbs 1 and 2 both count as replied and verb 3 counts as forwarded. Any other value
            // leaves the flags and dates unchanged.
            if(email.LastVerbExecuted == 1 || email.LastVerbExecuted == 2) {
                item.Flags = (item.Flags & ~MailFlags.Forwarded) | MailFlags.RepliedTo;
                item.ReplyDate = email.LastVerbExecutionTime;
                item.ForwardDate = DateTime.MinValue;
            } else if(email.LastVerbExecuted == 3) {
                item.Flags = (item.Flags & ~MailFlags.RepliedTo) | MailFlags.Forwarded;
                item.ReplyDate = DateTime.MinValue;
                item.ForwardDate = email.LastVerbExecutionTime;
            }
            item.EndUpdate();
        }

        protected override void WriteSyncOptions(XmlWriter xmlWriter, Version protocolVersion) {
            base.WriteSyncOptions(xmlWriter, protocolVersion);
            xmlWriter.WriteStartElement("Options");
            xmlWriter.WriteElementString("MIMESupport", "2");
            // MIMESupport 2 asks for MIME on all messages. MIMETruncation 8 asks for the whole
            // message without truncation.
            xmlWriter.WriteElementString("MIMETruncation", "8");
            xmlWriter.WriteEndElement();
        }
    }
}
