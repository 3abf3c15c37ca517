/*
 * Holds the settings of one IMAP mail account, built either from explicit constructor arguments or
 * from a ClassRecord parsed from an NRBF binary payload. The record constructor first lets the
 * AccountConfiguration base read the shared fields, then reads each IMAP member by name. Members a
 * record may lack are checked with HasMember and fall back to null, false or the TimeSpan default.
 * Most state is read-only; BindingConfigurationUID and UseMailCategories have setters. Several
 * getters build a default object on first read and store it, so later reads return the same
 * instance.
 */
using RenriVel.Accounts;
using RenriVel.Protocols.Imap;
using System;
using System.Formats.Nrbf;
using System.Net.Mail;
using System.Text;

namespace RenriVel.BinaryAccountConfiguration.Dto
{
    [Serializable]
    public sealed class ImapAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration, IAccountConfiguration
    {
        /// <summary>
        /// Creates a new IMAP account on the given server.
        /// </summary>
        /// <param name="accountName">The name to be shown for the account in the program.</param>
        /// <param name="username">The username to login to the inbox.</param>
        /// <param name="password">The password to login to the inbox.</param>
        /// <param name="port">The port to connect to on the server, usually 143.</param>
        public ImapAccountConfiguration(string accountName, string username, string password, bool passwordIsSet, bool enabled, int priority,
             string host, int port, TlsType sSL, CredentialsModelTypes accountCredentialsModel, NotificationSettingCollection notificationSettings,
            GmailSpecialTagsConfiguration gmailSpecialTags, SilentErrorReportingConfiguration silentErrorReporting, ImapServerType serverType)
            : base(accountName, username, password, passwordIsSet, enabled, priority)
        {
            this.host = host;
            this.port = port;
            this.sSL = sSL;
            this.accountCredentialsModel = accountCredentialsModel;
            this.notificationSettings = notificationSettings;
            this.gmailSpecialTags = gmailSpecialTags;
            this.silentErrorReporting = silentErrorReporting;
            this.serverType = serverType;
        }

        /// <summary>
        /// Host, port, TLS mode, credentials model, notification settings and server type are read
        /// without guards. Every optional member is checked with HasMember first, so an absent one
        /// yields null or false instead of a lookup on a missing name.
        /// </summary>
        internal ImapAccountConfiguration(ClassRecord record, AccountConfigurationDeserializationContext context) : base(record, context)
        {
            host = record.GetStringValue("host");
            port = record.GetInt32("port");
            sSL = record.GetEnum<TlsType>("sSL");
            accountCredentialsModel = record.GetEnum<CredentialsModelTypes>("accountCredentialsModel");
            notificationSettings = record.GetNotificationSettings("notificationSettings");
            // A null result from the helper is replaced by a configuration with both flags false,
            // the same default the GmailSpecialTags getter builds.
            gmailSpecialTags = record.GetGmailSpecialTagsConfiguration("gmailSpecialTags") ?? new(false, false);
            silentErrorReporting = record.GetSilentErrorReportingConfiguration("silentErrorReporting") ?? new(false, false);
            serverType = record.GetEnum<ImapServerType>("serverType");
            BindingConfigurationUID = record.HasMember("bindingConfigurationUID") ? record.GetString("bindingConfigurationUID") : null;
            sentPath = record.HasMember("sentPath") ? record.GetString("sentPath") : null;
            draftsPath = record.HasMember("draftsPath") ? record.GetString("draftsPath") : null;
            trashPath = record.HasMember("trashPath") ? record.GetString("trashPath") : null;
            archivePath = record.HasMember("archivePath") ? record.GetString("archivePath") : null;
            spamPath = record.HasMember("spamPath") ? record.GetString("spamPath") : null;
            allPath = record.HasMember("allPath") ? record.GetString("allPath") : null;
            sharedOwners = record.GetStringArray("sharedOwners");
            // Missing boolean members read as false; for manualFolderNames that means
            // AutodetectFolderNames reports true.
            manualFolderNames = record.HasMember("manualFolderNames") && record.GetBoolean("manualFolderNames");
            createLocalizedSpecialFolders = record.HasMember("createLocalizedSpecialFolders") && record.GetBoolean("createLocalizedSpecialFolders");
            useImapOutbox = record.HasMember("useImapOutbox") && record.GetBoolean("useImapOutbox");
            serverSupportsTags = record.HasMember("serverSupportsTags") && record.GetBoolean("serverSupportsTags");
            showLocalTagsOnly = record.HasMember("showLocalTagsOnly") && record.GetBoolean("showLocalTagsOnly");
            useMailCategories = record.HasMember("useMailCategories") && record.GetBoolean("useMailCategories");
            limitedSyncEnabled = record.HasMember("limitedSyncEnabled") && record.GetBoolean("limitedSyncEnabled");
            // When absent, the window stays TimeSpan.Zero, which the LimitedSyncWindow getter
            // later turns into 14 days.
            limitedSyncWindow = record.HasMember("limitedSyncWindow") ? record.GetTimeSpan("limitedSyncWindow") : default;
        }

