/*
 * Immutable input for one provider call: the address to discover, the provider's previous result
 * to continue from, the credentials to use, and the allowHost flag set by the user's answer to a
 * host prompt.
 */
using System.Net;
using RenriVel.Mail;

namespace RenriVel.Accounts.AutoDiscover
{
    using ICredentials = System.Net.ICredentials;

    public class AutoDiscoverRequest
    {
        public AutoDiscoverRequest (MailAddress mailAddress, AutoDiscoverResult? lastResult = null, ICredentials? credentials = null, bool allowHost = false)
        {
            this.MailAddress = mailAddress;
            this.LastResult = lastResult;
            this.Credentials = credentials;
            this.AllowHost = allowHost;
        }

        public MailAddress MailAddress { get; private set; }

        public AutoDiscoverResult? LastResult { get; private set; }

        public ICredentials? Credentials { get; private set; }

        public bool AllowHost { get; private set; }
    }
}
