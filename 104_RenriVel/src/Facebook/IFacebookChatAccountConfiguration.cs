using RenriVel.Jabber;

namespace RenriVel.Facebook
{
    /// <summary>
    /// Common interface for Facebook accounts.
    /// </summary>
    public interface IFacebookChatAccountConfiguration : IJabberAccountConfiguration
    {
        /// <summary>
        /// OAuth access token.
        /// </summary>
        string AccessToken
        {
            get;
        }
    }
}
