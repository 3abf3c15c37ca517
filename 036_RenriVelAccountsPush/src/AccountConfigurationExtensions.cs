using System;

using RenriVel.Accounts.Mail;
using RenriVel.Push.Api.Contracts;

namespace RenriVel.Accounts.Push;
public static class AccountConfigurationExtensions
{

    public static AuthType GetAuthType(this CredentialsConfiguration credConfig)
    {
        // Secret types other than OAuth refresh token and Password map to None.
        return credConfig.Type switch
        {
            SecretType.OAuthRefreshToken => AuthType.OAuth,
            SecretType.Password => AuthType.Password,
            _ => AuthType.None,
        };
    }

    public static string? GetPassword(this CredentialsConfiguration credConfig)
    {
        // Null for any non-password secret.
        if (credConfig.Type != SecretType.Password)
            return null;

        return credConfig.Secret.Reveal();
    }

    public static OAuthDto? GetOAuth(this MailAccountConfiguration mailConfig)
    {
        // Null unless an OAuth refresh token, in which case the revealed secret is sent as the refresh token.
        if (mailConfig.Credentials.Type != SecretType.OAuthRefreshToken)
            return null;

        return new OAuthDto
        {
            Name = mailConfig.ProviderName,
            RefreshToken = mailConfig.Credentials.Secret.Reveal()
        };
    }
}
