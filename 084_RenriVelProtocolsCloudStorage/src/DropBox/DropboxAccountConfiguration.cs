using System.Text.Json.Serialization;

using RenriVel.Accounts;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.CloudStorage.DropBox
{
    public class DropboxAccountConfiguration
        : CloudStorageProviderConfigurationBase, IAccountConfigurationWithOAuth
    {
        /// <summary>
        /// Fixed to the provider name and not serialized; the empty setter discards any assigned
        /// value, so a stored or user-entered name can never replace it.
        /// </summary>
        [JsonIgnore]
        public override string AccountName { get => nameof(CloudStorageProvider.DropBox); set { } }

        [JsonIgnore]
        public override string PrivacyPolicyLink => "https://www.dropbox.com/privacy";

        /// <summary>
        /// The data stores and binding account are not passed on; the provider is built only from
        /// the interaction controller and this configuration.
        /// </summary>
        public override IAccount CreateAccount(
            DataStore localDataStore,
            DataStore roamingDataStore,
            IBindingAccount bindingAccount,
            IInteractionController interactionController)
            => new DropboxCloudStorageProvider(interactionController, this);
    }
}
