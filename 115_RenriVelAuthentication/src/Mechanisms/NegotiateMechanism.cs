namespace RenriVel.Authentication.Mechanisms {
    using System;
    using System.Net;

    /// <summary>
    ///   The Negotiate-based mechanisms (GSSAPI/Kerberos of RFC 4752, and NTLM). On this platform
    ///   (net48 under Mono) there is no Negotiate/Kerberos package: NTLM runs on the managed NTLM
    ///   messages of <see cref="NtlmMechanism"/>, and GSSAPI is reported unsupported (it asks for no
    ///   capability, so <see cref="SaslFactory"/> never picks it).
    /// </summary>
    public sealed class NegotiateMechanism : SaslMechanism {
        readonly string name;
        readonly NtlmMechanism ntlm = new NtlmMechanism ();

        public NegotiateMechanism (string name)
        {
            this.name = name;
        }

        public override string Name => name;

        public override SaslMechanismCapability Capabilities =>
            name == "NTLM" ? SaslMechanismCapability.PasswordCredential : SaslMechanismCapability.None;

        public override SaslClient CreateClient (ClientCredential credential, string serviceType, string serverName, TransportContext context)
        {
            if (name == "NTLM")
                return ntlm.CreateClient (credential, serviceType, serverName, context);

            throw new NotSupportedException (string.Format (Properties.Resources.MechanismNotSupported, name));
        }
    }
}
