using System;

namespace RenriVel.Accounts
{
    /// <summary>
    /// What the browser sign-in gave back to the redirect address: either an authorization code to
    /// exchange, or the access token itself with its expiry (DateTime.MinValue when none was given),
    /// refresh token and the signed-in address.
    /// </summary>
    public class OAuthResult
    {
        public Uri? OriginalUri { get; init; }

        public bool IsSuccess { get; init; }

        public string? Code { get; init; }

        public string? AccessToken { get; init; }

        public string? RefreshToken { get; init; }

        public DateTime Expires { get; init; } = DateTime.MinValue;

        public string? Email { get; init; }
    }
}
