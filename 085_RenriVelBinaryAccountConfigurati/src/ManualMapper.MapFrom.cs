/*
 * Fills live account configuration objects from their DTOs, layer by layer along the configuration
 * type hierarchy. Each public mapper for a concrete account kind creates a HashSet of type names
 * and first calls the mappers for its base layers, which all share that set. Every layer records
 * its own name and skips itself if the name is already present, so a base reached along two paths,
 * such as IAccountConfiguration through both AccountConfiguration and
 * IBindableAccountConfiguration, is mapped only once. Collections are rebuilt by clearing the
 * target and converting each DTO entry, nested account lists recurse through
 * ToIAccountConfiguration, and CreateCredentials builds credentials from whichever secret the DTO
 * carries.
 */
using System;
using RenriVel.Accounts;
using RenriVel.Accounts.Mail;
using RenriVel.Collections;
using RenriVel.Security;
using System.Collections.Generic;
using System.Linq;
using RenriVel.Mail;

namespace RenriVel.BinaryAccountConfiguration
{
    public static partial class ManualMapper
    {
        /// <summary>
        /// Mail configurations sit on the binding layer, which maps the AccountConfiguration and
        /// IAccountConfiguration layers first. By the time the guard below runs, the set holds
        /// those three names.
        /// </summary>
        public static MailAccountConfiguration MapFromMailAccountConfigurationDto(this MailAccountConfiguration config, Dto.MailAccountConfiguration dto)
        {
            var ancestors = new HashSet<string>();
            config.MapFromBindingAccountConfigurationDto(dto, ancestors);
            // The set was created fresh in this call and no callee adds this name, so the guard
            // passes and the mail-specific members below are written.
            if (!ancestors.Add(nameof(MailAccountConfiguration))) return config;

            config.IncludeInGlobalOperations = dto.IncludeInGlobalOperations;
            config.UseSeparateFolderTree = dto.UseSeparateFolderTree;
            config.ProviderName = dto.ProviderName;
            config.AdvancedParameters = dto.AdvancedParameters;
            config.ArchivingScope = dto.ArchivingScope;
            config.CatchAllEnabled = dto.CatchAllEnabled;
            // The three preset dictionaries are cleared and refilled from the DTO, so a preset
            // that exists only in the target is dropped.
            config.SigningEncryptionPresets.MapFromSigningEncryptionPresetsDto(dto.SigningEncryptionPresets);
            config.SignaturePresets.MapFromSignaturePresetsDto(dto.SignaturePresets);
            config.TemplatePresets.MapFromTemplatePresetsDto(dto.TemplatePresets);
            return config;
        }

        /// <summary>
        /// Trace of the shared set: MapFromAccountConfigurationDto adds IAccountConfiguration and
        /// AccountConfiguration. MapFromIBindableAccountConfigurationDto then calls
        /// MapFromIAccountConfigurationDto, which finds IAccountConfiguration already present and
        /// returns, so the common members are written once. It then adds
        /// IBindableAccountConfiguration and maps the binding UID and credentials model. The
        /// CalDav, Exchange, Imap, Jabber, Oab, Pop3, Smtp, WebCal and licensing mappers open the
        /// same way.
        /// </summary>
        public static Protocols.AirSync.AirSyncAccountConfiguration MapFromAirSyncAccountConfigurationDto(this Protocols.AirSync.AirSyncAccountConfiguration config, Dto.AirSyncAccountConfiguration dto)
        {
            var ancestors = new HashSet<string>();
            config.MapFromAccountConfigurationDto(dto, ancestors);
            // Both base calls are needed because each one maps members the other does not. The
            // shared set keeps their common IAccountConfiguration layer from running twice.
            config.MapFromIBindableAccountConfigurationDto(dto, ancestors);
            if (!ancestors.Add(nameof(Protocols.AirSync.AirSyncAccountConfiguration))) return config;

            config.Server = dto.Server;
            config.ContactsPath = dto.ContactsPath;
            config.CalendarPath = dto.CalendarPath;
            config.TasksPath = dto.TasksPath;
            config.PolicyKey = dto.PolicyKey;
            // The notification settings are converted into a new collection and then applied to
            // the existing one; the property itself is not replaced.
            config.NotificationSettings.MapFromNotificationSettingsDto(dto.NotificationSettings);
            return config;
        }

