/*
 * Keeps an AirSync account's folder tree in step with the server and sends mail through it,
 * building each request with CreateASRequest and running the send through a retrying command.
 * GetFolderList pulls the whole hierarchy and stores the server's sync key in syncKey, which
 * Upload and Delete must send with each FolderCreate, FolderUpdate or FolderDelete and then
 * replace with the key in the reply. When syncKey is empty, Upload and Delete first call
 * GetFolderList to get one, and GoOnlinePre clears it so each online session starts from a fresh
 * key. Provision runs the two-step policy exchange and, on a wipe request, erases local data and
 * stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Protocols.AirSync.Protocol;
using RenriVel.Protocols.Common;
using RenriVel.Protocols.Resources.Protocols;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Streams;

namespace RenriVel.Protocols.AirSync
{
	/// <summary>
	/// Which folder types are synced is fixed in the constructor: mail alone for the m.hotmail.com
	/// server, otherwise mail, contacts, events and tasks.
	/// </summary>
	internal class AirSyncFolderSynchronizer : FolderSynchronizer
	{
		/// <summary>
		/// Folder type numbers as they appear in the FolderHierarchy Type element, both when
		/// folders are read and when they are created.
		/// </summary>
		private static class FolderClass
		{
			public const int Generic = 1;
			public const int Inbox = 2;
			public const int Drafts = 3;
			public const int DeletedItems = 4;
			public const int SentItems = 5;
			public const int Outbox = 6;
			public const int UserCreatedMail = 12;
			public const int Tasks = 7;
			public const int Calendar = 8;
			public const int Contacts = 9;
			public const int UserCreatedCalendar = 13;
			public const int UserCreatedContacts = 14;
			public const int UserCreatedTasks = 15;
		}

		/// <summary>
		/// Current FolderHierarchy sync key, or null until GetFolderList has run in this session.
		/// </summary>
		private string syncKey;

		/// <summary>
		/// For m.hotmail.com the base receives only the mail instead of the mail, contacts, calendar
		/// and tasks set.
		/// </summary>
		public AirSyncFolderSynchronizer(AirSyncAccount account)
			: base(account, account.AirSyncConfiguration.Server == "m.hotmail.com" ? FolderType.Mail : FolderType.Mail | FolderType.Contact | FolderType.Event | FolderType.Task)
		{
		}

		/// <summary>
		/// Wraps folder work in an AirSyncGenericCommand so that it gets that command's retry,
		/// re-authentication and provisioning handling.
		/// </summary>
		protected override Command CreateRequestCommand(Action<WorkerStatus, System.Threading.CancellationToken> action, System.Threading.CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
		{
			return new AirSyncGenericCommand((AirSyncAccount)account, action, cancellationToken, errorFormat, errorParams);
		}

		/// <summary>
		/// Builds one request against the account's current server, with credentials taken from the
		/// account at call time. The device id is the application name with spaces removed. When
		/// the account has a logging stream, the request is wrapped so that its traffic is written
		/// there.
		/// </summary>
		private IXmlCommandRequest CreateASRequest(string command, string protocolVersion, string policyKey)
		{
			var request = new ActiveSyncCommandRequest(command)
				              {
					              HttpClient = ((AirSyncAccount)account).httpClient,
					              Credentials = new System.Net.NetworkCredential(account.Credentials.UserName,
					                                                             account.Credentials.Password),
					              DeviceId = account.Controller.ApplicationName.Replace(" ", ""),
					              UserAgent = account.Controller.ApplicationName + "/" + account.Controller.ApplicationVersion,
					              DeviceType = "DesktopClient",
					              ProtocolVersion = protocolVersion,
					              PolicyKey = policyKey,
					              Server = ((AirSyncAccount)account).server,
					              User = account.Credentials.UserName,
					              UseSsl = true
				              };
			var loggingStream = ((AirSyncAccount)account).LoggingStream;
			if (loggingStream != null)
				return new LoggingCommandRequest(request, loggingStream);
			return request;
		}

		/// <summary>
		/// Folder commands use protocol 2.5 and the stored policy key, which may be null before
		/// provisioning.
		/// </summary>
		private IXmlCommandRequest CreateASRequest(string command)
		{
			return CreateASRequest(command, "2.5", ((AirSyncAccountConfiguration)account.Configuration).PolicyKey);
		}

		/// <summary>
		/// Sends each message as MIME with the SendMail command, a copy kept in Sent Items. An item counts as sent
		/// once the server answers; one failure stops the rest.
		/// </summary>
		public void SendAsync(IEnumerable<Storage.Application.Mail.MailItem> items, Action<ItemEventArgs<Storage.Application.Mail.MailItem>> sentItem, Action<CompletionEventArgs> completed, System.Threading.CancellationToken cancellationToken)
		{
			// Copied once so that the progress maximum and the loop see the same items.
			var emails = items.ToArray();

			RunRequest((status, token) =>
			{
				status.UpdateStatus(Protocols.Resources.Protocols.Common.SendEmail, "");
				status.Progress = 0;
				status.ProgressMaximum = emails.Length;

				foreach (var item in emails)
				{
					status.Detail = item.Envelope.Subject;
					// Unlike folder requests, SendMail uses the account's negotiated protocol
					// version.
					var request = CreateASRequest("SendMail", ((AirSyncAccount)account).ProtocolVersion, ((AirSyncAccountConfiguration)account.Configuration).PolicyKey);
					var mime = new System.IO.MemoryStream();
					new RenriVel.Mail.MailView(item).Stream.CopyTo(mime);
					using (var writer = request.GetXmlWriter(token))
					{
						// Every element is in the ComposeMail: namespace, and the empty
						// SaveInSentItems element asks the server to keep a copy.
						writer.WriteStartElement("SendMail", "ComposeMail:");
						// A fresh GUID in "N" form, 32 hex digits without dashes, so each send
						// carries its own client id.
						writer.WriteElementString("ClientId", "ComposeMail:", Guid.NewGuid().ToString("N"));
						writer.WriteStartElement("SaveInSentItems", "ComposeMail:");
						writer.WriteEndElement();
						writer.WriteStartElement("Mime", "ComposeMail:");
						// GetBuffer can be longer than the data written, so only the first Length
						// bytes are encoded.
						writer.WriteBase64(mime.GetBuffer(), 0, (int)mime.Length);
						writer.WriteEndElement();
						writer.WriteEndElement();
					}
					// Only the arrival of a response marks the item sent; an exception here ends
					// the loop and skips the remaining items.
					using (request.GetResponse(token))
					{
						sentItem(new ItemEventArgs<Storage.Application.Mail.MailItem>(item));
					}
					status.Progress++;
				}
			}, cancellationToken, completed, Protocols.Resources.Protocols.Common.SendEmailError);
		}

		public override void GoOnlinePre()
		{
			// Forces the next Upload or Delete to fetch a new hierarchy sync key first.
			syncKey = null;

			base.GoOnlinePre();
		}

		/// <summary>
		/// Policy exchange in two rounds: the first request asks for the policy using the stored
		/// key, or "0" when there is none. The second acknowledges it with the temporary key from
		/// the reply, and only a key from that acknowledgement reply is saved.
		/// </summary>
		public void Provision(WorkerStatus status, System.Threading.CancellationToken cancellationToken)
		{
			var response = new ActiveSyncPolicy();
			var request = CreateASRequest("Provision", "12.0", ((AirSyncAccountConfiguration)account.Configuration).PolicyKey ?? "0");

			using (var writer = request.GetXmlWriter(cancellationToken))
			{
				writer.WriteStartDocument();

				writer.WriteStartElement("Provision", "Provision:");

				writer.WriteStartElement("Policies");

				writer.WriteStartElement("Policy");
				writer.WriteElementString("PolicyType", "MS-EAS-Provisioning-WBXML");
				writer.WriteEndElement();

				writer.WriteEndElement();

				writer.WriteEndDocument();
			}

			using (var response1 = request.GetResponse(cancellationToken))
			{
				using (var reader = response1.GetXmlReader())
				{
					reader.ReadStartElement("Provision", "Provision:");
					while (reader.IsStartElement())
						response.ReadFrom(reader);
				}
			}

			// The next request carries the temporary key returned by the first round.
			request = CreateASRequest("Provision", "12.0", response.PolicyKey);
			if (response.RemoteWipeRequested)
			{
				// Wipe path: local data under the first mail home set is deleted, the password
				// blanked and the account taken offline before the server is told the wipe
				// succeeded.
				AccountUtils.DeleteAccountData(account.GetHomeSet(FolderType.Mail).First(), false);
				account.Credentials.Password = "";
				account.GoOffline(OfflineReason.Restriction);
				status.ReportException(new OperationException(account, Resources.Protocols.Common.AccountWiped));

				using (var writer = request.GetXmlWriter(cancellationToken))
				{
					writer.WriteStartDocument();

					writer.WriteStartElement("Provision", "Provision:");

					writer.WriteStartElement("RemoteWipe");
					writer.WriteElementString("Status", "1");
					writer.WriteEndElement();

					writer.WriteEndElement();

					writer.WriteEndDocument();
				}

				using (request.GetResponse(cancellationToken))
				{
				}

				// Thrown after the acknowledgement so that the calling command stops instead of
				// carrying on with the wiped account.
				throw new AbortedException("Remote wipe");
			}

			// A first-round status other than 1 leaves the stored policy key unchanged.
			if (response.Status != 1)
				return;

			using (var writer = request.GetXmlWriter(cancellationToken))
			{
				writer.WriteStartDocument();

				writer.WriteStartElement("Provision", "Provision:");

				writer.WriteStartElement("Policies");

				writer.WriteStartElement("Policy");
				writer.WriteElementString("PolicyType", "MS-EAS-Provisioning-WBXML");
				writer.WriteElementString("Status", "1");
				writer.WriteEndElement();

				writer.WriteEndElement();

				writer.WriteEndDocument();
			}

			using (var response1 = request.GetResponse(cancellationToken))
			{
				using (var reader = response1.GetXmlReader())
				{
					reader.ReadStartElement("Provision", "Provision:");

					while (reader.IsStartElement())
					{
						if (reader.IsStartElement("Policies", "Provision:"))
						{
							response = new ActiveSyncPolicy();
							response.ReadFrom(reader);
							// The key is stored only when the acknowledgement reply reports status
							// 1 and carries a key.
							if (response.Status == 1 && response.PolicyKey != null)
								((AirSyncAccountConfiguration)account.Configuration).PolicyKey = response.PolicyKey;
						}
						else
							reader.Skip();
					}
				}
			}
		}

		/// <summary>
		/// Requests the full hierarchy with SyncKey "0" and returns folders parents-first.
		/// ParentFolderId is the parent's 1-based position in the returned array.
		/// </summary>
		protected override Folder[] GetFolderList(Folder homeFolder, System.Threading.CancellationToken cancellationToken)
		{
			var folders = new List<Folder>();
			var uidIndexMap = new Dictionary<string, int>();
			var orphans = new Queue<KeyValuePair<string, Folder>>();

			var request = CreateASRequest("FolderSync");
			using (var writer = request.GetXmlWriter(cancellationToken))
			{
				writer.WriteStartDocument();

				writer.WriteStartElement("FolderSync", "FolderHierarchy:");

				writer.WriteElementString("SyncKey", "0");

				writer.WriteEndDocument();
			}

			using (var response = request.GetResponse(cancellationToken))
			{
				using (var reader = response.GetXmlReader())
				{
					// Any status other than 1 aborts the command without reading any folders.
					reader.ReadToFollowing("Status", "FolderHierarchy:");
					if (reader.ReadElementContentAsInt() != 1)
						throw new CommandAbortedException();

					if (reader.IsStartElement("SyncKey", "FolderHierarchy:"))
						syncKey = reader.ReadElementContentAsString();

					while (reader.ReadToFollowing("Add", "FolderHierarchy:"))
					{
						reader.ReadStartElement();

						var uid = reader.ReadElementContentAsString("ServerId", "FolderHierarchy:");
						var parentId = reader.ReadElementContentAsString("ParentId", "FolderHierarchy:");
						var displayName = reader.ReadElementContentAsString("DisplayName", "FolderHierarchy:");

						var folderType = reader.ReadElementContentAsInt("Type", "FolderHierarchy:");

						FolderType syncFolderType;
						switch (folderType)
						{
							case FolderClass.Calendar:
							case FolderClass.UserCreatedCalendar:
								syncFolderType = FolderType.Event;
								break;
							case FolderClass.Contacts:
							case FolderClass.UserCreatedContacts:
								syncFolderType = FolderType.Contact;
								break;
							case FolderClass.Tasks:
							case FolderClass.UserCreatedTasks:
								syncFolderType = FolderType.Task;
								break;
							case FolderClass.Inbox:
							case FolderClass.Drafts:
							case FolderClass.DeletedItems:
							case FolderClass.SentItems:
							case FolderClass.Outbox:
							case FolderClass.UserCreatedMail:
								syncFolderType = FolderType.Mail;
								break;
							case FolderClass.Generic:
								// Generic folders may hold any of the four kinds.
								syncFolderType = FolderType.Mail | FolderType.Contact | FolderType.Event | FolderType.Task;
								break;
							// Any type number not listed above ends this iteration, so no Folder
							// is made for it.
							default:
								// Other folder types (journal, notes, recipient information) are skipped entirely.
								continue;
						}

						var folder = new Folder(account, syncFolderType, Uri.EscapeDataString(uid));
						folder.dataObject.Properties["displayName"] = displayName;
						folder.dataObject.UniqueId = uid;
						folder.dataObject.VersionId = null;
						// ParentId "0" marks a top-level folder; any other folder waits in the
						// queue until its parent has a position.
						if (parentId != "0")
							orphans.Enqueue(new KeyValuePair<string, Folder>(parentId, folder));
						else
						{
							uidIndexMap.Add(uid, folders.Count);
							folders.Add(folder);
							// Special folders are mapped only from top-level folders, by their
							// typed class, not by display name.
							switch (folderType)
							{
								case FolderClass.Tasks:
									((AirSyncAccount)account).ChangeSpecialFolder(SpecialFolderType.DefaultTasks, "/" + folder.Name);
									break;
								case FolderClass.Calendar:
									((AirSyncAccount)account).ChangeSpecialFolder(SpecialFolderType.DefaultCalendar, "/" + folder.Name);
									break;
								case FolderClass.Contacts:
									((AirSyncAccount)account).ChangeSpecialFolder(SpecialFolderType.DefaultContacts, "/" + folder.Name);
									break;
								case FolderClass.Inbox:
									((AirSyncAccount)account).ChangeSpecialFolder(SpecialFolderType.Inbox, "/" + folder.Name);
									break;
								case FolderClass.Drafts:
									((AirSyncAccount)account).ChangeSpecialFolder(SpecialFolderType.Draft, "/" + folder.Name);
									break;
								case FolderClass.DeletedItems:
									((AirSyncAccount)account).ChangeSpecialFolder(SpecialFolderType.Trash, "/" + folder.Name);
									break;
								case FolderClass.SentItems:
									((AirSyncAccount)account).ChangeSpecialFolder(SpecialFolderType.Sent, "/" + folder.Name);
									break;
							}
						}
					}
				}
			}

			// Each pass over the queue places every orphan whose parent is already placed and
			// re-queues the rest. Passes repeat while one placed at least one folder. For example,
			// a grandchild listed before its parent is re-queued in pass one and placed in pass
			// two, after its parent.
			Queue<KeyValuePair<string, Folder>> partiallySolvedOrphans = null;
			bool resolvedOrphanAppeared;
			do
			{
				resolvedOrphanAppeared = false;

				while (orphans.Count > 0)
				{
					var orphan = orphans.Dequeue();

					int parentIndex;
					if (uidIndexMap.TryGetValue(orphan.Key, out parentIndex))
					{
						// For example, a parent at index 0 gives ParentFolderId 1.
						orphan.Value.dataObject.ParentFolderId = (ulong)parentIndex + 1;

						uidIndexMap.Add((string)orphan.Value.dataObject.UniqueId, folders.Count);
						folders.Add(orphan.Value);
						resolvedOrphanAppeared = true;
					}
					else
					{
						if (partiallySolvedOrphans == null)
							partiallySolvedOrphans = new Queue<KeyValuePair<string, Folder>>();

						partiallySolvedOrphans.Enqueue(orphan);
					}
				}

				orphans = partiallySolvedOrphans;
				partiallySolvedOrphans = null;
			} while (resolvedOrphanAppeared && orphans != null);

			// Folders whose parent never appeared are added last with ParentFolderId left unset.
			if (orphans != null)
				folders.AddRange(orphans.Select(fwp => fwp.Value));

			return folders.ToArray();
		}

		/// <summary>
		/// A folder with no UniqueId is created on the server, and any other folder is updated,
		/// which includes renaming or moving it. On success the new sync key and, for a new folder,
		/// its ServerId are stored before the context commits.
		/// </summary>
		protected override void Upload(FolderUploadContext uploadContext, Folder folder, System.Threading.CancellationToken cancellationToken)
		{
			if (syncKey == null)
				GetFolderList(null, cancellationToken);

			if (((AirSyncAccount)account).AirSyncConfiguration.Server == "m.hotmail.com" && folder.dataObject.UniqueId != null)
				return; // Hotmail does not allow modifying existing folders over AirSync

			var request = CreateASRequest(folder.dataObject.UniqueId == null ? "FolderCreate" : "FolderUpdate");

			using (var writer = request.GetXmlWriter(cancellationToken))
			{
				writer.WriteStartDocument();

				if (folder.dataObject.UniqueId == null)
					writer.WriteStartElement("FolderCreate", "FolderHierarchy:");
				else
					writer.WriteStartElement("FolderUpdate", "FolderHierarchy:");

				writer.WriteElementString("SyncKey", syncKey);
				if (folder.dataObject.UniqueId != null)
					writer.WriteElementString("ServerId", (string)folder.dataObject.UniqueId);
				// A parent with no server id is sent as "0", the top level.
				writer.WriteElementString("ParentId", (string)folder.ParentFolder.dataObject.UniqueId ?? "0");
				writer.WriteElementString("DisplayName", folder.DisplayName);
				if (folder.dataObject.UniqueId == null)
				{
					// Only contact and event folders get their own user-created types; task, mail
					// and any other folders are created with the generic type.
					switch (folder.Type)
					{
						case FolderType.Contact:
							writer.WriteElementString("Type", FolderClass.UserCreatedContacts.ToString());
							break;
						case FolderType.Event:
							writer.WriteElementString("Type", FolderClass.UserCreatedCalendar.ToString());
							break;
						default:
							writer.WriteElementString("Type", FolderClass.Generic.ToString()); break;
					}
				}

				writer.WriteEndDocument();
			}

			using (var response = request.GetResponse(cancellationToken))
			{
				using (var reader = response.GetXmlReader())
				{
					reader.ReadToFollowing("Status", "FolderHierarchy:");
					var status = reader.ReadElementContentAsInt();
					if (status == (int)FolderSyncStatus.Success)
					{
						syncKey = reader.ReadElementContentAsString("SyncKey", "FolderHierarchy:");
						if (folder.dataObject.UniqueId == null)
							folder.dataObject.UniqueId = reader.ReadElementContentAsString("ServerId", "FolderHierarchy:");

						uploadContext.Commit();
						return;
					}

					// A failed create sets NoInferiors on the folder and saves that flag before
					// throwing.
					if (folder.dataObject.UniqueId == null)
					{
						if ((folder.dataObject.Flags & FolderFlags.NoInferiors) == 0)
						{
							folder.dataObject.Flags |= FolderFlags.NoInferiors;
							account.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, "flags");
						}
						throw new OperationException(account, String.Format(global::RenriVel.Resources.Protocols.CalDav.Synchronizer.CannotCreateFolder, folder.DisplayPath, (FolderSyncStatus)status, status));
					}
					throw new OperationException(account, String.Format(global::RenriVel.Resources.Protocols.CalDav.Synchronizer.RenameFailedDueToError, "", folder.DisplayPath, (FolderSyncStatus)status, status));
				}
			}
		}

		/// <summary>
		/// FolderNotFound and ServerError are committed like a success, treating the folder as
		/// gone, but only Success updates syncKey. ParentIsSpecial reverts the delete locally. Any
		/// other status leaves the context neither committed nor reverted.
		/// </summary>
		protected override void Delete(FolderDeleteContext deleteContext, Folder folder, System.Threading.CancellationToken cancellationToken)
		{
			if (syncKey == null)
				GetFolderList(null, cancellationToken);

			var request = CreateASRequest("FolderDelete");

			using (var writer = request.GetXmlWriter(cancellationToken))
			{
				writer.WriteStartDocument();

				writer.WriteStartElement("FolderDelete", "FolderHierarchy:");

				writer.WriteElementString("SyncKey", syncKey);
				writer.WriteElementString("ServerId", (string)folder.dataObject.UniqueId);

				writer.WriteEndDocument();
			}

			using (var response = request.GetResponse(cancellationToken))
			{
				using (var reader = response.GetXmlReader())
				{
					reader.ReadToFollowing("Status", "FolderHierarchy:");
					var status = reader.ReadElementContentAsInt();
					if (status == (int)FolderSyncStatus.Success)
					{
						syncKey = reader.ReadElementContentAsString("SyncKey", "FolderHierarchy:");
						deleteContext.Commit();
						return;
					}
					if (status == (int)FolderSyncStatus.FolderNotFound || status == (int)FolderSyncStatus.ServerError)
					{
						deleteContext.Commit();
						return;
					}
					if (status == (int)FolderSyncStatus.ParentIsSpecial)
						deleteContext.Revert();
				}
			}
		}
	}
}
