using System;
using System.Collections.Generic;
using System.Linq;

using RenriVel.Accounts;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;

namespace RenriVel.Storage.Application
{
	/// <summary>
	/// The outcome of <see cref="AccountFolderCache.CreateFolder"/>: the folder, and whether a folder
	/// of that path existed already.
	/// </summary>
	public class FolderCreatedResult
	{
		public FolderCreatedResult(Folder folder, bool alreadyExisted)
		{
			Folder = folder;
			AlreadyExisted = alreadyExisted;
		}

		public Folder Folder { get; }
		public bool AlreadyExisted { get; }
	}
}

namespace RenriVel.Accounts
{
	using RenriVel.Storage;
	using RenriVel.Storage.Application;

	/// <summary>
	/// The folders of one account: loads the account's stored folders from its folder repository,
	/// keeps one <see cref="Folder"/> object per stored folder, and finds them by id, path or unique id.
	/// </summary>
	public class AccountFolderCache
	{
		private readonly IAccountWithFolder account;
		private readonly IRepository<IFolder> folderRepository;
		private readonly ISearchViewProvider searchViewProvider;
		private readonly object cacheLock = new object();
		private readonly Dictionary<ulong, Folder> foldersByOid = new Dictionary<ulong, Folder>();
		private Folder accountFolder;
		private Folder allItemFolder;

		/// <summary>Raised when a folder is added to the account.</summary>
		public event EventHandler<FolderEventArgs> NewFolder;
		/// <summary>Raised when a folder is removed from the account.</summary>
		public event EventHandler<FolderEventArgs> RemoveFolder;

		public AccountFolderCache(IAccountWithFolder account, IRepository<IFolder> folderRepository, ISearchViewProvider searchViewProvider = null)
		{
			this.account = account;
			this.folderRepository = folderRepository;
			this.searchViewProvider = searchViewProvider;

			foreach (IFolder dataObject in folderRepository.Find())
			{
				if ((dataObject.Flags & FolderFlags.Deleted) == 0)
					Add(dataObject);
			}

			folderRepository.AddedItems += folderRepository_AddedItems;
			folderRepository.RemovedItems += folderRepository_RemovedItems;
		}

		/// <summary>The search view provider of the account, null when it has none.</summary>
		public ISearchViewProvider SearchViewProvider => searchViewProvider;

		/// <summary>
		/// The root folder of the account: the stored folder without a parent, created when missing.
		/// </summary>
		public Folder AccountFolder
		{
			get
			{
				lock (cacheLock)
				{
					if (accountFolder == null)
					{
						accountFolder = foldersByOid.Values.FirstOrDefault(f => f.dataObject.ParentFolderId == 0 && (f.dataObject.Path == null || f.dataObject.Path.Length == 0));
						// Over the stand-in repository of a data file that failed to open, nothing can be
						// stored: the account has no root folder.
						if (accountFolder == null && folderRepository is DummyRepository<IFolder>)
							return null;
						if (accountFolder == null)
						{
							var root = new Folder(account, FolderType.Root, account?.Configuration?.ConfigurationUID ?? string.Empty);
							root.dataObject.Path = string.Empty;
							root.dataObject = folderRepository.Add(this, new[] { root.dataObject }).First();
							accountFolder = Add(root.dataObject, root);
						}
					}
					return accountFolder;
				}
			}
		}

		/// <summary>
		/// A search folder over every folder of the account.
		/// </summary>
		public Folder AllItemFolder
		{
			get
			{
				lock (cacheLock)
				{
					if (allItemFolder == null)
					{
						// The item types of the account, whose repositories exist (see ItemRepositories).
						var accountType = account.AccountType;
						var search = new SearchFolder((accountType.HasFlag(AccountType.Mail) ? FolderType.Mail : 0) | (accountType.HasFlag(AccountType.Contact) || accountType.HasFlag(AccountType.Chat) ? FolderType.Contact : 0) |
							(accountType.HasFlag(AccountType.Calendar) ? FolderType.Event | FolderType.Task : 0) | (accountType.HasFlag(AccountType.Note) ? FolderType.Note : 0));
						search.Account = account;
						foreach (var folder in foldersByOid.Values.ToList())
							search.AddMonitoredFolder(folder);
						allItemFolder = search;
					}
					return allItemFolder;
				}
			}
		}

		/// <summary>Every loaded folder of the account.</summary>
		public IEnumerable<Folder> Folders
		{
			get
			{
				lock (cacheLock)
					return foldersByOid.Values.ToList();
			}
		}

		/// <summary>The folder of the given stored id, or null.</summary>
		public Folder GetFolder(ulong oid)
		{
			lock (cacheLock)
			{
				foldersByOid.TryGetValue(oid, out Folder folder);
				return folder;
			}
		}

		/// <summary>The folder object of the given stored folder, or null.</summary>
		public Folder GetFolder(IFolder dataObject) => dataObject == null ? null : GetFolder(dataObject.Oid);

