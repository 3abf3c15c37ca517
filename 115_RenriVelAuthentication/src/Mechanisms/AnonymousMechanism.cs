namespace RenriVel.Authentication.Mechanisms {
    using System.Net;
    using System.Text;

    /// <summary>
    ///   The ANONYMOUS mechanism (RFC 4505): one message holding the trace information (the user
    ///   name, if any). <see cref="SaslFactory"/> hands it out only for a credential without a
    ///   password, so it asks for no capability.
    /// </summary>
    public sealed class AnonymousMechanism : SaslMechanism {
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
                return Encoding.UTF8.GetBytes (Credential?.AuthenticationId ?? string.Empty);
            }
        }

        public override string Name => "ANONYMOUS";

        public override SaslMechanismCapability Capabilities => SaslMechanismCapability.None;

        public override SaslClient CreateClient (ClientCredential credential, string serviceType, string serverName, TransportContext context)
        {
            return new Client (credential);
        }
    }
}
