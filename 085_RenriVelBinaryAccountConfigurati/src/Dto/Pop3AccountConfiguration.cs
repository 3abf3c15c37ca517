/*
 * Holds the connection, credentials, message-retention and notification settings of one POP3
 * account, from constructor arguments or from an NRBF ClassRecord read after the base fields.
 * Optional members are guarded with HasMember: missing retention flags read as false, a missing
 * deleteMessageInDays as 0, and a missing binding identifier as null. Apart from
 * BindingConfigurationUID everything is read-only, and AccountName falls back to the host.
 */
using RenriVel.Accounts;
using RenriVel.Protocols.Pop3;
using System;
using System.Formats.Nrbf;
using System.Net.Mail;

namespace RenriVel.BinaryAccountConfiguration.Dto
{
    [Serializable]
    public sealed class Pop3AccountConfiguration : AccountConfiguration, IBindableAccountConfiguration, IAccountConfiguration
    {
        /// <summary>
        /// Creates a new POP3 account on the given server.
        /// </summary>
        /// <param name="accountName">The name to be shown for the account in the program</param>
        /// <param name="username">The username to login to the inbox</param>
        /// <param name="password">The password to login to the inbox</param>
        /// <param name="port">The port to connect to on the server, usually 110</param>
        public Pop3AccountConfiguration(string accountName, string username, string password, bool passwordIsSet, bool enabled, int priority, string host,
            int port, TlsType sSL, CredentialsModelTypes accountCredentialsModel, bool leaveMessagesOnServer, int deleteMessageInDays,
            bool removeWhenDeleted, NotificationSettingCollection notificationSettings) : base(accountName, username, password, passwordIsSet, enabled, priority)
        {
            // Every argument is stored as given; leaveMessagesOnServer, deleteMessageInDays and
            // removeWhenDeleted are not cross-checked with each other.
            this.host = host;
            this.port = port;
            this.sSL = sSL;
            this.accountCredentialsModel = accountCredentialsModel;
            this.leaveMessagesOnServer = leaveMessagesOnServer;
            this.deleteMessageInDays = deleteMessageInDays;
            this.removeWhenDeleted = removeWhenDeleted;
            this.notificationSettings = notificationSettings;
        }

        internal Pop3AccountConfiguration(ClassRecord record, AccountConfigurationDeserializationContext context) : base(record, context)
        {
            host = record.GetStringValue("host");
            port = record.GetInt32("port");
            sSL = record.GetEnum<TlsType>("sSL");
            accountCredentialsModel = record.GetEnum<CredentialsModelTypes>("accountCredentialsModel");
            leaveMessagesOnServer = record.HasMember("leaveMessagesOnServer") && record.GetBoolean("leaveMessagesOnServer");
            // 0 when absent; neither constructor checks the value's range.
            deleteMessageInDays = record.HasMember("deleteMessageInDays") ? record.GetInt32("deleteMessageInDays") : 0; 
            removeWhenDeleted = record.HasMember("removeWhenDeleted") && record.GetBoolean("removeWhenDeleted");
            notificationSettings = record.GetNotificationSettings("notificationSettings");
            BindingConfigurationUID = record.HasMember("bindingConfigurationUID") ? record.GetString("bindingConfigurationUID") : null;
        }

        private string host; //settings

        public override string AccountName
        {
            get
            {
                // A null or empty base name yields Host; for example, base name null and host
                // "pop1" gives "pop1".
                var name = base.AccountName;
                return string.IsNullOrEmpty(name) ? Host : name;
            }
        }

        public string Host { get { return this.host; } }

        private int port; //settings

        public int Port { get { return this.port; } }

        private TlsType sSL;

        public TlsType SSL { get { return this.sSL; } }

        private string bindingConfigurationUID; //settings

        /// <summary>
        /// Settable after construction; both constructors can leave it null.
        /// </summary>
        public string BindingConfigurationUID
        { get { return this.bindingConfigurationUID; } set { this.bindingConfigurationUID = value; } }

        private CredentialsModelTypes accountCredentialsModel;

        public CredentialsModelTypes AccountCredentialsModel
        { get { return this.accountCredentialsModel; } }

        private bool leaveMessagesOnServer;

        public bool LeaveMessagesOnServer { get { return this.leaveMessagesOnServer; } }

        private int deleteMessageInDays;

        /// <summary>
        /// Whole days as stored, with no conversion or validation applied.
        /// </summary>
        public int DeleteMessageInDays { get { return this.deleteMessageInDays; } }

        private bool removeWhenDeleted;

        public bool RemoveWhenDeleted { get { return this.removeWhenDeleted; } }

        private NotificationSettingCollection notificationSettings;

        /// <summary>
        /// Returns the field unchanged, with no lazy default, so a null collection passed to the
        /// public constructor stays null here.
        /// </summary>
        public NotificationSettingCollection NotificationSettings { get { return this.notificationSettings; } }
    }
}