		/// <summary>
		/// The folder with the given path within the account ("/Inbox", "Inbox/Sub"), or null.
		/// </summary>
		public Folder GetFolder(string path)
		{
			if (path == null)
				return null;
			lock (cacheLock)
			{
				var root = AccountFolder;
				string trimmed = path.TrimStart('/', root.Delimiter);
				if (trimmed.Length == 0)
					return root;
				foreach (var folder in foldersByOid.Values)
				{
					string folderPath = folder.dataObject.Path;
					if (folderPath == null)
						continue;
					string folderTrimmed = folderPath.TrimStart('/', folder.Delimiter);
					if (string.Equals(folderTrimmed, trimmed, StringComparison.Ordinal) ||
						string.Equals(folderTrimmed.Replace(folder.Delimiter, '/'), trimmed.Replace(root.Delimiter, '/'), StringComparison.Ordinal))
						return folder;
				}
				return null;
			}
		}

		/// <summary>The folder with the given server unique id, or null.</summary>
		public Folder GetFolderByUniqueId(object uniqueId)
		{
			if (uniqueId == null)
				return null;
			lock (cacheLock)
			{
				return foldersByOid.Values.FirstOrDefault(f => Equals(f.dataObject.UniqueId, uniqueId) ||
					(f.dataObject.UniqueId != null && string.Equals(f.dataObject.UniqueId.ToString(), uniqueId.ToString(), StringComparison.Ordinal)));
			}
		}

		/// <summary>
		/// Stores <paramref name="newFolder"/> as a subfolder of <paramref name="parent"/>, unless a
		/// folder of that path exists already, which is then returned instead.
		/// </summary>
		public FolderCreatedResult CreateFolder(Folder parent, Folder newFolder, object senderContext)
		{
			IFolder data = newFolder.dataObject;
			lock (cacheLock)
			{
				parent ??= AccountFolder;
				string parentPath = parent == AccountFolder ? string.Empty : parent.dataObject.Path ?? string.Empty;
				data.Path = parentPath + data.Delimiter + data.Name;
				data.ParentFolderId = parent.dataObject.Oid;

				var existing = GetFolder(data.Path);
				if (existing != null && !existing.IsGhost)
					return new FolderCreatedResult(existing, true);

				newFolder.Account = account;
			}
			// Stored outside the lock: AddedItems hands the folder to the search folders, whose views may
			// meanwhile wait on this cache for the account folder. The stored copy carries the new Oid
			// (the argument keeps 0); AddedItems cached its folder.
			data = folderRepository.Add(senderContext, new[] { data }).Single();
			return new FolderCreatedResult(Add(data, newFolder), false);
		}

		/// <summary>
		/// Removes the stored folder; the repository's RemovedItems then takes it out of the cache.
		/// </summary>
		public void DeleteFolder(Folder folder)
		{
			folderRepository.Remove(null, new[] { folder.dataObject });
		}

		private Folder Add(IFolder dataObject, Folder folder = null)
		{
			bool added = false;
			lock (cacheLock)
			{
				if (!foldersByOid.TryGetValue(dataObject.Oid, out Folder existing))
				{
					folder ??= new Folder(account, dataObject);
					folder.Account = account;
					foldersByOid.Add(dataObject.Oid, folder);
					added = true;
				}
				else
				{
					folder = existing;
				}
			}
			if (added)
			{
				Folder.Register(folder);
				if (allItemFolder is SearchFolder search)
					search.AddMonitoredFolder(folder);
				NewFolder?.Invoke(this, new FolderEventArgs(folder));
			}
			return folder;
		}

		private void Remove(IFolder dataObject)
		{
			Folder folder;
			lock (cacheLock)
			{
				if (!foldersByOid.TryGetValue(dataObject.Oid, out folder))
					return;
				foldersByOid.Remove(dataObject.Oid);
				if (folder == accountFolder)
					accountFolder = null;
			}
			if (allItemFolder is SearchFolder search)
				search.RemoveMonitoredFolder(folder);
			Folder.Unregister(folder);
			RemoveFolder?.Invoke(this, new FolderEventArgs(folder));
		}

		/// <summary>
		/// Stops following the folder repository and unregisters the cached folders.
		/// </summary>
		public void Dispose()
		{
			folderRepository.AddedItems -= folderRepository_AddedItems;
			folderRepository.RemovedItems -= folderRepository_RemovedItems;
			List<Folder> folders;
			lock (cacheLock)
				folders = foldersByOid.Values.ToList();
			// Unregistered while still cached: the search folders then find their items' folders
			// in this store (Oids are per store; the global lookup gives another store's folder).
			foreach (var folder in folders)
				Folder.Unregister(folder);
			lock (cacheLock)
			{
				foldersByOid.Clear();
				accountFolder = null;
			}
		}

		private void folderRepository_AddedItems(object sender, ItemEventArgs<IFolder> e)
		{
			foreach (var item in e.Items)
			{
				if ((item.Flags & FolderFlags.Deleted) == 0)
					Add(item);
			}
		}

		private void folderRepository_RemovedItems(object sender, ItemEventArgs<IFolder> e)
		{
			foreach (var item in e.Items)
				Remove(item);
		}
	}
}
