using RenriVel.Accounts;
using RenriVel.Json;
using RenriVel.Mail;
using RenriVel.Collections;
using Microsoft.Exchange.WebServices.Data;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using RenriVel.Mail.Classification;
using System.Collections.Immutable;
using System.Text.Json;
using System.Linq;
using RenriVel;

namespace RenriVel.Protocols.Exchange
{
    /// <summary>
    /// Account settings for one Exchange Web Services account. Every setter raises a
    /// property-changed notification, mostly only when the value actually changes, so listeners can
    /// persist or rebind on each change.
    /// </summary>
    public sealed class ExchangeAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration, IAccountConfigurationWithFilteredGlobalFolders, IAccountConfigurationWithNotificationSettings, IAccountConfigurationWithMailNotificationSettings, IBindingAccountConfiguration, IAccountConfigurationWithUri, IAccountConfigurationWithLimitedSync, IAccountConfigurationWithSendingSizeLimit, IAccountConfigurationWithWebProxy, IClonableConfiguration
    {
        private string bindingConfigurationUID;
        private CredentialsModelTypes accountCredentialsModel;
        private string server;
        private string inboxPath, sentPath, draftsPath, trashPath, spamPath, archivePath, outboxPath, contactsPath, calendarPath, notesPath, tasksPath;
        private string delegator;
        private string delegatorMailbox;
        private string[] accountIds;
        private long? maximumSendingSize;
        private long? maximumAttachmentSize;
        private NotificationSettingCollection notificationSettings;
        private string[] publicFolderIds;
        private bool readOnly;
        private bool limitedSyncEnabled;
        private TimeSpan limitedSyncWindow;
        private MailAddress[] aliases;
        private ExchangeVersion serverVersion;
        private bool useServerConversations;
        private string lastSubscriptionId;
        private bool enablePushNotificationsRemoteLogs;
        private ExchangeAccount.EwsKnownServerType knownServerType;
        /// <summary>
        /// Starts true so a configuration that never sets the flag still takes part in the filtered
        /// global folders, matching the DefaultValue attribute on the property.
        /// </summary>
        private bool includeInFilteredGlobalFolders = true;
        private DateTime sharedFoldersLastSyncDate = DateTime.MinValue;
        private string webProxy;
        private byte[] trustedCACertificate;
        private ImmutableHashSet<MailClassification> notificationsClassificationBlacklist;
        private IReadOnlyList<JsonElement> customNotificationActions;
        [JsonIgnore]
        public IBindableList<IAccountConfiguration> AccountConfigurations { get; } = new BindableList<IAccountConfiguration>();

        /// <summary>
        ///     Creates a new instance of the <see cref="ExchangeAccountConfiguration"/> class.
        /// </summary>
        public ExchangeAccountConfiguration()
            : this(string.Empty, CredentialsConfiguration.None, true, string.Empty, 0, false)
        { }

        /// <summary>
        ///     Creates a new instance of the <see cref="ExchangeAccountConfiguration"/> class.
        /// </summary>
        /// <param name="accountName">
        ///     The name of the account.
        /// </param>
        /// <param name="credentials">
        ///     The credentials to use when connecting and authenticating with the server.
        /// </param>
        /// <param name="enabled">
        ///     <see langword="true"/> if this account should be enabled and used; otherwise, <see langword="false"/>.
        /// </param>
        /// <param name="server">
        ///     The server hostname to connect to.
        /// </param>
        /// <param name="priority">
        ///     The priority of this account.   
        /// </param>
        public ExchangeAccountConfiguration(string accountName, CredentialsConfiguration credentials, bool enabled, string server, int priority, bool useServerConversations = true)
            : base(accountName, credentials, enabled, priority)
        {
            // Stored without validation; the Uri getter parses it later and throws if it is empty
            // or not an absolute URI.
            this.server = server;
            this.useServerConversations = useServerConversations;
            // Subscribed here so that changes inside the collection surface as property changes of
            // this configuration; the NotificationSettings setter moves the subscription when the
            // collection is replaced.
            notificationSettings = new();
            notificationSettings.PropertyChanged += this.notificationSettings_PropertyChanged;
        }

        /// <summary>
        /// Gets a value indicating if the mails of this account should be included in the filtered global folders.
        /// </summary>
        [DefaultValue(true)]
        public bool IncludeInFilteredGlobalFolders
        {
            get => includeInFilteredGlobalFolders;
            set
            {
                if (includeInFilteredGlobalFolders != value)
                {
                    includeInFilteredGlobalFolders = value;
                    OnPropertyChanged(nameof(IncludeInFilteredGlobalFolders));
                }
            }
        }