        public static Protocols.CalDav.CalDavAccountConfiguration MapFromCalDavAccountConfigurationDto(this Protocols.CalDav.CalDavAccountConfiguration config, Dto.CalDavAccountConfiguration dto)
        {
            var ancestors = new HashSet<string>();
            config.MapFromAccountConfigurationDto(dto, ancestors);
            config.MapFromIBindableAccountConfigurationDto(dto, ancestors);
            if (!ancestors.Add(nameof(Protocols.CalDav.CalDavAccountConfiguration))) return config;

            config.Host = dto.Host;
            config.UseSrvBootstrap = dto.UseSrvBootstrap;
            config.FinishedBootstrap = dto.FinishedBootstrap;
            config.PrincipalUri = dto.PrincipalUri;
            config.ScheduleInboxUri = dto.ScheduleInboxUri;
            config.ScheduleOutboxUri = dto.ScheduleOutboxUri;
            // A null display name becomes an empty string. The other string members are assigned
            // as they come from the DTO, null included.
            config.DisplayName = dto.DisplayName ?? string.Empty;
            config.CalendarUserAddressSet = dto.CalendarUserAddressSet;
            config.HomeSet = dto.HomeSet;
            config.DavOptionsMask = dto.DavOptionsMask;
            config.DavOptions = dto.DavOptions;
            config.AllowOptions = dto.AllowOptions;
            config.HackOptions = dto.HackOptions;
            config.UnsupportedEventFields = dto.UnsupportedEventFields;
            config.UnsupportedTaskFields = dto.UnsupportedTaskFields;
            config.UnsupportedContactFields = dto.UnsupportedContactFields;
            // A missing map of maximum allowed fields is stored as an empty dictionary.
            config.MaximumAllowedFields = dto.MaximumAllowedFields ?? new Dictionary<string, Dictionary<string, int>>();
            config.ReadOnly = dto.ReadOnly;
            config.DefaultCalendarPath = dto.DefaultCalendarPath;
            config.DefaultCalendarPriority = dto.DefaultCalendarPriority;
            config.DefaultTasksPath = dto.DefaultTasksPath;
            config.DefaultTasksPriority = dto.DefaultTasksPriority;
            config.DefaultContactsPath = dto.DefaultContactsPath;
            config.DefaultContactsPriority = dto.DefaultContactsPriority;
            config.DefaultNotesPath = dto.DefaultNotesPath;
            config.DefaultNotesPriority = dto.DefaultNotesPriority;
            config.NotificationSettings.MapFromNotificationSettingsDto(dto.NotificationSettings);
            return config;
        }

        public static Protocols.Exchange.ExchangeAccountConfiguration MapFromExchangeAccountConfigurationDto(this Protocols.Exchange.ExchangeAccountConfiguration config, Dto.ExchangeAccountConfiguration dto)
        {
            var ancestors = new HashSet<string>();
            config.MapFromAccountConfigurationDto(dto, ancestors);
            config.MapFromIBindableAccountConfigurationDto(dto, ancestors);
            if (!ancestors.Add(nameof(Protocols.Exchange.ExchangeAccountConfiguration))) return config;

            config.Server = dto.Server;
            config.InboxPath = dto.InboxPath;
            config.SentPath = dto.SentPath;
            config.DraftsPath = dto.DraftsPath;
            config.TrashPath = dto.TrashPath;
            config.SpamPath = dto.SpamPath;
            config.ArchivePath = dto.ArchivePath;
            config.OutboxPath = dto.OutboxPath;
            config.ContactsPath = dto.ContactsPath;
            config.CalendarPath = dto.CalendarPath;
            config.TasksPath = dto.TasksPath;
            config.NotesPath = dto.NotesPath;
            config.MailboxId = dto.MailboxId;
            config.DelegatorMailbox = dto.DelegatorMailbox;
            config.AccountIds = dto.AccountIds;
            config.ListedFolderIds = dto.ListedFolderIds;
            config.ReadOnly = dto.ReadOnly;
            // Exchange accounts carry their own nested account list. It is cleared, and each child
            // DTO goes back through ToIAccountConfiguration, so children of any supported kind,
            // further Exchange accounts included, are rebuilt recursively.
            config.AccountConfigurations.MapFromAccountConfigurationsDto(dto.AccountConfigurations);
            config.NotificationSettings.MapFromNotificationSettingsDto(dto.NotificationSettings);
            return config;
        }

