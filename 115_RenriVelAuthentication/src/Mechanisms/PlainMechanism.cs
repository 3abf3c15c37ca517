namespace RenriVel.Authentication.Mechanisms {
    using System.Net;
    using System.Text;

    /// <summary>
    ///   The PLAIN mechanism (RFC 4616): one message "authzid NUL authcid NUL passwd" in UTF-8.
    /// </summary>
    public sealed class PlainMechanism : SaslMechanism {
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
                return Encoding.UTF8.GetBytes ((Credential.AuthorizationIdWithDomain ?? string.Empty) + "\0" + Credential.AuthenticationIdWithDomain + "\0" + Credential.Password);
            }
        }

        public override string Name => "PLAIN";

        public override SaslMechanismCapability Capabilities => SaslMechanismCapability.PasswordCredential | SaslMechanismCapability.RuntimeAuthorizationId;

        public override SaslClient CreateClient (ClientCredential credential, string serviceType, string serverName, TransportContext context)
        {
            return new Client (credential);
        }
    }
}
