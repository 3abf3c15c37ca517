namespace RenriVel.Authentication.Mechanisms {
    using System.Net;
    using System.Text;

    /// <summary>
    ///   The OAUTHBEARER mechanism (RFC 7628): sends the GS2 header, the host and the bearer token.
    ///   When the server answers with an error (a JSON status), the client sends the single
    ///   ^A byte that ends the exchange, and the server then fails it.
    /// </summary>
    public sealed class OAuthBearerMechanism : SaslMechanism {
        class Client : SaslClient {
            readonly string serverName;
            int step;

            public Client (ClientCredential credential, string serverName) : base (credential)
            {
                this.serverName = serverName;
            }

            public override bool HasInitialResponse => true;

            public override bool IsComplete => step >= 1;

            public override byte[] EvaluateChallenge (byte[] challenge)
            {
                switch (step++) {
                case 0:
                    var message = new StringBuilder ("n,");
                    if (!string.IsNullOrEmpty (Credential.AuthenticationId))
                        message.Append ("a=").Append (Credential.AuthenticationId.Replace ("=", "=3D").Replace (",", "=2C"));
                    message.Append (",\x01");
                    if (!string.IsNullOrEmpty (serverName))
                        message.Append ("host=").Append (serverName).Append ('\x01');
                    message.Append ("auth=Bearer ").Append (Credential.Password).Append ("\x01\x01");
                    return Encoding.UTF8.GetBytes (message.ToString ());
                case 1:
                    return new byte[] { 1 };
                default:
                    throw new SaslException (Properties.Resources.GotAnUnexpectedServer);
                }
            }
        }

        public override string Name => "OAUTHBEARER";

        public override SaslMechanismCapability Capabilities => SaslMechanismCapability.OAuthCredential;

        public override SaslClient CreateClient (ClientCredential credential, string serviceType, string serverName, TransportContext context)
        {
            return new Client (credential, serverName);
        }
    }
}
