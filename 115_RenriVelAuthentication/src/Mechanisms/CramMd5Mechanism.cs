/*
 * CreateClient ignores the service type, server name and transport context and returns a new
 * Client for each exchange. That Client sends nothing first and answers exactly one server
 * challenge; its isComplete flag turns any later challenge into a SaslException.
 */
namespace RenriVel.Authentication.Mechanisms {
    using System.Net;
    using System.Security.Cryptography;
    using System.Text;

    /// <summary>
    ///   The CRAM-MD5 mechanism (RFC 2195): answers the server's challenge with the user name and
    ///   the hex HMAC-MD5 of the challenge keyed with the password.
    /// </summary>
    public sealed class CramMd5Mechanism : SaslMechanism {
        class Client : SaslClient {
            /// <summary>
            /// Set by the first challenge, so a second challenge throws instead of producing
            /// another answer.
            /// </summary>
            bool isComplete;

            public Client (ClientCredential credential) : base (credential) { }

            public override bool HasInitialResponse => false;

            public override bool IsComplete => isComplete;

            public override byte[] EvaluateChallenge (byte[] challenge)
            {
                if (isComplete)
                    throw new SaslException (Properties.Resources.GotTheSharedSecretTwice);
                // The flag is set before hashing, so an exception from the HMAC still leaves this
                // client complete.
                isComplete = true;

                byte[] digest;
                using (var hmac = new HMACMD5 (Encoding.UTF8.GetBytes (Credential.Password)))
                    digest = hmac.ComputeHash (challenge);

                var response = new StringBuilder (Credential.AuthenticationIdWithDomain).Append (' ');
                // Each digest byte becomes two lowercase hex digits, so the 16-byte MD5 gives 32
                // characters after the space; byte 0x0A, for example, is written "0a".
                foreach (var b in digest)
                    response.Append (b.ToString ("x2"));
                return Encoding.UTF8.GetBytes (response.ToString ());
            }
        }

        public override string Name => "CRAM-MD5";

        public override SaslMechanismCapability Capabilities => SaslMechanismCapability.PasswordCredential;

        public override SaslClient CreateClient (ClientCredential credential, string serviceType, string serverName, TransportContext context)
        {
            return new Client (credential);
        }
    }
}
