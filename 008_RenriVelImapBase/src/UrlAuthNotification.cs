/*
 * Holds one authorized URL string, set at construction, under the URLAUTH notification name.
 */
namespace RenriVel.Imap.Base
{
    public sealed class UrlAuthNotification : Notification
    {
        internal UrlAuthNotification(string authorizedUrl) : base("URLAUTH")
        {
            AuthorizedUrl = authorizedUrl;
        }

        public string AuthorizedUrl { get; }
    }
}
