using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using RenriVel.Commands;
using RenriVel.Protocols.AirSync.ApplicationData;
using RenriVel.Protocols.AirSync.Protocol;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.AirSync
{
	/// <summary>
	/// Synchronizes the items of one ActiveSync collection (contacts, calendar, tasks) with the Sync command. The
	/// collection's sync key is kept as the folder's content version; without one the folder is listed again from
	/// sync key 0. Subclasses convert between the stored items and the server's ApplicationData elements.
	/// </summary>
	internal abstract class AirSyncItemSynchronizer<TItem, TStorageItem> : ItemSynchronizer<TItem, TStorageItem>
		where TItem : Item<TItem, TStorageItem>, IItemCreation<TItem, TStorageItem>, new()
		where TStorageItem : class, IRepositoryItemWithFolder, ICategorizableRepositoryItem
	{
		private const int WindowSize = 100;

		protected AirSyncItemSynchronizer(AirSyncAccount account)
			: base(account)
		{
		}

		/// <summary>The Class of the collection (e.g. "Contacts"), sent to servers before protocol 12.1.</summary>
		protected abstract string ApplicationDataClass { get; }

		/// <summary>An empty ApplicationData object that a downloaded element is read into.</summary>
		protected abstract IXmlSerializable CreateApplicationData();

		/// <summary>The ApplicationData element of an item to upload.</summary>
		protected abstract IXmlSerializable ConvertApplicationData(TItem item, Func<TItem, IEnumerable<TItem>> getChildren, Version version);

		/// <summary>The items made from a downloaded ApplicationData element.</summary>
		protected abstract IEnumerable<TItem> ConvertApplicationData(string serverId, object applicationData, CancellationToken cancellationToken);

		/// <summary>Whether child items (occurrences) are uploaded on their own rather than inside their parent.</summary>
		protected virtual bool ChildrenAreSeparateItems => false;

		/// <summary>The server id and the instance id an item is uploaded under; a null server id makes it an Add.</summary>
		protected virtual (string, string) GetUploadServerId(TItem item)
		{
			return ((string)item.DataObject.UniqueId, null);
		}

		/// <summary>The Options of a Sync that gets changes: from 12.0 on, the bodies as plain text.</summary>
		protected virtual void WriteSyncOptions(XmlWriter writer, Version version)
		{
			if (version.Major >= 12)
			{
				writer.WriteStartElement("Options", "AirSync:");
				writer.WriteStartElement("BodyPreference", "AirSyncBase:");
				writer.WriteElementString("Type", "AirSyncBase:", "1");
				writer.WriteEndElement();
				writer.WriteEndElement();
			}
		}

		/// <summary>Further commands written after an item's Add or Change.</summary>
		protected virtual void WriteAdditionalUploadCommands(TItem item, XmlWriter xmlWriter, Version version)
		{
		}

		protected AirSyncAccount AirSyncAccount => (AirSyncAccount)account;

		protected Version ProtocolVersion => Version.Parse(AirSyncAccount.ProtocolVersion);

		protected override Command CreateRequestCommand(Action<WorkerStatus, CancellationToken> action, CancellationToken cancellationToken, string errorFormat, params object[] errorParams)
		{
			return new AirSyncGenericCommand(AirSyncAccount, action, cancellationToken, errorFormat, errorParams);
		}

		/// <summary>
		/// A request over the account's connection, with the negotiated protocol version and the stored policy key.
		/// </summary>
		protected virtual IXmlCommandRequest CreateASRequest(string command)
		{
			var request = new ActiveSyncCommandRequest(command)
			{
				HttpClient = AirSyncAccount.httpClient,
				Server = AirSyncAccount.server,
				User = AirSyncAccount.Credentials?.UserName,
				DeviceId = account.Controller.ApplicationName.Replace(" ", ""),
				DeviceType = "DesktopClient",
				UserAgent = account.Controller.ApplicationName + "/" + account.Controller.ApplicationVersion,
				ProtocolVersion = AirSyncAccount.ProtocolVersion,
				PolicyKey = AirSyncAccount.AirSyncConfiguration.PolicyKey,
			};
			var loggingWriter = AirSyncAccount.LoggingWriter;
			if (loggingWriter != null)
				return new LoggingCommandRequest(request, loggingWriter);
			return request;
		}

		/// <summary>
		/// Puts text into the body element the protocol version reads: the AirSyncBase Body of the given type from
		/// 12.0 on, the older plain-text Body before. Null text leaves both unset.
		/// </summary>
		protected static void SetBody(string text, Version version, ref Body body, ref string bodyOld, int type = 1)
		{
			if (text == null)
				return;
			if (version.Major >= 12)
				body = new Body { Type = type, Data = text };
			else
				bodyOld = text;
		}

		/// <summary>The text of whichever body element the server sent, or null.</summary>
		protected static string GetBody(Body body, string bodyOld)
		{
			return body?.Data ?? bodyOld;
		}

		protected override void Synchronize(IItemSynchronizeContext<TItem> synchronizeContext, Folder folder, CancellationToken cancellationToken)
		{
			string collectionId = folder.dataObject.UniqueId;
			string syncKey = synchronizeContext.ContentVersionId as string;
			bool retried = false;

			while (true)
			{
				var synchronizationType = syncKey == null ? SynchronizationType.Slow : SynchronizationType.Incremental;
				var entries = new List<SyncEntry>();
				SyncResult result;

				if (syncKey == null)
				{
					// Sync key 0 only hands out the first key; the items come with the requests after it.
					result = SendSync(collectionId, "0", false, null, cancellationToken);
					if (result.Status != (int)SyncStatus.Success)
						throw new InvalidOperationException($"ActiveSync Sync of {folder.Name} failed with status {result.Status}.");
					syncKey = result.SyncKey;
				}

				do
				{
					result = SendSync(collectionId, syncKey, true, null, cancellationToken);
					if (result.Status != (int)SyncStatus.Success)
						break;
					entries.AddRange(result.Commands);
					syncKey = result.SyncKey ?? syncKey;
					synchronizeContext.ItemCountEstimate = entries.Count;
				}
				while (result.MoreAvailable);

				// An expired key starts the folder over from key 0, once.
				if (result.Status == (int)SyncStatus.InvalidSynchronizationKey && !retried)
				{
					retried = true;
					syncKey = null;
					continue;
				}
				if (result.Status != (int)SyncStatus.Success)
					throw new InvalidOperationException($"ActiveSync Sync of {folder.Name} failed with status {result.Status}.");

				synchronizeContext.Synchronize(synchronizationType, entries,
					e => e.ServerId,
					e => null,
					(e, v) => true,
					e => e.Deleted,
					block => block.SelectMany(e => ConvertApplicationData(e.ServerId, e.ApplicationData, cancellationToken)).ToList());
				synchronizeContext.ContentVersionId = syncKey;
				return;
			}
		}

		protected override void Upload(IItemUploadContext<TItem> uploadContext, Folder folder, IEnumerable<TItem> items, CancellationToken cancellationToken)
		{
			Version version = ProtocolVersion;
			List<TItem> uploadItems = items.ToList();

			// Children that are not separate items travel inside their parent.
			if (!ChildrenAreSeparateItems)
			{
				uploadItems = uploadItems.Select(i => uploadContext.GetParent(i) ?? i).Distinct().ToList();
			}

			var clientIds = new Dictionary<string, TItem>();
			var serverIds = new Dictionary<string, TItem>();

			SyncResult result = SendWithKey(uploadContext, folder, cancellationToken, writer =>
			{
				clientIds.Clear();
				serverIds.Clear();
				foreach (TItem item in uploadItems)
				{
					var (serverId, instanceId) = GetUploadServerId(item);
					if (serverId == null)
					{
						string clientId = (clientIds.Count + 1).ToString();
						clientIds[clientId] = item;
						writer.WriteStartElement("Add", "AirSync:");
						writer.WriteElementString("ClientId", "AirSync:", clientId);
					}
					else
					{
						serverIds[instanceId == null ? serverId : serverId + "\0" + instanceId] = item;
						writer.WriteStartElement("Change", "AirSync:");
						writer.WriteElementString("ServerId", "AirSync:", serverId);
						if (instanceId != null)
							writer.WriteElementString("InstanceId", "AirSyncBase:", instanceId);
					}
					ConvertApplicationData(item, uploadContext.GetChildren, version).WriteXml(writer);
					writer.WriteEndElement();
					WriteAdditionalUploadCommands(item, writer, version);
				}
			});

			var answered = new HashSet<TItem>();
			foreach (var response in result.Responses)
			{
				TItem item;
				if (response.ClientId != null)
				{
					if (!clientIds.TryGetValue(response.ClientId, out item))
						continue;
				}
				else if (response.ServerId == null || !serverIds.TryGetValue(response.InstanceId == null ? response.ServerId : response.ServerId + "\0" + response.InstanceId, out item))
				{
					continue;
				}

				answered.Add(item);
				if (response.Status == (int)SyncStatus.Success)
				{
					if (response.ClientId != null)
					{
						item.DataObject.UniqueId = response.ServerId;
						// Items have no versions here: the server's copies carry an empty one, and the stores
						// refuse an item with a server id and none.
						item.DataObject.VersionId = (VersionId)"";
					}
					uploadContext.Commit(item);
				}
				else
				{
					uploadContext.Error(item, $"Unable to upload item {item.ItemTitle}: status {response.Status}", false);
				}
			}

			// A successful Change has no response element of its own.
			foreach (TItem item in serverIds.Values.Where(i => !answered.Contains(i)))
				uploadContext.Commit(item);
		}

		protected override void Delete(IItemDeleteContext<TItem> deleteContext, Folder folder, IEnumerable<TItem> items, CancellationToken cancellationToken)
		{
			var serverIds = new Dictionary<string, TItem>();
			var localOnly = new List<TItem>();
			foreach (TItem item in items)
			{
				string serverId = GetUploadServerId(item).Item1;
				if (serverId == null)
					localOnly.Add(item);
				else
					serverIds[serverId] = item;
			}

			foreach (TItem item in localOnly)
				deleteContext.Commit(item);
			if (serverIds.Count == 0)
				return;

			SyncResult result = SendWithKey(null, folder, cancellationToken, writer =>
			{
				foreach (string serverId in serverIds.Keys)
				{
					writer.WriteStartElement("Delete", "AirSync:");
					writer.WriteElementString("ServerId", "AirSync:", serverId);
					writer.WriteEndElement();
				}
			});

			var failed = new Dictionary<string, int>();
			foreach (var response in result.Responses)
			{
				// An item already gone from the server counts as deleted.
				if (response.ServerId != null && response.Status != (int)SyncStatus.Success && response.Status != (int)SyncStatus.ObjectNotFound)
					failed[response.ServerId] = response.Status;
			}

			foreach (var pair in serverIds)
			{
				if (failed.TryGetValue(pair.Key, out int status))
					deleteContext.Error(pair.Value, string.Format(Protocols.Resources.Protocols.Common.DeleteItemFailed, pair.Value.ItemTitle, "status " + status), false);
				else
					deleteContext.Commit(pair.Value);
			}
		}

		/// <summary>
		/// Sends commands under the folder's current sync key, getting a first key when there is none, and stores
		/// the key the server returns.
		/// </summary>
		private SyncResult SendWithKey(IItemContext? context, Folder folder, CancellationToken cancellationToken,
			Action<XmlWriter> writeCommands)
		{
			string collectionId = folder.dataObject.UniqueId;
			string syncKey = folder.dataObject.ContentVersionId as string;
			if (syncKey == null)
			{
				syncKey = SendSync(collectionId, "0", false, null, cancellationToken).SyncKey;
			}

			SyncResult result = SendSync(collectionId, syncKey, false, writeCommands, cancellationToken);
			if (result.Status != (int)SyncStatus.Success)
				throw new InvalidOperationException($"ActiveSync Sync of {folder.Name} failed with status {result.Status}.");

			if (result.SyncKey != null)
			{
				if (context != null)
					context.ContentVersionId = result.SyncKey;
				else
					folder.dataObject.ContentVersionId = result.SyncKey;
			}
			return result;
		}

		/// <summary>
		/// One Sync request for one collection, and the parts of its response this synchronizer reads.
		/// </summary>
		private SyncResult SendSync(string collectionId, string syncKey, bool getChanges, Action<XmlWriter>? writeCommands,
			CancellationToken cancellationToken)
		{
			Version version = ProtocolVersion;
			IXmlCommandRequest request = CreateASRequest("Sync");
			request.Version = version;

			using (XmlWriter writer = request.GetXmlWriter(cancellationToken))
			{
				writer.WriteStartDocument();
				writer.WriteStartElement("Sync", "AirSync:");
				writer.WriteStartElement("Collections", "AirSync:");
				writer.WriteStartElement("Collection", "AirSync:");
				if (version < new Version(12, 1))
					writer.WriteElementString("Class", "AirSync:", ApplicationDataClass);
				writer.WriteElementString("SyncKey", "AirSync:", syncKey);
				writer.WriteElementString("CollectionId", "AirSync:", collectionId);
				if (syncKey != "0")
				{
					writer.WriteElementString("GetChanges", "AirSync:", getChanges ? "1" : "0");
					if (getChanges)
					{
						writer.WriteElementString("WindowSize", "AirSync:", WindowSize.ToString());
						WriteSyncOptions(writer, version);
					}
					if (writeCommands != null)
					{
						writer.WriteStartElement("Commands", "AirSync:");
						writeCommands(writer);
						writer.WriteEndElement();
					}
				}
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndElement();
				writer.WriteEndDocument();
			}

			var result = new SyncResult { SyncKey = syncKey, Status = (int)SyncStatus.Success };
			using (IXmlCommandResponse response = request.GetResponse(cancellationToken))
			{
				// An empty response means nothing changed.
				if (response.IsEmpty)
					return result;

				using (XmlReader reader = response.GetXmlReader())
				{
					reader.MoveToContent();
					ReadChildren(reader, sync =>
					{
						switch (reader.LocalName)
						{
							case "Status":
								result.Status = reader.ReadElementContentAsInt();
								break;
							case "Collections":
								ReadChildren(reader, collections =>
								{
									if (reader.LocalName == "Collection")
										ReadCollection(reader, result, cancellationToken);
									else
										reader.Skip();
								});
								break;
							default:
								reader.Skip();
								break;
						}
					});
				}
			}

			return result;
		}

		private void ReadCollection(XmlReader reader, SyncResult result, CancellationToken cancellationToken)
		{
			ReadChildren(reader, collection =>
			{
				switch (reader.LocalName)
				{
					case "SyncKey":
						result.SyncKey = reader.ReadElementContentAsString();
						break;
					case "Status":
						result.Status = reader.ReadElementContentAsInt();
						break;
					case "MoreAvailable":
						result.MoreAvailable = true;
						reader.Skip();
						break;
					case "Commands":
						ReadChildren(reader, command =>
						{
							var entry = new SyncEntry { Deleted = reader.LocalName == "Delete" || reader.LocalName == "SoftDelete" };
							bool known = entry.Deleted || reader.LocalName == "Add" || reader.LocalName == "Change";
							ReadChildren(reader, field =>
							{
								if (reader.LocalName == "ServerId")
									entry.ServerId = reader.ReadElementContentAsString();
								else if (reader.LocalName == "ApplicationData" && !entry.Deleted)
								{
									var applicationData = CreateApplicationData();
									applicationData.ReadXml(reader);
									entry.ApplicationData = applicationData is SerializedApplicationData serialized ? serialized.Value : applicationData;
								}
								else
									reader.Skip();
							});
							if (known && entry.ServerId != null && (entry.Deleted || entry.ApplicationData != null))
								result.Commands.Add(entry);
						});
						break;
					case "Responses":
						ReadChildren(reader, responseElement =>
						{
							var response = new SyncResponse();
							ReadChildren(reader, field =>
							{
								switch (reader.LocalName)
								{
									case "ClientId":
										response.ClientId = reader.ReadElementContentAsString();
										break;
									case "ServerId":
										response.ServerId = reader.ReadElementContentAsString();
										break;
									case "InstanceId":
										response.InstanceId = reader.ReadElementContentAsString();
										break;
									case "Status":
										response.Status = reader.ReadElementContentAsInt();
										break;
									default:
										reader.Skip();
										break;
								}
							});
							result.Responses.Add(response);
						});
						break;
					default:
						reader.Skip();
						break;
				}
			});
		}

		/// <summary>
		/// Reads the element the reader stands on: each child start element is handed to readChild, which must
		/// consume it.
		/// </summary>
		private static void ReadChildren(XmlReader reader, Action<string> readChild)
		{
			bool isEmpty = reader.IsEmptyElement;
			reader.ReadStartElement();
			if (isEmpty)
				return;
			while (reader.IsStartElement())
				readChild(reader.LocalName);
			reader.ReadEndElement();
		}

		private sealed class SyncEntry
		{
			public string ServerId;
			public bool Deleted;
			public object ApplicationData;
		}

		private sealed class SyncResponse
		{
			public string? ClientId;
			public string? ServerId;
			public string? InstanceId;
			public int Status;
		}

		private sealed class SyncResult
		{
			public string SyncKey;
			public int Status;
			public bool MoreAvailable;
			public readonly List<SyncEntry> Commands = new List<SyncEntry>();
			public readonly List<SyncResponse> Responses = new List<SyncResponse>();
		}
	}

	/// <summary>
	/// ApplicationData of a type read and written by an XmlSerializer (its XmlRoot is the ApplicationData element);
	/// the synchronizer hands the deserialized <see cref="Value"/> to the subclass.
	/// </summary>
	internal sealed class SerializedApplicationData : IXmlSerializable
	{
		private readonly XmlSerializer serializer;

		public SerializedApplicationData(Type type)
		{
			serializer = new XmlSerializer(type);
		}

		public SerializedApplicationData(object value)
			: this(value.GetType())
		{
			Value = value;
		}

		public object Value { get; private set; }

		public System.Xml.Schema.XmlSchema GetSchema() => null;

		public void ReadXml(XmlReader reader)
		{
			Value = serializer.Deserialize(reader);
		}

		public void WriteXml(XmlWriter writer)
		{
			// No xsi/xsd prefix declarations: the WBXML writer takes only plain xmlns attributes.
			var namespaces = new XmlSerializerNamespaces();
			namespaces.Add("", "");
			serializer.Serialize(writer, Value, namespaces);
		}
	}
}