        /// <summary>
        /// The three Gdata kinds share MapFromGdataAccountConfigurationDto for their base layers.
        /// It leaves IAccountConfiguration, AccountConfiguration, IBindableAccountConfiguration and
        /// GdataAccountConfiguration in the set.
        /// </summary>
        public static Protocols.Gdata.GdataCalendarAccountConfiguration MapFromGdataCalendarAccountConfigurationDto(this Protocols.Gdata.GdataCalendarAccountConfiguration config, Dto.GdataCalendarAccountConfiguration dto)
        {
            var ancestors = new HashSet<string>();
            config.MapFromGdataAccountConfigurationDto(dto, ancestors);
            if (!ancestors.Add(nameof(Protocols.Gdata.GdataCalendarAccountConfiguration))) return config;

            config.DefaultCalendarId = dto.DefaultCalendarId;
            config.DefaultTasksId = dto.DefaultTasksId;
            config.DisableHTMLSupportForEvents = dto.DisableHTMLSupportForEvents;
            return config;
        }

        public static Protocols.Gdata.GdataContactsAccountConfiguration MapFromGdataContactsAccountConfigurationDto(this Protocols.Gdata.GdataContactsAccountConfiguration config, Dto.GdataContactsAccountConfiguration dto)
        {
            var ancestors = new HashSet<string>();
            config.MapFromGdataAccountConfigurationDto(dto, ancestors);
            if (!ancestors.Add(nameof(Protocols.Gdata.GdataContactsAccountConfiguration))) return config;

            config.DefaultContactsId = dto.DefaultContactsId;
            return config;
        }

        public static Protocols.Gdata.GdataSettingsAccountConfiguration MapFromGdataSettingsAccountConfigurationDto(this Protocols.Gdata.GdataSettingsAccountConfiguration config, Dto.GdataSettingsAccountConfiguration dto)
        {
            var ancestors = new HashSet<string>();
            config.MapFromGdataAccountConfigurationDto(dto, ancestors);
            if (!ancestors.Add(nameof(Protocols.Gdata.GdataSettingsAccountConfiguration))) return config;

            // Each alias DTO becomes a MailAddress through CreateFromValid, using its name and
            // address, and the results form a new array in the DTO's order.
            config.Aliases = dto.Aliases.Select(address => MailAddress.CreateFromValid(address.Name, address.Address)).ToArray();
            return config;
        }

        public static Protocols.Imap.ImapAccountConfiguration MapFromImapAccountConfigurationDto(this Protocols.Imap.ImapAccountConfiguration config, Dto.ImapAccountConfiguration dto)
        {
            var ancestors = new HashSet<string>();
            config.MapFromAccountConfigurationDto(dto, ancestors);
            config.MapFromIBindableAccountConfigurationDto(dto, ancestors);
            if (!ancestors.Add(nameof(Protocols.Imap.ImapAccountConfiguration))) return config;

            config.Host = dto.Host;
            config.Port = dto.Port;
            config.SSL = dto.SSL;
            config.SentPath = dto.SentPath;
            config.DraftsPath = dto.DraftsPath;
            config.TrashPath = dto.TrashPath;
            config.SpamPath = dto.SpamPath;
            config.ArchivePath = dto.ArchivePath;
            config.AllPath = dto.AllPath;
            config.AutodetectFolderNames = dto.AutodetectFolderNames;
            config.CreateLocalizedSpecialFolders = dto.CreateLocalizedSpecialFolders;
            config.UseImapOutbox = dto.UseImapOutbox;
            config.SharedOwners = dto.SharedOwners;
            config.ServerType = dto.ServerType;
            config.ServerSupportsTags = dto.ServerSupportsTags;
            config.ShowLocalTagsOnly = dto.ShowLocalTagsOnly;
            config.HideTagImportantManualMode = dto.HideTagImportantManualMode;
            config.HideTagImportant = dto.HideTagImportant;
            config.LimitedSyncEnabled = dto.LimitedSyncEnabled;
            config.LimitedSyncWindow = dto.LimitedSyncWindow;
            config.NotificationSettings.MapFromNotificationSettingsDto(dto.NotificationSettings);
            // Only the IMAP mapper handles the silent error reporting flags. They are copied onto
            // the existing nested object rather than replacing it.
            config.SilentErrorReporting.MapFromSilentErrorReportingConfigurationDto(dto.SilentErrorReporting);
            return config;
        }

