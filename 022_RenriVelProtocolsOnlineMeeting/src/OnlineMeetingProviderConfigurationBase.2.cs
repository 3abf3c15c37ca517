using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Schedule.OnlineMeeting;

#nullable enable

namespace RenriVel.Protocols.OnlineMeeting
{
    public abstract partial class OnlineMeetingProviderConfigurationBase : IOnlineMeetingAccountConfiguration, IAccountConfiguration, INotifyPropertyChanged, IAccountConfigurationWithOAuth, IEquatable<IOnlineMeetingAccountConfiguration>
    {
        /// <summary>
        /// Anything that is not an IOnlineMeetingAccountConfiguration, including null, converts to
        /// null and compares unequal.
        /// </summary>
        public override bool Equals(object? other)
        {
            return Equals(other as IOnlineMeetingAccountConfiguration);
        }

        public bool Equals(IOnlineMeetingAccountConfiguration? other)
        {
            if (other is null)
                return false;

            // Two configurations are equal when account name and credentials match; last used
            // meeting properties are not compared.
            return AccountName == other.AccountName && Credentials == other.Credentials;
        }

        /// <summary>
        /// Hashes the same two members Equals compares, so equal configurations hash alike.
        /// </summary>
        public override int GetHashCode() => HashCode.Combine(AccountName, Credentials.GetHashCode());

        /// <summary>
        /// Gets or sets credentials of this online meeting provider account.
        /// </summary>
        public CredentialsConfiguration Credentials
        {
            get => credentials;
            set
            {
                // Assigning the current value returns early, so no PropertyChanged is raised for a
                // no-op.
                if (credentials == value)
                    return;

                credentials = value;
                OnPropertyChanged(nameof(Credentials));
            }
        }

        /// <summary>
        /// Gets the name of the the account provider. This property can not be changed.
        /// </summary>
        [JsonIgnore]
        public virtual string ProviderName => AccountName;

        /// <summary>
        /// Gets if this provider account is enabled. This property can not be changed.
        /// </summary>
        [JsonIgnore]
        public bool Enabled
        {
            get => true;
            set
            {
                // Not supported yet.
            }
        }

        /// <summary>
        /// Gets if this provider account is disabled by restriction. This property can not be changed.
        /// </summary>
        [JsonIgnore]
        public bool DisabledByRestriction
        {
            // Always false and ignores assignment, as do Enabled and Priority.
            get => false;
            set
            {
                // Not supported yet.
            }
        }

        /// <summary>
        /// Gets the priority of the account in the account manager. Priority is not supported. This property can not be changed.
        /// </summary>
        [JsonIgnore]
        public int Priority
        {
            get => 0;
            set
            {
                // Not supported yet.
            }
        }

        /// <summary>
        /// Gets the type of the account. This property can not be changed.
        /// </summary>
        [JsonIgnore]
        public AccountType AccountType => AccountType.OnlineMeetingProvider;

        /// <summary>
        /// Gets the name of the communication protocol. This property can not be changed.
        /// </summary>
        [JsonIgnore]
        public string ProtocolName => "OnlineMeeting";


        /// <summary>
        /// Raised by the Credentials and LastUsedMeetingProperties setters only when the value
        /// actually changes.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Raises property changed event.
        /// </summary>
        /// <param name="propertyName">Changed property name.</param>
        protected void OnPropertyChanged(string propertyName)
        {
            // The ?. reads the handler once, so a subscriber removed between check and call cannot
            // cause a null dereference.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// Initiates update of the priority of the account in the account manager.
        /// </summary>
        public void BeginPriorityUpdate() => throw new NotSupportedException();

        /// <summary>
        /// Completes initiated update of the priority of the account in the account manager.
        /// </summary>
        public void EndPriorityUpdate() => throw new NotSupportedException();

        /// <summary>
        /// Gets or sets an account group this account belongs to.
        /// </summary>
        public string? AccountGroup
        {
            // Always null; the account never belongs to a group and assignments are dropped.
            get => null;
            set
            {
                // Not supported yet.
            }
        }

        /// <summary>
        /// Gets transient versatile data property. This property can not be changed but contents of this dictinary can be and should be managed by the account.
        /// </summary>
        [JsonIgnore]
        public Dictionary<string, object> TransientData => transientData ?? (transientData = new());


        /// <summary>
        /// Gets or sets last used meeting properties which were used to create a new meeting.
        /// </summary>
        public OnlineMeetingProperties? LastUsedMeetingProperties
        {
            get => lastUsedMeetingProperties;
            set
            {
                // Same early return as Credentials; setting an equal value leaves listeners
                // unnotified.
                if (lastUsedMeetingProperties == value)
                    return;

                lastUsedMeetingProperties = value;
                OnPropertyChanged(nameof(this.LastUsedMeetingProperties));
            }
        }
    }
}
