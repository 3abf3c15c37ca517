/*
 * Shared base for online-meeting provider configurations, covering equality, change notification
 * and fixed account settings. Two configurations are equal when AccountName and Credentials match.
 * GetHashCode combines the same two values, so hashed collections agree with Equals. Setting
 * Credentials raises PropertyChanged only on an actual change. Members such as Enabled and
 * Priority return constants and discard writes.
 */
using RenriVel.Accounts;
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.ComponentModel;
using RenriVel.Protocols.Zoom;
using RenriVel.Storage.Data;
using RenriVel.Input;
using RenriVel.Attributes;

namespace RenriVel.Protocols.OnlineMeeting
{
    public abstract partial class OnlineMeetingProviderConfigurationBase : IOnlineMeetingAccountConfiguration
    {
        /// <summary>
        /// The cast accepts any IOnlineMeetingAccountConfiguration, not just this class, and a
        /// non-matching object becomes null and compares unequal.
        /// </summary>
        public override bool Equals(object? other) => Equals(other as IOnlineMeetingAccountConfiguration);

        public bool Equals(IOnlineMeetingAccountConfiguration? other)
        {
            if (other is null)
                return false;

            return AccountName == other.AccountName && Credentials == other.Credentials;
        }

        /// <summary>
        /// A null Credentials hashes as 0, so a configuration without credentials can still be
        /// placed in a dictionary or set.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(AccountName, Credentials?.GetHashCode() ?? 0);

        #region Credentials (Implements IAccountConfigurationWithOAuth)

        private CredentialsConfiguration? credentials;

        public CredentialsConfiguration? Credentials
        {
            get
            {
                return credentials;
            }
            set
            {
                // Assigning the current value returns here, so listeners see no PropertyChanged
                // event.
                if (credentials == value)
                    return;

                credentials = value;

                OnPropertyChanged(nameof(Credentials));
            }
        }

        #endregion

        [JsonIgnore]
        public virtual string ProviderName => AccountName;

        [JsonIgnore]
        public bool Enabled
        {
            // The getter always returns true and the setter drops its value, so this property
            // cannot disable the account.
            get => true;
            set { }
        }

        [JsonIgnore]
        public bool DisabledByRestriction { get => false; set { } }

        [JsonIgnore]
        public int Priority { get => 0; set { } }

        [JsonIgnore]
        public AccountType AccountType => AccountType.OnlineMeeting;

        [JsonIgnore]
        public string ProtocolName => nameof(AccountType.OnlineMeeting);

        #region IAccountConfigurationWithOAuth

        public event PropertyChangedEventHandler? PropertyChanged;

        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        #endregion
        #region Priority Update

        public void BeginPriorityUpdate() => throw new NotImplementedException();
        public void EndPriorityUpdate() => throw new NotImplementedException();

        #endregion

        /// <summary>
        /// Not used.
        /// </summary>
        public string? AccountGroup { get => null; set { } }


        [JsonIgnore]
        private Dictionary<string, object>? transientData;

        /// <summary>
        /// Temporary transient data storage that doesn't get serialized.
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, object> TransientData => transientData ?? (transientData = new Dictionary<string, object>());
    }
}
