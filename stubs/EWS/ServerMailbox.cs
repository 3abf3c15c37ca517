// Stand-in for the EWS Managed API (Microsoft.Exchange.WebServices.Data), which no package registry serves here:
// the mailbox the stand-in serves in place of the Exchange server, one per server address and user, kept in memory
// while the program runs. It holds the mailbox's folders (the mailbox root with Inbox, Drafts, Sent Items, Deleted
// Items, Calendar, Contacts and Tasks to start with), their items and a change log, so that what the program saves
// comes back on the next SyncFolderItems, and the user configurations saved in it. When the program runs with a
// data folder (its /dblocation), the mailbox is also kept in a file there (ExchangeServer/<address|user>.json) after
// each change and read when it is first asked for, so it outlives a restart as the server's does.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Microsoft.Exchange.WebServices.Data
{
    internal sealed class ServerMailbox
    {
        private static readonly Dictionary<string, ServerMailbox> mailboxes = new Dictionary<string, ServerMailbox>(StringComparer.OrdinalIgnoreCase);

        [NonSerialized] private readonly object sync = new object();
        [NonSerialized] private readonly string file;
        private readonly Dictionary<string, FolderRecord> folders = new Dictionary<string, FolderRecord>();
        private readonly Dictionary<WellKnownFolderName, string> wellKnownFolders = new Dictionary<WellKnownFolderName, string>();
        private readonly Dictionary<string, ItemRecord> items = new Dictionary<string, ItemRecord>();
        private readonly List<(long Sequence, string FolderId, string ItemId)> changeLog = new List<(long, string, string)>();
        private readonly Dictionary<string, byte[]> userConfigurations = new Dictionary<string, byte[]>();
        private long sequence;

        private sealed class FolderRecord
        {
            public string Id, ParentId, DisplayName, FolderClass;
        }

        private sealed class ItemRecord
        {
            public string Id, FolderId;
            public long Created;
            public int Version;
            public Item Item;
        }

        private ServerMailbox(string file)
        {
            string root = AddFolder(null, "Root", null, WellKnownFolderName.Root);
            string top = AddFolder(root, "Top of Information Store", null, WellKnownFolderName.MsgFolderRoot);
            AddFolder(top, "Inbox", "IPF.Note", WellKnownFolderName.Inbox);
            AddFolder(top, "Drafts", "IPF.Note", WellKnownFolderName.Drafts);
            AddFolder(top, "Sent Items", "IPF.Note", WellKnownFolderName.SentItems);
            AddFolder(top, "Deleted Items", "IPF.Note", WellKnownFolderName.DeletedItems);
            AddFolder(top, "Calendar", "IPF.Appointment", WellKnownFolderName.Calendar);
            AddFolder(top, "Contacts", "IPF.Contact", WellKnownFolderName.Contacts);
            AddFolder(top, "Tasks", "IPF.Task", WellKnownFolderName.Tasks);
            AddFolder(null, "Public Folders", null, WellKnownFolderName.PublicFoldersRoot);
            this.file = file;
            if (file != null && File.Exists(file))
                JsonConvert.PopulateObject(File.ReadAllText(file), this, StoreSettings);
            else
                Save();
        }

        private static readonly JsonSerializerSettings StoreSettings = new JsonSerializerSettings
            { ContractResolver = new FieldsResolver(), TypeNameHandling = TypeNameHandling.Auto, ObjectCreationHandling = ObjectCreationHandling.Replace, Converters = { new TimeZoneConverter() } };

        /// <summary>Keeps the mailbox in its file (when the program has a data folder).</summary>
        private void Save()
        {
            if (file == null)
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, JsonConvert.SerializeObject(this, StoreSettings));
        }

        /// <summary>The mailbox's objects are kept as their fields are, each with its type where the field's differs.</summary>
        private sealed class FieldsResolver : DefaultContractResolver
        {
            protected override JsonContract CreateContract(Type objectType)
            {
                if (objectType == typeof(Dictionary<PropertyDefinitionBase, object>))
                    return CreateArrayContract(objectType);
                if (objectType.Namespace != typeof(ServerMailbox).Namespace || objectType.IsEnum)
                    return base.CreateContract(objectType);
                var contract = CreateObjectContract(objectType);
                contract.DefaultCreator = () => System.Runtime.Serialization.FormatterServices.GetUninitializedObject(objectType);
                return contract;
            }

            protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
            {
                if (type.Namespace != typeof(ServerMailbox).Namespace)
                    return base.CreateProperties(type, memberSerialization);
                var properties = new List<JsonProperty>();
                for (var t = type; t != typeof(object); t = t.BaseType)
                    foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(f => !f.IsNotSerialized))
                    {
                        var property = CreateProperty(field, memberSerialization);
                        property.PropertyName = t.Name + "." + field.Name;
                        property.ValueProvider = new ReflectionValueProvider(field);
                        property.Readable = property.Writable = true;
                        properties.Add(property);
                    }
                return properties;
            }
        }

        private sealed class TimeZoneConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) => typeof(TimeZoneInfo).IsAssignableFrom(objectType);
            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => writer.WriteValue(((TimeZoneInfo)value).ToSerializedString());
            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) =>
                reader.Value is string zone ? TimeZoneInfo.FromSerializedString(zone) : null;
        }

        /// <summary>The mailbox of the service's server address and signed-in user.</summary>
        public static ServerMailbox For(ExchangeService service)
        {
            if (service.Url == null)
                throw new ServiceLocalException("The Url property on the ExchangeService object must be set.");

            // Only the user name taken from the credentials picks the mailbox, and the password is
            // never checked. Exchange rejects a request whose credentials fail to authenticate.
            string user = ((service.Credentials as WebCredentials)?.Credentials as NetworkCredential)?.UserName ?? string.Empty;
            lock (mailboxes)
            {
                string key = service.Url.AbsoluteUri + "|" + user;
                if (!mailboxes.TryGetValue(key, out var mailbox))
                    mailboxes[key] = mailbox = new ServerMailbox(string.IsNullOrEmpty(RenriVel.Program.DbLocation) ? null
                        : Path.Combine(RenriVel.Program.DbLocation, "ExchangeServer", Uri.EscapeDataString(key) + ".json"));
                // ServerInfo is a fixed major version 15, with the requested version as its
                // string. The EWS Managed API fills ServerInfo from the version the server reports
                // in its response.
                service.ServerInfo ??= new ExchangeServerInfo { MajorVersion = 15, VersionString = service.RequestedServerVersion.ToString() };
                return mailbox;
            }
        }

        internal static ServiceResponseException Error(ServiceError error, string message) =>
            new ServiceResponseException(new ServiceResponse { Result = ServiceResult.Error, ErrorCode = error, ErrorMessage = message });

        private string AddFolder(string parentId, string displayName, string folderClass, WellKnownFolderName? wellKnown = null)
        {
            string id = NewId();
            folders[id] = new FolderRecord { Id = id, ParentId = parentId, DisplayName = displayName, FolderClass = folderClass };
            if (wellKnown.HasValue)
                wellKnownFolders[wellKnown.Value] = id;
            return id;
        }

        private static string NewId() => Guid.NewGuid().ToString("N");

        private FolderRecord Resolve(FolderId id)
        {
            string key = id.FolderName.HasValue ? (wellKnownFolders.TryGetValue(id.FolderName.Value, out var wellKnown) ? wellKnown : null) : id.UniqueId;
            if (key == null || !folders.TryGetValue(key, out var folder))
                throw Error(ServiceError.ErrorFolderNotFound, "The specified folder could not be found in the store.");
            return folder;
        }

        private Folder ToFolder(ExchangeService service, FolderRecord record) => new Folder(service)
        {
            Id = new FolderId(record.Id),
            ParentFolderId = record.ParentId == null ? null : new FolderId(record.ParentId),
            DisplayName = record.DisplayName,
            FolderClass = record.FolderClass,
            ChildFolderCount = folders.Values.Count(f => f.ParentId == record.Id),
            TotalCount = items.Values.Count(i => i.FolderId == record.Id),
        };

        public List<Folder> FindFolders(ExchangeService service, FolderId parentId, FolderView view)
        {
            lock (sync)
            {
                var parent = Resolve(parentId);
                var found = new List<Folder>();
                var pending = new Queue<string>(new[] { parent.Id });
                while (pending.Count > 0)
                {
                    string current = pending.Dequeue();
                    foreach (var child in folders.Values.Where(f => f.ParentId == current).ToList())
                    {
                        found.Add(ToFolder(service, child));
                        if (view.Traversal == FolderTraversal.Deep)
                            pending.Enqueue(child.Id);
                    }
                }
                return found.Skip(view.Offset).Take(view.PageSize).ToList();
            }
        }

        public Folder BindFolder(ExchangeService service, FolderId id)
        {
            lock (sync)
                return ToFolder(service, Resolve(id));
        }

        public void SaveFolder(Folder folder, FolderId parentId)
        {
            lock (sync)
            {
                var parent = Resolve(parentId);
                if (folders.Values.Any(f => f.ParentId == parent.Id && string.Equals(f.DisplayName, folder.DisplayName, StringComparison.OrdinalIgnoreCase)))
                    throw Error(ServiceError.ErrorAccessDenied, "A folder with the specified name already exists.");
                folder.Id = new FolderId(AddFolder(parent.Id, folder.DisplayName, folder.FolderClass));
                folder.ParentFolderId = new FolderId(parent.Id);
                Save();
            }
        }

        public void UpdateFolder(Folder folder)
        {
            lock (sync)
            {
                var record = Resolve(folder.Id);
                record.DisplayName = folder.DisplayName;
                record.FolderClass = folder.FolderClass ?? record.FolderClass;
                Save();
            }
        }

        private ItemRecord Find(ItemId id)
        {
            if (id == null || id.UniqueId == null || !items.TryGetValue(id.UniqueId, out var record))
                throw Error(ServiceError.ErrorItemNotFound, "The specified object was not found in the store.");
            return record;
        }

        private void Log(string folderId, string itemId) => changeLog.Add((++sequence, folderId, itemId));

        /// <summary>The item as the server holds it, for the given service, with its id, folder and change key.</summary>
        private static Item Copy(ItemRecord record, ExchangeService service)
        {
            var copy = (Item)record.Item.CloneFor(service);
            copy.Id = new ItemId(record.Id) { ChangeKey = record.Version.ToString() };
            copy.ParentFolderId = new FolderId(record.FolderId);
            return copy;
        }

        public void SaveItem(Item item, FolderId folderId)
        {
            lock (sync)
            {
                var folder = Resolve(folderId);
                var now = DateTime.UtcNow;
                var record = new ItemRecord { Id = NewId(), FolderId = folder.Id, Created = sequence + 1, Version = 1 };
                item.ItemClass ??= DefaultItemClass(item);
                item.DateTimeCreated = item.LastModifiedTime = now;
                if (item.DateTimeReceived == default)
                    item.DateTimeReceived = now;
                item.Size = item.MimeContent?.Content?.Length ?? (item.Subject?.Length ?? 0) + (item.Body?.Text?.Length ?? 0);
                record.Item = (Item)item.CloneFor(null);
                items[record.Id] = record;
                Log(folder.Id, record.Id);
                item.Id = new ItemId(record.Id) { ChangeKey = record.Version.ToString() };
                item.ParentFolderId = new FolderId(folder.Id);
                Save();
            }
        }

        private static string DefaultItemClass(Item item) => item switch
        {
            Appointment => "IPM.Appointment",
            Task => "IPM.Task",
            ContactGroup => "IPM.DistList",
            Contact => "IPM.Contact",
            PostItem => "IPM.Post",
            _ => "IPM.Note",
        };

        public void UpdateItem(Item item)
        {
            lock (sync)
            {
                // The change key the caller sends is not compared with the record's version, so a
                // stale change key still updates the item. Exchange can refuse a stale change key,
                // depending on the conflict resolution mode. The change key handed back is the
                // version counter as decimal text: it is 1 on save and goes up by one on each
                // update or move.
                var record = Find(item.Id);
                item.LastModifiedTime = DateTime.UtcNow;
                record.Version++;
                record.Item = (Item)item.CloneFor(null);
                Log(record.FolderId, record.Id);
                item.Id = new ItemId(record.Id) { ChangeKey = record.Version.ToString() };
                Save();
            }
        }

        public Item BindItem(ExchangeService service, ItemId id)
        {
            lock (sync)
                return Copy(Find(id), service);
        }

        public bool TryLoad(Item item)
        {
            lock (sync)
            {
                if (item.Id?.UniqueId == null || !items.TryGetValue(item.Id.UniqueId, out var record))
                    return false;
                item.CopyFrom(Copy(record, item.Service));
                return true;
            }
        }

        public void DeleteItem(ItemId id, DeleteMode deleteMode)
        {
            lock (sync)
            {
                var record = Find(id);
                string deletedItems = wellKnownFolders[WellKnownFolderName.DeletedItems];
                if (deleteMode == DeleteMode.MoveToDeletedItems && record.FolderId != deletedItems)
                {
                    MoveItem(record, deletedItems);
                    return;
                }
                items.Remove(record.Id);
                Log(record.FolderId, record.Id);
                Save();
            }
        }

        /// <summary>Moves the item; like the server, it gets a new id in the target folder.</summary>
        public Item MoveItem(ExchangeService service, ItemId id, FolderId destinationFolderId)
        {
            lock (sync)
            {
                var target = Resolve(destinationFolderId);
                return Copy(MoveItem(Find(id), target.Id), service);
            }
        }

        private ItemRecord MoveItem(ItemRecord record, string targetFolderId)
        {
            items.Remove(record.Id);
            Log(record.FolderId, record.Id);
            var moved = new ItemRecord { Id = NewId(), FolderId = targetFolderId, Created = sequence + 1, Version = record.Version + 1, Item = record.Item };
            items[moved.Id] = moved;
            Log(targetFolderId, moved.Id);
            Save();
            return moved;
        }

        public Item CopyItem(ExchangeService service, ItemId id, FolderId destinationFolderId)
        {
            lock (sync)
            {
                var target = Resolve(destinationFolderId);
                var record = Find(id);
                var copy = new ItemRecord { Id = NewId(), FolderId = target.Id, Created = sequence + 1, Version = 1, Item = (Item)record.Item.CloneFor(null) };
                items[copy.Id] = copy;
                Log(target.Id, copy.Id);
                Save();
                return Copy(copy, service);
            }
        }

        /// <summary>
        /// The changes of the folder since the sync state (the change log's position; none: every item it holds),
        /// at most maxChangesReturned of them; the new state is the position the changes reach.
        /// </summary>
        public ChangeCollection<ItemChange> SyncFolderItems(ExchangeService service, FolderId folderId, int maxChangesReturned, string syncState)
        {
            lock (sync)
            {
                var folder = Resolve(folderId);
                long from = 0;
                if (syncState != null && (!long.TryParse(syncState, out from) || from < 0 || from > sequence))
                    throw Error(ServiceError.ErrorInvalidSyncStateData, "Synchronization state data is corrupt or otherwise invalid.");

                var result = new ChangeCollection<ItemChange>();
                long reached = sequence;
                // The sync state here is the change log position as decimal text, not the opaque
                // state Exchange returns. A first sync, with no state, lists every item of the
                // folder at once, ignores maxChangesReturned and never sets MoreChangesAvailable.
                // Exchange returns at most maxChangesReturned items there too and flags that more
                // remain.
                if (syncState == null)
                {
                    foreach (var record in items.Values.Where(i => i.FolderId == folder.Id))
                        result.Add(new ItemChange { ChangeType = ChangeType.Create, ItemId = new ItemId(record.Id) { ChangeKey = record.Version.ToString() }, Item = Copy(record, service) });
                }
                else
                {
                    var changed = changeLog.Where(c => c.Sequence > from && c.FolderId == folder.Id).ToList();
                    var seen = new HashSet<string>();
                    foreach (var change in changed)
                    {
                        if (!seen.Add(change.ItemId))
                            continue;
                        // maxChangesReturned is not range-checked here. With 0, the loop stops at
                        // the first change, returns nothing, sets MoreChangesAvailable and leaves
                        // the state at one before that change. The EWS Managed API rejects values
                        // outside 1 to 512 before any request is sent.
                        if (result.Count == maxChangesReturned)
                        {
                            reached = change.Sequence - 1;
                            result.MoreChangesAvailable = true;
                            break;
                        }

                        if (items.TryGetValue(change.ItemId, out var record) && record.FolderId == folder.Id)
                            result.Add(new ItemChange { ChangeType = record.Created > from ? ChangeType.Create : ChangeType.Update, ItemId = new ItemId(record.Id) { ChangeKey = record.Version.ToString() }, Item = Copy(record, service) });
                        else
                            result.Add(new ItemChange { ChangeType = ChangeType.Delete, ItemId = new ItemId(change.ItemId) });
                    }
                }
                result.SyncState = reached.ToString();
                return result;
            }
        }

        /// <summary>The folder's items that pass the filter (on the item's dates), in the view's order and page.</summary>
        public List<Item> FindItems(ExchangeService service, FolderId folderId, SearchFilter filter, ItemView view)
        {
            lock (sync)
            {
                var folder = Resolve(folderId);
                IEnumerable<Item> found = items.Values.Where(i => i.FolderId == folder.Id).Select(i => Copy(i, service)).Where(i => Matches(i, filter));
                foreach (var order in view?.OrderBy ?? Enumerable.Empty<KeyValuePair<PropertyDefinitionBase, SortDirection>>())
                {
                    // Each OrderBy entry re-sorts the whole sequence with a stable sort. With
                    // several entries, the last one becomes the primary order and the earlier ones
                    // only break ties, whereas Exchange takes the first entry as primary. Any
                    // property other than the created, sent and last-modified times sorts by
                    // received time, as DateOf shows.
                    found = order.Value == SortDirection.Ascending ? found.OrderBy(i => DateOf(i, order.Key)) : found.OrderByDescending(i => DateOf(i, order.Key));
                }
                return found.Skip(view?.Offset ?? 0).Take(view?.PageSize ?? int.MaxValue).ToList();
            }
        }

        private static DateTime DateOf(Item item, PropertyDefinitionBase property) =>
            property == ItemSchema.DateTimeCreated ? item.DateTimeCreated :
            property == ItemSchema.DateTimeSent ? item.DateTimeSent :
            property == ItemSchema.LastModifiedTime ? item.LastModifiedTime :
            item.DateTimeReceived;

        /// <summary>
        /// Only the four date comparisons are evaluated, against the dates DateOf picks. Every
        /// other filter, including a filter collection or a string filter, matches every item here,
        /// while Exchange applies it.
        /// </summary>
        private static bool Matches(Item item, SearchFilter filter) => filter switch
        {
            null => true,
            SearchFilter.IsGreaterThan f => DateOf(item, f.PropertyDefinition) > Convert.ToDateTime(f.Value),
            SearchFilter.IsGreaterThanOrEqualTo f => DateOf(item, f.PropertyDefinition) >= Convert.ToDateTime(f.Value),
            SearchFilter.IsLessThan f => DateOf(item, f.PropertyDefinition) < Convert.ToDateTime(f.Value),
            SearchFilter.IsEqualTo f => DateOf(item, f.PropertyDefinition) == Convert.ToDateTime(f.Value),
            _ => true,
        };

        public byte[] BindUserConfiguration(string name, FolderId parentFolderId)
        {
            lock (sync)
            {
                string key = Resolve(parentFolderId).Id + "|" + name;
                if (!userConfigurations.TryGetValue(key, out var data))
                    throw Error(ServiceError.ErrorItemNotFound, "The specified object was not found in the store.");
                return data;
            }
        }

        public void SaveUserConfiguration(string name, FolderId parentFolderId, byte[] xmlData)
        {
            lock (sync)
            {
                userConfigurations[Resolve(parentFolderId).Id + "|" + name] = xmlData ?? Array.Empty<byte>();
                Save();
            }
        }

        public void DeleteUserConfiguration(string name, FolderId parentFolderId)
        {
            lock (sync)
            {
                userConfigurations.Remove(Resolve(parentFolderId).Id + "|" + name);
                Save();
            }
        }
    }
}
