namespace RenriVel.Authentication.Mechanisms {
    using System;
    using System.Net;
    using System.Text;

    /// <summary>
    ///   The XOAUTH2 mechanism (Google, Microsoft): "user=" the user "^Aauth=Bearer " the token
    ///   "^A^A". When the server answers with an error (a JSON status), the client sends an empty
    ///   response and the server then fails the exchange.
    /// </summary>
    public sealed class XOAuth2Mechanism : SaslMechanism {
        class Client : SaslClient {
            int step;

            public Client (ClientCredential credential) : base (credential) { }

            public override bool HasInitialResponse => true;

            public override bool IsComplete => step >= 1;

            public override byte[] EvaluateChallenge (byte[] challenge)
            {
                switch (step++) {
                case 0:
                    return Encoding.UTF8.GetBytes ("user=" + Credential.AuthenticationId + "\x01auth=Bearer " + Credential.Password + "\x01\x01");
                case 1:
                    return Array.Empty<byte> ();
                default:
                    throw new SaslException (Properties.Resources.GotAnUnexpectedServer);
                }
            }
        }

        public override string Name => "XOAUTH2";

        public override SaslMechanismCapability Capabilities => SaslMechanismCapability.OAuthCredential;

        public override SaslClient CreateClient (ClientCredential credential, string serviceType, string serverName, TransportContext context)
        {
            return new Client (credential);
        }
    }
}
