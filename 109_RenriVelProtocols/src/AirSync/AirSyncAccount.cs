/*
 * Implements an AirSync account on top of SynchronizableAccount. One folder synchronizer and three
 * item synchronizers (contacts, calendar, tasks) are created per account and handed out by folder
 * type. Special folders are identified by relative paths held in AirSyncAccountConfiguration;
 * these paths are appended to the account folder's path to map between folders and
 * SpecialFolderType values. Going online captures the server and wraps the item synchronizers'
 * GoOnline calls between the folder synchronizer's pre and post steps; going offline shuts them
 * down in reverse order. A synchronization first refreshes the account folder's subfolders and,
 * only if that succeeds, synchronizes whichever special folders already exist.
 */
namespace RenriVel.Protocols.AirSync
{
    using System;
    using System.Collections.Generic;
    using RenriVel.Accounts;
    using RenriVel.Commands;
    using RenriVel.Protocols.Common;
    using RenriVel.Storage.Application;
    using RenriVel.Storage.Data;
    using RenriVel.Storage.Synchronization;
    using System.Threading;
    
    public sealed class AirSyncAccount : SynchronizableAccount
    {
        /// <summary>
        /// The same four synchronizer instances serve every folder of this account; each is built
        /// with this account and lives as long as it does.
        /// </summary>
        private readonly AirSyncFolderSynchronizer folderSynchronizer;
        private AirSyncContactSynchronizer contactSynchronizer;
        private AirSyncCalendarSynchronizer calendarSynchronizer;
        private	AirSyncTaskSynchronizer	taskSynchronizer;
        
        /// <summary>
        /// Copied from the configuration in GoOnlineInt, so an edit to the configured server takes
        /// effect at the next go-online.
        /// </summary>
        internal string server;
 
                
        public AirSyncAccount(DataStore dataStore, IBindingAccount bindingAccount, AirSyncAccountConfiguration configuration, IInteractionController controller)
            : base(dataStore, bindingAccount, configuration, controller)
        {
            this.folderSynchronizer = new AirSyncFolderSynchronizer(this);
            this.contactSynchronizer = new AirSyncContactSynchronizer(this);
            this.calendarSynchronizer = new AirSyncCalendarSynchronizer(this);
            this.taskSynchronizer = new AirSyncTaskSynchronizer(this);
        }
        
        /// <summary>
        /// Every folder shares the one folder synchronizer; the folder argument is not consulted.
        /// </summary>
        public override IFolderSynchronizer GetFolderSynchronizer(Folder folder)
        {
            return this.folderSynchronizer;
        }
        
