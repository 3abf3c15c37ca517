/*
 * Carries one Jabber account from version 6 data and, in Update, maps it to a single current
 * Jabber configuration. Deserialization fills the fields through the [Serializable] type and its
 * empty protected constructor, and the getters expose them. Update forwards them with the
 * base-class name, credentials, enabled state and priority, and runs the result through
 * UpdateNotificationSettings.
 */
namespace RenriVel.Import.Version6.Accounts
{
    using System;
    using System.Collections.Generic;
    using RenriVel.Accounts;
    using IM;
    using Protocols.Jabber;

    [Serializable]
    internal class JabberAccountConfiguration : AccountConfiguration
    {
        #region Properties

        protected string host;
        protected string serverDomain;
        protected string bindingConfigurationUID;
        protected CredentialsModelTypes accountCredentialsModel;
        protected int port;
        protected bool useSSL;
        /// <summary>
        /// Passed to the new configuration as it is, without a cast, unlike the credentials model.
        /// </summary>
        protected OnlineStatus userStatus;
        protected IEnumerable<string> ignoredContacts;
        protected NotificationSettingCollection notificationSettings;

        #endregion

        #region Construction

        protected JabberAccountConfiguration()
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

        public string ServerDomain
        {
            get
            {
                return serverDomain;
            }
        }

        public int Port
        {
            get
            {
                return port;
            }
        }

        public bool UseSSL
        {
            get
            {
                return useSSL;
            }
        }

        public OnlineStatus UserStatus
        {
            get
            {
                return userStatus;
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

        public IEnumerable<string> IgnoredContacts
        {
            get
            {
                return ignoredContacts;
            }
        }

        public NotificationSettingCollection NotificationSettings
        {
            get
            {
                // A null field reads as a fresh empty collection on each call, so Update hands two
                // distinct instances along.
                return notificationSettings ?? new NotificationSettingCollection();
            }
        }

        /// <summary>
        /// Yields one item lazily. This constructor takes priority last and takes host, port,
        /// server domain and SSL before the status, an order unlike the IMAP importer's. Arguments
        /// are positional, so keep them in step with the constructor's signature.
        /// </summary>
        public override IEnumerable<RenriVel.Accounts.IAccountConfiguration> Update(IdToGuidMaps idMaps)
        {
            yield return this.UpdateNotificationSettings(new RenriVel.Protocols.Jabber.JabberAccountConfiguration(
                this.AccountName,
                new CredentialsConfiguration(SecretType.Password, this.Username, Sensitive.From(this.Password), this.PasswordIsSet),
                this.Enabled,
                this.Host,
                this.Port,
                this.ServerDomain,
                this.UseSSL,
                this.UserStatus,
                (RenriVel.Accounts.CredentialsModelTypes)this.accountCredentialsModel,
                this.NotificationSettings,
                this.Priority)
                {
                    // A null or empty old id gives no binding at all. Otherwise the decimal id
                    // goes through the accounts map; for example, "42" is parsed to 42 and that
                    // number is looked up.
                    BindingConfigurationUID = string.IsNullOrEmpty(this.bindingConfigurationUID) ? null : idMaps.Accounts.GetGuid(ulong.Parse(this.bindingConfigurationUID))
                },
                this.NotificationSettings);
        }

    }
}
