namespace RenriVel.Accounts
{
    /// <summary>
    /// An account configuration that keeps the OAuth refresh token of its sign-in.
    /// </summary>
    public interface IOAuthConfiguration
    {
        string OAuthRefreshToken { get; set; }
    }
}
