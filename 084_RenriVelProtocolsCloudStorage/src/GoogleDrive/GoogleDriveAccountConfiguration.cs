/*
 * Supplies a fixed Google Drive account name, and when an account is created it passes itself to
 * GoogleDriveCloudStorageProvider. The OAuth interface members are implemented explicitly with
 * inert values: no scopes, no login address, tokens treated as expiring, and refresh that always
 * fails.
 */
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.CloudStorage.GoogleDrive;

/// <summary>
/// Represents a Google Drive account configuration used for registration, authorization and account creation.
/// </summary>
// Google Drive - OAuth 2.0 https://developers.google.com/identity/protocols/oauth2
// Google Drive - API https://developers.google.com/workspace/drive
public class GoogleDriveAccountConfiguration : CloudStorageProviderConfigurationBase, IAccountConfigurationWithOAuth
{
    /// <summary>
    /// The setter discards assignments, so reads always return an empty array.
    /// </summary>
    string[] global::RenriVel.Accounts.IAccountConfigurationWithOAuth.GrantedScopes { get => []; set { } }
    Uri? global::RenriVel.Accounts.IAccountConfigurationWithOAuth.LoginUri => null;
    bool global::RenriVel.Accounts.IAccountConfigurationWithOAuth.OAuthAccessTokenDoesNotExpire => false;
    /// <summary>
    /// Always reports failure with a null result, so callers never get a refreshed token from here.
    /// </summary>
    bool global::RenriVel.Accounts.IAccountConfigurationWithOAuth.TryRefreshAccessToken(IDictionary<string, string> parameters, IInteractionController controller, CancellationToken cancellationToken,
        [NotNullWhen(true)]out OAuthResult? oauthResult)
    {
        oauthResult = default;
        return false;
    }

    /// <summary>
    /// JsonIgnore keeps these constant values out of serialized configuration.
    /// </summary>
    [JsonIgnore]
    public override string AccountName { get => "Google Drive"; set { } }
    [JsonIgnore]
    public override string PrivacyPolicyLink => "https://www.google.com/drive/terms-of-service/";

    /// <summary>
    /// The provider is built from the interaction controller and this configuration alone.
    /// </summary>
    public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
    {
        return new GoogleDriveCloudStorageProvider(interactionController, this);
    }
}
