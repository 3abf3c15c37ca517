/*
 * Hands System.ClientModel a constant bearer token for every sync or async request, so clients
 * that require an authentication provider can run without real credentials.
 */
using System.ClientModel;
using System.ClientModel.Primitives;

namespace RenriVel.Protocols.AI;

/// <summary>
/// Produces a fixed placeholder bearer token that effectively never expires.
/// </summary>
internal sealed class DummyAuthenticationTokenProvider : AuthenticationTokenProvider
{
    private const string DummyToken = "third-party-provider";

    /// <summary>
    /// Options only wrap the given properties; neither GetToken method reads them.
    /// </summary>
    public override GetTokenOptions CreateTokenOptions(
        IReadOnlyDictionary<string, object> properties)
        => new(properties);

    public override AuthenticationToken GetToken(
        GetTokenOptions options,
        CancellationToken cancellationToken)
        => CreateToken();

    public override ValueTask<AuthenticationToken> GetTokenAsync(
        GetTokenOptions options,
        CancellationToken cancellationToken)
        => new(CreateToken());

    private static AuthenticationToken CreateToken()
    {
        // The expiry is computed from the current UTC time on each call and set a century ahead,
        // so callers that check expiry never refresh the token in practice.
        return new AuthenticationToken(
            DummyToken,
            "Bearer",
            DateTime.UtcNow.AddYears(100));
    }
}
