/*
 * Supplies the account configuration for the Dropbox cloud storage provider. It fixes the account
 * name, exposes a privacy policy link, and builds the provider from itself. Its OAuth interface
 * members are implemented explicitly with empty or negative answers.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

using RenriVel.Accounts;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.CloudStorage.DropBox
{
    public class DropboxAccountConfiguration
        : CloudStorageProviderConfigurationBase, IAccountConfigurationWithOAuth
    {
        /// <summary>
        /// Writes are discarded and reads always return an empty array.
        /// </summary>
        string[] global::RenriVel.Accounts.IAccountConfigurationWithOAuth.GrantedScopes { get => []; set { } }
        Uri? global::RenriVel.Accounts.IAccountConfigurationWithOAuth.LoginUri => null;
        bool global::RenriVel.Accounts.IAccountConfigurationWithOAuth.OAuthAccessTokenDoesNotExpire => false;
        /// <summary>
        /// Always fails with a null result, so no refreshed token is ever produced here.
        /// </summary>
        bool global::RenriVel.Accounts.IAccountConfigurationWithOAuth.TryRefreshAccessToken(IDictionary<string, string> parameters, IInteractionController controller, CancellationToken cancellationToken,
            [NotNullWhen(true)]out OAuthResult? oauthResult)
        {
            oauthResult = default;
            return false;
        }

        /// <summary>
        /// The setter ignores any assigned value, and the name is never serialized.
        /// </summary>
        [JsonIgnore]
        public override string AccountName { get => nameof(CloudStorageProvider.DropBox); set { } }

        [JsonIgnore]
        public override string PrivacyPolicyLink => "https://www.dropbox.com/privacy";

        /// <summary>
        /// Only the interaction controller and this configuration reach the provider; the data
        /// stores and binding account go unused.
        /// </summary>
        public override IAccount CreateAccount(
            DataStore localDataStore,
            DataStore roamingDataStore,
            IBindingAccount bindingAccount,
            IInteractionController interactionController)
            => new DropboxCloudStorageProvider(interactionController, this);
    }
}
