/*
 * Base for mail accounts that either own a folder tree or share the storage of the fallback mail
 * account. The configuration flag UseSeparateFolderTree chooses the path. With it, storage setup
 * and teardown go to the base class. Without it, the account takes the fallback account's
 * repositories, folder cache and root, and only writes and later removes its own account name
 * file. The UIDs "Local Folders", "Search Folders" and "Archive" get special account types, folder
 * paths and special-folder handling. The class also keeps per-address signing and encryption
 * presets in the configuration and serves search folders through an aggregated view provider.
 */
using System;
using System.Collections.Generic;
using System.IO;
using RenriVel.Schedule;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using RenriVel.Schedule.Itip;
using RenriVel.Security;
using RenriVel.Settings;

namespace RenriVel.Accounts.Mail
{
    public abstract class MailAccount : BindingAccountBase, ISearchViewProvider
    {
        /// <summary>
        /// The same interaction controller the base receives; ListAdvancedParameters reads from it.
        /// </summary>
        protected IInteractionController Controller { get; private set; }

        protected MailAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, MailAccountConfiguration config, IInteractionController interactionController)
            : base(localDataStore, roamingDataStore, bindingAccount, config, interactionController)
        {
            this.Controller = interactionController;
        }

        #region Storage

        /// <summary>
        /// In the shared case the three storage fields hold the fallback account's objects, so both
        /// accounts read and write the same folders.
        /// </summary>
        protected override void InitializeStorage()
        {
            if (this.MailConfiguration.UseSeparateFolderTree)
            {
                base.InitializeStorage();
            }
            else
            {
                var fallback = this.AccountManager.FallbackMailAccount;

                // The name file is written under the roaming store, and acnLocation changes only
                // when CreateAccountNameFile reports success.
                if (BindingAccountBase.CreateAccountNameFile(this.roamingDataStore.Location, this, out var newAcnLocation))
                    this.acnLocation = newAcnLocation;

                this.itemRepositories = fallback.itemRepositories;
                this.folderCache = fallback.folderCache;
                this.accountRoot = fallback.accountRoot;
            }
        }

        /// <summary>
        /// Accounts sharing the fallback tree get no special folders here, and the search and
        /// archive trees are skipped too.
        /// </summary>
        protected override void InitializeSpecialFolders()
        {
            if (this.MailConfiguration.UseSeparateFolderTree)
            {
                var uid = this.MailConfiguration.ConfigurationUID;

                if (uid != "Search Folders" &&
                    uid != "Archive")
                {
                    base.InitializeSpecialFolders();

                    // The local folders account also gets calendar, contacts, tasks and notes
                    // folders, requested from the base with true as second argument.
                    if (this.MailConfiguration.ConfigurationUID == "Local Folders")
                    {
                        base.GetSpecialFolder(SpecialFolderType.Calendar, true);
                        base.GetSpecialFolder(SpecialFolderType.Contacts, true);
                        base.GetSpecialFolder(SpecialFolderType.Tasks, true);
                        base.GetSpecialFolder(SpecialFolderType.Notes, true);
                    }
                }
            }
        }

        protected abstract void OnPerformScheduling(
            IScheduleObject scheduleObject,
            bool newObject,
            ItipAction action,
            ItipContext context,
            bool showUI);

        #endregion

        /// <summary>
        /// Base teardown runs only for a separate tree; a shared account leaves storage alone
        /// because its repositories and cache belong to the fallback account.
        /// </summary>
        protected override void UninitializeStorage(bool deleteRepositories)
        {
            if (this.MailConfiguration.UseSeparateFolderTree)
            {
                base.UninitializeStorage(deleteRepositories);
                return;
            }

            // Deletes the account's *.acn files and then the directory. Directory.Delete without
            // recursion throws IOException if other entries remain; that is swallowed, so the
            // directory stays.
            if (deleteRepositories)
            {
                var accountRepositoryPath = Path.Combine(this.roamingDataStore.Location, this.GetAccountRepositoryPath());

                if (Directory.Exists(accountRepositoryPath))
                {
                    try
                    {
                        foreach (var accountNameFile in Directory.EnumerateFiles(accountRepositoryPath, "*.acn"))
                        {
                            File.Delete(accountNameFile);
                        }

                        Directory.Delete(accountRepositoryPath);
                    }
                    catch (IOException)
                    {}
                }
            }
        }