        public static Protocols.Jabber.JabberAccountConfiguration MapFromJabberAccountConfigurationDto(this Protocols.Jabber.JabberAccountConfiguration config, Dto.JabberAccountConfiguration dto)
        {
            var ancestors = new HashSet<string>();
            config.MapFromAccountConfigurationDto(dto, ancestors);
            config.MapFromIBindableAccountConfigurationDto(dto, ancestors);
            if (!ancestors.Add(nameof(Protocols.Jabber.JabberAccountConfiguration))) return config;

            config.Host = dto.Host;
            config.ServerDomain = dto.ServerDomain;
            config.Port = dto.Port;
            config.UseSSL = dto.UseSSL;
            config.UserStatus = dto.UserStatus;
            // A null ignored-contacts list is stored as an empty array.
            config.IgnoredContacts = dto.IgnoredContacts ?? Array.Empty<string>();
            config.NotificationSettings.MapFromNotificationSettingsDto(dto.NotificationSettings);

            return config;
        }

        public static Protocols.OfflineAddressBook.OabAccountConfiguration MapFromOabAccountConfigurationDto(this Protocols.OfflineAddressBook.OabAccountConfiguration config, Dto.OabAccountConfiguration dto)
        {
            var ancestors = new HashSet<string>();
            config.MapFromAccountConfigurationDto(dto, ancestors);
            config.MapFromIBindableAccountConfigurationDto(dto, ancestors);
            if (!ancestors.Add(nameof(Protocols.OfflineAddressBook.OabAccountConfiguration))) return config;

            config.Server = dto.Server;
            config.FirstUse = dto.FirstUse;
            return config;
        }

        public static Protocols.Pop3.Pop3AccountConfiguration MapFromPop3AccountConfigurationDto(this Protocols.Pop3.Pop3AccountConfiguration config, Dto.Pop3AccountConfiguration dto)
        {
            var ancestors = new HashSet<string>();
            config.MapFromAccountConfigurationDto(dto, ancestors);
            config.MapFromIBindableAccountConfigurationDto(dto, ancestors);
            if (!ancestors.Add(nameof(Protocols.Pop3.Pop3AccountConfiguration))) return config;

            config.Host = dto.Host;
            config.Port = dto.Port;
            config.SSL = dto.SSL;
            config.LeaveMessagesOnServer = dto.LeaveMessagesOnServer;
            config.DeleteMessageInDays = dto.DeleteMessageInDays;
            config.RemoveWhenDeleted = dto.RemoveWhenDeleted;
            config.NotificationSettings.MapFromNotificationSettingsDto(dto.NotificationSettings);
            return config;
        }

        public static Protocols.Smtp.SmtpAccountConfiguration MapFromSmtpAccountConfigurationDto(this Protocols.Smtp.SmtpAccountConfiguration config, Dto.SmtpAccountConfiguration dto)
        {
            var ancestors = new HashSet<string>();
            config.MapFromAccountConfigurationDto(dto, ancestors);
            config.MapFromIBindableAccountConfigurationDto(dto, ancestors);
            if (!ancestors.Add(nameof(Protocols.Smtp.SmtpAccountConfiguration))) return config;

            config.Host = dto.Host;
            config.Port = dto.Port;
            config.SSL = dto.SSL;
            return config;
        }

        public static Protocols.WebCal.WebCalAccountConfiguration MapFromWebCalAccountConfigurationDto(this Protocols.WebCal.WebCalAccountConfiguration config, Dto.WebCalAccountConfiguration dto)
        {
            var ancestors = new HashSet<string>();
            config.MapFromAccountConfigurationDto(dto, ancestors);
            config.MapFromIBindableAccountConfigurationDto(dto, ancestors);
            if (!ancestors.Add(nameof(Protocols.WebCal.WebCalAccountConfiguration))) return config;

            // WebCal has no members of its own beyond the two base layers above.
            return config;
        }

        /// <summary>
        /// The DTO's name differs from the target type here. After the base layers, this mapper
        /// sets the server and stores the DTO's Key as LicenseKey.
        /// </summary>
        public static Protocols.ZaltaVex.Settings.ZaltaVexSettingsAccountConfiguration MapFromLicensingAccountConfigurationDto(this Protocols.ZaltaVex.Settings.ZaltaVexSettingsAccountConfiguration config, Dto.LicensingAccountConfiguration dto)
        {
            var ancestors = new HashSet<string>();
            config.MapFromAccountConfigurationDto(dto, ancestors);
            config.MapFromIBindableAccountConfigurationDto(dto, ancestors);
            if (!ancestors.Add(nameof(Protocols.WebCal.WebCalAccountConfiguration))) return config;

            config.Server = dto.Server;
            config.LicenseKey = dto.Key;
            // This runs after MapFromIBindableAccountConfigurationDto, so whatever credentials
            // model the DTO carried is replaced with UseBindingAccount.
            config.AccountCredentialsModel = CredentialsModelTypes.UseBindingAccount;

            return config;
        }

