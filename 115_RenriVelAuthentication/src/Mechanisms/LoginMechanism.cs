/*
 * Answers a LOGIN exchange in two steps. The nested client has no initial response, so the first
 * server challenge gets the user name (with domain) and the second gets the password, both as
 * UTF-8. The content of the challenge bytes is never read.
 */
namespace RenriVel.Authentication.Mechanisms {
    using System.Net;
    using System.Text;

    /// <summary>
    ///   The LOGIN mechanism (draft-murchison-sasl-login): the server asks for the user name, then
    ///   for the password; each answer is sent as it is.
    /// </summary>
    public sealed class LoginMechanism : SaslMechanism {
        class Client : SaslClient {
            int step;

            public Client (ClientCredential credential) : base (credential) { }

            public override bool HasInitialResponse => false;

            public override bool IsComplete => step == 2;

            public override byte[] EvaluateChallenge (byte[] challenge)
            {
                // The post-increment means step 0 answers and then becomes 1. After the second
                // answer IsComplete reports true, and a third challenge raises SaslException.
                switch (step++) {
                case 0:
                    return Encoding.UTF8.GetBytes (Credential.AuthenticationIdWithDomain);
                case 1:
                    return Encoding.UTF8.GetBytes (Credential.Password);
                default:
                    throw new SaslException (Properties.Resources.GotAnUnexpectedServer);
                }
            }
        }

        public override string Name => "LOGIN";

        public override SaslMechanismCapability Capabilities => SaslMechanismCapability.PasswordCredential;

        public override SaslClient CreateClient (ClientCredential credential, string serviceType, string serverName, TransportContext context)
        {
            return new Client (credential);
        }
    }
}
