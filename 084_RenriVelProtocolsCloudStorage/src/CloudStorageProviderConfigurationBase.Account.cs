// The part of CloudStorageProviderConfigurationBase (ICloudStorageAccountConfiguration.cs) that the first
// commit does not hold: the account configuration members its providers override (AccountName, CreateAccount)
// or the account code reads (identity, creation time, logging, transient data, whether to ask for credentials
// when the provider is added), with the JSON handling the generated contexts show (only ConfigurationUID is
// stored). Cloud storage configurations are not synchronized, so the sync members, like
// EmSyncPayloadFormatVersion beside them, read as never synchronized and discard writes.
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.CloudStorage
{
    public abstract partial class CloudStorageProviderConfigurationBase
    {
        private Dictionary<string, object> transientData;
        private Accounts.CredentialsConfiguration credentials = new();
        private string providerRootPath;

        public abstract string AccountName { get; set; }

        public abstract IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController);

        public string ConfigurationUID { get; set; } = Guid.Empty.ToString();

        [JsonIgnore]
        public DateTime CreationTime { get; set; }

        [JsonIgnore]
        public bool EnableLog { get; set; }

        /// <summary>Whether adding the provider asks for its credentials at once.</summary>
        [JsonIgnore]
        public bool AcquireCredentialsOnProviderAdd { get; set; }

        [JsonIgnore]
        public Dictionary<string, object> TransientData => transientData ??= new Dictionary<string, object>();

        long global::RenriVel.Sync.IEmSyncEntity.SyncServerVersion { get => 0; set { } }

        bool global::RenriVel.Sync.IEmSyncEntity.IsModifiedOnClient { get => false; set { } }

        string global::RenriVel.Sync.IEmSyncEntity.SyncServerId => ConfigurationUID;
    }
}