        public override IItemSynchronizer<ItemT> GetItemSynchronizer<ItemT>(Folder folder, FolderType resourceType)
        {
            // Chooses by the requested folder type. The as-cast yields null when the chosen
            // synchronizer doesn't implement IItemSynchronizer for the requested ItemT, and any
            // other folder type also gets null, so callers must handle a null result.
            if (resourceType == FolderType.Contact)
            {
                return this.contactSynchronizer as IItemSynchronizer<ItemT>;
            }
            else if (resourceType == FolderType.Calendar)
            {
                return this.calendarSynchronizer as IItemSynchronizer<ItemT>;
            }
            else if (resourceType == FolderType.Task)
            {
    
                return this.taskSynchronizer as IItemSynchronizer<ItemT>;
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// Lazy iterator: the account folder is the single home set for every folder type, and it
        /// is read only when enumeration starts.
        /// </summary>
        public override IEnumerable<Folder> GetHomeSet(FolderType folderType)
        {
            yield return this.AccountFolder;
        }

        /// <summary>
        /// Maps a special folder type to its path relative to the account folder, as stored in the
        /// configuration; types other than these three, and paths not yet configured, give null.
        /// </summary>
        private string GetSpecialFolderAccountPath(SpecialFolderType type)
        {
            switch (type)
            {
                case SpecialFolderType.Contacts:
                    return AirSyncConfiguration.ContactsPath;
                case SpecialFolderType.Calendar:
                    return AirSyncConfiguration.CalendarPath;
                case SpecialFolderType.Tasks:
                    return AirSyncConfiguration.TasksPath;
                default:
                    return null;
            }
        }
        
        public override string GetSpecialFolderPath(SpecialFolderType type)
        {
            Folder accountFolder = this.AccountFolder;
            if (accountFolder == null)
            {
                return null;
            }

            string accountFolderPath = accountFolder.Path;
            string accountPath = GetSpecialFolderAccountPath(type);
            if (accountPath == null)
            {
                return null;
            }
            
            
            // Plain concatenation with no delimiter added, so the configured relative path has to
            // carry its own leading delimiter, matching how GetSpecialFolderType strips the
            // prefix.
            return accountFolderPath + accountPath;
        }

        public override Folder GetSpecialFolder(SpecialFolderType type, bool create)
        {
            string accountPath = GetSpecialFolderAccountPath(type);
            if (accountPath == null)
            {
                return null;
            }

            // The cache is looked up by the configured relative path.
            Folder folder = this.FolderCache.GetFolder(accountPath);

            // A cached folder is accepted only if its type flags include the matching type.
            // Otherwise, with create set, a new folder of that type is made using the account
            // folder's delimiter; without create, the method falls through to null.
            switch (type)
            {
                case SpecialFolderType.Contacts:
                    if (folder != null && (folder.Type & FolderType.Contact) != 0)
                    {
                        return folder;
                    }
                    if (create)
                    {
                        return CreateSpecialFolder(accountPath, this.AccountFolder.Delimiter, FolderType.Contact);
                    }
                    break;
                case SpecialFolderType.Calendar:
                    if (folder != null && (folder.Type & FolderType.Calendar) != 0)
                    {
                        return folder;
                    }
                    if (create)
                    {
                        return CreateSpecialFolder(accountPath, this.AccountFolder.Delimiter, FolderType.Calendar);
                    }
                    break;
                case SpecialFolderType.Tasks:
                    if (folder != null && (folder.Type & FolderType.Task) != 0)
                    {
                        return folder;
                    }
                    if (create)
                    {
                        return CreateSpecialFolder(accountPath, this.AccountFolder.Delimiter, FolderType.Task);
                    }
                    break;
            }

            return null;
        }
        
        public override SpecialFolderType GetSpecialFolderType(Folder folder)
        {
            // A disposed account claims no special folders.
            if (this.IsDisposed)
            {
                return SpecialFolderType.None;
            }
            
            string path = folder.Path;
            string accountPath = this.AccountFolder.Path + this.AccountFolder.Delimiter.ToString();
            
            // Folders outside the account folder are never special, and neither is the account
            // folder itself, since it lacks the trailing delimiter.
            if (!path.StartsWith(accountPath))
            {
                return SpecialFolderType.None;
            }
            
            // Worked example: account folder "/acct" with delimiter '/' and folder
            // "/acct/Contacts". The prefix is "/acct/" (6 chars), so Substring(5) keeps
            // "/Contacts" with its leading delimiter, which is then compared with the configured
            // relative paths.
            path = path.Substring(accountPath.Length - 1);
            
            // Checked in the order Contacts, Calendar, Tasks with a case-insensitive comparison,
            // so if two configured paths differ only in case, the earlier type wins.
            foreach (SpecialFolderType specialFolderType in new SpecialFolderType[] { SpecialFolderType.Contacts, SpecialFolderType.Calendar, SpecialFolderType.Tasks })
            {
                string specialFolderPath = GetSpecialFolderAccountPath(specialFolderType);
                if (path.Equals(specialFolderPath, StringComparison.OrdinalIgnoreCase))
                {
        	        return specialFolderType;
                }
            }
            
            return SpecialFolderType.None;
        }
        
        internal void ChangeSpecialFolder(SpecialFolderType type, string newPath)
        {
            var oldPath = GetSpecialFolderAccountPath(type);
            // object.Equals treats two nulls as equal, so clearing an already-unset path does
            // nothing and raises nothing.
            if (object.Equals(oldPath, newPath))
            {
                return;
            }

            // Each setter raises its own PropertyChanged on the configuration before the
            // account-level notification below.
            switch (type)
            {
                case SpecialFolderType.Contacts:
                    this.AirSyncConfiguration.ContactsPath = newPath;
                    break;
                case SpecialFolderType.Calendar:
                    this.AirSyncConfiguration.CalendarPath = newPath;
                    break;
                case SpecialFolderType.Tasks:
                    this.AirSyncConfiguration.TasksPath = newPath;
                    break;
            }
            
            var accountFolderPath = this.AccountFolder.Path;
            // Listeners get full paths built the same way as in GetSpecialFolderPath, with null
            // kept for an unset old or new path.
            this.OnSpecialFolderPathChanged(type, oldPath == null ? null : accountFolderPath + oldPath, newPath == null ? null : accountFolderPath + newPath);
        }
        
        public override bool SupportsAttachments(ItemType itemType)
        {
         	return itemType == ItemType.Event;
        }
        
        
        public AirSyncAccountConfiguration AirSyncConfiguration
        {
            get
            {
                return (AirSyncAccountConfiguration)this.Configuration;
            }
        }
        
        /// <summary>
        /// Order matters: the folder synchronizer's pre step runs before the item synchronizers
        /// come online and its post step runs after them. Synchronization is requested only after
        /// all four have been brought online.
        /// </summary>
        protected override void GoOnlineInt()
        {
            this.server = this.AirSyncConfiguration.Server;
            this.folderSynchronizer.GoOnlinePre();
            this.contactSynchronizer.GoOnline();
            this.calendarSynchronizer.GoOnline();
            this.taskSynchronizer.GoOnline();
            
            this.folderSynchronizer.GoOnlinePost();
            
            this.Synchronize(SynchronizationPriority.New);
        }
        
        protected override void GoOfflineInt(OfflineReason reason)
        {
            // Shut down in the reverse order of GoOnlineInt, with the folder synchronizer last.
            this.taskSynchronizer.GoOffline();
            this.calendarSynchronizer.GoOffline();
            this.contactSynchronizer.GoOffline();
            this.folderSynchronizer.GoOffline();
        }
        
        public override AccountType AccountType
        {
            get
            {
                return AccountType.AirSync;
            }
        }
        
        public override void Synchronize(SynchronizationPriority priority)
        {
            this.RunIfOnline(() =>
            {
                // The account folder's subfolders are synchronized first, so the special folder
                // lookups in the callback run against the refreshed folder list; the callback acts
                // only on successful completion.
                this.folderSynchronizer.SynchronizeSubfolders(this.AccountFolder, priority, e =>
                {
                	if (e.CompletionStatus == CompletionStatus.Successful)
                	{
                        // create is false, so missing special folders are skipped rather than
                        // created, and each existing one is synchronized at Urgent priority
                        // regardless of the priority passed in.
                        var calendarFolder = this.GetSpecialFolder(SpecialFolderType.Calendar, false);
                        if (calendarFolder != null)
                        {
	               	        calendarFolder.Synchronize(SynchronizationPriority.Urgent);
                        }

                        var contactFolder = this.GetSpecialFolder(SpecialFolderType.Contacts, false);
                        if (contactFolder != null)
                        { 
	               	        contactFolder.Synchronize(SynchronizationPriority.Urgent);
                        }

                        var tasksFolder = this.GetSpecialFolder(SpecialFolderType.Tasks, false);
                        if (tasksFolder != null)
                        { 
	               	        tasksFolder.Synchronize(SynchronizationPriority.Urgent);
                        }
					}
                });
            }, null);
        }

        internal void Provision(WorkerStatus status, CancellationToken cancellationToken)
        {
            // Provisioning is delegated to the folder synchronizer with the caller's status and
            // cancellation token.
            this.folderSynchronizer.Provision(status, cancellationToken);
        }
    }
}
