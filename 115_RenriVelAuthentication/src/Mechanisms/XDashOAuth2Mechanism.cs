namespace RenriVel.Authentication.Mechanisms {
    using System.Net;
    using System.Text;

    /// <summary>
    ///   The X-OAUTH2 mechanism (Google's XMPP): one message "NUL user NUL token", like PLAIN with
    ///   the access token in place of the password.
    /// </summary>
    public sealed class XDashOAuth2Mechanism : SaslMechanism {
        class Client : SaslClient {
            bool isComplete;

            public Client (ClientCredential credential) : base (credential) { }

            public override bool HasInitialResponse => true;

            public override bool IsComplete => isComplete;

            public override byte[] EvaluateChallenge (byte[] challenge)
            {
                if (isComplete)
                    throw new SaslException (Properties.Resources.GotAnUnexpectedServer);
                isComplete = true;
                return Encoding.UTF8.GetBytes ("\0" + Credential.AuthenticationId + "\0" + Credential.Password);
            }
        }

        public override string Name => "X-OAUTH2";

        public override SaslMechanismCapability Capabilities => SaslMechanismCapability.OAuthCredential;

        public override SaslClient CreateClient (ClientCredential credential, string serviceType, string serverName, TransportContext context)
        {
            return new Client (credential);
        }
    }
}
