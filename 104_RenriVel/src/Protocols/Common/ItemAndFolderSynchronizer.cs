using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Storage;
using RenriVel.Storage.Views;
using RenriVel.Storage.Data;
using RenriVel.Storage.Application;
using RenriVel.Storage.Query;
using RenriVel.Commands;
using RenriVel.Accounts;
using RenriVel.Protocols.Common;
using RenriVel.Storage.Synchronization;
using MailExceptions;

namespace RenriVel.Protocols.Common
{
	/// <summary>
	/// Provides functinality to work with abstract items and folders.
	/// </summary>
	/// <typeparam name="TAccount">An account type.</typeparam>
	/// <typeparam name="TItem">An item type.</typeparam>
	/// <typeparam name="TStorageItem">A storage item type.</typeparam>
	internal abstract class ItemAndFolderSynchronizer<TAccount, TItem, TStorageItem>: ItemSynchronizer<TAccount, TItem, TStorageItem>, IFolderSynchronizer
		where TAccount: SynchronizableAccount
		where TItem: Item<TItem, TStorageItem>, new()
		where TStorageItem: IRepositoryItemWithFolder, IRepositoryItemWithAccount, ISynchronizableRepositoryItem
	{
		void global::RenriVel.Storage.Synchronization.IFolderSynchronizer.Invisible(Folder folder) { }
		void global::RenriVel.Storage.Synchronization.IFolderSynchronizer.Visible(Folder folder) { }

		private FolderType homeFolderType;

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemAndFolderSynchronizer{TAccount, TItem, TStorageItem}"/> class.
		/// </summary>
		/// <param name="account">An account object.</param>
		/// <param name="homeFolderType">A home folder type.</param>
		public ItemAndFolderSynchronizer(TAccount account, FolderType homeFolderType): base(account)
		{
			this.homeFolderType = homeFolderType;
		}

		/// <summary>
		/// Gets the list of folders from the server.
		/// </summary>
		/// <param name="completed">An action to execute when the operation is completed.</param>
		protected abstract void GetFolderList(Action<FolderListCompletionEventArgs> completed);

		/// <summary>
		/// Gets a folder from the server.
		/// </summary>
		/// <param name="folder">A folder.</param>
		/// <param name="completed">An action to execute when the operation is completed.</param>
		protected abstract void GetFolder(Folder folder, Action<FolderGetCompletionEventArgs> completed);

		/// <summary>
		/// Uploads a folder to the server.
		/// </summary>
		/// <param name="folder">A folder.</param>
		/// <param name="prepare">An action to execute before the upload.</param>
		/// <param name="completed">An action to execute when the operation is completed.</param>
		protected abstract void Upload(Folder folder, Action prepare, Action<FolderUploadCompletionEventArgs> completed);

		/// <summary>
		/// Deletes a folder on the server.
		/// </summary>
		/// <param name="folder">A folder.</param>
		/// <param name="prepare">An action to execute before the deletion.</param>
		/// <param name="completed">An action to execute when the operation is completed.</param>
		protected abstract void Delete(Folder folder, Action prepare, Action<FolderDeleteCompletionEventArgs> completed);

		/// <summary>
		/// Executes some actions before an account goes online.
		/// </summary>
		internal override void GoOnlinePrehook()
		{
			// The query picks children of the first home folder that either have no uniqueId yet
			// or still have sync flag bit 0 set. These are creations or renames that never reached
			// the server, and each one is uploaded again before going online.
			IEnumerable<IFolder> folders = RepositoryFactory.FolderRepository.Find(new QueryDefinition(
				new BooleanQuery(
					true,
					new FieldQuery("parentFolderId", this.account.GetHomeSet(this.homeFolderType).First().dataObject.Oid),
					new BooleanQuery(
						false,
						new FieldQuery("uniqueId", null),
						new FieldQuery("syncFlags", "1"))))
				);

			List<IFolder> folderList = new List<IFolder>(folders);

			if (folderList.Count > 0)
			{
				foreach (IFolder folder in folderList)
				{
					// The loop variable is copied so that each delegate captures its own folder.
					IFolder folderCopy = folder;

					this.Upload(Folder.GetFolderObjectByOid(folder.Oid), delegate()
						{
							unchecked
							{
								// Bit 0 is cleared just before the upload. If the upload fails
								// with a retryable error and the folder has a uniqueId,
								// FolderUploadCompleted sets the bit again.
								folderCopy.SynchronizationFlags &= ~1UL;
							}
						}, delegate(FolderUploadCompletionEventArgs e)
						{
							this.FolderUploadCompleted(folderCopy, e);
						});
				}
			}

			base.GoOnlinePrehook();
		}

		/// <summary>
		/// Executes some actions after an account goes online.
		/// </summary>
		internal override void GoOnlinePosthook()
		{
			// This picks children of the home folder that carry flag 65536. Their server deletion
			// is sent after the account is online.
			IEnumerable<IFolder> folders = RepositoryFactory.FolderRepository.Find(new QueryDefinition(
				new BooleanQuery(
					true,
					new FieldQuery("parentFolderId", this.account.GetHomeSet(this.homeFolderType).First().dataObject.Oid),
					new FlagsQuery(65536UL))));

			List<IFolder> folderList = new List<IFolder>(folders);

			if (folderList.Count > 0)
			{
				foreach (IFolder folder in folderList)
				{
					IFolder folderCopy = folder;

					this.Delete(Folder.GetFolderObjectByOid(folder.Oid), delegate()
						{
							this.FolderDeletePrepare(folderCopy);
						}, delegate(FolderDeleteCompletionEventArgs e)
						{
							this.FolderDeleteCompleted(folderCopy, e);
						});
				}
			}

			base.GoOnlinePosthook();
		}

		/// <summary>
		/// Handles the folder upload completion.
		/// </summary>
		/// <param name="folder">A folder.</param>
		/// <param name="e">An event arguments.</param>
		private void FolderUploadCompleted(IFolder folder, FolderUploadCompletionEventArgs e)
		{
			if (e.CompletionStatus == CompletionStatus.RanToCompletion)
			{
				List<String> modifiedProperties = new List<String>();

				// A folder with no uniqueId was created locally, so it takes the id assigned by
				// the server. Otherwise this was a rename, and only the cleared syncFlags need
				// saving.
				if (folder.UniqueId == null)
				{
					folder.UniqueId = e.UniqueId;
					modifiedProperties.Add("uniqueId");
				}
				else
				{
					modifiedProperties.Add("syncFlags");
				}

				if (e.VersionId != folder.VersionId)
				{
					folder.VersionId = e.VersionId;
					modifiedProperties.Add("versionId");
				}

				RepositoryFactory.FolderRepository.ModifyItem(folder, modifiedProperties);
			}
			else
			{
				Boolean uploadNeeded = true;

				// On a permanent failure, no retry is flagged. The server's copy is fetched
				// instead, and the local name and version are overwritten with it. If that fetch
				// also fails, bit 0 is set again on a folder that has a uniqueId.
				if ((e.CompletionStatus == CompletionStatus.Faulted) && e.IsPermanentError)
				{
					Folder localFolder = Folder.GetFolderObjectByOid(folder.Oid);

					this.GetFolder(localFolder, delegate(FolderGetCompletionEventArgs e1)
						{
							if (e1.CompletionStatus == CompletionStatus.RanToCompletion)
							{
								this.UpdateFolder(localFolder, e1.Folder);

								RepositoryFactory.FolderRepository.ModifyItem(folder, "syncFlags");
							}
							else
							{
								if (folder.UniqueId != null)
								{
									unchecked
									{
										folder.SynchronizationFlags |= 1UL;
									}
								}
							}
						});

					uploadNeeded = false;
				}

				// Cancelled or retryable failures leave bit 0 set on known folders, so
				// GoOnlinePrehook picks them up again. A folder with no uniqueId is found by that
				// query anyway.
				if (uploadNeeded && folder.UniqueId != null)
				{
					unchecked
					{
						folder.SynchronizationFlags |= 1UL;
					}
				}
			}
		}

		/// <summary>
		/// Handles the folder deletion preparation.
		/// </summary>
		/// <param name="folder">A folder.</param>
		private void FolderDeletePrepare(IFolder folder)
		{
			// A folder that never reached the server has nothing to delete there. The command is
			// aborted before any request is sent.
			if (folder.UniqueId == null)
			{
				throw new CommandAbortedException();
			}
		}

		/// <summary>
		/// Handles the folder deletion completion.
		/// </summary>
		/// <param name="folder">A folder.</param>
		/// <param name="e">An event arguments.</param>
		private void FolderDeleteCompleted(IFolder folder, FolderDeleteCompletionEventArgs e)
		{
			if (e.CompletionStatus == CompletionStatus.RanToCompletion)
			{
				Folder.GetFolderObjectByOid(folder.Oid).Delete();
			}
			else
			{
				// If the server permanently refuses the deletion, the folder is created again
				// under its local parent.
				if ((e.CompletionStatus == CompletionStatus.Faulted) && e.IsPermanentError)
				{
					Folder localFolder = Folder.GetFolderObjectByOid(folder.Oid);

					localFolder.ParentFolder.CreateFolder(localFolder);
				}
			}
		}

		/// <summary>
		/// Removes the folder from the database.
		/// </summary>
		/// <param name="folder">A folder.</param>
		/// <param name="flags">Removal flags.</param>
		private void RemoveFolderFromDb(IFolder folder, AccountUtils.RemoveFolderFlags flags)
		{
			AccountUtils.RemoveFolderFromDb(
				folder,
				delegate(IFolder subfolder)
				{
					// Only subfolders that were never uploaded are removed outright. Uploaded ones
					// have their uniqueId and versionId cleared instead.
					return (subfolder.UniqueId == null);
				},
				delegate(IFolder f)
				{
					f.UniqueId = null;
					f.VersionId = null;

					RepositoryFactory.FolderRepository.ModifyItem(f, "uniqueId", "versionId");
				},
				delegate(UInt64 folderId)
				{
				},
				flags);
		}

		/// <summary>
		/// Updates the local folder.
		/// </summary>
		/// <param name="localFolder">A local folder.</param>
		/// <param name="serverFolder">A server folder.</param>
		private void UpdateFolder(Folder localFolder, Folder serverFolder)
		{
			if (localFolder.DisplayName != serverFolder.DisplayName)
			{
				localFolder.dataObject.Properties["displayName"] = serverFolder.DisplayName;

				RepositoryFactory.FolderRepository.ModifyItem(localFolder.dataObject, "properties");
			}

			// lastModified is set to the current UTC ticks only when the version changes, or when
			// the folder has never had a value.
			if (!Object.Equals(localFolder.dataObject.VersionId, serverFolder.dataObject.VersionId))
			{
				localFolder.dataObject.VersionId = serverFolder.dataObject.VersionId;
				localFolder.dataObject.Properties["lastModified"] = DateTime.UtcNow.Ticks;

				RepositoryFactory.FolderRepository.ModifyItem(localFolder.dataObject, "versionId", "properties");
			}
			else
			{
				if (!localFolder.dataObject.Properties.ContainsKey("lastModified"))
				{
					localFolder.dataObject.Properties["lastModified"] = DateTime.UtcNow.Ticks;

					RepositoryFactory.FolderRepository.ModifyItem(localFolder.dataObject, "properties");
				}
			}
		}


		/// <summary>
		/// Synchronizes folder subfolders.
		/// </summary>
		/// <param name="folder">A folder.</param>
		/// <param name="priority">A synchronization priority.</param>
		/// <param name="completed">An action to execute when synchronization is completed.</param>
		public void SynchronizeSubfolders(Folder folder, SynchronizationPriority priority, Action<CompletionEventArgs> completed)
		{
			// With no queue, the caller is told the work was aborted. For any priority other than
			// ForegroundForced, the caller is told the work succeeded, even though nothing was
			// fetched.
			if (this.queue == null)
			{
				if (completed != null)
				{
					completed(new CompletionEventArgs(CompletionStatus.Aborted));
				}

				return;
			}

			if (priority != SynchronizationPriority.ForegroundForced)
			{
				if (completed != null)
				{
					completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
				}

				return;
			}

			this.GetFolderList(delegate(FolderListCompletionEventArgs e)
				{
					if (e.CompletionStatus == CompletionStatus.RanToCompletion)
					{
						// Only rows that already carry a server uniqueId take part in the merge.
						// Folders created locally and not yet uploaded have a null uniqueId, so
						// they are never counted as obsolete.
						QueryCondition folderFilter = new BooleanQuery(
							true,
							new FieldQuery("parentFolderId", folder.dataObject.Oid),
							new NotQuery(new FieldQuery("uniqueId", null))
							);

						Dictionary<Object, SortKey> existingFolders = new Dictionary<Object, SortKey>();
						List<UInt64> duplicateItems = new List<UInt64>();

						foreach (SortKey sortKey in RepositoryFactory.FolderRepository.FindOids(folderFilter, new SortField("uniqueId", SortField.SortOrder.Ascending)))
						{
							// Folders are read sorted by uniqueId, and the first row seen for each
							// server id is kept. Any later row with the same id is collected as a
							// duplicate and removed before the merge. Without this step,
							// Dictionary.Add would throw on the repeated key.
							if (existingFolders.ContainsKey(sortKey.Keys[0]))
							{
								duplicateItems.Add(sortKey.Oid);
							}
							else
							{
								existingFolders.Add(sortKey.Keys[0], sortKey);
							}
						}

						if (duplicateItems.Count > 0)
						{
							RepositoryFactory.FolderRepository.Remove(new List<IFolder>(RepositoryFactory.FolderRepository.Find(new QueryDefinition(new IntegerListQuery("id", duplicateItems)))));
						}

						List<Folder> newFolders = new List<Folder>();

						foreach (Folder remoteFolder in e.Folders)
						{
							SortKey existingFolder;

							// A remote folder whose uniqueId has no local row is queued for
							// creation under this folder. It is created only after the obsolete
							// and duplicate rows are gone.
							if (!existingFolders.TryGetValue(remoteFolder.dataObject.UniqueId, out existingFolder))
							{
								newFolders.Add(remoteFolder);
							}
							else
							{
								// The matched entry is dropped from the dictionary, so whatever is
								// left after the loop exists locally but is absent from the server
								// list. Those leftovers are treated as obsolete.
								existingFolders.Remove(existingFolder.Keys[0]);

								this.UpdateFolder(Folder.GetFolderObjectByOid(existingFolder.Oid), remoteFolder);
							}
						}

						if (existingFolders.Count > 0)
						{
							List<UInt64> obsoleteItems = new List<UInt64>();

							foreach (SortKey folderKey in existingFolders.Values)
							{
								obsoleteItems.Add(folderKey.Oid);
							}

							if (obsoleteItems.Count > 0)
							{
								foreach (IFolder obsoleteFolder in RepositoryFactory.FolderRepository.Find(new QueryDefinition(new IntegerListQuery("id", obsoleteItems))))
								{
									this.RemoveFolderFromDb(obsoleteFolder, RenriVel.Accounts.AccountUtils.RemoveFolderFlags.Default);
								}
							}
						}

						if (newFolders.Count > 0)
						{
							foreach (Folder newFolder in newFolders)
							{
								newFolder.dataObject.Properties["lastModified"] = DateTime.UtcNow.Ticks;

								folder.CreateFolder(newFolder);
							}
						}
					}

					// The callback runs whether or not the list fetch succeeded, and it receives
					// the fetch's own status.
					if (completed != null)
					{
						completed(e);
					}
				});
		}

		/// <summary>
		/// Determines whether a specified account is read-only.
		/// </summary>
		protected virtual bool AreFoldersReadOnly
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Creates a folder for the account.
		/// </summary>
		/// <param name="folder">A folder object.</param>
		/// <returns>Returns the new folder.</returns>
		public Folder Create(Folder folder)
		{
			// Calls made on this synchronizer's own queue come from synchronization itself. They
			// change nothing on the server and just report success.
			if (this.queue == SynchronizationQueue.Current)
			{
				if (SynchronizationQueue.Current != null)
				{
					return folder;
				}
			}

			// On a read-only account, the local folder just created is removed, together with its
			// items, before the operation fails.
			if (this.AreFoldersReadOnly)
			{
				this.RemoveFolderFromDb(folder.dataObject, RenriVel.Accounts.AccountUtils.RemoveFolderFlags.IgnoreActions | RenriVel.Accounts.AccountUtils.RemoveFolderFlags.RemoveTopFolder | RenriVel.Accounts.AccountUtils.RemoveFolderFlags.RemoveTopItems);

				throw new OperationException(new NotImplementedException().Message);
			}

			// Clearing uniqueId tells FolderUploadCompleted that this is a creation, so the id
			// returned by the server is stored.
			folder.dataObject.UniqueId = null;

			this.Upload(folder, null, delegate(FolderUploadCompletionEventArgs e)
				{
					this.FolderUploadCompleted(folder.dataObject, e);
				});

			return folder;
		}

		/// <summary>
		/// Removes a folder from the account.
		/// </summary>
		/// <param name="folder">A folder object.</param>
		/// <returns>Returns how the folder is removed.</returns>
		public RemoveResult Remove(Folder folder)
		{
			if (this.queue == SynchronizationQueue.Current)
			{
				if (SynchronizationQueue.Current != null)
				{
					return RemoveResult.Removed;
				}
			}

			if (this.AreFoldersReadOnly)
			{
				throw new OperationException(new NotImplementedException().Message);
			}

			// The folder is flagged Deleted and saved first, so a pending deletion survives
			// restarts and is retried by GoOnlinePosthook.
			folder.dataObject.Flags |= FolderFlags.Deleted;

			RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, "flags");

			this.RemoveFolderFromDb(folder.dataObject, AccountUtils.RemoveFolderFlags.IgnoreActions | AccountUtils.RemoveFolderFlags.RemoveTopItems);

			unchecked
			{
				// Bit 0 is cleared so that a rename still pending is not uploaded for a folder
				// being deleted.
				folder.dataObject.SynchronizationFlags &= ~1UL;
			}

			IFolder folderDataObject = folder.dataObject;

			this.Delete(folder, delegate()
				{
					this.FolderDeletePrepare(folderDataObject);
				}, delegate(FolderDeleteCompletionEventArgs e)
				{
					this.FolderDeleteCompleted(folderDataObject, e);
				});

			return RemoveResult.RemovePending;
		}

