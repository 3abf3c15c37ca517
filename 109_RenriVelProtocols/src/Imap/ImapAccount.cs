/*
 * Represents an IMAP account that maps server folder paths to special folder roles and drives
 * synchronization through a single shared synchronizer and a per-online-session connection pool.
 * Special folder paths come from the configuration when set, otherwise from fallback names;
 * GetSpecialFolder, GetSpecialFolderPath, GetSpecialFolderType and ChangeSpecialFolder all resolve
 * through GetSpecialFolderImapPath. Going online creates the pool before starting the
 * synchronizer. Going offline first closes connections, then stops the synchronizer, releases the
 * watch folder and disposes the pool. Gmail-type servers watch the All or Archive folder instead
 * of Inbox and expose folder category names.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Accounts;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Query;
using RenriVel.Storage.Mail.Query;
using RenriVel.Imap.Base.NamespaceNotification;

namespace RenriVel.Protocols.Imap
{
	public sealed class ImapAccount : SynchronizableAccount, IBindableAccount, ICategoryAccount
	{
		/// <summary>
		/// Serializes UseImapOutbox so concurrent callers migrate the outbox only once.
		/// </summary>
		readonly object useImapOutboxLock = new object();
		internal Synchronizer synchronizer;
		private ConnectionPool connectionPool;
		/// <summary>
		/// Cleared on each GoOnlineInt; ChangeSpecialFolder reads its Prefix when withPrefix is
		/// true, so it must be set by then.
		/// </summary>
		internal Namespace personalNamespace;

		// This is used to cache capabilities over offline/online iterations.
		internal ImapCapabilities cachedCapabilities;

		internal ImapAccount(DataStore dataStore, IBindingAccount bindingAccount, ImapAccountConfiguration config, IInteractionController controller)
			: base(dataStore, bindingAccount, config, controller)
		{
			// The synchronizer outlives online/offline cycles; only the connection pool is
			// recreated per session.
			synchronizer = new Synchronizer(this);
			LoadLocalizedSpecialFolderNames();

			if (IMAPConfiguration.ServerType == ImapServerType.Gimap)
			{
				// Passing false only looks the folder up, so the Gmail optimization is enabled
				// only when an All folder is already known.
				var folder = GetSpecialFolder(SpecialFolderType.All, false);

				if (folder != null)
					ItemRepositories.MailRepository.EnableGmailOptimization(folder.Oid);
			}
		}

		/// <summary>
		/// Gets the account folder holding everything synchronized from this account.
		/// </summary>
		public new Folder AccountFolder => base.AccountFolder;

		private string localizedSentName;
		private string localizedDraftsName;
		private string localizedTrashName;
		private string localizedSpamName;

		internal bool GoingOffline => goingOffline;

		protected override void Controller_CultureChanged(object sender, CultureChangedEventArgs e)
		{
			base.Controller_CultureChanged(sender, e);
			LoadLocalizedSpecialFolderNames();
			// Localized fallback names change with culture, so a path resolved earlier as a
			// fallback may resolve differently afterwards.
			synchronizer.Culture = e.Culture;
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		protected override void GoOnlineInt()
		{
			personalNamespace = null;
			// The pool must exist before synchronizer.GoOnline, which may use it.
			connectionPool = new ConnectionPool(this);

			synchronizer.GoOnline();
		}

		bool goingOffline;
		protected override void GoOfflineIntEarly(OfflineReason reason)
		{
			goingOffline = true;
			// Closing connections before the base call lets pending work see goingOffline and
			// dropped connections early; the pool itself is disposed later in GoOfflineInt.
			connectionPool.CloseConnections();
			base.GoOfflineIntEarly(reason);
		}

		Folder watchFolder;

		protected override void GoOfflineInt(OfflineReason reason)
		{
			synchronizer.GoOffline();

			if (watchFolder != null)
			{
				// Undoes the Activate from CheckWatchFolder so the next online session can pick a
				// watch folder again.
				watchFolder.MailItems.Deactivate();
				watchFolder = null;
			}

			connectionPool.Dispose();
			connectionPool = null;

			goingOffline = false;
		}

		public override AccountType AccountType => AccountType.Imap;

		public override IEnumerable<Folder> GetHomeSet(FolderType folderType)
		{
			if ((folderType & FolderType.Mail) != 0)
				yield return AccountFolder;
		}

		private void LoadLocalizedSpecialFolderNames()
		{
			localizedDraftsName = LocalizedNames.Drafts;
			localizedSentName = LocalizedNames.Sent;
			localizedTrashName = LocalizedNames.Trash;
			localizedSpamName = "Spam";
		}

		/// <summary>
		/// Returns the path below the account root, or null when the role has no path. Example:
		/// SentPath null and CreateLocalizedSpecialFolders false gives "Sent" with isFallback true.
		/// Archive and All have no fallback name, so they return null unless configured.
		/// </summary>
		public string GetSpecialFolderImapPath(SpecialFolderType type, out bool isFallback)
		{
			isFallback = false;
			switch (type)
			{
				case SpecialFolderType.Inbox:
					return "Inbox";
				case SpecialFolderType.Sent:
					if (IMAPConfiguration.SentPath != null)
						return IMAPConfiguration.SentPath;
					isFallback = true;
					return IMAPConfiguration.CreateLocalizedSpecialFolders ? localizedSentName : "Sent";
				case SpecialFolderType.Drafts:
					if (IMAPConfiguration.DraftsPath != null)
						return IMAPConfiguration.DraftsPath;
					isFallback = true;
					return IMAPConfiguration.CreateLocalizedSpecialFolders ? localizedDraftsName : "Drafts";
				case SpecialFolderType.Trash:
					if (IMAPConfiguration.TrashPath != null)
						return IMAPConfiguration.TrashPath;
					isFallback = true;
					return IMAPConfiguration.CreateLocalizedSpecialFolders ? localizedTrashName : "Trash";
				case SpecialFolderType.Spam:
					if (IMAPConfiguration.SpamPath != null)
						return IMAPConfiguration.SpamPath;
					isFallback = true;
					return IMAPConfiguration.CreateLocalizedSpecialFolders ? localizedSpamName : "Junk E-mail";
				case SpecialFolderType.Archive:
					if (IMAPConfiguration.ArchivePath != null)
						return IMAPConfiguration.ArchivePath;
					break;
				case SpecialFolderType.All:
					if (IMAPConfiguration.AllPath != null)
						return IMAPConfiguration.AllPath;
					break;
				case SpecialFolderType.Outbox:
					if (IMAPConfiguration.UseImapOutbox)
					{
						// The IMAP outbox must not collide with the Sent folder: if Sent resolves
						// to "outbox" in any case, "Outbox2" is used instead.
						if (string.Equals(GetSpecialFolderImapPath(SpecialFolderType.Sent, out isFallback), "Outbox", StringComparison.OrdinalIgnoreCase))
						{
							isFallback = false;
							return "Outbox2";
						}
						else
						{
							isFallback = false;
							return "Outbox";
						}
					}
					break;
			}
			isFallback = true;
			return null;
		}

		public override string GetSpecialFolderPath(SpecialFolderType type)
		{
			if (AccountFolder == null) return null;
			// Example: account path "Acc" with delimiter "/" and Sent unresolved by configuration
			// gives "Acc/Sent".
			string root = AccountFolder.Path + AccountFolder.Delimiter;
			bool isFallback;
			string suffix = GetSpecialFolderImapPath(type, out isFallback);
			if (suffix == null) return null;
			return root + suffix;
		}

		public override Folder GetSpecialFolder(SpecialFolderType type, bool create)
		{
			bool isFallback;
			string path = GetSpecialFolderImapPath(type, out isFallback);
			if (path == null) return null;
			// The folder cache is keyed by delimiter-prefixed paths; Substring(1) below strips
			// that prefix again before storing.
			path = AccountFolder.Delimiter + path;

			Folder folder = FolderCache.GetFolder(path);

			if (folder != null && (folder.Type & FolderType.Mail) != 0)
				return folder;

			if (!create) return null;

			switch (type)
			{
				case SpecialFolderType.Inbox:
				case SpecialFolderType.Outbox:
					break;
				case SpecialFolderType.Sent:
					// Storing the resolved (possibly fallback) path pins it, so later lookups no
					// longer depend on the current culture.
					IMAPConfiguration.SentPath = path.Substring(1);
					break;
				case SpecialFolderType.Drafts:
					IMAPConfiguration.DraftsPath = path.Substring(1);
					break;
				case SpecialFolderType.Trash:
					IMAPConfiguration.TrashPath = path.Substring(1);
					break;
				case SpecialFolderType.Spam:
					IMAPConfiguration.SpamPath = path.Substring(1);
					break;
				case SpecialFolderType.Archive:
					IMAPConfiguration.ArchivePath = path.Substring(1);
					break;
				case SpecialFolderType.All:
					IMAPConfiguration.AllPath = path.Substring(1);
					break;
				default:
					// Roles other than those listed never get a folder created.
					return null;
			}

			return CreateSpecialFolder(path, AccountFolder.Delimiter, FolderType.Mail);
		}

		public override SpecialFolderType GetSpecialFolderType(Folder folder)
		{
			if (IsDisposed) return SpecialFolderType.None;
			string path = folder.Path;
			string root = AccountFolder.Path + AccountFolder.Delimiter;
			// Folders outside this account's root cannot hold a special role here.
			if (!path.StartsWith(root)) return SpecialFolderType.None;
			path = path.Substring(root.Length);

			// Checks run in a fixed order and the first match wins, so if two roles resolve to the
			// same path the earlier role is reported.
			if (path.Equals("Inbox", StringComparison.OrdinalIgnoreCase))
				return SpecialFolderType.Inbox;

			if (IMAPConfiguration.UseImapOutbox && path.Equals("Outbox", StringComparison.OrdinalIgnoreCase))
				return SpecialFolderType.Outbox;

			string imapPath;
			bool isFallback;

			imapPath = GetSpecialFolderImapPath(SpecialFolderType.Sent, out isFallback);
			if (path.Equals(imapPath, StringComparison.OrdinalIgnoreCase))
				return SpecialFolderType.Sent;

			imapPath = GetSpecialFolderImapPath(SpecialFolderType.Drafts, out isFallback);
			if (path.Equals(imapPath, StringComparison.OrdinalIgnoreCase))
				return SpecialFolderType.Drafts;

			imapPath = GetSpecialFolderImapPath(SpecialFolderType.Trash, out isFallback);
			if (path.Equals(imapPath, StringComparison.OrdinalIgnoreCase))
				return SpecialFolderType.Trash;

			imapPath = GetSpecialFolderImapPath(SpecialFolderType.Spam, out isFallback);
			if (path.Equals(imapPath, StringComparison.OrdinalIgnoreCase))
				return SpecialFolderType.Spam;

			// A null imapPath never equals a real path, so an unconfigured Archive or All simply
			// falls through.
			imapPath = GetSpecialFolderImapPath(SpecialFolderType.Archive, out isFallback);
			if (path.Equals(imapPath, StringComparison.OrdinalIgnoreCase))
				return SpecialFolderType.Archive;

			imapPath = GetSpecialFolderImapPath(SpecialFolderType.All, out isFallback);
			if (path.Equals(imapPath, StringComparison.OrdinalIgnoreCase))
				return SpecialFolderType.All;

			// Shared folders are recognised from the stored "sharingflags" property rather than by
			// path.
			if (folder.dataObject.Properties.ContainsKey("sharingflags") && (folder.dataObject.Flags & RenriVel.Storage.Data.FolderFlags.SubFolder) != 0)
				return SpecialFolderType.SharedFolder;

			// An "INBOX" directly under a shared folder is also treated as an inbox.
			if (folder.ParentFolder.dataObject.Properties.ContainsKey("sharingflags") && string.Equals(folder.Name, "INBOX"))
				return SpecialFolderType.Inbox;

			return SpecialFolderType.None;
		}

		public override bool LocalizeSpecialFolders => !IMAPConfiguration.CreateLocalizedSpecialFolders;

		/// <summary>
		/// Only the first qualifying folder is taken: Inbox on ordinary servers, All or Archive on
		/// Gmail-type servers. It stays activated and synchronized until going offline.
		/// </summary>
		internal void CheckWatchFolder(Folder newFolder)
		{
			if (watchFolder == null)
			{
				SpecialFolderType spfType = newFolder.SpecialType;
				ImapServerType username = IMAPConfiguration.ServerType;
				if ((spfType == SpecialFolderType.Inbox && username != ImapServerType.Gimap) ||
					spfType == SpecialFolderType.All && username == ImapServerType.Gimap ||
					spfType == SpecialFolderType.Archive && username == ImapServerType.Gimap)
				{
					this.watchFolder = newFolder;
					watchFolder.MailItems.Activate();
					watchFolder.MailItems.Synchronize();
				}
			}
		}

		/// <summary>
		/// Updates the configured path of a role and applies the side effects: change notification,
		/// Trash/Spam exclusion flags and, for the main mail folder, immediate synchronization.
		/// </summary>
		public void ChangeSpecialFolder(SpecialFolderType type, string newPath, bool withPrefix)
		{
			bool isFallback;
			string path = GetSpecialFolderImapPath(type, out isFallback);

			// With withPrefix, the personal namespace prefix is removed so the stored path is
			// relative to it.
			if (withPrefix && newPath.StartsWith(personalNamespace.Prefix, StringComparison.OrdinalIgnoreCase))
			{
				newPath = newPath.Substring(personalNamespace.Prefix.Length);
			}

			// A fallback path is written even when equal, which pins it in the configuration.
			if (string.Equals(newPath, path, StringComparison.OrdinalIgnoreCase) && !isFallback)
				return;

			switch (type)
			{
				case SpecialFolderType.Sent:
					IMAPConfiguration.SentPath = newPath;
					break;
				case SpecialFolderType.Drafts:
					IMAPConfiguration.DraftsPath = newPath;
					break;
				case SpecialFolderType.Trash:
					IMAPConfiguration.TrashPath = newPath;
					break;
				case SpecialFolderType.Spam:
					IMAPConfiguration.SpamPath = newPath;
					break;
				case SpecialFolderType.Archive:
					IMAPConfiguration.ArchivePath = newPath;
					break;
				case SpecialFolderType.All:
					IMAPConfiguration.AllPath = newPath;
					break;
			}

			// Uses case-sensitive comparison, so a case-only change still raises the notification.
			if (!string.Equals(newPath, path))
			{
				string root = AccountFolder.Path + AccountFolder.Delimiter;
				OnSpecialFolderPathChanged(type, path == null ? null : root + path, newPath == null ? null : root + newPath);
			}

			if (type == SpecialFolderType.Trash || type == SpecialFolderType.Spam)
			{
				// The previous Trash or Spam folder is returned to To-Do and history, and the new
				// one is excluded from both.
				var folder = FolderCache.GetFolder(AccountFolder.Delimiter + path);
				if (folder != null)
				{
					folder.ExcludeFromToDo = false;
					folder.ExcludeFromHistory = false;
				}
				folder = FolderCache.GetFolder(AccountFolder.Delimiter + newPath);
				if (folder != null)
				{
					folder.ExcludeFromToDo = true;
					folder.ExcludeFromHistory = true;
				}
			}

			// Only the folder that holds all sent mail for the server type (Sent normally, All on
			// Gmail) is forced into download mode.
			if ((type == SpecialFolderType.Sent && IMAPConfiguration.ServerType != ImapServerType.Gimap) ||
				(type == SpecialFolderType.All && IMAPConfiguration.ServerType == ImapServerType.Gimap))
			{
				// When the special folder path changes we need to ensure new folder is synchronized.
				var folder = FolderCache.GetFolder(AccountFolder.Delimiter + newPath);
				if (folder != null)
				{
					folder.OfflineSynchronizationMode = OfflineSynchronizationMode.FoldersToDownload;
					folder.Synchronize(SynchronizationPriority.Highest);

					if (IMAPConfiguration.ServerType == ImapServerType.Gimap)
						ItemRepositories.MailRepository.EnableGmailOptimization(folder.Oid);
				}
			}
		}

		internal void UseImapOutbox()
		{
			lock (useImapOutboxLock)
			{
				if (!IMAPConfiguration.UseImapOutbox)
				{
					// The old outbox is taken from the binding account before the flag flips;
					// after it, GetSpecialFolder returns the IMAP Outbox.
					var oldOutbox = ((IAccountWithFolder)BindingAccount).GetSpecialFolder(SpecialFolderType.Outbox, true);
					IMAPConfiguration.UseImapOutbox = true;
					var newOutbox = GetSpecialFolder(SpecialFolderType.Outbox, true);

					// The filter matches items belonging to either this account or the binding
					// account.
					MailItemCollection mailItemCollection = oldOutbox.CreateFilteredFolder(new QueryDefinition(BooleanQuery.MatchAny(new AccountIdQuery(Configuration.ConfigurationUID), new AccountIdQuery(((IAccount)BindingAccount).Configuration.ConfigurationUID)))).MailItems;
					// Items are taken into a list first, and the move runs only when the list is
					// non-empty.
					List<MailItem> copy = new List<MailItem>(mailItemCollection);
					if(copy.Count > 0)
						mailItemCollection.MoveRange(copy, newOutbox);

					OnSpecialFolderPathChanged(SpecialFolderType.Outbox, oldOutbox.Path, newOutbox.Path);
				}
			}
		}

		public override bool SupportsAttachments(ItemType itemType)
		{
			return itemType == ItemType.Mail;
		}

		public override IFolderSynchronizer GetFolderSynchronizer(Folder folder)
		{
			return synchronizer;
		}

		public override IItemSynchronizer<T> GetItemSynchronizer<T>(Folder folder, FolderType resourceType)
		{
			// Only mail folders are synchronized by this account; other resource types get null.
			if (resourceType == FolderType.Mail)
				return synchronizer as IItemSynchronizer<T>;
			return null;
		}

		internal ConnectionPool ConnectionPool => connectionPool;

		public ImapAccountConfiguration IMAPConfiguration => (ImapAccountConfiguration)Configuration;

		public override string ToString()
		{
			return Configuration.AccountName;
		}

		public override void Synchronize(SynchronizationPriority priority)
		{
			// Runs only while online: folder lists first, so the active and offline folder passes
			// work on current folder sets.
			RunIfOnline(() =>
			{
				synchronizer.ResynchronizeFolderLists();
				synchronizer.ResynchronizeActiveFolders();
				synchronizer.ResynchronizeOfflineFolders();
			}, null);
		}

		public IEnumerable<string> GetCategoryNames()
		{
			// Category names exist only for Gmail-type servers; others yield nothing.
			if (IMAPConfiguration.ServerType != ImapServerType.Gimap)
				yield break;

			// ToList takes the folder list before iterating, so the lazy enumeration works on a
			// fixed set.
			foreach (IFolder folder in ItemRepositories.FolderRepository.Find((QueryDefinition)null).ToList())
			{
				if (!folder.Properties.ContainsKey("categoryName"))
					continue;

				string categoryName = (string)folder.Properties["categoryName"];
				// Skips the Gmail container names and any name starting with a backslash.
				if (categoryName != "[Gmail]" && categoryName != "[Google Mail]" && !categoryName.StartsWith("\\"))
					yield return categoryName;
			}
		}
	}
}