        #region AccountType

        /// <summary>
        /// UID checks come first: "Local Folders" and "Search Folders" give LocalFolders and
        /// "Archive" gives Archive. Any other UID with a separate folder tree is also Archive, and
        /// the rest use the base type.
        /// </summary>
        public override AccountType AccountType
        {
            get
            {
                var configUid = this.config.ConfigurationUID;

                if (configUid == "Local Folders" || configUid == "Search Folders")
                    return AccountType.LocalFolders;

                if (this.config.ConfigurationUID == "Archive")
                    return AccountType.Archive;

                return this.MailConfiguration.UseSeparateFolderTree ? AccountType.Archive : base.AccountType;
            }
        }

        #endregion

        /// <summary>
        /// Fixed absolute paths under /Local Folders for the listed types; other types use the base
        /// paths.
        /// </summary>
        protected override string GetLocalSpecialFolderPath(SpecialFolderType type)
        {
            switch (type)
            {
                case SpecialFolderType.Calendar:
                    return "/Local Folders/Calendar";
                
                case SpecialFolderType.Contacts:
                    return "/Local Folders/Contacts";
                
                case SpecialFolderType.Tasks:
                    return "/Local Folders/Tasks";
                
                case SpecialFolderType.Notes:
                    return "/Local Folders/Notes";
                
                case SpecialFolderType.Archive:
                    return "/Local Folders/Archive";
                
                default:
                    return base.GetLocalSpecialFolderPath(type);
            }
        }

        /// <summary>
        /// Strips the account root path plus delimiter, with the prefix matched ignoring case.
        /// Example: root /Local Folders with delimiter / and path /local folders/Calendar gives rel
        /// Calendar, which maps to Calendar only in the "Local Folders" account.
        /// </summary>
        protected override SpecialFolderType GetLocalSpecialFolderType(string? path)
        {
            if (String.IsNullOrWhiteSpace(path) || this.accountRoot == null)
                return SpecialFolderType.None;

            var accountRootPath = this.accountRoot.Path + this.accountRoot.Delimiter;
            if (!path.StartsWith(accountRootPath, StringComparison.OrdinalIgnoreCase))
                return SpecialFolderType.None;

            var rel = path.Substring(accountRootPath.Length);

            // The relative name must match exactly, case included; a nested path such as
            // Calendar/Old goes to the base. These four names in any other account return None
            // without asking the base.
            switch (rel)
            {
                case "Calendar":
                    if (this.config.ConfigurationUID == "Local Folders")
                        return SpecialFolderType.Calendar;
                    break;
                
                case "Contacts":
                    if (this.config.ConfigurationUID == "Local Folders")
                        return SpecialFolderType.Contacts;
                    break;
                
                case "Tasks":
                    if (this.config.ConfigurationUID == "Local Folders")
                        return SpecialFolderType.Tasks;
                    break;
                
                case "Notes":
                    if (this.config.ConfigurationUID == "Local Folders")
                        return SpecialFolderType.Notes;
                    break;
                
                default:
                    return base.GetLocalSpecialFolderType(path);
            }

            return SpecialFolderType.None;
        }

        /// <summary>
        /// Compares only the characters after the leading slash, up to each name's length, so a
        /// path such as /Archive/Old counts as an account path; anything else is left to the base.
        /// </summary>
        protected override bool CheckAccountPath(string folderPath)
        {
            if (!String.IsNullOrEmpty(folderPath) && folderPath[0] == '/')
            {
                if (String.Compare(folderPath, 1, "Local Folders", 0, 13) == 0) return true;
                if (String.Compare(folderPath, 1, "Archive", 0, 7) == 0) return true;
                if (String.Compare(folderPath, 1, "Search Folders", 0, 14) == 0) return true;
            }

            return base.CheckAccountPath(folderPath);
        }

