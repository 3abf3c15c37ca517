namespace RenriVel.Authentication {
    using System;

    /// <summary>
    ///   What a SASL mechanism supports. <see cref="SaslFactory"/> picks a mechanism only when it
    ///   has every bit the credential asks for; <see cref="ChannelBinding"/> further needs channel
    ///   binding data from the transport.
    /// </summary>
    [Flags]
    public enum SaslMechanismCapability {
        None = 0,

        /// <summary>Authenticates with a user name and password.</summary>
        PasswordCredential = 1,

        /// <summary>Authenticates with the current user's (operating system) credentials.</summary>
        DefaultCredential = 2,

        /// <summary>Authenticates with an OAuth access token.</summary>
        OAuthCredential = 4,

        /// <summary>Can send an authorization identity that differs from the authentication identity.</summary>
        RuntimeAuthorizationId = 8,

        /// <summary>Binds the authentication to the TLS channel.</summary>
        ChannelBinding = 16,
    }
}
