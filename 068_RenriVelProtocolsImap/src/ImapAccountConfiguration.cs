/*
 * Holds the settings of one IMAP mail account: server address, port and TLS mode, special-folder
 * paths, sync, tag and notification options, and path lists for delegated, public and ignored
 * folders. Nearly every setter compares the new value with the stored one and raises
 * OnPropertyChanged only on a real change, so listeners see one event per change. Two nested
 * objects, the Gmail tag settings and the silent error flags, keep a back-reference to this
 * instance and raise their change events through it. A few read-only properties derive behaviour
 * from ServerType, ProviderName and Capabilities. Clone builds a detached copy through
 * CreateInstance and then ConfigureClonedConfiguration.
 */
using RenriVel.Accounts;
using RenriVel.Authentication;
using RenriVel.Collections;
using RenriVel.Imap.Base;
using RenriVel.Json;
using RenriVel.Mail.Classification;
using RenriVel.Storage.Application;
using RenriVel.Storage.Data;
using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.IO;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Imap
{
    /// <summary>
    /// Each of the implemented configuration interfaces is backed by properties declared below.
    /// Values computed or filled in at run time are marked [JsonIgnore] so they stay out of the
    /// stored JSON, and each [DefaultValue] matches what a freshly constructed instance already
    /// holds.
    /// </summary>
    public class ImapAccountConfiguration : AccountConfiguration, IBindingAccountConfiguration, IBindableAccountConfiguration, IAccountConfigurationWithFilteredGlobalFolders, IAccountConfigurationWithNotificationSettings, IAccountConfigurationWithMailNotificationSettings, IAccountConfigurationWithAdvancedParameters, IAccountConfigurationWithHost, IAccountConfigurationWithLimitedSync, IAccountConfigurationWithSendingSizeLimit, IClonableConfiguration
    {
        /// <summary>
        /// These are the standard IMAP ports, 143 for plain or STARTTLS connections and 993 for
        /// implicit TLS. They are fixed values and are separate from the configured Port, which
        /// starts at 0 in the parameterless constructor.
        /// </summary>
        public int DefaultPort => 143;
        public int DefaultSSLPort => 993;

        bool useMailCategories;

        /// <summary>
        /// Unlike the other flags in this class, this property raises no PropertyChanged event, so
        /// bindings are not told when it changes.
        /// </summary>
        public bool UseMailCategories
        {
            get => useMailCategories;
            set => useMailCategories = value;
        }

        Func<CancellationToken, Task<Stream>>? testHostStreamCallback;

        /// <summary>
        /// Being internal, this property is not picked up by System.Text.Json's default handling of
        /// public properties, and Clone does not copy it.
        /// </summary>
        internal Func<CancellationToken, Task<Stream>>? TestHostStreamCallback
        {
            get => testHostStreamCallback;
            set => testHostStreamCallback = value;
        }
        /// <summary>
        /// Chains to the full constructor with an empty name and host, no credentials, enabled,
        /// priority 0, port 0, no TLS and account-default credentials. A deserializer can therefore
        /// create an instance and fill in its properties afterwards, with useThreadId already true
        /// and a fresh notification collection already subscribed.
        /// </summary>
        public ImapAccountConfiguration()
            : this(string.Empty, CredentialsConfiguration.None, true, 0, string.Empty, 0, TlsType.NoTls, CredentialsModelTypes.UseAccountDefaults, new NotificationSettingCollection())
        { }

        bool includeInFilteredGlobalFolders = true;

        /// <summary>
        /// Holds the child configurations and is set only at initialization. Clone casts it back to
        /// BindableList, which holds because the initializer always creates one.
        /// </summary>
        [JsonIgnore]
        public IBindableList<IAccountConfiguration> AccountConfigurations { get; private init; } = new BindableList<IAccountConfiguration>();

        /// <summary>
        /// The constructor writes the backing fields directly, so no PropertyChanged event fires
        /// while the object is being built.
        /// </summary>
        public ImapAccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, int priority, string host, int port, TlsType sSL, CredentialsModelTypes accountCredentialsModel, NotificationSettingCollection notificationSettings) : base(accountName, credentials, enabled, priority)
        {
            this.host = host;
            this.port = port;
            this.sSL = sSL;
            this.accountCredentialsModel = accountCredentialsModel;
            this.notificationSettings = notificationSettings;

            // Thread-id use is switched on for every instance created through either constructor.
            useThreadId = true;

            // Subscribing here makes each property change inside the notification settings surface
            // as a change of this configuration, under the same property name.
            notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
        }

        [DefaultValue(true)]
        public bool IncludeInFilteredGlobalFolders
        {
            get { return includeInFilteredGlobalFolders; }
            set
            {
                // This is the equality guard shared by most setters in this class: an unchanged
                // value returns early, so no PropertyChanged event is raised for it.
                if (includeInFilteredGlobalFolders == value)
                    return;

                includeInFilteredGlobalFolders = value;
                OnPropertyChanged(nameof(IncludeInFilteredGlobalFolders));
            }
        }

        string host;

        public string Host
        {
            get => host;
            set
            {
                if (host == value)
                    return;

                host = value;
                OnPropertyChanged(nameof(Host));
            }
        }

        int port;

        public int Port
        {
            get { return port; }
            set
            {
                if (port == value)
                    return;

                port = value;
                OnPropertyChanged(nameof(Port));
            }
        }

        TlsType sSL;

        public TlsType SSL
        {
            get { return sSL; }
            set
            {
                if (sSL == value)
                    return;

                sSL = value;
                OnPropertyChanged(nameof(SSL));
            }
        }

        string bindingConfigurationUID;

        public string? BindingConfigurationUID
        {
            get { return bindingConfigurationUID; }
            set
            {
                if (bindingConfigurationUID == value)
                    return;

                bindingConfigurationUID = value;
                OnPropertyChanged(nameof(BindingConfigurationUID));
            }
        }

        CredentialsModelTypes accountCredentialsModel = CredentialsModelTypes.UseAccountDefaults;

        [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
        [DefaultValue(CredentialsModelTypes.UseAccountDefaults)]
        public CredentialsModelTypes AccountCredentialsModel
        {
            get
            {
                return accountCredentialsModel;
            }
            set
            {
                if (accountCredentialsModel == value)
                    return;

                accountCredentialsModel = value;
                OnPropertyChanged(nameof(AccountCredentialsModel));
            }
        }

        /// <summary>
        /// Server paths of the special folders are held as plain strings, with null meaning no path
        /// is set. The comparison with == is ordinal, so a path that differs only in letter case
        /// counts as a change and raises the event.
        /// </summary>
        string? sentPath;

        public string? SentPath
        {
            get { return sentPath; }
            set
            {
                if (sentPath == value)
                    return;

                sentPath = value;
                OnPropertyChanged(nameof(SentPath));
            }
        }

        string? draftsPath;

        public string? DraftsPath
        {
            get { return draftsPath; }
            set
            {
                if (draftsPath == value)
                    return;

                draftsPath = value;
                OnPropertyChanged(nameof(DraftsPath));
            }
        }

        string? trashPath;

        public string? TrashPath
        {
            get { return trashPath; }
            set
            {
                if (trashPath == value)
                    return;

                trashPath = value;
                OnPropertyChanged(nameof(TrashPath));
            }
        }

        string? spamPath;

        public string? SpamPath
        {
            get { return spamPath; }
            set
            {
                if (spamPath == value)
                    return;

                spamPath = value;
                OnPropertyChanged(nameof(SpamPath));
            }
        }

        string? archivePath;

        public string? ArchivePath
        {
            get { return archivePath; }
            set
            {
                if (archivePath == value)
                    return;

                archivePath = value;
                OnPropertyChanged(nameof(ArchivePath));
            }
        }

        string? allPath;

        public string? AllPath
        {
            get { return allPath; }
            set
            {
                if (allPath == value)
                    return;

                allPath = value;
                OnPropertyChanged(nameof(AllPath));
            }
        }

        /// <summary>
        /// The flag is stored inverted so that the field's default of false means autodetection is
        /// on, which matches the [DefaultValue(true)] on the property.
        /// </summary>
        bool manualFolderNames;

        [DefaultValue(true)]
        public bool AutodetectFolderNames
        {
            get { return !manualFolderNames; }
            set
            {
                // The guard is inverted along with the field: manualFolderNames != value means the
                // current AutodetectFolderNames already equals value. Example: with the field
                // false (autodetect on), setting true gives false != true, so it returns. Setting
                // false makes the field true and raises the event.
                if (manualFolderNames != value)
                    return;

                manualFolderNames = !value;
                OnPropertyChanged(nameof(AutodetectFolderNames));
            }
        }

        bool createLocalizedSpecialFolders;

        public bool CreateLocalizedSpecialFolders
        {
            get { return createLocalizedSpecialFolders; }
            set
            {
                if (createLocalizedSpecialFolders == value)
                    return;

                createLocalizedSpecialFolders = value;
                OnPropertyChanged(nameof(CreateLocalizedSpecialFolders));
            }
        }

        bool useImapOutbox;

        public bool UseImapOutbox
        {
            get { return useImapOutbox; }
            set
            {
                if (useImapOutbox == value)
                    return;

                useImapOutbox = value;
                OnPropertyChanged(nameof(UseImapOutbox));
            }
        }

        string[]? sharedOwners;

        public string[]? SharedOwners
        {
            get { return sharedOwners; }
            set
            {
                // Two arrays holding the same owners in the same order count as equal, so
                // assigning a fresh copy raises nothing. Any change between null and an array,
                // even an empty array, does raise the event.
                if (value == sharedOwners || (value is not null && sharedOwners is not null && value.SequenceEqual(sharedOwners)))
                    return;

                sharedOwners = value;
                OnPropertyChanged(nameof (SharedOwners));
            }
        }

        ImapServerType serverType;

        /// <summary>Indicator for maintaining customized settings for Gmail or iCloud</summary>
        public ImapServerType ServerType
        {
            get { return serverType; }
            set
            {
                if (serverType == value)
                    return;

                serverType = value;
                OnPropertyChanged(nameof(ServerType));
            }
        }

        NotificationSettingCollection? notificationSettings;

        [ExportIgnore]
        public NotificationSettingCollection NotificationSettings
        {
            get
            { 
                // The collection is created lazily and subscribed at once, so reads never return
                // null and changes inside the collection are still forwarded.
                if (notificationSettings == null)
                {
                    notificationSettings = new NotificationSettingCollection();
                    notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;
                }

                return notificationSettings;
            }
            set
            {
                // A null value is replaced by an empty collection before the comparison, so the
                // property never holds null after an assignment.
                if (value == null)
                    value = new NotificationSettingCollection();

                if (notificationSettings == value)
                    return;

                // The handler is moved from the old collection to the new one, so only the current
                // collection forwards its changes. The event is then raised under the collection's
                // own CollectionName rather than under nameof.
                notificationSettings.PropertyChanged -= notificationSettings_PropertyChanged;
                notificationSettings = value ?? new NotificationSettingCollection();
                notificationSettings.PropertyChanged += notificationSettings_PropertyChanged;

                OnPropertyChanged(NotificationSettingCollection.CollectionName);
            }
        }

        [JsonIgnore]
        public bool SupportsServerSearch
        {
            get
            {
                // The checks run in a fixed order and the first match wins: Gmail type, then
                // iCloud, then the Gmail extension capability, then the provider name for type
                // Other. iCloud therefore reports false even where the capability check would
                // pass.
                if (serverType == ImapServerType.Gmail)
                    return true;

                // iCloud seems to ignore search requests without any error beeing returned. Returning the whole result will result in download attempts
                if (serverType == ImapServerType.iCloud)
                    return false;

                // just in case Gmail server type is not set
                if (Capabilities is not null && Capabilities.HasCapability(ImapCapabilities.XGmExt1))
                    return true;

                // just in case server type is not set (IceWarp)
                if (serverType == ImapServerType.Other && providerName is not null)
                {
                    // The provider name only counts for type Other. Example: type Other, no
                    // X-GM-EXT-1 capability and ProviderName "icewarp" match the case-insensitive
                    // comparison, so the result is true.
                    if (providerName.Equals("Gmail", StringComparison.OrdinalIgnoreCase))
                        return true;

                    if (providerName.Equals("IceWarp", StringComparison.OrdinalIgnoreCase))
                        return true;
                }

                return false;
            }
        }

        /// <summary>Specifies the default offline synchronization mode for the account type.</summary>
        [JsonIgnore]
        public OfflineSynchronizationMode DefaultOfflineSynchronizationMode
        {
            get
            {
                // Unlike SupportsServerSearch, this property uses the IsGmail and IsIceWarp checks
                // and never consults Capabilities. ProtonMail gets the partial mode, and anything
                // left unmatched falls through to Unspecified.
                if (serverType.IsGmail())
                    return OfflineSynchronizationMode.LocalSynchronizedServerSearch;

                if (serverType.IsIceWarp())
                    return OfflineSynchronizationMode.LocalAllRemoteSearch;

                if (serverType == ImapServerType.ProtonMail)
                    return OfflineSynchronizationMode.LocalPartialRemoteSearch;

                // just in case Gmail server type is not set
                if (serverType == ImapServerType.Other && providerName is not null)
                {
                    if (providerName.Equals("Gmail", StringComparison.OrdinalIgnoreCase))
                        return OfflineSynchronizationMode.LocalSynchronizedServerSearch;

                    if (providerName.Equals("IceWarp", StringComparison.OrdinalIgnoreCase))
                        return OfflineSynchronizationMode.LocalAllRemoteSearch;
                }

                return OfflineSynchronizationMode.Unspecified;
            }
        }

        IImapCapabilities? capabilities;

        [JsonIgnore]
        public IImapCapabilities Capabilities
        {
            // Reads never yield null, because an unset value falls back to the shared
            // EmptyImapCapabilities.Instance. Callers can call HasCapability without a null check,
            // and assigning null restores that fallback. No change event is raised.
            [return: NotNull]
            get { return capabilities ?? EmptyImapCapabilities.Instance; }
            set { capabilities = value; }
        }

        /// <summary>
        /// Holds the provider name detected at run time. It is not serialized and raises no event.
        /// Within this class it only affects the server-search and offline-mode properties when
        /// ServerType is Other.
        /// </summary>
        string? providerName;

        [JsonIgnore]
        public string? ProviderName
        {
            get { return providerName; }
            set { providerName = value;  }
        }

        bool serverSupportsTags;

        /// <summary>Gets or sets if the server supports tags</summary>
        public bool ServerSupportsTags
        {
            get { return serverSupportsTags; }
            set
            {
                if (serverSupportsTags == value)
                    return;

                serverSupportsTags = value;
                OnPropertyChanged(nameof(ServerSupportsTags));
            }
        }

        bool showLocalTagsOnly;

        public bool ShowLocalTagsOnly
        {
            get { return showLocalTagsOnly; }
            set
            {
                if (showLocalTagsOnly == value)
                    return;

                showLocalTagsOnly = value;
                OnPropertyChanged(nameof(ShowLocalTagsOnly));
            }
        }
        
        /// <summary>Gets if configuration ShowOnlyLocalTags can be changed</summary>
        [JsonIgnore]
        public bool ShowLocalTagsOnlyCanBeChanged
        {
            // This is true only when the server supports tags and ServerType is a specific type
            // other than Other, Gmail or IceWarp. Example: with ServerType Other the result is
            // false whatever ServerSupportsTags says. It is computed, so no event fires when its
            // inputs change.
            get => ServerSupportsTags && serverType != ImapServerType.Other && !serverType.IsGmail() && !serverType.IsIceWarp();
        }

        /// <summary>
        /// Re-raises a notification setting's change as a change of this configuration with the
        /// same property name, so listeners on the configuration see it without subscribing to the
        /// collection themselves.
        /// </summary>
        void notificationSettings_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        [JsonIgnore]
        public override AccountType AccountType => AccountType.Mail;

        [JsonIgnore]
        public override string ProtocolName => "IMAP";

        GmailSpecialTagsConfiguration? gmailSpecialTags;

        [JsonIgnore]
        public GmailSpecialTagsConfiguration GmailSpecialTags
        {
            // The object is created on first access. It is itself excluded from JSON, and its
            // values are persisted through the three forwarding properties that follow.
            get
            {
                if (gmailSpecialTags == null)
                    gmailSpecialTags = new GmailSpecialTagsConfiguration();

                // need to reassign configuration here because DeserializeAccountConfiguration always creates a configuration and assignes to it, replacing all properties
                gmailSpecialTags.configuration = this;

                return gmailSpecialTags;
            }
        }

        /// <summary>
        /// Forwards to the nested object, which raises the change on this configuration through its
        /// back-reference.
        /// </summary>
        public bool HideTagImportantManualMode
        {
            get { return GmailSpecialTags.HideTagImportantManualMode; }
            set { GmailSpecialTags.HideTagImportantManualMode = value; }
        }

        public bool HideTagImportant
        {
            // Reading returns false for any server type where IsGmail() is false, whatever value
            // was stored; writing always stores the value. Example: store true under a non-Gmail
            // type and read back false, then switch ServerType to Gmail and the stored true shows
            // again.
            get { return serverType.IsGmail() && GmailSpecialTags.HideTagImportant; }
            set { GmailSpecialTags.HideTagImportant = value; }
        }

        /// <summary>
        /// Omitted from JSON when null, which the nested setter uses as its only representation of
        /// having no labels.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public string[]? ShowNotificationsForLabels
        {
            get { return GmailSpecialTags.ShowNotificationsForLabels; }
            set { GmailSpecialTags.ShowNotificationsForLabels = value; }
        }

        /// <summary>
        /// Holds the Gmail tag options. configuration is the back-reference set by
        /// GmailSpecialTags, and each setter raises its change through it. Before that reference is
        /// set, the null-conditional calls mean changes raise no event.
        /// </summary>
        public class GmailSpecialTagsConfiguration
        {
            internal ImapAccountConfiguration? configuration;

            bool hideTagImportantManualMode;

            /// <summary>
            /// Determines if gmail label "Important" should never be displayed in the interface for the account.
            /// Note: this is manual configuration.
            /// </summary>
            public bool HideTagImportantManualMode
            {
                get { return hideTagImportantManualMode; }
                set
                {
                    if (hideTagImportantManualMode != value)
                    {
                        hideTagImportantManualMode = value;
                        configuration?.OnPropertyChanged(nameof(HideTagImportantManualMode));
                    }
                }
            }

            bool hideTagImportant;

            /// <summary>
            /// Determines if gmail label "Important" should never be displayed in the interface for the account.
            /// Note: this is coputed.
            /// </summary>
            public bool HideTagImportant
            {
                get { return hideTagImportant; }
                set
                {
                    if (hideTagImportant != value)
                    {
                        hideTagImportant = value;
                        configuration?.OnPropertyChanged(nameof(HideTagImportant));
                    }
                }
            }

            string[]? showNotificationsForLabels;

            /// <summary>
            /// Contains the list of label ids for which notifications should be generated.
            /// </summary>
            public string[]? ShowNotificationsForLabels
            { 
                get { return showNotificationsForLabels; }
                set
                {
                    // Duplicates are removed and an empty result becomes null, so null is the only
                    // state meaning no labels. Example: ["a","a"] stores ["a"]; [] stores null and
                    // raises an event only if labels were set before.
                    value = value?.Distinct().ToArray();

                    if (value?.Length == 0)
                        value = null;

                    if (value == null)
                    {
                        if (showNotificationsForLabels == null)
                            return;

                        showNotificationsForLabels = null;
                        configuration?.OnPropertyChanged(nameof(ShowNotificationsForLabels));
                    }
                    else
                    {
                        // A new array holding the same items in the same order counts as
                        // unchanged, and no event is raised.
                        if (showNotificationsForLabels == value || (showNotificationsForLabels?.SequenceEqual(value) ?? false))
                            return;

                        showNotificationsForLabels = value;
                        configuration?.OnPropertyChanged(nameof(ShowNotificationsForLabels));
                    }
                }
            }

            public GmailSpecialTagsConfiguration()
            { }
        }

        /// <summary>
        /// Created lazily like GmailSpecialTags. The setter also attaches the back-reference, and
        /// assigning null makes the next read create a fresh instance with both flags false.
        /// </summary>
        SilentErrorReportingConfiguration? silentErrorReporting;
        [ExportIgnore]
        public SilentErrorReportingConfiguration SilentErrorReporting
        {
            get 
            {
                if (silentErrorReporting == null)
                    silentErrorReporting = new SilentErrorReportingConfiguration();

                // need to reassign configuration here because DeserializeAccountConfiguration always creates a configuration and assignes to it, replacing all properties
                silentErrorReporting.configuration = this;

                return silentErrorReporting; 
            }
            set 
            {
                silentErrorReporting = value;
                if (silentErrorReporting != null)
                    silentErrorReporting.configuration = this;
            }
        }

        /// <summary>
        /// Uses the same back-reference pattern as GmailSpecialTagsConfiguration: each flag raises
        /// its change on the owning configuration once one is attached, and each setter raises only
        /// on a real change.
        /// </summary>
        public class SilentErrorReportingConfiguration
        {
            internal ImapAccountConfiguration? configuration;

            bool duplicateFolderNamesReported;

            public bool DuplicateFolderNamesReported
            {
                get { return duplicateFolderNamesReported; }
                set 
                { 
                    if (duplicateFolderNamesReported != value)
                    {
                        duplicateFolderNamesReported = value;
                        configuration?.OnPropertyChanged(nameof(DuplicateFolderNamesReported));
                    }
                }
            }

            bool orphanedConnectionReported;

            public bool OrphanedConnectionReported
            {
                get { return orphanedConnectionReported; }
                set
                {
                    if (orphanedConnectionReported != value)
                    {
                        orphanedConnectionReported = value;
                        configuration?.OnPropertyChanged(nameof(OrphanedConnectionReported));
                    }
                }
            }
        }

        string? advancedParameters;

        [JsonIgnore]
        public string AdvancedParameters
        {
            // The string is stored raw and a null value reads back as empty. The setter raises no
            // change event.
            get { return advancedParameters ?? string.Empty; }
            set { advancedParameters = value; }
        }

        /// <summary>Gets a list of command-line like tokens, parsed from <see cref="AdvancedParameters"/></summary>
        [JsonIgnore]
        public IReadOnlyList<string> AdvancedParametersArgs
        {
            // The string is parsed again on every read, so each access returns a new token list
            // built from the current AdvancedParameters.
            get { return StringExtensions.SplitAsCommandLineArgs(advancedParameters ?? string.Empty); }
        }

        bool limitedSyncEnabled;

        public bool LimitedSyncEnabled
        {
            get { return limitedSyncEnabled; }
            set
            {
                if (limitedSyncEnabled != value)
                {
                    limitedSyncEnabled = value;
                    OnPropertyChanged(nameof(LimitedSyncEnabled));
                }
            }
        }

        TimeSpan limitedSyncWindow;

        [JsonConverter(typeof(JsonTimeSpanConverter))]
        public TimeSpan LimitedSyncWindow
        { 
            get 
            {
                // An unset window reads as 14 days, and the read also stores that value in the
                // field, so the default is kept from then on.
                if (limitedSyncWindow == default)
                    return limitedSyncWindow = TimeSpan.FromDays(14);

                return limitedSyncWindow;
            }
            set 
            {
                if (limitedSyncWindow != value)
                {
                    // Zero and negative spans are ignored without an event. Example: setting
                    // TimeSpan.FromDays(-1) leaves the window as it was, while setting 30 days
                    // stores it and raises the event.
                    if (value != default && value.Ticks > 0)
                    {
                        limitedSyncWindow = value;
                        OnPropertyChanged(nameof(LimitedSyncWindow));
                    }
                }
            }
        }

        bool useThreadId;

        public bool UseThreadId
        {
            get { return useThreadId; }
            set
            {
                if (useThreadId == value)
                    return;

                useThreadId = value;
                OnPropertyChanged(nameof(UseThreadId));
            }
        }

        bool syncMessagesRaw;

        public bool SyncMessagesRaw
        {
            get { return syncMessagesRaw; }
            set
            {
                if (syncMessagesRaw == value)
                    return;

                syncMessagesRaw = value;
                OnPropertyChanged(nameof(SyncMessagesRaw));
            }
        }

        bool disableHybridMode;

        public bool DisableHybridMode
        {
            get { return disableHybridMode; }
            set
            {
                if (disableHybridMode == value)
                    return;

                disableHybridMode = value;
                OnPropertyChanged(nameof(DisableHybridMode));
            }
        }

        bool? autodetectDelegatedAccounts;

        /// <summary>
        /// The value is nullable, and the comparison treats null and false as different, so
        /// switching between them raises the event. It is virtual, so a derived configuration can
        /// override it.
        /// </summary>
        public virtual bool? AutodetectDelegatedAccounts
        {
            get { return autodetectDelegatedAccounts; }
            set
            {
                if (autodetectDelegatedAccounts != value)
                {
                    autodetectDelegatedAccounts = value;
                    OnPropertyChanged(nameof(AutodetectDelegatedAccounts));
                }
            }
        }


        bool? autodetectPublicFolders;

        public virtual bool? AutodetectPublicFolders
        {
            get { return autodetectPublicFolders; }
            set
            {
                if (autodetectPublicFolders != value)
                {
                    autodetectPublicFolders = value;
                    OnPropertyChanged(nameof(AutodetectPublicFolders));
                }
            }
        }

        /// <summary>
        /// A folder path pattern. ToString renders a wildcard match with a trailing %, the IMAP
        /// LIST wildcard. Equality covers both Path and Wildcard, while ordering uses Path only.
        /// </summary>
        public class PathMatch : IEquatable<PathMatch>, IComparable<PathMatch>
        {
            public string Path { get; }

            public bool Wildcard { get; }

            [JsonConstructor]
            public PathMatch(string path, bool wildcard)
            {
                Path = path;
                Wildcard = wildcard;
            }

            /// <summary>
            /// Sorts by Path alone using the culture-sensitive string.CompareTo, and a null other
            /// gives a positive result. Two matches that differ only in Wildcard compare as 0 yet
            /// are not Equal.
            /// </summary>
            public int CompareTo(PathMatch? other)
            {
                return Path.CompareTo(other?.Path);
            }

            /// <summary>
            /// The Path comparison is ordinal and case-sensitive. A null other fails, because
            /// Path.Equals(null) is false.
            /// </summary>
            public bool Equals(PathMatch? other)
            {
                return Path.Equals(other?.Path) && 
                    Wildcard == other?.Wildcard;
            }

            public override bool Equals(object? obj)
            {
                return obj is PathMatch other && Equals(other);
            }

            /// <summary>
            /// The hash code is consistent with Equals, so the LINQ Intersect and Except used by
            /// the path-list setters treat matches with the same Path and Wildcard as one entry.
            /// </summary>
            public override int GetHashCode()
            {
                return HashCode.Combine(Path, Wildcard);
            }

            public override string ToString()
            {
                return Path + (Wildcard ? "%" : "");
            }

            /// <summary>
            /// Allows positional deconstruction such as var (path, wildcard) = match.
            /// </summary>
            public void Deconstruct(out string path, out bool wildcard)
            {
                path = Path;
                wildcard = Wildcard;
            }
        }

        private PathMatch[]? ignoredPaths;

        public virtual PathMatch[]? IgnoredPaths
        {
            get { return ignoredPaths; }
            set
            {
                // Only two non-null arrays with equal items in the same order are treated as
                // unchanged. Any assignment involving null stores the value and raises the event.
                if (ignoredPaths != null && value != null && ignoredPaths.SequenceEqual(value))
                    return;

                ignoredPaths = value;
                OnPropertyChanged(nameof(IgnoredPaths));
            }
        }


        private PathMatch[]? delegatedAccountPaths;

        public virtual PathMatch[]? DelegatedAccountPaths
        {
            get { return delegatedAccountPaths; }
            set
            {
                if (delegatedAccountPaths != null && value != null && delegatedAccountPaths.SequenceEqual(value))
                    return;

                delegatedAccountPaths = value;

                // The delegated and public lists are kept disjoint. After storing, any entry also
                // found in PublicFolderPaths is removed from that list, which raises its own event
                // before this one. Example: with public [A, B], setting delegated to [B, C] makes
                // public [A]. Except also drops duplicates in the list it rebuilds.
                if (delegatedAccountPaths?.Length > 0 && PublicFolderPaths?.Length > 0 && delegatedAccountPaths.Intersect(PublicFolderPaths).Any())
                {
                    publicFolderPaths = PublicFolderPaths.Except(delegatedAccountPaths).ToArray();
                    OnPropertyChanged(nameof(PublicFolderPaths));
                }

                OnPropertyChanged(nameof(DelegatedAccountPaths));
            }
        }

        private PathMatch[]? publicFolderPaths;

        public virtual PathMatch[]? PublicFolderPaths
        {
            get { return publicFolderPaths; }
            set
            {
                if (publicFolderPaths != null && value != null && publicFolderPaths.SequenceEqual(value))
                    return;

                publicFolderPaths = value;

                // This mirrors DelegatedAccountPaths, so whichever list was assigned last keeps a
                // shared entry. Matching uses PathMatch equality, so the same path with and
                // without Wildcard counts as two different entries.
                if (publicFolderPaths?.Length > 0 && DelegatedAccountPaths?.Length > 0 && publicFolderPaths.Intersect(DelegatedAccountPaths).Any())
                {
                    delegatedAccountPaths = DelegatedAccountPaths.Except(publicFolderPaths).ToArray();
                    OnPropertyChanged(nameof(DelegatedAccountPaths));
                }

                OnPropertyChanged(nameof(PublicFolderPaths));
            }
        }

        /// <summary>
        /// The setter raises an event only on a real change; a nullable comparison makes null equal
        /// to null.
        /// </summary>
        long? maximumSendingSize;
        /// <summary>Account-specific top limit for sent mail with attachments. If smaller than the SMTP limit, this limit takes precedence.</summary>
        [ExportIgnore]
        public long? MaximumMailSendingSize { get => maximumSendingSize; set { if (maximumSendingSize == value) return; maximumSendingSize = value; OnPropertyChanged(nameof(MaximumMailSendingSize)); } }

        /// <summary>
        /// These three limits are fixed at null for IMAP; only the mail sending size has a stored,
        /// settable value.
        /// </summary>
        [ExportIgnore]
        public long? MaximumTotalAttachmentsSize => default;

        [ExportIgnore]
        public long? MaximumAttachmentSize => default;

        [ExportIgnore]
        public int? MaximumAttachments => default;

        private bool enablePushNotificationsRemoteLogs;

        /// <summary>
        /// Always false here. It is virtual, so a derived configuration can report itself as
        /// read-only.
        /// </summary>
        [JsonIgnore]
        public virtual bool ReadOnly => false;

        public bool EnablePushNotificationsRemoteLogs
        {
            get { return enablePushNotificationsRemoteLogs; }
            set
            {
                if (enablePushNotificationsRemoteLogs == value)
                    return;

                enablePushNotificationsRemoteLogs = value;
                OnPropertyChanged(nameof(EnablePushNotificationsRemoteLogs));
            }
        }

        private ImmutableHashSet<MailClassification>? notificationsClassificationBlacklist;

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public ImmutableHashSet<MailClassification>? NotificationsClassificationBlacklist
        {
            get => notificationsClassificationBlacklist;
            set
            {
                // Null is handled first because ImmutableHashSet.SetEquals throws on a null
                // argument, and null-to-null returns without an event.
                if (value is null)
                {
                    if (notificationsClassificationBlacklist is null)
                        return;
                    notificationsClassificationBlacklist = null;
                    OnPropertyChanged(nameof(NotificationsClassificationBlacklist));
                    return;
                }

                // The sets are compared by content, so a new set with the same classifications
                // raises nothing, whatever their insertion order.
                if (notificationsClassificationBlacklist != value && notificationsClassificationBlacklist?.SetEquals(value) != true)
                {
                    notificationsClassificationBlacklist = value;
                    OnPropertyChanged(nameof(NotificationsClassificationBlacklist));
                }
            }
        }

        private IReadOnlyList<JsonElement>? customNotificationActions;

        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public IReadOnlyList<JsonElement>? CustomNotificationActions
        {
            get => customNotificationActions;
            set
            {
                // There is no equality check, so every assignment raises the event, even of the
                // same list. The actions are stored as raw JsonElement values, and their shape is
                // not checked here.
                customNotificationActions = value;
                OnPropertyChanged(nameof(CustomNotificationActions));
            }
        }

        public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController? interactionController)
        {
            // Builds the runtime account and passes it this instance itself, not a clone.
            return new ImapAccount(localDataStore, roamingDataStore, bindingAccount, this, interactionController);
        }

        /// <summary>
        /// The interface member forwards to the typed Clone below.
        /// </summary>
        IAccountConfiguration IClonableConfiguration.Clone() => Clone();

        /// <summary>Returns a writable configuration based on the values of the current configuration</summary>
        public ImapAccountConfiguration Clone()
        {
            // The virtual CreateInstance lets a derived class return its own type, which
            // ConfigureClonedConfiguration then fills; an override of either can extend the copy.
            var result = CreateInstance();
            ConfigureClonedConfiguration(result);
            return result;
        }

        protected virtual ImapAccountConfiguration CreateInstance() => new ImapAccountConfiguration();

        /// <summary>
        /// Copies mostly into backing fields, which bypasses the setters with their checks and
        /// events. Arrays, lists and sets are copied into new containers, notification settings and
        /// capabilities through their own Clone, and Credentials through a record with-expression.
        /// </summary>
        protected virtual void ConfigureClonedConfiguration(ImapAccountConfiguration configuration)
        {
            configuration.ConfigurationUID = ConfigurationUID;
            configuration.AccountName = AccountName;
            configuration.Enabled = Enabled;
            configuration.Priority = Priority;

            configuration.host = Host;
            configuration.port = Port;
            configuration.sSL = SSL;
            configuration.Credentials = Credentials with { };

            configuration.accountCredentialsModel = AccountCredentialsModel;

            configuration.notificationSettings = NotificationSettings.Clone();
            configuration.customNotificationActions = CustomNotificationActions?.ToList();
            configuration.notificationsClassificationBlacklist = NotificationsClassificationBlacklist?.ToImmutableHashSet();
            // Assigned through the setter, which deduplicates again and raises the change on the
            // clone by way of its GmailSpecialTags back-reference.
            configuration.ShowNotificationsForLabels = ShowNotificationsForLabels?.ToArray();
            
            configuration.bindingConfigurationUID = BindingConfigurationUID;

            configuration.serverType = ServerType;
            configuration.capabilities = Capabilities.Clone();
            configuration.providerName = ProviderName;
            configuration.serverSupportsTags = ServerSupportsTags;
            configuration.showLocalTagsOnly = ShowLocalTagsOnly;
            // HideTagImportant reads false for types where IsGmail() is false, so a clone of such
            // a configuration stores false regardless of the flag stored in the original.
            configuration.HideTagImportant = HideTagImportant;
            configuration.HideTagImportantManualMode = HideTagImportantManualMode;

            configuration.limitedSyncEnabled = LimitedSyncEnabled;
            // Read through the getter, so an unset window reaches the copy as 14 days.
            configuration.limitedSyncWindow = LimitedSyncWindow;

            // The raw field is copied so the inverted meaning of AutodetectFolderNames carries
            // over unchanged.
            configuration.manualFolderNames = manualFolderNames;
            configuration.allPath = AllPath;
            configuration.sentPath = SentPath;
            configuration.archivePath = ArchivePath;
            configuration.draftsPath = DraftsPath;
            configuration.spamPath = SpamPath;
            configuration.trashPath = TrashPath;
            configuration.createLocalizedSpecialFolders = CreateLocalizedSpecialFolders;
            configuration.useImapOutbox = UseImapOutbox;
            configuration.useThreadId = UseThreadId;
            configuration.sharedOwners = SharedOwners?.ToArray();
            
            configuration.maximumSendingSize = MaximumMailSendingSize;
            configuration.advancedParameters = AdvancedParameters;

            // Child configurations are cloned recursively, and entries that are not
            // ImapAccountConfiguration are dropped by OfType. The cast relies on
            // AccountConfigurations always being created as a BindableList.
            var accountConfigurations = (BindableList<IAccountConfiguration>)configuration.AccountConfigurations;
            accountConfigurations.Clear();
            accountConfigurations.AddRange(AccountConfigurations.OfType<ImapAccountConfiguration>().Select(ac => ac.Clone()));

            configuration.enablePushNotificationsRemoteLogs = EnablePushNotificationsRemoteLogs;
            configuration.EnableLog = EnableLog;
            configuration.Priority = Priority;

            configuration.AvatarType = AvatarType;
            configuration.Avatar = Avatar;
            
            configuration.DisabledByRestriction = DisabledByRestriction;

            // This goes through the setter, so on a value different from the clone's default of
            // true it raises the event on the clone.
            configuration.IncludeInFilteredGlobalFolders = IncludeInFilteredGlobalFolders;
            configuration.syncMessagesRaw = SyncMessagesRaw;

            configuration.autodetectDelegatedAccounts = AutodetectDelegatedAccounts;
            configuration.autodetectPublicFolders = AutodetectPublicFolders;

            // The lists are copied straight into the fields, so the setters' disjointness step
            // does not run and the copy keeps exactly the lists of the original.
            configuration.delegatedAccountPaths = DelegatedAccountPaths?.ToArray();
            configuration.publicFolderPaths = PublicFolderPaths?.ToArray();

            configuration.ignoredPaths = IgnoredPaths?.ToArray();
        }
    }
}
