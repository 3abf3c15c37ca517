using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Application.Contact;
using RenriVel.Storage.Application.Event;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Application.Task;
using RenriVel.Storage.Application.Note;
using RenriVel.Storage.Application.IndexedAttachment;
using RenriVel.Schedule.Recurrence;

namespace RenriVel.Storage.Application
{
	/// <summary>
	/// An application folder: wraps a stored folder (<see cref="IFolder"/>) of an account, or, with no
	/// physical data object, a query over other folders (see <see cref="SearchFolder"/>). Owns the item
	/// collections of the folder and the task queue on which folder and item events are delivered.
	/// </summary>
	public partial class Folder : INotifyPropertyChanged, IViewProvider, RenriVel.Storage.Filter.IFilterableViewProvider
	{
		#region Last active items

		// The item each list of this folder last had focused, and whether it was in view, so that
		// coming back to the folder focuses (and scrolls to) it again.
		public MailItem LastActiveMail { get; set; }
		public Conversation.ConversationItem LastActiveConversation { get; set; }
		public EventItem LastActiveEvent { get; set; }
		public ContactItem LastActiveContact { get; set; }
		public TaskItem LastActiveTask { get; set; }
		public bool LastTaskEnsureVisible { get; set; }
		public NoteItem LastActiveNote { get; set; }
		public bool LastNoteEnsureVisible { get; set; }

		#endregion

		#region Task queue

		/// <summary>
		/// A single worker thread that runs queued delegates one by one, in order.
		/// </summary>
		internal sealed class TaskQueue
		{
			private readonly Queue<Action> tasks = new Queue<Action>();
			internal readonly Thread thread;

			internal TaskQueue()
			{
				thread = new Thread(Run) { IsBackground = true, Name = "Folder task queue" };
				thread.Start();
			}

			public void Enqueue(Action task)
			{
				lock (tasks)
				{
					tasks.Enqueue(task);
					Monitor.Pulse(tasks);
				}
			}

			private void Run()
			{
				while (true)
				{
					Action task;
					lock (tasks)
					{
						while (tasks.Count == 0)
							Monitor.Wait(tasks);
						task = tasks.Dequeue();
					}
					try
					{
						task();
					}
					catch (Exception ex)
					{
						System.Diagnostics.Trace.WriteLine("Folder task queue: " + ex);
					}
				}
			}
		}

		internal static readonly TaskQueue taskQueue = new TaskQueue();

		#endregion

		#region Folder registry

		private static readonly Dictionary<ulong, Folder> foldersByOid = new Dictionary<ulong, Folder>();
		private static readonly object staticLock = new object();

		/// <summary>Raised when a physical folder is registered.</summary>
		public static event EventHandler<FolderEventArgs> NewFolder;
		/// <summary>Raised when a folder is removed.</summary>
		public static event EventHandler<FolderEventArgs> RemoveFolder;
		/// <summary>Raised when a property of any folder changes.</summary>
		public static event PropertyChangedEventHandler AnyFolderPropertyChanged;

		/// <summary>
		/// Gets the folder object of the stored folder with the given id, or null when none is loaded.
		/// </summary>
		public static Folder GetFolderObjectByOid(ulong oid)
		{
			lock (staticLock)
			{
				foldersByOid.TryGetValue(oid, out Folder folder);
				return folder;
			}
		}

		/// <summary>
		/// Gets a folder by its full path ("/&lt;account&gt;/&lt;folder path&gt;").
		/// </summary>
		public static Folder GetFolder(string path)
		{
			return Program.AccountManager.GetFolder(path);
		}

		/// <summary>The inbox of the local folders account.</summary>
		public static Folder LocalFolders => Program.AccountManager.LocalFolders;

		internal static void Register(Folder folder)
		{
			if (!folder.HasPhysicalDataObject)
				return;
			lock (staticLock)
			{
				foldersByOid[folder.dataObject.Oid] = folder;
			}
			allItems?.AddMonitoredFolder(folder);
			allEnabledItems?.AddMonitoredFolder(folder);
			// Asked only when the aggregate exists: an account's folders register while the account is
			// still being made, before it can tell its special folders.
			if (allNonJunkItems != null && !folder.IsSpamOrTrashFolder())
				allNonJunkItems.AddMonitoredFolder(folder);
			NewFolder?.Invoke(null, new FolderEventArgs(folder));
		}

		internal static void Unregister(Folder folder)
		{
			if (!folder.HasPhysicalDataObject)
				return;
			lock (staticLock)
			{
				if (foldersByOid.TryGetValue(folder.dataObject.Oid, out Folder registered) && registered == folder)
					foldersByOid.Remove(folder.dataObject.Oid);
			}
			RemoveFolder?.Invoke(null, new FolderEventArgs(folder));
		}

		private static IEnumerable<Folder> RegisteredFolders()
		{
			lock (staticLock)
			{
				return foldersByOid.Values.ToList();
			}
		}

		private static SearchFolder allItems, allEnabledItems, allNonJunkItems;

		private static SearchFolder CreateAggregate(Func<Folder, bool> filter)
		{
			var folder = new SearchFolder(FolderType.Mail | FolderType.Contact | FolderType.Event | FolderType.Task | FolderType.Note);
			foreach (var f in RegisteredFolders().Where(filter))
				folder.AddMonitoredFolder(f);
			return folder;
		}

		/// <summary>A search folder over every loaded folder.</summary>
		public static Folder AllItems
		{
			get
			{
				if (allItems == null)
					lock (staticLock)
						allItems ??= CreateAggregate(f => true);
				return allItems;
			}
		}

		/// <summary>A search folder over every loaded folder; items fall back to it when they have no folder.</summary>
		public static Folder AllEnabledItems
		{
			get
			{
				if (allEnabledItems == null)
					lock (staticLock)
						allEnabledItems ??= CreateAggregate(f => true);
				return allEnabledItems;
			}
		}

		/// <summary>A search folder over every loaded folder but the spam and trash folders.</summary>
		public static Folder AllNonJunkItems
		{
			get
			{
				if (allNonJunkItems == null)
					lock (staticLock)
						allNonJunkItems ??= CreateAggregate(f => !f.IsSpamOrTrashFolder());
				return allNonJunkItems;
			}
		}

		/// <summary>
		/// Checks a new folder name: it must not be empty nor hold the path delimiter.
		/// </summary>
		public static void ValidateName(string name, char delimiter)
		{
			if (string.IsNullOrEmpty(name) || name.Trim().Length == 0)
				throw new ArgumentException("The folder name is empty.", nameof(name));
			if (delimiter != '\0' && name.IndexOf(delimiter) >= 0)
				throw new ArgumentException(string.Format("The folder name must not contain '{0}'.", delimiter), nameof(name));
		}

		#endregion

