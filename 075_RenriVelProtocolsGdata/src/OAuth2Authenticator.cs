using Microsoft.Kiota.Abstractions;
using Microsoft.Kiota.Abstractions.Authentication;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RenriVel.Protocols.Gdata;

/// <summary>
/// Microsoft Kiota authentication provider for OAuth 2.0 bearer tokens; it also signs the requests of the classic Google
/// API client (Google.Apis.Authentication.IAuthenticator) that the calendar and tasks synchronizers use.
/// </summary>
internal class OAuth2Authenticator : IAuthenticationProvider, Google.Apis.Authentication.IAuthenticator
{
    private readonly Accounts.Credentials credential;

    public OAuth2Authenticator(Accounts.Credentials credential)
    {
        this.credential = credential;
    }

    /// <summary>
    /// Authenticates the outgoing request by adding the Authorization header.
    /// </summary>
    public Task AuthenticateRequestAsync(RequestInformation request,
        Dictionary<string, object> additionalAuthenticationContext = null,
        CancellationToken cancellationToken = default)
    {
        // An absent credential or password yields an empty token, and the header is then still
        // sent as "Bearer " with nothing after it.
        string token = credential.GetClientCredential()?.Password ?? string.Empty;
        // The credential is read on every request, so a password changed between requests is used
        // by the next one.
        request.Headers.Add("Authorization", new[] { $"Bearer {token}" });
        return Task.CompletedTask;
    }

    /// <summary>
    /// Adds the token of the credential to a request of the classic client; without a token the request goes out with no
    /// Authorization header.
    /// </summary>
    public void ApplyAuthenticationToRequest(System.Net.HttpWebRequest request)
    {
        string token = credential.GetClientCredential()?.Password;
        if (token != null)
        {
            request.Headers["Authorization"] = "Bearer " + token;
        }
    }
}
