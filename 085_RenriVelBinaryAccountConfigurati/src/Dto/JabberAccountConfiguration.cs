/*
 * Holds the settings of one Jabber account, loaded either from constructor arguments or from an
 * NRBF ClassRecord after the AccountConfiguration base has read the shared fields. Only useSSL and
 * bindingConfigurationUID are guarded with HasMember; the other members are read by name without a
 * check. Values are read-only except BindingConfigurationUID, and the account name falls back to
 * the host when no name is stored.
 */
using System.Collections.Generic;
using System.Formats.Nrbf;
using RenriVel.IM;

namespace RenriVel.BinaryAccountConfiguration.Dto
{
    [System.Serializable]
    public sealed class JabberAccountConfiguration : AccountConfiguration, IBindableAccountConfiguration, IAccountConfiguration
    {
        /// <summary>
        /// Creates a new <code>Jabber</code> account with the given parameters
        /// </summary>
        /// <param name="password">Account password</param>
        /// <param name="host">Server name</param>
        /// <param name="port">The port to connect to. Regular is <c>5222</c></param>
        /// <param name="serverDomain">The server domain part (XXX@<code>MyDomainPart</code>)</param>
        /// <param name="useSSL">Use Transport Layer Security (TLS) / Secure Socket Layer (SSL2,SSL3) encryption</param>
        /// <param name="userStatus">User online status (used on first login)</param>
        public JabberAccountConfiguration(string accountName, string username, string password, bool passwordIsSet, bool enabled,
            string host, int port, string serverDomain, bool useSSL, OnlineStatus userStatus, CredentialsModelTypes accountCredentialsModel,
           NotificationSettingCollection notificationSettings, int priority)
            : base(accountName, username, password, passwordIsSet, enabled, priority)
        {
            this.host = host;
            this.serverDomain = serverDomain;
            this.accountCredentialsModel = accountCredentialsModel;
            this.port = port;
            this.useSSL = useSSL;
            this.userStatus = userStatus;
            // Every argument is stored as given, including a null notification collection, which
            // the NotificationSettings getter later replaces with an empty one.
            this.notificationSettings = notificationSettings;
        }

        internal JabberAccountConfiguration(ClassRecord record, AccountConfigurationDeserializationContext context) : base(record, context)
        {
            host = record.GetStringValue("host");
            port = record.GetInt32("port");
            serverDomain = record.GetStringValue("serverDomain");
            // A missing useSSL member leaves UseSSL false.
            useSSL = record.HasMember("useSSL") && record.GetBoolean("useSSL");
            userStatus = record.GetEnum<OnlineStatus>("userStatus");
            accountCredentialsModel = record.GetEnum<CredentialsModelTypes>("accountCredentialsModel");
            notificationSettings = record.GetNotificationSettings("notificationSettings");
            BindingConfigurationUID = record.HasMember("bindingConfigurationUID") ? record.GetString("bindingConfigurationUID") : null;
            // ignoredContacts is only set here; objects from the public constructor expose null
            // through IgnoredContacts.
            ignoredContacts = record.GetStringArray("ignoredContacts");
        }

        private string host; //settings

        private string serverDomain; //settings

        private string bindingConfigurationUID; //settings

        private CredentialsModelTypes accountCredentialsModel;

        private int port; //settings

        private bool useSSL; //settings

        private OnlineStatus userStatus;

        private IEnumerable<string> ignoredContacts;

        private NotificationSettingCollection notificationSettings;

        public override string AccountName
        {
            get
            {
                // Falls back to Host when the base name is null or empty: with base name "" and
                // host "h1", AccountName returns "h1". Any non-empty name is returned unchanged.
                var name = base.AccountName;
                return string.IsNullOrEmpty(name) ? Host : name;
            }
        }

        public string Host { get { return this.host; } }

        public string ServerDomain { get { return this.serverDomain; } }

        public int Port { get { return this.port; } }

        public bool UseSSL { get { return this.useSSL; } }

        public OnlineStatus UserStatus { get { return this.userStatus; } }

        public string BindingConfigurationUID
        { get { return this.bindingConfigurationUID; } set { this.bindingConfigurationUID = value; } }

        public CredentialsModelTypes AccountCredentialsModel
        { get { return this.accountCredentialsModel; } }

        public IEnumerable<string> IgnoredContacts { get { return this.ignoredContacts; } }

        /// <summary>
        /// Creates and stores an empty collection on first read when none was supplied, so this
        /// getter never returns null.
        /// </summary>
        public NotificationSettingCollection NotificationSettings { get { return this.notificationSettings ?? (this.notificationSettings = new NotificationSettingCollection()); } }
    }
}