        /// <summary>
        /// Shared base step for the three Gdata mappers. It maps the AccountConfiguration and
        /// IBindable layers, then records its own name without a guard because it has no members of
        /// its own to map.
        /// </summary>
        public static void MapFromGdataAccountConfigurationDto(this Protocols.Gdata.GdataAccountConfiguration config, Dto.GdataAccountConfiguration dto, HashSet<string> ancestors)
        {
            config.MapFromAccountConfigurationDto(dto, ancestors);
            config.MapFromIBindableAccountConfigurationDto(dto, ancestors);
            ancestors.Add(nameof(Protocols.Gdata.GdataAccountConfiguration));
        }

        /// <summary>
        /// Maps the binding layer: email address, aliases, auto-Bcc, default folder paths,
        /// authentication, credentials and the nested account list. It first runs the
        /// AccountConfiguration layer on the same set and then guards on its own name.
        /// </summary>
        public static void MapFromBindingAccountConfigurationDto(this BindingAccountConfiguration config, Dto.BindingAccountConfiguration dto, HashSet<string> ancestors)
        {
            config.MapFromAccountConfigurationDto(dto, ancestors);
            if (!ancestors.Add(nameof(BindingAccountConfiguration))) return;

            // Each address is rebuilt through MailAddress.CreateFromValid from the DTO's name and
            // address. Aliases and auto-Bcc become new arrays in DTO order.
            config.EmailAddress = MailAddress.CreateFromValid(dto.EmailAddress.Name, dto.EmailAddress.Address);
            config.Aliases = dto.Aliases.Select(address => MailAddress.CreateFromValid(address.Name, address.Address)).ToArray();
            config.UseAliasesFromSubaccounts = dto.UseAliasesFromSubaccounts;
            config.AutoBcc = dto.AutoBcc.Select(address => MailAddress.CreateFromValid(address.Name, address.Address)).ToArray();
            config.DefaultSchedulingFolderPath = dto.DefaultSchedulingFolderPath;
            config.DefaultTaskFolderPath = dto.DefaultTaskFolderPath;
            config.DefaultContactFolderPath = dto.DefaultContactFolderPath;
            config.Authentication = dto.Authentication;
            ((AccountConfiguration)config).Credentials = CreateCredentials(dto);
            // Sub-accounts are rebuilt last. The list is cleared and each child goes through
            // ToIAccountConfiguration, so a child of an unsupported kind throws and leaves the
            // list holding only the children converted before it.
            config.AccountConfigurations.MapFromAccountConfigurationsDto(dto.AccountConfigurations);
        }

        /// <summary>
        /// Maps version, avatar type and avatar after the IAccountConfiguration layer. Most
        /// concrete mappers call this layer first, so it is usually the call that writes the common
        /// IAccountConfiguration members.
        /// </summary>
        public static void MapFromAccountConfigurationDto(this AccountConfiguration config, Dto.AccountConfiguration dto, HashSet<string> ancestors)
        {
            config.MapFromIAccountConfigurationDto(dto, ancestors);
            if (!ancestors.Add(nameof(AccountConfiguration))) return;

            config.VersionString = dto.VersionString;
            config.AvatarType = dto.AvatarType;
            config.Avatar = dto.Avatar;
        }

        /// <summary>
        /// Maps the binding UID and the credentials model. When this method runs on a fresh set,
        /// its own call to the IAccountConfiguration layer maps the common members; in the concrete
        /// mappers that call returns at once because the name is already recorded.
        /// </summary>
        public static void MapFromIBindableAccountConfigurationDto(this IBindableAccountConfiguration config, Dto.IBindableAccountConfiguration dto, HashSet<string> ancestors)
        {
            config.MapFromIAccountConfigurationDto(dto, ancestors);
            if (!ancestors.Add(nameof(IBindableAccountConfiguration))) return;

            config.BindingConfigurationUID = dto.BindingConfigurationUID;
            // The value goes through ToCredentialsModelTypes, so an unknown DTO value throws
            // NotSupportedException here, after the common members have already been written.
            config.AccountCredentialsModel = dto.AccountCredentialsModel.ToCredentialsModelTypes();
        }

