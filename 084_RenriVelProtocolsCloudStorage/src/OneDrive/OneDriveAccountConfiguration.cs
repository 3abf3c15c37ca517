/*
 * Holds the settings for a OneDrive cloud storage account: a refresh-token secret, a fixed account
 * name and a privacy link, and it builds the provider from itself. Its explicit OAuth members
 * report no scopes and no login URI, mark the token as expiring, and make refresh always fail.
 */
using System.Buffers;
using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;
using RenriVel.Accounts;
using RenriVel.Storage.Data;

namespace RenriVel.Protocols.CloudStorage.OneDrive;

public partial class OneDriveAccountConfiguration : CloudStorageProviderConfigurationBase, IAccountConfigurationWithOAuth
{
    /// <summary>
    /// The getter yields a new empty array and the setter discards its input.
    /// </summary>
    string[] global::RenriVel.Accounts.IAccountConfigurationWithOAuth.GrantedScopes { get => []; set { } }
    Uri? global::RenriVel.Accounts.IAccountConfigurationWithOAuth.LoginUri => null;
    bool global::RenriVel.Accounts.IAccountConfigurationWithOAuth.OAuthAccessTokenDoesNotExpire => false;
    bool global::RenriVel.Accounts.IAccountConfigurationWithOAuth.TryRefreshAccessToken(IDictionary<string, string> parameters, IInteractionController controller, CancellationToken cancellationToken,
        [NotNullWhen(true)]out OAuthResult? oauthResult)
    {
        // Always reports failure with a default result, which satisfies NotNullWhen(true).
        oauthResult = default;
        return false;
    }

    private Secret<char> oAuthRefreshToken;

    #region Configuration properties

    /// <inheritdoc />
    public Secret<char> OAuthRefreshToken
    {
        get => oAuthRefreshToken;
        set
        {
            // Compares the revealed contents, so assigning an equal secret raises no change
            // notification.
            if (Sensitive.Reveal(oAuthRefreshToken) == Sensitive.Reveal(value))
                return;
            oAuthRefreshToken = value;
            OnPropertyChanged(nameof(OAuthRefreshToken));
        }
    }

    #endregion

    /// <inheritdoc />
    [JsonIgnore]
    public override string AccountName
    {
        get => "OneDrive";
        set
        {
            // Ignore sets.
        }
    }

    /// <inheritdoc />
    [JsonIgnore]
    public override string PrivacyPolicyLink => @"https://privacy.microsoft.com/en-gb/privacystatement";

    /// <inheritdoc />
    public override IAccount CreateAccount(DataStore localDataStore, DataStore roamingDataStore, IBindingAccount bindingAccount, IInteractionController interactionController)
    {
        // Passes this configuration itself; the data stores and binding account go unused.
        return new OneDriveCloudStorageProvider(interactionController, this);
    }

    public OneDriveAccountConfiguration()
    {
        // The token starts as Sensitive.None until one is assigned.
        oAuthRefreshToken = Sensitive.None;
    }
}
