/*
 * Implements the IMAP side of folder, quota, access-control, sharing and draft synchronization by
 * turning each request into a command object queued on account.Queue. Per-folder state comes from
 * GetFolderInfo as a FolderInfo, whose locks (messagesLock, commandsLock, folderLock) guard its
 * flags and its references to pending commands. Most entry points take an OnlineLock first and
 * queue work only while online; offline they either report failure through the callback or return
 * without server work. Pending command references are cleared from each command's Completed
 * handler, so the next call can tell whether work is already queued.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using RenriVel.Accounts;
using RenriVel.Accounts.AccessControl;
using RenriVel.Accounts.Quota;
using RenriVel.Imap.Base;
using RenriVel.Storage.Application;
using RenriVel.Storage.Application.Folders;
using RenriVel.Storage.Application.Mail;
using RenriVel.Storage.Commands;
using RenriVel.Storage.Data;
using RenriVel.Storage.Mail.Data;
using RenriVel.Storage.Query;
using RenriVel.Storage.Synchronization;
using RenriVel.Commands;
using RenriVel.Protocols.Imap.Resources;
using RenriVel.Protocols.Common;

namespace RenriVel.Protocols.Imap
{
    /// <summary>
    /// Imap account synchronizer implementation.
    /// </summary>
    internal partial class Synchronizer :
        IFolderSynchronizer,
        IMailItemSynchronizer,
        IQuotaSynchronizer,
        IAccessControlSynchronizer,
        ISharingSynchronizer
    {
        /// <summary>
        /// Visibility changes trigger no server work; both handlers are empty.
        /// </summary>
        void global::RenriVel.Storage.Synchronization.IFolderSynchronizer.Invisible(Folder folder) { }
        void global::RenriVel.Storage.Synchronization.IFolderSynchronizer.Visible(Folder folder) { }

        /// <summary>
        /// Sync prioritization is not applied to folders; both calls report false.
        /// </summary>
        bool global::RenriVel.Storage.Synchronization.ISyncPriorityItemSynchronizer.DeprioritizeSync(Folder folder) => false;
        bool global::RenriVel.Storage.Synchronization.ISyncPriorityItemSynchronizer.PrioritizeSync(Folder folder) => false;

        /// <summary>
        /// Quota is reported as supported for every folder, with no capability check, unlike HasAcl
        /// below.
        /// </summary>
        bool global::RenriVel.Storage.Synchronization.IQuotaSynchronizer.SupportsQuota(Folder folder) => true;

        /// <summary>
        /// Every folder is reported as readable.
        /// </summary>
        bool global::RenriVel.Storage.Synchronization.IAccessControlSynchronizer.IsFolderReadable(Folder folder) => true;

        #region IFolderSynchronizer

        /// <summary>
        /// Brings the source folder's messages and subfolder list up to date before a copy by
        /// queuing sync commands and blocking until each finishes. Each phase queues work only
        /// while online; offline, the copy goes ahead with what is stored locally. Cancellation
        /// aborts the running command and, once Wait returns, becomes OperationCanceledException.
        /// </summary>
        public void Copy(Folder folder, Folder targetFolder, CancellationToken cancellationToken)
        {
            // Both the Physical type flag and IsPhysical must be set; otherwise the method returns
            // without syncing anything.
            if (!((folder.Type & FolderType.Physical) != 0 && folder.IsPhysical))
            {
                return;
            }

            // Synchronize messages and folders for folder copying
            var info = GetFolderInfo(folder);

            bool waitMessageSync = false;
            // The two flags are read together under messagesLock so the decision uses a consistent
            // snapshot; the blocking wait happens outside the lock.
            lock (info.messagesLock)
            {
                // Message sync is skipped only when both flags are set; for example hasNewMessages
                // true with SynchronizedContent false still forces a sync and wait.
                if (!(info.hasNewMessages && info.SynchronizedContent))
                {
                    waitMessageSync = true;
                }
            }

            if (waitMessageSync)
            {
                SynchronizeMessagesCommand synchronizeCommand = null;

                // The OnlineLock is disposed before Wait, so it is held only while the command is
                // queued and not during the command's own work.
                using (var onlineLock = new OnlineLock(this))
                {
                    if (onlineLock.IsOnline)
                    {
                        synchronizeCommand = new SynchronizeMessagesCommand(
                            this, OfflineSynchronizationMode.All, info);

                        account.Queue.AddCommand(synchronizeCommand, OperationPriority.Sync);
                    }
                }

                // Wait for commands to complete
                if (synchronizeCommand != null)
                {
                    // If the token is already cancelled, Register runs the abort immediately; Wait
                    // then returns and the check below throws.
                    cancellationToken.Register(() => synchronizeCommand.Abort());
                    synchronizeCommand.Wait();

                    if (cancellationToken.IsCancellationRequested)
                    {
                        // Thrown only after Wait, so the aborted command has stopped before the
                        // copy is abandoned.
                        throw new OperationCanceledException();
                    }
                }
            }

            // The subfolder pass is decided independently of the message pass and reads
            // foldersSynchronized without taking a lock.
            if (!info.foldersSynchronized)
            {
                SynchronizeFoldersCommand synchronizeCommand = null;

                using (var onlineLock = new OnlineLock(this))
                {
                    if (onlineLock.IsOnline)
                    {
                        synchronizeCommand = new SynchronizeFoldersCommand(
                            this, info);

                        account.Queue.AddCommand(synchronizeCommand, OperationPriority.Sync);
                    }
                }

                // Wait for commands to complete
                if (synchronizeCommand != null)
                {
                    cancellationToken.Register(() => synchronizeCommand.Abort());
                    synchronizeCommand.Wait();

                    if (cancellationToken.IsCancellationRequested)
                    {
                        throw new OperationCanceledException();
                    }
                }
            }
        }

        /// <summary>
        /// Queues no command; returns Moved for folders without the Physical flag and Local for
        /// physical ones.
        /// </summary>
        public MoveResult Move(Folder folder, Folder targetFolder)
        {
            if ((folder.Type & FolderType.Physical) == 0)
            {
                return MoveResult.Moved;
            }
            else
            {
                return MoveResult.Local;
            }
        }

        /// <summary>
        /// Finds every stored folder whose path starts with this folder's path plus its delimiter
        /// and clears its UniqueId, persisting only that field. Example: path /Work with delimiter
        /// / searches for the prefix /Work/.
        /// </summary>
        private void ClearUniqueIdsForSubFolders(Folder folder)
        {
            var repository = account.ItemRepositories.FolderRepository;
            string oldParentPath = folder.dataObject.Path;
            var delimiter = folder.Delimiter; 

            var collection = repository.Find(new QueryDefinition(
                new FolderPathQuery(oldParentPath + delimiter.ToString(), true)))
                .ToList();

            foreach (var item in collection)
            {
                item.UniqueId = null;
                account.ItemRepositories.FolderRepository.ModifyItem(item, "uniqueId");
            }
        }

        /// <summary>
        /// Replaces oldName with newName on every message carrying it, writing in batches of 500 so
        /// each Modify call stores at most 500 items; 1,201 matches give writes of 500, 500 and
        /// 201.
        /// </summary>
        private void RenameCategory(string oldName, string newName)
        {
            var chunks = account.ItemRepositories.MailRepository.Find(new QueryDefinition(new CategoryNameQuery(oldName))).Chunk(500).Select(
                c => c.ToList());

            foreach (var chunk in chunks)
            {
                foreach (var message in chunk)
                {
                    message.CategoryNames.Remove(oldName);
                    message.CategoryNames.Add(newName);
                }

                account.ItemRepositories.MailRepository.Modify(chunk, "categoryNames");
            }
        }

        /// <summary>
        /// Same batching as RenameCategory, but only removes the category name.
        /// </summary>
        private void RemoveCategory(string oldName)
        {
            var chunks = account.ItemRepositories.MailRepository.Find(new QueryDefinition(new CategoryNameQuery(oldName))).Chunk(500).Select(
                c => c.ToList());

            foreach (var chunk in chunks)
            {
                foreach (var message in chunk)
                {
                    message.CategoryNames.Remove(oldName);
                }

                account.ItemRepositories.MailRepository.Modify(chunk, "categoryNames");
            }
        }

        /// <summary>
        /// Renames the folder in local storage first and, when online, queues a RenameFolderCommand
        /// to carry the change to the server. Returns true for non-physical folders without
        /// touching them and false on every other path.
        /// </summary>
        public bool Rename(Folder folder, string newName)
        {
            // Fetched before the physical check; the non-physical path does not use it.
            var info = GetFolderInfo(folder);

            if (!((folder.Type & FolderType.Physical) != 0))
            {
                return true;
            }

            // The name match is case-insensitive and also requires the parent to be the account
            // folder, so only the top-level INBOX is refused; a nested folder with that name can
            // be renamed.
            if (String.Equals(folder.Name, "INBOX", StringComparison.OrdinalIgnoreCase) &&
                folder.ParentFolder.Equals(account.AccountFolder))
            {
                throw new OperationException(account, Resources.Synchronizer.CannotRenameINBOXFolder);
            }

            // A folder tied to a category keeps that category's name aligned with its own path.
            if (folder.AssociatedCategoryName != null)
            {
                string oldName = folder.AssociatedCategoryName;

                // Top-level folders use the new name as is; nested ones use the parent path minus
                // its first character, then the delimiter, then the new name. Example: parent path
                // /Work, delimiter /, new name Q3 gives Work/Q3.
                string newcategoryName = (folder.ParentFolder.Type & FolderType.Root) != 0 ? 
                    (newName) : 
                    ((folder.ParentFolder.dataObject.Path.Substring(1) + folder.Delimiter.ToString()) + newName);

                folder.AssociatedCategoryName = newcategoryName;

                // Messages are re-tagged before the folder record changes; a failure in the folder
                // update below does not undo this.
                RenameCategory(oldName, newcategoryName);
            }


            // Locks are taken as online lock, then commandsLock, then folderLock; Activate,
            // Deactivate and Add take commandsLock inside the online lock in the same order.
            using (var onlineLock = new OnlineLock(this))
            {
                lock (info.commandsLock)
                {
                    lock (info.folderLock)
                    {
                        var originalName = folder.dataObject.Name;

                        // A folder with a pending create command is renamed only locally: no
                        // oldName is recorded and no RenameFolderCommand is queued.
                        if (info.createFolderCommand != null)
                        {
                            try
                            {
                                folder.dataObject.Name = newName;
                                folder.dataObject.UniqueId = null;
                                ClearUniqueIdsForSubFolders(folder);
                                folder.dataObject.Properties.Remove("displayName");
                                account.ItemRepositories.FolderRepository.ModifyItem(
                                     folder.dataObject, "properties", "name", "uniqueId");
                            }
                            catch
                            {
                                // Only Name is restored; any persistence failure here is reported
                                // as a name clash.
                                folder.dataObject.Name = originalName;
                                throw new OperationException(Resources.Synchronizer.FolderWithThisNameAlreadyExists);
                            }

                            return false;
                        }

                        // Renaming an existing folder to its current name does nothing.
                        if (originalName == newName)
                        {
                            return false;
                        }

                        // oldName keeps the name from before the first rename; a later rename
                        // while it is still set leaves it alone, so renaming A to B and then to C
                        // keeps oldName A.
                        bool hasOldName = folder.dataObject.Properties.ContainsKey("oldName");

                        try
                        {
                            if (!hasOldName)
                            {
                                folder.dataObject.Properties["oldName"] = originalName;
                            }
                            folder.dataObject.Name = newName;
                            folder.dataObject.UniqueId = null;
                            ClearUniqueIdsForSubFolders(folder);
                            account.ItemRepositories.FolderRepository.ModifyItem(
                                folder.dataObject, "properties", "name", "uniqueId");               
                        }
                        catch
                        {
                            // Rollback removes oldName only if this call added it, restores Name
                            // and rethrows the original exception.
                            if (!hasOldName)
                            {
                                folder.dataObject.Properties.Remove("oldName");
                            }
                            folder.dataObject.Name = originalName;
                            throw;
                        }
                        
                    }
                    
                    // The local rename stands even offline; in that case no command is queued
                    // here.
                    if (onlineLock.IsOnline)
                    {
                        var command = new RenameFolderCommand(this, info);

                        // Stored under commandsLock so other code can see a rename is pending; the
                        // Completed handler clears it only if it still points at this command, so
                        // a newer rename is not erased.
                        info.renameFolderCommand = command;
                        command.Completed += (s, e) =>
                        {
                            Interlocked.CompareExchange(
                                ref info.renameFolderCommand, null, command);
                        };

                        account.Queue.AddCommand(command);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Property changes are not pushed to the server.
        /// </summary>
        public void UpdateProperties(Folder folder)
        {
        }

        #endregion
        #region IQuotaSynchronizer

        /// <summary>
        /// Queues a GetQuotaCommand at user-initiated priority and passes its QuotaInformation to
        /// completed. Offline, completed runs synchronously with an error and null data.
        /// </summary>
        public void GetQuotaInformationAsync(Folder folder, CancellationToken cancellationToken,
            Action<CompletionEventArgs, QuotaInformation[]> completed)
        {
            var info = GetFolderInfo(folder);

            using (var onlineLock = new OnlineLock(this))
            {
                if (!onlineLock.IsOnline)
                {
                    completed(new CompletionEventArgs(new OperationException(
                        Resources.Synchronizer.UnableToGetQuotaOffline)), null);
                    return;
                }

                var getQuotaCommand = new GetQuotaCommand(this, info);
                account.Queue.AddCommand(getQuotaCommand, OperationPriority.UserInitiated);

                // Cancelling the token aborts the queued command.
                cancellationToken.Register(() => getQuotaCommand.Abort());

                getQuotaCommand.Completed += (sender, eventArgs) =>
                {
                    completed(eventArgs, getQuotaCommand.QuotaInformation);
                };
            }
        }

        #endregion
        #region IAccessControlSynchronizer

        /// <summary>
        /// True only for folders other than the account folder, when cached capabilities advertise
        /// ACL support and the synchronizer is currently online. With no cached capabilities it
        /// returns false.
        /// </summary>
        public bool HasAcl(Folder folder)
        {
            if (folder.Equals(account.AccountFolder))
            {
                return false;
            }

            var capabilities = account.cachedCapabilities;

            if (capabilities == null || !capabilities.HasCapability(
                ImapCapabilities.BasicCapabilities.Acl))
            {
                return false;
            }

            // This is the onlineLock field, not the OnlineLock type used elsewhere; it guards the
            // read of the online flag.
            lock (onlineLock)
            {
                return online;
            }
        }

        /// <summary>
        /// Same online check and queuing pattern as quota retrieval; the restrictions passed back
        /// are always GrantOnly, whatever the server returns.
        /// </summary>
        public void GetAclAsync(Folder folder, CancellationToken cancellationToken, Action<CompletionEventArgs,
            PrivilegeMap, Restrictions, AccessControlList> completed)
        {
            var info = GetFolderInfo(folder);

            using (var onlineLock = new OnlineLock(this))
            {
                if (!onlineLock.IsOnline)
                {
                    completed(new CompletionEventArgs(new OperationException(
                        Resources.Synchronizer.UnableToGetAclOffline)), null, null, null);
                    return;
                }

                var getAclCommand = new GetAclCommand(this, info);
                account.Queue.AddCommand(getAclCommand, OperationPriority.UserInitiated);

                cancellationToken.Register(() => getAclCommand.Abort());

                getAclCommand.Completed += (sender, eventArgs) =>
                {
                    completed(eventArgs, getAclCommand.PrivilegeMap, new Restrictions(Restriction.GrantOnly), getAclCommand.AccessControlList);
                };
            }
        }

        /// <summary>
        /// An empty or null search returns an empty list at once. Otherwise the first child account
        /// of the binding account that supports address lookup is queried. Without such an account,
        /// the search string itself becomes the single principal, used as both name and display
        /// name.
        /// </summary>
        public void GetPrincipalsAsync(Folder folder, string searchString,
            CancellationToken cancellationToken, Action<CompletionEventArgs, IList<PrincipalReference>> completed)
        {
            if (String.IsNullOrEmpty(searchString))
            {
                completed(new CompletionEventArgs(CompletionStatus.Completed), new PrincipalReference[0]);
                return;
            }

            if (account.BindingAccount != null)
            {
                foreach (var childAccount in account.BindingAccount.Accounts)
                {
                    var addressBookAccount = childAccount as IAddressLookupAccount;

                    if (addressBookAccount != null)
                    {
                        addressBookAccount.LookupAddressesAsync(AddressType.Email, searchString, cancellationToken,
                            (e, lookupList) =>
                        {
                            var principals = new List<PrincipalReference>();

                            // No results fall back to the search string; results without any
                            // address are skipped, so a non-empty result list can still yield an
                            // empty principal list.
                            if (lookupList.Length > 0)
                            {
                                foreach (var lookup in lookupList)
                                {
                                    if (lookup.Addresses.Length > 0)
                                    {
                                        // Only each result's first address is used, with the first
                                        // seven characters of its string form dropped.
                                        string address = lookup.Addresses[0].ToString().Substring(7);

                                        principals.Add(new PrincipalReference(new Principal(address, lookup.DisplayName)));
                                    }
                                }
                            }
                            else
                            {
                                principals.Add(new PrincipalReference(new Principal(searchString, searchString)));
                            }

                            completed(e, principals);
                        });

                        // Only one lookup account is queried; the method returns before the lookup
                        // completes, and completed runs from the lookup callback.
                        return;
                    }
                }
            }

            completed(new CompletionEventArgs(CompletionStatus.Completed),
                new PrincipalReference[] { new PrincipalReference(new Principal(searchString, searchString)) });
        }

        /// <summary>
        /// Same pattern as GetAclAsync, but the update is queued with no explicit priority
        /// argument.
        /// </summary>
        public void SetAclAsync(Folder folder, AccessControlList acl, CancellationToken cancellationToken,
            Action<CompletionEventArgs> completed)
        {
            var info = GetFolderInfo(folder);

            using (var onlineLock = new OnlineLock(this))
            {
                if (!onlineLock.IsOnline)
                {
                    completed(new CompletionEventArgs(new OperationException(Resources.Synchronizer.UnableToSetAclOffline)));
                    return;
                }

                var updateAclCommand = new UpdateAclCommand(this, info, acl);

                account.Queue.AddCommand(updateAclCommand);

                cancellationToken.Register(() => updateAclCommand.Abort());

                updateAclCommand.Completed += (sender, eventArgs) =>
                {
                    completed(eventArgs);
                };
            }
        }

        #endregion
        #region ISharingSynchronizer

        /// <summary>
        /// Sharing is not offered here; Share reports Faulted whenever a callback is given.
        /// </summary>
        public bool HasSharing(Folder folder)
        {
            return false;
        }

        public void Share(Folder folder, AccessControlEntry ace, string subject,
            CancellationToken cancellationToken, Action<CompletionEventArgs> completed)
        {
            if (completed != null)
            {
                completed(new CompletionEventArgs(CompletionStatus.Faulted));
            }
        }

        /// <summary>
        /// Parses the server-request header only when the configured server type matches and the
        /// header is present. The folder and user parameters are URL-unescaped, with a missing
        /// parameter treated as an empty string. Every other case completes with null info.
        /// </summary>
        public void GetSharingInvitationInfo(MailItem invitationMessage,
            CancellationToken cancellationToken, Action<CompletionEventArgs, FolderSharingInvitationInfo> completed)
        {
            if (account.IMAPConfiguration.ServerType == ImapServerType.IceWarp)
            {
                if (invitationMessage.Headers.ContainsKey("X-IceWarp-Server-Request"))
                {
                    var header = invitationMessage.Headers["X-IceWarp-Server-Request"];

                    var parser = new Mail.HeaderParser(header);

                    var parameters = parser.ReadParameters();

                    completed(
                        new CompletionEventArgs(CompletionStatus.Completed),
                        new FolderSharingInvitationInfo()
                        {
                            Name = Uri.UnescapeDataString(parameters["folder"] ?? ""),
                            User = Uri.UnescapeDataString(parameters["user"] ?? "")
                        });

                    return;
                }
            }

            completed(new CompletionEventArgs(CompletionStatus.Completed), null);
        }

        /// <summary>
        /// Requests the url parameter from the server-request header, then resynchronizes the
        /// account's subfolders at Full priority. The downloaded data is not read. There is no
        /// server-type check here, and without the header completed is never called.
        /// </summary>
        public void AcceptSharingInvitation(MailItem invitationMessage,
            CancellationToken cancellationToken, Action<CompletionEventArgs, Folder> completed)
        {
            if (invitationMessage.Headers.ContainsKey("X-IceWarp-Server-Request"))
            {
                var header = invitationMessage.Headers["X-IceWarp-Server-Request"];

                var parser = new Mail.HeaderParser(header);

                var parameters = parser.ReadParameters();

                var uri = new Uri(parameters["url"]);

                var httpRequest = new WebClient();

                // Account credentials are attached only when the URL host matches the configured
                // IMAP host, compared case-insensitively; other hosts are requested without them.
                if (uri.Host.Equals(account.IMAPConfiguration.Host, StringComparison.InvariantCultureIgnoreCase))
                {
                    httpRequest.Credentials = account.Credentials.GetCredentials(uri, true);
                }

                httpRequest.DownloadDataCompleted += (token, e) =>
                {
                    if (e.Error != null)
                    {
                        completed(new CompletionEventArgs(e.Error), null);
                        return;
                    }

                    // A download error is passed straight to completed; on success the subfolder
                    // sync's result becomes the completion, with a null folder.
                    SynchronizeSubfolders(account.AccountFolder,
                        SynchronizationPriority.Full,
                        c => completed(c, null));
                };

                httpRequest.DownloadDataAsync(uri);
            }
        }

        #endregion
        #region Synchronize and Activate

        /// <summary>
        /// Stores the command in info so DeactivateInternal can find and abort it; the Completed
        /// handler empties that slot.
        /// </summary>
        private void ActivateInternal(FolderInfo info)
        {
            var command = new ActivateFolderCommand(this, info);
            info.activateFolderCommand = command;

            command.Completed += (s, e) =>
                Interlocked.Exchange(ref info.activateFolderCommand, null);

            account.Queue.AddCommand(command, OperationPriority.UserInitiated);
        }

        /// <summary>
        /// Releases the folder's idle connection, waiting for a pending activation command to
        /// finish if there is one. The Exchange on isActivated resets it to 0 and releases only if
        /// it was nonzero, so the release happens at most once even if the handler runs more than
        /// once.
        /// </summary>
        private void DeactivateInternal(FolderInfo info)
        {
            EventHandler<CompletionEventArgs> releaseConnection = (a, c) =>
            {
                if (Interlocked.Exchange(ref info.isActivated, 0) != 0)
                {
                    account.ConnectionPool.ReleaseIdleConnection(info.Folder);
                }
            };

            var oldCommand = Interlocked.Exchange(
                ref info.activateFolderCommand, null);                
    
            // A pending activation is aborted and the release is deferred to its completion; with
            // none pending, the release runs immediately.
            if (oldCommand != null)
            {
                oldCommand.Abort();
                oldCommand.Completed += releaseConnection;
            }
            else
            {
                releaseConnection(null, null);
            }
        }

        /// <summary>
        /// Activation is reference-counted: only the call that raises activationCount from 0 to 1
        /// starts an activation command and adds the folder to watchedFolders. Offline, that first
        /// call still adds the folder to watchedFolders but queues no command.
        /// </summary>
        public void Activate(Folder folder)
        {
            if ((folder.Type & FolderType.Physical) == 0)
            {
                return;
            }

            var info = GetFolderInfo(folder);

            using (var onlineLock = new OnlineLock(this))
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
        /// Mirrors Activate: only the call that brings activationCount from 1 to 0 deactivates and
        /// removes the folder from watchedFolders; offline, the removal happens without
        /// DeactivateInternal.
        /// </summary>
        public void Deactivate(Folder folder)
        {
            if ((folder.Type & FolderType.Physical) == 0)
            {
                return;
            }

            var info = GetFolderInfo(folder);

            using (var onlineLock = new OnlineLock(this))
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
        /// Chooses one of three actions: start a new SynchronizeMessagesCommand, move an existing
        /// one up the queue, or queue a NoopCommand. The start decision is made under messagesLock;
        /// queuing happens under the OnlineLock.
        /// </summary>
        private void Synchronize(Folder folder, SynchronizationPriority priority, OfflineSynchronizationMode mode,
            bool forceNoop, Action<CompletionEventArgs> completed)
        {
            var info = GetFolderInfo(folder);
            bool start = false;

            if (folder == null)
            {
                throw new ArgumentNullException("folder");
            }

            SynchronizeMessagesCommand command;

            lock (info.messagesLock)
            {
                // Starting new synchronization if old one is no longer working with new messages
                command = info.synchronizeCommand;

                // Urgent always starts a new command, even while one is running, and replaces
                // info.synchronizeCommand.
                if (priority == SynchronizationPriority.Urgent) // Force sync
                {
                    start = true;
                }
                else if (info.hasNewMessages || !info.SynchronizedContent)
                {
                    // A non-urgent start also needs no command in progress and requires that the
                    // account's queue is not SynchronizationQueue.Current.
                    if (command == null && account.Queue != SynchronizationQueue.Current)
                    {
                        start = true;
                    }
                }
            }

            using (var onlineLock = new OnlineLock(this))
            {
                // Offline, a callback receives Faulted and the start decision above is dropped.
                if (!onlineLock.IsOnline)
                {
                    if (completed != null)
                    {
                        completed(new CompletionEventArgs(CompletionStatus.Faulted));
                    }

                    return;
                }

                // Instant and Full map to NotifyOnly; all other priorities, Urgent included, map
                // to Sync.
                var operationPriority = (priority == SynchronizationPriority.Instant ||
                    priority == SynchronizationPriority.Full) ? OperationPriority.NotifyOnly : OperationPriority.Sync;

                if (start)
                {
                    command = new SynchronizeMessagesCommand(this, mode, info);

                    // Clears the slot only if it still holds this command, so an older command
                    // finishing does not erase an Urgent replacement.
                    command.Completed += (s, e) =>
                    {
                        Interlocked.CompareExchange(
                            ref info.synchronizeCommand, null, command);
                    };

                    if (completed != null)
                    {
                        command.Completed += (sender, e) =>
                        {
                            completed(e);
                        };
                    }

                    info.synchronizeCommand = command;
                    account.Queue.AddCommand(command, operationPriority);
                }
                else if (command != null)
                {
                    // An existing command is reprioritized only for Sync priority; NotifyOnly
                    // requests leave it where it is.
                    if (operationPriority == OperationPriority.Sync)
                    {
                        account.Queue.PrioritizeCommand(command, operationPriority);
                    }
                }
                else
                {
                    // With nothing to sync and no command running, a NoopCommand is queued;
                    // forceNoop is passed through to it.
                    Command noopCommand = new NoopCommand(this, info, forceNoop);

                    if (completed != null)
                    {
                        noopCommand.Completed += (sender, e) =>
                        {
                            completed(e);
                        };
                    }

                    account.Queue.AddCommand(noopCommand, operationPriority);
                }
            }
        }

        /// <summary>
        /// Uses the offline mode of the folder's offline synchronization root and never forces the
        /// noop.
        /// </summary>
        public void Synchronize(Folder folder, SynchronizationPriority priority, Action<CompletionEventArgs> completed)
        {
            Synchronize(folder, priority, folder.OfflineSynchronizationRoot.OfflineSynchronizationMode, false, completed);
        }

        #endregion
        #region Drafts

        /// <summary>
        /// Appends only items whose OldFolderId is 0; other items are ignored. The 'i' access right
        /// is checked before the online check, so a missing right throws even offline. Offline, or
        /// with no eligible items, nothing is queued.
        /// </summary>
        public void Add(Folder folder, IEnumerable<IMailRepositoryItem> items)
        {
            var list = new List<IMailRepositoryItem>();

            foreach (var item in items)
            {
                if (item.OldFolderId == 0)
                {
                    list.Add(item);
                }
            }

            var info = GetFolderInfo(folder);

            info.VerifyAccessRights('i');

            using (var onlineLock = new OnlineLock(this))
            {
                if (!onlineLock.IsOnline)
                {
                    return;
                }

                lock (info.commandsLock)
                {
                    if (list.Count > 0)
                    {
                        var command = new AppendCommand(
                            this, info, list);

                        account.Queue.AddCommand(command);
                    }
                }
            }
        }

        #endregion
    }
}