        /// <summary>
        ///     Gets or sets the Exchange server to use when connecting to the mail server.
        /// </summary>
        public string Server
        {
            get => server;
            set
            {
                if (server != value)
                {
                    server = value;
                    OnPropertyChanged(nameof(Server));
                }
            }
        }

        /// <summary>
        ///     Obtains <see cref="Uri"/> based on Mail Server DNS name.
        /// </summary>
        [JsonIgnore]
        public Uri Uri
        {
            // Builds a new Uri on every read, so an empty or relative Server makes this getter
            // throw UriFormatException.
            get => new (Server, UriKind.Absolute);
            set
            {
                // Rejects relative URIs, so that Server always stays readable back through this
                // property.
                if (!value.IsAbsoluteUri)
                    throw new UriFormatException();

                // OriginalString keeps the text exactly as given, without the normalisation that
                // ToString could apply.
                Server = value.OriginalString;
            }
        }

        /// <summary>
        /// Exposes the Binding Configuration's UID in case that the credential model for this account is <see cref="CredentialsModelTypes.Federated" />.
        /// </summary>
        public string BindingConfigurationUID
        {
            get => bindingConfigurationUID;
            set
            {
                if (bindingConfigurationUID != value)
                {
                    bindingConfigurationUID = value;
                    OnPropertyChanged(nameof(BindingConfigurationUID));
                }
            }
        }

        /// <summary>
        /// Exposes the Account's Credentials Model in case that the credential model for this account is <see cref="CredentialsModelTypes.Federated" />.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.Never)]
        public CredentialsModelTypes AccountCredentialsModel
        {
            get => accountCredentialsModel;
            set
            {
                if (accountCredentialsModel != value)
                {
                    accountCredentialsModel = value;
                    OnPropertyChanged(nameof(AccountCredentialsModel));
                }
            }
        }

        /// <summary>
        ///     Gets or sets the inbox directory path for this Exchange account.
        /// </summary>
        public string InboxPath
        {
            get => inboxPath;
            set
            {
                if (inboxPath != value)
                {
                    inboxPath = value;
                    OnPropertyChanged(nameof(InboxPath));
                }
            }
        }

        /// <summary>
        ///     Gets or sets the sent items directory path for this Exchange account.
        /// </summary>
        public string SentPath
        {
            get => sentPath;
            set
            {
                if (sentPath != value)
                {
                    sentPath = value;
                    OnPropertyChanged(nameof(SentPath));
                }
            }
        }

        /// <summary>
        ///     Gets or sets the drafts directory path for this Exchange account.
        /// </summary>
        public string DraftsPath
        {
            get => draftsPath;
            set
            {
                if (draftsPath != value)
                {
                    draftsPath = value;
                    OnPropertyChanged(nameof(DraftsPath));
                }
            }
        }

        /// <summary>
        ///     Gets or sets the trash directory path for this Exchange account.
        /// </summary>
        public string TrashPath
        {
            get => trashPath;
            set
            {
                if (trashPath != value)
                {
                    trashPath = value;
                    OnPropertyChanged(nameof(TrashPath));
                }
            }
        }

        /// <summary>
        ///     Gets or sets the spam directory path for this Exchange account.
        /// </summary>
        public string SpamPath
        {
            get => spamPath;
            set
            {
                if (spamPath != value)
                {
                    spamPath = value;
                    OnPropertyChanged(nameof(SpamPath));
                }
            }
        }

        /// <summary>
        ///     Gets or sets the archive directory path for this Exchange account.
        /// </summary>
        public string ArchivePath
        {
            get => archivePath;
            set
            {
                if (archivePath != value)
                {
                    archivePath = value;
                    OnPropertyChanged(nameof(ArchivePath));
                }
            }
        }

        /// <summary>
        ///     Gets or sets the outbox directory path for this Exchange account.
        /// </summary>
        public string OutboxPath
        {
            get => outboxPath;
            set
            {
                if (outboxPath != value)
                {
                    outboxPath = value;
                    OnPropertyChanged(nameof(OutboxPath));
                }
            }
        }

        /// <summary>
        ///     Gets or sets the contacts directory path for this Exchange account.
        /// </summary>
        public string ContactsPath
        {
            get => contactsPath;
            set
            {
                if (contactsPath != value)
                {
                    contactsPath = value;
                    OnPropertyChanged(nameof(ContactsPath));
                }
            }
        }

        /// <summary>
        /// Gets or sets the calendar directory path for this Exchange account.
        /// </summary>
        public string CalendarPath
        {
            get => calendarPath;
            set
            {
                if (calendarPath != value)
                {
                    calendarPath = value;
                    OnPropertyChanged(nameof(CalendarPath));
                }
            }
        }

