using RenriVel.Jabber;

namespace RenriVel.Live
{
    /// <summary>
    /// Common interface for LiveMessenger accounts.
    /// </summary>
    public interface ILiveMessengerAccountConfiguration : IJabberAccountConfiguration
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