		/// <summary>
		/// Event data of <see cref="QueryChanging"/> and <see cref="QueryChanged"/>.
		/// </summary>
		public class QueryChangeEventArgs : EventArgs
		{
			public QueryChangeEventArgs(QueryDefinition addQuery, QueryDefinition removeQuery, EventScope scope)
			{
				AddQuery = addQuery;
				RemoveQuery = removeQuery;
				Scope = scope;
			}

			/// <summary>Items that the change brings into the folder.</summary>
			public QueryDefinition AddQuery { get; }
			/// <summary>Items that the change takes out of the folder.</summary>
			public QueryDefinition RemoveQuery { get; }
			/// <summary>The event scope the change runs in.</summary>
			public EventScope Scope { get; }
		}

		internal readonly Lock instanceLock = new();
		protected internal IFolder dataObject;
		private IAccountWithFolder account;
		private ISearchViewProvider searchViewProvider;
		private QueryTextAndFolders queryTextAndFolders;
		private Folder parentFolder;
		private QueryDefinition restrictionQuery;
		private readonly Dictionary<Type, object> collections = new Dictionary<Type, object>();
		private int activationCount;

		public event PropertyChangedEventHandler PropertyChanged;
		public event EventHandler<QueryChangeEventArgs> QueryChanging;
		public event EventHandler<QueryChangeEventArgs> QueryChanged;

		#region Constructors

		/// <summary>
		/// Wraps the given stored folder.
		/// </summary>
		public Folder(IFolder dataObject)
		{
			this.dataObject = dataObject ?? throw new ArgumentNullException(nameof(dataObject));
		}

		/// <summary>
		/// Wraps the given stored folder of an account.
		/// </summary>
		public Folder(IAccountWithFolder account, IFolder dataObject)
			: this(dataObject)
		{
			this.account = account;
		}

		/// <summary>
		/// A new folder (not stored yet) of the given type and name.
		/// </summary>
		public Folder(FolderType type, string name, char delimiter = '/', FolderFlags flags = 0)
			: this(new Data.FolderRepositoryItem(0, name, delimiter, null, flags, null, null, 0, 0, null, null, null))
		{
			this.dataObject.Properties["type"] = (long)type;
		}

		/// <summary>
		/// A new folder (not stored yet) of an account, of the given type and name.
		/// </summary>
		public Folder(IAccountWithFolder account, FolderType type, string name = null, char delimiter = '/', FolderFlags flags = 0)
			: this(type, name ?? account?.Configuration?.ConfigurationUID, delimiter, flags)
		{
			this.account = account;
		}

		/// <summary>
		/// A virtual (search) folder of the given type, with no stored folder behind it, whose items
		/// are set through <see cref="QueryTextAndFolders"/>; it holds no items until then.
		/// </summary>
		public Folder(FolderType type, ISearchViewProvider searchViewProvider)
			: this(new Data.FolderRepositoryItem(0, type.ToString(), '/', null, FolderFlags.NoInferiors, null, null, 0, 0, null, null, null))
		{
			this.dataObject.Properties["type"] = (long)type;
			this.searchViewProvider = searchViewProvider;
			this.restrictionQuery = QueryDefinition.NoneMatch;
		}

		/// <summary>
		/// A virtual (search) folder of items of the given type (see <see cref="Folder(FolderType, ISearchViewProvider)"/>).
		/// </summary>
		public Folder(ItemType itemType, ISearchViewProvider searchViewProvider)
			: this((FolderType)(int)itemType, searchViewProvider)
		{
		}

		#endregion

		#region Stored properties

		public ulong Oid => dataObject.Oid;

		public object UniqueId => dataObject.UniqueId;

