/*
 * Carries one IMAP account read from version 6 data and maps it in Update to a single current
 * ImapAccountConfiguration. Deserialization fills the fields, since the type is [Serializable] and
 * its constructor is empty and protected. The getters expose the fields with two adjustments:
 * folder autodetection is the inverse of the stored manual flag, and missing notification settings
 * read as an empty collection. Update combines these with the base class's name, credentials,
 * enabled state and priority, then passes the result and the settings to
 * UpdateNotificationSettings.
 */
namespace RenriVel.Import.Version6.Accounts
{
    using System;
    using System.Collections.Generic;
    using RenriVel.Accounts;
    using Protocols.Imap;

    [Serializable]
    internal class ImapAccountConfiguration : AccountConfiguration
    {
        #region Properties

        protected string host;
        protected int port;
        /// <summary>
        /// Update casts this to RenriVel.Accounts.TlsType by underlying numeric value, so both
        /// enums must give each mode the same number.
        /// </summary>
        protected TlsType sSL;
        /// <summary>
        /// Parsed as an unsigned decimal in Update with no empty check, so it must hold a number
        /// whenever this account is migrated.
        /// </summary>
        protected string bindingConfigurationUID;
        protected CredentialsModelTypes accountCredentialsModel;
        protected NotificationSettingCollection notificationSettings;
        protected string sentPath;
        protected string draftsPath;
        protected string trashPath;
        protected string spamPath;
        protected string archivePath;
        /// <summary>
        /// Stored in the negative sense; AutodetectFolderNames flips it, so false here yields
        /// AutodetectFolderNames true.
        /// </summary>
        protected bool manualFolderNames;
        protected bool createLocalizedSpecialFolders;
        protected bool useImapOutbox;

        #endregion

        #region Construction

        protected ImapAccountConfiguration()
        {
        }
        #endregion

        public string Host
        {
            get
            {
                return host;
            }
        }

        public int Port
        {
            get
            {
                return port;
            }
        }

        public TlsType SSL
        {
            get
            {
                return sSL;
            }
        }

        public override string BindingConfigurationUID
        {
            get
            {
                return bindingConfigurationUID;
            }
        }

        public CredentialsModelTypes AccountCredentialsModel
        {
            get
            {
                return accountCredentialsModel;
            }
        }

        public string SentPath
        {
            get
            {
                return sentPath;
            }
        }

        public string DraftsPath
        {
            get
            {
                return draftsPath;
            }
        }

        public string TrashPath
        {
            get
            {
                return trashPath;
            }
        }

        public string SpamPath
        {
            get
            {
                return spamPath;
            }
        }

        public string ArchivePath
        {
            get
            {
                return archivePath;
            }
        }

        public bool AutodetectFolderNames
        {
            get
            {
                return !manualFolderNames;
            }
        }

        public bool CreateLocalizedSpecialFolders
        {
            get
            {
                return createLocalizedSpecialFolders;
            }
        }

        public bool UseImapOutbox
        {
            get
            {
                return useImapOutbox;
            }
        }

        public NotificationSettingCollection NotificationSettings
        {
            get
            {
                // Each read with a null field builds a fresh empty collection, so the two reads in
                // Update get two separate objects.
                return notificationSettings ?? new NotificationSettingCollection();
            }
        }

        /// <summary>
        /// Runs lazily on enumeration and yields exactly one configuration. The password is wrapped
        /// with Sensitive.From and paired with the PasswordIsSet flag. Both enum casts convert by
        /// underlying value, and the constructor arguments are positional, so their order must
        /// match that constructor.
        /// </summary>
        public override IEnumerable<RenriVel.Accounts.IAccountConfiguration> Update(IdToGuidMaps idMaps)
        {
            yield return this.UpdateNotificationSettings(new RenriVel.Protocols.Imap.ImapAccountConfiguration(
                this.AccountName, 
                new CredentialsConfiguration(SecretType.Password, this.Username, Sensitive.From(this.Password), this.PasswordIsSet), 
                this.Enabled, 
                this.Priority, 
                this.Host, 
                this.Port, 
                (RenriVel.Accounts.TlsType)this.SSL, 
                (RenriVel.Accounts.CredentialsModelTypes)this.AccountCredentialsModel, 
                this.NotificationSettings)
                {
                    // The old numeric binding id becomes the new one through the accounts map. A
                    // null id makes ulong.Parse throw ArgumentNullException, and text such as
                    // "abc" makes it throw FormatException.
                    BindingConfigurationUID = idMaps.Accounts.GetGuid(ulong.Parse(this.bindingConfigurationUID)),
                    AutodetectFolderNames = this.AutodetectFolderNames,
                    SentPath = this.SentPath,
                    DraftsPath = this.DraftsPath,
                    TrashPath = this.TrashPath,
                    SpamPath = this.SpamPath,
                    ArchivePath = this.ArchivePath,
                    CreateLocalizedSpecialFolders = this.CreateLocalizedSpecialFolders,
                    UseImapOutbox = this.UseImapOutbox
                },
                this.NotificationSettings);
        }

    }
}