        /// <summary>
        /// Drafts in the local folders account gets the LocalFolder, LocalOnlyFolder and
        /// TrackFolders flags; other cases use the base flags.
        /// </summary>
        protected override FolderType GetFolderType(SpecialFolderType type)
        {
            if (type == SpecialFolderType.Drafts && this.config.ConfigurationUID == "Local Folders")
                return   FolderType.LocalFolder | FolderType.LocalOnlyFolder
                       | FolderType.TrackFolders
                       ;

            return base.GetFolderType(type);
        }

        #region ScheduleDecorator

        /// <summary>
        /// The arguments are not examined; scheduling depends only on the account not being
        /// disposed and being able to send.
        /// </summary>
        public override bool CanSchedule(IScheduleObject scheduleObject, bool newObject, ItipAction action)
        {
            return !this.IsDisposed && this.CanSend;
        }

        /// <summary>
        /// Forwards to the OnPerformScheduling hook that each subclass implements.
        /// </summary>
        public override void PerformScheduling(IScheduleObject scheduleObject, bool newObject, ItipAction action, ItipContext context, bool showUI)
        {
            this.OnPerformScheduling(scheduleObject, newObject, action, context, showUI);
        }

        #endregion

        #region Signing / Encryption settings

        /// <summary>
        /// An address with no stored preset gets one built from the defaults in settings; it is
        /// returned but not stored.
        /// </summary>
        public SigningEncryptionPreset GetSigningEncryptionPreset(string address, IEncryptionSettings settings)
        {
            if (!this.MailConfiguration.SigningEncryptionPresets.ContainsKey(address))
            {
                var preset = new SigningEncryptionPreset(settings.SignByDefault, settings.EncryptByDefault, settings.IncludeCertificatesByDefault, null, null, null);

                return preset;
            }

            return this.MailConfiguration.SigningEncryptionPresets[address];
        }

        /// <summary>
        /// Writes only when the address is missing or the stored preset differs by Equals.
        /// </summary>
        public void SetSigningEncryptionPreset(string address, SigningEncryptionPreset preset)
        {
            if (this.MailConfiguration.SigningEncryptionPresets.ContainsKey(address))
            {
                if (!this.MailConfiguration.SigningEncryptionPresets[address].Equals(preset))
                    this.MailConfiguration.SigningEncryptionPresets[address] = preset;
            }
            else
            {
                this.MailConfiguration.SigningEncryptionPresets[address] = preset;
            }
        }

        private void CleanupSigningEncryptionPresets()
        {
            // no cleanup necessary any more.
        }

        #endregion

        #region Accessing account settings

        public MailAccountConfiguration? MailConfiguration => this.config as MailAccountConfiguration;

        #endregion

        #region ISearchViewProvider

        /// <summary>
        /// The aggregated provider is built over the AccountManager and starts with just this
        /// search folder.
        /// </summary>
        IViewProvider ISearchViewProvider.CreateViewProvider(Folder searchFolder)
        {
            var viewProvider = new AggregatedViewProvider(this.AccountManager);
            viewProvider.Add(searchFolder);
            return viewProvider;
        }

        /// <summary>
        /// Expects a provider made by CreateViewProvider; any other IViewProvider makes the cast
        /// throw InvalidCastException.
        /// </summary>
        void ISearchViewProvider.UpdateViewProvider(IViewProvider viewProvider, Folder searchFolder)
        {
            ((AggregatedViewProvider)viewProvider).ClearAndAdd(searchFolder);
        }

        /// <summary>
        /// The path is resolved by the binding account, not by this account's own folder tree.
        /// </summary>
        Folder? ISearchViewProvider.ResolvePath(string folderPath)
        {
            return this.bindingAccount.GetFolder(folderPath);
        }

        #endregion

        public bool CatchAllEnabled => this.MailConfiguration.CatchAllEnabled;

        public List<string> ListAdvancedParameters() => this.Controller.AdvancedParameters;

        /// <summary>
        /// The cast throws InvalidCastException when the binding account is not an AccountManager.
        /// </summary>
        protected AccountManager AccountManager => (AccountManager) this.bindingAccount; // it better be an AccountManager today
    }
}
