/*
 * Connects local mail and folder storage to an IMAP account. Local edits (prefetch, copy, delete,
 * flag and label changes) are saved to the item repositories and then queued as commands on the
 * account queue, but only while an OnlineLock reports the account online. Each folder has one
 * shared FolderInfo from GetFolderInfo, and commands for a folder are queued under its
 * commandsLock. Server responses come in through ImapNotification and either go to handlers for
 * the active folder, go to a running command (folder sync, delete, quota, ACL, URL auth), or
 * update cached folder records directly.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Threading;
using RenriVel.Authentication;
using RenriVel.Collections;
using RenriVel.Commands;
using RenriVel.Imap;
using RenriVel.Imap.Base;
using RenriVel.Mail;
using RenriVel.Protocols;
using RenriVel.Protocols.Imap.Resources;
using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Synchronization;
using RenriVel.Streams;

namespace RenriVel.Protocols.Imap {
	internal partial class Synchronizer : IFolderSynchronizer, IMailItemSynchronizer, IItemSynchronizer<IMailRepositoryItem>, IQuotaSynchronizer, IAccessControlSynchronizer, ISharingSynchronizer {
		/// <summary>
		/// Folder flag bits that UpdateFolderProperties keeps from the stored flags; every other
		/// bit is recomputed from each LIST response.
		/// </summary>
		private const FolderFlags RetainedFolderFlags = (FolderFlags)67282;
		/// <summary>
		/// Bit set in an item's SynchronizationFlags to mark its category names (labels) as changed
		/// locally and waiting to be sent.
		/// </summary>
		private const ulong LabelsSynchronizationFlag = 512;

		#region IMailItemSynchronizer Implementation

		public void PrefetchItems(Folder folder, IEnumerable<IMailRepositoryItem> items, PrefetchType prefetchType, SynchronizationPriority priority,
			CancellationToken cancellationToken, Action<CompletionEventArgs> completed) {
			var folderInfo = GetFolderInfo(folder);
			if (folder == null) {
				throw new ArgumentNullException("folder");
			}
			if (items == null) {
				throw new ArgumentNullException("items");
			}
			// Keeps only items below the requested download level; an item that is already Full is
			// skipped for both FullMessage and EntireHeader.
			var actualItems = new List<IMailRepositoryItem>();
			foreach (var item in items) {
				if ((prefetchType == PrefetchType.FullMessage && item.DownloadState < DownloadState.Full)
					|| (prefetchType == PrefetchType.EntireHeader && item.DownloadState < DownloadState.Headers)) {
					actualItems.Add(item);
				}
			}
			// If nothing needs fetching, the callback reports success at once without going
			// online.
			if (actualItems.Count == 0) {
				if (completed != null) {
					completed(new CompletionEventArgs(CompletionStatus.Completed));
				}
				return;
			}
			// The lock is held while the command is built and queued, so the online check stays
			// valid for the enqueue.
			using (var onlineLock = new OnlineLock(this)) {
				if (!onlineLock.IsOnline) {
					if (completed != null) {
						completed(new CompletionEventArgs(new OperationException(Resources.Synchronizer.UnableToPrefetchOffline)));
					}
					return;
				}
				var command = new PrefetchCommand(this, folderInfo, actualItems, prefetchType, false, cancellationToken);
				if (completed != null) {
					command.Completed += (sender, e) => completed(e);
				}
				if (priority == SynchronizationPriority.Normal) {
					account.Queue.AddCommand(command);
				} else {
					account.Queue.AddCommand(command);
				}
			}
		}

		#endregion
		#region ICopyItemSynchronizer Implementation

		/// <summary>
		/// Runs before a copy; what it does depends on whether the target folder belongs to this
		/// account.
		/// </summary>
		public void PreCopy(Folder folder, IEnumerable<RepositoryItemPair<IMailRepositoryItem>> items, Folder targetFolder) {
			if (targetFolder.Account == account) {
				foreach (var itemPair in items) {
					var item = itemPair.Item;
					// Records the source folder only for items known to the server and not yet
					// tagged, so a copy of a copy keeps its first origin folder.
					if (item.UniqueId != null && item.OldFolderId == 0) {
						item.OldFolderId = folder.Oid;
					}
				}
			}
			else {
				// For a copy to another account, clears the server identity and pending changes so
				// the item is handled as new on the target.
				foreach (var itemPair in items) {
					itemPair.Item.SynchronizationFlags = 0;
					itemPair.Item.UniqueId = null;
					itemPair.Item.VersionId = null;
				}
			}
		}

		public void PostCopy(Folder folder, IEnumerable<RepositoryItemPair<IMailRepositoryItem>> items, Folder targetFolder) {
			var actionList = new List<RepositoryItemPair<IMailRepositoryItem>>();
			// Only items tagged by PreCopy with a source folder need a server-side copy.
			foreach (var item in items) {
				if (item.Item.OldFolderId != 0) {
					actionList.Add(item);
				}
			}
			var folderInfo = GetFolderInfo(targetFolder);
			using (var onlineLock = new OnlineLock(this)) {
				if (!onlineLock.IsOnline) {
					return;
				}
				// Commands for the target folder are queued under its commandsLock, as in the
				// other methods here.
				lock (folderInfo.commandsLock) {
					if (actionList.Count > 0) {
						var command = new CopyCommand(this, folderInfo, folder, actionList);
						account.Queue.AddCommand(command);
					}
				}
			}
			// On Gmail servers, copies out of Sent or Drafts also get the \Inbox label, and the
			// labels bit is set so the label is pushed to the server.
			if (targetFolder.Account == account && account.IMAPConfiguration.ServerType == ImapServerType.Gimap) {
				var sft = folder.SpecialType;
				if (sft == SpecialFolderType.Sent || sft == SpecialFolderType.Drafts) {
					foreach (var itemPair in actionList) {
						if (!itemPair.Item.CategoryNames.Contains(@"\Inbox")) {
							itemPair.Item.CategoryNames.Add(@"\Inbox");
						}
						itemPair.Item.SynchronizationFlags |= LabelsSynchronizationFlag;
					}
					// The label change is stored even when offline; the flags command is queued
					// only if the account is online.
					account.ItemRepositories.MailRepository.Modify(actionList.Select(i => i.Item), new[] { "categoryNames", "syncFlags" });
					using (var onlineLock = new OnlineLock(this)) {
						if (onlineLock.IsOnline) {
							lock (folderInfo.commandsLock) {
								var command = new SynchronizeFlagsCommand(this, folderInfo, actionList.Select(i => i.Item));
								account.Queue.AddCommand(command);
							}
						}
					}
				}
			}
		}

		#endregion
		#region IItemSynchronizer Implementation

		public MoveResult Move(Folder folder, IEnumerable<IMailRepositoryItem> items, Folder targetFolder) {
			return MoveResult.Successful;
		}

		#endregion
		#region IRemovableItemSynchronizer Implementation

		public RemoveResult Remove(Folder folder, IEnumerable<IMailRepositoryItem> items, Action<CompletionEventArgs> completed) {
			var folderInfo = GetFolderInfo(folder);
			var commandItems = new List<IMailRepositoryItem>();
			var actionItems = new List<IMailRepositoryItem>();
			using (var onlineLock = new OnlineLock(this)) {
				foreach (var item in items) {
					// When offline, items that were never on the server, or that came from a copy,
					// are removed locally and do not go through the deleted flag.
					if (!onlineLock.IsOnline) {
						if (item.UniqueId == null || item.OldFolderId != 0) {
							actionItems.Add(item);
							continue;
						}
					}
					var flags = item.SynchronizationFlags;
					// Adds the Deleted bit to the pending changes only if the item was not already
					// Deleted. Example: Flags without Deleted gives ~Flags & Deleted = Deleted, so
					// the bit is set; if Flags already has Deleted, the result is 0 and the item
					// is not queued.
					item.SynchronizationFlags |= (ulong)(~item.Flags & MailFlags.Deleted);
					item.Flags |= MailFlags.Deleted;
					if (flags != item.SynchronizationFlags) {
						commandItems.Add(item);
					}
				}
			}
			if (commandItems.Count > 0) {
				// Checks the 't' access right before storing the change; if the check throws,
				// nothing after it runs.
				folderInfo.VerifyAccessRights('t');
				folderInfo.ItemRepository.Modify(commandItems, new[] { "flags", "syncFlags" });
				using (var onlineLock = new OnlineLock(this)) {
					if (onlineLock.IsOnline) {
						lock (folderInfo.commandsLock) {
							var command = new SynchronizeFlagsCommand(this, folderInfo, commandItems);
							if (completed != null) {
								command.Completed += (sender, c) => completed(c);
							}
							account.Queue.AddCommand(command);
						}
					}
				}
			}
			if (actionItems.Count > 0) {
				folderInfo.ItemRepository.Remove(actionItems);
			}
			// Any local change clears the mark that an expunge notification was received for the
			// folder.
			folderInfo.Folder.Flags &= ~FolderFlags.HadExpungeNotification;
			return RemoveResult.Successful;
		}

		#endregion
		#region IModifiableItemSynchronizer Implementation

		public void Modify(Folder folder, IEnumerable<RepositoryItemPair<IMailRepositoryItem>> items, IEnumerable<string> fields) {
			bool synchronizeFlags = false, synchronizeLabels = false;
			foreach (var field in fields) {
				if (field == "flags") {
					synchronizeFlags = true;
				}
				else if (field == "categoryNames") {
					synchronizeLabels = true;
				}
			}
			if (!synchronizeFlags && !synchronizeLabels) {
				return;
			}
			var folderInfo = GetFolderInfo(folder);
			var commandItems = new List<IMailRepositoryItem>();
			foreach (var itemPair in items) {
				if (synchronizeFlags) {
					// XOR toggles the pending bit of each flag that differs from the original.
					// Setting Seen and then clearing it in two calls toggles the bit on and off
					// again, so nothing is left to send.
					itemPair.Item.SynchronizationFlags ^= (ulong)(itemPair.Item.Flags ^ itemPair.OriginalItem.Flags);
				}
				if (synchronizeLabels) {
					itemPair.Item.SynchronizationFlags |= LabelsSynchronizationFlag;
				}
				commandItems.Add(itemPair.Item);
			}
			// Only syncFlags is saved here; the flags themselves are saved by the caller's
			// modification.
			folderInfo.ItemRepository.Modify(commandItems, @"syncFlags");
			folderInfo.Folder.Flags &= ~FolderFlags.HadExpungeNotification;
			using (var onlineLock = new OnlineLock(this)) {
				if (onlineLock.IsOnline) {
					lock (folderInfo.commandsLock) {
						var command = new SynchronizeFlagsCommand(this, folderInfo, commandItems);
						account.Queue.AddCommand(command);
					}
				}
			}
		}

		#endregion
		/// <summary>
		/// Returns the folder path relative to the account folder, dropping one separator
		/// character. For example, account path "/A" and folder "/A/Work" give "Work"; the account
		/// folder gives "".
		/// </summary>
		public static string GetDisplayPath(ImapAccount account, Folder folder) {
			if (folder == account.AccountFolder) {
				return "";
			}
			return folder.Path.Substring(account.AccountFolder.Path.Length + 1);
		}
		/// <summary>
		/// Name used to SELECT a folder: always "INBOX" for the inbox, whatever its case, otherwise
		/// the server name stored as UniqueId by UpdateFolderProperties, and as a last choice the
		/// namespace prefix plus the relative path.
		/// </summary>
		public static string GetSelectPath(ImapAccount account, Folder folder) {
			var accountFolder = account.AccountFolder;
			var mailFolder = folder.Path.Substring(accountFolder.Path.Length + 1);
			if (mailFolder.Equals("INBOX", StringComparison.OrdinalIgnoreCase)) {
				return "INBOX";
			}else if(folder.dataObject.UniqueId != null){
				return (string) folder.dataObject.UniqueId;
			}
			return account.personalNamespace.Prefix + mailFolder;
		}
		/// <summary>
		/// Pattern base for listing a folder's children: the bare namespace prefix for the account
		/// folder, otherwise the prefix, the folder's relative path and its delimiter.
		/// </summary>
		public static string GetListPath(ImapAccount account, Folder folder) {
			if (folder == account.AccountFolder) {
				return account.personalNamespace.Prefix;
			}
			else {
				var mailFolder = folder.Path.Substring(account.AccountFolder.Path.Length + 1);
				return account.personalNamespace.Prefix + mailFolder + folder.Delimiter;
			}
		}
		/// <summary>
		/// Creates FolderInfo objects on first use and caches them per Folder under a lock on the
		/// dictionary, so all callers share one object per folder.
		/// </summary>
		private FolderInfo GetFolderInfo(Folder folder) {
			lock (folderInfos) {
				FolderInfo folderInfo;
				if (!folderInfos.TryGetValue(folder, out folderInfo)) {
					folderInfos.Add(folder, folderInfo = new FolderInfo(account, folder));
				}
				return folderInfo;
			}
		}
		public void IdleConnectionDied(ConnectionPoolEntry connectionPoolEntry, Folder activeFolder) {
			var folderInfo = GetFolderInfo(activeFolder);
			if (folderInfo != null) {
				// Resets the activation state so ActivateInternal activates the folder again on a
				// new connection, then a high-priority sync catches up on anything missed.
				Interlocked.Exchange(ref folderInfo.isActivated, 0);
				using (var onlineLock = new OnlineLock(this)) {
					if (onlineLock.IsOnline) {
						ActivateInternal(folderInfo);
						Synchronize(activeFolder, SynchronizationPriority.High, null);
					}
				}
			}
		}
		public void ImapNotification(ConnectionPoolEntry connectionPoolEntry, Folder activeFolder, NotificationEventArgs e) {
			try {
				// Notifications that only make sense for a selected folder are dropped when no
				// folder is active. RECENT is accepted here but has no handler below.
				switch (e.Notification.Keyword) {
					case "EXISTS":
					case "RECENT":
					case "EXPUNGE":
					case "VANISHED":
					case "FETCH":
					case "SEARCH":
					case "ESEARCH":
						if (activeFolder == null) {
							return;
						}
						break;
				}
				switch (e.Notification.Keyword) {
					case "EXISTS":
						Exists(activeFolder, ((MessageNumberNotification)e.Notification).MessageNumber);
						break;
					case "EXPUNGE":
						Expunge(connectionPoolEntry, activeFolder, ((MessageNumberNotification)e.Notification).MessageNumber);
						break;
					case "VANISHED":
						Vanished(connectionPoolEntry, activeFolder, (VanishedNotification)e.Notification);
						break;
					case "OK":
						var okNotification = (OkNotification)e.Notification;
						if (!string.IsNullOrEmpty(okNotification.ResponseText)) {
							// Splits the OK text at the first space into a response code and its
							// argument; text with no space is passed whole, with a null argument.
							var i = okNotification.ResponseText.IndexOf(' ');
							if (i != -1) {
								StatusResponse(activeFolder, connectionPoolEntry.Capabilities, okNotification.ResponseText.Substring(0, i), okNotification.ResponseText.Substring(i + 1));
							}
							else {
								StatusResponse(activeFolder, connectionPoolEntry.Capabilities, okNotification.ResponseText, null);
							}
						}
						break;
					case "LIST":
					case "XLIST":
						// callback
						List(e.Notification as ListNotification, connectionPoolEntry.ServerType);
						break;
					case "METADATA":
						// callback
						Metadata(e.Notification as MetadataNotification, connectionPoolEntry.ServerType);
						break;
					case "FETCH":
						Fetch(activeFolder, e.Notification as FetchNotification);
						break;
					case "SEARCH":
						Search(activeFolder, (e.Notification as SearchNotification).MessageNumbers);
						break;
					case "ESEARCH":
						Search(activeFolder, (e.Notification as ExtendedSearchNotification).MessageNumbers);
						break;
					case "STATUS":
						Status(e.Notification as StatusNotification);
						break;
					case "QUOTA":
						Quota(e.Notification as QuotaNotification);
						break;
					case "ACL":
						Acl(e.Notification as AclNotification);
						break;
					case "URLAUTH":
						UrlAuth(e.Notification as UrlAuthNotification);
						break;
				}
			}catch(Exception ex) {
				// Adds the active folder's path to the exception for diagnostics and rethrows it,
				// keeping the original stack trace.
				ex.Data.Add("ImapNotification-ActiveFolder", activeFolder?.dataObject?.Path);
				throw;
			}
		}

		/// <summary>
		/// Maps a server mailbox name to its parent folder and returns the relative name through
		/// name. Names outside the personal namespace, other than INBOX, give null. Example: prefix
		/// "INBOX.", delimiter '.', name "INBOX.Work.Sub." becomes "Work.Sub", and the parent is
		/// looked up as the account delimiter plus "Work"; a name with no delimiter maps to the
		/// account folder.
		/// </summary>
		private Folder GetParentFolderFromResponseName(string responseName, char responseDelimiter, out string name) {
			name = responseName.TrimEnd(responseDelimiter);
			if (name.StartsWith(account.personalNamespace.Prefix)) {
				name = name.Substring(account.personalNamespace.Prefix.Length);
			} else if (!name.Equals("INBOX", StringComparison.OrdinalIgnoreCase)) {
				return null;
			}
			var lastDelimiterRelativePosition = name.LastIndexOf(responseDelimiter);
			var parentFolderName = lastDelimiterRelativePosition == -1 ? string.Empty : name.Substring(0, lastDelimiterRelativePosition);
			return lastDelimiterRelativePosition != -1 ? account.FolderCache.GetFolder(account.AccountFolder.Delimiter + parentFolderName) : account.FolderCache.AccountFolder;
		}
		/// <summary>
		/// Like GetParentFolderFromResponseName, but it returns the folder itself and does not trim
		/// trailing delimiters.
		/// </summary>
		private Folder GetFolderFromResponseName(string responseName) {
			string subfolderName = responseName;
			if (subfolderName.StartsWith(account.personalNamespace.Prefix)) {
				subfolderName = subfolderName.Substring(account.personalNamespace.Prefix.Length);
			} else if (!subfolderName.Equals("INBOX", StringComparison.OrdinalIgnoreCase)) {
				return null;
			}
			return account.FolderCache.GetFolder(account.AccountFolder.Delimiter + subfolderName);
		}
		public void List(ListNotification response, ImapServerType serverType) {
			// A pending folder delete sees every LIST response before the normal handling.
			if (deleteFolderCommand != null) {
				deleteFolderCommand.List(response);
			}
			string subfolderName;
			var parentFolder = GetParentFolderFromResponseName(response.Name, response.Delimiter, out subfolderName);
			if (parentFolder == null) {
				return;
			}
			var parentFolderInfo = GetFolderInfo(parentFolder);
			// If the parent folder is being synchronized, its command processes the response;
			// otherwise the response updates an existing cached folder directly.
			if (parentFolderInfo.synchronizeFoldersCommand != null) {
				parentFolderInfo.synchronizeFoldersCommand.List(response);
			}else {
				var folder = account.FolderCache.GetFolder(account.AccountFolder.Delimiter + subfolderName);
				if (folder != null) {
					var folderInfo = GetFolderInfo(folder);
					var modifiedProperties = UpdateFolderProperties(folder.dataObject, response, serverType);
					account.ItemRepositories.FolderRepository.ModifyItem(folder.dataObject, modifiedProperties);
					if ((response.Flags & ListFlags.HasChildren) != ListFlags.None) {
						// Schedules at most one low-priority child sync per folder.
						// CompareExchange installs the command only if the slot is empty, and on
						// completion the slot is cleared only if it still holds this command.
						if (!folderInfo.foldersSynchronized && folderInfo.synchronizeFoldersCommand == null) {
							SynchronizeFoldersCommand command = new SynchronizeFoldersCommand(this, folderInfo);
							command.Completed += (s, e) => Interlocked.CompareExchange(ref folderInfo.synchronizeFoldersCommand, null, command);
							if (Interlocked.CompareExchange(ref folderInfo.synchronizeFoldersCommand, command, null) == null) {
								account.Queue.AddCommand(command, OperationPriority.Low);
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// METADATA responses are used only while the parent folder's sync command is running;
		/// otherwise they are ignored.
		/// </summary>
		public void Metadata(MetadataNotification response, ImapServerType serverType) {
			var folder = GetFolderFromResponseName(response.Mailbox);
			if (folder != null && folder.ParentFolder != null) {
				var folderInfo = GetFolderInfo(folder.ParentFolder);
				if (folderInfo.synchronizeFoldersCommand != null) {
					folderInfo.synchronizeFoldersCommand.Metadata(response, folder);
				}
			}
		}
		/// <summary>
		/// Applies a LIST response to the stored folder record and returns the names of the changed
		/// fields for the repository update. All property-bag changes are reported as "properties".
		/// </summary>
		private List<string> UpdateFolderProperties(IFolder folderProperties, ListNotification notification, ImapServerType serverType) {
			var changedFields = new List<string>();
			bool changedProperties = false;
			// A NIL delimiter arrives as Char.MinValue and is stored as '/'.
			var delimiter = notification.Delimiter == Char.MinValue ? '/' : notification.Delimiter;
			if (delimiter != folderProperties.Delimiter) {
				folderProperties.Delimiter = delimiter;
				changedFields.Add("delimiter");
			}
			var setFlags = (folderProperties.Flags & RetainedFolderFlags)
				| ((notification.Flags & ListFlags.NoInferiors) != ListFlags.None ? FolderFlags.NoInferiors : FolderFlags.None)
				| ((notification.Flags & (ListFlags.NoSelect | ListFlags.NonExistent)) != 0 ? FolderFlags.NoSelect : FolderFlags.None);
			// INBOX under a non-empty namespace prefix is always kept selectable, even if the
			// server marks it NoSelect.
			if (account.personalNamespace.Prefix.Length > 0
				&& string.Equals(notification.Name, account.personalNamespace.Prefix + "INBOX", StringComparison.OrdinalIgnoreCase)) {
				setFlags &= ~FolderFlags.NoSelect;
			}
			// Gmail's non-selectable root container is marked as a critical folder.
			if (serverType == ImapServerType.Gimap && (notification.Flags & ListFlags.NoSelect) != 0) {
				if (string.Equals(notification.Name, "[Gmail]", StringComparison.OrdinalIgnoreCase) || string.Equals(notification.Name, "[Google Mail]", StringComparison.OrdinalIgnoreCase)) {
					setFlags |= FolderFlags.CriticalFolder;
				}
			}
			if (setFlags != folderProperties.Flags) {
				folderProperties.Flags = setFlags;
				changedFields.Add("flags");
			}
			// The full server name is stored as UniqueId, which GetSelectPath later uses.
			if (notification.Name != folderProperties.UniqueId as string) {
				folderProperties.UniqueId = notification.Name;
				changedFields.Add("uniqueId");
			}
			object rights;
			folderProperties.Properties.TryGetValue("myrights", out rights);
			// A missing myrights entry counts as the empty string, so an empty or null MyRights
			// from the server removes the entry instead of storing it.
			var nullableRights = (rights as string) ?? string.Empty;
			if (notification.MyRights != nullableRights) {
				if (string.IsNullOrEmpty(notification.MyRights)) {
					folderProperties.Properties.Remove("myrights");
				}
				else {
					folderProperties.Properties["myrights"] = notification.MyRights;
				}
				changedProperties = true;
			}
			// Sharing data is read only when the base name equals the full name, meaning a
			// top-level mailbox with no prefix or parent.
			if (notification.BaseName == notification.Name) {
				object oldSharingFlags;
				folderProperties.Properties.TryGetValue("sharingflags", out oldSharingFlags);
				long oldValue = oldSharingFlags == null ? 0 : (long)oldSharingFlags;
				long sharingFlags = (long)(notification.Flags & (ListFlags.Subscribed | ListFlags.DisplayName));
				// The display name is also written the first time DisplayName appears, even if the
				// stored sharing flags already match.
				if (sharingFlags != oldValue || ((notification.Flags & ListFlags.DisplayName) != 0 && !folderProperties.Properties.ContainsKey("displayName"))) {
					if (sharingFlags == 0) {
						folderProperties.Properties.Remove("sharingflags");
					}
					else {
						folderProperties.Properties["sharingflags"] = sharingFlags;
						if ((notification.Flags & ListFlags.DisplayName) != 0) {
							// The display name is the folder name without its first character.
							folderProperties.Properties["displayName"] = folderProperties.Name.Substring(1);
						}
					}
					changedProperties = true;
					// Only for folders that already have a stored Oid and are non-selectable, the
					// base name is registered as the shared special folder.
					if (folderProperties.Oid != 0 ? (setFlags & FolderFlags.NoSelect) != 0 : false) {
						account.ChangeSpecialFolder(SpecialFolderType.Shared, notification.BaseName, false);
					}
				}
			}
			if (folderProperties.Name != notification.BaseName) {
				folderProperties.Name = notification.BaseName;
				changedFields.Add("name");
			}
			if (changedProperties) {
				changedFields.Add("properties");
			}
			return changedFields;
		}

		/// <summary>
		/// Quota, ACL and URLAUTH responses go to whichever command is waiting for them; if none is
		/// waiting, the response is dropped.
		/// </summary>
		private void Quota(QuotaNotification quotaNotification) {
			if (getQuotaCommand != null) {
				getQuotaCommand.QuotaNotification(quotaNotification);
			}
		}
		private void Acl(AclNotification aclNotification) {
			if (getAclCommand != null) {
				getAclCommand.AclNotification(aclNotification);
			}
		}
		private void UrlAuth(UrlAuthNotification urlAuthNotification) {
			if (authorizeUrlCommand != null) {
				authorizeUrlCommand.UrlAuthNotification(urlAuthNotification);
			}
		}
	}
}
