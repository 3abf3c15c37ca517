/*
 * Synchronizes mail for an account type whose requests go out as DeltaSync requests, except
 * SendMail and GetItemEstimate. Those requests are authorized by a login token that the instance
 * caches. GoOnline reads the service settings, which set MaxObjectsInSync, before the base class
 * goes online. Each upload is its own Sync request: an Add with the full message for items without
 * a server id, otherwise a Change with read, flag and trust state. Moves go out in batches of
 * MaxObjectsInSync, and downloaded items are fetched one by one with ItemOperations and rebuilt
 * from the MIME response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;

using RenriVel.Commands;
using RenriVel.Common;
using RenriVel.Mail;
using RenriVel.Mail.Streams;
using RenriVel.Protocols.AirSync.ApplicationData;
using RenriVel.Protocols.AirSync.Protocol;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Utils;

namespace RenriVel.Protocols.AirSync {
    internal class AirSyncHmMailSynchronizer : AirSyncMailSynchronizer {
        /// <summary>
        /// Login token shared by every DeltaSync request this instance creates; the token getter
        /// replaces it when it runs out.
        /// </summary>
        private LiveLoginResponse tokenResponse;
        /// <summary>
        /// Zero until GetSettings runs, which sets it to 100 and then to the server's value if one
        /// is returned.
        /// </summary>
        private int maxObjectsInSync;
        
        public AirSyncHmMailSynchronizer(AirSyncAccount account)
            : base(account) {}

        
        protected override int MaxObjectsInSync {
            get {
               return maxObjectsInSync;
            }
        }

        protected override bool SaveInSent {
            get {
                return false;
            }
        }

        /// <summary>
        /// Settings are fetched through RunRequest first, so the batch size is set before
        /// base.GoOnline runs.
        /// </summary>
        public override void GoOnline() {
            RunRequest(
                (status, cancellationToken) => {
                    GetSettings(cancellationToken);
                },
                null, "");
            
            base.GoOnline();
        }

        protected override IXmlCommandRequest CreateASRequest(string command) {
            // Only SendMail and GetItemEstimate use the base request. Every other command becomes
            // a DeltaSyncCommandRequest whose TokenGetter supplies the cached token.
            return command == "SendMail" || command == "GetItemEstimate"
                       ? base.CreateASRequest(command)
                       : new DeltaSyncCommandRequest(
                             command, ((AirSyncAccount)account).LoggingStream)
                             { TokenGetter = cancellationToken => {
                                   // The token is renewed when absent or when it expires within
                                   // five minutes: one expiring in four minutes is fetched again,
                                   // one expiring in six is reused.
                                   if(tokenResponse == null ||
                                      DateTime.UtcNow.AddMinutes(5) > tokenResponse.Expiration) {
                                       LiveLoginRequest tokenRequest = new LiveLoginRequest();
                                       // The account's user name and password are sent to obtain
                                       // the new token.
                                       tokenRequest.Credentials = new System.Net.NetworkCredential(
                                           account.Credentials.UserName, account.Credentials.Password);
                                       tokenResponse = tokenRequest.GetResponse(cancellationToken);
                                   }

                                   return tokenResponse.Token;
                               } };
        }

        protected override XmlSerializer CreateApplicationDataSerializer() {
            return new XmlSerializer(typeof(HmEmail));
        }

        /// <summary>
        /// Builds the HmEmail to upload; the version argument is not read. Read state, flag state,
        /// empty categories and Version 1 are always set, with a fixed reminder date and empty
        /// title.
        /// </summary>
        protected override object ConvertApplicationData(
            MailItem item, Func<MailItem, IEnumerable<MailItem>> getChildren, Version version) {
            HmEmail asItem = new HmEmail();
            asItem.Read = item.IsUnread ? 0 : 1;
            asItem.Flag = new HmEmailFlag {
                State = item.Flagged ? 1 : 0,
                Title = "", ReminderDate = "1601-01-01T00:00:00.000Z"
            };

            asItem.Categories = new HmCategories();
            asItem.Version = 1;

            // Items already on the server go up as a Change with only this state; the envelope and
            // message below are filled in only for new items.
            if(item.DataObject.UniqueId != null) {
                return asItem;
            }
            
            // The sender goes in as encoded address text and the subject as an RFC 2047 encoded
            // value.
            asItem.From = item.Envelope.From.ToEncodedString();
            asItem.Subject = MailHeaderDictionary.EncodeRfc2047Value(
                item.Envelope.Subject);
            asItem.DateReceived = item.ReceivedDate;
            asItem.Read = item.IsUnread ? 0 : 1;
            // Low, Normal and High map to 0, 1 and 2; any other importance leaves the field at its
            // default.
            switch(item.Envelope.Importance) {
                case MailImportance.Low:
                    asItem.Importance = 0;
                    break;

                case MailImportance.Normal:
                    asItem.Importance = 1;
                    break;

                case MailImportance.High:
                    asItem.Importance = 2;
                    break;
            }
            
            asItem.MessageClass = "IPM.Note";
            // The item's folder server id names the collection the new item belongs to.
            asItem.FolderId = (string)item.Folder.dataObject.UniqueId;
            asItem.ConversationTopic = "";
            asItem.ConversationIndex = "";
            asItem.Sensitivity = 0;
            asItem.Size = (int)item.Size;
            asItem.HasAttachments = item.HasAttachments ? 1 : 0;
            // TrustedSource is 1 when the item has DisplayUnsafeContent set, the reverse of the
            // mapping in UpdateApplicationData.
            asItem.TrustedSource = (item.Flags & MailFlags.DisplayUnsafeContent) == 0
                                       ? 0 : 1;
            asItem.IsFromSomeoneAddressBook = 0;
            switch(item.Flags & (MailFlags.Forwarded | MailFlags.RepliedTo)) {
                case (MailFlags.Forwarded | MailFlags.RepliedTo):
                    asItem.ReplyToOrForwardState = item.ForwardDate
                                                       > item.ReplyDate ? 2 : 1;
                    break;

                case MailFlags.Forwarded:
                    asItem.ReplyToOrForwardState = 2;
                    break;

                case MailFlags.RepliedTo:
                    asItem.ReplyToOrForwardState = 1;
                    break;

                case MailFlags.None:
                    asItem.ReplyToOrForwardState = 0;
                    break;
            }
            asItem.ReplyToOrForwardState = 0;
            asItem.IsToAllowList = 0;
            asItem.ConfirmedJunk = 0;

            // The whole message, as MailView streams it, is buffered in memory and stored as the
            // raw bytes of Message.
            using(ScatteredMemoryStream messageStream = new ScatteredMemoryStream()) {
                Utils.Utils.CopyStream(new MailView(item).Stream, messageStream);
                asItem.Message = messageStream.ToArray();
            }
            
            return asItem;
        }

        /// <summary>
        /// An iterator, so the ItemOperations fetch only happens when the result is enumerated;
        /// exactly one item is yielded.
        /// </summary>
        protected override IEnumerable<MailItem> ConvertApplicationData(
            string serverId, object applicationData, CancellationToken cancellationToken) {
            ScatteredMemoryStream messageStream = null;
            Action<MailHeaderDictionary, Stream> writeMessage = null;
            HmEmail asItem = (HmEmail)applicationData;
            // Fetches the single message by server id, asking for hm-compression and an MTOM
            // response.
            IXmlCommandRequest asRequest = CreateASRequest("ItemOperations");
            using(XmlWriter xmlWriter = asRequest.GetXmlWriter(cancellationToken)) {
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement("ItemOperations", "ItemOperations:");
                xmlWriter.WriteStartElement("Fetch");
                xmlWriter.WriteElementString("Class", ApplicationDataClass);
                xmlWriter.WriteElementString("ServerId", "HMMAIL:", serverId);
                xmlWriter.WriteElementString("Compression", "HMMAIL:", "hm-compression");
                xmlWriter.WriteElementString("ResponseContentType", "HMMAIL:", "mtom");
                // WriteEndDocument closes the Fetch and ItemOperations elements that are still
                // open.
                xmlWriter.WriteEndDocument();
            }

            messageStream = new ScatteredMemoryStream();
            // Only MIME parts whose content type is application/octet-stream are passed through
            // Hu01Stream into messageStream. All other parts of the response are ignored.
            writeMessage = (h, s) => {
                if(h.ContainsKey("content-type") &&
                   new ContentType(h["content-type"]).MediaType == "application/octet-stream") {
                    Utils.Utils.CopyStream(new Hu01.Hu01Stream(s), messageStream);
                }
            };
            // The response is read as a raw stream, so it must be a DeltaSyncCommandResponse; the
            // parser calls writeMessage for each body part.
            using(IXmlCommandResponse asResponse = asRequest.GetResponse(cancellationToken))
            using(Stream responseStream = ((DeltaSyncCommandResponse)asResponse).GetResponseStream()) {
                MimeStreamParser parser = new MimeStreamParser();
                parser.BodyHandler += writeMessage;
                parser.Parse(responseStream);
            }
            
            // Rewound so MailParser reads the collected message from its start.
            messageStream.Position = 0;
            MailItem item = new MailItem(
                new MailParser(messageStream), account,
                MailType.Undefined, asItem.DateReceived, serverId, String.Empty, null);
            // The HmEmail state from the sync is applied over the parsed message.
            UpdateApplicationData(item, applicationData);

            yield return item;
        }

        /// <summary>
        /// Maps server state onto the item inside BeginUpdate/EndUpdate. Only Flag.State 1 counts
        /// as flagged; a nonzero TrustedSource sets DisplayUnsafeContent and zero clears it.
        /// </summary>
        protected override void UpdateApplicationData(MailItem item, object applicationData) {
            HmEmail email = (HmEmail)applicationData;
            item.BeginUpdate();
            item.Flagged = email.Flag != null && email.Flag.State == 1;
            item.IsUnread = email.Read == 0;

            if(email.TrustedSource != 0) {
                item.Flags |= MailFlags.DisplayUnsafeContent;
            } else {
                item.Flags &= ~MailFlags.DisplayUnsafeContent;
            }

            // 0 clears both reply and forward flags, 1 keeps only RepliedTo, and 2 keeps only
            // Forwarded; other values leave both flags unchanged.
            switch(email.ReplyToOrForwardState) {
                case 0:
                    item.Flags &= ~(MailFlags.Forwarded | MailFlags.RepliedTo);
                    break;

                case 1:
                    item.Flags &= ~MailFlags.Forwarded;
                    item.Flags |= MailFlags.RepliedTo;
                    break;

                case 2:
                    item.Flags &= ~MailFlags.RepliedTo;
                    item.Flags |= MailFlags.Forwarded;
                    break;
            }
            item.EndUpdate();
        }

        /// <summary>
        /// Requests the service properties and reads MaxObjectsInSync from the reply.
        /// </summary>
        private void GetSettings(CancellationToken cancellationToken) {
            IXmlCommandRequest asRequest = CreateASRequest("Settings");
            using(XmlWriter xmlWriter = asRequest.GetXmlWriter(cancellationToken)) {
                xmlWriter.WriteStartDocument();
                xmlWriter.WriteStartElement("Settings", "HMSETTINGS:");
                xmlWriter.WriteStartElement("ServiceSettings");
                xmlWriter.WriteStartElement("Properties");
                xmlWriter.WriteElementString("Get", null);
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();
                xmlWriter.WriteEndDocument();
            }

            // Set before the response is read, so a status other than 1 at the Settings,
            // ServiceSettings or Properties level returns with 100 in place.
            maxObjectsInSync = 100;
            using(IXmlCommandResponse asResponse = asRequest.GetResponse(cancellationToken))
            using(XmlReader xmlReader = asResponse.GetXmlReader()) {
                xmlReader.ReadStartElement("Settings", "HMSETTINGS:");
                if(xmlReader.ReadElementContentAsInt("Status", "HMSETTINGS:") != 1)
                    return;
                
                xmlReader.ReadStartElement("ServiceSettings", "HMSETTINGS:");
                if(xmlReader.ReadElementContentAsInt("Status", "HMSETTINGS:") != 1)
                    return;
                
                xmlReader.ReadStartElement("Properties", "HMSETTINGS:");
                if(xmlReader.ReadElementContentAsInt("Status", "HMSETTINGS:") != 1)
                    return;
                
                xmlReader.ReadStartElement("Get", "HMSETTINGS:");
                // Each child of Get is read in turn. Unknown ones are skipped whole, so the loop
                // lands on the next sibling.
                while(xmlReader.IsStartElement()) {
                    switch(xmlReader.Name) {
                        case "MaxObjectsInSync":
                            // Clamped to at least 1, so a server value of 0 or -5 gives batches of
                            // one item.
                            maxObjectsInSync = Math.Max(
                                xmlReader.ReadElementContentAsInt(), 1);
                            break;

                        default:
                            xmlReader.Skip();
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Sends each item in its own Sync request and commits it once the reply returns its server
        /// id.
        /// </summary>
        protected override void Upload(
            IItemUploadContext<MailItem> uploadContext, Folder folder,
            IEnumerable<MailItem> items, CancellationToken cancellationToken) {
            foreach(MailItem item in items) {
                IXmlCommandRequest asRequest = CreateASRequest("Sync");
                // New items carry the full message bytes, so their request is switched to MTOM.
                if(item.DataObject.UniqueId == null) {
                    ((DeltaSyncCommandRequest)asRequest).UseMtom = true;
                }
                
                XmlSerializer appDataSerializer = CreateApplicationDataSerializer();
                using(XmlWriter xmlWriter = asRequest.GetXmlWriter(cancellationToken)) {
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement("Sync", "AirSync:");
                    xmlWriter.WriteStartElement("Collections");
                    xmlWriter.WriteStartElement("Collection");
                    xmlWriter.WriteElementString("Class", ApplicationDataClass);
                    // The folder's sync key is taken from the upload context again for every item.
                    xmlWriter.WriteElementString("SyncKey", GetSyncKey(folder, uploadContext, cancellationToken));
                    xmlWriter.WriteElementString("CollectionId", (string)folder.dataObject.UniqueId);
                    xmlWriter.WriteStartElement("Commands");
                    // An item without a server id is added under its Oid as ClientId; one with a
                    // server id is sent as a Change of that id.
                    if(item.DataObject.UniqueId == null) {
                        xmlWriter.WriteStartElement("Add");
                        xmlWriter.WriteElementString("ClientId", item.DataObject.Oid.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    } else {
                        xmlWriter.WriteStartElement("Change");
                        xmlWriter.WriteElementString("ServerId", (string)item.DataObject.UniqueId);
                    }
                    // The version is passed as null, which this class's ConvertApplicationData
                    // does not read.
                    appDataSerializer.Serialize(
                        xmlWriter, ConvertApplicationData(item, uploadContext.GetChildren, null));
                    xmlWriter.WriteEndDocument();
                }

                using(IXmlCommandResponse asResponse = asRequest.GetResponse(cancellationToken))
                using(XmlReader xmlReader = asResponse.GetXmlReader()) {
                    // Without a SyncKey in the reply nothing is committed and the context's
                    // content version is left as it was.
                    if(xmlReader.ReadToFollowing("SyncKey", "AirSync:")) {
                        string versionId = xmlReader.ReadElementContentAsString();
                        if(xmlReader.ReadToFollowing("Responses", "AirSync:")) {
                            // Each response element holds an optional ClientId, then ServerId and
                            // Status. The ClientId is skipped and the Status is read only to move
                            // past it.
                            while(xmlReader.Read() && xmlReader.NodeType == XmlNodeType.Element) {
                                xmlReader.ReadStartElement();
                                if(xmlReader.NodeType == XmlNodeType.Element &&
                                   xmlReader.LocalName == "ClientId" &&
                                   xmlReader.NamespaceURI == "AirSync:") {
                                    xmlReader.ReadElementContentAsString();
                                }
                                string serverId = xmlReader.ReadElementContentAsString(
                                    "ServerId", "AirSync:");
                                xmlReader.ReadElementContentAsString("Status", "AirSync:");
                                // One request carries one item, so every response in the reply is
                                // recorded against the current item. VersionId is reset to 0
                                // before the commit.
                                item.DataObject.UniqueId = serverId;
                                item.DataObject.VersionId = 0;
                                uploadContext.Commit(item);
                            }
                        }
                        // The reply's sync key becomes the context's content version once the
                        // responses are handled.
                        uploadContext.ContentVersionId = versionId;
                    }
                }
            }
        }

        /// <summary>
        /// Moves items by changing their FolderId on the server, one Sync request per batch of
        /// MaxObjectsInSync items. For example, 250 items with a limit of 100 give three requests
        /// of 100, 100 and 50.
        /// </summary>
        protected override void Move(
            IItemMoveContext<MailItem> moveContext, Folder folder,
            IEnumerable<MailItem> items, Folder targetFolder, CancellationToken cancellationToken) {
            foreach(List<MailItem> batch in
                LinqBatch.Batch(items, MaxObjectsInSync).Select(batchItems => batchItems.ToList())) {
                // Maps server ids back to items so responses can be matched; an id sent twice
                // keeps the later item.
                Dictionary<string, MailItem> moved = new Dictionary<string, MailItem>();
                IXmlCommandRequest asRequest = CreateASRequest("Sync");
                using(XmlWriter xmlWriter = asRequest.GetXmlWriter(cancellationToken)) {
                    xmlWriter.WriteStartDocument();
                    xmlWriter.WriteStartElement("Sync", "AirSync:");
                    xmlWriter.WriteStartElement("Collections");
                    xmlWriter.WriteStartElement("Collection");
                    xmlWriter.WriteElementString("Class", ApplicationDataClass);
                    xmlWriter.WriteElementString("SyncKey", GetSyncKey(folder, moveContext, cancellationToken));
                    xmlWriter.WriteStartElement("Commands");
                    foreach(MailItem item in batch) {
                        xmlWriter.WriteStartElement("Change");
                        xmlWriter.WriteElementString("ServerId", (string)item.DataObject.UniqueId);
                        xmlWriter.WriteStartElement("ApplicationData");
                        // Only the target folder's server id is sent as application data.
                        xmlWriter.WriteElementString("FolderId", "HMMAIL:", (string)targetFolder.dataObject.UniqueId);
                        moved[(string)item.DataObject.UniqueId] = item;
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteEndElement();
                    }
                    xmlWriter.WriteEndDocument();
                }

                using(IXmlCommandResponse asResponse = asRequest.GetResponse(cancellationToken))
                using(XmlReader xmlReader = asResponse.GetXmlReader()) {
                    if(xmlReader.ReadToFollowing("SyncKey", "AirSync:")) {
                        string versionId = xmlReader.ReadElementContentAsString();
                        if(xmlReader.ReadToFollowing("Responses", "AirSync:")) {
                            while(xmlReader.Read() && xmlReader.NodeType == XmlNodeType.Element) {
                                xmlReader.ReadStartElement();
                                string serverId = xmlReader.ReadElementContentAsString(
                                    "ServerId", "AirSync:");
                                int status = xmlReader.ReadElementContentAsInt(
                                    "Status", "AirSync:");
                                MailItem item;
                                // Responses for ids not sent in this batch are ignored. Status 1
                                // commits the move, 4403 hands the item to moveContext.Upload, and
                                // any other status leaves the item untouched.
                                if(moved.TryGetValue(serverId, out item)) {
                                    if(status == 1) {
                                        moveContext.Commit(item);
                                    } else if(status == 4403) {
                                        moveContext.Upload(item);
                                    }
                                }
                            }
                        }
                        // The reply's sync key is stored as the context's content version after
                        // each batch.
                        moveContext.ContentVersionId = versionId;
                    }
                }
            }
        }
    }
}
