/*
 * Keeps the folders under an account's home folder in step with a server whose calls subclasses
 * supply. Local Create, Rename and Remove write to the folder repository first, then send an
 * Upload or Delete whose completion callbacks store the server's ids or restore local state. Bit 1
 * of SynchronizationFlags marks a folder whose changes still need uploading, and a null UniqueId
 * marks one the server has never seen. Going online re-uploads such folders before the base
 * prehook and sends deletes for folders flagged 0x10000 before the base posthook.
 * SynchronizeSubfolders matches local subfolders to the server list by unique id.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using RenriVel.Accounts;
using RemoveFolderFlags = RenriVel.Accounts.AccountUtils.RemoveFolderFlags;

using RenriVel.Commands;

using RenriVel.Storage;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;

using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Storage.Views;

namespace RenriVel.Protocols.Gdata {

	abstract class ItemAndFolderSynchronizer<TItem, TStorageItem> : ItemSynchronizer<TItem, TStorageItem>, IFolderSynchronizer
		where TItem : Item<TItem, TStorageItem>, new()
		where TStorageItem : IRepositoryItemWithFolder, IRepositoryItemWithAccount, ISynchronizableRepositoryItem {
		/// <summary>
		/// Visibility changes need no server work, so both explicit interface members do nothing.
		/// </summary>
		void global::RenriVel.Storage.Synchronization.IFolderSynchronizer.Invisible(Folder folder) { }
		void global::RenriVel.Storage.Synchronization.IFolderSynchronizer.Visible(Folder folder) { }


		/// <summary>
		/// Picks the account's home set; only its first folder is used as the parent in the online
		/// hooks.
		/// </summary>
		private FolderType homeFolderType;

		#region Abstract methods

		/// <summary>
		/// SynchronizeSubfolders matches the returned Folders to local subfolders by
		/// dataObject.UniqueId.
		/// </summary>
		protected abstract void GetFolderList(Action<FolderListCompletionEventArgs> completed);

		/// <summary>
		/// Used after a permanent upload failure to reload the server's copy of the folder.
		/// </summary>
		protected abstract void GetFolder(Folder folder, Action<FolderGetCompletionEventArgs> completed);

		protected abstract void Upload(Folder folder, Action prepare, Action<FolderUploadCompletionEventArgs> completed);

		/// <summary>
		/// Callers pass FolderDeletePrepare as prepare, which aborts the command for folders with
		/// no unique id.
		/// </summary>
		protected abstract void Delete(Folder folder, Action prepare, Action<CompletionEventArgs> completed);

		/// <summary>
		/// A permanent failure is not retried; the folder is reloaded or restored instead of being
		/// marked again.
		/// </summary>
		protected abstract bool IsPermanentError(Exception e);

		#endregion

		public ItemAndFolderSynchronizer(GdataAccount account, FolderType homeFolderType)
			: base(account)
		{
			this.homeFolderType = homeFolderType;
		}

		/// <summary>
		/// Re-uploads subfolders of the first home folder that either have no unique id or have
		/// syncFlags 1.
		/// </summary>
		internal override void GoOnlinePrehook() {
			var folders = new List<IFolder>(RepositoryFactory.FolderRepository.Find(new QueryDefinition(
				new BooleanQuery(true,
					new FieldQuery("parentFolderId", account.GetHomeSet(homeFolderType).First().dataObject.Oid),
					new BooleanQuery(false,
						new FieldQuery("uniqueId", (string) null),
						new FieldQuery("syncFlags", "1"))))));

			if (folders.Count > 0) {
				foreach (var f in folders) {
					// A separate local for each pass keeps every callback bound to its own folder,
					// which older C# foreach rules did not give.
					var folderCopy = f;
					// The prepare action clears the pending bit, and the completion then saves the
					// server ids or sets the bit again.
					Upload(Folder.GetFolderObjectByOid(f.Oid), () => folderCopy.SynchronizationFlags &= ~1UL, c => FolderUploadCompleted(folderCopy, c));
				}
			}

			base.GoOnlinePrehook();
		}

		/// <summary>
		/// Sends a server delete for each subfolder of the first home folder that has flag 0x10000,
		/// before the base hook runs.
		/// </summary>
		internal override void GoOnlinePosthook() {
			var folders = new List<IFolder>(RepositoryFactory.FolderRepository.Find(new QueryDefinition(
				new BooleanQuery(true,
					new FieldQuery("parentFolderId", account.GetHomeSet(homeFolderType).First().dataObject.Oid),
					new FlagsQuery(0x10000UL)))));

			if (folders.Count > 0) {
				foreach (var f in folders) {
					var folderCopy = f;
					Delete(Folder.GetFolderObjectByOid(f.Oid), () => FolderDeletePrepare(folderCopy), c => FolderDeleteCompleted(folderCopy, c));
				}
			}

			base.GoOnlinePosthook();
		}

		private void FolderUploadCompleted(IFolder folder, FolderUploadCompletionEventArgs e) {
			if (e.CompletionStatus == CompletionStatus.RanToCompletion) {
				var modifiedProperties = new List<string>();

				// A first upload takes the server's id; for a folder that already has one, only
				// the syncFlags change made by prepare needs saving.
				if (folder.UniqueId == null) {
					folder.UniqueId = e.UniqueId;
					modifiedProperties.Add("uniqueId");
				}
				else {
					modifiedProperties.Add("syncFlags");
				}

				if (e.VersionId != folder.VersionId) {
					folder.VersionId = e.VersionId;
					modifiedProperties.Add("versionId");
				}

				RepositoryFactory.FolderRepository.ModifyItem(folder, modifiedProperties);
			}
			else if (e.CompletionStatus == CompletionStatus.Faulted && IsPermanentError(e.Exception)) {
				// GetFolder and UpdateFolder need the Folder wrapper, so it is looked up again by
				// oid.
				var localFolder = Folder.GetFolderObjectByOid(folder.Oid);

				GetFolder(localFolder, c => {
					if (c.CompletionStatus == CompletionStatus.RanToCompletion) {
						UpdateFolder(localFolder, c.Folder);
						RepositoryFactory.FolderRepository.ModifyItem(folder, "syncFlags");
					}
					else if (folder.UniqueId != null) {
						// Folders without a unique id get no flag, because GoOnlinePrehook already
						// selects them by the missing id.
						folder.SynchronizationFlags |= 1UL;
					}
				});
			}
			else if (folder.UniqueId != null) {
				folder.SynchronizationFlags |= 1UL;
			}
		}

		/// <summary>
		/// A folder with no unique id has nothing to delete on the server, so the Delete command is
		/// aborted.
		/// </summary>
		private void FolderDeletePrepare(IFolder folder) {
			if (folder.UniqueId == null) {
				throw new CommandAbortedException();
			}
		}

		/// <summary>
		/// Success deletes the local folder. A permanent failure recreates it under its parent, and
		/// any other outcome leaves it unchanged.
		/// </summary>
		private void FolderDeleteCompleted(IFolder folder, CompletionEventArgs e) {
			if (e.CompletionStatus == CompletionStatus.RanToCompletion) {
				Folder.GetFolderObjectByOid(folder.Oid).Delete();
			}
			else if (e.CompletionStatus == CompletionStatus.Faulted && IsPermanentError(e.Exception)) {
				var localFolder = Folder.GetFolderObjectByOid(folder.Oid);
				localFolder.ParentFolder.CreateFolder(localFolder);
			}
		}

		/// <summary>
		/// Hands AccountUtils a test that matches subfolders with no unique id, plus an action that
		/// clears and saves a folder's unique and version ids. The per-id callback does nothing.
		/// </summary>
		private void RemoveFolderFromDb(IFolder folder, RemoveFolderFlags flags) {
			AccountUtils.RemoveFolderFromDb(folder, subfolder => subfolder.UniqueId == null, f => {
				f.UniqueId = null;
				f.VersionId = null;
				RepositoryFactory.FolderRepository.ModifyItem(f, new[] { "uniqueId", "versionId" });
			}, folderId => { }, flags);
		}

		/// <summary>
		/// Copies the server's display name and version onto the local folder and saves each change
		/// separately. lastModified is set to the current UTC ticks when the version changes, or
		/// when it is missing; with equal versions and lastModified present, nothing is written.
		/// </summary>
		private void UpdateFolder(Folder localFolder, Folder serverFolder) {
			if (localFolder.DisplayName != serverFolder.DisplayName) {
				localFolder.dataObject.Properties["displayName"] = serverFolder.DisplayName;
				RepositoryFactory.FolderRepository.ModifyItem(localFolder.dataObject, "properties");
			}

			if (!Equals(localFolder.dataObject.VersionId, serverFolder.dataObject.VersionId)) {
				localFolder.dataObject.VersionId = serverFolder.dataObject.VersionId;
				localFolder.dataObject.Properties["lastModified"] = DateTime.UtcNow.Ticks;
				RepositoryFactory.FolderRepository.ModifyItem(localFolder.dataObject, new[] { "versionId", "properties" });
			}
			else if (!localFolder.dataObject.Properties.ContainsKey("lastModified")) {
				localFolder.dataObject.Properties["lastModified"] = DateTime.UtcNow.Ticks;
				RepositoryFactory.FolderRepository.ModifyItem(localFolder.dataObject, "properties");
			}
		}

		#region IFolderSynchronizer Members

		/// <summary>
		/// With no queue the call reports Aborted; any priority other than ForegroundForced reports
		/// success without contacting the server.
		/// </summary>
		public void SynchronizeSubfolders(Folder folder, SynchronizationPriority priority, Action<CompletionEventArgs> completed) {
			if (queue == null) {
				if (completed != null)
					completed(new CompletionEventArgs(CompletionStatus.Aborted));

				return;
			}

			if (priority != SynchronizationPriority.ForegroundForced) {
				if (completed != null)
					completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));

				return;
			}

			GetFolderList(e => {
				if (e.CompletionStatus == CompletionStatus.RanToCompletion) {
					var localSubfolders = new Dictionary<object, SortKey>();
					var remoteSubfolders = new List<Folder>();
					var removedDuplicates = new List<ulong>();

					QueryCondition query = new BooleanQuery(true,
						new FieldQuery("parentFolderId", folder.dataObject.Oid),
						new NotQuery(new FieldQuery("uniqueId", (string) null)));

					var sortKeys = RepositoryFactory.FolderRepository.FindOids(query,
						new SortField("uniqueId", SortField.SortOrder.Ascending));

					// The rows come sorted by uniqueId, and only the first oid of each id is kept;
					// for ids "a", "a", "b" the second "a" is removed as a duplicate.
					foreach (var sortKey in sortKeys) {
						if (localSubfolders.ContainsKey(sortKey.Keys[0])) {
							// duplicate folders
							removedDuplicates.Add(sortKey.Oid);
						}
						else {
							localSubfolders.Add(sortKey.Keys[0], sortKey);
						}
					}

					if (removedDuplicates.Count > 0) {
						var removedDuplicateFolders = new List<IFolder>(RepositoryFactory.FolderRepository.Find(new QueryDefinition(
							new IntegerListQuery("id", removedDuplicates))));

						RepositoryFactory.FolderRepository.Remove(removedDuplicateFolders);
					}

					SortKey foundKey;

					foreach (var f in e.Folders) {
						if (localSubfolders.TryGetValue(f.dataObject.UniqueId, out foundKey)) {
							// Matched entries are taken out, so the ones left afterwards exist
							// only locally.
							localSubfolders.Remove(foundKey.Keys[0]);
							UpdateFolder(Folder.GetFolderObjectByOid(foundKey.Oid), f);
						}
						else {
							remoteSubfolders.Add(f);
						}
					}

					// These local folders have unique ids the server no longer lists, so they are
					// removed with their contents.
					if (localSubfolders.Count > 0) {
						var removedSubfolders = new List<ulong>();

						foreach (var sk in localSubfolders.Values) {
							removedSubfolders.Add(sk.Oid);
						}

						if (removedSubfolders.Count > 0) {
							foreach (var subfolder in RepositoryFactory.FolderRepository.Find(new QueryDefinition(new IntegerListQuery("id", removedSubfolders)))) {
								RemoveFolderFromDb(subfolder, RemoveFolderFlags.Default);
							}
						}
					}

					if (remoteSubfolders.Count > 0) {
						foreach (var subfolder in remoteSubfolders) {
							// New folders from the server are stamped with the current UTC ticks
							// before they are created under the parent.
							subfolder.dataObject.Properties["lastModified"] = DateTime.UtcNow.Ticks;
							folder.CreateFolder(subfolder);
						}
					}
				}

				// The caller receives the list result whether or not it succeeded.
				if (completed != null)
					completed(e);
			});
		}

		/// <summary>
		/// Subclasses return true to make Create, Rename and Remove throw OperationException.
		/// </summary>
		protected virtual bool AreFoldersReadOnly {
			get { return false; }
		}

		/// <summary>
		/// Calls made while this synchronizer's queue is current return at once, without any server
		/// work.
		/// </summary>
		public Folder Create(Folder folder) {
			if (SynchronizationQueue.Current == queue && SynchronizationQueue.Current != null)
				return folder;

			if (AreFoldersReadOnly) {
				// A read-only account cannot keep the new folder, so its local record and items
				// are removed before the exception is thrown.
				RemoveFolderFromDb(folder.dataObject, RemoveFolderFlags.IgnoreActions|RemoveFolderFlags.RemoveTopFolder|RemoveFolderFlags.RemoveTopItems);
				throw new MailExceptions.OperationException(new NotImplementedException().Message);
			}

			// Clearing the id makes FolderUploadCompleted treat the folder as new and store the id
			// the server returns.
			folder.dataObject.UniqueId = null;
			Upload(folder, null, c => FolderUploadCompleted(folder.dataObject, c));

			return folder;
		}

		/// <summary>
		/// The folder is marked Deleted and its items are removed locally, but the folder record
		/// stays (RemoveTopFolder is not passed) so that FolderDeleteCompleted can delete or
		/// restore it.
		/// </summary>
		public RemoveResult Remove(Folder folder) {
			if (SynchronizationQueue.Current == queue && SynchronizationQueue.Current != null)
				return RemoveResult.Removed;

			if (AreFoldersReadOnly) {
				throw new MailExceptions.OperationException(new NotImplementedException().Message);
			}

			folder.dataObject.Flags |= FolderFlags.Deleted;
			RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, "flags");
			RemoveFolderFromDb(folder.dataObject, RemoveFolderFlags.IgnoreActions|RemoveFolderFlags.RemoveTopItems);
			folder.dataObject.SynchronizationFlags &= ~1UL;
			// Captured once so that both callbacks refer to the same repository item.
			var folderDataObject = folder.dataObject;
			Delete(folder, () => FolderDeletePrepare(folderDataObject), c => FolderDeleteCompleted(folderDataObject, c));

			return RemoveResult.RemovePending;
		}

		public void Copy(Folder folder, Folder targetFolder) {
		}

		public MoveResult Move(Folder folder, Folder targetFolder) {
			// Always throws OperationException, so the return below is never reached.
			ThrowNotSupportedException();
			return MoveResult.DeleteAndCopy;
		}

		public bool Rename(Folder folder, string newName) {
			if (SynchronizationQueue.Current == queue && SynchronizationQueue.Current != null)
				return true;

			if (AreFoldersReadOnly) {
				throw new MailExceptions.OperationException(new NotImplementedException().Message);
			}

			folder.dataObject.Properties["displayName"] = newName;
			// Bit 1 is saved before the upload, so a failed transient upload leaves the folder for
			// GoOnlinePrehook to retry.
			folder.dataObject.SynchronizationFlags |= 1UL;
			RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, new[] { "syncFlags", "properties" });

			Upload(folder, () => folder.dataObject.SynchronizationFlags &= ~1UL, c => FolderUploadCompleted(folder.dataObject, c));

			return false; // It has to be false so that the folder doesn't get deleted and recreated (and resynchronized).
		}

		/// <summary>
		/// Wraps the message of a NotSupportedException in the OperationException that callers
		/// receive.
		/// </summary>
		private void ThrowNotSupportedException() {
			var e = new NotSupportedException();
			throw new MailExceptions.OperationException(e.Message);
		}

		#endregion
	}
}
