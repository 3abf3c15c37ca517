using System;

namespace RenriVel.Accounts;

/// <summary>
/// The live sign-in data of an account: user name and password (for OAuth accounts the current
/// access token), and the OAuth helper when the account signs in with OAuth.
/// </summary>
public interface ICredentials
{
    string UserName { get; set; }

    string Password { get; set; }

    bool PasswordIsSet { get; }

    OAuthHelperBase OAuthHelper { get; }

    /// <summary>The network credentials to send to <paramref name="baseUri"/>.</summary>
    System.Net.ICredentials GetCredentials(Uri baseUri, bool noNegotiateHack = false);
}
