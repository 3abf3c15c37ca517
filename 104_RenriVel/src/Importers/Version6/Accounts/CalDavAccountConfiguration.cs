/*
 * Converts a stored CalDAV account into one current CalDav configuration. Update copies the stored
 * fields across through the properties, which normalise them on the way. Host gets a trailing
 * slash, null arrays become empty ones, and a missing notification collection becomes an empty
 * one. Unlike the AirSync and Exchange converters, an empty binding id is allowed here and maps to
 * null rather than to a GUID.
 */
using System;
using System.Collections.Generic;
using RenriVel.Accounts;
using RenriVel.Contact;
using RenriVel.IM;
using RenriVel.Protocols.CalDav;

namespace RenriVel.Import.Version6.Accounts
{
    [Serializable]
    internal class CalDavAccountConfiguration : AccountConfiguration
    {
        protected string host;

        protected bool useSrvBootstrap;

        protected string principalUri;

        protected string scheduleInboxUri;

        protected string scheduleOutboxUri;

        protected string displayName;

        protected string[] calendarUserAddressSet;

        protected string[] homeSet;

        /// <summary>
        /// Only davOptionsMask has an initializer, and (DavOptions)(-1) sets every bit. It takes
        /// effect when a constructor runs, and a value restored from stored data replaces it.
        /// </summary>
        protected DavOptions davOptions, davOptionsMask = (DavOptions)(-1);

        protected AllowOptions allowOptions;

        protected HackOptions hackOptions;

        protected bool readOnly;

        protected string bindingConfigurationUID;

        protected CredentialsModelTypes accountCredentialsModel;

        protected string defaultCalendarPath;

        protected DefaultFolderPriority defaultCalendarPriority;

        protected string defaultTasksPath;

        protected DefaultFolderPriority defaultTasksPriority;

        protected string defaultContactsPath;

        protected DefaultFolderPriority defaultContactsPriority;

        protected string[] accountIds;

        protected NotificationSettingCollection notificationSettings;

        #region Properties

        public string Host
        {
            get
            {
                // host must not be null, since EndsWith would throw. A value already ending in "/"
                // or in a .well-known caldav or carddav path is returned as is. Anything else gets
                // a slash, so "dav/calendars" becomes "dav/calendars/" while
                // "dav/.well-known/caldav" stays unchanged.
                if (!host.EndsWith("/") &&
                    !host.EndsWith("/.well-known/caldav") &&
                    !host.EndsWith("/.well-known/carddav")) return host + "/";
                return host;
            }
        }

        public bool UseSrvBootstrap { get { return useSrvBootstrap; } }

        public string PrincipalUri { get { return principalUri; } }

        public string ScheduleInboxUri { get { return scheduleInboxUri; } }

        public string ScheduleOutboxUri { get { return scheduleOutboxUri; } }

        public string DisplayName { get { return displayName; } }

        /// <summary>
        /// Returns an empty array instead of null, so callers can enumerate without a null check.
        /// HomeSet and AccountIds follow the same rule.
        /// </summary>
        public string[] CalendarUserAddressSet { get { return calendarUserAddressSet ?? new string[0]; } }

        public string[] HomeSet { get { return homeSet ?? new string[0]; } }

        public DavOptions DavOptionsMask { get { return davOptionsMask; } }

        public DavOptions DavOptions { get { return davOptions; } }

        public AllowOptions AllowOptions { get { return allowOptions; } }

        public HackOptions HackOptions { get { return hackOptions; } }

        public bool ReadOnly { get { return readOnly; } }

        public override string BindingConfigurationUID
        {
            get { return bindingConfigurationUID; }
        }

        public CredentialsModelTypes AccountCredentialsModel
        {
            get { return accountCredentialsModel; }
        }

        public string DefaultCalendarPath { get { return defaultCalendarPath; } }

        public DefaultFolderPriority DefaultCalendarPriority { get { return defaultCalendarPriority; } }

        public string DefaultTasksPath { get { return defaultTasksPath; } }

        public DefaultFolderPriority DefaultTasksPriority { get { return defaultTasksPriority; } }

        public string DefaultContactsPath { get { return defaultContactsPath; } }

        public DefaultFolderPriority DefaultContactsPriority { get { return defaultContactsPriority; } }

        public string[] AccountIds
        {
            get { return accountIds ?? new string[0]; }
        }

        public NotificationSettingCollection NotificationSettings
        {
            get { return notificationSettings ?? new NotificationSettingCollection(); }
        }

        #endregion

        protected CalDavAccountConfiguration() { }

        /// <summary>
        /// The iterator body runs only when the result is enumerated. Any exception from Host or
        /// from parsing the binding id therefore surfaces at enumeration, not at the call.
        /// </summary>
        public override IEnumerable<RenriVel.Accounts.IAccountConfiguration> Update(IdToGuidMaps idMaps)
        {
            // NotificationSettings is passed both to the constructor and to
            // UpdateNotificationSettings. When the stored collection is null, each of those reads
            // creates a separate empty collection.
            yield return UpdateNotificationSettings(new RenriVel.Protocols.CalDav.CalDavAccountConfiguration(
                accountName: AccountName,
                credentials: new CredentialsConfiguration(SecretType.Password, Username, Sensitive.From(Password), PasswordIsSet),
                enabled: Enabled,
                host: Host,
                accountCredentialsModel: (RenriVel.Accounts.CredentialsModelTypes)accountCredentialsModel,
                notificationSettings: NotificationSettings,
                priority: Priority)
            {
                // Null or empty maps to null. Any other text must parse as a decimal ulong: "42"
                // is looked up in idMaps.Accounts, while "abc" throws FormatException.
                BindingConfigurationUID = string.IsNullOrEmpty(bindingConfigurationUID) ? null : idMaps.Accounts.GetGuid(ulong.Parse(bindingConfigurationUID)),
                UseSrvBootstrap = UseSrvBootstrap,
                PrincipalUri = PrincipalUri,
                ScheduleInboxUri = ScheduleInboxUri,
                ScheduleOutboxUri = ScheduleOutboxUri,
                DisplayName = DisplayName,
                CalendarUserAddressSet = CalendarUserAddressSet,
                HomeSet = HomeSet,
                DavOptionsMask = DavOptionsMask,
                DavOptions = DavOptions,
                AllowOptions = AllowOptions,
                HackOptions = HackOptions,
                ReadOnly = ReadOnly
            }, NotificationSettings);
        }
    }
}
