/*
 * Keeps an IMAP account's local store and its server in step by turning pending local changes into
 * commands on an upload queue and a download queue. GoOnline builds three queues that share one
 * stop event, then replays stored work in a fixed order: dropping some local items, then folder
 * creates and renames, copies and appends, flag changes, folder deletes, subfolder-list refreshes
 * and partial downloads, and finally activating watched folders. GoOffline deactivates watched
 * folders, signals the stop event and disposes and clears the queues. Create and RemoveInternal
 * abort conflicting per-folder commands and retry until none is left before changing folder flags.
 * The online flag is guarded by onlineLock; the two folder lists are locked on themselves, and
 * each FolderInfo's command slots by its commandsLock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using RenriVel.Commands;
using RenriVel.Mail;
using RenriVel.Resources.Protocols.Imap;
using RenriVel.Storage;
using RenriVel.Storage.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Application;
using RenriVel.Imap.ImapCommand;
using RenriVel.Accounts;
using RenriVel.Storage.Settings;
using RenriVel.Mime;
using ErrorEventArgs = RenriVel.ExceptionUtils.ErrorEventArgs;
using Strings = RenriVel.Resources.Protocols.Imap.Synchronizer;


#pragma warning disable 1591

namespace RenriVel.Imap
{
	/// <summary>
	/// Provides synchronization operations.
	/// </summary>
#pragma warning disable 1591
	internal partial class Synchronizer : IFolderSynchronizer, IMailItemSynchronizer, IQuotaSynchronizer, IAccessControlSynchronizer
	{
		/// <summary>
		/// The synchronizer starts offline, and the queues stay null until GoOnline creates them.
		/// </summary>
		public Synchronizer(ImapAccount account)
		{
			this.account = account;
			this.online = false;
			this.onlineLock = new Object();
		}
		ImapAccount account;
		/// <summary>
		/// Kept sorted so that SynchronizeSubfolders can BinarySearch it; each entry gets its
		/// subfolder list fetched again at every GoOnline.
		/// </summary>
		List<Folder> foldersToResynchronize = new List<Folder>();
		/// <summary>
		/// GoOnline activates and synchronizes every entry, GoOffline deactivates them, and
		/// RemoveInternal drops a removed folder.
		/// </summary>
		List<Folder> watchedFolders = new List<Folder>();
		internal int failedIdleConnections = 0;

		#region IFolderSynchronizer Members

		SynchronizationQueue queueUpload;
		SynchronizationQueue queueDownload;
		SynchronizationQueue queueFastDownload;
		/// <summary>
		/// Handed to all three queues in GoOnline and set in GoOffline before the queues are
		/// disposed.
		/// </summary>
		ManualResetEvent stopEvent;

		/// <summary>
		/// Runs first in GoOnline, so the append and copy passes that follow no longer see the
		/// items this query matches.
		/// </summary>
		void DeleteNonuploadedItems()
		{
			QueryDefinition query = new QueryDefinition(new FieldQuery("nonUploadedAndMarkedForDeleteAccount", account.Configuration.ConfigurationUID));
			IEnumerable<IMailRepositoryItem> messages = RepositoryFactory.MailRepository.Find(query);
			RepositoryFactory.MailRepository.Remove(messages);
		}

		/// <summary>
		/// Parent-first recursion, so a parent's CreateFolderCommand is added to the queue before
		/// any of its subfolders'. A pending create comes from the CreateFolder action, and a
		/// pending rename from an "oldName" property on the folder.
		/// </summary>
		void ResynchronizeCreateAndRename(Folder folder)
		{
			FolderInfo info = GetFolderInfo(folder);
			if ((info.Actions & SynchronizeActions.CreateFolder) != 0)
				lock (info.commandsLock)
				{
					info.createFolderCommand = new CreateFolderCommand(this, info);
					queueUpload.AddCommand(info.createFolderCommand);
				}
			if (folder.dataObject.Properties.ContainsKey("oldName"))
				lock (info.commandsLock)
				{
					info.renameFolderCommand = new RenameFolderCommand(this, info);
					queueUpload.AddCommand(info.renameFolderCommand);
				}
			foreach (Folder subfolder in folder.Subfolders)
				ResynchronizeCreateAndRename(subfolder);
		}

		/// <summary>
		/// For each folder, under its commandsLock: items with a nonzero syncFolder become one
		/// CopyCommand, and items with no uniqueId become one AppendCommand. Items flagged Deleted
		/// are left out of both. The lock covers only this folder, not the recursion.
		/// </summary>
		void ResynchronizeAppendAndCopy(Folder folder)
		{
			FolderInfo info = this.GetFolderInfo(folder);
			QueryDefinition query;
			List<IMailRepositoryItem> copies;
			Command copyCm;
			List<IMailRepositoryItem> appends; 
			Command appendCm;
			lock (info.commandsLock)
			{
				query = new QueryDefinition(
					new BooleanQuery(true,
						new QueryCondition[]
						{
							new FieldQuery("folder", info.Folder.dataObject.Oid),
							new NotQuery(new FieldQuery("syncFolder", 0U)),
							new NotQuery(new FlagsQuery(FolderFlags.Deleted))
						}));
				// Materialized so that the command receives a fixed list rather than a lazy query.
				copies = new List<IMailRepositoryItem>(info.ItemRepository.Find(query));
				if (copies.Count > 0)
				{
					copyCm = new CopyCommand(this, info, copies);
					queueUpload.AddCommand(copyCm);
				}

				query = new QueryDefinition(new BooleanQuery(true,
						new QueryCondition[] {
							new FieldQuery("folder", info.Folder.dataObject.Oid),
							new FieldQuery("uniqueId", null),
							new NotQuery(new FlagsQuery(FolderFlags.Deleted))
						}));
				appends = new List<IMailRepositoryItem>(info.ItemRepository.Find(query));
				if (appends.Count > 0)
				{
					appendCm = new AppendCommand(this, info, appends);
					queueUpload.AddCommand(appendCm);
				}
			}
			foreach (Folder subfolder in folder.Subfolders)
				ResynchronizeAppendAndCopy(subfolder);
		}

		/// <summary>
		/// Collects the account's messages whose syncFlags is not "0" and queues one
		/// SynchronizeFlagsCommand per folder. A group whose folder object can't be found is
		/// skipped.
		/// </summary>
		void ResynchronizeFlags()
		{
			List<IMailRepositoryItem> messages = RepositoryFactory.MailRepository.Find(
				new QueryDefinition(
				new BooleanQuery(true,
				new QueryCondition[] {
					new FieldQuery("account", account.Configuration.ConfigurationUID),
					new NotQuery(new FieldQuery("syncFlags", "0", FieldQuery.QueryMatchType.Equal))
				}))).ToList();
			if (messages.Count > 0)
			{
				foreach (var messageGroup in
					from m in messages
					group m by m.FolderId)
				{
					Folder folder = Folder.GetFolderObjectByOid(messageGroup.Key);
					if (folder != null)
					{
						FolderInfo info = GetFolderInfo(folder);
						Command cm = new SynchronizeFlagsCommand(this, info, messageGroup);
						queueUpload.AddCommand(cm);
					}
				}
			}
		}

		/// <summary>
		/// Sorting paths in descending order puts a child before its parent, for example "/A/x/y"
		/// before "/A/x", so subfolders are deleted first.
		/// </summary>
		void ResynchronizeDelete()
		{

			IEnumerable<IFolder> folders =
				RepositoryFactory.FolderRepository.Find(new QueryDefinition(
				new BooleanQuery(true,
				new QueryCondition[] {
					new FieldQuery("path", "/ACCOUNT:" + account.Configuration.ConfigurationUID + account.AccountFolder.Delimiter, FieldQuery.QueryMatchType.StartsWith),
					new FlagsQuery(FolderFlags.Deleted)
				}), null,
				new OrderModifier(new SortField("path", SortField.SortOrder.Descending)))).ToList();

			foreach (IFolder folder in folders)
			{
				FolderInfo info = GetFolderInfo(Folder.GetFolder(folder.Path));
				lock (info.commandsLock)
				{
					info.deleteFolderCommand = new DeleteFolderCommand(this, info);
					queueUpload.AddCommand(info.deleteFolderCommand);
				}
			}
		}

		/// <summary>
		/// Partially downloaded messages are grouped by folder, and each group gets a
		/// PrefetchCommand for body and attachments on the download queue.
		/// </summary>
		void ResynchronizeDownload()
		{
			IEnumerable<IMailRepositoryItem> messages = RepositoryFactory.MailRepository.Find(
				new QueryDefinition(
					new BooleanQuery(true,
						new QueryCondition[]
						{
							new FieldQuery("account", account.Configuration.ConfigurationUID),
							new FlagsQuery(FolderFlags.PartialDownload)
						}))).ToList();
			if (messages.Count() > 0)
			{
				foreach(var messageGroup in
					from i in messages
					group i by i.FolderId)
				{
					Folder folder = Folder.GetFolderObjectByOid(messageGroup.Key);
					if (folder != null)
					{
						FolderInfo info = GetFolderInfo(folder);
						PrefetchCommand cm = new PrefetchCommand(this, info, messageGroup, PrefetchType.BodyAndAttachments, true);
						queueDownload.AddCommand(cm);
					}
				}
			}
		}

		/// <summary>
		/// Does nothing while offline.
		/// </summary>
		public void ResynchronizeFolderLists()
		{
			lock (onlineLock)
			{
				if (!online)
					return;
				lock (foldersToResynchronize)
				{
					foreach (Folder folder in foldersToResynchronize)
					{
						FolderInfo info = GetFolderInfo(folder);
						if (info.synchronizeFoldersCommand == null)
						{
							SynchronizeFoldersCommand cm = new SynchronizeFoldersCommand(this, info);
							// Only the thread that swaps its command into the empty slot queues
							// it, so a folder never has two list commands queued.
							if (Interlocked.CompareExchange(ref info.synchronizeFoldersCommand, cm, null) == null)
								queueDownload.AddCommand(cm);
						}
					}
				}
			}
		}

		/// <summary>
		/// Each watched folder is synchronized in the background using that folder's own offline
		/// mode.
		/// </summary>
		public void ResynchronizeActiveFolders()
		{
			lock (onlineLock)
			{
				if (!online)
					return;
				lock (watchedFolders)
				{
					foreach (Folder folder in watchedFolders)
						this.Synchronize(folder, SynchronizationPriority.Background, folder.OfflineSynchronizationMode , true);
				}
			}
		}

		/// <summary>
		/// Considers the account root and every non-deleted folder under it, but acts only on
		/// folders that are their own offline synchronization root. A mail folder with a mode other
		/// than None is synchronized, and with FolderAndSubfolders scope its subfolder list is also
		/// refreshed as forced.
		/// </summary>
		public void ResynchronizeOfflineFolders()
		{
			lock (onlineLock)
			{
				if (!online)
					return;
				var offlineRoots =
					RepositoryFactory.FolderRepository.Find(new QueryDefinition(
					new BooleanQuery(true,
					new QueryCondition[] {
					new BooleanQuery(false,
					new QueryCondition[] {
					new FieldQuery("path", "/ACCOUNT:" + account.Configuration.ConfigurationUID, FieldQuery.QueryMatchType.Equal),
					new FieldQuery("path", "/ACCOUNT:" + account.Configuration.ConfigurationUID + account.AccountFolder.Delimiter, FieldQuery.QueryMatchType.StartsWith)
					}),
					new NotQuery(new FlagsQuery(FolderFlags.Deleted))
					}), null,
					new OrderModifier(new SortField("path", SortField.SortOrder.Descending))));

				foreach (IFolder folder in offlineRoots)
				{
					Folder f = Folder.GetFolderObjectByOid(folder.Oid);
					if (f != null)
						if (f.OfflineSynchronizationRoot == f)
						{
							if (f.OfflineSynchronizationMode != OfflineSynchronizationMode.None && ((f.Type & FolderType.Mail) != 0))
								this.Synchronize(f, SynchronizationPriority.Background, f.OfflineSynchronizationMode, false);
							if (f.OfflineSynchronizationScope == OfflineSynchronizationScope.FolderAndSubfolders)
								SynchronizeSubfolders(f, SynchronizationPriority.ForegroundForced, null);
						}
				}
			}
		}

		#endregion

		// lock not available since it would lock account settings dialog
		bool goingOnline = false;
		/// <summary>
		/// Read and written only while onlineLock is held.
		/// </summary>
		bool online;
		object onlineLock;

		public void GoOnline()
		{
			lock (onlineLock)
			{
				// Each session gets a fresh event and fresh queues, because GoOffline closes and
				// nulls the previous ones.
				stopEvent = new ManualResetEvent(false);
				this.queueUpload = new SynchronizationQueue(account, "IMAP Upload", stopEvent);
				this.queueDownload = new SynchronizationQueue(account, "IMAP Download", stopEvent);
				this.queueFastDownload = new SynchronizationQueue(account, "IMAP Fast Download", stopEvent);
				online = true;
				// While this is true, SynchronizeSubfolders returns Aborted at once.
				goingOnline = true;
				DeleteNonuploadedItems();
				ResynchronizeCreateAndRename(account.AccountFolder);
				ResynchronizeAppendAndCopy(account.AccountFolder);
				// ResynchronizeDelete runs after the create, append and flag passes, so those
				// commands are queued ahead of folder deletes.
				ResynchronizeFlags();
				ResynchronizeDelete();
				// This re-enters onlineLock on the same thread, which a Monitor lock allows.
				ResynchronizeFolderLists();
				ResynchronizeDownload();
				goingOnline = false;

				List<Folder> folders;
				lock (watchedFolders)
				{
					// A snapshot, so ActivateInternal and Synchronize run without holding the
					// watchedFolders lock.
					folders = new List<Folder>(watchedFolders);
				}
				foreach ( Folder f in folders)
				{
					FolderInfo fi = GetFolderInfo(f);
					ActivateInternal(fi);
					Synchronize(f, SynchronizationPriority.Background, f.OfflineSynchronizationRoot.OfflineSynchronizationMode, false);
				}
			}
		}

		/// <summary>
		/// Requires an earlier GoOnline, because it uses the stop event and the queues that
		/// GoOnline created.
		/// </summary>
		public void GoOffline()
		{
			lock (onlineLock)
			{
				List<Folder> folders;
				lock (watchedFolders)
				{
					folders = new List<Folder>(watchedFolders);
				}
				foreach ( Folder f in folders)
				{
					FolderInfo fi = GetFolderInfo(f);
					DeactivateInternal(fi);
				}
				online = false;//signals wil shutdown sockets so that IMAP commands will quickly get errors
				// The event is set before any queue is disposed, and closed only after all three
				// are.
				stopEvent.Set();
				queueDownload.Dispose();
				queueFastDownload.Dispose();
				queueUpload.Dispose();
				stopEvent.Close();
				queueFastDownload = null;
				queueDownload = null;
				queueUpload = null;
			}
		}

		/// <summary>
		/// Always records the folder in foldersToResynchronize, even when offline or when the
		/// folder is inactive. While offline, completed is never invoked.
		/// </summary>
		public void SynchronizeSubfolders(Folder folder, SynchronizationPriority priority, Action<CompletionEventArgs> completed)
		{
			if (goingOnline)
			{
				if (completed != null)
					completed(new CompletionEventArgs(CompletionStatus.Aborted));
				return;
			}
			// There are two requirements for this method:
			//  we want to have this operation persist
			//  we want to do it only once
			// We use an authoritative list for this purpose: it is populated only when this function
			// is called and subfolders are also resynchronized, only once, even if synchronization fails.
			// This tells the synchronizer and CreateFolderTree to resynchronize this folder's list and refresh
			// the tree.
			lock (foldersToResynchronize)
			{
				// A negative result is the complement of the insertion point, which keeps the list
				// sorted and free of duplicates. For example, searching [A, C] for B returns ~1,
				// so B is inserted at index 1.
				int pos = foldersToResynchronize.BinarySearch(folder);
				if (pos < 0)
					foldersToResynchronize.Insert(~pos, folder);
			}

			// if not folder.IsActive we only want to do the above, so those
			// command, if not already downloaded, will not immediately start
			// with the folder activation.
			using (OnlineLock online = new OnlineLock(this))
			{
				if (online.IsOnline)
				{
					FolderInfo info = GetFolderInfo(folder);
					if (info.synchronizeFoldersCommand == null)
					{
						// A new command is created only if none is pending and the list was never
						// synchronized, or the caller forces it.
						if (!info.foldersSynchronized || priority == SynchronizationPriority.ForegroundForced)
						{
							SynchronizeFoldersCommand cm = new SynchronizeFoldersCommand(this, info);
							if (completed != null)
								cm.Completed += delegate (object sender, CompletionEventArgs e) { completed(e); };
							SynchronizeFoldersCommand cur;
							// If another thread filled the slot first, the callback is attached to
							// that thread's command instead, so the caller is still notified.
							if ((cur = Interlocked.CompareExchange(ref info.synchronizeFoldersCommand, cm, null)) == null)
								queueDownload.AddCommand(cm);
							else if (completed != null)
								cur.Completed += delegate (object sender, CompletionEventArgs e) { completed(e); };

							return;
						}
					}
					// Reached when a list command is already pending, or the list is synchronized
					// and the call isn't forced. In both cases completion is reported at once.
					if (completed != null)
						completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
				}
			}
		}

		#region IQuotaInfoSynchronizer Members

		Synchronizer.GetQuotaCommand getQuotaCommand;
		Synchronizer.GetAclCommand getAclCommand;
		Synchronizer.AuthorizeUrlCommand authorizeUrlCommand;


		#endregion

		#region ICollectionSynchronizer<Folder> Members

		/// <summary>
		/// Requires right 'k' on the parent folder. The loop retries whenever a delete command
		/// reappears after being aborted.
		/// </summary>
		public Folder Create(Folder folder)
		{
			FolderInfo folderInfo = GetFolderInfo(folder);
			FolderInfo parentFolderInfo = GetFolderInfo(folder.ParentFolder);

			parentFolderInfo.VerifyAccessRights('k');

			Folder result;
			while (true)
			{
				// first lock: folderInfo.deleteFolderCommand shouldn't change
				AbortCommand(ref folderInfo.deleteFolderCommand, true);

				using (OnlineLock onlineLock = new OnlineLock(this))
				{
					lock (folderInfo.commandsLock)
					{
						// A read made with CompareExchange. It repeats the check under
						// commandsLock, because a delete may have been queued after the abort.
						if (Interlocked.CompareExchange(ref folderInfo.deleteFolderCommand, null, null) != null)
							continue;
						lock (folderInfo.folderLock)
						{
							// A ghost folder is handed to its parent's CreateFolder, and the
							// result replaces it.
							if (folder.IsGhost)
							{
								result = folder.ParentFolder.CreateFolder(folder);
								account.CheckSpecialFolder(result);
								return result;
							}

							// in case a folder has been created while offline
							// and previously deleted online this folder should be reused
							if ((folder.dataObject.Flags & FolderFlags.Deleted) != 0)
							{
								folder.dataObject.Flags &= ~FolderFlags.Deleted;
								RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, "flags");
								account.CheckSpecialFolder(folder);
								return folder;
							}

							// An INBOX directly under the account folder is never given a
							// CreateFolder action.
							if (!string.Equals(folder.Name, "INBOX", StringComparison.OrdinalIgnoreCase) || !folder.ParentFolder.Equals(account.AccountFolder))
							{
								folderInfo.Actions |= SynchronizeActions.CreateFolder;
								folderInfo.foldersSynchronized = true;
							}

							// set UniqueInferiorType
							folder.dataObject.Flags |= FolderFlags.UniqueInferiorType;
							RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, "flags");

						}
						// When offline, only the CreateFolder action is recorded;
						// ResynchronizeCreateAndRename queues the command at the next GoOnline.
						if (onlineLock.IsOnline)
						{
							folderInfo.createFolderCommand = new CreateFolderCommand(this, folderInfo);
							queueUpload.AddCommand(folderInfo.createFolderCommand);
						}
					}
				}
				break;
			}

			account.CheckSpecialFolder(folder);

			return folder;
		}

		/// <summary>
		/// Requires right 'x'. Aborts every command that could still touch the folder, then retries
		/// until all four slots are empty under commandsLock.
		/// </summary>
		void RemoveInternal(Folder folder)
		{
			FolderInfo folderInfo = GetFolderInfo(folder);

			folderInfo.VerifyAccessRights('x');
			while (true)
			{
				AbortCommand(ref folderInfo.synchronizeFoldersCommand, true);
				AbortCommand(ref folderInfo.synchronizeCommand, true);
				AbortCommand(ref folderInfo.createFolderCommand, true);
				AbortCommand(ref folderInfo.renameFolderCommand, true);

				using (OnlineLock onlineLock = new OnlineLock(this))
				{
					lock (folderInfo.commandsLock)
					{
						if (Interlocked.CompareExchange(ref folderInfo.synchronizeFoldersCommand, null, null) != null
							|| Interlocked.CompareExchange(ref folderInfo.synchronizeCommand, null, null) != null
							|| Interlocked.CompareExchange(ref folderInfo.createFolderCommand, null, null) != null
							|| Interlocked.CompareExchange(ref folderInfo.renameFolderCommand, null, null) != null)
							continue;

						bool markedDeleted = false;
						lock (folderInfo.folderLock)
						{
							// This folder was created locally but not yet on the server. If it
							// still holds items it is flagged Deleted; otherwise its record is
							// removed outright.
							if ((folderInfo.Actions & SynchronizeActions.CreateFolder) != 0)
							{
								if (folderInfo.ItemRepository.GetCount(folder.Query) > 0)
								{
									folder.dataObject.Flags |= FolderFlags.Deleted;
									RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, "flags");

									markedDeleted = true;
								}
								else
									RepositoryFactory.FolderRepository.Remove(folder.dataObject);
								folderInfo.Actions &= ~SynchronizeActions.CreateFolder;
								lock (foldersToResynchronize)
									foldersToResynchronize.Remove(folder);
							}
							else
							{
								// Deleting an INBOX that sits directly under the account folder
								// throws.
								if (string.Equals(folder.Name, "INBOX", StringComparison.OrdinalIgnoreCase) && folder.ParentFolder.Equals(account.AccountFolder))
									throw new MailExceptions.OperationException(account, Strings.CannotDeleteINBOXFolder);
								folder.dataObject.Flags |= FolderFlags.Deleted;
								RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, "flags");
								markedDeleted = true;
							}
						}
						// When offline, the Deleted flag remains, and ResynchronizeDelete queues
						// the server delete at the next GoOnline.
						if (markedDeleted && onlineLock.IsOnline)
						{
							folderInfo.deleteFolderCommand = new DeleteFolderCommand(this, folderInfo);
							queueUpload.AddCommand(folderInfo.deleteFolderCommand);
						}
						lock (foldersToResynchronize)
							foldersToResynchronize.Remove(folder);
						lock (watchedFolders)
							watchedFolders.Remove(folder);
					}
				}
				break;
			}
		}

		/// <summary>
		/// First removes the folder's data from the database with the flags shown, then marks or
		/// removes the folder itself. It reports RemovePending because a server delete may still be
		/// queued.
		/// </summary>
		public RemoveResult Remove(Folder folder)
		{
			RemoveFolderFromDb(folder.dataObject, AccountUtils.RemoveFolderFlags.IgnoreActions | AccountUtils.RemoveFolderFlags.RemoveTopItems | AccountUtils.RemoveFolderFlags.IgnoreCopies);

			RemoveInternal(folder);
			return RemoveResult.RemovePending;
		}

		#endregion
	}
}
#pragma warning restore 1591
