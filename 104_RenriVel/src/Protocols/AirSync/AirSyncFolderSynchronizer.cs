/*
 * Keeps an ActiveSync account's folder tree in step with the server: it reads the full hierarchy,
 * creates, renames and deletes folders, and runs the policy handshake that requests depend on.
 * Every request is built by CreateASRequest from the account's credentials, server and stored
 * policy key. The hierarchy sync key returned by the server is kept in syncKey. Upload and Delete
 * first fill it through GetFolderList when it is null, and then replace it with the key from each
 * successful response. GoOnlinePre clears it, so the first change made after going online fetches
 * the hierarchy again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Protocols.AirSync.Protocol;
using RenriVel.Protocols.Common;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Utils;
using IXmlCommandResponse=RenriVel.Protocols.AirSync.Protocol.IXmlCommandResponse;
using ActiveSyncCommandRequest=RenriVel.Protocols.AirSync.Protocol.ActiveSyncCommandRequest;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Utils.Tasks;
using RepositoryExtensions = RenriVel.Storage.Data.RepositoryExtensions;
using ItemFlags = RenriVel.Storage.Application.Mail.ItemFlags;
using MailExceptions;
using System.Net;

namespace RenriVel.Protocols.AirSync
{
    internal class AirSyncFolderSynchronizer : FolderSynchronizer
    {
        /// <summary>
        /// Hierarchy sync key from the last successful FolderSync, FolderCreate, FolderUpdate or
        /// FolderDelete; null until GetFolderList has run since going online.
        /// </summary>
        private string syncKey;

        /// <summary>
        /// Every account gets root and special-folder support. Versioned folders are added for
        /// every server except the one host compared here.
        /// </summary>
        public AirSyncFolderSynchronizer(AirSyncAccount account) : base(account, FolderType.Root | FolderType.SpecialFolders | (account.AirSyncConfiguration.Server == "m.hotmail.com" ? 0 : FolderType.Versioned))
        {
        }

        /// <summary>
        /// Wraps a worker action in an AirSyncGenericCommand, which adds credential prompts,
        /// provisioning, retries and error mapping around it.
        /// </summary>
        protected override Commands.Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
        {
            return new AirSyncGenericCommand((AirSyncAccount)account, action, cancellationToken, errorFormat, errorParams);
        }

        /// <summary>
        /// Builds one command request over SSL with the account's user name and password. The
        /// device id is the brand name with its spaces removed. When the account has a logging
        /// stream, the request is wrapped so its traffic is also written there.
        /// </summary>
        private IXmlCommandRequest CreateASRequest(string command, string protocolVersion, string policyKey)
        {
            var request = new ActiveSyncCommandRequest(command);
            request.Credentials = new NetworkCredential(account.Credentials.UserName, account.Credentials.Password);
            request.DeviceId = BrandingUtils.BrandName.Replace(" ", "");
            request.DeviceType = "DesktopClient";
            request.ProtocolVersion = protocolVersion;
            request.PolicyKey = policyKey;
            request.Server = ((AirSyncAccount)account).server;
            request.UseEncodedRequestLine = false;
            request.User = request.Credentials.UserName;
            request.UseSsl = true;

            // Wrapping happens last, after every property is set, so the logging wrapper sees the
            // fully built request.
            var log = ((AirSyncAccount)account).LoggingStream;
            if (log != null)
            {
                return new Protocol.LoggingCommandRequest(request, log);
            }
            return request;
        }

        /// <summary>
        /// Default request for folder commands: protocol version 2.5 with whatever policy key the
        /// configuration holds, which may be null.
        /// </summary>
        private IXmlCommandRequest CreateASRequest(string command)
        {
            return CreateASRequest(command, "2.5", ((AirSyncAccountConfiguration)account.Configuration).PolicyKey);
        }

        public override void GoOnlinePre()
        {
            // Forces the next Upload or Delete to run a fresh FolderSync before sending its
            // change.
            syncKey = null;
            base.GoOnlinePre();
        }

        /// <summary>
        /// Two-step policy handshake. The first request asks for the policy using the stored key,
        /// or "0" when there is none. The second request carries the key that came back and either
        /// acknowledges a remote wipe or accepts the policy. The configuration's PolicyKey is
        /// replaced only when the acceptance response has Status 1 and a key.
        /// </summary>
        public void Provision(WorkerStatus status, CancellationToken cancellationToken)
        {
            ActiveSyncPolicy policy = new ActiveSyncPolicy();
            IXmlCommandRequest command = CreateASRequest("Provision", "12.0", ((AirSyncAccountConfiguration)account.Configuration).PolicyKey ?? "0");

            using (XmlWriter w = command.GetXmlWriter(cancellationToken))
            {
                w.WriteStartDocument();
                w.WriteStartElement("Provision", "Provision:");
                w.WriteStartElement("Policies");
                w.WriteStartElement("Policy");
                w.WriteElementString("PolicyType", "MS-EAS-Provisioning-WBXML");
                w.WriteEndElement();
                w.WriteEndElement();
                // WriteEndDocument closes the still-open Provision element.
                w.WriteEndDocument();
            }

            using (var response = command.GetResponse(cancellationToken))
            using (var r = response.GetXmlReader())
            {
                // Each remaining child element is handed to the policy object, which fills
                // PolicyKey, Status and RemoteWipeRequested.
                r.ReadStartElement("Provision", "Provision:");
                while (r.IsStartElement())
                {
                    policy.ReadFrom(r);
                }
            }
            
            // The acknowledgement must carry the key from the first response, not the stored one.
            command = CreateASRequest("Provision", "12.0", policy.PolicyKey);

            // On a wipe request the local data and password are cleared and the account goes
            // offline before the server is told the wipe succeeded. The method then throws, so no
            // policy is accepted.
            if (policy.RemoteWipeRequested)
            {
                AccountUtils.DeleteAccountData(account.GetHomeSet(FolderType.Root).First(), false);
                account.Credentials.Password = "";
                account.ChangeOnlineStateAsync(false, OfflineReason.BrokenConnection);

                status.ReportException(new OperationException(account, RenriVel.Resources.Protocols.Common.AccountWiped));
                
                using (XmlWriter w = command.GetXmlWriter(cancellationToken))
                {
                    w.WriteStartDocument();
                    w.WriteStartElement("Provision", "Provision:");
                    w.WriteStartElement("RemoteWipe");
                    w.WriteElementString("Status", "1");
                    w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteEndDocument();
                }

                // Only the round trip matters here; the response body is not read.
                using (var response = command.GetResponse(cancellationToken))
                {
                }
                throw new AbortedException("Remote wipe");
            }
            // Any other status leaves the stored policy key unchanged and sends nothing further.
            if (policy.Status == 1)
            {
                using (XmlWriter w = command.GetXmlWriter(cancellationToken))
                {
                    w.WriteStartDocument();
                    w.WriteStartElement("Provision", "Provision:");
                    w.WriteStartElement("Policies");
                    w.WriteStartElement("Policy");
                    w.WriteElementString("PolicyType", "MS-EAS-Provisioning-WBXML");
                    w.WriteElementString("Status", "1");
                    w.WriteEndElement();
                    w.WriteEndElement();
                    w.WriteEndDocument();
                }
                using (var response = command.GetResponse(cancellationToken))
                {
                    using (var r = response.GetXmlReader())
                    {
                        r.ReadStartElement("Provision", "Provision:");
                        while (r.IsStartElement())
                        {
                            // Only a Policies element can update the key; other children are
                            // skipped so the reader stays aligned.
                            if (r.IsStartElement("Policies", "Provision:"))
                            {
                                ActiveSyncPolicy revertedPolicy = new ActiveSyncPolicy();
                                revertedPolicy.ReadFrom(r);
                                if (revertedPolicy.Status == 1 && revertedPolicy.PolicyKey != null)
                                {
                                    ((AirSyncAccountConfiguration)account.Configuration).PolicyKey = revertedPolicy.PolicyKey;
                                }
                            }
                            else
                            {
                                r.Skip();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fetches the whole hierarchy with sync key "0" and returns the folders parents-first.
        /// Folders whose parent is "0" go straight into the list. The others wait in a queue until
        /// their parent has been placed. The keys map links each server id to that folder's index
        /// in the list. Matching folder types also update the account's special-folder choices. The
        /// homeFolder argument is not read.
        /// </summary>
        protected override Folder[] GetFolderList(Folder homeFolder, CancellationToken cancellationToken)
        {
            List<Folder> folders = new List<Folder>();
            var keys = new Dictionary<string, int>();
            Queue<KeyValuePair<string, Folder>> foldersWithParents = new Queue<KeyValuePair<string, Folder>>();
            var command = CreateASRequest("FolderSync");
            using (XmlWriter w = command.GetXmlWriter(cancellationToken))
            {
                w.WriteStartDocument();
                w.WriteStartElement("FolderSync", "FolderHierarchy:");
                w.WriteElementString("SyncKey", "0");
                w.WriteEndDocument();
            }

            using (var response = command.GetResponse(cancellationToken))
            using (XmlReader r = response.GetXmlReader())
            {
                r.ReadToFollowing("Status", "FolderHierarchy:");
                // Status must be the first thing read. Any value other than success aborts the
                // command before syncKey or any folder is touched.
                FolderSyncStatus status = (FolderSyncStatus)r.ReadElementContentAsInt();
                if (status != FolderSyncStatus.Success)
                {
                    throw new CommandAbortedException();
                }
                // The reader now sits just after Status, so SyncKey is taken only when it is the
                // very next element.
                if (r.IsStartElement("SyncKey", "FolderHierarchy:"))
                {
                    syncKey = r.ReadElementContentAsString();
                }
                while (r.ReadToFollowing("Add", "FolderHierarchy:"))
                {
                    r.ReadStartElement();
                    string serverId = r.ReadElementContentAsString("ServerId", "FolderHierarchy:");
                    string parentId = r.ReadElementContentAsString("ParentId", "FolderHierarchy:");
                    string name = r.ReadElementContentAsString("DisplayName", "FolderHierarchy:");
                    int type = r.ReadElementContentAsInt("Type", "FolderHierarchy:");
                    FolderType fType;
                    // Server folder types become local kinds: 1 can hold mail, contacts and
                    // events; 2–6 and 12 are mail; 8 and 13 are calendars; 9 and 14 are contacts.
                    // Any other type hits continue, which skips this Add entirely.
                    switch (type)
                    {
                        case 1:
                            fType = FolderType.Mail | FolderType.Contact | FolderType.Event;
                            break;
                        case 2:
                        case 3:
                        case 4:
                        case 5:
                        case 6:
                        case 12:
                            fType = FolderType.Mail;
                            break;
                        case 8:
                        case 13:
                            fType = FolderType.Event;
                            break;
                        case 9:
                        case 14:
                            fType = FolderType.Contact;
                            break;
                        default:
                            continue;
                    }
                    // The server id is stored raw as UniqueId and percent-escaped as the local
                    // folder id.
                    Folder f = new Folder(fType, id: Uri.EscapeDataString(serverId));
                    f.dataObject.Properties["displayName"] = name;
                    f.dataObject.UniqueId = serverId;
                    f.dataObject.VersionId = null;
                    if (parentId != "0")
                    {
                        foldersWithParents.Enqueue(new KeyValuePair<string, Folder>(parentId, f));
                    }
                    else
                    {
                        keys.Add(serverId, folders.Count);
                        folders.Add(f);
                    }
                    // Types 2, 3, 4, 5, 8 and 9 each set one special folder. Other types can set
                    // only the spam folder, and only for the server id and host compared below.
                    switch (type)
                    {
                        case 2:
                            ((AirSyncAccount)account).ChangeSpecialFolder(SpecialFolderType.Inbox, f.Name);
                            break;
                        case 3:
                            ((AirSyncAccount)account).ChangeSpecialFolder(SpecialFolderType.Draft, f.Name);
                            break;
                        case 4:
                            ((AirSyncAccount)account).ChangeSpecialFolder(SpecialFolderType.Trash, f.Name);
                            break;
                        case 5:
                            ((AirSyncAccount)account).ChangeSpecialFolder(SpecialFolderType.Sent, f.Name);
                            break;
                        case 8:
                            ((AirSyncAccount)account).ChangeSpecialFolder(SpecialFolderType.DefaultCalendar, f.Name);
                            break;
                        case 9:
                            ((AirSyncAccount)account).ChangeSpecialFolder(SpecialFolderType.DefaultContacts, f.Name);
                            break;
                        default:
                            if (serverId == "00000000-0000-0000-0000-000000000005" && ((AirSyncAccountConfiguration)account.Configuration).Server == "m.hotmail.com")
                            {
                                ((AirSyncAccount)account).ChangeSpecialFolder(SpecialFolderType.Spam, f.Name);
                            }
                            break;
                    }
                }
            }

            // Repeated passes place each queued child whose parent is already placed. Passes stop
            // when one places nothing or the queue is empty. Example: if a grandchild is dequeued
            // before its parent, it is re-queued, and it is placed on the next pass once the
            // parent has joined keys.
            Queue<KeyValuePair<string, Folder>> remainingWithParents = null;
            bool anythingCreated;
            do
            {
                anythingCreated = false;
                while (foldersWithParents.Count > 0)
                {
                    var f = foldersWithParents.Dequeue();
                    int index;
                    if (keys.TryGetValue(f.Key, out index))
                    {
                        // ParentFolderId is the parent's one-based position in the returned array.
                        // A parent at index 0 gives 1.
                        f.Value.dataObject.ParentFolderId = (ulong)index + 1;
                        keys.Add((string)f.Value.dataObject.UniqueId, folders.Count);
                        folders.Add(f.Value);
                        anythingCreated = true;
                    }
                    else
                    {
                        if (remainingWithParents == null)
                        {
                            remainingWithParents = new Queue<KeyValuePair<string, Folder>>();
                        }
                        remainingWithParents.Enqueue(f);
                    }
                }
                foldersWithParents = remainingWithParents;
                remainingWithParents = null;
            } while (anythingCreated && foldersWithParents != null);
            // Children whose parent never appeared are still returned, but without a
            // ParentFolderId.
            if (foldersWithParents != null)
            {
                folders.AddRange(foldersWithParents.Select(fwp => fwp.Value));
            }

            return folders.ToArray();
        }
        /// <summary>
        /// Creates a folder on the server when it has no UniqueId, and otherwise updates its name
        /// and parent. On success the upload context is committed and the new sync key, plus the
        /// new server id on create, are stored on the folder.
        /// </summary>
        protected override void Upload(FolderUploadContext uploadContext, Folder folder, CancellationToken cancellationToken)
        {
            if (syncKey == null)
            {
                // Called only for its side effect of setting syncKey; the returned folder list is
                // discarded.
                GetFolderList(null, cancellationToken);
            }
            // On that one host, existing folders that cannot hold mail are never updated, and the
            // method returns without committing.
            if (((AirSyncAccount)account).AirSyncConfiguration.Server == "m.hotmail.com" && folder.dataObject.UniqueId != null && (folder.Type & FolderType.Mail) == 0)
            {
                return;
            }

            var request = CreateASRequest(folder.dataObject.UniqueId == null ? "FolderCreate" : "FolderUpdate");
            using (var writer = request.GetXmlWriter(cancellationToken))
            {
                writer.WriteStartDocument();
                if (folder.dataObject.UniqueId == null)
                {
                    writer.WriteStartElement("FolderCreate", "FolderHierarchy:");
                }
                else
                {
                    writer.WriteStartElement("FolderUpdate", "FolderHierarchy:");
                }

                writer.WriteElementString("SyncKey", syncKey);
                if (folder.dataObject.UniqueId != null)
                {
                    writer.WriteElementString("ServerId", (string)folder.dataObject.UniqueId);
                }

                // A parent without a server id is sent as "0", the same value GetFolderList treats
                // as top level.
                writer.WriteElementString("ParentId", (string)folder.ParentFolder.dataObject.UniqueId ?? "0");
                writer.WriteElementString("DisplayName", folder.DisplayName);

                if (folder.dataObject.UniqueId == null)
                {
                    // The match is on the exact flag value, so a folder combining kinds is created
                    // as type 1. Types 12, 14 and 13 are the same values GetFolderList maps back
                    // to mail, contacts and events.
                    switch (folder.Type)
                    {
                        case FolderType.Mail:
                            writer.WriteElementString("Type", "12");
                            break;
                        case FolderType.Contact:
                            writer.WriteElementString("Type", "14");
                            break;
                        case FolderType.Event:
                            writer.WriteElementString("Type", "13");
                            break;
                        default:
                            writer.WriteElementString("Type", "1");
                            break;
                    }
                }
                writer.WriteEndDocument();
            }

            using (var response = request.GetResponse(cancellationToken))
            using (var reader = response.GetXmlReader())
            {
                reader.ReadToFollowing("Status", "FolderHierarchy:");
                int status = reader.ReadElementContentAsInt();
                // Status 1 is read as success. SyncKey and, on create, ServerId are read in that
                // order right after it.
                if (status == 1)
                {
                    syncKey = reader.ReadElementContentAsString("SyncKey", "FolderHierarchy:");
                    if (folder.dataObject.UniqueId == null)
                    {
                        folder.dataObject.UniqueId = reader.ReadElementContentAsString("ServerId", "FolderHierarchy:");
                    }
                    uploadContext.Commit();
                }
                else
                {
                    if (folder.dataObject.UniqueId == null)
                    {
                        // The flag is written to the repository only the first time, so repeated
                        // failures do not rewrite it.
                        if ((folder.dataObject.Flags & FolderFlags.FailedToCreate) == 0)
                        {
                            folder.dataObject.Flags |= FolderFlags.FailedToCreate;
                            RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, "flags");
                        }
                        throw new OperationException(account, string.Format(RenriVel.Resources.Protocols.CalDav.Synchronizer.CannotCreateFolder, folder.DisplayPath, (FolderSyncStatus)status, status));
                    }
                    else
                    {
                        throw new OperationException(account, string.Format(RenriVel.Resources.Protocols.CalDav.Synchronizer.RenameFailedDueToError, "", folder.DisplayPath, (FolderSyncStatus)status, status));
                    }
                }
            }
        }

        /// <summary>
        /// Deletes the folder by server id. Status 1 stores the new sync key and commits. Statuses
        /// 4 and 6 commit but keep the old key. Status 3 reverts the delete. Any other status
        /// leaves the context neither committed nor reverted.
        /// </summary>
        protected override void Delete(FolderDeleteContext deleteContext, Folder folder, CancellationToken cancellationToken)
        {
            if (syncKey == null)
            {
                GetFolderList(null, cancellationToken);
            }

            var command = CreateASRequest("FolderDelete");
            using (var writer = command.GetXmlWriter(cancellationToken))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("FolderDelete", "FolderHierarchy:");
                writer.WriteElementString("SyncKey", syncKey);
                writer.WriteElementString("ServerId", (string)folder.dataObject.UniqueId);
                writer.WriteEndDocument();
            }

            using (var response = command.GetResponse(cancellationToken))
            using (var reader = response.GetXmlReader())
            {
                reader.ReadToFollowing("Status", "FolderHierarchy:");
                int status = reader.ReadElementContentAsInt();
                if (status == 1)
                {
                    syncKey = reader.ReadElementContentAsString("SyncKey", "FolderHierarchy:");
                    deleteContext.Commit();
                }
                else if(status == 4 || status == 6)
                {
                    deleteContext.Commit();
                }
                else if (status == 3)
                {
                    deleteContext.Revert();
                }
            }
        }
    }
}
