/*
 * Chooses a SASL mechanism for a client from the names a server offers. A static list is built
 * once in preference order and scanned front to back. The first entry is returned whose name was
 * offered, whose capabilities cover those derived from the credential, and whose channel-binding
 * need can be met. Password credentials with no password instead fall back to the anonymous
 * mechanism or to nothing.
 */
namespace RenriVel.Authentication {
    using System.Collections.Generic;
    using System.Linq;

    using RenriVel.Authentication.Mechanisms;
    using RenriVel.Authentication.Mechanisms.Gs2;

    /// <summary>
    ///   A factory class for generating SASL mechanisms.
    /// </summary>
    public sealed class SaslFactory
    {
        static List<SaslMechanism> registeredMechanisms;
        static SaslMechanism anonymousMechanism;

        SaslFactory () { }

        static SaslFactory()
        {
            // Order here is the order of preference, since the scan returns the first match; the
            // anonymous instance is also kept in a field for the no-password shortcut.
            registeredMechanisms = new List<SaslMechanism>();
            registeredMechanisms.Add (new OAuthBearerMechanism());
            registeredMechanisms.Add (new XOAuth2Mechanism());
            registeredMechanisms.Add (new XDashOAuth2Mechanism());
            registeredMechanisms.Add (new ScramMechanism("SHA-256", true));
            registeredMechanisms.Add (new ScramMechanism("SHA-1", true));
            registeredMechanisms.Add (new ScramMechanism("SHA-256", false));
            registeredMechanisms.Add (new ScramMechanism("SHA-1", false));
            registeredMechanisms.Add (new CramMd5Mechanism());
            registeredMechanisms.Add (new DigestMd5Mechanism());
            registeredMechanisms.Add (new NegotiateMechanism("GSSAPI"));
            registeredMechanisms.Add (new NegotiateMechanism("NTLM"));
            registeredMechanisms.Add (new OtpMechanism());
            registeredMechanisms.Add (new PlainMechanism());
            registeredMechanisms.Add (new LoginMechanism());
            registeredMechanisms.Add (anonymousMechanism = new AnonymousMechanism());
        }

        public static SaslMechanism GetMechanism (IEnumerable<string> names, ClientCredential credential)
        {
            return GetMechanism (names, credential, null);
        }

        public static SaslMechanism GetMechanism(IEnumerable<string> names, ClientCredential credential, System.Net.TransportContext transportContext)
        {
            // Distinct is needed because ToDictionary throws on duplicate keys; lookups use the
            // default case-sensitive comparer, so offered names must match exactly.
            var dict = names.Distinct ().ToDictionary (n => n);

            if (!(credential is DefaultClientCredential) && !(credential is OAuth2ClientCredential)) {
                // A null credential also lands here, since it is neither subclass and its Password
                // reads as null.
                if (string.IsNullOrEmpty (credential?.Password)) {
                    if (!dict.ContainsKey ("ANONYMOUS"))
                        return null;

                    return anonymousMechanism;
                }
            }            

            // Example: a password credential with an authorization id needs RuntimeAuthorizationId
            // | PasswordCredential, so any mechanism lacking either bit is skipped.
            var capabilities = string.IsNullOrEmpty (credential?.AuthorizationId) ? SaslMechanismCapability.None : SaslMechanismCapability.RuntimeAuthorizationId;
            if (credential is DefaultClientCredential)
                capabilities |= SaslMechanismCapability.DefaultCredential;
            else if (credential is OAuth2ClientCredential)
                capabilities |= SaslMechanismCapability.OAuthCredential;
            else
                capabilities |= SaslMechanismCapability.PasswordCredential;

            var hasChannelBindingData = ChannelBindingHelper.GetEndpointChannelBinding (transportContext) != null;

            foreach (var mechanism in registeredMechanisms) {
                if ((mechanism.Capabilities & capabilities) == capabilities && dict.ContainsKey (mechanism.Name)) {
                    // Mechanisms flagged for channel binding are chosen only when the transport
                    // context yields endpoint binding data; otherwise the scan moves on.
                    if ((mechanism.Capabilities & SaslMechanismCapability.ChannelBinding) == 0 || hasChannelBindingData)
                        return mechanism;
                }
            }

            return null;
        }
    }
}
