/*
 * Serves as the shared base for account settings read back from saved data. Each subclass keeps
 * the stored fields behind read-only properties. Its Update turns them into one or more current
 * account configurations, using IdToGuidMaps to map stored numeric ids to GUIDs.
 * UpdateNotificationSettings is the common last step, copying saved notification settings onto a
 * new configuration.
 */
using System;
using System.Collections.Generic;

namespace RenriVel.Import.Version6.Accounts
{
    [Serializable]
    internal abstract class AccountConfiguration
    {
        protected AccountConfiguration()
        {
        }

        /// <summary>
        /// Excluded from serialization, so it is null after deserialization until something assigns
        /// it after loading.
        /// </summary>
        [NonSerialized]
        public string id;

        protected bool deleted;

        protected string accountName;

        protected string username;

        protected string password;

        protected bool passwordIsSet;

        protected bool enabled = true;

        protected int priority;

        protected bool enableLog;

        #region Properties

        public bool Deleted
        {
            get { return deleted; }
        }

        public string AccountName
        {
            get { return accountName; }
        }

        public string Username
        {
            get { return username; }
        }

        public string Password
        {
            get { return password; }
        }

        public bool PasswordIsSet
        {
            get { return passwordIsSet; }
        }

        public bool Enabled
        {
            get { return enabled; }
        }

        public int Priority
        {
            get { return priority; }
        }

        public bool EnableLog
        {
            get { return enableLog; }
        }

        public abstract string BindingConfigurationUID { get; }

        #endregion

        public abstract IEnumerable<RenriVel.Accounts.IAccountConfiguration> Update(IdToGuidMaps idMaps);

        /// <summary>
        /// Returns the same account it was given, so a call can wrap a constructor expression. An
        /// account that implements neither interface passes through unchanged, and one implementing
        /// both has ApplyFrom run once for each.
        /// </summary>
        protected T UpdateNotificationSettings<T>(T account, RenriVel.Accounts.NotificationSettingCollection notifications)
            where T : RenriVel.Accounts.IAccountConfiguration
        {
            // The current configurations carry the collection through IAccountConfigurationWithNotificationSettings,
            // the earlier ones through IAccountWithNotificationConfiguration.
            (account as RenriVel.Accounts.IAccountConfigurationWithNotificationSettings)?.NotificationSettings.ApplyFrom(notifications);
            (account as RenriVel.Accounts.IAccountWithNotificationConfiguration)?.NotificationSettings.ApplyFrom(notifications);

            return account;
        }
    }
}