		public string Name
		{
			get => dataObject.Name;
			set
			{
				dataObject.Name = value;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Name)));
			}
		}

		public char Delimiter => dataObject.Delimiter;

		/// <summary>The full path of the folder, "/&lt;account&gt;" followed by its path within the account (see <see cref="GetFolder(string)"/>).</summary>
		public string Path => account?.Configuration?.ConfigurationUID is string accountUid ? "/" + accountUid + dataObject.Path : dataObject.Path;

		public FolderFlags Flags
		{
			get => dataObject.Flags;
			set
			{
				dataObject.Flags = value;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Flags)));
			}
		}

		private T GetProperty<T>(string key, T defaultValue)
		{
			if (dataObject.Properties != null && dataObject.Properties.TryGetValue(key, out object value) && value != null)
			{
				if (value is T t)
					return t;
				try
				{
					return (T)Convert.ChangeType(value, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
				}
				catch (Exception)
				{
					return defaultValue;
				}
			}
			return defaultValue;
		}

		private void SetProperty(string key, object value, string propertyName)
		{
			if (value == null)
				dataObject.Properties.Remove(key);
			else
				dataObject.Properties[key] = value;
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>The kinds of items the folder holds.</summary>
		public FolderType Type => (FolderType)GetProperty<long>("type", (long)FolderType.Mail);

		/// <summary>
		/// The name shown: the one given (or the one its synchronizer keeps among its properties), else for an
		/// account's root folder, which is named by the account's configuration UID, the account's name, for a folder
		/// over several folders its special role (Inbox, Unread ...) or the folder it filters, else the stored name.
		/// </summary>
		public string DisplayName
		{
			get => dataObject.DisplayName
				?? (dataObject.Properties.TryGetValue("displayName", out object? stored) ? stored as string : null)
				?? (Account?.Configuration is { } configuration && Name == configuration.ConfigurationUID ? configuration.GetLocalizedAccountName() : null)
				?? (!HasPhysicalDataObject && specialType is SpecialFolderType type ? type.ToString() : null)
				?? (!HasPhysicalDataObject ? FilterParent?.DisplayName : null)
				?? Name;
			set
			{
				dataObject.DisplayName = value;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(DisplayName)));
			}
		}

		public int? Color
		{
			get => dataObject.Color;
			set
			{
				dataObject.Color = value;
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Color)));
			}
		}

		public string AssociatedCategoryName
		{
			get => GetProperty<string>("associatedCategoryName", null);
			set => SetProperty("associatedCategoryName", value, nameof(AssociatedCategoryName));
		}

		public string ContainerClass
		{
			get => GetProperty<string>("containerClass", null);
			set => SetProperty("containerClass", value, nameof(ContainerClass));
		}

		public FolderVisibility Visibility
		{
			get => (FolderVisibility)GetProperty<long>("visibility", 0);
			set => SetProperty("visibility", (long)value, nameof(Visibility));
		}

		public TimeSpan DefaultReminderAdvance
		{
			get => new TimeSpan(GetProperty<long>("defaultReminderAdvance", TimeSpan.FromMinutes(15).Ticks));
			set => SetProperty("defaultReminderAdvance", value.Ticks, nameof(DefaultReminderAdvance));
		}

		public OfflineSynchronizationMode OfflineSynchronizationMode
		{
			get => (OfflineSynchronizationMode)GetProperty<long>("offlineSynchronizationMode", (long)OfflineSynchronizationMode.Body);
			set => SetProperty("offlineSynchronizationMode", (long)value, nameof(OfflineSynchronizationMode));
		}

		public OfflineSynchronizationScope OfflineSynchronizationScope
		{
			get => (OfflineSynchronizationScope)GetProperty<long>("offlineSynchronizationScope", (long)OfflineSynchronizationScope.Folder);
			set => SetProperty("offlineSynchronizationScope", (long)value, nameof(OfflineSynchronizationScope));
		}

		/// <summary>The kind the server gives the folder beyond its item type (for example a notebook section).</summary>
		public string CustomType
		{
			get => GetProperty<string>("customType", null);
			set => SetProperty("customType", value, nameof(CustomType));
		}

		/// <summary>When the folder was last synchronized (the stored "lastUpdated" ticks, UTC); null when never.</summary>
		public DateTime? LastUpdatedUtc =>
			dataObject.Properties != null && dataObject.Properties.TryGetValue("lastUpdated", out object lastUpdated)
				? new DateTime(Convert.ToInt64(lastUpdated), DateTimeKind.Utc) : null;

		/// <summary>The owner of a folder shared by another user (the stored encoded "owneremail"); null when none is stored.</summary>
		public RenriVel.Mail.MailAddress OwnerAddress =>
			RenriVel.Mail.MailAddress.TryParse(GetProperty<string>("owneremail", null), out RenriVel.Mail.MailAddress owner) ? owner : null;

		/// <summary>How far back a limited synchronization of the folder is to reach; null when none is set.</summary>
		public DateTime? LimitedSyncTargetDateUtc
		{
			get => dataObject.Properties != null && dataObject.Properties.ContainsKey("limitedSyncTargetDateUtc")
				? new DateTime(GetProperty<long>("limitedSyncTargetDateUtc", 0), DateTimeKind.Utc) : null;
			set => SetProperty("limitedSyncTargetDateUtc", value?.Ticks, nameof(LimitedSyncTargetDateUtc));
		}

		/// <summary>True when the limited synchronization has reached its target date.</summary>
		public bool LimitedSyncReady
		{
			get => GetProperty<bool>("limitedSyncReady", false);
			set => SetProperty("limitedSyncReady", value, nameof(LimitedSyncReady));
		}

		public bool ExcludeFromReminders
		{
			get => (Flags & FolderFlags.ExcludeFromReminders) != 0;
			set => Flags = value ? Flags | FolderFlags.ExcludeFromReminders : Flags & ~FolderFlags.ExcludeFromReminders;
		}

		public bool ExcludeFromHistory
		{
			get => (Flags & FolderFlags.ExcludeFromHistory) != 0;
			set => Flags = value ? Flags | FolderFlags.ExcludeFromHistory : Flags & ~FolderFlags.ExcludeFromHistory;
		}

		public bool ExcludeFromToDo
		{
			get => (Flags & FolderFlags.ExcludeFromToDo) != 0;
			set => Flags = value ? Flags | FolderFlags.ExcludeFromToDo : Flags & ~FolderFlags.ExcludeFromToDo;
		}

		public bool ExcludeFromAllContacts
		{
			get => (Flags & FolderFlags.ExcludeFromAllContacts) != 0;
			set => Flags = value ? Flags | FolderFlags.ExcludeFromAllContacts : Flags & ~FolderFlags.ExcludeFromAllContacts;
		}

		public bool ExcludeFromCalendarTasks
		{
			get => (Flags & FolderFlags.ExcludeFromCalendarTasks) != 0;
			set => Flags = value ? Flags | FolderFlags.ExcludeFromCalendarTasks : Flags & ~FolderFlags.ExcludeFromCalendarTasks;
		}

		public bool ExcludeFromSidebarCalendar
		{
			get => (Flags & FolderFlags.ExcludeFromSidebarCalendar) != 0;
			set => Flags = value ? Flags | FolderFlags.ExcludeFromSidebarCalendar : Flags & ~FolderFlags.ExcludeFromSidebarCalendar;
		}

		/// <summary>The additional properties of the stored folder.</summary>
		public IDictionary<string, object> Properties => dataObject.Properties;

		/// <summary>Tells the listeners that the additional properties were changed (and saved) by the caller.</summary>
		public void UpdatedProperties() => OnPropertyChanged(new PropertyChangedEventArgs(nameof(Properties)));

		public ulong ParentFolderId => dataObject.ParentFolderId;

		public object VersionId => dataObject.VersionId;

		public ulong SynchronizationFlags => dataObject.SynchronizationFlags;

		public RenriVel.Storage.Task.TaskReminderAdvance DefaultTaskReminderAdvance
		{
			get => (RenriVel.Storage.Task.TaskReminderAdvance)GetProperty<long>("defaultTaskReminderAdvance", (long)RenriVel.Storage.Task.TaskReminderAdvance.None);
			set => SetProperty("defaultTaskReminderAdvance", (long)value, nameof(DefaultTaskReminderAdvance));
		}

		public TimeSpan DefaultMeetingLength
		{
			get => new TimeSpan(GetProperty<long>("defaultMeetingLength", TimeSpan.FromMinutes(30).Ticks));
			set => SetProperty("defaultMeetingLength", value.Ticks, nameof(DefaultMeetingLength));
		}

		/// <summary>The search view provider of a virtual folder, null for other folders.</summary>
		public ISearchViewProvider SearchViewProvider => searchViewProvider;

		/// <summary>
		/// The search text and folders of a search folder, null for other folders. Setting it makes
		/// the folder hold the items of those folders that match the text.
		/// </summary>
		/// <summary>
		/// Adds a folder to the folders whose items this virtual folder shows (its
		/// <see cref="QueryTextAndFolders"/>); a folder already there is not added twice.
		/// </summary>
		public void AddQueryFolder(Folder folder)
		{
			var current = QueryTextAndFolders;
			var folders = current?.Folders ?? (IReadOnlyList<Folder>)Array.Empty<Folder>();
			if (folders.Contains(folder))
				return;
			QueryTextAndFolders = new QueryTextAndFolders(current?.Text, folders.Concat(new[] { folder }),
				current?.IncludeArchive ?? false, current?.IncludeTrashAndSpam ?? false, current?.IncludeInternal ?? false);
		}

		/// <summary>
		/// Removes a folder from the folders whose items this virtual folder shows.
		/// </summary>
		public void RemoveQueryFolder(Folder folder)
		{
			var current = QueryTextAndFolders;
			if (current?.Folders == null || !current.Folders.Contains(folder))
				return;
			QueryTextAndFolders = new QueryTextAndFolders(current.Text, current.Folders.Where(f => f != folder),
				current.IncludeArchive, current.IncludeTrashAndSpam, current.IncludeInternal);
		}

		public QueryTextAndFolders QueryTextAndFolders
		{
			get => queryTextAndFolders;
			set
			{
				queryTextAndFolders = value;
				if (value != null)
				{
					QueryDefinition textQuery = string.IsNullOrEmpty(value.Text) ? null
						: RenriVel.Storage.Query.TextConversion.QueryTextConverter.StringToQuery(value.Text, (ItemType)(int)Type);
					QueryDefinition folderQuery = null;
					if (value.Folders != null)
					{
						var conditions = new List<QueryCondition>();
						bool all = false;
						foreach (var folder in value.Folders)
						{
							if (folder?.Query == null) { all = true; break; }
							conditions.Add(folder.Query.Condition);
						}
						folderQuery = all ? null : new QueryDefinition(new BooleanQuery(false, conditions.ToArray()));
					}
					RestrictionQuery = textQuery == null && folderQuery == null
						? new QueryDefinition(new TrueQuery())
						: QueryDefinition.Merge(textQuery, folderQuery);
				}
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(QueryTextAndFolders)));
			}
		}

		/// <summary>
		/// Builds the search folder's restriction again from its query text and folders (for example
		/// after accounts came or went), so its views show the items now matching.
		/// </summary>
		public void UpdateViewProviderCache() => QueryTextAndFolders = QueryTextAndFolders;

		#endregion

		#region Account and hierarchy

		/// <summary>
		/// The account this folder belongs to; a filtered folder belongs to the account of the folder
		/// it filters, and a folder of no account (one over several accounts) to the dummy account.
		/// </summary>
		public IAccountWithFolder Account
		{
			get => account ?? parentFolder?.Account ?? FilterParent?.Account ?? DummyAccount.Value;
			internal set => account = value;
		}

		/// <summary>The repositories of the account this folder belongs to; a folder of no account (a search folder over several accounts) has the dummy ones.</summary>
		public IItemRepositories ItemRepositories => Account?.ItemRepositories ?? DummyItemRepositories.Value;

		/// <summary>The root folder of the account this folder belongs to.</summary>
		public Folder AccountFolder => Account?.FolderCache?.AccountFolder ?? this;

		public Folder ParentFolder
		{
			get
			{
				if (parentFolder != null)
					return parentFolder;
				// Oids are per store: the parent is looked up in the account's own folder cache first.
				if (HasPhysicalDataObject && dataObject.ParentFolderId != 0)
					return account?.FolderCache?.GetFolder(dataObject.ParentFolderId) ?? GetFolderObjectByOid(dataObject.ParentFolderId);
				return null;
			}
			internal set => parentFolder = value;
		}

		/// <summary>The loaded folders whose parent is this folder.</summary>
		public IEnumerable<Folder> Subfolders
		{
			get
			{
				if (!HasPhysicalDataObject)
					return Enumerable.Empty<Folder>();
				// Oids are per store, so an account's subfolders come from its own folder cache.
				return (Account?.FolderCache?.Folders ?? RegisteredFolders()).Where(f => f.dataObject.ParentFolderId == dataObject.Oid && f != this).ToList();
			}
		}

		public bool HasSubfolders => Subfolders.Any();

		public List<Folder> GetSubfolders() => Subfolders.ToList();

		private bool HasAncestorOfType(SpecialFolderType type)
		{
			for (var f = ParentFolder; f != null; f = f.ParentFolder)
			{
				if (f.SpecialType == type)
					return true;
			}
			return false;
		}

		/// <summary>True when the folder lies below the account's trash folder.</summary>
		public bool IsTrashSubfolder => HasAncestorOfType(SpecialFolderType.Trash);

		/// <summary>True when the folder lies below the account's spam folder.</summary>
		public bool IsSpamSubfolder => HasAncestorOfType(SpecialFolderType.Spam);

		/// <summary>
		/// Stores <paramref name="newFolder"/> as a subfolder of this folder in the account, or
		/// returns the folder of that path when one exists already.
		/// </summary>
		public Folder CreateFolder(Folder newFolder)
		{
			var account = Account ?? throw new InvalidOperationException($"Folder {DisplayPath} has no account.");
			return account.FolderCache.CreateFolder(this, newFolder, null).Folder;
		}

		/// <summary>
		/// The special folder of the given type on the folder's account when it holds items of
		/// <paramref name="folderType"/> (any type when None); null when there is none.
		/// </summary>
		public Folder GetSpecialFolderOfType(SpecialFolderType type, bool create, FolderType folderType = FolderType.None)
		{
			Folder special = Account?.GetSpecialFolder(type, create);
			return special != null && (folderType == FolderType.None || (special.Type & folderType) != 0) ? special : null;
		}

		/// <summary>Removes the folder, its subfolders and the items they hold from the account.</summary>
		public void Delete() => Delete(CancellationToken.None);

		public void Delete(CancellationToken cancellationToken)
		{
			foreach (Folder subfolder in GetSubfolders())
				subfolder.Delete(cancellationToken);
			cancellationToken.ThrowIfCancellationRequested();
			if (SupportsItems<MailItem>()) MailItems.Clear();
			if (SupportsItems<ContactItem>()) ContactItems.Clear();
			if (SupportsItems<EventItem>()) EventItems.Clear();
			if (SupportsItems<TaskItem>()) TaskItems.Clear();
			if (SupportsItems<NoteItem>()) NoteItems.Clear();
			var account = Account ?? throw new InvalidOperationException($"Folder {DisplayPath} has no account.");
			account.FolderCache.DeleteFolder(this);
		}

		/// <summary>Moves the items of the folder and its subfolders into the trash folder; the folders stay.</summary>
		public void MoveContentToTrash(Folder trashFolder)
		{
			foreach (Folder subfolder in GetSubfolders())
				subfolder.MoveContentToTrash(trashFolder);
			if (SupportsItems<MailItem>()) MailItems.MoveRange(MailItems.ToList(), trashFolder);
			if (SupportsItems<ContactItem>()) ContactItems.MoveRange(ContactItems.ToList(), trashFolder);
			if (SupportsItems<EventItem>()) EventItems.MoveRange(EventItems.ToList(), trashFolder);
			if (SupportsItems<TaskItem>()) TaskItems.MoveRange(TaskItems.ToList(), trashFolder);
			if (SupportsItems<NoteItem>()) NoteItems.MoveRange(NoteItems.ToList(), trashFolder);
		}

		/// <summary>Moves the folder with its subfolders below <paramref name="destinationFolder"/>; the repository rewrites the paths.</summary>
		public void Move(Folder destinationFolder) => Move(destinationFolder, CancellationToken.None);

		public void Move(Folder destinationFolder, CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			dataObject.ParentFolderId = destinationFolder.dataObject.Oid;
			parentFolder = null;
			ItemRepositories.FolderRepository.ModifyItem(dataObject, "parentFolderId");
			OnPropertyChanged(new PropertyChangedEventArgs(nameof(ParentFolder)));
		}

		/// <summary>Copies the folder with its subfolders and items below <paramref name="destinationFolder"/>; gives the copy.</summary>
		public Folder Copy(Folder destinationFolder, CancellationToken cancellationToken)
		{
			cancellationToken.ThrowIfCancellationRequested();
			var copy = destinationFolder.CreateFolder(Type, Name);
			if (SupportsItems<MailItem>()) MailItems.CopyRange(MailItems.ToList(), copy);
			if (SupportsItems<ContactItem>()) ContactItems.CopyRange(ContactItems.ToList(), copy);
			if (SupportsItems<EventItem>()) EventItems.CopyRange(EventItems.ToList(), copy);
			if (SupportsItems<TaskItem>()) TaskItems.CopyRange(TaskItems.ToList(), copy);
			if (SupportsItems<NoteItem>()) NoteItems.CopyRange(NoteItems.ToList(), copy);
			foreach (Folder subfolder in GetSubfolders())
				subfolder.Copy(copy, cancellationToken);
			return copy;
		}

		/// <summary>Creates a subfolder of the given type and name.</summary>
		public Folder CreateFolder(FolderType type, string name) => CreateFolder(new Folder(Account, type, name, Delimiter));

		/// <summary>The display path: the account folder's name followed by the folder path.</summary>
		public string DisplayPath
		{
			get
			{
				var accountFolder = AccountFolder;
				if (accountFolder == this || string.IsNullOrEmpty(dataObject.Path))
					return DisplayName;
				return accountFolder.DisplayName + "/" + dataObject.Path.TrimStart(Delimiter).Replace(Delimiter, '/');
			}
		}

		public string DisplayPathWithoutRoot => string.IsNullOrEmpty(dataObject.Path) ? DisplayName : dataObject.Path.TrimStart(Delimiter).Replace(Delimiter, '/');

		/// <summary>The special role of this folder within its account; a folder without an account of its own (such as a global folder) keeps the type it was given.</summary>
		public SpecialFolderType SpecialType
		{
			get => specialType ?? Account?.GetSpecialFolderType(this) ?? SpecialFolderType.Undefined;
			set => specialType = value;
		}

		private SpecialFolderType? specialType;

		/// <summary>Whether an ancestor of this folder is the account's archive folder.</summary>
		public bool IsArchiveSubfolder => ParentFolder is { } parent && (parent.SpecialType == SpecialFolderType.Archive || parent.IsArchiveSubfolder);

		/// <summary>
		/// The nearest folder, this or an ancestor, whose offline synchronization mode applies
		/// to this one (the first one that has the mode set).
		/// </summary>
		public Folder OfflineSynchronizationRoot
		{
			get
			{
				for (var f = this; f != null; f = f.ParentFolder)
				{
					if (f.dataObject.Properties.ContainsKey("offlineSynchronizationMode"))
						return f;
				}
				return this;
			}
		}

		#endregion

		#region State

		/// <summary>True when a stored folder lies behind this folder.</summary>
		public bool HasPhysicalDataObject => dataObject.Oid != 0;

		/// <summary>True when the folder's items are those stored in it (not a query over other folders).</summary>
		public virtual bool IsPhysical => HasPhysicalDataObject && restrictionQuery == null;

		/// <summary>True when the stored folder has been deleted.</summary>
		public bool IsGhost => (dataObject.Flags & FolderFlags.Deleted) != 0;

		public bool IsReadOnly => (Account as ISynchronizableAccountWithoutFolder)?.IsReadOnly == true;

		/// <summary>The account's synchronizer for this folder; null when the account synchronizes no folders.</summary>
		private IFolderSynchronizer FolderSynchronizer => (Account as ISynchronizableAccount)?.GetFolderSynchronizer(this);

		/// <summary>True when the folder's permissions (ACL) can be read and set on the server.</summary>
		public bool HasAcl => (FolderSynchronizer as IAccessControlSynchronizer)?.HasAcl(this) == true;

		/// <summary>True when the server can share the folder with other users.</summary>
		public bool CanShare => (FolderSynchronizer as ISharingSynchronizer)?.HasSharing(this) == true;

		/// <summary>True when the server reports storage quota for the folder.</summary>
		public bool HasQuota => (FolderSynchronizer as IQuotaSynchronizer)?.SupportsQuota(this) == true;

		/// <summary>True for a mail folder synchronized from a server, whose offline download mode can be chosen.</summary>
		public bool HasOfflineOptions => SupportsItems<MailItem>() && Account is ISynchronizableAccount;

		public void GetAclAsync(CancellationToken cancellationToken, Action<CompletionEventArgs, Accounts.AccessControl.PrivilegeMap, Accounts.AccessControl.Restrictions, Accounts.AccessControl.AccessControlList> completed)
			=> ((IAccessControlSynchronizer)FolderSynchronizer).GetAclAsync(this, cancellationToken, completed);

		public void GetPrincipalsAsync(string searchString, CancellationToken cancellationToken, Action<CompletionEventArgs, IList<Accounts.AccessControl.PrincipalReference>> completed)
			=> ((IAccessControlSynchronizer)FolderSynchronizer).GetPrincipalsAsync(this, searchString, cancellationToken, completed);

		public void SetAclAsync(Accounts.AccessControl.AccessControlList acl, CancellationToken cancellationToken, Action<CompletionEventArgs> completed)
			=> ((IAccessControlSynchronizer)FolderSynchronizer).SetAclAsync(this, acl, cancellationToken, completed);

		public void GetShareAclAsync(CancellationToken cancellationToken, Action<CompletionEventArgs, Accounts.AccessControl.PrivilegeMap, Accounts.AccessControl.Restrictions, Accounts.AccessControl.AccessControlList> completed)
			=> ((ISharingSynchronizer)FolderSynchronizer).GetShareAclAsync(this, cancellationToken, completed);

		public void Share(Accounts.AccessControl.AccessControlEntry ace, string subject, CancellationToken cancellationToken, Action<CompletionEventArgs> completed)
			=> ((ISharingSynchronizer)FolderSynchronizer).Share(this, ace, subject, cancellationToken, completed);

		public void GetQuotaInformationAsync(CancellationToken cancellationToken, Action<CompletionEventArgs, Accounts.Quota.QuotaInformation[]> completed)
			=> ((IQuotaSynchronizer)FolderSynchronizer).GetQuotaInformationAsync(this, cancellationToken, completed);

		/// <summary>The deleted mail of the folder that the server can still recover.</summary>
		public System.Threading.Tasks.Task<List<RenriVel.Storage.Mail.RecoveredMail>> GetItemsForRecovery(CancellationToken cancellationToken)
			=> ((IRecoverEmailsSynchronizer)FolderSynchronizer).GetItemsForRecovery(this, cancellationToken);

		public System.Threading.Tasks.Task RecoverItems(List<RenriVel.Storage.Mail.RecoveredMail> list, Folder destinationFolder, CancellationToken cancellationToken)
			=> ((IRecoverEmailsSynchronizer)FolderSynchronizer).RecoverItems(this, list, destinationFolder, cancellationToken);

		public System.Threading.Tasks.Task DeleteRecoveryItems(List<RenriVel.Storage.Mail.RecoveredMail> list, CancellationToken cancellationToken)
			=> ((IRecoverEmailsSynchronizer)FolderSynchronizer).DeleteRecoveryItems(this, list, cancellationToken);

		/// <summary>True when mail of this stored folder still waits to be classified.</summary>
		public bool ExistMailClassificationsForProcessing()
			=> IsPhysical && ItemRepositories.MailRepository?.GetCount(BooleanQuery.MatchAll(new FolderIdQuery(dataObject.Oid), new RenriVel.Mail.Classification.Query.MailClassificationQuery(RenriVel.Mail.Classification.MailClassification.Missing))) > 0;

		/// <summary>True for a stored folder or a category (label) folder.</summary>
		public bool IsPhysicalOrCategory => IsPhysical || AssociatedCategoryName != null;

		/// <summary>True when new items can be made in the folder: a stored folder of a writable account.</summary>
		public bool CanCreateItems => IsPhysical && !IsReadOnly;

		/// <summary>True while some view has activated the folder's items.</summary>
		public bool IsActivated => activationCount > 0;

		public bool IsVisible => IsActivated;

		internal void Activate() => Interlocked.Increment(ref activationCount);

		internal void Deactivate() => Interlocked.Decrement(ref activationCount);

		#endregion

		#region Query

		/// <summary>
		/// Sets <see cref="RestrictionQuery"/>.
		/// </summary>
		public void ChangeRestrictionQuery(QueryDefinition query) => RestrictionQuery = query;

		/// <summary>
		/// A query narrowing the folder to part of the items, or null when it holds its stored items.
		/// </summary>
		public QueryDefinition RestrictionQuery
		{
			get => restrictionQuery;
			set
			{
				QueryDefinition oldQuery;
				lock (instanceLock)
				{
					oldQuery = Query;
					if (Equals(restrictionQuery, value))
						return;
				}

				using (EventScope scope = new EventScope())
				{
					QueryDefinition newQuery;
					lock (instanceLock)
					{
						restrictionQuery = value;
						newQuery = Query;
					}
					var args = new QueryChangeEventArgs(newQuery, oldQuery, scope);
					QueryChanging?.Invoke(this, args);
					foreach (var collection in ActiveCollections())
						collection.QueryUpdating(newQuery, oldQuery, scope);
					foreach (var collection in ActiveCollections())
						collection.QueryUpdated(newQuery, oldQuery, scope);
					QueryChanged?.Invoke(this, args);
				}
				Interlocked.Increment(ref viewVersionId);
				ViewVersionIdChanged?.Invoke(this, EventArgs.Empty);
				OnPropertyChanged(new PropertyChangedEventArgs(nameof(Query)));
			}
		}

		/// <summary>
		/// The query selecting the folder's items: the restriction query, else the folder's own id;
		/// null when the folder selects every item.
		/// </summary>
		public QueryDefinition Query
		{
			get
			{
				if (restrictionQuery != null)
					return restrictionQuery;
				if (HasPhysicalDataObject)
					return new QueryDefinition(new FolderIdQuery(dataObject.Oid));
				return null;
			}
		}

		/// <summary>
		/// A folder holding the items of this folder that match the query.
		/// </summary>
		public virtual Folder CreateFilteredFolder(QueryDefinition query)
		{
			var search = new SearchFolder(Type);
			search.AddMonitoredFolder(this);
			var filtered = search.CreateFilteredFolder(query);
			filtered.FilterParent = this;
			return filtered;
		}

		/// <summary>
		/// The views' filters (a classification tab, the filter, the search) show the folder's items that match the condition;
		/// a folder over several accounts' folders is filtered by its aggregated view, which joins the condition to the
		/// queries of the accounts' folders (a filtered copy would take the query of the folder it was filtered from).
		/// </summary>
		public IViewProvider CreateFilteredViewProvider(QueryCondition query)
			=> AggregatedView is RenriVel.Storage.Filter.IFilterableViewProvider filterable ? filterable.CreateFilteredViewProvider(query) : CreateFilteredFolder(new QueryDefinition(query));

		/// <summary>
		/// The number of the folder's mail items that match the condition (all with null); a folder over several
		/// accounts' folders counts in the accounts' folders its aggregated view shows, as its own collection has none.
		/// </summary>
		public int GetMailCount(QueryCondition condition)
			=> AggregatedView is AggregatedViewProvider aggregated ? aggregated.FolderSet.Sum(f => f.MailItems.GetCount(condition)) : MailItems.GetCount(condition);

		/// <summary>
		/// The folder this folder was filtered from by <see cref="CreateFilteredFolder(QueryDefinition)"/>; null otherwise.
		/// </summary>
		public Folder FilterParent { get; protected set; }

		/// <summary>
		/// A folder holding the items of this folder, and with <paramref name="recursiveFilter"/> of
		/// its subfolders, that match the condition.
		/// </summary>
		public Folder CreateFilteredFolder(QueryCondition condition, bool recursiveFilter = true)
		{
			var search = new SearchFolder(Type);
			search.AddMonitoredFolder(this);
			if (recursiveFilter)
			{
				var pending = new Stack<Folder>(Subfolders);
				while (pending.Count > 0)
				{
					var sub = pending.Pop();
					search.AddMonitoredFolder(sub);
					foreach (var s in sub.Subfolders)
						pending.Push(s);
				}
			}
			var filtered = search.CreateFilteredFolder(new QueryDefinition(condition));
			filtered.FilterParent = this;
			return filtered;
		}

		#endregion

		#region Item collections

		/// <summary>
		/// A created item collection with the calls the folder makes on it whatever its item type.
		/// </summary>
		private sealed class CollectionEntry
		{
			public object Collection;
			public Action<QueryDefinition, QueryDefinition, EventScope> QueryUpdating;
			public Action<QueryDefinition, QueryDefinition, EventScope> QueryUpdated;
			public Action<SynchronizationPriority, Action<CompletionEventArgs>> Synchronize;
		}

		private IEnumerable<CollectionEntry> ActiveCollections()
		{
			lock (collections)
			{
				return collections.Values.Cast<CollectionEntry>().ToList();
			}
		}

		private TCollection GetCollection<TCollection>(Func<TCollection> create, Func<TCollection, CollectionEntry> describe)
			where TCollection : class
		{
			lock (collections)
			{
				if (!collections.TryGetValue(typeof(TCollection), out object entry))
				{
					TCollection collection = create();
					var described = describe(collection);
					described.Collection = collection;
					entry = described;
					collections.Add(typeof(TCollection), entry);
				}
				return (TCollection)((CollectionEntry)entry).Collection;
			}
		}

		protected virtual MailItemCollection CreateMailItemsCollection() => new MailItemCollection(this);
		protected virtual ContactItemCollection CreateContactItemsCollection() => new ContactItemCollection(this);
		protected virtual EventItemCollection CreateEventItemsCollection() => new EventItemCollection(this);
		protected virtual TaskItemCollection CreateTaskItemsCollection() => new TaskItemCollection(this);
		protected virtual NoteItemCollection CreateNoteItemsCollection() => new NoteItemCollection(this);
		protected virtual IndexedAttachmentItemCollection CreateIndexedAttachmentItemsCollection() => new IndexedAttachmentItemCollection(this);

		public MailItemCollection MailItems => GetCollection(CreateMailItemsCollection, c => new CollectionEntry { QueryUpdating = c.FolderQueryUpdating, QueryUpdated = c.FolderQueryUpdated, Synchronize = c.Synchronize });
		public ContactItemCollection ContactItems => GetCollection(CreateContactItemsCollection, c => new CollectionEntry { QueryUpdating = c.FolderQueryUpdating, QueryUpdated = c.FolderQueryUpdated, Synchronize = c.Synchronize });
		public EventItemCollection EventItems => GetCollection(CreateEventItemsCollection, c => new CollectionEntry { QueryUpdating = c.FolderQueryUpdating, QueryUpdated = c.FolderQueryUpdated, Synchronize = c.Synchronize });
		public TaskItemCollection TaskItems => GetCollection(CreateTaskItemsCollection, c => new CollectionEntry { QueryUpdating = c.FolderQueryUpdating, QueryUpdated = c.FolderQueryUpdated, Synchronize = c.Synchronize });
		public NoteItemCollection NoteItems => GetCollection(CreateNoteItemsCollection, c => new CollectionEntry { QueryUpdating = c.FolderQueryUpdating, QueryUpdated = c.FolderQueryUpdated, Synchronize = c.Synchronize });
		public IndexedAttachmentItemCollection IndexedAttachmentItems => GetCollection(CreateIndexedAttachmentItemsCollection, c => new CollectionEntry { QueryUpdating = c.FolderQueryUpdating, QueryUpdated = c.FolderQueryUpdated, Synchronize = c.Synchronize });

		private Conversation.ConversationItemCollection conversationItems;

		/// <summary>
		/// The mail conversations of the folder, composed from its messages, which the folder synchronizes.
		/// </summary>
		public Conversation.ConversationItemCollection ConversationItems => LazyInitializer.EnsureInitialized(ref conversationItems, () => new Conversation.ConversationItemCollection(this));

		private IM.ChatMessageItemCollection chatMessageItems;

		/// <summary>
		/// The chat messages of the folder; the account's synchronizer fills them, so the folder has nothing to synchronize for them.
		/// </summary>
		public IM.ChatMessageItemCollection ChatMessageItems => LazyInitializer.EnsureInitialized(ref chatMessageItems, () => new IM.ChatMessageItemCollection(this));

		/// <summary>
		/// The item collection of this folder for the given item type.
		/// </summary>
		public IItemCollection<TItem> GetItems<TItem>()
		{
			if (typeof(TItem) == typeof(MailItem)) return (IItemCollection<TItem>)(object)MailItems;
			if (typeof(TItem) == typeof(ContactItem)) return (IItemCollection<TItem>)(object)ContactItems;
			if (typeof(TItem) == typeof(EventItem)) return (IItemCollection<TItem>)(object)EventItems;
			if (typeof(TItem) == typeof(TaskItem)) return (IItemCollection<TItem>)(object)TaskItems;
			if (typeof(TItem) == typeof(NoteItem)) return (IItemCollection<TItem>)(object)NoteItems;
			if (typeof(TItem) == typeof(IndexedAttachmentItem)) return (IItemCollection<TItem>)(object)IndexedAttachmentItems;
			throw new NotSupportedException($"Folder {DisplayPath} has no collection of {typeof(TItem).Name}.");
		}

		#region Views

		private int viewVersionId;

		/// <summary>
		/// Changes whenever the folder's query changes, so that views made earlier are out of date;
		/// the change raises <see cref="ViewVersionIdChanged"/>.
		/// </summary>
		public object ViewVersionId => viewVersionId;

		/// <summary>
		/// Raised when <see cref="ViewVersionId"/> changes; listeners rebuild their views.
		/// </summary>
		public event EventHandler ViewVersionIdChanged;

		/// <summary>
		/// Raised after mail of the folder was (re)classified; the sender is the folder.
		/// </summary>
		public event EventHandler MailClassificationChanged;

		public void InvokeMailClassificationChanged() => MailClassificationChanged?.Invoke(this, EventArgs.Empty);

		/// <summary>
		/// The view of a search folder over folders of several accounts (each with its own storage):
		/// made by the search view provider of the folder or of the folder it filters, narrowed to
		/// this folder's query for a filtered one; null for other folders, which make their own views.
		/// </summary>
		private IViewProvider AggregatedView
			=> queryTextAndFolders != null && (searchViewProvider ?? FilterParent?.searchViewProvider) is ISearchViewProvider provider
				? provider.CreateViewProvider(this)
				: FilterParent?.AggregatedView is RenriVel.Storage.Filter.IFilterableViewProvider filterable && Query != null ? filterable.CreateFilteredViewProvider(Query.Condition) : null;

		public Views.ICollectionView<MailItem> CreateMailView(Views.IUIDispatcher dispatcher, CancellationToken cancellationToken, ViewModifiers viewModifiers, params SortField[] sortFields)
			=> AggregatedView?.CreateMailView(dispatcher, cancellationToken, viewModifiers, sortFields) ?? new Views.ItemCollectionView<MailItem, RenriVel.Storage.Mail.Data.IMailRepositoryItem>(this, dispatcher, cancellationToken, PinnedFirst(viewModifiers, RenriVel.Storage.Mail.Query.MailSort.Pinned, sortFields));

		/// <summary>
		/// Where the view modifiers place the pinned items, the folder's view sorts by the pinned flag
		/// first, as the views that join several folders merge them.
		/// </summary>
		private static SortField[] PinnedFirst(ViewModifiers viewModifiers, SortField pinned, SortField[] sortFields)
			=> viewModifiers == null || viewModifiers.PinnedPosition == PinnedItemsPosition.None ? sortFields
				: new[] { viewModifiers.PinnedPosition == PinnedItemsPosition.End ? pinned : pinned.ReverseDirection() }.Concat(sortFields).ToArray();

		public Views.ICollectionView<ContactItem> CreateContactView(Views.IUIDispatcher dispatcher, CancellationToken cancellationToken, params SortField[] sortFields)
			=> AggregatedView?.CreateContactView(dispatcher, cancellationToken, sortFields) ?? new Views.ItemCollectionView<ContactItem, RenriVel.Storage.Contact.Data.IContactRepositoryItem>(this, dispatcher, cancellationToken, sortFields);

		public Views.ICollectionView<NoteItem> CreateNoteView(Views.IUIDispatcher dispatcher, CancellationToken cancellationToken, params SortField[] sortFields)
			=> AggregatedView?.CreateNoteView(dispatcher, cancellationToken, sortFields) ?? new Views.ItemCollectionView<NoteItem, RenriVel.Storage.Note.Data.INoteRepositoryItem>(this, dispatcher, cancellationToken, sortFields);

		/// <summary>
		/// The folder's conversations, the pinned ones placed as the view modifiers ask.
		/// </summary>
		public RenriVel.Storage.Views.ICollectionView<Conversation.ConversationItem> CreateConversationView(RenriVel.Storage.Views.IUIDispatcher dispatcher, CancellationToken cancellationToken = default, ViewModifiers viewModifiers = null, params SortField[] sortFields)
			=> AggregatedView?.CreateConversationView(dispatcher, cancellationToken, viewModifiers, sortFields) ?? new Conversation.ConversationCollectionView(ConversationItems, dispatcher, cancellationToken, PinnedFirst(viewModifiers, RenriVel.Storage.Mail.Query.ConversationSort.HasPinnedMessages, sortFields));

		public RenriVel.Storage.Views.ICollectionView<IM.IMMessage> CreateChatMessageView(RenriVel.Storage.Views.IUIDispatcher dispatcher, CancellationToken cancellationToken = default, params SortField[] sortFields)
			=> new IM.ChatMessageCollectionView(ChatMessageItems, dispatcher, cancellationToken, sortFields);

		/// <summary>
		/// Indexed attachments are stored per account, so a virtual folder over accounts shows them through
		/// its aggregated view.
		/// </summary>
		public Views.ICollectionView<IndexedAttachmentItem> CreateIndexedAttachmentView(Views.IUIDispatcher dispatcher, CancellationToken cancellationToken, params SortField[] sortFields)
			=> AggregatedView?.CreateIndexedAttachmentView(dispatcher, cancellationToken, sortFields) ?? new Views.ItemCollectionView<IndexedAttachmentItem, RenriVel.Storage.IndexedAttachment.Data.IIndexedAttachmentRepositoryItem>(this, dispatcher, cancellationToken, sortFields);

		/// <summary>
		/// Events of the folder within the time intervals, recurring ones expanded into their occurrences.
		/// </summary>
		public Views.ICollectionView<EventItem> CreateEventView(Views.IUIDispatcher dispatcher, CancellationToken cancellationToken, TimeInterval[] timeInterval, params SortField[] sortFields)
			=> AggregatedView?.CreateEventView(dispatcher, cancellationToken, timeInterval, sortFields) ?? new Views.ScheduleItemCollectionView<EventItem>(this, EventItems, timeInterval, false, dispatcher, cancellationToken, sortFields);

		/// <summary>
		/// Tasks of the folder within the time intervals; with <paramref name="occurrenceCount"/> 1 a
		/// recurring task shows its next occurrence only.
		/// </summary>
		public Views.ICollectionView<TaskItem> CreateTaskView(Views.IUIDispatcher dispatcher, CancellationToken cancellationToken, TimeInterval[] timeInterval, int occurrenceCount, params SortField[] sortFields)
			=> new Views.ScheduleItemCollectionView<TaskItem>(this, TaskItems, timeInterval, occurrenceCount == 1, dispatcher, cancellationToken, sortFields);

		public Views.ICollectionView<TaskItem> CreateTaskView(Views.IUIDispatcher dispatcher, CancellationToken cancellationToken, TimeInterval[] timeInterval, params SortField[] sortFields)
			=> AggregatedView?.CreateTaskView(dispatcher, cancellationToken, timeInterval, sortFields) ?? new Views.ScheduleItemCollectionView<TaskItem>(this, TaskItems, timeInterval, false, dispatcher, cancellationToken, sortFields);

		#endregion

		/// <summary>
		/// True when the folder's type admits items of the given type.
		/// </summary>
		public bool SupportsItems<TItem>()
		{
			var type = Type;
			if (typeof(TItem) == typeof(MailItem)) return (type & FolderType.Mail) != 0;
			if (typeof(TItem) == typeof(ContactItem)) return (type & FolderType.Contact) != 0;
			if (typeof(TItem) == typeof(EventItem)) return (type & FolderType.Event) != 0;
			if (typeof(TItem) == typeof(TaskItem)) return (type & FolderType.Task) != 0;
			return false;
		}

		#endregion

		#region Synchronization

		/// <summary>Starts synchronizing the folder's activated item collections.</summary>
		public void Synchronize()
		{
			foreach (var collection in ActiveCollections())
				collection.Synchronize(SynchronizationPriority.Background, null);
		}

		/// <summary>Starts synchronizing the folder's item collections without waiting for them.</summary>
		public void Synchronize(bool forced, bool subfolders) => SynchronizeAsync(forced, subfolders);

		/// <summary>Synchronizes the folder's item collections and completes when all have finished.</summary>
		public System.Threading.Tasks.Task SynchronizeAsync(bool forced, bool subfolders)
		{
			var priority = forced ? SynchronizationPriority.ForegroundForced : SynchronizationPriority.Background;
			var tasks = new List<System.Threading.Tasks.Task>();
			// The collections of the folder's own item kinds are made first, so a folder nothing has
			// opened yet (an address book) synchronizes too.
			if ((Type & FolderType.Contact) != 0) _ = ContactItems;
			if ((Type & FolderType.Event) != 0) _ = EventItems;
			if ((Type & FolderType.Task) != 0) _ = TaskItems;
			if ((Type & FolderType.Note) != 0) _ = NoteItems;
			foreach (var collection in ActiveCollections())
			{
				var tcs = new TaskCompletionSource<bool>();
				Action<CompletionEventArgs> completed = e => tcs.TrySetResult(true);
				collection.Synchronize(priority, completed);
				tasks.Add(tcs.Task);
			}
			if (subfolders)
				tasks.AddRange(Subfolders.Select(f => f.SynchronizeAsync(forced, true)));
			return System.Threading.Tasks.Task.WhenAll(tasks);
		}

		#endregion

		protected void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			PropertyChanged?.Invoke(this, e);
			AnyFolderPropertyChanged?.Invoke(this, e);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(this, obj))
				return true;
			// Stored ids count per account, so two accounts' folders of one id differ.
			return obj is Folder other && HasPhysicalDataObject && other.HasPhysicalDataObject
				&& other.dataObject.Oid == dataObject.Oid && IsPhysical && other.IsPhysical
				// Each account numbers the folders of its own database from 1.
				&& Equals(other.Account, Account);
		}

		public override int GetHashCode() => HasPhysicalDataObject && IsPhysical ? dataObject.Oid.GetHashCode() : base.GetHashCode();

		public string ToLogString() => $"{DisplayPath} (id {Oid})";

		public override string ToString() => DisplayName;
	}
}