        /// <summary>
        ///     Gets or sets the tasks directory path for this Exchange account.
        /// </summary>
        public string TasksPath
        {
            get => tasksPath;
            set
            {
                if (tasksPath != value)
                {
                    tasksPath = value;
                    OnPropertyChanged(nameof(TasksPath));
                }
            }
        }

        /// <summary>
        /// Gets or sets the notes directory path for this Exchange account.
        /// </summary>
        public string NotesPath
        {
            get => notesPath;
            set
            {
                if (notesPath != value)
                {
                    notesPath = value;
                    OnPropertyChanged(nameof(NotesPath));
                }
            }
        }

        /// <summary>
        ///     Gets or sets the name of the mailbox to access.
        /// </summary>
        public string MailboxId
        {
            // Backed by the field named delegator, so MailboxId and that field are the same value.
            get => delegator;
            set
            {
                if (delegator != value)
                {
                    delegator = value;
                    OnPropertyChanged(nameof(MailboxId));
                }
            }
        }

        /// <summary>
        ///     Gets or sets the mailbox which has access to the delegator mailboxes.
        /// </summary>
        public string DelegatorMailbox
        {
            get => delegatorMailbox;
            set
            {
                if (delegatorMailbox != value)
                {
                    delegatorMailbox = value;
                    OnPropertyChanged(nameof(DelegatorMailbox));
                }
            }
        }

        /// <summary>
        ///     Gets or sets the IDs of the accounts this configuration creates. The first ID must be the one of the root account.
        ///     Read-only accounts are reflections of the IDs in <see cref="ReadOnly"/>. If this Account configuration becomes read-only, this will be ignored.
        /// </summary>
        public string[] AccountIds
        {
            // Never returns null; an unset list reads as an empty array, though the setter still
            // stores null as given.
            get => accountIds ?? [];
            set
            {
                // No equality check: assigning the same array still raises a notification, so
                // in-place edits can be announced by reassigning it.
                accountIds = value;
                OnPropertyChanged(nameof(AccountIds));
            }
        }

        /// <summary>
        ///     Gets or sets the IDs of the folders this configuration shows. The first ID must be the one of the root folder.
        /// </summary>
        public string[] ListedFolderIds
        {
            // Backed by publicFolderIds; an unset value reads as an empty array.
            get => publicFolderIds ?? [];
            set
            {
                publicFolderIds = value;
                OnPropertyChanged(nameof(ListedFolderIds));
            }
        }

        /// <inheritdoc />
        public bool ReadOnly
        {
            get => readOnly;
            set
            {
                if (readOnly != value)
                {
                    readOnly = value;
                    OnPropertyChanged(nameof(ReadOnly));
                }
            }
        }

        /// <inheritdoc />
        public bool LimitedSyncEnabled
        {
            get => limitedSyncEnabled;
            set
            {
                if (limitedSyncEnabled != value)
                {
                    limitedSyncEnabled = value;
                    OnPropertyChanged(nameof(LimitedSyncEnabled));
                }
            }
        }

        /// <inheritdoc/>
        [JsonConverter(typeof(JsonTimeSpanConverter))]
        public TimeSpan LimitedSyncWindow
        {
            get
            {
                // An unset window reads as 14 days, and that default is then written to the field,
                // so later reads return it directly.
                if (limitedSyncWindow == default)
                    return limitedSyncWindow = TimeSpan.FromDays(14);

                return limitedSyncWindow;
            }
            set
            {
                // Zero and negative windows are ignored silently, keeping the stored window
                // positive.
                if (limitedSyncWindow != value && value != default && value.Ticks > 0)
                {
                    limitedSyncWindow = value;
                    OnPropertyChanged(nameof(LimitedSyncWindow));
                }
            }
        }

        /// <see cref="IAddressLookupAccount.Aliases"/>
        public MailAddress[] Aliases
        {
            get => aliases ?? [];
            set
            {
                aliases = value;
                OnPropertyChanged(nameof(Aliases));
            }
        }

        /// <summary>
        /// Gets or sets the notification settings for writable options.
        /// </summary>
        [ExportIgnore]
        public NotificationSettingCollection NotificationSettings
        {
            // Reads as an empty collection when the field is null; the getter never stores that
            // empty instance.
            get => notificationSettings ?? new();
            set
            {
                // A null value becomes an empty collection, so the field is never null after this
                // setter runs.
                value ??= new();

                if (notificationSettings == value)
                    return;

                // Unsubscribe before swapping; otherwise the old collection would keep forwarding
                // its changes into this configuration.
                notificationSettings.PropertyChanged -= this.notificationSettings_PropertyChanged;
                notificationSettings = value;
                notificationSettings.PropertyChanged += this.notificationSettings_PropertyChanged;

                // Uses the collection's own name rather than this property's name, so listeners
                // must watch that name.
                OnPropertyChanged(NotificationSettingCollection.CollectionName);
            }
        }

