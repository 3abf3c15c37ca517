using System.Net;

namespace RenriVel.Utils
{
    public static partial class Utils
    {
        /// <summary>
        /// Gives the system proxy the user name and password of the network settings, or the
        /// logged-on user's credentials when none are set.
        /// </summary>
        public static void ApplyProxyCredentials()
        {
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            if (proxy == null)
                return;

            var settings = Program.Settings;
            if (!string.IsNullOrEmpty(settings.NetworkProxyUsername))
                proxy.Credentials = new NetworkCredential(settings.NetworkProxyUsername, Program.MasterPasswordManager.Decrypt(settings.NetworkProxyPassword));
            else
                proxy.Credentials = CredentialCache.DefaultCredentials;
        }
    }
}
