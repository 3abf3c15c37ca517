/*
 * Adapts the NegotiateAuthentication class from System.Net.Security to the SASL mechanism model.
 * The mechanism keeps the name it was built with and creates a new Client for each exchange. Each
 * Client opens one negotiate session in its constructor. EvaluateChallenge passes each server
 * challenge to that session and returns the next token, records whether the exchange is complete
 * and maps failure statuses to exceptions.
 */
using System;
using System.Net;
using System.Net.Security;

namespace RenriVel.Authentication.Mechanisms
{
    /// <summary>
    /// http://tools.ietf.org/html/rfc4752
    /// http://msdn.microsoft.com/en-us/library/cc236650.aspx
    /// http://msdn.microsoft.com/en-us/library/cc236700.aspx
    /// </summary>
    public sealed class ManagedNegotiateMechanism : SaslMechanism
    {
        private String name;

        public ManagedNegotiateMechanism(String name)
        {
            this.name = name;
        }

        public override String Name
        {
            get { return name; }
        }

        public override SaslMechanismCapability Capabilities
        {
            get { return SaslMechanismCapability.PasswordCredential; }
        }

        public override SaslClient CreateClient(ClientCredential credential, string serviceType, string serverName, TransportContext context)
        {
            return new Client(credential, serviceType, serverName, name);
        }

        private class Client : SaslClient
        {
            private NegotiateAuthentication session;

            private Boolean isComplete;

            public Client(ClientCredential credential, String serviceType, String serverName, String protocolName)
                : base(credential)
            {
                // Only the exact name "NTLM" selects the NTLM package, and any other name selects
                // Negotiate. The target name joins the service and server with a slash, so "ldap"
                // and "host1" give "ldap/host1".
                this.session = new NegotiateAuthentication(new NegotiateAuthenticationClientOptions
                {
                    Package = protocolName == "NTLM" ? "NTLM" : "Negotiate",
                    Credential = (NetworkCredential)credential,
                    TargetName = serviceType + "/" + serverName,
                    RequiredProtectionLevel = ProtectionLevel.Sign
                });
            }

            /// <summary>
            /// The session produces the first token itself, so this client always reports an
            /// initial response.
            /// </summary>
            public override Boolean HasInitialResponse
            {
                get { return true; }
            }

            public override Byte[] EvaluateChallenge(Byte[] challenge)
            {
                var response = session.GetOutgoingBlob(challenge, out var status);

                // This is set on every call, so IsComplete is true only after the call whose
                // status was Completed.
                isComplete = status == NegotiateAuthenticationStatusCode.Completed;

                // The session is disposed on Completed and on every failure status, before the
                // switch may throw. Only ContinueNeeded keeps it for the next challenge.
                if (status != NegotiateAuthenticationStatusCode.ContinueNeeded)
                    session.Dispose();

                switch (status)
                {
                    case NegotiateAuthenticationStatusCode.Completed:
                    case NegotiateAuthenticationStatusCode.ContinueNeeded:
                        break;

                    // Credential and target failures raise AuthenticationException, and any status
                    // not listed raises SaslException.
                    case NegotiateAuthenticationStatusCode.UnknownCredentials:
                    case NegotiateAuthenticationStatusCode.CredentialsExpired:
                    case NegotiateAuthenticationStatusCode.InvalidCredentials:
                    case NegotiateAuthenticationStatusCode.TargetUnknown:
                    case NegotiateAuthenticationStatusCode.ImpersonationValidationFailed:
                        throw new AuthenticationException(status.ToString());

                    default:
                        throw new SaslException(status.ToString());
                }

                // A null token becomes an empty array, so callers never receive null.
                return response ?? Array.Empty<byte>();
            }

            public override Boolean IsComplete
            {
                get { return isComplete; }
            }
        }
    }
}
