/*
 * Implements the IMAP-side hooks the storage layer calls when mail folders and items are copied,
 * moved, renamed, activated, synchronized, prefetched or appended, and when quota, ACL or
 * principal data is requested. Most operations look up the folder's FolderInfo, take an OnlineLock
 * to learn whether the account is online, and then enqueue a Command on one of three queues:
 * queueDownload for message and folder synchronization, queueFastDownload for quick interactive
 * requests, and queueUpload for changes sent to the server. FolderInfo's messagesLock,
 * commandsLock and folderLock guard its shared fields. Asynchronous methods report through their
 * completed callback, at once when offline or when nothing needs doing, otherwise from the queued
 * command's Completed event.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Authentication;
using System.Linq;
using System.Threading;
using RenriVel.Accounts.AccessControl;
using RenriVel.Accounts;
using RenriVel.Commands;
using RenriVel.Data;
using RenriVel.Data.IO;
using RenriVel.Data.Tags;
using RenriVel.Interop;
using RenriVel.Mail;
using RenriVel.Protocols.Imap.Entities;
using RenriVel.Protocols.Imap.Synchronization.Caching;
using RenriVel.Quota;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Storage.Data.IO;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using MailExceptions = RenriVel.ApplicationException;
using RenriVel.Commands.VersionStorage;
using Entities = RenriVel.Protocols.Imap.Entities;
using Data = RenriVel.Storage.Data;
using Application = RenriVel.Storage.Application;

namespace RenriVel.Imap
{
	/// <summary>
	/// Provides IMAP-specific implementation of <see cref="IFolderSynchronizer"/> and 
	/// <see cref="IMailItemSynchronizer"/> interfaces.
	/// </summary>
	internal partial class Synchronizer : IFolderSynchronizer, IMailItemSynchronizer, IItemSynchronizer<IMailRepositoryItem>, IQuotaSynchronizer, IAccessControlSynchronizer
	{
		#region IMailItemSynchronizer Members
		/// <summary>
		/// Before a folder is copied, brings its message headers and then its folder list up to
		/// date, blocking until each queued command finishes; non-mail folders are skipped.
		/// </summary>
		public void Copy(Application.Folder folder, Application.Folder targetFolder)
		{
			if ((folder.Type & Application.FolderType.Mail) == 0)
			{
				return;
			}

			FolderInfo info = GetFolderInfo(folder);

			// The flags are read under messagesLock, and the command is queued only after that
			// lock is released.
			bool synchronize = false;
			lock (info.messagesLock)
			{
				if (!info.hasNewMessages || !info.SynchronizedContent)
				{
					synchronize = true;
				}
			}

			if (synchronize)
			{
				SynchronizeMessagesCommand command = null;
				// When offline no command is created, so command stays null, the wait below is
				// skipped and the copy proceeds with local data.
				using (OnlineLock onlineLock = new OnlineLock(this))
				{
					if (onlineLock.IsOnline)
					{
						command = new SynchronizeMessagesCommand(this, OfflineSynchronizationMode.Headers, info);
						// The priority is important here, because MailAccount's operation criticality depends on it.
						queueDownload.AddCommand(command);
					}
				}

				if (command != null)
				{
					// Wait for messages to be downloaded. We do this to make the move appear atomic.
					command.Wait();
				}
			}

			// This is important for uniqueIds to be valid.
			if (!info.foldersSynchronized)
			{
				// Folder synchronization runs after the message step and is skipped once
				// foldersSynchronized is set; like the message step it is only queued online and
				// is waited on.
				SynchronizeFoldersCommand foldersCommand = null;
				using (OnlineLock onlineLock = new OnlineLock(this))
				{
					if (onlineLock.IsOnline)
					{
						foldersCommand = new SynchronizeFoldersCommand(this, info);
						queueDownload.AddCommand(foldersCommand);
					}
				}

				if (foldersCommand != null)
				{
					foldersCommand.Wait();
				}
			}
		}

		/// <summary>
		/// Only non-mail folders report Moved; every mail folder gets DeleteAndCopy, whatever the
		/// target folder.
		/// </summary>
		public MoveResult Move(Application.Folder folder, Application.Folder targetFolder)
		{
			if ((folder.Type & Application.FolderType.Mail) == 0)
			{
				return MoveResult.Moved;
			}
			return MoveResult.DeleteAndCopy;
		}
		#endregion

		#region IFolderSynchronizer Members
		/// <summary>
		/// Finds every folder whose path starts with this folder's path plus its delimiter, which
		/// covers descendants at any depth, and clears their uniqueId in the repository. For a
		/// folder at path "A" with delimiter "/", "A/B" and "A/B/C" match but "AB" does not. The
		/// result is materialized with ToList before any item is modified.
		/// </summary>
		private void ClearUniqueIdsForSubFolders(Application.Folder folder)
		{
			IEnumerable<IFolder> subfolders =
				RepositoryFactory.FolderRepository.Find(
					new QueryDefinition(new FieldQuery("path", folder.Path + folder.Delimiter,
						                                   FieldQuery.QueryMatchType.StartsWith))).ToList();
			foreach (IFolder subfolder in subfolders)
			{
				subfolder.UniqueId = null;
				RepositoryFactory.FolderRepository.ModifyItem(subfolder, "uniqueId");
			}
		}

		/// <summary>
		/// Renames a mail folder locally and, when online, queues a RenameFolderCommand on the
		/// upload queue. Returns true for non-mail folders without changing anything and false on
		/// every mail-folder path; renaming the top-level INBOX throws.
		/// </summary>
		public bool Rename(Application.Folder folder, string newName)
		{
			FolderInfo info = GetFolderInfo(folder);

			if ((folder.Type & Application.FolderType.Mail) == 0)
			{
				return true;
			}

			// The INBOX check is case-insensitive and applies only to the INBOX directly under the
			// account folder; a nested folder named INBOX can be renamed.
			if (String.Equals(folder.Name, "INBOX", StringComparison.OrdinalIgnoreCase) &&
			    folder.ParentFolder.Equals(account.AccountFolder))
			{
				throw new MailExceptions.OperationException(account, Resources.Protocols.Imap.Synchronizer.CannotRenameINBOXFolder);
			}

			using (OnlineLock onlineLock = new OnlineLock(this))
			{
				// commandsLock is taken before folderLock here, so other code holding both should
				// take them in this same order.
				lock (info.commandsLock)
				{
					string oldName;

					lock (info.folderLock)
					{
						oldName = folder.dataObject.Name;

						// While createFolderCommand is set, the rename stays local: name and
						// uniqueIds are updated, displayName is removed, and the method returns
						// without queuing a RenameFolderCommand.
						if (info.createFolderCommand != null)
						{
							try
							{
								folder.dataObject.Name = newName;
								folder.dataObject.UniqueId = null;
								ClearUniqueIdsForSubFolders(folder);
								folder.dataObject.Properties.Remove("displayName");
								RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, "properties", "name", "uniqueId");
							}
							catch
							{
								// Any failure restores the in-memory name and is reported as a
								// name clash, whatever the actual cause.
								folder.dataObject.Name = oldName;
								throw new MailExceptions.OperationException(Resources.Storage.Application_base.FolderWithThisNameAlreadyExists);
							}
							return false;
						}
						else
						{
							if (oldName == newName)
							{
								return false;
							}

							// oldName keeps the name from before the first rename not yet uploaded
							// and is not overwritten by later renames. Renaming A to B and then B
							// to C leaves oldName = A and Name = C.
							bool isOldNameAlreadyChanged =
								folder.dataObject.Properties.ContainsKey("oldName");
							try
							{
								if (!isOldNameAlreadyChanged)
								{
									folder.dataObject.Properties["oldName"] = oldName;
								}
								folder.dataObject.Name = newName;
								folder.dataObject.UniqueId = null;
								ClearUniqueIdsForSubFolders(folder);
								RepositoryFactory.FolderRepository.ModifyItem(folder.dataObject, "properties", "name", "uniqueId");
							}
							catch
							{
								// Rollback removes oldName only if this call added it, restores
								// the name, then rethrows the original exception.
								if (!isOldNameAlreadyChanged)
								{
									folder.dataObject.Properties.Remove("oldName");
								}
								folder.dataObject.Name = oldName;
								throw;
							}
						}
					}

					// When offline the local change stays recorded, including oldName, and no
					// command is queued.
					if (onlineLock.IsOnline)
					{
						info.renameFolderCommand = new RenameFolderCommand(this, info);
						queueUpload.AddCommand(info.renameFolderCommand);
					}
				}
			}

			return false;
		}

		// Doesn't apply to IMAP
		public void UpdateProperties(Application.Folder folder)
		{
		}
		#endregion

		#region IQuotaSynchronizer Members

		/// <summary>
		/// Queues a GetQuotaCommand on the fast queue and passes its QuotaInformation to completed;
		/// offline, completed is called at once with an error and null quota.
		/// </summary>
		public void GetQuotaInformationAsync(Application.Folder folder, CancellationToken cancellationToken,
			Action<CompletionEventArgs, QuotaInformation[]> completed)
		{
			FolderInfo info = GetFolderInfo(folder);

			using (OnlineLock onlineLock = new OnlineLock(this))
			{
				if (!onlineLock.IsOnline)
				{
					completed(
						new CompletionEventArgs(
							new MailExceptions.OperationException(Resources.Protocols.Imap.Synchronizer.UnableToGetQuotaOffline)), null);
					return;
				}

				GetQuotaCommand getQuotaCommand = new GetQuotaCommand(this, info);
				queueFastDownload.AddCommand(getQuotaCommand);

				// Cancelling the token aborts the queued command.
				cancellationToken.Register(() => getQuotaCommand.Abort());
				getQuotaCommand.Completed +=
					delegate(object sender, CompletionEventArgs eventArgs)
					{ completed(eventArgs, getQuotaCommand.QuotaInformation); };
			}
		}

		#endregion

		#region IAccessControlSynchronizer Members

		/// <summary>
		/// ACLs are offered only for folders other than the account folder, only when the cached
		/// server capabilities include ACL support, and only while the account is online;
		/// capabilities not yet cached count as no support.
		/// </summary>
		public bool HasAcl(Application.Folder folder)
		{
			if (folder.Equals(account.AccountFolder))
			{
				return false;
			}

			var imapCapabilities = account.cachedCapabilities;
			if (imapCapabilities == null || !imapCapabilities.HasCapability(ImapCapabilities.BasicCapabilities.Acl))
			{
				return false;
			}

			bool isOnline;
			// The online flag is read under the onlineLock field object, without creating an
			// OnlineLock scope.
			lock (onlineLock)
			{
                isOnline = online;
			}

			return isOnline;
		}

		/// <summary>
		/// Fetches the folder's ACL with a GetAclCommand on the fast queue. The result always pairs
		/// the command's privilege map and list with a GrantOnly restriction set; offline,
		/// completed gets an error and three nulls.
		/// </summary>
		public void GetAclAsync(Application.Folder folder, CancellationToken cancellationToken,
			Action<CompletionEventArgs, PrivilegeMap, Restrictions, AccessControlList> completed)
		{
			FolderInfo info = GetFolderInfo(folder);

			using (OnlineLock onlineLock = new OnlineLock(this))
			{
				if (!onlineLock.IsOnline)
				{
					completed(
						new CompletionEventArgs(
							new MailExceptions.OperationException(Resources.Protocols.Imap.Synchronizer.UnableToGetAclOffline)),
						null, null, null);
					return;
				}

				GetAclCommand getAclCommand = new GetAclCommand(this, info);
				queueFastDownload.AddCommand(getAclCommand);

				cancellationToken.Register(() => getAclCommand.Abort());
				getAclCommand.Completed +=
					delegate(object sender, CompletionEventArgs eventArgs)
					{
						completed(eventArgs, getAclCommand.PrivilegeMap, new Restrictions(Restriction.GrantOnly),
							getAclCommand.AccessControlList);
					};
			}
		}

		/// <summary>
		/// Looks up principals matching searchString through the first IAddressLookupAccount among
		/// the binding MailAccount's accounts. A null or empty search returns an empty list at
		/// once. Each lookup result becomes a principal named by the string form of its first
		/// address with the first seven characters removed; if the lookup finds nothing, or no
		/// lookup account exists, the search string itself is returned as the single principal.
		/// </summary>
		public void GetPrincipalsAsync(Application.Folder folder, string searchString, CancellationToken cancellationToken,
			Action<CompletionEventArgs, IList<PrincipalReference>> completed)
		{
			if (String.IsNullOrEmpty(searchString))
			{
				completed(new CompletionEventArgs(CompletionStatus.RanToCompletion), new PrincipalReference[0]);
				return;
			}

			// This local shadows the account field of the same name; when it is null the fallback
			// at the end of the method runs.
			MailAccount account = AccountUtils.GetBindingMailAccount(this.account);
			if (account != null)
			{
				foreach (IAccount loop_account in account.Accounts)
				{
					IAddressLookupAccount addressLookupAccount = loop_account as IAddressLookupAccount;
					if (addressLookupAccount != null)
					{
						addressLookupAccount.LookupAddressesAsync(AddressType.Email, searchString, cancellationToken, 
							delegate (CompletionEventArgs e, AddressLookup[] lookupList)
							{
								List<PrincipalReference> principalReferenceList = new List<PrincipalReference>();
								if (lookupList.Length > 0)
								{
									foreach (AddressLookup loop_lookup in lookupList)
									{
										string address =
											loop_lookup.Addresses[0].ToString().Substring(7);
										principalReferenceList.Add(
											new PrincipalReference(new Principal(address, loop_lookup.DisplayName)));
									}
								}
								else
								{
									principalReferenceList.Add(
										new PrincipalReference(new Principal(searchString, searchString)));
								}
								completed(e, principalReferenceList);
							});
						// Only the first lookup-capable account is queried, and returning here
						// keeps the fallback from also calling completed.
						return;
					}
				}
			}

			completed(new CompletionEventArgs(CompletionStatus.RanToCompletion),
				new [] { new PrincipalReference(new Principal(searchString, searchString)) });
		}

		/// <summary>
		/// Sends the new ACL with an UpdateAclCommand, queued on the fast download queue like the
		/// read requests; offline, completed receives an error at once.
		/// </summary>
		public void SetAclAsync(Application.Folder folder, AccessControlList acl, CancellationToken cancellationToken,
			Action<CompletionEventArgs> completed)
		{
			FolderInfo info = GetFolderInfo(folder);

			using (OnlineLock onlineLock = new OnlineLock(this))
			{
				if (!onlineLock.IsOnline)
				{
					completed(
						new CompletionEventArgs(
							new MailExceptions.OperationException(Resources.Protocols.Imap.Synchronizer.UnableToSetAclOffline)));
					return;
				}

				UpdateAclCommand updateAclCommand = new UpdateAclCommand(this, info, acl);
				queueFastDownload.AddCommand(updateAclCommand);

				cancellationToken.Register(() => updateAclCommand.Abort());
				updateAclCommand.Completed +=
					delegate(object sender, CompletionEventArgs eventArgs) { completed(eventArgs); };
			}
		}

		#endregion

		/// <summary>
		/// Stores the command in activateFolderCommand so DeactivateInternal can find and abort it.
		/// </summary>
		private void ActivateInternal(FolderInfo info)
		{
			info.activateFolderCommand = new ActivateFolderCommand(this, info);

			// BackgroundSilencer needs this to be of background priority
			queueFastDownload.AddCommand(info.activateFolderCommand, OperationPriority.Background);
		}

		/// <summary>
		/// Aborts any pending ActivateFolderCommand and, once it completes or right away if none is
		/// pending, clears isActivated and releases the folder's idle connection.
		/// </summary>
		private void DeactivateInternal(FolderInfo info)
		{
			// Don't release the connection entirely, we may need the this folder later. 
			// For example in Go online or set flags commands, and they all check the status 
			// of folder activation.
			EventHandler<CompletionEventArgs> completedHandler =
				delegate
				{
					// The exchange lets at most one run of the handler release the connection; the
					// release is skipped when isActivated was already 0.
					int oldValue = Interlocked.Exchange(ref info.isActivated, 0);
					if (oldValue != 0)
					{
						account.ConnectionPool.ReleaseIdleConnection(info.Folder);
					}
				};

			// Taking the command out atomically means only one caller gets it to abort and hook.
			Command command =
				Interlocked.Exchange(ref info.activateFolderCommand, null);
			if (command != null)
			{
				command.Abort();
				command.Completed += completedHandler;
			}
			else
			{
				completedHandler(null, null);
			}
		}

		#region IFolderSynchronizer Members
		/// <summary>
		/// Activations are counted: only the call that raises activationCount from 0 to 1 starts
		/// activation and adds the folder to watchedFolders. The folder is watched even when
		/// offline, though the activate command is only queued online.
		/// </summary>
		public void Activate(Application.Folder folder)
		{
			if ((folder.Type & Application.FolderType.Mail) == 0)
			{
				return;
			}

			FolderInfo info = GetFolderInfo(folder);

			using (OnlineLock onlineLock = new OnlineLock(this))
			{
				lock (info.commandsLock)
				{
					if (Interlocked.Increment(ref info.activationCount) == 1)
					{
						if (onlineLock.IsOnline)
						{
							ActivateInternal(info);
						}
						lock (watchedFolders)
						{
							watchedFolders.Add(folder);
						}
					}
				}
			}
		}

		/// <summary>
		/// Only the call that brings activationCount back to 0 deactivates and removes the folder
		/// from watchedFolders, so calls must be balanced with Activate for these transitions to
		/// happen.
		/// </summary>
		public void Deactivate(Application.Folder folder)
		{
			if ((folder.Type & Application.FolderType.Mail) == 0)
			{
				return;
			}

			FolderInfo info = GetFolderInfo(folder);

			using (OnlineLock onlineLock = new OnlineLock(this))
			{
				lock (info.commandsLock)
				{
					if (Interlocked.Decrement(ref info.activationCount) == 0)
					{
						if (onlineLock.IsOnline)
						{
							DeactivateInternal(info);
						}
						lock (watchedFolders)
						{
							watchedFolders.Remove(folder);
						}
					}
				}
			}
		}

		/// <summary>
		/// Chooses between starting a new SynchronizeMessagesCommand, raising the priority of one
		/// already pending, or queuing a NoopCommand.
		/// </summary>
		private void Synchronize(Application.Folder folder, SynchronizationPriority priority, OfflineSynchronizationMode mode,
		                        bool forceNoop, Action<CompletionEventArgs> completed)
		{
			FolderInfo info = GetFolderInfo(folder);
			SynchronizeMessagesCommand command;

			bool initSynchronization = false;
			if (folder == null)
			{
				throw new ArgumentNullException("folder");
			}

			lock (info.messagesLock)
			{
				command = info.synchronizeCommand;

				// ForegroundForced always starts a new synchronization, even if one is pending.
				// Otherwise a new one starts only when the folder has new or unsynchronized
				// content, none is pending, and the caller is not itself running on one of this
				// synchronizer's three queues.
				if (priority == SynchronizationPriority.ForegroundForced)
				{
					initSynchronization = true;
				}
				else if (info.hasNewMessages || !info.SynchronizedContent)
				{
					if (command == null)
					{
						if (queueDownload != SynchronizationQueue.Current &&
							queueFastDownload != SynchronizationQueue.Current &&
							queueUpload != SynchronizationQueue.Current)
						{
							initSynchronization = true;
						}
					}
				}
			}

			using (OnlineLock onlineLock = new OnlineLock(this))
			{
				// Offline, completed receives Aborted and nothing is queued.
				if (!onlineLock.IsOnline)
				{
					if (completed != null)
					{
						completed(new CompletionEventArgs(CompletionStatus.Aborted));
					}
					return;
				}

				// Background and BackgroundForced map to OperationPriority.Background; every other
				// priority maps to Normal.
				OperationPriority operationPriority = ((priority == SynchronizationPriority.Background) ||
					(priority == SynchronizationPriority.BackgroundForced)) ? OperationPriority.Background : OperationPriority.Normal;

				if (initSynchronization)
				{
					command = new SynchronizeMessagesCommand(this, mode, info);

					if (completed != null)
					{
						command.Completed +=
							(sender, e) => completed(e);
					}

					info.synchronizeCommand = command;
					queueDownload.AddCommand(command, operationPriority);
				}
				else if (command != null)
				{
					// A pending command is raised to Normal for non-background requests;
					// background requests leave it as it is.
					if (operationPriority == OperationPriority.Normal)
					{
						queueDownload.PrioritizeCommand(command, operationPriority);
					}
				}
				else
				{
					// With nothing to synchronize, a NoopCommand is queued instead and completed
					// fires from its Completed event; forceNoop is passed through to it.
					Command noopCommand = new NoopCommand(this, info, forceNoop);
					if (completed != null)
					{
						noopCommand.Completed +=
							delegate(object sender, CompletionEventArgs e) { completed(e); };
					}

					queueDownload.AddCommand(noopCommand);
				}
			}
		}

		public void Synchronize(Application.Folder folder, SynchronizationPriority priority,
		                             Action<CompletionEventArgs> completed)
		{
			// Uses the mode of the folder's offline synchronization root and never forces a noop.
			Synchronize(folder, priority, folder.OfflineSynchronizationRoot.OfflineSynchronizationMode, false, completed);
		}
		#endregion

		#region IMailItemSynchronizer Members
		/// <summary>
		/// Items with OldFolderId 0 are appended with an AppendCommand; items with a nonzero
		/// OldFolderId, as set by PreCopy for same-account copies, are left to the CopyCommand
		/// queued in PostCopy.
		/// </summary>
		public void Add(Application.Folder folder, IEnumerable<IMailRepositoryItem> items)
		{
			List<IMailRepositoryItem> itemList = new List<IMailRepositoryItem>();
			foreach (IMailRepositoryItem item in items)
			{
				if (item.OldFolderId == 0)
				{
					itemList.Add(item);
				}
			}

			FolderInfo info = GetFolderInfo(folder);
			// The 'i' rights check runs before the online check, so it also applies offline.
			info.VerifyAccessRights('i');
			using (OnlineLock onlineLock = new OnlineLock(this))
			{
				if (!onlineLock.IsOnline)
				{
					return; // We need this to work offline
				}

				lock (info.commandsLock)
				{
					if ((itemList.Count > 0))
					{
						Command command = new AppendCommand(this, info, itemList);
						queueUpload.AddCommand(command);
					}
				}
			}
		}

		/// <summary>
		/// Collects only items whose DownloadState is below what prefetchType needs: FullItem for
		/// BodyAndAttachments, Body for BodyOnly. Background priority uses queueDownload; every
		/// other priority uses queueFastDownload.
		/// </summary>
		public void PrefetchItems(Application.Folder folder, IEnumerable<IMailRepositoryItem> items, PrefetchType prefetchType,
			SynchronizationPriority priority, Action<CompletionEventArgs> completed)
		{
			FolderInfo info = GetFolderInfo(folder);
			if (folder == null)
			{
				throw new ArgumentNullException("folder");
			}
			if (items == null)
			{
				throw new ArgumentNullException("items");
			}

			List<IMailRepositoryItem> itemList = new List<IMailRepositoryItem>();
			foreach (var item in items)
			{
				// Any other PrefetchType selects no items, so the call completes at once with
				// RanToCompletion.
				if ((prefetchType == PrefetchType.BodyAndAttachments && (int)item.DownloadState < (byte)DownloadState.FullItem) ||
					(prefetchType == PrefetchType.BodyOnly && (int)item.DownloadState < (byte)DownloadState.Body))
				{
					itemList.Add(item);
				}
			}

			if (itemList.Count == 0)
			{
				if (completed != null)
				{
					completed(new CompletionEventArgs(CompletionStatus.RanToCompletion));
				}
				return;
			}

			using (OnlineLock onlineLock = new OnlineLock(this))
			{
				if (!onlineLock.IsOnline)
				{
					if (completed != null)
					{
						completed(
							new CompletionEventArgs(
								new MailExceptions.OperationException(Resources.Protocols.Imap.Synchronizer.UnableToPrefetchOffline)));
					}
					return;
				}

				PrefetchCommand command = new PrefetchCommand(this, info, itemList, prefetchType, false);
				if (completed != null)
				{
					command.Completed +=
						delegate(object sender, CompletionEventArgs e) { completed(e); };
				}
				if (priority == SynchronizationPriority.Background)
				{
					queueDownload.AddCommand(command);
				}
				else
				{
					queueFastDownload.AddCommand(command);
				}
			}
		}

		/// <summary>
		/// For a copy within this account, records the current folder in OldFolderId for items that
		/// already have a uniqueId, leaving an existing OldFolderId untouched. For a copy to
		/// another account, clears synchronization flags, uniqueId and versionId on every item.
		/// </summary>
		public void PreCopy(Application.Folder folder, IEnumerable<RepositoryItemPair<IMailRepositoryItem>> items,
		                         Application.Folder targetFolder)
		{
			if (targetFolder.AccountFolder.Account == account)
			{
				foreach (var item in items)
				{
					IMailRepositoryItem newItem = item.Item;
					if (newItem.UniqueId != null)
					{
						if (newItem.OldFolderId == 0)
						{
							// We don't set folder ID in the repository before the copy is completed successfully on the server,
							// so now Item.FolderID means the old folder instead of new one.
							newItem.OldFolderId = newItem.FolderId;
						}
					}
				}
			}
			else
			{
				foreach (var item in items)
				{
					item.Item.SynchronizationFlags = 0;
					item.Item.UniqueId = null;
					item.Item.VersionId = null;
				}
			}
		}

		/// <summary>
		/// Uploads only items marked by PreCopy with a nonzero OldFolderId, as one CopyCommand
		/// using the target folder's FolderInfo and the source folder; offline nothing is queued.
		/// </summary>
		public void PostCopy(Application.Folder folder, IEnumerable<RepositoryItemPair<IMailRepositoryItem>> items,
		                          Application.Folder targetFolder)
		{
			List<RepositoryItemPair<IMailRepositoryItem>> itemsCopyList = new List<RepositoryItemPair<IMailRepositoryItem>>();
			foreach (var item in items)
			{
				if (item.Item.OldFolderId != 0)
				{
					itemsCopyList.Add(item);
				}
			}

			FolderInfo info = GetFolderInfo(targetFolder);
			using (OnlineLock onlineLock = new OnlineLock(this))
			{
				if (!onlineLock.IsOnline)
				{
					return; // We want copy offline
				}

				lock (info.commandsLock)
				{
					if ((itemsCopyList.Count > 0))
					{
						Command command = new CopyCommand(this, info, folder, itemsCopyList);
						queueUpload.AddCommand(command);
					}
				}
			}
		}

		// This driver doesn't support single-step item move.
		public MoveResult Move(Application.Folder folder, IEnumerable<IMailRepositoryItem> items, Application.Folder targetFolder)
		{
			// Every item move is reported as DeleteAndCopy, whatever the folders or items.
			return MoveResult.DeleteAndCopy;
		}
		#endregion
	}
}