        public static void MapFromIAccountConfigurationDto(this IAccountConfiguration config, Dto.IAccountConfiguration dto, HashSet<string> ancestors)
        {
            // The root layer is guarded before any write, so it runs at most once per set.
            if (!ancestors.Add(nameof(IAccountConfiguration))) return;

            // A null account name is stored as an empty string.
            config.AccountName = dto.AccountName ?? string.Empty;
            config.Credentials = CreateCredentials(dto);
            config.Enabled = dto.Enabled;
            config.DisabledByRestriction = dto.DisabledByRestriction;
            config.Priority = dto.Priority;
            config.EnableLog = dto.EnableLog;
            config.ConfigurationUID = dto.ConfigurationUID;
            config.CreationTime = dto.CreationTime;
        }

        public static void MapFromAccountConfigurationsDto(this IBindableList<IAccountConfiguration> config, IBindableList<Dto.IAccountConfiguration> dto)
        {
            // The target list is cleared first, so afterwards it holds exactly the converted DTO
            // items in DTO order. An empty DTO list leaves it empty.
            config.Clear();
            foreach (var item in dto)
            {
                var c = item.ToIAccountConfiguration();
                config.Add(c);
            }
        }

        /// <summary>
        /// The three preset mappers replace the contents rather than merge them. The target
        /// dictionary is cleared and every DTO entry is converted and added under the same key.
        /// </summary>
        public static void MapFromSigningEncryptionPresetsDto(this IDictionary<string, SigningEncryptionPreset> config, IDictionary<string, Dto.SigningEncryptionPreset> dto)
        {
            config.Clear();
            foreach (var (key, d) in dto) config.Add(key, d.ToSigningEncryptionPreset());
        }

        public static void MapFromSignaturePresetsDto(this IDictionary<string, SignaturePreset> config, IDictionary<string, Dto.SignaturePreset> dto)
        {
            config.Clear();
            foreach (var (key, d) in dto) config.Add(key, d.ToSignaturePreset());
        }

        public static void MapFromTemplatePresetsDto(this IDictionary<string, TemplatePreset> config, IDictionary<string, Dto.TemplatePreset> dto)
        {
            config.Clear();
            foreach (var (key, d) in dto) config.Add(key, d.ToTemplatePreset());
        }

        public static void MapFromNotificationSettingsDto(this NotificationSettingCollection config, Dto.NotificationSettingCollection dto)
        {
            // Entries are converted into a separate collection and handed over in one ApplyFrom
            // call. If a conversion throws, the target has not yet been touched.
            var target = new NotificationSettingCollection();
            foreach (var key in dto.Keys)
            {
                target.Add(key, dto[key].ToNotificationSetting());
            }
            config.ApplyFrom(target);
        }

        public static void MapFromSilentErrorReportingConfigurationDto(this Protocols.Imap.ImapAccountConfiguration.SilentErrorReportingConfiguration config, Dto.SilentErrorReportingConfiguration dto)
        {
            // The two reported flags are copied onto the existing nested object.
            config.DuplicateFolderNamesReported = dto.DuplicateFolderNamesReported;
            config.OrphanedConnectionReported = dto.OrphanedConnectionReported;
        }

        private static CredentialsConfiguration CreateCredentials(Dto.IAccountConfiguration dto)
        {
            // One secret is chosen, in priority order. An OAuth refresh token wins, but only on a
            // binding DTO whose token is non-null and non-empty, since the property pattern fails
            // on null; it is passed with true as the last argument, where the password branch
            // passes PasswordIsSet. Otherwise a non-empty password is used, and otherwise a
            // non-empty username alone gives SecretType.None. Example: Username "u", Password null
            // and no token yields SecretType.None for "u"; with both empty,
            // CredentialsConfiguration.None is returned.
            if (dto is Dto.BindingAccountConfiguration { OAuthRefreshToken.Length: > 0 } b)
                return new CredentialsConfiguration(SecretType.OAuthRefreshToken, dto.Username, Sensitive.From(b.OAuthRefreshToken), true);

            if (!string.IsNullOrEmpty(dto.Password))
                return new CredentialsConfiguration(SecretType.Password, dto.Username, Sensitive.From(dto.Password), dto.PasswordIsSet);

            if (!string.IsNullOrEmpty(dto.Username))
                return new CredentialsConfiguration(SecretType.None, dto.Username, Sensitive.None, false);

            return CredentialsConfiguration.None;
        }
    }
}
