/*
 * Declares the cloud storage account configuration contract and a base class that implements it
 * for every provider configuration. The base class raises PropertyChanged when Credentials or
 * ProviderRootPath actually change. It pins many inherited account members to constants whose
 * setters discard input, and it marks computed members JsonIgnore so they stay out of serialized
 * JSON. Equality and hashing compare AccountName with ProviderRootPath. When both sides are
 * IceWarp configurations, only the credentials username is compared.
 */
using RenriVel.Accounts;
using RenriVel.Protocols.CloudStorage.Progress;
using System.ComponentModel;
using RenriVel.Protocols.CloudStorage.DropBox;
using RenriVel.Protocols.CloudStorage.OneDrive;
using RenriVel.Protocols.CloudStorage.GoogleDrive;
using RenriVel.Protocols.CloudStorage.OwnCloud;
using RenriVel.Protocols.CloudStorage.IceWarp;
using System;
using RenriVel.Protocols.CloudStorage.Common;
using RenriVel.Sync;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Runtime.CompilerServices;
using RenriVel.Attachments.CloudAttachment;
using RenriVel.Protocols.CloudStorage.VBoxxCloud;

namespace RenriVel.Protocols.CloudStorage
{
    /// <summary>
    /// Defines the <see cref="ICloudStorageAccountConfiguration" />.
    /// </summary>
    public interface ICloudStorageAccountConfiguration : IAccountConfiguration, IEmSyncEntity, IEquatable<ICloudStorageAccountConfiguration>
    {
        /// <summary>
        /// Gets or sets the ProviderRootPath.
        /// </summary>
        string ProviderRootPath
        {
            get;
            set;
        }
        /// <summary>
        /// The base class returns null here unless a subclass overrides it.
        /// </summary>
        string PrivacyPolicyLink
        {
            get;            
        }
        bool AcquireCredentialsOnProviderAdd { get; set; }
    }

    public abstract partial class CloudStorageProviderConfigurationBase : ICloudStorageAccountConfiguration
    {
        /// <summary>
        /// This is an explicit interface implementation: it always reads false, and any assigned
        /// value is dropped.
        /// </summary>
        bool global::RenriVel.Accounts.IAccountConfiguration.ContactProviderEnabled { get => false; set { } }
        /// <summary>
        /// This always reads null, and the setter ignores its value.
        /// </summary>
        int? global::RenriVel.Sync.IEmSyncEntity.EmSyncPayloadFormatVersion
        {
            get => null;
            set { }
        }

        public Accounts.CredentialsConfiguration Credentials
        {
            get
            {
                return credentials;
            }
            set
            {
                // Assigning a value that is == to the current one returns early, so listeners get
                // no redundant PropertyChanged.
                if (credentials == value)
                {
                    return;
                }

                credentials = value;
                OnPropertyChanged(nameof(Credentials));
            }
        }

        /// <summary>
        /// The provider root path
        /// </summary>
        public string ProviderRootPath
        {
            get
            {
                return this.providerRootPath;
            }
            set
            {
                // Strings compare by value, so setting the same path again raises no event.
                if (providerRootPath != value)
                {
                    providerRootPath = value;
                    OnPropertyChanged(nameof(ProviderRootPath));
                }
            }
        }

        public override bool Equals(object other)
        {
            // Any object that is not an ICloudStorageAccountConfiguration becomes null after the
            // as-cast, and the typed overload then returns false.
            return Equals(other as ICloudStorageAccountConfiguration);
        }

        public bool Equals(ICloudStorageAccountConfiguration other)
        {
            if (other == null)
                return false;

            // The username-only rule applies only when both sides are IceWarp. If just one side is
            // IceWarp, the general name-and-path comparison below decides.
            if(this is IceWarpAccountConfiguration iw1 && other is IceWarpAccountConfiguration iw2)
            {                
                return iw1.Credentials.Username == iw2.Credentials.Username;
            }
            else
            {
                // Two configurations with the same AccountName and ProviderRootPath are equal even
                // when their credentials differ.
                return AccountName == other.AccountName && ProviderRootPath == other.ProviderRootPath;
            }
        }

        public override int GetHashCode()
        {
            // This follows the same branch split as Equals. The constant "IW" hash is mixed with
            // the credentials object's hash.
            if (this is IceWarpAccountConfiguration iw)
            {
                return HashCode.Combine("IW".GetHashCode(), iw.Credentials.GetHashCode());
            }
            else
            {
                // HashCode.Combine accepts null members, so a missing root path still yields a
                // hash.
                return HashCode.Combine(this.AccountName, ProviderRootPath);
            }
        }

        /// <summary>
        /// Computed members are JsonIgnore, so their values are never written to or read from
        /// stored JSON.
        /// </summary>
        [JsonIgnore]
        public virtual string PrivacyPolicyLink
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// By default the provider name is the account name, and subclasses may override it.
        /// </summary>
        [JsonIgnore]
        public virtual string ProviderName 
        { 
            get
            {
                return this.AccountName;
            }
        }

        [JsonIgnore]
        public bool Enabled { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        /// <summary>
        /// This is never restricted: reads are always false, and assignments are discarded.
        /// </summary>
        [JsonIgnore]
        public bool DisabledByRestriction
        {
            get => false;
            set { }
        }

        /// <summary>
        /// The priority is fixed at 0, and the setter ignores its input.
        /// </summary>
        [JsonIgnore]
        public int Priority { get => 0; set { } }

        [JsonIgnore]
        public AccountType AccountType
        {
            // Every configuration derived from this base reports the CloudStorage account type.
            get => AccountType.CloudStorage;
        }

        [JsonIgnore]
        public string ProtocolName
        {
            get => "CloudStorage";
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName supplies the calling property's name when the argument is omitted. The
        /// setters above pass nameof explicitly.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        [JsonIgnore]
        public byte[] Avatar { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }
        [JsonIgnore]
        public int? AvatarType { get => throw new NotImplementedException(); set => throw new NotImplementedException(); }

        public void BeginPriorityUpdate()
        {
            throw new NotImplementedException();
        }

        public void EndPriorityUpdate()
        {
            throw new NotImplementedException();
        }
        public string AccountGroup
        {
            // Reads always return null, and the setter discards values.
            get => null;
            set { }
}
    }
}