        /// <summary>
        /// Null means no blacklist was set and is left out of the JSON output entirely.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public ImmutableHashSet<MailClassification> NotificationsClassificationBlacklist
        {
            get => notificationsClassificationBlacklist;
            set
            {
                if (value == null)
                {
                    if (notificationsClassificationBlacklist == null)
                        return;

                    notificationsClassificationBlacklist = null;
                    OnPropertyChanged(nameof(NotificationsClassificationBlacklist));
                    return;
                }

                // A different set instance that holds the same classifications counts as no
                // change, and no notification is raised.
                if (notificationsClassificationBlacklist != value
                     && notificationsClassificationBlacklist?.SetEquals(value) != true)
                {
                    notificationsClassificationBlacklist = value;
                    OnPropertyChanged(nameof(NotificationsClassificationBlacklist));
                }
            }
        }

        /// <summary>
        /// Kept as raw JSON elements and left out of the output when null.
        /// </summary>
        [JsonIgnore(Condition = JsonIgnoreCondition.WhenWritingNull)]
        public IReadOnlyList<JsonElement> CustomNotificationActions
        {
            // Returned as stored with no null fallback, unlike the array properties above.
            get => customNotificationActions;
            set
            {
                customNotificationActions = value;
                OnPropertyChanged(nameof(CustomNotificationActions));
            }
        }

        /// <summary>
        /// Gets or sets the version of the Exchange server.
        /// </summary>
        [ExportIgnore]
        public ExchangeVersion ServerVersion
        {
            get => serverVersion;
            set
            {
                if (serverVersion != value)
                {
                    serverVersion = value;
                    OnPropertyChanged(nameof(ServerVersion));
                }
            }
        }

        /// <inheritdoc cref="IAccountConfigurationWithSendingSizeLimit.MaximumMailSendingSize" />
        [ExportIgnore]
        public long? MaximumMailSendingSize
        {
            get => maximumSendingSize;
            set
            {
                if (maximumSendingSize != value)
                {
                    maximumSendingSize = value;
                    OnPropertyChanged(nameof(MaximumMailSendingSize));
                }
            }
        }

        /// <inheritdoc cref="IAccountConfigurationWithSendingSizeLimit.MaximumTotalAttachmentsSize" />
        [ExportIgnore]
        public long? MaximumTotalAttachmentsSize => null;

        /// <inheritdoc cref="IAccountConfigurationWithSendingSizeLimit.MaximumAttachmentSize" />
        [ExportIgnore]
        public long? MaximumAttachmentSize
        {
            get => maximumAttachmentSize;
            set
            {
                if (maximumAttachmentSize != value)
                {
                    maximumAttachmentSize = value;
                    OnPropertyChanged(nameof(MaximumAttachmentSize));
                }
            }
        }

        /// <inheritdoc cref="IAccountConfigurationWithSendingSizeLimit.MaximumAttachments" />
        [ExportIgnore]
        public int? MaximumAttachments => null;

        /// <summary>
        /// Forwards the inner property name unchanged, so a change in a notification setting looks
        /// like a change of this configuration.
        /// </summary>
        private void notificationSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(e.PropertyName);
        }

        /// <inheritdoc/>
        [JsonIgnore]
        public override AccountType AccountType => AccountType.Mail | AccountType.Contact | AccountType.Calendar | AccountType.Note | AccountType.Category | AccountType.Rules | AccountType.Exchange;

        /// <inheritdoc/>
        [JsonIgnore]
        public override string ProtocolName => "Exchange Web Services";

        public DateTime SharedFoldersLastSyncDate
        {
            get => sharedFoldersLastSyncDate;
            set
            {
                if (sharedFoldersLastSyncDate != value)
                {
                    sharedFoldersLastSyncDate = value;
                    OnPropertyChanged(nameof(SharedFoldersLastSyncDate));
                }
            }
        }

        public bool UseServerConversations
        {
            get => useServerConversations;
            set
            {
                if (useServerConversations != value)
                {
                    useServerConversations = value;
                    OnPropertyChanged(nameof(UseServerConversations));
                }
            }
        }