        private string host;

        /// <summary>
        /// The server where the inbox resides.
        /// </summary>
        public string Host { get { return this.host; } }

        private int port;

        /// <summary>
        /// The port to connect to on the server, usually 143.
        /// </summary>
        public int Port { get { return this.port; } }

        private TlsType sSL;

        public TlsType SSL { get { return this.sSL; } }

        private string bindingConfigurationUID; //settings

        public string BindingConfigurationUID
        { get { return this.bindingConfigurationUID; } set { this.bindingConfigurationUID = value; } }

        private CredentialsModelTypes accountCredentialsModel;

        public CredentialsModelTypes AccountCredentialsModel
        { get { return this.accountCredentialsModel; } }


        /// <summary>
        /// The special-folder paths are only filled from a record; the public constructor leaves
        /// them all null.
        /// </summary>
        private string sentPath;

        public string SentPath { get { return this.sentPath; } }

        private string draftsPath;

        public string DraftsPath { get { return this.draftsPath; } }

        private string trashPath;

        public string TrashPath { get { return this.trashPath; } }

        private string spamPath;

        public string SpamPath { get { return this.spamPath; } }

        private string archivePath;

        public string ArchivePath { get { return this.archivePath; } }

        private string allPath;

        public string AllPath { get { return this.allPath; } }

        /// <summary>
        /// This is the inverse of manualFolderNames. A record without that member, or an object
        /// built through the public constructor (which never sets it), autodetects folder names.
        /// </summary>
        public bool AutodetectFolderNames { get { return !this.manualFolderNames; } }

        private bool manualFolderNames;

        private bool createLocalizedSpecialFolders;

        public bool CreateLocalizedSpecialFolders { get { return this.createLocalizedSpecialFolders; } }

        private bool useImapOutbox;


        public bool UseImapOutbox { get { return this.useImapOutbox; } }

        /// <summary>
        /// Set only by the record constructor; objects from the public constructor return null
        /// here.
        /// </summary>
        private string[] sharedOwners;

        public string[] SharedOwners { get { return this.sharedOwners; } }

        private ImapServerType serverType;

        public ImapServerType ServerType { get { return this.serverType; } }

        private NotificationSettingCollection notificationSettings;

        /// <summary>
        /// Creates an empty collection when the field is null and stores it, so the result can
        /// always be indexed and later edits persist on this object.
        /// </summary>
        public NotificationSettingCollection NotificationSettings { get { return this.notificationSettings ?? (this.notificationSettings = new NotificationSettingCollection()); } }

        private bool serverSupportsTags;

        public bool ServerSupportsTags { get { return this.serverSupportsTags; } }


        private bool showLocalTagsOnly;

        public bool ShowLocalTagsOnly { get { return this.showLocalTagsOnly; } }

        private bool useMailCategories;

        /// <summary>
        /// Unlike most members this has a setter, so categories can be toggled after loading.
        /// </summary>
        public bool UseMailCategories
        {
            get => useMailCategories;
            set => useMailCategories = value;
        }


        private GmailSpecialTagsConfiguration gmailSpecialTags;

        /// <summary>
        /// Returns the stored configuration, or creates one with both flags false on first access.
        /// The two Hide properties below read through this getter, so they never see null.
        /// </summary>
        public GmailSpecialTagsConfiguration GmailSpecialTags => gmailSpecialTags ?? (gmailSpecialTags = new(false, false));
        public bool HideTagImportantManualMode => GmailSpecialTags.HideTagImportantManualMode;
        public bool HideTagImportant => GmailSpecialTags.HideTagImportant;

        private SilentErrorReportingConfiguration silentErrorReporting;

        /// <summary>
        /// Same lazy default as GmailSpecialTags: a null field becomes a configuration with both
        /// flags false, stored for later reads.
        /// </summary>
        public SilentErrorReportingConfiguration SilentErrorReporting => silentErrorReporting ?? (silentErrorReporting = new(false, false));

        private bool limitedSyncEnabled;

        /// <summary>
        /// Enables limited synchronization mode which only loads emails within the time window.
        /// </summary>
        public bool LimitedSyncEnabled => limitedSyncEnabled;

        private TimeSpan limitedSyncWindow;

        /// <summary>
        /// Gets the limited synchronization time window. Default is 14 days.
        /// </summary>
        public TimeSpan LimitedSyncWindow
        {
            get
            {
                // A zero window is replaced by 14 days and written back, so zero is never
                // returned. That covers a window absent from the record, never set by the public
                // constructor, or stored as zero. Example: a record lacking limitedSyncWindow
                // leaves default, and the first read stores and returns 14.00:00:00.
                if (limitedSyncWindow == default)
                {
                    limitedSyncWindow = TimeSpan.FromDays(14);
                }
                return limitedSyncWindow;
            }
        }
    }
}
