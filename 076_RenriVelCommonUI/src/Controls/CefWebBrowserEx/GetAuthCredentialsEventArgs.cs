/*
 * Mutable bag for an authentication request. The frame, host, port, realm and scheme describe the
 * challenge, and IsProxy tells a proxy from a server. A handler fills Username and Password or
 * sets Cancel, and it may use Callback. Unlike the other argument types here, it does not derive
 * from EventArgs.
 */
using Xilium.CefGlue;

namespace RenriVel.Common.UI.Controls.CefWebBrowserEx
{
    public class GetAuthCredentialsEventArgs
    {
        /// <summary>
        /// Starts false.
        /// </summary>
        private bool cancel;
        public bool Cancel
        {
            get { return cancel; }
            set { cancel = value; }
        }

        private CefFrame frame;
        public CefFrame Frame
        {
            get { return frame; }
            set { frame = value; }
        }

        private CefAuthCallback callback;
        public CefAuthCallback Callback
        {
            get { return callback; }
            set { callback = value; }
        }

        private bool isProxy;
        public bool IsProxy
        {
            get { return isProxy; }
            set { isProxy = value; }
        }

        /// <summary>
        /// The text fields start empty rather than null, so readers need no null check unless a
        /// handler assigns null.
        /// </summary>
        private string host = string.Empty;
        public string Host
        {
            get { return host; }
            set { host = value; }
        }

        private string realm = string.Empty;
        public string Realm
        {
            get { return realm; }
            set { realm = value; }
        }

        private string scheme = string.Empty;
        public string Scheme
        {
            get { return scheme; }
            set { scheme = value; }
        }

        private int port;
        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        private string username = string.Empty;
        public string Username
        {
            get { return username; }
            set { username = value; }
        }

        private string password = string.Empty;
        public string Password
        {
            get { return password; }
            set { password = value; }
        }
    }
}