        /// <summary>
        /// Gets or sets the ID of the subscription.
        /// </summary>
        public string LastSubscriptionId
        {
            get => lastSubscriptionId;
            set
            {
                // Notifies on every assignment, even when the ID is unchanged.
                lastSubscriptionId = value;
                OnPropertyChanged(nameof(LastSubscriptionId));
            }
        }

        public bool EnablePushNotificationsRemoteLogs
        {
            get => enablePushNotificationsRemoteLogs;
            set
            {
                if (enablePushNotificationsRemoteLogs != value)
                {
                    enablePushNotificationsRemoteLogs = value;
                    OnPropertyChanged(nameof(EnablePushNotificationsRemoteLogs));
                }
            }
        }

        public ExchangeAccount.EwsKnownServerType KnownServerType
        {
            get => knownServerType;
            set
            {
                if (knownServerType != value)
                {
                    knownServerType = value;
                    OnPropertyChanged(nameof(KnownServerType));
                }
            }
        }

        public string WebProxy
        {
            get => webProxy;
            set
            {
                if (webProxy != value)
                {
                    webProxy = value;
                    OnPropertyChanged(nameof(WebProxy));
                }
            }
        }

        public byte[] TrustedCACertificate
        {
            get => trustedCACertificate;
            set
            {
                // Compares by reference, so a new array holding the same bytes still counts as a
                // change.
                if (trustedCACertificate != value)
                {
                    trustedCACertificate = value;
                    OnPropertyChanged(nameof(TrustedCACertificate));
                }
            }
        }


        /// <inheritdoc />
        public override IAccount CreateAccount(Storage.Data.DataStore localDataStore, Storage.Data.DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
        {
            return new ExchangeAccount(localDataStore, roamingDataStore, bindingAccount, this, interactionController);
        }

        /// <summary>
        /// Clones this Account configuration instance.
        /// </summary>
        IAccountConfiguration IClonableConfiguration.Clone() => Clone();

        public ExchangeAccountConfiguration Clone()
        {
            // "with { }" gives the clone its own copy of the credentials record. The constructor
            // call leaves useServerConversations at its default of true.
            ExchangeAccountConfiguration newConfiguration = new (AccountName, Credentials with { }, Enabled, Server, Priority)
            {
                // Only the properties listed here, plus the ones assigned below, carry over.
                // ServerVersion, size limits, aliases, proxy, certificate, subscription and
                // sync-date fields keep their defaults.
                ConfigurationUID = ConfigurationUID,
                BindingConfigurationUID = BindingConfigurationUID,
                ReadOnly = ReadOnly,
                AccountCredentialsModel = AccountCredentialsModel,
                InboxPath = InboxPath,
                SentPath = SentPath,
                DraftsPath = DraftsPath,
                ArchivePath = ArchivePath,
                CalendarPath = CalendarPath,
                ContactsPath = ContactsPath,
                NotesPath = NotesPath,
                OutboxPath = OutboxPath,
                SpamPath = SpamPath,
                TasksPath = TasksPath,
                TrashPath = TrashPath,
                MailboxId = MailboxId,
                DelegatorMailbox = DelegatorMailbox,
                AccountIds = (string[])AccountIds.Clone(),
                ListedFolderIds = (string[])ListedFolderIds.Clone(),
                LimitedSyncEnabled = LimitedSyncEnabled,
                LimitedSyncWindow = LimitedSyncWindow,
                NotificationSettings = NotificationSettings.Clone(),
            };
            newConfiguration.CustomNotificationActions = CustomNotificationActions?.ToArray();
            // Reads the field, not the property, so null stays null instead of becoming an empty
            // set.
            newConfiguration.NotificationsClassificationBlacklist = notificationsClassificationBlacklist == null ? null : ImmutableHashSet.Create([.. notificationsClassificationBlacklist]);
            newConfiguration.EnableLog = EnableLog;
            newConfiguration.Priority = Priority;
            newConfiguration.Avatar = Avatar;
            newConfiguration.AvatarType = AvatarType;
            newConfiguration.IncludeInFilteredGlobalFolders = IncludeInFilteredGlobalFolders;

            BindableList<IAccountConfiguration> childAccountConfigurations = (BindableList<IAccountConfiguration>)newConfiguration.AccountConfigurations;
            // Clearing first means the clone holds only the children copied from this
            // configuration.
            childAccountConfigurations.Clear();
            // Clones the child configurations recursively; children of any other type are dropped.
            childAccountConfigurations.AddRange(AccountConfigurations.OfType<ExchangeAccountConfiguration>().Select(ac => ac.Clone()));
            
            return newConfiguration;
        }
    }
}