		/// <summary>
		/// Copies a folder within the account.
		/// </summary>
		/// <param name="folder">A folder object.</param>
		/// <param name="targetFolder">A target folder object.</param>
		public void Copy(Folder folder, Folder targetFolder)
		{

		}

		/// <summary>
		/// Moves a folder within the account.
		/// </summary>
		/// <param name="folder">A folder object.</param>
		/// <param name="targetFolder">A target folder object.</param>
		/// <returns>Returns how the folder is moved.</returns>
		public MoveResult Move(Folder folder, Folder targetFolder)
		{
			// Moving is never supported, so this throws. The return line that follows is never
			// reached.
			this.ThrowNotSupportedException();

			return MoveResult.DeleteAndCopy;
		}

		/// <summary>
		/// Renames a folder.
		/// </summary>
		/// <param name="folder">A folder object.</param>
		/// <param name="newName">A new name.</param>
		/// <returns>Returns false if the operation is pending, otherwise returns true.</returns>
		public Boolean Rename(Folder folder, String newName)
		{
			if (this.queue == SynchronizationQueue.Current)
			{
				if (SynchronizationQueue.Current != null)
				{
					return true;
				}
			}

			if (this.AreFoldersReadOnly)
			{
				throw new OperationException(new NotImplementedException().Message);
			}

			// The new name is saved with bit 0 set before the upload starts. If the upload never
			// runs, GoOnlinePrehook retries it.
			folder.dataObject.Properties["displayName"] = newName;
			unchecked
			{
				folder.dataObject.SynchronizationFlags |= 1UL;
			}

			RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, "syncFlags", "properties");

			this.Upload(folder, delegate()
				{
					unchecked
					{
						folder.dataObject.SynchronizationFlags &= ~1UL;
					}
				}, delegate(FolderUploadCompletionEventArgs e)
				{
					this.FolderUploadCompleted(folder.dataObject, e);
				});

			// A return value of false means the rename is still pending on the server.
			return false;
		}

		/// <summary>
		/// Throws a NotSupportedException exception.
		/// </summary>
		private void ThrowNotSupportedException()
		{
			Exception exception = new NotSupportedException();

			throw new OperationException(exception.Message);
		}
	}
}
