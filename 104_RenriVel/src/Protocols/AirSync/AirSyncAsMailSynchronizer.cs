/*
 * Maps mail items to and from AirSync Email application data for this account type. Outgoing data
 * carries only the read, flag and last-action state of items the server already holds.
 * ShouldUpload therefore lets those through and refuses local-only drafts and sent copies.
 * Incoming data is parsed from the MIME text the server returns, and UpdateApplicationData then
 * applies the same state. WriteSyncOptions asks for that MIME text, with the element layout chosen
 * by protocol major version.
 */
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
    internal class AirSyncAsMailSynchronizer : AirSyncMailSynchronizer {
        public AirSyncAsMailSynchronizer(AirSyncAccount account)
            : base(account) {}

        protected override bool ShouldUpload(Folder folder, MailItem item) {
            // Items the server holds go up as changes (their read and flag state).
            if(item.DataObject.UniqueId != null) {
                return true;
            }

            // A local draft kept in the Draft folder is not sent to the server.
            if(item.IsDraft && folder.SpecialType == SpecialFolderType.Draft)
            {
                return false;
            }

            // A non-incoming item in the Sent folder is removed from the folder's local list and
            // not uploaded.
            if(!item.IsIncoming) {
                if(folder.SpecialType == SpecialFolderType.Sent) {
                    folder.MailItems.Remove(item);
                    return false;
                }
            }

            // Any other item without a server id, such as a locally created incoming item, stops
            // the upload with an OperationException.
            throw new MailExceptions.OperationException(new NotSupportedException().Message);
        }

        protected override IXmlSerializable CreateApplicationData() {
            return new SerializedApplicationData(typeof(Email));
        }

        protected override IXmlSerializable ConvertApplicationData(
            MailItem item, Func<MailItem, IEnumerable<MailItem>> getChildren, Version version) {
            // Items never stored on the server produce no application data.
            if(item.DataObject.UniqueId == null) {
                return null;
            }
            
            Email asItem = new Email();
            asItem.Read = item.IsUnread ? 0 : 1;
            asItem.Flag = item.Flagged ?
                new EmailFlag { FlagStatus = 2, FlagType = "Flag for follow up" } :
                new EmailFlag { FlagStatus = 0 };
            // Above major version 14 the more recent of reply and forward is sent. With both flags
            // and ReplyDate later than ForwardDate, the code is 1 with ReplyDate. With a later
            // forward, or only Forwarded set, it is 3 with ForwardDate. With neither flag it stays
            // unset.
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
                // Version 14 and below send -1 instead.
                asItem.LastVerbExecuted = -1;
            }
            return new SerializedApplicationData(asItem);
        }

        /// <summary>
        /// Runs as an iterator, so nothing is parsed until the result is enumerated. It yields one
        /// item, or none when the Email has neither MIMEData nor a body of type 4.
        /// </summary>
        protected override IEnumerable<MailItem> ConvertApplicationData(
            string serverId, object applicationData, CancellationToken cancellationToken) {
            Email email = (Email)applicationData;
            string mime = email.MIMEData ?? (email.Body?.Type == 4 ? email.Body.Data : null);
            if(mime != null) {
                MailItem item = new MailItem(
                    new MailParser(Encoding.UTF8.GetBytes(mime)),
                    account.Configuration.ConfigurationUID, email.DateReceived, serverId);
                // The server's read, flag and reply/forward state is laid over the parsed message.
                UpdateApplicationData(item, applicationData);

                yield return item;
            }
        }

        /// <summary>
        /// Any Flag element, whatever its status, marks the item flagged, and Read 0 marks it
        /// unread; all changes sit inside BeginUpdate/EndUpdate.
        /// </summary>
        protected void UpdateApplicationData(MailItem item, object applicationData) {
            Email email = (Email)applicationData;
            item.BeginUpdate();
            item.Flagged = email.Flag != null;
            item.IsUnread = email.Read == 0;
            // Codes 1 and 2 both mean replied and 3 means forwarded. Each clears the other flag
            // and zeroes the other date; any other code leaves Flags and both dates as they were.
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
            // From 12.0 on the whole message comes as MIME in the AirSyncBase body of type 4.
            if(protocolVersion.Major >= 12) {
                xmlWriter.WriteStartElement("Options", "AirSync:");
                xmlWriter.WriteElementString("MIMESupport", "AirSync:", "2");
                xmlWriter.WriteStartElement("BodyPreference", "AirSyncBase:");
                xmlWriter.WriteElementString("Type", "AirSyncBase:", "4");
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
                return;
            }
            // Below 12.0 the base options are written first, then a plain Options element asking
            // for MIME with truncation value 8.
            base.WriteSyncOptions(xmlWriter, protocolVersion);
            xmlWriter.WriteStartElement("Options");
            xmlWriter.WriteElementString("MIMESupport", "2");
            xmlWriter.WriteElementString("MIMETruncation", "8");
            xmlWriter.WriteEndElement();
        }
    }
}
