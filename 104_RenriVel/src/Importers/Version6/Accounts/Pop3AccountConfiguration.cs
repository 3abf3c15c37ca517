/*
 * Holds the stored settings of a POP3 account and converts them into the current POP3 account
 * configuration. Update yields one object, passing the host, port, retention and deletion settings
 * and notification settings through as they are. It casts the TLS and credentials enums by numeric
 * value and maps the stored binding id to a GUID through the supplied account id map.
 */
using RenriVel.Accounts;
using RenriVel.Protocols.Pop3;
using RenriVel.Protocols.Smtp;
using System.Collections.Generic;

namespace RenriVel.Import.Version6.Accounts
{
    [System.Serializable]
    internal class Pop3AccountConfiguration : AccountConfiguration
    {
        protected string host;
        protected int port;
        protected TlsType sSL;
        /// <summary>
        /// Numeric id kept as text; ulong.Parse in Update throws if it is missing or not a number.
        /// </summary>
        protected string bindingConfigurationUID;
        protected CredentialsModelTypes accountCredentialsModel;
        protected bool leaveMessagesOnServer;
        protected int deleteMessageInDays;
        protected bool removeWhenDeleted;
        /// <summary>
        /// May be null after loading; the property below supplies an empty collection instead.
        /// </summary>
        protected NotificationSettingCollection notificationSettings;

        protected Pop3AccountConfiguration()
        { }

        public string Host { get { return host; } }
        public int Port { get { return port; } }
        public TlsType SSL { get { return sSL; } }
        public override string BindingConfigurationUID { get { return bindingConfigurationUID; } }
        public CredentialsModelTypes AccountCredentialsModel { get { return accountCredentialsModel; } }
        public bool LeaveMessagesOnServer { get { return leaveMessagesOnServer; } }
        public int DeleteMessageInDays { get { return deleteMessageInDays; } }
        public bool RemoveWhenDeleted { get { return removeWhenDeleted; } }
        /// <summary>
        /// A null field gives a fresh empty collection on each read, never stored back, so changes
        /// to it are lost.
        /// </summary>
        public NotificationSettingCollection NotificationSettings { get { return notificationSettings ?? new NotificationSettingCollection(); } }

        /// <summary>
        /// Deferred: the constructor call, casts and id lookup run only when the result is
        /// enumerated.
        /// </summary>
        public override System.Collections.Generic.IEnumerable<IAccountConfiguration> Update(IdToGuidMaps idMaps)
        {
            yield return new RenriVel.Protocols.Pop3.Pop3AccountConfiguration
            (
                  AccountName
                , Username
                , Password
                , PasswordIsSet
                , Enabled
                , Priority
                , Host
                , Port
                , (RenriVel.Accounts.TlsType)SSL
                , (RenriVel.Accounts.CredentialsModelTypes)accountCredentialsModel
                , LeaveMessagesOnServer
                , DeleteMessageInDays
                , RemoveWhenDeleted
                , NotificationSettings
            )
            {
                BindingConfigurationUID = idMaps.Accounts.GetGuid(ulong.Parse(this.bindingConfigurationUID))
            };
        }
    }
}
